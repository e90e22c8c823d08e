using System;

namespace GALDALOR.NMCP.Common.Logger
{
	/// <summary>
	/// This class is used to wrap log4net  with some extra functionality 
	/// </summary>
	public interface ILogger
    {
		#region Debug
		/// <summary>
		/// Logs a debug message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		void Debug(string message);

		/// <summary>
		/// Logs a debug message and exception.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		void Debug(string message, Exception exception);

		/// <summary>
		/// Logs a debug message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		void Debug(Type loggingClass, string message);

		/// <summary>
		/// Logs a debug message and exception.
		/// </summary>
		/// <param name="loggingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		void Debug(Type loggingClass, string message, Exception exception);

		/// <summary>
		/// Logs a formatted debug message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		void DebugFormat(Type loggingClass, string format, object arg0);

		/// <summary>
		/// Logs a formatted debug message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		void DebugFormat(Type loggingClass, string format, object arg0, object arg1);

		/// <summary>
		/// Logs a formatted debug message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		void DebugFormat(Type loggingClass, string format, object arg0, object arg1, object arg2);
		#endregion

		#region Info
		/// <summary>
		/// Logs a info message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		void Info(string message);

		/// <summary>
		/// Logs a info message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		void Info(string message, Exception exception);

		/// <summary>
		/// Logs a info message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		void Info(Type loggingClass, string message);

		/// <summary>
		/// Logs a info message and exception.
		/// </summary>
		/// <param name="loggingClass">The callingClass class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		void Info(Type loggingClass, string message, Exception exception);

		/// <summary>
		/// Logs a formatted info message.
		/// </summary>
		/// <param name="loggingClass">The callingClass class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		void InfoFormat(Type loggingClass, string format, object arg0);

		/// <summary>
		/// Logs a formatted info message.
		/// </summary>
		/// <param name="loggingClass">The callingClass class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		void InfoFormat(Type loggingClass, string format, object arg0, object arg1);

		/// <summary>
		/// Logs a formatted info message.
		/// </summary>
		/// <param name="loggingClass">The callingClass class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		void InfoFormat(Type loggingClass, string format, object arg0, object arg1, object arg2);
		#endregion

		#region Warn
		/// <summary>
		/// Logs a Warning message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		void Warn(string message);

		/// <summary>
		/// Logs a Warning message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		void Warn(string message, Exception exception);

		/// <summary>
		/// Logs a Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		void Warn(Type loggingClass, string message);

		/// <summary>
		/// Logs a Warning message and exception.
		/// </summary>
		/// <param name="loggingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		void Warn(Type loggingClass, string message, Exception exception);

		/// <summary>
		/// Logs a formatted Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		void WarnFormat(Type loggingClass, string format, object arg0);

		/// <summary>
		/// Logs a formatted Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		void WarnFormat(Type loggingClass, string format, object arg0, object arg1);

		/// <summary>
		/// Logs a formatted Warning message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		void WarnFormat(Type loggingClass, string format, object arg0, object arg1, object arg2);
		#endregion

		#region Error
		/// <summary>
		/// Logs an error message
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		void Error(string message);

		/// <summary>
		/// Logs an error message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		void Error(string message, Exception exception);

		/// <summary>
		/// Logs an error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		void Error(Type loggingClass, string message);

		/// <summary>
		/// Logs an error message and exception.
		/// </summary>
		/// <param name="loggingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		void Error(Type loggingClass, string message, Exception exception);

		/// <summary>
		/// Logs a formatted error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		void ErrorFormat(Type loggingClass, string format, object arg0);

		/// <summary>
		/// Logs a formatted error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		void ErrorFormat(Type loggingClass, string format, object arg0, object arg1);

		/// <summary>
		/// Logs a formatted error message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		void ErrorFormat(Type loggingClass, string format, object arg0, object arg1, object arg2);
		#endregion

		#region Fatal
		/// <summary>
		/// Logs a fatal message.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		void Fatal(string message);

		/// <summary>
		/// Logs a fatal message and exception.
		/// </summary>
		/// <param name="message">The message to logged.</param>
		/// <param name="exception">The exception to logged with the message.</param>
		void Fatal(string message, Exception exception);

		/// <summary>
		/// Logs a fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		void Fatal(Type loggingClass, string message);

		/// <summary>
		/// Logs a fatal message and exception.
		/// </summary>
		/// <param name="loggingClass">>The logging class.  Usually a 'this' reference.</param>
		/// <param name="message">The message to be logged.</param>
		/// <param name="exception">The exception to be logged with the message.</param>
		void Fatal(Type loggingClass, string message, Exception exception);

		/// <summary>
		/// Logs a formatted fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		void FatalFormat(Type loggingClass, string format, object arg0);

		/// <summary>
		/// Logs a formatted fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		void FatalFormat(Type loggingClass, string format, object arg0, object arg1);

		/// <summary>
		/// Logs a formatted fatal message.
		/// </summary>
		/// <param name="loggingClass">The logging class.  Usually a 'this' reference.</param>
		/// <param name="format">The format of the message to be logged.</param>
		/// <param name="arg0">The first value of the message.</param>
		/// <param name="arg1">The second value of the message.</param>
		/// <param name="arg2">The third value of the message.</param>
		void FatalFormat(Type loggingClass, string format, object arg0, object arg1, object arg2);
		#endregion

		#region Logging Context
		/// <summary>
		/// Pushes an item onto the logging stack.
		/// </summary>
		/// <param name="str">The string to push onto the logging stack.</param>
		void PushContext(string message);

		/// <summary>
		/// Pops an item off the logging stack.
		/// </summary>
		void PopContext();
		#endregion
	}//ILogger
}//namespace
