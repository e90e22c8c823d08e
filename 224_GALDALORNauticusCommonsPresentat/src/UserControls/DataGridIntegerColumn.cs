/*
 * Keeps a DataGrid text column's cells to whole numbers. While a cell is edited, a
 * PreviewTextInput handler blocks non-digit characters; when AcceptNegative is set, one leading
 * minus sign is allowed. On commit, text that fails the integer check is replaced with "0", and
 * pasted strings that fail the same check are dropped. PrepareCellForEdit attaches the handler and
 * seeds the editor text, and IsWrongInput is the single rule shared by commit and paste.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class DataGridIntegerColumn : DataGridTextColumn
    {
        /// <summary>
        /// Matches any run of characters outside 0-9, so IsMatch is true when the input holds at
        /// least one non-digit. For example, "5" does not match, while "-" and "a" do.
        /// </summary>
        private Regex numRegex = new Regex("[^0-9]+");

        public bool AcceptNegative { get; set; }

        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            var textBox = editingElement as TextBox;
            if (this.IsWrongInput(textBox.Text))
            {
                // Invalid text is overwritten before the base commit, so the bound value receives
                // 0. For example, "-3" with AcceptNegative false commits as "0".
                textBox.Text = "0";
            }
            return base.CommitCellEdit(editingElement);
        }

        public override void OnPastingCellClipboardContent(object item, object cellContent)
        {
            if (cellContent is string && this.IsWrongInput((string)cellContent))
            {
                // Returning without calling the base leaves the cell unchanged; non-string content
                // goes straight to the base paste.
                return;
            }
            base.OnPastingCellClipboardContent(item, cellContent);
        }

        protected override void RefreshCellContent(FrameworkElement element, string propertyName)
        {
            base.RefreshCellContent(element, propertyName);
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            var textBox = editingElement as TextBox;
            if (textBox != null)
            {
                textBox.PreviewTextInput += this.OnPreviewTextInput;
                textBox.Focus();

                var str = textBox.Text;
                var args = editingEventArgs as TextCompositionEventArgs;
                if (args != null)
                {
                    // If text input started the in-place editing,
                    // replace the contents with this input.
                    var str2 = this.ConvertTextForEdit(args.Text, textBox.Text);
                    textBox.Text = str2;
                    textBox.Select(str2.Length, 0);
                }
                else
                {
                    // If input came through some other means, select the contents
                    // so user can easily replace.
                    textBox.SelectAll();
                }
                // The text from before the edit is returned as the unedited value that the
                // DataGrid restores if the edit is cancelled.
                return str;
            }
            return null;
        }

        private string ConvertTextForEdit(string s, string oldText)
        {
            // A backspace that starts the edit clears the cell. Any other non-digit keeps the old
            // text, except a lone "-" when negatives are allowed.
            if (s == "\x8")
            {
                s = string.Empty;
            }
            else if (this.numRegex.IsMatch(s))
            {
                if (!(this.AcceptNegative && s == "-"))
                {
                    s = oldText;
                }
            }
            return s;
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            if (this.numRegex.IsMatch(e.Text))
            {
                if (this.AcceptNegative && e.Text == "-")
                {
                    // A minus is accepted only at caret position 0 and only if none is present
                    // yet. For example, with text "12" and the caret at 0, typing gives "-12".
                    e.Handled = textBox.CaretIndex != 0 || textBox.Text.Contains("-");
                    return;
                }

                e.Handled = true;
                return;
            }

            // A digit typed at or before an existing minus is blocked unless text is selected. For
            // example, with "-5" and the caret at 0, the digit is refused. With no minus, IndexOf
            // gives -1, so nothing is blocked.
            if (this.AcceptNegative)
            {
                var ind = textBox.Text.IndexOf('-');
                e.Handled = textBox.CaretIndex <= ind && textBox.SelectionLength < 1;
            }
        }

        private bool IsWrongInput(string txt)
        {
            // Empty text, non-numeric text and values outside the int range (for example
            // "3000000000") all count as wrong, as do negatives when AcceptNegative is false.
            return !int.TryParse(txt, out var value) || (!this.AcceptNegative && value < 0);
        }
    }
}
