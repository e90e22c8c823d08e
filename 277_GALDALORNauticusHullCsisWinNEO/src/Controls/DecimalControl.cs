/*
 * Wraps a WinForms TextBox so it reads and writes a double shown with a fixed number of decimals.
 * The constructor hooks the box's Validating and Validated events. Validating cancels and tints
 * the box salmon when the text is not a number or, unless zero and negatives are allowed, is not
 * above zero. Validated restores the window colour. A disabled box skips the check.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Controls
{
    public class DecimalControl : IDecimalControl
    {
        private readonly TextBox _control;
        private readonly string _format;
        private readonly bool _allowZeroAndNegativeNumbers;

        public DecimalControl(TextBox textBox, int precision, bool allowZeroAndNegativeNumbers = false)
        {
            _control = textBox;
            // With precision 3 the format is "{0:F3}", so setting Value to 2.5 shows "2.500".
            _format = "{0:F" + precision + "}";
            _control.Validating += IsPositiveValidating;
            _control.Validated += Validated;
            _allowZeroAndNegativeNumbers = allowZeroAndNegativeNumbers;
        }

        public double Value
        {
            // double.Parse throws on text that does not parse, so read Value only after validation
            // has passed.
            get => double.Parse(_control.Text);
            set => _control.Text = string.Format(_format, value);
        }

        private void IsPositiveValidating(object sender, CancelEventArgs e)
        {
            if (!_control.Enabled)
            {
                return;
            }

            if (double.TryParse(_control.Text, out var value))
            {
                if (value > 0)
                {
                    return;
                }
                else if (_allowZeroAndNegativeNumbers)
                {
                    return;
                }
            }
            // Reached for unparsable text and, unless allowed, for zero or negative numbers;
            // cancelling keeps focus in the box.
            e.Cancel = true;
            _control.BackColor = Color.Salmon;
        }

        private void Validated(object sender, System.EventArgs e)
        {
            _control.BackColor = SystemColors.Window;
        }
    }
}
