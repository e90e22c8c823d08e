using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>Chooses the one load case whose data go into the data sheet; none is chosen at first.</summary>
    public class dlgSelectLoadcase : Form
    {
        private readonly ListBox lstLoadcases = new ListBox { Location = new Point(10, 10), Size = new Size(200, 180) };

        public dlgSelectLoadcase(int loadCases)
        {
            Text = "Select load case";
            ClientSize = new Size(310, 200);
            for (int i = 1; i <= loadCases; i++)
                lstLoadcases.Items.Add("Load case " + i);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(220, 10) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(220, 40) };
            lstLoadcases.DoubleClick += (s, e) => { if (LoadCase >= 0) DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { lstLoadcases, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            CellStyles.FormatDialog(this, true, true);
        }

        /// <summary>The chosen load case, counted from 1; -1 while none is chosen.</summary>
        public int LoadCase => lstLoadcases.SelectedIndex < 0 ? -1 : lstLoadcases.SelectedIndex + 1;
    }
}
