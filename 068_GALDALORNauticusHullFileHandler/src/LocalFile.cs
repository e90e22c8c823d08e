/*
 * Static helpers for files on local disk. They compare files byte by byte or by MD5, make
 * non-clashing file names, convert between absolute paths and paths relative to a folder, toggle
 * the read-only attribute, set write times, turn sizes into readable strings and expand folders
 * into file lists. The string-path overloads of the attribute and timestamp helpers build a
 * FileInfo and pass it to the FileInfo overload, which does nothing when the file is missing.
 */
namespace GALDALOR.Nauticus.Hull.FileHandler
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class LocalFile
    {
        public static bool FileCompare(string file1, string file2)
        {
            // Identical path strings count as equal without opening either file. Different
            // spellings of the same file still go through the full comparison.
            if (file1 == file2)
                return true;

            int file1byte;
            int file2byte;
            FileStream fs1, fs2;
            // Both files are opened for reading only and share access with other processes, so
            // read-only files and files open elsewhere can still be compared.
            fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            // Different lengths settle the answer without reading any content.
            if (fs1.Length != fs2.Length)
            {
                fs1.Close();
                fs2.Close();
                return false;
            }

            // Reads one byte from each file in step until they differ or both reach end of file
            // (-1). Because the lengths already match, equal contents reach -1 together, which
            // makes the difference below zero.
            do
            {
                file1byte = fs1.ReadByte();
                file2byte = fs2.ReadByte();
            } while ((file1byte == file2byte) && (file1byte != -1));

            fs1.Close();
            fs2.Close();

            return ((file1byte - file2byte) == 0);
        }

        public static string GetCheckSumMD5(byte[] array1)
        {
            // A null array yields an empty string rather than a hash.
            if (array1 == null)
                return "";

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] x = md5.ComputeHash(array1);
            return ByteArrayToString(x);
        }
        public static string GetCheckSumMD5(Stream stream)
        {
            if (stream == null)
                return "";
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Hashes from the stream's current position to its end. The stream is not closed here.
            byte[] x = md5.ComputeHash(stream);
            return ByteArrayToString(x);
        }
        public static string GetCheckSumMD5(FileInfo fi)
        {
            // A missing file gives an empty string, the same as a null input to the other
            // overloads.
            if (!fi.Exists)
                return "";
            FileStream fs = fi.OpenRead();
            string x = GetCheckSumMD5(fs);
            fs.Close();
            return x;
        }
        private static string ByteArrayToString(byte[] arrInput)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                // Writes two uppercase hex digits per byte, so a 16-byte MD5 hash becomes a
                // 32-character string.
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }

        public static string MakeUniqueFileName(string filename)
        {
            FileInfo file = new FileInfo(filename);
            // A name that does not exist yet is returned unchanged, so a suffix is added only when
            // there is a clash.
            if (!file.Exists)
                return filename;

            // Add a _nnn to the file to make the file name unique
            string ext = file.Extension;

            // Strip the extension
            string baseFilename = filename.Substring(0, filename.Length - ext.Length);
            // An existing trailing _ plus three digits is stripped first. So report_004.txt gives
            // the base report, and numbering restarts at report_001.txt instead of producing
            // report_004_001.txt.
            if (baseFilename.Length > 4 && baseFilename[baseFilename.Length - 4] == '_' &&
                Char.IsNumber(baseFilename, baseFilename.Length - 3) && Char.IsNumber(baseFilename, baseFilename.Length - 2) && Char.IsNumber(baseFilename, baseFilename.Length - 1))
                baseFilename = baseFilename.Substring(0, baseFilename.Length - 4);			// Chop off suffix

            string fullname;

            int n = 0;
            do
            {
                // Tries _001 through _999 in order and returns the first name that is free. When
                // all 999 exist, it throws.
                if (++n > 999)
                    throw new Exception("Unable to make unique filename.");

                fullname = baseFilename + "_" + n.ToString("D3") + ext;
            }
            while (File.Exists(fullname));

            return fullname;
        }

        public static string MakeUniqueFileName(string path, string filename)
        {
            string fullname = Path.Combine(path, filename);
            FileInfo file = new FileInfo(fullname);
            // Both outcomes return only a file name, not a path. On a clash it returns the Name
            // part of the numbered candidate from the single-argument overload.
            if (!file.Exists)
                return filename;

            FileInfo newname = new FileInfo(MakeUniqueFileName(fullname));
            return newname.Name;
        }

        public static string GetRelativePath(FileInfo file, string relativeDir, bool throwOnForeign)
        {
            // Trailing separators are trimmed so the folder does not split into an empty last
            // segment that would count as an extra level.
            relativeDir = relativeDir.TrimEnd(Path.DirectorySeparatorChar);
            string[] fileDirs = file.FullName.Split(Path.DirectorySeparatorChar);
            string[] relDirs = relativeDir.Split(Path.DirectorySeparatorChar);
            int n;
            for (n = 0; n < fileDirs.Length && n < relDirs.Length; n++)
            {
                // Path segments are compared case-insensitively, from the root down. The loop
                // stops at the first difference.
                if (fileDirs[n].ToLower() != relDirs[n].ToLower())
                    break;
            }
            // An n below 1 means even the first segment, the drive or root, differs. No relative
            // path exists, so the full path is returned unless throwOnForeign is set.
            if (n < 1)
            {
                if (throwOnForeign)
                {
                    throw new ApplicationException("File '" + file.FullName +
                        "' is not located on same disk as '" + relativeDir + "'.");
                }
                return file.FullName;
            }

            StringBuilder rel = new StringBuilder();
            // Each folder segment left over after the shared prefix adds one ".." step. With
            // throwOnForeign set, the first such segment throws, so only files inside the folder
            // are accepted. Example: file C:\a\b\c.txt and folder C:\a\d share C: and a, giving
            // ..\b\c.txt.
            for (int i = n; i < relDirs.Length; i++)
            {
                if (throwOnForeign)
                {
                    throw new ApplicationException("File '" + file.FullName +
                        "' is not located under folder '" + relativeDir + "'.");
                }


                rel.Append("..".ToString() + Path.DirectorySeparatorChar);
            }
            for (int i = n; i < fileDirs.Length; i++)
            {
                rel.Append(fileDirs[i] + Path.DirectorySeparatorChar);
            }

            // Drops the separator that was appended after the last segment.
            string retVal = rel.Remove(rel.Length - 1, 1).ToString();

            return retVal;
        }

        public static string GetAbsolutePath(string file, DirectoryInfo relativeDir)
        {
            // A rooted path is returned as it is, without reference to relativeDir.
            if (Path.IsPathRooted(file))
                return file;

            string absoluteCombined = Path.Combine(relativeDir.FullName, file);

            DirectoryInfo dir = relativeDir;
            string relfile = file;
            int count = 0;
            // Each leading ..\ moves one folder up from relativeDir. Any .. segments later in the
            // path are left to Path.Combine. A 42nd leading level throws. Example: ..\..\x.txt
            // against C:\a\b\c gives C:\a\x.txt.
            while (relfile.StartsWith(".." + Path.DirectorySeparatorChar))
            {
                dir = dir.Parent;
                relfile = relfile.Substring((".." + Path.DirectorySeparatorChar).Length);

                if (count++ > 40)
                    throw new Exception("Can't resolve location of file '" + file + "' relative to path '" + relativeDir.FullName + "'.");
            }

            return Path.Combine(dir.FullName, relfile);
        }

        public static bool IsFileReadOnly(string file)
        {
            return IsFileReadOnly(new FileInfo(file));
        }

        public static bool IsFileReadOnly(FileInfo file)
        {
            // A missing file reports false rather than throwing.
            return file.Exists && (file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        public static void ClearReadOnly(string file)
        {
            FileInfo f = new FileInfo(file);
            ClearReadOnly(f);
        }

        public static void ClearReadOnly(FileInfo file)
        {
            // Clears only the ReadOnly bit and keeps the other attributes. A missing file is left
            // alone.
            if (file.Exists)
                file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;
        }

        public static void SetReadOnly(string file)
        {
            SetReadOnly(new FileInfo(file));
        }

        public static void SetReadOnly(FileInfo file)
        {
            // Sets only the ReadOnly bit and keeps the other attributes. A missing file is left
            // alone.
            if (file.Exists)
                file.Attributes = file.Attributes | FileAttributes.ReadOnly;
        }

        /// <summary>Return the total size of the files as a string in kB, MB or GB."</summary>
        public static string GetSizeString(string[] files)
        {
            long totalSize = 0;
            // Paths that do not exist are skipped, so they add nothing to the total.
            foreach (string s in files)
            {
                FileInfo fi = new FileInfo(s);
                if (fi.Exists)
                    totalSize += fi.Length;
            }
            return GetSizeString(totalSize);
        }

        /// <summary>Return a string in kB, MB or GB.</summary>
        public static string GetSizeString(long sizeL)
        {
            // Divides by 1024 at each step and stops at the first unit whose value is below 2000.
            // Example: 5,000,000 bytes is 4882.8 kB, which is not below 2000, so it becomes 4.77
            // MB and prints as 4.8 MB. Sizes under 1024 bytes print as 0 kB or 1 kB.
            double sizeD = sizeL;
            sizeD /= 1024;
            if (sizeD < 2000)
                return sizeD.ToString("F0") + " kB";
            sizeD /= 1024;
            if (sizeD < 2000)
                return sizeD.ToString("F1") + " MB";
            sizeD /= 1024;
            return sizeD.ToString("F2") + " GB";
        }

        /// <summary>Return all file in the supplied pathes, pathes can be files or directories.</summary>
        public static string[] GetAllFilesUnderPath(string[] pathes)
        {
            ArrayList list = new ArrayList();
            foreach (string s in pathes)
            {
                if (File.Exists(s))
                {
                    list.Add(s);
                }
                else if (Directory.Exists(s))
                {
                    // Subfolders are expanded recursively before the folder's own files are added,
                    // so deeper files come first in the result. Paths that are neither a file nor
                    // a folder are skipped, and overlapping inputs produce duplicate entries.
                    list.AddRange(GetAllFilesUnderPath(Directory.GetDirectories(s)));
                    list.AddRange(Directory.GetFiles(s));
                }
            }

            if (list.Count > 0)
            {
                return (string[])list.ToArray(typeof(string));
            }
            return new string[0];
        }

        public static void SetLastModified(string file, DateTime timeUTC)
        {
            SetLastModified(new FileInfo(file), timeUTC);
        }

        public static void SetLastModified(FileInfo file, DateTime timeUTC)
        {
            // A missing file is ignored. The given time is applied as the UTC write time.
            if (file.Exists)
                file.LastWriteTimeUtc = timeUTC;
        }
    }
}
