/*
 * A modal dialog where the user picks, filters, orders and enables torsional-vibration print
 * results and then renders them into an RTF report. The constructor keeps the caller's full result
 * list and default list, fills the filter combo boxes, and builds the working list PrintResults,
 * which the grid shows through printResultBindingSource. Filter combos, domain check boxes and row
 * buttons all rebuild or reorder PrintResults from the full list and then rebind through
 * RefereshUI. OK packs the chosen options into a ReportRenderContext for WinFormsReportRenderer.
 * Several settings are written straight into TvcDataModel.Current.Data as they change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Win;
using ChartFX.WinForms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public partial class DlgReport : Form
    {
        /// <summary>
        /// Full set of print results from the caller. Filtering, combo contents and domain toggles
        /// read from it; default merging, deletion and OK add to or remove from this same list
        /// object, so the caller sees those changes.
        /// </summary>
        private IList<PrintResult> _allPrintResults = null;
        /// <summary>
        /// Merged into the full list only while the update-defaults box is checked.
        /// </summary>
        private IList<PrintResult> _defaultPrintResults = null;

        /// <summary>
        /// Snapshot of PrintResults taken on every RefereshUI. DeleteReport compares against it to
        /// find entries that have left the working list since the last refresh.
        /// </summary>
        private List<PrintResult> _backupPrintResults = new List<PrintResult>();

        /// <summary>
        /// Supplies the model picture and the header and footer when the report is rendered.
        /// </summary>
        private TorsionalVibrationTool _torsionalVivrationTool = null;

        /// <summary>
        /// Working list bound to the grid. FilterPrintResults replaces it with a new list each
        /// time, so it stays null until the constructor's first filter pass.
        /// </summary>
        public List<PrintResult> PrintResults { get; set; }

        private string _resultFolder;
        /// <summary>
        /// Index of the last clicked grid column and the sort sign, 1 or -1. Clicking the same
        /// header again flips the sign, and clicking a different header resets it to 1.
        /// </summary>
        private int _printResultSortColumn = 0;
        private int _printResultSortDirection = 1;

        /// <summary>
        /// Font size in points and font name for the report text; the font dialog replaces both.
        /// </summary>
        private int _documentTextSize = 8;
        private string _fontName = "Courier New";

        private GlobalChartSettings _globalChartSettings;
        private bool _showAnnotation;

        #region Form ctor and overrides

        public DlgReport(IList<PrintResult> printResults, IList<PrintResult> defaultPrintResults, TorsionalVibrationTool torsionalVivrationTool, string resultFolder, GlobalChartSettings globalChartSettings, 
            double aspectRatio, bool showAnnotation = false)
        {
            // The controls must exist before any of them is given a value.
            this.InitializeComponent();

            this.txtAspectRatio.Value = aspectRatio;
            this._globalChartSettings = globalChartSettings;
            this._torsionalVivrationTool = torsionalVivrationTool;
            this._allPrintResults = printResults;
            this._defaultPrintResults = defaultPrintResults;
            this._resultFolder = resultFolder;
            this._showAnnotation = showAnnotation;

            CellStyles.FormatDialog(this, true, true);
            NMCPDataGridView.FormatDataGridView(dgvResults, false, false, true);
            // Runs while the update-defaults box is still in its designer state. For a stored true
            // setting, the merge also happens when the box is set from the data model below,
            // because its CheckedChanged handler merges again.
            this.AddDefaultPrintResultsIntoAllPrintResults();
            // Selecting "All" in the combos fires their SelectedIndexChanged handlers, which
            // filter once already. The explicit filter that follows is what guarantees
            // PrintResults is not null before the loop below uses it.
            this.RefereshFilterComboBox();
            this.FilterPrintResults();
            // The solver command code forces one domain box on and disables the other. Setting
            // Checked fires that box's handler, which rebuilds the list. With any other code, both
            // boxes stay unchecked and enabled.
            if (GALDALOR.NMCP.TorsionalVibration.Model.DataModel.TvcDataModel.Current.SolverCommCode == CommandCode.TimeDomainCalOnly)
            {
                this.chkTimeDomainResults.Checked = true;
                this.chkFrequencyDomainResults.Enabled = false;
            }
            else if (GALDALOR.NMCP.TorsionalVibration.Model.DataModel.TvcDataModel.Current.SolverCommCode == CommandCode.FreeAndForcedVibration)
            {
                this.chkFrequencyDomainResults.Checked = true;
                this.chkTimeDomainResults.Enabled = false;
            }
            this.chkTwoChartsOnPage.Checked = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.TvcDataModel.Current.Data.CheckIfTwoChartsOnePage;
            this.chkUpdateDefaultSelectedResults.Checked = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.TvcDataModel.Current.Data.UpdateDefaultPrintResult;
            // Common results are added to the working list and enabled whatever the current filter
            // or domain choice is.
            foreach (PrintResult pr in _allPrintResults)
            {
                if (pr.IsCommonResult && !this.PrintResults.Contains(pr))
                {
                    ResultHelper.AddPrintResultIntoPrintResultList(this.PrintResults, pr, true);
                    pr.IsEnabled = true;
                }
            }
            this.UpdatePrintResults();
        }

        #endregion

        #region Private methods

        private void RefereshUI()
        {
            // The snapshot must be taken before rebinding so that DeleteReport sees the state the
            // grid was last shown with.
            this._backupPrintResults.Clear();
            foreach (PrintResult pr in this.PrintResults)
            {
                _backupPrintResults.Add(pr);
            }
            // Clearing the source first makes the grid rebind even when the same list instance is
            // assigned again after an in-place reorder.
            this.printResultBindingSource.DataSource = null;
            this.printResultBindingSource.DataSource = this.PrintResults;
            dgvResults.Invalidate();
            this.ChangeUpDownButtonStatus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The report is generated first. After that, every working-list entry missing from the
            // full list is added back, so the caller's list keeps it.
            this.PrintReport();

            this.DialogResult = DialogResult.OK;

            foreach (PrintResult pr in this.PrintResults)
            {
                if (!this._allPrintResults.Contains(pr))
                {
                    ResultHelper.AddPrintResultIntoPrintResultList(this._allPrintResults, pr, true);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Rebinding recreates the rows, so the tooltips are set again after every binding pass.
        /// </summary>
        private void dgvResults_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach (DataGridViewRow row in ((DataGridView)sender).Rows)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        this.DisplayCellTooltip(cell, (PrintResult)cell.OwningRow.DataBoundItem);
                    }
                }
            }
            catch (System.Exception)
            { }
            
        }

        private void DisplayCellTooltip(DataGridViewCell cell, PrintResult pr)
        {
            if (pr == null)
                return;

            // Columns are matched by header text, so renaming a header in the designer changes
            // which branch applies. A cell whose value is null gets no new tooltip.
            if (cell.OwningColumn.HeaderText == "Operating mode" && pr.OperatingModeName != null)
            {
                cell.ToolTipText = pr.OperatingModeName;
            }
            else if (cell.OwningColumn.HeaderText == "Load case" && pr.OperatingModeName != null)
            {
                cell.ToolTipText = pr.OperatingModeName;
            }
            else if (cell.Value != null)
            {
                cell.ToolTipText = cell.Value.ToString();
            }
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            PrintResult selectedResult = this.printResultBindingSource.Current as PrintResult;
            // The index is taken in PrintResults, not in grid order. After a header sort the two
            // can differ, and the RefereshUI call below shows PrintResults order again. Example:
            // for [A,B,C] with C current, C moves to index 1, giving [A,C,B], and position 1 keeps
            // C selected.
            int index = this.PrintResults.IndexOf(selectedResult);
            if (index <= 0 || this.PrintResults.Count <= 1)
            {
                return;
            }
            this.PrintResults.Remove(selectedResult);
            this.PrintResults.Insert(index - 1, selectedResult);

            this.RefereshUI();
            // Rebinding resets the position, so the moved row is reselected afterwards.
            this.printResultBindingSource.Position = index - 1;
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            PrintResult selectedResult = this.printResultBindingSource.Current as PrintResult;
            int index = this.PrintResults.IndexOf(selectedResult);
            // Returns when the current item is missing or already last. Example: for [A,B,C] with
            // B current, the result is [A,C,B] and the position becomes 2.
            if (index < 0 || this.PrintResults.Count <= 1 || index >= this.PrintResults.Count - 1)
            {
                return;
            }
            this.PrintResults.Remove(selectedResult);
            this.PrintResults.Insert(index + 1, selectedResult);

            this.RefereshUI();
            this.printResultBindingSource.Position = index + 1;
        }

        private void dgvResults_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The bound list is PrintResults or a copy sorted by an earlier header click. Sorting
            // works on a new copy, so PrintResults keeps its own order.
            List<PrintResult> printResults = (List<PrintResult>)this.printResultBindingSource.DataSource;
            // Example: the column starts at 0, so the very first click on column 0 gives -1. A
            // click on column 3 gives 1, and a second click on column 3 gives -1.
            _printResultSortDirection = _printResultSortColumn == e.ColumnIndex ? (-_printResultSortDirection) : 1;
            _printResultSortColumn = e.ColumnIndex;
            List<PrintResult> newResult = printResults.ToList();
            if (this.dgvResults.Columns[e.ColumnIndex] == this.colIsEnabled)
            {
                newResult.Sort(delegate(PrintResult i1, PrintResult i2)
                {
                    // false compares below true, so a sign of 1 puts unchecked rows first.
                    // List.Sort is not stable, so rows with equal keys may change places.
                    return _printResultSortDirection * i1.IsEnabled.CompareTo(i2.IsEnabled);
                });
            }
            else if (this.dgvResults.Columns[e.ColumnIndex] == this.colOperatingModeIndex)
            {
                newResult.Sort(delegate(PrintResult i1, PrintResult i2)
                {
                    return _printResultSortDirection * (i1.OperatingModeIndex.CompareTo(i2.OperatingModeIndex));
                });
            }
            else if (this.dgvResults.Columns[e.ColumnIndex] == this.colLoadcaseIndex)
            {
                // The load case column uses the shared reordering and ignores the sort sign.
                ResultHelper.ReorderPrintResults(newResult);
            }
            else if (this.dgvResults.Columns[e.ColumnIndex] == this.colType)
            {
                newResult.Sort(delegate(PrintResult i1, PrintResult i2)
                {
                    return _printResultSortDirection * (i1.Type.CompareTo(i2.Type));
                });
            }
            else if (this.dgvResults.Columns[e.ColumnIndex] == this.colSelectedMassesShaftString)
            {
                newResult.Sort(delegate(PrintResult i1, PrintResult i2)
                {
                    return _printResultSortDirection * (i1.SelectedMassesShaftString.CompareTo(i2.SelectedMassesShaftString));
                });
            }
            else if (this.dgvResults.Columns[e.ColumnIndex] == this.colResultName)
            {
                newResult.Sort(delegate(PrintResult i1, PrintResult i2)
                {
                    return _printResultSortDirection * (i1.SelectedCategory.CompareTo(i2.SelectedCategory));
                });
            }
            // Both the binding source and the grid are rebound so that the new order is displayed.
            // PrintResults itself is not reordered.
            this.printResultBindingSource.DataSource = null;
            this.printResultBindingSource.DataSource = newResult;
            this.dgvResults.DataSource = null;
            this.dgvResults.DataSource = this.printResultBindingSource;
            this.dgvResults.Invalidate();
        }

        private void dgvResults_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Every key, including Delete, is then passed on for copy and paste handling.
                this.DeleteReport();
            }
            this.dgvResults.SupportCopyPaste(e);
        }

        private void DeleteReport()
        {
            // Drops from the full list each result from the last snapshot that is no longer in the
            // working list. The working list itself is not changed here.
            foreach (PrintResult pr in _backupPrintResults)
            {
                if (!this.PrintResults.Contains(pr))
                {
                    _allPrintResults.Remove(pr);
                }
            }
            this.printResultBindingSource.EndEdit();
        }

        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.txtExportFolder.Text = dlg.SelectedPath;
            }
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            var dlg = new FontDialog
            {
                AllowSimulations = false,
                AllowVectorFonts = false,
                AllowVerticalFonts = false,
                AllowScriptChange = false,
                ShowEffects = false
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Rounds the size to the nearest whole point: 9.75 plus 0.5 is 10.25, which
                // truncates to 10.
                _documentTextSize = (int)(dlg.Font.Size + 0.5);
                _fontName = dlg.Font.Name;
            }
        }

        private void PrintReport()
        {
            string exportFolder = this.txtExportFolder.Text.Trim();
            // An empty folder falls back to the temporary path below. A non-empty folder that does
            // not exist stops generation with a message.
            if (!string.IsNullOrEmpty(exportFolder) && !System.IO.Directory.Exists(exportFolder))
            {
                System.Windows.Forms.MessageBox.Show("The export folder specified doesn't exist, please check.", "Open report",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (string.IsNullOrEmpty(exportFolder))
                {
                    exportFolder = FileVisitor.GetTempPath();
                }

                // The image and header/footer callbacks are only called when the renderer invokes
                // them. The header/footer callback does nothing for objects that are not an
                // RTFBuilder. Computing the two-charts flag also saves it to the data model.
                var context = new ReportRenderContext
                {
                    PrintResults = PrintResults,
                    ExportFolder = exportFolder,
                    ResultFolder = this._resultFolder,
                    DocumentTextSize = _documentTextSize,
                    FontName = _fontName,
                    UseColorPrinter = radioBtnColor.Checked,
                    TwoChartsOnPage = AreTwoChartsOnPage(),
                    AspectRatio = txtAspectRatio.Value,
                    ShowAnnotation = _showAnnotation,
                    OpenAfterGeneration = true,
                    PrintImageProvider = () => _torsionalVivrationTool.Modeller.GetPrintImage(),
                    HeaderFooterApplier = obj => { var b = obj as RTFBuilder; if (b != null) _torsionalVivrationTool.SetDefaultHeaderAndFooter(b, ""); }
                };

                var renderer = new WinFormsReportRenderer();
                renderer.GenerateRtfReport(context);
            }
            catch(NmcpException nex)
            {
                System.Windows.Forms.MessageBox.Show(nex.Message, "Open report",
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(System.Exception)
            {

            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds a new working list from the full list. A result passes if its operating mode
        /// matches the selection or "All" is selected. The load case test only applies to results
        /// that have selected load cases.
        /// </summary>
        private void FilterPrintResults()
        {
            this.PrintResults = new List<PrintResult>();

            // The operating mode combo must already have a selection. RefereshFilterComboBox
            // provides one by selecting index 0.
            string operatingModeSelected = this.cmbOperatingMode.SelectedItem.ToString();
            string loadCaseSelected = "All";
            if (this.cmbLoadcase.SelectedItem != null)
            {
                loadCaseSelected = this.cmbLoadcase.SelectedItem.ToString();
            }

            foreach (PrintResult pr in _allPrintResults)
            {
                if (pr.SelectedOperatingMode.Index.ToString() != operatingModeSelected && operatingModeSelected != "All")
                {
                    continue;
                }

                if (pr.SelectedLoadCasesList.Count > 0)
                {
                    if ((pr.LoadcaseRealIndex.ToString() != loadCaseSelected && loadCaseSelected != "All"))
                    {
                        continue;
                    }
                }

                // Example: with mode "2", only frequency checked, a time-domain result of mode 2
                // is skipped unless it is a common result, and a result of mode 3 is always
                // skipped.
                if ((pr.IsTimeDomainResult && this.chkTimeDomainResults.Checked) || (!pr.IsTimeDomainResult && this.chkFrequencyDomainResults.Checked)
                    || pr.IsCommonResult)
                {
                    if (!this.PrintResults.Contains(pr))
                    {
                        ResultHelper.AddPrintResultIntoPrintResultList(this.PrintResults, pr, true);
                    }

                }
            }
            ResultHelper.ReorderPrintResults(this.PrintResults);
            this.RefereshUI();
        }

        private void RefereshFilterComboBox()
        {
            this.cmbOperatingMode.Items.Clear();
            this.cmbLoadcase.Items.Clear();

            this.cmbOperatingMode.Items.Add("All");
            
            // Indexes are kept and sorted as strings, so "10" sorts before "2".
            List<string> strOMIndexs = new List<string>();
            foreach (PrintResult pr in this._allPrintResults)
            {
                if (!strOMIndexs.Contains(pr.OperatingModeIndex.ToString()))
                {
                    strOMIndexs.Add(pr.OperatingModeIndex.ToString());
                }
            }
            strOMIndexs.Sort();
            foreach (string strOMIndex in strOMIndexs)
            {
                this.cmbOperatingMode.Items.Add(strOMIndex);
            }

            this.cmbLoadcase.Items.Add("All");
            // The load case list holds only "All" and stays disabled until a single operating mode
            // is chosen.
            this.cmbLoadcase.Enabled = false;
            // Selecting index 0 fires the operating mode handler, which refills the load case list
            // and filters again.
            this.cmbOperatingMode.SelectedIndex = 0;
            this.cmbLoadcase.SelectedIndex = 0;
        }

        private void cmbOperatingMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmbLoadcase.Items.Clear();
            this.cmbLoadcase.Items.Add("All");
            // This selection fires the load case handler, which filters before the load case list
            // is complete. The filter at the end of this method is the last pass.
            this.cmbLoadcase.SelectedIndex = 0;
            if (this.cmbOperatingMode.SelectedItem.ToString() != "All")
            {
                this.cmbLoadcase.Enabled = true;
                List<string> strLoadcaseRealIndexs = new List<string>();
                foreach (PrintResult pr in this._allPrintResults)
                {
                    // Load case entries are collected only from results of the selected mode, as
                    // strings, and sorted as strings.
                    if (pr.SelectedOperatingMode.Index.ToString() == this.cmbOperatingMode.SelectedItem.ToString())
                    {
                        if (!strLoadcaseRealIndexs.Contains(pr.LoadcaseRealIndex.ToString()))
                        {
                            strLoadcaseRealIndexs.Add(pr.LoadcaseRealIndex.ToString());
                        }
                    }
                }
                strLoadcaseRealIndexs.Sort();
                foreach (string strLoadcaseRealIndex in strLoadcaseRealIndexs)
                {
                    this.cmbLoadcase.Items.Add(strLoadcaseRealIndex);
                }
            }
            else
            {
                this.cmbLoadcase.Enabled = false;
            }

            this.FilterPrintResults();
        }

        private void cmbLoadcase_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.FilterPrintResults();
        }

        /// <summary>
        /// The rules follow grid row order. Example: with 3 rows and row 2 selected, Up is enabled,
        /// Down is disabled, and focus moves to Up. With nothing selected, all three buttons are
        /// disabled.
        /// </summary>
        private void ChangeUpDownButtonStatus()
        {
            bool isUpEnabled = true;
            bool isDownEnabled = true;
            bool isDeleteEnabled = true;
            if (this.dgvResults.RowCount == 0)
            {
                isUpEnabled = false;
                isDownEnabled = false;
                isDeleteEnabled = false;
            }

            if (this.dgvResults.SelectedRows.Count == 0)
            {
                isDeleteEnabled = false;
            }

            if (this.dgvResults.SelectedRows.Count == 0 || this.dgvResults.SelectedRows[0].Index <= 0)
            {
                isUpEnabled = false;
            }

            if (this.dgvResults.SelectedRows.Count == 0 || this.dgvResults.SelectedRows[0].Index >= this.dgvResults.RowCount - 1)
            {
                isDownEnabled = false;
            }

            this.btnMoveUp.Enabled = isUpEnabled;
            this.btnMoveDown.Enabled = isDownEnabled;
            this.btnDelete.Enabled = isDeleteEnabled;

            if ((!isDownEnabled) && isUpEnabled)
            {
                this.btnMoveUp.Focus();
            }
        }

        private void dgvResults_SelectionChanged(object sender, EventArgs e)
        {
            this.ChangeUpDownButtonStatus();
        }

        private void dgvResults_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            this.ChangeUpDownButtonStatus();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            PrintResult selectedResult = this.printResultBindingSource.Current as PrintResult;
            int index = this.PrintResults.IndexOf(selectedResult);
            if (index < 0)
            {
                return;
            }

            // The result is removed from both the working list and the full list.
            this.PrintResults.Remove(selectedResult);
            this._allPrintResults.Remove(selectedResult);

            this.RefereshUI();
            // Deleting always turns off default updating, both in the data model and in the box.
            // If the box was checked, its handler runs, which resets the filter combos to "All"
            // and clears the default flags.
            GALDALOR.NMCP.TorsionalVibration.Model.DataModel.TvcDataModel.Current.Data.UpdateDefaultPrintResult = this.chkUpdateDefaultSelectedResults.Checked = false;
            // Reselects the same slot, which now holds the following result.
            this.printResultBindingSource.Position = index;
        }

        private bool AreTwoChartsOnPage()
        {
            // Reading the option also saves it to the data model.
            TvcDataModel.Current.Data.CheckIfTwoChartsOnePage = this.chkTwoChartsOnPage.Checked;
            return this.chkTwoChartsOnPage.Checked;
        }

        #endregion

        private void chkFrequencyDomainResults_CheckedChanged(object sender, EventArgs e)
        {
            // The two domain boxes exclude each other. Unchecking the other box fires its handler
            // too, so the list is rebuilt twice. Both boxes can end up unchecked.
            if (chkFrequencyDomainResults.Checked)
            {
                this.chkTimeDomainResults.Checked = false;
            }
            this.UpdatePrintResults();
        }

        private void chkUpdateDefaultSelectedResults_CheckedChanged(object sender, EventArgs e)
        {
            // Saves the setting, merges the defaults when checked, and resets the filter combos to
            // "All", which filters again.
            TvcDataModel.Current.Data.UpdateDefaultPrintResult = this.chkUpdateDefaultSelectedResults.Checked;
            this.AddDefaultPrintResultsIntoAllPrintResults();
            this.AddAllPrintResultsIntoPrintResults();
            this.RefereshFilterComboBox();
            if (!this.chkUpdateDefaultSelectedResults.Checked)
            {
                // Turning updates off clears the default flag on every working-list entry.
                foreach (PrintResult pr in this.PrintResults)
                {
                    pr.IsDefaultResult = false;
                }
            }

            ResultHelper.ReorderPrintResults(this.PrintResults);
            this.RefereshUI();
        }

        private void chkSelectAllPrintResults_CheckedChanged(object sender, EventArgs e)
        {
            // Changes only the working list; results hidden by the filter keep their flag.
            foreach (PrintResult pr in this.PrintResults)
            {
                pr.IsEnabled = this.chkSelectAllPrintResults.Checked;
            }
            this.RefereshUI();
        }

        private void chkTimeDomainResults_CheckedChanged(object sender, EventArgs e)
        {
            if (chkTimeDomainResults.Checked)
            {
                this.chkFrequencyDomainResults.Checked = false;
            }
            this.UpdatePrintResults();
        }

        private void UpdatePrintResults()
        {
            this.AddAllPrintResultsIntoPrintResults();

            foreach (PrintResult pr in this.PrintResults)
            {
                // Example: with the time box checked, time-domain and common results are enabled
                // and all others are disabled.
                pr.IsEnabled = ((pr.IsTimeDomainResult && this.chkTimeDomainResults.Checked) || (!pr.IsTimeDomainResult && this.chkFrequencyDomainResults.Checked)
                    || pr.IsCommonResult);
            }
            ResultHelper.ReorderPrintResults(this.PrintResults);
            this.RefereshUI();
        }

        /// <summary>
        /// Brings the working list in line with the chosen domain from the full list, ignoring the
        /// combo filter. With the frequency box checked, time-domain results are removed even when
        /// they are common. With neither box checked, nothing changes.
        /// </summary>
        private void AddAllPrintResultsIntoPrintResults()
        {
            if (chkTimeDomainResults.Checked)
            {
                foreach (PrintResult pr in _allPrintResults)
                {
                    if (pr.IsTimeDomainResult || pr.IsCommonResult)
                    {
                        if (!this.PrintResults.Contains(pr))
                        {
                            ResultHelper.AddPrintResultIntoPrintResultList(this.PrintResults, pr, true);
                        }
                    }
                    if (!pr.IsTimeDomainResult && !pr.IsCommonResult)
                    {
                        this.PrintResults.Remove(pr);
                    }
                }
            }
            else if (chkFrequencyDomainResults.Checked)
            {
                foreach (PrintResult pr in _allPrintResults)
                {
                    if (!pr.IsTimeDomainResult)
                    {
                        if (!this.PrintResults.Contains(pr))
                        {
                            ResultHelper.AddPrintResultIntoPrintResultList(this.PrintResults, pr, true);
                        }
                    }
                    if (pr.IsTimeDomainResult)
                    {
                        this.PrintResults.Remove(pr);
                    }
                }
            }
        }

        private void AddDefaultPrintResultsIntoAllPrintResults()
        {
            if (this.chkUpdateDefaultSelectedResults.Checked)
            {
                foreach (PrintResult pr in _defaultPrintResults)
                {
                    if (!_allPrintResults.Contains(pr))
                    {
                        ResultHelper.AddPrintResultIntoPrintResultList(_allPrintResults, pr, true);
                    }
                    // Enables every default result, including those that were already in the full
                    // list.
                    pr.IsEnabled = true;
                }
            }
        }

        private void txtAspectRatio_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Keeps the ratio between 1.0 and 2.0 and also resets the stored old value: 0.5
            // becomes 1.0 and 2.5 becomes 2.0.
            if (this.txtAspectRatio.Value < 1.0)
            {
                this.txtAspectRatio.Value = this.txtAspectRatio.OldValue = 1.0;
            }
            else if (this.txtAspectRatio.Value > 2.0)
            {
                this.txtAspectRatio.Value = this.txtAspectRatio.OldValue = 2.0;
            }
            TvcDataModel.Current.Data.AspectRatio = this.txtAspectRatio.Value;
            // The notice appears on every change that leaves the ratio below 1.6, for example 1.5.
            if (this.txtAspectRatio.Value < 1.6)
            {
                MessageBox.Show("The function of \"Two charts in one page\" will not work when the ratio < 1.60!", 
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
