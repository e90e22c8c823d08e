/*
 * Event handlers and helpers for the shaft fatigue form. They validate edits to the speed case
 * grid, reorder, copy and add load cases, and build an RTF report from the common data and each
 * case's results. They also toggle the drawing area layout and show or enable the ice class pages,
 * panels and tabs according to the ice class notation and shaft type. Most handlers share form
 * state: _dataModel holds the data, _currentSelectedIndex and _currentCase track the selected
 * case, and the _drawingUpdated and _showDrawingArea flags drive the layout toggle. After any
 * change to the selection or to the number of cases, the up/down and copy buttons are recomputed
 * from _currentSelectedIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Linq;

using ChartFX.WinForms;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    /// <summary>
    /// This is the Shaft Fatigue tool for calculating the fatigue strength for propulsion shafts.
    /// </summary>
    public partial class ShaftFatigueTool : NMCPCalculationToolBase
    {
        #region event handle

        /// <summary>
        /// Rejects a value typed into the speed column (1) or the speed ratio column (2) unless it
        /// lies strictly between the values of the rows above and below, so both columns stay
        /// strictly increasing down the table. For example, with speeds 50, 80 and 100, the middle
        /// row accepts 60 but rejects 50 or 100. Text that does not parse as a double, and every
        /// other column, is not checked here.
        /// </summary>
        private void dgvSpeedCases_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double value;
            List<SpeedCaseItem> speedCases = _dataModel.CommonData.SpeedCaseData;
            // Row indexes outside the bound speed case list, such as an index past its end, are
            // not validated.
            if (e.RowIndex < 0 || e.RowIndex >= speedCases.Count)
            {
                return;
            }

            if (double.TryParse(e.FormattedValue.ToString(), out value))
            {
                switch (e.ColumnIndex)
                {
                    case 1://Speed, limit the max speed under the nominal speed
                        // A middle row is bounded on both sides by its neighbours, and both bounds
                        // are exclusive.
                        if (e.RowIndex > 0 && e.RowIndex < speedCases.Count - 1)
                        {
                            if (value <= speedCases[e.RowIndex - 1].Speed ||
                                value >= speedCases[e.RowIndex + 1].Speed)
                            {
                                // On a violation the edit is handed to CanceldgvEdit and the
                                // handler returns without further checks.
                                CanceldgvEdit();
                                return;
                            }
                        }
                        else if (e.RowIndex == 0)
                        {
                            // The first row has no lower neighbour, so zero is the lower bound and
                            // zero itself is allowed. A one-row table is capped by the nominal
                            // speed instead of by row 1.
                            if (value < 0 || value >= (speedCases.Count > 1 ? speedCases[e.RowIndex + 1].Speed : _dataModel.CommonData.Speed))
                            {
                                CanceldgvEdit();
                                return;
                            }
                        }
                        else if (e.RowIndex == speedCases.Count - 1)
                        {
                            // The last row must be above the previous row and below the nominal
                            // speed. With a nominal speed of 100 and a previous row of 90, the
                            // value 95 passes and 100 is rejected. No return is needed because the
                            // break follows.
                            if (value >= _dataModel.CommonData.Speed || value <= speedCases[e.RowIndex - 1].Speed)
                            {
                                CanceldgvEdit();
                            }
                        }
                        break;
                    // Same neighbour rules as the speed column, but the cap is 1 instead of the
                    // nominal speed, because a ratio n/Nmax for a speed below nominal stays below
                    // 1.
                    case 2://speed ratio, n'=n/Nmax
                        if (e.RowIndex > 0 && e.RowIndex < speedCases.Count - 1)
                        {
                            if (value <= speedCases[e.RowIndex - 1].SpeedRatio ||
                                value >= speedCases[e.RowIndex + 1].SpeedRatio)
                            {
                                CanceldgvEdit();
                                return;
                            }
                        }
                        else if (e.RowIndex == 0)
                        {
                            // The first row may be zero. In a one-row table the value must also be
                            // below 1.
                            if (value < 0 || value >= (speedCases.Count > 1 ? speedCases[e.RowIndex + 1].SpeedRatio : 1d))
                            {
                                CanceldgvEdit();
                                return;
                            }
                        }
                        else if (e.RowIndex == speedCases.Count - 1)
                        {
                            // The last row must stay below 1 and above the previous row's ratio.
                            if (value >= 1d || value <= speedCases[e.RowIndex - 1].SpeedRatio)
                            {
                                CanceldgvEdit();
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Because this handler is attached, the grid does not show its default data error dialog.
        /// Cancel is set for every data error it reports.
        /// </summary>
        private void dgvSpeedCases_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Load case Move up button, swap the current selected laodcase with the up-lying one
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnCaseUp_Click(object sender, EventArgs e)
        {
            // The index is reset to -1 and then set from the first selected row, so it stays -1
            // when nothing is selected.
            _currentSelectedIndex = -1;
            foreach (object item in dgvCases.SelectedRows)
            {
                DataGridViewRow nextSelectedRow = item as DataGridViewRow;
                if (nextSelectedRow != null)
                {
                    _currentSelectedIndex = nextSelectedRow.Index;
                    break;
                }
            }

            // Index 0 has no case above it, so only indexes of 1 or more are moved.
            if (_currentSelectedIndex > 0)
            {
                LoadCase selectedLoadCase = _dataModel.LoadCases[_currentSelectedIndex];
                LoadCase upLyingLoadCase = _dataModel.LoadCases[_currentSelectedIndex - 1];
                // The Ids are swapped along with the list slots. If the selected case sits at
                // index 2 with Id 3, it gets Id 2 and the case above gets Id 3. This keeps Ids in
                // list order whenever each Id equals its index plus one.
                int selectedLoadID = selectedLoadCase.Id;
                selectedLoadCase.Id = selectedLoadID - 1;
                upLyingLoadCase.Id = selectedLoadID;
                _dataModel.LoadCases[_currentSelectedIndex - 1] = selectedLoadCase;
                _dataModel.LoadCases[_currentSelectedIndex] = upLyingLoadCase;

                // Update the drawing , load case id changed;
                drgHotSpot.UpdateHotspots();
                // Both the embedded drawing and the hotspot dialog's drawing are refreshed,
                // because the Ids they show have changed.
                dlgDrawingHotspot.drawingHotSpot.UpdateHotspots();

                _currentSelectedIndex -= 1;
                // Moving the binding position makes the grid selection follow the moved case.
                dataModelBindingSource.CurrencyManager.Position = _currentSelectedIndex;
            }

            // Button states are recomputed from the new index, so a case moved to the top disables
            // the up button.
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        /// <summary>
        ///  Load case Move down button, swap the current selected laodcase with the down-lying one
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnCaseDown_Click(object sender, EventArgs e)
        {
            _currentSelectedIndex = -1;
            foreach (object item in dgvCases.SelectedRows)
            {
                DataGridViewRow nextSelectedRow = item as DataGridViewRow;
                if (nextSelectedRow != null)
                {
                    _currentSelectedIndex = nextSelectedRow.Index;
                    break;
                }
            }

            // Index -1 (no selection) and the last index are excluded, because neither has a case
            // below to swap with.
            if (_currentSelectedIndex >= 0 && _currentSelectedIndex < _dataModel.LoadCases.Count - 1)
            {
                LoadCase selectedLoadCase = _dataModel.LoadCases[_currentSelectedIndex];
                LoadCase downLyingLoadCase = _dataModel.LoadCases[_currentSelectedIndex + 1];
                int selectedLoadID = selectedLoadCase.Id;
                // This is the mirror of the move up. A case with Id 3 at index 2 gets Id 4, and
                // the case below gets Id 3.
                selectedLoadCase.Id = selectedLoadID + 1;
                downLyingLoadCase.Id = selectedLoadID;
                _dataModel.LoadCases[_currentSelectedIndex] = downLyingLoadCase;
                _dataModel.LoadCases[_currentSelectedIndex + 1] = selectedLoadCase;

                // Update the drawing , load case id changed;
                drgHotSpot.UpdateHotspots();
                dlgDrawingHotspot.drawingHotSpot.UpdateHotspots();

                _currentSelectedIndex += 1;
                dataModelBindingSource.CurrencyManager.Position = _currentSelectedIndex;
            }

            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        /// <summary>
        /// Both buttons start enabled, then each edge turns one off. With no model, no cases or no
        /// selection both are off. Index 0 disables up, and the last index disables down. With a
        /// single case both end up disabled.
        /// </summary>
        private void SetCaseUpDownBottonState()
        {
            btnCaseUp.Enabled = true;
            btnCaseDown.Enabled = true;
            if (_dataModel == null || _dataModel.LoadCases.Count <= 0 || _currentSelectedIndex < 0)
            {
                btnCaseUp.Enabled = false;
                btnCaseDown.Enabled = false;
                return;
            }

            if ((_currentSelectedIndex) == 0)
            {
                btnCaseUp.Enabled = false;
            }

            if (_currentSelectedIndex >= _dataModel.LoadCases.Count - 1)
            {
                btnCaseDown.Enabled = false;
            }
        }

        /// <summary>
        /// Load case copy button, copy the load case and paste to the end
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnCopyLoadCase_Click(object sender, EventArgs e)
        {
            // Without a selection or a data model there is nothing to copy, and the button states
            // are left unchanged.
            if (_currentSelectedIndex < 0 || _dataModel == null)
            {
                return;
            }

            // The number shown to the user is the 1-based position of the selected case.
            var currentCaseID = _currentSelectedIndex + 1;
            if (MessageBox.Show("Copy calculation case " + currentCaseID + "?",
                "Copy Calculation Case",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The clone gets Id Count + 1, so it is placed after the last case. With 4 cases,
                // the copy becomes Id 5.
                LoadCase selectedLoadCase = _dataModel.LoadCases[_currentSelectedIndex].Clone();
                currentCaseID = _dataModel.LoadCases.Count + 1;
                selectedLoadCase.Id = currentCaseID;

                // The error, material warning and notch warning lists are emptied, so the copy
                // carries none of the source case's messages into the report until it is
                // calculated again.
                selectedLoadCase.ListErrorMessage.Clear();
                selectedLoadCase.ListMaterialWarning.Clear();
                selectedLoadCase.ListNotchWarning.Clear();
                _dataModel.AddLoadCase(selectedLoadCase);

                // Update the drawing , load case id changed;
                drgHotSpot.UpdateHotspots();
                dlgDrawingHotspot.drawingHotSpot.UpdateHotspots();

                // After the binding refresh, the selection moves to the new case, whose index is
                // its Id minus 1.
                dataModelBindingSource.ResetBindings(false);
                _currentSelectedIndex = currentCaseID - 1;
                dataModelBindingSource.CurrencyManager.Position = _currentSelectedIndex;
            }

            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();

            // Focus returns to the case grid whether or not the copy was confirmed.
            dgvCases.Focus();
        }

        /// <summary>
        /// Copying is enabled only when a case is selected and a data model exists.
        /// </summary>
        private void SetCopyLoadcaseButtonState()
        {
            btnCopyLoadCase.Enabled = true;
            if (_currentSelectedIndex < 0 || _dataModel == null)
            {
                btnCopyLoadCase.Enabled = false;
            }
        }

        /// <summary>
        /// This will remove the background image.
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void deleteDrawingToolStripButton_Click(object sender, EventArgs e)
        {
            // On confirmation the drawing is cleared in three places: the dialog's hotspot
            // drawing, the embedded hotspot drawing and the common data. Clearing it in the common
            // data means the model no longer holds it.
            if (MessageBox.Show("Do you want to delete the background drawing?", "Delete background drawing",
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                dlgDrawingHotspot.drawingHotSpot.Drawing = null;
                drgHotSpot.Drawing = null;
                _dataModel.CommonData.Drawing = null;
            }

            dgvCases.Focus();
        }

        /// <summary>
        /// Add new load case. Adding LoadCaseXX details 
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnAddLoadCase_Click(object sender, EventArgs e)
        {
            // The selection handler is detached so that rebinding and clearing the selection below
            // do not run it. It is attached again once the grid is settled.
            this.dgvCases.SelectionChanged -= new System.EventHandler(this.dataGridViewCases_SelectionChanged);
            // The old case count equals the index that the new case will occupy.
            this.currentCaseNumber = _dataModel.LoadCases.Count;
            // The new case gets Id Count + 1 and a fresh Guid. That Guid, read back as Oid, is
            // later used to create the case's node in the hotspot drawing.
            LoadCase newloadCase = new LoadCase(_dataModel.LoadCases.Count + 1, Guid.NewGuid());
            _dataModel.AddLoadCase(newloadCase);

            // The new case becomes the current case, even though the grid selection is cleared
            // below.
            _currentCase = _dataModel.LoadCases[currentCaseNumber];

            // The position is set to -1 before the rebind, and together with ClearSelection this
            // leaves no row selected in the grid.
            dataModelBindingSource.Position = -1;
            dataModelBindingSource.ResetBindings(false);

            dgvCases.ClearSelection();

            this.dgvCases.SelectionChanged += new System.EventHandler(this.dataGridViewCases_SelectionChanged);

            // The add button is unchecked again after each use.
            btnAddLoadCase.Checked = false;

            //after load case show, do others
            drgHotSpot.CreateNode(newloadCase.Oid);

            // _currentSelectedIndex is not changed here, so the buttons keep reflecting the
            // previous selection value.
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();

            // Both report views are cleared, because the new case has no results yet.
            rtfReport.FlowDocumentControl.Blocks.Clear();
            fdReportIceClassResult.FlowDocumentControl.Blocks.Clear();
            dgvCases.Focus();
        }

        /// <summary>
        /// Create Report
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void printSelectedCase_Click(object sender, EventArgs e)
        {
            // Only the current case is printed. If there is none, the list stays empty and
            // PrintReport returns without writing a file.
            DlgPrinterReport dlgPrintReport = new DlgPrinterReport("Print selected case");
            if (dlgPrintReport.ShowDialog(this) == DialogResult.OK)
            {
                // The printer mode is kept in a field because UpdateCaseResult is called with it
                // for each printed case.
                _isBlackWhitePrinter = dlgPrintReport.IsBlackWhitePrinter;
                List<LoadCase> selectedLoadCases = new List<LoadCase>();
                if (_currentCase != null)
                {
                    selectedLoadCases.Add(_currentCase);
                }
                PrintReport(selectedLoadCases);
            }
        }

        /// <summary>
        /// Create Report
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void printAll_Click(object sender, EventArgs e)
        {
            // All load cases are printed in list order, after the common data section.
            DlgPrinterReport dlgPrintReport = new DlgPrinterReport("Print all cases");
            if (dlgPrintReport.ShowDialog(this) == DialogResult.OK)
            {
                _isBlackWhitePrinter = dlgPrintReport.IsBlackWhitePrinter;
                PrintReport(_dataModel.LoadCases);
            }
        }

        /// <summary>
        /// Print calculation report for the selected load cases.
        /// </summary>
        /// <param name="loadCases">Load cases to be printed.</param>
        private void PrintReport(List<LoadCase> loadCases)
        {
            // The exporter is created and given its header and footer before the empty check, so
            // an empty list returns without opening a report.
            WordExport wordExport = new WordExport();
            this.SetDefaultHeaderAndFooter(wordExport, "");
            if (loadCases == null || loadCases.Count == 0)
            {
                return;
            }


            //templist is the print RTF for word report.
            //common input data 
            FlowDocument commonDoc = new FlowDocument();
            // The common input data is rendered once, as the first RTF chunk of the report.
            _dataModel.CommonData.CreateFlowDocument(commonDoc);
            List<string> templist = new List<string>();
            string strText = WordExport.GetRTFData(commonDoc);
            if (strText != string.Empty)
            {
                templist.Add(strText);
            }

            // UpdateCaseResult is called for each case first, so that the charts exported below
            // show this case. Each case then adds its main document and, when applicable, its ice
            // document.
            foreach (LoadCase travel in loadCases)
            {
                UpdateCaseResult(travel, _isBlackWhitePrinter);

                FlowDocument Doc = new FlowDocument();
                travel.CreateFlowDocument(Doc, true);
                // A case whose main document renders to empty RTF is skipped entirely, including
                // its ice section.
                if (WordExport.GetRTFData(Doc) == string.Empty)
                {
                    continue;
                }

                ExportChartResultToDoc(chartCalculateResult, Doc);

                // A single warning heading is written if any list has entries. It is followed by
                // the errors, then the material warnings, then the notch warnings.
                if ((travel.ListErrorMessage.Count > 0) || (travel.ListMaterialWarning.Count > 0) || (travel.ListNotchWarning.Count > 0))
                {
                    FlowDocumentReport.WriteText(Doc, "Main class Warning(s):", true, false);
                }

                if (travel.ListErrorMessage.Count > 0)
                {
                    foreach (string error in travel.ListErrorMessage)
                    {
                        FlowDocumentReport.WriteText(Doc, error, false, false);
                    }
                }
                if (travel.ListMaterialWarning.Count > 0)
                {
                    foreach (string warning in travel.ListMaterialWarning)
                    {
                        FlowDocumentReport.WriteText(Doc, warning, false, false);
                    }
                }

                if (travel.ListNotchWarning.Count > 0)
                {
                    foreach (string warning in travel.ListNotchWarning)
                    {
                        FlowDocumentReport.WriteText(Doc, warning, false, false);
                    }
                }

                // The RTF is taken again, so the chart picture and warnings written since the
                // first check are included.
                strText = WordExport.GetRTFData(Doc);
                if (strText != string.Empty)
                {
                    templist.Add(strText);
                }

                //创建ice 结果 word doc
                if (travel.CalculationMethod == "Detailed with Ice Class")
                {

                    // Only cases calculated with "Detailed with Ice Class" get a second document,
                    // built from the ice results and the ice chart. An empty ice document skips
                    // just this part of the case.
                    FlowDocument IceDoc = new FlowDocument();
                    travel.CreatIceResult(IceDoc, true);
                    if (WordExport.GetRTFData(IceDoc) == string.Empty)
                    {
                        continue;
                    }

                    // The ice chart image is added to the ice document, followed by its own
                    // warning heading and list.
                    ExportChartResultToDoc(IceChartResult, IceDoc);
                    if (travel.lstIceClassWarning.Count > 0)
                    {
                        FlowDocumentReport.WriteText(IceDoc, "Ice Class Warning(s):", true, false);
                        foreach (string warning in travel.lstIceClassWarning)
                        {
                            FlowDocumentReport.WriteText(IceDoc, warning, false, false);
                        }
                    }

                    strText = WordExport.GetRTFData(IceDoc);
                    if (strText != string.Empty)
                    {
                        templist.Add(strText);
                    }
                }
            }

            //after report create , re-display the original Current case data
            UpdateCaseResult(_currentCase, false);

            // The file name is built from the current time in the invariant culture, with slashes
            // and colons replaced by underscores so the name can be written as a file in the temp
            // folder.
            string fatigueReport = Path.Combine(FileVisitor.GetTempPath(), "Report_ShaftFatigue_" +
                DateTime.Now.ToString(CultureInfo.InvariantCulture).
                Replace('/', '_').Replace(':', '_') + ".rtf");
            // The RTF chunks are passed to the exporter in the order they were collected: common
            // data first, then each case's main and ice documents.
            wordExport.Open(templist, fatigueReport);
        }

        /// <summary>
        /// Export chart result to report
        /// </summary>
        /// <param name="chart">Chart data</param>
        /// <param name="doc">doc file.</param>
        private void ExportChartResultToDoc(Chart chart, FlowDocument doc)
        {
            // A chart with no series adds no picture.
            if (chart.Series.Count > 0)
            {
                // The name from GetTempFileName is passed to DeleteFile before Export writes the
                // JPEG to that path.
                string snapShotFile = FileVisitor.GetTempFileName();
                FileVisitor.DeleteFile(snapShotFile);
                // The chart is undocked and set to a fixed 600 by 450 size, so the exported image
                // does not depend on the window size. Its background and border are set to null
                // and are not restored afterwards.
                chart.Dock = DockStyle.None;
                System.Drawing.Size saveSize = chart.Size;
                chart.ExportImageSize = new System.Drawing.Size((int)(600), (int)(450));
                chart.Size = new System.Drawing.Size((int)(600), (int)(450));
                chart.Background = null;
                chart.Border = null;
                chart.Export(FileFormat.Jpg, snapShotFile);
                FlowDocumentReport.AddPicture(doc, snapShotFile);
                // The previous size is restored and the chart is docked to Fill again, whatever
                // its dock setting was before.
                chart.Size = saveSize;
                chart.Dock = DockStyle.Fill;
            }
        }

        #endregion event handle

        #region drawing area
        /// <summary>
        /// Clearing the flag lets RefreshDrawingArea run, which toggles the drawing area.
        /// </summary>
        private void showDrawing_Click(object sender, EventArgs e)
        {
            _drawingUpdated = false;
            RefreshDrawingArea();
        }

        /// <summary>
        /// Adjust spitter
        /// </summary>
        private void AdjustSplitContainer()
        {
            // The splitter uses the value of _showDrawingArea before RefreshDrawingArea flips it.
            // The result panes are split evenly.
            MainSplitContainer.SplitterDistance = _showDrawingArea ? 640 : 510;
            splitContainerMainClassResult.SplitterDistance = splitContainerMainClassResult.Size.Width / 2;
            splitContainerIceClassResult.SplitterDistance = splitContainerIceClassResult.Size.Width / 2;
        }

        /// <summary>
        /// Calcualte max width for the wizard base on the panelIceC
        /// </summary>
        private void AdjustWizardStepWidth()
        {
            // Despite its name, this value is used as the absolute height of the fourth table row:
            // 300, or 310 when the common ice class panel is in use.
            float baseWidth = 300;
            if (_dataModel != null && _dataModel.CommonData.IceClassDataShaft.IsCommonIceClass)
            {
                baseWidth = 310;
            }

            // Four row styles are appended, so the table's RowStyles must be cleared first, as
            // RefreshDrawingArea does. When true, the rows are 24, 130, fill and base. Otherwise
            // they are 24, fill, 0 and base.
            if (_showDrawingArea)
            {
                showDrawing.Image = this.buttonImageList.Images["up.png"];
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 24));
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 130));
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100));
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, baseWidth));
            }
            else
            {
                showDrawing.Image = this.buttonImageList.Images["down.png"];
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 24));
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100));
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 0));
                tableLayoutPanelCase.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, baseWidth));
            }
        }

        /// <summary>
        /// Refresh drawing area
        /// </summary>
        private void RefreshDrawingArea()
        {
            // The flag stops repeated calls. Callers set it to false before asking for a toggle.
            if (_drawingUpdated)
            {
                return;
            }

            // The old row styles are cleared so that AdjustWizardStepWidth adds exactly four.
            tableLayoutPanelCase.RowStyles.Clear();

            AdjustSplitContainer();

            AdjustWizardStepWidth();

            // The flag flips only after the layout is applied. If it is true, the 640 splitter and
            // up arrow are applied and the flag becomes false, so the next toggle applies 510 and
            // the down arrow.
            _showDrawingArea = !_showDrawingArea;
            _drawingUpdated = true;
        }

        #endregion

        #region Wizard
        /// <summary>
        /// When shaft type change, this event will send to tell ice page to change the design site.
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void cmbShaftType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A shaft type that differs from the stored one marks the backup common data as
            // changed. The new text is then passed to the model and the wizard, and the wizard
            // redraws its current step.
            if (cmbShaftType.SelectedIndex >= 0)
            {
                if (_dataModel.CommonData.ShaftTypeDetailed != cmbShaftType.Text)
                {
                    _backupCommonData.Changed = true;
                }

                _dataModel.CommonData.ShaftTypeDetailed = cmbShaftType.Text;
                wizardBaseInputData.ShaftType = cmbShaftType.Text;

                wizardBaseInputData.UpdateUI((wizardBaseInputData.GetCurrentStep()));
            }

            //propshaft or others, diff the ice page
            InitialIceInputPages();
            // This runs after InitialIceInputPages, which can enable the blade failure tab. Here
            // it is enabled only for a propeller shaft with a common ice class. Otherwise the
            // current case's IsNeedModifySaftyFactor is cleared.
            tabBladeFailure.Enabled = false;
            if ((cmbShaftType.Text == "Propeller shaft")
                 && (_dataModel.CommonData.IceClassDataShaft.IsCommonIceClass))
            {
                tabBladeFailure.Enabled = true; 
            }
            else if (_currentCase != null)
            {
                // This branch only runs when a current case exists.
                _currentCase.IsNeedModifySaftyFactor = false;
            }
        }

        #endregion

        #region hotspot

        private void drgHotSpot_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region fatigue with ice methods
        /// <summary>
        /// Events for load cycles of ice class
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnEstimateIceTorque_Click(object sender, EventArgs e)
        {
            // The three ice values are saved first, and the dialog edits a clone. On OK the clone
            // replaces the case's ice data. If only load cycles were passed back, the peak and
            // minimum torques are written back to their saved values. If only torques were passed
            // back, the load cycles are written back. On cancel, all three are written back.
            if (_currentCase != null)
            {
                double orignalPeakTorque = _currentCase.CommonData.IceClassDataShaft.IcePeakTorque;
                double orignalMinTorque = _currentCase.CommonData.IceClassDataShaft.IceMinTorque;
                double orignalLoadCycles = _currentCase.CommonData.IceClassDataShaft.Nice_LoadCycles;
                double bollardTorque = _currentCase.CommonData.IceClassDataShaft.TorqueBollardCondition;

                IceClassDataShaft iceDataBackup = _currentCase.CommonData.IceClassDataShaft.Clone() as IceClassDataShaft;
                DlgEstimateIceTorsion dlgEstimateIceTorsion = new DlgEstimateIceTorsion(iceDataBackup, bollardTorque, false, _hasShaftFatigueIceLicence);
                if (dlgEstimateIceTorsion.ShowDialog(this) == DialogResult.OK)
                {
                    _currentCase.CommonData.IceClassDataShaft = iceDataBackup;
                    // The ice binding source is pointed at the model's ice data before the
                    // selective write-backs below.
                    iceDataBindingSource.DataSource = _dataModel.CommonData.IceClassDataShaft;

                    if (dlgEstimateIceTorsion._passLoadCycles && !dlgEstimateIceTorsion._passTorques)
                    {
                        // Each chained assignment writes the saved value to the case data and to
                        // its text box at the same time.
                        txtPeakTorque.Value = _currentCase.CommonData.IceClassDataShaft.IcePeakTorque = orignalPeakTorque;
                        txtMinTorque.Value = _currentCase.CommonData.IceClassDataShaft.IceMinTorque = orignalMinTorque;
                    }

                    if (!dlgEstimateIceTorsion._passLoadCycles && dlgEstimateIceTorsion._passTorques)
                    {
                        txtLoadCycles.Value = _currentCase.CommonData.IceClassDataShaft.Nice_LoadCycles = orignalLoadCycles;
                    }
                }
                else
                {
                    txtLoadCycles.Value = _currentCase.CommonData.IceClassDataShaft.Nice_LoadCycles = orignalLoadCycles;
                    txtPeakTorque.Value = _currentCase.CommonData.IceClassDataShaft.IcePeakTorque = orignalPeakTorque;
                    txtMinTorque.Value = _currentCase.CommonData.IceClassDataShaft.IceMinTorque = orignalMinTorque;
                }

                // The ice bindings are refreshed in every outcome, so the text boxes show the
                // final data.
                iceDataBindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Events for load cycles of ice class
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnEstimateIceBend_Click(object sender, EventArgs e)
        {
            if (_currentCase != null)
            {
                // The same clone-and-dialog pattern as the torque estimate is used, with a single
                // saved value. On OK the clone replaces the case data. On cancel the saved bending
                // moment is written back to the data and its text box.
                double originalMaxBendingMoment = _currentCase.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft;

                IceClassDataShaft iceDataBackup = _currentCase.CommonData.IceClassDataShaft.Clone() as IceClassDataShaft;
                DlgEstimateIceBending dlgEstimateIceBend = new DlgEstimateIceBending(iceDataBackup, _hasShaftFatigueIceLicence);
                if (dlgEstimateIceBend.ShowDialog(this) == DialogResult.OK)
                {
                    _currentCase.CommonData.IceClassDataShaft = iceDataBackup;
                    iceDataBindingSource.DataSource = _dataModel.CommonData.IceClassDataShaft;
                }
                else
                {
                    txtBendMomentIce.Value = _currentCase.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft = originalMaxBendingMoment;
                }

                iceDataBindingSource.ResetBindings(false);
            }
        }

        private void btnBollardTorque_Click(object sender, EventArgs e)
        {
            // Each of these picture buttons opens a modal DlgPicture, selected by the title string
            // passed in.
            DlgPicture beamViewPicForm = new DlgPicture("Motor Torque");
            beamViewPicForm.ShowDialog(this);
        }

        private void btnShowWeibull_Click(object sender, EventArgs e)
        {
            DlgPicture beamViewPicForm = new DlgPicture("Weibull Cycles");
            beamViewPicForm.ShowDialog(this);

        }

        private void btnWeibullLoad_Click(object sender, EventArgs e)
        {
            DlgPicture beamViewPicForm = new DlgPicture("Weibull Load");
            beamViewPicForm.ShowDialog(this);
        }

        /// <summary>
        /// tabCtrlCommonData
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void tabCtrlCommonData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching common data tabs refreshes the ice bindings when a model exists.
            if (_dataModel != null)
            {
                this.iceDataBindingSource.ResetBindings(false);
            }

            // When the tab at index 1 is chosen while the blade failure tab is disabled, the inner
            // ice tab control is set back to its first page.
            if (tabCtrlCommonData.SelectedIndex == 1 && !tabBladeFailure.Enabled)
            {
                tabCtrlIcedata.SelectedIndex = 0;
                return;
            }
        }

        /// <summary>
        /// The torque text box is editable only while the manual option is checked. Unchecking it
        /// clears the manual flag. If the model's bollard torque then differs from the box, the ice
        /// results are reset and the box is refilled with the model's value.
        /// </summary>
        private void chkTorqueBollard_CheckedChanged(object sender, EventArgs e)
        {
            txtTorqueBollard.Enabled = chkTorqueBollard.Checked;
            if (_dataModel != null && !chkTorqueBollard.Checked)
            {
                _dataModel.CommonData.IceClassDataShaft.IsManualInputTorque = false;
                
                //并且双击计算的新值不等于已经输入的值
                if (_dataModel.CommonData.IceClassDataShaft.TorqueBollardCondition != txtTorqueBollard.Value)
                {
                    ResetIceResult();
                    calculateTorqueBollard();
                }
            }
        }

        /// <summary>
        /// Calcualtion the Torque bollard
        /// </summary>
        private void calculateTorqueBollard()
        {
            // The box is refilled only when power and reference speed are both positive and manual
            // input is off. Otherwise it keeps its current value.
            if (_dataModel.CommonData.IceClassDataShaft.PowerBollardCondition > 0
                && _dataModel.CommonData.IceClassDataShaft.ReferenceSpeedBollardCondition > 0
                && !chkTorqueBollard.Checked)
            {
                txtTorqueBollard.Value = _dataModel.CommonData.IceClassDataShaft.TorqueBollardCondition;
            }
        }

        private void tabCtrlCommonData_DrawItem(object sender, DrawItemEventArgs e)
        {
            ReDrawTabPage(sender, e);
        }
        /// <summary>
        /// Owner-draws a tab header, which is shared by the common data, result and main tab
        /// controls, so the sender must be a TabControl. The header rectangle is widened by 5
        /// pixels, filled with the page back color, and the text is centered. A disabled page's
        /// text is drawn in the system gray text color.
        /// </summary>
        private void ReDrawTabPage(object sender, DrawItemEventArgs e)
        {
            TabControl tab = sender as TabControl;
            TabPage tabPage = tab.TabPages[e.Index];
            Rectangle tabRect = tab.GetTabRect(e.Index);
            tabRect.Width += 5;//padding

            using (SolidBrush foreColorBrush = new SolidBrush(tabPage.ForeColor))
            using (SolidBrush backColorBrush = new SolidBrush(tabPage.BackColor))
            {
                //if disable , change the forecolor.
                if (!tabPage.Enabled)
                {
                    foreColorBrush.Color = SystemColors.GrayText;
                }
                e.Graphics.FillRectangle(backColorBrush, tabRect);
                using (StringFormat stringFlags = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    e.Graphics.DrawString(tabPage.Text, e.Font, foreColorBrush, tabRect, stringFlags);
                }
            }

            // to reset everything, just do this:
            e.Graphics.ResetTransform();
        }

        /// <summary>
        /// Every case that uses the ice method drops back to "Detailed", and the ice result tab is
        /// removed when present, so no ice results remain selectable.
        /// </summary>
        private void ResetLoadCasesMethod()
        {
            if (_dataModel != null)
            {
                foreach (LoadCase loadCase in _dataModel.LoadCases)
                {
                    //if is ice method , reset it.
                    if (loadCase.CalculationMethod == "Detailed with Ice Class")
                    {
                        loadCase.CalculationMethod = "Detailed";
                    }
                }
            }

            if (tabCtrlResult.TabPages.Contains(tabIceResult))
            {
                tabCtrlResult.TabPages.Remove(tabIceResult);
            }
        }

        /// <summary>
        /// Initial the ice page according the ice class notation
        /// </summary>
        private void InitialIceInputPages()
        {
            // The ice tab starts enabled and the ice breaker box hidden. The notation is copied
            // from the combo box into the model before IsPolarIceClass is read, because that
            // result depends on it.
            tabIce.Enabled = true;
            chkIceBreaker.Visible = false;
            if (_dataModel != null)
            {
                _dataModel.CommonData.IceClassDataShaft.IceClassNotation = cmboIceClass.Text;
                if (_dataModel.CommonData.IceClassDataShaft.IsPolarIceClass)
                {
                    chkIceBreaker.Visible = true;
                }
            }

            // Adjust ice class page according to current ice
            if (string.IsNullOrEmpty(cmboIceClass.Text) || cmboIceClass.Text == "No ice class")
            {
                // No ice class disables the ice tab. For ICE E or ICE C, a shaft other than a
                // propeller shaft only disables the tab, while a propeller shaft resets the case
                // methods. Any other notation inserts the ice result tab at position 1 when the
                // licence flag is set and the tab is absent.
                tabIce.Enabled = false;
                ResetLoadCasesMethod();
            }
            else if (cmboIceClass.Text == "ICE E" || cmboIceClass.Text == "ICE C") //ice C or ice E
            {
                if (cmbShaftType.Text != "Propeller shaft")
                {
                    tabIce.Enabled = false;
                }
                else
                {
                    //skip load cycle settings
                    ResetLoadCasesMethod();
                }
            }
            else//range A,B,C, propeller shaft ,show the 
            {
                if (_hasShaftFatigueIceLicence
                 && !tabCtrlResult.TabPages.Contains(tabIceResult))
                {
                    tabCtrlResult.TabPages.Insert(1, tabIceResult);
                }
            }

            UpdateIceInputPage(cmboIceClass.Text);
        }

        /// <summary>
        /// SetBladeFailureTabPageStatus 
        /// </summary>
        private void SetBladeFailureTabPageStatus()
        {
            // The blade failure tab is enabled only for a propeller shaft whose ice data reports a
            // common ice class.
            tabBladeFailure.Enabled = false;
            if (cmbShaftType.Text == "Propeller shaft" 
                && _dataModel.CommonData.IceClassDataShaft.IsCommonIceClass)
            {
                tabBladeFailure.Enabled = true;
            }
        }

        /// <summary>
        /// Update panel visible and set the scene for different ice class notation.
        /// </summary>
        /// <param name="iceClassNotation"></param>
        private void UpdateIceInputPage(string iceClassNotation)
        {
            // ICE C and ICE E each show their own panel and disable the blade failure tab. Every
            // other notation, including an empty one, shows the common panel, renames the tab to
            // "Design torque" and enables blade failure. Callers may then override that tab state.
            tabDesignTorque.Text = "Basic ice class data";
            //ice c, ice e
            if (iceClassNotation == "ICE C")
            {
                panelIceC.Visible = true;
                panelIceE.Visible = false;
                panelCommonIceClass.Visible = false;
                tabBladeFailure.Enabled = false;
            }
            //ice e
            else if (iceClassNotation == "ICE E")
            {
                panelIceC.Visible = false;
                panelIceE.Visible = true;
                panelCommonIceClass.Visible = false;
                tabBladeFailure.Enabled = false;
            }
            //else
            else
            {
                tabBladeFailure.Enabled = true;

                tabDesignTorque.Text = "Design torque";
                panelIceC.Visible = false;
                panelIceE.Visible = false;
                panelCommonIceClass.Visible = true;
            }

            // Overlap the panel..
            panelIceC.Location = new System.Drawing.Point(panelIceC.Location.X, panelCommonIceClass.Location.Y);
            // Both special panels are placed at the common panel's height, and ICE E also takes
            // ICE C's horizontal position, so whichever panel is visible appears in the same spot.
            panelIceE.Location = new System.Drawing.Point(panelIceC.Location.X, panelCommonIceClass.Location.Y);
        }

        /// <summary>
        /// Click ice class notation, set the design ice torque according the ice class notation
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void cmboIceClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Adjust ice class page according to current ice
            InitialIceInputPages();

            //propshaft or others, diff the ice page
            SetBladeFailureTabPageStatus();

            //when ice class notation changeed, initial the Saftyfacotr.
            if (_dataModel != null && _dataModel.LoadCases.Count > 0)
            {
                // A notation change resets every case's ice safety factors. Static notched becomes
                // 1, high and low cycles become 1.5, and static plain comes from
                // ResetSafetyFacotrIceClass.
                foreach (LoadCase travel in _dataModel.LoadCases)
                {
                    travel.SafetyFactorIceStaticNotched = 1d;
                    travel.SafetyFactorIceStaticPlain = this.ResetSafetyFacotrIceClass(travel.SafetyFactorIceStaticPlain);
                    travel.SafetyFactorIce_HighCycles = 1.5;
                    travel.SafetyFactorIce_LowCycles = 1.5;
                }
            }
        }

        /// <summary>
        /// Reset safety factor ice
        /// </summary>
        /// <param name="saftyFactor"></param>
        /// <returns></returns>
        private double ResetSafetyFacotrIceClass(double saftyFactor)
        {
            // The factor passed in is returned unchanged unless a notation is set and it is a
            // common ice class. In that case it becomes 1.5 for a polar class and 1.3 otherwise,
            // so a plain factor of 2 becomes 1.3 for a non-polar common class.
            double realSaftyFactor = saftyFactor;
            if (!string.IsNullOrEmpty(_dataModel.CommonData.IceClassDataShaft.IceClassNotation) && _dataModel.CommonData.IceClassDataShaft.IsCommonIceClass)
            {
                realSaftyFactor = _dataModel.CommonData.IceClassDataShaft.IsPolarIceClass ? 1.5 : 1.3;
            }
            return realSaftyFactor;
        }
        #endregion

        #region tab pages

        /// <summary>
        /// Selecting a disabled page is cancelled, which matches the gray text drawn for it in
        /// ReDrawTabPage.
        /// </summary>
        private void tabCtrlCommonData_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!e.TabPage.Enabled)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Inner tab
        /// </summary>
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void tabCtrlIcedata_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // As in the outer tab control, a disabled inner ice page cannot be selected.
            if (!e.TabPage.Enabled)
            {
                e.Cancel = true;
            }
        }

        private void tabCtrlIcedata_EnabledChanged(object sender, EventArgs e)
        {
            // Invalidating the area lets the owner-drawn header be repainted with its new enabled
            // color.
            tabCtrlCommonData.Invalidate(tabIce.ClientRectangle); //Only invalidate the area of tab
        }

        private void tabCtrlResult_DrawItem(object sender, DrawItemEventArgs e)
        {
            ReDrawTabPage(sender, e);
        }

        #endregion

        private void tabCtrlMain_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The first owner-draw of the main tabs also triggers one drawing area toggle. Setting
            // _drawingUpdatedByInTab stops later redraws from toggling it again.
            ReDrawTabPage(sender, e);
            if (!_drawingUpdatedByInTab)
            {
                _drawingUpdated = false;
                RefreshDrawingArea();
            }

            _drawingUpdatedByInTab = true;
        }
    }
}
