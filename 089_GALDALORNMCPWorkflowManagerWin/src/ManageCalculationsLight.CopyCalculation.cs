/*
 * Supports the projects-and-calculations manager window. It sorts the project grid, copies
 * projects and calculations, imports and exports calculations, builds RTF reports and reloads the
 * form. The project grid is bound through projectsBindingSource, which holds ILightProjectProxy
 * items. Calculations are shown through _filteredcalclist and tracked in
 * ActivatedLightCalculations. A copy is made by AddCalculation on a tree object, followed by
 * CopyCalculationData. It is then handed to BackgroundSaving, and in one path the save's callback
 * refreshes the database and reselects the copy by its index. Each report is built as an
 * RTFBuilder and then either opened from a temp file or placed on the clipboard.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Win.Dialogs;
using System.IO;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;


#endregion

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Manage calculations dialog base on lightProject and lightCalculation to overcome the performance problem.
    /// </summary>
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        #region Private Method

        /// <summary>
        /// Sorts the whole project list on the clicked column and rebinds it. Each column maps to a
        /// fixed property, and the header names don't always match: the folder column sorts by
        /// ProjectName, the yard-number column by ProjectCategory, and the historic column by
        /// Status. A click on a column with no mapping leaves the order unchanged, but the list is
        /// still rebound.
        /// </summary>
        private void dgvProjects_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Copies the bound items into a separate list, so sorting never touches the binding
            // source while it is in use.
            List<ILightProjectProxy> sortedList = projectsBindingSource.Cast<ILightProjectProxy>().ToList();

            this.Cursor = Cursors.WaitCursor;

            // Clicking the same column again flips the sign, and a new column always starts
            // ascending. For example, clicking column 2 gives 1, clicking it again gives -1, and
            // then clicking column 5 gives 1.
            _lpsortdirection = (_lpsortcolumn == e.ColumnIndex) ? -_lpsortdirection : 1;
            _lpsortcolumn = e.ColumnIndex;
            if (dgvProjects.Columns[e.ColumnIndex] == folderDataGridViewTextBoxColumn)
            {

                // This comparer uses string.Compare, so a null ProjectName sorts before any value.
                // The same holds for every string column below.
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.ProjectName, lp2.ProjectName));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == projectNumberDataGridViewTextBoxColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.ProjectReference, lp2.ProjectReference));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == yardNameDataGridViewTextBoxColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.Manufacturer, lp2.Manufacturer));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == folderDescriptionDataGridViewTextBoxColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.Description, lp2.Description));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == yardNumberDataGridViewTextBoxColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.ProjectCategory, lp2.ProjectCategory));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == isHistoricDataGridViewColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.Status, lp2.Status));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == responsibleDataGridViewTextBoxColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.Responsible, lp2.Responsible));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == departmentDataGridViewColumn)
            {
                sortedList.Sort((lp1, lp2) => _lpsortdirection * string.Compare(lp1.Department, lp2.Department));
            }
            else if (dgvProjects.Columns[e.ColumnIndex] == createdDateDataGridViewColumn)
            {
                // CreatedDate is stored as a string, so CompareDate is used to order it by time
                // rather than by text.
                sortedList.Sort((lp1, lp2) => _lpsortdirection * CompareDate(lp1.CreatedDate, lp2.CreatedDate));
            }
            
            // Assigning a new DataSource replaces the grid contents with the sorted list.
            // Invalidate then forces the grid to repaint in the new order.
            projectsBindingSource.DataSource = sortedList;
            dgvProjects.Invalidate();
            this.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Compares the two values as dates only when both parse under the current culture. If
        /// either fails to parse, the raw strings are compared ordinally. A list that mixes
        /// parsable and unparsable dates is therefore ordered partly by time and partly by text.
        /// </summary>
        private static int CompareDate(string left, string right)
        {
            DateTime dl, dr;
            if (DateTime.TryParse(left, out dl) && DateTime.TryParse(right, out dr))
                return dl.CompareTo(dr);
            return string.Compare(left, right, StringComparison.Ordinal);
        }

        /// <summary>
        /// Detaches the offline calculation's node from its parent and then saves the offline
        /// store. The removal must come first so that the saved store no longer holds the node. The
        /// node must have a parent, or ParentNode is null.
        /// </summary>
        private void DeleteOfflineCalculation(XmlNode xml)
        {
            xml.ParentNode.RemoveChild(xml);
            OfflineService.SaveOffline();
        }

        /// <summary>
        /// Resolves the selected proxy to its underlying light project. Nothing happens when no row
        /// is current or the proxy has no real project.
        /// </summary>
        private void btnCopyProject_Click(object sender, EventArgs e)
        {
            ILightProjectProxy l;
            ILightProject lp;
            l = (ILightProjectProxy)projectsBindingSource.Current;
            lp = l == null ? null : l.RealLightProject;
            if (lp != null) CopyProject(lp);
        }


        /// <summary>
        /// Builds a new light project from the service container and duplicates each top-level
        /// function of the source into the new scope. Functions with children are copied
        /// recursively through DeepCopy. It then opens the project dialog prefilled from the
        /// source, and SetProjectData applies the dialog's values to the new project.
        /// </summary>
        private void CopyProject(ILightProject lp)
        {
            if (lp != null)
            {
                var nlp = ServiceContainer.Current.GetObject<ILightProject>();

                foreach (IMachineryFunction cf in lp.Scope.Functions)
                {
                    var cf2 = nlp.Scope.DuplicateFunction(cf);
                    if (cf.Functions.Count > 0)
                    {
                        DeepCopy(cf.Functions, cf2);
                    }
                }

                var f = new frmProjectLight(null, _projectCategories.Keys, _projectNames.Keys);
                // The name gets a timestamp down to the second, with hyphens in the time part. Two
                // copies of the same project made in different seconds therefore get different
                // names.
                f.ProjectName = "Copy of " + lp.ProjectName + " " + DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss");
                f.ProjectReference = lp.ProjectReference;
                f.Manufacturer = lp.Manufacturer;
                f.Category = lp.ProjectCategory;
                f.Description = lp.Description;
                f.Completed = lp.Completed;
                f.Responsible = lp.Responsible;
                SetProjectData(nlp, null, f, true);
                // Moves the grid to the last row, where the new project is expected to appear once
                // SetProjectData has added it.
                projectsBindingSource.Position = projectsBindingSource.Count - 1;
            }
        }

        private void btnCopyCalculation_Click(object sender, EventArgs e)
        {
            DuplicateCalculation();
        }

        /// <summary>
        /// Handles the ButtonClick event of the toolStripSplitButtonCopy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripSplitButtonCopy_ButtonClick(object sender, EventArgs e)
        {
            DuplicateCalculation();
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemDuplicate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemDuplicate_Click(object sender, EventArgs e)
        {
            DuplicateCalculation();
        }

        /// <summary>
        /// Duplicates the calculation.
        /// </summary>
        private void DuplicateCalculation()
        {
            var lc = GetCurrentLightCalculation(false);

            if (lc == null)
            {
                MessageBox.Show("No Calculation is found or selected. " + Environment.NewLine + Environment.NewLine +
                "Could not copy, please check your project and re-select calculation.",
                    "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            this.Cursor = Cursors.WaitCursor;
            try
            {
                CopyAdvancedCalculation(lc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void toolStripMenuItemCopyToProject_Click(object sender, EventArgs e)
        {
            CopyCalculationsToProject();
        }

        /// <summary>
        /// Lets the user pick a target project by name and copies every selected calculation into
        /// it. CopyCalculation asks for confirmation once for each calculation. A Cancel result
        /// does nothing.
        /// </summary>
        private void CopyCalculationsToProject()
        {
            var lightProjectProxies = projectsBindingSource.List?.Cast<ILightProjectProxy>().ToList();
            var frm = new Dialogs.frmCopyCalculationToProject(lightProjectProxies?.Select(p => p.ProjectName).ToList(), GetCurrentLightProject(false)?.ProjectName);
            var r = frm.ShowDialog();
            ILightProjectProxy targetProject = null;
            var copiedCalculationName = string.Empty;
            if (r != DialogResult.Cancel)
            {
                // The target is the first project whose name matches exactly. If two projects
                // share a name, the first one in grid order is used.
                targetProject = lightProjectProxies?.FirstOrDefault(p => p.ProjectName == frm.Project);
                if (targetProject == null)
                {
                    MessageBox.Show("Cannot find target project, please try again.");
                    return;
                }

                // Reloads the target project's data before the calculations are added to it.
                targetProject.RefreshDataBase();

                foreach (var lc in GetCurrentLightCalculations())
                {
                    // Only the value from the last copy survives the loop. That value is later
                    // used to select a row.
                    copiedCalculationName = CopyCalculation(lc, targetProject.RealLightProject);
                }
            }

            // Only Yes switches the grid to the target project. Any other non-Cancel result copies
            // the calculations but stays on the current project. targetProject is never null here,
            // because a failed lookup has already returned.
            if (r == DialogResult.Yes)
            {
                var index = lightProjectProxies.IndexOf(targetProject);
                SetProjectsBindingSourcePosition(index, copiedCalculationName);
            }
        }
        /// <summary>
        /// Copies the advanced calculation.
        /// </summary>
        /// <param name="newparentnode">The newparentnode.</param>
        /// <param name="calc">The calc.</param>
        /// <returns></returns>
        private ICalculation CopyAdvancedCalculation(TreeNode newparentnode, ICalculation calc) {

            ICalculation calculation = null;

            var tag = (ITreeObject)newparentnode.Tag;
            if (tag != null) {
                var c = tag.AddCalculation("Copy of " + calc.CalculationName + " " + DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss"));
                calculation = c;
                c.CopyCalculationData(calc, true);
                
                c.Status = CalculationStatus.Draft;
                FixCalculationIcon(c); 
                
                var child = newparentnode.Nodes.Add(c.CalculationName); child.Tag = c;
                WorkflowCommon.FixCalculationTreeIcon(child, c);
                newparentnode.Expand();

                AddCalculationToList(calculation);

                GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Manage Calculations Tool - Set calculation data");
            }
            return calculation;

        }

        /// <summary>
        /// Copies the advanced calculation.
        /// </summary>
        /// <param name="lc">The light calculation</param>
        /// <returns>The copied calculation object</returns>
        private ICalculation CopyAdvancedCalculation(ILightCalculation lc)
        {
            int indexofCopiedCalc;
            ICalculation c = null;

            var source = lc.Calculation;
            if (source != null && MessageBox.Show("Copy selected calculation?", "Copy Calculation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                var parentnode = FindOwnerNode(tvFunctions.Nodes, source.OID);
                if (parentnode != null)
                {
                    c = CopyAdvancedCalculation( parentnode, source);
                    // The copy's position in the filtered list is read here, after
                    // AddCalculationToList, and stored in a local. The callback therefore
                    // reselects the row that existed at copy time, or -1 if the copy is not in the
                    // list.
                    indexofCopiedCalc = IndexOfCalculation(c);
                    var backContainer = GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving;
                    // The callback is set before Save so that it is in place when the save
                    // finishes. The nested overload has already queued a save of its own, so two
                    // saves are issued for one copy.
                    backContainer.CallBack = ()=>RefreshDatabase(lc.IsCalculation,indexofCopiedCalc, "Copy Calculation");
                    backContainer.Save("Manage Calculations Tool - Copy calculation", c, SavingType.Add);
                }
            }
            return c;
        }

        /// <summary>
        /// Scans the filtered list linearly by OID and returns the first match. For example, a copy
        /// sitting in the fifth entry returns 4. The result is -1 when the calculation is null or
        /// not found.
        /// </summary>
        private int IndexOfCalculation(ICalculation calculation)
        {
            for (var i = 0; i < _filteredcalclist.Count; i++)
            {
                if (calculation != null && _filteredcalclist[i].Calculation != null && calculation.OID == _filteredcalclist[i].Calculation.OID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Copies the calculation.
        /// </summary>
        /// <param name="lc">The lc.</param>
        /// <param name="scope">The scope.</param>
        /// <returns></returns>
        private ICalculation CopyCalculation(ILightCalculation lc, ITreeObject scope)
        {
            ICalculation calculation = null;

            if (lc != null)
            {
                if (scope != null && lc.Calculation != null
                    && MessageBox.Show("Copy selected calculation?", "Copy Calculation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    var c = lc.Calculation;
                    var nc = scope.AddCalculation("Copy of " + c.CalculationName + " " + DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss"));
                    nc.CopyCalculationData(c, true);
                    var nlc = ServiceContainer.Current.GetObject<ILightCalculation>(nc);
                    // The new light calculation takes the source's scope, not the scope passed in.
                    nlc.Scope = lc.Scope;

                    FixIcon(nlc);
                    _filteredcalclist.Add(nlc);
                    dgvAttaCalcs.Invalidate();

                    //Solve the issue that datagridview will not change the Cursor to hand symbol while it adding new record
                    ActivatedLightCalculations.Remove(nlc);
                    ActivatedLightCalculations.Add(nlc);
                    calculation = nc;

                    // The save is queued after the copy has been added to the lists, so the grid
                    // already shows it while it is being saved.
                    GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Copy calculation", calculation, SavingType.Add);
                }
                else if (lc.Calculation == null && lc.XmlCalculation != null) {
                    MessageBox.Show("Copy offline calculation is not supported now");
                }
            }
            return calculation;
        }

        /// <summary>
        /// Copies the calculation.
        /// </summary>
        /// <param name="calc">The calc.</param>
        /// <returns></returns>
        public override ICalculation CopyCalculation(ICalculation calc)
        {
            ICalculation calculation = null;

            if (calc == null) return calculation;

            foreach (var c in ActivatedLightCalculations)
            {
                if (c.Calculation.OID == calc.OID)
                {
                    calculation = CopyCalculation(c, c.Scope);
                    break;
                }
            }

            return calculation;

        }

        /// <summary>
        /// Opens the import dialog only for a selected node tagged with a function, component or
        /// scope. The dialog receives that tree object, the existing calculation names and
        /// ImportCompleted as its completion callback.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (tvFunctions.SelectedNode != null && tvFunctions.SelectedNode.Tag != null)
            {
                if (tvFunctions.SelectedNode.Tag is IMachineryFunction ||
                    tvFunctions.SelectedNode.Tag is IComponent ||
                    tvFunctions.SelectedNode.Tag is IScope)
                {
                    var frmi = new frmImportCalculations((ITreeObject)tvFunctions.SelectedNode.Tag, tvFunctions.SelectedNode,
                        GetCalculationNames()) {ImportCompleted = ImportCompleted};

                    frmi.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Reloads the calculations of the selected node and refreshes the database. If anything
        /// was imported, it then selects the first grid row whose name is among the imported names.
        /// </summary>
        private void ImportCompleted(IList<string> importedCalculations)
        {
            tvFunctions_AfterSelect(null, new TreeViewEventArgs(tvFunctions.SelectedNode));
            RefreshDatabase(true,0,"Import Calculation");
            if (importedCalculations.Count == 0) return;

            // clear all selected rows
            foreach (DataGridViewRow r in dgvAttaCalcs.Rows)
            {
                // Rows with no bound item are skipped, both when clearing and when selecting.
                if (r.DataBoundItem == null) continue;
                r.Selected = false;
            }

            // mark the calculations imported as selected
            foreach (DataGridViewRow r in dgvAttaCalcs.Rows)
            {
                if (r.DataBoundItem == null) continue;
                var lc = (ILightCalculation)r.DataBoundItem;
                if (!importedCalculations.Contains(lc.Name)) continue;
                r.Selected = true;
                break; // select the first only
            }

            if (dgvAttaCalcs.SelectedCells.Count > 0)
            {
                // With only one row selected, SelectedCells holds one cell per column, so this
                // index works out to 0. For example, 6 columns give 6 selected cells and index 6 -
                // 6 = 0, which makes the first selected cell current.
                dgvAttaCalcs.CurrentCell = dgvAttaCalcs.SelectedCells[dgvAttaCalcs.SelectedCells.Count - dgvAttaCalcs.ColumnCount];
            }
        }

        /// <summary>
        /// Exports only entries that are calculations. A live calculation is preferred, and the
        /// offline XML form is used only when no live calculation exists.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            var lc = GetCurrentLightCalculation(false);
            if (lc == null) return;
            if (!lc.IsCalculation) return;
            var c = lc.Calculation;
            if (c != null) ExportCalculation(c);
            else if (lc.XmlCalculation != null) ExportCalculation(lc.XmlCalculation);
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboShowCalculations control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void comboShowCalculations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The flag is raised only while the project's calculations are reloaded, so the change
            // handler can skip selecting the root. It is lowered again right after.
            _suppressRootSelection = true;
            projectsBindingSource_CurrentChanged(null, null);
            _suppressRootSelection = false;
        }

        /// <summary>
        /// Shows the project report.
        /// </summary>
        private void ShowProjectReport()
        {
            // Writes the report to a temp file whose name is timestamped to the second, then opens
            // it. A message is shown if Open reports failure.
            var rtf = GenerateProjectRtfReport();
            var path = System.IO.Path.Combine(FileVisitor.GetTempPath(), "Report_WorkflowManager_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");

            if (!rtf.Open(path))
            {
                MessageBox.Show("Failed to open the report: " + path, "Open report", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the project report to clipboard.
        /// </summary>
        private void CopyProjectReportToClipboard()
        {
            var rtf = GenerateProjectRtfReport();
            CopyRtfToClipboard(rtf);
        }

        /// <summary>
        /// Copies the rtf to clipboard.
        /// </summary>
        /// <param name="rtf">The RTF.</param>
        private static void CopyRtfToClipboard(NMCP.Common.Core.RTF.RTFBuilder rtf)
        {
            // An off-screen RichTextBox is loaded with the RTF, and Copy then puts the formatted
            // text on the clipboard.
            var rtbox = new RichTextBox { Rtf = rtf.RichText };
            rtbox.SelectAll();
            rtbox.Copy();
        }

        /// <summary>
        /// Generates the project RTF report.
        /// </summary>
        private NMCP.Common.Core.RTF.RTFBuilder GenerateProjectRtfReport()
        {
            // The header text goes into the third of the three header slots, and the first two are
            // left blank. The first table lists the current filter combo texts, and the second
            // lists the projects.
            var rtf = new NMCP.Common.Core.RTF.RTFBuilder { Orientation = NMCP.Common.Core.RTF.OrientationType.Landscape };

            // header + footer:
            rtf.SetHeader(new[] { "", "", "MELVENIX - Digital Solutions\r\nNauticus Machinery\r\nVersion " + VersionService.GetVersionInfo() });

            rtf.AddText("Project report", true);
            rtf.AddText("\r\n");

            var tableOverview = rtf.AddTable();
            tableOverview.AddColumn("", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 25d, 25d);
            tableOverview.AddColumn("", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 17d, 17d);

            tableOverview.AddRow(new object[] { "Project name:", comboProjectNameFilter.Text });
            tableOverview.AddRow(new object[] { "Responsible:", comboResponsibleFilter.Text });
            tableOverview.AddRow(new object[] { "Unit:", comboUnitFilter.Text });
            tableOverview.AddRow(new object[] { "Status:", comboStatusFilter.Text });

            rtf.AddText("\r\n");

            // The nine column widths add up to 100. The Unit column is filled from each project's
            // Department.
            var table = rtf.AddTable();
            table.AddColumn("<b>Project name</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);
            table.AddColumn("<b>Project reference</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);
            table.AddColumn("<b>Yard/Manufacturer</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 15d, 15d);
            table.AddColumn("<b>Information</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);
            table.AddColumn("<b>Project category</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 8d, 8d);
            table.AddColumn("<b>Responsible</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 8d, 8d);
            table.AddColumn("<b>Unit</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 8d, 8d);
            table.AddColumn("<b>Created date</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 13d, 13d);
            table.AddColumn("<b>Status</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);

            // Rows follow the binding source's current order, so any sort made in the grid carries
            // into the report.
            foreach (ILightProjectProxy project in projectsBindingSource)
            {
                var d = project.CreatedDate;
                DateTime dt;
                // A created date that parses is rewritten as a short date in the current culture.
                // Otherwise the stored text is printed as it is.
                if (DateTime.TryParse(project.CreatedDate, out dt))
                    d = dt.ToShortDateString();

                table.AddRow(new object[] { project.ProjectName, project.ProjectReference, project.Manufacturer, project.Description, project.ProjectCategory,
                             project.Responsible, project.Department, d, project.Status });
            }

            rtf.AddText("\r\n");

            return rtf;
        }

        /// <summary>
        /// Shows the calculation report.
        /// </summary>
        private void ShowCalculationReport()
        {
            var rtfbuilder = GenerateCalculationRTF();
            if (rtfbuilder != null)
            {
                var path = System.IO.Path.Combine(FileVisitor.GetTempPath(), "Report_WorkflowManager_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                if (!rtfbuilder.Open(path))
                {
                    MessageBox.Show("Failed to open the report: " + path, "Open report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Copies the Calculation report to clipboard.
        /// </summary>
        private void CopyCalculationReportToClipboard()
        {
            var rtfbuilder = GenerateCalculationRTF();
            if (rtfbuilder != null) CopyRtfToClipboard(rtfbuilder);
        }

        /// <summary>
        /// Generates the Calculation RTF report.
        /// </summary>
        /// <returns></returns>
        private NMCP.Common.Core.RTF.RTFBuilder GenerateCalculationRTF()
        {
            NMCP.Common.Core.RTF.RTFBuilder rtf = null;
            var cp = (ILightProjectProxy)projectsBindingSource.Current;
            var lp = cp == null ? null : cp.RealLightProject;
            if (lp != null)
            {
                rtf = new NMCP.Common.Core.RTF.RTFBuilder { Orientation = NMCP.Common.Core.RTF.OrientationType.Landscape };

                // header + footer:
                rtf.SetHeader(new[] { "", "", "MELVENIX - Digital Solutions\r\nNauticus Machinery\r\nVersion " + VersionService.GetVersionInfo() });

                rtf.AddText("Calculation report", true);
                rtf.AddHeadline("Project " + lp.ProjectName);
                rtf.AddText("\r\n");

                var table = rtf.AddTable();
                table.AddColumn("<b>Name</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 18d, 18d);
                table.AddColumn("<b>Reference</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 25d, 25d);
                table.AddColumn("<b>Tool</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 13d, 13d);
                table.AddColumn("<b>Version</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);
                table.AddColumn("<b>Modified by</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 13d, 13d);
                table.AddColumn("<b>Modified date</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);
                table.AddColumn("<b>Status</b>", NMCP.Common.Core.RTF.RTFAlignment.Left, NMCP.Common.Core.RTF.RTFAlignment.Logical, 12d, 12d);

                foreach (var cal in _filteredcalclist)
                    if (cal.IsCalculation)
                    {
                        table.AddRow(new object[] { cal.Name, cal.ProductName, cal.Tool, cal.ToolVersion, cal.ModifiedBy, cal.LastModified, cal.Status });
                    }

                rtf.AddText("\r\n");
            }
            return rtf;
        }

        #endregion
        private void btnRefresh_Click(object sender, EventArgs e)
        {

            RefreshForm();
        }

        /// <summary>
        /// Reloads the project list and puts the selection back where it was when that row still
        /// exists. The toolbar is disabled while loading and the drawing preview is cleared.
        /// </summary>
        private void RefreshForm()
        {
            this.Cursor = Cursors.WaitCursor;
            SetToolbarStatus(false);
            ExplorerService.SetStatusBarText("Loading projects in the background...");
            cboDrawing.Items.Clear();
            drawingHighlight.BackgroundImage = null;
            int nollen = -1;

            //Hold on to original cursor position to be set again after refresh
            nollen = projectsBindingSource.Position;

            // The binding source is emptied before the reload only in online mode.
            if (WorkflowManager.BL.ObjectContainer.CurrentMode == WorkflowManager.BL.ConnectionMode.Online)
            {
                projectsBindingSource.Clear();
                dgvProjects.Refresh();
            }
            WorkflowManager.BL.Utility.ResetContent();
            GetProjectList();
            FillProjectCombos();
            SetToolbarStatus(true);
            SetSearchFilters();

            //Set the hold on cursor with the original position if the count is greater than the position
            if (nollen >= 0 && projectsBindingSource.Count > nollen)
            {
                projectsBindingSource.Position = nollen;
            }
            UpdateCalculationButtonsUIStatus();
            this.Cursor = Cursors.Default;
        }
    }
}
