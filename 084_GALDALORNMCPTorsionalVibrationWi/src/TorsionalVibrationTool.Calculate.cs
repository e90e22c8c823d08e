/*
 * Runs a torsional vibration job from the tool's window. Calculate checks operating modes, load
 * cases and element data, then starts a background worker thread and a 100 ms WinForms timer. On
 * each tick, AfterCalculation compares the worker's completed-mode counter with the number of
 * modes that were snapshotted. Once all are done, it shows results or a failure message and
 * restores the buttons. ValidateFail is the shared early-exit path, and the ApplyLeftPanelResult
 * and ApplyRightPanelResult helpers preselect what the result panels show on the first successful
 * run. _commandCode must be set before Calculate, because it chooses the log texts, the progress
 * bar and the time-domain checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
using Timer = System.Windows.Forms.Timer;

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    /// <summary>
    /// Represents the main view for the torsional vibration calculation tool.
    /// </summary>
    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
    {
        /// <summary>
        /// Executes the calculation.
        /// </summary>
        private void Calculate()
        {
            // The flags and counter are reset before any check, because AfterCalculation compares
            // _completedCalculationNumber with the mode count and reads _isCalculationSuccess to
            // choose between success and failure output.
            _isCalculationSuccess = true;
            _isCalculating = true;
            _completedCalculationNumber = 0;
            EnableUIBasedOnCalculationStatus(_isCalculating);
            _tvcLoadCaseCtrl.LoadcasesChanged = false;
            
            // UI updates for calculation in progress
            btnStopCalculation.Enabled = true;
            btnCalculateSteadyState.Enabled = false;
            btnCalculateTimeDomain.Enabled = false;
            btnDataValidation.Enabled = false;
            btnAddOperatingMode.Enabled = false;
            btnDeleteOperatingMode.Enabled = false;
            UpdateResultControlStatus(false);
            UpdateButtonsVisibilityInChartResultPanel();
            // The progress bar is shown only for a time-domain-only run; its range starts at zero
            // and the handler assigned below is left to adjust it.
            progressBar1.Visible = _commandCode == CommandCode.TimeDomainCalOnly;
            progressBar1.Maximum = 0;
            progressBar1.Minimum = 0;
            progressBar1.Value = 0;
            _updateProcessBarEvent = UpdateProcessBarEventHandle;
            // The current operating mode is saved so AfterCalculation can put it back once the run
            // ends.
            _currentOperatingMode = TvcDataModel.Current.CurrentOperatingMode;

            // There is no default branch, so for any other command code the four log texts keep
            // whatever values the previous run left in them.
            switch (_commandCode)
            {
                case CommandCode.DataChecking:
                    _startString = "Starting data checking...\n";
                    _operationName = "Checking";
                    _endStringSuccess = "\nData checking completed...\n";
                    _endStringFail = "\nData checking errors occurred...\n";
                    break;
                case CommandCode.FreeVibration:
                    _startString = "Starting free vibration calculation...\n";
                    _operationName = "Calculation";
                    _endStringSuccess = "\nFree vibration calculation completed...\n";
                    _endStringFail = "\nFree vibration calculation errors occurred...\n";
                    break;
                case CommandCode.ForcedVibration:
                    _startString = "Starting forced vibration calculation...\n";
                    _operationName = "Calculation";
                    _endStringSuccess = "\nForced vibration calculation completed...\n";
                    _endStringFail = "\nForced vibration calculationerrors occurred...\n";
                    break;
                case CommandCode.FreeAndForcedVibration:
                    _startString = "Starting free and forced vibration calculation...\n";
                    _operationName = "Calculation";
                    _endStringSuccess = "\nFree and forced vibration calculation completed...\n";
                    _endStringFail = "\nFree and forced vibration calculation errors occurred...\n";
                    break;
                case CommandCode.TimeDomainCalOnly:
                    _startString = "Starting transient vibration calculation in time domain...\n";
                    _operationName = "Calculation";
                    _endStringSuccess = "\nTransient vibration calculation in time domain completed...\n";
                    _endStringFail = "\nErrors of transient vibration calculation in time domain occurred...\n";
                    break;
                case CommandCode.FreqDomainAndTimeDomainCal:
                    _startString = "Starting both frequency domian and time domain calculation...\n";
                    _operationName = "Calculation";
                    _endStringSuccess = "\nBoth Calculation completed...\n";
                    _endStringFail = "\nErrors of frequency domian or time domain calculation occurred...\n";
                    break;
            }

            tabControlMain.SelectedTab = tabPageLog;

            _windowLogger.ClearWarning();
            _windowLogger.Log(_startString);
            // With no operating modes at all, the run stops here, before any thread or timer is
            // started.
            if (_controller.Model.Data.OperatingModes.Count == 0)
            {
                ValidateFail("No operating modes are defined...\n");
                ClearResult();
                UpdateResultWindow(true);
                return;
            }

            var flagHasEnabledOm = false;
            var hasLoadcase = false;
            // Every enabled load case in every mode, enabled or not, is preset to succeeded;
            // AfterCalculation later reads these flags to decide whether the time-domain run
            // failed.
            if (_commandCode == CommandCode.TimeDomainCalOnly)
            {
                foreach (var om in _controller.Model.Data.OperatingModes)
                {
                    foreach (var loadCase in om.LoadCaseList)
                    {
                        if(loadCase.Enable)
                            loadCase.IsTimeDomainCalculationSucceed = true;   // set default value for calculation time check
                    }
                }
            }
            // A mode with no load cases or no enabled load case is logged through ValidateFail,
            // but the loop goes on. The run continues as long as at least one enabled mode has an
            // enabled load case.
            foreach (var om in _controller.Model.Data.EnabledOperatingModes)
            {
                flagHasEnabledOm = true;
                if (om.LoadCaseList.Count == 0)
                {
                    ValidateFail($"No loadcases are defined in operating mode: {om.ScriptableName}...\n");
                }
                else
                {
                    var enabledLoadCase = om.LoadCaseList.Any(loadCase => loadCase.Enable);
                    if (!enabledLoadCase)
                    {
                        ValidateFail($"No loadcases are enabled in operating mode: {om.ScriptableName}...\n");
                    }
                    else
                    {
                        hasLoadcase = true;
                    }
                }
            }

            if (!flagHasEnabledOm)
            {
                // This is reached only when EnabledOperatingModes yielded nothing. If some mode
                // still has Enable set, the code falls through to the load case check below, which
                // then fails because hasLoadcase is still false.
                if (!_controller.Model.Data.OperatingModes.Any(om => om.Enable))
                {
                    ValidateFail("No operating mode is enabled...\n");
                    ClearResult();
                    UpdateResultWindow(true);
                    return;
                }
            }

            if (!hasLoadcase)
            {
                ValidateFail("No load case is enabled...\n");
                ClearResult();
                UpdateResultWindow(true);
                return;
            }

            // Data check
            try
            {
                // Each validation signals a problem by throwing NmcpException, whose message is
                // logged by the catch below. Other exception types are not caught here.
                _controller.Model.Validate();

                var dieselEngines = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>();
                // The query is turned into an array once, so that Any and the loop below do not
                // run the OfType filter twice.
                var enumerable = dieselEngines as DieselEngine[] ?? dieselEngines.ToArray();
                if (enumerable.Any())
                {
                    foreach (var dieselEngine in enumerable)
                    {
                        dieselEngine.Validate();
                        dieselEngine.ValidateExcitationDataForEmpiricalMethod();
                    }
                }

                // Only viscous dampers have their custom damping curve checked; dampers of other
                // types are skipped.
                var dampers =
                    TvcDataModel.Current.Data.Elements.OfType<DamperStiffness>()
                        .Where(d => d.Type == DamperStiffnessType.Viscous);
                var damperStiffnesses = dampers as DamperStiffness[] ?? dampers.ToArray();
                if (damperStiffnesses.Any())
                {
                    foreach (var damper in damperStiffnesses)
                    {
                        damper.ValidateViscousDamperCustomDampingCurve();
                    }
                }

                var dataModel = _controller.Model as TvcDataModel;
                // ValidateIceClass runs only when the controller's model really is a TvcDataModel;
                // otherwise the conditional call does nothing.
                dataModel?.ValidateIceClass();
            }
            catch (NmcpException nmcpException)
            {
                ValidateFail(nmcpException.Message);
                return;
            }

            if (_commandCode == CommandCode.TimeDomainCalOnly)
            {
                string callbackMsg = "";
                // The general time-domain check returns its error text through callbackMsg, which
                // is then logged as the failure reason.
                if (!TransientUtility.ValidateTimeDomainGeneral(_controller.Model, out callbackMsg))
                {
                    ValidateFail(callbackMsg);
                    return;
                }
            }
            // Snapshot of the modes being calculated; AfterCalculation waits until the completed
            // counter reaches this collection's count.
            _calculationOperatingModes = _controller.Model.Data.EnabledOperatingModes;
            // As a background thread it does not keep the process alive if the window closes
            // mid-run.
            _calculationThread = new Thread(StartCalculationProgressThread) { Name = "Calculation progress thread", IsBackground = true };
            _calculationThread.Start();
            _timer.Interval = 100;
            // A WinForms timer raises Tick on the UI thread, so AfterCalculation can touch
            // controls directly. The handler is detached again when the run finishes, so runs do
            // not stack handlers.
            _timer.Tick += AfterCalculation;
            _timer.Start();
        }

        /// <summary>
        /// Hides the result controls, refreshes the chart panel buttons and clears the content of
        /// all four result controls.
        /// </summary>
        private void ClearResult()
        {
            // Hide results
            UpdateResultControlStatus(false);
            UpdateButtonsVisibilityInChartResultPanel();
            ClearResultControl();
        }

        private void ClearResultControl()
        {
            _textResultCtrl1.ClearResult();
            _textResultCtrl2.ClearResult();
            _chartResultCtrl1.ClearResult();
            _chartResultCtrl2.ClearResult();
        }

        /// <summary>
        /// Logs the message and returns the window to its idle state. The ValidateFail calls made
        /// per mode in the load case loop can therefore reset the UI even though the run then
        /// continues.
        /// </summary>
        private void ValidateFail(string msg)
        {
            _windowLogger.Log(msg);
            _isCalculating = false;
            EnableUIBasedOnCalculationStatus(_isCalculating);
            btnCalculateSteadyState.Enabled = true;
            btnDataValidation.Enabled = true;
            btnAddOperatingMode.Enabled = true;
            btnStopCalculation.Enabled = false;
            UpdateResultControlStatus(false);
            ClearResultControl();
            UpdateUI();
        }

        private void AfterCalculation(object sender, EventArgs e)
        {
            // This check runs on every tick, before the completion test. Overall success is
            // cleared only when no enabled time-domain load case, in any enabled mode, still
            // carries the succeeded flag that Calculate preset. A single remaining true flag keeps
            // success.
            if (_commandCode == CommandCode.TimeDomainCalOnly)
            {
                var isCalculationSuccess = true;
                foreach (var om in _controller.Model.Data.EnabledOperatingModes)
                {
                    for (var i = 0; i < om.EnabledLoadCaseTimeDomainList.Count; ++i)
                    {
                        if (om.EnabledLoadCaseTimeDomainList[i].IsTimeDomainCalculationSucceed)
                        {
                            // The break leaves only the load case loop; the outer loop goes on,
                            // but the result cannot change once any flag is found true.
                            isCalculationSuccess = false;
                            break;
                        }
                    }
                }

                if (isCalculationSuccess)
                {
                    // Nothing in this method sets the field back to true, so once cleared on any
                    // tick it stays false for the rest of the run.
                    _isCalculationSuccess = false;
                }
            }

            // VolatileRead gives a fresh value of the counter written by the worker thread. For
            // example, with three modes in the snapshot and a count of 2, the method returns and
            // waits for the next 100 ms tick.
            var count = Thread.VolatileRead(ref _completedCalculationNumber);
            if (count < _calculationOperatingModes.Count)
                return;

            // For a data check or a failed run, the result windows themselves are cleared as well
            // as their content.
            if (_commandCode == CommandCode.DataChecking || !_isCalculationSuccess)
            {
                _textResultCtrl1.ClearResultWindow();
                _textResultCtrl2.ClearResultWindow();
                _chartResultCtrl1.ClearResultWindow();
                _chartResultCtrl2.ClearResultWindow();
            }
            ClearResult();

            if (_isCalculationSuccess)
            {
                _windowLogger.Log(_endStringSuccess);
                // The command code is stored on the model only for successful runs.
                TvcDataModel.Current.SolverCommCode = _commandCode;
                if (_commandCode != CommandCode.DataChecking)
                {
                    // Show results
                    UpdateResultControlStatus(true);
                    UpdateButtonsVisibilityInChartResultPanel();
                    try
                    {
                        // A failure while showing results is logged and swallowed, so the UI is
                        // still restored below.
                        ShowResult();
                    }
                    catch (System.Exception)
                    {
                        _windowLogger.Log("Failed to show the result...\n");
                    }

                    // The layout and default panel selections are applied only on the first
                    // successful calculation; later runs keep whatever the user has chosen.
                    if (!_firstTimeCalculate)
                    {
                        ViewHelper.SetResultView(splitContainer5, ViewHelper.ResultViewMode.ChartAndTextHorizontal,
                            _chartResultCtrl1, _chartResultCtrl2, _textResultCtrl1, _textResultCtrl2);
                        ApplyLeftPanelResult(_chartResultCtrl1, _commandCode == CommandCode.TimeDomainCalOnly);
                        ApplyRightPanelResult(_textResultCtrl1);
                        _firstTimeCalculate = true;
                    }

                    _chartResultCtrl1.SetChartResult(tvcDataModel.Data.GlobalChartSettings);
                    _chartResultCtrl2.SetChartResult(tvcDataModel.Data.GlobalChartSettings);
                    _textResultCtrl1.SetTextResult();
                    _textResultCtrl2.SetTextResult();
                }
            }
            else if (_hasException)
            {
                // _hasException is not set in this method; when it is true, a generic message
                // pointing to the log file replaces the command's failure text.
                _windowLogger.Log("Operation failed,Please check the log file\n");
            }
            else
            {
                _windowLogger.Log(_endStringFail);
            }

            // Detaching before Stop pairs with the += in Calculate, so each run has exactly one
            // Tick handler.
            _timer.Tick -= AfterCalculation;
            _timer.Stop();
            
            _isCalculating = false;
            EnableUIBasedOnCalculationStatus(_isCalculating);
            btnStopCalculation.Enabled = false;
            btnCalculateSteadyState.Enabled = true;
            btnCalculateTimeDomain.Enabled = true;
            btnDataValidation.Enabled = true;
            btnAddOperatingMode.Enabled = true;
            // Restores the operating mode saved at the start of Calculate.
            TvcDataModel.Current.CurrentOperatingMode = _currentOperatingMode;
            UpdateUI();   // update ui after calculate
        }

        private void ApplyRightPanelResult(TvcResultControl resultControl)
        {
            resultControl.IsFreeAnalysis = true;
            // This assumes at least one enabled operating mode, which Calculate's checks guarantee
            // before any run can succeed.
            resultControl.SelectedOperatingMode = TvcDataModel.Current.Data.EnabledOperatingModes[0];
            resultControl.SelectedLoadCases.Clear();
            resultControl.SelectedLoadCases.Add(0, 0); // Default load case
            resultControl.SelectedCategory = "Natural frequencies and mode shapes";
            // pre select LastCategory
            resultControl.DlgOptions.LastCategory = "Natural frequencies and mode shapes";
            resultControl.UpdateResultOption();
        }

        /// <summary>
        /// Selects the first enabled mode and load case. For frequency-domain results it selects
        /// shafts, and for time-domain-only results it selects the ice or short circuit torque
        /// category.
        /// </summary>
        private void ApplyLeftPanelResult(TvcResultControl resultControl, bool timeDomainOnly = false)
        {
            // 选中第一个om,第一个loadcase
            resultControl.IsFreeAnalysis = false;
            resultControl.SelectedOperatingMode = TvcDataModel.Current.Data.EnabledOperatingModes[0];
            resultControl.SelectedLoadCases.Clear();
            resultControl.SelectedLoadCases.Add(0, 0); // Default load case
            // 先按旧的选中前五，后续将覆盖为真正的前五
            
            var stiffnesses = TvcDataModel.Current.GetElements<Stiffness>().ToList();

            if (!timeDomainOnly)
            {
                resultControl.SelectedCategory = "Torque amplitudes (synthesis)";
                // pre select LastCategory
                resultControl.DlgOptions.LastCategory = "Torque amplitudes (synthesis)";

                resultControl.SelectedShafts.Clear();
                // Shafts are sorted by Index, then keyed by list position plus 2 and mapped to
                // their Index. For example, Indexes 5, 7 and 9 give {2:5, 3:7, 4:9}.
                stiffnesses.Sort((n1, n2) => n1.Index.CompareTo(n2.Index));
                for (int i = 0; i < stiffnesses.Count; i++)
                {
                    var data = stiffnesses[i] as TvcObject;

                    if (data != null)
                    {
                        resultControl.SelectedShafts.Add(i + 2, data.Index);
                    }
                }
            }
            else
            {
                // 当只有timedomain的时候，选中 ice torque 或short circuit torsional
                var currentOperatingMode = Result.GetCurrentLoadcase(resultControl);
                var propeller = TvcDataModel.Current.Data.Elements.OfType<Propeller>().FirstOrDefault();
                var generator = TvcDataModel.Current.Data.Elements.OfType<Generator>().FirstOrDefault();
                // Ice torque is chosen only when the load case requests an ice-class time-domain
                // calculation, a propeller exists with a valid ice-class setting, and the
                // excitation pattern is not "No Case".
                if (currentOperatingMode.TvcTransientDataLc.IsIceClassTimeDomainCalculation && 
                    propeller!=null &&
                    Utility.IsIceClass(propeller) &&
                    Utility.IsValidIceClassSetting(propeller) &&
                    currentOperatingMode.LoadCaseIce.IceExcitationPattern!="No Case"
                    )
                {
                    resultControl.SelectedCategory = "Ice torque in time domain";
                    resultControl.DlgOptions.LastCategory = "Ice torque in time domain";
                    resultControl.SelectedMasses.Add(0, propeller.Index);
                } else if (generator!=null && Utility.IsValidShortCircuitSetting(generator) && currentOperatingMode.TvcTransientDataLc.IsShortCircuitSimulation)
                {
                    resultControl.SelectedCategory = "Short circuit torque in time domain";
                    resultControl.DlgOptions.LastCategory = "Short circuit torque in time domain";
                    resultControl.SelectedMasses.Add(0, generator.Index);
                    resultControl.SelectedGenerators.Add(0, generator.Index);
                }
                

                
            }
            resultControl.UpdateResultOption();

            // The cast assumes the control passed in is a TvcChartResultCtrl, which is the case
            // for the only call in this document.
            var result = ((TvcChartResultCtrl)resultControl).FindChartResult(resultControl.SelectedCategory);
            if (result != null && !timeDomainOnly)
            {
                var lastShaftsIndex = resultControl.SelectedShafts.Values.ToList();
                // GetTopFiveIndex receives the Indexes selected above and returns list positions.
                // Only stiffnesses whose position is contained are reselected; for example,
                // positions 0 and 2 of the list above give {2:5, 4:9}.
                var newShaftIndex = result.GetTopFiveIndex(resultControl, lastShaftsIndex);
                resultControl.SelectedShafts.Clear();
                for (int i = 0; i < stiffnesses.Count; i++)
                {
                    var data = stiffnesses[i] as TvcObject;

                    if (newShaftIndex.Contains(i))
                    {
                        var shaftData = data as TvcObject;
                        if (shaftData != null) resultControl.SelectedShafts.Add(i + 2, shaftData.Index);
                    }
                }
            }
        }


        /// <summary>
        /// The path is built as base\OperatingMode{m}\LoadCase{l}, for example
        /// base\OperatingMode2\LoadCase3, using a literal backslash separator.
        /// </summary>
        public string GetInputFilePath(int operatingModeIndex, int loadCaseIndex)
        {
            var baseDir = GetResultFolderBase();
            var subDir = "OperatingMode" + operatingModeIndex.ToString() + "\\LoadCase" + loadCaseIndex.ToString();
            return Path.Combine(baseDir, subDir);
        }

        /// <summary>
        /// Same layout as the overload above but for a whole operating mode; the trailing backslash
        /// makes the result end in a separator.
        /// </summary>
        public string GetInputFilePath(int operatingModeIndex)
        {
            var baseDir = GetResultFolderBase();
            var subDir = "OperatingMode" + operatingModeIndex.ToString() + "\\";
            return Path.Combine(baseDir, subDir);
        }

        public string GetResultFolderBase()
        {
            // The app setting named by _tvcResultsFolder is read. The second argument is a path
            // under the system temp folder ending in this tool's OID, so separate instances get
            // different default folders.
            return BxContext.GetStringValueFromAppSettings(_tvcResultsFolder, Path.Combine(Path.GetTempPath(), "TVCResultsFolder\\" + OID.ToString()));
        }


    }
}
