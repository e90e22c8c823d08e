/*
 * Finds a spreadsheet template for an analysis data file, copies it into a scratch folder and
 * starts Excel on the copy. Environment variables tell Excel where the data file and folders are.
 * The constructor loads the analysis and fixes the working and install folders. Open resolves the
 * template and calls MakeTempCopy, which uses the static _temporaryHullFiles folder set by
 * PrepareTemporaryHullFilesFolder. It then finds Excel and starts it, either on the isolated
 * desktop or in the normal way. HasChanges stores a filled-in copy in _anaCopy, which
 * AcceptChanges saves and adopts, so AcceptChanges does nothing until HasChanges has run.
 */
using System;
using System.Diagnostics;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.SpreadsheetLauncher;
using GALDALOR.Nauticus.Hull.SpreadsheetLauncher.Data_v1;
using GALDALOR.Nauticus.Hull.CsisModel;
using Microsoft.Win32;

namespace GALDALOR.Obrezo.Hull.SpreadsheetLauncher
{
    public class Launcher
    {
        /// <summary>
        /// WorkingDir becomes the data file's folder. Any exception from loading the analysis
        /// escapes the constructor, and Program counts it as a failed file.
        /// </summary>
        public Launcher(string datafile)
        {
            var file = new FileInfo(datafile);
            this.WorkingDir = file.DirectoryName;

            _file = file;
            _ana = AnalysisExtensions.Open(datafile);

            InstallDir = HullPath.InstallDir() ;
        }

        public string InstallDir { get; set; }
        public string WorkingDir { get; set; }

        public CsisShip Ship { get; set; }

        public bool TestMode { get; set; }

        public Process Open()
        {
            var p = new Process();

            string templateName;

            // The editor name of the analysis is the template's file name.
            templateName = _ana.Editor.Name;
            // Templates named with the "OBBEBEX_" prefix are stored on disk under "MELVENIX_", so the
            // name is changed before the lookup.
            templateName = templateName.Replace("OBBEBEX_", "MELVENIX_");
            // Search order is the working folder, then the install folder, then the install
            // folder's Spreadsheets subfolder. The first existing file wins.
            var spreadsheetPath = Path.Combine(WorkingDir, templateName);
            if (!File.Exists(spreadsheetPath))
                spreadsheetPath = Path.Combine(InstallDir, templateName);

            if (!File.Exists(spreadsheetPath))
                spreadsheetPath = Path.Combine(InstallDir, "Spreadsheets", templateName);

            if (!File.Exists(spreadsheetPath))
                throw new Exception("Can't find spreadsheet template '" + templateName + "'");

            // Excel always opens a copy, never the template. If copying fails, the template path
            // itself comes back.
            spreadsheetPath = MakeTempCopy(spreadsheetPath, this);

            UserSettings settings = new UserSettings();
 
            // The App Paths "Path" value is a folder, so EXCEL.EXE is appended unless the value
            // already ends with it in any case. For example, C:\Office becomes
            // C:\Office\EXCEL.EXE.
            string exeName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\excel.exe", "Path", "")?.ToString() ?? "";
            if (!String.IsNullOrEmpty(exeName) && !exeName.ToUpper().EndsWith("EXCEL.EXE"))
                exeName = Path.Combine(exeName, "EXCEL.EXE");

            if(!File.Exists(exeName))
            { 
                // The second attempt reads the key's default value and applies the same suffix
                // rule.
                exeName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\excel.exe", "", "")?.ToString() ?? "";
                if (!String.IsNullOrEmpty(exeName) && !exeName.ToUpper().EndsWith("EXCEL.EXE"))
                    exeName = Path.Combine(exeName, "EXCEL.EXE");
            }

            if (String.IsNullOrEmpty(exeName) || !File.Exists(exeName))
            {
                // The path saved in user settings is tried only when both registry lookups gave no
                // existing file.
                if (!string.IsNullOrEmpty(settings.ExcelPath))
                    exeName = settings.ExcelPath;
            }

            // In TestMode this branch throws instead of showing any UI.
            if (!File.Exists(exeName))
            {
                //failed automatic attempts to find excel
                if (TestMode)
                {
                    //no user interaction allowed
                    throw new Exception("Can't find MS Excel. Registry lookup and user settings both failed.");
                }


                // The saved path is cleared so a stale entry is not tried again on the next
                // launch.
                settings.ExcelPath = string.Empty;
                settings.Save();
                var result = MessageBox.Show("Couldn't find MS Excel on your system. Do you want to manually input the path to MS EXCEL", "Microsoft Excel needed to continue", MessageBoxButtons.YesNo);

                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    using (OpenFileDialog ofd = new OpenFileDialog())
                    {
                        string let = Path.GetDirectoryName(exeName);
                        // The dialog starts in the folder of the failed path if that folder
                        // exists, otherwise in C:\.
                        ofd.InitialDirectory = (string.IsNullOrEmpty(let) || let.Length <= 0 || !Directory.Exists(let)) ? @"C:\" : let;
                        ofd.Filter = "MS Excel|EXCEL.EXE";
                        ofd.RestoreDirectory = true;

                        if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            exeName = ofd.FileName;
                        }
                    }
                }
            }

