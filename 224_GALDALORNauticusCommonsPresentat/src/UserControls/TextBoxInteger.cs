/*
 * A ribbon text box that only accepts whole numbers within MinAllowed and MaxAllowed. Typed and
 * pasted text are checked by building the text that would result and parsing it. The mouse wheel
 * steps the value by MouseWeelIncrement, and both paths use the same range check.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public class TextBoxInteger : TextBox
    {
        public int MouseWeelIncrement { get; set; } = 1;
        public int MinAllowed { get; set; } = int.MinValue;
        public int MaxAllowed { get; set; } = int.MaxValue;

        public TextBoxInteger()
        {
            DataObject.AddPastingHandler(this, OnPaste);
            MouseWheel += TextBoxIntegerOnly_MouseWheel;
        }

        private void TextBoxIntegerOnly_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // An increment of zero turns off wheel handling and lets the event pass on.
            if (MouseWeelIncrement != 0)
            {
                var tmp = 0;

                if (Int32.TryParse(Text, out tmp))
                {
                    // Each wheel notch moves by the increment in the direction of the wheel. For
                    // example, with Text "5", an increment of 2 and a positive Delta, the result
                    // is 7. If MaxAllowed were 6, the text would stay "5".
                    tmp += MouseWeelIncrement * Math.Sign(e.Delta);
                    if (tmp >= MinAllowed && tmp <= MaxAllowed)
                    {
                        Text = tmp.ToString();
                        Focus();
                        SelectAll();
                    }                    
                }

                // The wheel event is marked handled even when the text does not parse or the step
                // falls out of range.
                e.Handled = true;
            }
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Only Unicode text can be pasted, and only when the resulting text parses as a whole
            // number within the limits.
            if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                string text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
                // The pasted text replaces the current selection, exactly as a typed insertion
                // would.
                string str = Text.Substring(0, SelectionStart) + text + Text.Substring(SelectionStart + SelectionLength);
                if (!IsValid(str)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            string str;
            // Typed text replaces the selected range, or is otherwise inserted at the caret.
            if (SelectionLength > 0)
                str = Text.Substring(0, CaretIndex) + e.Text + Text.Substring(CaretIndex + SelectionLength);
            else
                str = Text.Insert(CaretIndex, e.Text);

            // Marking the event handled blocks input whose result would be invalid.
            e.Handled = !IsValid(str);

            base.OnPreviewTextInput(e);
        }

        private bool IsValid(string str)
        {
            // A lone minus sign is allowed while negatives are in range, so that a negative number
            // can be typed one character at a time.
            if (str == "-" && MinAllowed < 0)
                return true;

            var tmp = 0;
            return Int32.TryParse(str, out tmp) && tmp >= MinAllowed && tmp <= MaxAllowed ;
        }
    }
}
