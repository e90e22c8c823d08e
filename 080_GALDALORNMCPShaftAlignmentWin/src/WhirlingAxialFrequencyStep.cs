/*
 * Asks for a frequency step in Hz. The value the caller passes in is clamped into the control's
 * range first, and the result is read back through Step after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Asks for the frequency step of the whirling and axial vibration search.
    /// </summary>
    public class WhirlingAxialFrequencyStep : Form
    {
        private readonly NumericUpDown _step = new NumericUpDown { DecimalPlaces = 3, Minimum = 0.001m, Maximum = 100m, Increment = 0.01m, Location = new Point(170, 16), Width = 90 };

        public WhirlingAxialFrequencyStep(double step)
        {
            Text = "Whirling and axial frequency step";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 90);
            // NumericUpDown throws when Value is set outside its range, so the value is clamped
            // first. Examples: 0 becomes 0.001, 250 becomes 100, and 0.5 stays 0.5.
            _step.Value = Math.Min(_step.Maximum, Math.Max(_step.Minimum, (decimal)step));
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(104, 52) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(188, 52), Width = 72 };
            Controls.AddRange(new Control[] { new Label { Text = "Frequency step [Hz]:", Location = new Point(12, 19), AutoSize = true }, _step, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }

        /// <summary>
        /// The step entered, in Hz.
        /// </summary>
        public double Step
        {
            // Converts the control's decimal value back to double; it always lies between 0.001
            // and 100.
            get { return (double)_step.Value; }
        }
    }
}
