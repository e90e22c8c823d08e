namespace GALDALOR.Sesam.Commons.ExecutionModel {
  using OBBEBEX.One.TaskExecution.ExecutionModel;

  using OBBEBEX.One.Log;

  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Xml.Serialization;

  [Serializable]
  [XmlType]
  public class SesamExecutableTask<TContext> : ExecutableTaskBase<TContext>
    where TContext : SesamExecutableContext {
    #region methods
    /// <summary>
    /// Resolves the executable, checks the working directory, then runs the process until it exits
    /// or TerminateWhen fires. Every failure is reported through scope instead of being thrown.
    /// </summary>
    protected override void ExecuteTask(IScope scope, TContext context) {
      string executable;
      // With no Application set, DefaultExecutableName is used as given, without a search.
      if (this.Application == null) {
        executable = this.DefaultExecutableName;
        if (executable == null) {
          this.OnApplicationExecutableNotFound(
            scope, context, this.DefaultExecutableName);
          return;
        }
      }
      else {
        executable = this.FindExecutable(
          this.Application,
          this.RequiredVersion,
          this.Platform,
          this.DefaultExecutableName);
        if (executable == null) {
          this.OnApplicationExecutableNotFound(
            scope, context, this.Application);
          return;
        }
      }
      // A null WorkingDirectory also fails here, because Directory.Exists returns false for null.
      if (!Directory.Exists(this.WorkingDirectory)) {
        if (string.IsNullOrWhiteSpace(this.WorkingDirectoryNotFoundMessage)) {
          scope.Failure(
            "Working directory '{0}' not found.", this.WorkingDirectory ?? "<Undefined>");
        }
        else {
          scope.Failure(
            this.WorkingDirectoryNotFoundMessage + Environment.NewLine +
            "Working directory: " + (this.WorkingDirectory ?? "<Undefined>"));
        }
        return;
      }

      ProcessStartInfo startInfo;
      startInfo = new ProcessStartInfo(
        executable, context.Arguments) {
        CreateNoWindow = this.TaskWindowStyle != ProcessWindowStyle.Normal,
        WindowStyle = this.TaskWindowStyle,
        WorkingDirectory = this.WorkingDirectory
      };
      startInfo.UseShellExecute = this.UseShellExecute;

      scope.VisualStatus = this.ExecutionStartedTraceMessage ??
        (context.Name == null ?
        SesamTerms.ApplicationStarted : (context.Name + " " + SesamTerms.Started));
      scope.CommitChanges(typeof(WorkStatus));
      scope.Trace(
        this.ExecutionStartingMessage,
        this.Application, context.Name,
        startInfo.UseShellExecute, startInfo.WindowStyle);

      Process process;
      bool terminate;
      // The loop runs once in practice, since every path through it sets terminate. No retry
      // happens.
      for (terminate = false; !terminate;) {
        try {
          using (process = new Process { StartInfo = startInfo }) {
            scope.Trace(
              SesamTerms.ApplicationStarting, process.StartInfo.FileName);
            process.Start();
            scope.Trace(
              SesamTerms.ApplicationStarted,
              process.StartInfo.FileName, process.ProcessName, process.Id);

            scope.Status = OperationStatus.Running;
            this.UpdateStatus(scope, context, process);

            // Polls every UpdateInterval ms, calling UpdateStatus after each wait. For example,
            // the default of 1000 gives one status update per second.
            while (!process.HasExited && !terminate) {
              if (this.TerminateWhen != null && this.TerminateWhen(process, context)) {
                terminate = true;
                try {
                  // Kill can throw if the process has already exited. Such errors are ignored.
                  process.Kill();
                }
                catch { }
                break;
              }
              // A zero or negative interval blocks until exit, so no status updates are made.
              if (this.UpdateInterval <= 0) {
                process.WaitForExit();
                break;
              }
              process.WaitForExit(this.UpdateInterval);
              this.UpdateStatus(scope, context, process);
            }
            // After a kill, OnApplicationExit is skipped, so exit handling such as the
            // restart-file move does not run.
            if (!terminate) {
              this.OnApplicationExit(scope, context, process.ExitCode);
            }

            // After a kill the process may not have exited yet, and then no result is reported.
            if (process.HasExited) {
              // TerminateWhen is evaluated again here, so a predicate that now returns true
              // suppresses the failure or completion report.
              if (this.TerminateWhen == null ||
                !this.TerminateWhen(process, context)) {
                // Termination task assigned to the task did not terminate
                if (process.ExitCode != this.ExpectedReturnCode &&
                  !this.IgnoreApplicationExitCode) {
                  scope.Failure(
                    this.ExecutionFailedMessage ??
                    "Application process '{0}' exited with exit code {1}",
                    Path.GetFileNameWithoutExtension(startInfo.FileName), process.ExitCode);
                }
                else {
                  scope.Completed(
                    this.ExecutionCompletedMessage ??
                    "Application '{0}' exited",
                    Path.GetFileNameWithoutExtension(startInfo.FileName));
                }
              }
              scope.Trace(
                "Process '{0}' exited with exit code {1}",
                Path.GetFileNameWithoutExtension(startInfo.FileName), process.ExitCode);
              terminate = true;
            }
          }
        }
        catch (FileNotFoundException) {
          scope.Failure(
            this.ExecutableNotFoundMessage ??
            "Start executable file '{0}' was not found.",
            this.DefaultExecutableName);
          terminate = true;
        }
        catch (Exception e) {
          scope.Error(e);
          terminate = true;
        }
      }
    }

    /// <summary>
    /// Find executable for the application
    /// </summary>
    /// <param name="applicationName"></param>
    /// <param name="requiredVersion"></param>
    /// <param name="platform"></param>
    /// <param name="defaultExeName"></param>
    /// <returns></returns>
    protected virtual string FindExecutable(
      string applicationName, string requiredVersion,
      string platform, string defaultExeName) {
      return FileSystemAnalyzer.FindExecutable(
        applicationName, requiredVersion, platform, defaultExeName);
    }

    /// <summary>
    /// Action to execute when the process foo exits.
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="context"></param>
    /// <param name="exitCode"></param>
    protected virtual void OnApplicationExit(
      IScope scope, TContext context, int exitCode) {
    }

    /// <summary>
    /// Read the current operation progress value
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    protected virtual double ReadProgress(TContext context) {
      return 0;
    }

    /// <summary>
    /// Update status when the task is running (not finished)
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="context"></param>
    /// <param name="process"></param>
    protected virtual void UpdateStatus(
      IScope scope, TContext context, Process process) {
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets the message indicating that the task has been aborted.
    /// </summary>
    public string AbortedMessage { get; set; }

    /// <summary>
    /// Gets the name of the application
    /// </summary>
    public string Application { get; set; }

    /// <summary>
    /// The default executable name.
    /// </summary>
    public string DefaultExecutableName { get; set; }

    /// <summary>
    /// Gets the message indicating that the start executable was not found.
    /// </summary>
    public string ExecutableNotFoundMessage { get; set; }

    /// <summary>
    /// Gets the message indicating that the start operation is starting the application.
    /// </summary>
    public string ExecutingMessage { get; set; }

    /// <summary>
    /// Gets the text to show in the status after a successful execution, might be empty.
    /// </summary>
    public string ExecutionCompletedMessage { get; set; }

    /// <summary>
    /// Gets the message indicating that the process failed. Make sure the string contains one
    /// placeholder to show the exit code of the process.
    /// </summary>
    public string ExecutionFailedMessage { get; set; }

    /// <summary>
    /// Gets the message indicating that the start operation is executing.
    /// </summary>
    public string ExecutionStartedTraceMessage { get; set; }

    /// <summary>
    /// Gets the text to show in the status when the process is about to be started
    /// </summary>
    public string ExecutionStartingMessage { get; set; }

    /// <summary>
    /// Gets the expected exit code from the process. If a different exit code is returned, the operation
    /// will fail.
    /// </summary>
    public int ExpectedReturnCode { get; set; } = 0;
    /// <summary>
    /// Gets a value indicating whether the Sesam Execution System should ignore non-zero
    /// application executable's exit code.
    /// </summary>
    /// <value>
    /// <c>true</c> if the Sesam Execution System should ignore
    /// non-zero application executable's exit code; otherwise, <c>false</c>.
    /// The Task will fail if the application executable will exit with different exit code.
    /// </value>
    public bool IgnoreApplicationExitCode { get; set; } = false;

    /// <summary>
    /// The platform where the executable is running on. Current Sesam platform will be used
    /// if the value is not set.
    /// </summary>
    /// <value>
    /// The platform.
    /// </value>
    public string Platform { get; set; }
    /// <summary>
    /// Gets the required version of the Sesam Application
    /// </summary>
    public string RequiredVersion { get; set; }

    /// <summary>
    /// Gets a value indicating whether the search for the
    /// application executable file should be skipped.
    /// </summary>
    /// <value>
    /// <c>true</c> if the search for the application executable
    /// file should be skipped; otherwise, <c>false</c>.
    /// </value>
    public bool SkipApplicationFind { get; set; } = true;

    /// <summary>
    /// The interval between status updates. No status will be evaluated until
    /// the process exits if this value is zero or negative. Default is 1 000 ms.
    /// </summary>
    /// <value>
    /// The update interval.
    /// </value>
    public int UpdateInterval { get; set; } = 1000;

    /// <summary>
    /// Gets a value indicating whether the task controller should execute process operation
    /// with flag "use shell execute".
    /// </summary>
    /// <value>
    /// <c>true</c> if the task controller should execute process operation with
    /// flag "use shell execute"; otherwise, <c>false</c>.
    /// </value>
    public bool UseShellExecute { get; set; } = true;

    /// <summary>
    /// Gets the message indicating that the working directory is not found
    /// </summary>
    public string WorkingDirectoryNotFoundMessage { get; set; }

    /// <summary>
    /// The Style applied to the process if a window is to be shown
    /// </summary>
    public ProcessWindowStyle TaskWindowStyle { get; set; } = ProcessWindowStyle.Normal;

    /// <summary>
    /// A function returning true if the current operation will
    /// terminate the process independent on the process exit code.
    /// </summary>
    public Func<Process, TContext, bool> TerminateWhen { get; set; }
    #endregion
  }
}
