/*
 * Wraps a System.Diagnostics.Process as IProcess, exposing only its exit code and whether it has
 * exited. Both are read straight from the wrapped process, so ExitCode throws before the process
 * exits.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Diagnostics;

    public class Process : IProcess
    {
        private readonly System.Diagnostics.Process process;

        public Process(System.Diagnostics.Process process)
        {
            this.process = process;
        }

        public int ExitCode
        {
            get
            {
                return this.process.ExitCode;
            }
        }

        public bool HasExited
        {
            get
            {
                return this.process.HasExited;
            }
        }
    }
}
