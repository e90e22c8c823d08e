namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// How a program is started by <see cref="ProcessConfigExtensions.StartProcess"/>.
    /// </summary>
    public class ProcessConfig
    {
        public string ExecutablePath { get; set; }

        public string WorkingDirectory { get; set; }

        /// <summary>
        /// The arguments, each passed as one (quoted when it holds a space).
        /// </summary>
        public string[] Arguments { get; set; }

        /// <summary>
        /// Waits for the program to exit before StartProcess returns.
        /// </summary>
        public bool RunSynchronously { get; set; }

        public ProcessWindowStyle WindowStyle { get; set; }

        public bool UseShellExecute { get; set; }

        public bool CreateNoWindow { get; set; }

        /// <summary>
        /// The program is to end before the application does; kept for the host to act on.
        /// </summary>
        public bool MustExitBeforeAppCloses { get; set; }

        /// <summary>
        /// Called (on a worker thread) when the program has exited.
        /// </summary>
        public Action<ProcessExitEventArgs> OnProcessExit { get; set; }
    }

    public class ProcessExitEventArgs : EventArgs
    {
        public ProcessExitEventArgs(int exitCode)
        {
            ExitCode = exitCode;
        }

        public int ExitCode { get; private set; }
    }

    public static class ProcessConfigExtensions
    {
        /// <summary>
        /// Starts the program through the service; null when nothing was started.
        /// </summary>
        public static IProcess StartProcess(this IProcessService processService, ProcessConfig config)
        {
            var arguments = string.Join(" ", (config.Arguments ?? new string[0]).Select(a => a.Contains(" ") ? "\"" + a + "\"" : a));
            var startInfo = new ProcessStartInfo(config.ExecutablePath, arguments)
            {
                WorkingDirectory = config.WorkingDirectory ?? string.Empty,
                WindowStyle = config.WindowStyle,
                UseShellExecute = config.UseShellExecute,
                CreateNoWindow = config.CreateNoWindow
            };
            var process = processService.Start(startInfo);
            if (process == null)
            {
                return null;
            }

            if (config.RunSynchronously)
            {
                WaitForExit(process);
                config.OnProcessExit?.Invoke(new ProcessExitEventArgs(process.ExitCode));
            }
            else if (config.OnProcessExit != null)
            {
                Task.Run(() =>
                {
                    WaitForExit(process);
                    config.OnProcessExit(new ProcessExitEventArgs(process.ExitCode));
                });
            }

            return process;
        }

        /// <summary>
        /// A service for starting programs from the workspace.
        /// </summary>
        public static IProcessService GetProcessService(this IWorkspace workspace)
        {
            return new ProcessService();
        }

        private static void WaitForExit(IProcess process)
        {
            while (!process.HasExited)
            {
                Thread.Sleep(100);
            }
        }
    }
}
