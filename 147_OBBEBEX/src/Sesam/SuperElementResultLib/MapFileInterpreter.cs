/*
 * Parses a line-based map file into sorted lookup tables keyed by tree number. The constructor
 * loads every line through MapFileReader and walks them once as a small state machine. Lines of
 * the form "KEY = value" open a super element block (BEGSUP) or set its transformation type. Bare
 * BEG/END markers switch which section the following data lines belong to. Each data line is then
 * routed by the current section to one interpreter method, which files it under the tree number
 * set by the latest BEGSUP. The public properties hand out the internal dictionaries themselves,
 * not copies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Reads the super element map file.
    /// </summary>
    public class MapFileInterpreter : IMapFileInterpreter
    {
        /// <summary>
        /// Section states for the line router; None means data lines are dropped until the next BEG
        /// marker.
        /// </summary>
        private enum ReadingDataKeys
        {
            Nodes,
            Elements,
            Loads,
            Transformation,
            None
        }

        /// <summary>
        /// Keyed by tree number; the value pairs the hierarchy reference (third BEGSUP token) with
        /// the first BEGSUP token.
        /// </summary>
        private readonly SortedDictionary<int, KeyValuePair<int, int>> _superElements;
        /// <summary>
        /// Local node number to global node number, filled only while the open block has hierarchy
        /// reference 1.
        /// </summary>
        private readonly SortedDictionary<int, int> _superElementTopLevelInverseMapNodes;
        /// <summary>
        /// Tree number, then global node number, then a pair built from the second data token
        /// twice.
        /// </summary>
        private readonly SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>> _superElementNodes;
        private readonly SortedDictionary<int, IResultTransformation> _superElementTransformation;
        private readonly SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>> _superElementElements;
        /// <summary>
        /// Tree number, then local load number, then the (global load number, factor) pairs in file
        /// order.
        /// </summary>
        private readonly SortedDictionary<int, SortedDictionary<int, List<KeyValuePair<int, double>>>> _superElementLoads;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mapFileName">The name of the .MAP file to read. Its full path should be provided.</param>
        public MapFileInterpreter(string mapFileName, StreamWriter logFile, bool writeDbg, bool usingLocalStresses)
        {
            _superElementTopLevelInverseMapNodes = new SortedDictionary<int, int>();
            _superElements = new SortedDictionary<int, KeyValuePair<int, int>>();
            _superElementTransformation = new SortedDictionary<int, IResultTransformation>();
            _superElementNodes = new SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>>();
            _superElementElements = new SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>>();
            _superElementLoads = new SortedDictionary<int, SortedDictionary<int, List<KeyValuePair<int, double>>>>();

            // A value of -1 marks that no BEGSUP block is open; every interpreter except
            // SuperElementInterpreter checks for a value of zero or less and discards the line.
            CurrentHierarchyReferenceNumber = -1;
            CurrentTreeNode = -1;
            ReadingData = ReadingDataKeys.None;
            // The whole file is read into memory before any line is interpreted.
            var mapFileReader = new MapFileReader(mapFileName);
            foreach (var dataLine in mapFileReader.MapFileData)
            {
                // Only the text between the first and second '=' is used as the value, and keys
                // other than BEGSUP and TRANSFORMATION are ignored.
                if (dataLine.Contains("="))
                {
                    var lineTokens = Regex.Split(dataLine, "=");
                    switch (lineTokens[0].Trim())
                    {
                        case "BEGSUP":
                            SuperElementInterpreter(lineTokens[1]);
                            break;
                        case "TRANSFORMATION":
                            SuperElementTransformationTypeInterpreter(lineTokens[1], logFile, writeDbg, usingLocalStresses);
                            break;
                    }
                }
                else
                {
                    // Markers must match exactly after trimming, so they are case-sensitive.
                    var data = dataLine.Trim();
                    switch (data)
                    {
                        case "ENDSUP":
                            // ENDSUP does not reset ReadingData, so an unclosed section stays
                            // active, but its lines are discarded because the tree number is now
                            // -1.
                            CurrentTreeNode = -1;
                            CurrentHierarchyReferenceNumber = -1;
                            break;
                        case "BEGTRANSFORMATION":
                            ReadingData = ReadingDataKeys.Transformation;
                            break;
                        case "ENDTRANSFORMATION":
                            ReadingData = ReadingDataKeys.None;
                            break;
                        case "BEGNOD":
                            ReadingData = ReadingDataKeys.Nodes;
                            break;
                        case "ENDNOD":
                            ReadingData = ReadingDataKeys.None;
                            break;
                        case "BEGELM":
                            ReadingData = ReadingDataKeys.Elements;
                            break;
                        case "ENDELM":
                            ReadingData = ReadingDataKeys.None;
                            break;
                        case "BEGLOAD":
                            ReadingData = ReadingDataKeys.Loads;
                            break;
                        case "ENDLOAD":
                            ReadingData = ReadingDataKeys.None;
                            break;
                        // Any other bare line goes to the active section's interpreter. An empty
                        // line inside a nodes, elements or loads section reaches Convert.ToInt32,
                        // which throws FormatException on an empty token.
                        default:
                            switch (ReadingData)
                            {
                                case ReadingDataKeys.Transformation:
                                    SuperElementTransformationInterpreter(data, logFile, writeDbg, usingLocalStresses);
                                    break;
                                case ReadingDataKeys.Nodes:
                                    SuperElementNodeInterpreter(data);
                                    break;
                                case ReadingDataKeys.Elements:
                                    SuperElementElementInterpreter(data);
                                    break;
                                case ReadingDataKeys.Loads:
                                    SuperElementLoadInterpreter(data);
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Mapping of super element parent/ child reference numbers. The Key is the child, the Key.Key is the parent.
        /// The Key.Value is the local hierarchy number.
        /// </summary>
        public SortedDictionary<int, KeyValuePair<int, int>> SuperElementMap => _superElements;

        /// <summary>
        /// The transformation map.
        /// </summary>
        public SortedDictionary<int, IResultTransformation> TransformationMap => _superElementTransformation;

        /// <summary>
        /// The element map.
        /// </summary>
        public SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>> ElementMap => _superElementElements;

        /// <summary>
        /// The node map.
        /// </summary>
        public SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>> NodeMap => _superElementNodes;

        /// <summary>
        /// The load map.
        /// </summary>
        public SortedDictionary<int, SortedDictionary<int, List<KeyValuePair<int, double>>>> LoadMap => _superElementLoads;

        /// <summary>
        /// The global node number of the element nodes with a hierarchy number
        /// equal to 1.
        /// </summary>
        public SortedDictionary<int, int> TopLevelInverseMap => _superElementTopLevelInverseMapNodes;

        private int CurrentTreeNode { get; set; }
        private int CurrentHierarchyReferenceNumber { get; set; }

        /// <summary>
        /// Being get-only, this can be assigned only in the constructor, which is why all section
        /// switching happens inside the constructor loop.
        /// </summary>
        private ReadingDataKeys ReadingData { get; }

        /// <summary>
        /// The value is split on single spaces into the first token, tree number and hierarchy
        /// reference. For example, "BEGSUP = 5 12 1" stores SuperElementMap[12] = (1, 5) and opens
        /// tree 12 with hierarchy reference 1. A repeated tree number makes Add throw
        /// ArgumentException. Extra spaces create empty tokens that shift the indexes or fail to
        /// convert.
        /// </summary>
        private void SuperElementInterpreter(string superElementData)
        {
            var dataTokens = Regex.Split(superElementData.Trim(), " ");
            var localTreeNumber = Convert.ToInt32(dataTokens[1]);
            var localHierarchyReference = Convert.ToInt32(dataTokens[2]);
            _superElements.Add(localTreeNumber, new KeyValuePair<int, int>(localHierarchyReference, Convert.ToInt32(dataTokens[0])));
            CurrentTreeNode = localTreeNumber;
            CurrentHierarchyReferenceNumber = localHierarchyReference;
        }

        private void SuperElementTransformationTypeInterpreter(string superElementData, StreamWriter logFile, bool writeDbg, bool usingLocalStresses)
        {
            // A transformation type outside a BEGSUP block is ignored.
            if (CurrentTreeNode <= 0)
            {
                return;
            }

            // The comparison ignores case, and any value other than NOTIDENTITY sets the flag to
            // false.
            var isNotIdentity = superElementData.Trim().ToUpperInvariant() == "NOTIDENTITY";
            // The type line and the matrix line may come in either order: whichever comes first
            // creates the ResultTransformation, and the other updates it.
            if (_superElementTransformation.TryGetValue(CurrentTreeNode, out var transformation))
            {
                transformation.IsNotIdentityTransformation = isNotIdentity;
            }
            else
            {
                transformation = new ResultTransformation(logFile, writeDbg, usingLocalStresses) { IsNotIdentityTransformation = isNotIdentity};
                _superElementTransformation.Add(CurrentTreeNode, transformation);
            }
        }

        private void SuperElementTransformationInterpreter(string superElementData, StreamWriter logFile, bool writeDbg, bool usingLocalStresses)
        {
            if (CurrentTreeNode <= 0)
            {
                return;
            }

            // Splitting on single spaces means the line must hold exactly 12 tokens, so any
            // repeated space usually makes the line fail this check and be skipped silently.
            var dataTokens = Regex.Split(superElementData.Trim(), " ");
            if (dataTokens.Length != 12)
            {
                return;
            }

            var tempList = new List<double>();
            foreach (var token in dataTokens)
            {
                // Empty tokens can still pass the length check. For example, 11 values with one
                // double space give 12 tokens, one of them empty. That leaves 11 parsed numbers,
                // which the count check below rejects.
                if (token.Length <= 0)
                {
                    continue;
                }

                // Invariant culture requires '.' as the decimal separator; tokens that fail to
                // parse are dropped here and caught by the count check.
                if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var tempDouble))
                {
                    tempList.Add(tempDouble);
                }
            }
            if (tempList.Count != 12)
            {
                return;
            }

            // The 12 values are kept in file order; a later matrix line for the same tree number
            // overwrites T.
            var transformationMatrix = new double[]
                                       {
                                           tempList[0], tempList[1], tempList[2], tempList[3],
                                           tempList[4], tempList[5], tempList[6], tempList[7],
                                           tempList[8], tempList[9], tempList[10], tempList[11]
                                       };
            if (_superElementTransformation.TryGetValue(CurrentTreeNode, out var transformation))
            {
                transformation.T = transformationMatrix;
            }
            else
            {
                transformation = new ResultTransformation(logFile, writeDbg, usingLocalStresses) { T = transformationMatrix};
                _superElementTransformation.Add(CurrentTreeNode, transformation);
            }
        }

        private void SuperElementNodeInterpreter(string superElementData)
        {
            // The first token is the global node number and the second the local one. Parsing
            // comes before the block check, so a malformed line throws even outside a BEGSUP
            // block.
            var dataTokens = Regex.Split(superElementData.Trim(), " ");
            var globalNodeNumber = Convert.ToInt32(dataTokens[0]);
            var localNodeNumber = Convert.ToInt32(dataTokens[1]);
            var localHierarchyNumber = Convert.ToInt32(dataTokens[1]);
            if (CurrentTreeNode <= 0)
            {
                return;
            }

            if (_superElementNodes.TryGetValue(CurrentTreeNode, out var nodeNumbers))
            {
                // Add throws ArgumentException if the same global node appears twice in one block.
                nodeNumbers.Add(globalNodeNumber, new KeyValuePair<int, int>(localNodeNumber, localHierarchyNumber));
            }
            else
            {
                nodeNumbers = new SortedDictionary<int, KeyValuePair<int, int>>
                                       { { globalNodeNumber, new KeyValuePair<int, int>(localNodeNumber, localHierarchyNumber) } };
                _superElementNodes.Add(CurrentTreeNode, nodeNumbers);
            }
            // The inverse map is shared by all blocks with hierarchy reference 1. A local node
            // number repeated across those blocks therefore makes Add throw.
            if (CurrentHierarchyReferenceNumber == 1)
            {
                _superElementTopLevelInverseMapNodes.Add(localNodeNumber, globalNodeNumber);
            }
        }

        private void SuperElementElementInterpreter(string superElementData)
        {
            // Same token layout and error behaviour as the node lines, but with no inverse map.
            var dataTokens = Regex.Split(superElementData.Trim(), " ");
            var globalElementNumber = Convert.ToInt32(dataTokens[0]);
            var localElementNumber = Convert.ToInt32(dataTokens[1]);
            var localHierarchyNumber = Convert.ToInt32(dataTokens[1]);
            if (CurrentTreeNode <= 0)
            {
                return;
            }

            if (_superElementElements.TryGetValue(CurrentTreeNode, out var elementNumbers))
            {
                // A global element number repeated within one block throws ArgumentException.
                elementNumbers.Add(globalElementNumber, new KeyValuePair<int, int>(localElementNumber, localHierarchyNumber));
            }
            else
            {
                elementNumbers = new SortedDictionary<int, KeyValuePair<int, int>>
                                 { { globalElementNumber, new KeyValuePair<int, int>(localElementNumber, localHierarchyNumber) } };
                _superElementElements.Add(CurrentTreeNode, elementNumbers);
            }
        }

        private void SuperElementLoadInterpreter(string superElementData)
        {
            // The tokens are global load number, local load number and factor. A missing third
            // token throws IndexOutOfRangeException, and an empty or unparseable factor throws
            // InvalidDataException. Both checks run before the block check, so they fire even
            // outside a block.
            var dataTokens = Regex.Split(superElementData.Trim(), " ");
            var globalLoadNumber = Convert.ToInt32(dataTokens[0]);
            var localLoadNumber = Convert.ToInt32(dataTokens[1]);
            double loadFactor;
            var dataToken = dataTokens[2];
            if (dataToken.Length > 0)
            {
                if (double.TryParse(dataToken, NumberStyles.Float, CultureInfo.InvariantCulture, out var tempDouble))
                {
                    loadFactor = tempDouble;
                }
                else
                {
                    throw new InvalidDataException("MapFileInterpreter.SuperElementLoadInterpreter -- Invalid load factor string.");
                }
            }
            else
            {
                throw new InvalidDataException("MapFileInterpreter.SuperElementLoadInterpreter -- Empty load factor string.");
            }
            if (CurrentTreeNode <= 0)
            {
                return;
            }

            // Both levels are created on first use, so a tree number appears in LoadMap only once
            // it has a load line.
            if (!_superElementLoads.TryGetValue(CurrentTreeNode, out var loadNumbers))
            {
                loadNumbers = new SortedDictionary<int, List<KeyValuePair<int, double>>>();
                _superElementLoads.Add(CurrentTreeNode, loadNumbers);
            }

            // Several global loads may share one local load number, and duplicates are allowed.
            // For example, lines "3 1 0.5" and "4 1 2.0" in tree 12 give LoadMap[12][1] = [(3,
            // 0.5), (4, 2.0)].
            if (loadNumbers.TryGetValue(localLoadNumber, out var loadFactors))
            {
                loadFactors.Add(new KeyValuePair<int, double>(globalLoadNumber, loadFactor));
            }
            else
            {
                loadFactors = new List<KeyValuePair<int, double>> { new KeyValuePair<int, double>(globalLoadNumber, loadFactor) };
                loadNumbers.Add(localLoadNumber, loadFactors);
            }
        }
    }
}
