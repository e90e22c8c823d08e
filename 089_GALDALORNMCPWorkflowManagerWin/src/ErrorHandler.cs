/*
 * Logs an error through the common logger, then shows a dialog made of the tool-specific message,
 * a logging note and the exception message. With showLogFileInfo, the dialog also gives the log
 * path and offers to open the log file.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Core;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public static class ErrorHandler
    {
        public static void ShowErrorMessageToUser(Type callingClass, string toolSpecificMessage, bool showLogFileInfo, Exception ex)
        {
            new Common.Logger.Logger().Error(callingClass, toolSpecificMessage, ex);

            // An empty string selects the generic text. A null message is not matched here and
            // simply concatenates as empty.
            string message = toolSpecificMessage == "" ? "An unhandled application error occurred." : toolSpecificMessage;
            message += "\n\nThe error has been logged in the applications log file.";
            
            if (ex != null)
            {
                message = message + "\n\nShort error description:\n" + ex.Message;
            }

            if (!showLogFileInfo)
            {
                MessageBox.Show(message, "Nauticus Machinery error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else 
            {
                String logFile = LoggerConfigure.GetLoggerFile();
                // If no log file is configured, the plain OK dialog is shown without the log path.
                if (string.IsNullOrWhiteSpace(logFile))
                {
                    MessageBox.Show(message, "Nauticus Machinery error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                message += "\n\nThe error has been logged to:";
                message = message + "\n" + logFile;
                message += "\n\nDo you want to view the log file so that it can be emailed to MELVENIX Software Support?";
               
                DialogResult dialogResult = MessageBox.Show(message, "Nauticus Machinery error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                if (dialogResult == DialogResult.Yes)
                {
                    // Opens the log file with the program associated with its type.
                    Process.Start(logFile);
                }
            }
        }
    }
}
