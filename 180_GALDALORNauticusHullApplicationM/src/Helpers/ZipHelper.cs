using System.IO;
using System.IO.Compression;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    /// <summary>
    /// Packs a workspace folder into a zip file (its files at the top of the archive, so it unpacks into a workspace folder
    /// of any name) and copies folders for packing.
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>Mail programs block .js attachments: in a zip for e-mail the journal files carry this extension.</summary>
        private const string RenamedJsExtension = ".js.txt";

        /// <summary>Packs the folder into zipFile (an existing file is replaced).</summary>
        public static void SaveZipForArchive(string folder, string zipFile, CompressionLevel level)
        {
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            ZipFile.CreateFromDirectory(folder, zipFile, level, false);
        }

        /// <summary>
        /// Packs the folder into zipFile for sending by e-mail: with renameJsFiles, the .js files are stored as .js.txt
        /// (JsFileRenameBack undoes it after unpacking).
        /// </summary>
        public static void SaveZipForEmail(string folder, string zipFile, CompressionLevel level, bool renameJsFiles)
        {
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            using (var archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    var entryName = Path.GetFullPath(file).Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/');
                    if (renameJsFiles && entryName.EndsWith(".js"))
                    {
                        entryName += ".txt";
                    }
                    archive.CreateEntryFromFile(file, entryName, level);
                }
            }
        }

        /// <summary>Gives the .js.txt files below the folder their .js name back.</summary>
        public static void JsFileRenameBack(string folder)
        {
            foreach (var file in Directory.GetFiles(folder, "*" + RenamedJsExtension, SearchOption.AllDirectories))
            {
                var jsFile = file.Substring(0, file.Length - ".txt".Length);
                if (File.Exists(jsFile))
                {
                    File.Delete(jsFile);
                }
                File.Move(file, jsFile);
            }
        }

        /// <summary>Copies the folder with its subfolders into target (created when missing); a missing source copies nothing.</summary>
        public static void CopyFolder(string source, string target)
        {
            if (!Directory.Exists(source))
            {
                return;
            }
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (var dir in Directory.GetDirectories(source))
            {
                CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }
    }
}
