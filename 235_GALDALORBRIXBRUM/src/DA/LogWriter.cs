/*
 * Writes data access progress text to log4net. When the DataAccessLoggingOn switch is enabled, it
 * also writes to the console, an optional append-mode file, a message callback and an in-memory
 * status string. Write builds a line piece by piece and WriteLine finishes it, while Open and
 * Close bracket file output. InitProgress followed by IncrementProgress reports counts to a
 * progress callback.
 */
using System;
using System.Text;
using System.IO;
using log4net;

namespace GALDALOR.BRIX.BRUM.DA
{
	public class LogWriter
	{
        public static System.Diagnostics.BooleanSwitch LoggingOn = new System.Diagnostics.BooleanSwitch("DataAccessLoggingOn", "Log DataAccess info");
        private string filename;

        private StringBuilder sb;
        /// <summary>
        /// Holds the pieces of the current line from Write, so WriteLine can send the whole line to
        /// log4net.
        /// </summary>
        private StringBuilder buffer;
        private StreamWriter sw;

        public LogMessageHandler messenger;
        public LogProgressHandler progressMessenger;
        public int progress;
        private int maxProgress;
        private ILog log;

        public LogWriter()
        {
            this.sb = new StringBuilder();
            this.buffer = new StringBuilder();
            this.log = LogManager.GetLogger(this.GetType());
        }

        public LogWriter(string filename):this()
        { 
            this.filename = filename;
            this.log = LogManager.GetLogger(this.GetType());
        }

        public void WriteLine(string message) 
        {
            // log4net gets the line on every call, even with the switch off, but the buffer fills
            // and resets only while the switch is on.
            log.Info(buffer + message);
            if (LoggingOn.Enabled)
            {
                Console.WriteLine(message);
                if (sw != null)
                    sw.WriteLine(message);
                if (message != null && messenger != null)
                    messenger(message);
                if (sb != null)
                    sb.Append(message);
                buffer = new StringBuilder();
            }
        }

        public void Write(string message)
        {
            if (LoggingOn.Enabled)
            {
                Console.Write(message);
                if (sw != null)
                    sw.Write(message);
                if (message != null && messenger != null)
                    messenger(message);
                if (sb != null)
                {
                    sb.Append(message);
                    // Separator trimmed by CurrentStatus: Write("a") then Write("b") leaves "a, b,
                    // ", which is reported as "a, b".
                    sb.Append(", ");
                }
                buffer.Append(message);
            }
        }

        public void WriteError(string error) 
        {
            log.Error(error);
            WriteLine(error);
        }

        public void Open()
        {
            // Opens the file in append mode, and only once until Close clears sw.
            if (sw == null && filename != null)
                sw = new StreamWriter(filename, true);
        }

        public void Close()
        {
            if(sw != null)
            {
                sw.WriteLine();
                sw.Flush();
                sw.Close();
                // Cleared so that Open can reopen the file later.
                sw = null;
            }
        }

        public void Clear()
        {
            sb = new StringBuilder();
        }

        public string CurrentStatus() 
        {
            if (sb.Length < 2)
                return sb.ToString();
            // Drops the last two characters, which are the separator left by a final Write.
            return sb.ToString().Substring(0, sb.Length - 2);
        }

        public void InitProgress(int max)
        {
            maxProgress = max;
            progress = 0;
        }

        public void IncrementProgress()
        {
            progress++;
            // After InitProgress(10) and three calls, the handler receives (3, 10).
            if(progressMessenger != null)
                progressMessenger(progress, maxProgress);

        }

        public delegate void LogMessageHandler(string message);
        public delegate void LogProgressHandler(int progress, int max);
	}
}
