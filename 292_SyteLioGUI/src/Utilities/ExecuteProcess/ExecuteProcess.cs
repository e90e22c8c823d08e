/*
 * Starts the solver executable from the installation folder on a background thread. The analysis
 * name is its argument and modelFilePath is its working directory. Each line the solver prints is
 * logged as info, so it reaches the user's message list.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using SyteLio.GUI.Logging;

namespace SyteLio.GUI.Utilities.ExecuteProcess
{
    /// <summary>
    /// Runs the solver on a saved model in a background thread, logging its output lines.
    /// </summary>
    public static class ExecuteProcess
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ExecuteProcess));

        public static string SolverFilePath
        {
            get { return Path.Combine(GlobalConstants.InstallationFolder, "Remus.exe"); }
        }

        public static Thread Execute(string analysisName, string modelFilePath)
        {
            // A background thread doesn't keep the application alive on exit; the returned thread
            // lets the caller wait for the run.
            var thread = new Thread(() => Run(analysisName, modelFilePath)) { IsBackground = true };
            thread.Start();
            return thread;
        }

        private static void Run(string analysisName, string modelFilePath)
        {
            var startInfo = new ProcessStartInfo(SolverFilePath, analysisName)
            {
                WorkingDirectory = modelFilePath,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };
            try
            {
                logger.Info("Solver started for \"{0}\".", analysisName);
                using (Process process = Process.Start(startInfo))
                {
                    string line;
                    // Output is read to end of stream before WaitForExit, because waiting first
                    // can deadlock once the redirected output buffer fills.
                    while ((line = process.StandardOutput.ReadLine()) != null)
                        logger.Info(line);
                    process.WaitForExit();
                    logger.Info("Solver finished with exit code {0}.", process.ExitCode);
                }
            }
            catch (System.Exception e)
            {
                // Failures such as an unstartable executable are logged here instead of escaping,
                // since an unhandled exception on this thread would end the process. The message
                // detail goes to the trace only.
                logger.Error("An error occured running the solver.");
                logger.Trace(e.Message);
            }
        }
    }
}
