/*
 * Formats a logging event as a 24-hour "yyyy-MM-dd HH:mm:ss" timestamp, the upper-case level and
 * the message, and appends the result plus a newline to the path held since construction.
 */
using System.IO;

namespace OBBEBEX.ApplicationVersionManager.Core.Log
{
    /// <summary>
    /// Appends each event as one line to the base file.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly string _baseFile;

        public Logger(string baseFile)
        {
            _baseFile = baseFile;
        }

        public void Log(LoggingEvent loggingEvent)
        {
            var line = loggingEvent.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + " " + loggingEvent.Level.ToString().ToUpperInvariant() + " " + loggingEvent.Message;
            // The exception's ToString text follows the message and may itself run over several
            // lines.
            if (loggingEvent.Exception != null)
                line += " " + loggingEvent.Exception;
            File.AppendAllText(_baseFile, line + System.Environment.NewLine);
        }
    }
}
