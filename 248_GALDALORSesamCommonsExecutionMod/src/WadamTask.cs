/*
 * Runs WADAM through the base task and adds checks specific to it. Progress comes from the POTEN
 * log, and the status names the child program that is running. After exit, the WADAM1.LIS listing
 * decides success: input errors or a missing normal end marker mark the scope faulted and throw.
 * Warnings and errors from the listing are written to the trace.
 */
using System;
using System.Diagnostics;
using System.IO;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public class WadamTask : SesamExecutableTask<SesamExecutableContext>
    {
        public WadamTask ()
        {
            Application = "Wadam";
            ExecutionFailedMessage = "Execution failed.";
            InputErrorsDetectedMessage = "Input errors detected.";
        }

        public string InputErrorsDetectedMessage { get; set; }

        /// <summary>
        /// Runs before the base exit code check, so a listing failure is reported even when the
        /// exit code matches.
        /// </summary>
        protected override void OnApplicationExit(IScope scope, SesamExecutableContext context, int exitCode)
        {
            var file = new WadamLisFile(Path.Combine(context.WorkingDirectory, "WADAM1.LIS"));
            foreach (var warning in file.Warnings)
                Trace.WriteLine(warning);

            foreach (var error in file.Errors)
                Trace.WriteLine(error);

            if (file.InputErrorsDetected)
            {
                // Input errors are checked first, so their message takes precedence over the end
                // status message.
                scope.Status = string.Format(InputErrorsDetectedMessage, context.Name, Application, null, exitCode);
                scope.State = TaskProgressEventType.TaskFaulted;
                scope.Update();
                throw new SesamException(scope.Status);
            }

            if (file.Status != WadamLisFile.ExecutionStatus.ProgramNormalEnd)
            {
                scope.Status = string.Format(ExecutionFailedMessage, context.Name, Application, null, exitCode);
                scope.State = TaskProgressEventType.TaskFaulted;
                scope.Update();
                throw new SesamException(scope.Status);
            }

            base.OnApplicationExit(scope, context, exitCode);
        }

        protected override double ReadProgress(SesamExecutableContext context)
        {
            // A missing or unreadable file is logged to the trace and reported as NaN, which the
            // base loop skips.
            try
            {
                // Wadam runs through poten (0.1 - 0.9) and force (0.9 - 1.0) so it should be 10-90% by poten progress
                return WadamInfo.ReadPotenProgress(context.WorkingDirectory, startProgress: 0.1, endProgress: 0.9);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return double.NaN;
        }

        protected override void UpdateStatus(IScope scope, SesamExecutableContext context, Process process)
        {
            // Any exception, for example from reading another process's MainModule, is swallowed
            // and leaves the status as it was.
            try
            {
                // Wadam is running poten or force.
                var status = "Wadam";

                // Only direct children are examined. If both POTEN and FORCE are found, the one
                // enumerated last decides the status.
                foreach (var p in ProcessUtilities.EnumerateChildProcesses(process))
                {
                    string procName = Path.GetFileName(p.MainModule.FileName);

                    if (String.Equals(procName, "poten.exe", StringComparison.InvariantCultureIgnoreCase))
                        status = "Poten";

                    if (String.Equals(procName, "force.exe", StringComparison.InvariantCultureIgnoreCase))
                        status = "Force";
                }

                // The stage name is passed as the only format argument, so it fills {0}.
                status = string.Format(ExecutingMessage, status);
                if (scope.Status != status)
                {
                    scope.Status = status;
                    scope.Update();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
