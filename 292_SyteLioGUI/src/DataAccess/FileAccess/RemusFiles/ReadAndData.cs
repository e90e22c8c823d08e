/*
 * Parses a text file of ICCP zones into IccpZone objects, using the line layout that
 * WriteDataToAndFile produces: a zone count on the third line, then for each zone a header, an
 * anode count and anode lines, a header, an electrode count and electrode lines, a label and one
 * potential line. A first pass walks only the count lines to prove the file is long enough for
 * every zone. A second pass then reads the contents using the same step arithmetic. Anode element
 * numbers are turned into sections through DataStore.Instance.Sections, so those sections must be
 * loaded before this is called. Zones are handed back only when no record failed to parse.
 */
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Iccp;
using SyteLio.GUI.Model.Sections;
using System;
using System.Collections.Generic;
using System.IO;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    /// <summary>
    /// Class reads ICCP Zone data - ".and" files.
    /// </summary>
    internal static class ReadAndData
    {
        // Load a logger for this class
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadAndData));

        /// <summary>
        /// Returns true and fills iccpZones only when every record parsed; on any failure iccpZones
        /// is an empty list. Anode lines whose values disagree are only logged and still count as
        /// success.
        /// </summary>
        public static bool ReadDataFromAndFile(string fileName, out List<IccpZone> iccpZones)
        {
            bool validRead = true;
            // Assigned first so the out parameter holds an empty list on every early return.
            iccpZones = new List<IccpZone>();
            List<IccpZone> readIccpZones = new List<IccpZone>();
            List<IccpZone> writeIccpZones = new List<IccpZone>();
            List<IccpZone> allIccpZones = new List<IccpZone>();
            if (!File.Exists(fileName))
            {
                logger.Warning("No ICCP zone data file found.  File: {0}", fileName);
                return false;
            }
            string[] lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Warning("No ICCP zone data found.  Empty file: {0}", fileName);
                return false;
            }
            int numberOfZones = 0;
            int lineNo;
            char[] delimiters = { ' ' };
            if (lines.Length < 10)
            {
                logger.Error("ICCP zone data invalid. File: {0}", fileName);
                logger.Error("ICCP zone data invalid. Less than 10 lines of data. File: {0}", fileName);
                return false;
            }

            // The zone count sits on the third line (index 2), after the title and label lines
            // that the writer emits.
            int? dataRead = FileAccessUtilities.GetIntFromString(lines[2]);
            if (!dataRead.HasValue)
            {
                logger.Error("ICCP zone data invalid. File: {0}", fileName);
                logger.Error("ICCP zone data invalid. Unable to determine number of zones. Line: {0}", lines[2]);
                return false;
            }
            numberOfZones = (int)dataRead;
            int[] numberOfAnodes = new int[numberOfZones];
            int[] numberOfElectrodeRupe = new int[numberOfZones];
            // First pass: lineNo starts on the zone-count line and jumps only between count lines.
            // It checks each target index so the second pass can index lines without its own
            // bounds checks.
            lineNo = 2;
            for (int i = 0; i < numberOfZones; i++)
            {
                // Skips the zone header to land on its anode count; for zone 0 that is index 4,
                // with the header at 3.
                lineNo += 2;    // dummy lines
                if (lineNo >= lines.Length)
                {
                    logger.Error("ICCP zone data invalid. Not enough lines of data. File: {0}", fileName);
                    return false;
                }
                // load guaranteed number of anode entries from this line
                dataRead = FileAccessUtilities.GetIntFromString(lines[lineNo]);
                if (!dataRead.HasValue)
                {
                    logger.Error("ICCP zone data invalid. File: {0}", fileName);
                    logger.Error("ICCP zone data invalid. Expected number of anodes. Value was: {0}", lines[lineNo]);
                    return false;
                }
                numberOfAnodes[i] = (int)dataRead;
                // Steps over the anode lines plus the electrodes header to reach the electrode
                // count. Example: an anode count at index 4 with 2 anodes gives 4+2+2 = 8.
                lineNo += numberOfAnodes[i] + 2;
                if (lineNo >= lines.Length)
                {
                    logger.Error("ICCP zone data invalid. Not enough lines of data. File: {0}", fileName);
                    return false;
                }
                // load guaranteed number of reference electrodes from this line
                dataRead = FileAccessUtilities.GetIntFromString(lines[lineNo]);
                if (!dataRead.HasValue)
                {
                    logger.Error("ICCP zone data invalid. File: {0}", fileName);
                    logger.Error("ICCP zone data invalid. Expected number of electrodes. Value was: {0}", lines[lineNo]);
                    return false;
                }
                numberOfElectrodeRupe[i] = (int)dataRead;
                // Steps over the electrode lines and the "Set potential" label to reach the
                // potential line. Continuing the example, 1 electrode gives 8+1+2 = 11, so the
                // file needs at least 12 lines. The next zone's +2 then lands on its anode count.
                lineNo += numberOfElectrodeRupe[i] + 2;
                if (lineNo >= lines.Length)
                {
                    logger.Error("ICCP zone data invalid. Not enough lines of data. File: {0}", fileName);
                    return false;
                }
            }
            // Second pass restarts from the zone-count line and advances one line at a time, so it
            // visits exactly the indices the first pass validated.
            lineNo = 2;
            for (int i = 0; i < numberOfZones; i++)
            {
                readIccpZones.Add(new IccpZone());
                // Moves onto the zone header, e.g. "Number of anodes Zone1", whose suffix after
                // the prefix is taken as the zone name.
                lineNo++;
                // load name of this zone
                string name = "";
                string cut = "Number of anodes ";
                // The suffix must be at least two characters long, otherwise Name stays empty.
                if (lines[lineNo].Length > cut.Length + 1 && lines[lineNo].StartsWith(cut))
                {
                    name = lines[lineNo].Substring(cut.Length);
                }
                readIccpZones[i].Name = name;
                // Moves onto the anode count line; the count itself was already stored by the
                // first pass.
                lineNo++;
                // Load Anode data for this zone
                // get each line, split at ' '
                // remove blanks - RemoveEmptyEntries
                // get needed variables from each line
                for (int anodeNo = 0; anodeNo < numberOfAnodes[i]; anodeNo++)
                {
                    // Incremented before parsing, so a skipped bad line still advances the
                    // position.
                    lineNo++;
                    string[] data = lines[lineNo].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    // Each anode line holds an element number, current, gain and offset. A
                    // malformed line marks the read invalid, but the loop carries on with the next
                    // line.
                    if (data.Length != 4)
                    {
                        logger.Error("ICCP zone data invalid. Error reading anode from file {0}", fileName);
                        logger.Error("ICCP zone data invalid. Expected 4 elements on line but found {0}. Line was: {1}", data.Length, lines[lineNo]);
                        validRead = false;
                        continue;
                    }
                    int? elementID = FileAccessUtilities.GetIntFromString(data[0]);
                    double? current = FileAccessUtilities.GetDoubleFromString(data[1]);
                    double? gain = FileAccessUtilities.GetDoubleFromString(data[2]);
                    double? offset = FileAccessUtilities.GetDoubleFromString(data[3]);
                    if (!elementID.HasValue || !current.HasValue || !gain.HasValue || !offset.HasValue)
                    {
                        logger.Error("ICCP zone data invalid. Error reading element data.  Line: {0}", lines[lineNo]);
                        validRead = false;
                        continue;
                    }
                    // The writer repeats the zone's current, gain and offset on every anode line,
                    // so the first line defines the zone values and later lines are only compared
                    // with them.
                    if (anodeNo == 0)
                    {
                        // Store Anode Current, Gain & Offset from first entry
                        readIccpZones[i].AnodeCurrent = (double)current;
                        readIccpZones[i].AnodeGain = (double)gain;
                        readIccpZones[i].AnodeOffset = (double)offset;
                    }
                    else
                    {
                        // Validate against values in first entry
                        double tolerance = 1e-12;
                        // A difference larger than 1e-12 is logged as a warning but does not clear
                        // validRead.
                        if (Math.Abs(readIccpZones[i].AnodeCurrent - (double)current) > tolerance || Math.Abs(readIccpZones[i].AnodeGain - (double)gain) > tolerance || Math.Abs(readIccpZones[i].AnodeOffset - (double)offset) > tolerance)
                        {
                            logger.Warning("ICCP zone data invalid. Error reading file {0}", fileName);
                            logger.Warning("ICCP zone data invalid. Current, Gain and Offset values do not match. Expected {0}, {1}, {2} but have {3}, {4}, {5}", current, gain, offset, readIccpZones[i].AnodeCurrent, readIccpZones[i].AnodeGain, readIccpZones[i].AnodeOffset);
                        }
                    }
                    // Find section for anode
                    Section section = Section.GetSectionContainingElement(DataStore.Instance.Sections, (int)elementID);
                    // The writer emits one line per element of each section, so many element
                    // numbers map to the same Section; the Contains check keeps each section once.
                    // An element outside every known section is dropped without an error.
                    if (section != null && !readIccpZones[i].Anodes.Contains(section))
                    {
                        // Add section to zone, if not already added
                        readIccpZones[i].Anodes.Add(section);
                    }
                }
                // Skips the electrodes header to reach the electrode count line.
                lineNo += 2;
                // Load Electrode data for this zone
                for (int eleNo = 0; eleNo < numberOfElectrodeRupe[i]; eleNo++)
                {
                    lineNo++;
                    string[] data = lines[lineNo].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    // Each electrode line carries an element number and an element node, both
                    // integers.
                    if (data.Length != 2)
                    {
                        logger.Warning("ICCP zone data invalid. Error reading electrode from file {0}", fileName);
                        logger.Warning("ICCP zone data invalid. Expected 2 values on line but found {0}. Line was: {1}", data.Length, lines[lineNo]);
                        validRead = false;
                        continue;
                    }
                    int? elementID = FileAccessUtilities.GetIntFromString(data[0]);
                    int? elementNode = FileAccessUtilities.GetIntFromString(data[1]);
                    if (!elementID.HasValue || !elementNode.HasValue)
                    {
                        logger.Warning("ICCP zone data invalid. Error reading electrode from file {0}", fileName);
                        logger.Warning("ICCP zone data invalid. Expected elementNo and elementNode. Line was: {0}", lines[lineNo]);
                        validRead = false;
                        continue;
                    }
                    readIccpZones[i].Electrodes.Add(new Electrode((int)elementID, (int)elementNode));
                }
                // Skips the "Set potential" label to reach the line with the aim potential and
                // tolerance.
                lineNo += 2;
                // Load Potential data for this zone
                string[] newData = lines[lineNo].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (newData.Length != 2)
                {
                    logger.Warning("ICCP zone data invalid. Error reading potential from file {0}", fileName);
                    logger.Warning("ICCP zone data invalid. Expected aimPotential & Tollerance.  Line: {0}", lines[lineNo]);
                    validRead = false;
                    // This continue moves on to the next zone. lineNo is already on the potential
                    // line, so the next zone's increment still lands on its header.
                    continue;
                }
                double? aimPotential = FileAccessUtilities.GetDoubleFromString(newData[0]);
                double? tolerance2 = FileAccessUtilities.GetDoubleFromString(newData[1]);
                if (!aimPotential.HasValue || !tolerance2.HasValue)
                {
                    logger.Warning("ICCP zone data invalid. Error reading potential from file {0}", fileName);
                    logger.Warning("ICCP zone data invalid. Expected aimPotential & Tollerance. Line: {0}", lines[lineNo]);
                    validRead = false;
                    continue;
                }
                readIccpZones[i].Potential = new Potential((double)aimPotential, (double)tolerance2);
            }
            // Only a fully valid read replaces the empty list set at the start.
            if (validRead)
            {
                iccpZones = readIccpZones;
            }
            logger.Info("ICCP zone data successfully loaded from file {0}", fileName);
            return validRead;
        }
    }
}
