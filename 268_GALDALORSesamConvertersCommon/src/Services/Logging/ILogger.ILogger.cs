/*
 * Abstract logging contract with per-level methods taking a calling object and a format string.
 * The + operator logs its string at Info level with no caller and returns the same logger, so
 * logger += text works.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.Logging
{
   public abstract class ILogger
   {
      public virtual int Verbocity { get; set; }

      public abstract void Debug(object callingObject, string format, params object[] args);

      public abstract void Error(object callingObject, string format, params object[] args);

      public abstract void Warn(object callingObject, string format, params object[] args);

      public abstract void Info(object callingObject, string format, params object[] args);

      public abstract void Start();

      public static ILogger operator +(ILogger logger, string infoMessage)
      {
         logger.Info(null, infoMessage);
         return logger;
      }
   }
}
