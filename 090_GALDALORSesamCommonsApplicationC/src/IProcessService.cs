/*
 * Contract that starts a process from ProcessStartInfo, returning it as IProcess.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Diagnostics;

    public interface IProcessService
    {
        IProcess Start(ProcessStartInfo startInfo);
    }
}
