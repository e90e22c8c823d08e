using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Exception thrown by a <see cref="IWorkspaceConcept">workspace object</see>.
    /// </summary>
    public class ConceptException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConceptException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ConceptException(string message, Exception innerException = null)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConceptException" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="key">The key of the localized string to use.</param>
        /// <param name="args">The formatting arguments.</param>
        public ConceptException(Commons.ApplicationCore.ILocalizable source, Exception innerException, object key, params object[] args)
            : base(source.FormatLocalizedString(key, args), innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConceptException" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="key">The key of the localized string to use.</param>
        /// <param name="args">The formatting arguments.</param>
        public ConceptException(Commons.ApplicationCore.ILocalizable source, object key, params object[] args)
            : this(source, null, key, args)
        { }
    }
}
