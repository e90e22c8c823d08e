/*
 * Splits a FEM file name with FemHelper.SplitFemPath and keeps the path part and the load case
 * number as strings. Callers such as ReadAndSplitFemFile rebuild split file names from these two
 * parts.
 */
using System;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public class ExtractSifFilePrefix
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtractSifFilePrefix"/> class.
        /// </summary>
        /// <param name="name">Name of the file.</param>
        public ExtractSifFilePrefix(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                string drive;
                string path;
                int loadCaseNumber;

                if (Sesam.Commons.IO.FemHelper.SplitFemPath(name, out drive, out path, out loadCaseNumber))
                {
                    FileNamePrefix = path;
                    // Invariant culture keeps locale-specific digits and separators out of a
                    // number that is pasted into file names; the drive part is discarded.
                    FileNameNumber = loadCaseNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            else
            {
                FileNamePrefix = String.Empty;
                FileNameNumber = String.Empty;
            }
        }

        public string FileNamePrefix { get; private set; }

        public string FileNameNumber { get; private set; }
    }
}
