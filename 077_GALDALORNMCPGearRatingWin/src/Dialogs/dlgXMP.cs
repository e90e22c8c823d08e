/*
 * Dialog that edits the number of mating gears n_p and returns it through Np; the factor itself is
 * not computed here.
 */
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>Multiple mating factor X_mp = 0.5 (1 + n_p): asks for the number of mating gears n_p.</summary>
    public class dlgXMP : Form
    {
        /// <summary>
        /// NumericUpDown throws when Value is set outside Minimum and Maximum, which is why the
        /// constructor clamps low values.
        /// </summary>
        private readonly NumericUpDown numNp = new NumericUpDown { Location = new Point(250, 10), Minimum = 1, Maximum = 20 };

        public dlgXMP(int np)
        {
            Text = "Multiple mating factor";
            ClientSize = new Size(380, 80);
            // A count below 1 starts at 1.
            numNp.Value = np < 1 ? 1 : np;
            var label = new Label { Text = "Number of mating gears, n_p", Location = new Point(10, 12), AutoSize = true };
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(210, 45) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(295, 45) };
            Controls.AddRange(new Control[] { label, numNp, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            CellStyles.FormatDialog(this, true, true);
        }

        /// <summary>
        /// The control's decimal Value is cast to int when read.
        /// </summary>
        public int Np => (int)numNp.Value;
    }
}
