/*
 * Base for loggers, keeping error and warning counts that subclasses update and that ResetCounters
 * sets back to zero. Warn(string) passes its message as the format with no arguments; the +
 * operator logs a string at Info level and returns the same logger, so logger += text works.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.Logging
{
   public abstract class LoggerBase
   {
      public virtual int Verbosity { get; set; }

      public int ErrorCount { get; protected set; }

      public int WarnCount { get; protected set; }

      public abstract void Debug(object callingObject, string format, params object[] args);

      public abstract void Error(object callingObject, string format, params object[] args);

      public abstract void Warn(object callingObject, string format, params object[] args);

      /// <summary>
      /// Writes the message as given, with no calling object and no format arguments.
      /// </summary>
      public void Warn(string message)
      {
         Warn(null, message);
      }

      public abstract void Info(object callingObject, string format, params object[] args);

      public abstract void Start();

      public abstract void Shutdown();

      public static LoggerBase operator +(LoggerBase logger, string infoMessage)
      {
         logger.Info(null, infoMessage);
         return logger;
      }

      public void ResetCounters()
      {
         ErrorCount = 0;
         WarnCount = 0;
      }
   }
}
