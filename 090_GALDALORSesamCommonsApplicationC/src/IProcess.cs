/*
 * Exit state of a started process: whether it ended and its code.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IProcess
    {
        int ExitCode { get; }

        bool HasExited { get; }
    }
}
