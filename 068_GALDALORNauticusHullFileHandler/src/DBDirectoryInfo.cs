/*
 * Indexes rows of a files table by folder so that a folder's files and subfolders can be looked up
 * without rescanning the table. The constructor makes one pass over the rows. It files each row
 * under its parent path, then walks that path's segments from the root to record each folder under
 * the folder above it. SortedFileList then reads the file index for a single path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace GALDALOR.Nauticus.Hull.FileHandler {
    internal class DBDirectoryInfo {
        private const string _rootName = "";
        private DBFilesDS.FilesDataTable _dsFiles;
        /// <summary>
        /// Maps a parent path to the rows that sit directly in it; only the constructor fills it.
        /// </summary>
        internal Dictionary<string, List<DBFilesDS.FilesRow>> _FilesAtPath = new Dictionary<string, List<DBFilesDS.FilesRow>>();
        /// <summary>
        /// Paths are the parent of the string
        /// </summary>
        internal Dictionary<string, List<string>> _DirsAtPath = new Dictionary<string, List<string>>();

        public DBDirectoryInfo(DBFilesDS.FilesDataTable dsFiles) {
            _dsFiles = dsFiles;
            _DirsAtPath.Add(_rootName, new List<string>());

            foreach (DBFilesDS.FilesRow rFile in dsFiles) {
                // Removes the file name and the one separator before it, so Path must end in a
                // separator followed by FileName; e.g. Path "a\b\f.txt" with FileName "f.txt"
                // gives length 9-5-1=3, so the parent is "a\b".
                string parentPath = rFile.Path.Substring(0, rFile.Path.Length - rFile.FileName.Length - 1);
                if (!_FilesAtPath.ContainsKey(parentPath)) {
                    _FilesAtPath.Add(parentPath, new List<DBFilesDS.FilesRow>());
                }
                _FilesAtPath[parentPath].Add(rFile);

                string[] parts = parentPath.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

                // Walks down from the root entry, adding each unseen segment as a child of the
                // branch above and creating an empty child list keyed by the accumulated path.
                List<string> prevBranch = _DirsAtPath[_rootName];
                StringBuilder curPath = new StringBuilder();
                foreach (string s in parts) {
                    if (curPath.Length == 0) {
                        curPath.Append(s);
                    } else {
                        curPath.Append(Path.DirectorySeparatorChar);
                        curPath.Append(s);
                    }
                    string partial = curPath.ToString();
                    if (prevBranch.Contains(partial)) {
                        prevBranch = _DirsAtPath[s];
                    } else {
                        if (!prevBranch.Contains(s))
                            prevBranch.Add(s);
                        if (!_DirsAtPath.ContainsKey(partial)) {
                            _DirsAtPath.Add(partial, new List<string>());
                        }
                        prevBranch = _DirsAtPath[partial];
                    }
                }

            }
        }

        internal List<DBFilesDS.FilesRow> SortedFileList(string path) {
            // The dictionary indexer throws if no file sits directly under path; the stored list
            // is sorted in place and returned itself, so callers share it.
            List<DBFilesDS.FilesRow> reply = _FilesAtPath[path];
            reply.Sort(CompareFileRowByName);
            return reply;
        }

        /// <summary>
        /// Puts null rows before non-null ones, and otherwise orders rows by the culture-sensitive
        /// string comparison of FileName.
        /// </summary>
        private static int CompareFileRowByName(DBFilesDS.FilesRow x, DBFilesDS.FilesRow y) {
            if (x == null) {
                if (y == null) {
                    return 0;
                } else {
                    return -1;
                }
            } else {
                if (y == null) {
                    return 1;
                } else {
                    int retval = x.FileName.CompareTo(y.FileName);
                    return retval;
                }
            }
        }
    }
}
