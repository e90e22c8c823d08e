/*
 * Handles the shaft fatigue tool's common-data fields, load-case selection, result charts and
 * reports, the hotspot drawing and saving. Common-data edits follow one path: a field's Leave
 * handler clamps the value, writes it to the model, raises the Changed flag on _backupCommonData
 * when it differs, and then calls CommitCommonData. CommitCommonData clears the report, the chart
 * and every load case's criteria lists, so stale results are not shown. _backupCommonData is
 * created when the common-data group box is entered. Selecting a case calls UpdateWizard, which
 * calls UpdateCaseResult; that method picks the chart builders by calculation method and always
 * writes the text reports.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.DataProviders;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using Control = System.Windows.Forms.Control;
using DataGridViewCellEventArgs = System.Windows.Forms.DataGridViewCellEventArgs;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using Label = System.Windows.Forms.Label;
using MessageBox = System.Windows.Forms.MessageBox;
using PointF = System.Drawing.PointF;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class ShaftFatigueTool : NMCPCalculationToolBase
    {
        #region Methods

        /// <summary>
        /// Called when nothing should be selected. It clears the case grid and both hotspot
        /// drawings (the embedded one and the one in the popup dialog), and disables the buttons
        /// that need a selected item.
        /// </summary>
        private void ClearSelection()
        {
            dgvCases.ClearSelection();
            drgHotSpot.ClearSelection();
            dlgDrawingHotspot.drawingHotSpot.ClearSelection();
            // Deleting a hotspot and copying a load case both need a selection, so their buttons
            // are switched off here.
            deleteHotspotToolStripButton.Enabled = false;
            btnCopyLoadCase.Enabled = false;
        }

        /// <summary>
        /// Keyboard shortcuts for the hotspot drawing. Delete removes the selected hotspot whenever
        /// that button is enabled, even without focus. When no hotspot can be deleted and the
        /// drawing has focus, Delete removes the drawing instead. N adds a load case, but only
        /// while the drawing has focus.
        /// </summary>
        private void DrawingHotSpot_KeyDown(object sender, KeyEventArgs e)
        {
            Control c = (Control) sender;
            if (e.KeyCode == Keys.Delete && deleteHotspotToolStripButton.Enabled)
            {
                deleteHotspotToolStripButton_Click(sender, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.N && c.Focused)
            {
                btnAddLoadCase.PerformClick();
            }
            else if (e.KeyCode == Keys.Delete && !deleteHotspotToolStripButton.Enabled && c.Focused)
            {
                deleteDrawingToolStripButton_Click(sender, EventArgs.Empty);
            }
            // Runs after every key, handled or not, so the up/down and copy buttons match the
            // current selection.
            SetCaseUpDownBottonState();
            SetCopyLoadcaseButtonState();
        }

        /// <summary>
        /// selectedIndex is an index into _dataModel.LoadCases. A negative index or an empty list
        /// disables the wizard and clears _currentCase.
        /// </summary>
        private void UpdateWizard(int selectedIndex)
        {
            wizardBaseInputData.Enabled = true;
            if (_dataModel.LoadCases.Count > 0 && selectedIndex >= 0)
            {
                _currentCase = _dataModel.LoadCases[selectedIndex];

                wizardBaseInputData.ShowLoadCase(_currentCase);
                // The wizard always restarts at its first step when another case is shown.
                wizardBaseInputData.GotoFirstStep();
            }
            else
            {
                wizardBaseInputData.Enabled = false;
                _currentCase = null;
            }
            // Called even when _currentCase is null, so the charts and reports are reset or
            // cleared for the new selection.
            UpdateCalculationResult(null, null);
        }

        #endregion

        /// <summary>
        /// Copies the model's Torque into the torque box only when both power and speed are nonzero
        /// and the user is not entering torque directly. The Torque value is read from CommonData,
        /// not computed here.
        /// </summary>
        private void calculateTorqueAtMCR()
        {
            if (_dataModel.CommonData.Power != 0.0 && _dataModel.CommonData.Speed != 0.0 &&
                !chkInputTorqueDirectly.Checked)
            {
                txtTorque.Value = _dataModel.CommonData.Torque;
            }
        }

        /// <summary>
        /// The torque box can be edited only while the direct-input box is checked.
        /// </summary>
        private void chkInputTorqueDirectly_CheckedChanged(object sender, EventArgs e)
        {
            txtTorque.Enabled = chkInputTorqueDirectly.Checked;
            if (_dataModel != null)
            {
                // Unchecking switches back to model torque. If the box showed a different value,
                // the change is flagged, the box is refreshed from the model and the commit clears
                // the old results.
                if (!chkInputTorqueDirectly.Checked)
                {
                    _dataModel.CommonData.TorqueUserSpecified = false;
                    if (_dataModel.CommonData.Torque != txtTorque.Value)
                    {
                        _backupCommonData.Changed = true;
                        calculateTorqueAtMCR();
                        CommitCommonData();
                    }
                }
            }
        }


        /// <summary>
        /// SigmaY, SigmaB, Torque, Power, Speed and SpeedCases all use the same Leave pattern:
        /// clamp, flag a real change, store, commit. The value is stored even when unchanged, but
        /// results are cleared only if the flag was raised.
        /// </summary>
        private void txtSigmaY_Leave(object sender, EventArgs e)
        {
            AdjustValue(txtSigmaY);
            if (_dataModel.CommonData.SigmaY != txtSigmaY.Value)
            {
                _backupCommonData.Changed = true;
            }
            _dataModel.CommonData.SigmaY = txtSigmaY.Value;
            CommitCommonData();
        }

        private void txtSigmaB_Leave(object sender, EventArgs e)
        {
            AdjustValue(txtSigmaB);
            if (_dataModel.CommonData.SigmaB != txtSigmaB.Value)
            {
                _backupCommonData.Changed = true;
            }
            _dataModel.CommonData.SigmaB = txtSigmaB.Value;
            CommitCommonData();
        }

        private void txtTorque_Leave(object sender, EventArgs e)
        {
            AdjustValue(txtTorque);
            if (_dataModel.CommonData.Torque != txtTorque.Value)
            {
                _backupCommonData.Changed = true;
            }
            _dataModel.CommonData.Torque = txtTorque.Value;
            CommitCommonData();
        }

        /// <summary>
        /// Clamps the control's value into [Minimum, Maximum]. For example, with Maximum 500 an
        /// entry of 620 becomes 500, and values already in range are left alone.
        /// </summary>
        private void AdjustValue(TextBoxNumeric control)
        {
            if (control.Value > control.Maximum)
            {
                control.Value = control.Maximum;
            }
            if (control.Value < control.Minimum)
            {
                control.Value = control.Minimum;
            }
        }

        private void txtPower_Leave(object sender, EventArgs e)
        {
            AdjustValue(txtPower);

            if (_dataModel.CommonData.Power != txtPower.Value)
            {
                _backupCommonData.Changed = true;
            }
            _dataModel.CommonData.Power = txtPower.Value;

            // Power feeds the torque shown in the box, so the box is refreshed before the commit.
            calculateTorqueAtMCR();

            CommitCommonData();
        }

        /// <summary>
        /// Rebuilds the speed case table from Speed (the top rpm) and SpeedCase (the rpm step).
        /// Each row holds an index, an rpm and a ratio to the top speed. If either value is zero or
        /// negative, the list is left empty and the grid stays unbound.
        /// </summary>
        private void SetSpeedCaseData()
        {
            // The grid is unbound before the list is cleared and rebound only after it is rebuilt.
            dgvSpeedCases.DataSource = null;
            _dataModel.CommonData.SpeedCaseData.Clear();
            if (_dataModel.CommonData.SpeedCase > 0 && _dataModel.CommonData.Speed > 0)
            {
                // Speed is divided as a fractional value. With Speed 100 and step 30 the bound is
                // 3.33, so i runs 0..3, giving rpm 0, 30, 60, 90 and ratios 0, 0.3, 0.6, 0.9.
                for (int i = 0; i <= _dataModel.CommonData.Speed / _dataModel.CommonData.SpeedCase; i++)
                {
                    double ratio = i / (_dataModel.CommonData.Speed / _dataModel.CommonData.SpeedCase);
                    double rpm = i * _dataModel.CommonData.SpeedCase;
                    SpeedCaseItem speed = new SpeedCaseItem(i, rpm, ratio);
                    _dataModel.CommonData.AddSpeedCaseData(speed);
                }

                // Adds the top speed as a final row with ratio 1 when the steps fall short of it.
                // With 100 and 30, 3 < 3.33, so a row for 100 rpm is added. With 90 and 30, the
                // last step already reaches 90 (3 is not < 3), so no row is added.
                if (_dataModel.CommonData.SpeedCaseData.Count - 1 < _dataModel.CommonData.Speed/_dataModel.CommonData.SpeedCase)
                {
                    SpeedCaseItem speed = new SpeedCaseItem(_dataModel.CommonData.SpeedCaseData.Count, _dataModel.CommonData.Speed, 1);
                    _dataModel.CommonData.AddSpeedCaseData(speed);
                }

                dgvSpeedCases.DataSource = _dataModel.CommonData.SpeedCaseData;
            } 
        }

        private void txtSpeedCases_Leave(object sender, EventArgs e)
        {
            AdjustValue(txtSpeedCases);
            if (_dataModel.CommonData.SpeedCase != Math.Round(txtSpeedCases.Value))
            {
                _backupCommonData.Changed = true;
            }
            // The step is stored as a whole number of rpm. The table below is rebuilt from it
            // before the commit.
            _dataModel.CommonData.SpeedCase = (int)txtSpeedCases.Value;

            SetSpeedCaseData();

            CommitCommonData();

        }

        private void txtSpeed_Leave(object sender, EventArgs e)
        {
            AdjustValue(txtSpeed);
            if (_dataModel.CommonData.Speed != txtSpeed.Value)
            {
                _backupCommonData.Changed = true;
            }
            _dataModel.CommonData.Speed = txtSpeed.Value;

            // Speed changes both the torque shown and the speed case table, so both are refreshed
            // before committing.
            calculateTorqueAtMCR();

            SetSpeedCaseData();
            CommitCommonData();
        }


        /// <summary>
        /// Does nothing unless a handler raised the Changed flag. The flag is reset first, so each
        /// change clears results only once.
        /// </summary>
        private void CommitCommonData()
        {
            if (_backupCommonData.Changed)
            {
                _backupCommonData.Changed = false;

                if (_dataModel.LoadCases.Count > 0)
                {
                    // Clear all cases' result:
                    rtfReport.FlowDocumentControl.Blocks.Clear();

                    chartCalculateResult.Series.Clear();
                    chartCalculateResult.Data.Clear();

                    // Every case shares this common data, so the low-cycle, transient and
                    // high-cycle criteria of every case are cleared, including their zero-pitch
                    // lists.
                    foreach (LoadCase lc in _dataModel.LoadCases)
                    {
                        lc.ListLowCycleCriteria.Clear();
                        lc.ListLowCycleCriteriaOfZeroPitch.Clear();
                        lc.ListTransientVibrationCriteria.Clear();
                        lc.ListTransientVibrationCriteriaOfZeroPitch.Clear();

                        lc.ListHighCycleCriteria.Clear();
                        lc.ListHighCycleCriteriaOfZeroPitch.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Takes a snapshot of the common data when the group box gains focus. The Leave handlers
        /// and CommitCommonData then use its Changed flag.
        /// </summary>
        private void commonDatagroupBox_Enter(object sender, EventArgs e)
        {
            _backupCommonData = new CommonData();
            _backupCommonData = _dataModel.CommonData.Clone();
        }

        #region wizard

        /// <summary>
        /// Keeps the case grid and hotspot drawings in step with the method picked in the wizard.
        /// An empty method or no selected row does nothing.
        /// </summary>
        private void wizardBaseInputData_CalculationMethodChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(wizardBaseInputData.CalculationMethod))
            {
                return;
            }
            if (_currentSelectedIndex >= 0)
            {
                DataGridViewCell cell = dgvCases[notchTypeColumn.Index, _currentSelectedIndex];
                // The notch type column only has meaning for the two Detailed methods. For any
                // other method the cell is blanked. For a Detailed method it shows the current
                // case's notch type, or null when no case is current.
                if (wizardBaseInputData.CalculationMethod != "Detailed with Ice Class" &&
                    wizardBaseInputData.CalculationMethod != "Detailed")
                {
                    cell.Value = null;
                }
                else
                {
                    cell.Value = _currentCase == null ? null : _currentCase.NotchType;
                }

                // Both hotspot drawings reselect the current case's node, with its ShowHotSpot
                // setting, and are invalidated so they repaint.
                drgHotSpot.SelectNodeIndex(_currentSelectedIndex, GetShowHotSpot(_currentSelectedIndex));
                dlgDrawingHotspot.drawingHotSpot.SelectNodeIndex(_currentSelectedIndex, GetShowHotSpot(_currentSelectedIndex));
                drgHotSpot.Invalidate();
                dlgDrawingHotspot.drawingHotSpot.Invalidate();
            }
        }

        private void UpdateCalculationResult(object sender, EventArgs e)
        {
            UpdateCaseResult(_currentCase, false);
        }

        /// <summary>
        /// Resets the chart, then fills the charts and reports for loadCase. A null case empties
        /// both reports and stops there. toWhiteBlackPrinter passes through to the chart builders,
        /// which then draw in black with markers or line styles.
        /// </summary>
        private void UpdateCaseResult(LoadCase loadCase, bool toWhiteBlackPrinter)
        {
            ResetCalculationChart();

            if (loadCase == null)
            {
                rtfReport.FlowDocumentControl.Blocks.Clear();
                fdReportIceClassResult.FlowDocumentControl.Blocks.Clear();
                return;
            }

            // "Detailed with Ice Class" draws the ice chart, and either Detailed method also draws
            // the speed-range chart when the case is direct coupled. The three simplified methods
            // use the simplified chart. Any other method gets text only.
            if (loadCase.CalculationMethod == "Detailed with Ice Class" || loadCase.CalculationMethod == "Detailed")
            {
                if (loadCase.CalculationMethod == "Detailed with Ice Class")
                {
                    SetIceChartResult(loadCase, toWhiteBlackPrinter);
                }
                if (loadCase.IsDirectCoupled)
                {
                    SetChartForDirectCoupled(loadCase, toWhiteBlackPrinter);
                }
            }
            else if (loadCase.CalculationMethod == "Simplified, MELVENIX, ordinary steel" || loadCase.CalculationMethod == "Simplified, MELVENIX, stainless steel" || loadCase.CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                SetChartForSimplifiedMethod(loadCase, toWhiteBlackPrinter);
            }

            // The text reports are written for every non-null case, whatever its method.
            SetTextResult(loadCase);
        }

        /// <summary>
        /// Writes the main report and the ice class report for the case, then rebuilds the warning
        /// pane. The pane is cleared first. Each heading is written only when its group has
        /// entries: errors, material and notch warnings under the main heading, and ice class
        /// warnings under their own.
        /// </summary>
        private void SetTextResult(LoadCase loadCase)
        {
            FlowDocument fd = rtfReport.FlowDocumentControl;
            loadCase.CreateFlowDocument(fd, false);

            FlowDocument ICEFD = fdReportIceClassResult.FlowDocumentControl;
            loadCase.CreatIceResult(ICEFD, false);
            
            FlowDocument warningFd = rtfWarning.FlowDocumentControl;
            warningFd.Blocks.Clear();

            if (loadCase.ListErrorMessage.Count > 0 || loadCase.ListMaterialWarning.Count > 0 || loadCase.ListNotchWarning.Count > 0)
            {
                FlowDocumentReport.WriteText(warningFd, "Main Calculation Warning(s): ", true, false);
                foreach (string s in loadCase.ListErrorMessage)
                {
                    FlowDocumentReport.WriteText(warningFd, s, false, false);
                }
                foreach (string s in loadCase.ListMaterialWarning)
                {
                    FlowDocumentReport.WriteText(warningFd, s, false, false);
                }
                foreach (string s in loadCase.ListNotchWarning)
                {
                    FlowDocumentReport.WriteText(warningFd, s, false, false);
                }
            }

            if (loadCase.lstIceClassWarning.Count > 0)
            {
                FlowDocumentReport.WriteText(warningFd, "Ice Class Warning(s): ", true, false);
                foreach (string s in loadCase.lstIceClassWarning)
                {
                    FlowDocumentReport.WriteText(warningFd, s, false, false);
                }
            }
        }

        /// <summary>
        /// Draws the ice class fatigue chart with two series, the allowable amplitude as the S-N
        /// curve in series 0 and the actual amplitude as the Weibull distribution in series 1, both
        /// against XaxesPoints. It leaves an empty chart for other methods or when either amplitude
        /// list is empty.
        /// </summary>
        private void SetIceChartResult(LoadCase currentCase, bool toWhiteBlackPrinter)
        {
            IceChartResult.Series.Clear();
            IceChartResult.Data.Clear();

            if (currentCase.CalculationMethod != "Detailed with Ice Class")
            {
                return;
            }

            // Both lists must be nonempty. The Max calls further down would fail on an empty list.
            if (currentCase.YaxesActualIceStressAmplitude.Count <= 0 ||
                currentCase.YaxesAllowableIceStressAmplitude.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < currentCase.XaxesPoints.Count; i++)
            {
                IceChartResult.Data.X[i] = currentCase.XaxesPoints[i];
            }

            for (int i = 0; i < currentCase.YaxesAllowableIceStressAmplitude.Count; i++)
            {
                IceChartResult.Data.Y[0, i] = currentCase.YaxesAllowableIceStressAmplitude[i];
            }

            for (int i = 0; i < currentCase.YaxesActualIceStressAmplitude.Count; i++)
            {
                IceChartResult.Data.Y[1, i] = currentCase.YaxesActualIceStressAmplitude[i];
            }

            IceChartResult.Series[0].MarkerShape = MarkerShape.None;
            IceChartResult.Series[1].MarkerShape = MarkerShape.None;



            // Both axes use base-10 log scales. Because a log axis cannot show zero, the Y minimum
            // is set to 0.1 below.
            IceChartResult.AxisY.LogBase = 10;
            IceChartResult.AxisX.LogBase = 10;
            IceChartResult.AxisY.LabelsFormat.Decimals = 2;
            IceChartResult.AxisX.LabelsFormat.Format = AxisFormat.Number;

            IceChartResult.AxisY.Title.Text = "Torsional stress amplitude [N/mm2]";
            IceChartResult.AxisX.Title.Text = "Load cycles [N]";
            IceChartResult.Series[0].Text = "S-N curve";
            IceChartResult.Series[1].Text = "Weibull stress distribution";
            IceChartResult.Series[0].Color = Color.Black;
            IceChartResult.Series[1].Color = Color.Blue;
            IceChartResult.LegendBox.Dock = DockArea.Bottom;
            IceChartResult.AxisY.Min = 0.1;

            // The Y scale is fitted to the larger of the two amplitude maxima, so neither curve is
            // cut off.
            ChartFxHelper.AdjustYaxisScalesLogBase(
                Math.Max(currentCase.YaxesAllowableIceStressAmplitude.Max(), currentCase.YaxesActualIceStressAmplitude.Max()), 0, IceChartResult, false);

            // For black-and-white printing both lines turn black and are told apart by width: 3
            // for the S-N curve and 1 for the Weibull series.
            if (toWhiteBlackPrinter)
            {
                IceChartResult.AllSeries.Color = Color.Black;
                IceChartResult.Series[0].Line.Width = 3;
                IceChartResult.Series[1].Line.Width = 1;
            }
            // Makes the point at index 3 of series 0 transparent.
            IceChartResult.Points[0, 3].Color = Color.Transparent;
        }

        /// <summary>
        /// Draws stress amplitude across the speed range for a direct-coupled case, bound to
        /// ArrayOfSeries. The first three series are low cycle, high cycle and transient. Any
        /// further series are their zero-pitch counterparts in the same order, so series i+3
        /// matches series i. With fewer than three series, only the legend is hidden.
        /// </summary>
        private void SetChartForDirectCoupled(LoadCase currentCase, bool toWhiteBlackPrint)
        {

            ListProvider myDataSource = new ListProvider(currentCase.ArrayOfSeries);

            chartCalculateResult.DataSource = myDataSource;
            chartCalculateResult.Crosshairs = true;

            if (chartCalculateResult.Series.Count >= 3)
            {
                chartCalculateResult.LegendBox.Visible = true;

                chartCalculateResult.AxisY.Min = 0;
                // The Y axis runs to StressRank plus a tenth, giving headroom. For example, a
                // StressRank of 200 gives a top of 220.
                chartCalculateResult.AxisY.Max = currentCase.StressRank + currentCase.StressRank/10;

                chartCalculateResult.AxisY.Title.Text = "Vibratory stress amplitude [N/mm2]";

                chartCalculateResult.Series[0].Text = "Low Cycle ";
                chartCalculateResult.Series[1].Text = "High Cycle";
                chartCalculateResult.Series[2].Text = "Transient";
                // Each zero-pitch series copies its partner's color, marker and label and is drawn
                // dashed, so the pairs read alike.
                for (int i = 0; i < currentCase.ArrayOfSeries.Count - 3; i++)
                {
                    chartCalculateResult.Series[i + 3].Color = chartCalculateResult.Series[i].Color;
                    chartCalculateResult.Series[i + 3].MarkerShape = chartCalculateResult.Series[i].MarkerShape;
                    chartCalculateResult.Series[i + 3].Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    chartCalculateResult.Series[i + 3].Text = chartCalculateResult.Series[i].Text + " - 0-pitch";
                }
                // For black-and-white output the three base series are told apart by rectangle,
                // triangle and diamond markers, and every series is black. For screen output the
                // markers are off.
                if (toWhiteBlackPrint)
                {
                    chartCalculateResult.Series[0].MarkerShape = MarkerShape.Rect;
                    chartCalculateResult.Series[1].MarkerShape = MarkerShape.Triangle;
                    chartCalculateResult.Series[2].MarkerShape = MarkerShape.Diamond;

                    for (int i = 0; i < currentCase.ArrayOfSeries.Count; i++)
                    {
                        chartCalculateResult.Series[i].Color = Color.Black;                        
                    }
                }
                else
                {
                    chartCalculateResult.Series[0].MarkerShape = MarkerShape.None;
                    chartCalculateResult.Series[1].MarkerShape = MarkerShape.None;
                    chartCalculateResult.Series[2].MarkerShape = MarkerShape.None;
                }

                // Markers are copied again because the shapes were set after the first copy.
                // Without this the zero-pitch series would keep the old markers.
                for (int i = 0; i < currentCase.ArrayOfSeries.Count - 3; i++)
                {
                    chartCalculateResult.Series[i + 3].MarkerShape = chartCalculateResult.Series[i].MarkerShape;
                }

                // The transient limit is hidden unless the material is ordinary steel or treated
                // as ordinary steel. With six series, index 5 is the transient zero-pitch curve
                // and is hidden too.
                if (currentCase.MaterialType != "Ordinary steel" && !currentCase.IsTreatedAsOrdinarySteel)
                {
                    chartCalculateResult.Series[2].Visible = false;
                    if (chartCalculateResult.Series.Count == 6)
                    {
                        chartCalculateResult.Series[5].Visible = false; 
                    }

                }

                // X values come from the speed case table. The secondary Y axis shows torque and
                // follows the torque checkbox.
                setAxisX(currentCase);

                CreateAdditionalYAxis(currentCase);
                chartCalculateResult.AxisY2.Visible = chkShowTorque.Checked;

                chartCalculateResult.AxisY2.Title.Font = GlobalStyles.ChartTitleFont;

                chartCalculateResult.AxisY.Title.Font = GlobalStyles.ChartTitleFont;
                chartCalculateResult.AxisX.Title.Font = GlobalStyles.ChartTitleFont;
                chartCalculateResult.LegendBox.Font = GlobalStyles.ChartTitleFont;
                chartCalculateResult.LegendBox.Dock = DockArea.Bottom;
                chartCalculateResult.AxisY.Grids.Minor.Visible = false;
            }
            else
            {
                chartCalculateResult.LegendBox.Visible = false;
            }

            ChartFxHelper.RemoveSeriesRedColor(chartCalculateResult, null);
            
        }

        /// <summary>
        /// Draws the simplified-method chart, with continuous and transient operating stress as
        /// series 0 and 1. It is drawn only when SimplifiedCriteria3 is set. Otherwise the chart is
        /// left empty after clearing.
        /// </summary>
        private void SetChartForSimplifiedMethod(LoadCase currentCase, bool toWhiteBlackPrint)
        {
            chartCalculateResult.Series.Clear();
            chartCalculateResult.Data.Clear();

            if (currentCase.SimplifiedCriteria3)
            {
                ListProvider myDataSource = new ListProvider(currentCase.ArrayOfSeries);
                chartCalculateResult.DataSource = myDataSource;
                chartCalculateResult.Crosshairs = true;
                if (chartCalculateResult.Series.Count >= 2)
                {
                    chartCalculateResult.Series[0].MarkerShape = MarkerShape.None;
                    chartCalculateResult.Series[1].MarkerShape = MarkerShape.None;
                    
                    chartCalculateResult.LegendBox.Visible = true;

                    chartCalculateResult.AxisY.Min = 0;
                    // Same headroom as the direct-coupled chart: StressRank plus a tenth.
                    chartCalculateResult.AxisY.Max = currentCase.StressRank + currentCase.StressRank/10;

                    chartCalculateResult.AxisY.Title.Text = "Vibratory stress amplitude [N/mm2]";

                    chartCalculateResult.Series[0].Text = "Continuous operating stress";
                    chartCalculateResult.Series[1].Text = "Transient operating stress";
                    if (toWhiteBlackPrint)
                    {
                        for (int i = 0; i < currentCase.ArrayOfSeries.Count; i++)
                        {
                            chartCalculateResult.Series[i].Color = Color.Black;
                        }

                        // In black-and-white mode this also restyles the ice chart's first two
                        // series as solid and dash-dot-dot.
                        if (IceChartResult.Series.Count > 1)
                        {
                            IceChartResult.Series[0].Line.Style = System.Drawing.Drawing2D.DashStyle.Solid;
                            IceChartResult.Series[1].Line.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                        }
                    }
                    setAxisX(currentCase);

                    CreateAdditionalYAxis(currentCase);
                    chartCalculateResult.AxisY2.Visible = chkShowTorque.Checked;

                    chartCalculateResult.AxisY2.Title.Font = GlobalStyles.ChartTitleFont;
                    chartCalculateResult.AxisY.Title.Font = GlobalStyles.ChartTitleFont;
                    chartCalculateResult.AxisX.Title.Font = GlobalStyles.ChartTitleFont;
                    chartCalculateResult.LegendBox.Font = GlobalStyles.ChartTitleFont;
                    chartCalculateResult.LegendBox.Dock = DockArea.Bottom;
                    chartCalculateResult.AxisY.Grids.Minor.Visible = false;
                }
                else
                {
                    chartCalculateResult.LegendBox.Visible = false;
                }

                ChartFxHelper.RemoveSeriesRedColor(chartCalculateResult, null);

            }
        }

        /// <summary>
        /// Writes the X values of the chart's first data row from the speed case table. It uses
        /// speed ratios or rpm according to the radio button, and the axis maximum is the last
        /// row's value. A null case or an empty table leaves the axis alone, which also protects
        /// the i - 1 index below.
        /// </summary>
        private void setAxisX(LoadCase currentCase)
        {
            if (currentCase == null || currentCase.CommonData.SpeedCaseData.Count == 0)
            {
                return;
            }
            int i;
            if (radSpeedRatio.Checked)
            {
                i = 0;
                foreach (SpeedCaseItem item in currentCase.CommonData.SpeedCaseData)
                {
                    chartCalculateResult.Data.X[0, i] = item.SpeedRatio;
                    i++;
                }

                // After the loop i equals the row count, so i - 1 is the last row. Ratios get 2
                // decimals and rpm gets 0.
                chartCalculateResult.AxisX.Max = currentCase.CommonData.SpeedCaseData[i - 1].SpeedRatio;
                chartCalculateResult.AxisX.LabelsFormat.Decimals = 2;
                chartCalculateResult.AxisX.Title.Text = "Speed Ratio";
            }
            else
            {
                i = 0;
                foreach (SpeedCaseItem item in currentCase.CommonData.SpeedCaseData)
                {
                    chartCalculateResult.Data.X[0, i] = item.Speed;
                    i++;
                }
                chartCalculateResult.AxisX.Max = currentCase.CommonData.SpeedCaseData[i - 1].Speed;
                chartCalculateResult.AxisX.LabelsFormat.Decimals = 0;
                chartCalculateResult.AxisX.Title.Text = "RPM";
            }
            // The axis is not forced to start at zero.
            chartCalculateResult.AxisX.ForceZero = false;

        }

        /// <summary>
        /// Replaces any extra Y axes with one torque axis on the far side of the chart, running
        /// from 0 to TorqueRank plus a tenth. It starts hidden, and the callers show it from the
        /// torque checkbox.
        /// </summary>
        private void CreateAdditionalYAxis(LoadCase currentCase)
        {
            chartCalculateResult.AxesY.Clear();
            AxisY rAxisY2 = new AxisY();

            rAxisY2.Min = 0;
            rAxisY2.Max = currentCase.TorqueRank + currentCase.TorqueRank / 10;

            rAxisY2.Title.Text = "Torque [kNm]";
            rAxisY2.Position = AxisPosition.Far;
            rAxisY2.Visible = false;
            rAxisY2.Grids.Major.Visible = false;
            rAxisY2.MinorStep = 100000; // don't draw minor Grid
            chartCalculateResult.AxesY.Add(rAxisY2);
        }

        private void radSpeedRatio_CheckedChanged(object sender, EventArgs e)
        {
            // The X axis is reset only while a chart is drawn. The choice itself is always saved
            // to the model, and the text report is rebuilt when a case is selected.
            if (chartCalculateResult.Series.Count > 0)
            {
                setAxisX(_currentCase);
            }

            // The model stores the opposite of this radio button: ShowRPMasXaxis is true when
            // speed ratio is not selected.
            _dataModel.CommonData.ShowRPMasXaxis = !radSpeedRatio.Checked;
            if (_currentCase != null)
            {
                SetTextResult(_currentCase);
            }
        }
        /// <summary>
        /// The axis is toggled only while a chart exists, but the setting is always saved to the
        /// model.
        /// </summary>
        private void chkShowTorque_CheckedChanged(object sender, EventArgs e)
        {
            if (chartCalculateResult.Series.Count > 0)
            {
                chartCalculateResult.AxisY2.Visible = chkShowTorque.Checked;
            }

            _dataModel.CommonData.ShowTorqueAsSecondYaxis = chkShowTorque.Checked;
        }

        #endregion

        #region hotspot

        /// <summary>
        /// Opens the separate hotspot window. It matches the embedded drawing's background, takes
        /// the owning form and its icon when there is one, reloads the hotspots, and selects the
        /// current case's node.
        /// </summary>
        private void showToolStripButton_Click(object sender, EventArgs e)
        {
            dlgDrawingHotspot.drawingHotSpot.BackColor = drgHotSpot.BackColor;
            Form owenrForm = FindForm();
            if (owenrForm != null)
            {
                dlgDrawingHotspot.Owner = owenrForm;
                dlgDrawingHotspot.Icon = owenrForm.Icon;
            }
            dlgDrawingHotspot.Show();
            dlgDrawingHotspot.drawingHotSpot.UpdateHotspots();
            dlgDrawingHotspot.drawingHotSpot.SelectNodeIndex(_currentSelectedIndex, GetShowHotSpot(_currentSelectedIndex));
        }

        /// <summary>
        /// Returns the selected case's ShowHotSpot flag. It falls back to true when there is no
        /// model, no cases, or the index is outside the list.
        /// </summary>
        private bool GetShowHotSpot(int currentSelectedIndex)
        {             
            var showHot = true;
            if (_dataModel != null && _dataModel.LoadCases != null && _dataModel.LoadCases.Count > 0 &&
                (currentSelectedIndex >= 0 && currentSelectedIndex <= _dataModel.LoadCases.Count - 1))
            {
                showHot = _dataModel.LoadCases[currentSelectedIndex].ShowHotSpot;
            }
            return showHot;
        }

        #endregion

        /// <summary>
        /// Serializes the model to XML. With no file name it writes to storage, otherwise to the
        /// named file. If serialization returns no stream, nothing is written and the instance
        /// stays marked as new.
        /// </summary>
        public override void Save(string fileName)
        {
            using (Stream stream = ObjectXMLSerializer<DataModel>.Save(_dataModel))
            {
                if (stream != null)
                {
                    if (string.IsNullOrEmpty(fileName))
                    {
                        SaveToStorage(stream);
                    }
                    else
                    {
                        SaveToFile(stream, fileName);
                    }

                    // After writing, the instance is no longer new, and the same stream is also
                    // written to originalFileName.
                    _isNewInstance = false;
                    SaveToFile(stream, originalFileName);
                }
            }
        }

        /// <summary>
        /// Keeps speed and speed ratio consistent within an edited row, using the common top speed.
        /// A change in column 1 recomputes the ratio from the row's speed, so 60 rpm with a top
        /// speed of 120 gives 0.5. A change in column 2 recomputes the speed from the ratio, so 0.5
        /// gives 60.
        /// </summary>
        private void dgvSpeedCases_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Negative row indexes, such as header cells, are ignored.
            if (e.RowIndex < 0)
                return;

            var commondata = _dataModel.CommonData;
            var speedcaseData = _dataModel.CommonData.SpeedCaseData;
            switch (e.ColumnIndex)
            {
                case 1:
                    speedcaseData[e.RowIndex].SpeedRatio = speedcaseData[e.RowIndex].Speed/commondata.Speed;
                    break;
                case 2:
                    speedcaseData[e.RowIndex].Speed = commondata.Speed*speedcaseData[e.RowIndex].SpeedRatio;
                    break;

            }

            // Any edit redraws the grid and counts as a common-data change, so the commit clears
            // all case results.
            dgvSpeedCases.Refresh();
            _backupCommonData.Changed = true;
            CommitCommonData();
        }

        /// <summary>
        /// Abandons the pending edit in the speed case grid and tells the user the value was out of
        /// range.
        /// </summary>
        private void CanceldgvEdit()
        {
            dgvSpeedCases.CancelEdit();
            MessageBox.Show("The value is out of range", "Invalid Value", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
    }
}
