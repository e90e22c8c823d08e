/*
 * Holds a log message's text and level, with an optional key; the private setters mean only the
 * constructors assign them.
 */
namespace GALDALOR.BRIX.Basis.Logging
{
    public class LoggerMessage
    {
        public string Key { get; private set; }

        public string Message { get; private set; }

        public LoggingLevel Level { get; private set; }

        /// <summary>
        /// Key is left null with this constructor, so readers of Key must allow for null.
        /// </summary>
        public LoggerMessage(string message, LoggingLevel level)
        {
            Message = message;
            Level = level;
        }

        public LoggerMessage(string key, string message, LoggingLevel level)
        {
            Key = key;
            Message = message;
            Level = level;
        }
    }
}
