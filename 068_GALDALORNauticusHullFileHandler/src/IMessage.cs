using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// Show and log a message
    /// </summary>
    public interface IMessage
    {
        /// <summary>
        /// Show exception
        /// </summary>
        /// <param name="preMsg">Extra message (extra description)</param>
        /// <param name="heading">Window heading</param>
        void ShowException(string preMsg, string heading);

        /// <summary>
        /// Show exception
        /// </summary>
        /// <param name="exc">Exception</param>
        /// <param name="heading">Window heading</param>
        void ShowException(Exception exc, string heading);

        /// <summary>
        /// Show warning message
        /// </summary>
        /// <param name="preMsg">Message</param>
        /// <param name="heading">Window heading</param>
        void ShowWarning(string preMsg, string heading);

        /// <summary>
        /// Show information message
        /// </summary>
        /// <param name="preMsg">Message</param>
        /// <param name="heading">Window heading</param>
        void ShowMessage(string preMsg, string heading);

        /// <summary>
        /// Show yes/no dialog
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="heading">Window heading</param>
        /// <returns>Dialog result</returns>
        DialogResult QuestionYesNo(string msg, string heading);

        /// <summary>
        /// Show yes/no/cancel dialog
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="heading">Window heading</param>
        /// <returns>Dialog result</returns>
        DialogResult QuestionYesNoCancel(string msg, string heading);

        /// <summary>
        /// Log error
        /// </summary>
        /// <param name="msg">Message</param>
        void Error(string msg);

        /// <summary>
        /// Log warning
        /// </summary>
        /// <param name="msg">Message</param>
        void Warning(string msg);

        /// <summary>
        /// Log message
        /// </summary>
        /// <param name="msg">Message</param>
        void Message(string msg);
    }
}
