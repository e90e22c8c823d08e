#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

#endregion

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    internal class ExceptionRichTextBox : ISaExceptionHandler
    {
        private RichTextBox _richTextBox;

        public ExceptionRichTextBox(RichTextBox richTextBox)
        {
            _richTextBox = richTextBox;
        }

        public void Handle(Exception ex)
        {
            // The old text length marks where the new red text will begin. The saved selection is
            // restored at the end.
            var initialSectionStart = _richTextBox.SelectionStart;
            var initialSelectionLength = _richTextBox.SelectionLength;
            var initialLength = _richTextBox.Text.Length;

            List<string> messageList = new();

            AddMessageToRichTextBox(ex.Message);
            messageList.Add(ex.Message);
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                // Skips messages that start with the reflection wrapper text and any message
                // already written, so an outer message repeated by an inner exception appears
                // once.
                if (!inner.Message.StartsWith("Exception has been thrown by the target of an invocation.") &&
                    !messageList.Contains(inner.Message))
                {
                    AddMessageToRichTextBox(inner.Message);
                    messageList.Add(inner.Message);
                }
            }

            // color the added messages red, then reset selection to original
            _richTextBox.SelectionStart = initialLength;
            _richTextBox.SelectionLength = _richTextBox.Text.Length - initialLength;
            _richTextBox.SelectionColor = Color.Red;
            _richTextBox.SelectionStart = initialSectionStart;
            _richTextBox.SelectionLength = initialSelectionLength;
        }

        private void AddMessageToRichTextBox(string message)
        {
            _richTextBox.Text += Environment.NewLine + @"/* Error: " + message + @" */";
        }
    }
}
