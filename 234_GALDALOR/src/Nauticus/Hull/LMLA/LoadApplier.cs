/*
 * Transfers loads from a global finite element model onto a refined local model and collects the
 * results as new cards for the local model's FEM file. The caller runs the public steps in order.
 * ReadDataSources loads both models. MapElements pairs each local element with a global element
 * through x-sliced element groups. CreateNodeLines builds node lines along the mapped global
 * elements. ApplyLoads fills AddCards, and WriteResultingFemFile writes it out. ApplyLoads copies
 * the load case, gravity and, in wave mode, wave cards; then, per global load case, it
 * interpolates surface, line, point and temperature loads onto local elements and can spread
 * support forces as constant tractions over local contact groups. The steps share field state: the
 * used global element and node dictionaries, the node-line index, the load case lists and
 * per-load-case lists that are indexed by a case's position in the global load dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Obrezo.Hull.LMLA;
using GALDALOR.Nauticus.SifWrapper;
using MELVENIX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using Card = OBBEBEX.Sesam.SifApi.DataTypes.Card;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// The dictionaries and lists filled by MapElements and CreateNodeLines are never cleared, so
    /// each public step builds on what the earlier steps left in the fields.
    /// </summary>
    public class LoadApplier
    {
        /// <summary>
        /// Lines written at the top of the log by LogInputData and passed to the Date card that
        /// WriteResultingFemFile appends before writing.
        /// </summary>
        private List<string>            _programIdentification;

        /// <summary>
        /// Global model, read with ReadSIN, and local model, read with ReadFEM; both stay null
        /// until ReadDataSources runs, and every later step reads them.
        /// </summary>
        private FemDataSource           _globalFemDS;
        private FemDataSource           _localFemDS;

        /// <summary>
        /// Only LogInputData reads this value in this class.
        /// </summary>
        private Vector                  _translation;
        /// <summary>
        /// Distance tolerance used for element mapping and the bounding box tests; its size also
        /// selects _lengthUnitFactor in the constructor.
        /// </summary>
        private double                  _distTol;
        /// <summary>
        /// Angle tolerance passed to FindMappedElement when a local element is matched to a global
        /// one.
        /// </summary>
        private double                  _angleTol;

        /// <summary>
        /// Chooses between CopyPointLoadsDistributed (true) and CopyPointLoadsNotDistributed
        /// (false) for every load case.
        /// </summary>
        private bool                    _distributePointLoads;
        /// <summary>
        /// Threshold below which a pressure or temperature value counts as zero, both for the sign
        /// tests and for the all-values-equal test in GetPressurePlane.
        /// </summary>
        private const double            _zeroTol = 1e-12;

        /// <summary>
        /// Temperature change per unit length in z; GetTemperatureDict divides by it to find how
        /// far the z table reaches beyond the sampled heights, and GetTemperatureByZGradient
        /// subtracts distance times this value.
        /// </summary>
        private double                  _temperatureGradient;
        /// <summary>
        /// When false, CopyTemperatureLoads returns at once and no temperature cards are produced.
        /// </summary>
        private bool                    _distributeTemperature;

        /// <summary>
        /// Enables the support contact path: it is passed to ReadSIN, makes ApplyLoads build
        /// support groups, and guards CopySupportContactSurfaceLoads.
        /// </summary>
        private bool _distribute_support;
        /// <summary>
        /// _loadsForState is compared with these two values using ==, so matching is exact and
        /// case-sensitive; any other value skips the tank setup in ApplyLoads and makes
        /// CopySupportContactSurfaceLoads add nothing.
        /// </summary>
        private readonly string _loadsForStateULS = "ULS";
        private readonly string _loadsForStateFLS = "FLS";
        /// <summary>
        /// Compared with _supportType in SetTractionFactor and
        /// AddSupportContactLoadOnElementGroupULS; a value matching none of them takes the final
        /// else branch in SetTractionFactor and leaves all three ULS load components at zero.
        /// </summary>
        private readonly string _supportTypeVertical = "vertical";
        private readonly string _supportTypeTransverse = "transverse";
        private readonly string _supportTypeLongitudinal = "longitudinal";
        private readonly string _supportTypeAntiFloating = "antiFloating";
        /// <summary>
        /// Name of the local element set that holds the contact surface elements; set names from
        /// the model are trimmed before the comparison.
        /// </summary>
        private string _supportContactSurfaceSet;
        private string _loadsForState;
        private string _supportType;
        /// <summary>
        /// Multiplies the compressive axial force in the ULS path to give the in-plane traction
        /// components.
        /// </summary>
        private double _frictionCoefficient;
        /// <summary>
        /// Name of the global element set whose shell elements are summed into _tankForces; it is
        /// used only for ULS.
        /// </summary>
        private string _cargoTankSet;
        /// <summary>
        /// Wave mode changes how the global model is read, adds the wave cards, limits
        /// per-load-case copying to surface loads, and drops one extra trailing card in
        /// AddLineLoadsToElements.
        /// </summary>
        private bool _waveLoadAnalysis;

        /// <summary>
        /// Keyed by global element id. It holds each global element with at least one mapped local
        /// element, plus the global beams and trusses that MapElements attached to a shell; the
        /// surface, line and temperature copying all iterate it.
        /// </summary>
        private Dictionary<int, Element> _usedGlobalElementsDic;
        /// <summary>
        /// Global nodes that lie on a node line, added by CreateNodeLines; both point load paths
        /// take their candidate nodes from here.
        /// </summary>
        private Dictionary<int, Node> _usedGlobalNodesDic;
        /// <summary>
        /// Maps a global node id to the node lines that start or end at it; each line is listed
        /// under both end ids, and mid nodes are not indexed.
        /// </summary>
        private Dictionary<int, List<NodeLine>> _nodeNodeLineDic;
        /// <summary>
        /// All node lines in creation order; CopyPointLoadsDistributed spreads loads along them and
        /// ResetPointLoads clears them.
        /// </summary>
        private List<NodeLine> _nodeLines;
        /// <summary>
        /// Load cases that have gravity cards; AddLineLoadsToElements drops one trailing line load
        /// card for these cases.
        /// </summary>
        private List<int> _gravityLoadCases;
        /// <summary>
        /// Filled by CopyWaveLoads with the load case of each copied wave card.
        /// </summary>
        private List<int> _waveLoadCases;
        /// <summary>
        /// Load cases that have Bnacclo cards; AddLineLoadsToElements drops one trailing line load
        /// card for these cases as well.
        /// </summary>
        private List<int> _bnaccloLoadCases;

        /// <summary>
        /// Output cards. ApplyLoads replaces the list, and AddCard discards cards while it is null.
        /// WriteResultingFemFile writes the list and then empties it.
        /// </summary>
        public List<Card> AddCards;

        /// <summary>
        /// Ids of global load cases that already exist in the local model; CopyLoadCases adds no
        /// Tdload card for them, and ApplyLoads marks them as merging in the log.
        /// </summary>
        private List<int> _mergedLoadCases;
        /// <summary>
        /// Local elements for which no global element was found; MapElements counts them, and
        /// CopyTemperatureLoads gives them temperatures from the z table.
        /// </summary>
        private List<Element> _locNotMappedElements;

        /// <summary>
        /// Global elements from the cargo tank set; ApplyLoads fills this only when support
        /// distribution is on and the state is ULS.
        /// </summary>
        private List<Element> _gloTankBounaryElements;
        /// <summary>
        /// Holds one summed tank force per global load case, in the order of _globalFemDS.Loads.
        /// AddSupportContactLoadOnElementGroupULS reads it by the position of the load case in
        /// that order.
        /// </summary>
        private List<Vector> _tankForces = new List<Vector>();

        /// <summary>
        /// Step and scale for the temperature z table: 0.001 when the distance tolerance is below
        /// 1, otherwise 1. With 0.001 the table advances by 0.001 and z keys are rounded to 3
        /// decimals; with 1 it advances by 1 and keys are rounded to whole numbers.
        /// </summary>
        private double                  _lengthUnitFactor = 1.0;

        /// <summary>
        /// Stores the settings and creates empty collections; neither model is read here, so
        /// ReadDataSources must run before any other step.
        /// </summary>
        public LoadApplier(List<string> programIdentification, double distTol, double angleTol, Vector translation, bool distributePointLoads, double temperatureGradient, bool distributeTemperature, bool distribute_support, string supportContactSurfaceSet, string loadsForState, string supportType, double frictionCoefficient, string cargoTankSet, bool waveLoadAnalysis)
        {
            _programIdentification      = programIdentification;

            _distTol                    = distTol;
            _angleTol                   = angleTol;
            _translation                = translation;
            _distributePointLoads       = distributePointLoads;
            _temperatureGradient        = temperatureGradient;
            _distributeTemperature      = distributeTemperature;
            _distribute_support         = distribute_support;
            _supportContactSurfaceSet   = supportContactSurfaceSet;
            _loadsForState              = loadsForState;
            _supportType                = supportType;
            _frictionCoefficient        = frictionCoefficient;
            _cargoTankSet               = cargoTankSet;
            _waveLoadAnalysis           = waveLoadAnalysis;

            _usedGlobalElementsDic      = new Dictionary<int, Element>();
            _usedGlobalNodesDic         = new Dictionary<int, Node>();
            _nodeNodeLineDic            = new Dictionary<int, List<NodeLine>>();
            _nodeLines                  = new List<NodeLine>();
            _gravityLoadCases           = new List<int>();
            _waveLoadCases              = new List<int>();
            _bnaccloLoadCases           = new List<int>();
            _mergedLoadCases            = new List<int>();
            _locNotMappedElements       = new List<Element>();
            _gloTankBounaryElements     = new List<Element>();

            // For example, a tolerance of 0.01 gives a factor of 0.001, while 5.0 keeps 1.0; no
            // other setting affects this factor.
            if (distTol < 1)
                _lengthUnitFactor = 0.001;
        }

        /// <summary>
        /// Writes the run settings to the log and changes no state.
        /// </summary>
        public void LogInputData(string femFileName, string sinFileName)
        {
            foreach (string s in _programIdentification)
                Logger.Info(this, s);
            Logger.NewLine();

            Logger.Info(this, "{INPUT DATA}");
            Logger.Info(this, "Local model FEM file: " + femFileName);
            Logger.Info(this, "Global model SIN file: " + sinFileName);
            Logger.Info(this, "Tolerance, distance: " + _distTol.ToString());
            Logger.Info(this, "Tolerance, angle: " + _angleTol.ToString());
            Logger.Info(this, "Temperature gradient: " + _temperatureGradient.ToString());
            Logger.Info(this, "Translation of local model:");

            Logger.IncreaseIndent();
            Logger.Info(this, "DX: " + _translation.x.ToString());
            Logger.Info(this, "DY: " + _translation.y.ToString());
            Logger.Info(this, "DZ: " + _translation.z.ToString());
            Logger.DecreaseIndent();

            if (_distributePointLoads)
                Logger.Info(this, "Distribute point loads in refined mesh areas: yes");
            else
                Logger.Info(this, "Distribute point loads in refined mesh areas: no");
            Logger.NewLine();
        }

        /// <summary>
        /// Reads the local model before the global one so that the warnings about existing local
        /// loads can be logged in between; it returns true whenever both reads return.
        /// </summary>
        public bool ReadDataSources(SifApiReader localReader, SifApiReader globalReader)
        {
            Logger.NewLine();
            Logger.Info(this, "{LOADING LOCAL FE MODEL}");
            _localFemDS = new FemDataSource(localReader);
            _localFemDS.ReadFEM();

            // In wave mode ApplyLoads copies only surface loads per load case, so this branch only
            // logs; nothing here removes loads from the local model.
            if (_waveLoadAnalysis)
            {
                Logger.NewLine();
                Logger.Info(this, "Warning: For wave load analysis, only wave, gravity and surface loads are transferred to local model.");
                if (_localFemDS.Loads.Count > 0)
                    Logger.Info(this, "         All local loads that exists already in the local model are not used.");
                Logger.NewLine();
            }
            else
            {
                // Outside wave mode, local load cases whose ids match global ones are recorded
                // later by CopyLoadCases, and their loads are combined with the transferred loads.
                if (_localFemDS.Loads.Count > 0)
                {
                    Logger.NewLine();
                    Logger.Info(this, "WARNING: Local model contains loads. Local model load cases and global");
                    Logger.Info(this, "model load cases will be merged in the updated local model FEM file.");
                    Logger.Info(this, "If this is not the intension, please delete all loads in the original");
                    Logger.Info(this, "local model FEM file.");
                    Logger.NewLine();
                }
            }

            Logger.NewLine();
            Logger.Info(this, "{LOADING GLOBAL FE MODEL}");
            _globalFemDS = new FemDataSource(globalReader);
            _globalFemDS.ReadSIN(_waveLoadAnalysis, _distribute_support);

            return true;
        }

        /// <summary>
        /// Returns false and maps nothing when the two models' bounding boxes do not overlap in all
        /// three directions; otherwise it fills _usedGlobalElementsDic, the LocalElements lists of
        /// the global elements, and _locNotMappedElements.
        /// </summary>
        public bool MapElements()
        {
            var ok = true;
            Logger.NewLine();
            Logger.Info(this, "{MAPPING LOCAL MODEL ELEMENTS TO GLOBAL MODEL ELEMENTS}");

            Vector locPmin, locPmax;
            _localFemDS.GetBoundingBox(out locPmin, out locPmax);
            var localLength = locPmax.x - locPmin.x;

            Vector gloPmin, gloPmax;
            _globalFemDS.GetBoundingBox(out gloPmin, out gloPmax);
            var gloLength = gloPmax.x - gloPmin.x;

            var overlapBBox = new Vector();
            // Each extent is widened by 1e-6 on both sides before the overlap lengths are taken,
            // and all three lengths must be positive for mapping to go ahead.
            overlapBBox.x = Utils.GetOverlapLength(locPmin.x - 1e-6, locPmax.x + 1e-6, gloPmin.x - 1e-6, gloPmax.x + 1e-6);
            overlapBBox.y = Utils.GetOverlapLength(locPmin.y - 1e-6, locPmax.y + 1e-6, gloPmin.y - 1e-6, gloPmax.y + 1e-6);
            overlapBBox.z = Utils.GetOverlapLength(locPmin.z - 1e-6, locPmax.z + 1e-6, gloPmin.z - 1e-6, gloPmax.z + 1e-6);

            if (overlapBBox.x > 0 && overlapBBox.y > 0 && overlapBBox.z > 0)
            {
                // The number of x slices scales with the local model's share of the global length.
                // For example, a local length of 20 against a global length of 200 gives
                // (int)(50*20/200) = 5 slices of 4 each. A short local model still gets one slice,
                // and so does a global model of zero length.
                var numOfBins = 1;
                if (gloLength > 0)
                {
                    numOfBins = (int)(50.0 * localLength / gloLength);
                    numOfBins = Math.Max(numOfBins, 1);
                }

                var elementGroups = new List<ElementGroup>();

                // The slices cover only the local model's x range, and their ±1e6 limits in y and
                // z make each slice span the whole cross-section.
                var step = (locPmax.x - locPmin.x) / (numOfBins * 1.0);
                var x = locPmin.x;
                for (var i = 1; i <= numOfBins; i++)
                {
                    var p1 = new Vector(x, -1e6, -1e6);
                    x += step;
                    var p2 = new Vector(x, +1e6, +1e6);
                    elementGroups.Add(new ElementGroup(p1, p2, _distTol));
                }
                // Global elements are distributed into the slices so that each local element is
                // compared only with nearby global elements.
                _globalFemDS.AddElementsToElementGroups(elementGroups);

                // Find overlapping partly or full
                for (var i = 0; i < _localFemDS.Elements.Count; i++)
                {
                    var locElement = _localFemDS.Elements[i];
                    var gloElement = (Element)null;

                    // The search stops at the first slice that contains the local element and also
                    // yields a match, so a local element maps to at most one global element.
                    for (var j = 0; j < elementGroups.Count && gloElement == null; j++)
                    {
                        var elementGroup = elementGroups[j];
                        if (elementGroup.ElementInsideBoundingBox(locElement))
                            gloElement = elementGroup.FindMappedElement(locElement, _distTol, _angleTol);
                    }

                    if (gloElement != null)
                    {
                        Element gE;
                        // Several local elements can map to the same global element, so the
                        // dictionary add is guarded; the local element is appended to
                        // LocalElements in both cases.
                        if (!_usedGlobalElementsDic.TryGetValue(gloElement.Id, out gE))
                            _usedGlobalElementsDic.Add(gloElement.Id, gloElement);

                        gloElement.LocalElements.Add(locElement);
                    }
                    else
                    {
                        _locNotMappedElements.Add(locElement);
                    }
                }

                // This second pass picks up global beams and trusses that received no local
                // element but have an end inside the local bounding box. Each one is tied to the
                // neighbouring flat shell that holds the most local elements and is then treated
                // as used.
                foreach (var gloElement in _globalFemDS.Elements)
                {
                    var beam = gloElement as Beam;
                    var truss = gloElement as Truss;
                    Element temp;
                    if (beam != null || truss != null)
                    {
                        if (!_usedGlobalElementsDic.TryGetValue(gloElement.Id, out temp))
                        {
                            Vector gloBar1MinP, gloBar1MaxP;
                            gloElement.GetBoundingBox(out gloBar1MinP, out gloBar1MaxP);

                            if (gloBar1MinP.isInsideBoundingBox(locPmin, locPmax, _distTol) ||
                                gloBar1MaxP.isInsideBoundingBox(locPmin, locPmax, _distTol))
                            {
                                // Only the two end nodes are used to find adjacent global
                                // elements.
                                var nodes = new List<Node> { gloElement.Nodes[0], gloElement.Nodes[gloElement.Nodes.Count - 1] };
                                var elements = _globalFemDS.GetElements(nodes);
                                var localElementCount = 0;
                                foreach (var gloShellElement in elements)
                                {
                                    var flatShellElement = gloShellElement as FlatShell;
                                    if (flatShellElement != null)
                                    {
                                        // The comparison is strict. A shell with no local elements
                                        // is never chosen, and on a tie the shell found first is
                                        // kept; a bar with no chosen shell is not added to the
                                        // used elements.
                                        if (flatShellElement.LocalElements.Count > localElementCount)
                                        {
                                            if (beam != null)
                                                beam.ConnectedShellElement = flatShellElement;
                                            else if (truss != null)
                                                truss.ConnectedShellElement = flatShellElement;
                                            localElementCount = flatShellElement.LocalElements.Count;
                                        }
                                    }
                                }

                                if ((beam != null && beam.ConnectedShellElement != null) ||
                                    (truss != null && truss.ConnectedShellElement != null))
                                    _usedGlobalElementsDic.Add(gloElement.Id, gloElement);
                            }
                        }
                    }
                }

                // countOk holds the number of unmapped local elements and countNotOk the mapped
                // ones, and the two log lines below print them that way round.
                var countOk = _locNotMappedElements.Count;
                var countNotOk = _localFemDS.Elements.Count - countOk;

                Logger.IncreaseIndent();
                Logger.Info(this, "Number of elements in local model mapped to corresponding global model elements: " + countNotOk.ToString());
                Logger.Info(this, "Number of elements in local model not mapped to corresponding global model elements: " + countOk.ToString());

                // Unmapped elements are reported per element type, in ascending type order, with
                // one count line for each type.
                foreach (var group in _locNotMappedElements.GroupBy(x => x.ElementType).OrderBy(g => g.Key))
                    Logger.Info(this, "          Elements of type " + group.Key.ToString() + " (" + group.Key.Description() + "):  " + group.Count());

                Logger.DecreaseIndent();
            }
            else
            {
                // On no overlap, both extents are logged rounded to 3 decimals; no mapping state
                // is changed.
                Logger.IncreaseIndent();
                Logger.Info(this, "ERROR: Global model and local model are not overlapping");

                Logger.Info(this, "Extent global model:");
                Logger.IncreaseIndent();
                Logger.Info(this, "x: " + Math.Round(gloPmin.x, 3, MidpointRounding.AwayFromZero) + " -> " + Math.Round(gloPmax.x, 3, MidpointRounding.AwayFromZero));
                Logger.Info(this, "y: " + Math.Round(gloPmin.y, 3, MidpointRounding.AwayFromZero) + " -> " + Math.Round(gloPmax.y, 3, MidpointRounding.AwayFromZero));
                Logger.Info(this, "z: " + Math.Round(gloPmin.z, 3, MidpointRounding.AwayFromZero) + " -> " + Math.Round(gloPmax.z, 3, MidpointRounding.AwayFromZero));
                Logger.DecreaseIndent();

                Logger.Info(this, "Extent local model:");
                Logger.IncreaseIndent();
                Logger.Info(this, "x: " + Math.Round(locPmin.x, 3, MidpointRounding.AwayFromZero) + " -> " + Math.Round(locPmax.x, 3, MidpointRounding.AwayFromZero));
                Logger.Info(this, "y: " + Math.Round(locPmin.y, 3, MidpointRounding.AwayFromZero) + " -> " + Math.Round(locPmax.y, 3, MidpointRounding.AwayFromZero));
                Logger.Info(this, "z: " + Math.Round(locPmin.z, 3, MidpointRounding.AwayFromZero) + " -> " + Math.Round(locPmax.z, 3, MidpointRounding.AwayFromZero));
                Logger.DecreaseIndent();

                Logger.NewLine();
                Logger.Info(this, "Please check that");
                Logger.IncreaseIndent();
                Logger.Info(this, "- global model and local model have same length units");
                Logger.Info(this, "- translation of local model is correct");
                Logger.NewLine();
                Logger.DecreaseIndent();
                Logger.DecreaseIndent();
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Builds one node line per distinct pair of global end nodes across the used global
        /// elements, and indexes each line under both end ids. Elements are first sorted by falling
        /// local element count, so when two elements share an edge, the one with more mapped local
        /// elements supplies the node line.
        /// </summary>
        public void CreateNodeLines()
        {
            var elements = _usedGlobalElementsDic.Values.ToList();
            // List.Sort is not stable, so elements with equal counts can be handled in any order.
            elements.Sort(CompareElements);

            foreach (var element in elements)
            {
                for (var elementLine = 1; elementLine <= element.NumberOfLines; elementLine++)
                {
                    var nl = element.GetLocalNodeLine(elementLine);
                    // Lines without a local counterpart or without both end nodes are skipped.
                    // Because every line is indexed under both ends, GetNodeLine finds an existing
                    // line whichever way round its ends are given.
                    if (nl != null && nl.GlobalStartNode != null && nl.GlobalEndNode != null &&
                        GetNodeLine(nl.GlobalStartNode.Id, nl.GlobalEndNode.Id) == null)
                    {
                        nl.SetNodeReferences();
                        _nodeLines.Add(nl);

                        // update global node references
                        Node temp;
                        // Start, optional mid and end nodes are added to the used global nodes;
                        // the point load steps draw their candidate nodes from this set.
                        if (!_usedGlobalNodesDic.TryGetValue(nl.GlobalStartNode.Id, out temp))
                            _usedGlobalNodesDic.Add(nl.GlobalStartNode.Id, nl.GlobalStartNode);
                        if (nl.GlobalMidNode != null)
                            if (!_usedGlobalNodesDic.TryGetValue(nl.GlobalMidNode.Id, out temp))
                                _usedGlobalNodesDic.Add(nl.GlobalMidNode.Id, nl.GlobalMidNode);
                        if (!_usedGlobalNodesDic.TryGetValue(nl.GlobalEndNode.Id, out temp))
                            _usedGlobalNodesDic.Add(nl.GlobalEndNode.Id, nl.GlobalEndNode);

                        // update node references

                        List<NodeLine> nodeLines;
                        // The line is listed under its start id and under its end id, creating
                        // each list on first use.
                        if (_nodeNodeLineDic.TryGetValue(nl.GlobalStartNode.Id, out nodeLines))
                            nodeLines.Add(nl);
                        else
                        {
                            nodeLines = new List<NodeLine>();
                            nodeLines.Add(nl);
                            _nodeNodeLineDic.Add(nl.GlobalStartNode.Id, nodeLines);
                        }

                        if (_nodeNodeLineDic.TryGetValue(nl.GlobalEndNode.Id, out nodeLines))
                            nodeLines.Add(nl);
                        else
                        {
                            nodeLines = new List<NodeLine>();
                            nodeLines.Add(nl);
                            _nodeNodeLineDic.Add(nl.GlobalEndNode.Id, nodeLines);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself when the node has lines, and a new empty list otherwise;
        /// CopyPointLoadsDistributed copies it before removing entries, so the index stays intact.
        /// </summary>
        private List<NodeLine> GetNodeLines(int nodeId)
        {
            List<NodeLine> nodeLine;
            if (!_nodeNodeLineDic.TryGetValue(nodeId, out nodeLine))
                nodeLine = new List<NodeLine>();
            return nodeLine;
        }

        /// <summary>
        /// Returns the first line listed under nodeId1 whose start or end is nodeId2, so the
        /// direction does not matter; it returns null when nodeId1 has no lines or none of them
        /// reaches nodeId2.
        /// </summary>
        private NodeLine GetNodeLine(int nodeId1, int nodeId2)
        {
            List<NodeLine> nodeLines;
            if (!_nodeNodeLineDic.TryGetValue(nodeId1, out nodeLines))
                return null;

            NodeLine nodeLine = null;
            for (var i = 0; i < nodeLines.Count && nodeLine == null; ++i)
            {
                var line = nodeLines[i];
                if (line.GlobalStartNode.Id == nodeId2 || line.GlobalEndNode.Id == nodeId2)
                    nodeLine = line;
            }

            return nodeLine;
        }

        /// <summary>
        /// Creates a new AddCards list, discarding any cards not yet written, then adds the cards
        /// in a fixed order: load cases, gravity, wave (wave mode only), then the per-load-case
        /// loads. It returns true once all steps have run.
        /// </summary>
        public bool ApplyLoads()
        {
            AddCards = new List<Card>();
            Logger.NewLine();
            Logger.Info(this, "{COPYING LOADS FROM GLOBAL MODEL TO LOCAL MODEL}");

            Logger.Info(this, "... copying load cases ...");
            CopyLoadCases();

            Logger.Info(this, "... copying gravity loads ...");
            CopyGravityLoads();

            if(_waveLoadAnalysis)
            {
                Logger.Info(this, "... copying wave loads ...");
                CopyWaveLoads();
            }

            Logger.Info(this, "... copying surface loads, line loads and point loads ...");

            // When support distribution is off, the list stays empty, so no node is excluded from
            // the point loads and no traction cards are made.
            var supportLoads = new List<SupportLoad>();
            if (_distribute_support)
            {
                if(_loadsForState == _loadsForStateULS)
                {
                    // The tank element list and _tankForces must be ready before GetSupportLoads
                    // and the ULS traction step, which index _tankForces by load case position.
                    _gloTankBounaryElements = GetupGlobalTankBoundaryElements();
                    CalculateResultantForceTanks();
                }

                Logger.Info(this, "... calculating loads from tank supports ...");
                supportLoads = GetSupportLoads();
            }

            Logger.IncreaseIndent();
            var countedGloNodeAsSupport = new List<int>();
            // Global nodes that belong to any support group are kept out of CopyPointLoads; in FLS
            // their node loads are applied through the group tractions instead, and the list may
            // hold the same id more than once.
            supportLoads.ForEach(s => s.GlobalNodes.ForEach(x => countedGloNodeAsSupport.Add(x.Id)));

            if(!_waveLoadAnalysis)
            {
                // Load cases are visited in the order of the global load dictionary, the same
                // order used for the support sums and tank forces.
                foreach (var loadCase in _globalFemDS.Loads)
                {
                    var llc = loadCase.Key;
                    var text = "LC " + llc;
                    if (_mergedLoadCases.Contains(llc))
                        text += " (merging local model loads and global model loads)";
                    Logger.Info(this, text);

                    CopySurfaceLoads(llc);
                    CopyLineLoads(llc);
                    CopyPointLoads(llc, countedGloNodeAsSupport);
                    CopyTemperatureLoads(llc);
                    CopySupportContactSurfaceLoads(llc, supportLoads);
                }
            }
            else
            {
                // In wave mode the load cases are numbered 1 to the number of Brigac entries
                // instead of being taken from the load dictionary; for example, three entries give
                // cases 1, 2 and 3, with surface loads only.
                for(int llc = 1; llc < _globalFemDS.Brigacs.Count + 1; llc ++)
                {
                    var text = "LC " + llc;
                    Logger.Info(this, text);
                    CopySurfaceLoads(llc);
                }
            }

            Logger.DecreaseIndent();

            return true;
        }

        /// <summary>
        /// Collects the ids from every global set whose trimmed name equals _cargoTankSet, removes
        /// duplicates, and returns the matching global elements in model order; it returns an empty
        /// list when no set matches.
        /// </summary>
        private List<Element> GetupGlobalTankBoundaryElements()
        {
            var elementIds = new List<int>();

            var cargoTanks = _globalFemDS.SetElements.Where(x => x.Key.Trim() == _cargoTankSet).ToList();
            if (cargoTanks.Count == 0)
                return new List<Element>();

            cargoTanks.ForEach(x => elementIds.AddRange(x.Value));
            elementIds = elementIds.Distinct().ToList();

            return _globalFemDS.Elements.Where(x => elementIds.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Cards are discarded while AddCards is null, which is the case before ApplyLoads has run;
        /// null cards are ignored.
        /// </summary>
        private void AddCard(Card card)
        {
            if (AddCards == null)
                return;

            if (card == null)
                return;

            AddCards.Add(card);
        }

        /// <summary>
        /// Adds a Tdload card, with the same id, name and text, for each global load case the local
        /// model lacks, and records already existing ids as merged instead of adding a second card.
        /// </summary>
        private void CopyLoadCases()
        {
            foreach (var loadCase in _globalFemDS.Loads)
            {
                var load = loadCase.Value;

                if (!_localFemDS.Loads.ContainsKey(load.Tdload.Id))
                {
                    var tdload = new Tdload(load.Tdload.Id, load.Tdload.Gsname, "") {Gstext = load.Tdload.Gstext};
                    AddCard(tdload);
                }
                else
                {
                    _mergedLoadCases.Add(load.Tdload.Id);
                }
            }
        }

        /// <summary>
        /// Copies each global gravity card by its raw data and records its load case, in every
        /// mode, so that the line load step can recognise gravity cases.
        /// </summary>
        private void CopyGravityLoads()
        {
            foreach (var keyValuePair in _globalFemDS.Bgravs)
            {
                var bgrav = keyValuePair.Value;
                var bgrav1 = new Bgrav();
                bgrav1.Initialize(bgrav.GetLfData());
                AddCard(bgrav1);
                _gravityLoadCases.Add(bgrav.Llc);
            }
        }

        /// <summary>
        /// Brigac and Bnacclo cards are rebuilt from their raw data and their load cases recorded;
        /// Wdresref cards are added as the existing objects.
        /// </summary>
        private void CopyWaveLoads()
        {
            foreach (var keyValuePair in _globalFemDS.Brigacs)
            {
                var brigac = keyValuePair.Value;
                var brigac1 = new Brigac();
                brigac1.Initialize(brigac.GetLfData());
                AddCard(brigac1);
                _waveLoadCases.Add(brigac.Llc);
            }

            foreach (var keyValuePair in _globalFemDS.Bnacclo)
            {
                var bnaccloLoad = keyValuePair.Value;
                var bnaccloLoad1 = new Bnacclo();
                bnaccloLoad1.Initialize(bnaccloLoad.GetLfData());
                AddCard(bnaccloLoad1);
                _bnaccloLoadCases.Add(bnaccloLoad.Llc);
            }

            foreach (var keyValuePair in _globalFemDS.Wdresrefs)
            {
                AddCard(keyValuePair.Value);
            }
        }

        /// <summary>
        /// First reads the surface load cards of every used global element for this load case, in
        /// ascending element id order, then applies each element's non-empty list to its mapped
        /// local elements.
        /// </summary>
        private void CopySurfaceLoads(int llc)
        {
            var elementToBeuslos = new Dictionary<int, List<Beuslo>>();
            foreach(var globalElementId in _usedGlobalElementsDic.Select(e => e.Key).ToList().Select(e => e).OrderBy(e => e).ToList())
            {
                var beuslos = _globalFemDS.SifReader.ReadSelectedLoadCard<Beuslo>(llc, globalElementId);
                elementToBeuslos.Add(globalElementId, beuslos);
            }

            foreach(var glElementIdToBeuslos in _usedGlobalElementsDic)
            {
                var globalElement = _usedGlobalElementsDic[glElementIdToBeuslos.Key];
                var locElements = globalElement.LocalElements;
                var beuslos = elementToBeuslos[glElementIdToBeuslos.Key];

                if (beuslos.Count > 0)
                {
                    beuslos.Reverse(); // in order to sort out late coming boundary condition
                    AddSurfaceLoadsToElements(globalElement, beuslos, locElements, llc);
                }
            }
        }

        /// <summary>
        /// Only flat shell global elements are handled, and only local flat shells receive loads.
        /// Lotyp 1 cards go through the normal-pressure path, Lotyp 2 cards through the
        /// three-component path, and other Lotyp values are ignored.
        /// </summary>
        private void AddSurfaceLoadsToElements(Element gloElement, List<Beuslo> gloBeuslos, List<Element> locElements, int llc)
        {
            if (gloElement == null)
                return;

            if (gloBeuslos == null)
                return;

            if (locElements == null)
                return;

            var gloShellElement = gloElement as FlatShell;
            if (gloShellElement == null)
                return;

            var locFlatShells = new List<FlatShell>();
            // Only mapped local elements that are FlatShells are taken. Other element types and
            // null entries are skipped.
            foreach (var locElement in locElements.OfType<FlatShell>())
            {
                if (locElement == null)
                    continue;

                locFlatShells.Add(locElement);
            }

            foreach (var gloBeuslo in gloBeuslos)
            {
                switch (gloBeuslo.Lotyp)
                {
                    case 1:
                        AddNormalPressureToElements(gloShellElement, gloBeuslo, locFlatShells, llc);
                        break;
                    case 2:
                        AddCompositePressureToElements(gloShellElement, gloBeuslo, locFlatShells, llc);
                        break;
                }
            }
        }

        /// <summary>
        /// Fits a plane through the global corner nodes, using their coordinates in the element
        /// plane and their pressure as height, and reads it at each local node to build one card
        /// per local element. An imaginary plane is fitted as well when Complx is 1. It throws
        /// NotSupportedException when the card does not hold one value per global node.
        /// </summary>
        private void AddNormalPressureToElements(FlatShell gloElement, Beuslo gloBeuslo, List<FlatShell> locElements, int llc)
        {
            if (gloElement == null)
                return;

            if (gloBeuslo == null)
                return;

            if (locElements == null)
                return;

            if (gloElement.Nodes.Count != gloBeuslo.Ndof)
                throw new NotSupportedException();

            // calculate pressure planes in plane coordinate system
            var gloCornerNodeIdxs = gloElement.CornerNodeIdxs;
            var gloElementLocalSystem = gloElement.LocalSystem;
            var gloNodesPlaneCoords = new List<Vector>();
            var gloPressures = new List<double>();
            var gloIPressures = new List<double>();

            // The flags record whether all corner values are non-negative or all non-positive
            // within _zeroTol. For example, corners 10, 10, 0, 0 give allPressurePos true, so a
            // local node where the plane gives -0.5 is clamped to 0 by CalculatePressure.
            bool allPressurePos = true;
            bool allPressureNeg = true;
            bool allIPressurePos = true;
            bool allIPressureNeg = true;
            for (var i = 0; i < gloCornerNodeIdxs.Count; i++)
            {
                var nodePlaneCoord = new Vector();
                gloElementLocalSystem.PointGlobalToLocal(gloElement.Nodes[gloCornerNodeIdxs[i]].Gcoord, nodePlaneCoord);
                gloNodesPlaneCoords.Add(nodePlaneCoord);

                gloPressures.Add(gloBeuslo.Rload[gloCornerNodeIdxs[i]]);
                if (gloBeuslo.Rload[gloCornerNodeIdxs[i]] < -_zeroTol)
                    allPressurePos = false;
                if (gloBeuslo.Rload[gloCornerNodeIdxs[i]] > _zeroTol)
                    allPressureNeg = false;

                // When Complx is 0, gloIPressures stays empty, so GetPressurePlane returns null
                // for it; the check below accepts that because it only requires the imaginary
                // plane when Complx is 1.
                if (gloBeuslo.Complx == 1)
                {
                    gloIPressures.Add(gloBeuslo.Iload[gloCornerNodeIdxs[i]]);
                    if (gloBeuslo.Iload[gloCornerNodeIdxs[i]] < -_zeroTol)
                        allIPressurePos = false;
                    if (gloBeuslo.Iload[gloCornerNodeIdxs[i]] > _zeroTol)
                        allIPressureNeg = false;
                }
            }

            var pressurePlane = GetPressurePlane(gloNodesPlaneCoords, gloPressures);
            var iPressurePlane = GetPressurePlane(gloNodesPlaneCoords, gloIPressures);
            // No cards are added when a required plane cannot be built, such as with fewer than
            // three corners.
            if (pressurePlane == null || (gloBeuslo.Complx == 1 && iPressurePlane == null))
                return;

            // apply pressure to local shell elements
            foreach (var locElement in locElements)
            {
                var factor = 1.0;
                var side = gloBeuslo.Side;
                // SIDE(OF LOAD). Possible values:
                //           0 : Same side as normal vector of element. For LOTYP=1 only. Default if SIDE=0.
                // -1 , 1 : Same side as normal vector of plane.
                // -2 , 2 : Opposite side of normal vector of plane.
                // -3 , 3 : Opposite side of normal vector of element. For LOTYP=1 only.

                if (Vector.angle(gloElement.Normal, locElement.Normal) > 90.0) // opposite side
                {
                    factor = -1.0;

                    switch (gloBeuslo.Side)
                    {
                        case 1:
                            side = 3;
                            break;
                        case 3:
                            side = 1;
                            break;
                        default:
                            side = 2;
                            break;
                    }
                }

                // The record has a 9-value header plus one value per node for the real part and,
                // when Complx is 1, another for the imaginary part. For example, a 4-node element
                // gives 13 values, or 17 when complex; slot 0 holds this length.
                var newLoads = 9 + locElement.Nodes.Count * (1 + gloBeuslo.Complx);
                var loads = new double[newLoads];
                loads[0] = newLoads;
                loads[1] = llc;
                loads[2] = gloBeuslo.Lotyp;
                loads[3] = gloBeuslo.Complx;
                loads[4] = gloBeuslo.Layer;
                loads[5] = locElement.Id;
                loads[6] = locElement.Nodes.Count;
                loads[7] = gloBeuslo.Intno;
                loads[8] = side;

                var count = 9;

                for (var i = 0; i < locElement.Nodes.Count; i++)
                {
                    var nodeGCoord = locElement.Nodes[i].Gcoord;
                    var nodePlaneCoord = new Vector();
                    gloElementLocalSystem.PointGlobalToLocal(nodeGCoord, nodePlaneCoord);
                    var newVal = CalculatePressure(nodePlaneCoord, pressurePlane, allPressurePos, allPressureNeg) * factor;
                    loads[count] = newVal;
                    count++;
                }

                // This loop runs once per node when Complx is 1 and not at all when it is 0.
                for (var i = 0; i < locElement.Nodes.Count * gloBeuslo.Complx; i++)
                {
                    var nodeGCoord = locElement.Nodes[i].Gcoord;
                    var nodePlaneCoord = new Vector();
                    gloElementLocalSystem.PointGlobalToLocal(nodeGCoord, nodePlaneCoord);
                    var newVal = CalculatePressure(nodePlaneCoord, iPressurePlane, allIPressurePos, allIPressureNeg) * factor;
                    loads[count] = newVal;
                    count++;
                }

                var beuslo = new Beuslo();
                beuslo.Initialize(loads);
                AddCard(beuslo);
            }
        }

        /// <summary>
        /// Fits a separate plane for each of the three load components across the global corner
        /// nodes, and writes all three interpolated components for every local node into one card
        /// per local element. It throws NotSupportedException unless the card holds three values
        /// per global node, and returns when there are no local elements.
        /// </summary>
        private void AddCompositePressureToElements(FlatShell gloElement, Beuslo gloBeuslo, List<FlatShell> locElements, int llc)
        {
            if (gloElement == null)
                return;

            if (gloBeuslo == null)
                return;

            if (locElements == null)
                return;

            if (locElements.Count <= 0)
                return;

            if (gloElement.Nodes.Count*3 != gloBeuslo.Ndof)
                throw new NotSupportedException();

            // calculate pressure planes in plane coordinate system
            var gloCornerNodeIdxs = gloElement.CornerNodeIdxs;
            var gloElementLocalSystem = gloElement.LocalSystem;
            var gloNodesPlaneCoords = new List<Vector>();
            // One list of corner values and one pair of sign flags per component, indexed 0 to 2.
            var gloPressures = new[] { new List<double>(), new List<double>(), new List<double>()};

            var allPressurePos = new[] {true, true, true};
            var allPressureNeg = new[] {true, true, true};
            for (var i = 0; i < gloCornerNodeIdxs.Count; i++)
            {
                var nodePlaneCoord = new Vector();
                gloElementLocalSystem.PointGlobalToLocal(gloElement.Nodes[gloCornerNodeIdxs[i]].Gcoord, nodePlaneCoord);
                gloNodesPlaneCoords.Add(nodePlaneCoord);

                for (var j = 0; j < 3; j++)
                {
                    // Values are stored node by node, three per node; for example, corner index 2
                    // and component 1 read Rload[7].
                    var val = gloBeuslo.Rload[gloCornerNodeIdxs[i]*3 + j];

                    gloPressures[j].Add(val);
                    if (val < -_zeroTol)
                        allPressurePos[j] = false;
                    if (val > _zeroTol)
                        allPressureNeg[j] = false;
                }
            }

            // A component whose plane cannot be built stays null, and CalculatePressure then
            // returns 0 for it at every local node.
            var pressurePlane = new Plane[3];
            for (var i = 0; i < 3; i++)
                pressurePlane[i] = GetPressurePlane(gloNodesPlaneCoords, gloPressures[i]);

            // apply pressure to local shell elements
            foreach (var locElement in locElements)
            {
                var side = gloBeuslo.Side;
                // SIDE(OF LOAD). Possible values:
                //           0 : Same side as normal vector of element. For LOTYP=1 only. Default if SIDE=0.
                // -1 , 1 : Same side as normal vector of plane.
                // -2 , 2 : Opposite side of normal vector of plane.
                // -3 , 3 : Opposite side of normal vector of element. For LOTYP=1 only.

                if (Vector.angle(gloElement.Normal, locElement.Normal) > 90.0) // opposite side
                {
                    switch (gloBeuslo.Side)
                    {
                        case 1:
                            side = 2;
                            break;
                        case 2:
                            side = 1;
                            break;
                        default:
                            side = 0;
                            break;
                    }
                }

                // Header of 9 values plus three per node; for example, an 8-node local element
                // gives 33 values.
                var newLoads = 9 + locElement.Nodes.Count*3;
                var loads = new double[newLoads];
                loads[0] = newLoads;
                loads[1] = llc;
                // Lotyp, Complx, Layer and Intno are written as the constants 2, 0, 0 and 0 rather
                // than copied from the source card, and slot 6 counts values (nodes × 3), not
                // nodes.
                loads[2] = 2.0;
                loads[3] = 0.0;
                loads[4] = 0.0;
                loads[5] = locElement.Id;
                loads[6] = locElement.Nodes.Count*3;
                loads[7] = 0.0;
                loads[8] = side;

                var count = 9;

                for (var i = 0; i < locElement.Nodes.Count; i++)
                {
                    var nodeGCoord = locElement.Nodes[i].Gcoord;
                    var nodePlaneCoord = new Vector();
                    gloElementLocalSystem.PointGlobalToLocal(nodeGCoord, nodePlaneCoord);

                    for (var j = 0; j < 3; j++)
                    {
                        var newVal = CalculatePressure(nodePlaneCoord, pressurePlane[j], allPressurePos[j], allPressureNeg[j]);
                        loads[count] = newVal;
                        count++;
                    }
                }

                var beuslo = new Beuslo();
                beuslo.Initialize(loads);
                AddCard(beuslo);
            }
        }

        /// <summary>
        /// Builds a plane from three points (x, y in the element plane, value as height), so later
        /// calls can read a value at any in-plane point. It returns null for null inputs, unequal
        /// counts or fewer than three corners.
        /// </summary>
        private static Plane GetPressurePlane(List<Vector> cornerNodesLS, List<double> pressures)
        {
            if (cornerNodesLS == null)
                return null;

            if (pressures == null)
                return null;

            if (cornerNodesLS.Count != pressures.Count)
                return null;

            if (cornerNodesLS.Count < 3)
                return null;

            // pSum adds up each value's difference from the first; for example, 5, 5, 5, 5 gives
            // 0, and the uniform case is built directly from pressures[0] without choosing points.
            double pSum = 0;
            for (var i = 1; i < pressures.Count; i++)
                pSum += Math.Abs(pressures[0] - pressures[i]);

            if (pSum < _zeroTol)
                return new Plane(0.0, 0.0, 0.0,pressures[0]);

            // Triangles use corners 0, 1 and 2. Quads keep these defaults when all four corners
            // are nonzero, or when none are zero-checked out, and the cases below choose other
            // corners.
            var localP1Idx = 0;
            var localP2Idx = 1;
            var localP3Idx = 2;

            if (cornerNodesLS.Count == 4)
            {
                var idxZeroValues = new List<int>();
                var idxNonZeroValues = new List<int>();

                double sumP = 0.0;
                for (var i = 0; i < pressures.Count; i++)
                {
                    if (Math.Abs(pressures[i]) < _zeroTol)
                        idxZeroValues.Add(i);
                    else
                        idxNonZeroValues.Add(i);

                    sumP += pressures[i];
                }

                // With a single nonzero corner, the plane runs through it and its two index
                // neighbours. For example, a nonzero value at index 0 gives corners 3, 0 and 1,
                // and the opposite corner is left off the plane.
                if (idxNonZeroValues.Count == 1)
                {
                    localP1Idx = idxNonZeroValues[0] - 1;
                    if (localP1Idx < 0)
                        localP1Idx = 3;
                    localP2Idx = idxNonZeroValues[0];
                    localP3Idx = idxNonZeroValues[0]+1;
                    if (localP3Idx > 3)
                        localP3Idx = 0;
                }
                else if (idxNonZeroValues.Count == 2)
                {
                    localP1Idx = idxNonZeroValues[0];
                    localP2Idx = idxNonZeroValues[1];

                    var localP5Idx = idxZeroValues[0];
                    var localP6Idx = idxZeroValues[1];

                    var absP1 = new Vector(cornerNodesLS[localP1Idx].x, cornerNodesLS[localP1Idx].y,
                        Math.Abs(pressures[localP1Idx]));
                    var absP2 = new Vector(cornerNodesLS[localP2Idx].x, cornerNodesLS[localP2Idx].y,
                        Math.Abs(pressures[localP2Idx]));
                    var localP5 = new Vector(cornerNodesLS[localP5Idx].x, cornerNodesLS[localP5Idx].y, 0.0);
                    var localP6 = new Vector(cornerNodesLS[localP6Idx].x, cornerNodesLS[localP6Idx].y, 0.0);

                    var p1p2p5 = new Plane(absP1, absP2, localP5);
                    var p1p2p6 = new Plane(absP1, absP2, localP6);

                    var plane1TestPressure = p1p2p6.CalculateZ(cornerNodesLS[localP5Idx].x, cornerNodesLS[localP5Idx].y);
                    var plane2TestPressure = p1p2p5.CalculateZ(cornerNodesLS[localP6Idx].x, cornerNodesLS[localP6Idx].y);

                    if (plane1TestPressure < plane2TestPressure)
                        localP3Idx = localP6Idx;
                    else
                        localP3Idx = localP5Idx;
                }
                else if (idxNonZeroValues.Count == 3)
                {
                    localP1Idx = idxNonZeroValues[0];
                    localP2Idx = idxNonZeroValues[1];
                    localP3Idx = idxNonZeroValues[2];
                }
            }

            var localP1 = new Vector(cornerNodesLS[localP1Idx].x, cornerNodesLS[localP1Idx].y, pressures[localP1Idx]);
            var localP2 = new Vector(cornerNodesLS[localP2Idx].x, cornerNodesLS[localP2Idx].y, pressures[localP2Idx]);
            var localP3 = new Vector(cornerNodesLS[localP3Idx].x, cornerNodesLS[localP3Idx].y, pressures[localP3Idx]);

            var p = new Plane(localP1, localP2, localP3);

            return p;
        }

        /// <summary>
        /// Reads the plane at the node's in-plane position. When all corner values shared one sign,
        /// a result of the opposite sign is clamped to 0. A null node or plane gives 0, and with
        /// both flags false the result is returned unchanged.
        /// </summary>
        private double CalculatePressure(Vector nodeLS, Plane pressurePlane, bool allPositive, bool allNegative)
        {
            if (nodeLS == null)
                return 0;

            if (pressurePlane == null)
                return 0;

            var p = pressurePlane.CalculateZ(nodeLS.x, nodeLS.y);
            if ((allPositive && p < 0) || (allNegative && p > 0))
                p = 0;

            return p;
        }

        /// <summary>
        /// For each used global element, reads both kinds of line load card for this load case and
        /// passes any non-empty list to the matching AddLineLoadsToElements overload.
        /// </summary>
        private void CopyLineLoads(int llc)
        {
            var elementCount = 0;
            foreach (var keyValuePair in _usedGlobalElementsDic)
            {
                var globalElementId = keyValuePair.Key;
                var globalElement = keyValuePair.Value;


                var beloads1 = _globalFemDS.SifReader.ReadSelectedBeload1(llc, globalElementId);
                var bellos2 = _globalFemDS.SifReader.ReadSelectedBello2(llc, globalElementId);

                if (beloads1 != null && beloads1.Count > 0)
                    AddLineLoadsToElements(globalElement, beloads1, llc);

                if(bellos2 != null && bellos2.Count > 0)
                    AddLineLoadsToElements(globalElement, bellos2, llc);

                elementCount++;
            }
        }

        /// <summary>
        /// Maps the Beload1 cards of a global element's first line onto the local element edges
        /// along it. The last card is dropped once in wave mode, once more for a gravity case and
        /// once more for a Bnacclo case, and the method returns when no card is left. For example,
        /// three cards in a gravity case leave cards 0 and 1.
        /// </summary>
        private void AddLineLoadsToElements(Element gloElement, List<Beload1> beloads1, int llc)
        {
            if (gloElement == null)
                return;

            var maxIndex = beloads1.Count - 1;
            if (_waveLoadAnalysis)
                maxIndex--;
            if (maxIndex < 0)
                return;

            if (_gravityLoadCases.Contains(llc))
                maxIndex--;
            if (maxIndex < 0)
                return;

            if (_bnaccloLoadCases != null && _bnaccloLoadCases.Contains(llc))
                maxIndex--;
            if (maxIndex < 0)
                return;

            var gloElementLines = gloElement.GetNodesLine(1); // only line 1
            if (gloElementLines.Count < 2)
                return;
            var nodeLineLocal = gloElement.GetLocalNodeLine(1);
            if (nodeLineLocal == null || nodeLineLocal.ElementEdges.Count <= 0)
                return;
            // nn is the global element's node count, so the far-end load vector starts at
            // Rload[3*(nn-1)]; for example, with 3 nodes it reads slots 6 to 8.
            var nn = gloElement.Nodes.Count;

            var p1 = new Vector(gloElementLines[0].Gcoord);
            var p2 = new Vector(gloElementLines[gloElementLines.Count - 1].Gcoord);

            for (var i = 0; i <= maxIndex; i++)
            {
                var beam1 = beloads1[i];

                // The span ends are rebuilt from the element ends for each card, so shifts from
                // one card never carry over to the next.
                p1 = new Vector(gloElementLines[0].Gcoord);
                p2 = new Vector(gloElementLines[gloElementLines.Count - 1].Gcoord);
                var d1 = new Vector(p1, p2);
                var d2 = new Vector(p2, p1);
                d1.scale(beam1.L1);
                d2.scale(beam1.L2);

                // The load-span ends are shifted inward by L1 and L2, starting from the element
                // ends again for each card.
                p1.add(d1);
                p2.add(d2);

                var p1Rload = new Vector(beam1.Rload[0], beam1.Rload[1], beam1.Rload[2]);
                var p2Rload = new Vector(beam1.Rload[3 * (nn-1)], beam1.Rload[3 * (nn - 1) + 1], beam1.Rload[3 * (nn - 1) + 2]);


                // Each local edge along the global line gets a load at each of its nodes, found by
                // linear interpolation between the two shifted span ends.
                foreach (var elementEdge in nodeLineLocal.ElementEdges)
                {
                    var nodesEdge = elementEdge.Element.GetNodesLine(elementEdge.ElementLine);
                    var rolads = new List<Vector>();
                    foreach (var n in nodesEdge)
                    {
                        rolads.Add(Utils.InterpolateVectorValue(p1, p2, p1Rload, p2Rload, n.Gcoord));
                    }

                    // Two-node local beams get a Beload1 card with adjusted span offsets; every
                    // other local edge gets a Bello2 card from CreateBello2.
                    if (elementEdge.Element is Beam && elementEdge.Element.Nodes.Count == 2)
                    {
                        var el_V1 = new Vector(elementEdge.Element.Nodes[0].Gcoord);
                        var el_V2 = new Vector(elementEdge.Element.Nodes[1].Gcoord);
                        var bl_V1 = new Vector(gloElementLines[0].Gcoord);
                        var bl_V2 = new Vector(gloElementLines[gloElementLines.Count - 1].Gcoord);

                        var eleCenter = gloElement.Centre;
                        if (eleCenter == null)
                        {
                            Logger.Info(this, "Error: Failed adding line loads for element id " + gloElement.Id.ToString() + " from global model.");
                            // A missing centre logs an error and ends the method, so the remaining
                            // edges and cards for this global element are skipped.
                            return;
                        }
                        // The local ends are swapped when needed so that el_V1 is the one nearer
                        // the start of the global line, which keeps newL1 and newL2 on matching
                        // ends.
                        if (el_V1.distance(bl_V1) > el_V1.distance(bl_V2))
                        {
                            var t = el_V1;
                            el_V1 = el_V2;
                            el_V2 = t;
                        }

                        // Each new offset is the local end's distance from the global element
                        // centre, minus the matching global end's distance from it, plus the
                        // card's original offset.
                        double newL1 = eleCenter.distance(el_V1) - eleCenter.distance(bl_V1) + beam1.L1;
                        double newL2 = eleCenter.distance(el_V2) - eleCenter.distance(bl_V2) + beam1.L2;

                        // The source card's data is reused, with the load case, local element
                        // number, offsets and both end loads (slots 10 to 15) replaced; the end
                        // loads are the first two interpolated values, one per beam node.
                        var data = beam1.GetLfData();
                        data[1] = llc;
                        data[5] = elementEdge.Element.Gelref1.Elno;
                        data[6] = newL1;
                        data[7] = newL2;
                        data[10] = rolads[0].x;
                        data[11] = rolads[0].y;
                        data[12] = rolads[0].z;
                        data[13] = rolads[1].x; 
                        data[14] = rolads[1].y;
                        data[15] = rolads[1].z;
                        var newBeload1 = new Beload1();
                        newBeload1.Initialize(data);
                        AddCard(newBeload1);                        
                    }
                    else // (elementEdge.Element is Shell)
                    {
                        var newBello2 = CreateBello2(nodesEdge, elementEdge, rolads, llc);
                        if (newBello2 != null)
                        {
                            var nums = newBello2.GetLfData();
                            AddCard(newBello2);
                        }
                    }                    
                }
            }
        }

        private void AddLineLoadsToElements(Element gloElement, List<Bello2> bellos2, int llc)
        {
            if (gloElement == null)
                return;

            if (bellos2 == null || bellos2.Count <= 0)
                return;

            foreach (var bello2 in bellos2)
            {
                var line = 1;
                if (gloElement is FlatShell)
                    line = bello2.Line;
                var gloElementLines = gloElement.GetNodesLine(line);
                // nn here counts the nodes along the chosen line rather than the whole element, so
                // with 3 line nodes the far-end vector is read from slots 6 to 8.
                var nn = gloElementLines.Count;
                var nodeLineLocal = gloElement.GetLocalNodeLine(line);

                if (gloElementLines.Count < 2 || nodeLineLocal == null || nodeLineLocal.ElementEdges.Count <= 0)
                    continue;

                var p1 = new Vector(gloElementLines[0].Gcoord);
                var p2 = new Vector(gloElementLines[gloElementLines.Count - 1].Gcoord);

                var p1Rload = new Vector(bello2.Rload[0], bello2.Rload[1], bello2.Rload[2]);
                var p2Rload = new Vector(bello2.Rload[3 * (nn - 1)], bello2.Rload[3 * (nn - 1) + 1], bello2.Rload[3 * (nn - 1) + 2]);

                foreach (var elementEdge in nodeLineLocal.ElementEdges)
                {
                    var nodesEdge = elementEdge.Element.GetNodesLine(elementEdge.ElementLine);
                    var rolads = new List<Vector>();
                    foreach (var n in nodesEdge)
                    {
                        rolads.Add(Utils.InterpolateVectorValue(p1, p2, p1Rload, p2Rload, n.Gcoord));
                    }

                    var newBello2 = CreateBello2(nodesEdge, elementEdge, rolads, llc);
                    if (newBello2 != null)
                        AddCard(newBello2);
                }            
            }
        }

        /// <summary>
        /// Builds a line load record with a 10-value header plus three values per edge node, so a
        /// 3-node edge gives 19 values. It returns null when the nodes are missing, the edge is
        /// null, or the load count differs from the node count.
        /// </summary>
        private Bello2 CreateBello2(List<Node> nodes, ElementEdge elementEdge, List<Vector> rloads, int llc)
        {

            if (nodes == null || nodes.Count <= 0)
                return null;

            if (elementEdge == null)
                return null;

            if (rloads == null || rloads.Count != nodes.Count)
                return null;

            var lineNo = elementEdge.ElementLine;
            // Beam edges are written with line number 0; every other element keeps the edge's own
            // line number.
            if (elementEdge.Element is Beam)
                lineNo = 0;

            var data = new double[10 + nodes.Count * 3];
            data[0] = 10 + nodes.Count * 3;
            data[1] = llc;
            data[2] = 1.0;
            data[3] = 0.0;
            data[4] = 0.0;
            data[5] = elementEdge.Element.Gelmnt1.Elno;
            data[6] = nodes.Count * 3;
            data[7] = 0.0;
            data[8] = lineNo; // line no in the plane from the linked element
            data[9] = 0.0;
            var count = 10;
            foreach (var rload in rloads)
            {
                data[count] = rload.x;
                data[count + 1] = rload.y;
                data[count + 2] = rload.z;
                count += 3;
            }

            var newBello2 = new Bello2();
            newBello2.Initialize(data);

            return newBello2;
        }

        /// <summary>
        /// Chooses one of the two point load paths according to _distributePointLoads; both leave
        /// out the nodes in countedGloNodeAsSupport.
        /// </summary>
        private void CopyPointLoads(int llc, List<int> countedGloNodeAsSupport)
        {            
            if (!_distributePointLoads)
            {
                CopyPointLoadsNotDistributed(llc, countedGloNodeAsSupport);
                return;
            }

            CopyPointLoadsDistributed(llc, countedGloNodeAsSupport);
        }

        /// <summary>
        /// Copies each point load card of a used global node, excluding support nodes, onto that
        /// node's local reference node by replacing the node id in slot 5 and setting the load
        /// case. Nodes without a reference node pass on nothing.
        /// </summary>
        private void CopyPointLoadsNotDistributed(int llc, List<int> countedGloNodeAsSupport)
        {
            var globalNodes = _usedGlobalNodesDic.Values.Where(x => !countedGloNodeAsSupport.Contains(x.Id)).ToList();
            foreach (var gloNode in globalNodes)
            {
                var locNode = gloNode.RefNode;
                if (locNode != null)
                {
                    var bnloads = _globalFemDS.SifReader.ReadSelectedLoadCard<Bnload>(llc, gloNode.Id);

                    if (bnloads.Count > 0)
                    {
                        foreach (var bnload in bnloads)
                        {
                            var newBnload = new Bnload();
                            var data = bnload.GetLfData();
                            data[5] = locNode.Id;
                            newBnload.Initialize(data);
                            newBnload.Llc = llc;
                            AddCard(newBnload);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums the point loads of the global nodes, shares them out over node lines whose far end
        /// also carries load, lets each node line spread its share onto local nodes, and writes one
        /// card per loaded local node.
        /// </summary>
        private void CopyPointLoadsDistributed(int llc, List<int> countedGloNodeAsSupport)
        {
            var globalNodesWithOutSupports = _usedGlobalNodesDic.Values.Where(x => !countedGloNodeAsSupport.Contains(x.Id)).ToList();
            var localNodes = _localFemDS.Nodes;
            var locNodeWithoutNodeLine = new List<Node>();
            // Node and node-line accumulators keep their sums from the previous load case, so they
            // must be cleared before this case is collected.
            ResetPointLoads();

            // phase 1. add global loads to nodes
            foreach (var gloNode in globalNodesWithOutSupports)
            {
                var locNode = gloNode.RefNode;
                if (locNode != null)
                {
                    var bnloads = _globalFemDS.SifReader.ReadSelectedBnload(llc, gloNode.Id);

                    if (bnloads?.Count > 0)
                    {
                        foreach (var bnload in bnloads)
                        {
                            gloNode.PointLoad.AddForce(bnload.Rload[0], bnload.Rload[1], bnload.Rload[2]);
                            gloNode.PointLoad.AddMoment(bnload.Rload[3], bnload.Rload[4], bnload.Rload[5]);
                        }
                    }
                }
            }

            // phase 1.5: Check usedGlobalNodesDic if Node does not have Node but nodeLine
            foreach (var  gloNode in globalNodesWithOutSupports)
            {
                if (gloNode.PointLoad.HasLoad())
                {
                    // A copy is taken because lines are removed from it. Lines whose other end
                    // carries no load are dropped first.
                    var nl = new List<NodeLine>(GetNodeLines(gloNode.Id));
                    for (var i = 0; i < nl.Count; i++)
                    {
                        if (nl[i].GetGlobalNodeAtOtherEnd(gloNode).PointLoad.HasLoad() == false)
                        {
                            nl.RemoveAt(i);
                            i--;
                        }
                    }

                    for (var i = 0; i < nl.Count; i++)
                    {
                        var nodeLine = nl[i];
                        // Lines running mainly along x are dropped: for example, (0,0,0) to
                        // (3,0,4) has |dx| / length = 3/5 = 0.6 and is removed, while (0,0,0) to
                        // (1,0,4) gives about 0.24 and stays.
                        if(Math.Abs(nodeLine.GlobalStartNode.Gcoord.x - nodeLine.GlobalEndNode.Gcoord.x)/nodeLine.Length > 0.5)
                        {
                            nl.RemoveAt(i);
                            i--;                           
                        }
                    }

                    if (nl.Count > 0)
                    {
                        // The node's force and moment are split evenly across the remaining lines;
                        // for example, (0,0,-90) over 3 lines gives (0,0,-30) per line.
                        var loadPerNodeLine = gloNode.PointLoad.Force;
                        var momentPerNodeLine = gloNode.PointLoad.Moment;
                        loadPerNodeLine.scale(1.0 / (nl.Count * 1.0));
                        momentPerNodeLine.scale(1.0 / (nl.Count * 1.0));

                        // distribute to all pointloads and moments to nodes of proper nodelines coming from global model nodes to locals.
                        foreach (var gln in nl)
                        {                            
                            gln.AddPointLoad(gloNode, loadPerNodeLine, momentPerNodeLine);
                        }
                    }
                    else
                    {
                        // Loaded nodes with no qualifying line are kept aside and written straight
                        // to their reference node after phase 3.
                        locNodeWithoutNodeLine.Add(gloNode);
                    }
                }
            }

            // phase 2 update nodelines with point loads taken in fill them with proper values
            foreach (var nodeline in _nodeLines)
            {
                nodeline.DistributePointLoads();
            }

            // phase 3 read out the data.
            foreach (var locNode in localNodes)
            {
                if(locNode.PointLoad.HasLoad())
                {
                    var force = locNode.PointLoad.Force;
                    var moment = locNode.PointLoad.Moment;

                    var data = new double[13];
                    data[0] = 13.0;
                    data[1] = llc;
                    data[2] = 1.0;
                    data[3] = 0.0;
                    data[4] = 0.0;
                    data[5] = locNode.Id;
                    data[6] = 6.0;
                    data[7] = force.x;
                    data[8] = force.y;
                    data[9] = force.z;
                    data[10] = moment.x;
                    data[11] = moment.y;
                    data[12] = moment.z;
                    var bnload = new Bnload();
                    bnload.Initialize(data);

                    AddCard(bnload);
                }
            }

            // Uses the same 13-value layout as phase 3, but the node id comes from the global
            // node's local reference node.
            foreach(var gloNode in locNodeWithoutNodeLine)
            {
                if (gloNode.PointLoad.HasLoad())
                {
                    var force = gloNode.PointLoad.Force;
                    var moment = gloNode.PointLoad.Moment;

                    var data = new double[13];
                    data[0] = 13.0;
                    data[1] = llc;
                    data[2] = 1.0;
                    data[3] = 0.0;
                    data[4] = 0.0;
                    data[5] = gloNode.RefNode.Id;
                    data[6] = 6.0;
                    data[7] = force.x;
                    data[8] = force.y;
                    data[9] = force.z;
                    data[10] = moment.x;
                    data[11] = moment.y;
                    data[12] = moment.z;
                    var bnload = new Bnload();
                    bnload.Initialize(data);

                    AddCard(bnload);
                }
            }
        }

        /// <summary>
        /// Clears the accumulators on the used global nodes, all local nodes and all node lines, so
        /// each load case starts from zero.
        /// </summary>
        private void ResetPointLoads()
        {
            var globalNodes = _usedGlobalNodesDic.Values.ToList();
            foreach (var gN in globalNodes)
                gN.PointLoad.Reset();

            var localNodes = _localFemDS.Nodes;
            foreach (var lN in localNodes)
                lN.PointLoad.Reset();

            foreach (var nl in _nodeLines)
                nl.ResetPointLoads();
        }

        /// <summary>
        /// Builds a table of temperature by height from the Beiste cards of all global elements for
        /// this load case, and returns when there are none. A used global element with its own card
        /// and all nodes between the lowest and highest sampled z passes temperatures to its local
        /// elements directly; all other local elements, including unmapped ones, take values from
        /// the z table.
        /// </summary>
        private void CopyTemperatureLoads(int llc)
        {
            if (!_distributeTemperature)
                return;

            var temperaturesByZ = GetTemperaturesByZ(llc);
            var minZ = -1000000.0;
            var maxZ = 1000000.0;
            if (temperaturesByZ.Count > 0)
            {
                minZ = temperaturesByZ.First().Item1;
                maxZ = temperaturesByZ.Last().Item1;
            }
            else
                return;

            var temperatureDictByZ = GetTemperatureDict(temperaturesByZ);

            var restLocalElements = new List<Element>();
            foreach (var keyValClause in _usedGlobalElementsDic)
            {
                var globalElementId = keyValClause.Key;
                var globalElement = keyValClause.Value;
                var locElements = globalElement.LocalElements;

                var temperatures = _globalFemDS.SifReader.ReadLoadSifData<Beiste>(llc, globalElementId);

                if (temperatures.Count > 0)
                {
                    // The element's nodes must lie within the sampled height range for the
                    // element-based transfer; otherwise its local elements fall through to the z
                    // table.
                    if (globalElement.Nodes.All(x => x.Gcoord.z >= minZ) && globalElement.Nodes.All(x => x.Gcoord.z <= maxZ))
                    {
                        AddTemperatureLoadsToElements(globalElement, temperatures, locElements, temperatureDictByZ, llc);
                        continue;
                    }
                }

                restLocalElements.AddRange(globalElement.LocalElements);
            }

            restLocalElements.AddRange(_locNotMappedElements);
            // Duplicates are removed by reference, so no local element gets two z-table cards in
            // one load case.
            restLocalElements = restLocalElements.Distinct().ToList();
            if (temperaturesByZ.Count > 0 && restLocalElements.Count > 0)
                AddTemperatureLoadsToRestElements(restLocalElements, temperatureDictByZ, llc);
        }

        /// <summary>
        /// Fills z keys from the lowest to the highest sample, extended on each side by |T| /
        /// gradient and clamped to 0 and 100000 × _lengthUnitFactor. Inside the sampled range a key
        /// takes the nearest sample's value; outside it the value falls off with the gradient. For
        /// example, samples (2, 30) and (10, 50) with gradient 5 and factor 1 give keys 0 to 20,
        /// where z=0 gives 20, z=5 gives 30 and z=12 gives 40.
        /// </summary>
        private Dictionary<double, double> GetTemperatureDict(List<Tuple<double, double>> temperaturesByZ)
        {
            var dict = new Dictionary<double, double>();

            if (temperaturesByZ.Count > 0)
            {
                var minZ = temperaturesByZ.First().Item1 - (Math.Abs(temperaturesByZ.First().Item2)/_temperatureGradient);
                var maxZ = temperaturesByZ.Last().Item1 + (Math.Abs(temperaturesByZ.Last().Item2) / _temperatureGradient);

                // Heights below zero are never tabulated, so nodes below the lowest key fall back
                // to the first entry in the lookups.
                var trueMinZ = Math.Max(0, minZ);
                var trueMaxZ = Math.Min(100000 * _lengthUnitFactor, maxZ);


                // The keys are rounded in the same way as node z values, so the TryGetValue
                // lookups below can match them. When a lookup misses, it falls back to the first
                // table entry.
                for (var z = trueMinZ; z <= trueMaxZ; z += _lengthUnitFactor)
                {
                    double val;
                    if (z < temperaturesByZ.First().Item1)
                    {
                        val = GetTemperatureByZGradient(temperaturesByZ.First().Item2, temperaturesByZ.First().Item1 - z);
                    }
                    else if (z > temperaturesByZ.Last().Item1)
                    {
                        val = GetTemperatureByZGradient(temperaturesByZ.Last().Item2, z - temperaturesByZ.Last().Item1);
                    }
                    else
                    {
                        // When a key is equally far from two samples, the lower one wins, because
                        // OrderBy is stable and the samples are sorted by z.
                        val = temperaturesByZ.OrderBy(x => Math.Abs(x.Item1 - z)).First().Item2;
                    }

                    dict[GetRoundUpLengthValue(z)] = val;
                }
            }

            return dict;
        }

        /// <summary>
        /// Uses 3 decimals when the factor is below 1 and whole numbers otherwise. Math.Round
        /// rounds midpoints to even by default, so with whole numbers 2.5 becomes 2 and 3.5 becomes
        /// 4.
        /// </summary>
        private double GetRoundUpLengthValue(double val)
        {
            var roundUp = 0;
            if (_lengthUnitFactor < 1.0)
                roundUp = 3;
            return Math.Round(val, roundUp);
        }

        /// <summary>
        /// Scans every global element, not only the mapped ones, and takes the first Beiste card of
        /// each. Slot 6 gives the value count and the values start at slot 8, and value j is paired
        /// with node j. For example, slot 6 = 4 reads slots 8 to 11.
        /// </summary>
        private List<Tuple<double, double>> GetTemperaturesByZ(int llc)
        {
            var temperaturesByZ = new List<Tuple<double, double>>();

            foreach (var gloElement in _globalFemDS.Elements)
            {
                var gloElementId = gloElement.Id;
                var temperatures = _globalFemDS.SifReader.ReadLoadSifData<Beiste>(llc, gloElementId);

                if (temperatures.Count > 0)
                {
                    var gloBeiste = temperatures.First().Data.ToList();
                    var nn = Convert.ToInt32(gloBeiste[6]);
                    var vals = gloBeiste.GetRange(8, nn);

                    for (var j = 0; j < nn; j++)
                    {
                        var nodeZ = GetRoundUpLengthValue(gloElement.Nodes[j].Gcoord.z);
                        var val = vals[j];
                        // The first value found for a rounded height is kept, and later elements
                        // with a node at that height do not change it. The list is sorted by z
                        // before it is returned.
                        if (temperaturesByZ.Any(x => x.Item1 == nodeZ) == false)
                            temperaturesByZ.Add(new Tuple<double, double>(nodeZ, val));
                    }
                }
            }

            temperaturesByZ = temperaturesByZ.OrderBy(x => x.Item1).ToList();
            return temperaturesByZ;
        }

        /// <summary>
        /// For a global beam, every mapped local element takes z-table values. For a flat shell,
        /// local flat shells get values from a plane fitted to each card and other local types take
        /// z-table values. Global elements of any other type produce no card here.
        /// </summary>
        private void AddTemperatureLoadsToElements(Element gloElement, List<ISifData> gloBeistes, List<Element> locElements, Dictionary<double, double> temperatureDictByZ, int llc)
        {
            if (gloElement == null)
                return;

            if (gloBeistes == null)
                return;

            if (locElements == null)
                return;

            // The first and last keys in the order GetTemperatureDict inserted them, which is
            // lowest z first.
            var maxZ = temperatureDictByZ.Last().Key;
            var minZ = temperatureDictByZ.First().Key;

            if (gloElement is Beam)
            {
                foreach (var element in locElements)
                {
                    AddTemperatureByZtoGeneralElement(element, minZ, maxZ, temperatureDictByZ, llc);
                }
            }
            else // shell so far
            {
                var gloShellElement = gloElement as FlatShell;
                if (gloShellElement != null)
                {
                    var restElements = new List<FlatShell>();
                    foreach (var locElement in locElements)
                    {
                        var locShellElement = locElement as FlatShell;
                        if (locShellElement != null)
                            restElements.Add(locShellElement);
                        else
                            AddTemperatureByZtoGeneralElement(locElement, minZ, maxZ, temperatureDictByZ, llc);             
                    }

                    foreach (var gloBeiste in gloBeistes)
                    {
                        AddConstantTemperatureToShellElements(gloShellElement, gloBeiste, restElements, llc);
                    }
                }
            }
        }

        /// <summary>
        /// Each node's rounded height selects its value: heights below the table use the first
        /// entry, heights above it use the last, and a missing key also falls back to the first.
        /// The card is written with load type 1.0.
        /// </summary>
        private void AddTemperatureByZtoGeneralElement(Element locElementBm, double minZ, double maxZ, Dictionary<double, double> temperatureDictByZ, int llc)
        {
            var temp = new List<double>();
            foreach (var node in locElementBm.Nodes)
            {
                double val;
                var nz = GetRoundUpLengthValue(node.Gcoord.z);
                if (nz < minZ)
                    val = temperatureDictByZ.First().Value;
                else if (nz > maxZ)
                    val = temperatureDictByZ.Last().Value;
                else if (!temperatureDictByZ.TryGetValue(nz, out val))
                    val = temperatureDictByZ.First().Value;

                temp.Add(val);
            }

            AddTemperatureLoadsToOneLocElement(temp, llc, 1.0, locElementBm.Id);
        }

        /// <summary>
        /// Fits a plane through the card's values at the global corners and reads it at every local
        /// node, with no sign clamping, so the temperature varies across the element. The load type
        /// comes from slot 2 of the card.
        /// </summary>
        private void AddConstantTemperatureToShellElements(FlatShell gloElement, ISifData gloBeiste, List<FlatShell> locElements, int llc)
        {
            if (gloElement == null)
                return;

            if (gloBeiste == null)
                return;

            if (locElements == null)
                return;

            // calculate pressure planes in plane coordinate system
            var gloCornerNodeIdxs = gloElement.CornerNodeIdxs;
            var gloElementLocalSystem = gloElement.LocalSystem;
            var gloNodesPlaneCoords = new List<Vector>();

            var gloBeisteList = gloBeiste.Data.ToList();
            var nn = Convert.ToInt32(gloBeisteList[6]);
            var gloTemperatures = gloBeisteList.GetRange(8, nn);

            for (var i = 0; i < gloCornerNodeIdxs.Count; i++)
            {
                var nodePlaneCoord = new Vector();
                gloElementLocalSystem.PointGlobalToLocal(gloElement.Nodes[gloCornerNodeIdxs[i]].Gcoord, nodePlaneCoord);
                gloNodesPlaneCoords.Add(nodePlaneCoord);
            }

            // The plane pairs the i-th corner with the i-th listed value; when the counts differ,
            // GetPressurePlane returns null and nothing is added.
            var temperaturesPlane = GetPressurePlane(gloNodesPlaneCoords, gloTemperatures);

            if (temperaturesPlane == null)
                return;

            // apply pressure to local shell elements
            foreach (var locElement in locElements)
            {
                var temp = new List<double>();

                for(var i = 0; i < locElement.Nodes.Count; i++)
                {
                    var nodeGCoord = locElement.Nodes[i].Gcoord;
                    var nodePlaneCoord = new Vector();
                    gloElementLocalSystem.PointGlobalToLocal(nodeGCoord, nodePlaneCoord);
                    var newVal = CalculatePressure(nodePlaneCoord, temperaturesPlane, false, false);
                    temp.Add(newVal);
                }

                AddTemperatureLoadsToOneLocElement(temp, llc, gloBeisteList[2], locElement.Id);
            }
        }

        /// <summary>
        /// Writes an 8-value header plus one temperature per node, then pads with zeros until
        /// (length - 1) is a multiple of 4. For example, 4 nodes give 12 values, padded to 13, and
        /// 8 nodes give 16, padded to 17.
        /// </summary>
        private void AddTemperatureLoadsToOneLocElement(List<double> tempetatures, int llc, double loadType, double ELNO)
        {
            var nn = tempetatures.Count;
            var bcNumTemp = 8 + nn;
            bcNumTemp += (4 - ((bcNumTemp - 1) % 4)) % 4;

            var newTemp = new double[bcNumTemp];
            newTemp[0] = bcNumTemp;
            newTemp[1] = llc;
            newTemp[2] = loadType;
            newTemp[3] = 0.0;
            newTemp[4] = 2.0;
            newTemp[5] = ELNO;
            newTemp[6] = nn;
            newTemp[7] = 0.0;
            var count = 8;

            for (var j = 0; j < nn; j++)
            {
                var val = tempetatures[j];
                newTemp[count] = val;
                count++;
            }

            for (var j = count; j < bcNumTemp; j++)
            {
                newTemp[j] = 0.0;
            }

            var beiste = new Beiste();
            beiste.Initialize(newTemp);
            AddCard(beiste);
        }

        /// <summary>
        /// Uses the same z lookup as AddTemperatureByZtoGeneralElement, but adds a card only when
        /// some node temperature exceeds 1 in magnitude; for example, values 0.5, 0.8 and 0.2
        /// produce no card.
        /// </summary>
        private void AddTemperatureLoadsToRestElements(List<Element> elements, Dictionary<double, double> temperatureDictByZ, int llc)
        {
            if (temperatureDictByZ.Count < 1)
                return;

            var maxZ = temperatureDictByZ.Last().Key;
            var minZ = temperatureDictByZ.First().Key;
            foreach (var element in elements)
            {
                var temp = new List<double>();
                foreach (var node in element.Nodes)
                {
                    double val;
                    var nz = GetRoundUpLengthValue(node.Gcoord.z);

                    if (nz < minZ)
                        val = temperatureDictByZ.First().Value;
                    else if (nz > maxZ)
                        val = temperatureDictByZ.Last().Value;
                    else if (!temperatureDictByZ.TryGetValue(nz, out val))
                        val = temperatureDictByZ.First().Value;

                    temp.Add(val);
                }

                if (temp.Any(x => Math.Abs(x) > 1))
                    AddTemperatureLoadsToOneLocElement(temp, llc, 1.0, element.Id);
            }
        }

        /// <summary>
        /// Reduces the magnitude by |dist × gradient|, stops at zero and keeps the sign. For
        /// example, -40 at distance 3 with gradient 5 gives -25, and at distance 10 it gives 0.
        /// </summary>
        private double GetTemperatureByZGradient(double refTemp, double dist)
        {
            if (refTemp == 0)
                return 0.0;

            var sign = refTemp/Math.Abs(refTemp);
            var absTemp = Math.Abs(refTemp) - Math.Abs(dist*_temperatureGradient);
            return sign * Math.Max(0, absTemp);
        }

        /// <summary>
        /// FLS uses the node load sums of the group; ULS uses axial forces, friction and tank
        /// direction. Neither runs without support groups.
        /// </summary>
        private void CopySupportContactSurfaceLoads(int llc, List<SupportLoad> supportLoads)
        {
            if(!_distribute_support)
                return;

            if (supportLoads.Count == 0)
                return;

            if (_loadsForState == _loadsForStateFLS)
                AddSupportContactLoadOnElementGroupFLS(llc, supportLoads);
            else if (_loadsForState == _loadsForStateULS)
                AddSupportContactLoadOnElementGroupULS(llc, supportLoads);
        }

        /// <summary>
        /// Gives each support group a constant traction over its local elements, built from the
        /// compressive axial force of the group's free bars and scaled by _frictionCoefficient for
        /// the in-plane parts. The direction depends on _supportType, and every value is divided by
        /// the group's area.
        /// </summary>
        private void AddSupportContactLoadOnElementGroupULS(int llc, List<SupportLoad> supportLoads)
        {
            // The position of the load case in the global load dictionary indexes both _tankForces
            // and the group sums, since all of them were built by iterating that dictionary.
            var lcIndex = _globalFemDS.Loads.Keys.ToList().IndexOf(llc);
            var tankLoad = _tankForces[lcIndex];
            // Only the horizontal direction of the summed tank force is kept, normalised to unit
            // length.
            var tractionForceVector = new Vector(tankLoad.x, tankLoad.y, 0);
            tractionForceVector.unit();

            foreach (var supportLoad in supportLoads)
            {
                // These returns end the method, so once one group lacks sums or area, the groups
                // after it get no load for this case.
                if (supportLoad.BnloadSums.Count <= lcIndex || supportLoad.AxialforceSums.Count <= lcIndex)
                    return;

                if (supportLoad.SumLocElementsArea == 0)
                    return;

                var contactForceSum = 0.0;
                var axialForceSum = 0.0;
                // contactForceSum is the largest compression over all load cases, while
                // abslAxialForceSum is the compression in this case only, rounded to 0.1. For
                // example, sums [-120, 30, -80] at index 2 give 120 and 80.0, and at index 1 they
                // give 120 and 0.
                var contactForceSums = supportLoad.AxialforceSums.Where(x => x < 0).ToList();
                var abslAxialForceSum = Math.Round(Math.Abs(Math.Min(supportLoad.AxialforceSums[lcIndex], 0)), 1); // 1 is the rounding component.
                if(contactForceSums.Count > 0)
                {
                    contactForceSum = Math.Abs(Math.Min(contactForceSums.Min(), 0));
                    axialForceSum = contactForceSum; 
                }

                // With a coefficient of 0.1, the example above gives parallV = 12 and abslV = 8.
                var parallV = axialForceSum * _frictionCoefficient;
                var abslV = abslAxialForceSum * _frictionCoefficient;

                var loads = new double[3];

                var fac = 1;
                if(_supportType == _supportTypeVertical)
                {
                    // The vertical component is negated when the axial direction vector points
                    // upward.
                    if (supportLoad.AxialForceVector.z > 0)
                        fac = -1;

                    // The following loads does not scale with friction coefficient because it is a horizontal component
                    // which is related to vertical loads. Not actual tank friciton forces.
                    loads[2] = axialForceSum * fac;  // vertical Support forces

                    var hfv = GetHorizontalForceVectorForVerticalSupport(tractionForceVector, supportLoad, lcIndex);

                    loads[0] = parallV * hfv.x * supportLoad.TractionForceFactor;
                    loads[1] = parallV * hfv.y * supportLoad.TractionForceFactor;
                }
                else if(_supportType == _supportTypeAntiFloating)
                {
                    // Groups without compression in this case get no anti-floating card.
                    if (abslAxialForceSum == 0)
                        continue;

                    if (supportLoad.AxialForceVector.z > 0)
                        fac = -1;

                    loads[2] = abslAxialForceSum * fac;

                    loads[0] = abslV * tractionForceVector.x * supportLoad.TractionForceFactor;
                    loads[1] = abslV * tractionForceVector.y * supportLoad.TractionForceFactor;
                }                
                else if(_supportType == _supportTypeTransverse)
                {
                    // The transverse reaction is placed in y, negated when the axial vector points
                    // to +y, and friction acts in x along the tank direction.
                    if (supportLoad.AxialForceVector.y > 0)
                        fac = -1;
                    
                    loads[1] = axialForceSum * fac;
                    loads[0] = parallV * tractionForceVector.x * supportLoad.TractionForceFactor;
                    loads[2] = 0;
                }                
                else if(_supportType == _supportTypeLongitudinal)
                {
                    // The longitudinal reaction is placed in x, negated when the axial vector
                    // points to +x, and friction acts in y.
                    if (supportLoad.AxialForceVector.x > 0)
                        fac = -1;
                    
                    loads[0] = axialForceSum * fac;
                    loads[1] = parallV * tractionForceVector.y * supportLoad.TractionForceFactor;

                    loads[2] = 0;
                }

                // Forces become tractions per unit area; for example, (12, 0, -120) over an area
                // of 4 gives (3, 0, -30).
                for (var i = 0; i < 3; i++)
                    loads[i] = loads[i] / supportLoad.SumLocElementsArea;

                AddConstantTractionLoad(supportLoad.LocElementGroup, loads, llc);
            }
        }

        /// <summary>
        /// Produces one summed force per global load case, in dictionary order, from all cards of
        /// the shell elements in the tank set. Non-shell elements add nothing, and an empty tank
        /// set gives zero vectors.
        /// </summary>
        private void CalculateResultantForceTanks()
        {
            _tankForces = new List<Vector>();
            foreach (var llc in _globalFemDS.Loads)
            {
                var tankForces = new Vector();
                foreach (var element in _gloTankBounaryElements)
                {
                    var shellElem = element as Shell;
                    if (shellElem != null)
                    {
                        var beuslos = _globalFemDS.SifReader.ReadSelectedLoadCard<Beuslo>(llc.Key, shellElem.Id);
                        if (beuslos.Count > 0 && null != beuslos)
                        {
                            foreach (var beuslo in beuslos)
                            {
                                var ef = CalculateElementForce(beuslo, shellElem);
                                tankForces.add(ef);
                            }
                        }
                    }
                }
                _tankForces.Add(tankForces);
            }
        }

        /// <summary>
        /// Gives each support group a factor of +1 or -1. The first group after sorting by position
        /// is the reference, and each later group is set against the groups before it. Sorting
        /// reassigns only the local variable, so the caller's list keeps its order, but the factors
        /// stay on the shared group objects.
        /// </summary>
        private void SetTractionFactor(List<SupportLoad> supportLoads)
        {
            if(_supportType == _supportTypeTransverse)
            {
                // Groups are sorted only when each one has at least one global node, because the
                // sort key is the first node's coordinate.
                if (supportLoads.All(s => s.GlobalNodes.Count > 0))
                    supportLoads = supportLoads.OrderBy(r => r.GlobalNodes.First().Gcoord.y).ToList();
                supportLoads.First().TractionForceFactor = 1;
            }
            else if(_supportType == _supportTypeLongitudinal)
            {
                if (supportLoads.All(s => s.GlobalNodes.Count > 0))
                    supportLoads = supportLoads.OrderBy(r => r.GlobalNodes.First().Gcoord.x).ToList();
                supportLoads.First().TractionForceFactor = 1;
            }
            else if(_supportType == _supportTypeAntiFloating)
            {
                // For anti-floating, the highest group is the reference, and its factor is -1 when
                // its axial vector points up and +1 otherwise.
                if (supportLoads.All(s => s.GlobalNodes.Count > 0))
                    supportLoads = supportLoads.OrderByDescending(r => r.GlobalNodes.First().Gcoord.z).ToList();

                if(supportLoads.First().AxialForceVector.z > 0)                
                    supportLoads.First().TractionForceFactor = -1;
                else
                    supportLoads.First().TractionForceFactor = 1;
            }
            else
            {
                // Every other support type, vertical included, sorts from the lowest group up and
                // gives the reference +1 when its axial vector points up and -1 otherwise.
                if (supportLoads.All(s => s.GlobalNodes.Count > 0))
                    supportLoads = supportLoads.OrderBy(r => r.GlobalNodes.First().Gcoord.z).ToList();

                if(supportLoads.First().AxialForceVector.z > 0)                
                    supportLoads.First().TractionForceFactor = 1;
                else
                    supportLoads.First().TractionForceFactor = -1;
            }

            // A group that shares a global bar with an earlier group takes the opposite factor;
            // otherwise it copies the previous group's factor. For example, A = +1, B shares a bar
            // with A and gets -1, and C shares none and copies -1.
            for(int i = 1; i < supportLoads.Count; i ++)
            {
                var thisSuppLoad = supportLoads[i];
                for (var t = 0; t < i; t ++)
                {
                    if (supportLoads[t].GlobalTrussBeams.Any(thisSuppLoad.GlobalTrussBeams.Contains))
                    {
                        thisSuppLoad.TractionForceFactor = - supportLoads[t].TractionForceFactor;
                        break;
                    }
                }

                if (thisSuppLoad.TractionForceFactor == 0)
                    thisSuppLoad.TractionForceFactor = supportLoads[i - 1].TractionForceFactor;
            }
        }

        /// <summary>
        /// Per-contact-group data. The sum lists hold one entry per global load case, in the order
        /// of _globalFemDS.Loads, and are indexed by the position of the load case in that order.
        /// </summary>
        class SupportLoad
        {
            /// <summary>
            /// Local contact elements of this group; AddConstantTractionLoad writes one card for
            /// each of them.
            /// </summary>
            public ElementGroup LocElementGroup = new ElementGroup(1e-6);
            /// <summary>
            /// Total area of the local contact elements; the traction steps divide by it.
            /// </summary>
            public double SumLocElementsArea;
            public List<Vector> BnloadSums = new List<Vector>();
            public List<double> AxialforceSums = new List<double>();

            /// <summary>
            /// Points from the group's global node toward the far end of the last free bar matched
            /// to it, or is the zero vector when no bar matched; its sign picks the load direction
            /// factors.
            /// </summary>
            public Vector AxialForceVector;

            public List<Node> GlobalNodes = new List<Node>();
            public List<Element> GlobalTrussBeams = new List<Element>();
            /// <summary>
            /// Starts at 0 and is set to +1 or -1 by SetTractionFactor.
            /// </summary>
            public int TractionForceFactor;
        }

        /// <summary>
        /// Returns a unit horizontal direction from this case's node load sum, reversed when the
        /// axial vector points down, and falls back to the tank direction when the horizontal part
        /// is almost zero. For example, (3, 4, -50) with a downward axial vector gives (-0.6,
        /// -0.8).
        /// </summary>
        private Vector GetHorizontalForceVectorForVerticalSupport(Vector tankLoadsVector, SupportLoad supportLoad, int lcIndex)
        {
            // allow loads only to be horizontal
            var uniteF = new Vector(supportLoad.BnloadSums[lcIndex]);
            if (supportLoad.AxialForceVector.z < 0)
                uniteF = new Vector(-uniteF.x, -uniteF.y, 0);
            uniteF.z = 0;

            if (Math.Abs(uniteF.length()) < 1e-6)
                uniteF = tankLoadsVector;
            uniteF.unit();
            // x and y are rounded to 3 decimals after normalising.
            uniteF.x = Math.Round(uniteF.x, 3);
            uniteF.y = Math.Round(uniteF.y, 3);

            return uniteF;
        }

        /// <summary>
        /// Only groups in compression in this case get a card. The in-plane parts are the node load
        /// sums divided by area, and z adds the compression to the summed z load.
        /// </summary>
        private void AddSupportContactLoadOnElementGroupFLS(int llc, List<SupportLoad> supportLoads)
        {
            var lcIndex = _globalFemDS.Loads.Keys.ToList().IndexOf(llc);
            foreach(var supportLoad in supportLoads)
            {
                if (supportLoad.BnloadSums.Count <= lcIndex || supportLoad.AxialforceSums.Count <= lcIndex)
                    return;

                var bNLoadSum = supportLoad.BnloadSums[lcIndex];
                var axialForceSum = Math.Min(supportLoad.AxialforceSums[lcIndex], 0);

                if(axialForceSum != 0)
                {
                    var loads = new double[3]; 
                    
                    var fac = 1;
                    if (supportLoad.AxialForceVector.z > 0)                
                        fac = -1;

                    loads[0] = bNLoadSum.x / supportLoad.SumLocElementsArea;
                    loads[1] = bNLoadSum.y / supportLoad.SumLocElementsArea;
                    // For example, a sum of (2, 0, -10), an axial sum of -30 and an area of 5 give
                    // (0.4, 0, 4), or z = -4 when the axial vector points up.
                    loads[2] = (bNLoadSum.z + Math.Abs(axialForceSum)) * fac / supportLoad.SumLocElementsArea;

                    AddConstantTractionLoad(supportLoad.LocElementGroup, loads, llc);
                }
            }
        }

        /// <summary>
        /// Writes one three-component card per element with the same values at every node and side
        /// code 2; a 4-node element gives 21 values. The foreach casts each element to FlatShell,
        /// so every element in the group must be one.
        /// </summary>
        private void AddConstantTractionLoad(ElementGroup locElements, double[] supportPressure, int llc)
        {
            if (supportPressure == null)
                return;

            if (locElements == null)
                return;

            if (locElements.Elements.Count <= 0)
                return;

            foreach (FlatShell locElement in locElements.Elements)
            {
                var newLoads = 9 + locElement.Nodes.Count * 3;
                var shellLoads = new double[newLoads];
                shellLoads[0] = newLoads;
                shellLoads[1] = llc;
                shellLoads[2] = 2.0;
                shellLoads[3] = 0.0;
                shellLoads[4] = 0.0;
                shellLoads[5] = locElement.Id;
                shellLoads[6] = locElement.Nodes.Count * 3;
                shellLoads[7] = 0.0;
                shellLoads[8] = 2.0;

                var count = 9;

                for (var i = 0; i < locElement.Nodes.Count; i++)
                {
                    for (var j = 0; j < 3; j++)
                    {
                        var newVal = supportPressure[j];
                        shellLoads[count] = newVal;
                        count++;
                    }

                }

                var beuslo = new Beuslo();
                beuslo.Initialize(shellLoads);
                AddCard(beuslo);
            }
        }

        /// <summary>
        /// Uses the first local set whose trimmed name matches, and splits it into groups that
        /// share nodes. Each group collects the global nodes inside its bounding box (tolerance
        /// 0.1) and the end nodes of the free global bars that reach it. For every load case it
        /// then stores the summed node loads and the summed bar axial forces.
        /// </summary>
        private List<SupportLoad> GetSupportLoads()
        {
            var supportLoads = new List<SupportLoad>();

            var localSets = _localFemDS.SetElements.Where(x => x.Key.Trim() == _supportContactSurfaceSet).ToList();
            if (localSets.Count == 0)
                return supportLoads;

            var elementIds = GetElementGroups(localSets.First().Value);
            if (elementIds.Count == 0)
                return supportLoads;

            var gloSubNodes = GetMappedGloBeamNodes(elementIds);
            
            var loc_allElementGroups = new List<ElementGroup>();

            for (var i = 0; i < elementIds.Count; i++)
            {
                var locEg = elementIds[i];
                var supportLoad = new SupportLoad();
                supportLoad.GlobalNodes = _globalFemDS.Nodes.Where(x => Utils.IsPiontInsideBoundingBox(locEg.Pmin, locEg.Pmax, x.Gcoord, 0.1)).ToList();
                // gloSubNodes has one entry per group, in the same order, so index i links each
                // group to its bars.
                supportLoad.AxialForceVector = gloSubNodes[i].Item3;
                supportLoads.Add(supportLoad);
            }

            _globalFemDS.AddElementsToElementGroups(loc_allElementGroups);

            if (localSets.Count == 0)
                return supportLoads;

            if (gloSubNodes.Count != elementIds.Count)
                return supportLoads;

            for (var i = 0; i < gloSubNodes.Count; i++)
            {
                var supportLoad = supportLoads[i];
                // The area of the local elements is the divisor later used to turn forces into
                // tractions.
                supportLoad.SumLocElementsArea = elementIds[i].Elements.Sum(x => x.Area);
                supportLoad.LocElementGroup.Elements.AddRange(elementIds[i].Elements);
                supportLoad.GlobalNodes.AddRange(gloSubNodes[i].Item2);
                // A node found both by the bounding box and as a bar end is kept only once.
                supportLoad.GlobalNodes = supportLoad.GlobalNodes.Distinct().ToList();
                supportLoad.GlobalTrussBeams.AddRange(gloSubNodes[i].Item1);
            }

            // Load cases form the outer loop, so each group's two sum lists gain one entry per
            // case in dictionary order, matching the lcIndex used later.
            foreach (var element in _globalFemDS.Loads)
            {
                for (var i = 0; i < supportLoads.Count; i++)
                {
                    var supportLoad = supportLoads[i];
                    var bnLoadSum = new Vector();
                    var axialLoadSum = 0.0;
                    foreach (var gl in supportLoad.GlobalNodes)
                    {
                        var bnloads = _globalFemDS.SifReader.ReadSelectedBnload(element.Key, gl.Id); // call this function once for each node
                        if (bnloads?.Count > 0)
                        {
                            bnLoadSum.x += bnloads.Sum(x => x.Rload[0]);
                            bnLoadSum.y += bnloads.Sum(x => x.Rload[1]);
                            bnLoadSum.z += bnloads.Sum(x => x.Rload[2]);
                        }
                    }

                    // Only Beam and Truss elements contribute axial force.
                    foreach (var trussOrBeam in supportLoad.GlobalTrussBeams)
                    {
                        var b = trussOrBeam as Beam;
                        if (b != null)
                            axialLoadSum += b.GetAxialForce(element.Key);
                        else
                        {
                            var t = trussOrBeam as Truss;
                            if (t != null)
                                axialLoadSum += t.GetAxialForce(element.Key);
                        }
                    }

                    supportLoad.BnloadSums.Add(bnLoadSum);
                    supportLoad.AxialforceSums.Add(axialLoadSum);
                }
            }

            SetTractionFactor(supportLoads);

            return supportLoads;
        }

        private List<Tuple<int, List<Bnload>, ElementGroup, double>> GetSupportContactMaxFz(List<Tuple<int, List<Bnload>, ElementGroup, double>> supportContactLoadSources)
        {
            return supportContactLoadSources.GroupBy(x => x.Item1).ToList().OrderBy(x => x.Sum(y => Math.Abs(GetBnloadsTotalRz(y.Item2)))).First().ToList();
        }

        private List<Tuple<int, List<Bnload>, ElementGroup, double>> GetSupportContactMaxFy(List<Tuple<int, List<Bnload>, ElementGroup, double>> supportContactLoadSources)
        {
            return supportContactLoadSources.GroupBy(x => x.Item1).ToList().OrderBy(x => x.Sum(y => Math.Abs(GetBnloadsTotalRy(y.Item2)))).First().ToList();
        }

        private List<Tuple<int, List<Bnload>, ElementGroup, double>> GetSupportContactMaxFx(List<Tuple<int, List<Bnload>, ElementGroup, double>> supportContactLoadSources)
        {
            return supportContactLoadSources.GroupBy(x => x.Item1).ToList().OrderBy(x => x.Sum(y => Math.Abs(GetBnloadsTotalRx(y.Item2)))).First().ToList();
        }        

        private double GetBnloadsTotalRz(List<Bnload> bnLoads)
        {
            return bnLoads.Sum(x => GetBnLoadRz(x));
        }

        /// <summary>
        /// Slot 9 holds the z force in the 13-value point load layout used in
        /// CopyPointLoadsDistributed.
        /// </summary>
        private double GetBnLoadRz(Bnload bnLoad)
        {
            return bnLoad.GetLfData()[9];
        }

        private double GetBnloadsTotalRy(List<Bnload> bnLoads)
        {
            return bnLoads.Sum(x => GetBnLoadRy(x));
        }

        /// <summary>
        /// Slot 8 holds the y force in the same layout.
        /// </summary>
        private double GetBnLoadRy(Bnload bnLoad)
        {
            return bnLoad.GetLfData()[8];
        }

        private double GetBnloadsTotalRx(List<Bnload> bnLoads)
        {
            return bnLoads.Sum(x => GetBnLoadRx(x));
        }

        /// <summary>
        /// Slot 7 holds the x force in the same layout.
        /// </summary>
        private double GetBnLoadRx(Bnload bnLoad)
        {
            return bnLoad.GetLfData()[7];
        }
        /// <summary>
        /// Returns one tuple per group, in group order: the free global bars (those MapElements
        /// tied to no shell) with an end inside the group box, those end nodes, and a vector from
        /// that node to the bar's far end. When both ends are inside, only the first is taken, and
        /// when several bars match, the last one's vector is kept.
        /// </summary>
        private List<Tuple<List<Element>, List<Node>, Vector>> GetMappedGloBeamNodes(List<ElementGroup> localSetSubGroups)
        {
            var listOfGroups = new List<Tuple<List<Element>, List<Node>, Vector>>();

            var allBeams = _globalFemDS.Elements.Where(x =>
                (x is Truss && (x as Truss).ConnectedShellElement == null) ||
                (x is Beam && (x as Beam).ConnectedShellElement == null)
            ).ToList();

            foreach (var elementGroup in localSetSubGroups)
            {
                var beamNodes = new List<Node>();
                var beamElements = new List<Element>();

                var ls = new Vector(0, 0, 0);
                foreach (var b in allBeams)
                {
                    var n1 = b.Nodes.First();
                    var n2 = b.Nodes.Last();
                    if (Utils.IsPiontInsideBoundingBox(elementGroup.Pmin, elementGroup.Pmax, n1.Gcoord, _distTol))
                    {
                        beamElements.Add(b);
                        beamNodes.Add(n1);
                        ls = new Vector(n1.Gcoord, n2.Gcoord);
                    }
                    else if (Utils.IsPiontInsideBoundingBox(elementGroup.Pmin, elementGroup.Pmax, n2.Gcoord, _distTol))
                    {
                        beamElements.Add(b);
                        beamNodes.Add(n2);
                        ls = new Vector(n2.Gcoord, n1.Gcoord);
                    }
                }

                listOfGroups.Add(new Tuple<List<Element>, List<Node>, Vector>(beamElements, beamNodes, ls));
            }

            return listOfGroups;
        }


        /// <summary>
        /// Splits the elements into groups connected through shared nodes by growing the current
        /// group pass by pass. A new empty group is opened when a pass adds nothing and elements
        /// remain; the next pass seeds it with the first remaining element. An empty id list gives
        /// one empty group.
        /// </summary>
        private List<ElementGroup> GetElementGroups(List<int> elementIds)
        {
            var resultElementList = new List<List<Element>>();
            resultElementList.Add(new List<Element>());

            var allElements = new List<Element>();
            // The ids are looked up in the local model's id dictionary, so every id must belong to
            // the local model.
            elementIds.ForEach(x => allElements.Add(_localFemDS.IdElements[x]));

            var toBeEvaluatedElements = allElements.Where(x => !resultElementList.Any(y => y.Contains(x))).ToList();

            while (toBeEvaluatedElements.Count > 0)
            {
                var lastAddedGroup = resultElementList.Last();

                var start = 0;
                if (lastAddedGroup.Count == 0)
                {
                    lastAddedGroup.Add(toBeEvaluatedElements.First());
                    start = 1;
                }

                var lastGroupNodes = new List<Node>();
                lastAddedGroup.ForEach(x => lastGroupNodes.AddRange(x.Nodes));
                lastGroupNodes = lastGroupNodes.Distinct().ToList();
                var lastGroupAdded = new List<Element>();
                for (var i = start; i < toBeEvaluatedElements.Count; i++)
                {
                    var currentElement = toBeEvaluatedElements[i];

                    // Nodes of elements added during a pass are included at once, so a chain of
                    // elements later in the list can join in the same pass.
                    if (lastGroupNodes.Any(x => currentElement.Nodes.Contains(x)))
                    {
                        lastAddedGroup.Add(currentElement);
                        lastGroupAdded.Add(currentElement);
                        lastGroupNodes.AddRange(currentElement.Nodes);
                        lastGroupNodes = lastGroupNodes.Distinct().ToList();
                    }
                }

                toBeEvaluatedElements = allElements.Where(x => !resultElementList.Any(y => y.Contains(x))).ToList();

                // Example: A(n1,n2), B(n2,n3), C(n7,n8). Pass 1 gives [A,B]; pass 2 adds nothing,
                // so a new group opens; pass 3 seeds it with C, giving [[A,B],[C]].
                if (lastGroupAdded.Count == 0 && toBeEvaluatedElements.Count != 0)
                    resultElementList.Add(new List<Element>());
            }

            var result = new List<ElementGroup>();

            resultElementList.ForEach(x => result.Add(new ElementGroup(x, 1e-6)));

            return result;
        }

        private Vector CalculateResultantForceTanks(int llc)
        {
            var tankForces = new Vector();
            foreach (var element in _gloTankBounaryElements)
            {
                var shellElem = element as Shell;
                if (shellElem != null)
                {
                    var beuslos = _globalFemDS.SifReader.ReadSelectedLoadCard<Beuslo>(llc, shellElem.Id);
                    if (beuslos.Count > 0 && null != beuslos)
                    {
                        foreach (var beuslo in beuslos)
                        {
                            var ef = CalculateElementForce(beuslo, shellElem);
                            tankForces.add(ef);
                        }
                    }
                }
            }
            return tankForces;
        }       

        /// <summary>
        /// Lotyp 1 gives the mean of all values times area along the shell normal; for example, 10,
        /// 10, 20, 20 with an area of 2 gives 30 along the normal. Lotyp 2 gives the mean of the
        /// per-node vectors times area. Any other Lotyp gives a zero vector.
        /// </summary>
        private Vector CalculateElementForce(Beuslo beuslo, Shell shell)
        {
            var forces = new Vector();

            if (beuslo.Lotyp == 1)
            {
                var avg = 0.0;
                for (var i = 0; i < beuslo.Ndof; i++)
                    avg += beuslo.Rload[i];

                avg /= (beuslo.Ndof * 1.0);
                var force = avg * shell.Area;

                forces.init(force * shell.Normal.x, force * shell.Normal.y, force * shell.Normal.z);
            }
            else if (beuslo.Lotyp == 2)
            {
                var globalForce = new Vector();
                for (var i = 0; i < beuslo.Ndof; i+=3)
                {
                    globalForce.add(beuslo.Rload[i], beuslo.Rload[1 + i], beuslo.Rload[2 + i]);
                }

                // Ndof / 3 is the number of nodes, so this turns the sum into a mean. For example,
                // four nodes at (0, 0, -4) with Ndof 12 average to (0, 0, -4), which becomes (0,
                // 0, -8) with an area of 2.
                globalForce.scale(3.0 / (beuslo.Ndof * 1.0));

                forces.copy(globalForce);
                forces.scale(shell.Area);
            }

            return forces;
        }

        /// <summary>
        /// Does nothing when there are no cards. Otherwise it appends a Date card from the
        /// identification lines, writes, and empties the list, so a second call without a new
        /// ApplyLoads writes nothing.
        /// </summary>
        public void WriteResultingFemFile(SifApiWriter writer)
        {
            if (AddCards == null)
                return;

            if (AddCards.Count <= 0)
                return;

            Logger.NewLine();
            Logger.Info(this, "{WRITING LOCAL MODEL FEM FILE INCLUDING LOADS}");

            var d = new Date(_programIdentification.ToArray());
            AddCards.Add(d);

            writer.WriteCards(AddCards);
            writer.WriteToFEM();
            AddCards.Clear();
            Logger.Info(this, "{EXPORTED FEM SUCCESSFULLY} to " + writer.ResultFilePath);
        }

        /// <summary>
        /// Orders elements by falling local element count, so counts 5 and 2 put the 5 first; equal
        /// counts compare as 0.
        /// </summary>
        private static int CompareElements(Element x, Element y)
        {
            var result = 0;
            if (x.LocalElements.Count < y.LocalElements.Count)
                result = 1;
            else if (x.LocalElements.Count > y.LocalElements.Count)
                result = -1;

            return result;
        }
    }
}
