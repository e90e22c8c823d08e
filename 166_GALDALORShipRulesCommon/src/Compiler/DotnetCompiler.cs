/*
 * Builds a project by running the dotnet CLI as a child process with quiet verbosity and warning
 * level 0, gathering its standard output and error as they arrive. It polls for cancellation,
 * killing the process and throwing OperationCanceledException when asked. A zero exit code returns
 * true; any other code throws, either as a cancellation or, after writing both outputs to the
 * console and to an .ERROR.txt file, as ApplicationException, so false is never returned.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Threading;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DotnetCompiler
    {
        /// <summary>
        /// Shared by every concurrent build so each build's console report is written as one block.
        /// </summary>
        private static readonly object ConsoleLock = new object();

        public static bool Build(string csproj, CancellationToken cancellationToken = default)
        {
            // Cancellation requested before the start throws at once without launching a process.
            cancellationToken.ThrowIfCancellationRequested();

            bool compiled = false;
            Process proc = new Process();
            proc.StartInfo.FileName = "dotnet";
            proc.StartInfo.Arguments = "build \"" + csproj + "\" --nologo -v q /property:WarningLevel=0";
            proc.StartInfo.RedirectStandardOutput = true; // required, if you want to listen in on the output
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;

            StringBuilder std = new StringBuilder();
            StringBuilder err = new StringBuilder();
            // The handlers run on other threads; a null Data marks the end of a stream and is
            // skipped.
            proc.OutputDataReceived += (sender, args) => { if (args.Data != null) std.AppendLine(args.Data); };
            proc.ErrorDataReceived += (sender, args) => { if (args.Data != null) err.AppendLine(args.Data); };
            try
            {
                proc.Start();
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();
                while (!proc.WaitForExit(50))
                {
                    // Checked after each 50 ms wait that ends without exit; on cancel any error
                    // from Kill, such as an already exited process, is swallowed and the throw
                    // ends the build.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Kill only dotnet p ocesses, not devenv
                        try { proc.Kill(); } catch { }
                        lock (ConsoleLock) Console.WriteLine("CANCELED compiling " + Path.GetFileName(csproj));
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }
                // The untimed wait lets the asynchronous output handlers finish, so std and err
                // are complete before they are read.
                proc.WaitForExit();
                if (proc.ExitCode == 0)
                {
                    lock (ConsoleLock) Console.WriteLine("Finished compiling " + Path.GetFileName(csproj));
                    compiled = true;
                }
                else if (cancellationToken.IsCancellationRequested)
                {
                    lock (ConsoleLock) Console.WriteLine("CANCELED compiling " + Path.GetFileName(csproj));
                    cancellationToken.ThrowIfCancellationRequested();
                }
                else
                {
                    lock (ConsoleLock)
                    {
                        Console.WriteLine("ERROR compiling " + Path.GetFileName(csproj));
                        Console.WriteLine(err.ToString());
                        Console.WriteLine(std.ToString());
                    }
                    // The error file goes three folders above the project's folder: for
                    // C:\a\b\c\d\p.csproj it is C:\a\p.ERROR.txt, replacing any earlier one.
                    FileInfo file = new FileInfo(Path.Combine(Directory.GetParent(csproj).Parent.Parent.Parent.FullName, Path.GetFileNameWithoutExtension(csproj))
                        + ".ERROR.txt");
                    if (file.Exists)
                        file.Delete();
                    using (StreamWriter writer = file.CreateText())
                    {
                        writer.WriteLine("RuleService DotnetCompiler fail to build " + csproj);
                        writer.WriteLine(DateTime.Now);
                        writer.WriteLine("Compiler error output:");
                        writer.WriteLine("");
                        writer.WriteLine(err.ToString());
                        writer.WriteLine("Compiler std output:");
                        writer.WriteLine("");
                        writer.WriteLine(std.ToString());
                    }
                    throw new ApplicationException("ERROR compiling '" + csproj + "'");
                }
            }
            finally
            {
                proc.Close();
            }
            return compiled;
        }
    }
}
