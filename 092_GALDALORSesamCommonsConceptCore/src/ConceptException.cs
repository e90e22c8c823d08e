/*
 * Exception for concept errors whose message is either given directly or built by an ILocalizable
 * source from a key and arguments; the shorter localized constructor passes a null inner
 * exception.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [NotDocumented]
    public class ConceptException : Exception
    {
        public ConceptException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The source must not be null, since its FormatLocalizedString is called before the base
        /// constructor runs.
        /// </summary>
        public ConceptException(ILocalizable source, Exception innerException, object key, params object[] args)
            : base(source.FormatLocalizedString(key, args), innerException)
        {
        }

        public ConceptException(ILocalizable source, object key, params object[] args)
            : this(source, null, key, args)
        {
        }
    }
}
