/*
 * Exception for element model errors that can carry the underlying cause as its inner exception.
 */
using System;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class ElementModelException : Exception
    {
        public ElementModelException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
