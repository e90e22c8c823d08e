/*
 * Four levels a log entry can carry, from information to exception.
 */
namespace GALDALOR.NMCP.ShaftAlignment.SolverCommon
{
    public enum LogCategory
    {
        Information,
        Warning,
        Error,
        Exception
    }
}
