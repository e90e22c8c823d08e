/*
 * Writes log lines to a new text file, one line per call, as an ILogger that does not use log4net.
 * The constructor builds the file name from the local start time, deletes any file already at that
 * path and opens one writer that every level method shares. Each level method builds a line from
 * the level name, a colon, the type's full name in brackets when one is given, and the message,
 * then hands it to WriteLine. WriteLine flushes on every call. A private stack pairs PushContext
 * with PopContext, so a pop echoes the message its matching push wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.NMCP.Common.Logger
{
  internal class DebugLogger : ILogger
  {
    /// <summary>
    /// Full path, fixed at construction. The timestamp has one-second resolution and uses hyphens
    /// instead of colons so it is valid in a file name.
    /// </summary>
    private readonly string _file;

    /// <summary>
    /// Single writer opened in the constructor and kept for the object's whole life; every logging
    /// method writes through it.
    /// </summary>
    private readonly StreamWriter _writer;

    /// <summary>
    /// Messages from PushContext, newest on top, so PopContext returns them in reverse order of
    /// pushing.
    /// </summary>
    private readonly Stack<string> _stack = new Stack<string>();

    public DebugLogger()
    {
      // For example, a start at 14:05:09 produces a name ending in _14-05-09.txt after the date
      // part.
      this._file = "C:\\data\\nmcplogger_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".txt";
      if (File.Exists(this._file))
      {
        File.Delete(this._file);
      }
      // File.Create opens a new stream for writing, and the StreamWriter takes ownership of that
      // stream.
      this._writer = new StreamWriter(File.Create(this._file));
    }

    private void WriteLine(string message)
    {
      this._writer.WriteLine(message);
      // Flushing after each line sends every entry to the file at once instead of holding it in
      // the writer's buffer.
      this._writer.Flush();
    }

    public void Debug(string message)
    {
      this.WriteLine("Debug: " + message);
    }

    public void Debug(string message, Exception exception)
    {
      // Only the exception's stack trace is appended, on a new line; its message and type are not
      // written. The exception must be non-null because StackTrace is read from it.
      this.WriteLine("Debug: " + message + "\n" + exception.StackTrace);
    }

    public void Debug(Type loggingClass, string message)
    {
      // No space separates the closing bracket from the message: for type A.B and message "x", the
      // line is "Debug: [A.B]x".
      this.WriteLine("Debug: [" + loggingClass.FullName + "]" + message);
    }

    public void Debug(Type loggingClass, string message, Exception exception)
    {
      this.WriteLine("Debug: [" + loggingClass.FullName + "]" + message + "\n" + exception.StackTrace);
    }

    public void DebugFormat(Type loggingClass, string format, object arg0)
    {
      // string.Format fills the placeholders. A format that refers to {1} when only arg0 is given
      // throws FormatException, and that exception reaches the caller because nothing here catches
      // it.
      this.WriteLine("Debug: [" + loggingClass.FullName + "]" + string.Format(format, arg0));
    }

    public void DebugFormat(Type loggingClass, string format, object arg0, object arg1)
    {
      this.WriteLine("Debug: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1));
    }

    public void DebugFormat(Type loggingClass, string format, object arg0, object arg1, object arg2)
    {
      this.WriteLine("Debug: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1, arg2));
    }

    public void Error(string message)
    {
      this.WriteLine("Error: " + message);
    }

    public void Error(string message, Exception exception)
    {
      this.WriteLine("Error: " + message + "\n" + exception.StackTrace);
    }

    public void Error(Type loggingClass, string message)
    {
      this.WriteLine("Error: [" + loggingClass.FullName + "]" + message);
    }

    public void Error(Type loggingClass, string message, Exception exception)
    {
      this.WriteLine("Error: [" + loggingClass.FullName + "]" + message + "\n" + exception.StackTrace);
    }

    public void ErrorFormat(Type loggingClass, string format, object arg0)
    {
      this.WriteLine("Error: [" + loggingClass.FullName + "]" + string.Format(format, arg0));
    }

    public void ErrorFormat(Type loggingClass, string format, object arg0, object arg1)
    {
      this.WriteLine("Error: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1));
    }

    public void ErrorFormat(Type loggingClass, string format, object arg0, object arg1, object arg2)
    {
      this.WriteLine("Error: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1, arg2));
    }

    public void Fatal(string message)
    {
      this.WriteLine("Fatal: " + message);
    }

    public void Fatal(string message, Exception exception)
    {
      this.WriteLine("Fatal: " + message + "\n" + exception.StackTrace);
    }

    public void Fatal(Type loggingClass, string message)
    {
      this.WriteLine("Fatal: [" + loggingClass.FullName + "]" + message);
    }

    public void Fatal(Type loggingClass, string message, Exception exception)
    {
      this.WriteLine("Fatal: [" + loggingClass.FullName + "]" + message + "\n" + exception.StackTrace);
    }

    public void FatalFormat(Type loggingClass, string format, object arg0)
    {
      this.WriteLine("Fatal: [" + loggingClass.FullName + "]" + string.Format(format, arg0));
    }

    public void FatalFormat(Type loggingClass, string format, object arg0, object arg1)
    {
      this.WriteLine("Fatal: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1));
    }

    public void FatalFormat(Type loggingClass, string format, object arg0, object arg1, object arg2)
    {
      this.WriteLine("Fatal: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1, arg2));
    }

    public void Info(string message)
    {
      this.WriteLine("Info: " + message);
    }

    public void Info(string message, Exception exception)
    {
      this.WriteLine("Info: " + message + "\n" + exception.StackTrace);
    }

    public void Info(Type loggingClass, string message)
    {
      this.WriteLine("Info: " + message);
    }

    public void Info(Type loggingClass, string message, Exception exception)
    {
      this.WriteLine("Info: " + message + "\n" + exception.StackTrace);
    }

    public void InfoFormat(Type loggingClass, string format, object arg0)
    {
      this.WriteLine("Info: [" + loggingClass.FullName + "]" + string.Format(format, arg0));
    }

    public void InfoFormat(Type loggingClass, string format, object arg0, object arg1)
    {
      this.WriteLine("Info: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1));
    }

    public void InfoFormat(Type loggingClass, string format, object arg0, object arg1, object arg2)
    {
      this.WriteLine("Info: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1, arg2));
    }

    public void PopContext()
    {
      string message = "pop";
      // Checking the count avoids the InvalidOperationException that Stack.Pop throws on an empty
      // stack; an unmatched pop still writes a line, using the default text.
      if (this._stack.Count > 0)
      {
        message = this._stack.Pop();
      }
      this.WriteLine("PopContext: " + message);
    }

    public void PushContext(string message)
    {
      // The line is written before the push, so if writing throws, the stack stays unchanged.
      this.WriteLine("PushContext: " + message);
      this._stack.Push(message);
    }

    public void Warn(string message)
    {
      this.WriteLine("Warn: " + message);
    }

    public void Warn(string message, Exception exception)
    {
      this.WriteLine("Warn: " + message + "\n" + exception.StackTrace);
    }

    public void Warn(Type loggingClass, string message)
    {
      this.WriteLine("Warn: [" + loggingClass.FullName + "]" + message);
    }

    public void Warn(Type loggingClass, string message, Exception exception)
    {
      this.WriteLine("Warn: [" + loggingClass.FullName + "]" + message + "\n" + exception.StackTrace);
    }

    public void WarnFormat(Type loggingClass, string format, object arg0)
    {
      this.WriteLine("Warn: [" + loggingClass.FullName + "]" + string.Format(format, arg0));
    }

    public void WarnFormat(Type loggingClass, string format, object arg0, object arg1)
    {
      this.WriteLine("Warn: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1));
    }

    public void WarnFormat(Type loggingClass, string format, object arg0, object arg1, object arg2)
    {
      this.WriteLine("Warn: [" + loggingClass.FullName + "]" + string.Format(format, arg0, arg1, arg2));
    }
  }
}
