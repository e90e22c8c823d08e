using System;
using GALDALOR.Nauticus.Hull.Basis;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CsisModel.Test
{
    /// <summary>
    /// Shared helpers for the tests in this assembly.
    /// </summary>
    public static class TestMisc
    {
        /// <summary>Delete complete csis directory.</summary>
        /// <date>2012-02-09 Created.</date>
        /// <remarks>Copied from tm_Csis because testManager only have 3.5, but csis dll must use 4.0 or higher</remarks>
        internal static void DeleteCsisDirectory(string shipId)
        {
            DirectoryInfo di = new DirectoryInfo(HullPath.CsisDir(shipId));

            if (di.Exists)
            {
                Console.WriteLine("Delete dummy ship '" + shipId + "'.");
                // Deletes recursively, so the whole ship folder, including subfolders, is removed.
                di.Delete(true);
            }
        }
    }
}
