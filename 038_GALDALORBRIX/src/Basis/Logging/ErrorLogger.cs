using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using log4net.Config;
using System.Linq;

namespace GALDALOR.BRIX.Basis.Logging
{
    /// <summary>
    /// Collects every logged message in memory and, when an ILog is set, also forwards it to
    /// log4net; the in-memory list is kept even when forwarding is on.
    /// </summary>
    public class ErrorLogger : IErrorLogger
    {
        /// <summary>
        /// Kept in call order; the only ways to empty it are Reset or clearing the list returned by
        /// GetMessages.
        /// </summary>
        private readonly List<LoggerMessage> _loggerMessages;

        /// <summary>
        /// Creates the ErrorLogger with no external logging support
        /// </summary>
        public ErrorLogger()
        {
            _loggerMessages = new List<LoggerMessage>();
        }

        /// <summary>
        /// Creates the ErrorLogger, optionally with Log4Net as the underlying log implementation
        /// </summary>
        /// <param name="useLog4Net">If true it will use Log4Net implementation </param>
        public ErrorLogger(bool useLog4Net)
        {
            _loggerMessages = new List<LoggerMessage>();
            // When false, _log stays null and every Log method only records in memory.
            if (useLog4Net)
            {
                // Reads log4net settings from the application configuration; it runs again each
                // time this constructor is used.
                XmlConfigurator.Configure();
                _log = LogManager.GetLogger(typeof(ErrorLogger));
            }
        }

        /// <summary>
        /// Null means no external logging; every Log method checks it before forwarding.
        /// </summary>
        private readonly ILog _log;
        /// <summary>
        /// <value>ILog instance for external logging support</value>
        /// </summary>
        public ErrorLogger(ILog logger)
        {
            _loggerMessages = new List<LoggerMessage>();
            // No XmlConfigurator call here, so the given logger must already be configured by the
            // caller. Passing null gives memory-only logging.
            _log = logger;
        }

        /// <summary>
        /// Creates the ErrorLogger with Log4Net as the underlying log implementation
        /// </summary>
        /// <param name="logger">The name of the logger: e.g. returned by log4net.LogManager.GetLogger(..) or none for the default logger</param>
        /// <value>ILog instance for external logging support</value>
        public ErrorLogger(string logger)
        {
            _loggerMessages = new List<LoggerMessage>();

            // Same configuration step as the bool constructor, so callers need not configure
            // log4net themselves.
            XmlConfigurator.Configure();
            _log = LogManager.GetLogger(logger);
        }

        /// <summary>
        /// Creates the ErrorLogger with Log4Net as the underlying log implementation
        /// </summary>
        /// <param name="log4NetLoggingType">The type to use for logging: e.g. returned by log4net.LogManager.GetLogger(..) or none for the default logger</param>
        /// <value>ILog instance for external logging support</value>
        public ErrorLogger(Type log4NetLoggingType)
        {
            _loggerMessages = new List<LoggerMessage>();

            XmlConfigurator.Configure();
            _log = LogManager.GetLogger(log4NetLoggingType);
        }

