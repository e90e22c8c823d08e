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
        /// Folder under the NMCP data path where deleted calculations are rescued; created when missing.
        /// </summary>
        public static string GetRecycleFolderPath()
        {
            return Directory.CreateDirectory(Path.Combine(GetNMCPDataPath(), "Recycle")).FullName;
        }

        /// <summary>
        /// Clears the read-only attribute so the file can be overwritten or deleted.
        /// </summary>
        public static void MakeFileWritable(string file)
        {
            File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Writes the file and returns an empty string, which callers add to their message.
        /// </summary>
        public static string WriteAllBytes(string file, byte[] content)
        {
            File.WriteAllBytes(file, content);
            return string.Empty;
        }

        /// <summary>
        /// A new empty file of a unique name in the temp folder.
        /// </summary>
        public static string GetTempFileName()
        {
            return Path.GetTempFileName();
        }

        /// <summary>
        /// Deletes the file if it is there.
        /// </summary>
        public static void DeleteFile(string file)
        {
            if (File.Exists(file))
                File.Delete(file);
        }

        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// A file named after the calculation, with the extension of the given file, in a temp
        /// folder of its own for that calculation id; the folder is created.
        /// </summary>
        public static string GetTempCalculationFilePath(string calculationName, string fileName, string calculationId)
        {
            var folder = Path.Combine(Path.GetTempPath(), calculationId);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, calculationName + Path.GetExtension(fileName));
        }
    }
}
