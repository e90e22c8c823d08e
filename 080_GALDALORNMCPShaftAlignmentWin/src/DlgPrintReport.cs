/*
 * Lets the user choose which shaft-alignment text and chart results go into an RTF report, set
 * their order, and write the report to a folder. The constructor registers every result in the
 * static ResultReport registry, fills the condition grid, shows only results of ticked conditions,
 * and restores earlier ticks from the alignment tool. Grid edits run through
 * dgvConditions_CellValueChanged into ConfigureDgvConditions, ConfigureSelectAllSelectOpen,
 * ConfigureResultList and SortListBox, which keep the list check marks and each
 * ResultReport.IsChecked in step. OK renders images and text (RefreshResultReport), writes the RTF
 * (PrintReport), saves layout options and calls ResultReport.Clear; Cancel saves options and
 * ticks, then clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win.Properties;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using CellStyles = GALDALOR.NMCP.Common.Win.CellStyles;

    public partial class DlgPrintReport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source of every text, curve and chart result; may be null, and the constructor skips
        /// grid and list setup unless both it and its DataModel are present.
        /// </summary>
        private readonly Results _results;
        /// <summary>
        /// Off-screen chart controls whose Image stream RefreshResultReport copies into each
        /// checked chart's ResultReport; they are fed their data models in the constructor.
        /// </summary>
        private ChartResultCtrl _chartResultCtrl = new ChartResultCtrl();
        private GapSagCtrl _gapSagCtrl = new GapSagCtrl();
        private ResultantBearingForceChartCtrl _resultantBearingForceChartCtrl = new ResultantBearingForceChartCtrl();
        private ShaftDrawingCtrl _shaftDrawingCtrl = new ShaftDrawingCtrl();
        private AlignmentTool _alignmentTool;

        /// <summary>
        /// Passed to RTFBuilder.DocumentTextSize; btnSelectFont_Click stores twice the rounded
        /// point size here.
        /// </summary>
        private int _documentTextSize = 16;
        private string _fontName = "Courier New";
        /// <summary>
        /// Rebuilt by ConfigureResultList from the ticked Show cells, in grid row order;
        /// PrintReport walks it to order the report by condition.
        /// </summary>
        private List<OperatingCondition> _selectedConditions = new List<OperatingCondition>();
        /// <summary>
        /// Records of ticked results. IsCheckedResult reads it while the registry is built,
        /// RestoreOperatingConditionCheckedState reads it to tick grid rows, and
        /// StoreResultsCheckedState rewrites it.
        /// </summary>
        private List<AlignmentTool.CheckedResult> _checkedResultsList = new List<AlignmentTool.CheckedResult>();
        /// <summary>
        /// Column names cached by ConfigureOperatingConditionList. Other code also uses the fixed
        /// positions 0, 1, 3 and 4, so the designer's column order (Show, Index, Name, Select All,
        /// Open) must not change.
        /// </summary>
        private string _dgvColShow;
        private string _dgvColIndex;
        private string _dgvColConditionName;
        private string _dgvColSelectAll;
        private string _dgvColOnlyOpenCondition;

        public DlgPrintReport(Results res, AlignmentTool alignmentTool)
        {
            // Controls must exist before any field below touches the grid or lists.
            this.InitializeComponent();

            // The group box only hosts the WPF charts that RefreshResultReport renders; it stays
            // hidden.
            this.gbOilChart.Visible = false;

            this._alignmentTool = alignmentTool;
            CellStyles.FormatDialog(this, true, true);
            // Keeps Cancel on the same baseline as OK after the dialog formatting above.
            this.btnCancel.Location = new Point(this.btnCancel.Location.X, this.btnOK.Location.Y);
            _results = res;
            // Read before InitializeResultReport, which uses it through IsCheckedResult to set
            // each result's initial tick.
            _checkedResultsList = alignmentTool.CheckedResultsList;
            _chartResultCtrl.Initialize(_results, _alignmentTool.Data);
            _shaftDrawingCtrl.DataModel = _alignmentTool.Data;
            // Without results or a data model the grid and both lists stay empty and only folder
            // and style options are set.
            if (_results != null && _results.DataModel != null)
            {
                _gapSagCtrl.DataModel = _results.DataModel;
                _resultantBearingForceChartCtrl.DataModel = _results.DataModel;
                // Order matters: the registry must be filled before ConfigureResultList copies
                // from it, and ConfigureOperatingConditionList must cache the column names
                // ConfigureResultList uses. No Show cell is ticked yet, so at this point only
                // results with index -1 reach the lists.
                InitializeResultReport();
                ConfigureOperatingConditionList();
                ConfigureResultList();

                // Setting CheckState raises CheckedChanged, so the chosen sort runs and the other
                // sort box is unchecked.
                if (_results.DataModel.IsResultSortByCondition)
                {
                    this.cbSortByConditon.CheckState = CheckState.Checked;
                }
                else
                {
                    this.cbSortByName.CheckState = CheckState.Checked;
                }

                // These texts must match those returned by GetOutputResultSequence; any other
                // stored value falls back to condition sequence.
                if (_results.DataModel.OutputResultSequence == "Output results in text and chart sequence")
                {
                    this.chkOutputInTextChart.CheckState = CheckState.Checked;
                }
                else if (_results.DataModel.OutputResultSequence == "Output results in chart and text sequence")
                {
                    this.chkOutputInChartText.CheckState = CheckState.Checked;
                }
                else
                {
                    this.chkOutputInCondition.CheckState = CheckState.Checked;
                }

                if (_results.DataModel.OutputTextResultsInTableFormat)
                {
                    this.chkOutputTextInTableFormat.CheckState = CheckState.Checked;
                }
                else
                {
                    this.chkOutputTextInTableFormat.CheckState = CheckState.Unchecked;
                }

                // Runs after the lists exist: each Show tick it sets raises CellValueChanged,
                // which adds that condition's results to the lists and re-sorts them.
                RestoreOperatingConditionCheckedState();
            }
            // Assigning Text raises TextChanged, which writes the same folder back to settings.
            this.textboxExportFolder.Text = Settings.Default.ExportReportFolder;
            // Setting one radio button raises its CheckedChanged, which saves IsColorPrint again.
            if (Settings.Default.IsColorPrint)
            {
                this.radioButtonColor.Checked = true;
            }
            else
            {
                this.radioButtonBlackWhite.Checked = true;
            }
            CellStyles.FormatDialog(this, true, true);

            NMCPDataGridView.FormatDataGridView(this.dgvConditions, false, false, true);
            // Initial enable state for the four move buttons; no item is selected yet, so all of
            // them end up disabled.
            ChangeUpDownButtonStatus();

        }

        /// <summary>
        /// Ticks the Show cell of every grid row whose condition index (column 1) matches a stored
        /// checked result. Records with index -1 match no row, and repeated records just tick the
        /// same row again.
        /// </summary>
        private void RestoreOperatingConditionCheckedState()
        {
            if (_checkedResultsList == null)
            {
                return;
            }

            // Nested scan: every stored record is compared with every row, so a condition with
            // five stored ticks is ticked five times.
            foreach (AlignmentTool.CheckedResult result in _checkedResultsList)
            {
                foreach (DataGridViewRow row in dgvConditions.Rows)
                {
                    if (((int)row.Cells[1].Value) == result.OperatingConditionIndex)
                    {
                        row.Cells[0].Value = true;
                    }
                }
            }
        }

        private void InitializeResultReport()
        {
            // Not reset between results or between the loops: a result with no OperatingCondition
            // takes the index of the last result that had one, or -1 if none has come yet.
            int operatingConditionIndex = -1;
            foreach (TextResult result in _results.TextResults)
            {
                if (result.OperatingCondition != null)
                {
                    operatingConditionIndex = result.OperatingCondition.Index;
                }
                // Non-condition-dependent text results look up their earlier tick under index -1
                // but are still registered with the current index.
                if (ResultReport.IsNonConditionDependentResultName(result.ResultName))
                {
                    ResultReport.Add(result.ResultName, operatingConditionIndex, result, IsCheckedResult(-1, result.ResultName, false));
                }
                else
                {
                    ResultReport.Add(result.ResultName, operatingConditionIndex, result, IsCheckedResult(operatingConditionIndex, result.ResultName, false));
                }
            }
            // Chart entries are registered with an empty MemoryStream; RefreshResultReport
            // replaces result.Image with rendered streams before printing.
            foreach (CurveResult result in _results.CurveResults)
            {
                if (result.OperatingCondition != null)
                {
                    operatingConditionIndex = result.OperatingCondition.Index;
                }
                ResultReport.Add(result.Name, operatingConditionIndex, new MemoryStream(), IsCheckedResult(operatingConditionIndex, result.Name, true));
            }
            foreach (GapSagResultChart result in _results.GapSagResults)
            {
                if (result.OperatingCondition != null)
                {
                    operatingConditionIndex = result.OperatingCondition.Index;
                }
                // The name, including its leading carriage return, must match the literal compared
                // in RefreshResultReport, or the chart falls into the generic ChartResultCtrl
                // branch.
                ResultReport.Add("\rGap and sag in flanges and shrink fits", operatingConditionIndex, new MemoryStream(), IsCheckedResult(operatingConditionIndex, "\rGap and sag in flanges and shrink fits", true));
            }
            foreach (OilFilmPressureResultChart result in _results.OilFilmPressureResults)
            {
                if (result.OperatingCondition != null)
                {
                    operatingConditionIndex = result.OperatingCondition.Index;
                }
                ResultReport.Add("\rASTB oil film pressure", operatingConditionIndex, new MemoryStream(), IsCheckedResult(operatingConditionIndex, "\rASTB oil film pressure", true));
            }
            foreach (ASTBLubricationCriteriaResultChart result in _results.ASTBLubricationCriteriaResults)
            {
                if (result.OperatingCondition != null)
                {
                    operatingConditionIndex = result.OperatingCondition.Index;
                }
                ResultReport.Add("\rRequired minimum shaft rotational speed", operatingConditionIndex, new MemoryStream(), IsCheckedResult(operatingConditionIndex, "\rRequired minimum shaft rotational speed", true));
            }
            foreach (ResultantBearingForceChart result in _results.ResultantBearingForceResults)
            {
                if (result.OperatingCondition != null)
                {
                    operatingConditionIndex = result.OperatingCondition.Index;
                }
                ResultReport.Add("\rBearing loads seen from aftward", operatingConditionIndex, new MemoryStream(), IsCheckedResult(operatingConditionIndex, "\rBearing loads seen from aftward", true));
            }
            // After everything is registered, each condition's open-flange flag and
            // WhirlingAndAxialAnalysis setting are passed to ResultReport.RemoveIrrelevantResult.
            foreach (OperatingCondition oc in _results.DataModel.GetOperatingConditionsWithIndex())
            {
                ResultReport.RemoveIrrelevantResult(oc.Index, ModelUtilities.HasOpenFlange(_results.DataModel, oc.Index), oc.WhirlingAndAxialAnalysis);
            }
        }

        private void ConfigureOperatingConditionList()
        {
            // Names are taken from fixed positions, so positions and names stay linked only while
            // the designer order holds.
            _dgvColShow = dgvConditions.Columns[0].Name;
            _dgvColIndex = dgvConditions.Columns[1].Name;
            _dgvColConditionName = dgvConditions.Columns[2].Name;
            _dgvColSelectAll = dgvConditions.Columns[3].Name;
            _dgvColOnlyOpenCondition = dgvConditions.Columns[4].Name;

            // Tracks the row just added, which assumes the grid starts empty; this is only called
            // from the constructor.
            int index = 0;
            foreach (OperatingCondition oc in _results.DataModel.GetOperatingConditionsWithIndex())
            {
                // Show, Select All and Open cells are left null, which is why the code that reads
                // them checks for null before casting to bool.
                System.Windows.Forms.DataGridViewRow row = new System.Windows.Forms.DataGridViewRow();
                this.dgvConditions.Rows.Add(row);
                dgvConditions.Rows[index].Cells[_dgvColIndex].Value = oc.Index;
                dgvConditions.Rows[index].Cells[_dgvColConditionName].Value = oc.Name;
                index++;
            }
        }

        /// <summary>
        /// Keeps the row's check boxes consistent after a change in column colIndex. Ticking Show
        /// unlocks Select All and Open, and on an open-flange condition ticking one of those clears
        /// the other. Clearing a cell raises CellValueChanged again: ticking Select All sets Open
        /// to false, which reruns this method for column 4, finds Open false and stops.
        /// </summary>
        private void ConfigureDgvConditions(int rowIndex, int colIndex)
        {
            DataGridViewRow row = dgvConditions.Rows[rowIndex];

            // The cast assumes the Show value is non-null whenever column 0 changes; it is only
            // set to a bool by the user or by RestoreOperatingConditionCheckedState.
            if (colIndex == 0 && (bool)row.Cells[_dgvColShow].Value)
            {
                row.Cells[_dgvColSelectAll].ReadOnly = false;
                row.Cells[_dgvColOnlyOpenCondition].ReadOnly = false;
            }

            if (colIndex == 3)
            {
                int operatingConditionIndex = (int)row.Cells[_dgvColIndex].Value;
                // The Open check box is only cleared for conditions with an open flange, the same
                // test dgvConditions_CellPainting uses to hide the box elsewhere.
                if (ModelUtilities.HasOpenFlange(_results.DataModel, operatingConditionIndex) && row.Cells[_dgvColOnlyOpenCondition].Value != null
                    && (bool)row.Cells[_dgvColSelectAll].Value)
                {
                    row.Cells[_dgvColOnlyOpenCondition].Value = false;
                }
            }

            // Requires a Select All value first; if that cell is still null, nothing is cleared.
            if (colIndex == 4 && row.Cells[_dgvColSelectAll].Value != null)
            {
                object openConditionObj = row.Cells[_dgvColOnlyOpenCondition].Value;
                if (openConditionObj != null && (bool)openConditionObj)
                {
                    row.Cells[_dgvColSelectAll].Value = false;
                }
            }
        }

        /// <summary>
        /// Applies one grid row's Select All and Open settings to that condition's results, both in
        /// the visible lists and in the full registry. Select All sets every matching item; if Open
        /// is ticked, it then overrides that, so only results that
        /// ResultReport.ContainOpenShaftResults accepts stay checked.
        /// </summary>
        private void ConfigureSelectAllSelectOpen(int rowIndex)
        {
            List<OperatingCondition> listOc = new List<OperatingCondition>();
            // Null cells read as index 0 and false. No condition has index 0 in the lists, so a
            // row with no index leaves listOc empty.
            int ocIndex = 0;
            if (dgvConditions.Rows[rowIndex].Cells[_dgvColIndex].Value != null)
            {
                ocIndex = (int)dgvConditions.Rows[rowIndex].Cells[_dgvColIndex].Value;
            }
            bool isSelectAll = false;
            if (dgvConditions.Rows[rowIndex].Cells[_dgvColSelectAll].Value != null)
            {
                isSelectAll = (bool)dgvConditions.Rows[rowIndex].Cells[_dgvColSelectAll].Value;
            }
            bool isOpenShaft = false;
            if (dgvConditions.Rows[rowIndex].Cells[_dgvColOnlyOpenCondition].Value != null)
            {
                isOpenShaft = (bool)dgvConditions.Rows[rowIndex].Cells[_dgvColOnlyOpenCondition].Value;
            }

            // Finds at most one condition; the break stops at the first index match.
            foreach (OperatingCondition oc in _results.DataModel.GetOperatingConditionsWithIndex())
            {
                if (ocIndex == oc.Index)
                {
                    listOc.Add(oc);
                    break;
                }
            }

            for (int i = this.lstTextFiles.Items.Count - 1; i >= 0; i--)
            {
                ResultReport result = this.lstTextFiles.Items[i] as ResultReport;
                // Global text results (index -1) are excluded, so a row's Select All never changes
                // input-data entries.
                if (result != null && DoesSelectedConditionContain(listOc, result.OperatingConditionIndex) && result.OperatingConditionIndex != -1)
                {
                    if (isSelectAll)
                    {
                        // SetItemCheckState raises ItemCheck, which copies the new state into
                        // result.IsChecked.
                        this.lstTextFiles.SetItemCheckState(i, CheckState.Checked);
                    }
                    else
                    {
                        this.lstTextFiles.SetItemCheckState(i, CheckState.Unchecked);
                    }

                    if (isOpenShaft)
                    {
                        if (ResultReport.ContainOpenShaftResults(result))
                        {
                            this.lstTextFiles.SetItemCheckState(i, CheckState.Checked);
                        }
                        else
                        {
                            this.lstTextFiles.SetItemCheckState(i, CheckState.Unchecked);
                        }
                    }
                }
            }

            for (int i = this.lstCharts.Items.Count - 1; i >= 0; i--)
            {
                ResultReport result = this.lstCharts.Items[i] as ResultReport;
                // Unlike the text loop, this one does not exclude -1. DoesSelectedConditionContain
                // is true for -1, so any chart registered with index -1 follows this row's setting
                // as well.
                if (result != null && DoesSelectedConditionContain(listOc, result.OperatingConditionIndex))
                {
                    if (isSelectAll)
                    {
                        this.lstCharts.SetItemCheckState(i, CheckState.Checked);
                    }
                    else
                    {
                        this.lstCharts.SetItemCheckState(i, CheckState.Unchecked);
                    }

                    if (isOpenShaft)
                    {
                        if (ResultReport.ContainOpenShaftResults(result))
                        {
                            this.lstCharts.SetItemCheckState(i, CheckState.Checked);
                        }
                        else
                        {
                            this.lstCharts.SetItemCheckState(i, CheckState.Unchecked);
                        }
                    }
                }
            }

            // Also updates results hidden from the lists, so a condition that is shown later
            // starts with the right ticks.
            foreach (ResultReport result in ResultReport.TextReportResults)
            {
                if (DoesSelectedConditionContain(listOc, result.OperatingConditionIndex) && result.OperatingConditionIndex != -1)
                {
                    result.IsChecked = isSelectAll;
                    if (isOpenShaft)
                    {
                        if (ResultReport.ContainOpenShaftResults(result))
                        {
                            result.IsChecked = true;
                        }
                        else
                        {
                            result.IsChecked = false;
                        }
                    }
                }
            }

            foreach (ResultReport result in ResultReport.ChartReportResults)
            {
                if (DoesSelectedConditionContain(listOc, result.OperatingConditionIndex))
                {
                    result.IsChecked = isSelectAll;
                    if (isOpenShaft)
                    {
                        if (ResultReport.ContainOpenShaftResults(result))
                        {
                            result.IsChecked = true;
                        }
                        else
                        {
                            result.IsChecked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the two lists to match the ticked Show cells: it rebuilds _selectedConditions,
        /// removes items of conditions no longer ticked, then appends registry items that are
        /// missing. New items go at the end, and callers run SortListBox afterwards when order
        /// matters.
        /// </summary>
        private void ConfigureResultList()
        {
            _selectedConditions = new List<OperatingCondition>();
            foreach (DataGridViewRow row in dgvConditions.Rows)
            {
                if (row.Cells[_dgvColShow].Value != null && (bool)row.Cells[_dgvColShow].Value)
                {
                    int operatingConditionIndex = (int)row.Cells[_dgvColIndex].Value;
                    // Does not stop at the first match, so two conditions sharing an index would
                    // both be added.
                    foreach (OperatingCondition oc in _results.DataModel.GetOperatingConditionsWithIndex())
                    {
                        if (operatingConditionIndex == oc.Index)
                        {
                            _selectedConditions.Add(oc);
                        }
                    }
                }
            }

            // Runs backwards so RemoveAt does not shift items still to be checked.
            for (int i = this.lstTextFiles.Items.Count - 1; i >= 0; i--)
            {
                ResultReport result = this.lstTextFiles.Items[i] as ResultReport;
                // Global text results (-1) are kept whatever the grid holds.
                if (result != null && !DoesSelectedConditionContain(_selectedConditions, result.OperatingConditionIndex) && result.OperatingConditionIndex != -1)
                {
                    this.lstTextFiles.Items.RemoveAt(i);
                }
            }

            for (int i = this.lstCharts.Items.Count - 1; i >= 0; i--)
            {
                ResultReport result = this.lstCharts.Items[i] as ResultReport;
                // No -1 test is needed here: DoesSelectedConditionContain already returns true for
                // -1.
                if (result != null && !DoesSelectedConditionContain(_selectedConditions, result.OperatingConditionIndex))
                {
                    this.lstCharts.Items.RemoveAt(i);
                }
            }

            foreach (ResultReport result in ResultReport.TextReportResults)
            {
                // Items.Contains prevents duplicates of results that survived the removal pass;
                // each item is added with its stored IsChecked.
                if (DoesSelectedConditionContain(_selectedConditions, result.OperatingConditionIndex) && !this.lstTextFiles.Items.Contains(result))
                {
                    this.lstTextFiles.Items.Add(result, result.IsChecked);
                }
            }

            foreach (ResultReport result in ResultReport.ChartReportResults)
            {
                if (DoesSelectedConditionContain(_selectedConditions, result.OperatingConditionIndex) && !this.lstCharts.Items.Contains(result))
                {
                    this.lstCharts.Items.Add(result, result.IsChecked);
                }
            }
            ChangeUpDownButtonStatus();
        }

        /// <summary>
        /// Re-sorting replaces any order the user set with the up and down buttons.
        /// </summary>
        private void SortListBox()
        {
            Sort(this.lstTextFiles);
            Sort(this.lstCharts);
        }

        /// <summary>
        /// Copies the items, sorts the copy, then clears and refills the list with each report's
        /// IsChecked so check marks follow their items. Index order is used whenever the by-name
        /// box is unchecked, including when neither sort box is ticked. List.Sort is not stable,
        /// but both comparers break ties down to equal name and index.
        /// </summary>
        private void Sort(CheckedListBox listBox)
        {
            List<ResultReport> list = new List<ResultReport>();
            foreach (ResultReport item in listBox.Items)
            {
                list.Add(item);
            }
            if (cbSortByName.Checked)
            {
                list.Sort(CompareResultName);
            }
            else
            {
                list.Sort(CompareResultIndex);
            }
            listBox.Items.Clear();
            foreach (ResultReport item in list)
            {
                listBox.Items.Add(item, item.IsChecked);
            }
        }

        /// <summary>
        /// Sorts by condition index, then by name. Example: (2,"B"), (1,"Z"), (2,"A") becomes
        /// (1,"Z"), (2,"A"), (2,"B"); global results with -1 come first.
        /// </summary>
        private int CompareResultIndex(ResultReport result1, ResultReport result2)
        {
            if (result1.OperatingConditionIndex < result2.OperatingConditionIndex)
            {
                return -1;
            }
            else if (result1.OperatingConditionIndex > result2.OperatingConditionIndex)
            {
                return 1;
            }
            else
            {
                return result1.ResultName.CompareTo(result2.ResultName);
            }
        }

        /// <summary>
        /// Puts non-condition-dependent results first, then orders by name, then by index. Example:
        /// global "X", (2,"A"), (1,"A") becomes "X", (1,"A"), (2,"A").
        /// </summary>
        private int CompareResultName(ResultReport result1, ResultReport result2)
        {
            if (result1.IsNonConditionDepedentResult && !result2.IsNonConditionDepedentResult)
            {
                return -1;
            }
            else if (!result1.IsNonConditionDepedentResult && result2.IsNonConditionDepedentResult)
            {
                return 1;
            }

            // String.CompareTo uses the current culture, and names starting with a carriage return
            // sort by that character too.
            int compareResult = result1.ResultName.CompareTo(result2.ResultName);
            if (compareResult == 0)
            {
                if (result1.OperatingConditionIndex < result2.OperatingConditionIndex)
                {
                    return -1;
                }
                else if (result1.OperatingConditionIndex > result2.OperatingConditionIndex)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            return compareResult;
        }

        /// <summary>
        /// Returns true when ocIndex equals the Index of any listed condition, and always for -1,
        /// even with an empty list. The loop does not break early, which leaves the result the
        /// same.
        /// </summary>
        private static bool DoesSelectedConditionContain(IEnumerable<OperatingCondition> listOc, int ocIndex)
        {
            bool result = false;
            foreach (OperatingCondition item in listOc)
            {
                if (item.Index == ocIndex)
                {
                    result = true;
                }
            }
            if (ocIndex == -1)  // Input data are global and don't depend on operating condition
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Prepares checked items for printing: each checked chart gets freshly rendered image
        /// streams in result.Image, each checked text result gets its TextResult, and the checked
        /// state is saved at the end. Must run before PrintReport, which reads these fields and
        /// then clears both lists.
        /// </summary>
        private void RefreshResultReport()
        {
            for (int i = 0; i < lstCharts.CheckedItems.Count; i++)
            {
                ResultReport result = (ResultReport)lstCharts.CheckedItems[i];
                // Each early continue here skips only this item. Later charts, every text result
                // and StoreResultsCheckedState still run.
                if (result == null)
                {
                    continue;
                }

                string resultName = result.ResultName;
                if (string.IsNullOrEmpty(resultName))
                {
                    continue;
                }

                int oci = result.OperatingConditionIndex;
                // Indices are one-based: the lists below are read at oci - 1, so condition 3 maps
                // to element 2. Index -1 and 0 are skipped here.
                if (oci <= 0)
                {
                    continue;
                }
                // Every chart is rendered for its own single condition.
                List<int> indices = new List<int>();
                indices.Add(oci);

                if (resultName == "\rGap and sag in flanges and shrink fits")
                {
                    // Out arrays from GetGapSagResult are handed to SetGapSag unchanged, in a
                    // different order, so the two parameter lists must be kept lined up.
                    double[] sag, gap, left, middle, right, leftLimit, rightLimit, flangeSag;
                    string[] dwLabels;
                    int[] ifIndices, fits;
                    GapSagNoteType[] gapSagNotes;
                    bool[] ifIsStressed;
                    _results.GetGapSagResult(indices, out sag, out gap, out left, out middle, out right, out dwLabels, out ifIndices, out fits, out flangeSag, out ifIsStressed, out leftLimit, out rightLimit, out gapSagNotes);
                    _gapSagCtrl.SetGapSag(sag, gap, left, middle, right, dwLabels, ifIndices, fits, flangeSag, ifIsStressed, leftLimit, rightLimit, gapSagNotes);
                    _gapSagCtrl.GetPictrue();
                    result.Image = new List<Stream>();
                    result.Image.Add(_gapSagCtrl.Image);
                }
                else if (resultName == "\rASTB oil film pressure")
                {
                    // The WPF chart renders inside an ElementHost added to the hidden group box.
                    // The box is sized to 856 by 418 before the host is docked to fill it, so the
                    // chart takes that size when GetPictureHighResolution runs. Each chart of this
                    // kind adds another host, which is hidden afterwards rather than removed.
                    OilFilmSurfaceChart chart = new OilFilmSurfaceChart();
                    chart.Condition = oci;
                    chart.Path = _results.pathForOilFilmSurfaceChart(oci);
                    chart.Loaded += chart.Window_Loaded;
                    ElementHost host = new ElementHost();
                    this.gbOilChart.Controls.Add(host);
                    host.Child = chart;
                    host.BackColor = Color.Transparent;
                    gbOilChart.Visible = true;
                    gbOilChart.Width = 856;
                    gbOilChart.Height = 418;
                    gbOilChart.Visible = false;
                    host.Dock = DockStyle.Fill;
                    host.Visible = true;
                    chart.GetPictureHighResolution();
                    result.Image = new List<Stream>() { chart.Image };
                    host.Visible = false;
                }
                else if (resultName == "\rRequired minimum shaft rotational speed")
                {
                    ASTBLubricationCriteriaChart chart = new ASTBLubricationCriteriaChart();
                    // Takes the condition from _results.OperatingConditions at oci - 1, not from
                    // the data model.
                    chart.OperatingConditions = new List<OperatingCondition>() { _results.OperatingConditions[oci - 1] };
                    chart.Loaded += chart.Window_Loaded;
                    ElementHost host = new ElementHost();
                    this.gbOilChart.Controls.Add(host);
                    host.Child = chart;
                    host.BackColor = Color.Transparent;
                    gbOilChart.Visible = true;
                    gbOilChart.Width = 856;
                    gbOilChart.Height = 418;
                    gbOilChart.Visible = false;
                    host.Dock = DockStyle.Fill;
                    host.Visible = true;
                    chart.GetPictureHighResolution();
                    result.Image = new List<Stream>() { chart.Image };
                    host.Visible = false;
                }
                else if (resultName == "\rBearing loads seen from aftward")
                {
                    int[] iorders, iindex;
                    string[] labels;
                    double[] fh, fv, al, left, middle, right;
                    _results.GetResultantBearingForceResult(indices, out iorders, out labels, out fh, out fv, out al, out left, out middle, out right, out iindex);
                    _resultantBearingForceChartCtrl.SetResultantBearingForce(iorders, labels, fh, fv, al, left, middle, right, iindex);
                    _resultantBearingForceChartCtrl.GetPicture();

                    result.Image = new List<Stream>();
                    result.Image.Add(_resultantBearingForceChartCtrl.Image);
                }
                else if (resultName == "\rShaft drawing")
                {
                }
                else
                {
                    List<int> modeIndices = new List<int>();
                    // Mode lists are filtered to indices below NumberOfFrequencies. Example: 5
                    // frequencies and forward modes {1, 4, 6} give {1, 4}.
                    int numberOfFrequencies = _results.DataModel.OperatingConditions[oci - 1].NumberOfFrequencies;
                    if (resultName == "\rWhirling vibration mode forward")
                    {
                        modeIndices.AddRange(_results.DataModel.OperatingConditions[oci - 1].WhirlingModesForward.Where(mode => mode < numberOfFrequencies));
                    }
                    else if (resultName == "\rWhirling vibration mode reverse")
                    {
                        modeIndices.AddRange(_results.DataModel.OperatingConditions[oci - 1].WhirlingModesReverse.Where(mode => mode < numberOfFrequencies));
                    }
                    else if (resultName == "\rAxial vibration mode shape")
                    {
                        modeIndices.AddRange(_results.DataModel.OperatingConditions[oci - 1].AxialVibrationModes.Where(mode => mode < numberOfFrequencies));
                    }
                    else if (resultName == "Campbell Diagram")
                    {
                        modeIndices.AddRange(_results.DataModel.OperatingConditions[oci - 1].CampbellDiagramModes.Where(mode => mode < numberOfFrequencies));
                    }
                    else
                    {
                        // Names not listed above pass null mode indices to SetChartResults.
                        modeIndices = null;
                    }

                    // Jack-load charts give one image per active jack; j is the position in
                    // ActiveJackIndices, not the jack number itself. The Contains test keeps one
                    // entry if the control hands back the same Stream object again.
                    if (resultName == "\rJack loads" || resultName == "\rJack loads - With vs. Without Magnetic Force")
                    {
                        result.Image = new List<Stream>();
                        foreach (int oc in indices)
                        {
                            ///只打印有jack的工况
                            List<int> jackIndices = _results.OperatingConditions[oc - 1].ActiveJackIndices;
                            if (jackIndices != null && jackIndices.Count > 0)
                            {
                                List<int> cIndices = new List<int>();
                                cIndices.Add(oc);
                                for (int j = 0; j < jackIndices.Count; j++)
                                {
                                    List<int> modeIndex = new List<int>();
                                    modeIndex.Add(j);
                                    _chartResultCtrl.SetChartResults(resultName, cIndices, modeIndex, true, Settings.Default.IsColorPrint);
                                    if (_chartResultCtrl.Image != null && !result.Image.Contains(_chartResultCtrl.Image))
                                    {
                                        result.Image.Add(_chartResultCtrl.Image);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        _chartResultCtrl.SetChartResults(resultName, indices, modeIndices, true, Settings.Default.IsColorPrint);
                        result.Image = new List<Stream>();
                        // The list was just replaced, so the Contains test only guards against a
                        // null image here.
                        if (_chartResultCtrl.Image != null && !result.Image.Contains(_chartResultCtrl.Image))
                        {
                            result.Image.Add(_chartResultCtrl.Image);
                        }
                    }
                }


            }

            foreach (ResultReport result in this.lstTextFiles.CheckedItems)
            {
                string resultName = result.ResultName;
                int operatingConditionIndex = result.OperatingConditionIndex;
                // When selected shaft-generator conditions exist, the text is built across all of
                // them and wrapped in a new TextResult; otherwise the result's own condition is
                // used.
                if (resultName == "Shaft generator reactions (selected conditions)")
                {
                    List<int> selectedOperatingConditionIndices = _results.ShaftGeneratorSelectedConditionIndices;
                    if(selectedOperatingConditionIndices != null && selectedOperatingConditionIndices.Count > 0)
                    {
                        String text = _results.GetTextResultForConditions(resultName, selectedOperatingConditionIndices);
                        result.Text = new TextResult(resultName, text, null, null);
                    }
                    else
                    {
                        result.Text = _results.GetTextResultObject(resultName, operatingConditionIndex);
                    }
                }
                    
                else
                {
                    result.Text = _results.GetTextResultObject(resultName, operatingConditionIndex);
                }
                
            }

            StoreResultsCheckedState();
        }

        /// <summary>
        /// Rebuilds the stored list from the whole registry, not just the visible lists, so ticks
        /// on conditions hidden by the grid filter are saved too. Each record holds index, name and
        /// chart flag, the same three fields IsCheckedResult matches on.
        /// </summary>
        private void StoreResultsCheckedState()
        {
            _checkedResultsList.Clear();

            foreach (ResultReport item in ResultReport.ReportResults)
            {
                if (item.IsChecked)
                {
                    AlignmentTool.CheckedResult result = new AlignmentTool.CheckedResult();
                    result.OperatingConditionIndex = item.OperatingConditionIndex;
                    result.ResultName = item.ResultName;
                    result.IsChartResult = item.IsChart;
                    _checkedResultsList.Add(result);
                }
            }
        }

        /// <summary>
        /// Writes the checked items to an RTF file in the order the output-sequence boxes choose,
        /// then clears both lists. Charts need rendered images, so RefreshResultReport must run
        /// first.
        /// </summary>
        private void PrintReport()
        {
            // Build rtf file using RTFBuilder
            using (RTFBuilder rtf = new RTFBuilder { DocumentTextSize = _documentTextSize })
            {
                // The selected font is registered with the builder and used as the main font for
                // every headline and body text below.
                rtf.AddFont(_fontName);
                rtf.MainFont = new RTFFont(_fontName);

                _alignmentTool.SetDefaultHeaderAndFooter(rtf, "");
                rtf.AddHeadline("Nauticus Machinery Calculation Package", RTFAlignment.Center, true, 25);
                rtf.AddHeadline("Results exported from Shaft Alignment tool", RTFAlignment.Center, true, 25);
                rtf.AddHeadline(DateTime.Now.ToString(CultureInfo.InvariantCulture), RTFAlignment.Center, true, 25);

                // Print result reports
                if (chkOutputInTextChart.CheckState == CheckState.Checked)
                {
                    // The last argument marks text as the final section only when no chart is
                    // checked, which suppresses the trailing page break; ToList never returns
                    // null, so ?. has no effect.
                    PrintTextResultReports(rtf,
                        this.lstTextFiles.CheckedItems.Cast<ResultReport>().ToList(),
                        this.lstCharts.CheckedItems.Cast<ResultReport>().ToList()?.Count == 0);

                    PrintChartResultReports(rtf,
                        this.lstCharts.CheckedItems.Cast<ResultReport>().ToList(),
                        true);
                }
                else if (chkOutputInChartText.CheckState == CheckState.Checked)
                {
                    PrintChartResultReports(rtf,
                        this.lstCharts.CheckedItems.Cast<ResultReport>().ToList(),
                        this.lstTextFiles.CheckedItems.Cast<ResultReport>().ToList()?.Count == 0);

                    PrintTextResultReports(rtf,
                        this.lstTextFiles.CheckedItems.Cast<ResultReport>().ToList(),
                        true);
                }
                else
                {
                    // Condition sequence: non-condition-dependent text goes first under "Input
                    // data", with a page break after every entry including the last. In this mode
                    // other checked items only appear when their index equals a selected
                    // condition.
                    if (this.lstTextFiles.CheckedItems.Cast<ResultReport>().Any(result => result.IsNonConditionDepedentResult))
                    {
                        rtf.AddHeadline("Input data", RTFAlignment.Left, true, 23, OutlineLevelEnum.Level1);
                        PrintTextResultReports(rtf,
                            this.lstTextFiles.CheckedItems.Cast<ResultReport>().Where(result => result.IsNonConditionDepedentResult).ToList(),
                            false);
                    }

                    foreach (OperatingCondition oc in _selectedConditions)
                    {
                        if (this.lstTextFiles.CheckedItems.Cast<ResultReport>().Any(result => result.OperatingConditionIndex == oc.Index) ||
                      this.lstCharts.CheckedItems.Cast<ResultReport>().Any(result => result.OperatingConditionIndex == oc.Index))
                        {
                            // Uses the position in _selectedConditions, so if the last selected
                            // condition has nothing checked, no condition is marked last and every
                            // section ends with a page break.
                            bool isLastCondition = _selectedConditions.IndexOf(oc) == _selectedConditions.Count - 1;
                            rtf.AddHeadline(oc.IndexAndName, RTFAlignment.Left, true, 23, OutlineLevelEnum.Level1);

                            PrintTextResultReports(rtf,
                                this.lstTextFiles.CheckedItems.Cast<ResultReport>().Where(result => result.OperatingConditionIndex == oc.Index).ToList(),
                                isLastCondition);
                            PrintChartResultReports(rtf,
                                this.lstCharts.CheckedItems.Cast<ResultReport>().Where(result => result.OperatingConditionIndex == oc.Index).ToList(),
                                isLastCondition);
                        }
                    }
                }

                string topath = this.textboxExportFolder.Text.Trim();
                // A typed folder that does not exist aborts with a message and no file is written;
                // an empty box falls back to FileVisitor.GetTempPath.
                if (!string.IsNullOrEmpty(topath) && !Directory.Exists(topath))
                {
                    MessageBox.Show("The export folder specified doesn't exist, please check.", "Open report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    if (string.IsNullOrEmpty(topath))
                    {
                        topath = FileVisitor.GetTempPath();
                    }
                    // File names carry a month_day_year_hour_minute_second stamp, so two reports
                    // in the same second share a name.
                    string path = Path.Combine(topath, "Report_ShaftAlignment_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                    if (!rtf.Open(path))
                    {
                        MessageBox.Show("Failed to create file under folder:" + topath, "Open report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Runs whether or not a file was written, and after the chart streams were disposed
            // while printing.
            lstCharts.Items.Clear();
            lstTextFiles.Items.Clear();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// ItemCheck fires before the list updates its own state, so e.NewValue, not
        /// GetItemChecked, is copied to the report.
        /// </summary>
        private void lstCharts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ResultReport result = this.lstCharts.Items[e.Index] as ResultReport;
            if (result != null)
            {
                result.IsChecked = e.NewValue == CheckState.Checked;
            }
            ChangeUpDownButtonStatus();
        }

        private void lstTextFiles_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ResultReport result = this.lstTextFiles.Items[e.Index] as ResultReport;
            if (result != null)
            {
                result.IsChecked = e.NewValue == CheckState.Checked;
            }
            ChangeUpDownButtonStatus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Order matters: render and save ticks, print and clear the lists, save options to the
            // data model, then call ResultReport.Clear on the shared registry.
            this.Cursor = Cursors.WaitCursor;
            RefreshResultReport();
            PrintReport();
            if (_results != null && _results.DataModel != null)
            {
                _results.DataModel.IsResultSortByCondition = this.cbSortByConditon.CheckState == CheckState.Checked;
                _results.DataModel.OutputResultSequence = GetOutputResultSequence();
                _results.DataModel.OutputTextResultsInTableFormat = this.chkOutputTextInTableFormat.CheckState == CheckState.Checked;
            }
            ResultReport.Clear();
        }

        /// <summary>
        /// The returned texts are the same ones the constructor compares against; if no box is
        /// ticked, condition sequence is returned.
        /// </summary>
        private string GetOutputResultSequence()
        {
            string outputResultSequence = "Output results in operating condition sequence";
            if (chkOutputInTextChart.CheckState == CheckState.Checked)
            {
                outputResultSequence = "Output results in text and chart sequence";
            }
            else if (chkOutputInChartText.CheckState == CheckState.Checked)
            {
                outputResultSequence = "Output results in chart and text sequence";
            }

            return outputResultSequence;
        }

        /// <summary>
        /// Puts report1 at idx1 and report2 at idx2, then applies each report's IsChecked at its
        /// new position so the check mark moves with the report.
        /// </summary>
        private void SwapItems(CheckedListBox clb, int idx1, int idx2, ResultReport report1, ResultReport report2)
        {
            clb.Items[idx1] = report1;
            clb.SetItemChecked(idx1, report1.IsChecked);
            clb.Items[idx2] = report2;
            clb.SetItemChecked(idx2, report2.IsChecked);
        }

        /// <summary>
        /// Adds a level-2 headline and the text for each item with non-null Text, either as plain
        /// RTF text or as a one-column bold table. A page break follows every item unless
        /// isLastPartInList is set and the item is the list's last.
        /// </summary>
        private void PrintTextResultReports(RTFBuilder rtf, IList<ResultReport> resultReports, bool isLastPartInList = false)
        {
            if (rtf == null || resultReports == null)
            {
                return;
            }

            foreach (ResultReport item in resultReports)
            {
                if (item.Text != null)
                {
                    rtf.AddHeadline(item.ResultName.Trim(), RTFAlignment.Left, true, 21, OutlineLevelEnum.Level2);
                    if (chkOutputTextInTableFormat.CheckState == CheckState.Unchecked)
                    {
                        rtf.AddText(item.Text.RtfText);
                    }
                    else
                    {
                        RTFTable table = rtf.AddTable();
                        table.Bold = true;
                        table.AddColumn(item.Text.RtfText.Trim() + "\r\n", RTFAlignment.Left, 100, 16);
                    }
                    if (!isLastPartInList || resultReports.LastOrDefault() != item)
                    {
                        rtf.AddPageBreak();
                    }
                }
            }
        }

        /// <summary>
        /// Lays out chart images, at most two per page. imageCount counts images since the last
        /// break: with plain charts A, B, C, the break comes after B (count 2, reset to 0) and C
        /// starts the next page. Bearing-load and Campbell charts get a page break before them when
        /// an image is already on the page, and one after each of their images, unless the item is
        /// the final one of the last part.
        /// </summary>
        private void PrintChartResultReports(RTFBuilder rtf, IList<ResultReport> resultReports, bool isLastPartInList = false)
        {
            if (rtf == null || resultReports == null)
            {
                return;
            }

            int imageCount = 0;
            foreach (ResultReport item in resultReports)
            {
                if (imageCount >= 1)
                {
                    if (item.ResultName == "\rBearing loads seen from aftward" || item.ResultName == "Campbell Diagram")
                    {
                        rtf.AddPageBreak();
                    }
                }

                rtf.AddHeadline(item.ResultName.Trim(), RTFAlignment.Left, true, 21, OutlineLevelEnum.Level2);
                foreach (Stream img in item.Image)
                {
                    // AltText gets the one-based position of the image; IndexOf returns the first
                    // match, so a repeated stream would get the same number.
                    rtf.AddImage(img, RTFAlignment.Left, item.AltText(item.Image.IndexOf(img) + 1));
                    // Streams are disposed as soon as they are written and the list is cleared
                    // afterwards, so printing again needs a new RefreshResultReport.
                    img.Dispose();
                    rtf.AddText(string.Empty);
                    imageCount++;

                    if (!isLastPartInList || resultReports.LastOrDefault() != item)
                    {
                        if (imageCount >= 2 || item.ResultName == "\rBearing loads seen from aftward" || item.ResultName == "Campbell Diagram")
                        {
                            imageCount = 0;
                            rtf.AddPageBreak();
                        }
                    }
                }
                item.Image.Clear();
            }
        }

        private void btnTextResultUp_Click(object sender, EventArgs e)
        {
            int idx = lstTextFiles.SelectedIndex;

            // No selection (-1) or the top item: nothing to move.
            if (idx <= 0) return;

            ResultReport report1 = this.lstTextFiles.Items[idx] as ResultReport;
            ResultReport report2 = this.lstTextFiles.Items[idx - 1] as ResultReport;
            if (report1 != null && report2 != null)
            {
                // The selected report goes to idx - 1 and its neighbour to idx; the selection then
                // follows the moved item.
                SwapItems(lstTextFiles, idx - 1, idx, report1, report2);
                lstTextFiles.SelectedIndex -= 1;
            }
            ChangeUpDownButtonStatus();
        }

        private void btnTextResultDown_Click(object sender, EventArgs e)
        {
            int idx = lstTextFiles.SelectedIndex;

            // Stops when nothing is selected or the item is already last.
            if (idx < 0 || idx >= this.lstTextFiles.Items.Count - 1) return;

            ResultReport report1 = this.lstTextFiles.Items[idx] as ResultReport;
            ResultReport report2 = this.lstTextFiles.Items[idx + 1] as ResultReport;
            if (report1 != null && report2 != null)
            {
                SwapItems(lstTextFiles, idx + 1, idx, report1, report2);
                lstTextFiles.SelectedIndex += 1;
            }
            ChangeUpDownButtonStatus();
        }

        private void btnChartResultUp_Click(object sender, EventArgs e)
        {
            int idx = lstCharts.SelectedIndex;

            if (idx <= 0) return;

            ResultReport report1 = this.lstCharts.Items[idx] as ResultReport;
            ResultReport report2 = this.lstCharts.Items[idx - 1] as ResultReport;
            if (report1 != null && report2 != null)
            {
                SwapItems(lstCharts, idx - 1, idx, report1, report2);
                lstCharts.SelectedIndex -= 1;
            }
            ChangeUpDownButtonStatus();
        }

        private void btnChartResultDown_Click(object sender, EventArgs e)
        {
            int idx = lstCharts.SelectedIndex;

            if (idx < 0 || idx >= this.lstCharts.Items.Count - 1) return;

            ResultReport report1 = this.lstCharts.Items[idx] as ResultReport;
            ResultReport report2 = this.lstCharts.Items[idx + 1] as ResultReport;
            if (report1 != null && report2 != null)
            {
                SwapItems(lstCharts, idx + 1, idx, report1, report2);
                lstCharts.SelectedIndex += 1;
            }
            ChangeUpDownButtonStatus();
        }

        /// <summary>
        /// Picking a folder sets the text box, whose TextChanged handler stores it in settings.
        /// </summary>
        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textboxExportFolder.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Saves on every change, including each keystroke while typing a path.
        /// </summary>
        private void textboxExportFolder_TextChanged(object sender, EventArgs e)
        {
            Settings.Default.ExportReportFolder = textboxExportFolder.Text;
            Settings.Default.Save();
        }

        private void btnSelectFont_Click(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog
            {
                AllowSimulations = false,
                AllowVectorFonts = false,
                AllowVerticalFonts = false,
                AllowScriptChange = false,
                ShowEffects = false
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Rounds to the nearest point and doubles it: 10.6 pt gives (int)11.1 = 11, then
                // 22. A cancelled dialog keeps the previous font and size.
                _documentTextSize = (int)(dlg.Font.Size + 0.5) * 2;
                _fontName = dlg.Font.Name;
            }
        }

        private void radioButtonColor_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.IsColorPrint = true;
            Settings.Default.Save();
        }

        private void radioButtonBlackWhite_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.IsColorPrint = false;
            Settings.Default.Save();
        }

        /// <summary>
        /// Up needs a selected item below the top; Down needs a selected item above the bottom.
        /// Example: with 3 items and index 2 selected, Up is enabled and Down is not. It runs after
        /// checks, moves and list rebuilds.
        /// </summary>
        private void ChangeUpDownButtonStatus()
        {
            bool isTextUpEnabled = true;
            bool isTextDownEnabled = true;
            if (lstTextFiles.Items.Count == 0)
            {
                isTextUpEnabled = false;
                isTextDownEnabled = false;
            }

            if (lstTextFiles.SelectedIndex <= 0)
            {
                isTextUpEnabled = false;
            }

            if (lstTextFiles.SelectedIndex < 0 || lstTextFiles.SelectedIndex >= lstTextFiles.Items.Count - 1)
            {
                isTextDownEnabled = false;
            }

            btnTextResultUp.Enabled = isTextUpEnabled;
            btnTextResultDown.Enabled = isTextDownEnabled;

            bool isChartUpEnabled = true;
            bool isChartDownEnabled = true;
            if (lstCharts.Items.Count == 0)
            {
                isChartUpEnabled = false;
                isChartDownEnabled = false;
            }

            if (lstCharts.SelectedIndex <= 0)
            {
                isChartUpEnabled = false;
            }

            if (lstCharts.SelectedIndex < 0 || lstCharts.SelectedIndex >= lstCharts.Items.Count - 1)
            {
                isChartDownEnabled = false;
            }


            btnChartResultUp.Enabled = isChartUpEnabled;
            btnChartResultDown.Enabled = isChartDownEnabled;
        }

        /// <summary>
        /// For conditions without an open flange, the Open cell is painted with only its background
        /// and border, so no check box appears; e.Handled stops the default painting.
        /// </summary>
        private void dgvConditions_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridViewColumn column = dgvConditions.Columns[_dgvColOnlyOpenCondition];
            if (column != null && e.RowIndex >= 0 && e.ColumnIndex == column.Index)
            {
                int index = (int)(dgvConditions.Rows[e.RowIndex].Cells[_dgvColIndex].Value);
                if (!ModelUtilities.HasOpenFlange(_results.DataModel, index))
                {
                    using (System.Drawing.Brush backColorBrush = new System.Drawing.SolidBrush(e.CellStyle.BackColor))
                    {
                        e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
                        e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Commits a check-box click at once, so CellValueChanged fires on the click instead of
        /// when the cell leaves edit mode.
        /// </summary>
        private void dgvConditions_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            dgvConditions.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Handles only Show (0), Select All (3) and Open (4) on data rows. Cells are adjusted
        /// first, then Select All or Open changes spread to the results, and the lists are rebuilt
        /// and sorted last, so items added by the rebuild carry the new ticks.
        /// </summary>
        private void dgvConditions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 || e.ColumnIndex == 3 || e.ColumnIndex == 4)
            {
                if (e.RowIndex >= 0)
                {
                    ConfigureDgvConditions(e.RowIndex, e.ColumnIndex);
                    if (e.ColumnIndex == 3 || e.ColumnIndex == 4)
                    {
                        ConfigureSelectAllSelectOpen(e.RowIndex);
                    }
                    ConfigureResultList();
                    SortListBox();
                }
            }
        }

        /// <summary>
        /// The two sort boxes act as a pair: ticking one unticks the other and re-sorts. Unticking
        /// one by hand leaves both clear with no re-sort, and later sorts then use index order.
        /// </summary>
        private void cbSortByConditon_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSortByConditon.CheckState == CheckState.Checked)
            {
                cbSortByName.CheckState = CheckState.Unchecked;
                SortListBox();
            }
        }

        private void cbSortByName_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSortByName.CheckState == CheckState.Checked)
            {
                cbSortByConditon.CheckState = CheckState.Unchecked;
                SortListBox();
            }
        }

        /// <summary>
        /// The three sequence boxes exclude one another only when one is ticked; all three can be
        /// clear, which PrintReport and GetOutputResultSequence treat as condition sequence.
        /// </summary>
        private void chkOutputInCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOutputInCondition.CheckState == CheckState.Checked)
            {
                chkOutputInTextChart.CheckState = CheckState.Unchecked;
                chkOutputInChartText.CheckState = CheckState.Unchecked;
            }
        }

        private void chkOutputInTextChart_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOutputInTextChart.CheckState == CheckState.Checked)
            {
                chkOutputInCondition.CheckState = CheckState.Unchecked;
                chkOutputInChartText.CheckState = CheckState.Unchecked;
            }
        }

        private void chkOutputInChartText_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOutputInChartText.CheckState == CheckState.Checked)
            {
                chkOutputInCondition.CheckState = CheckState.Unchecked;
                chkOutputInTextChart.CheckState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Saves options and ticks like OK, but without rendering or printing, and only when a data
        /// model exists.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_results != null && _results.DataModel != null)
            {
                _results.DataModel.IsResultSortByCondition = this.cbSortByConditon.CheckState == CheckState.Checked;
                _results.DataModel.OutputResultSequence = GetOutputResultSequence();
                _results.DataModel.OutputTextResultsInTableFormat = this.chkOutputTextInTableFormat.CheckState == CheckState.Checked;
                StoreResultsCheckedState();
                ResultReport.Clear();
            }
        }

        /// <summary>
        /// True only when a stored record matches all three of index, name and chart flag; with a
        /// null or empty list it is false.
        /// </summary>
        private bool IsCheckedResult(int operatingConditionIndex, string resultName, bool isChartResult)
        {
            if (_checkedResultsList != null)
            {
                foreach (AlignmentTool.CheckedResult item in _checkedResultsList)
                {
                    if (item.OperatingConditionIndex == operatingConditionIndex && item.ResultName == resultName && item.IsChartResult == isChartResult)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// support the selection in listbox by clicking
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClickOnListBox(object sender, MouseEventArgs e)
        {
            // Works out which item is under the pointer from e.Y and flips its check state when
            // the click is more than 16 pixels from the left edge.
            CheckedListBox list = sender as CheckedListBox;
            if (list != null)
            {
                int currentIndex = GetCurrentIndex(list, e.Y);
                if (currentIndex >= 0)
                {
                    bool cur = list.GetItemChecked(currentIndex);
                    if (e.X > 16)
                    {
                        list.SetItemChecked(currentIndex, !cur);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item whose rectangle strictly contains ypos, or -1. Example: with
        /// 20-pixel rows starting at 0, y = 25 gives item 1, while y = 20, on the boundary, matches
        /// neither row.
        /// </summary>
        private int GetCurrentIndex(CheckedListBox listbox, int ypos)
        {
            for (int i = 0; i < listbox.Items.Count; i++)
            {
                System.Drawing.Rectangle r = listbox.GetItemRectangle(i);
                if (ypos > r.Y && ypos < (r.Y + r.Height))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
