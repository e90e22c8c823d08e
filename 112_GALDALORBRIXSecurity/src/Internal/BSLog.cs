using System;
using System.Diagnostics;

namespace GALDALOR.BRIX.Security.Internal
{ // Internal namespace begin
	/// <summary>
	/// BSLog contains static methods to:<br>
	///   1) Format diagnostic messages<br>
	///   2) Log diagnostic messages, excpetions and execution times<br>
	///   3) strip lower parts of a stacktrace
	/// </summary>
	/// <remarks>Use the Trace class to set up listeners and output<br>
	/// the log messages to a device such as the console, a file or a database.
	/// </remarks>
	public static class BSLog
	{
		/// <summary>
		/// Cuts a stack trace so it starts just below the first line containing methodName, or at
		/// that line when stripMethod is false. The match is a plain substring search, so the first
		/// hit wins even inside a longer name.
		/// </summary>
		public static string StripBelowMethod(string stackTrace, string methodName, bool stripMethod)
		{
			string retStackTrace;
			// Check if it contains the metod name
			int col = stackTrace.IndexOf (methodName);
			if (col == -1)
			{
				// No occurance, return the whole thing
				retStackTrace = stackTrace;
			}
			else
			{
				if (stripMethod)
				{
					// find the first occurance of '\n' after the method name
					col = stackTrace.IndexOf ('\n', col);
					// The method name was on the last line, with no newline after it, so nothing
					// is left below it.
					if (col < 0)
					{					
						retStackTrace = String.Empty;
					}
					else
					{
						retStackTrace = stackTrace.Substring (col + 1);
					}
				}
				else
				{
					// Find the first '\n' before the occurance of the methodname
					col = stackTrace.LastIndexOf ('\n', col);
					if (col < 0)
					{
						// Not found, return the whole thing						
						retStackTrace = stackTrace;
					}
					else
					{
						retStackTrace = stackTrace.Substring (col + 1);
					}
				}
			}

			return retStackTrace;
		}

		/// <summary>
		/// Returns the first line of e.ToString(), which holds the exception type and message.
		/// </summary>
		public static string GetFullMessage (Exception e)
		{
			// The message is the first line...
			string s = e.ToString ();

			int pos = s.IndexOf ('\n');	// Find end of Exception name
			// Taking pos - 1 drops the character before the newline, meant to be the '\r' of a
			// "\r\n" pair. With a bare '\n' it drops the last character of the message instead.
			if (pos > 0)
				return s.Substring (0, pos - 1);
			else
				return s;
		}

		public static string GetFullStackTrace (Exception e, bool includeAbove)
		{
			return GetFullStackTrace (e, includeAbove, "GetFullStackTrace", true);
		}

		/// <summary>
		/// Builds the exception's own trace and can append the current call stack from the logging
		/// point upward. If e.ToString() holds no newline, pos is -1 and the whole string is kept.
		/// </summary>
		public static string GetFullStackTrace (Exception e, bool includeAbove, string methodName, bool stripMethod)
		{
			// Get exception execution stack trace
			string s = e.ToString ();
	
			// The stack trace for the exception should be the rest...
			int pos = s.IndexOf ('\n');	// Find end of Exception name
			System.Text.StringBuilder sb = new System.Text.StringBuilder (s.Substring (pos + 1));

			if (includeAbove)
			{
				// Get execution stack trace for this call
				//   1) find the first occurance of BSLog.GetFullStackTrace in the trace
				//   2) jump to the next '\n'
				//   3) return that part only

				sb.Append (Environment.NewLine);
				sb.Append ("   --- End of exception stack trace, below is stack trace from point of logging to top ---");
				sb.Append (Environment.NewLine);
				// Environment.StackTrace includes the frames of this logging code itself.
				// Stripping at methodName removes them, so the trace starts at the caller.
				sb.Append (BSLog.StripBelowMethod (Environment.StackTrace, methodName, stripMethod));
			}

			return sb.ToString ();
		}

