/*
 * Every logger writes through the single static sink set in Setup. Calling Setup later redirects
 * messages from loggers already created, and messages logged before Setup reach only the trace.
 */
using System;
using System.Globalization;

namespace SyteLio.GUI.Logging
{
    /// <summary>
    /// Hands out loggers. Error, warning and info messages go to the message action given to Setup
    /// (the main window's message list) and to the trace; debug and trace messages to the trace
    /// only.
    /// </summary>
    public static class LoggingManager
    {
        /// <summary>
        /// Null until Setup runs; the null-conditional call drops user messages until then.
        /// </summary>
        private static Action<string> messageAction;

        public static void Setup(Action<string> action)
        {
            messageAction = action;
        }

        public static ILogger GetLogger(Type type)
        {
            // Tagged with the short type name only, so same-named types in different namespaces
            // share a tag.
            return new Logger(type.Name);
        }

        public static ILogger GetLogger<T>()
        {
            return GetLogger(typeof(T));
        }

        private class Logger : ILogger
        {
            private readonly string name;

            public Logger(string name)
            {
                this.name = name;
            }

            public void Error(string message, params object[] inputs) { Write("ERROR", true, message, inputs); }

            public void Warning(string message, params object[] inputs) { Write("WARNING", true, message, inputs); }

            public void Info(string message, params object[] inputs) { Write("INFO", true, message, inputs); }

            public void Debug(string message, params object[] inputs) { Write("DEBUG", false, message, inputs); }

            public void Trace(string message, params object[] inputs) { Write("TRACE", false, message, inputs); }

            private void Write(string level, bool toUser, string message, object[] inputs)
            {
                // Formats only when arguments are given, so Info("a {b}") is written literally
                // instead of throwing FormatException. The invariant culture keeps 1.5 as "1.5".
                string text = inputs.Length == 0 ? message : string.Format(CultureInfo.InvariantCulture, message, inputs);
                System.Diagnostics.Trace.WriteLine(string.Format("{0} {1}: {2}", level, name, text));
                // Info text reaches the user bare, while others are prefixed, as in "ERROR: solver
                // failed".
                if (toUser)
                    messageAction?.Invoke(level == "INFO" ? text : level + ": " + text);
            }
        }
    }
}
