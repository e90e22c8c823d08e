using System;

namespace Weldetec.Framework
{
    /// <summary>
    /// Raised by the numerical library on illegal input or when a method fails to converge.
    /// </summary>
    public class WeldetecException : ApplicationException
    {
        public WeldetecException(string message) : base(message)
        {
        }
    }

    public static class ErrorHandler
    {
        /// <summary>
        /// Reports an error of the numerical library by throwing a WeldetecException.
        /// </summary>
        public static void Error(string message)
        {
            throw new WeldetecException(message);
        }
    }
}
