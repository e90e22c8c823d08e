/*
 * Holds a file's name and path, and sorts by name.
 */
using System;

namespace GALDALOR.BRIX.Win.PLA {
    public class FileItem : IComparable {
        private string _fileName;
        private string _filePath;

        public FileItem (string fileName, string filePath) {
            _fileName = fileName;
            _filePath = filePath;
        }
        public string FileName {
            get { return _fileName; }
        }
        public string FilePath {
            get { return _filePath; }
        }
        /// <summary>
        /// Orders by file name alone with string.CompareTo; obj must be a non-null FileItem, or the
        /// cast or the field access throws.
        /// </summary>
        public int CompareTo(object obj) {
            FileItem f = (FileItem) obj;
            return _fileName.CompareTo(f._fileName);
        }
    }
}
