/*
 * Writes ICCP zones to a text file in the layout that ReadDataFromAndFile parses: a title with the
 * model name, a zone count, then for each zone its anode element lines, its reference electrodes
 * and its set potential. Each section in a zone's Anodes list is expanded into one line per
 * element, each carrying the zone's shared current, gain and offset. An empty zone list deletes
 * the file instead of writing one.
 */
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Iccp;
using SyteLio.GUI.Model.Sections;
using System;
using System.Collections.Generic;
using System.IO;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    internal static class WriteAndData
    {
        // Load a logger for this class
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(WriteAndData));

        /// <summary>
        /// Returns true only when the file was written. It returns false for an empty list (after
        /// deleting the file) or when an IOException occurs, which is logged; other exception types
        /// are not caught here.
        /// </summary>
        public static bool WriteDataToAndFile(List<IccpZone> iccpZoneData, string fileName)
        {
            // Delete existing file when there are no zones
            if (iccpZoneData.Count == 0)
            {
                FileAccessUtilities.DeleteFileIfExists(fileName);
                return false;
            }
            string modelName;
            // The file name without its extension, so "model.and" produces the title "Anode file
            // for model".
            modelName = Path.GetFileNameWithoutExtension(fileName);
            try
            {
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(fileName))
                {
                    file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "Anode file for {0}",  modelName));
                    file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "Number of ICCP zones"));
                    // Counts are right-aligned in five columns. The reader's line-skipping
                    // arithmetic depends on each count matching the lines that follow it.
                    file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "{0,5}", iccpZoneData.Count));
                    foreach (IccpZone zone in iccpZoneData)
                    {
                        file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "Number of anodes {0}", zone.Name));
                        // The reader uses this count to skip the anode lines, so it has to equal
                        // the number of lines the loop below writes for this zone.
                        file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "{0,5}", Section.NumberOfElements(zone.Anodes)));
                        foreach (Section section in zone.Anodes)
                        {
                            // Walks the inclusive range in the section's first Elements tuple; for
                            // example, (101, 104) writes elements 101 to 104 as four lines.
                            for (int elementNo = section.Elements[0].Item1; elementNo <= section.Elements[0].Item2; elementNo++)
                            {
                                // Writes the element number in seven columns, then the three
                                // values in scientific notation with eight decimals;
                                // DefaultCulture fixes the number format.
                                file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "{0,7} {1,16:E8} {2,16:E8} {3,16:E8}", elementNo, zone.AnodeCurrent, zone.AnodeGain, zone.AnodeOffset));
                            }
                        }
                        file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "Number of reference electrodes {0}", zone.Name));
                        file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "{0,5}", zone.Electrodes.Count));
                        foreach (Electrode electrode in zone.Electrodes)
                        {
                            file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "{0,7} {1,6}", electrode.ElementID, electrode.ElementNode));
                        }
                        file.WriteLine(String.Format(GlobalConstants.DefaultCulture, "Set potential"));
                        // A leading space plus two 16-wide fields; the reader splits on spaces and
                        // expects exactly two values.
                        file.WriteLine(String.Format(GlobalConstants.DefaultCulture, " {0,16:E8} {1,16:E8}", zone.Potential.AimPotential, zone.Potential.ReferenceElectrodeTolerance));
                    }
                }
            }
            catch (IOException)
            {
                logger.Error("Error writing ICCP data file: {0}", fileName);
                return false;
            }
            logger.Info("ICCP zone data successfully written to file {0}", fileName);
            return true;
        }
    }
}
