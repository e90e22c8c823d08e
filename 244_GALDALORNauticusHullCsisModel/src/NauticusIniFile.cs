using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;


namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Stellt Funktionen zum Lesen und Schreiben von INI-Daten an beliebige Freie auf dem Datenträger zur Verfügung. 
    /// </summary>
    internal class NauticusIniFile
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section,
                string key,
                string val,
                string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section,
                string key,
                string def,
                StringBuilder retVal,
                int size,
                string filePath);


        /// <summary>
        /// Returns full path to Nauticus.ini file
        /// </summary>
        private static string NauticusIniPath
        {
            get
            {
                // The settings file lives directly in the Windows folder, so every user and module
                // on the machine reads the same copy.
                string filePath = Environment.ExpandEnvironmentVariables("%WinDir%");
                if (!filePath.EndsWith("\\")) filePath += "\\";
                filePath += "Nauticus.ini";
                return filePath;
            }
        }



        /// <summary>
        /// Writes Ini file entry
        /// </summary>
        /// <param name="Section">
        /// Section
        /// </param>
        /// <param name="Key">
        /// Key name
        /// </param>
        /// <param name="Value">
        /// Key value
        /// </param>
        public static void WriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, NauticusIniPath);
        }



        /// <summary>
        /// Reads Ini-value
        /// </summary>
        /// <param name="Section">
        /// Section
        /// </param>
        /// <param name="Key">
        /// Key name
        /// </param>
        /// <returns>
        /// Ini file value
        /// </returns>
        public static string ReadValue(string Section, string Key)
        {
            // Values longer than 254 characters come back cut short, since the API keeps one place
            // of the 255 for the terminating null.
            StringBuilder sb = new StringBuilder(255);
            // A missing section or key yields the empty default, so callers get "" rather than
            // null and can test Length safely.
            GetPrivateProfileString
            (Section, Key, "", sb, 255, NauticusIniPath);

            return sb.ToString();
        }


        /// <summary>
        /// Rewrites every module's model path so all tools open the selected vessel's folders; each
        /// path is the ship folder plus the vessel id plus the module name.
        /// </summary>
        public static void UpdateSelectedVesselInNauticusIni(String selectedVesselId)
        {
            String vesselDirPath;

            // If no ship folder is set this yields just the id and a separator, for example "V1\",
            // a relative path.
            vesselDirPath = ReadValue("Project Manager", "ShipDirPath");
            if (!vesselDirPath.EndsWith("\\")) vesselDirPath += "\\"; 
            // Ends with a separator so module names can be appended directly, for example
            // "C:\Ships\" + "V1" gives "C:\Ships\V1\".
            vesselDirPath += selectedVesselId + "\\" ;


            String localVesselDirPath = ReadValue("Project Manager", "LocalShipDirPath");
            // An empty local folder setting means no local profile is used, and the shared ship
            // folder is used for everything.
            if (localVesselDirPath.Length > 0)
            {
                if (!localVesselDirPath.EndsWith("\\")) localVesselDirPath += "\\";
                localVesselDirPath += selectedVesselId + "\\";
            }
            // Only the local vessel folder is created here; the shared vessel folder and the
            // module subfolders are expected to exist already.
            if (localVesselDirPath.Length > 0 && !Directory.Exists(localVesselDirPath)) Directory.CreateDirectory(localVesselDirPath);

            // Has no trailing separator, unlike LastPWDir, which keeps one.
            String vesselPartsDirPath = vesselDirPath + "Parts" ;
                                    

            // General
            WriteValue("Ship Info", "ShipFilePath", vesselDirPath);
            WriteValue("General", "Ship", selectedVesselId);
            WriteValue("General", "PartsPath", vesselPartsDirPath);

            // Update all ...\Module Id\
            WriteValue("Rudder", "PM-ModelPath", vesselDirPath + "Rudder");

            // Update all ...\Module Id\
            WriteValue("Fatigue", "PM-ModelPath", vesselDirPath + "Fatigue");

            // Update all ...\Module Id\
            WriteValue("Cross Sections", "PM-ModelPath", vesselDirPath + "Cross Sections");

            // Update all ...\Module Id\
            WriteValue("Pilot", "PM-ModelPath", vesselDirPath + "SectSca");

            // Uses the latest file
            WriteValue("MELVENIXClass", "PM-ModelPath", vesselDirPath + "Modeller");

            // Update all ...\Module Id\
            WriteValue("HullCap", "PM-ModelPath", vesselDirPath + "HullCap");

            WriteValue("LCC", "PM-ModelPath", vesselDirPath + "LCC");

            // Update all ...\Module Id\
            WriteValue("Rule Check xl", "PM-ModelPath", vesselDirPath + "Rule Check xl");

            // Update all ...\Module Id\
            WriteValue("3D-Beam", "PM-ModelPath", vesselDirPath + "3D-Beam");

            // Unlike the model paths, this directory entry keeps a trailing separator.
            WriteValue("Pilot", "LastPWDir", vesselDirPath + "SectSca\\");

           
            // When LocalProfile is used hard code the pararameters
            if (localVesselDirPath.Length > 0)
            {
                // Only the Sesam path moves to the local folder when a local profile is set; every
                // other module keeps the shared path.
                WriteValue("Sesam", "PM-ModelPath", localVesselDirPath + "Sesam");
            }
            else
            {
                WriteValue("Sesam", "PM-ModelPath", vesselDirPath + "Sesam");
            }
        }
    };
}
