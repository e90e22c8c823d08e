/*
 * Reads Wasim solve progress from time.info, which is opened with FileShare.ReadWrite so it can be
 * read while being written.
 */
using System;
using System.Globalization;
using System.IO;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public static class WasimInfo
    {
        /// <summary>
        /// Returns the last W= value divided by 100, so a line " step W=45" gives 0.45. It returns
        /// 1.0 as soon as a line contains STOP, and NaN when neither appears; a missing file
        /// throws.
        /// </summary>
        public static double ReadSolveProgress(string workingDirectory)
        {
            double result = double.NaN;

            using (FileStream stream = File.Open(Path.Combine(workingDirectory, "time.info"),
                                                 FileMode.Open,
                                                 FileAccess.Read,
                                                 FileShare.ReadWrite))
            {
                using (var reader = new StreamReader(stream))
                {
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();

                        if (line == null) continue;

                        int wPos = line.IndexOf("W=", StringComparison.InvariantCulture);
                        // A W= at the very start of a line is not matched, and the rest of the
                        // line after it must be a number.
                        if (wPos > 0)
                        {
                            result = Convert.ToDouble(line.Substring(wPos + 2), CultureInfo.InvariantCulture)*0.01;
                        }

                        // Check if the program has finished
                        if (line.Contains("STOP"))
                        {
                            return 1.0;
                        }
                    }
                }

                return result;
            }
        }
    }
}
