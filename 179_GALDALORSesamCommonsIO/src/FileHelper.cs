using System.IO;

namespace GALDALOR.Sesam.Commons.IO
{
    public static class FileHelper
    {
        /// <summary>
        /// Clears the read-only flag of the file, so it can be overwritten or deleted; a missing file is left alone.
        /// </summary>
        public static void RemoveReadOnlyAttribute(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            var attributes = File.GetAttributes(path);
            if ((attributes & FileAttributes.ReadOnly) != 0)
            {
                File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
            }
        }
    }
}
