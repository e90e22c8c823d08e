/*
 * Hands out log4net loggers and loads the log4net configuration file lazily, on the first request
 * made while no logger exists yet.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Config;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public static class LogManagerWrapper
    {
        #region fields

        private static readonly string LOG_CONFIG_FILE = "GALDALOR.Nauticus.Hull.ProfileWindows.exe.config";

        #endregion // fields

        #region methods

        public static ILog GetLogger(Type type)
        {
            // An empty logger list is taken to mean "not configured yet"; once any logger exists,
            // the config file is not looked up again.
            if (LogManager.GetCurrentLoggers().Length == 0)
            {
                LoadConfig();
            }
            return LogManager.GetLogger(type);
        }

        private static void LoadConfig()
        {
            string config = LOG_CONFIG_FILE;
            // The bare file name is first resolved against the current working directory; if it is
            // not there, the executing assembly's folder is tried.
            if (File.Exists(config) == false)
            {
                config = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                    + "\\" + LOG_CONFIG_FILE;
            }
            // If neither location has the file, logging stays unconfigured and no error is raised;
            // ConfigureAndWatch also reloads the settings when the file changes.
            if (File.Exists(config))
            {
                XmlConfigurator.ConfigureAndWatch(new FileInfo(config));
            }
        }
        #endregion //methods
    }
}
