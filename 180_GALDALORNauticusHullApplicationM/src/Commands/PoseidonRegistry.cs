using Microsoft.Win32;
using System;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Commands
{
    /// <summary>
    /// Reads Poseidon settings from the current user's registry hive only. Machine-wide settings
    /// are not consulted.
    /// </summary>
    public class PoseidonRegistry
    {

        private const string _defaultVesselDir = "Poseidon\\Samples";
        private const string _registryRoot = @"Software\MELVENIX GL\Poseidon ND";

        /// <summary>
        /// Return the path to the stadard data files in the values StdDataPath under 
        /// the sub key Software\MELVENIX GL\Poseidon ND\Options\Directories
        /// </summary>
        /// <returns>
        /// The path
        /// </returns>
        public static string GetStdDataPath()
        {
            string standardDataPath = "";

            // Open the registry key
            string fullKeyName = string.Format(@"{0}\{1}", _registryRoot, "Options\\Directories");

            // OpenSubKey returns null when the key is absent, so a missing installation falls
            // through to the default folder.
            using (RegistryKey xKey = Registry.CurrentUser.OpenSubKey(fullKeyName))
            {
                if (xKey != null)
                {
                    // A value that is absent or null becomes "", which triggers the fallback
                    // below.
                    standardDataPath = xKey.GetValue("StdDataPath")?.ToString() ?? "";
                }
            }

            // An empty registry value is treated the same as a missing one.
            if (standardDataPath == "")
            {
                // BaseDirectory ends with a separator, so plain concatenation gives, for example,
                // C:\App\ + Poseidon\Samples = C:\App\Poseidon\Samples.
                standardDataPath = AppDomain.CurrentDomain.BaseDirectory + _defaultVesselDir;
            }

            return standardDataPath;
        }

    }
}
