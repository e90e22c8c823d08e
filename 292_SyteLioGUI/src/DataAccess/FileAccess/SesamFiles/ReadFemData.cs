/*
 * Reads a Sesam Genie .fem text file line by line in a single pass, dispatching on the record
 * keyword at the start of each line. GNODE records build a lookup that GCOORD records consume to
 * create nodes. GELMNT1 records and their two continuation lines create 6- and 8-node elements,
 * while TDSETNAM and GSETMEMB records define named sets and collect their element numbers. After
 * the pass, every set becomes a Section whose element numbers must form one contiguous range. The
 * mesh and sections are returned only when nothing failed; otherwise both out parameters stay
 * empty.
 */
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Mesh;
using SyteLio.GUI.Model.Sections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SyteLio.GUI.DataAccess.FileAccess.SesamFiles
{
    /// <summary>
    /// Class reads data from an Sesam Genie FEM file.
    /// Only type 26 and 28 elements are supported.
    /// Separate section for each set.
    /// </summary>
    internal static class ReadFemData
    {
        // Load a logger for this class
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(ReadFemData));

        #region Public Methods

        /// <summary>
        /// Reads mesh data from an .fem file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="meshData">The mesh read from the file, or an empty mesh if the read failed</param>
        /// <param name="sections">The sections read from the file, or an empty list if the read failed</param>
        /// <returns>True if the .fem file was read successfully.</returns>
        public static bool ReadDataFromFemFile(string fileName, out MeshData meshData, out List<Section> sections)
        {
            // Collects problems that still let parsing continue; some errors, such as bad GCOORD
            // lines, return false at once instead.
            bool validRead = true;
            // Assigned before any parsing so every early return leaves empty results.
            meshData = new MeshData();
            sections = new List<Section>();
            MeshData readData = new MeshData();
            // Set on every mesh read here, without looking at the file contents.
            readData.Symmetry.Z = true; // assume symmetry in the z=0 plane
            // Keyed by the second number of a GNODE line and holding its first number; each entry
            // is removed once a GCOORD line uses it.
            Dictionary<int, int> extNodeIDsToFind = new Dictionary<int, int>();
            List<Node> internalNodes = new List<Node>();
            List<Node> externalNodes = new List<Node>();
            List<Element> elements = new List<Element>();
            Element element;
            // Both maps are keyed by the set number from TDSETNAM; the element map receives the
            // members listed by GSETMEMB.
            Dictionary<int, Section> femSetNoSectionMap = new Dictionary<int, Section>();
            Dictionary<int, List<int>> femSetNoElementMap = new Dictionary<int, List<int>>();

            try
            {
                using (System.IO.StreamReader file = new System.IO.StreamReader(fileName))
                {
                    while (!file.EndOfStream)
                    {
                        string line = file.ReadLine();

                        if (line.StartsWith("GNODE"))
                        {
                            // A GNODE line that fails to parse marks the read invalid, but reading
                            // continues.
                            Tuple<int, int> node = Fem_GetNodeIDFromGNODELine(fileName, line);
                            if (node == null)
                            {
                                validRead = false;
                                continue;
                            }
                            try
                            {
                                // Add throws on a repeated key, so two GNODE lines with the same
                                // second number mark the read invalid and the later one is
                                // ignored.
                                extNodeIDsToFind.Add(node.Item2, node.Item1);
                            }
                            catch (ArgumentException)
                            {
                                logger.Error("Node with NodeID {0} already exists.", node.Item2);
                                logger.Error("Error found on this FEM file line: {0}", line);
                                validRead = false;
                                continue;
                            }
                        }
                        else if (line.StartsWith("GCOORD"))
                        {
                            // A GCOORD line that cannot be parsed, has the wrong field count or
                            // lies above Z=0 ends the whole read at once.
                            Node node = Fem_GetNodeFromGCOORDLine(fileName, line);
                            if (node == null)
                            {
                                // Returning here leaves meshData and sections empty, even though
                                // the file is only partly read.
                                return false;
                            }
                            try
                            {
                                // The GCOORD node number must have appeared as the second number
                                // of an earlier GNODE line, and ExtID receives that line's first
                                // number. Removing the entry makes a second GCOORD line for the
                                // same node fail the lookup.
                                node.ExtID = extNodeIDsToFind[node.ID];
                                extNodeIDsToFind.Remove(node.ID);
                            }
                            catch (KeyNotFoundException)
                            {
                                logger.Error("Node with NodeID {0} already exists.", node.ID);
                                return false;
                            }
                            readData.AddNode(node);
                        }
                        else if (line.StartsWith("GELMNT1"))
                        {
                            // Item2, Item3 and Item4 of the parsed record become RefID, the
                            // element ID and the element type number.
                            Tuple<string, int, int, int, int> elementData = FileAccessUtilities.GetDataFromLine(line);
                            if (elementData != null)
                            {
                                element = new Element();
                                element.RefID = elementData.Item2;
                                element.ID = elementData.Item3;
                                int elementTypeNumber = elementData.Item4;
                                // Stays 0 for unsupported types, so no continuation lines are
                                // consumed for them and the default case below rejects the
                                // element.
                                int elementLines = 0;
                                switch (elementTypeNumber)
                                {
                                    case 26:
                                        element.Type = "T";
                                        element.NumberOfNodes = 6;
                                        elementLines = 2;
                                        break;
                                    case 28:
                                        element.Type = "Q";
                                        element.NumberOfNodes = 8;
                                        elementLines = 2;
                                        break;
                                }
                                if (elementTypeNumber == 26)  // TR6I
                                {
                                    element.NumberOfNodes = 6;
                                }
                                else if (elementTypeNumber == 28)   // QU8I
                                {
                                    element.NumberOfNodes = 8;
                                }
                                List<int> lineOfData = new List<int>();
                                // Node numbers follow on the next two lines and are concatenated
                                // in order.
                                for (int line_i = 0; line_i < elementLines; line_i++)
                                {
                                    try
                                    {
                                        line = file.ReadLine();
                                    }
                                    catch (IOException)
                                    {
                                        logger.Error("Unexpected End of file - GELMNT1 in FEM file.");
                                        validRead = false;
                                        // This continue only moves on to the next continuation
                                        // line; the element is still built and added below.
                                        continue;
                                    }
                                    List<int> newData = FileAccessUtilities.GetDataFromLineX(line);
                                    // An empty list means no integers could be read from the line.
                                    if (newData.Count == 0)
                                    {
                                        logger.Warning("Error reading file {0}", fileName);
                                        logger.Warning("Could not read Element Nodes from line {0}", line);
                                        validRead = false;
                                        continue;
                                    }
                                    else
                                    {
                                        foreach (Int32 lineValue in newData)
                                        {
                                            lineOfData.Add(lineValue);
                                        }
                                    }
                                }
                                switch (elementTypeNumber)
                                {
                                    case 26:
                                        // A T6 element keeps its six node numbers in file order.
                                        if (lineOfData.Count != 6)
                                        {
                                            logger.Error("Element {0} of type 26 (T6) should have 6 nodes but has {1} nodes.", element.ID, lineOfData.Count);
                                            validRead = false;
                                            break;
                                        }
                                        element.NodeIDs.Add(lineOfData[0]);
                                        element.NodeIDs.Add(lineOfData[1]);
                                        element.NodeIDs.Add(lineOfData[2]);
                                        element.NodeIDs.Add(lineOfData[3]);
                                        element.NodeIDs.Add(lineOfData[4]);
                                        element.NodeIDs.Add(lineOfData[5]);
                                        break;

                                    case 28:
                                        // Q8 node numbers are reordered so that positions 0, 2, 4
                                        // and 6 of the file list come first, then 1, 3, 5 and 7.
                                        // File order a,b,c,d,e,f,g,h becomes a,c,e,g,b,d,f,h.
                                        if (lineOfData.Count != 8)
                                        {
                                            logger.Error("Element {0} of type 28 (Q8) should have 8 nodes but has {1} nodes.", element.ID, lineOfData.Count);
                                            validRead = false;
                                            break;
                                        }
                                        element.NodeIDs.Add(lineOfData[0]);
                                        element.NodeIDs.Add(lineOfData[2]);
                                        element.NodeIDs.Add(lineOfData[4]);
                                        element.NodeIDs.Add(lineOfData[6]);
                                        element.NodeIDs.Add(lineOfData[1]);
                                        element.NodeIDs.Add(lineOfData[3]);
                                        element.NodeIDs.Add(lineOfData[5]);
                                        element.NodeIDs.Add(lineOfData[7]);
                                        break;

                                    default:
                                        logger.Error("Element {0} is of unsupported type {1}.", element.ID, elementTypeNumber);
                                        validRead = false;
                                        break;
                                }
                                // The element is added even when its type or node count was
                                // rejected; validRead is then false, so readData is never
                                // returned.
                                readData.AddElement(element);
                            }
                        }
                        else if (line.StartsWith("TDSETNAM"))
                        {
                            Tuple<string, int, int, int, int> setData = FileAccessUtilities.GetDataFromLine(line);
                            if (setData == null)
                            {
                                logger.Error("Invalid TDSETNAM data line.  Line = {0}", line);
                                validRead = false;
                                continue;
                            }
                            try
                            {
                                // The line after a TDSETNAM record holds the set name, which is
                                // trimmed to become the Section name.
                                line = file.ReadLine();
                            }
                            catch (Exception x)
                            {
                                logger.Error("Unexpected exception reading Section number {0} details (TDSETNAM).  Exception was: {1}", setData.Item3, x.ToString());
                                validRead = false;
                                continue;
                            }
                            Section section = new Section();
                            section.Name = line.Trim();
                            // Add throws on a repeated set number; that exception reaches the
                            // outer catch and stops reading the file.
                            femSetNoSectionMap.Add(setData.Item3, section);
                            // Add empty list for section elements
                            femSetNoElementMap.Add(setData.Item3, new List<int>());
                        }
                        else if (line.StartsWith("GSETMEMB"))
                        {
                            Tuple<string, int, int, int, int> setMemberData = FileAccessUtilities.GetDataFromLine(line);
                            if (setMemberData != null)
                            {
                                // GSETMEMB Lines for shell or membrane elements will have first member of 2, followed by the SetNo, followed by type & number of members.
                                // Remaining lines will be followed by lines of set members
                                int maxElemNo = setMemberData.Item2;
                                int setNo = setMemberData.Item3;
                                List<int> setElements;
                                // Members are collected only for records whose fifth field is 2
                                // and whose set number was already declared by a TDSETNAM line.
                                // Continuation lines of any other GSETMEMB record are left to the
                                // main loop, which ignores lines that match none of the keywords.
                                if (setMemberData.Item5 == 2 && femSetNoElementMap.TryGetValue(setNo, out setElements))
                                {
                                    // This GSETMEMB line is for a named set of shell or membrane elements
                                    bool firstread = true;
                                    // Reads one continuation line per step of four below
                                    // maxElemNo. For example, 13 gives i = 9, 5, 1, so three lines
                                    // are read, and a value of 4 or less reads none.
                                    for (int i = maxElemNo - 4; i > 0; i -= 4)
                                    {
                                        try
                                        {
                                            line = file.ReadLine();
                                        }
                                        catch (Exception x)
                                        {
                                            logger.Error("Unexpected exception reading Section number {0} details (GSETMEMB).  Exception was: {1}", setNo, x.ToString());
                                            validRead = false;
                                            continue;
                                        }
                                        List<Int32> setMembers = FileAccessUtilities.GetDataFromLineX(line);
                                        // An empty list means no integers could be read from the
                                        // line.
                                        if (setMembers.Count == 0)
                                        {
                                            logger.Warning("Error reading file {0}", fileName);
                                            logger.Warning("Could not read Section Elements from line {0}", line);
                                            validRead = false;
                                            continue;
                                        }
                                        else
                                        {
                                            bool skipElem = false;
                                            // The first value of the first continuation line is
                                            // dropped, and all values on later lines are appended
                                            // to the set. Several GSETMEMB records for one set
                                            // append to the same list.
                                            if (firstread)
                                            {
                                                skipElem = true;
                                            }
                                            for (int m_i = 0; m_i < setMembers.Count; m_i++)
                                            {
                                                if (skipElem)
                                                {
                                                    skipElem = false;
                                                    continue;
                                                }
                                                int lineValue = setMembers[m_i];
                                                setElements.Add(lineValue);
                                            }
                                            firstread = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Any exception in the pass ends reading; the checks below still run, but the
                // result is false.
                logger.Error("The Sesam Genie .fem file could not be read.  File: {0}", fileName);
                logger.Error(x.Message);
                validRead = false;
            }
            // At least one TDSETNAM set is required.
            if (femSetNoSectionMap.Count == 0)
            {
                logger.Error("No Set / Section information found in Sesam Genie .fem file: {0}", fileName);
                validRead = false;
            }
            else
            {
                foreach (KeyValuePair<int, Section> pair in femSetNoSectionMap)
                {
                    int femSectionNo = pair.Key;
                    if (femSetNoElementMap.ContainsKey(femSectionNo))
                    {
                        // The set's element numbers are turned into a tuple list. Anything other
                        // than exactly one tuple, including none for a set without members, is
                        // reported as non-contiguous.
                        List<Tuple<int, int>> converted = FileAccessUtilities.CreateElementTupleList(femSetNoElementMap[femSectionNo]);
                        if (converted.Count != 1)
                        {
                            logger.Error("Invalid mesh in Sesam Genie .fem file {0}", fileName);
                            logger.Error("Elements in section {0} are not contiguous.", pair.Value.Name);
                            validRead = false;
                        }
                        // Assigned even when the check failed; validRead then keeps these sections
                        // from being returned.
                        pair.Value.Elements = converted;
                    }
                }
            }
            if (validRead)
            {
                // Create list of sections for return value
                foreach (KeyValuePair<int, Section> pair in femSetNoSectionMap)
                {
                    sections.Add(pair.Value);
                }
                if (sections.Count > 0)
                {
                    // Default flux values are assigned only to a mesh that is about to be
                    // returned.
                    readData.AssignDefaultFluxValues();
                    meshData = readData;
                    logger.Info("Mesh data successfully read from Sesam Genie .fem file {0}", fileName);
                    return true;
                }
                logger.Warning("No section data found in Sesam Genie .fem file {0}", fileName);
            }
            // Reached after any invalid read; meshData and sections still hold the empty values
            // set at the start.
            logger.Error("Invalid Sesam Genie .fem file {0}", fileName);
            return false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the second and third fields of a five-field GNODE line as a (first, second) pair
        /// of integers, or null. A wrong field count returns null without logging, leaving the
        /// caller to mark the read invalid.
        /// </summary>
        private static Tuple<int, int> Fem_GetNodeIDFromGNODELine(string fileName, string line)
        {
            char[] delimiters = { ' ' };
            string[] linedata = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (linedata.Length != 5)
            {
                return null;
            }
            int? internalID = FileAccessUtilities.GetIntFromFloatString(linedata[1]);
            int? externalID = FileAccessUtilities.GetIntFromFloatString(linedata[2]);
            if (!internalID.HasValue || !externalID.HasValue)
            {
                logger.Error("Error reading file: {0}", fileName);
                logger.Error("Unexpected problem reading integers from line: {0}", line);
                return null;
            }
            return new Tuple<int, int>(internalID.Value, externalID.Value);
        }

        /// <summary>
        /// Builds a Node from a five-field GCOORD line holding the node number followed by X, Y and
        /// Z. Returns null on a wrong field count, unparsable values or a node above the surface.
        /// </summary>
        private static Node Fem_GetNodeFromGCOORDLine(string fileName, string line)
        {
            char[] delimiters = { ' ' };
            string[] linedata = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (linedata.Length != 5)
            {
                return null;
            }
            int? nodeID = FileAccessUtilities.GetIntFromFloatString(linedata[1]);
            double? X = FileAccessUtilities.GetDoubleFromString(linedata[2]);
            double? Y = FileAccessUtilities.GetDoubleFromString(linedata[3]);
            double? Z = FileAccessUtilities.GetDoubleFromString(linedata[4]);
            if (!nodeID.HasValue || !X.HasValue || !Y.HasValue || !Z.HasValue)
            {
                logger.Error("Error reading file: {0}", fileName);
                logger.Error("Unexpected problem reading node coordinates from GCOORD line: {0}", line);
                return null;
            }
            // A Z of 1e-8 or more is rejected. A smaller positive Z, such as 5e-9, is set to 0
            // below, matching the z=0 symmetry plane assumed for the mesh.
            if (Z >= 1e-8)
            {
                logger.Error("Error in file: {0}", fileName);
                logger.Error("Node is above sea surface (Z > 0). GCOORD line: {0}", line);
                return null;
            }
            if (Z > 0d)
            {
                logger.Trace("Node assumed to have Z=0, because very close!. GCOORD line: {0}", line);
                Z = 0d;
            }
            Node newNode = new Node() { ID = nodeID.Value, X = X.Value, Y = Y.Value, Z = Z.Value };

            return newNode;
        }

        #endregion Private Methods
    }
}
