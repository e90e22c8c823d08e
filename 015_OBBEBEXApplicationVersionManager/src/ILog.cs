using System;

namespace OBBEBEX.ApplicationVersionManager.Core.Log
{
    /// <summary>
    /// Logging calls of the version manager, one pair per level.
    /// </summary>
    public interface ILog
    {
        void Error(string message);
        void Error(string message, Exception exception);
        void Fatal(string message);
        void Fatal(string message, Exception exception);
        void Info(string message);
        void Info(string message, Exception exception);
        void Warn(string message);
        void Warn(string message, Exception exception);
    }

    /// <summary>
    /// Writes logging events.
    /// </summary>
    public interface ILogger
    {
        void Log(LoggingEvent loggingEvent);
    }

    /// <summary>
    /// Gives access to the logger behind a log.
    /// </summary>
    public interface ILoggerWrapper
    {
        ILogger Logger { get; }
    }

    public enum Level
    {
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>
    /// One message with its level and optional exception.
    /// </summary>
    public class LoggingEvent
    {
        public LoggingEvent(Level level, string message, Exception exception)
        {
            Level = level;
            Message = message;
            Exception = exception;
            TimeStamp = DateTime.Now;
        }

        public Level Level { get; }
        public string Message { get; }
        public Exception Exception { get; }
        public DateTime TimeStamp { get; }
    }
}
