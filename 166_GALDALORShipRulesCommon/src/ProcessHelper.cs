/*
 * Starts or reuses external processes by name, closes them, and opens Explorer on a folder.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace GALDALOR.ShipRules.Common
{
    public class ProcessHelper
    {
        /// <summary>
        /// Reuses the first running process with this name. A new one is started from the executing
        /// assembly's folder only when newProcess is still null after the search, so a non-null
        /// value passed in is kept. After starting, it waits 1 s and then up to 10 s for the
        /// process to become idle for input.
        /// </summary>
        public static void StartProcess(string processName, ref Process newProcess)
        {
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName == processName)
                {
                    newProcess = p;
                    break;
                }
            }

            if (newProcess == null)
            {
                string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Process application = new Process();
                application.StartInfo.FileName = location + "/" + processName + ".exe";
                application.StartInfo.UseShellExecute = false;
                newProcess = application;
                application.Start();
                Thread.Sleep(1000);
                application.WaitForInputIdle(10000);
            }
        }

        public static void TerminateProcess(Process process)
        {
            // Asks the main window to close, then kills the process if it has not exited when
            // HasExited is checked, which happens right away.
            process.CloseMainWindow();
            if (!(process.HasExited))
                process.Kill();
        }

        public static void StartExplorer(string startupDir)
        {
            Process explorerProcess = new Process();
            ProcessStartInfo internalStartInfo = new ProcessStartInfo("explorer.exe", /*args*/startupDir);
            internalStartInfo.UseShellExecute = false;
            internalStartInfo.WorkingDirectory = startupDir;
            explorerProcess.StartInfo = internalStartInfo;

            explorerProcess.Start();
        }
    }
}
