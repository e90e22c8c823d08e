/*
 * Wraps a log4net logger in static helpers. Each helper writes the message to the console and to
 * the logger. Debug helpers do both only when debug level is enabled. Error helpers always log and
 * write to the console unless doWriteConsole is false. InitNUnit configures log4net in code with a
 * trace appender and a size-rolling file, then fetches the logger again.
 */
using System;
using System.Reflection;
using System.IO;
using log4net.Repository.Hierarchy;
using log4net.Core;
using log4net.Appender;
using log4net.Layout;

namespace GALDALOR.Obrezo.Hull.SpreadsheetLauncher
{
    public class LogService
    {
        public static log4net.ILog Log
        {
            get
            {
                return _log;
            }
        }

        /// <summary>
        /// The logger is named after the LogService type.
        /// </summary>
        private static log4net.ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void Debug(string error, string method)
        {
            if (Log.IsDebugEnabled)
            {
                // The console output is gated by the debug level too.
                Console.WriteLine(error);
                Log.Debug(method + " " + error);
            }
        }

        public static void Debug(string error)
        {
            if(Log.IsDebugEnabled)
            {
                Console.WriteLine(error);
                Log.Debug(error);
            }
        }

        public static void Error(string error, bool doWriteConsole=true)
        {
            if(doWriteConsole)
            Console.WriteLine(error);
            Log.Error(error);
        }

        public static void Error(Exception ex, bool doWriteConsole = true)
        {
            if (doWriteConsole)
                Console.WriteLine(ex.Message);
            Log.Error(ex);
        }

        public static void Error(string error, MethodBase method, Exception ex, bool doWriteConsole = true)
        {
            if (doWriteConsole)
            Console.WriteLine(error);
            Log.Error(error);
            // The second entry adds the method and the exception. The exception is formatted
            // through ToString, so its stack trace is included.
            Log.ErrorFormat("Exception in:{0} => {1}", method, ex);
        }

        // configures log4net with trace and rolling file logging (no config file needed)
        public static void InitNUnit()
        {
            // Appenders are added to the root of the default repository, so every logger writes to
            // them.
            log4net.Repository.Hierarchy.Hierarchy hierarchy = (Hierarchy)log4net.LogManager.GetRepository();

            var traceAppender = new log4net.Appender.TraceAppender();
            var patternLayout = new log4net.Layout.PatternLayout();
            patternLayout.ConversionPattern = "%d [%t] %-5p %m%n";
            patternLayout.ActivateOptions();
            traceAppender.Layout = patternLayout;
            traceAppender.ActivateOptions();
            hierarchy.Root.AddAppender(traceAppender);

            RollingFileAppender roller = new RollingFileAppender();

            // The file rolls over at 100 KB and keeps 2 backups, so there are at most three files
            // in the temp folder.
            roller.File = Path.Combine(Path.GetTempPath(), "ObrezoXmlAnalysis.txt");
            roller.MaximumFileSize = "100KB";
            roller.MaxSizeRollBackups = 2;
            roller.RollingStyle = RollingFileAppender.RollingMode.Size;
            roller.Layout = new log4net.Layout.PatternLayout("%date %level [%thread] (%logger) - %message%newline");
            roller.AppendToFile = true;
            roller.ActivateOptions();
            hierarchy.Root.AddAppender(roller);
            // Level.All enables the Debug helpers as well.
            hierarchy.Root.Level = Level.All;
            hierarchy.Configured = true;

            // The logger is fetched again after configuration so that it uses the new setup.
            _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        }
    }
}
