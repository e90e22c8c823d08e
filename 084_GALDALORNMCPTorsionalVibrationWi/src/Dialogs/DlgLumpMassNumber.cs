/*
 * Modal dialog that asks for a whole number of lump masses between 1 and 1000; the caller reads
 * LumpMassNumber after the dialog closes with OK.
 */
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>Asks how many lump masses to add to the model.</summary>
    public class DlgLumpMassNumber : Form
    {
        /// <summary>
        /// The range is 1 to 1000 and the start value is 1, so LumpMassNumber is never below 1.
        /// </summary>
        private readonly NumericUpDown numLumpMass = new NumericUpDown { Left = 150, Top = 12, Width = 80, Minimum = 1, Maximum = 1000, Value = 1 };

        public DlgLumpMassNumber()
        {
            Text = "Add lump masses";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(250, 80);
            var btnOK = new Button { Text = "OK", Left = 70, Top = 45, DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "Cancel", Left = 155, Top = 45, DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Number of lump masses:", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(numLumpMass);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter presses OK and Esc presses Cancel, and each button's DialogResult closes the
            // dialog with that result.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public int LumpMassNumber
        {
            // The control holds a decimal, and the cast gives the caller an int.
            get { return (int)numLumpMass.Value; }
        }
    }
}
