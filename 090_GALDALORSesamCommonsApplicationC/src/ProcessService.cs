/*
 * Starts a process from the given start information and returns it wrapped in Process.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Diagnostics;

    public class ProcessService : IProcessService
    {
        public IProcess Start(ProcessStartInfo startInfo)
        {
            var process = System.Diagnostics.Process.Start(startInfo);
            return new Process(process);
        }
    }
}
