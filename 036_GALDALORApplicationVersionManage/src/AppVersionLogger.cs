/*
 * Sends error, warning and information messages through System.Diagnostics.Trace to a log file in
 * the user's roaming application data folder, with each written line prefixed by the local time.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace GALDALOR.ApplicationVersionManager.Core
{
    public class AppVersionLogger
    {
        private const string VERSION_FOLDER = "GALDALOR/ApplicationVersionManager";
        private const string LOG_FILE_NAME = "GALDALOR_ApplicationVersions.log";

         /// <summary>
         /// Runs once before the first log call and adds the file listener to the process-wide
         /// Trace.Listeners collection, so anything else written to Trace in the process also lands
         /// in this file.
         /// </summary>
         static AppVersionLogger()
         {
            string dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string LocalAppDataPath = Path.Combine(dataFolder, VERSION_FOLDER);
            TextWriterTraceListenerWithTime traceListener = new TextWriterTraceListenerWithTime(Path.Combine(LocalAppDataPath, LOG_FILE_NAME));
            Trace.Listeners.Add(traceListener);           
         }

        public static void LogError(string message)
        {
            // Flushing after every message pushes the entry to disk at once instead of leaving it
            // in the listener's buffer.
            Trace.TraceError(message);
            Trace.Flush();
        }

        public static void LogDebug(string message)
        {
        }

        public static void LogInfo(string message)
        {
            Trace.TraceInformation(message);
            Trace.Flush();
        }

        public static void LogWarn(string message)
        {
            Trace.TraceWarning(message);
            Trace.Flush();
        }
    }

    /// <summary>
    /// The constructors only forward to TextWriterTraceListener; the logger uses the file path one.
    /// </summary>
    class TextWriterTraceListenerWithTime : TextWriterTraceListener
    {
        public TextWriterTraceListenerWithTime()
            : base()
        { }

        public TextWriterTraceListenerWithTime(Stream stream)
            : base(stream)
        { }

        public TextWriterTraceListenerWithTime(String path)
            : base(path)
        { }

        public TextWriterTraceListenerWithTime(TextWriter writer)
            : base(writer)
        { }

        public TextWriterTraceListenerWithTime(Stream stream, string name)
            : base(stream, name)
        { }

        public TextWriterTraceListenerWithTime(String path, string name)
            : base(path, name)
        { }

        public TextWriterTraceListenerWithTime(TextWriter writer, string name)
            : base(writer, name)
        { }


        /// <summary>
        /// Only WriteLine(string) is stamped: the current time in the current culture's default
        /// format and a space are written before the message, while plain Write calls pass through
        /// unstamped.
        /// </summary>
        public override void WriteLine(string message)
        {
            this.Write(DateTime.Now.ToString());
            this.Write(" ");
            base.WriteLine(message);            
        }

    }
}
