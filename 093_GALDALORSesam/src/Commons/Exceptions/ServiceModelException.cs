/*
 * Exception subclass that passes an optional message and inner exception straight to Exception.
 */
namespace GALDALOR.Sesam.Commons.Exceptions
{
    using System;

    public class ServiceModelException : Exception
    {
        public ServiceModelException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
