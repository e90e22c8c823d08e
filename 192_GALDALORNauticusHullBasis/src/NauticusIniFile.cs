using System;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Class for reading the NAUTICUS.INI file 
    /// </summary>
    public class NauticusIniFile
    {
        internal static string NauticusIniFileId = "NauticusIni";

        public static void WriteValue(string Section, string Key, string Value)
        {
            // Stored as "Section_Key" under the Nauticus ini id in user settings.
            UserSettings.TrySaveSetting(NauticusIniFileId, Section + "_" + Key, Value);
        }

        public static string ReadValue(string Section, string Key)
        {
            var findKey = Section + "_" + Key;

            // This key is always routed to ProfileDir so the user-specific fallback applies.
            if (findKey == "Pilot_ProfTab")
            {
                return HullPath.ProfileDir();
            }

            // The app config value of the same combined key acts as default when no user setting
            // exists.
            var defval = Misc.GetStringValueFromConfig(findKey, 
                string.Empty);
            return UserSettings.GetSetting(NauticusIniFileId, findKey, defval);            
        }

        /// <summary>
        /// No longer supported: the vessel id can no longer be taken from the ini file.
        /// </summary>
        public static string ReadVesselID()
        {
            // Always throws; callers must get the vessel id elsewhere.
            throw new ApplicationException("VesselID can no longer be taken from Nauticus.ini file!");
        }

        public static string ReadShipFilePath()
        {
            throw new ApplicationException("ShipFilePath can no longer be taken from Nauticus.ini file!");
        }

        /// <summary>
        /// Kept for compatibility; the selected vessel ID is no longer written to the Nauticus.ini file.
        /// </summary>
        /// <param name="selectedVesselId"></param>
        public static void UpdateSelectedVesselInNauticusIni(string selectedVesselId)
        {
        }
    }

}
