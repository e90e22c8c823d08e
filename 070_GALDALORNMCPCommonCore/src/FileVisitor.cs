using System.IO;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// File-system access shared by the NMCP tools.
    /// </summary>
    public static class FileVisitor
    {
        /// <summary>
        /// The versioned NMCP data folder on the system drive, e.g. C:\MELVENIX\Machinery\NMCP16.1.3.
        /// </summary>
        public static string GetNMCPDataPath()
        {
            return Path.Combine(Path.GetPathRoot(System.Environment.SystemDirectory), VersionService.DataPath);
        }

        /// <summary>
        /// Clears the read-only attribute so the file can be overwritten or deleted.
        /// </summary>
        public static void MakeFileWritable(string file)
        {
            File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.ReadOnly);
        }
    }
}
