/*
 * Appends plain-text entries to a UTF-8 log file in a folder named after the assembly's version.
 * Both public methods first resolve and cache the path through InitiateFile, then each call opens
 * the file, seeks to its end, writes, flushes and closes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities
{
    public static class Logger
    {
        private static string _file;
        private const string _CONSTANT_LOGFILE_NAME = "ServerDbLog.txt";

        public static void LogException(string message, Exception ex)
        {
            InitiateFile();

            var fs = File.Open(_file, FileMode.OpenOrCreate);
            // Seeking to the current length makes the write append; OpenOrCreate alone would start
            // at offset zero and overwrite.
            fs.Seek(fs.Length, SeekOrigin.Begin);

            var msgBytes = Encoding.UTF8.GetBytes(message + Environment.NewLine);
            var excBytes = Encoding.UTF8.GetBytes(ex.Message + Environment.NewLine + ex.StackTrace);

            fs.Write(msgBytes, 0, msgBytes.Length);
            fs.Write(excBytes, 0, excBytes.Length);
            fs.Flush();
            fs.Close();
        }

        public static void LogInfo(string message)
        {
            InitiateFile();

            var fs = File.Open(_file, FileMode.OpenOrCreate);
            fs.Seek(fs.Length, SeekOrigin.Begin);

            var msgBytes = Encoding.UTF8.GetBytes(message + Environment.NewLine);

            fs.Write(msgBytes, 0, msgBytes.Length);
            fs.Flush();
            fs.Close();
        }

        private static void InitiateFile()
        {
            // Only a non-empty path is cached, so an empty result from _ConfigPath is retried on
            // the next call.
            if (string.IsNullOrEmpty(_file))
            {
                _file = Path.Combine(_ConfigPath, _CONSTANT_LOGFILE_NAME);
            }
        }

        private static string _ConfigPath
        {
            get
            {
                try
                {
                    var version = Assembly.GetExecutingAssembly().GetName().Version;
                    var ver = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
                    // The folder sits under the system drive's root.
                    var melvenixDir = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), string.Format("MELVENIX\\Machinery\\NMCP{0}", ver));

                    if (!Directory.Exists(melvenixDir))
                    {
                        Directory.CreateDirectory(melvenixDir);
                    }

                    return melvenixDir;
                }
                catch
                {
                    // With an empty folder, Path.Combine yields the bare file name, so entries go
                    // to the current working directory.
                    return string.Empty;
                }
            }
        }
    }
}
