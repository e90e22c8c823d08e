/*
 * Runs the APPLICATION executable in the background with a startup XML file and reports progress
 * and completion through the base events. CanExecute checks parameters, the executable and any
 * still running process. Execute creates the vessel's report directory and starts the process, and
 * the Exited handler reads the result from the startup file, deletes it and raises
 * DoneCalculation. Output is not redirected, so progress is reported only as 0 and 5. Derived
 * classes supply Arguments and can hook OnHasStarted and OnHasEnded.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    public abstract class CalcBaseSectSca : CalcBase, ICalc
    {
        protected const string APPLICATION = "PilotW32.exe";

        protected Process _process;

        private string startUpXmlFileName;

        public CalcBaseSectSca()
        {
            ExecutionParameters = new ParameterCollection();
        }

        public string WhyCantExecute { get; protected set; }
        public ParameterCollection ExecutionParameters { get; set; }

        protected abstract string Arguments();

        /// <summary>
        /// The first required parameter with a null value fails the check, then a missing
        /// executable, looked for as given and under StartupDirectory, then a previous process that
        /// has not exited.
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


            string theApplication = VerifyExecutableName(APPLICATION);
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

        /// <summary>
        /// The report directory is created only when a VesselId parameter is registered; any error
        /// while creating it is ignored and the start goes ahead.
        /// </summary>
        public virtual bool Execute()
        {
            if (CanExecute())
            {
                //
                // Create the Report directory first to avoid problems in latter steps
                //
                if (ExecutionParameters.ContainsKey("VesselId"))
                {
                    try
                    {
                        var reportDir = new DirectoryInfo(HullPath.ReportDir((string)ExecutionParameters["VesselId"].Value));
                        if (!reportDir.Exists)
                        {
                            reportDir.Create();
                        }
                    }
                    catch { }
                }

                return StartCalculationInBackground();
            }
            return false;
        }

        public bool IsRunning()
        {
            if (_process != null && _process.HasExited == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception from the kill is swallowed; nothing happens if no process is alive.
        /// </summary>
        public void Kill()
        {
            if (_process != null && _process.HasExited == false)
            {
                try
                {
                    _process.Kill();
                }
                catch { }
            }
        }

        /// <summary>
        /// If true any output with StdErr format will resend as OutputDataReceived; else this kind of output will be ignored. Default is false.
        /// </summary>
        public Boolean EchoStdErr { get; set; }

        /// <summary>
        /// The startup path follows a /STARTUP= switch instead of being passed as a bare argument.
        /// In debug mode the file is opened once in notepad.exe and the flag is reset.
        /// </summary>
        private bool StartCalculationInBackground()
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
                _process.StartInfo.Arguments = "/STARTUP=" + startUpXmlFileName;
            }
            _process.StartInfo.WorkingDirectory = StartupDirectory();

            _process.EnableRaisingEvents = true;

            _process.Exited += new System.EventHandler(process_Exited);
            bool retValue = false;
            try
            {
                NotifyProgressChanged(new CalcProgressEvent(0, "Starting"));

                retValue = _process.Start();

                // OnHasStarted is called only if the process is still alive 100 ms after Start.
                // The 5 percent Running report is sent either way once Start returns without
                // throwing.
                Thread.Sleep(100);      // delay 0,1 s before checking last export...

                if (_process != null && _process.HasExited == false)
                {
                    OnHasStarted();
                }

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
        /// Handles the result like the rule service runner, with three differences. A load failure
        /// also adds its text to the message log. When the file's result was read and the first
        /// logged message starts with the no-cross-section text, the status becomes LError. Any
        /// exit code other than LOK adds one generic message, and codes 1 and 2 get no special
        /// text.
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
                        if (startUpManager.GetResult(ref msgType, ref msg) == false)
                        {
                            msgType = (int)RTEventMessageType.LFail;
                            msg = "Can't get status from calculations. Fail to get result from StartUp file.";
                        }
                        else if (msgList.Count > 0)
                        {
                            // Only the first log entry is checked, and msg keeps the description
                            // read from the file.
                            if (msgList[0].Message.StartsWith("No cross section found at specified position."))
                            {
                                msgType = (int)RTEventMessageType.LError;
                            }
                        }
                    }
                    else
                    {
                        msgType = (int)RTEventMessageType.LFail;
                        msg = "Can't get status from calculations. Fail to load StartUp file.";
                        msgList.Add(new LMessage("Can't get status from calculations. Fail to load StartUp file."));
                        if (!String.IsNullOrWhiteSpace(theFileErrMessage))
                        {
                            msgList.Add(new LMessage(theFileErrMessage));
                        }
                    }
                    // Add exit message
                    if (exitCode != (int)RTEventMessageType.LOK)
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
            // OnHasEnded gets true only when msgType is 1, one of the values CalcResultEvent
            // treats as non-error, and it runs before DoneCalculation is raised.
            OnHasEnded(msgType == 1);
            
            // Signal done...
            NotifyDoneRecalc(new CalcResultEvent(msgType, msg, msgList.ToArray()));
        }

        /// <summary>
        /// Called only when the process was still alive after the 100 ms pause in
        /// StartCalculationInBackground.
        /// </summary>
        protected virtual void OnHasStarted()
        {
        }

        protected virtual void OnHasEnded(bool ok)
        {
        }
    }
}
