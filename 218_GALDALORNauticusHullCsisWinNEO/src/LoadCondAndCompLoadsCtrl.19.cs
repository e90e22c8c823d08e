using System.Windows.Forms;


namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        // Keeps only the first selected loading condition row selected
        protected void SelectOnlyFirstNewLoadingCondition()
        {
            DataGridViewRow pFirstSelected = null;
            // First here means lowest row index in grid order, not the row the user selected
            // first.
            foreach (DataGridViewRow pRow in dataGridViewLoadingConditions.Rows)
            {
                if (pRow != null && pRow.Selected)
                {
                    if (pFirstSelected == null)
                    {
                        pFirstSelected = pRow;
                    }
                    // The kept row is cleared too and reselected below, so it ends up the only
                    // selected row.
                    pRow.Selected = false;
                }
            }
            if (pFirstSelected != null)
            {
                pFirstSelected.Selected = true;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer created none.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
