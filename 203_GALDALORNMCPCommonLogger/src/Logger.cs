using System;
using log4net;
using log4net.Config;
using log4net.Util;

namespace GALDALOR.NMCP.Common.Logger
{
	/// <summary>
	/// This class is used to simplify interactions with log4net
	/// </summary>
	public class Logger : ILogger
	{

		#region Debug

		/// <summary>
		/// Logs a debug message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		public void Debug(string message)
		{
			// A null Type makes GetLogger fall back to the logger named "NMCPLogger", so untyped
			// overloads all share that one log4net logger.
			Debug(null /* Type */, message, null /* Exception */);
		}



		/// <summary>
		/// Logs a debug message and exception.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		public void Debug(string message, Exception exception)
		{
			Debug(null /* Type */, message, exception);
		}

		/// <summary>
		/// Logs a debug message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		public void Debug(Type loggingClass, string message)
		{
			Debug(loggingClass, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a debug message and exception.
		/// </summary>
		/// <param name="callingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		public void Debug(Type callingClass, string message, Exception exception)
		{
			// One log4net logger per calling type, so configuration can set levels and appenders
			// per class by its full name.
			ILog logger = GetLogger(callingClass);

			// Returns before the call when Debug is disabled, so a disabled level costs only the
			// lookup and the flag check.
			if (!logger.IsDebugEnabled) return;

			// Every logging call swallows all exceptions so that a failing appender or bad
			// argument never propagates into application code; the cost is that such failures
			// leave no trace.
			try
			{
				logger.Debug(message, exception);
			}
			catch
			{
				//do nothing
			}
		}

		/// <summary>
		/// Format overloads skip the IsDebugEnabled check used above and leave level filtering to
		/// log4net's own DebugFormat.
		/// </summary>
		public void DebugFormat(Type callingClass, string format, object arg0)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				// A format string that does not match its arguments is caught by the empty catch
				// below, so the message is dropped without notice.
				logger.DebugFormat(format, arg0);
			}
			catch
			{
				//do nothing
			}
		}

