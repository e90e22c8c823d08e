/*
 * Appends an exception's message and each distinct inner message to a RichTextBox as error-comment
 * lines. It then colours all of the appended text red and puts the user's selection back where it
 * was.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Win.Exception
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using GALDALOR.NMCP.TorsionalVibration.Model.Exception;

    internal class ExceptionRichTextBox : INmcpExceptionHandler
    {
        private RichTextBox _richTextBox;

        public ExceptionRichTextBox(RichTextBox richTextBox)
        {
            this._richTextBox = richTextBox;
        }

        public void Handle(GALDALOR.NMCP.Common.Core.NmcpException ex)
        {
            // The current selection is saved so that the temporary selection used for colouring
            // can be undone.
            int selectionStart = _richTextBox.SelectionStart;
            int selectionLength = _richTextBox.SelectionLength;
            // The old length marks where the appended block starts.
            var oldTextLength = _richTextBox.Text.Length;
            List<string> messages = new List<string>();
            AddMessageToRichTextBox(ex.Message);
            messages.Add(ex.Message);
            // Invocation-wrapper messages and repeats are skipped. For example, a chain of "A", a
            // wrapper, "A", then "B" appends only "A" and "B".
            for (System.Exception temp = ex.InnerException; temp != null; temp = temp.InnerException)
            {
                if (!temp.Message.StartsWith("Exception has been thrown by the target of an invocation.") &&
                    !messages.Contains(temp.Message))
                {
                    AddMessageToRichTextBox(temp.Message);
                    messages.Add(temp.Message);
                }
            }

            // Selects exactly the appended range so that only it turns red.
            _richTextBox.SelectionStart = oldTextLength;
            _richTextBox.SelectionLength = _richTextBox.Text.Length - oldTextLength;
            _richTextBox.SelectionColor = Color.Red;
            _richTextBox.SelectionStart = selectionStart;
            _richTextBox.SelectionLength = selectionLength;
        }

        private void AddMessageToRichTextBox(string message)
        {
            _richTextBox.Text += Environment.NewLine + "/* Error: " + message + " */";
        }
    }
}
