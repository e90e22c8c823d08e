/*
 * Lets the user copy the calculations selected in the grid to a local SQLite store or to the
 * server database, both through a modal copy dialog. The server path is blocked when the cached
 * server-connection flag is false. The rest of the file reports how many projects are listed in
 * the status bar, syncs the active flag of filtered calculations, builds names for copies and
 * disposes the form's components.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        #region Methods
        private void SetProjectCountStatus()
        {
            var projList = projectsBindingSource.List;
            // A null list gives a count of 0. A listed item that is not an ILightProjectProxy
            // makes Cast throw when the list is enumerated.
            int projCount = projList?.Cast<ILightProjectProxy>()?.ToList()?.Count ?? 0;

            // Only exactly one project gets singular wording; for example, 0 gives "0 projects are
            // listed."
            if (projCount == 1)
            {
                ExplorerService.SetStatusBarText("1 project is listed.");
                return;
            }

            ExplorerService.SetStatusBarText(string.Format("{0} projects are listed.", projCount));
        }

        private void CopyToLocalClicked(object sender, EventArgs e)
        {
            this.CopyToDatabase(ConnectionMode.Sqlite);
        }

        private void CopyToServerClicked(object sender, EventArgs e)
        {
            // No dialog opens without a server connection; the user gets an error box instead.
            if (!_canConnectToServer)
            {
                MessageBox.Show("Fail to connect to SQL Server. Please try it later.", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.CopyToDatabase(ConnectionMode.EntityFramework);
        }

        private void CopyToDatabase(ConnectionMode mode)
        {
            // This is null if the grid is bound to anything other than this list type, and it is
            // passed on as is. Selected rows bound to other types become null entries in the list.
            var dataSourceOfCalculations = dgvAttaCalcs.DataSource as BindingList<ILightCalculation>;
            var selectedCalculations = dgvAttaCalcs.SelectedRows.Cast<DataGridViewRow>()
                .Select(selectedRow =>
                {
                    return selectedRow.DataBoundItem as ILightCalculation;
                }
                ).ToList();
            FrmCopyCalculations copyCalcWindow = new FrmCopyCalculations(dataSourceOfCalculations, selectedCalculations, mode);
            // Blocks until the copy dialog is closed.
            copyCalcWindow.ShowDialog();

        }

        private void UpdateFilteredCalculationList()
        {
            // A null or empty filtered list leaves nothing to update.
            if (_filteredcalclist == null || _filteredcalclist.Count == 0)
                return;
            foreach (var filteredCalc in _filteredcalclist)
            {
                // Membership in ActivatedLightCalculations decides the flag, so every filtered
                // calculation missing from it is deactivated.
                if (ActivatedLightCalculations.Contains(filteredCalc))
                {
                    filteredCalc.Calculation.IsActive = true;
                }
                else
                {
                    filteredCalc.Calculation.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Obtains a new calculation name used for copying.
        /// New name = &lt;Original Calculation Name&gt; + &lt;Original Project Name&gt; + &lt;Current Time&gt;
        /// </summary>
        private string GetNewCalculationName(string originalCalcName, string originalProjectName)
        {
            // The 'T' is copied literally after a space, giving a date, then T and the time with
            // hyphens in place of colons. A null part becomes empty, leaving a doubled space.
            return string.Join(" ", new string[] { originalCalcName, originalProjectName, DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss") });
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Methods
    }
}
