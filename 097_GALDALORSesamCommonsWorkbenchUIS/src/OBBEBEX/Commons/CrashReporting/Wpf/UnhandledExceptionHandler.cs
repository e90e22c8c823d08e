using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace OBBEBEX.Commons.CrashReporting.Wpf
{
    /// <summary>
    /// Writes crash logs to the application data folder (<c>%APPDATA%\&lt;program&gt;\logs</c>) and tells the user where.
    /// </summary>
    public static class UnhandledExceptionHandler
    {
        private const string MessageFormat = "{0}\r\n\r\nMore information has been written to {1}";

        /// <summary>
        /// Handles an exception that reached the dispatcher: writes its log, shows the error with the log's path, and marks it
        /// handled so that the program goes on.
        /// </summary>
        public static void Handle(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            WriteExceptionLog(e.Exception, true);
            e.Handled = true;
        }

        /// <summary>
        /// Writes the exception with its inner exceptions, the program and its version to a new log file and returns the file's
        /// path; when asked, shows the message with that path.
        /// </summary>
        public static string WriteExceptionLog(Exception exception, bool showMessage)
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var name = assembly.GetName();
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name.Name, "logs");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, string.Format("Crash_{0:yyyyMMdd_HHmmss_fff}.log", DateTime.Now));

            var text = new StringBuilder();
            text.AppendLine(string.Format("{0} {1}", name.Name, name.Version));
            text.AppendLine(DateTime.Now.ToString("u"));
            text.AppendLine(Environment.OSVersion.ToString());
            text.AppendLine();
            text.AppendLine(exception.ToString());
            File.WriteAllText(path, text.ToString());
            Trace.WriteLine(string.Format("Unhandled exception, logged to {0}: {1}", path, exception.Message));

            if (showMessage)
            {
                MessageBox.Show(string.Format(MessageFormat, exception.Message, path), "Unhandled exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return path;
        }
    }
}
