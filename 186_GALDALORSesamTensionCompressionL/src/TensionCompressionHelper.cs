/*
 * Static helpers that prepare and run a tension/compression analysis and gather its results.
 * SetDirectories makes a TCAnalysis subfolder under the data folder. PrepareModelAndControlData
 * copies the model, sestra.inp and tc.inp into it. RunTheLinearFeCases runs the external solver
 * once and stores its result as TC_0. RunIterationOnTheTcCases runs the iteration tool once per
 * split load file and stores TC_<key>. SetFinalResultFileName then renames the lowest-numbered TC
 * result found to the final result name. External runs change the process current directory for
 * their duration, and each case reuses the same file names in the analysis folder, so cases must
 * run one after another.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public static class TensionCompressionHelper
    {
        public static bool AddAdditionalLoadFiles(InterpretControlData controlData)
        {
            // Merging is delegated entirely to MergeModelAndLoadFiles. Only on success is
            // MasterFemFile repointed to the merged output; on failure controlData keeps its
            // original master file.
            MergeModelAndLoadFiles mergeLoadData = new MergeModelAndLoadFiles(controlData);

            if (mergeLoadData.Execute())
            {
                controlData.MasterFemFile = mergeLoadData.MasterFileName;
                return true;
            }

            return false;
        }

        public static bool AdditionalLoadFilePresent(InterpretControlData interpretControlData)
        {
            // The folder is the configured FolderPath or, when that is empty, the current
            // directory, so a relative name resolves the same way FilesPresent does.
            string folderPath = FolderPath(interpretControlData);
            // The load file name comes from the FEM file name alone, so this only checks for the
            // naming convention in GetLoadFileName, not for any content.
            string loadFileName = GetLoadFileName(interpretControlData.FemFileName);
            string newLoadFileName = Path.Combine(folderPath, loadFileName);
            FileInfo loadFile = new FileInfo(newLoadFileName);

            if (loadFile.Exists)
            {
                return true;
            }

            return false;
        }

        public static bool CleanAndDeleteAnalysisFolder(string analysisPathAndName)
        {
            // keepDir starts true and turns false as soon as one read-only file is met. The return
            // value is therefore true when the folder was absent or was removed, and false when a
            // read-only file kept it.
            bool keepDir = true;

            if (Directory.Exists(analysisPathAndName))
            {
                FileInfo fi;

                // Only top-level files are looked at. Writable files are deleted even when a
                // read-only one blocks removing the folder, so a false result can leave a partly
                // emptied folder.
                foreach (string fileName in Directory.GetFiles(analysisPathAndName))
                {
                    fi = new FileInfo(fileName);

                    if (fi.IsReadOnly)
                    {
                        keepDir = false;
                    }
                    else
                    {
                        File.Delete(fileName);
                    }
                }

                if (keepDir)
                {
                    // Directory.Delete without the recursive flag needs an empty folder, which the
                    // loop above has produced when no read-only file was found.
                    Directory.Delete(analysisPathAndName);
                }
            }

            return keepDir;
        }

        public static bool CreateLogFile(out StreamWriter tensionCompressionLogWriter)
        {
            // The log always goes to the process current directory, not to the data or analysis
            // folder.
            string currentDir = Directory.GetCurrentDirectory();
            string tensionCompressionLogFile = Path.Combine(currentDir, "TensionCompressionDriver.log");
            FileInfo logFileInfo = new FileInfo(tensionCompressionLogFile);

            // The out parameter must be set on every path, so it is null whenever false is
            // returned.
            tensionCompressionLogWriter = null;

            if (logFileInfo.Exists)
            {
                // A read-only log is left alone and the run gets no writer. The backup is never
                // touched in that case.
                if (logFileInfo.IsReadOnly)
                {
                    return false;
                }

                // Only one generation is kept: an older .BAK is deleted so that File.Move, which
                // will not overwrite, can rename the current log.
                string backupFileName = Path.Combine(currentDir, "TensionCompressionDriver.log.BAK");
                if (File.Exists(backupFileName))
                {
                    File.Delete(backupFileName);
                }

                File.Move(logFileInfo.FullName, backupFileName);
            }

            // The caller owns the returned writer and must dispose it. It writes to a fresh file,
            // because any earlier log was renamed away above.
            tensionCompressionLogWriter = new StreamWriter(logFileInfo.FullName);
            return true;
        }

        public static bool FilesPresent(InterpretControlData interpretControlData)
        {
            string fileName = interpretControlData.FemFileName;
            string folderPath = FolderPath(interpretControlData);
            string newFileName = Path.Combine(folderPath, fileName);
            FileInfo fi = new FileInfo(newFileName);

            if (fi.Exists)
            {
                return true;
            }

            return false;
        }

        public static string GetLoadFileName(string femFileName)
        {
            ExtractSifFilePrefix sifFilePrefix = new ExtractSifFilePrefix(femFileName);
            // Example: if the prefix were "T" and the number "1", the load file would be
            // "TL1.FEM". The extension is always upper-case.
            return sifFilePrefix.FileNamePrefix + "L" + sifFilePrefix.FileNameNumber + ".FEM";
        }

        public static void GetMasterFileAndSlaveResults(string dataDirectory, ReadAndSplitFemFile readAndSplitFemFile, out string masterSinFile, out Dictionary<int, string> slaveFiles)
        {
            // Both out values are set before branching, so a file with neither analysis type
            // yields an empty master name and an empty dictionary.
            masterSinFile = string.Empty;
            slaveFiles = new Dictionary<int, string>();

            if (readAndSplitFemFile.StandardLinearAnalysis)
            {
                // For linear runs the master is the TC_0 file written by MoveFirstResultData,
                // returned as a bare name without a folder. Every split result, including key 0 if
                // present, becomes a slave with its full path in dataDirectory.
                string resultFileName = readAndSplitFemFile.ModelPrefix + "R" + readAndSplitFemFile.ModelNumber + ".SIN";
                if (readAndSplitFemFile.IsMerged)
                {
                    // Example: with prefix "T", number "1" and a merged model this gives
                    // "TC_0MRG_TR1.SIN".
                    masterSinFile = "TC_0" + "MRG_" + resultFileName;
                }
                else
                {
                    masterSinFile = "TC_0" + resultFileName;
                }

                foreach (KeyValuePair<int, string> kvp in readAndSplitFemFile.ResultOutputFiles)
                {
                    slaveFiles.Add(kvp.Key, Path.Combine(dataDirectory, kvp.Value));
                }
            }
            else
            {
                bool first = true;

                // Without a linear analysis, the first pair the enumeration yields becomes the
                // master, stored as its name only. All remaining pairs are slaves with full paths.
                foreach (KeyValuePair<int, string> kvp in readAndSplitFemFile.ResultOutputFiles)
                {
                    if (first)
                    {
                        masterSinFile = kvp.Value;
                        first = false;
                    }
                    else
                    {
                        slaveFiles.Add(kvp.Key, Path.Combine(dataDirectory, kvp.Value));
                    }
                }
            }
        }

        public static List<string> GetTheControlData(string[] args)
        {
            InterpretCommandLine tensionCompressionCommandLine = new InterpretCommandLine(args);
            List<string> tensionCompressionData = null;

            // Control data given on the command line takes precedence, and any protocol file is
            // then ignored.
            if (tensionCompressionCommandLine.ControlData.Count == 0)
            {
                if (tensionCompressionCommandLine.Filename != null)
                {
                    FileInfo fiProtocol = new FileInfo(tensionCompressionCommandLine.Filename);
                    // A missing protocol file, or no file name at all, leaves the result null.
                    // Callers must check for null as well as for an empty list.
                    if (fiProtocol.Exists)
                    {
                        ReadControlData readTensionCompressionProtocolFile = new ReadControlData(fiProtocol);
                        tensionCompressionData = readTensionCompressionProtocolFile.ControlData;
                    }
                }
            }
            else
            {
                tensionCompressionData = tensionCompressionCommandLine.ControlData;
            }
            return tensionCompressionData;
        }

        public static bool RunIterationOnTheTcCases(string analysisPathAndName, string dataDirectory, ReadAndSplitFemFile readAndSplitFemFile, out string message)
        {
            bool theRunWentWell = true;

            message = string.Empty;

            // Each branch sets message, so on a false result the message says which step stopped
            // the run.
            if (readAndSplitFemFile.TensionCompressionAnalysis)
            {
                TensionCompressionExternalApp sifToolExternalApp = new TensionCompressionExternalApp();

                if (sifToolExternalApp.GetTensionCompressionApplication())
                {
                    string modelFileFullNameInNewDir;
                    string sestraInputFileInNewDir;
                    string tensionCompressionControlInputFileInNewDir;

                    if (!PrepareModelAndControlData(analysisPathAndName, dataDirectory, readAndSplitFemFile, out modelFileFullNameInNewDir, out sestraInputFileInNewDir, out tensionCompressionControlInputFileInNewDir))
                    {
                        message = "Cannot copy model/input data to analysis folder.";
                        return false;
                    }

                    // first stays true until a case succeeds. The first successful case is the one
                    // that may rotate the data folder logs to .BAK in AppendRunTimeData.
                    bool first = true;

                    // Every split load file is moved into the analysis folder under the same
                    // LoadFileName, so cases overwrite one another and must be run and collected
                    // one at a time.
                    foreach (KeyValuePair<int, FileInfoAndSifWriter> kvp in readAndSplitFemFile.LoadInputFiles)
                    {
                        if (!SetUpLoadFile(analysisPathAndName, readAndSplitFemFile, kvp))
                        {
                            message = "Cannot move load data to analysis folder.";
                            return false;
                        }

                        // The iteration tool is started with the analysis folder as current
                        // directory. The previous directory is restored right after, whether or
                        // not the start succeeded.
                        string currentDirName = Directory.GetCurrentDirectory();
                        Directory.SetCurrentDirectory(analysisPathAndName);

                        if (!sifToolExternalApp.RunTensionCompressionApplication())
                        {
                            message = "Cannot start Tension Compression Iteration Application.";
                            theRunWentWell = false;
                        }

                        Directory.SetCurrentDirectory(currentDirName);

                        // Once a case fails to start, theRunWentWell stays false. Later cases are
                        // still moved in and started, but their results and logs are not collected
                        // or cleaned up.
                        if (theRunWentWell)
                        {
                            SetUpResultFile(analysisPathAndName, dataDirectory, readAndSplitFemFile, first, kvp);
                            // Clean-up removes the case's result, listings and load file but keeps
                            // the model and input files for the next case.
                            CleanUpAnalysisFolder(analysisPathAndName, sestraInputFileInNewDir, modelFileFullNameInNewDir, tensionCompressionControlInputFileInNewDir);
                            first = false;
                        }
                    }
                }
                else
                {
                    message = "Cannot find Tension Compression Iteration Application.";
                    theRunWentWell = false;
                }
            }
            else
            {
                message = "No Tension Compression Analysis data present.";
                theRunWentWell = false;
            }

            return theRunWentWell;
        }

        public static bool RunTheLinearFeCases(string analysisPathAndName, string dataDirectory, ReadAndSplitFemFile readAndSplitFemFile, out string message)
        {
            bool theRunWentWell = true;

            message = string.Empty;

            // With no linear analysis requested, nothing is done and true is returned with an
            // empty message.
            if (readAndSplitFemFile.StandardLinearAnalysis)
            {
                TensionCompressionExternalApp sifToolExternalApp = new TensionCompressionExternalApp();

                if (sifToolExternalApp.GetSestraApplication())
                {
                    string modelFileFullNameInNewDir;
                    string sestraInputFileInNewDir;
                    string tensionCompressionControlInputFileInNewDir;

                    if (!PrepareModelAndControlData(analysisPathAndName, dataDirectory, readAndSplitFemFile, out modelFileFullNameInNewDir, out sestraInputFileInNewDir, out tensionCompressionControlInputFileInNewDir))
                    {
                        message = "Cannot copy model/input data to analysis folder.";
                        return false;
                    }

                    // The extra load file is copied into the analysis folder under the model's
                    // load file name, and the source in the data folder is then deleted.
                    if (!PrepareLinearLoadCaseData(analysisPathAndName, readAndSplitFemFile))
                    {
                        message = "Cannot copy load case data to analysis folder.";
                        return false;
                    }

                    string currentDirName = Directory.GetCurrentDirectory();
                    Directory.SetCurrentDirectory(analysisPathAndName);

                    // The current directory is restored before this early return as well as after
                    // clean-up, so callers see it unchanged on every non-throwing path.
                    if (!sifToolExternalApp.RunSestraApplication())
                    {
                        Directory.SetCurrentDirectory(currentDirName);
                        message = "Cannot start Sestra.";
                        return false;
                    }

                    // Results and listings are collected while the current directory is still the
                    // analysis folder. Every path used is absolute, so this does not depend on it.
                    MoveFirstResultData(analysisPathAndName, dataDirectory, readAndSplitFemFile);

                    CleanUpAnalysisFolder(analysisPathAndName, sestraInputFileInNewDir, modelFileFullNameInNewDir, tensionCompressionControlInputFileInNewDir);

                    Directory.SetCurrentDirectory(currentDirName);
                }
                else
                {
                    message = "Cannot find Sestra. Or the default version of Sestra does not implement Tension Compression.";
                    theRunWentWell = false;
                }
            }

            return theRunWentWell;
        }

        public static void SetDirectories(InterpretControlData controlData, out string analysisPathAndName, out string dataDirectory)
        {
            // Path.Combine returns FolderPath unchanged when it is rooted, and the current
            // directory when FolderPath is empty.
            dataDirectory = Path.Combine(Directory.GetCurrentDirectory(), controlData.FolderPath);

            analysisPathAndName = Path.Combine(dataDirectory, "TCAnalysis");
            // An existing analysis folder and anything left in it are reused. CopyIfNewer later
            // decides whether those leftover copies are replaced.
            if (!Directory.Exists(analysisPathAndName))
            {
                Directory.CreateDirectory(analysisPathAndName);
            }
        }

        public static bool SetFinalResultFileName(ReadAndSplitFemFile readAndSplitFemFile)
        {
            bool found = false;
            string folderPath = readAndSplitFemFile.FolderPath;
            string filePath = string.Empty;
            string middlePartOfName = string.Empty;

            if (readAndSplitFemFile.IsMerged)
            {
                middlePartOfName = "MRG_";
            }

            // Example: not merged, prefix "T", number "1" gives "TR1.SIN", searched for as
            // "TC_0TR1.SIN", "TC_1TR1.SIN" and so on.
            string theReminderOfTheFileName = middlePartOfName + readAndSplitFemFile.ModelPrefix + "R" + readAndSplitFemFile.ModelNumber + ".SIN";

            int max = 0;
            // max is the largest load case number, or 0 when there are none or all are negative.
            // This makes sure TC_0 from the linear run is always tried.
            foreach (int key in readAndSplitFemFile.LoadCases)
            {
                if (key > max)
                {
                    max = key;
                }
            }

            // The search stops at the lowest index whose file exists. Only that file becomes the
            // final result, and higher-numbered TC files stay in the folder.
            for (int i = 0; i <= max; i++)
            {
                filePath = "TC_" + i.ToString(CultureInfo.InvariantCulture) + theReminderOfTheFileName;
                if (File.Exists(Path.Combine(folderPath, filePath)))
                {
                    found = true;
                    break;
                }
            }

            if ((filePath != string.Empty) && (found))
            {
                string fromFileName = Path.Combine(folderPath, filePath);
                string toFileName = Path.Combine(folderPath, readAndSplitFemFile.ResultFileName);

                // An existing final result is kept as a single .BAK, replacing any older backup,
                // because File.Move will not overwrite.
                if (File.Exists(toFileName))
                {
                    string backupFileName = toFileName + ".BAK";
                    if (File.Exists(backupFileName))
                    {
                        File.Delete(backupFileName);
                    }

                    File.Move(toFileName, backupFileName);
                }

                File.Move(fromFileName, toFileName);

                return true;
            }

            return false;
        }

        private static void AppendRunTimeData(string dataDirectory, string analysisPathAndName, bool first, bool previousStepDone, string loadCaseIdentifier, string fileName, string fileAnalysisName)
        {
            string newFileName = Path.Combine(dataDirectory, fileName);
            string newFileAnalysisName = Path.Combine(analysisPathAndName, fileAnalysisName);

            // The target file is rotated to .BAK only on the first collected case when no earlier
            // step has already started it. This way linear-run output is kept and
            // tension/compression cases are appended after it.
            if (first && !previousStepDone)
            {
                if (File.Exists(newFileName))
                {
                    string backupFileName = newFileName + ".BAK";
                    if (File.Exists(backupFileName))
                    {
                        File.Delete(backupFileName);
                    }
                    File.Move(newFileName, backupFileName);
                }
            }

            // Each appended block is preceded by a blank line, a title naming the load case, and
            // another blank line, so the combined file can be split by case.
            string[] messageLine =
            {
                string.Empty,
                "Tension Compression load case " + loadCaseIdentifier,
                string.Empty
            };

            // The analysis folder file must exist here. It is read as ASCII, while AppendAllLines
            // writes the data folder file with its own default encoding.
            string[] linesToAppend = File.ReadAllLines(newFileAnalysisName, System.Text.Encoding.ASCII);

            File.AppendAllLines(newFileName, messageLine);
            File.AppendAllLines(newFileName, linesToAppend);
        }

        private static void CleanUpAnalysisFolder(string analysisPathAndName, string sestraInputFileInNewDir, string modelFileFullNameInNewDir, string tensionCompressionControlInputFileInNewDir)
        {
            if (Directory.Exists(analysisPathAndName))
            {
                // The kept model and input paths are built from the same analysisPathAndName, so
                // plain ordinal string equality matches GetFiles' entries. SIFTOOL.MLG is matched
                // by file name alone, ignoring case.
                foreach (string fName in Directory.GetFiles(analysisPathAndName))
                {
                    // I do not want to throw these files away.
                    if (fName == sestraInputFileInNewDir
                        || fName == modelFileFullNameInNewDir
                        || string.Equals(Path.GetFileName(fName), "SIFTOOL.MLG", StringComparison.OrdinalIgnoreCase)
                        || fName == tensionCompressionControlInputFileInNewDir)
                    {
                        continue;
                    }

                    File.Delete(fName);
                }
            }
        }

        private static bool CopyIfNewer(string newFile, string oldFile)
        {
            if (File.Exists(oldFile))
            {
                // A positive result means the source was written later than the copy already in
                // place.
                int isNewer = File.GetLastWriteTime(newFile).CompareTo(File.GetLastWriteTime(oldFile));

                // A newer source replaces the copy unless the copy is read-only, which makes the
                // method return false. An older or equally old source leaves the existing copy in
                // place and still returns true.
                if (isNewer > 0)
                {
                    FileInfo fi = new FileInfo(oldFile);
                    if (fi.IsReadOnly)
                    {
                        return false;
                    }

                    File.Delete(oldFile);
                }
            }

            // Reached with the target missing either from the start or because it was just
            // deleted, so File.Copy never meets an existing file.
            if (!File.Exists(oldFile))
            {
                File.Copy(newFile, oldFile);
            }

            return true;
        }

        private static string FolderPath(InterpretControlData interpretControlData)
        {
            if (!string.IsNullOrEmpty(interpretControlData.FolderPath))
            {
                return interpretControlData.FolderPath;
            }
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Overwrites the destination. False means only that the source was missing, in which case
        /// nothing is changed.
        /// </summary>
        private static bool MoveAlways(string source, string destination)
        {
            if (File.Exists(source))
            {
                if (File.Exists(destination))
                {
                    File.Delete(destination);
                }

                File.Move(source, destination);
            }
            else
            {
                return false;
            }

            return true;
        }

        private static void MoveFirstResultData(string analysisPathAndName, string dataDirectory, ReadAndSplitFemFile readAndSplitFemFile)
        {
            // The solver writes its result in the analysis folder under the bare model name. It is
            // moved to the data folder as TC_0, prefixed with MRG_ when merged, which is the
            // master name GetMasterFileAndSlaveResults expects.
            string resultFileName = "TC_0";
            string modelNameAndRNumber = readAndSplitFemFile.ModelPrefix + "R" + readAndSplitFemFile.ModelNumber + ".SIN";
            if (readAndSplitFemFile.IsMerged)
            {
                resultFileName = resultFileName + "MRG_" + modelNameAndRNumber;
            }
            else
            {
                resultFileName += modelNameAndRNumber;
            }

            string fileInAnalysisPath = Path.Combine(analysisPathAndName, modelNameAndRNumber);
            string fileInDataPath = Path.Combine(dataDirectory, resultFileName);
            MoveAlways(fileInAnalysisPath, fileInDataPath);

            // first true and previousStepDone false make the linear run rotate any existing
            // listing and monitor files in the data folder to .BAK. The monitor file is filled
            // from FOR007.
            AppendRunTimeData(dataDirectory, analysisPathAndName, true, false, "The linear cases", "SESTRA.LIS", "SESTRA.LIS");
            AppendRunTimeData(dataDirectory, analysisPathAndName, true, false, "The linear cases", "SESTRA.MNT", "FOR007");
        }

        private static bool PrepareLinearLoadCaseData(string analysisPathAndName, ReadAndSplitFemFile readAndSplitFemFile)
        {
            string newLoadFile = readAndSplitFemFile.AdditionalLoadFile.FullName;
            string oldLoadFileName = readAndSplitFemFile.LoadFileName;
            string oldLoadFile = Path.Combine(analysisPathAndName, oldLoadFileName);
            // A failed copy, due to a read-only newer target, leaves the source in the data
            // folder. Otherwise the source is deleted even when an existing copy was kept.
            if (!CopyIfNewer(newLoadFile, oldLoadFile))
            {
                return false;
            }

            if (File.Exists(newLoadFile))
            {
                File.Delete(newLoadFile);
            }

            return true;
        }

        private static bool PrepareModelAndControlData(string analysisPathAndName, string dataDirectory, ReadAndSplitFemFile readAndSplitFemFile, out string modelFileFullNameInNewDir, out string sestraInputFileInNewDir, out string tensionCompressionControlInputFileInNewDir)
        {
            string modelFileFullName = readAndSplitFemFile.TheOutputModelFile.TheFileInfo.FullName;
            modelFileFullNameInNewDir = Path.Combine(analysisPathAndName, readAndSplitFemFile.ModelFileName);

            // sestra.inp is required and makes preparation fail if it cannot be copied. tc.inp is
            // copied only when present in the data folder.
            string sestraInputFile = Path.Combine(dataDirectory, "sestra.inp");
            sestraInputFileInNewDir = Path.Combine(analysisPathAndName, "sestra.inp");

            string tensionCompressionControlInputFile = Path.Combine(dataDirectory, "tc.inp");
            tensionCompressionControlInputFileInNewDir = Path.Combine(analysisPathAndName, "tc.inp");

            if (!CopyIfNewer(modelFileFullName, modelFileFullNameInNewDir))
            {
                return false;
            }

            if (!CopyIfNewer(sestraInputFile, sestraInputFileInNewDir))
            {
                return false;
            }

            if ((File.Exists(tensionCompressionControlInputFile)) && !CopyIfNewer(tensionCompressionControlInputFile, tensionCompressionControlInputFileInNewDir))
            {
                return false;
            }
            return true;
        }

        private static bool SetUpLoadFile(string analysisPathAndName, ReadAndSplitFemFile readAndSplitFemFile, KeyValuePair<int, FileInfoAndSifWriter> kvp)
        {
            FileInfo fi = kvp.Value.TheFileInfo;
            string sourceFileName = fi.FullName;
            // Each split load file is renamed to the model's single load file name, which is the
            // name the external tools read in the analysis folder.
            string destinantionFileName = readAndSplitFemFile.LoadFileName;
            string destinationFile = Path.Combine(analysisPathAndName, destinantionFileName);

            if (!MoveAlways(sourceFileName, destinationFile))
            {
                return false;
            }

            return true;
        }

        private static void SetUpResultFile(string analysisPathAndName, string dataDirectory, ReadAndSplitFemFile readAndSplitFemFile, bool first, KeyValuePair<int, FileInfoAndSifWriter> kvp)
        {
            // Example: key 3, prefix "T", number "1", merged gives "TC_3MRG_TR1.SIN" in the data
            // folder.
            string resultFileName = "TC_" + kvp.Key.ToString(CultureInfo.InvariantCulture);
            string modelNameAndRNumber = readAndSplitFemFile.ModelPrefix + "R" + readAndSplitFemFile.ModelNumber + ".SIN";
            if (readAndSplitFemFile.IsMerged)
            {
                resultFileName = resultFileName + "MRG_" + modelNameAndRNumber;
            }
            else
            {
                resultFileName += modelNameAndRNumber;
            }

            string fileInDataPath = Path.Combine(dataDirectory, resultFileName);
            string fileInAnalysisPath = Path.Combine(analysisPathAndName, modelNameAndRNumber);
            MoveAlways(fileInAnalysisPath, fileInDataPath);

            // The two solver listings are appended after the linear run's output when a linear
            // analysis was done. The tension/compression listing passes false, so it is rotated on
            // the first collected case.
            AppendRunTimeData(dataDirectory, analysisPathAndName, first, readAndSplitFemFile.StandardLinearAnalysis, kvp.Key.ToString(CultureInfo.InvariantCulture), "SESTRA.LIS", "SESTRA.LIS");
            AppendRunTimeData(dataDirectory, analysisPathAndName, first, readAndSplitFemFile.StandardLinearAnalysis, kvp.Key.ToString(CultureInfo.InvariantCulture), "SESTRA.MNT", "FOR007");
            AppendRunTimeData(dataDirectory, analysisPathAndName, first, false, kvp.Key.ToString(CultureInfo.InvariantCulture), "TensionCompression.lis", "TensionCompression.lis");
        }
    }
}
