/*
 * Exception raised by the dialog service when a view cannot be located or constructed, optionally
 * wrapping the underlying error.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;

    public class DialogServiceException : Exception
    {
        #region Public Constructors

        public DialogServiceException(string message, Exception innerException = null) : base(message, innerException)
        {
        }

        #endregion Public Constructors
    }
}
