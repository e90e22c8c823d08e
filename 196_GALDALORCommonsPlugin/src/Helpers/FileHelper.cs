using System.IO;

namespace GALDALOR.Commons.Plugin.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// The path of <paramref name="path"/> below <paramref name="root"/>, with or without its
        /// file name: "C:\root\Vessels\V1\Hull\Hull.nhx" below "C:\root" gives
        /// "Vessels\V1\Hull\Hull.nhx", or "Vessels\V1\Hull" without the file name. A path outside
        /// the root, or no root, gives "Error".
        /// </summary>
        public static string GetRelativePath(string path, string root, bool inclFilename = false)
        {
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path))
            {
                return "Error";
            }
            var fullPath = Path.GetFullPath(path);
            var fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase))
            {
                return "Error";
            }
            var relativePath = fullPath.Substring(fullRoot.Length);
            return inclFilename ? relativePath : Path.GetDirectoryName(relativePath);
        }

        /// <summary>
        /// As GetRelativePath above; a path outside the root throws when throwIfOutside is set, instead of giving "Error".
        /// </summary>
        public static string GetRelativePath(string path, string root, bool inclFilename, bool throwIfOutside)
        {
            var relativePath = GetRelativePath(path, root, inclFilename);
            if (throwIfOutside && relativePath == "Error")
            {
                throw new ArgumentException($"'{path}' is not below '{root}'.");
            }
            return relativePath;
        }

        /// <summary>
        /// The storage file name of a plugin item: its name, with the characters a file name can't
        /// hold replaced by '_', and the extension ("Design parameters", "xml" gives
        /// "Design parameters.xml").
        /// </summary>
        public static string CreatePluginStorageFileName(string name, string extension)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var chars = (name ?? string.Empty).Select(c => Array.IndexOf(invalid, c) >= 0 ? '_' : c).ToArray();
            var ext = (extension ?? string.Empty).TrimStart('.');
            return ext.Length == 0 ? new string(chars) : new string(chars) + "." + ext;
        }

        public static string OpenTextFile(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        public static string OpenTextFile(Stream stream)
        {
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        public static void SaveTextFile(string fileName, string text)
        {
            File.WriteAllText(fileName, text);
        }
    }
}
