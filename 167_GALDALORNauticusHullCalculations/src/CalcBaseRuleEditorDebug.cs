/*
 * Launches the rule editor executable as a separate process and reports when it ends. CanExecute
 * checks the required parameters, the executable's presence and that no earlier process is still
 * running; Execute then starts the process with Arguments, which is an empty string unless
 * overridden. The started process is kept in _process until its Exited handler raises
 * DoneCalculation with a null argument and releases it. IsRunning and Kill therefore act only
 * between a successful start and the exit.
 */
namespace GALDALOR.Nauticus.Hull.Calculations
{
    using GALDALOR.Nauticus.Hull.Basis;
    using System.Diagnostics;
    using System.IO;

    public class CalcBaseRuleEditorDebug : CalcBase, ICalc
    {
        protected const string APPLICATION = "GALDALOR.ShipRules.RuleEditor.exe";

        protected Process _process;

        public CalcBaseRuleEditorDebug()
        {
            ExecutionParameters = new ParameterCollection();
        }

        protected virtual string Arguments()
        {
            return "";
        }

        public ParameterCollection ExecutionParameters { get; set; }

        public string WhyCantExecute { get; protected set; }

        /// <summary>
        /// Stops at the first required parameter whose value is null and names its key in
        /// WhyCantExecute. The executable is accepted either under its name as given or under
        /// StartupDirectory.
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
        public virtual bool Execute()
        {
            if (CanExecute())
            {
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

        public void Kill()
        {
            if (_process != null && _process.HasExited == false)
            {
                _process.Kill();
            }
        }

        /// <summary>
        /// The process is stored in _process and given its Exited handler only after Start
        /// succeeds. If Start returns false, the method just returns false. If starting throws, the
        /// unstarted process is disposed and DoneCalculation receives an LFail result carrying the
        /// exception text.
        /// </summary>
        private bool StartCalculationInBackground()
        {
            string theApplication = VerifyExecutableName(APPLICATION);
            Process RuleEditor = new Process();

            RuleEditor.StartInfo.FileName = theApplication;
            RuleEditor.StartInfo.Arguments = Arguments();
            RuleEditor.StartInfo.WorkingDirectory = StartupDirectory();

            // Without this the Exited event is not raised, and _process would never be released.
            RuleEditor.EnableRaisingEvents = true;
            try
            {
                if (RuleEditor.Start())
                {
                    _process = RuleEditor;
                    _process.Exited += new System.EventHandler(process_Exited);

                    // _process will be set to null when the process exits
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                WhyCantExecute = ex.Message;
                // Failure to start? Make sure it's really done
                RuleEditor.Dispose();
                NotifyDoneRecalc(new CalcResultEvent((int)RTEventMessageType.LFail, ex.Message, new LMessage[] { }));
            }
            return false;
        }

        /// <summary>
        /// Unhooks the handler and disposes the process before clearing _process, so a later
        /// CanExecute or IsRunning sees nothing running.
        /// </summary>
        private void process_Exited(object sender, System.EventArgs e)
        {
            // Signal done...
            NotifyDoneRecalc(null);

            // We need to check if we should or shouldn't keep the process variable
            if (_process != null)
            {
                // Release Exit event and output text reader!
                _process.Exited -= new System.EventHandler(process_Exited);
                _process.Dispose();
                _process = null;
            }
        }
    }
}
