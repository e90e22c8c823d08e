/*
 * Reads a whole text stream into memory as TextLine items that are served by index through
 * IDiffList. Loading stops with an exception at the first line longer than 1024 characters.
 */
using System;
using System.Collections;
using System.IO;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public class DiffList_TextFile : IDiffList
    {
        private const int MaxLineLength = 1024;

        private ArrayList _lines;

        public DiffList_TextFile(StreamReader fileStream)
        {
            _lines = new ArrayList();

            // The reader is disposed when loading ends, including when the length error is thrown,
            // so the caller cannot read from it afterwards.
            using (fileStream)
            {
                string fileLine;
                while ((fileLine = fileStream.ReadLine()) != null)
                {
                    if (fileLine.Length > MaxLineLength)
                        throw new InvalidOperationException(string.Format("File contains a line greater than {0} characters.", MaxLineLength.ToString()));

                    _lines.Add(new TextLine(fileLine));
                }
            }
        }

        public int Count()
        {
            return _lines.Count;
        }

        public IComparable GetByIndex(int index)
        {
            return (TextLine)_lines[index];
        }
    }
}
