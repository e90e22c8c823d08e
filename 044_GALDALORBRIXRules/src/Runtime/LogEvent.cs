/*
 * Delegate for log events that passes the event source and a LogEventArgs.
 */
namespace GALDALOR.BRIX.Rules.Runtime {

    public delegate void LogEvent(object eventSource, LogEventArgs eventInfo);

}
