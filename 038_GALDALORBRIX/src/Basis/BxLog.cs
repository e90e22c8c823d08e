using System;
using System.Diagnostics;
using System.Text;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// BxLog provides methods for writing messages with standard format to BB's
	/// central log with BB->Trace->Listener.
	/// </summary>
	public static class BxLog
	{
		/// <summary>Strip a stack trace at a certain method</summary>
		/// <remarks>Notice that only first occurance of method name is used</remarks>
		public static string StripBelowMethod(string stackTrace, string methodName, bool stripMethod)
		{
			string result;
			// Environment.StackTrace lists the innermost frame first, so the lines after the match
			// hold the callers. Only the first match counts, and the name may match inside a
			// longer one.
			int methodPos = stackTrace.IndexOf(methodName);
			if (methodPos == -1)
				result = stackTrace; 
			else if (stripMethod)
			{
				// Cut after the matched line. For "a\n at X\n b" and method "X" the result is "
				// b". A match on the last line leaves nothing.
				methodPos = stackTrace.IndexOf('\n', methodPos);
				if (methodPos < 0)
					result = string.Empty;
				else
					result = stackTrace.Substring(methodPos+1);
			}
			else
			{
				// Keep the matched line: the same input gives " at X\n b". No earlier newline
				// means the match is on the first line and the whole trace is kept.
				methodPos = stackTrace.LastIndexOf('\n', methodPos);
				if (methodPos < 0)
					result = stackTrace;
				else
					result = stackTrace.Substring(methodPos+1);
			}
			return result;
		}

		/// <summary>Get the full exception message including any inner exception
		/// messages</summary>
		public static string GetFullMessage(Exception e)
		{
			// In e.ToString() inner exception messages follow " ---> " on the first line, so that
			// line carries the message chain.
			string stackTrace = e.ToString();
			int firstNewLine = stackTrace.IndexOf('\n');
			// firstNewLine-1 also drops the '\r' of a "\r\n" line end.
			if (firstNewLine > 0)
				return stackTrace.Substring(0, firstNewLine-1);
			else
				return stackTrace;
		}

		/// <summary>Get the full stack trace for any exception, including inner exceptions
		/// and stack traces for this thread above this method call</summary>
		public static string GetFullStackTrace(Exception e, bool includeAbove)
		{
			// Cutting at this method's own name keeps the logging code's frames out of the
			// appended trace.
			return GetFullStackTrace(e, includeAbove, "GetFullStackTrace", true);
		}

		/// <summary>Get the full stack trace for any exception, including inner exceptions
		/// and stack traces for this thread above this method call. The stack trace can be
		/// strip at a custom method.</summary>
		public static string GetFullStackTrace(Exception e, bool includeAbove, string methodName, bool stripMethod)
		{
			string stackTrace = e.ToString();
			int firstNewLine = stackTrace.IndexOf('\n');
			// Drops the first line, which holds the messages. With no newline the index is -1 and
			// the whole text is kept.
			StringBuilder result = new StringBuilder(stackTrace.Substring(firstNewLine+1));
			if (includeAbove)
			{
				result.Append(Environment.NewLine);
				result.Append("   --- End of exception stack trace, below is stack trace from point of logging to top ---");
				result.Append(Environment.NewLine);
				result.Append(StripBelowMethod(Environment.StackTrace, methodName, stripMethod));
			}
			return result.ToString();
		}

		/// <summary>Format a Verbose message</summary>
		public static string FormatVerboseMessage(string prefix, string message, string user, BFConnectionType connectionType)
		{
			// DateTime.Now.ToString() uses the current culture, so the timestamp layout depends on
			// the machine. Result: "<time> Verbose(user, connectionType) prefix: message".
			return String.Format("{0} Verbose({1}, {2}) {3}: {4}", DateTime.Now.ToString(), user, connectionType, prefix, message);
		}

		/// <summary>Format an Info message</summary>
		public static string FormatInfoMessage(string prefix, string message, string user)
		{
			return String.Format("{0} INFO({1}) {2}: {3}", DateTime.Now.ToString(), user, prefix, message);
		}

		/// <summary>Format an Info message</summary>
		public static string FormatInfoMessage(string prefix, string message, string user, BFConnectionType connectionType)
		{
			return String.Format("{0} INFO({1}, {2}) {3}: {4}", DateTime.Now.ToString(), user, connectionType, prefix, message);
		}

		/// <summary>Format a Warning message</summary>
		public static string FormatWarningMessage(string prefix, string message, string user)
		{
			return String.Format("{0} WARNING({1}) {2}: {3}", DateTime.Now.ToString(), user, prefix, message);
		}

		/// <summary>Format a Warning message</summary>
		public static string FormatWarningMessage(string prefix, string message, string user, BFConnectionType connectionType)
		{
			return String.Format("{0} WARNING({1}, {2}) {3}: {4}", DateTime.Now.ToString(), user, connectionType, prefix, message);
		}

		/// <summary>Format a Error message</summary>
		public static string FormatErrorMessage(string prefix, string message, string user)
		{
			return String.Format("{0} ERROR({1}) {2}: {3}", DateTime.Now.ToString(), user, prefix, message);
		}

		/// <summary>Format a Error message</summary>
		public static string FormatErrorMessage(string prefix, string message, string user, BFConnectionType connectionType)
		{
			return String.Format("{0} ERROR({1}, {2}) {3}: {4}", DateTime.Now.ToString(), user, connectionType, prefix, message);
		}

		/// <summary>Format a timespan message</summary>
		public static string FormatTimeSpanMessage(string prefix, TimeSpan ts, string user)
		{
			// F8 prints seconds with eight decimals in the current culture, e.g. 1.5 seconds gives
			// "1.50000000".
			return String.Format("{0} TIMESPAN({1}) {2}: {3:F8}", DateTime.Now.ToString(), user, prefix, ts.TotalSeconds);
		}

		/// <summary>Format a timespan message</summary>
		public static string FormatTimeSpanMessage(string prefix, TimeSpan ts, string user, BFConnectionType connectionType)
		{
			return String.Format("{0} TIMESPAN({1}, {2}) {3}: {4:F8}", DateTime.Now.ToString(), user, connectionType, prefix, ts.TotalSeconds);
		}

		/// <summary>Log a Verbose trace message.</summary>
        public static void LogVerbose(string prefix, string message, string user, BFConnectionType connectionType, TraceSwitch traceSwitch, bool logStackTrace)
		{
			// A null switch means always log. Otherwise the switch must allow Verbose.
			if (traceSwitch != null && !traceSwitch.TraceVerbose)
				return;
			
            string verboseMessage = FormatVerboseMessage(prefix, message, user, connectionType);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceVerbose))
				verboseMessage = verboseMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogVerbose", true);
			
			// The user is passed as the category, which listeners write before the message as
			// "user: message".
			System.Diagnostics.Trace.WriteLine(verboseMessage, user);
		}

		/// <summary>Log a info trace message.</summary>
        public static void LogInfo(string prefix, string message, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			// Returns before any formatting, so suppressed levels cost no string work.
			if (traceSwitch != null && !traceSwitch.TraceInfo)
				return;
			
            string infoMessage = FormatInfoMessage(prefix, message, user);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				infoMessage = infoMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogInfo", true);
			
			System.Diagnostics.Trace.WriteLine(infoMessage, user);
		}

		/// <summary>Log an info trace message.</summary>
        public static void LogInfo(string prefix, string message, string user, BFConnectionType connectionType, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && !traceSwitch.TraceInfo)
				return;
			
            string infoMessage = FormatInfoMessage(prefix, message, user, connectionType);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				infoMessage = infoMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogInfo", true);
			
			System.Diagnostics.Trace.WriteLine(infoMessage, user);
		}

		/// <summary>Log a Warning trace message.</summary>
        public static void LogWarning(string prefix, string message, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && !traceSwitch.TraceWarning)
				return;
			
            // The stack trace is added only when the switch also allows Info, not just Warning. A
            // null switch always adds it.
            string warningMessage = FormatWarningMessage(prefix, message, user);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				warningMessage = warningMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogWarning", true);
			
			System.Diagnostics.Trace.WriteLine(warningMessage, user);
		}

		/// <summary>Log a Warning trace message.</summary>
        public static void LogWarning(string prefix, string message, string user, 
            BFConnectionType connectionType, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && !traceSwitch.TraceWarning)
				return;
			
            string warningMessage = FormatWarningMessage(prefix, message, user, connectionType);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				warningMessage = warningMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogWarning", true);
			
			System.Diagnostics.Trace.WriteLine(warningMessage, user);
		}

		/// <summary>Log an error trace message.</summary>
        public static void LogError(string prefix, string message, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && !traceSwitch.TraceError)
				return;
			
            string errorMessage = FormatErrorMessage(prefix, message, user);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				errorMessage = errorMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogError", true);
			
			System.Diagnostics.Trace.WriteLine(errorMessage, user);
		}

		/// <summary>Log an error trace message.</summary>
        public static void LogError(string prefix, string message, string user, 
            BFConnectionType connectionType, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && !traceSwitch.TraceError)
				return;
			
            string errorMessage = FormatErrorMessage(prefix, message, user, connectionType);
			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				errorMessage = errorMessage + Environment.NewLine +
					StripBelowMethod(Environment.StackTrace, "LogError", true);
			
			System.Diagnostics.Trace.WriteLine(errorMessage, user);
		}

		/// <summary>Log any exception and all of it's inner exceptions
		/// as log error messages</summary>
        public static void LogException(string prefix, string message, Exception e, string user, TraceSwitch traceSwitch)
        {
            LogException(prefix, message, e, user, traceSwitch, true);
        }

        public static void LogException(string prefix, string message, Exception e, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
            if (e == null)
            {
                // A null exception is logged as an error instead, and nothing more is written.
                LogError("BxLog.LogException", "The exception is null", user, null, logStackTrace);
                return;
            }
			if (traceSwitch!=null && !traceSwitch.TraceError)
				return;

			// Create the exception message, starting with the user message 
			// to the function caller
			string exceptionMessage = string.Empty;
			// With an empty message only the exception line is written; otherwise the message line
			// comes first.
			if (message != null && message.Length > 0)
				exceptionMessage = FormatErrorMessage(prefix, message, user) +
					Environment.NewLine;
			
			// Add exceptiopn messages with inner exception messages
			exceptionMessage = exceptionMessage + FormatErrorMessage(prefix, 
				GetFullMessage(e), user);

			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				exceptionMessage = exceptionMessage + Environment.NewLine +
					GetFullStackTrace(e, true, "LogException", true);

			// All parts go out in one WriteLine, so they stay together in the log.
			System.Diagnostics.Trace.WriteLine(exceptionMessage, user);
		}

		/// <summary>Log any exception and all of it's inner exceptions
		/// as log error messages</summary>
        public static void LogException(string prefix, string message, Exception e,
            string user, BFConnectionType connectionType, TraceSwitch traceSwitch, bool logStackTrace)
		{
            if (e == null)
            {
                // This overload passes the caller's switch on, so the null-exception error is
                // itself filtered by it.
                LogError("BxLog.LogException", "The exception is null", user, connectionType, traceSwitch, logStackTrace);
                return;
            }
			if (traceSwitch!=null && !traceSwitch.TraceError)
				return;

			// Create the exception message, starting with the user message 
			// to the function caller
			string exceptionMessage = string.Empty;
			if (message != null && message.Length > 0)
				exceptionMessage = FormatErrorMessage(prefix, message, user, connectionType) +
					Environment.NewLine;
			
			// Add exceptiopn messages with inner exception messages
			exceptionMessage = exceptionMessage + FormatErrorMessage(prefix, 
				GetFullMessage(e), user, connectionType);

			//Log stack trace ?
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				exceptionMessage = exceptionMessage + Environment.NewLine +
					GetFullStackTrace(e, true, "LogException", true);

			System.Diagnostics.Trace.WriteLine(exceptionMessage, user);
		}

		/// <summary>Log a TimeSpan trace message</summary>
        public static void LogTimeSpan(string prefix, TimeSpan ts, string user, TraceSwitch traceSwitch)
		{
			// traceSwitch must not be null here, and timings are written only at Verbose level.
			if(traceSwitch.TraceVerbose)
				System.Diagnostics.Trace.WriteLine(FormatTimeSpanMessage(prefix, ts, user), user);
		}

        /// <summary>Log a TimeSpan trace message</summary>
        public static void LogTimeSpan(string prefix, TimeSpan ts, string user, BFConnectionType connectionType, TraceSwitch traceSwitch)
        {
            if (traceSwitch.TraceVerbose)
                System.Diagnostics.Trace.WriteLine(FormatTimeSpanMessage(prefix, ts, user, connectionType), user);
        }

		/// <summary>Log a TimeSpan trace message based on a stored DateTime.</summary>
		public static void LogTimeSpan(string prefix, DateTime before, string user, TraceSwitch traceSwitch)
		{
            // before must come from DateTime.Now. A UTC value would skew the span by the local
            // offset, e.g. one hour in a UTC+1 zone.
            TimeSpan ts = DateTime.Now.Subtract(before);
			LogTimeSpan(prefix, ts, user, traceSwitch);
		}

		/// <summary>Log a TimeSpan trace message based on a stored DateTime.</summary>
        public static void LogTimeSpan(string prefix, DateTime before, string user, BFConnectionType connectionType, TraceSwitch traceSwitch)
        {
            TimeSpan ts = DateTime.Now.Subtract(before);
            LogTimeSpan(prefix, ts, user, connectionType, traceSwitch);
        }

        /// <summary>Log an error trace message, unfiltered and without stack trace.</summary>
        public static void LogError(string prefix, string message, string user, BFConnectionType connectionType)
        {
            LogError(prefix, message, user, connectionType, null, false);
        }

        /// <summary>Log an info trace message without stack trace.</summary>
        public static void LogInfo(string prefix, string message, string user, BFConnectionType connectionType, TraceSwitch traceSwitch)
        {
            LogInfo(prefix, message, user, connectionType, traceSwitch, false);
        }

        /// <summary>Log a verbose trace message without stack trace.</summary>
        public static void LogVerbose(string prefix, string message, string user, BFConnectionType connectionType, TraceSwitch traceSwitch)
        {
            LogVerbose(prefix, message, user, connectionType, traceSwitch, false);
        }

        /// <summary>Log an exception, unfiltered and without stack trace.</summary>
        public static void LogException(string prefix, string message, Exception e, string user, BFConnectionType connectionType)
        {
            LogException(prefix, message, e, user, connectionType, null, false);
        }
    }
}
