/*
 * Sets up NLog so that every level is written to a timestamped log file and Info through Fatal
 * also go to a coloured console, then forwards one method per level to a logger of the given name.
 * The constructor replaces the process-wide LogManager.Configuration, so each new LogTool swaps
 * the targets for every logger, including ones obtained earlier.
 */
using System;
using System.Linq;
using NLog;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    internal class LogTool
    {
        private ILogger logger;

        internal LogTool(string loggername)
        {
            NLog.Config.LoggingConfiguration config = new NLog.Config.LoggingConfiguration();
            var consoleTarget = new NLog.Targets.ColoredConsoleTarget();
            var fileTarget = new NLog.Targets.FileTarget();
            // The getter runs once here, so the timestamp in the file name is fixed at
            // construction time.
            fileTarget.FileName = LogFileName;
            config.AddRuleForAllLevels(fileTarget, "*");
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, consoleTarget, "*");
            LogManager.Configuration = config;
            logger = LogManager.GetLogger(loggername);
        }

        internal string LogFileName
        {
            get
            {
                string fn = new AppSettings().LogFile;
                // Only the last extension is dropped before the time and .log are appended:
                // run.data.txt becomes run.data_yyyy-MM-dd_HH-mm-ss.log with the current time
                // filled in, while a setting of just .txt shrinks to empty and falls back to
                // LogFile.
                if (!string.IsNullOrEmpty(fn) && fn.Contains('.'))
                {
                    var idx = fn.LastIndexOf('.');
                    fn = fn.Substring(0, idx);
                }

                if (string.IsNullOrEmpty(fn))
                    fn = "LogFile";
                fn = fn + DateTime.Now.ToString("_yyyy-MM-dd_HH-mm-ss") + ".log";
                return fn;
            }
        }

        public void LogInfo(string message)
        {
            this.logger.Info(message);
        }

        public void LogWarn(string message)
        {
            this.logger.Warn(message);
        }

        public void LogError(string message)
        {
            this.logger.Error(message);
        }

        public void LogError(Exception ex, string message)
        {
            this.logger.Error(ex, message);
        }

        public void LogDebug(string message)
        {
            this.logger.Debug(message);
        }

        public void LogFatal(string message)
        {
            logger.Fatal(message);
        }

        public void LogFatal(Exception ex, string message)
        {
            logger.Fatal(ex, message);
        }
    }
}
