/*
 * Declares a logger that keeps the messages it is given: Log methods at four levels take plain
 * text, a key, a line number, format arguments or an exception. The collected messages are read
 * back as LoggerMessage lists or as one string, either whole or by LoggingLevel, are cleared with
 * Reset, and are summarised by HasErrors.
 */
using System;
using log4net;
using log4net.Config;
using log4net.Appender;
using System.Resources;
using GALDALOR.BRIX.Basis.Logging;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Basis.Logging
{
    /// <summary>
    /// A Log for objects inside the ServerLibrary
    /// Collects errors, fatals from the rest of the library
    /// </summary>
    public interface IErrorLogger
    {
        void LogInfo(string message);
        void LogInfoFormat(string message, params Object[] messageArgs);

        void LogWarning(string message);
        void LogWarning(string key, string message);
        void LogWarningFormat(string message, params Object[] messageArgs);
        /// <summary>
        /// A call with two string arguments binds here rather than to a params overload, since C#
        /// prefers a method applicable in normal form over one applicable only in expanded form.
        /// </summary>
        void LogWarningFormat(string message, string messageArg);
        void LogWarningFormat(string key, string message, params Object[] messageArgs);
        void LogWarningFormat(string key, int linenumber, string message, params Object[] messageArgs);

        void LogError(string message);
        void LogError(string message, Exception exception);
        void LogError(string key, string message);
        void LogErrorFormat(string message, params Object[] messageArgs);
        /// <summary>
        /// Same binding rule as LogWarningFormat(string, string).
        /// </summary>
        void LogErrorFormat(string message, string messageArg);
        void LogErrorFormat(string key, string message, params Object[] messageArgs);
        void LogErrorFormat(string key, int linenumber, string message, params Object[] messageArgs);

        void LogFatal(string message);
        void LogFatal(string message, Exception exception);
        void LogFatalFormat(string message, params Object[] messageArgs);

        void Reset();
        List<LoggerMessage> GetMessages();
        List<LoggerMessage> GetMessages(LoggingLevel level);
        List<LoggerMessage> GetMessagesLevelOnly(LoggingLevel level);

        string GetMessagesString();
        string GetMessagesString(LoggingLevel level);

        bool HasErrors { get; }
    }
}

namespace GALDALOR.BRIX.Basis.Logging
{
    /// <summary>
    /// Values follow declaration order: Fatal is 0 and Info is 3.
    /// </summary>
    public enum LoggingLevel
    {
        Fatal,
        Error,
        Warning,
        Info,
    }
}
