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
    }
}
