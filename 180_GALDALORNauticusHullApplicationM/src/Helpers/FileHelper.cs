/*
 * Existence checks that turn exceptions into a false result instead of letting them reach the
 * caller.
 */
using System;
using System.IO;
namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public static class FileHelper
    {
        public static bool FileExists(string fullFileName)
        {
            try
            {
                return File.Exists(fullFileName);
            }
            catch
            {
                return false;
            }
        }
        public static bool DirectoryExists(string dirName)
        {
            try
            {
                // Listing the files shows the directory can be reached; access denied still counts
                // as existing, and any other failure, such as a missing or malformed path, gives
                // false.
                var dirInfo = new DirectoryInfo(dirName);
                dirInfo.GetFiles();
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
