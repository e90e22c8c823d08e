using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Static helpers only; the special vessel folder table is process-wide static state shared by
    /// every caller.
    /// </summary>
    public struct HullPath
    {

        /// <summary>
        /// Maps a vessel id to a folder that overrides the default ShipDir location; values always
        /// end with a backslash.
        /// </summary>
        private static readonly Dictionary<string, string> SpecialVesselFolders = new Dictionary<string, string>();

        public static void SpecialVesselFolder_Remove(string vesselId)
        {
            SpecialVesselFolders.Remove(vesselId);
        }

        public static void SpecialVesselFolder_Add(string vesselId, string vesselFolder)
        {
            // A trailing backslash is added so stored folders compare and combine the same
            // whatever form the caller passed.
            string vfolder = vesselFolder.EndsWith("\\") ? vesselFolder : vesselFolder + "\\";

            // Adding an id that is already registered replaces its folder instead of throwing.
            if (SpecialVesselFolders.ContainsKey(vesselId))
            {
                SpecialVesselFolders[vesselId] = vfolder;
            }
            else
            {
                SpecialVesselFolders.Add(vesselId, vfolder);
            }
        }

        public static void SpecialVesselFolder_Clear()
        {
            SpecialVesselFolders.Clear();
        }

        public static bool SpecialVesselFolder_IsDefined(string vesselId)
        {
            return SpecialVesselFolders.ContainsKey(vesselId);
        }

        /// <summary>
        /// Returns the ProfTab directory for the current user.
        /// </summary>
        /// <returns>Directory path</returns>
        public static string ProfileDir()
        {
            // Default ProfTab (Data folder under the install dir)
            string defaultProfTab = Path.Combine(InstallDir(), @"Data\");

            // Always read the Pilot_ProfTab value with this helper - to get perhaps user specific backup.
            const string section = "Pilot_ProfTab";

            // The config value (or the default ProfTab path) is the default for the user setting
            // Pilot_ProfTab.
            string key = Misc.GetStringValueFromConfig("ProfTab", defaultProfTab);

            string selectedProfileDir = UserSettings.GetSetting(NauticusIniFile.NauticusIniFileId, section, key);
            // An empty or missing user setting falls back to the Data folder under the install
            // dir.
            if (string.IsNullOrEmpty(selectedProfileDir))
            {
                return defaultProfTab;
            }

            return selectedProfileDir;
        }

        /// <summary>
        /// Returns the directory containing all vessels.
        /// </summary>
        public static string ShipDir()
        {
            // The rule editor and the 64-bit project read the vessel root from the ini settings;
            // every other running type gets the value stored by SetShipDir, empty until it is set.
            if (IsRuleEditor || Misc.ProjectRunningType == EnumMiscProjectRunningType.NauticusHullProject64)
            {
                return NauticusIniFile.ReadValue("Project Manager", "ShipDirPath");
            }
            else
            {
                // This check is always true in this branch, so Trace.Fail fires whenever the else
                // branch runs.
                if (Misc.ProjectRunningType != EnumMiscProjectRunningType.NauticusHullProject64)
                    Trace.Fail("ShipDir should not be used in V20");

                return _setShipDir_NauticusHullProject64;
            }
        }

        /// <summary>
        /// Returns the directory containing all vessels locally.
        /// Falls back to ShipDir() when no local directory is defined.
        /// </summary>
        public static string ShipDirLocal()
        {
            if (IsRuleEditor || Misc.ProjectRunningType == EnumMiscProjectRunningType.NauticusHullProject64)
            {
                var shipDirPathLocal = NauticusIniFile.ReadValue("Project Manager", "ShipDirPathLocal");
                // A blank local path falls back to ShipDir(), so callers always get the shared
                // folder when no local one is configured.
                return string.IsNullOrWhiteSpace(shipDirPathLocal) ? ShipDir() : shipDirPathLocal;
            }
            else
            {
                if (Misc.ProjectRunningType != EnumMiscProjectRunningType.NauticusHullProject64)
                    Trace.Fail("ShipDirLocal should not be used in V20");

                return string.IsNullOrWhiteSpace(_setShipDirLocal_NauticusHullProject64) ? ShipDir() : _setShipDirLocal_NauticusHullProject64;
            }
        }

        /// <summary>
        /// Holds the path given to SetShipDir; ShipDir returns it only outside rule editor and
        /// 64-bit project mode.
        /// </summary>
        private static string _setShipDir_NauticusHullProject64 = string.Empty;
        public static void SetShipDir(string newPath)
        {
            if (Misc.ProjectRunningType != EnumMiscProjectRunningType.NauticusHullProject64)
                Trace.Fail("SetShipDir to nauticus.ini can't be used in V20");

            _setShipDir_NauticusHullProject64 = newPath;
        }

        private static string _setShipDirLocal_NauticusHullProject64 = string.Empty;
        public static void SetShipDirLocal(string newPath)
        {
            if (Misc.ProjectRunningType != EnumMiscProjectRunningType.NauticusHullProject64)
                Trace.Fail("SetShipDirLocal to nauticus.ini can't be used in V20");

            _setShipDirLocal_NauticusHullProject64 = newPath;
        }

        static bool? isRuleEditor;

        private static bool IsRuleEditor
        {
            get
            {
                // The application name is read once and cached for the process lifetime.
                if (!isRuleEditor.HasValue)
                {
                    var appName = AppDomain.CurrentDomain.SetupInformation.ApplicationName;
                    isRuleEditor = appName.Contains("RuleEditor");
                }

                return isRuleEditor.Value;
            }
        }

        /// <summary>
        /// Returns the directory of the specified vessel.
        /// This is normaly just the vessel id beneath the ShipDir folder, but may be overridden or registered by the methods SpecialVesselFolder_...() eg. in 1D.
        /// </summary>
        /// <param name="vesselId">Vessel Id</param>
        public static string VesselDir(string vesselId)
        {
            // A registered special folder wins over the default ShipDir\vesselId location.
            if (SpecialVesselFolders.ContainsKey(vesselId))
            {
                return SpecialVesselFolders[vesselId];
            }
            return Path.Combine(ShipDir(), vesselId);
        }
        /// <summary>
        /// vessel/name/report folder
        /// </summary>
        /// <param name="vesselId">Vessel Id</param>
        public static string ReportDir(string vesselId)
        {
            if (SpecialVesselFolders.ContainsKey(vesselId))
            {
                return Path.Combine(SpecialVesselFolders[vesselId], "Report");
            }
            
            // Reports go under the local vessel root, unlike VesselDir which uses ShipDir; with no
            // local root both are the same.
            return Path.Combine(Path.Combine(ShipDirLocal(), vesselId), "Report");
        }
        /// <summary>
        /// Fatigue output HDF5 file
        /// </summary>
        public static string DefaultH5ReportFile(string vesselId)
        {
            return Path.Combine(ReportDir(vesselId), "Results.h5");
        }
        /// <summary>
        /// Template report files
        /// </summary>
        public static string ReportTemplateDir()
        {
            return Path.Combine(InstallDir(), @"RuleBase\MELVENIX\ReportTemplates\Fatigue");
        }

        public static string CsisDir(string vesselId)
        {
            return Path.Combine(VesselDir(vesselId), "CSIS");
        }

        /// <summary>
        /// Provide the directory used for the rulebase (should contain the rulebase).
        /// </summary>
        public static string RuleBaseParentDir()
        {
            /*
             * If you don't override this value, rulebase is taken from the hull installation location.
             * Developers sometimes want to take the rulebase from another location.
             * If the Common/RuleBaseParentDir setting is set and contains a rulebase folder, that value is used.
             */

            string override_RuleBaseParentDir = UserSettings.GetSetting("Common", "RuleBaseParentDir", "");

            // The override is used only if it holds a "rulebase" subfolder; otherwise the install
            // dir is used.
            if (override_RuleBaseParentDir != "")
            {
                bool exists = Directory.Exists(Path.Combine(override_RuleBaseParentDir, "rulebase"));

                if (exists)
                {
                    return override_RuleBaseParentDir;
                }
            }
            
            return InstallDir();
        }
        /// <summary>
        /// Hull installation location
        /// </summary>
        /// <returns>The directory where nauticus is installed (no tailing '\')</returns>
        public static string InstallDir()
        {
            // Falls back to the current directory if the assembly location can't be read.
            try
            {
                var locationInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
                var executingAssemblyDirectory = locationInfo.DirectoryName;
                return executingAssemblyDirectory;
            }
            catch
            {
                return Environment.CurrentDirectory;
            }
        }

        /// <summary>
        /// Installation directory of the Classic Version            
        /// </summary>
        /// <returns>String: The installation dir or an empty string</returns>
        public static string InstallDirClassic()
        {
            // Get the installation DIR form the Registry...
            // if more than one installations exists, take the newest one!
            // ...and return it.
            string keyname = null;
            string[] keynames = Misc.GetRegSubKeyNamesHKLM(@"SOFTWARE\Wow6432Node\GALDALOR\NauticusHull");
            // With a single subkey it is taken without checking date or executable.
            if (keynames.Length == 1)
            {
                keyname = keynames[0];
            }
            else if (keynames.Length > 1)
            {
                // More than one installations exists
                // Search the latest installation with an existing executable
                DateTime latestDate = DateTime.MinValue;
                foreach (var kn in keynames)
                {
                    var keypath = string.Format(@"{0}\{1}", @"SOFTWARE\Wow6432Node\GALDALOR\NauticusHull", kn);
                    DateTime dti;
                    string dtiStr = Misc.GetRegValueHKLM(keypath, "DateTimeInstalled");
                    // Only entries whose date parses as "yyyy.MM.dd HH:mm" and is later than the
                    // best so far are considered, e.g. "2020.03.01 14:05" beats "2019.12.31
                    // 23:59".
                    if (DateTime.TryParseExact(dtiStr, 
                        "yyyy.MM.dd HH:mm", 
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeLocal, 
                        out dti) 
                        && dti > latestDate)
                    {
                        // Check if the installation contains the executable
                        string exepath = Misc.GetRegValueHKLM(keypath, "ExeFilePath");
                        // An entry counts only if its executable still exists, so a newer but
                        // removed install is skipped.
                        if (File.Exists(exepath))
                        {
                            latestDate = dti;
                            keyname = kn;
                        }
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(keyname))
            {
                var insPath = Misc.GetRegValueHKLM(
                    string.Format(@"{0}\{1}", @"SOFTWARE\Wow6432Node\GALDALOR\NauticusHull", keyname),
                    "InstallDir");

                // Test for the directory
                if (!string.IsNullOrWhiteSpace(insPath) &&
                    Directory.Exists(insPath))
                {
                    return insPath;
                }
            }
            // Empty when no entry qualifies or its InstallDir doesn't exist on disk.
            return string.Empty;
        }

        /// <summary>
        /// Checks if the NauticusHull Classic is installed
        /// (if the installation directory exists)
        /// </summary>
        /// <returns>True if the installation is there</returns>
        public static bool IsClassicInstalled()
        {
            try
            {
                string instDir = InstallDirClassic();
                // Requires both the directory and the explorer executable; any exception gives
                // false.
                if (Directory.Exists(instDir) && 
                    File.Exists(Path.Combine(instDir, "GALDALOR.BRIX.Explorer.exe")))
                    return true;
            }
            catch
            {}
            return false;
        }

        /// <summary>
        /// Return the last install date from Registry
        ///  - in the MachineKey 
        /// Compare date to elements in registry to find the newest installation
        /// </summary>
        /// <returns>The last installation date</returns>
        public static DateTime InstallDate()
        {
            // Returns DateTime.MinValue when no subkey holds a parseable date.
            DateTime latestDTI = DateTime.MinValue;
            // Reads the non-Wow6432Node key, unlike InstallDirClassic.
            string[] keynames = Misc.GetRegSubKeyNamesHKLM(@"SOFTWARE\GALDALOR\NauticusHull");
            foreach (string kn in keynames)
            {
                try
                {
                    string dtiStr =
                        Misc.GetRegValueHKLM(
                            @"SOFTWARE\GALDALOR\NauticusHull\" + kn, "DateTimeInstalled");
                    DateTime dti;
                    if (!string.IsNullOrWhiteSpace(dtiStr) &&
                        !(dtiStr.Trim() == "") &&
                        DateTime.TryParseExact(
                            dtiStr,
                            "yyyy.MM.dd HH:mm",
                            CultureInfo.InvariantCulture, 
                            DateTimeStyles.AssumeLocal,
                            out dti))
                    {
                        // only recent dates count
                        if (dti > latestDTI) latestDTI = dti;
                    }
                }
                catch
                {}
            }

            return latestDTI;
        }

        /// <summary>
        /// To handle the case that a path is passed with incorrect case (e.g. Ship\rulebase instead of ship\Rulebase)
        /// </summary>
        /// <param name="path">path to be corrected</param>
        public static string GetCorrectCaseForDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    DirectoryInfo info = new DirectoryInfo(path);
                    // Paths that don't exist are returned unchanged.
                    if (!info.Exists)
                    {
                        return path;
                    }

                    info = info.Root;

                    // parts[0] is the drive, already matched by Root, so the walk starts at index
                    // 1.
                    string[] parts = path.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < parts.Length; ++i)
                    {
                        var dirs = info.GetDirectories(parts[i]);
                        // Anything other than exactly one match (wildcards, none) returns the
                        // input as given.
                        if (dirs.Length == 1)
                        {
                            info = dirs[0];
                        }
                        else
                        {
                            return path;
                        }
                    }
                    return info.FullName;
                }
                catch { }
            }

            return path;
        }

        /// <summary>
        /// for hull user specific configurations. Use this method to get a location that is writable also in program files folder.
        /// </summary>
        public static string AppDataUserHullConfigPath()
        {
            // Creates %APPDATA%\MELVENIX\HullConfig on demand so the result always exists.
            var root = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (!root.Exists)
            {
                root.Create();
            }
            string config = Path.Combine(root.FullName, "MELVENIX", "HullConfig");
            DirectoryInfo proj = new DirectoryInfo(config);
            if (!proj.Exists)
            {
                proj.Create();
            }
            return config;
        }

        /// <summary>
        /// parses source and replaces environment variables within it
        /// </summary>
        /// <param name="source">path with variables</param>
        /// <returns>collapsed path</returns>
        public static string GetRealPath(string source)
        {
            int idx = 0;
            bool exit = false;
            System.Collections.ArrayList occurances = new System.Collections.ArrayList();

            do
            {
                // Collects every '%' position; they are paired in order as start and end
                // delimiters.
                int nfound = source.IndexOf("%", idx);
                if (nfound >= 0)
                {
                    idx = nfound + 1;
                    occurances.Add(nfound);
                }
                else
                {
                    exit = true;
                }
            } while (!exit);

            string realPath = source;
            // idx advances twice per pass; an unpaired trailing '%' is left in the string.
            for (idx = 0; idx < occurances.Count - 1; idx++)
            {
                int start = (int)occurances[idx]; //start occurance
                int end = (int)occurances[++idx]; //end occurance
                string variableWithDelimiters = source.Substring(start, end - start + 1);
                string variable = GetVariable(variableWithDelimiters.Trim('%'));
                // Replace hits every occurrence of the token, so a repeated variable is
                // substituted once for all.
                realPath = realPath.Replace(variableWithDelimiters, variable);
            }

            return realPath;
        }

        /// <summary>
        /// Used by GetRealPath	for substituting environment variables with the actual value
        /// </summary>
        /// <param name="code">Environment variable</param>
        /// <returns>A string with the equivalent to an env variable</returns>
        public static string GetVariable(string code)
        {
            // App config values take precedence over environment variables of the same name.
            string value = Misc.GetStringValueFromConfig(code, "");
            if (value == "")
            {
                value = Environment.GetEnvironmentVariable(code);
            }
            // An unknown variable becomes "." so the path still resolves relative to the current
            // directory.
            if (value == null)
            {
                value = ".";
            }
            return value;
        }

        /// <summary>
        /// Creates the vessel subdirectories defined in Hull.exe.Config
        /// </summary>
        public static bool CreateSubDirectoriesForVessel(string vesselId)
        {
            // Any failure is traced and reported as false rather than thrown.
            bool OK = true;
            try
            {
                string vesseldir = VesselDir(vesselId);

                if (!Directory.Exists(vesseldir))
                {
                    Directory.CreateDirectory(vesseldir);
                }
                MakeHullSubDirectories(vesseldir);
            }
            catch (System.Exception exc)
            {
                Trace.WriteLine(exc);
                OK = false;
            }
            return OK;
        }

        /// <summary>
        /// Gets the vessel id from the file path.
        /// Please, do not use it in non-rule-editor mode.
        /// </summary>
        /// <remarks>
        /// works for vessel folder structure and for non-vessel foldere structures i.e. models/shipdataset.xml
        /// </remarks>
        public static string ExtractVesselIdFromPath(string rootedPath)
        {
            // The segment after "Vessels" is the vessel id, e.g. C:\Data\Vessels\V123\Model\a.xml
            // gives "V123".
            if (rootedPath.Contains(@"\Vessels\"))
            {
                var parts = rootedPath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // The loop stops one short of the end so parts[i + 1] is always in range.
                for (int i = 1; i < parts.Length - 1; i++)
                {
                    if (parts[i] == "Vessels")
                    {
                        return parts[i + 1];
                    }
                }
            }

            // Without a Vessels segment the id is taken from known folder layouts, relative to the
            // file's folder.
            var dir = new FileInfo(rootedPath).Directory;
            if (dir.Exists)
            {
                if (dir.Name == "TempModel")
                {
                    // TempModel sits under RuleCheckAnalyses or DrawingCheck, one level deeper,
                    // hence three parents.
                    if (dir.Parent.Name == "RuleCheckAnalyses" || dir.Parent.Name == "DrawingCheck")
                        return dir.Parent.Parent.Parent.Name;
                }
                else if (dir.Name == "RuleCheckAnalyses" || dir.Name == "DrawingCheck")
                {
                    return dir.Parent.Parent.Name;
                }
                else if (dir.GetDirectories("ShipData").Length == 1 && dir.GetDirectories("CompAndLoads").Length == 1)
                {
                    return dir.Parent.Name;
                }
            }

            // Empty when no layout matches or the folder doesn't exist.
            return string.Empty;
        }

        private static void MakeHullSubDirectories(string vesseldir)
        {
            // The config value is a semicolon list; blank entries and surrounding spaces are
            // ignored.
            string defdirs = Misc.GetStringValueFromConfig("CreateVesselSubDirectories",
                "Pilot; Fatigue; Sesam; CrossSections; Rudder; 3D-Beam; Scripts; Graphics; Report; SectSca"
                );
            string[] defarr = defdirs.Split(new char[] { ';' });
            foreach (var element in defarr)
            {
                string folder = element.Trim();
                if (folder.Length > 0)
                {
                    string dir = Path.Combine(vesseldir, folder);
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                }
            }
        }
    }
}
