/*
 * Entry point for the command line. It loads the log4net configuration from the application config
 * unless fatal logging is already enabled. Every argument not starting with "-s" is treated as a
 * data file and opened through its own Launcher. The return value counts the files that failed, so
 * 0 means all of them opened.
 */
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.Obrezo.Hull.SpreadsheetLauncher
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (!LogService.Log.IsFatalEnabled)
            {
                XmlConfigurator.Configure();
            }

            int retVal = 0;
            List<string> fileNames = new List<string>();

            for (int argIndex = 0; argIndex < args.Length; argIndex++)
            {
                // Any argument beginning with -s is dropped.
                if (args[argIndex].StartsWith("-s"))//because in Excel "-s xml" is a argument for specifying the file to open.
                {
                    continue;
                }
                else
                {
                    fileNames.Add(args[argIndex]);
                }
            }

            foreach (string file in fileNames)
            {
                try
                {
                    Launcher launcher = new Launcher(file);
                    // The started Excel process is not waited on, so Main returns once each launch
                    // has started.
                    launcher.Open();

                }
                catch (Exception ex)
                {
                    LogService.Error("Fail to open file " + file + ".", System.Reflection.MethodBase.GetCurrentMethod(), ex, true);
                    // A failure on one file is logged and counted, and the remaining files are
                    // still opened.
                    retVal++;
                }
            }

            return retVal;
        }
    }
}
