/*
 * Builds the standard exception handler: a composite that receives a LogExceptionHandler and then
 * an ExceptionMessageBox. Both message-box handlers here show a modal OK dialog with an
 * exclamation icon and use a fallback title when the exception has none. ExceptionMessageBox shows
 * the exception's own message. InnerExceptionMessageBox walks the inner-exception chain past
 * reflection-invocation wrappers and shows the first real message.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Win.Exception
{
    using System.Windows.Forms;
    using GALDALOR.NMCP.TorsionalVibration.Model.Exception;

    public class ExceptionHandlerFactory
    {
        /// <summary>
        /// Create a standard exception handler which includes logging and display a message.
        /// </summary>
        public static INmcpExceptionHandler CreateStandardExceptionHandler()
        {
            // Handlers are added in a fixed order: logging first, then the dialog.
            var handler = new CompositeExceptionHandler();
            handler.Add(new LogExceptionHandler());
            handler.Add(new ExceptionMessageBox());
            return handler;
        }
    }

        internal class ExceptionMessageBox : INmcpExceptionHandler
    {
        
        #region Dlg_OnShow
        /// <summary>
        /// Exception handling.
        /// </summary>
        public void Handle(GALDALOR.NMCP.Common.Core.NmcpException ex)
        {
            // A null or empty Title falls back to the fixed caption.
            string title = string.IsNullOrEmpty(ex.Title) ? "Nauticus Machinery" : ex.Title;
            MessageBox.Show(ex.Message, title, MessageBoxButtons.OK,
                             MessageBoxIcon.Exclamation);
        }
        #endregion
    }
    
    internal class InnerExceptionMessageBox: INmcpExceptionHandler
    {
        
        #region Dlg_OnShow
        /// <summary>
        /// Exception handling.
        /// </summary>
        public void Handle(GALDALOR.NMCP.Common.Core.NmcpException ex)
        {
            string title = string.IsNullOrEmpty(ex.Title) ? "Shaft Wizard" : ex.Title;
            // Kept when there is no inner exception, or when the chain holds only
            // invocation-wrapper messages.
            string message = "Shaft wizard input error!";
            var innerExp = ex.InnerException;
            // Each pass either descends past a wrapper or stops. For example, a wrapper whose
            // inner exception says "Bad length" shows "Bad length", and a wrapper with no inner
            // exception keeps the default text.
            while (innerExp != null)
            {
                if (innerExp.Message.StartsWith("Exception has been thrown by the target of an invocation"))
                {
                    if (innerExp.InnerException == null)
                        break;

                    innerExp = innerExp.InnerException;
                }
                else
                {
                    message = innerExp.Message;
                    break;
                }
            }
            
            MessageBox.Show(message, title, MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
        }
        #endregion
    }
}
