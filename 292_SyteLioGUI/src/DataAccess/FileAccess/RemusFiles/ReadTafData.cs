using SyteLio.GUI.Logging;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using SyteLio.GUI.Model.Materials;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    /// <summary>
    /// Reads the Tafel parameter file in the layout WriteTafData writes.
    /// </summary>
    static internal class ReadTafData
    {
        /// <summary>
        /// Read data from TAF file.
        /// fileName - name of file to be read.
        /// tafelMaterials - list of Tafel materials to be built.
        /// Return true if reading successful or no file found, false otherwise.
        /// </summary>
        public static bool ReadDataFromTafFile(String fileName, out List<MTT> tafelMaterials)
        {
            tafelMaterials = new List<MTT>();
            // A missing file counts as success with an empty list. WriteTafData deletes the file
            // when there are no Tafel materials, so this case means there are none.
            if (!File.Exists(fileName))
            {
                logger.Info("No Tafel Materials data found. No file: {0}", fileName);
                return true;
            }
            var lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Warning("No Tafel Materials data found in file: {0}", fileName);
                return false;
            }

            if (!ExtractTafMaterialsDataFromLines(lines, out tafelMaterials))
            {
                logger.Warning("Invalid Tafel materials file: {0}", fileName);
                return false;
            }
            logger.Info("Tafel materials details successfully read from file: {0}", fileName);
            return true;
        }

        /// <summary>
        /// Go through the lines following the IMAT header in a TAF file and load them into tafelMaterials.
        /// lines - block of lines with Tafel material data.
        /// tafelMaterials - list of materials to be built.
        /// return true if reading sucessful, false otherwise.
        /// </summary>
        public static bool ExtractTafMaterialsDataFromLines(string[] lines, out List<MTT> tafelMaterials)
        {
            // Parsing carries on after a bad line, so the list holds every valid material even
            // when false is returned.
            var returnValue = true;
            var charVals = new char[] { ' ' };
            var foundStart = false;
            tafelMaterials = new List<MTT>();
            foreach (string line in lines)
            {
                var items = line.Split(charVals, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines are skipped, including the trailing one that WriteTafData leaves.
                if (items.Length == 0)
                {
                    continue;
                }
                // Lines before the first line whose first token is IMAT, such as the title and
                // units lines, are ignored. Any later IMAT line is parsed as a material row.
                if (!foundStart && items[0] == "IMAT")
                {
                    foundStart = true;
                    continue;
                }
                if (foundStart)
                {
                    MTT inputMat = GetTafelMaterialFromString(line);
                    if (inputMat != null)
                    {
                        tafelMaterials.Add(inputMat);
                    }
                    else
                    {
                        logger.Warning("Invalid Tafel material data: {0}", line);
                        returnValue = false;
                    }
                }
            }
            // A file with a header but no material rows is a failure.
            if (tafelMaterials.Count == 0)
            {
                returnValue = false;
            }
            return returnValue;
        }

        private static MTT GetTafelMaterialFromString(string line)
        {
            var charVals = new char[] { ' ' };
            var items = line.Split(charVals, StringSplitOptions.RemoveEmptyEntries);
            // A row needs an ID and nine parameters. Any further tokens form the name.
            if (items.Length < 10)
            {
                logger.Warning("Insufficient entries on materials line: {0}", line);
                return null;
            }
            var mat = new MTT();
            try
            {
                // The ID must be a plain integer. All values are parsed with the default culture.
                mat.ID = int.Parse(items[0], GlobalConstants.DefaultCulture);
                mat.P1 = double.Parse(items[1], GlobalConstants.DefaultCulture);
                mat.P2 = double.Parse(items[2], GlobalConstants.DefaultCulture);
                mat.P3 = double.Parse(items[3], GlobalConstants.DefaultCulture);
                mat.P4 = double.Parse(items[4], GlobalConstants.DefaultCulture);
                mat.P5 = double.Parse(items[5], GlobalConstants.DefaultCulture);
                mat.P6 = double.Parse(items[6], GlobalConstants.DefaultCulture);
                mat.P7 = double.Parse(items[7], GlobalConstants.DefaultCulture);
                mat.P8 = double.Parse(items[8], GlobalConstants.DefaultCulture);
                mat.P9 = double.Parse(items[9], GlobalConstants.DefaultCulture);
                String returnName = "";
                if (items.Length > 10)
                {
                    // Name tokens are rejoined with single spaces, so runs of spaces inside a name
                    // collapse to one. A row with exactly ten tokens leaves Name unset.
                    for (int ii = 10; ii < items.Length; ii++)
                    {
                        returnName += items[ii] + " ";
                    }
                    mat.Name = returnName.Trim();
                }
            }
            catch (FormatException)
            {
                logger.Warning("Invalid Tafel material on line: {0}", line);
                return null;
            }
            return mat;
        }

        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadTafData));
    }
}