		public void DebugFormat(Type callingClass, string format, object arg0, object arg1)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.DebugFormat(format, arg0, arg1);
			}
			catch
			{
				//do nothing
			}
		}

		public void DebugFormat(Type callingClass, string format, object arg0, object arg1, object arg2)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.DebugFormat(format, arg0, arg1, arg2);
			}
			catch
			{
				//do nothing
			}
		}

		#endregion

		#region Info

		/// <summary>
		/// Logs a info message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		public void Info(string message)
		{
			Info(null /* Type */, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a info message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		public void Info(string message, Exception exception)
		{
			Info(null /* Type */, message, exception);
		}

		/// <summary>
		/// Logs a info message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		public void Info(Type loggingClass, string message)
		{
			Info(loggingClass, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a info message and exception.
		/// </summary>
		/// <param name="callingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		public void Info(Type callingClass, string message, Exception exception)
		{
			// Same pattern as Debug: resolve the logger, stop early if the level is off, then log
			// inside a catch-all.
			ILog logger = GetLogger(callingClass);

			if (!logger.IsInfoEnabled) return;

			try
			{
				logger.Info(message, exception);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted info message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		public void InfoFormat(Type callingClass, string format, object arg0)
		{
			// No enabled check here; log4net decides whether InfoFormat produces output.
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.InfoFormat(format, arg0);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted info message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		public void InfoFormat(Type callingClass, string format, object arg0, object arg1)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.InfoFormat(format, arg0, arg1);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted info message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		public void InfoFormat(Type callingClass, string format, object arg0, object arg1, object arg2)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.InfoFormat(format, arg0, arg1, arg2);
			}
			catch
			{
				// do nothing
			}
		}

		#endregion

		#region Warn
		/// <summary>
		/// Logs a Warning message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		public void Warn(string message)
		{
			Warn(null /* Type */, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a Warning message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		public void Warn(string message, Exception exception)
		{
			Warn(null /* Type */, message, exception);
		}

		/// <summary>
		/// Logs a Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		public void Warn(Type loggingClass, string message)
		{
			Warn(loggingClass, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a Warning message and exception.
		/// </summary>
		/// <param name="callingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		public void Warn(Type callingClass, string message, Exception exception)
		{
			// Same pattern as Debug: early return when Warn is off, catch-all around the call.
			ILog logger = GetLogger(callingClass);

			if (!logger.IsWarnEnabled) return;

			try
			{
				logger.Warn(message, exception);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		public void WarnFormat(Type callingClass, string format, object arg0)
		{
			// No enabled check here; log4net decides whether WarnFormat produces output.
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.WarnFormat(format, arg0);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		public void WarnFormat(Type callingClass, string format, object arg0, object arg1)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.WarnFormat(format, arg0, arg1);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		public void WarnFormat(Type callingClass, string format, object arg0, object arg1, object arg2)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.WarnFormat(format, arg0, arg1, arg2);
			}
			catch
			{
				// do nothing
			}
		}
		#endregion

		#region Error
		/// <summary>
		/// Logs an error message
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		public void Error(string message)
		{
			Error(null /* Type */, message, null /* Exception */);
		}

		/// <summary>
		/// Logs an error message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		public void Error(string message, Exception exception)
		{
			Error(null /* Type */, message, exception);
		}

		/// <summary>
		/// Logs an error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		public void Error(Type loggingClass, string message)
		{
			Error(loggingClass, message, null /* Exception */);
		}

		/// <summary>
		/// Logs an error message and exception.
		/// </summary>
		/// <param name="callingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		public void Error(Type callingClass, string message, Exception exception)
		{
			// Same pattern as Debug: early return when Error is off, catch-all around the call.
			ILog logger = GetLogger(callingClass);

			// Error messages still pass through the level check, so a configuration that sets the
			// level above Error drops them.
			if (!logger.IsErrorEnabled) return;

			try
			{
				logger.Error(message, exception);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		public void ErrorFormat(Type callingClass, string format, object arg0)
		{
			// No enabled check here; log4net decides whether ErrorFormat produces output.
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.ErrorFormat(format, arg0);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		public void ErrorFormat(Type callingClass, string format, object arg0, object arg1)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.ErrorFormat(format, arg0, arg1);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		public void ErrorFormat(Type callingClass, string format, object arg0, object arg1, object arg2)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.ErrorFormat(format, arg0, arg1, arg2);
			}
			catch
			{
				// do nothing
			}
		}
		#endregion

		#region Fatal
		/// <summary>
		/// Logs a fatal message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		public void Fatal(string message)
		{
			Fatal(null /* Type */, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a fatal message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		public void Fatal(string message, Exception exception)
		{
			Fatal(null /* Type */, message, exception);
		}

		/// <summary>
		/// Logs a fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		public void Fatal(Type loggingClass, string message)
		{
			Fatal(loggingClass, message, null /* Exception */);
		}

		/// <summary>
		/// Logs a fatal message and exception.
		/// </summary>
		/// <param name="callingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		public void Fatal(Type callingClass, string message, Exception exception)
		{
			// Same pattern as Debug: early return when Fatal is off, catch-all around the call.
			ILog logger = GetLogger(callingClass);

			if (!logger.IsFatalEnabled) return;

			try
			{
				logger.Fatal(message, exception);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		public void FatalFormat(Type callingClass, string format, object arg0)
		{
			// No enabled check here; log4net decides whether FatalFormat produces output.
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.FatalFormat(format, arg0);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		public void FatalFormat(Type callingClass, string format, object arg0, object arg1)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.FatalFormat(format, arg0, arg1);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Logs a formatted fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		public void FatalFormat(Type callingClass, string format, object arg0, object arg1, object arg2)
		{
			ILog logger = GetLogger(callingClass);

			try
			{
				logger.FatalFormat(format, arg0, arg1, arg2);
			}
			catch
			{
				// do nothing
			}
		}
		#endregion

		#region Logging Context
		/// <summary>
		/// Pushes an item onto the logging stack.
		/// </summary>
		/// <param name="str">The string to push onto the logging stack.</param>
		public void PushContext(string message)
		{
			// log4net's ThreadContext stacks are per thread, so a push on one thread is invisible
			// to messages logged on another and must be popped on the same thread.
			try
			{
				// The key "context" is what a layout must reference (for example
				// %property{context}) for the stack to appear in output.
				ThreadContext.Stacks["context"].Push(message);
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Pops an item off the logging stack.
		/// </summary>
		public void PopContext()
		{
			// Calls must pair with PushContext on the same thread; any failure of the pop is
			// ignored.
			try
			{
				ThreadContext.Stacks["context"].Pop();
			}
			catch
			{
				// do nothing
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Null callingClass is allowed and selects the shared named logger instead of a per-type
		/// one.
		/// </summary>
		private ILog GetLogger(Type callingClass)
		{
			return (callingClass != null)
					 ? LogManager.GetLogger(callingClass)
					 : GetLogger();
		}

		private ILog GetLogger()
		{
			// Name under which log4net configuration must declare the logger for untyped messages.
			return LogManager.GetLogger("NMCPLogger");
		}

		#endregion

		#region Properties

		private ILog LogAllLogger
		{
			get { return LogManager.GetLogger("root"); }
		}

		#endregion
	}
}
