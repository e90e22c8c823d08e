/*
 * Keeps one backup of a file by renaming it to its full name plus ".bak". Nothing happens if the
 * file does not exist.
 */
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class FileHelper
    {
        #region Public Methods

        public static void FileCleanUp(FileInfo fileInfo)
        {
            if (fileInfo.Exists)
            {
                string createFileName = fileInfo.FullName + ".bak";

                // Any earlier backup is deleted first, because File.Move throws when the target
                // already exists.
                if (File.Exists(createFileName))
                    File.Delete(createFileName);

                File.Move(fileInfo.FullName, createFileName);
            }
        }

        #endregion
    }
}
