/*
 * Runs the rule service executable in the background for one calculation and turns the run into
 * progress and completion events. A derived class's Arguments writes a startup XML file and
 * returns its path, and that path plus a fixed key becomes the command line. After exit the same
 * file is read back for the result status, description and message log, then deleted. A cached
 * config flag chooses between starting with redirected output, which is parsed for progress lines,
 * and starting without redirection after a short pause. _process and startUpXmlFileName are shared
 * between the start path and the Exited handler, so Execute must run before an exit can be
 * handled.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    public abstract class CalcBaseRuleService : CalcBase, ICalc
    {
        #region Constants and Field
        protected const string APPLICATION = "GALDALOR.ShipRules.RuleService.exe";

        /// <summary>
        /// Appended after the startup file path as a second command-line argument in both start
        /// paths, but not when debugging to notepad.exe.
        /// </summary>
        private const string _cryptKey = "CRYPT_KEY_PLACEHOLDER";

        /// <summary>
        /// Settings key used by derived classes when reading user settings, as the fatigue
        /// calculation does for ExtendedOutput.
        /// </summary>
        public const string USERSETTINGS_KEY = "TaskCalculationSettings";

        protected Process _process;

        /// <summary>
        /// Path returned by Arguments, possibly wrapped in double quotes; process_Exited strips the
        /// quotes to find, read and delete the file.
        /// </summary>
        private string startUpXmlFileName;

        #endregion
        protected CalcBaseRuleService()
        {
            ExecutionParameters = new ParameterCollection();
            CallingContext = "Unknown";
            WhyCantExecute = "";
        }

        /// <summary>
        /// Read from configuration on first access, with false passed as the default, and cached in
        /// a static field shared by all instances for the rest of the process lifetime.
        /// </summary>
        private static bool? _runRuleServiceInShell = null;
        private static bool RunRuleServiceInShell
        {
            get
            {
                if (!_runRuleServiceInShell.HasValue)
                {
                    _runRuleServiceInShell = Misc.GetBoolValueFromConfig("RunRuleServiceInShell", false);
                }
                return _runRuleServiceInShell.Value;
            }
        }

        protected abstract string Arguments();

        /// <summary>
        /// Startup files built here begin with the vessel id, the position and a
        /// SpecialVesselFolder command pointing at the vessel's directory; derived Arguments add
        /// their own commands on top.
        /// </summary>
        protected StartUpXML NewStartUpXML(string vesselId, string xPos)
        {
            var startUp = new StartUpXML(vesselId, xPos);
            startUp.AddCommand("SpecialVesselFolder", HullPath.VesselDir(vesselId));
            return startUp;
        }

        #region Delegates & Events
        public delegate void OutputDataReceivedEventHandler(object sender, DataReceivedEventArgs e);
        public event OutputDataReceivedEventHandler OutputDataReceived;
        #endregion

        public ParameterCollection ExecutionParameters { get; set; }

        public string WhyCantExecute { get; protected set; }

        /// <summary>
        /// Checks run in this order: required parameters with null values, then the executable as
        /// given or under StartupDirectory, then whether a previous run is still alive. The first
        /// failure fills WhyCantExecute and returns false, and success leaves it empty.
        /// </summary>
        public virtual bool CanExecute()
        {
            WhyCantExecute = "";
            foreach (CalcProperty c in ExecutionParameters)
            {
                if (c.Required && c.Value == null)
                {
                    WhyCantExecute = "Required parameter '" + c.Key + "' is undefined";
                    return false;
                }
            }

            var theApplication = VerifyExecutableName(APPLICATION);
            if (!File.Exists(theApplication) && !File.Exists(Path.Combine(StartupDirectory(), theApplication)))
            {
                WhyCantExecute = "Executable not found.";
                return false;
            }

            if (_process != null && _process.HasExited == false)
            {
                WhyCantExecute = "Already running.";
                return false;
            }
            return true;
        }

        public bool Execute()
        {
            // Short-circuits, so nothing is started, and no startup file is written, unless
            // CanExecute passes.
            return CanExecute() && StartCalculationInBackground();
        }

        public bool IsRunning()
        {
            return _process != null && (_process.HasExited == false);
        }

        /// <summary>
        /// Any exception from the check or the kill is swallowed, so calling this on a finished or
        /// never started run has no effect.
        /// </summary>
        public void Kill()
        {
            try
            {
                if (_process != null && _process.HasExited == false)
                    _process.Kill();
            }
            catch { }
        }

        /// <summary>
        /// If true any output with StdErr format will resend as OutputDataReceived; else this kind of output will be ignored. Default is false.
        /// </summary>
        public Boolean EchoStdErr { get; set; }

        /// <summary>
        /// Arguments is called here, so a new startup file is written on each start. In debug mode
        /// the file is opened once in notepad.exe and the flag is reset, so the next start runs the
        /// service. Progress is reported as 0 before Start and 5 once the process is seen alive.
        /// </summary>
        private bool StartCalculationInBackground()
        {
            if (RunRuleServiceInShell)
            {
                return StartCalculationInBackgroundShell();
            }
            startUpXmlFileName = Arguments();

            _process = new Process();
            if (DebugStartUpToNotepad == true)
            {
                _process.StartInfo.FileName = "notepad.exe";
                _process.StartInfo.Arguments = startUpXmlFileName;
                DebugStartUpToNotepad = false;      // Only do it once
            }
            else
            {
                _process.StartInfo.FileName = Path.Combine(StartupDirectory(), VerifyExecutableName(APPLICATION));
                _process.StartInfo.Arguments = startUpXmlFileName + " " + _cryptKey;
            }
            _process.StartInfo.WorkingDirectory = StartupDirectory();

            // Needed for Exited to be raised, which is the only place the result is collected and
            // _process is released.
            _process.EnableRaisingEvents = true;

            // UseShellExecute must be false for standard streams to be redirected; CreateNoWindow
            // hides the console.
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.RedirectStandardInput = true;
            _process.StartInfo.RedirectStandardOutput = true;
            _process.StartInfo.RedirectStandardError = true;

            _process.Exited += new System.EventHandler(process_Exited);
            _process.OutputDataReceived += new DataReceivedEventHandler(_process_OutputDataReceived);
            _process.ErrorDataReceived += new DataReceivedEventHandler(_process_StdErrDataReceived);
            bool retValue = false;
            try
            {
                NotifyProgressChanged(new CalcProgressEvent(0, "Starting"));

                retValue = _process.Start();

                // The asynchronous readers start only while the process is alive. If it has
                // already exited, no output is read and the 5 percent step is not reported.
                // Closing standard input tells the child that no input will come.
                if (_process != null && _process.HasExited == false)
                {
                    _process.StandardInput.Close();
                    _process.BeginOutputReadLine();
                    _process.BeginErrorReadLine();

                    NotifyProgressChanged(new CalcProgressEvent(5, "Running"));
                }
            }
            catch (Exception e) // Just to be sure $ $ $ $
            {
                retValue = false;
                _process = null;
                WhyCantExecute = e.Message;

                NotifyDoneRecalc(new CalcResultEvent((int)RTEventMessageType.LFail, e.Message, new LMessage[] { }));
            }
            return retValue;
        }
        /// <summary>
        /// Used when RunRuleServiceInShell is set. It builds the same command line but redirects no
        /// streams, so no progress lines are parsed and the only reports are 0 and 5. It waits 100
        /// ms after Start before reporting Running, whether or not the process is still alive.
        /// </summary>
        private bool StartCalculationInBackgroundShell()
        {
            startUpXmlFileName = Arguments();

            _process = new Process();
            if (DebugStartUpToNotepad == true)
            {
                _process.StartInfo.FileName = "notepad.exe";
                _process.StartInfo.Arguments = startUpXmlFileName;
                DebugStartUpToNotepad = false;      // Only do it once
            }
            else
            {
                _process.StartInfo.FileName = Path.Combine(StartupDirectory(), VerifyExecutableName(APPLICATION));
                _process.StartInfo.Arguments = startUpXmlFileName + " " + _cryptKey;
            }

            _process.StartInfo.WorkingDirectory = StartupDirectory();

            _process.EnableRaisingEvents = true;

            _process.Exited += new System.EventHandler(process_Exited);
            bool retValue = false;
            try
            {
                NotifyProgressChanged(new CalcProgressEvent(0, "Starting"));

                retValue = _process.Start();
                Thread.Sleep(100);      // delay 0,1 s before checking last export...
                NotifyProgressChanged(new CalcProgressEvent(5, "Running"));
            }
            catch (Exception e) // Just to be sure $ $ $ $
            {
                retValue = false;
                _process = null;
                WhyCantExecute = e.Message;

                NotifyDoneRecalc(new CalcResultEvent((int)RTEventMessageType.LFail, e.Message, new LMessage[] { }));
            }
            return retValue;
        }



        /// <summary>
        /// Progress lines are parsed only when something listens to ProgressChanged. Otherwise
        /// every line, including blank or null ones, is forwarded unchanged to OutputDataReceived.
        /// When there is a listener, blank lines are dropped and every non-blank line, progress or
        /// not, is forwarded after parsing.
        /// </summary>
        void _process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (IsProgressChangedInUse)
            {
                if (!String.IsNullOrWhiteSpace(e.Data))
                {
                    string theData = e.Data;
                    // Two forms follow the nine-character prefix: Progress(step,total)text, which
                    // is scaled, and Progress(value)text, which is reported as given. In both, the
                    // trimmed text after the first closing parenthesis becomes the event's Info.
                    if (theData.StartsWith("Progress(", StringComparison.InvariantCultureIgnoreCase))
                    {
                        int commaPos = theData.IndexOf(',');
                        int parenthePos = theData.IndexOf(')');
                        if (parenthePos > 0)
                        {
                            string txt = theData.Substring(parenthePos + 1).Trim();
                            if (commaPos > 0)
                            {
                                // <step>','<total>
                                double theStep;
                                double theTotal;
                                if (Double.TryParse(theData.Substring(9, commaPos - 9), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out theStep))
                                {
                                    if (Double.TryParse(theData.Substring(commaPos + 1, parenthePos - commaPos - 1), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out theTotal))
                                    {
                                        if (theTotal > 0.0)
                                        {
                                            // Maps step/total onto the range above the initial 5
                                            // percent. For Progress(3,4) Meshing: 5 + 0.75 * 95 =
                                            // 76.25, truncated to 76, with Info "Meshing". A total
                                            // of zero or less reports nothing.
                                            NotifyProgressChanged(new CalcProgressEvent((int)(5.0 + theStep / theTotal * 95.0), txt));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Direct value
                                int value;
                                // For Progress(40)Solving the text between offset 9 and the
                                // parenthesis is "40", so 40 is reported without scaling; a
                                // non-integer value reports nothing.
                                if (Int32.TryParse(theData.Substring(9, parenthePos - 9), out value))
                                {
                                    NotifyProgressChanged(new CalcProgressEvent(value, txt));
                                }
                            }
                        }
                    }

                    if (OutputDataReceived != null)
                    {
                        OutputDataReceived(this, e);
                    }
                }

            }
            else
            {
                if (OutputDataReceived != null)
                {
                    OutputDataReceived(this, e);
                }
            }
        }
        /// <summary>
        /// Error output is forwarded through the same OutputDataReceived event only when EchoStdErr
        /// is set, and blank lines are dropped.
        /// </summary>
        void _process_StdErrDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (EchoStdErr)
            {
                if (!String.IsNullOrWhiteSpace(e.Data))
                {
                    if (OutputDataReceived != null)
                    {
                        OutputDataReceived(this, e);
                    }
                }
            }
        }


        /// <summary>
        /// Runs when the process ends. It reads the exit code, disposes the process and clears
        /// _process, then builds the result from the startup file: status and description from the
        /// file's result, messages from its log. Exit codes 1 and 2 add license errors, and any
        /// other code that differs from LOK adds a generic termination message. A missing file
        /// gives LFail with a missing-file message. Exceptions in the file handling are swallowed,
        /// so DoneCalculation is still raised after them.
        /// </summary>
        private void process_Exited(object sender, System.EventArgs e)
        {
            Int32 exitCode = 0;
            TimeSpan elapsedTime = new TimeSpan(0);
            string msg = "";
            int msgType = 0;
            List<LMessage> msgList = new List<LMessage>();

            // Get information to determine success or failure
            if (_process != null)
            {
                _process.Exited -= new System.EventHandler(process_Exited);

                exitCode = _process.ExitCode;
                elapsedTime = _process.StartTime - _process.ExitTime;

                if (_process.HasExited == true)
                {
                    _process.Dispose();
                }
                else
                {
                    // Process hasn't exited apperently - try with a kill...
                    _process.Kill();
                }
                _process = null;
            }
            // Load StartUp XML file if possible/known
            string theStartUpFileName;

            // Arguments wraps a path that contains a space in double quotes; both quotes are
            // removed here so File.Exists and File.Delete get a plain path.
            if (startUpXmlFileName.StartsWith("\"") && startUpXmlFileName.EndsWith("\"") == true)
            {
                theStartUpFileName = startUpXmlFileName.Substring(1, startUpXmlFileName.Length - 2);
            }
            else
            {
                theStartUpFileName = startUpXmlFileName;
            }

            try
            {
                if (String.IsNullOrWhiteSpace(theStartUpFileName) == false && File.Exists(theStartUpFileName) == true)
                {
                    var startUpManager = new StartUpUtility();
                    string theFileErrMessage;
                    if (startUpManager.LoadStartupXML(theStartUpFileName, out theFileErrMessage) == true)
                    {
                        msgList.AddRange(startUpManager.GetMessageLog());
                        // GetResult overwrites msgType and msg with the values stored in the file;
                        // only if it fails are they replaced with LFail here.
                        if (startUpManager.GetResult(ref msgType, ref msg) == false)
                        {
                            msgType = (int)RTEventMessageType.LFail;
                            msg = "Can't get status from calculations. Fail to get result from StartUp file.";
                        }
                    }
                    else
                    {
                        msgType = (int)RTEventMessageType.LFail;
                        msg = "Can't get status from calculations. Fail to load StartUp file.";
                        if (!String.IsNullOrWhiteSpace(theFileErrMessage))
                        {
                            msgList.Add(new LMessage(theFileErrMessage));
                        }
                    }

                    // Add exit message...
                    if (exitCode == 1)
                    {
                        msgList.Add(new LMessage(
                            (int)RTEventMessageType.LError,
                            "Program terminated with exit code " + exitCode.ToString(),
                            "No valid license found."));
                    }
                    else if (exitCode == 2)
                    {
                        msgList.Add(new LMessage(
                            (int)RTEventMessageType.LError,
                            "Program terminated with exit code " + exitCode.ToString(),
                            "License check failed."));
                    }
                    else if (exitCode != (int)RTEventMessageType.LOK)
                    {
                        msgList.Add(new LMessage("Program terminated abnormal with exit code " + exitCode.ToString()));
                    }

                    // Delete File
                    File.Delete(theStartUpFileName);
                }
                else
                {
                    msgType = (int)RTEventMessageType.LFail;
                    msg = "Can't confirm proper execution.";
                    msgList.Add(new LMessage((int)RTEventMessageType.LError,
                            "Can't confirm proper execution.",
                            "Missing file: '" + theStartUpFileName + "'"));
                }
            }
            catch { }
            // Signal done...
            NotifyDoneRecalc(new CalcResultEvent(msgType, msg, msgList.ToArray()));
        }
    }
}
