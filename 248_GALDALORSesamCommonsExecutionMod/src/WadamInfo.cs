/*
 * Reads WADAM output files in a working directory to estimate how far the POTEN stage has got.
 * ReadPotenProgress counts result lines in poten.log, divides that count by the wave length count
 * that GetNumberOfWaveLengths takes from wadam1.lis, and maps the fraction onto a caller-given
 * progress range. Both files are opened with FileShare.ReadWrite, so they can be read while the
 * running program still writes them.
 */
using System;
using System.IO;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public static class WadamInfo
    {
        /// <summary>
        /// Returns the integer after '=' on the first line starting with NUMBER OF WAVE LENGTHS,
        /// for example 40 from "NUMBER OF WAVE LENGTHS = 40". It returns -1 if no line matches; a
        /// missing file or an unparsable number throws.
        /// </summary>
        public static int GetNumberOfWaveLengths(string workingDirectory)
        {
            using (FileStream stream = File.Open(Path.Combine(workingDirectory, "wadam1.lis"),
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
                        line = line.Trim();

                        if (line.StartsWith("NUMBER OF WAVE LENGTHS"))
                        {
                            var idx = line.IndexOf('=');
                            return int.Parse(line.Substring(idx + 1).Trim());
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Read progress for POTEN.
        /// </summary>
        /// <param name="workingDirectory">Working directory.</param>
        /// <param name="startProgress">Progress when POTEN starts.</param>
        /// <param name="endProgress">Progress when POTEN ends.</param>
        /// <returns>The read progress.</returns>
        public static double ReadPotenProgress(string workingDirectory, double startProgress = 0.1, double endProgress = 0.9)
        {
            string potenLogPath = Path.Combine(workingDirectory, "poten.log");
            // No log yet gives NaN, which the base task loop treats as no progress.
            if (!File.Exists(potenLogPath))
                return double.NaN;

            var calculationCount = 0;

            using (FileStream stream = File.Open(potenLogPath,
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

                        line = line.Trim();

                        // Blank lines and header lines are skipped; every other line counts as one
                        // calculation.
                        if (string.IsNullOrEmpty(line) ||
                            line.Trim().Length == 0 ||
                            line.StartsWith("Warning and error log") ||
                            line.StartsWith("Period") ||
                            line.StartsWith("POTEN module"))
                            continue;

                        calculationCount++;
                    }
                }
            }

            var numcalc = GetNumberOfWaveLengths(workingDirectory);
            // With 12 counted lines and 40 wave lengths the fraction is 0.3, giving 0.1 + 0.8 ×
            // 0.3 = 0.34 with the default range. A wave length count of 0 or -1 yields
            // startProgress.
            double result = numcalc > 0 ? calculationCount / (double)numcalc : 0;

            return startProgress + (endProgress - startProgress) * result;
        }

    }
}
