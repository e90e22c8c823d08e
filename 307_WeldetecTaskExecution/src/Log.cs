/*
 * Writes task errors through System.Diagnostics.Trace as error entries, each tagged with its event
 * category.
 */
using System.Diagnostics;

namespace Weldetec.TaskExecution
{
    public enum LogEventTypes
    {
        Default,
        Error,
        Application,
        Workflow,
        JobQueue,
        Service,
        SystemCorruption,
    }

    /// <summary>
    /// Error log of task execution; entries go to the trace listeners.
    /// </summary>
    public static class Log
    {
        public static void Error(string message, object source = null, LogEventTypes eventType = LogEventTypes.Default)
        {
            // Without a source the entry reads "[Workflow] message"; a given source's ToString is
            // placed before the message.
            if (source == null)
                Trace.TraceError("[{0}] {1}", eventType, message);
            else
                Trace.TraceError("[{0}] {1}: {2}", eventType, source, message);
        }
    }
}
