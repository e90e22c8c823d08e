using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace SyteLio.GUI.DataAccess.FileAccess.SyteLioFiles
{
    /// <summary>
    /// Reads lookup-table materials from MXY files and single-material CSV files.
    /// </summary>
    public class ReadMxyData
    {
        /// <summary>
        /// Read data from MXY file.
        /// fileName - name of file to be read.
        /// xyMaterials - list of lookup table materials to be built.
        /// Return true if reading successful or no file found, false otherwise.
        /// </summary>
        public static bool ReadDataFromMxyFile(String fileName, out List<XYMaterial> xyMaterials)
        {
            var returnValue = true;
            xyMaterials = new List<XYMaterial>();
            if (!File.Exists(fileName))
            {
                logger.Trace("No Lookup Table Materials data found. No file: {0}", fileName);
                return true;
            }
            var lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Warning("No Lookup Table Materials data found.  Empty file: {0}", fileName);
                return false;
            }

            // The reader moves through three states: an ID line, then a Name line, then data lines
            // until the next line starting with "ID".
            var task = currentTask.ReadID;
            int currentID = 0;
            string currentName = null;
            XYMaterial material = null;
            foreach (var l in lines)
            {
                if (l.Length == 0)
                {
                    continue;
                }
                switch (task)
                {
                    case currentTask.ReadID:
                        {
                            // Lines before the first ID are skipped, including the title line that
                            // WriteMxyData writes.
                            if (!l.StartsWith("Id") && !l.StartsWith("ID"))
                            {
                                continue;
                            }
                            // After a bad ID line the state stays the same, so lines are skipped
                            // until the next ID line.
                            if (!ExtractIDData(l, fileName, out currentID))
                            {
                                returnValue = false;
                                continue;
                            }
                            task = currentTask.ReadName;
                        }
                        break;
                    case currentTask.ReadName:
                        {
                            // If the line after the ID is not a name, the reader goes back to
                            // looking for an ID and skips that material's data lines.
                            if (!l.StartsWith("Name") && !l.StartsWith("NAME"))
                            {
                                returnValue = false;
                                logger.Error("Reading Lookup Table Materials file {0}. Did not find name for material {1}.",
                                    fileName, currentID);
                                task = currentTask.ReadID;
                                continue;
                            }
                            // After a malformed name line the reader still expects a name, so the
                            // next line must also be a Name line.
                            if (!ExtractNameFromLine(l, out currentName))
                            {
                                returnValue = false;
                                logger.Error("Reading Lookup Table Materials file {0}. Did not find material name on line: {1}.",
                                    fileName, l);
                                continue;
                            }
                            material = new XYMaterial(currentID, currentName);
                            task = currentTask.ReadData;
                        }
                        break;
                    case currentTask.ReadData:
                        {
                            // A line starting with ID ends the current material's data and starts
                            // the next material.
                            if (l.StartsWith("ID"))
                            {
                                if (xyMaterials.Count == maxValues)
                                {
                                    logger.Warning("Maximum of {0} values exceeded. Only {0} will be used.", maxValues);
                                    break;
                                }
                                xyMaterials.Add(material);
                                task = currentTask.ReadID;
                                material = null;
                                if (!ExtractIDData(l, fileName, out currentID))
                                {
                                    returnValue = false;
                                    continue;
                                }
                                task = currentTask.ReadName;
                                continue;
                            }
                            PotentialCurrent dataEntry;
                            // Each data line holds a potential and a current density separated by
                            // spaces, in the order WriteMxyData writes them.
                            if (!ExtractDataFromLine(l, new char[] { ' ' }, out dataEntry))
                            {
                                returnValue = false;
                                logger.Error("Reading Lookup Table Materials file {0}. Did not find valid data on line: {1}.",
                                    fileName, l);
                                // After a bad data line, no more points are read for this material
                                // until the next ID line.
                                task = currentTask.ReadID;
                                continue;
                            }
                            material.PotentialToCurrentDensityData.Add(dataEntry);
                        }
                        break;
                }
            }
            // The last material has no following ID line, so it is added here.
            if (material != null)
            {
                xyMaterials.Add(material);
            }
            // A file with no materials is a failure even when every line parsed.
            if(xyMaterials.Count == 0)
            {
                logger.Info("No materials found when reading Lookup Table Materials file {0}.", fileName);
                return false;
            }
            // A false result with a non-empty list means some lines were rejected, but the valid
            // materials are still returned.
            if (returnValue)
            {
                logger.Info("Lookup Table Materials successfully read from file {0}.", fileName);
            }
            return returnValue;
        }

        private static bool ExtractIDData(string line, string fileName, out int materialID)
        {
            if (!ExtractIDFromLine(line, out materialID))
            {
                logger.Error("Reading Lookup Table Materials  file {0}. Did not find material ID on line: {1}.",
                    fileName, line);
                return false;
            }
            return true;
        }

        private static bool ExtractIDFromLine(string line, out int materialID)
        {
            materialID = 0;
            char[] cc = new char[] { ' ' };
            var items = line.Split(cc, StringSplitOptions.RemoveEmptyEntries);
            // The line must have exactly two tokens, such as "ID 12". An ID line with any extra
            // token fails.
            if (items.Count() != 2)
            {
                return false;
            }
            try
            {
                materialID = int.Parse(items[1], GlobalConstants.DefaultCulture);
            }
            catch (FormatException)
            {
                logger.Warning("Unable to extract integer ID from value {0}", items[1]);
                return false;
            }
            return true;
        }


        private static bool ExtractNameFromLine(string line, out string materialName)
        {
            materialName = null;
            // "Name" and its separator take five characters, and the trimmed rest is the name. A
            // line of exactly five characters gives an empty name.
            if(line.Length < 5)
            {
                return false;
            }
            materialName = line.Substring(5).Trim();
            return true;
        }

        private static bool ExtractDataFromLine(string line, char[] dataSeparator, out PotentialCurrent dataEntry)
        {
            dataEntry = null;
            var items = line.Split(dataSeparator, StringSplitOptions.RemoveEmptyEntries);
            // Each line must have exactly two values. A third column makes the line invalid.
            if (items.Count() != 2)
            {
                return false;
            }
            try
            {
                var val1 = double.Parse(items[0], GlobalConstants.DefaultCulture);
                var val2 = double.Parse(items[1], GlobalConstants.DefaultCulture);
                dataEntry = new PotentialCurrent(val1, val2);
            }
            catch (FormatException)
            {
                logger.Warning("Unable to extract potential / current data from line {0}", line);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read data from CSV File.
        /// fileName - name of file to be read.
        /// xyMaterial - lookup table material to be built.
        /// Return true if reading successful, false otherwise.
        /// </summary>
        public static bool ReadDataFromMxyCsvFile(string fileName, out XYMaterial xyMaterial)
        {
            // The CSV form holds one material with no ID or name, one "potential,current" pair per
            // line.
            xyMaterial = new XYMaterial();
            // A missing CSV file is a failure, unlike a missing MXY file.
            if (!File.Exists(fileName))
            {
                logger.Trace("No Lookup Table Material (Potential - Current) csv data found.  File: {0}", fileName);
                return false;
            }
            var lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Debug("No Lookup Table Material (Potential - Current) csv data found.  Empty file: {0}", fileName);
                return false;
            }
            foreach (var l in lines)
            {
                if (l.Length == 0)
                {
                    continue;
                }
                PotentialCurrent dataEntry;
                if (!ExtractDataFromLine(l, new char[] { ',' }, out dataEntry))
                {
                    // Any bad line fails the whole CSV file, whereas the MXY reader carries on.
                    logger.Error("File invalid.  Line \"{0}\" not recognised.", l);
                    return false;
                }
                // This check comes after parsing, so a bad line anywhere up to the 101st still
                // fails the file. The 101st valid point stops reading with 100 points kept.
                if (xyMaterial.PotentialToCurrentDensityData.Count == maxValues)
                {
                    logger.Warning("Maximum of {0} values exceeded. Only {0} will be used.", maxValues);
                    break;
                }
                xyMaterial.PotentialToCurrentDensityData.Add(dataEntry);
            }
            if (xyMaterial.PotentialToCurrentDensityData.Count > 0)
            {
                logger.Info("Lookup Table Materials (Potential - Current) successfully loaded from file: {0}", fileName);
                return true;
            }
            logger.Info("No valid Lookup Table Materials (Potential - Current) found in file: {0}", fileName);
            return false;
        }

        private enum currentTask
        {
            ReadID,
            ReadName,
            ReadData
        }
        /// <summary>
        /// This limit is checked against the MXY material count and the CSV point count.
        /// </summary>
        private static int maxValues = 100;
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadMxyData));
    }
}
