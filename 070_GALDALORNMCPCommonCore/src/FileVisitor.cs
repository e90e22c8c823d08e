using System;
using System.Configuration;
using System.IO;
using System.Xml;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// File-system access shared by the NMCP tools; an instance walks a folder and hands every
    /// file to a processor.
    /// </summary>
    public class FileVisitor
    {
        private readonly string _folder;
        private readonly IFileProcessor _processor;
        private readonly bool _recursive;

        public FileVisitor(string folder, IFileProcessor processor, bool recursive)
        {
            _folder = folder;
            _processor = processor;
            _recursive = recursive;
        }

        /// <summary>
        /// Hands every file of the folder (and of its sub folders when recursive) to the processor.
        /// </summary>
        public void Run()
        {
            foreach (var file in Directory.GetFiles(_folder, "*", _recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                _processor.Process(file);
        }

        /// <summary>
        /// The BriX profile of a Nauticus tool: the Profile attribute of its module in the NMCP tool
        /// list (NMCPToolVersions.xml under the common application data); empty when there is none.
        /// </summary>
        public static string NauticusProfile(string tool)
        {
            try
            {
                var toolsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MELVENIX", "Applications", "BRIX",
                    ConfigurationManager.AppSettings["ToolVersions"] ?? "NMCPToolVersions.xml");
                var document = new XmlDocument();
                document.Load(toolsFile);
                foreach (XmlElement module in document.SelectNodes("NMCP/Module"))
                {
                    if (string.Equals(module.GetAttribute("Name"), tool, StringComparison.OrdinalIgnoreCase))
                        return module.GetAttribute("Profile");
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// The program registered to open files of the extension (".xls", ".doc"); empty when none is.
        /// </summary>
        public static string GetToolForExtension(string extension)
        {
            try
            {
                using (var ext = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(extension))
                {
                    var progId = ext?.GetValue(null) as string;
                    using (var command = progId == null ? null : Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
                    {
                        var line = command?.GetValue(null) as string;
                        if (string.IsNullOrEmpty(line))
                            return string.Empty;
                        // The command line starts with the program, quoted when it holds blanks.
                        return line.StartsWith("\"") ? line.Substring(1, line.IndexOf('"', 1) - 1) : line.Split(' ')[0];
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the file cannot be opened for shared reading (another program holds it, or it
        /// is missing).
        /// </summary>
        public static bool CheckIfFileIsOpen(string fileName)
        {
            try
            {
                using (File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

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
