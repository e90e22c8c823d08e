/*
 * Runs the torsional vibration calculation on a worker path and handles the modeller, script box,
 * context menu and operating mode events of the tool window. StartCalculationProgressThread first
 * resets the result folder and makes one counting pass over the enabled operating modes to total
 * the iterations for the progress bar. It then makes a second pass over
 * _calculationOperatingModes: for each enabled load case it writes input files, runs the Solver,
 * and then either post-processes the forced vibration results or runs the time domain solver. The
 * fields _totalIterationNumber, _initialIterationNumber and _showProgressAtLoadCaseLevel are
 * shared by both passes, so the counting pass must finish before any solver starts. The remaining
 * handlers turn keys, menu clicks and selection changes into controller calls and UI refreshes.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.FindWorstMisfiring;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
using GALDALOR.NMCP.TorsionalVibration.Win.Properties;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    // The view link, not the global BRUM Link attribute that a referenced part declares.
    using Link = GALDALOR.NMCP.TorsionalVibration.Win.View.Link;

	public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
	{

        private void StartCalculationProgressThread()
        {
            // An existing result folder is deleted with all its contents, and any error, such as a
            // file still in use, is swallowed so the run goes on. A missing folder is created
            // instead.
            string resultFolder = GetResultFolderBase();
            DirectoryInfo dirResult = new DirectoryInfo(resultFolder);
            if (dirResult.Exists)
            {
                try
                {
                    Directory.Delete(dirResult.FullName, true);
                }
                catch (System.Exception) { }
            }
            else
            {
                dirResult.Create();
            }

            // Before a time-domain-only run, every enabled load case in every operating mode,
            // enabled or not, is marked as succeeded. Load cases that this run processes get their
            // real outcome written later in the loop.
            if (_commandCode == CommandCode.TimeDomainCalOnly)
            {
                foreach (OperatingMode om in _controller.Model.Data.OperatingModes)
                {
                    foreach (LoadCase lc in om.EnabledLoadCaseList)
                    {
                        lc.IsTimeDomainCalculationSucceed = true;
                    }
                }
            }

            //for show progress
            _initialIterationNumber = 0;
            // Both progress counters start from zero on each run, because the counting pass below
            // adds to the total and the solver pass adds to the offset.
            _totalIterationNumber = 0;

            // When any enabled load case needs a worst-case search, progress is counted in whole
            // transient runs per load case instead of in time steps.
            _showProgressAtLoadCaseLevel = IsCalculateWorseCase(_controller.Model.Data.EnabledOperatingModes);

            foreach (OperatingMode om in _controller.Model.Data.EnabledOperatingModes)
            {
                // The mode validation receives only the model, so each mode is made current before
                // it is checked.
                _controller.Model.CurrentOperatingMode = om;

                string outputMessage = string.Empty;

                // This counting pass uses the same mode and load case validation as the solver
                // pass, so the total matches what is later added to _initialIterationNumber.
                if (TransientUtility.ValidateOmTimeDomain(_controller.Model, ref outputMessage) && om.LoadCaseList.Count != 0)
                {
                    foreach (LoadCase lc in om.LoadCaseList)
                    {
                        if (lc.Enable == true && _commandCode == CommandCode.TimeDomainCalOnly)
                        {
                            string lcMessage = string.Empty;
                            if (TransientUtility.ValidateTimeDomainSpecificLc(lc, out lcMessage))
                            {
                                if (!_showProgressAtLoadCaseLevel)
                                {
                                    double dt = lc.TvcTransientDataLc.TimeStep;
                                    // The steps per blade period are truncated to an int. For
                                    // example, BladePeriod 0.75 and TimeStep 0.25 give 3 steps,
                                    // and 200 TotalPropellerRevolutions then add 600 to the total.
                                    // A quotient of 3.2 would also give 3.
                                    int iterationNumbersPerBladePeriod = (int)((lc.TvcTransientDataLc.BladePeriod) / dt);
                                    int totalIterationNumbersPerLoadCase = iterationNumbersPerBladePeriod * lc.TvcTransientDataLc.TotalPropellerRevolutions;
                                    _totalIterationNumber += totalIterationNumbersPerLoadCase;
                                }
                                else
                                {
                                    // In worst-case mode each load case adds its
                                    // TransientCalculationTimes, the same amount the solver pass
                                    // adds to the offset after that case finishes.
                                    _totalIterationNumber += lc.TvcTransientDataLc.TransientCalculationTimes;
                                }
                            }
                        }
                    }
                }
            }

            // The solver pass walks _calculationOperatingModes, not EnabledOperatingModes. Each
            // mode is made current before its engaged values are computed, because
            // CalculateEngagedValue works on the model's current mode.
            foreach (OperatingMode om in _calculationOperatingModes)
            {
                _controller.Model.CurrentOperatingMode = om;
                _controller.Model.CalculateEngagedValue();

                int omIndex = om.Index;

                // isTimeDomainValid stays true for other command codes, so the time domain checks
                // further down only take effect in time-domain-only runs.
                bool isTimeDomainValid = true;
                string omMessage = "\nOperating mode #" + omIndex.ToString() + ": " + om.Name + "\n";
                _windowLogger.Log(omMessage);
                if (_commandCode == CommandCode.TimeDomainCalOnly)
                {
                    string outputMessage = string.Empty;
                    isTimeDomainValid = TransientUtility.ValidateOmTimeDomain(_controller.Model, ref outputMessage);
                    if (!isTimeDomainValid)
                    {
                        _windowLogger.Log(outputMessage);
                    }

                    // A power balance failure is only logged and does not stop the calculation of
                    // this mode.
                    if (!TransientUtility.ValidatePowerBalance(_controller.Model, om, ref outputMessage))
                    {
                        _windowLogger.Log(outputMessage);
                    }
                }

                if (om.LoadCaseList.Count != 0)
                {
                    foreach (LoadCase lc in om.LoadCaseList)
                    {
                        if (lc.Enable == true)
                        {
                            // The diesel genset flag lives on the shared model data, so it is set
                            // or removed for every enabled load case to match that case's own type
                            // before its input is written.
                            if (lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset))
                            {
                                _controller.Model.Data.SetDieselGensetFlag();
                            }
                            else
                            {
                                _controller.Model.Data.RemoveDieselGensetFlag();
                            }

                            bool timeDomainLoadCaseCalResult = false;
                            // The current indexes are list positions within the model. om.Index
                            // and lc.Index are used only for folder names and log text.
                            _controller.Model.CurrentOperatingModeIndex = _controller.Model.Data.OperatingModes.IndexOf(om);
                            _controller.Model.CurrentLoadCaseIndex = om.LoadCaseList.IndexOf(lc);

                            int lcIndex = lc.Index;
                            string inputfilepath = GetInputFilePath(omIndex, lcIndex);
                            lc.LoadCaseFolderPath = inputfilepath;

                            // Each load case gets its own folder holding TVCInputfile.txt and, for
                            // genset cases, Genset.txt. Both files are written before
                            // solver.Execute runs.
                            string inputfile = Path.Combine(inputfilepath, "TVCInputfile.txt");
                            string gensetfile = Path.Combine(inputfilepath, "Genset.txt");
                            Solver solver = new Solver(inputfile, inputfilepath, _commandCode);

                            if (lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset))
                            {
                                // Only Genset-type load cases write the genset data file.
                                StringBuilder strGenset = lc.GetGenSetData();
                                using (StreamWriter streamWriter = new StreamWriter(gensetfile))
                                {
                                    streamWriter.Write(strGenset.ToString());
                                }
                            }

                            // The model summary for this load case becomes the solver's input
                            // file, overwriting any file left in that folder.
                            StringBuilder strbInput = new TvcDataDecorator().PrepareModelSummary(_controller.Model, lc);
                            using (StreamWriter streamWriter = new StreamWriter(inputfile))
                            {
                                streamWriter.Write(strbInput.ToString());
                            }

                            String strForceVibrationCalculationNumbers = null;
                            String strForceVibrationCalculationTime = null;
                            String CalculationTimeString = null;

                            // A failed Execute marks the whole run as unsuccessful. The forced
                            // vibration post-processing below runs only after a successful Execute
                            // with the FreeAndForcedVibration command.
                            if (!solver.Execute(ref _hasException))
                            {
                                _isCalculationSuccess = false;
                            }
                            else if (_commandCode == CommandCode.FreeAndForcedVibration)
                            {
                                // Only the first DieselEngine in the current model is used, and it
                                // may be null. CriteriaResult is built and updated even without an
                                // engine, and the misfiring search is skipped in that case.
                                DieselEngine de = TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().FirstOrDefault()
                                    as DieselEngine;
                                CriteriaResult criteriaResult = new CriteriaResult(om, lc, de);
                                criteriaResult.UpdateCriteriaResult();

                                if (de != null)
                                {
                                    if (lc.FindWorstMisfiring)
                                    {
                                        var worstMisfiringHandler = new FindWorstMisfiringHandler(resultFolder,
                                                                                                  _controller.Model,
                                                                                                  om, lc, criteriaResult);
                                        // These three calls run in order: compute the response for
                                        // each misfiring cylinder, pick the cylinder with the
                                        // highest response, then produce the worst misfiring
                                        // result from it.
                                        worstMisfiringHandler.CalculateAllMisfiringCylinders();
                                        worstMisfiringHandler.FindWorstMisfiringCylinderWithHighestResponse();
                                        worstMisfiringHandler.FindWorstMisfiringResult();
                                    }
                                }
                                // The barred speed range, allowable passing time and angle-based
                                // text results are each produced from resultFolder for this mode
                                // and load case.
                                FindBarredSpeedRangeHandler barredSpeedRangeHandler = new FindBarredSpeedRangeHandler(resultFolder,
                                                                                                                      _controller.Model,
                                                                                                                      om, lc, criteriaResult);
                                barredSpeedRangeHandler.GetBarredSpeedRangeSetting();
                                AllowableTimePassingSolver timePassinghandler = new AllowableTimePassingSolver(resultFolder, om, lc);
                                timePassinghandler.OutputAllowablePassingTimeTextResult();
                                AngleBasedResultHandler angleBasedResultHandler = new AngleBasedResultHandler(resultFolder, om, lc);
                                angleBasedResultHandler.CreateTextResults();

                                //Calculate Mixed Fuel Mode
                                if (Utility.IsMixedFuelCalculation(om, lc))
                                {
                                    // Mixed fuel load cases get an extra steady-state calculation
                                    // in gas mode.
                                    MixedFuelModeCalculationHandler mixedFuelModeCalculationHandler =
                                        new MixedFuelModeCalculationHandler(resultFolder, _controller.Model, om, lc);
                                    mixedFuelModeCalculationHandler.PerformSteadyStateCalculationUsingGasMode();
                                }
                            }

                            //Calculate time domain result
                            string CalculationMessage = string.Empty;
                            // isValidLc defaults to true and is only narrowed in time-domain-only
                            // runs, where it decides which message text is logged.
                            bool isValidLc = true;
                            if (_commandCode == CommandCode.TimeDomainCalOnly)
                            {
                                if (isTimeDomainValid)
                                {
                                    isValidLc = TransientUtility.ValidateTimeDomainSpecificLc(lc, out CalculationMessage);
                                    // A fresh TimeDomainResult, seeded with the filter speed,
                                    // replaces any earlier result before the solver writes into
                                    // it.
                                    _isCalculationSuccess = true;
                                    lc.TmResult = new TimeDomainResult(lc.TvcTransientDataLc.ToFilterSpeed);

                                    if (isValidLc)
                                    {
                                        // The solver receives the run-wide total and the current
                                        // offset, so the progress bar advances across all load
                                        // cases instead of restarting for each one.
                                        TimeDomainSolver timeDomainSolver = new TimeDomainSolver(lc.TvcTransientDataLc, lc.TmResult, _totalIterationNumber, _initialIterationNumber, _updateProcessBarEvent, this, _showProgressAtLoadCaseLevel);
                                        _isCalculationSuccess = timeDomainSolver.CalculateForcedVibration(lc.LoadCaseIce,
                                                                                                          ref strForceVibrationCalculationTime,
                                                                                                          ref strForceVibrationCalculationNumbers,
                                                                                                          ref CalculationTimeString);
                                        if (!_showProgressAtLoadCaseLevel)
                                        {
                                            // In time-step mode the offset grows by the iteration
                                            // count that the solver returns as a string, and
                                            // Convert.ToInt32 turns a null string into 0. In
                                            // worst-case mode it grows by
                                            // TransientCalculationTimes, matching the amount
                                            // counted in the first pass.
                                            _initialIterationNumber += Convert.ToInt32(strForceVibrationCalculationNumbers);
                                        }
                                        else
                                        {
                                            _initialIterationNumber += lc.TvcTransientDataLc.TransientCalculationTimes;
                                        }
                                        timeDomainLoadCaseCalResult = _isCalculationSuccess;

                                        // A speed filter error message replaces any validation
                                        // text. Otherwise the message is cleared, so only the
                                        // calculation time is logged.
                                        if (timeDomainSolver.WithSpeedFilterError)
                                        {
                                            CalculationMessage = Environment.NewLine + timeDomainSolver.SpeedFilterErrorMessage;
                                        }
                                        else
                                        {
                                            CalculationMessage = string.Empty;
                                        }
                                    }
                                }
                                else
                                {
                                    isValidLc = false;
                                }
                            }
                            // A load case counts as time domain succeeded only when its time
                            // domain run succeeded and it is an ice-class or short-circuit
                            // simulation. In other command codes timeDomainLoadCaseCalResult stays
                            // false, so the flag is cleared.
                            lc.IsTimeDomainCalculationSucceed = timeDomainLoadCaseCalResult &&
                                (lc.TvcTransientDataLc.IsIceClassTimeDomainCalculation ||
                                 lc.TvcTransientDataLc.IsShortCircuitSimulation);

                            // In time-domain-only runs, an invalid mode drops the per-load-case
                            // header, because the mode's validation text was already logged. The
                            // calculation time or the validation text is then appended. Other runs
                            // log the header and pass the solver log file in the load case folder.
                            string message = _operationName + " operating mode #" + omIndex + " load case #" + lcIndex + " ...\n";

                            string logInfoPath = string.Empty;

                            if (_commandCode == CommandCode.TimeDomainCalOnly)
                            {
                                if (!isTimeDomainValid)
                                {
                                    message = string.Empty;
                                }

                                if (isValidLc)
                                {
                                    message += "CalculationTime: " + CalculationTimeString + ";\n";
                                    message += CalculationMessage;
                                }
                                else
                                {
                                    message += CalculationMessage;
                                }
                            }
                            else
                            {
                                logInfoPath = Path.Combine(GetInputFilePath(omIndex, lcIndex), "TorsionalVibrationSolver.log");
                            }
                            LogInformation(message, logInfoPath);
                        }
                    }
                }
                // The completed count rises once per operating mode, including modes without load
                // cases, and is updated atomically so a reader on another thread sees a whole
                // value.
                Interlocked.Increment(ref _completedCalculationNumber);
            }

            // After all modes are done, the transferred power is set again on every stiffness
            // element of the current model.
            foreach (Stiffness stiffness in TvcDataModel.Current.GetElements<Stiffness>()
                .Select(element => element as Stiffness))
            {
                TvcDataModelHelper.SetTransferedPower(TvcDataModel.Current, stiffness, true);
            }
        }

        /// <summary>
        /// Abort raises a ThreadAbortException inside the calculation thread, and Join waits until
        /// that thread has ended. Any exception from either call is logged instead of propagated.
        /// </summary>
        private void StopCalculationProgressThread()
        {
            if (_calculationThread != null)
            {
                try
                {
                    _calculationThread.Abort();
                    _calculationThread.Join();
                }
                catch (System.Exception e)
                {
                    _windowLogger.Log(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns true at the first enabled load case, in a time-domain-only run, that is an
        /// ice-class time domain calculation using the "Time domain" analysis method and either
        /// searches for the worst excitation angle or runs a speed range. Returns false when no
        /// mode qualifies, including when there are no modes at all.
        /// </summary>
        private bool IsCalculateWorseCase(BindingList<OperatingMode> EnabledOperatingModes)
        {
            foreach (OperatingMode om in EnabledOperatingModes)
            {
                if (om.LoadCaseList.Count != 0)
                {
                    foreach (LoadCase lc in om.LoadCaseList)
                    {
                        if (lc.Enable == true && _commandCode == CommandCode.TimeDomainCalOnly && lc.TvcTransientDataLc.IsIceClassTimeDomainCalculation && lc.IceCalculationAnalysisMethod == "Time domain")
                        {
                            if (lc.TvcTransientDataLc.IsFindWorstExciAngle || lc.TvcTransientDataLc.IsRunSimulationForSpeedRange)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool CheckLicenseFrequencyDomain()
        {
            // Either licence allows frequency domain work in general. With only the high-speed
            // licence, the model may contain only engines whose NumberOfStrokes is exactly "4";
            // for example, an engine with "2" blocks the calculation. A model with no engines
            // passes. With neither licence the result is false and a general warning is shown.
            bool allowFrequencyDomainCalc = _hasHighSpeedLicense || _hasNormalTvLicense;
            if (_hasHighSpeedLicense && !_hasNormalTvLicense)
            {
                if (tvcDataModel.GetElements<DieselEngine>()
                    .Cast<DieselEngine>()
                    .Any(eg => eg.NumberOfStrokes != "4"))
                {
                    allowFrequencyDomainCalc = false;
                }

                if (!allowFrequencyDomainCalc)
                {
                    MessageBox.Show("For frequency domain calculations, the current licence is only valid for 4-stroke engines.",
                        "Nauticus Machinery Licence Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return allowFrequencyDomainCalc;
            }
            else
            {
                if (!allowFrequencyDomainCalc)
                {
                    MessageBox.Show(
                        "The current licence level does not allow frequency domain calculations.\r\nPlease contact Northwind support (mailto:software.support@northwind.example) for further assistance.",
                        "Nauticus Machinery Licence Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return allowFrequencyDomainCalc;
            }
        }

        private void textBoxJavaScriptInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter or F5 runs the script. Suppressing the key press keeps a newline out of
            // the input box.
            if ((e.KeyCode == Keys.Enter && (e.Modifiers & Keys.Control) == Keys.Control) || e.KeyCode == Keys.F5)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;

                AppendJavaScriptOutput(GetInputScript());
            }

            // Ctrl+Up steps back through the command history, whose entries are read at positions
            // 1 to Count. Right after a command is added it jumps to the newest entry at Count.
            // Otherwise it steps back while the index is above 1, and it shows entry 1 if the box
            // is empty. For example, with index 3 and no new command, Up shows entry 2, then entry
            // 1, then stays on entry 1.
            if (e.KeyCode == Keys.Up && (e.Modifiers & Keys.Control) == Keys.Control && !textBoxJavaScriptInput.IsVisible)
            {
                if (_commandList.Count > 0)
                {
                    if (_currentCommandIndex > 1 && !_isNewlyAddedCommand)
                    {
                        textBoxJavaScriptInput.Text = _commandList[--_currentCommandIndex];
                    }

                    if (_isNewlyAddedCommand)
                    {
                        textBoxJavaScriptInput.Text = _commandList[_commandList.Count];
                        _currentCommandIndex = _commandList.Count;
                        _isNewlyAddedCommand = false;
                    }
                    else if (textBoxJavaScriptInput.Text.Trim() == string.Empty)
                    {
                        textBoxJavaScriptInput.Text = _commandList[1];
                    }
                }
            }

            // Ctrl+Down steps forward one entry and stops at the newest entry.
            if (e.KeyCode == Keys.Down && (e.Modifiers & Keys.Control) == Keys.Control && !textBoxJavaScriptInput.IsVisible)
            {
                if (_commandList.Count > 0 && _currentCommandIndex < _commandList.Count)
                {
                    textBoxJavaScriptInput.Text = _commandList[++_currentCommandIndex];
                }
            }
        }

        /// <summary>
        /// The UI state is refreshed first. A single selected node is remembered as the first
        /// selected inertia, or null if that node is not an Inertia. An empty selection clears it,
        /// and a multiple selection keeps the earlier value. The selected shapes are then passed to
        /// the data control if it exists.
        /// </summary>
        private void ModellerSelectChanged(object sender, EventArgs e)
        {
            UpdateUI();
            IList<Element> selectedShapes = ViewHelper.GetModelElements<Shape>(tvcModeller.SelectedShapes);
            IList<Element> selectedNodes = ViewHelper.GetModelElements<Node>(tvcModeller.SelectedNodes);
            if (selectedNodes.Count == 1)
            {
                _firstSelectedInertia = selectedNodes[0] as Inertia;
            }
            else if (selectedNodes.Count == 0)
            {
                _firstSelectedInertia = null;
            }

            if (_massElasticDataControlWpf != null)
                _massElasticDataControlWpf.SelectElements(selectedShapes);
        }

        private void tvcModeller_MouseOverElement(object sender, MouseOverElementEventArgs e)
        {
            // Tooltips appear only when the user setting turns them on.
            if (Settings.Default.TooltipOn)
            {
                _shapeTooltip.Show(e.Shape);
            }
        }

        private void tvcModeller_KeyUp(object sender, KeyEventArgs e)
        {
            // Keyboard delete is allowed only while the Delete button is enabled, so it follows
            // the same rules as the toolbar.
            if (e.KeyCode == Keys.Delete && btnDelete.Enabled)
            {
                DeleteObjects();
            }
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                // The arrow keys move all selected nodes 10 pixels along one axis, and the other
                // axis keeps its int-truncated coordinate. Xs and Ys are both taken from
                // SelectedNodes in the same order, so they pair by index.
                if (tvcModeller.SelectedNodes.Count > 0)
                {
                    List<Element> nodes = ViewHelper.GetModelElements<Node>(tvcModeller.SelectedNodes).ToList();
                    List<int> Xs = tvcModeller.SelectedNodes.Select(node => (int)node.X).ToList();
                    List<int> Ys = tvcModeller.SelectedNodes.Select(node => (int)node.Y).ToList();
                    switch (e.KeyCode)
                    {
                        case Keys.Up:
                            Ys = tvcModeller.SelectedNodes.Select(node =>
                            {
                                // Moved positions are clamped to the range from 0 to the
                                // modeller's height or width. For example, a node at Y 5 moved up
                                // would go to -5 and is placed at 0.
                                int locatedY = (int)node.Y - 10;
                                if (locatedY < 0) { locatedY = 0; }
                                if (locatedY > tvcModeller.Height) { locatedY = tvcModeller.Height; }
                                return locatedY;
                            }).ToList();
                            break;
                        case Keys.Down:
                            Ys = tvcModeller.SelectedNodes.Select(node =>
                            {
                                int locatedY = (int)node.Y + 10;
                                if (locatedY < 0) { locatedY = 0; }
                                if (locatedY > tvcModeller.Height) { locatedY = tvcModeller.Height; }
                                return locatedY;
                            }).ToList();
                            break;
                        case Keys.Left:
                            Xs = tvcModeller.SelectedNodes.Select(node =>
                            {
                                int locatedX = (int)node.X - 10;
                                if (locatedX < 0) { locatedX = 0; }
                                if (locatedX > tvcModeller.Width) { locatedX = tvcModeller.Width; }
                                return locatedX;
                            }).ToList();
                            break;
                        case Keys.Right:
                            Xs = tvcModeller.SelectedNodes.Select(node =>
                            {
                                int locatedX = (int)node.X + 10;
                                if (locatedX < 0) { locatedX = 0; }
                                if (locatedX > tvcModeller.Width) { locatedX = tvcModeller.Width; }
                                return locatedX;
                            }).ToList();
                            break;
                    }
                    _controller.MoveInertiaToPosition(nodes, Xs, Ys);
                    Invalidate();
                }
            }

            // Ctrl shortcuts apply only when Shift and Alt are not held, and each one obeys the
            // Enabled state of its matching button.
            if (e.Control && !e.Shift && !e.Alt)
            {
                if (e.KeyCode == Keys.Z && btnUndo.Enabled)
                {
                    _controller.Undo();
                }
                if (e.KeyCode == Keys.Y && btnRedo.Enabled)
                {
                    _controller.Redo();
                }
                if (e.KeyCode == Keys.C && btnCopy.Enabled)
                {
                    CopySelectedElement();
                }
                if (e.KeyCode == Keys.V && btnPasteDetail.Enabled)
                {
                    PasteCopiedElments(true);
                }
            }
        }

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Merging is enabled as ViewHelper decides. Split and reverse need exactly one
            // selected link, and the final two assignments give the same result as the branch
            // above them.
            mergeMassesToolStripMenuItem.Enabled = ViewHelper.CanMergeMass(tvcModeller);

            if (tvcModeller.SelectedLinks.Count == 1)
            {
                splitShaftToolStripMenuItem.Enabled = true;
                reverseShaftToolStripMenuItem.Enabled = true;
            }
            else
            {
                splitShaftToolStripMenuItem.Enabled = false;
                reverseShaftToolStripMenuItem.Enabled = false;
            }

            splitShaftToolStripMenuItem.Enabled = tvcModeller.SelectedLinks.Count == 1;
            reverseShaftToolStripMenuItem.Enabled = tvcModeller.SelectedLinks.Count == 1;
        }

        private void clearAll_Click(object sender, EventArgs e)
        {
            // After confirmation this resets the model, the result views, both script boxes and
            // the modeller view.
            DialogResult result = MessageBox.Show(this, "Clear current model without saving?", "Clear all",
                                                  MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                _controller.ClearAll();
                ClearResultWindow();
                ShowResultWindow();
                textBoxJavaScriptOutput.Text = string.Empty;
                textBoxJavaScriptInput.Text = string.Empty;
                tvcModeller.Reset();
            }
        }

        /// <summary>
        /// Hides and empties the result split container, refreshes the result controls, and empties
        /// the copy buffer so a later paste finds nothing from before the clear. It also resets the
        /// first-calculation flag.
        /// </summary>
        private void ClearResultWindow()
        {
            _firstTimeCalculate = false;
            splitContainer5.Visible = false;
            splitContainer5.Panel1.Controls.Clear();
            splitContainer5.Panel2.Controls.Clear();
            splitContainer5.Panel2Collapsed = false;
            UpdateResultControlStatus(false);
            UpdateButtonsVisibilityInChartResultPanel();
            ClearResultControl();
            UpdateResultWindow(true);
            //clear the copied element
            _copiedElement.Clear();
        }

        /// <summary>
        /// Passes the same flag to the two text result controls and the two chart result controls.
        /// </summary>
        private void UpdateResultWindow(bool ret)
        {
            _textResultCtrl1.RefreshResultWindow(ret);
            _textResultCtrl2.RefreshResultWindow(ret);
            _chartResultCtrl1.RefreshResultWindow(ret);
            _chartResultCtrl2.RefreshResultWindow(ret);
        }

        private void mergeMassesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this, "Do you want to merge the selected models?", "Merge mass", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                // The selected shapes are mapped to model elements, and those elements are merged
                // after confirmation.
                List<Element> ListModelElements = ViewHelper.GetModelElements<Shape>(tvcModeller.SelectedShapes);
                _controller.MergeMass(ListModelElements);
            }
        }

        private void splitShaftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this, "Do you want to split the selected shaft?", "Split shaft", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                // The split runs only when the selection maps to exactly one model element. A
                // non-Stiffness element reaches the controller as null through the as cast.
                List<Element> ListModelElements = ViewHelper.GetModelElements<Link>(tvcModeller.SelectedLinks);
                if (ListModelElements.Count == 1)
                {
                    _controller.SplitShaft(ListModelElements[0] as Stiffness);
                }
            }
        }

        private void reverseShaftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reversing needs no confirmation but, like split, requires exactly one mapped
            // element.
            List<Element> ListModelElements = ViewHelper.GetModelElements<Link>(tvcModeller.SelectedLinks);
            if (ListModelElements.Count == 1)
            {
                _controller.ReverseShaft(ListModelElements[0] as Stiffness);
            }
        }

        private void btnAddOperatingMode_Click(object sender, EventArgs e)
        {
            // The controller adds the operating mode.
            _operatingModeController.Add();
        }

        private void btnDeleteOperatingMode_Click(object sender, EventArgs e)
        {
            // Without a current operating mode in the binding source, nothing happens.
            OperatingMode currentOp = operatingModeBindingSource.Current as OperatingMode;
            if (currentOp == null)
            {
                return;
            }

            DialogResult result = MessageBox.Show("Delete the selected operating mode?", "Operating mode", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // After the delete, stored results are cleared and the result windows are
                // refreshed, because they may refer to the deleted mode.
                _operatingModeController.Delete(currentOp);

                ClearResult();
                UpdateResultWindow(true);
            }
        }
    }
}
