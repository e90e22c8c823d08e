/*
 * Shows database statistics in a read-only grid. The constructor builds the designer controls,
 * applies shared dialog and grid formatting, then fetches one statistics object and adds a row for
 * each data kind. Counts are turned into text with ToString, and byte sizes with
 * Utility.GetSizeString.
 */
using System.Windows.Forms;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class frmStatistics : Form
    {
        public frmStatistics()
        {
            // Must run first, because the formatting calls below use dgvStatistics, which is null
            // until it is created here.
            this.InitializeComponent();

            CellStyles.FormatDialog(this, false, false);

            NMCPDataGridView.FormatDataGridView(dgvStatistics, false, true, true);

            DatabaseStatistics databaseStatistics = Utility.GetDatabaseStatistics();
            // A null result leaves the grid with no rows, but the dialog still opens.
            if (databaseStatistics != null)
            {
                // Each array's four values fill the Name, Count, Size and Average columns in
                // designer order. Empty strings leave a cell blank, since calculations have no
                // size here.
                this.dgvStatistics.Rows.Add(new object[] { "Calculations", databaseStatistics.CalculationCount.ToString(), "", "" });
                this.dgvStatistics.Rows.Add(new object[] { "Actual calculations", databaseStatistics.CalculationDataCount.ToString(), Utility.GetSizeString(databaseStatistics.CalculationDataSize), Utility.GetSizeString(databaseStatistics.CalculationDataSizeAverage) });
                this.dgvStatistics.Rows.Add(new object[] { "Attachments", databaseStatistics.AttachmentDataCount.ToString(), Utility.GetSizeString(databaseStatistics.AttachmentDataSize), Utility.GetSizeString(databaseStatistics.AttachmentDataSizeAverage) });
                this.dgvStatistics.Rows.Add(new object[] { "Drawings", databaseStatistics.DrawingDataCount.ToString(), Utility.GetSizeString(databaseStatistics.DrawingDataSize), Utility.GetSizeString(databaseStatistics.DrawingDataSizeAverage) });
                this.dgvStatistics.Rows.Add(new object[] { "Icons", databaseStatistics.IconDataCount.ToString(), Utility.GetSizeString(databaseStatistics.IconDataSize), Utility.GetSizeString(databaseStatistics.IconDataSizeAverage) });
                this.dgvStatistics.Rows.Add(new object[] { "Library tools", databaseStatistics.LibraryToolsDataCount.ToString(), Utility.GetSizeString(databaseStatistics.LibraryToolsDataSize), Utility.GetSizeString(databaseStatistics.LibraryToolsDataSizeAverage) });
                // Only the summed size is shown, so the count and average cells stay blank.
                this.dgvStatistics.Rows.Add(new object[] { "Total data size", "", Utility.GetSizeString(databaseStatistics.DataSizeSum), "" });
            }
        }
    }
}