            // Reached with a missing file when the user answers No or cancels the dialog.
            if (!File.Exists(exeName))
            {
                throw new Exception("Can't find MS Excel '" + exeName + "'");
            }

            // The spreadsheet path is quoted in the arguments so that spaces in it survive.
            p.StartInfo.FileName = exeName;

            //  Specify StartInfo properties
            p.StartInfo.Arguments = "/x \"" + spreadsheetPath + "\"";

            p.StartInfo.WorkingDirectory = this.WorkingDir;
            
            // Must be false for EnvironmentVariables to apply to the started process.
            p.StartInfo.UseShellExecute = false;

            // These variables are how the spreadsheet receives the data file name, its full path,
            // the data folder and the install folder.
            p.StartInfo.EnvironmentVariables.Add("nhDataFile", _file.Name);
            p.StartInfo.EnvironmentVariables.Add("nhDataFullName", _file.FullName);
            p.StartInfo.EnvironmentVariables.Add("nhDataDirectory", WorkingDir);
            p.StartInfo.EnvironmentVariables.Add("nhInstallDir", InstallDir);
            if (TestMode)
            {
                p.StartInfo.EnvironmentVariables.Add("HullSpreadsheetMode", "Testing");
            }


            // A working folder that already ends in TempModel is used as is. Otherwise TempModel
            // is added, so C:\Ships\A becomes C:\Ships\A\TempModel. The folder is not created
            // here.
            if (WorkingDir.EndsWith("TempModel"))
            {
                //the special vessel folder is pretty same as the working folder.
                p.StartInfo.EnvironmentVariables.Add("nhSpecialVesselFolder", WorkingDir);
            }
            else
            {
                //i don't know if the special vessel folder makes much sense, but let's put it where the presumably existing and user-accessable directory is. 
                p.StartInfo.EnvironmentVariables.Add("nhSpecialVesselFolder",  Path.Combine(WorkingDir, "TempModel"));
            }

