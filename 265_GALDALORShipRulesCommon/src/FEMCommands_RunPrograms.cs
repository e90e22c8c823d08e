using System.IO;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Files for the outside FE programs that the FEM commands run.
    /// </summary>
    public static class FEMCommands_RunPrograms
    {
        /// <summary>
        /// Writes a Sestra input file naming the input and result prefixes (the INAM and RNAM lines
        /// that FEMCommands_HGLA.UpdateSestraInputFile rewrites).
        /// </summary>
        public static void CreateSestraInputFile(string fileName, string iPrefix, string rPrefix)
        {
            File.WriteAllLines(fileName, new[] { "INAM  " + iPrefix, "RNAM  " + rPrefix + " NORSAM" });
        }

        /// <summary>
        /// Whether the given FE program is installed (as the default version) in at least the given
        /// version; installedVersion gets the version found, and olderVersionInstalled tells whether
        /// only an older version is there. The application version manager that knows the installed
        /// programs stands in no part, so here no program counts as installed.
        /// </summary>
        public static bool IsCorrectMinimumVersionInstalled(string programName, string minimumVersion, out string installedVersion, out bool olderVersionInstalled)
        {
            installedVersion = "";
            olderVersionInstalled = false;
            return false;
        }
    }
}
