/*
 * Logging contract for warnings and errors with an optional exception, and for info messages sent
 * to the console, the log file, or both.
 */
using System;

namespace OcxReader.Interfaces
{
    public interface IOcxLogger
    {
        void LogWarning(string message, Exception exception = null);

        void LogInfo(string message, bool doWriteConsole = true, bool doWriteToLogFile = true);

        void LogError(string error, Exception exception = null);

        void LogInfoToLogFileOnly(string format, object message);
    }
}
