using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.Nauticus.Hull.Basis
{

	public class HullFileManager
    {
        /// <summary>
        /// Adds a file to the depot folder
        /// </summary>
        /// <param name="sourcefile">file to copy</param>
        /// <param name="vesselID">destination vessel</param>
        /// <param name="activity">destination activity</param>
        /// <param name="overwrite">overwrite existing files</param>
        /// <returns>new file name</returns>
        public static string AddNew(string sourcefile, string vesselID, System.Guid activity, bool overwrite)
        {
            string filename = "";
            DirectoryInfo FileDir;
            FileInfo sfile = new FileInfo(sourcefile);

            if (sfile.Exists)
            {
                FileDir = new DirectoryInfo(
                                            HullFileManager.GetLocalActivityFolder(vesselID, activity)
                                            );

                //ensure it exists
                if (!FileDir.Exists)
                {
                    FileDir.Create();
                }

                filename = Path.Combine(FileDir.FullName, sfile.Name);

                // With overwrite off, the name is moved to a free "_NNN" variant so the copy never
                // replaces an existing depot file. With overwrite on, the same name is reused and
                // CopyTo replaces it.
                if (!overwrite)
                {
                    filename = HullFileManager.MakeUniqueFileName(filename);
                }

                // The copy keeps the source's attributes, so read-only is cleared afterwards so
                // later overwrites and deletes of the depot copy do not fail.
                sfile.CopyTo(filename, overwrite);

                //clear read only
                HullFileManager.ClearReadOnly(filename);

                // The caller gets only the name, which can differ from the source name when a
                // counter was added.
                return Path.GetFileName(filename);
            }
            throw new System.IO.FileNotFoundException("Sourcefile does not exist.", sourcefile);
        }

        /// <summary>
        /// Deletes files from the file depot
        /// </summary>
        /// <param name="filename">file filter or name of file to delete</param>
        /// <param name="vesselID">search vessel</param>
        /// <param name="activity">search activity</param>
        /// <returns>number of files deleted</returns>
        public static int DeleteFile(string filename, string vesselID, System.Guid activity)
        {
            int ndeleted = 0;

            DirectoryInfo FileDir = new DirectoryInfo(
                                                      HullFileManager.GetLocalActivityFolder(vesselID, activity)
                                                      );

            //Look for the file
            string fname = filename;
            int ncount = 0;

            Char DirSep = System.IO.Path.DirectorySeparatorChar;

            // Only leading "..\" segments are resolved, each moving one folder up. Replace strips
            // every "..\" in the name at once, so the loop ends after one pass unless the
            // remainder starts with "..\" again.
            while (fname.StartsWith(".." + DirSep))
            {
                FileDir = FileDir.Parent;
                fname = fname.Replace(".." + DirSep, "");

                //make sure it doesn't hang X-(
                if (ncount++ > 20)
                {
                    throw new Exception("Can't resolve relative location of file '" + filename + "'");
                }
            }

            if (FileDir.Exists)
            {
                // fname is used as a search pattern, so wildcards match several files; "*.*"
                // matches every file. Each match is made writable first because Delete fails on
                // read-only files.
                foreach (FileInfo fl in FileDir.GetFiles(fname))
                {
                    //clear read only
                    HullFileManager.ClearReadOnly(fl);

                    fl.Delete();
                    ndeleted++;
                }

                //Delete the folder if it's empty
                if (FileDir.GetFiles().Length == 0)
                {
                    FileDir.Delete(false);
                }
            }
            return ndeleted;
        }

        /// <summary>
        /// Deletes all files in a given vessel and/or activity
        /// </summary>
        /// <param name="vesselID">search vessel</param>
        /// <param name="activity">search activity</param>
        /// <returns>number of files deleted</returns>
        public static int DeleteAllFiles(string vesselID, System.Guid activity)
        {
            return HullFileManager.DeleteFile("*.*", vesselID, activity);
        }

        /// <summary>
        /// Search for a particarly named file in the local file depot for a given vessel and activity
        /// </summary>
        /// <param name="filename">file name or relative name, but not full path name</param>
        /// <param name="vesselID">vessel id to search</param>
        /// <param name="activity">activity id to search</param>
        /// <returns>Fully qualified path if found/empty string if not</returns>
        public static string GetFile(string filename, string vesselID, System.Guid activity)
        {
            DirectoryInfo FileDir = new DirectoryInfo(
                                                      HullFileManager.GetLocalActivityFolder(vesselID, activity)
                                                      );

            //Look for the file
            string fname = filename;
            int ncount = 0;

            Char DirSep = System.IO.Path.DirectorySeparatorChar;

            while (fname.StartsWith(".." + DirSep))
            {
                FileDir = FileDir.Parent;
                fname = fname.Replace(".." + DirSep, "");

                //make sure it doesn't hang X-(
                if (ncount++ > 20)
                {
                    throw new Exception("Can't resolve relative location of file '" + filename + "'");
                }
            }

            if (FileDir.Exists)
            {
                FileInfo[] f = FileDir.GetFiles(fname);
                // Only a single match counts as found; no match or several wildcard matches both
                // give an empty string.
                if (f.Length == 1)
                {
                    return f[0].FullName;
                }
            }
            return "";
        }

        /// <summary>
        /// Get Path to depot (file may not be present)
        /// </summary>
        /// <param name="filename">File relative to depot or full path</param>
        /// <param name="vesselID">vessel id</param>
        /// <returns>complete path</returns>
        public static string GetFile(string filename, string vesselID)
        {
            DirectoryInfo FileDir = new DirectoryInfo(
                                        HullFileManager.GetLocalActivityFolder(vesselID, System.Guid.Empty)
                                                      );

            //Look for the file
            string fname = filename;
            int ncount = 0;

            Char DirSep = System.IO.Path.DirectorySeparatorChar;

            while (fname.StartsWith(".." + DirSep))
            {
                FileDir = FileDir.Parent;
                fname = fname.Replace(".." + DirSep, "");

                //make sure it doesn't hang X-(
                if (ncount++ > 20)
                {
                    throw new Exception("Can't resolve relative location of file '" + filename + "'");
                }
            }

            // Unlike the overload that takes an activity, this does not check the folder or file
            // exists; it only builds the path.
            return Path.Combine(FileDir.FullName, fname);
        }

        /// <summary>
        /// Get path to depot for a given vessel and activity
        /// </summary>
        /// <param name="vesselID">vessel id to search</param>
        /// <param name="activity">activity id to search</param>
        /// <returns>fully qualified folder name of depot</returns>
        public static string GetLocalActivityFolder(string vesselID, System.Guid activity)
        {
            // The activity argument is not used, so every activity of a vessel shares one WFDepot
            // folder; DeleteAllFiles therefore empties the whole vessel depot.
            return Path.Combine(HullPath.VesselDir(vesselID), "WFDepot");
        }

        /// <summary>
        /// Creates a unique file name that does not exist
        /// </summary>
        /// <param name="filename">base filename</param>
        /// <returns>new unique filename</returns>
        public static string MakeUniqueFileName(string filename)
        {
            FileInfo f = new FileInfo(
                                      filename
                                      );

            if (!f.Exists)
            {
                return filename;
            }
            else
            {
                string extension = f.Extension;
                string nonextensionpart = filename.Substring(
                                                             0,
                                                             filename.Length - extension.Length
                                                             );

                //check for existing counter suffix and remove it if present
                if (nonextensionpart.Length > 4 && (
                                                    nonextensionpart[nonextensionpart.Length - 4] == '_'
                                                    && char.IsNumber(
                                                                     nonextensionpart,
                                                                     nonextensionpart.Length - 3)
                                                    )
                    && (
                        char.IsNumber(
                                      nonextensionpart,
                                      nonextensionpart.Length - 2)
                        && char.IsNumber(
                                         nonextensionpart,
                                         nonextensionpart.Length - 1)
                        )
                )
                {
                    nonextensionpart = nonextensionpart.Substring(
                                                                  0,
                                                                  nonextensionpart.Length - 4
                                                                  );
                }

                int ncount = 0;
                string newfullpath;

                do
                {
                    // Counters run from 001 to 999 in the same folder; once all are taken it
                    // throws rather than return a name that exists.
                    if ((ncount = ncount + 1) > 999)
                    {
                        throw new Exception("Unable to make unique filename.");
                    }

                    // D3 pads to three digits, e.g. 7 gives "report_007.dat".
                    newfullpath = nonextensionpart + "_" + ncount.ToString("D3") + extension;
                } while (File.Exists(newfullpath));

                return newfullpath;
            }
        }

        /// <summary>
        /// Returns only the file name, not the full path. The original name comes back unchanged
        /// when it is free in path.
        /// </summary>
        public static string MakeUniqueFileName(string path, string filename)
        {
            string full = Path.Combine(path, filename);

            if (!new FileInfo(full).Exists)
            {
                return filename;
            }

            return new FileInfo(MakeUniqueFileName(full)).Name;
        }

        public static string GetOldCSMFile(string vesselID)
        {
            DirectoryInfo FileDir = new DirectoryInfo(HullPath.VesselDir(vesselID));
            //Look for the file
            if (FileDir.Exists)
            {
                // Looks for exactly "<vesselID>.csm" in the vessel folder itself, not in the
                // depot.
                FileInfo[] f = FileDir.GetFiles(vesselID + ".csm");
                if (f.Length == 1)
                {
                    return f[0].FullName;
                }
            }
            return "";
        }

        public static string GetRelativePath(FileInfo file, DirectoryInfo relativeDir)
        {
            // Paths are compared segment by segment. Case is ignored, matching the
            // case-insensitive file system.
            string[] filepath = file.FullName.Split(Path.DirectorySeparatorChar);
            string[] dirpath = relativeDir.FullName.TrimEnd(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            int i = 0;
            for (; i < filepath.Length && i < dirpath.Length; i++)
            {
                if (filepath[i].ToLower() != dirpath[i].ToLower())
                {
                    break;
                }
            }

            // no common path
            if (i < 1)
            {
                return file.FullName;
            }

            StringBuilder retstring = new StringBuilder();

            // Climbs one ".." for each remaining segment of the directory. Example: file
            // C:\a\b\f.txt with directory C:\a\c gives "..\b\f.txt".
            for (int k = i; k < dirpath.Length; k++)
            {
                retstring.Append(".." + Path.DirectorySeparatorChar);
            }
            for (int j = i; j < filepath.Length; j++)
            {
                retstring.Append(filepath[j] + Path.DirectorySeparatorChar);
            }

            //remove last slash and return it
            retstring.Remove(retstring.Length - 1, 1);
            return retstring.ToString();
        }

        public static bool IsFileReadOnly(string file)
        {
            return IsFileReadOnly(
                                  new FileInfo(file)
                                  );
        }

        public static bool IsFileReadOnly(FileInfo file)
        {
            if (file.Exists)
            {
                // A missing file reports false, not an error.
                if ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    return true;
                }
            }
            return false;
        }

        public static void ClearReadOnly(string file)
        {
            ClearReadOnly(
                          new FileInfo(file)
                          );
        }

        public static void ClearReadOnly(FileInfo file)
        {
            if (file.Exists)
            {
                // Only the read-only bit is removed; other attributes are kept. Missing files are
                // ignored, as in SetReadOnly.
                file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;
            }
        }

        public static void SetReadOnly(string file)
        {
            SetReadOnly(
                        new FileInfo(file)
                        );
        }

        public static void SetReadOnly(FileInfo file)
        {
            if (file.Exists)
            {
                file.Attributes = file.Attributes | FileAttributes.ReadOnly;
            }
        }
    }
}
