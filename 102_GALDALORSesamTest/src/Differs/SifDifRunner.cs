/*
 * Runs an external diff executable on two files in a working directory and turns the XML report it
 * leaves beside the first file into a result code. LisDifRunner finds its tool by probing the
 * current directory and its parents, while SifDifRunner takes a configured path or an explicit
 * full path. Both check the inputs first, start the process, wait for it to exit, then read the
 * "asserts" attribute of the first TestCase element in "<first>.xml".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace GALDALOR.Sesam.Test.Differs
{
    /// <summary>
    /// Zero is an asserts count of zero and the negative values are failure codes; any other count
    /// from the report is cast as it is, so positive counts arrive as unnamed enum values.
    /// </summary>
    public enum SifDifResults
    {
        Equal = 0,
        WorkDirectoryDoesNotExist = -5,
        FirstFileDoesNotExist = -1,
        SecondFileDoesNotExist = -2,
        ExceptionThrownOrOutputEmptyWhenRunningSifDifExe = -3,
    }

    static class LisDifRunner
    {
        /// <summary>
        /// Missing inputs are reported before any process starts, and any exception, including one
        /// from starting the process, becomes ExceptionThrownOrOutputEmptyWhenRunningSifDifExe.
        /// </summary>
        public static SifDifResults DifTwoFiles(string workingDirectory, string firstPrefix, string secondPrefix)
        {
            try
            {
                if (!File.Exists(Path.Combine(workingDirectory, firstPrefix)))
                    return SifDifResults.FirstFileDoesNotExist;

                if (!File.Exists(Path.Combine(workingDirectory, secondPrefix)))
                    return SifDifResults.SecondFileDoesNotExist;

                var process = new Process
                {
                    StartInfo =
                    {
                        WorkingDirectory = workingDirectory,
                        Arguments = string.Format("/NAME={0}:{1}", firstPrefix, secondPrefix),
                        FileName = LisDifPath(),
                        UseShellExecute = false
                    }
                };
                process.Start();
                process.WaitForExit();
                // The report is read only after WaitForExit, from the working directory, for
                // example "a.xml" for firstPrefix "a".
                return GetLisDifResult(Path.Combine(workingDirectory, firstPrefix + ".xml"));
            }
            catch
            {
                return SifDifResults.ExceptionThrownOrOutputEmptyWhenRunningSifDifExe;
            }
        }

        /// <summary>
        /// lisdif.exe is probed first and the Libraries subpath second; if neither is found the
        /// result is null.
        /// </summary>
        public static string LisDifPath()
        {
            string result;
            if (LisDifPath("lisdif.exe", out result))
                return result;
            LisDifPath("Libraries\\SifDif\\sifdif.exe", out result);
            return result;
        }

        /// <summary>
        /// For &lt;TestCase asserts="3"&gt; this returns (SifDifResults)3; a missing TestCase
        /// element, a load failure or a missing asserts attribute all give code -3.
        /// </summary>
        public static SifDifResults GetLisDifResult(string resultFile)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(resultFile);
                var testCases = xmlDoc.GetElementsByTagName("TestCase");
                if (testCases.Count > 0 && testCases[0].Attributes != null)
                    return (SifDifResults)Convert.ToInt32(testCases[0].Attributes["asserts"].Value);
                return SifDifResults.ExceptionThrownOrOutputEmptyWhenRunningSifDifExe;
            }
            catch
            {
                return SifDifResults.ExceptionThrownOrOutputEmptyWhenRunningSifDifExe;
            }
        }

        /// <summary>
        /// The probe tries ".\", then ".\..\", and so on, checking ten directories (the current one
        /// and nine parents); the path it returns is relative, built the same way.
        /// </summary>
        private static bool LisDifPath(string sifdifExe, out string sifDifPath)
        {
            try
            {
                var path = @".\";
                for (var i = 0; i < 10; ++i)
                {
                    if (File.Exists(Path.Combine(path, sifdifExe)))
                    {
                        sifDifPath = Path.Combine(path, sifdifExe);
                        return true;
                    }
                    path += @"..\";
                }
                sifDifPath = null;
                return false;
            }
            catch
            {
                sifDifPath = null;
                return false;
            }
        }
    }

    public static class SifDifRunner
    {
        [DllImport("user32.dll")]

        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        private const int SW_HIDE = 0; // Skjuler vinduet og aktiverer et annet vindu.

        /// <summary>
        /// An empty string means no path is set, and SifDifPath checks for exactly that.
        /// </summary>
        private static string _sifdifexePath = "";

        /// <summary>
        /// Only a file that exists is accepted; otherwise it throws and any earlier path is kept.
        /// </summary>
        public static void SetSifDifPath(string path)
        {
            if (File.Exists(path))
                _sifdifexePath = path;
            else
            {
                throw new FileNotFoundException(path + " does not exist!");
            }
        }

        /// <summary>
        /// There is no try/catch here, so exceptions from starting the process reach the caller,
        /// and the working directory itself is also checked.
        /// </summary>
        public static SifDifResults DifTwoFiles(string workingDirectory, string fileA, string fileB, string sifDifExeFullPath)
        {
            if (!Directory.Exists(workingDirectory))
                return SifDifResults.WorkDirectoryDoesNotExist;

            if (!File.Exists(Path.Combine(workingDirectory, fileA)))
                return SifDifResults.FirstFileDoesNotExist;

            if (!File.Exists(Path.Combine(workingDirectory, fileB)))
                return SifDifResults.SecondFileDoesNotExist;

            // For fileA "a" and fileB "b" this gives /NAME=a:b /DIFF-NAME="a.dif" /INTERFACE=LINE.
            var arguments = string.Format("/NAME={0}:{1} /DIFF-NAME=\"{0}.dif\" /INTERFACE=LINE", fileA, fileB);
            var process = new Process
            {
                StartInfo =
                {
                    WorkingDirectory = workingDirectory,
                    Arguments = arguments,
                    FileName = sifDifExeFullPath,
                    UseShellExecute = false
                }
            };

            process.Start();   
            process.WaitForExit();
            process.Close();
            // The raw int is cast: -5 from a read failure has the same value as
            // WorkDirectoryDoesNotExist, and -4 has no named member.
            return (SifDifResults)GetSifDifResult(Path.Combine(workingDirectory, fileA + ".xml"));
        }

        /// <summary>
        /// A path set through SetSifDifPath wins; otherwise sifdif.exe is probed, then
        /// relationalPathToSearch\sifdif.exe, and null comes back if neither is found.
        /// </summary>
        public static string SifDifPath(string relationalPathToSearch)
        {
            if (_sifdifexePath != string.Empty)
                return _sifdifexePath;

            string result;
            if (SifDifPath("sifdif.exe", out result))
                return result;
            SifDifPath(relationalPathToSearch + "\\sifdif.exe", out result);
            return result;
        }

        /// <summary>
        /// Returns the raw asserts count, -4 when there is no TestCase element, and -5 when loading
        /// or reading the attribute throws.
        /// </summary>
        public static int GetSifDifResult(string resultFile)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(resultFile);
                var testCases = xmlDoc.GetElementsByTagName("TestCase");
                if (testCases.Count > 0 && testCases[0].Attributes != null)
                    return Convert.ToInt32(testCases[0].Attributes["asserts"].Value);
                return -4;
            }
            catch
            {
                return -5;
            }
        }

        private static bool SifDifPath(string sifdifExe, out string sifDifPath)
        {
            try
            {
                var path = @".\";
                for (var i = 0; i < 10; ++i)
                {
                    if (File.Exists(Path.Combine(path, sifdifExe)))
                    {
                        sifDifPath = Path.Combine(path, sifdifExe);
                        return true;
                    }
                    path += @"..\";
                }
                sifDifPath = null;
                return false;
            }
            catch
            {
                sifDifPath = null;
                return false;
            }
        }
    }
}
