/*
 * Adapts a level-named logging interface onto one underlying logger: each Error, Fatal, Info and
 * Warn call wraps its message and optional exception in a LoggingEvent tagged with the matching
 * Level and passes it to Logger.Log. Each one-argument overload forwards to its two-argument form
 * with a null exception, so every write goes through one path.
 */
namespace OBBEBEX.ApplicationVersionManager.Core.Log
{
    internal class LogImpl : ILog, ILoggerWrapper
    {
        public LogImpl(string baseFile)
        {
            this.Logger = new Logger(baseFile);
        }

        #region ILoggerWrapper Members

        /// <summary>
        /// Logger
        /// </summary>
        public ILogger Logger
        {
            // The setter lets a caller replace the logger built from the base file; if it is set
            // to null, every logging call below throws.
            get;
            set;
        }

        #endregion

        #region ILog Members

        public void Error(string message)
        {
            Error(message, null);
        }

        public void Error(string message, System.Exception exception)
        {
            Logger.Log(new LoggingEvent(Level.Error, message, exception));
        }

        public void Fatal(string message)
        {
            Fatal(message, null);
        }

        public void Fatal(string message, System.Exception exception)
        {
            Logger.Log(new LoggingEvent(Level.Fatal, message, exception));
        }

        public void Info(string message)
        {
            Info(message, null);
        }

        public void Info(string message, System.Exception exception)
        {
            Logger.Log(new LoggingEvent(Level.Info, message, exception));
        }

        public void Warn(string message, System.Exception exception)
        {
            Logger.Log(new LoggingEvent(Level.Warn, message, exception));
        }

        public void Warn(string message)
        {
            Warn(message, null);
        }

        #endregion
    }
}
