/*
 * Wraps a log4net ILog so that string messages and string format arguments are cleaned before they
 * reach the wrapped logger. Each level method forwards to the same-named method on the wrapped
 * instance, passing string values through Sanitize, while exceptions, format strings, format
 * providers and non-string values go through unchanged. Sanitize normalizes Unicode, turns CR and
 * LF into visible escape text and then drops other control characters, so a single call cannot
 * split into several log lines. The level flags are read straight from the wrapped logger.
 */
using System;
using System.Linq;
using System.Text;
using log4net;
using log4net.Core;
namespace GALDALOR.Commons.Plugin.Service.Services
{
    /// <summary>
    /// Implements ILog by forwarding, and exposes the wrapped logger's ILogger through Logger so it
    /// can also serve as an ILoggerWrapper.
    /// </summary>
    public class SanitizedLogger : ILog, ILoggerWrapper
    {
        public SanitizedLogger(ILog rawLogger)
        {
            // A null wrapped logger is rejected here, so no forwarding member ever needs its own
            // null check. Logger is read once and kept.
            RawLogger = rawLogger ?? throw new ArgumentNullException(paramName: nameof(rawLogger));
            Logger = rawLogger.Logger;
        }
        /// <summary>
        /// This is the wrapped logger's own ILogger, so entries written through it directly skip
        /// the cleaning done by this class.
        /// </summary>
        public ILogger Logger { get; }
        private ILog RawLogger { get; }
        /// <summary>
        /// The message is typed Object, so the Object overload of Sanitize is chosen and only
        /// string messages are changed.
        /// </summary>
        public void Debug(Object message) => RawLogger.Debug(Sanitize(s: message));
        public void Debug(Object message, Exception exception) => RawLogger.Debug(Sanitize(s: message), exception: exception);
        /// <summary>
        /// When args is null, the null-conditional yields null and the coalesce passes that same
        /// null on. Otherwise a new array of cleaned values is built and the caller's array is left
        /// as it is. The format string itself is not cleaned.
        /// </summary>
        public void DebugFormat(String format, params Object[] args) => RawLogger.DebugFormat(format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void DebugFormat(String format, Object arg0) => RawLogger.DebugFormat(format: format, Sanitize(s: arg0));
        public void DebugFormat(String format, Object arg0, Object arg1) => RawLogger.DebugFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1));
        public void DebugFormat(String format, Object arg0, Object arg1, Object arg2) => RawLogger.DebugFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1), arg2: Sanitize(s: arg2));
        /// <summary>
        /// The format provider is forwarded as given and only the arguments are cleaned.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, String format, params Object[] args) => RawLogger.DebugFormat(provider: provider, format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void Info(Object message) => RawLogger.Info(Sanitize(s: message));
        public void Info(Object message, Exception exception) => RawLogger.Info(Sanitize(s: message), exception: exception);
        public void InfoFormat(String format, params Object[] args) => RawLogger.InfoFormat(format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void InfoFormat(String format, Object arg0) => RawLogger.InfoFormat(format: format, Sanitize(s: arg0));
        public void InfoFormat(String format, Object arg0, Object arg1) => RawLogger.InfoFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1));
        public void InfoFormat(String format, Object arg0, Object arg1, Object arg2) => RawLogger.InfoFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1), arg2: Sanitize(s: arg2));
        public void InfoFormat(IFormatProvider provider, String format, params Object[] args) => RawLogger.InfoFormat(provider: provider, format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void Warn(Object message) => RawLogger.Warn(Sanitize(s: message));
        public void Warn(Object message, Exception exception) => RawLogger.Warn(Sanitize(s: message), exception: exception);
        public void WarnFormat(String format, params Object[] args) => RawLogger.WarnFormat(format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void WarnFormat(String format, Object arg0) => RawLogger.WarnFormat(format: format, Sanitize(s: arg0));
        public void WarnFormat(String format, Object arg0, Object arg1) => RawLogger.WarnFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1));
        public void WarnFormat(String format, Object arg0, Object arg1, Object arg2) => RawLogger.WarnFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1), arg2: Sanitize(s: arg2));
        public void WarnFormat(IFormatProvider provider, String format, params Object[] args) => RawLogger.WarnFormat(provider: provider, format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void Error(Object message) => RawLogger.Error(Sanitize(s: message));
        public void Error(Object message, Exception exception) => RawLogger.Error(Sanitize(s: message), exception: exception);
        public void ErrorFormat(String format, params Object[] args) => RawLogger.ErrorFormat(format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void ErrorFormat(String format, Object arg0) => RawLogger.ErrorFormat(format: format, Sanitize(s: arg0));
        public void ErrorFormat(String format, Object arg0, Object arg1) => RawLogger.ErrorFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1));
        public void ErrorFormat(String format, Object arg0, Object arg1, Object arg2) => RawLogger.ErrorFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1), arg2: Sanitize(s: arg2));
        public void ErrorFormat(IFormatProvider provider, String format, params Object[] args) => RawLogger.ErrorFormat(provider: provider, format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void Fatal(Object message) => RawLogger.Fatal(Sanitize(s: message));
        public void Fatal(Object message, Exception exception) => RawLogger.Fatal(Sanitize(s: message), exception: exception);
        public void FatalFormat(String format, params Object[] args) => RawLogger.FatalFormat(format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public void FatalFormat(String format, Object arg0) => RawLogger.FatalFormat(format: format, Sanitize(s: arg0));
        public void FatalFormat(String format, Object arg0, Object arg1) => RawLogger.FatalFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1));
        public void FatalFormat(String format, Object arg0, Object arg1, Object arg2) => RawLogger.FatalFormat(format: format, arg0: Sanitize(s: arg0), arg1: Sanitize(s: arg1), arg2: Sanitize(s: arg2));
        public void FatalFormat(IFormatProvider provider, String format, params Object[] args) => RawLogger.FatalFormat(provider: provider, format: format, args: args?.Select(selector: Sanitize).ToArray() ?? args);
        public Boolean IsDebugEnabled => RawLogger.IsDebugEnabled;
        public Boolean IsInfoEnabled => RawLogger.IsInfoEnabled;
        public Boolean IsWarnEnabled => RawLogger.IsWarnEnabled;
        public Boolean IsErrorEnabled => RawLogger.IsErrorEnabled;
        public Boolean IsFatalEnabled => RawLogger.IsFatalEnabled;
        /// <summary>
        /// Cleans one string in three ordered steps; the length parameter is not read in the body.
        /// </summary>
        private static string Sanitize(String s, Int32 maxLen = 4096)
        {
            // Null and empty strings come back unchanged, so a null message stays null.
            if (String.IsNullOrEmpty(value: s)) return s;
            // Compatibility normalization folds look-alike forms into plain ones, for example the
            // fullwidth letter "Ａ" becomes "A" and the ligature "ﬁ" becomes "fi".
            s = s.Normalize(NormalizationForm.FormKC);
            // This must run before the control filter below, because CR and LF are control
            // characters and would otherwise be removed silently. For example "a\r\nb" becomes "a"
            // followed by the literal text \r\n and then "b", keeping the break visible on one
            // line.
            s = s.Replace(oldValue: "\r", newValue: "\\r").Replace(oldValue: "\n", newValue: "\\n");
            s = new String(value: s.Where(predicate: c => !Char.IsControl(c: c) || c == '\t').ToArray());
            return s;
        }
        /// <summary>
        /// Lets the forwarding methods pass any object: strings are cleaned and every other type is
        /// returned as the same reference.
        /// </summary>
        private static Object Sanitize(Object s)
        {
            if (s is String p)
            {
                return Sanitize(s: p);
            }
            return s;
        }
    }
}
