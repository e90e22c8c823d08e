/*
 * Runs an external Sesam application as a task step and reports its life cycle through the scope.
 * ExecuteTask resolves the executable (through FindExecutable unless SkipApplicationFind is set)
 * and checks the file and working directory. It then starts the process and polls it every
 * UpdateInterval milliseconds for abort requests, progress and status. After exit it calls
 * OnApplicationExit and then compares the exit code with ExpectedReturnCode. Subclasses change the
 * run through the virtual hooks and the message templates.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GALDALOR.ApplicationVersionManager.Core;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    /// <summary>
    /// Base class for Sesam executable task.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType]
    public class SesamExecutableTask<TContext> :
        ExecutableTaskBase<TContext> where TContext : SesamExecutableContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SesamExecutableTask{TContext}"/> class.
        /// </summary>
        public SesamExecutableTask()
        {
            // Defaults: the exit code is checked, the executable is located by the version
            // searcher, the shell starts it, polling is once a second and the window is hidden.
            IgnoreApplicationExitCode = false;
            SkipApplicationFind = false;
            UseShellExecute = true;

            UpdateInterval = 1000;
            // Message templates are formatted with {0} the context name, {1} the application, {2}
            // the executable path or working directory and {3} the exit code; some calls pass null
            // for {2}.
            ExecutableNotFoundMessage = "The {1} executable was not found.";
            WorkingDirectoryNotFoundMessage = "The working directory {2} does not exist";
            ExecutionStartingMessage = "Starting {0}.";
            ExecutionStartedTraceMessage = "Executing {0} ({2})";
            ExecutingMessage = "Executing {0}.";
            ExecutionCompletedMessage = "Completed.";
            ExecutionFailedMessage = "Terminated with exit code: {3}; {2}.";
            AbortedMessage = "Execution aborted.";

            TaskWindowStyle = ProcessWindowStyle.Hidden;
        }

        public string AbortedMessage { get; set; }
        public string Application { get; set; }
        public string DefaultExecutableName { get; set; }
        public string ExecutableNotFoundMessage { get; set; }
        public string ExecutingMessage { get; set; }
        public string ExecutionCompletedMessage { get; set; }
        public string ExecutionFailedMessage { get; set; }
        public string ExecutionStartedTraceMessage { get; set; }
        public string ExecutionStartingMessage { get; set; }
        /// <summary>
        /// Exit code counted as success; it defaults to 0.
        /// </summary>
        public int ExpectedReturnCode { get; set; }

        /// <summary>
        /// Gets or sets if the return code of the application should be ignored.
        /// </summary>
        /// <value><c>true</c> if the the return code and any errors should be ignored otherwise, <c>false</c></value>
        public bool IgnoreApplicationExitCode { get; set; }

        public string Platform { get; set; }
        public string RequiredVersion { get; set; }

        /// <summary>
        /// Gets or sets if the task should skip searching for a specific version of a application.
        /// </summary>
        /// <value><c>true</c> if the application is known a priori instead of searching for a specific one nitherwise, <c>false</c></value>
        public bool SkipApplicationFind { get; set; }

        public int UpdateInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the operating system shell to execute the executable. 
        /// </summary>
        /// <value><c>true</c> if the process should be started using the shell otherwise, <c>false</c></value>
        public bool UseShellExecute { get; set; }

        public string WorkingDirectoryNotFoundMessage { get; set; }

        public ProcessWindowStyle TaskWindowStyle { get; set; }

        protected override void ExecuteTask(IScope scope, TContext context)
        {
            if (scope == null)
                throw new NullReferenceException("Scope not specified.");

            if (context == null)
                throw new NullReferenceException("Context not specified.");

            // Application must be set before this runs, usually by the subclass constructor.
            if (Application == null)
                throw new ApplicationException("Application not specified.");

            string executablePath;

            if (!SkipApplicationFind)
            {
                try
                {
                    // A null result from the searcher is turned into an exception, so it takes the
                    // same faulted path as a searcher failure.
                    executablePath = FindExecutable(Application, RequiredVersion, Platform, DefaultExecutableName);

                    if (executablePath == null)
                        throw new ApplicationException(string.Format(
                            ExecutableNotFoundMessage, context.Name, Application, null));
                }
                catch (Exception e)
                {
                    // The scope shows the fault and its message before the exception is rethrown.
                    scope.State = TaskProgressEventType.TaskFaulted;
                    scope.Status = e.Message;
                    scope.Update();

                    throw;
                }
            }
            else
            {
                // With the search skipped, DefaultExecutableName is used as the path itself and
                // must then name an existing file.
                executablePath = DefaultExecutableName;
            }

           
            // These checks throw without marking the scope faulted, unlike the search failure
            // above.
            if (!File.Exists(executablePath))
                throw new ArgumentException(
                    string.Format(ExecutableNotFoundMessage, context.Name, Application, executablePath));
            if (!Directory.Exists(context.WorkingDirectory))
                throw new ArgumentException(string.Format(WorkingDirectoryNotFoundMessage, context.Name,
                                                           Application, context.WorkingDirectory));


            scope.Status = string.Format(ExecutionStartingMessage, context.Name, Application, executablePath);
            scope.Update();

            // The process runs in the context's working directory with the task's window style and
            // shell mode. The arguments are passed as the context's single string.
            Process process = Process.Start(new ProcessStartInfo(executablePath, context.Arguments)
                                                {
                                                    WorkingDirectory = context.WorkingDirectory,
                                                    WindowStyle = TaskWindowStyle,
                                                    UseShellExecute = UseShellExecute
                                                });

            if (ExecutionStartedTraceMessage != null)
                Trace.WriteLine(string.Format(ExecutionStartedTraceMessage, context.Name,
                                              Application, executablePath));

            var i = 0;
            // Polling continues until the process exits. Each pass first lets the scope raise its
            // suspend or abort exception.
            while (!process.HasExited)
            {
                try
                {
                    scope.CheckIfSuspendOrAbort();
                }
                catch (Exception)
                {
                    // On abort the whole process tree is killed before the scope is marked aborted
                    // and the exception rethrown, so children started by the application are
                    // killed too.
                    ProcessUtilities.KillRecursively(process);

                    scope.State = TaskProgressEventType.TaskAborted;
                    scope.Status = string.Format(AbortedMessage, context.Name, Application, null);
                    scope.Update();
                    throw;
                }

                Thread.Sleep(UpdateInterval);
                i++;

                // Progress and status are read on passes 1 to 10 and then on every fifth pass.
                // With the 1000 ms default, that is each second for ten seconds and then every
                // five seconds.
                if (i%5 == 0 || i < 10)
                {
                    double progress = ReadProgress(context);
                    // Only positive values are reported. The base ReadProgress returns NaN, so
                    // without an override the scope progress is left unchanged.
                    if (progress > 0 && !double.IsNaN(progress))
                    {
                        scope.Progress = progress;
                        scope.Update();
                    }

                    UpdateStatus(scope, context, process);
                }
            }

            // The exit hook runs before the exit code check, so an override can inspect output and
            // throw first, as WadamTask does.
            OnApplicationExit(scope, context, process.ExitCode);
            
            // Success sets progress to 1.0. IgnoreApplicationExitCode lets any exit code count as
            // success.
            if (IgnoreApplicationExitCode || process.ExitCode == ExpectedReturnCode)
            {
                scope.Progress = 1.0;
                scope.Status = string.Format(ExecutionCompletedMessage, context.Name, Application,0);
                scope.Update();
            }
            else
            {
                // The failure text carries the executable path as {2} and the exit code as {3},
                // and becomes the SesamException message.
                string errorString = string.Format(ExecutionFailedMessage, context.Name,
                                          Application, executablePath, process.ExitCode);

                scope.Status = errorString;
                scope.Update();
                throw new SesamException(errorString);
            }

        }

        /// <summary>
        /// Finds the path of the task's executable.
        /// </summary>
        /// <param name="applicationName">Name of the application.</param>
        /// <param name="requiredVersion">Required version</param>
        /// <param name="platform">Required platform</param>
        /// <param name="defaultExeName">Name of the default exe.</param>
        /// <returns>The path of the executable.</returns>
        protected virtual string FindExecutable(string applicationName, string requiredVersion,
                                                string platform, string defaultExeName)
        {
            // Delegates to the shared version searcher; a null path means no match and is reported
            // by ExecuteTask.
            return AppVersionServiceLocator.Default.AppVersionSearcher.GetExecutablePath(applicationName, requiredVersion,
                                                                             platform, defaultExeName);
        }


        /// <summary>
        /// Called once after the process exits and before the exit code is judged; the base does
        /// nothing.
        /// </summary>
        protected virtual void OnApplicationExit(IScope scope, TContext context, int exitCode)
        {
        }

        /// <summary>
        /// Called while the process runs. It should return the completed fraction; NaN and values
        /// at or below zero are not reported.
        /// </summary>
        protected virtual double ReadProgress(TContext context)
        {
            return double.NaN;
        }

        /// <summary>
        /// Formats ExecutingMessage with the context name and application, and calls scope.Update
        /// only when the text differs from the current status.
        /// </summary>
        protected virtual void UpdateStatus(IScope scope, TContext context, Process process)
        {
            string status = string.Format(ExecutingMessage, context.Name, Application, null);
            if (scope.Status != status)
            {
                scope.Status = status;
                scope.Update();
            }
        }
    }
}
