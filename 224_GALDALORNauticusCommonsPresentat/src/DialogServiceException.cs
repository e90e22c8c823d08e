/*
 * Exception raised by the dialog service when a view cannot be located or created.
 */
using System;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public class DialogServiceException : Exception
    {
        public DialogServiceException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
