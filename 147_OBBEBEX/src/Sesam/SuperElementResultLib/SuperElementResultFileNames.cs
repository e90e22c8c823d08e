/*
 * Builds model and load file paths for a super-element type number from the command-line prefixes.
 * The load lookup tries up to four candidate names and returns the first that exists on disk.
 */
using OBBEBEX.Sesam.SuperElementResultApi;
using System.IO;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public static class SuperElementResultFileNames
    {
        public static bool ModelFileName(string superElementTypeNumberString,
            ICommandLineArgumentInterpreter commandLineArgumentInterpreter, out string modelFilePath)
        {
            // There is no existence check, so the result is always true. Example: prefix "T" with
            // type "3" gives "T3.FEM".
            modelFilePath = commandLineArgumentInterpreter.ModelFilePrefix + superElementTypeNumberString + ".FEM";
            return true;
        }

        public static bool LoadFileName(string superElementTypeNumberString,
            ICommandLineArgumentInterpreter commandLineArgumentInterpreter, out string loadFilePath)
        {
            string loadFileSifFemName = commandLineArgumentInterpreter.LoadFilePrefix + superElementTypeNumberString +
                                        ".FEM";
            string loadFileSifSiuName = commandLineArgumentInterpreter.LoadFilePrefix + superElementTypeNumberString +
                                        ".SIU";
            // The alternative names drop the last character of ModelFilePrefix and add "L". Prefix
            // "abcT" with type "3" gives "abcL3.FEM". An empty ModelFilePrefix makes Substring
            // throw.
            string loadFileSeaFemName = commandLineArgumentInterpreter.ModelFilePrefix.Substring(0,
                commandLineArgumentInterpreter.ModelFilePrefix.Length - 1) + "L" + superElementTypeNumberString + ".FEM";
            string loadFileSeaSiuName = commandLineArgumentInterpreter.ModelFilePrefix.Substring(0,
                commandLineArgumentInterpreter.ModelFilePrefix.Length - 1) + "L" + superElementTypeNumberString + ".SIU";

            // When both pairs coincide, each name is probed once. Otherwise FEM beats SIU within a
            // pair, and the load-prefix pair beats the model-prefix pair. If no file exists,
            // loadFilePath is empty and false is returned.
            if (loadFileSifFemName == loadFileSeaFemName && loadFileSifSiuName == loadFileSeaSiuName)
            {
                return LoadFileType(loadFileSifFemName, loadFileSifSiuName, out loadFilePath);
            }

            if (File.Exists(loadFileSifFemName))
            {
                loadFilePath = loadFileSifFemName;
                return true;
            }

            if (File.Exists(loadFileSifSiuName))
            {
                loadFilePath = loadFileSifSiuName;
                return true;
            }

            if (File.Exists(loadFileSeaFemName))
            {
                loadFilePath = loadFileSeaFemName;
                return true;
            }

            if (File.Exists(loadFileSeaSiuName))
            {
                loadFilePath = loadFileSeaSiuName;
                return true;
            }

            loadFilePath = string.Empty;
            return false;
        }

        /// <summary>
        /// Checks the FEM path before the SIU path; when neither exists, loadFilePath stays empty.
        /// </summary>
        private static bool LoadFileType(string loadFileFemPath, string loadFileSiuPath, out string loadFilePath)
        {
            loadFilePath = string.Empty;
            if (File.Exists(loadFileFemPath))
            {
                loadFilePath = loadFilePath + loadFileFemPath;
                return true;
            }
            if (File.Exists(loadFileSiuPath))
            {
                loadFilePath = loadFilePath + loadFileSiuPath;
                return true;
            }
            return false;
        }
    }
}
