/*
 * Checks file and directory path strings, returning success as a bool and a message through info
 * that is empty on success. Syntax is checked by constructing FileInfo or DirectoryInfo and
 * mapping the exceptions they throw to messages; only IsValidFilePathAndExists also asks the file
 * system.
 */
using System;
using System.IO;

namespace GALDALOR.Sesam.Converters.Common.Services.CommandLineParsing
{
    public class PathValidator
    {
        public static bool IsValidFilePathAndExists(string path, out string info)
        {
            if (!IsValidFilePath(path, out info))
            {
                return false;
            }
            string curDir = Directory.GetCurrentDirectory();
            // A relative path resolves against the current directory, which
            // ConfigBasedArgumentsParser.ParseArgs may have moved to the config file's folder.
            if (!File.Exists(path))
            {
                info = "File does not exist.";
                return false;

            }
            return true;
        }

        public static bool IsValidFilePath(string path, out string info)
        {
            bool isValid = false;
            info = string.Empty;
            try
            {
                // The object is built only for its constructor checks; a null path's
                // ArgumentNullException also lands in the ArgumentException branch, since it
                // derives from it.
                FileInfo fi = new FileInfo(path);
                isValid = true;
            }
            catch (ArgumentException)
            {
                info = "Path to a file is not valid.";
            }
            catch (PathTooLongException)
            {
                info = "Path to a file is too long.";
            }
            catch (NotSupportedException)
            {
                info = "Path to a file is not supported.";
            }

            return isValid;
        }

        public static bool IsValidDirPath(string path, out string info)
        {
            bool isValid = false;
            info = string.Empty;
            try
            {
                DirectoryInfo fi = new DirectoryInfo(path);
                isValid = true;
            }
            catch (ArgumentException)
            {
                info = "Path to a directory is not valid.";
            }
            catch (PathTooLongException)
            {
                info = "Path to a directory is too long.";
            }
            catch (NotSupportedException)
            {
                info = "Path to a directory is not supported.";
            }

            return isValid;

        }
    }
}
