/*
 * Implements the operating-mode grid editing, result-view layout switching, print preparation,
 * toolbar actions, natural frequency quick check and script console of the torsional vibration
 * tool window. Changing the current grid row pushes the selected operating mode into the data
 * model, the controller and the load case control. Before the report dialog opens,
 * RefreshPrintResults drops every stored print result whose operating mode, load case, masses,
 * shafts, category, speeds or orders no longer exist in the current model. The quick check
 * calculates natural frequencies, echoes the solver log into the window logger and shows a
 * frequency table. The script console runs the typed or selected script and records each
 * successful run in a numbered command history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using GALDALOR.NMCP.WorkflowManager.Models;
using ScriptController = GALDALOR.NMCP.TorsionalVibration.Controller.ScriptController;
using ViewController = GALDALOR.NMCP.TorsionalVibration.Controller.ViewController;

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
    {
        /// <summary>
        /// Keeps a clone of the row's operating mode in _backupOperatingMode before the edit, so
        /// CellEndEdit can hand the controller the name as it was before the change. When the
        /// current item is not an OperatingMode, the earlier backup is left in place.
        /// </summary>
        private void dgvOperatingModes_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!(operatingModeBindingSource.Current is OperatingMode operatingMode))
                return;
            _backupOperatingMode = operatingMode.Clone() as OperatingMode;
        }

        private void dgvOperatingModes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            OperatingMode operatingMode = operatingModeBindingSource.Current as OperatingMode;
            // Stops when the edited row index is not inside the bound list, so there is no
            // operating mode to edit.
            if (operatingModeBindingSource.Count <= e.RowIndex) return;
            // Column 1 holds the name. A null cell value becomes an empty string, and the
            // controller gets both the backed-up old name and the new text.
            if (e.ColumnIndex == 1)
            {
                object o = dgvOperatingModes[e.ColumnIndex, e.RowIndex].Value ?? string.Empty;
                _operatingModeController.Edit(operatingMode, _backupOperatingMode.Name, o.ToString());
            }
            else if (e.ColumnIndex == 3)
            {
                _operatingModeController.EditEnable(operatingMode, bool.Parse(dgvOperatingModes[e.ColumnIndex, e.RowIndex].Value.ToString().ToLower()));
            }



        }

        /// <summary>
        /// Runs whenever the selected row changes. It sets the data model's current operating mode
        /// only when both the model and the mode are non-null, then hands the model to the
        /// controller, clears shape selection and selects the mode in the operating mode
        /// controller.
        /// </summary>
        private void operatingModeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            OperatingMode operatingMode = operatingModeBindingSource.Current as OperatingMode;
            if (tvcDataModel != null)
            {
                if (operatingMode != null)
                {
                    tvcDataModel.CurrentOperatingMode = operatingMode;
                }
            }
            _controller.SetCurrentDataModel(tvcDataModel);
            tvcModeller.DeselectAllShapes();
            _operatingModeController.Select(operatingMode);

            // Without a data model the load case control is refreshed with an MCR speed of 0 and
            // an empty description.
            double defaultMCR = tvcDataModel != null ? TvcDataModelHelper.GetDefaultSpeedMCR(tvcDataModel) : 0;
            string operatingDescription = tvcDataModel != null ? tvcDataModel.GetCurrentOperatingModeDescription() : string.Empty;
            _tvcLoadCaseCtrl.RefreshLoadCaseCtrl(operatingMode, _loadCaseController, defaultMCR, operatingDescription);
        }

        /// <summary>
        /// Creates the load case control with no operating mode, a speed of 0 and an empty
        /// description. It is filled later by RefreshLoadCaseCtrl when the current operating mode
        /// changes.
        /// </summary>
        private void InitializeLoadCaseCtrl()
        {
            _controller.SetCurrentDataModel(tvcDataModel);
            _tvcLoadCaseCtrl = new TvcLoadCaseCtrl(null, _loadCaseController,0, string.Empty);
            // Clearing the panel first leaves the new load case control as its only child. The
            // loop then sets zero margin and fill docking on everything in the panel.
            splitContainer4.Panel2.Controls.Clear();
            splitContainer4.Panel2.Controls.Add(_tvcLoadCaseCtrl);
            foreach (var control in splitContainer4.Panel2.Controls)
            {
                (control as Control).Margin = new Padding(0, 0, 0, 0);
                (control as Control).Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Each of the six layout menu handlers passes the same split container and the same two
        /// chart and two text controls to ViewHelper.SetResultView. They differ only in the
        /// ResultViewMode they ask for.
        /// </summary>
        private void chartAndTextHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewHelper.SetResultView(this.splitContainer5, ViewHelper.ResultViewMode.ChartAndTextHorizontal, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
        }

        private void chartAndTextVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewHelper.SetResultView(this.splitContainer5, ViewHelper.ResultViewMode.ChartAndTextVertical, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
        }

        private void chartAndChartHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewHelper.SetResultView(this.splitContainer5, ViewHelper.ResultViewMode.ChartAndChartHorizontal, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
        }

        private void textAndTextHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewHelper.SetResultView(this.splitContainer5, ViewHelper.ResultViewMode.TextAndTextHorizontal, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
        }

        private void onlyChartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewHelper.SetResultView(this.splitContainer5, ViewHelper.ResultViewMode.OnlyChart, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
        }

        private void onlyTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewHelper.SetResultView(this.splitContainer5, ViewHelper.ResultViewMode.OnlyText, _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
        }

        /// <summary>
        /// Filter print result item, ensure load case and operating mode selected in print window is valid
        /// Delete invalid print result after load case or operating mode deleted
        /// </summary>
        private void RefreshPrintResults()
        {
            // With no enabled operating modes, every print result is discarded and the loop below
            // has nothing to check.
            if (TvcDataModel.Current.Data.EnabledOperatingModes.Count == 0)
                this.PrintResults.Clear();

            // Index lists of the current masses and shafts. A print result is dropped if it
            // selected any index that is missing from these lists.
            List<int> listMass = TvcDataModel.Current.GetElements<Inertia>().Select(d => d.Index).ToList();//masses' index = index shown in interface
            List<int> listShaft = TvcDataModel.Current.GetElements<Stiffness>().Select(d => d.Index).ToList();

            // After a removal, i is stepped back so the item that moved into slot i is checked
            // next. For example, removing index 2 of 5 shifts the old index 3 down to 2, and i--
            // followed by i++ revisits index 2.
            for (int i = 0; i < this.PrintResults.Count; i++)
            {
                // Any exception thrown while checking an item, such as one from indexing with a
                // stale operating mode or load case index, removes that item just as a failed
                // check would.
                try
                {
                    PrintResult item = this.PrintResults[i];

                    // b means "invalid". Each later stage runs only while b is still false.
                    // Operating mode and load case indices are 1-based, which is why they are
                    // reduced by one before indexing. Default results are always removed from this
                    // list.
                    bool b = ViewHelper.IsInvalidOperatingMode(item.OperatingModeIndex) ||
                            ViewHelper.IsInvalidLoadCase(item.OperatingModeIndex, item.LoadcaseIndex, item.SelectedOperatingMode, false) ||
                            item.SelectedMassesList.Any(item_ => !listMass.Contains(item_)) ||
                            item.SelectedShaftsList.Any(item_ => !listShaft.Contains(item_))
                            ||
                            item.IsDefaultResult;
                    if (!b)
                    {
                        // The category must be one of the valid result categories for the chosen
                        // enabled load case. "Mode shapes" is checked under the name "Relative
                        // shaft torques", so it stays valid exactly when relative shaft torques
                        // are available.
                        List<string> listResultCatagory = ViewHelper.GetValidResultCategoryList(TvcDataModel.Current.Data.OperatingModes[item.OperatingModeIndex - 1].EnabledLoadCaseList[
                                    item.LoadcaseIndex - 1]);
                        string category = item.SelectedCategory;
                        if (category == "Mode shapes")
                        {
                            category = "Relative shaft torques";
                        }
                        b = !listResultCatagory.Contains(category);
                    }

                    if (!b)
                    {
                        // Campbell diagram speeds are compared as one-decimal strings against the
                        // excitation order list. For example, 2.5 must appear as "2.5". "Select
                        // all" is allowed only when that list is non-empty, so with an empty list
                        // any selected speed makes the item invalid.
                        if (item.SelectedCategory == "Campbell diagram")
                        {
                            var totalList = new List<string>();
                            var excitationOrderList = CampbellDiagram.ExcitationOrderList;
                            if (excitationOrderList != null && excitationOrderList.Count > 0)
                            {
                                totalList.Add("Select all");
                                totalList.AddRange(excitationOrderList);
                            }
                            b = item.SelectedSpeedList.Any(item_ => !totalList.Contains(item_.ToString("F1")));
                        }
                        else
                        {
                            // For every other category, each selected speed must equal, as a
                            // double, a value in the load case's calculated x-axis list.
                            LoadCase loadCase = TvcDataModel.Current.Data.OperatingModes[item.OperatingModeIndex - 1]
                                .EnabledLoadCaseList[item.LoadcaseIndex - 1];
                            var listSpeed = new List<double>(loadCase.CalculatedXaxisList);
                            b = item.SelectedSpeedList.Any(item_ => !listSpeed.Contains(item_));
                        }
                    }

                    // Builds the set of order labels allowed for the item's category. The item is
                    // invalid if any selected order is not in that set.
                    if (!b)
                    {
                        LoadCase loadCase = TvcDataModel.Current.Data.OperatingModes[item.OperatingModeIndex - 1]
                            .EnabledLoadCaseList[item.LoadcaseIndex - 1];
                        var listTotalOrders = new List<string>();
                        // Worst-misfiring synthesis with found misfiring cylinders allows "Select
                        // all", "Select top 1", "Normal firing" and one label per misfiring
                        // cylinder.
                        if (ResultHelper.IsWorstMisfiringSynthesisResult(item.SelectedCategory) &&
                            loadCase.FindWorstMisfiring && loadCase.WorstMisfiringResult.MisfiringCylinders.Count > 0)
                        {
                            listTotalOrders.Add("Select all");
                            listTotalOrders.Add("Select top 1");
                            listTotalOrders.Add("Normal firing");
                            foreach (var misfiringCylinder in loadCase.WorstMisfiringResult.MisfiringCylinders)
                            {
                                listTotalOrders.Add(misfiringCylinder);
                            }
                        }
                        else if (ResultHelper.IsWorstMisfiringSynthesisResult(item.SelectedCategory) &&
                                 Utility.IsMixedFuelCalculation(TvcDataModel.Current.Data.OperatingModes[item.OperatingModeIndex - 1], loadCase))
                        {
                            listTotalOrders.Add(EnumHelper.Description(FuelModeEnum.Mixed));
                            listTotalOrders.Add(EnumHelper.Description(TuningModeEnum.GasMode));
                            listTotalOrders.Add(EnumHelper.Description(FuelModeEnum.Diesel));
                        }
                        else if (item.SelectedCategory == "Total demanded power curve")
                        {
                            const string total = "Total";
                            listTotalOrders.Add("Select all");
                            listTotalOrders.Add(total);
                            if (loadCase != null && loadCase.PowerConsumerSettings != null && loadCase.PowerConsumerSettings.Count >= 2)
                            {
                                foreach (var powerConsumerSetting in loadCase.PowerConsumerSettings)
                                {
                                    listTotalOrders.Add(String.Format("{0} - {1}", powerConsumerSetting.Element.Index, powerConsumerSetting.Element.Name));
                                }
                            }
                        }
                        else
                        {
                            List<string> propellerOrders = ResultHelper.GetPropellerOrders();
                            propellerOrders.Add("PIce");
                            List<string> dieselList =
                                ResultHelper.CreateDieselHeader(
                                    !ResultHelper.IsLoadCaseHasIceClassPattern(item.OperatingModeIndex - 1,
                                        item.LoadcaseIndex - 1));
                            List<string> generatorList = new List<string>();
                            List<string> centrifugalOrders = new List<string>();
                            var reciprocatingOrders = ResultHelper.GetReciprocatingPumpOrders();
                            var electricMotorOrderList = new List<string>();

                            listTotalOrders.Add("Synthesis");
                            listTotalOrders.Add("Select top 5");

                            if (ResultHelper.HasPropeller())
                            {
                                listTotalOrders.AddRange(
                                    propellerOrders.Select(item_ => item_)
                                        .ToArray());
                            }

                            listTotalOrders.AddRange(dieselList.Select(item_ => item_)
                                .ToArray());


                            if (ResultHelper.HasGenerator())
                            {
                                int generatorAmount = ResultHelper.GeneratorExcitationOderAmount();
                                // j = 0 is skipped, and cases 1 to 4 add G1 to G4. An amount of 3
                                // gives G1, G2 and G3, and an amount above 4 still gives only G1
                                // to G4. The centrifugal (C) and electric motor (E) loops below
                                // follow the same pattern.
                                for (int j = 0; j < generatorAmount + 1; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                            continue;
                                        case 1:
                                            generatorList.Add("G1");
                                            break;
                                        case 2:
                                            generatorList.Add("G2");
                                            break;
                                        case 3:
                                            generatorList.Add("G3");
                                            break;
                                        case 4:
                                            generatorList.Add("G4");
                                            break;

                                    }
                                }
                                listTotalOrders.AddRange(generatorList
                                    .Select(item_ => item_)
                                    .ToArray());
                            }

                            if (ResultHelper.HasCentrifugalPump())
                            {
                                int centrifugalExcitationOderAmount = ResultHelper.CentrifugalPumpExcitationOderAmount();
                                for (int j = 0; j < centrifugalExcitationOderAmount + 1; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                            continue;
                                        case 1:
                                            centrifugalOrders.Add("C1");
                                            break;
                                        case 2:
                                            centrifugalOrders.Add("C2");
                                            break;
                                        case 3:
                                            centrifugalOrders.Add("C3");
                                            break;
                                        case 4:
                                            centrifugalOrders.Add("C4");
                                            break;

                                    }
                                }
                                listTotalOrders.AddRange(
                                    centrifugalOrders.Select(item_ => item_)
                                        .ToArray()
                                );
                            }

                            if (ResultHelper.HasReciprocatingPump())
                            {
                                listTotalOrders.AddRange(
                                    reciprocatingOrders.Select(item_ => item_)
                                        .ToArray());
                            }

                            if (ResultHelper.HasElectricMotor())
                            {
                                int electricMotorExcitationOderAmount = ResultHelper.ElectricMotorExcitationOderAmount();
                                for (int j = 0; j < electricMotorExcitationOderAmount + 1; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                            continue;
                                        case 1:
                                            electricMotorOrderList.Add("E1");
                                            break;
                                        case 2:
                                            electricMotorOrderList.Add("E2");
                                            break;
                                        case 3:
                                            electricMotorOrderList.Add("E3");
                                            break;
                                        case 4:
                                            electricMotorOrderList.Add("E4");
                                            break;

                                    }
                                }
                                listTotalOrders.AddRange(electricMotorOrderList
                                    .Select(item_ => item_)
                                    .ToArray());
                            }

                            // Adds the whole numbers from 1 up to one less than
                            // NaturalFrequencyAmount. For example, an amount of 4 adds "1", "2"
                            // and "3".
                            for (int j = 1; j < TvcDataModel.Current.Data.NaturalFrequencyAmount; j++)
                            {
                                listTotalOrders.Add(j.ToString("F0"));
                            }
                        }

                        b = item.SelectedOrdersList.Any(item_ => !listTotalOrders.Contains(item_));
                    }

                    // Removes the invalid item and steps i back, for the reason given at the loop
                    // head.
                    if (b)
                    {
                        this.PrintResults.RemoveAt(i);
                        i--;
                    }
                }
                catch
                {
                    this.PrintResults.RemoveAt(i);
                    i--;
                }

            }

        }

        /// <summary>
        /// Default print results are read from the result folder before the stored list is pruned.
        /// Each remaining result's SelectedOperatingMode is then replaced by the enabled operating
        /// mode object with the same Index, so the dialog receives the model's current instances.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            List<PrintResult> listDefaultPrintResult = ResultHelper.GetDefaultPrintResults(this._controller.ResultFolder);
            RefreshPrintResults();

            foreach (PrintResult printResult in this.PrintResults)
            {
                for (int i = 0; i < TvcDataModel.Current.Data.EnabledOperatingModes.Count; i++)
                {
                    if (TvcDataModel.Current.Data.EnabledOperatingModes[i].Index == printResult.SelectedOperatingMode.Index)
                    {
                        printResult.SelectedOperatingMode = TvcDataModel.Current.Data.EnabledOperatingModes[i] as OperatingMode;
                    }
                }
            }

            // The annotation flag comes from the chart control that raised the event. Otherwise it
            // comes from the first chart control if it can take focus, and else from the second.
            var showAnnotation = sender is TvcChartResultCtrl ? ((TvcChartResultCtrl)sender).ShowAnnotation : // sent from the detail result
                                 _chartResultCtrl1.CanFocus ? _chartResultCtrl1.ShowAnnotation : //sent from the simple result
                                _chartResultCtrl2.ShowAnnotation;

            // The report dialog is modal. Save runs once it closes, whatever result it returned.
            DlgReport dlgPrint = new DlgReport(this.PrintResults, listDefaultPrintResult, this, this._controller.ResultFolder, tvcDataModel.Data.GlobalChartSettings, tvcDataModel.Data.AspectRatio, showAnnotation);
            dlgPrint.ShowDialog();
            Save(string.Empty);
        }

        private void btnSort_Click(object sender, EventArgs e)
        {
            this._controller.SortElements(ViewHelper.GetModelElements<Node>(this.tvcModeller.SelectedNodes));
        }

        private void btnReorder_Click(object sender, EventArgs e)
        {
            this._controller.ReorderElements();
        }

        /// <summary>
        /// Sets the shared command code to DataChecking before Calculate is called.
        /// </summary>
        private void btnDataValidation_Click(object sender, EventArgs e)
        {
            _commandCode = CommandCode.DataChecking;
            Calculate();
        }

        /// <summary>
        /// Opens Windows Explorer at the base result folder.
        /// </summary>
        private void btnErrorLogFile_Click(object sender, EventArgs e)
        {
            string folder = GetResultFolderBase();
            System.Diagnostics.Process.Start("explorer.exe", folder);
        }

        private void btnExportClipboard_Click(object sender, EventArgs e)
        {
            this.tvcModeller.SaveToClipboard();
        }

        public void btnMultipleLumpMass_MouseDown(object sender, EventArgs e)
        {

            // Multiple lump masses are added only when the count dialog is confirmed with OK.
            DlgLumpMassNumber dlg = new DlgLumpMassNumber();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                int lumpMassNumber = dlg.LumpMassNumber;
                _controller.AddMultipleLumpMass(lumpMassNumber, 10, 50);
            }

        }

        public int GetTvcViewWidth()
        {
            return this.tvcModeller.Width;
        }

        public int GetTvcViewHeight()
        {
            return this.tvcModeller.Height;
        }

        private void NaturalFrequencyQuickCheck()
        {

            // The quick check uses the current operating mode's input path. Setting
            // CurrentLoadCaseIndex to -1 leaves no load case selected for it.
            int currentOperatingModeIndex = TvcDataModel.Current.CurrentOperatingMode.Index;

            TvcDataModel.Current.CurrentLoadCaseIndex = -1;

            // The success and exception flags are filled through ref parameters. Everything below
            // branches on them.
            double[] naturalFrequency = Utility.CalculateNaturalFrequencies(GetInputFilePath(currentOperatingModeIndex), ref _isCalculationSuccess, ref _hasException);
            _windowLogger.ClearWarning();
            _windowLogger.Log("Starting natural frequency quick check...\n");
            string firstLine = "Natural frequency quick check operating mode #" + currentOperatingModeIndex + " ...\n";
            string logFileName = Path.Combine(GetInputFilePath(currentOperatingModeIndex), "TorsionalVibrationSolver.log");
            // Echoes the solver log file from the operating mode's input folder, or reports
            // failure if an exception occurred.
            LogInformation(firstLine, logFileName);


            if (_isCalculationSuccess)
            {
                _windowLogger.Log("Natural frequency quick check completed...");
            }
            else
            {
                // The failure message depends on whether an exception was raised or the
                // calculation only reported errors.
                _windowLogger.Log(this._hasException ? "Operation failed,Please check the log file\n" : "Natural frequency quick check errors occurred...");
            }

            // The frequency table is shown only when the calculation succeeded and raised no
            // exception.
            if (_isCalculationSuccess && _hasException == false)
            {
                DlgResultNaturalFrequencies dlg = new DlgResultNaturalFrequencies();
                StringBuilder content = new StringBuilder();
                content.AppendLine("Mode     rad/s        Hz       cpm");
                content.AppendLine("--------------------------------------------------");
                // Frequencies are converted from rad/s: Hz is rad/s divided by 2π, and cpm is
                // rad/s × 30 / π, which is Hz × 60. For example, 100 rad/s gives 15.92 Hz and
                // 954.93 cpm.
                for (int j = 0; j < naturalFrequency.Length; ++j)
                {
                    double rads = naturalFrequency[j];
                    double hz = naturalFrequency[j] / (2 * Math.PI);
                    double cpm = naturalFrequency[j] * 30 / Math.PI;
                    // Printing stops at the first frequency above 99999 cpm. The maximum is then
                    // taken from the last array element, and the total count of calculated
                    // frequencies is stated.
                    if (cpm > 99999)
                    {
                        content.AppendLine();
                        content.AppendLine("Frequencies exceeding 99999 are not printed");
                        double maxRPM = naturalFrequency[naturalFrequency.Length - 1] * 30 / Math.PI;
                        content.AppendLine("Max calculated frequency = " + maxRPM.ToString("E3") + " rpm");
                        content.AppendLine("Number of calculated natural frequencies = " + naturalFrequency.Length);
                        break;
                    }

                    // Fixed-width columns: the mode number is left-aligned in 4 characters, and
                    // each value is right-aligned in 10 characters with two decimals, to line up
                    // under the header.
                    content.Append((j + 1).ToString().PadRight(4));
                    content.Append(rads.ToString("F2").PadLeft(10));
                    content.Append(hz.ToString("F2").PadLeft(10));
                    content.Append(cpm.ToString("F2").PadLeft(10));
                    content.AppendLine();
                }

                dlg.rtfNaturalFrequencies.Text = content.ToString();
                dlg.ShowDialog();

            }
            // On failure the main tab control switches to the log page.
            if (!_isCalculationSuccess)
            {
                tabControlMain.SelectedTab = tabPageLog;
            }

        }


        /// <summary>
        /// Without an exception, writes the first line and then every line of the solver log file,
        /// if that file exists. With an exception, logs the failure and shows an error message box,
        /// and the log file is not read.
        /// </summary>
        private void LogInformation(string firstLine, string logFileName)
        {
            if (this._hasException == false)
            {
                _windowLogger.Log(firstLine);

                if (File.Exists(logFileName))
                {
                    using (StreamReader streamReader = new StreamReader(logFileName, Encoding.Default))
                    {
                        // The text is split on Environment.NewLine, and the final piece is
                        // skipped. For "a\r\nb\r\n" the pieces are "a", "b" and "", so "a" and "b"
                        // are logged.
                        string[] rtfContentOld = streamReader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                        for (int i = 0; i < rtfContentOld.Length - 1; i++)
                        {
                            _windowLogger.Log(rtfContentOld[i] + "\n");
                        }
                    }
                }
            }
            else
            {
                _windowLogger.Log("Operation failed,Please check the log file\n");
                MessageBox.Show("Calculation failed due to unexpected error, see log file for details", "Data checking", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSaveScript_Click(object sender, EventArgs e)
        {
            // Writes the undo/redo service's script string to the chosen .js file.
            var saveFileDialog = new SaveFileDialog { Filter = @"JS-files (*.js)|*.js|All Files|*.*" };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                _scriptController.SaveScriptFile(saveFileDialog.FileName, _undoRedoService.GetScriptString());
            }
        }

        private void btnLoadScript_Click(object sender, EventArgs e)
        {
            // Loading only places the file text in the input box and focuses it. Nothing is
            // executed.
            var openFileDialog = new OpenFileDialog { Multiselect = false, Filter = @"JS-files (*.js)|*.js|All Files|*.*" };
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(openFileDialog);
                string javaScript = File.ReadAllText(openFileDialog.FileName);
                this.textBoxJavaScriptInput.Text = javaScript;
                this.textBoxJavaScriptInput.Focus();
            }
        }

        private void btnExecuteScript_Click(object sender, EventArgs e)
        {
            // Selected text, when present, is run instead of the whole input box. Empty input does
            // nothing.
            string inputScript = GetInputScript();
            if (string.IsNullOrEmpty(inputScript))
            {
                return;
            }

            // A semicolon is appended only when the script contains none at all. For example, "a =
            // 1" becomes "a = 1;", while "a=1;b=2" is left as it is.
            if(inputScript.IndexOf(";")==-1)
            {
                inputScript += ";";
            }
            inputScript=inputScript.Replace("\n", Environment.NewLine);


            AppendJavaScriptOutput(inputScript);
        }

        private void AppendJavaScriptOutput(string inputScript)
        {
            // Only a successful run is added to the history. The entry is keyed by the next
            // 1-based number and stores the whole trimmed input box text, even when only a
            // selection was run. The current index then points at that new entry.
            bool success = _scriptController.Execute(inputScript);
            if (success)
            {
                _commandList.Add(_commandList.Count + 1, this.textBoxJavaScriptInput.Text.Trim());
                _currentCommandIndex = _commandList.Count;
                _isNewlyAddedCommand = true;
            }
        }

        private string GetInputScript()
        {
            string inputScript;
            // A selection made only of whitespace counts as no selection, so the whole trimmed
            // text is used.
            if (string.IsNullOrEmpty(this.textBoxJavaScriptInput.SelectedText.Trim()))
            {
                inputScript = this.textBoxJavaScriptInput.Text.Trim();
            }
            else
            {
                inputScript = this.textBoxJavaScriptInput.SelectedText.Trim();
            }
            return inputScript;
        }

        private void btnManEngineTest_Click(object sender, EventArgs e)
        {
            // Puts the importer dialog's content into the script input box when the dialog is
            // confirmed. The user runs it separately.
            DlgMassElasticFileImporter dlg = new DlgMassElasticFileImporter();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.textBoxJavaScriptInput.Text = dlg.Content;
            }
        }



        private void btnFind_Click(object sender, EventArgs e)
        {
            // The find dialog is created on first use and reused afterwards. Show opens it
            // modelessly. The replace dialog below works the same way.
            if (null == _dlgFind)
            {
                _dlgFind = new DlgFind(this);
            }

            _dlgFind.Show();
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            if (null == _dlgReplace)
            {
                _dlgReplace = new DlgReplace(this);
            }

            _dlgReplace.Show();
        }
    }

}