        /// <summary>
        /// Returns bool indicating if there was an error message logged
        /// </summary>
        public bool HasErrors { get { return _loggerMessages.Any(x => x.Level <= LoggingLevel.Error); } }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Info"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        public void LogInfo(string message)
        {
            _loggerMessages.Add(new LoggerMessage(null, message, LoggingLevel.Info));
            if (_log != null) _log.Info(message);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Info"/>
        /// </summary>
        /// <param name="message">A string containing zero or more format items</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogInfoFormat(string message, params object[] messageArgs)
        {
            // The message is formatted here for the list and again by log4net from the raw format
            // string, so a bad format string throws FormatException before anything is forwarded.
            _loggerMessages.Add(new LoggerMessage(null, string.Format(message, messageArgs), LoggingLevel.Info));
            if (_log != null) _log.InfoFormat(message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Warning"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        public void LogWarning(string message)
        {
            _loggerMessages.Add(new LoggerMessage(null, message, LoggingLevel.Warning));
            if (_log != null) _log.Warn(message);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Warning"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="key">Optional key, reference to where in the process the message is logged</param>
        public void LogWarning(string key, string message)
        {
            _loggerMessages.Add(new LoggerMessage(key, message, LoggingLevel.Warning));
            if (_log != null) _log.Warn(message);
        }
        
        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Warning"/>
        /// </summary>
        /// <param name="message">A string containing zero or more format items</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogWarningFormat(string message, params object[] messageArgs)
        {
            // Uses the two-argument LoggerMessage constructor, so no key is passed here, unlike
            // the keyed overload below.
            _loggerMessages.Add(new LoggerMessage(string.Format(message, messageArgs), LoggingLevel.Warning));
            if (_log != null) _log.WarnFormat(message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Warning"/>; a format string with one
        /// string argument comes here, as the keyed overload would otherwise take it as key and message
        /// </summary>
        /// <param name="message">A string containing zero or more format items</param>
        /// <param name="messageArg">The string to format</param>
        public void LogWarningFormat(string message, string messageArg)
        {
            LogWarningFormat(message, new object[] { messageArg });
        }
        
        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Warning"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="key">Optional key, reference to where in the process the message is logged</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogWarningFormat(string key, string message, params object[] messageArgs)
        {
            _loggerMessages.Add(new LoggerMessage(key, string.Format(message, messageArgs), LoggingLevel.Warning));
            if (_log != null) _log.WarnFormat(message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Warning"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="key">Optional key, reference to where in the process the message is logged</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogWarningFormat(string key, int linenumber, string message, params object[] messageArgs)
        {
            // A negative line number means unknown and adds no prefix; for example 12 and "Bad
            // value" are stored as "Line 12: Bad value".
            if (linenumber > -1)
                LogWarningFormat(key, string.Format("Line {0}: {1}", linenumber, message), messageArgs);
            else
                LogWarningFormat(key, message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        public void LogError(string message)
        {
            _loggerMessages.Add(new LoggerMessage(null, message, LoggingLevel.Error));
            if (_log != null) _log.Error(message);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/> with a exception to be logged
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="exception">The Exception class objects thrown. - To have debug information for the error</param>
        public void LogError(string message, Exception exception)
        {
            _loggerMessages.Add(new LoggerMessage(null, message, LoggingLevel.Error));
            // Only the message text is kept in memory; the exception reaches log4net alone.
            if (_log != null) _log.Error(message, exception);
        }
        
        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="key">Optional key, reference to where in the process the message is logged</param>
        public void LogError(string key, string message)
        {
            _loggerMessages.Add(new LoggerMessage(key, message, LoggingLevel.Error));
            // ErrorFormat with no arguments treats the message as a format string, so braces in it
            // may make log4net fail to format it, while the list keeps the text unchanged.
            if (_log != null) _log.ErrorFormat(message);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/>
        /// </summary>
        /// <param name="message">A string containing zero or more format items</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogErrorFormat(string message, params object[] messageArgs)
        {
            _loggerMessages.Add(new LoggerMessage(string.Format(message, messageArgs), LoggingLevel.Error));
            if (_log != null) _log.ErrorFormat(message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/>; a format string with one
        /// string argument comes here, as the keyed overload would otherwise take it as key and message
        /// </summary>
        /// <param name="message">A string containing zero or more format items</param>
        /// <param name="messageArg">The string to format</param>
        public void LogErrorFormat(string message, string messageArg)
        {
            LogErrorFormat(message, new object[] { messageArg });
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="key">Optional key, reference to where in the process the message is logged</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogErrorFormat(string key, string message, params object[] messageArgs)
        {
            _loggerMessages.Add(new LoggerMessage(key, string.Format(message, messageArgs), LoggingLevel.Error));
            if (_log != null) _log.ErrorFormat(message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Error"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="key">Optional key, reference to where in the process the message is logged</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogErrorFormat(string key, int linenumber, string message, params object[] messageArgs)
        {
            // Same line prefix rule as LogWarningFormat; -1 or lower leaves the message as it is.
            if (linenumber > -1)
                LogErrorFormat(key, string.Format("Line {0}: {1}", linenumber, message), messageArgs);
            else
                LogErrorFormat(key, message, messageArgs);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Fatal"/>
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        public void LogFatal(string message)
        {
            _loggerMessages.Add(new LoggerMessage(null, message, LoggingLevel.Fatal));
            if (_log != null) _log.Fatal(message);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Fatal"/> with a exception to be logged
        /// </summary>
        /// <param name="message">The message that should be logged</param>
        /// <param name="exception">The Exception class objects thrown. - To have debug information for the error</param>
        public void LogFatal(string message, Exception exception)
        {
            _loggerMessages.Add(new LoggerMessage(null, message, LoggingLevel.Fatal));
            if (_log != null) _log.Fatal(message, exception);
        }

        /// <summary>
        /// Logs a message with a log level of <see cref="LoggingLevel.Fatal"/>
        /// </summary>
        /// <param name="message">A string containing zero or more format items</param>
        /// <param name="messageArgs">An array containing zero or more objects to format</param>
        public void LogFatalFormat(string message, params object[] messageArgs)
        {
            _loggerMessages.Add(new LoggerMessage(null, string.Format(message, messageArgs), LoggingLevel.Fatal));
            if (_log != null) _log.FatalFormat(message, messageArgs);
        }

        /// <summary>
        /// Return all the logged messages. 
        /// </summary>
        public List<LoggerMessage> GetMessages()
        {
            // Returns the live list, not a copy, so changes made by the caller also change this
            // logger's state.
            return _loggerMessages;
        }

        /// <summary>
        /// Returns all logged messages equal to, or higher level than the given level.
        /// </summary>
        /// <param name="level">The level of the logged messages</param>
        public List<LoggerMessage> GetMessages(LoggingLevel level)
        {
            // Relies on more severe levels having smaller enum values, so passing Warning also
            // returns Error and Fatal.
            return _loggerMessages.FindAll(x => x.Level <= level);
        }

        /// <summary>
        /// Returns all logged messages exactly equal the given level.
        /// </summary>
        /// <param name="level">The level of the logged messages</param>
        public List<LoggerMessage> GetMessagesLevelOnly(LoggingLevel level)
        {
            return _loggerMessages.FindAll(x => x.Level == level);
        }

        /// <summary>
        /// Get all messages as a string with each on a new line.
        /// </summary>
        public string GetMessagesString()
        {
            return GetMessagesString(GetMessages());
        }

        /// <summary>
        /// Get messages of the same of higher level than given as a string with each on a new line.
        /// </summary>
        /// <param name="level">The level of the logged messages</param>
        public string GetMessagesString(LoggingLevel level)
        {
            return GetMessagesString(GetMessages(level));
        }

        /// <summary>
        /// Resets the logger and clears all messages. 
        /// </summary>
        public void Reset()
        {
            // Clears only the in-memory list; anything already forwarded to log4net stays there.
            _loggerMessages.Clear();
        }

        private string GetMessagesString(IEnumerable<LoggerMessage> messages)
        {
            // Each message ends with a line break, including the last; with no messages the result
            // is an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (LoggerMessage message in messages)
            {
                sb.Append(message.Message);
                sb.AppendLine();
            }
            return sb.ToString();
        }
        
    }
}
