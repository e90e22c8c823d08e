/*
 * Starts one external executable at a time and reports whether it is still alive. Start checks the
 * held Process: if that process has not exited it only prints a notice, otherwise it drops the
 * handle and launches a new one from ExecutablePath, Arguments and StartupDirectory. A false
 * return from Process.Start is printed, and an exception is logged and clears the handle, so
 * IsRunning then reports false.
 */
using System;
using System.Diagnostics;
using GALDALOR.Commons.Plugin.Service;
using System.Reflection;


namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model
{
    class ProcessRunner
    {
        Process _process;
        public string ExecutablePath { get; set; }
        public string StartupDirectory { get; set; }
        public string Arguments { get; set; }

        public void Start()
        {
            try
            {
                // An exited process is discarded so that a new one can be launched in its place.
                if (_process != null)
                {
                    if (!_process.HasExited)
                    {
                        Console.WriteLine("Process is already running");
                        return;
                    }
                    _process = null;
                }

                string errorMsg = OpenProcessWithArgument(ExecutablePath, Arguments, StartupDirectory);
                if (!string.IsNullOrWhiteSpace(errorMsg))
                    Console.WriteLine(errorMsg);
               
             }
             catch (Exception exception)
             {
                LogService.Error("Fail to open analysis.", MethodBase.GetCurrentMethod(), exception);
                _process = null;
            }
        }
        public bool IsRunning
        {
            get
            {
                // True only while a handle is held and that process has not exited.
                return (_process != null && !_process.HasExited);
            }
        }

        private string OpenProcessWithArgument(string executable, string arguments, string startupDirectory)
        {
            var returnMessage = "";

            // The handle is stored before Start so IsRunning and the running check see it; it is
            // cleared again if Start returns false.
            _process = new Process();
            // Arguments and working directory are set only when they are not blank, leaving the
            // Process defaults otherwise.
            if (!string.IsNullOrWhiteSpace(arguments))
                _process.StartInfo.Arguments = arguments;

            _process.StartInfo.FileName = executable;
            if (!string.IsNullOrWhiteSpace(startupDirectory))
                _process.StartInfo.WorkingDirectory = startupDirectory;

            // The Exited handler is attached before Start; its body is empty.
            _process.Exited += _process_Exited;

            bool isOK = _process.Start();
            if (isOK == false)
            {
                returnMessage = "Unable to start process";
                _process = null;
            }

            return returnMessage;
        }

        void _process_Exited(object sender, EventArgs e)
        {
         
        }
    }
}
