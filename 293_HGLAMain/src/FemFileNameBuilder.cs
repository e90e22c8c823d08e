/*
 * Builds output paths under Env.OuputPath by prefixing the input file's base name with CSRH_ and
 * adding a suffix and extension.
 */
using HGLA.Base;
using System.IO;
using System.Text.RegularExpressions;

namespace HGLA.Main {
	public static class FemFileNameBuilder {
		public static string GetAdjustedFemFilePath(string inputFilePath) {
			return Path.Combine(Env.OuputPath + "\\", "CSRH_" + Path.GetFileNameWithoutExtension(inputFilePath)) + ".FEM";
		}

        public static string GetLoadsFemFilePath(string inputFilePath)
        {
            string result = Path.Combine(Env.OuputPath + "\\", "CSRH_" + Path.GetFileNameWithoutExtension(inputFilePath));
            // A trailing T plus digits, in either case, becomes L plus the same digits. For
            // example, ShipT12.dat gives CSRH_ShipL12.FEM, while Ship.dat gives CSRH_Ship.FEM.
            result = Regex.Replace(result, @"T(\d+)$", "L$1", RegexOptions.IgnoreCase);
            return result + ".FEM";
        }

        public static string GetNodePositionFilePath(string inputFilePath)
        {
            return Path.Combine(Env.OuputPath + "\\", "CSRH_" + Path.GetFileNameWithoutExtension(inputFilePath) + "_node_positions.TXT");
        }
    }
}
