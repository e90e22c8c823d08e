/*
 * Dialog that lists one checkbox per load case of the calculation, all ticked at the start, and
 * returns the ticked cases as 1-based numbers once the user confirms.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>Chooses the load cases to print in the report; every case of the calculation starts ticked.</summary>
    public class dlgLoadcaseSelection : Form
    {
        /// <summary>
        /// CheckOnClick makes a single click toggle the tick instead of first selecting the row.
        /// </summary>
        private readonly CheckedListBox lstLoadcases = new CheckedListBox { Location = new Point(10, 10), Size = new Size(200, 180), CheckOnClick = true };

        public dlgLoadcaseSelection(Data data)
        {
            Text = "Select load cases";
            ClientSize = new Size(310, 200);
            // Item i-1 stands for load case i, so list indices are 0-based while case numbers are
            // 1-based; with zero load cases the list is empty.
            for (int i = 1; i <= data.LoadCases; i++)
                lstLoadcases.Items.Add("Load case " + i, true);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(220, 10) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(220, 40) };
            Controls.AddRange(new Control[] { lstLoadcases, btnOK, btnCancel });
            // Enter and Escape close the dialog through the buttons' DialogResult values.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            CellStyles.FormatDialog(this, true, true);
        }

        /// <summary>The ticked load case numbers, counted from 1, in order.</summary>
        public IList<int> SelectedLoadcaseIndex => lstLoadcases.CheckedIndices.Cast<int>().Select(i => i + 1).ToList();
    }
}
