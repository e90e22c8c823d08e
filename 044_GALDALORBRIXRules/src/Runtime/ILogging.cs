/*
 * Logging contract with plain and error messages, each optionally tagged with a source object and
 * a LogEventTypes value. It also carries trace level, trace file and trace listener settings,
 * explicit-level variants of the log calls, and an event that subscribers can attach to.
 */
namespace GALDALOR.BRIX.Rules.Runtime {
    using System.Diagnostics;

    public interface ILogging {
        event LogEvent LogEvent;

        TraceLevel TraceLevel {get; set;}

        string TraceFile {get; set;}
        TraceListener TraceListener {get; set;}
        void Log(string message);
        void Log(string message, object eventSource, LogEventTypes eventType);

        void LogAtTraceLevel(string message, TraceLevel traceLevel);
        void LogAtTraceLevel(string message, object eventSource, LogEventTypes eventType, TraceLevel traceLevel);

        void Error(string message);
        void Error(string message, object eventSource, LogEventTypes eventType);
    }
}
