/*
 * Collects pass/fail entries for scripted tests. Each check method counts one call, appends a
 * TestResult naming the check and its outcome, and returns the outcome. The HDF5 checks run an
 * external h5diff executable on two files and pass only when it prints nothing to standard output.
 * UpdateTest compares the call count with the stored results and appends failure entries, so it
 * belongs after the tests have run. Reset clears both for the next run.
 */
using Weldetec.TaskExecution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using GALDALOR.ShipRules.Common.Compiler;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using Weldetec.Mathlib;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.Common
{
    #region TestManager
    /// <summary>
    /// One test outcome. The display properties treat text starting with the WriteLine marker as a
    /// plain output line.
    /// </summary>
    [Serializable]
    public class TestResult
    {
        public TestResult() { }
        public TestResult(string test, bool result) 
        {
            Test = test;
            Result = result; 
        }

        public string Test { get; set; }
        /// <summary>
        /// WriteLine stores its text after the 10-character "WriteLine:" marker, which this
        /// removes, so "WriteLine:Hello" shows as "Hello". A null Test throws here.
        /// </summary>
        public string TestUI{ 
            get 
            {
                if (Test.Contains("WriteLine:"))
                {
                    return Test.Substring(10);
                }
                return Test; 
            } 
        }
        public bool Result { get; set; }
        /// <summary>
        /// WriteLine entries show an empty result column, so they never read as passed or failed.
        /// </summary>
        public string ResultUI { 
            get 
            {
                if (Test.Contains("WriteLine:"))
                {
                    return ""; // Empty line for WriteLine
                }
                else if (Result)
                {
                    return "True"; 
                }
                else
                {
                    return "False"; 
                }
            } 
        }

    }
    public class TestManager
    {
        private List<TestResult> _results = new List<TestResult>();
        /// <summary>
        /// Incremented once per check call, including WriteLine and each HDF5 comparison, whichever
        /// way it ends.
        /// </summary>
        private int _numCalledTests = 0;
        private List<String> _testStrings = new List<string>();

        public List<TestResult> Results
        {
            get { return _results; }
            set { _results = value; }
        }
        /// <summary>
        /// Each check adds one result and one count, so a mismatch means results were added or
        /// removed outside the checks. With no checks run, only "No tests are run!" is added. The
        /// entries added here are not counted as calls, so after it has added one, a second call
        /// without Reset also reports "Not all tests completed successfully".
        /// </summary>
        public void UpdateTest()
        {
            if (_numCalledTests != Results.Count)
            {
                AddResult("Not all tests completed successfully",false);
            }
            if (_numCalledTests == 0)
            {
                AddResult("No tests are run! ", false);
            }
        }
        /// <summary>
        /// The collected script strings are not cleared here.
        /// </summary>
        public void Reset()
        {
            _numCalledTests = 0;
            Results.Clear();
        }
        private void AddResult(string test, bool result)
        {
            _results.Add(new TestResult(test,result));
        }
        /// <summary>
        /// Counts as a check and always passes; a null val1 throws before anything is recorded,
        /// though the call is already counted.
        /// </summary>
        public bool WriteLine(string val1)
        {
            _numCalledTests++;
            string test = "WriteLine:" + val1.ToString();
            AddResult(test, true);
            return true;
        }
        public bool IsEqualInt(int val1, int val2)
        {
            _numCalledTests++;
            String test = "IsEqualInt(" + val1.ToString() + ", " + val2.ToString() + ")";
            if (val1 == val2)
            {
                AddResult(test, true);
                return true;
            }
            AddResult(test, false);

            return false;
        }
        /// <summary>
        /// Compares string values ordinally through ==. A null argument throws in ToString after
        /// the call has been counted, so no result is recorded for it.
        /// </summary>
        public bool IsEqualString(string val1, string val2)
        {
            _numCalledTests++;
            String test = "IsEqualString(\"" + val1.ToString() + "\", \"" + val2.ToString() + "\")";
            if (val1 == val2)
            {
                AddResult(test, true);
                return true;
            }
            AddResult(test, false);

            return false;
        }
        public bool IsEqualBool(bool val1, bool val2)
        {
            _numCalledTests++;
            String test = "IsEqualBool(\"" + val1.ToString() + "\", \"" + val2.ToString() + "\")";
            if (val1 == val2)
            {
                AddResult(test, true);
                return true;
            }
            AddResult(test, false);

            return false;
        }
        /// <summary>
        /// Rounds both values to numDecimals, using banker's rounding by default, and then compares
        /// exactly. With 3 decimals, 1.2349 and 1.2351 both become 1.235 and pass, while 1.2344 and
        /// 1.2346 become 1.234 and 1.235 and fail. numDecimals must be between 0 and 15, or
        /// Math.Round throws.
        /// </summary>
        public bool IsEqualDouble(double val1, double val2, int numDecimals)
        {
            _numCalledTests++;
            // Values are formatted with the current culture, so the recorded test text can differ
            // between machines.
            String test = "IsEqualDouble(" + val1.ToString() + ", " + val2.ToString() + ", " + numDecimals.ToString() + ")";

            double roundedVal1 = Math.Round(val1, numDecimals);
            double roundedVal2 = Math.Round(val2, numDecimals);

            if (roundedVal1 == roundedVal2)
            {
                AddResult(test, true);
                return true;
            }
            AddResult(test, false);

            return false;
        }
        /// <summary>
        /// Any comparison with NaN is false, so a NaN argument always fails here and in
        /// IsLessEqualDouble.
        /// </summary>
        public bool IsGreaterEqualDouble(double val1, double val2)
        {
            _numCalledTests++;
            String test = "IsGreaterEqualDouble(" + val1.ToString() + ", " + val2.ToString() + ")";

            if (val1 >= val2)
            {
                AddResult(test, true);
                return true;
            }
            AddResult(test, false);

            return false;
        }
        public bool IsLessEqualDouble(double val1, double val2)
        {
            _numCalledTests++;
            String test = "IsLessEqualDouble(" + val1.ToString() + ", " + val2.ToString() + ")";

            if (val1 <= val2)
            {
                AddResult(test, true);
                return true;
            }
            AddResult(test, false);

            return false;
        }
        public void IsEqualHDF5(string vesselID, string expectedResultsFileParam, double RelDiffTolerance, double AbsDiffTolerance)
        {
            // Tolerances are formatted with the invariant culture, so h5diff always receives '.'
            // as the decimal separator whatever the machine locale.
            string h5DiffArgs = @"-r -c -p " + RelDiffTolerance.ToString(CultureInfo.InvariantCulture)  + @" -d " + AbsDiffTolerance.ToString(CultureInfo.InvariantCulture);
            h5Diff(h5DiffArgs, vesselID, expectedResultsFileParam,false);
        }
        public void IsEqualHDF5(string vesselID, string expectedResultsFileParam)
        {
            // Relative tolerance only, with no absolute tolerance argument.
            const double RelTol = 1e-5;
            string h5DiffArgs = @"-r -c -p " + RelTol.ToString(CultureInfo.InvariantCulture);
            h5Diff(h5DiffArgs, vesselID, expectedResultsFileParam, false);
        }
        /// <summary>
        /// Same as the first overload, except that absBaselinePath set to true takes baselineFile
        /// as given instead of relative to the vessel folder.
        /// </summary>
        public void IsEqualHDF5(string vesselID, string baselineFile, bool absBaselinePath, double RelDiffTolerance, double AbsDiffTolerance)
        {
            string h5DiffArgs = @"-r -c -p " + RelDiffTolerance.ToString(CultureInfo.InvariantCulture) + @" -d " + AbsDiffTolerance.ToString(CultureInfo.InvariantCulture);
            h5Diff(h5DiffArgs, vesselID, baselineFile, absBaselinePath);
        }

        /// <summary>
        /// Checks for h5diff under InstallDir\TestData\H5Diff and then for the vessel folder,
        /// recording a failure and returning if either is missing. It then compares the expected
        /// file, given first, with the vessel's Report\Results.h5, given second. The output is
        /// appended to a log in the vessel folder, and the check passes only when that output is
        /// empty.
        /// </summary>
        private void h5Diff(string h5DiffArgs, string vesselID, string expectedResultsFileParam, bool absPathExpectedResultsFile)
        {
            _numCalledTests++;

            FileInfo h5diffExe = new FileInfo(Path.Combine(HullPath.InstallDir(), @"TestData\H5Diff\h5diff.exe"));
            string test = "H5Diff.exe does not exist. '" + h5diffExe.FullName + "'";
            if (!h5diffExe.Exists)
            {
                AddResult(test, false);
                return;
            }
            DirectoryInfo vesselDir = new DirectoryInfo(HullPath.VesselDir(vesselID));
            test = "TestData does not exist. '" + vesselDir.FullName + "'";
            if (!vesselDir.Exists)
            {
                AddResult(test, false);
                return;
            }
            FileInfo outputH5File = new FileInfo(Path.Combine(HullPath.VesselDir(vesselID), @"Report\Results.h5"));
            FileInfo expectedOutputH5File;
            if (absPathExpectedResultsFile)
                expectedOutputH5File = new FileInfo(expectedResultsFileParam);
            else
                expectedOutputH5File = new FileInfo(Path.Combine(HullPath.VesselDir(vesselID), expectedResultsFileParam));

            DateTime date = DateTime.Now;
            // The name is stamped to the minute, with the month abbreviated in the current
            // culture, so runs within the same minute append to one log file.
            string logText = "h5diffLog" + date.ToString("ddMMMyyyy_HHmm") + ".txt";
            FileInfo logFile = new FileInfo(Path.Combine(vesselDir.FullName, logText));

            // Command structure of the H5Diff utility: "h5diff [OPTIONS] FILE1 FILE2 [OBJECT1 [OBJECT2]]"
            ProcessStartInfo h5diffProcess = new ProcessStartInfo();
            h5diffProcess.FileName = h5diffExe.ToString();
            h5diffProcess.RedirectStandardOutput = true;
            h5diffProcess.WindowStyle = ProcessWindowStyle.Hidden;
            h5diffProcess.UseShellExecute = false;
            h5diffProcess.Arguments = h5DiffArgs + " " + "\"" + expectedOutputH5File + "\" \"" + outputH5File + "\"";
            // ReadToEnd blocks until h5diff closes its standard output. Standard error is not
            // redirected, so it does not count toward the result.
            string outputH5Diff = Process.Start(h5diffProcess).StandardOutput.ReadToEnd(); 
            Console.WriteLine("Result h5diff" + vesselID + " : " + outputH5Diff);
            StreamWriter h5diffParamLog = logFile.AppendText();
            h5diffParamLog.Write(outputH5Diff);
            h5diffParamLog.Close();

            test = "outputH5Diff==<Empty>";
            if (String.Empty == outputH5Diff)
            {
                AddResult(test, true);
                return;
            }
            AddResult(test, false);
        }
        /// <summary>
        /// Same comparison as the vessel-based checks, but between two given files and without a
        /// log file.
        /// </summary>
        public void IsEqualHDF5files(string h5File1, string h5File2, double RelDiffTolerance, double AbsDiffTolerance)
        {
            string h5DiffArgs = @"-r -c -p " + RelDiffTolerance.ToString(CultureInfo.InvariantCulture) + @" -d " + AbsDiffTolerance.ToString(CultureInfo.InvariantCulture);
            TestTwoHDF5files(h5File1, h5File2, h5DiffArgs);
        }
        public void IsEqualHDF5files(string h5File1, string h5File2)
        {
            //h5diff.exe -r -c FILE1_PATH FILE2_PATH
            string h5DiffArgs = @"-r -c";
            TestTwoHDF5files(h5File1, h5File2, h5DiffArgs);
        }
        /// <summary>
        /// Here h5diff is looked up under InstallDir\H5Diff, not TestData. Both files are combined
        /// with InstallDir, so a rooted path is used as given, because Path.Combine drops the first
        /// part in that case.
        /// </summary>
        private void TestTwoHDF5files(string h5File1, string h5File2, string h5DiffArgs)
        {
            _numCalledTests++;

            FileInfo h5diffExe = new FileInfo(Path.Combine(HullPath.InstallDir(), @"H5Diff\h5diff.exe"));
            string test = "H5Diff.exe does not exist. '" + h5diffExe.FullName + "'";
            if (!h5diffExe.Exists)
            {
                AddResult(test, false);
                return;
            }
            FileInfo h5File1FileInfo = new FileInfo(Path.Combine(HullPath.InstallDir(), h5File1));
            test = "h5-file 1 does not exist. '" + h5File1FileInfo.FullName + "'";
            if (!h5File1FileInfo.Exists)
            {
                AddResult(test, false);
                return;
            }
            FileInfo h5File2FileInfo = new FileInfo(Path.Combine(HullPath.InstallDir(), h5File2));
            test = "h5-file 2 does not exist. '" + h5File2FileInfo.FullName + "'";
            if (!h5File2FileInfo.Exists)
            {
                AddResult(test, false);
                return;
            }

            // Command structure of the H5Diff utility: "h5diff [OPTIONS] FILE1 FILE2 [OBJECT1 [OBJECT2]]"
            ProcessStartInfo h5diffProcess = new ProcessStartInfo();
            h5diffProcess.FileName = h5diffExe.ToString();
            h5diffProcess.RedirectStandardOutput = true;
            h5diffProcess.WindowStyle = ProcessWindowStyle.Hidden;
            h5diffProcess.UseShellExecute = false;

            h5diffProcess.Arguments = h5DiffArgs + " " + "\"" + h5File1FileInfo + "\" \"" + h5File2FileInfo + "\"";
            string outputH5Diff = Process.Start(h5diffProcess).StandardOutput.ReadToEnd(); 

            Console.WriteLine("Result h5diff: " + outputH5Diff);

            if (String.Empty == outputH5Diff)
            {
                test = "outputH5Diff==<Empty>";
                AddResult(test, true);
                return;
            }
            test = "outputH5Diff!=<Empty>";
            AddResult(test, false);
        }
        /// <summary>
        /// Removes comments, splits the script on "Test." and keeps each piece containing
        /// "IsEqual". For a comment-free "Test.IsEqualInt(a,1); Test.WriteLine(x);", the first
        /// piece is kept and the WriteLine piece dropped. Pieces accumulate across calls, an empty
        /// script adds nothing and a null one throws.
        /// </summary>
        public void SetScript(string testScript)
        {
            if (testScript.Length > 0)
            {
                string theScript = SyntaxHelper.StripComments(testScript);
                string[] separator = new string[] { "Test." };
                string[] strEntries = theScript.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                foreach (var s in strEntries)
                {
                    if (s.Contains("IsEqual"))
                        _testStrings.Add(s);
                }
            }
        }


    }
    #endregion
}
