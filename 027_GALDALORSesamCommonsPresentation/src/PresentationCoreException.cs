/*
 * General exception for this presentation library, carrying a message and an optional inner
 * exception.
 */
using System;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class PresentationCoreException : Exception
    {
        public PresentationCoreException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
