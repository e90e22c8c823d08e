/*
 * Answers folder and file listings for a path from an in-memory flat list of full file paths. Both
 * constructors only copy the paths. Each query rescans the whole list, keeps entries that start
 * with the path (ignoring case) at a separator boundary, and returns the sorted names relative to
 * that path.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using GALDALOR.BRIX.FileHandler;

namespace GALDALOR.Nauticus.Hull.FileHandler {
    internal class DBDirectoryInfoOLDSLOW {
        private ArrayList _al = new ArrayList();

        public DBDirectoryInfoOLDSLOW(GALDALOR.BRIX.FileHandler.File[] files) {
            foreach (GALDALOR.BRIX.FileHandler.File f in files) {
                _al.Add(f.path);
            }
        }

        public DBDirectoryInfoOLDSLOW(string[] files) {
            foreach (string f in files) {
                _al.Add(f);
            }
        }

        public string[] GetDirectories(string path) {
            // Only the query is lowered here; entries are lowered just for the match, so the
            // returned names keep their stored case.
            path = path.ToLower();
            ArrayList arDirs = new ArrayList();
            foreach (string sFilename in _al) {
                // The prefix must end at a separator or at the end of the entry, so path "a"
                // matches "a\x.txt" but not "ab\x.txt".
                if (sFilename.ToLower().StartsWith(path) && (path.Length == 0 || path.EndsWith(Path.DirectorySeparatorChar.ToString()) || sFilename.Length == path.Length || sFilename[path.Length] == Path.DirectorySeparatorChar)) {
                    string trim = sFilename.Substring(path.Length);
                    trim = trim.TrimStart(Path.DirectorySeparatorChar);
                    // A remaining separator means the entry lies in a subfolder, and its first
                    // segment, e.g. "b" from "b\c.txt", is the child folder name.
                    int ix2Level = trim.IndexOf(Path.DirectorySeparatorChar);
                    if (ix2Level >= 0) {
                        trim = trim.Substring(0, ix2Level); // take only the directory name
                        if (!arDirs.Contains(trim)) {
                            arDirs.Add(trim);   // Prevent dupicates
                        }
                    }
                }
            }
            if (arDirs.Count > 0) {
                arDirs.Sort();
                return (string[])arDirs.ToArray(typeof(string));
            } else {
                return new String[0];
            }
        }

        public string[] GetFiles(string path) {
            path = path.ToLower();
            ArrayList arFiles = new ArrayList();
            foreach (string sFilename in _al) {
                if (sFilename.ToLower().StartsWith(path) && (path.Length == 0 || path.EndsWith(Path.DirectorySeparatorChar.ToString()) || sFilename.Length == path.Length || sFilename[path.Length] == Path.DirectorySeparatorChar)) {
                    string trim = sFilename.Substring(path.Length);
                    trim = trim.TrimStart(Path.DirectorySeparatorChar);
                    // Keeps the entry only when no separator remains, meaning the file sits
                    // directly in path.
                    if (trim.IndexOf(Path.DirectorySeparatorChar) < 0) {
                        arFiles.Add(trim);
                    }
                }
            }
            if (arFiles.Count > 0) {
                arFiles.Sort();
                return (string[])arFiles.ToArray(typeof(string));
            } else {
                return new String[0];
            }
        }
    }
}
