/*
 * Parses a mesh text file line by line with a small state machine. A line that SectionHeaderFound
 * recognises switches the current task, and each line after it is handled by that task until the
 * next header. Nodes, elements, symmetry and per-element boundary fluxes are collected in a
 * scratch MeshData. The caller gets it only if no step flagged a failure; otherwise the caller
 * gets an empty MeshData and false. A CONDUCTIVITY header writes its value straight into the
 * shared DataStore environment during parsing, whatever the final outcome.
 */
using System;
using System.Collections.Generic;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Mesh;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    public static class ReadDatData
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadDatData));

        /// <summary>
        /// Returns true only when every line was handled without a logged failure. A file with no
        /// boundary-condition lines is not a failure; default fluxes are assigned instead.
        /// </summary>
        public static bool ReadMeshDataFromDatFile(string fileName, out MeshData meshData)
        {
            // Any failing step clears this flag, but parsing keeps going so every problem line is
            // logged. This flag alone decides the result.
            bool noEarlyExit = true;
            // This is set on the first line handled in the boundary-conditions state, not on the
            // header itself. A BOUNDARY CONDITIONS header followed directly by another header
            // still counts as no fluxes read.
            bool fluxesRead = false;
            meshData = new MeshData();
            var meshData2 = new MeshData(); // use a second Meshdata class to avoid accidentally overwriting what we have if file is dodgy             

            // A null result ends the load at once, and meshData stays the empty instance created
            // above.
            var lines = FileAccessUtilities.ReadAllLines(fileName);
            if (lines == null)
            {
                logger.Warning("No Mesh data found.  Filename: {0}", fileName);
                return false;
            }

            // Lines before the first recognised header fall to the default case and are ignored.
            // This includes the TITLE line and the title text that WriteDatData puts there.
            currentTask task = currentTask.FindHeader;
            // elementID and fluxes hold a flux record in progress across loop iterations, because
            // one element's fluxes may be split over a NORMALFLUX line and one or more
            // continuation lines.
            var elementID = 0;
            var fluxes = new List<double>();

            foreach (var data in lines)
            {

                // Headers are checked before the current task runs, so any header ends the section
                // in progress.
                if (SectionHeaderFound(data, out currentTask newTask))
                {
                    // A header that arrives while a flux record is still short of values means
                    // that record can never be completed. It is discarded and the load is marked
                    // failed.
                    if (task == currentTask.ReadBoundaryConditionData2)
                    {
                        logger.Warning("Incomplete flux data for element {0} before line: {1}", elementID, data);
                        noEarlyExit = false;
                        fluxes = new List<double>();
                    }
                    task = newTask;
                    continue;
                }

                switch (task)
                {
                    case currentTask.ReadNodeData:
                        // Node lines have no terminator. The first line that is neither a header
                        // nor a parsable node drops back to header search without failing the
                        // load.
                        var node = Node.ExtractNodeFromDataLine(data);
                        if (node == null)
                        {
                            logger.Debug("Unable to extract node data from line: {0}", data);
                            task = currentTask.FindHeader;
                            break;
                        }
                        meshData2.AddNode(node);
                        break;

                    case currentTask.ReadElementData:
                        var element = Element.ExtractElementFromDataLine(data);
                        if (element == null)
                        {
                            logger.Warning("Unable to get element data from line: {0}", data);
                            noEarlyExit = false;
                            // newTask still holds FindHeader here, because SectionHeaderFound sets
                            // that default and returned false for this line. Unlike a bad node
                            // line, a bad element line fails the load.
                            task = newTask;
                            break;
                        }
                        meshData2.AddElement(element);
                        break;

                    case currentTask.ReadBoundaryConditionData1:
                        fluxesRead = true;

                        if (!data.StartsWith("NORMALFLUX"))
                        {
                            logger.Warning("Unable to get flux data from line: {0}", data);
                            noEarlyExit = false;
                            // This moves to the next line while staying in this state, so later
                            // NORMALFLUX lines are still read.
                            continue;
                        }

                        // ExtractElementID returns 0 for a line with fewer than five tokens. That
                        // 0 then meets the ContainsKey check below like any other ID.
                        elementID = ExtractElementID(data);
                        if (elementID == -99)
                        {
                            logger.Warning("Unable to get flux element ID from line: {0}", data);
                            noEarlyExit = false;
                            task = currentTask.FindHeader;
                            break;
                        }

                        // Elements must already be loaded for this check to pass, so ELEMENTS has
                        // to come before BOUNDARY CONDITIONS in the file.
                        if (!meshData2.Elements.ContainsKey(elementID))
                        {
                            logger.Warning("Reading flux values.  Invalid ElementID {0} on line: {1}", elementID, data);
                            noEarlyExit = false;
                            task = currentTask.FindHeader;
                            break;
                        }

                        var expectedFluxCount = meshData2.Elements[elementID].NumberOfNodes;
                        // startAt 2 skips the NORMALFLUX keyword and the element ID. Example:
                        // "NORMALFLUX 12 0.1 0.2 0.3 0.4" for an 8-node element adds four values.
                        // Four is fewer than eight, so the state moves to
                        // ReadBoundaryConditionData2 to read the rest from the next line.
                        var fluxList = ExtractFluxes(data, 2);
                        if (fluxList == null)
                        {
                            logger.Warning("Unable to read flux data from line: {0}", data);
                            noEarlyExit = false;
                            task = currentTask.FindHeader;
                            break;
                        }
                        foreach (var flux in fluxList)
                        {
                            fluxes.Add(flux);
                        }
                        if (fluxes.Count < expectedFluxCount)
                        {
                            task = currentTask.ReadBoundaryConditionData2;
                            break;
                        }
                        // On an exact match the list is stored on the element and the record state
                        // is reset. The list is replaced rather than cleared because the element
                        // now holds it.
                        if (fluxes.Count == expectedFluxCount)
                        {
                            meshData2.Elements[elementID].BoundaryFluxes = fluxes;
                            fluxes = new List<double>();
                            task = currentTask.ReadBoundaryConditionData1;
                            elementID = 0;
                            break;
                        }

                        // More values than nodes discards the record and fails the load. Reading
                        // then continues with the next NORMALFLUX line.
                        logger.Warning("Too many flux entries. Number of entries {0}. Element has {1} nodes. ", fluxes.Count, expectedFluxCount);
                        noEarlyExit = false;
                        fluxes = new List<double>();
                        task = currentTask.ReadBoundaryConditionData1;
                        elementID = 0;
                        break;

                    case currentTask.ReadBoundaryConditionData2:
                        // elementID was checked against the element table in the previous state
                        // before this state was entered.
                        var expectedFluxes = meshData2.Elements[elementID].NumberOfNodes;
                        // Continuation lines hold only numbers, so parsing starts at the first
                        // token. An empty or unparsable line fails the load and returns to
                        // expecting a NORMALFLUX line.
                        var fluxList2 = ExtractFluxes(data, 0);
                        if (fluxList2 == null || fluxList2.Count == 0)
                        {
                            logger.Warning("Unable to read flux data from line: {0}", data);
                            noEarlyExit = false;
                            task = currentTask.ReadBoundaryConditionData1;
                            break;
                        }

                        foreach (var flux in fluxList2)
                        {
                            fluxes.Add(flux);
                        }
                        // While values are still short, the state stays here and reads another
                        // continuation line, so a record may span more than two lines.
                        if (fluxes.Count < expectedFluxes)
                        {
                            task = currentTask.ReadBoundaryConditionData2;
                            break;
                        }
                        if (fluxes.Count == expectedFluxes)
                        {
                            meshData2.Elements[elementID].BoundaryFluxes = fluxes;
                            fluxes = new List<double>();
                            task = currentTask.ReadBoundaryConditionData1;
                            elementID = 0;
                            break;
                        }

                        logger.Warning("Too many flux entries. Number of entries {0}. Element has {1} nodes. ", fluxes.Count, expectedFluxes);
                        noEarlyExit = false;
                        fluxes = new List<double>();
                        task = currentTask.ReadBoundaryConditionData1;
                        elementID = 0;
                        break;

                    case currentTask.ReadSymmetryData:
                        // Only the single line after the SYMMETRY header is read, and a null
                        // result fails the load.
                        meshData2.Symmetry = ExtractSymmetry(data);
                        if (meshData2.Symmetry == null) { noEarlyExit = false; }
                        task = currentTask.FindHeader;
                        break;

                    // This is reached on the first non-header line after an INTERNAL POINTS or
                    // INTERNAL ELEMENTS header. It fails the load, and the remaining lines of that
                    // section fall to the default case until the next header.
                    case currentTask.Error:
                        noEarlyExit = false;
                        task = currentTask.FindHeader;
                        break;

                    default:
                        break;
                }
            }

            // A file that ends in the middle of a flux record is treated like a record interrupted
            // by a header.
            if (task == currentTask.ReadBoundaryConditionData2)
            {
                logger.Warning("Incomplete flux data for element {0} at end of file.", elementID);
                noEarlyExit = false;
            }

            if (noEarlyExit)
            {
                // Fluxes are defaulted only when no boundary line was handled at all. meshData
                // receives the parsed data only on this success path.
                if (!fluxesRead)
                {
                    meshData2.AssignDefaultFluxValues();
                }
                meshData = meshData2;
                logger.Info("Model data successfully loaded from file {0}", fileName);
            }
            else
            {
                logger.Error("Invalid model file: {0}", fileName);
            }
            return noEarlyExit;
        }


        #region Private Support Methods

        /// <summary>
        /// Matches the line's prefix against the known headers in order and returns the state for
        /// the lines that follow. Headers whose sections carry nothing used here map to FindHeader,
        /// so their lines are skipped. These are THREE DIMENSIONAL, SEMI INFINITE DOMAIN,
        /// PROPERTIES and END. Matching uses StartsWith and is case-sensitive.
        /// </summary>
        private static bool SectionHeaderFound(string line, out currentTask outTask)
        {
            // default task
            outTask = currentTask.FindHeader;

            if (line.StartsWith("MESH POINT COORDINATES"))
            {
                outTask = currentTask.ReadNodeData;
                return true;
            }
            if (line.StartsWith("THREE DIMENSIONAL")) { outTask = currentTask.FindHeader; return true; }
            if (line.StartsWith("SYMMETRY"))
            {
                outTask = currentTask.ReadSymmetryData;
                return true;
            }
            if (line.StartsWith("SEMI INFINITE DOMAIN")) { outTask = currentTask.FindHeader; return true; }
            if (line.StartsWith("ELEMENTS"))
            {
                outTask = currentTask.ReadElementData;
                return true;
            }
            if (line.StartsWith("BOUNDARY CONDITIONS"))
            {
                outTask = currentTask.ReadBoundaryConditionData1;
                return true;
            }
            if (line.StartsWith("PROPERTIES")) { outTask = currentTask.FindHeader; return true; }
            if (line.StartsWith("CONDUCTIVITY"))
            {
                // CONDUCTIVITY carries its value on the header line itself, so it is parsed here.
                // It is stored in the shared DataStore environment immediately, even if the mesh
                // load later fails.
                DataStore.Instance.Environment.Conductivity = ExtractConductivity(line);
                outTask = currentTask.FindHeader; return true; 
            }
            if (line.StartsWith("END")) { outTask = currentTask.FindHeader; return true; }

            if (line.StartsWith("INTERNAL POINTS"))
            {
                outTask = currentTask.Error;
                logger.Info("File defines internal node points.  These are not supported.");
                return true;
            }
            if (line.StartsWith("INTERNAL ELEMENTS"))
            {
                outTask = currentTask.Error;
                logger.Info("File defines internal elements.  These are not supported.");
                return true;
            }

            return false; //not a section header
        }

        /// <summary>
        /// Returns the second token as an integer. A line with fewer than five tokens, or one not
        /// starting with NORMALFLUX, returns 0; a non-integer ID returns -99, the caller's failure
        /// value. Example: "NORMALFLUX 12 0.1 0.2 0.3 0.4" gives 12.
        /// </summary>
        private static int ExtractElementID(string line)
        {
            var delimiters = new char[] { ' ' };
            var items = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            if (items.Length < 5) { return 0; }
            if (items[0] != "NORMALFLUX") { return 0; }

            int? elementID = FileAccessUtilities.GetIntFromString(items[1]);

            if (!elementID.HasValue) { return -99; }
            return elementID.Value;
        }

        /// <summary>
        /// Parses every token from startAt onward as a double, and one bad token makes the whole
        /// result null. A line with no tokens is also null. A line whose tokens all come before
        /// startAt gives an empty list.
        /// </summary>
        private static List<double> ExtractFluxes(string line, int startAt)
        {
            var fluxes = new List<double>();
            var delimiters = new char[] { ' ' };
            var items = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length == 0) { return null; }

            for (int i = startAt; i < items.Length; i++)
            {
                var flux = FileAccessUtilities.GetDoubleFromString(items[i]);
                if (!flux.HasValue) { return null; }
                fluxes.Add(flux.Value);
            }

            return fluxes;
        }

        /// <summary>
        /// Expects "PLANES123" followed by exactly three flags. Each flag is true only when it is
        /// the literal "1", so "0" or any other token means false. Example: "PLANES123 1 0 0" gives
        /// Symmetry(true, false, false).
        /// </summary>
        private static Symmetry ExtractSymmetry(string line)
        {
            if (!line.StartsWith("PLANES123"))
            {
                logger.Error("Error reading symmetry from line: {0}", line);
                return null;
            }

            var delimiters = new char[] { ' ' };
            var items = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            if (items.Length != 4)
            {
                logger.Error("Error reading symmetry from line: {0}", line);
                return null;
            }
            return new Symmetry(items[1] == "1", items[2] == "1", items[3] == "1");
        }

        /// <summary>
        /// Reads the value after the CONDUCTIVITY keyword, and the line must have exactly two
        /// tokens. Any problem logs a warning and falls back to the seawater default from
        /// GlobalConstants.
        /// </summary>
        private static double ExtractConductivity(string line)
        {
            double tempValue = GlobalConstants.SeawaterConductivity_default;

            var delimiters = new char[] { ' ' };
            var items = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            if (items.Length != 2)
            {
                logger.Warning("Error reading CONDUCTIVITY value. Default value used. Please redefine in Environment tab.");
                return tempValue;
            }

            var value = FileAccessUtilities.GetDoubleFromString(items[1]);
            if (!value.HasValue)
            {
                logger.Warning("Error extracting CONDUCTIVITY value. Default value used. Please redefine in Environment tab.");
                return tempValue;
            }

            return value.Value;
        }
        #endregion

        /// <summary>
        /// These are the states of the line parser. ReadBoundaryConditionData1 expects a NORMALFLUX
        /// line that starts an element's record, and ReadBoundaryConditionData2 expects a
        /// continuation line of the same record. Error makes the next data line fail the load.
        /// </summary>
        public enum currentTask
        {
            FindHeader = 0,
            ReadNodeData,
            ReadElementData,
            ReadSymmetryData,
            ReadBoundaryConditionData1,
            ReadBoundaryConditionData2,
            Error
        }
    }
}
