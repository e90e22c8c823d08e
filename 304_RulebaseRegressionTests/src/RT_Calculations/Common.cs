using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis.HDF5v18;

namespace RT_Calculations
{
    /// <summary>
    /// Comparison and clean-up of the results files (HDF5) and dumps of the rule-base regression tests. The HDF5 files are
    /// compared and packed by the HDF5 tools (h5diff, h5repack) found on the PATH.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// True when h5diff, run with <paramref name="options"/>, finds no difference between the two results files;
        /// its report is written to the console.
        /// </summary>
        public static bool AreSame(string baselinePath, string actualPath, string options)
        {
            return Run("h5diff", $"{options} \"{baselinePath}\" \"{actualPath}\"") == 0;
        }

        /// <summary>Writes the results file <paramref name="uncompressedPath"/> packed (gzip) to <paramref name="path"/>.</summary>
        public static void Compress(string path, string uncompressedPath)
        {
            if (File.Exists(path)) File.Delete(path);
            if (Run("h5repack", $"-f GZIP=6 \"{uncompressedPath}\" \"{path}\"") != 0)
                throw new IOException($"Could not pack '{uncompressedPath}' to '{path}'.");
        }

        /// <summary>
        /// True when the two text files have the same lines; the first differing line is written to the console.
        /// </summary>
        public static bool AreSameTxt(string actualPath, string baselinePath)
        {
            var actual = File.ReadAllLines(actualPath);
            var baseline = File.ReadAllLines(baselinePath);
            for (int i = 0; i < Math.Max(actual.Length, baseline.Length); i++)
            {
                var a = i < actual.Length ? actual[i] : null;
                var b = i < baseline.Length ? baseline[i] : null;
                if (a != b)
                {
                    Console.WriteLine($"Line {i + 1}: baseline '{b}', actual '{a}'");
                    return false;
                }
            }
            return true;
        }

        /// <summary>Removes the calculation summary and the list of executed rules, which differ between runs.</summary>
        public static void RemoveSummaryAndExecutedRules(string path)
        {
            Remove(path, "/CalcSummary", "/ExecutedRules");
        }

        public static void RemoveMessages(string path)
        {
            Remove(path, "/Messages");
        }

        public static void RemoveMetadata(string path)
        {
            Remove(path, "/MetaData");
        }

        /// <summary>Removes the EPP pressure data of the structural part <paramref name="structuralPartId"/>.</summary>
        public static void RemoveEppPressureData(string path, string structuralPartId)
        {
            Remove(path, $"/{structuralPartId}/EppPressureData");
        }

        /// <summary>Removes the messages of the rule calculations of the structural part <paramref name="structuralPartId"/>.</summary>
        public static void RemoveRuleCalculationMessages(string path, string structuralPartId)
        {
            Remove(path, $"/{structuralPartId}/Messages");
        }

        /// <summary>Deletes the objects of the results file at the given paths; paths the file does not hold are passed over.</summary>
        private static void Remove(string path, params string[] objectPaths)
        {
            int file = HDF5.H5Fopen(Bytes(path), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
            if (file < 0)
                throw new IOException($"Could not open results file '{path}'.");
            try
            {
                foreach (var objectPath in objectPaths.Where(p => HDF5.H5Lexists(file, Bytes(p), HDF5.H5P_DEFAULT) > 0))
                    HDF5.H5Ldelete(file, Bytes(objectPath), HDF5.H5P_DEFAULT);
            }
            finally
            {
                HDF5.H5Fclose(file);
            }
        }

        private static byte[] Bytes(string text)
        {
            return Encoding.ASCII.GetBytes(text + "\0");
        }

        private static int Run(string tool, string arguments)
        {
            var start = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(start))
            {
                Console.WriteLine(process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
