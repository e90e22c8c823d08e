/*
 * Implements IMessage by showing modal Windows Forms message boxes, each method picking the
 * buttons and icon for its kind of message.
 */
using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Win;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    public class SimpleMessages : IMessage
    {


        public void ShowException(string msg, string heading)
        {
            MessageBox.Show(msg, heading, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Passes exc.ToString(), so the box shows the exception type, message and stack trace
        /// rather than only Message, using the error icon of the string overload.
        /// </summary>
        public void ShowException(Exception exc, string heading)
        {
            ShowException(exc.ToString(), heading);
        }

        public void ShowWarning(string msg, string heading)
        {
            MessageBox.Show(msg, heading, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowMessage(string msg, string heading)
        {
            MessageBox.Show(msg, heading, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns DialogResult.Yes or DialogResult.No for the caller to branch on.
        /// </summary>
        public DialogResult QuestionYesNo(string msg, string heading)
        {
            return MessageBox.Show(msg, heading, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Closing the box or pressing Esc returns DialogResult.Cancel here.
        /// </summary>
        public DialogResult QuestionYesNoCancel(string msg, string heading)
        {
            return MessageBox.Show(msg, heading, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public void Error(string msg)
        {
        }

        public void Warning(string msg)
        {
        }

        public void Message(string msg)
        {
        }
    }
}
