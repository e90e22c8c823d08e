/*
 * Accepts a single string log message; where it is written is left to implementers.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.Logging
{
    public interface ILoggingService
    {
        void Log(string strLog);
    }
}