		public static string FormatInfoMessage (string prefix, string message, string user)
		{
			return String.Format ("{0} INFO({1}) {2}: {3}",DateTime.Now.ToString (), user, prefix, message);
		}

		public static string FormatWarningMessage (string prefix, string message, string user)
		{
			return String.Format ("{0} WARNING({1}) {2}: {3}",DateTime.Now.ToString (), user, prefix, message);
		}


		public static string FormatErrorMessage (string prefix, string message, string user)
		{
			return String.Format ("{0} ERROR({1}) {2}: {3}",DateTime.Now.ToString (), user, prefix, message);
		}

		public static string FormatTimeSpanMessage (string prefix, TimeSpan ts, string user)
		{
			return String.Format ("{0} TIMESPAN({1}) {2}: {3:F8}",DateTime.Now.ToString (), user, prefix, ts.TotalSeconds);
		}

		/// <summary>
		/// A null traceSwitch means no filtering, so the message is always written.
		/// </summary>
		public static void LogInfo (string prefix, string message, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && ! traceSwitch.TraceInfo)
				return;
			
			string s = BSLog.FormatInfoMessage(prefix, message, user);
			// The stack trace is only added when the switch also allows Info level. The same rule
			// holds for warnings and errors, so a switch set to Warning or Error logs those
			// messages without their traces.
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				s = s + Environment.NewLine + BSLog.StripBelowMethod (Environment.StackTrace, "LogInfo", true);

			Trace.WriteLine (s, user);

		}

		public static void LogWarning (string prefix, string message, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && ! traceSwitch.TraceWarning)
				return;
			
			string s = BSLog.FormatWarningMessage (prefix, message, user);
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				s = s + Environment.NewLine + BSLog.StripBelowMethod (Environment.StackTrace, "LogWarning", true);

			Trace.WriteLine (s, user);
		}


		public static void LogError (string prefix, string message, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (traceSwitch != null && ! traceSwitch.TraceError)
				return;

			string s = BSLog.FormatErrorMessage (prefix, message, user);
			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				s = s + Environment.NewLine + BSLog.StripBelowMethod (Environment.StackTrace, "LogError", true);
		
			Trace.WriteLine (s, user);
		}

		/// <summary>
		/// A null exception is still reported, as an error about itself, so the failed logging call
		/// leaves a trace.
		/// </summary>
		public static void LogException (string prefix, string message, Exception e, string user, TraceSwitch traceSwitch, bool logStackTrace)
		{
			if (e == null)
			{
				BSLog.LogError ("BSLog.LogException", "The exception is null", user, traceSwitch, logStackTrace);
				return;
			}

			if (traceSwitch != null && ! traceSwitch.TraceError)
				return;
			
			string s = string.Empty;
			// The caller's message gets its own line only when it is non-empty. The exception's
			// first line is always written.
			if (message != null && message.Length > 0)
				s = BSLog.FormatErrorMessage (prefix, message, user) + Environment.NewLine;
			
			s += BSLog.FormatErrorMessage (prefix, BSLog.GetFullMessage(e), user);

			if (logStackTrace && (traceSwitch == null || traceSwitch.TraceInfo))
				s = s + Environment.NewLine + BSLog.GetFullStackTrace (e, true, "LogException", true);

			Trace.WriteLine (s, user);
		}

		public static void LogTimeSpan (string prefix, TimeSpan ts, string user, TraceSwitch traceSwitch)
		{			
			// Timings are only written at Verbose level, or always when no switch is given.
			if (traceSwitch == null || traceSwitch.TraceVerbose)
				Trace.WriteLine (BSLog.FormatTimeSpanMessage (prefix, ts, user), user);
		}

		/// <summary>
		/// The span runs from before to the local time now, so a clock change in between skews the
		/// result.
		/// </summary>
		public static void LogTimeSpan (string prefix, DateTime before, string user, TraceSwitch traceSwitch)
		{			
			// Calculate timespan from before to now
			TimeSpan ts = DateTime.Now.Subtract (before);
			BSLog.LogTimeSpan (prefix, ts, user, traceSwitch);
		}
	}
} // Internal namespace end
