/*
 * Wraps a TextBox where a frame number is typed, and uses a CsisFrameTable to turn it into a
 * position exposed as Value. The getter returns 0 when the table reports an error message for the
 * text. The setter writes the frame number that the table gives for a position. Validating rejects
 * empty text, a missing table or text the table reports an error for, tinting the box salmon.
 * Validated resets the colour.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Controls
{
    using CsisModel;
    class FrameNumberControl : IDecimalControl
    {
        readonly TextBox _control;

        private readonly CsisFrameTable _frameTable;

        public FrameNumberControl(TextBox textBox, CsisFrameTable frameTable)
        {
            _control = textBox;
            _frameTable = frameTable;
            _control.Validating += IsPositiveValidating;
            _control.Validated += Validated;
        }

        public double Value
        {
            get
            {
                _frameTable.GetPosOfFrameNo(_control.Text, out var position, out string errorMessage);
                // A non-empty error message means the table could not resolve the text, and the
                // getter then yields 0 instead of a position.
                if (errorMessage.Length > 0)
                {
                    return 0;
                }

                return position;
            }
            set
            {
                _control.Text = _frameTable.GetFrameNoAtPos(value);
            }
        }

        private void IsPositiveValidating(object sender, CancelEventArgs e)
        {
            if (!_control.Enabled)
            {
                return;
            }

            // Empty text and a null table are rejected without a lookup.
            if (!string.IsNullOrEmpty(_control.Text) && _frameTable != null)
            {
                // Only the error message matters here; the resolved position is discarded.
                _frameTable.GetPosOfFrameNo(_control.Text, out _, out string errorMessage);
                if (errorMessage.Length > 0)
                {
                    e.Cancel = true;
                    _control.BackColor = Color.Salmon;
                }
            }
            else
            {
                e.Cancel = true;
                _control.BackColor = Color.Salmon;
            }
        }

        private void Validated(object sender, System.EventArgs e)
        {
            _control.BackColor = SystemColors.Window;
        }
    }
}