            try
            {
                // InstallDir is added to Path only if Path does not already contain it, for
                // example "C:\Windows" becomes "C:\Windows;C:\Hull". A failure here is only
                // logged, and the launch continues.
                if (p.StartInfo.EnvironmentVariables.ContainsKey("Path"))
                {
                    string path = p.StartInfo.EnvironmentVariables["Path"];
                    if(!path.Contains(InstallDir))
                    {
                        path = path + ";" + InstallDir;
                        p.StartInfo.EnvironmentVariables["Path"] = path;
                    }
                }
                    
            }
            catch(Exception ex)
            {
               LogService.Error("Fail to set environment Path.", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            if (TestMode) {
                // Quiet start needs both TestMode and SpreadsheetTestQuiet set to TRUE in any
                // case. If the isolated start throws, the error is logged and the normal Start
                // below runs.
                if (System.Environment.GetEnvironmentVariable("SpreadsheetTestQuiet")?.ToUpper() == "TRUE")
                {
                    try
                    {
                        var res = IsolatedDesktopProcess.Start(p.StartInfo);
                        // p only carried StartInfo. The process returned here is the one from
                        // IsolatedDesktopProcess.
                        p.Dispose();

                        //success! let's save the path in the settings file in case it's faster to find the next time. 
                        if (string.IsNullOrEmpty(settings.ExcelPath) || settings.ExcelPath != exeName)
                        {
                            // The Excel path that worked is saved only when it differs from the
                            // stored one.
                            settings.ExcelPath = exeName;
                            settings.Save();
                        }

                        return res;
                    }
                    catch (Exception ex)
                    {
                        LogService.Error("Failed to start Excel on isolated desktop, falling back to normal start.", System.Reflection.MethodBase.GetCurrentMethod(), ex);
                    }
                }
            }

            // When Start reports no new process, the method logs and returns null without saving
            // the Excel path.
            if (p.Start())//returns false if no new process is being made and is reusing an existing one. No idea how that makes any sense.
            {
                //success! let's save the path in the settings file in case it's faster to find the next time. 
                if (string.IsNullOrEmpty(settings.ExcelPath) || settings.ExcelPath != exeName)
                {
                    settings.ExcelPath = exeName;
                    settings.Save();
                }

                return p;
            }
            
            
            LogService.Error("Failed to start Excel.");
            // Callers get null here instead of an exception.
            return null;
        }

        /// <summary>
        /// The base folder is the TrustedDocuments variable, then Documents\TrustedDocuments, then
        /// the temp folder. Directory.Exists(null) is false, so an unset variable falls through.
        /// </summary>
        public static void PrepareTemporaryHullFilesFolder()
        {
            try
            {
                string td = System.Environment.GetEnvironmentVariable("TrustedDocuments");
                if (!Directory.Exists(td))
                {
                    td = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), @"TrustedDocuments");
                    if (!Directory.Exists(td))
                    {
                        td = Path.GetTempPath();
                    }
                }
                _temporaryHullFiles = new System.IO.DirectoryInfo(Path.Combine(td, "TemporaryHullFiles"));
                // A newly created folder is empty, so there is nothing to clean.
                if (!_temporaryHullFiles.Exists)
                {
                    _temporaryHullFiles.Create();
                    return;
                }
                // Only files are deleted, and subfolders stay. A file that cannot be deleted, for
                // example one still open in Excel, is skipped silently.
                foreach (var item in _temporaryHullFiles.GetFiles())
                {
                    try
                    {
                        item.Delete();
                    }
                    catch
                    {
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // On failure _temporaryHullFiles keeps whatever value it already had, possibly
                // null.
                LogService.Error("Fail to clean temporary hull files. ", System.Reflection.MethodBase.GetCurrentMethod(), ex);
                return;
            }
        }

        /// <summary>
        /// In TestMode the folder is not prepared here, so the method relies on an earlier
        /// PrepareTemporaryHullFilesFolder call. If none ran, the error is logged and the template
        /// path is returned.
        /// </summary>
        private static string MakeTempCopy(string spreadsheetPath, Launcher instance)
        {
            var s = spreadsheetPath;
            try
            {
                if (!instance.TestMode)
                    PrepareTemporaryHullFilesFolder();
                string path;
                if (instance.TestMode)
                {
                    // A GUID suffix gives each test copy a unique name without probing, for
                    // example report_<guid>.xlsm.
                    path = Path.Combine(_temporaryHullFiles.FullName, Path.GetFileNameWithoutExtension(spreadsheetPath) + "_" + Guid.NewGuid().ToString() + Path.GetExtension(spreadsheetPath));
                }
                else
                {
                    // Outside TestMode the plain name is tried first, then numbered names:
                    // report.xlsm, report1.xlsm, report2.xlsm, and so on, until one is free.
                    path = Path.Combine(_temporaryHullFiles.FullName, Path.GetFileName(spreadsheetPath));
                    int nextSuffix = 1;
                    while (File.Exists(path))
                    {
                        string folder = _temporaryHullFiles.FullName;
                        string baseName = Path.GetFileNameWithoutExtension(spreadsheetPath);
                        int suffix = nextSuffix;
                        nextSuffix = suffix + 1;
                        path = Path.Combine(folder, string.Concat(baseName, suffix.ToString(), Path.GetExtension(spreadsheetPath)));
                    }
                }
                // File.Copy does not overwrite, which is why a free name was chosen first.
                File.Copy(spreadsheetPath, path);
                FileInfo fileInfo = new FileInfo(path);
                // A read-only flag copied from the template is cleared so that Excel can save the
                // copy.
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                }
                s = fileInfo.FullName;
            }
            catch (Exception ex)
            {
                LogService.Error("Fail to make temporary copy of spreadsheet. ", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
            return s;
        }

        /// <summary>
        /// Each call replaces _anaCopy with a fresh copy of _ana. When Ship is set, the copy is
        /// filled with its ship data, frame table and compartments. IsEqual writes the differences
        /// into sb, and they are returned through diffStr.
        /// </summary>
        public bool HasChanges(out string diffStr)
        {
            diffStr = string.Empty;
            _anaCopy = _ana.Copy();
            if(Ship != null)
            {
                _anaCopy.FillInShipData(Ship.ShipData);
                _anaCopy.FillInFrameTable(Ship.FrameTable);
                _anaCopy.FillInCompInfo(Ship.CompAndLoads);
            }
                
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (_anaCopy.IsEqual(_ana, sb))
            {
                return false;
            }
            
            diffStr = sb.ToString();
            return true;
        }

        public void AcceptChanges()
        {
            if (_anaCopy != null)
            {
                // Creates ExecutionInfo when it is missing so the status can be set.
                if (_anaCopy.ExecutionInfo == null)
                {
                    _anaCopy.ExecutionInfo = new XLAnalysisExecutionInfo();
                }
                // Marks the saved analysis as outdated and stamps the current version before it
                // overwrites the data file.
                _anaCopy.ExecutionInfo.Status = "Outdated";
                UpdateVersion(_anaCopy);
                _anaCopy.Save(_file.FullName);
                // After this, later HasChanges calls compare against the accepted copy.
                _ana = _anaCopy;
            }
        }

        /// <summary>
        /// Returns whether the version changed. AcceptChanges ignores the result.
        /// </summary>
        private bool UpdateVersion(XLAnalysis ana)
        {
            var ver = VerNum.HullVerName();
            if (ana.Executer.NHversion != ver)
            {
                ana.Executer.NHversion = ver;
                return true;
            }
            return false;
        }
        private readonly FileInfo _file;
        private XLAnalysis _ana;
        private XLAnalysis _anaCopy;

        /// <summary>
        /// Static, so all Launcher instances share the one scratch folder.
        /// </summary>
        private static System.IO.DirectoryInfo _temporaryHullFiles;

    }
}
