/*
 * Assigns numeric structure type codes to the plates and stiffeners of a finite element model held
 * as XML, then groups the typed members into named sets that are written back into that XML.
 * SetStructureTypes handles every untyped member. It matches the member's start and end points
 * against cross-section segments, transverse bulkheads, stringer and girder regions, hatch
 * coamings and compartments. It then runs whole-model passes for bulk-carrier bulkhead panels,
 * transverse web frames and horizontal stringers. CopySetsToXML builds empty sets that each carry
 * valid types and a bounding box, fills them by scanning every member, and appends the non-empty
 * ones to the first system. Helper command objects are created lazily, and the transverse bulkhead
 * x-ranges are built once on first use and cached for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GRAPI;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using Trigonometry = GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using CompartmentType = GRAPI.CompartmentType;
using GALDALOR.Obrezo.Hull.CrossSection;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Relies on the parent class for the ship-kind flags (IsTanker, IsBulkCarrier,
    /// IsContainerCarrier), ShipHM main dimensions, frame-number conversions, list sorting and
    /// de-duplication, overlap lengths, the progress bar and _GRAPIRoot. All of these are used
    /// below without local null checks.
    /// </summary>
    public class FEMCommands_Structures : FEMCommands_Parent
    {
        /// <summary>
        /// Backing fields for the lazily built helper objects. Both constructors set them to null,
        /// so each helper is built on first access to its property, with this instance passed as
        /// its source.
        /// </summary>
        private FEMCommands_Plates _plateCmd;
        private FEMCommands_Stiffeners _stiffCmd;
        private FEMCommands_Compartments _compCmd;
        private FEMCommands_CrossSections _crossSecCmd;
        private FEMCommands_TransverseBulkheads _transBhdCmd;

        /// <summary>
        /// A flat list of pairs [min0, max0, min1, max1, ...], one pair per transverse bulkhead, in
        /// metres along x. Null means it has not been built yet, and the next range check then
        /// builds it once. Nothing clears it afterwards, so it reflects the bulkheads as they were
        /// at that first call.
        /// </summary>
        private List<double> _transverseBulkheadsRange;
        /// <summary>
        /// Container-carrier bulkhead zones as parallel lists: entry i of the min list and entry i
        /// of the max list bound one zone in x. They stay null for other ship kinds and until the
        /// range list has been built.
        /// </summary>
        private List<double> _trvBhdsMinx;
        private List<double> _trvBhdsMaxx;
        /// <summary>
        /// Member lists per container-carrier zone, index-aligned with _trvBhdsMinx and
        /// _trvBhdsMaxx. The two Determine methods use them to give type 115 to members that lie in
        /// a zone but fail the geometric transverse bulkhead test.
        /// </summary>
        private List<List<PlatesType>> _trvBhdsPlatesArray;
        private List<List<BeamsType>> _trvBhdsStiffenersArray;

        /// <summary>
        /// Full IDs of members that CalculateHorizontalStringerMembers retypes to 206. HglaSetCheck
        /// keeps these members out of both HGLA sets. The list only grows, so repeated runs on one
        /// instance accumulate IDs.
        /// </summary>
        private List<string> _hglaSetsIgnore = new List<string>();
        /// <summary>
        /// The type codes that both HGLA sets accept, with 146 skipped when the sets are built.
        /// GetHglaStructureTypes returns this same list object, not a copy.
        /// </summary>
        private readonly List<int> _hglaStructureTypes = new List<int>() { 108, 109, 111, 112, 114, 129, 131, 129, 131, 201, 110, 107, 113, 117, 118, 119, 120, 121, 122, 143, 144, 148, 206, 101, 104, 160, 105, 106, 123, 146 };

        /// <summary>
        /// CopyWetSurfacesToXML writes the deck name onto outward plates of types 107 and 119, and
        /// the outer shell name onto outward plates of types 101, 104, 105, 106 and 123.
        /// </summary>
        public const string WetSurfaceNameDeck = "nh_wet_surface_deck";
        public const string WetSurfaceNameOutershell = "nh_wet_surface_os";
        public const string WetSurfaceName = "nh_wet_surface";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="csisShip"></param>
        public FEMCommands_Structures(CsisShip csisShip) : base(csisShip)
        {
            // Nothing is computed at construction. Every helper and every bulkhead cache starts as
            // null and is built on demand.
            _plateCmd = null;
            _stiffCmd = null;
            _compCmd = null;
            _crossSecCmd = null;
            _transBhdCmd = null;

            _transverseBulkheadsRange = null;
            _trvBhdsMinx = null;
            _trvBhdsMaxx = null;
            _trvBhdsPlatesArray = null;
            _trvBhdsStiffenersArray = null;
        }

        public FEMCommands_Structures(FEMCommands_Parent command) : base(command.GetCSISShip())
        {
            // Initialize runs first with the given command object, then the resets below run.
            // Whatever Initialize does, this instance therefore starts with no helper objects and
            // no cached bulkhead ranges.
            Initialize(command);

            _plateCmd = null;
            _stiffCmd = null;
            _compCmd = null;
            _crossSecCmd = null;
            _transBhdCmd = null;

            _transverseBulkheadsRange = null;
            _trvBhdsMinx = null;
            _trvBhdsMaxx = null;
            _trvBhdsPlatesArray = null;
            _trvBhdsStiffenersArray = null;
        }

        /// <summary>
        /// Plates commands object
        /// </summary>
        private FEMCommands_Plates plateCmd
        {
            get
            {
                // Built on first access with this instance as its source. The setter can replace
                // the helper or clear it, and clearing it causes a fresh one to be built on the
                // next access.
                if (_plateCmd == null)
                    _plateCmd = new FEMCommands_Plates(this);
                return _plateCmd;
            }
            set { _plateCmd = value; }
        }

        /// <summary>
        /// Stiffeners commands object
        /// </summary>
        private FEMCommands_Stiffeners stiffCmd
        {
            get
            {
                if (_stiffCmd == null)
                    _stiffCmd = new FEMCommands_Stiffeners(this);
                return _stiffCmd;
            }
            set { _stiffCmd = value; }
        }

        /// <summary>
        /// Compartments commands object
        /// </summary>
        private FEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                    _compCmd = new FEMCommands_Compartments(this);
                return _compCmd;
            }
            set { _compCmd = value; }
        }

        /// <summary>
        /// Cross sections commands object
        /// </summary>
        private FEMCommands_CrossSections crossSecCmd
        {
            get
            {
                if (_crossSecCmd == null)
                    _crossSecCmd = new FEMCommands_CrossSections(this);
                return _crossSecCmd;
            }
            set { _crossSecCmd = value; }
        }

        /// <summary>
        /// Transverse bulkheads commands object
        /// </summary>
        private FEMCommands_TransverseBulkheads transBhdCmd
        {
            get
            {
                // Uses the same lazy pattern. The cached bulkhead range lists are computed through
                // this helper, but replacing the helper through the setter does not clear those
                // caches.
                if(_transBhdCmd == null)
                    _transBhdCmd = new FEMCommands_TransverseBulkheads(this);
                return _transBhdCmd;
            }
            set { _transBhdCmd = value; }
        }


        /// <summary>
        /// Transverse bulkheads range in X: [bhd1_min_x, bhd1_max_s, bhd2_min_x, bhd2_max_x, ..]
        /// </summary>
        private void GetTransverseBulkheadsRange()
        {
            // Rebuilds the range list from scratch. Each bulkhead range starts at the nominal
            // position and is widened by the longitudinal extent and by the x-bounds of any upper
            // or lower stool. For container carriers it is also widened by any zone that contains
            // the position. Finally 0.1 m is added on each side. Example: position 50.0, extent
            // 49.8 to 50.2, no stools, gives the range 49.7 to 50.3.
            _transverseBulkheadsRange = new List<double>();
            var bhds = new List<CTransBulkPositionsRow>();
            transBhdCmd.GetTransBulkheads(bhds);
            // The container zones are computed first and stored in the class fields. The loop
            // below widens ranges with them, and the bulkhead sets and the type checks read the
            // same lists later.
            if (IsContainerCarrier)
            {
                _trvBhdsMinx = new List<double>();
                _trvBhdsMaxx = new List<double>();
                _trvBhdsPlatesArray = new List<List<PlatesType>>();
                _trvBhdsStiffenersArray = new List<List<BeamsType>>();
                GetContainerCarrierTransverseBulkheadMembers(_trvBhdsMinx, _trvBhdsMaxx, _trvBhdsPlatesArray, _trvBhdsStiffenersArray);
            }
            foreach (var bhd in bhds)
            {
                var position = transBhdCmd.GetTransBulkheadPosition(bhd);
                var minx = position;
                var maxx = position;
                // minx and maxx start at the nominal position and are passed by ref. If the extent
                // call leaves them unchanged, the bulkhead is a plane at that position.
                transBhdCmd.GetTransverseBulkheadLongitudinalExtent(bhd, ref minx, ref maxx);
                if (transBhdCmd.GetTransBulkheadUpperStool(bhd))
                {
                    // The stool bounding box fills four ref values; only its x-bounds are used
                    // here.
                    double minxStool = 0.0;
                    double minzStool = 0.0;
                    double maxxStool = 0.0;
                    double maxzStool = 0.0;
                    transBhdCmd.GetTransBulkheadUpperStoolBoundingBox(bhd, ref minxStool, ref minzStool, ref maxxStool, ref maxzStool);
                    minx = Math.Min(minx, minxStool);
                    maxx = Math.Max(maxx, maxxStool);
                }
                if (transBhdCmd.GetTransBulkheadLowerStool(bhd))
                {
                    double minxStool = 0.0;
                    double minzStool = 0.0;
                    double maxxStool = 0.0;
                    double maxzStool = 0.0;
                    transBhdCmd.GetTransBulkheadLowerStoolBoundingBox(bhd, ref minxStool, ref minzStool, ref maxxStool, ref maxzStool);
                    minx = Math.Min(minx, minxStool);
                    maxx = Math.Max(maxx, maxxStool);
                }
                if (IsContainerCarrier)
                {
                    for (int i = 0; i < _trvBhdsMinx.Count; i++)
                    {
                        // The 0.1 m margin on each side lets a bulkhead that sits exactly on a
                        // zone edge still take that zone's full range. A bulkhead can be widened
                        // by more than one zone.
                        if (position> _trvBhdsMinx[i] - 0.1 && position < _trvBhdsMaxx[i] + 0.1)
                        {
                            minx = Math.Min(minx, _trvBhdsMinx[i]);
                            maxx = Math.Max(maxx, _trvBhdsMaxx[i]);
                        }
                    }
                }
                // The padding lets the strict comparisons in isInsideTransverseBulkheadsRange
                // accept members that lie exactly on a bulkhead face.
                minx -= 0.1;
                maxx += 0.1;
                _transverseBulkheadsRange.Add(minx);
                _transverseBulkheadsRange.Add(maxx);
            }
        }

        /// <summary>
        /// Check if point is inside transverse bulkhead range
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private bool isInsideTransverseBulkheadsRange(double x)
        {
            // The first call builds the cached ranges, and for container carriers also the zone
            // lists. Later calls reuse them unchanged.
            if (_transverseBulkheadsRange == null)
            {
                GetTransverseBulkheadsRange();
            }
            bool hasBeenFound = false;

            // Reads the list in steps of two as (min, max) and stops at the first open interval
            // that contains x; an empty list returns false. Example: for ranges [49.7, 50.3, 80.6,
            // 81.4] and x = 81.0, the first pair fails and the second matches.
            for (int i = 0; i < _transverseBulkheadsRange.Count -1 && !hasBeenFound; i+=2)
            {
                double minx = _transverseBulkheadsRange[i];
                double maxx = _transverseBulkheadsRange[i + 1];
                hasBeenFound = (x > minx && x < maxx);
            }
            return hasBeenFound;
        }

        /// <summary>
        /// Set structure type attribute on structural members in XML
        /// 
        /// </summary>
        /// <param name="webFramesAboveDeck">Should web frames be assumed to reach above deck?</param>
        /// <param name="useCrossSectionOnly">Only use cross sections</param>
        public void SetStructureTypes(bool webFramesAboveDeck, bool useCrossSectionOnly)
        {
            // Get all plates
            var xmlPlates = new List<PlatesType>();
            // Both lists are filled once, before any classification. The whole-model passes at the
            // end receive these same objects, so they see the types written by the loops below.
            plateCmd.GetXMLPlatesAll(0, xmlPlates);

            // Get all stiffeners
            var xmlStiffeners = new List<BeamsType>();
            stiffCmd.GetXMLStiffenersAll(0, xmlStiffeners);

            // Get compartments    (get if version of genie is high enough)
            var xmlCompartments = new List<CompartmentType>();
            string msg;
            bool cancel;
            // Compartments are read only when the minimum version check passes. Otherwise the list
            // stays empty, and the compartment-based type 300 and 301 checks in the two Determine
            // methods are skipped, because they require a non-empty list.
            if (FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled(GenieName, "8.9.0", out msg, out cancel))
            {
                compCmd.GetXMLCompartments(xmlCompartments);
            }

            // There is one progress step per plate and one per stiffener. The later whole-model
            // passes do not advance the bar, and it is reset at the end.
            SetProgressBarMaximum(xmlPlates.Count + xmlStiffeners.Count);
            // Caches the type found for each truncated plate ID, so plates that share a truncated
            // ID are classified only once. Only positive results are cached, so when a plate stays
            // untyped the next plate with the same ID is classified again.
            var pstaltype = new Dictionary<string, int>();

            // Loop all plates
            for (int i = 0; i < xmlPlates.Count; i++)
            {
                IncrementProgressBar();
                var plate = xmlPlates[i];
                // Runs for every plate, whether typed or not, before its type is read or derived.
                // The classification below reads the plate's normal vector and its start and end
                // points.
                plateCmd.UpdateXMLPlateNormalVector(plate);
                var structureType = FEMCommands_Plates.GetXMLPlateStructureType(plate);

                // Only plates with type 0 are classified; a type already present in the XML is
                // kept.
                if (structureType == 0)
                {
                    // The truncated ID is the cache key, not the full PlateID.
                    var pstalid = FEMCommands_Plates.GetXMLPlateTruncatedID(plate);
                    if (!pstaltype.TryGetValue(pstalid, out structureType))
                    {
                        // On a cache miss, DetermineStructureTypePlate already writes a positive
                        // type onto this plate. The set call below is what applies a cached type
                        // to later plates that share the same truncated ID.
                        structureType = DetermineStructureTypePlate(plate, useCrossSectionOnly, xmlCompartments);
                        if (structureType > 0)
                        {
                            pstaltype.Add(pstalid, structureType);
                        }
                    }

                    // A result of 0 writes nothing, so the plate stays untyped and the web-frame
                    // and stringer passes can still type it.
                    if (structureType > 0)
                    { FEMCommands_Plates.SetXMLPlateStructureType(plate, structureType); }
                }

            }

            // Loop all stiffeners
            for (int j = 0; j < xmlStiffeners.Count; j++)
            {
                IncrementProgressBar();
                var stiffener = xmlStiffeners[j];
                // Stiffeners are not cached by ID. Each one is classified separately, and
                // DetermineStructureTypeStiffener writes its own result and skips stiffeners that
                // already have a type.
                DetermineStructureTypeStiffener(stiffener, useCrossSectionOnly, xmlCompartments);
            }

            // These passes read and overwrite the types set above, so they must run after the
            // loops and in this order. Bulkhead panels may first become 204. The web-frame pass
            // then uses all 204 plates as seed positions. The stringer pass only considers members
            // that are still 0.
            if (!useCrossSectionOnly)
            {
                // For bulk carriers, check that transverse bulkhead panels have a corresponding stiffener (on the transverse bulkhead) which is of web frame type
                var angleTol = 5.0;
                // The same 5-degree tolerance is used by all three passes.
                CheckTransverseBulkheadMembers(xmlPlates, xmlStiffeners, angleTol);

                // A member's start point may lie up to 0.2 m from a web frame x-position or a
                // stringer height and still be matched.
                var distTol = 0.2;
                // Calculate transverse web frame positions
                CalculateTransverseWebFrameMembers(xmlPlates, xmlStiffeners, distTol, angleTol, webFramesAboveDeck);

                // Calculate horizontal stringer positions
                CalculateHorizontalStringerMembers(xmlPlates, xmlStiffeners, distTol, angleTol);
            }

            // Resets the bar that was sized from the plate and stiffener counts above.
            ResetProgressBar();
        }

        /// <summary>
        /// For bulk carriers, check that transverse bulkhead panels have a corresponding stiffener (on the transverse bulkhead) which is of web frame type
        /// </summary>
        /// <param name="xmlPlates"></param>
        /// <param name="xmlStiffeners"></param>
        /// <param name="angleTol"></param>
        private void CheckTransverseBulkheadMembers(List<PlatesType> xmlPlates, List<BeamsType> xmlStiffeners, double angleTol)
        {
            // Check parameter
            if (xmlPlates == null || xmlStiffeners == null)
                return;

            // The pass only applies to bulk carriers.
            if (!IsBulkCarrier)
                return;

            var crossSections = new List<MCrossSection>();
            crossSecCmd.GetCrossSections(crossSections);

            // If every cross section has an inner side, the method returns and leaves all types
            // unchanged; a single cross section without one enables the pass. With no cross
            // sections the flag stays true and nothing happens.
            bool cargoHoldWithLongBhds = true;
            foreach (var crossSection in crossSections)
            {
                if (!crossSecCmd.GetCrossSectionInnerSide(crossSection))
                    cargoHoldWithLongBhds = false;
            }

            if (cargoHoldWithLongBhds)
                return;

            // Y position near the ship sides
            GetVesselData();
            // GetVesselData is called before ShipHM.MainDimensions is read. The y threshold is
            // half the breadth minus 5.5% of the breadth: for B = 40 m that is 20 - 2.2 = 17.8 m,
            // so only stiffeners lying wholly beyond ±17.8 m qualify.
            double y = ShipHM.MainDimensions.B / 2 - 0.055 * ShipHM.MainDimensions.B;

            var vectorX = new Trigonometry.Vector(1, 0, 0);

            // Find stiffeners which are on the inner sides
            var stiffsInnerSide = new List<BeamsType>();
            // A candidate stiffener must be type 115, have a face plate, lie wholly on one side
            // beyond the threshold, have its normal within angleTol of the x-axis in either
            // direction, and start inside the cargo hold section. Each candidate is reset to 0 and
            // kept, so the web-frame pass can type it later.
            foreach (var xStiff in xmlStiffeners)
            {
                if (FEMCommands_Stiffeners.GetXMLStiffenerStructureType(xStiff) == 115 && FEMCommands_Stiffeners.GetXMLStiffenerFacePlate(xStiff))
                {
                    Trigonometry.Vector min = new Trigonometry.Vector();
                    Trigonometry.Vector max = new Trigonometry.Vector();
                    stiffCmd.GetXMLStiffenerBoundingBox(xStiff, min, max);
                    // Both ends of the bounding box must lie beyond the threshold on the same
                    // side, so a stiffener that crosses into the inner region is rejected.
                    if ((min.y < -y && max.y < -y) || (min.y > y && max.y > y))
                    {
                        var stiffnv = stiffCmd.GetXMLStiffenerNormalVector(xStiff);
                        var angle = stiffnv.angle(vectorX);
                        if (angle < angleTol || Math.Abs(180.0 - angle) < angleTol)
                        {
                            Trigonometry.Vector stiffSP = stiffCmd.GetXMLStiffenerNormalVectorSP(xStiff);
                            if (IsPointInsideCargoHoldSection(stiffSP))
                            {
                                // The reset to 0 happens before any plate is matched, so a
                                // candidate loses type 115 even if no plate pairs with it.
                                FEMCommands_Stiffeners.SetXMLStiffenerStructureType(xStiff, 0);
                                stiffsInnerSide.Add(xStiff);
                            }
                        }
                    }
                }
            }

            // With no candidate stiffeners there is nothing to pair plates with, and the plates
            // keep their types.
            if (stiffsInnerSide.Count == 0)
                return;

            foreach (var xPlate in xmlPlates)
            {
                // A candidate plate must be type 115, transversal within angleTol, and start
                // inside the cargo hold section.
                if (FEMCommands_Plates.GetXMLPlateStructureType(xPlate) == 115 && plateCmd.IsXMLPlateTransversal(xPlate, angleTol))
                {
                    Trigonometry.Vector platenv = plateCmd.GetXMLPlateNormalVectorSP(xPlate);
                    if (IsPointInsideCargoHoldSection(platenv))
                    {

                        Trigonometry.Vector sp = plateCmd.GetXMLPlateNormalVectorSP(xPlate);

                        Trigonometry.Vector min = new Trigonometry.Vector();
                        Trigonometry.Vector max = new Trigonometry.Vector();
                        plateCmd.GetXMLPlateBoundingBox(xPlate, min, max);

                        var stiffFound = false;
                        // Stops at the first stiffener that pairs with the plate; each plate is
                        // retyped at most once.
                        for (int i = 0; i < stiffsInnerSide.Count && !stiffFound; i++)
                        {
                            var xStiff = stiffsInnerSide[i];
                            Trigonometry.Vector stiffSP = stiffCmd.GetXMLStiffenerNormalVectorSP(xStiff);
                            // A stiffener pairs with the plate when their start points share x
                            // within 0.01 m and their z-ranges overlap by more than 0.01 m. The
                            // y-overlap test follows.
                            if (Math.Abs(sp.x - stiffSP.x) < 0.01)
                            {
                                Trigonometry.Vector stiffMin = new Trigonometry.Vector();
                                Trigonometry.Vector stiffMax = new Trigonometry.Vector();
                                stiffCmd.GetXMLStiffenerBoundingBox(xStiff, stiffMin, stiffMax);
                                if (FEMCommands_Parent.GetOverlapLength(max.z, min.z, stiffMax.z, stiffMin.z) > 0.01)
                                {
                                    // Check inner sides
                                    if (stiffSP.y > 0)
                                        stiffMax.y += 0.1;
                                    else
                                        stiffMin.y -= 0.1;

                                    // Before this test the stiffener box was extended 0.1 m
                                    // outboard in y (towards +y for a stiffener starting at
                                    // positive y, towards -y otherwise). A plate that only touches
                                    // the stiffener's outboard edge still overlaps by more than
                                    // 0.01 m.
                                    if (FEMCommands_Parent.GetOverlapLength(max.y, min.y, stiffMax.y, stiffMin.y) > 0.01)
                                    {
                                        stiffFound = true;
                                        // The plate becomes 204. Pairing stiffeners stay at 0
                                        // until CalculateTransverseWebFrameMembers runs.
                                        FEMCommands_Plates.SetXMLPlateStructureType(xPlate, 204);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Helper function GetTransverseWebFramePositions
        /// </summary>
        /// <param name="xmlPlatesTransverse"></param>
        /// <param name="xPos"></param>
        private void GetTransverseWebFramePositions(List<PlatesType> xmlPlatesTransverse, List<double> xPos)
        {
            // Check parameter
            if (xmlPlatesTransverse == null || xmlPlatesTransverse.Count < 1)
                return;
            // Returns with xPos unchanged for a null or empty plate list or a null output list.
            if (xPos == null)
                return;

            // The same 0.01 m tolerance is used to skip frames that sit on bulkheads and to merge
            // near-equal positions at the end.
            double tol = 1.0e-2; // 10 mm

            // Sentinels that any real coordinate replaces. With at least one plate they are always
            // replaced, so the frame range below is finite.
            double xminGlobal = 9.999e100;
            double xmaxGlobal = -9.999e100;

            // Loop all plates
            foreach(var xPlate in xmlPlatesTransverse)
            {
                Trigonometry.Vector platenv = plateCmd.GetXMLPlateNormalVectorSP(xPlate);
                xminGlobal = Math.Min(xminGlobal, platenv.x);
                xmaxGlobal = Math.Max(xmaxGlobal, platenv.x);

                // Every plate widens the global x-span, but only plates already typed 204 add
                // their own start x as a position.
                if(FEMCommands_Plates.GetXMLPlateStructureType(xPlate) == 204)
                    xPos.Add(platenv.x);
            }

            // The frame range is padded by one frame at each end. Example: if the span 30.2 to
            // 45.9 m maps to frames 50 and 76, frames 49 to 77 are scanned.
            int fr1 = GetFrameNoAtPosition(xminGlobal) - 1;
            int fr2 = GetFrameNoAtPosition(xmaxGlobal) + 1;

            var trvBhdXPos = new List<double>();
            // Frames that land within tol of any of these bulkhead positions are not candidates.
            transBhdCmd.GetTransBulkheadPositions(trvBhdXPos);

            for (int frameNo = fr1; frameNo <= fr2; frameNo++)
            {
                // FrameNoTom turns the label "#n" into an x-position. Each frame is checked
                // against every bulkhead position.
                double number = FrameNoTom("#" + frameNo);

                bool exactMatchFound = false;
                for (int i = 0; i < trvBhdXPos.Count && !exactMatchFound; i++)
                {
                    if (Math.Abs(number - trvBhdXPos[i]) < tol)
                        exactMatchFound = true;
                }

                // Frames that are not on a bulkhead join the plate-derived positions, so xPos can
                // hold several entries for nearly the same x until the step below.
                if (!exactMatchFound)
                    xPos.Add(number);
            }

            // Make sure no duplicates
            DoubleListSort(true, xPos);
            // The list is sorted ascending before near-identical entries within tol are merged, so
            // plate and frame positions for the same frame end up as one entry.
            DoubleListDeleteIdentical(tol, xPos);
        }

        /// <summary>
        /// Calculate and set web frame type on transverse members
        /// </summary>
        /// <param name="xmlPlates"></param>
        /// <param name="xmlStiffeners"></param>
        /// <param name="distTol"></param>
        /// <param name="angleTol"></param>
        /// <param name="webFramesAboveDeck"></param>
        private void CalculateTransverseWebFrameMembers(List<PlatesType> xmlPlates, List<BeamsType> xmlStiffeners, double distTol, double angleTol, bool webFramesAboveDeck)
        {
            // Check parameter
            if (xmlPlates == null)
                return;
            if (xmlStiffeners == null)
                return;

            // Model x-unit
            var vectorX = new Trigonometry.Vector(1, 0, 0);

            // Find transverse plates from plates with unknown type
            var xmlPlatesTransverse = new List<PlatesType>();
            // The candidate list starts with the plates fetched with type 204, including those
            // retyped by CheckTransverseBulkheadMembers. Their start x-positions seed the web
            // frame positions. Untyped transversal plates are appended afterwards.
            plateCmd.GetXMLPlatesAll(204, xmlPlatesTransverse);
            for (int i = 0; i < xmlPlates.Count; i++)
            {
                var xmlPlate = xmlPlates[i];

                if (FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate) == 0 && plateCmd.IsXMLPlateTransversal(xmlPlate, angleTol))
                {
                    // When webFramesAboveDeck is false, plates above the deck are left out and
                    // keep type 0.
                    if(webFramesAboveDeck || !plateCmd.IsPlateAboveDeck(xmlPlate))
                        xmlPlatesTransverse.Add(xmlPlate);
                }
            }

            // Find transverse stiffeners from stiffeners with unknown type
            var xmlStiffsTransverse = new List<BeamsType>();
            for (int i = 0; i < xmlStiffeners.Count; i++)
            {
                var xStiff = xmlStiffeners[i];
                if (FEMCommands_Stiffeners.GetXMLStiffenerStructureType(xStiff) == 0)
                {
                    var stiffnv = stiffCmd.GetXMLStiffenerNormalVector(xStiff);
                    // The same test in either direction as for plates: the normal lies within
                    // angleTol of 0 or 180 degrees from the x-axis. Stiffeners are not used to
                    // find positions; they are only matched against them.
                    var angle = vectorX.angle(stiffnv);
                    if (angle < angleTol || Math.Abs(180.0 - angle) < angleTol)
                    {
                        if(webFramesAboveDeck || !stiffCmd.IsStiffenerAboveDeck(xStiff))
                            xmlStiffsTransverse.Add(xStiff);
                    }
                }
            }

            // Calculate potential web frame positions
            var xPos = new List<double>();
            // Positions come from plates alone: seed plates of type 204 plus every frame position
            // that is not on a bulkhead.
            GetTransverseWebFramePositions(xmlPlatesTransverse, xPos);

            // Set structure type on plates
            foreach (var xmlPlate in xmlPlatesTransverse)
            {
                // Seed plates are already 204 and are skipped. An untyped plate whose start x lies
                // within distTol of any position becomes 204. Example: with distTol 0.2 and
                // positions 40.0 and 42.4, a plate at x = 42.25 matches the second position.
                if (FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate) == 0)
                {
                    // Find normal vector in start point
                    Trigonometry.Vector platenv = plateCmd.GetXMLPlateNormalVectorSP(xmlPlate);

                    bool platetypeFound = false;
                    // Stops at the first position within tolerance, so the position order does not
                    // change the outcome.
                    for (int i = 0; i < xPos.Count && !platetypeFound; i++)
                    {
                        if (Math.Abs(platenv.x - xPos[i]) < distTol)
                        {
                            platetypeFound = true;
                            FEMCommands_Plates.SetXMLPlateStructureType(xmlPlate, 204);
                        }
                    }
                }
            }

            // Set structure type on stiffeners
            foreach(var stiffener in xmlStiffsTransverse)
            {
                // Find normal vector in start point
                Trigonometry.Vector stiffnv = stiffCmd.GetXMLStiffenerNormalVectorSP(stiffener);

                // Every stiffener in this list was untyped when collected, so a match sets 204
                // without another type check.
                bool structTypeFound = false;
                for (int i = 0; i < xPos.Count && !structTypeFound; i++)
                {
                    if (Math.Abs(stiffnv.x - xPos[i]) < distTol)
                    {
                        structTypeFound = true;
                        FEMCommands_Stiffeners.SetXMLStiffenerStructureType(stiffener, 204);
                    }
                }
            }
        }

        /// <summary>
        /// Calculate and set HS member type on longitudinal members
        /// </summary>
        /// <param name="xmlPlates"></param>
        /// <param name="xmlStiffeners"></param>
        /// <param name="distTol"></param>
        /// <param name="angleTol"></param>
        private void CalculateHorizontalStringerMembers(List<PlatesType> xmlPlates, List<BeamsType> xmlStiffeners, double distTol, double angleTol)
        {
            // Check parameter
            if (xmlPlates == null)
                return;
            if (xmlStiffeners == null)
                return;

            // Bulk carriers are excluded.
            if (IsBulkCarrier)
                return;

            if (ClassNotationContainerCarrier) // This is not entirely correct, but should work for ship-types existing
                return;

            // Get potential horizontal stringer positions from plate (obstructions!)
            var potentialHSPositions = new List<double>();
            var vectorZ = new Trigonometry.Vector(0, 0, 1);
            // Get plates with obstructions
            var xmlPlatesObstr = new List<PlatesType>();
            // The start heights of plates fetched with type 206 are the only heights accepted.
            // Without such plates no member is retyped. Heights within distTol of each other are
            // merged.
            plateCmd.GetXMLPlatesAll(206, xmlPlatesObstr);
            foreach (var xPlate in xmlPlatesObstr)
            {
                var sp = plateCmd.GetXMLPlateNormalVectorSP(xPlate);
                potentialHSPositions.Add(sp.z);
            }
            DoubleListDeleteIdentical(distTol, potentialHSPositions);

            // Find plates which are possible HS members
            foreach (var xPlate in xmlPlates)
            {
                if (FEMCommands_Plates.GetXMLPlateStructureType(xPlate) == 0)
                {
                    var platenv = plateCmd.GetXMLPlateNormalVector(xPlate);
                    var angle = vectorZ.angle(platenv);
                    // The angle to +z is folded into 0 to 90 degrees, so a normal pointing up or
                    // down counts the same. Example: 176 degrees becomes 4, which passes a
                    // 5-degree tolerance.
                    if (angle > 90.0)
                        angle = 180.0 - angle;

                    // Check vertical angle
                    if (angle < angleTol)
                    {
                        var platesp = plateCmd.GetXMLPlateNormalVectorSP(xPlate);

                        // Check that HS plate is the same height zpos as some obstruction
                        bool possibleMemberFound = false;
                        // The member's start z must lie within distTol of one of the obstruction
                        // heights.
                        for (int i = 0; i < potentialHSPositions.Count && !possibleMemberFound; i++)
                        {
                            var pos = potentialHSPositions[i];
                            possibleMemberFound = Math.Abs(platesp.z - pos) < distTol;
                        }

                        if (possibleMemberFound)
                        {
                            // The full PlateID goes into the ignore list, because HglaSetCheck
                            // receives the full ID. The plate becomes 206.
                            _hglaSetsIgnore.Add(xPlate.PlateID.Value);
                            FEMCommands_Plates.SetXMLPlateStructureType(xPlate, 206);
                        }
                    }
                }
            }

            // Find stiffeners which are possible HS members
            foreach (var xStiff in xmlStiffeners)
            {
                // Stiffeners follow the same rules as plates: untyped, normal within angleTol of
                // vertical in either sense, and start height at an obstruction height.
                if (FEMCommands_Stiffeners.GetXMLStiffenerStructureType(xStiff) == 0)
                {
                    var stiffnv = stiffCmd.GetXMLStiffenerNormalVector(xStiff);
                    var angle = vectorZ.angle(stiffnv);
                    if (angle > 90.0)
                        angle = 180 - angle;

                    // Check vertical angle
                    if (angle < angleTol)
                    {
                        var stiffsp = stiffCmd.GetXMLStiffenerNormalVectorSP(xStiff);

                        // Check that HS stiffener is the same height zpos as some obstruction
                        bool possibleMemberFound = false;
                        for (int i = 0; i < potentialHSPositions.Count && !possibleMemberFound; i++)
                        {
                            var pos = (double)potentialHSPositions[i];
                            possibleMemberFound = Math.Abs(stiffsp.z - pos) < distTol;
                        }

                        if (possibleMemberFound)
                        {
                            _hglaSetsIgnore.Add(xStiff.BeamID.Value);
                            FEMCommands_Stiffeners.SetXMLStiffenerStructureType(xStiff, 206);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if point is inside cargohold area (main cross section)
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool IsPointInsideCargoHoldSection(Trigonometry.Vector pt)
        {
            // Returns false for a null point, or when no cross section covers pt.x.
            if (pt == null)
                return false;

            bool isInsideFound = false;

            // The cross section is chosen by x only; y and z are tested against its outline below.
            var crossSec = crossSecCmd.GetCrossSectionAtX(pt.x);
            if (crossSec == null)
                return false;

            // For container carriers the test uses compartment cells. Among the cross section's
            // compartments whose bounding box starts above the hold bottom minus 100 mm, the one
            // widest in u is taken. The point is inside if any cell of that compartment contains
            // it.
            if (IsContainerCarrier)
            {
                // The bottom height is converted to millimetres to match the compartment bounding
                // boxes. Example: 1.8 m becomes 1800, so compartments with MinV above 1700
                // qualify.
                var bottomHeight = crossSecCmd.GetCrossSectionHoldBottomHeight(crossSec) * 1000; // m -> mm
                double width = 0.0;
                MCompartment biggestCompForX = null;
                foreach (MCompartment comp in crossSec.Compartments)
                {
                    // Get min & max coordinates
                    FEMCommands_Compartments.CreateMCompartmentBoundingBox(comp);
                    // The bounding box is recalculated before it is read, so Bounding reflects the
                    // compartment's current cells.
                    var cbbox = comp.Bounding;

                    // Is this compartment in the bilge?
                    if (cbbox.MinV > bottomHeight - 100)
                    {
                        // Only strictly wider compartments replace the current pick, so on a tie
                        // the first one found is kept.
                        var breadth = cbbox.MaxU - cbbox.MinU;
                        if (breadth > width)
                        {
                            biggestCompForX = comp;
                            width = breadth;
                        }
                    }
                }

                // If no compartment qualifies, isInsideFound stays false.
                if (biggestCompForX != null)
                {
                    // The test point uses |y| and millimetres, so a point on either side is
                    // checked against the same outline.
                    var ptm = new MPoint(Math.Abs(pt.y) * 1000, pt.z * 1000);
                    for (int i = 0; i < biggestCompForX.Cells.Count && !isInsideFound; i++)
                    {
                        isInsideFound = biggestCompForX.Cells[i].PointInside(ptm);
                    }
                }
            }
            else
            {
                // For other ship kinds a closed outline is built in (y, z). It starts at the deck
                // at the centreline, follows the top wing or goes to ymax at deck height, drops to
                // the hopper or straight to the inner bottom, returns to the centreline at the
                // inner bottom and closes at the first vertex.
                var yl = new List<double>();
                var zl = new List<double>();

                // Without an inner side the outline reaches half the breadth; with one it stops at
                // the inner side y.
                double ymax = ShipHM.MainDimensions.B / 2;
                if(crossSecCmd.GetCrossSectionInnerSide(crossSec))
                    ymax = crossSecCmd.GetCrossSectionInnerSideY(crossSec);
                // zmin is the inner bottom height and forms the floor of the outline.
                double zmin = crossSecCmd.GetCrossSectionInnerBottomHeight(crossSec);

                yl.Add(0.0);
                zl.Add(crossSecCmd.GetCrossSectionWeatherDeckHeight(crossSec));
                // With a top wing, its helper appends its own vertices after the centreline deck
                // point.
                if (crossSecCmd.GetCrossSectionTopWing(crossSec))
                {
                    crossSecCmd.GetCrossSectionTopWingGeometry(crossSec, yl, zl);
                }
                else
                {
                    yl.Add(ymax);
                    zl.Add(crossSecCmd.GetCrossSectionDeckHeight(crossSec, ymax));
                }

                // With a hopper the outline goes down at ymax to the hopper height, then to the
                // knuckle y at the inner bottom height. Example: ymax 16, hopper height 6, knuckle
                // 11 and inner bottom 1.8 add (16, 6) and then (11, 1.8).
                if (crossSecCmd.GetCrossSectionHopper(crossSec))
                {
                    yl.Add(ymax);
                    zl.Add(crossSecCmd.GetCrossSectionHopperHeight(crossSec));
                    yl.Add(crossSecCmd.GetCrossSectionHopperKnuckle(crossSec));
                    zl.Add(zmin);
                }
                else
                {
                    yl.Add(ymax);
                    zl.Add(zmin);
                }

                // Returning to the centreline at the inner bottom closes the lower edge of the
                // section.
                yl.Add(0.0);
                zl.Add(zmin);
                // Repeating the first vertex closes the outline.
                yl.Add(yl[0]);
                zl.Add(zl[0]);

                var pl = new Trigonometry.PolyLine2D();
                for (int i = 0; i < yl.Count; i++)
                {
                    // Vertices are rounded to whole millimetres, with halves rounded away from
                    // zero. The test point below is not rounded.
                    pl.Add(Math.Round(yl[i] * 1000, 0, MidpointRounding.AwayFromZero),
                           Math.Round(zl[i] * 1000, 0, MidpointRounding.AwayFromZero));
                }

                // Because |y| is used, only the positive-y half of the outline is needed for
                // points on both sides.
                isInsideFound = pl.IsInside(new Trigonometry.PointD(Math.Abs(pt.y) * 1000, pt.z * 1000));
            }

            return isInsideFound;
        }

        /// <summary>
        /// Helper function IsMemberPartOfPanel
        /// </summary>
        /// <param name="spnGlob">Start point of member in global coodinates</param>
        /// <param name="epnGlob">End point of member in global coodinates</param>
        /// <param name="p1Glob"></param>
        /// <param name="p2Glob"></param>
        /// <param name="p3Glob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        private bool IsMemberPartOfPanel(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
            Trigonometry.Vector p1Glob, Trigonometry.Vector p2Glob, Trigonometry.Vector p3Glob,
            double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;
            // Null points give false rather than an error.
            if (p1Glob == null || p2Glob == null || p3Glob == null)
                return false;

            bool isSameOrientationFound = false;

            // Setup local coordinate system in panel coordinates
            var local = new Trigonometry.LocalSystem(p1Glob, p2Glob, p3Glob);

            // Local sp & ep
            var spnLoc = new Trigonometry.Vector();
            local.PointGlobalToLocal(spnGlob, spnLoc);
            // First test: the absolute local z of the start point must not exceed distanceTol.
            if (Math.Abs(spnLoc.z) <= distanceTol)
            {
                // Vertical member?
                var epnLoc = new Trigonometry.Vector();
                local.PointGlobalToLocal(epnGlob, epnLoc);
                var vectorZ = new Trigonometry.Vector(0, 0, 1);
                var member = Trigonometry.Vector.sub(epnLoc, spnLoc);
                // Second test: the member direction in local coordinates must be within angleTol
                // of local z, in either sense, so 0 to angleTol and 180 - angleTol to 180 degrees
                // both pass.
                var angle = vectorZ.angle(member);
                if (angle <= angleTol || angle >= 180.0 - angleTol)
                {
                    // Inside panel?
                    if (spnLoc.y + distanceTol > 0.0)
                    {
                        // Third test: the local y of the start point must lie strictly between
                        // -distanceTol and p3's local y plus distanceTol. If p3's local y is below
                        // -2 × distanceTol, that window is empty and the member is rejected.
                        var p3Loc = new Trigonometry.Vector();
                        local.PointGlobalToLocal(p3Glob, p3Loc);

                        if (spnLoc.y - distanceTol < p3Loc.y)
                        {
                            isSameOrientationFound = true;
                        }
                    }
                }
            }

            return isSameOrientationFound;
        }

        /// <summary>
        /// Calculate structure type of member from cross sections
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        protected int GetMemberStructureTypeFromCrossSection(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                                             double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return 0;

            // 0 means that neither a segment nor the deck fallback produced a type.
            int structureType = 0;

            // Get cross section segment
            MSegment crossSecSeg = GetMemberCorrespondingCrossSectionSegment(spnGlob, epnGlob, distanceTol, angleTol);

            // Get structure type of the segment
            if (crossSecSeg != null)
            {
                // The type comes straight from the first matching longitudinal segment.
                structureType = FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(crossSecSeg);
            }

            // Check weather deck?
            if (structureType == 0)
            {
                // Deck fallback: applies only when no type came from the segment and the start
                // point is above D - distanceTol. Example: D = 20 and tol 0.1 give a threshold of
                // 19.9.
                var deckHeight = ShipHM.MainDimensions.D;
                if (spnGlob.z > deckHeight - distanceTol)
                {
                    // Tankers return 107 and container carriers return 146, but only when a
                    // segment was matched. Without one the method returns 0.
                    if (IsTanker)
                    {
                        if(crossSecSeg != null)
                            return 107;
                    }
                    else if (IsContainerCarrier)
                    {
                        if (crossSecSeg != null)
                            return 146;
                    }
                    else if (IsBulkCarrier)
                    {
                        // Bulk carriers need no segment. The direction from spnGlob to epnGlob is
                        // compared with +z.
                        var nv = new Trigonometry.Vector(0.0, 0.0, 1.0); // 'mast normal vector'
                        var gman = Trigonometry.Vector.sub(epnGlob, spnGlob);
                        // Flipping a downward direction to point up means that members running up
                        // or down are judged the same way.
                        if (gman.z < 0)
                            gman.scale(-1.0);
                        // Accepted within 10 + angleTol degrees of vertical, for example 15
                        // degrees with a 5-degree tolerance.
                        var angleDiff = nv.angle(gman);
                        if (angleDiff < 10 + angleTol)
                        {
                            // The start point must also be less than 0.3 m above the centreline
                            // deck height at this x to get 107.
                            var deckZ = crossSecCmd.GetCrossSectionDeckHeightCL(spnGlob.x);
                            var distTolZ = 0.3; // 300 mm
                            if (spnGlob.z < deckZ + distTolZ)
                                structureType = 107;
                        }
                    }
                }
            }

            return structureType;
        }

        /// <summary>
        /// Find cross section segment which corresponds to the member
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public MSegment GetMemberCorrespondingCrossSectionSegment(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                                                  double distanceTol,      double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return null;

            // Get cross section
            var crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            // No cross section at the member's x means no segment.
            if (crossSec == null)
                return null;

            // Get all longitudinal segments in cross section
            var segments = new List<MSegment>();
            // Only longitudinal segments are searched, in the order the helper returns them.
            FEMCommands_CrossSections.GetCrossSectionSegmentsLongitudinal(crossSec, segments);

            // Find corresponding segment
            MSegment crossSecSeg = null;
            // The first accepting segment wins, so overlapping segments resolve by list order.
            for (int i = 0; i < segments.Count && crossSecSeg == null; i++)
            {
                var seg = segments[i];
                if(IsMemberOnCrossSectionSegment(spnGlob, epnGlob, seg, distanceTol, angleTol))
                {
                    crossSecSeg = seg;
                }
            }

            return crossSecSeg;
        }

        /// <summary>
        /// Find if member is on specific cross section segment
        /// 
        /// The segment is assumed to be longitudinal.
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="segment"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public bool IsMemberOnCrossSectionSegment(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                                  MSegment segment, double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null)
                return false;
            if (epnGlob == null)
                return false;
            if (segment == null)
                return false;

            // Copies are made so that mirroring does not change the caller's vectors.
            var spn = new Trigonometry.Vector(spnGlob.x, spnGlob.y, spnGlob.z);
            var epn = new Trigonometry.Vector(epnGlob.x, epnGlob.y, epnGlob.z);
            // For a symmetric cross section, a member starting at negative y is mirrored in both
            // end points to positive y, so a segment matches members on either side.
            if (segment.Panel != null && segment.Panel.CrossSection != null &&
                segment.Panel.CrossSection.IsSymmetric)
            {
                // The mirror decision uses the start point only. Both ends flip together, which
                // keeps the member direction consistent.
                if (spnGlob.y < 0.0)
                {
                    spn.y = -spn.y;
                    epn.y = -epn.y;
                }
            }

            bool isRelatedToMemberFound = false;

            // Get segment start and end coordinates
            double ysp = 0.0;
            double zsp = 0.0;
            // Segment end coordinates are read as (y, z) pairs in metres.
            FEMCommands_CrossSections.GetCrossSectionSegmentSP(segment, ref ysp, ref zsp);
            double yep = 0.0;
            double zep = 0.0;
            FEMCommands_CrossSections.GetCrossSectionSegmentEP(segment, ref yep, ref zep);

            // Corrugated long. bhd?
            if (FEMCommands_CrossSections.GetCrossSectionSegmentIsLongVertCorrBhd(segment) &&
                segment.Panel != null)
            {
                // For a longitudinal vertical corrugated bulkhead, both tolerances are widened
                // from the corrugation shape. Both tolerances are value parameters, so the
                // caller's values do not change.
                double corrHeight = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationHeight(segment);
                double corrWidth = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationProjWebWidth(segment);

                // distanceTol becomes 1.1 × height / 2, and when the width is positive angleTol
                // grows by atan(height / width) in degrees. Example: height 0.6 and width 0.6 give
                // distanceTol 0.33 m and add 45 degrees.
                if (corrHeight > 0.0)
                {
                    distanceTol = 1.1 * corrHeight / 2; // CSIS adjusted distance to correct intersection point
                    if (corrWidth > 0.0)
                        angleTol += (Math.Atan(corrHeight / corrWidth) * 180 / Math.PI);
                }
            }

            // The start point must lie inside the segment's y/z bounding box, grown by distanceTol
            // on every side.
            if (spn.y > Math.Min(ysp, yep) - distanceTol && spn.y < Math.Max(ysp, yep) + distanceTol &&
                spn.z > Math.Min(zsp, zep) - distanceTol && spn.z < Math.Max(zsp, zep) + distanceTol)
            {
                // A curved segment uses the point-to-segment distance with twice the distance
                // tolerance.
                if (FEMCommands_CrossSections.GetCrossSectionSegmentRadius(segment) > 0.0)
                {
                    isRelatedToMemberFound = FEMCommands_CrossSections.GetCrossSectionSegmentDistanceToPoint(segment, spn.y, spn.z) < 2 * distanceTol;
                }
                else
                {
                    // A straight segment becomes a panel: both segment ends at the member's x,
                    // plus a point 1 m further along x. IsMemberPartOfPanel decides against that
                    // panel.
                    Trigonometry.Vector p1Glob = new Trigonometry.Vector(spn.x, ysp, zsp);
                    Trigonometry.Vector p2Glob = new Trigonometry.Vector(spn.x + 1, ysp, zsp);
                    Trigonometry.Vector p3Glob = new Trigonometry.Vector(spn.x, yep, zep);

                    // Panel found, are member parallel with panel and in the same plane?
                    isRelatedToMemberFound = IsMemberPartOfPanel(spn, epn, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                }
            }

            return isRelatedToMemberFound;
        }

        /// <summary>
        /// Calculate structure type from transverse bulkheads
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        protected int GetMemberStructureTypeFromTransBulkheads(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                                               double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return 0;

            // First check transverse bulkhead range
            if(!isInsideTransverseBulkheadsRange(spnGlob.x))
                return 0;

            // Reached only when the start x lies inside a cached bulkhead range; that earlier
            // check also builds the ranges on first use.
            int structureType = 0;

            // Get transverse bulkhead segment
            MSegment trvBhdSeg = GetMemberCorrespondingTransBulkheadSegment(spnGlob, epnGlob, distanceTol, angleTol);

            // Get structure type of the segment
            if (trvBhdSeg != null)
            {
                // The type is read with the same segment accessor used for cross sections.
                structureType = FEMCommands_CrossSections.GetCrossSectionSegmentStructureType(trvBhdSeg);
            }

            return structureType;
        }

        /// <summary>
        /// Find transverse bulkhead segment which corresponds to the member
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        protected MSegment GetMemberCorrespondingTransBulkheadSegment(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                                                      double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return null;

            // Get transverse bulkhead
            CTransBulkPositionsRow trvBhd = transBhdCmd.GetTransBulkheadWithGeometryAtX(spnGlob.x);
            // Uses the bulkhead that has geometry at this x; without one there is no segment.
            if (trvBhd == null)
                return null;

            // Get all transverse segments
            var segments = new List<MSegment>();
            // Only transverse segments of that bulkhead are searched.
            transBhdCmd.GetTransBulkheadSegmentsTransverse(trvBhd, segments);

            // Find corresponding segment
            MSegment trvBhdSeg = null;
            // The first accepting segment wins.
            for (int i = 0; i < segments.Count && trvBhdSeg == null; i++)
            {
                MSegment seg = segments[i];

                // Get segment start and end coordinates
                double ysp = 0.0;
                double zsp = 0.0;
                // Here the first coordinate of each segment end is compared with, and used as, the
                // global x, and the second as z. The variable names ysp and yep do not mean global
                // y.
                transBhdCmd.GetTransBulkheadSegmentSP(seg, trvBhd, ref ysp, ref zsp);
                double yep = 0.0;
                double zep = 0.0;
                transBhdCmd.GetTransBulkheadSegmentEP(seg, trvBhd, ref yep, ref zep);

                // The start point must lie inside the segment's x/z box, grown by distanceTol on
                // every side.
                if (spnGlob.x > Math.Min(ysp, yep) - distanceTol && spnGlob.x < Math.Max(ysp, yep) + distanceTol &&
                    spnGlob.z > Math.Min(zsp, zep) - distanceTol && spnGlob.z < Math.Max(zsp, zep) + distanceTol)
                {
                    if (FEMCommands_CrossSections.GetCrossSectionSegmentRadius(seg) > 0.0)
                    {
                        // Curved segments are compared in millimetres, relative to the bulkhead
                        // position. Example: start x 50.05 at position 50.0 gives 50 mm. The
                        // distance is converted back to metres and the start point must also be in
                        // the cargo hold section.
                        var memberSP = new MPoint((spnGlob.x - transBhdCmd.GetTransBulkheadPosition(trvBhd)) * 1000, spnGlob.z * 1000);
                        var global = new MPoint();
                        if (seg.distPoint2Seg(memberSP, global) / 1000 < distanceTol && IsPointInsideCargoHoldSection(spnGlob))
                        {
                            trvBhdSeg = seg;
                        }
                    }
                    else
                    {
                        // Straight segments form a panel through both segment ends at the member's
                        // y, with p2 1 m along y.
                        Trigonometry.Vector p1Glob = new Trigonometry.Vector(ysp, spnGlob.y, zsp);
                        Trigonometry.Vector p2Glob = new Trigonometry.Vector(ysp, spnGlob.y + 1, zsp);
                        Trigonometry.Vector p3Glob = new Trigonometry.Vector(yep, spnGlob.y, zep);

                        // Panel found, are member parallel with panel and in the same plane?
                        if (IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol) && IsPointInsideCargoHoldSection(spnGlob))
                        {
                            trvBhdSeg = seg;
                        }
                    }
                }
            }

            return trvBhdSeg;
        }

        /// <summary>
        /// Calculate if member is situated on transverse bulkhead
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public bool IsTransverseBulkheadMember(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                               double distanceTol, double angleTol, out bool isShedderPlate)
        {
            // The out flag is set before any early return and is only changed to true in the
            // shedder band below.
            isShedderPlate = false;
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;

            // Members outside every cached bulkhead range return false at once.
            if (!isInsideTransverseBulkheadsRange(spnGlob.x))
                return false;

            bool isRelatedToMemberFound = false;

            // Get transverse bulkhead
            CTransBulkPositionsRow trvBhd = transBhdCmd.GetTransBulkheadAtX(spnGlob.x);
            // Both a bulkhead and a cross section at this x are needed; otherwise the result stays
            // false.
            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            if (trvBhd != null && crossSec != null)
            {
                // This branch uses GetTransBulkheadAtX, not the variant with geometry used for
                // segment matching.
                double position = transBhdCmd.GetTransBulkheadPosition(trvBhd);
                double z1out = 0.0;
                // The default band runs from 0 up to the weather deck height of the cross section.
                // The wash-bulkhead branch uses it unchanged.
                double z2out = crossSecCmd.GetCrossSectionWeatherDeckHeight(crossSec);

                // Get min and mx longitudinal position for transverse bulkhead member
                double minx = position;
                double maxx = position;
                // The extent starts at the nominal position, so a plane bulkhead keeps minx equal
                // to maxx.
                transBhdCmd.GetTransverseBulkheadLongitudinalExtent(trvBhd, ref minx, ref maxx);

                // An extent above 0.01 m uses the refined tests below; a thinner bulkhead is
                // treated as a plane at its position.
                if (maxx - minx > 0.01)
                {

                    // See if x-position is within bounding box
                    if (spnGlob.x > minx - distanceTol && spnGlob.x < maxx + distanceTol)
                    {
                        // Insid cargo hold section?
                        if (IsPointInsideCargoHoldSection(spnGlob))
                        {
                            // Check nominal bhead plates type
                            double sidetank_bottom_height = crossSecCmd.GetCrossSectionInnerBottomHeight(crossSec);

                            // Segments of type 132, when present, set the top of the band to their
                            // highest z.
                            var trvBhdSegsNomBhd = new List<MSegment>();
                            transBhdCmd.GetTransBulkheadSegments(trvBhd, 132, trvBhdSegsNomBhd);
                            if (trvBhdSegsNomBhd.Count > 0)
                            {
                                double dummy = 0;
                                // One dummy variable receives three unused bounds; only the
                                // fourth, the maximum z, is kept in z2out.
                                transBhdCmd.GetTransBulkheadSegmentsBoundingBox(trvBhd, trvBhdSegsNomBhd, ref dummy, ref dummy, ref dummy, ref z2out);
                            }

                            // Get boundary min & max heigth for transverse members
                            var trvBhdSegs = new List<MSegment>();
                            // Segments of type 130 set the bottom of the band to their lowest z
                            // and also define the shedder band.
                            transBhdCmd.GetTransBulkheadSegments(trvBhd, 130, trvBhdSegs);
                            if (trvBhdSegs.Count > 0)
                            {
                                double x = 0.0;
                                double maxzOfBhdInLowerSideTanks = 0.0;
                                // The first and third bounds both go to x, which is not used
                                // afterwards. z1out takes the minimum z and the last bound takes
                                // the top of these segments.
                                transBhdCmd.GetTransBulkheadSegmentsBoundingBox(trvBhd, trvBhdSegs, ref x, ref z1out, ref x, ref maxzOfBhdInLowerSideTanks);

                                double maxz = maxzOfBhdInLowerSideTanks;
                                // The shedder band reaches above the top of the type-130 segments
                                // by half their height above the inner bottom. Example: top 4.0
                                // and inner bottom 1.6 give a band from 4.0 to 5.2.
                                double distanceForShedder = 0.5 * (maxzOfBhdInLowerSideTanks - sidetank_bottom_height);
                                double maxz2 = maxzOfBhdInLowerSideTanks + distanceForShedder;

                                // Both limits of the shedder band are strict.
                                if (spnGlob.z > maxz && spnGlob.z < maxz2)
                                {
                                    // Shedder plate: member inclined less than 60 degrees from vertical
                                    Trigonometry.Vector p1 = new Trigonometry.Vector(epnGlob.x - spnGlob.x, epnGlob.y - spnGlob.y, epnGlob.z - spnGlob.z);
                                    p1.unit();
                                    // A member starting in that band whose unit direction is less
                                    // than 60 degrees from +z is flagged. It may still be accepted
                                    // as a bulkhead member below.
                                    if (p1.length() > 0 && (Math.Acos(p1.z)*180/Math.PI < 60))
                                    { isShedderPlate = true; }
                                }
                            }
                            else
                            {
                                // Without type-130 segments the band starts at the inner bottom
                                // height.
                                z1out = sidetank_bottom_height;
                            }

                            // Find transverse bulkhead member "inside cargo hold"
                            if (spnGlob.z > z1out - distanceTol && spnGlob.z < z2out + distanceTol)
                            {
                                // Accepted when the start z lies in the band widened by
                                // distanceTol.
                                isRelatedToMemberFound = true;
                            }
                        }
                        else
                        {
                            // Just check for a panel at the bulkhead position
                            z1out = 0.0;
                            // Outside the cargo hold the band runs from 0 to the centreline deck
                            // height, and the member is tested against a transverse plane at the
                            // bulkhead position.
                            z2out = crossSecCmd.GetCrossSectionDeckHeightCL(crossSec);
                            Trigonometry.Vector p1Glob = new Trigonometry.Vector(position, 0, z1out);
                            Trigonometry.Vector p2Glob = new Trigonometry.Vector(position, 1, z1out);
                            Trigonometry.Vector p3Glob = new Trigonometry.Vector(position, 0, z2out);

                            // Panel found, are member parallel with panel and in the same plane?
                            isRelatedToMemberFound = IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                        }
                    }
                }
                else
                {
                    //wash bulkhead
                    // Just check for a panel at the bulkhead position
                    Trigonometry.Vector p1Glob = new Trigonometry.Vector(position, 0, z1out);
                    // The plane is at the bulkhead x, spans y through p2, and runs from z1out to
                    // the weather deck height set at the start.
                    Trigonometry.Vector p2Glob = new Trigonometry.Vector(position, 1, z1out);
                    Trigonometry.Vector p3Glob = new Trigonometry.Vector(position, 0, z2out);

                    // Panel found, are member parallel with panel and in the same plane?
                    isRelatedToMemberFound = IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                }
            }

            return isRelatedToMemberFound;
        }

        /// <summary>
        /// Calculate if member is situated on longitudinal bhd. or similar
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public bool IsLongitudinalGirderMember(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                               double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;

            bool isRelatedToMemberFound = false;

            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            if (crossSec == null)
                return false;

            // Get min & max coordinates
            double minyOuterSide = -crossSecCmd.GetCrossSectionInnerBottomBreadth(crossSec) / 2;
            // The region is |y| up to half the inner bottom breadth, widened by distanceTol.
            double maxyOuterSide = crossSecCmd.GetCrossSectionInnerBottomBreadth(crossSec) / 2;
            double minz = 0.0;
            // The upper z limit is the inner bottom height at the member's own y, so it follows a
            // sloped inner bottom.
            double maxzInBilge = crossSecCmd.GetCrossSectionInnerBottomHeight(crossSec, spnGlob.y);
            // Both limits are widened by distanceTol; z runs from 0 upwards.
            if (spnGlob.y > minyOuterSide - distanceTol && spnGlob.y < maxyOuterSide + distanceTol &&
                spnGlob.z > minz - distanceTol && spnGlob.z < maxzInBilge + distanceTol)
            {

                // Find out axis, x, y or z
                Trigonometry.Vector member = Trigonometry.Vector.sub(epnGlob, spnGlob);
                var axisY = new Trigonometry.Vector();
                // Picking +y or -y from the sign of member.y keeps the angle at 90 degrees or
                // less, so both directions pass. A member with y equal to 0 gets -y and an angle
                // of 90 degrees.
                if (member.y > 0)
                    axisY.init(0, 1, 0);
                else
                    axisY.init(0, -1, 0);

                // Calculate angle
                isRelatedToMemberFound = (member.angle(axisY) < angleTol);
            }
            // False when outside the region or when the direction is not close to y.
            return isRelatedToMemberFound;
        }

        /// <summary>
        /// Calculate if member is situated on stringer
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public bool IsStringerMember(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                     double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;

            bool isRelatedToMemberFound = false;

            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            if (crossSec == null)
                return false;
            // Without an inner side in this cross section no member counts as a stringer here.
            if (!crossSecCmd.GetCrossSectionInnerSide(crossSec))
                return false;

            // Get min & max coordinates
            double miny;
            double maxy;
            // The y band lies between the inner side and the shell on the member's side: from
            // innerSideY to B/2 for y > 0, otherwise from -B/2 to -innerSideY. Example: B = 32 and
            // inner side 14 give 14 to 16.
            if (spnGlob.y > 0.0)
            {
                miny = crossSecCmd.GetCrossSectionInnerSideY(crossSec);
                maxy = ShipHM.MainDimensions.B / 2;
            }
            else
            {
                miny = -ShipHM.MainDimensions.B / 2;
                maxy = -crossSecCmd.GetCrossSectionInnerSideY(crossSec);
            }
            // The vertical band runs from the inner bottom height to the depth D.
            double zbottom = crossSecCmd.GetCrossSectionInnerBottomHeight(crossSec);
            double zdeck = ShipHM.MainDimensions.D;
            // All four limits are widened by distanceTol.
            if (spnGlob.y > miny - distanceTol && spnGlob.y < maxy + distanceTol &&
                spnGlob.z > zbottom - distanceTol && spnGlob.z < zdeck + distanceTol)
            {

                // Find out axis, x, y or z
                Trigonometry.Vector member = Trigonometry.Vector.sub(epnGlob, spnGlob);
                var axisZ = new Trigonometry.Vector();
                // The sign of z picks the axis, so upward and downward members are judged the same
                // way.
                if (member.z > 0)
                    axisZ.init(0, 0, 1);
                else
                    axisZ.init(0, 0, -1);

                // Calculate angle
                isRelatedToMemberFound = (member.angle(axisZ) < angleTol);
            }
            return isRelatedToMemberFound;
        }

        /// <summary>
        /// Calculate if member is situated on hatch coaming end
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public bool IsHatchEndCoamingMember(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                            double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;

            // Must be located above deck
            if (!IsMemberAboveDeck(spnGlob, epnGlob, distanceTol))
                return false;

            // Check member orientation (parallel with x-axis)
            Trigonometry.Vector member = Trigonometry.Vector.sub(epnGlob, spnGlob);
            var vectorX = new Trigonometry.Vector(1, 0, 0);
            // The direction must be within angleTol of the x-axis; the axis sign follows member.x.
            if (member.x < 0)
                vectorX.init(-1, 0, 0);
            if (member.angle(vectorX) > angleTol)
                return false;

            // At a transverse coordinate of an anticipated hatch opening,
            // diminished by the relevant width of the coamings. Coordinates of
            // end coaming shall be at half way position of this local area.
            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            // A cross section is needed for the deck height.
            if (crossSec == null)
                return false;

            // Get compartments connected to mast cross sec
            var comps = new List<CCompartment>();
            // Compartments are fetched with argument 2. The first one whose bounding box strictly
            // contains the start x is used.
            compCmd.GetCSISCompartments(comps, 2);
            CCompartment csisCompartment = null;
            bool isInside = false;
            // The loop stops at the first compartment that contains the start x. If none does, the
            // method returns false.
            for (int i = 0; i < comps.Count && !isInside; i++)
            {
                csisCompartment = comps[i];
                Trigonometry.Vector bboxMin = new Trigonometry.Vector(), bboxMax = new Trigonometry.Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisCompartment, bboxMin, bboxMax);
                if (spnGlob.x > bboxMin.x && spnGlob.x < bboxMax.x)
                {
                    isInside = true;
                }
            }
            // Hatch at midship?
            if (!isInside)
                return false;

            // Get hatch opening size
            CompartmentType xmlCompartment = compCmd.GetXMLCompartment(csisCompartment);
            bool isMember = false;
            double xh1 = 0.0, xh2 = 0.0, yh1 = 0.0, yh2 = 0.0, zdh1 = 0.0, zdh2 = 0.0, zbh = 0.0;
            bool xyzDatasExists = true;
            // The hatch dimensions come back in seven out values; only some are used below.
            // Without them the method returns false.
            if (compCmd.GetCompartmentHatcDimensions(csisCompartment, xmlCompartment, out xh1, out xh2, out yh1, out yh2, out zdh1, out zdh2, out zbh, out xyzDatasExists))
            {
                // The half-width is the larger of yh2 and zdh2, and the start y must lie strictly
                // within ±hatch_y.
                double hatch_y = Math.Max(yh2, zdh2);
                if (spnGlob.y > -hatch_y && spnGlob.y < hatch_y)
                {
                    // The panels below run from the deck height at hatch_y down to zbh.
                    double deck_height = crossSecCmd.GetCrossSectionDeckHeight(crossSec, hatch_y);
                    // If the start x is within distanceTol of xh1, the member is tested against a
                    // transverse panel at xh1 spanning ±hatch_y.
                    if (Math.Abs(spnGlob.x - xh1) < distanceTol)
                    {
                        Trigonometry.Vector p1Glob = new Trigonometry.Vector(xh1, -hatch_y, deck_height);
                        Trigonometry.Vector p2Glob = new Trigonometry.Vector(xh1, hatch_y, deck_height);
                        Trigonometry.Vector p3Glob = new Trigonometry.Vector(xh1, -hatch_y, zbh);

                        // Panel found, are member parallel with panel and in the same plane?
                        isMember = IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                    }
                    else if (Math.Abs(spnGlob.x - yh1) < distanceTol)
                    {
                        // Otherwise the same panel test is made at x = yh1.
                        Trigonometry.Vector p1Glob = new Trigonometry.Vector(yh1, -hatch_y, deck_height);
                        Trigonometry.Vector p2Glob = new Trigonometry.Vector(yh1, hatch_y, deck_height);
                        Trigonometry.Vector p3Glob = new Trigonometry.Vector(yh1, -hatch_y, zbh);

                        // Panel found, are member parallel with panel and in the same plane?
                        isMember = IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                    }
                }
            }

            return isMember;
        }

        /// <summary>
        /// Calculate if member is situated on hatch coaming side
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public bool IsHatchSideCoamingMember(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob,
                                             double distanceTol, double angleTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;

            // Must be located above deck
            if (!IsMemberAboveDeck(spnGlob, epnGlob, distanceTol))
                return false;

            // Check member orientation (parallel with y-axis)
            Trigonometry.Vector member = Trigonometry.Vector.sub(epnGlob, spnGlob);
            var vectorY = new Trigonometry.Vector(0, 1, 0);
            // The direction must be within angleTol of the y-axis; the axis sign follows member.y.
            if (member.y < 0)
                vectorY.init(0, -1, 0);
            if (member.angle(vectorY) > angleTol)
                return false;

            // Longitudinal position within length of hatch opening
            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            if (crossSec == null)
                return false;

            // Get compartments connected to mast cross sec
            var comps = new List<CCompartment>();
            // The compartment lookup is the same as for end coamings: argument 2, and the first
            // compartment containing the start x.
            compCmd.GetCSISCompartments(comps, 2);
            CCompartment csisCompartment = null;
            bool isInside = false;
            for (int i = 0; i < comps.Count && !isInside; i++)
            {
                csisCompartment = comps[i];
                Trigonometry.Vector bboxMin = new Trigonometry.Vector(), bboxMax = new Trigonometry.Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisCompartment, bboxMin, bboxMax);
                if (spnGlob.x > bboxMin.x && spnGlob.x < bboxMax.x)
                {
                    isInside = true;
                }
            }
            // Hatch at midship?
            if (!isInside)
                return false;

            // Get hatch opening size
            CompartmentType xmlCompartment = compCmd.GetXMLCompartment(csisCompartment);
            bool isMember = false;
            double xh1 = 0.0, xh2 = 0.0, yh1 = 0.0, yh2 = 0.0, zdh1 = 0.0, zdh2 = 0.0, zbh = 0.0;
            bool xyzDatasExists = true;
            // Returns false when the hatch dimensions are not available.
            if (compCmd.GetCompartmentHatcDimensions(csisCompartment, xmlCompartment, out xh1, out xh2, out yh1, out yh2, out zdh1, out zdh2, out zbh, out xyzDatasExists))
            {
                // This overwrites isInside from the compartment search; from here on it holds the
                // x-window test alone.
                isInside = spnGlob.x > xh1 && spnGlob.x < yh1; // NOTE: No function in Compartment cmd for node position, but it works here

                if (isInside)
                {
                    // The half-width is chosen as for end coamings.
                    double hatch_y = Math.Max(yh2, zdh2);
                    double deck_height = crossSecCmd.GetCrossSectionDeckHeight(crossSec, hatch_y);
                    // A start y within distanceTol of +hatch_y selects the longitudinal panel at
                    // that y, running from xh1 to yh1 in x and from deck height down to zbh.
                    if (Math.Abs(spnGlob.y - hatch_y) < distanceTol)
                    {
                        Trigonometry.Vector p1Glob = new Trigonometry.Vector(xh1, hatch_y, deck_height);
                        Trigonometry.Vector p2Glob = new Trigonometry.Vector(yh1, hatch_y, deck_height);
                        Trigonometry.Vector p3Glob = new Trigonometry.Vector(xh1, hatch_y, zbh);

                        // Panel found, are member parallel with panel and in the same plane?
                        isMember = IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                    }
                    else if (Math.Abs(spnGlob.y + hatch_y) < distanceTol)
                    {
                        // A start y near -hatch_y uses the mirrored panel. A member near neither
                        // side stays false.
                        Trigonometry.Vector p1Glob = new Trigonometry.Vector(xh1, -hatch_y, deck_height);
                        Trigonometry.Vector p2Glob = new Trigonometry.Vector(yh1, -hatch_y, deck_height);
                        Trigonometry.Vector p3Glob = new Trigonometry.Vector(xh1, -hatch_y, zbh);

                        // Panel found, are member parallel with panel and in the same plane?
                        isMember = IsMemberPartOfPanel(spnGlob, epnGlob, p1Glob, p2Glob, p3Glob, distanceTol, angleTol);
                    }
                }
            }

            return isMember;
        }

        /// <summary>
        /// Check plate x position for frame bracket
        /// </summary>
        /// <param name="xmlPlate"></param>
        /// <param name="compType"></param>
        /// <param name="isUpperBracket"></param>
        /// <param name="isLowerBracket"></param>
        /// <returns></returns>
        public bool IsMainFrameBracket(PlatesType xmlPlate, CSRCompartmentTypeEnum compType, out bool isUpperBracket, out bool isLowerBracket)
        {
            isUpperBracket = false;
            isLowerBracket = false;

            // Check parameter
            if(xmlPlate == null)
                return false;

            // Only dry bulk cargo holds qualify, and only plates that are already type 204.
            if (compType != CSRCompartmentTypeEnum.DryBulkCargoHold)
                return false;

            // The caller's compType decides the hold kind; the plate's own compartment is not
            // looked up here.
            if (!plateCmd.IsXMLPlateOfType(xmlPlate, 204))
                return false;

            // Check that the plate is not inside cylindrical part of a hopper tank
            // (Frame brackets are not placed in such nodes)
            Trigonometry.Vector sp = plateCmd.GetXMLPlateNormalVectorSP(xmlPlate);

            // The cross section at the plate's start x must have no inner side and must have both
            // a hopper and a top wing.
            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(sp.x);
            // A missing cross section returns false before any accessor is called on it.
            if (crossSec == null || crossSecCmd.GetCrossSectionInnerSide(crossSec))
                return false;
            if (!crossSecCmd.GetCrossSectionHopper(crossSec))
                return false;
            if (!crossSecCmd.GetCrossSectionTopWing(crossSec))
                return false;
            if (!IsPointInsideCargoHoldSection(sp))
                return false;

            // Get bounding box
            Trigonometry.Vector min = new Trigonometry.Vector();
            Trigonometry.Vector max = new Trigonometry.Vector();
            plateCmd.GetXMLPlateBoundingBox(xmlPlate, min, max);

            // The hopper height and the top wing bottom bound the frame span that the bracket
            // bands are cut from.
            double hp = crossSecCmd.GetCrossSectionHopperHeight(crossSec);
            double tb = crossSecCmd.GetCrossSectionTopWingBottomHeight(crossSec);
            // Each end of the span is trimmed by 10% of its height. Example: hopper 5 and top wing
            // bottom 17 give a trim of 1.2, so a mid height below 6.2 is a lower bracket, above
            // 15.8 an upper one, and in between neither.
            double tol = 0.1 * (tb - hp);
            double htMin = hp + tol;
            double htMax = tb - tol;
            // The mid height is the centre of the plate's bounding box in z.
            if ((min.z + max.z) / 2 < htMin)
                isLowerBracket = true;
            else if ((min.z + max.z) / 2 > htMax)
                isUpperBracket = true;

            // At most one flag is set; false means the plate lies in the middle band.
            return (isLowerBracket | isUpperBracket);

        }

        /// <summary>
        /// Check stiffener x position for frame bracket
        /// </summary>
        /// <param name="xmlStiffener"></param>
        /// <param name="compType"></param>
        /// <param name="isUpperBracket"></param>
        /// <param name="isLowerBracket"></param>
        /// <returns></returns>
        public bool IsMainFrameBracket(BeamsType xmlStiffener, CSRCompartmentTypeEnum compType, out bool isUpperBracket, out bool isLowerBracket)
        {
            isUpperBracket = false;
            isLowerBracket = false;

            // Check parameter
            if (xmlStiffener == null)
                return false;

            // Same rules as the plate overload, using the stiffener's start point and bounding
            // box.
            if (compType != CSRCompartmentTypeEnum.DryBulkCargoHold)
                return false;

            if (!stiffCmd.IsXMLStiffenerOfType(xmlStiffener, 204))
                return false;

            // Find local coordinate system:
            Trigonometry.Vector sp = stiffCmd.GetXMLStiffenerNormalVectorSP(xmlStiffener);

            // The cross-section conditions match the plate overload: no inner side, a hopper and a
            // top wing.
            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(sp.x);
            if (crossSec == null || crossSecCmd.GetCrossSectionInnerSide(crossSec))
                return false;
            if (!crossSecCmd.GetCrossSectionHopper(crossSec))
                return false;
            if (!crossSecCmd.GetCrossSectionTopWing(crossSec))
                return false;
            if (!IsPointInsideCargoHoldSection(sp))
                return false;

            // Get bounding box
            Trigonometry.Vector min = new Trigonometry.Vector();
            Trigonometry.Vector max = new Trigonometry.Vector();
            stiffCmd.GetXMLStiffenerBoundingBox(xmlStiffener, min, max);

            // Same 10% trim; for example hopper 5 and top wing bottom 17 again give 6.2 and 15.8.
            double hp = crossSecCmd.GetCrossSectionHopperHeight(crossSec);
            double tb = crossSecCmd.GetCrossSectionTopWingBottomHeight(crossSec);
            double tol = 0.1 * (tb - hp);
            double htMin = hp + tol;
            double htMax = tb - tol;
            if ((min.z + max.z) / 2 < htMin)
                isLowerBracket = true;
            else if ((min.z + max.z) / 2 > htMax)
                isUpperBracket = true;

            return (isLowerBracket | isUpperBracket);

        }

        /// <summary>
        /// Check if member is above deck
        /// </summary>
        /// <param name="spnGlob"></param>
        /// <param name="epnGlob"></param>
        /// <param name="distanceTol"></param>
        /// <returns></returns>
        public bool IsMemberAboveDeck(Trigonometry.Vector spnGlob, Trigonometry.Vector epnGlob, double distanceTol)
        {
            // Check parameters
            if (spnGlob == null || epnGlob == null)
                return false;

            // Decided from the start point alone: it must be strictly above the weather deck
            // height at its own y, in the cross section at its x.
            var crossSec = crossSecCmd.GetCrossSectionAtX(spnGlob.x);
            if (crossSec == null)
                return false;
            bool isAboveDeck = false;

            // Check if above deck
            if (spnGlob.z > crossSecCmd.GetCrossSectionWeatherDeckHeight(crossSec, spnGlob.y))
            {
                // A missing cross section gives false, so members beyond the modelled sections
                // never count as above deck.
                isAboveDeck = true;
            }

            return isAboveDeck;
        }

        /// <summary>
        /// Determine structure type for plates that didn't have the attribute set in XML
        /// </summary>
        /// <param name="useCrossSectionOnly">Only use cross sections</param>
        /// <param name="xmlCompartments">compartments</param>
        /// <returns></returns>
        private int DetermineStructureTypePlate(PlatesType xmlPlate, bool useCrossSectionOnly, List<CompartmentType> xmlCompartments)
        {
            // Check parameter
            if (xmlPlate == null)
                return 0;

            // The type is read again, so for a plate that is already typed the method writes
            // nothing and returns that type.
            var retType = FEMCommands_Plates.GetXMLPlateStructureType(xmlPlate);
            if (retType == 0)
            {
                // Find plate start and end points
                bool isLong = plateCmd.IsXMLPlateLongitudinal(xmlPlate, 5.0);
                // sp and ep are the start and end points that every check below receives. The
                // longitudinal flag above uses a fixed 5-degree tolerance.
                var sp = plateCmd.GetXMLPlateNormalVectorSP(xmlPlate);
                var ep = plateCmd.GetXMLPlateNormalVectorEP(xmlPlate);

                // Find tolorances
                double distTol = 0;
                double angleTol = 0;
                // Each lookup overwrites both tolerances. Defaults are 0.1 m and 5 degrees; type
                // 123 uses 1.0 m and 10 degrees, and type 124 uses 1.0 m and 5 degrees.
                GetPlateMappingTolerances(0, ref distTol, ref angleTol);

                // Get member structure type
                retType = GetMemberStructureTypeFromCrossSection(sp, ep, distTol, angleTol);
                // The cross-section match runs even when useCrossSectionOnly is set. A type 120
                // whose start point is above the weather deck becomes 123.
                if (retType == 120)
                {
                    // Above deck?
                    if (IsMemberAboveDeck(sp, ep, distTol))
                        retType = 123;
                }

                // It is not worth looking up other types if long. bhd type already is set
                if (isLong && retType == 0 && !useCrossSectionOnly)
                {
                    // Check stringer
                    GetPlateMappingTolerances(206, ref distTol, ref angleTol);
                    // Checks run in a fixed order, each only while the type is still 0, so the
                    // first match wins: stringer 206, girder 201, hatch side coaming 123, bulkhead
                    // segment type, hatch end coaming 124, transverse bulkhead 115, linear
                    // bulkhead 300. The first three run only for longitudinal plates.
                    if (IsStringerMember(sp, ep, distTol, angleTol))
                    {
                        retType = 206;
                    }
                }

                // Runs only when the stringer check found nothing; the tolerances are reloaded for
                // type 201.
                if (isLong && retType == 0 && !useCrossSectionOnly)
                {
                    // Check long. Girder
                    GetPlateMappingTolerances(201, ref distTol, ref angleTol);
                    if (IsLongitudinalGirderMember(sp, ep, distTol, angleTol))
                    {
                        retType = 201;
                    }
                }

                // Runs only when neither the stringer check nor the girder check matched.
                if (isLong && retType == 0 && !useCrossSectionOnly)
                {
                    // Check Hatch side coaming
                    GetPlateMappingTolerances(123, ref distTol, ref angleTol);
                    if (IsHatchSideCoamingMember(sp, ep, distTol, angleTol))
                    {
                        retType = 123;
                    }
                }

                // Check transverse bulkhead (this is OK before e.g. transverse web frame 1200 mm above each other)
                if (retType == 0 && !useCrossSectionOnly)
                {
                    // The default tolerances are reloaded here in case an earlier block left the
                    // 123 pair in place.
                    GetPlateMappingTolerances(0, ref distTol, ref angleTol);
                    // Returns 0 unless the start x lies in a bulkhead range and a segment matches.
                    retType = GetMemberStructureTypeFromTransBulkheads(sp, ep, distTol, angleTol);
                }

                // Check hatch "end" coaming
                if (retType == 0 && !useCrossSectionOnly)
                {
                    // Uses 1.0 m and 5 degrees.
                    GetPlateMappingTolerances(124, ref distTol, ref angleTol);
                    if (IsHatchEndCoamingMember(sp, ep, distTol, angleTol))
                    {
                        retType = 124;
                    }
                }

                // Check transverse "single" bulkhead (saddle plates etc.), must be done before trnasverese web frame is determined for hold
                if (retType == 0 && !useCrossSectionOnly)
                {
                    // The shedder result is not used by this method.
                    bool p2;
                    GetPlateMappingTolerances(115, ref distTol, ref angleTol);
                    // Tolerances for 115 fall to the default pair.
                    if (IsTransverseBulkheadMember(sp, ep, distTol, angleTol,out p2))
                    {
                        retType = 115;
                    }
                    else if (IsContainerCarrier && isInsideTransverseBulkheadsRange(sp.x) && _trvBhdsPlatesArray != null)
                    {
                        // For container carriers, a plate that failed the geometric test is still
                        // 115 when it lies in a bulkhead range and appears in any zone plate list.
                        // The range check in the condition runs first and builds those lists on
                        // first use.
                        bool found = false;
                        for (int i = 0; i < _trvBhdsPlatesArray.Count && !found; i++)
                        {
                            var arr = _trvBhdsPlatesArray[i];
                            // The first zone list that contains the plate settles the type.
                            if (FEMCommands_Plates.isXMLPlateInArray(xmlPlate, arr))
                            {
                                found = true;
                                retType = 115;
                            }
                        }
                    }
                }

                // Check cuts for linear bulkheads But not if already determined to be web frame
                // Do this last as this check is slow and the plate should almost always be of one of the two types above
                if (retType == 0 && !useCrossSectionOnly && xmlCompartments.Count > 0)
                {
                    // Get compartment containing the plate
                    var xmlCompartment = GetCompartmentContainsPlate(xmlPlate, xmlCompartments);

                    // Linear bhd
                    if (xmlCompartment != null && FEMCommands_Compartments.GetCSISCompartmentCSRType(compCmd.GetCSISCompartment(xmlCompartment)) == 2)
                    {
                        // Needs compartments from SetStructureTypes. The first compartment listing
                        // the plate decides; when its CSR type is 2, the plate direction from sp
                        // to ep is tested against x.
                        var vec = new Trigonometry.Vector(1.0, 0.0, 0.0);
                        var platenv = Trigonometry.Vector.sub(ep, sp);
                        double angle = platenv.angle(vec);
                        // Accepted within 30 degrees of x in either direction, so 25 and 160
                        // degrees both give 300.
                        if (angle < 30 || Math.Abs(180 - angle) < 30)
                        {
                            retType = 300;
                        }
                    }
                }

                // Only a positive result is written; 0 leaves the plate for the later passes.
                if (retType > 0)
                {
                    FEMCommands_Plates.SetXMLPlateStructureType(xmlPlate, retType);
                }
            }
            return retType;
        }

        /// <summary>
        /// Find compartment that contains a plate
        /// </summary>
        /// <param name="plate"></param>
        /// <param name="compartments"></param>
        /// <returns></returns>
        private CompartmentType GetCompartmentContainsPlate(PlatesType plate, List<CompartmentType> compartments)
        {
            // A linear scan over every compartment and its plates, comparing full PlateID values.
            // The first hit wins, and null means no compartment lists the plate.
            foreach (CompartmentType compartment in compartments)
            {
                foreach (PlatesType cplate in compartment.Plates)
                {
                    if (cplate.PlateID.Value == plate.PlateID.Value)
                        return compartment;
                }
            }
            // A null result makes the caller skip the linear bulkhead check.
            return null;
        }

        /// <summary>
        /// Tolorances used when mapping plate structure types
        /// </summary>
        /// <param name="structureType"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        public void GetPlateMappingTolerances(int structureType, ref double distanceTol, ref double angleTol)
        {
            // Every branch assigns both values, so the ref inputs are never read. Types other than
            // 123 and 124 get the default pair.
            switch (structureType)
            {
                case 123:
                    {
                        distanceTol = 1.0; // 1000mm - This is not a fixed distance. CSIS gets the the point where the panels intersect. Large distance if a panel is corrugated e.g.
                        angleTol = 10.0; //  10 - Could be modified
                    }
                    break;
                case 124:
                    {
                        distanceTol = 1.0; // 1000 mm - some hatch manholes?
                        angleTol = 5.0; //   5
                    }
                    break;
                // The default pair of 0.1 m and 5 degrees also covers 0, 206, 201 and 115.
                default:
                    {
                        distanceTol = 0.1; // 100mm
                        angleTol = 5.0; //   5
                    }
                    break;

            }
        }

        /// <summary>
        /// Determine structure type for stiffeners that didn't have the attribute set in XML
        /// </summary>
        /// <param name="useCrossSectionOnly">Only use cross sections</param>
        /// <param name="xmlCompartments">compartments</param>
        /// <returns></returns>
        public int DetermineStructureTypeStiffener(BeamsType xmlStiffener, bool useCrossSectionOnly, List<CompartmentType> xmlCompartments)
        {
            // Check parameter
            if (xmlStiffener == null)
                return 0;

            // A stiffener that is already typed is returned unchanged.
            var retType = FEMCommands_Stiffeners.GetXMLStiffenerStructureType(xmlStiffener);
            if (retType == 0)
            {
                // Find stiffener start and end points
                bool useCrossSect = false;
                var nv = stiffCmd.GetXMLStiffenerNormalVector(xmlStiffener);
                if (nv != null)
                {
                    // The cross-section path is used when asin(|nv.x|) is below 5 degrees.
                    // Example: nv.x = 0.05 gives about 2.9 degrees, so the path is used. A missing
                    // normal keeps it off.
                    if (Math.Asin(Math.Abs(nv.x)) * 180 / Math.PI < 5)
                    {
                        useCrossSect = true;
                    }
                }
                // sp and ep are the start and end points passed to every check.
                var sp = stiffCmd.GetXMLStiffenerNormalVectorSP(xmlStiffener);
                var ep = stiffCmd.GetXMLStiffenerNormalVectorEP(xmlStiffener);

                // Find tolorances
                double distTol = 0;
                double angleTol = 0;
                // Stiffener tolerances use 20 degrees; the distance is 0.1 m, or 1.0 m for type
                // 124.
                GetStiffenerMappingTolerances(0, ref distTol, ref angleTol);

                // Get member structure type
                if (useCrossSect)
                {
                    // The cross-section, stringer, girder and hatch side checks run only on that
                    // path. If useCrossSectionOnly is set and the path is off, the stiffener stays
                    // at 0.
                    retType = GetMemberStructureTypeFromCrossSection(sp, ep, distTol, angleTol);
                    // A type 120 above the weather deck becomes 123, as for plates.
                    if (retType == 120)
                    {
                        // Above deck?
                        if (IsMemberAboveDeck(sp, ep, distTol))
                            retType = 123;
                    }
                }

                // It is not worth looking up transverse and longitudinal types if the cross sec. type already is set
                if (useCrossSect && retType == 0 && !useCrossSectionOnly)
                {
                    // Check stringer
                    GetStiffenerMappingTolerances(206, ref distTol, ref angleTol);
                    // Same order as for plates, with stiffener tolerances.
                    if (IsStringerMember(sp, ep, distTol, angleTol))
                    {
                        retType = 206;
                    }
                }

                // Runs only when the stringer test did not match.
                if (useCrossSect && retType == 0 && !useCrossSectionOnly)
                {
                    // Check long. Girder
                    GetStiffenerMappingTolerances(201, ref distTol, ref angleTol);
                    if (IsLongitudinalGirderMember(sp, ep, distTol, angleTol))
                    {
                        retType = 201;
                    }
                }
                // Still limited to the cross-section path.
                if (useCrossSect && retType == 0 && !useCrossSectionOnly)
                {
                    // Check Hatch side
                    GetStiffenerMappingTolerances(123, ref distTol, ref angleTol);
                    if (IsHatchSideCoamingMember(sp, ep, distTol, angleTol))
                    {
                        retType = 123;
                    }
                }

                // Check transverse web frame
                if (retType == 0 && !useCrossSectionOnly)
                {
                    // Bulkhead segments are searched for every stiffener, whether or not it took
                    // the cross-section path.
                    GetStiffenerMappingTolerances(0, ref distTol, ref angleTol);
                    retType = GetMemberStructureTypeFromTransBulkheads(sp, ep, distTol, angleTol);
                }

                // Check hatch end coaming
                if (retType == 0 && !useCrossSectionOnly)
                {
                    // Uses 1.0 m and 20 degrees.
                    GetStiffenerMappingTolerances(124, ref distTol, ref angleTol);
                    if (IsHatchEndCoamingMember(sp, ep, distTol, angleTol))
                    {
                        retType = 124;
                    }
                }

                // Check transverse "single" bulkhead (saddle plates etc.), must be done before trnasverese web frame is determined for hold
                if (retType == 0 && !useCrossSectionOnly)
                {
                    // The shedder result is not used by this method.
                    bool p;
                    GetStiffenerMappingTolerances(115, ref distTol, ref angleTol);
                    // Tolerances for 115 fall to the default stiffener pair.
                    if (IsTransverseBulkheadMember(sp, ep, distTol, angleTol,out p))
                    {
                        retType = 115;
                    }
                    else if (IsContainerCarrier && isInsideTransverseBulkheadsRange(sp.x) && _trvBhdsStiffenersArray != null)
                    {
                        // Container-carrier fallback using the zone stiffener lists; the range
                        // check in the condition builds them first.
                        bool found = false;
                        for (int i=0; i < _trvBhdsStiffenersArray.Count && !found; i++)
                        {
                            var arr = _trvBhdsStiffenersArray[i];
                            if (FEMCommands_Stiffeners.isXMLStiffenerInArray(xmlStiffener, arr))
                            {
                                found = true;
                                retType = 115;
                            }
                        }
                    }
                }
                // Check cuts for linear bulkheads
                // Do this last as this check is slow and the plate should almost always be of one of the two types above
                if (retType == 0 && !useCrossSectionOnly && xmlCompartments.Count > 0)
                {
                    // Get compartment containing the plate
                    var xmlCompartment = GetCompartmentContainsStiffener(xmlStiffener, xmlCompartments);

                    // No compartment found means no linear bulkhead type.
                    if (xmlCompartment != null)
                    {
                        // The compartment's CSR type picks the rule below.
                        var csrType = FEMCommands_Compartments.GetCSISCompartmentCSRType(compCmd.GetCSISCompartment(xmlCompartment));

                        // Corrugated linear bulkhead?
                        if (csrType == 3 || csrType == 1)
                        {
                            // Check if stiffener has face plate
                            if (FEMCommands_Stiffeners.GetXMLStiffenerFacePlate(xmlStiffener))
                            {
                                // CSR type 3 or 1 with a face plate gives 301.
                                retType = 301;
                            }
                        }

                        // Linear bulkhead?
                        if (csrType == 2)
                        {
                            // Check if stiffener has face plate
                            if (FEMCommands_Stiffeners.GetXMLStiffenerFacePlate(xmlStiffener) && !useCrossSect) // Stringers should not be mapped as linear bhd
                            {
                                // CSR type 2 gives 300 only for stiffeners with a face plate that
                                // did not take the cross-section path.
                                retType = 300;
                            }
                        }
                    }
                }

                // Only a positive type is written to the XML.
                if (retType > 0)
                {
                    FEMCommands_Stiffeners.SetXMLStiffenerStructureType(xmlStiffener, retType);
                }
            }
            return retType;
        }

        /// <summary>
        /// Find compartment that contains a stiffener
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="compartments"></param>
        /// <returns></returns>
        private CompartmentType GetCompartmentContainsStiffener(BeamsType beam, List<CompartmentType> compartments)
        {
            // A linear scan that compares full BeamID values; the first hit wins, and null means
            // none.
            foreach (CompartmentType compartment in compartments)
            {
                foreach (BeamsType cbeam in compartment.Beams)
                {
                    if (cbeam.BeamID.Value == beam.BeamID.Value)
                        return compartment;
                }
            }
            return null;
        }

        /// <summary>
        /// Tolorances used when mapping stiffener structure types
        /// </summary>
        /// <param name="structureType"></param>
        /// <param name="distanceTol"></param>
        /// <param name="angleTol"></param>
        private void GetStiffenerMappingTolerances(int structureType, ref double distanceTol, ref double angleTol)
        {
            // Both branches assign both values, so the inputs are never read.
            switch (structureType)
            {
                case 124:
                    {
                        distanceTol = 1.0; // 1000mm - This is not a fixed distance. CSIS gets the the point where the panels intersect. Large distance if a panel is corrugated e.g.
                        angleTol = 20.0; //  20 - Could be modified
                    }
                    break;
                // The default covers 0, 206, 201, 123 and 115.
                default:
                    {
                        distanceTol = 0.1; // 100mm
                        angleTol = 20.0; //  20
                    }
                    break;
            }
        }

        /// <summary>
        /// Copy sets to XML structure
        /// </summary>
        /// <param name="targetPositions"></param>
        /// <param name="checkHglaSet">Check for HGLA set</param>
        /// <returns>Number of sets added</returns>
        public int CopySetsToXML(List<string> targetPositions, bool checkHglaSet)
        {
            // Sets are rebuilt on every call from the current member types.
            var sets = new List<Set>();

            // Create sets
            CreateSets(sets, targetPositions, checkHglaSet);

            // Only sets with members are written and counted, so empty set definitions never reach
            // the XML.
            int addedSets = 0;
            foreach (Set set in sets)
            {
                // The extra container-carrier sets have no valid types, but they count here when
                // they have members.
                if (set.Count > 0)
                {
                    CopySetToXML(set);
                    addedSets++;
                }
            }
            return addedSets;
        }

        /// <summary>
        /// Copy a set with members to XML structure
        /// </summary>
        /// <param name="set"></param>
        private void CopySetToXML(Set set)
        {
            // Check parameter
            if (set == null)
                return;

            // Writes into the first system only. Nothing happens when the root or its system list
            // is missing or empty.
            if (_GRAPIRoot != null && _GRAPIRoot.System2 != null && _GRAPIRoot.System2.Count > 0)
            {
                var sys = _GRAPIRoot.System2.First;
                if (sys.Sets != null)
                {
                    // Need a sets type, create one if not existing
                    if (sys.Sets.Count <= 0)
                        sys.Sets.Append();
                    // An empty Sets collection gets one new Sets element first, so the first call
                    // creates it and later calls append to that first one.
                    var setsType = sys.Sets.First;
                    if (setsType != null && setsType.Set != null)
                    {
                        // Create a new set type in XML
                        var setType = setsType.Set.Append();
                        // Only the name and the members are written; valid types and bounding
                        // boxes stay in memory.
                        setType.name.Value = set.Name;
                        for (int i = 0; i < set.Count; i++)
                        {
                            // Each member string becomes one entity reference, in member order.
                            var entRef = setType.EntityRef.Append();
                            entRef.ref2.Value = set.GetMember(i);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Create sets for shipSmart
        /// </summary>
        /// <param name="sets"></param>
        /// <param name="targetPositions"></param>
        /// <param name="checkHglaSet"></param>
        private void CreateSets(List<Set> sets, List<string> targetPositions, bool checkHglaSet)
        {
            // Create empty sets
            CreateOuterShellSets(sets);
            // Creation order sets the output order. All sets start empty, and HGLA sets are added
            // only on request.
            CreateInnerSideSets(sets);
            CreateHopperTankTopSets(sets);
            CreateInnerBottomSets(sets);
            CreateLongitudinalGirderSets(sets);
            CreateLongitudinalBulkheadSets(sets);
            CreateLongitudinalStoolSets(sets, true);
            CreateLongitudinalStoolSets(sets, false);
            CreateStringerSets(sets);
            CreateTweenDeckSets(sets);
            CreateInnerDecksSet(sets);
            CreateTransverseWebFrameSets(sets, targetPositions);
            CreateTransverseBulkheadSets(sets);
            CreateHatchCoamingSets(sets);
            // HGLA sets exist only when requested.
            if(checkHglaSet)
            {
                CreateHglaSets(sets);
            }

            // Get all plates
            var xmlPlates = new List<PlatesType>();
            // Members are read again here, so types written by SetStructureTypes are what the sets
            // see.
            plateCmd.GetXMLPlatesAll(xmlPlates);

            // Get all stiffeners
            var xmlStiffeners = new List<BeamsType>();
            stiffCmd.GetXMLStiffenersAll(xmlStiffeners);

            // One progress step per plate and per stiffener, as in SetStructureTypes.
            SetProgressBarMaximum(xmlPlates.Count + xmlStiffeners.Count);

            // Find plates that match the sets
            foreach (PlatesType plate in xmlPlates)
            {
                // Each member is tested against every set using its type and its start point.
                var structureType = FEMCommands_Plates.GetXMLPlateStructureType(plate);
                var p = plateCmd.GetXMLPlateNormalVectorSP(plate);
                // Plates join sets by truncated ID, while HglaSetCheck receives the full PlateID.
                var id = FEMCommands_Plates.GetXMLPlateTruncatedID(plate);

                foreach (Set set in sets)
                {
                    // A member joins every set that accepts its type and contains its start point,
                    // so one member can sit in several sets. Example: a 107 plate can be in
                    // StrengthDeck and in both HGLA sets.
                    if (set.isValidMemberType(structureType) && set.isInsideBoundingBox(p) && HglaSetCheck(set, p, structureType,typeof(PlatesType), plate.PlateID.Value))
                    {
                        set.AddMember(id);
                    }
                }
                // The progress bar advances once per plate, after all sets have been tested.
                IncrementProgressBar();
            }

            // Find stiffeners that match the sets
            foreach (BeamsType stiffener in xmlStiffeners)
            {
                var structureType = FEMCommands_Stiffeners.GetXMLStiffenerStructureType(stiffener);
                var p = stiffCmd.GetXMLStiffenerNormalVectorSP(stiffener);
                var id = FEMCommands_Stiffeners.GetXMLStiffenerID(stiffener);

                foreach (Set set in sets)
                {
                    if (set.isValidMemberType(structureType) && set.isInsideBoundingBox(p) && HglaSetCheck(set, p, structureType,typeof(BeamsType), stiffener.BeamID.Value))
                    {
                        set.AddMember(id);
                    }
                }
                IncrementProgressBar();
            }

            // The extra container-carrier sets are derived from the filled transverse bulkhead
            // sets, so this must follow the member loops.
            if (IsContainerCarrier)
            {
                // Add additional sets for container carriers
                CreateAdditionalTransBHDSetsContainerCarriers(sets);
            }
            // Resets the bar that was sized from the member counts.
            ResetProgressBar();
        }

        /// <summary>
        /// Create empty outer shell sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateOuterShellSets(List<Set> sets)
        {
            // A null list makes every set-creation method return without adding anything.
            if (sets == null)
                return;

            Set set;

            // inf and its negative bound boxes that are effectively unlimited. Sets named _SB take
            // y up to 0 and sets named _PO take y from 0.
            const double inf = 9.999e100;
            double ni = -inf;

            // Outer shell bottom
            set = new Set("OuterShellBottom", "Outer shell bottom");
            // The bottom, strength deck and weather deck sets get no explicit bounding box here.
            set.AddValidMemberType(101);
            sets.Add(set);

            // Outer shell bilge starboard
            set = new Set("OuterShellBilge_SB", "Outer shell bilge, starboard");
            set.AddValidMemberType(104);
            // The starboard bilge box spans all x and z and y at or below 0.
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, 0, inf));
            sets.Add(set);

            // Outer shell bilge port
            set = new Set("OuterShellBilge_PO", "Outer shell bilge, port");
            set.AddValidMemberType(104);
            set.SetBoundingBox(new Trigonometry.Vector(ni, 0, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);

            // Outer shell side starboard
            set = new Set("OuterShellSide_SB", "Outer shell side, starboard");
            // Side sets accept both 105 and 106.
            set.AddValidMemberType(105);
            set.AddValidMemberType(106);
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, 0, inf));
            sets.Add(set);

            // Outer shell side port
            set = new Set("OuterShellSide_PO", "Outer shell side, port");
            set.AddValidMemberType(105);
            set.AddValidMemberType(106);
            set.SetBoundingBox(new Trigonometry.Vector(ni, 0, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);

            // Strength deck
            set = new Set("StrengthDeck", "Strength deck");
            // The strength deck set accepts only type 107.
            set.AddValidMemberType(107);
            sets.Add(set);

            // Weather deck
            set = new Set("WeatherDeck", "Weather deck");
            set.AddValidMemberType(119);
            sets.Add(set);
        }

        /// <summary>
        /// Create empty inner side sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateInnerSideSets(List<Set> sets)
        {
            // Uses the same side split at y = 0 as the outer shell sets.
            if (sets == null)
                return;

            Set set;

            const double inf = 9.999e100;
            double ni = -inf;

            // Inner side starboard
            set = new Set("InnerSide_SB", "Inner side, starboard");
            // Inner side members are type 112, and top side tank bottoms below are type 114.
            set.AddValidMemberType(112);
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, 0, inf));
            sets.Add(set);

            // Inner side port
            set = new Set("InnerSide_PO", "Inner side, port");
            set.AddValidMemberType(112);
            set.SetBoundingBox(new Trigonometry.Vector(ni, 0, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);

            // Side tank top starboard
            set = new Set("TopSideTankBottom_SB", "Top side tank bottom, starboard");
            set.AddValidMemberType(114);
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, 0, inf));
            sets.Add(set);

            // Side tank top port
            set = new Set("TopSideTankBottom_PO", "Top side tank bottom, port");
            set.AddValidMemberType(114);
            set.SetBoundingBox(new Trigonometry.Vector(ni, 0, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);
        }

        /// <summary>
        /// Create empty hopper tank top sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateHopperTankTopSets(List<Set> sets)
        {
            // Split at y = 0 like the other side pairs.
            if (sets == null)
                return;

            Set set;

            const double inf = 9.999e100;
            double ni = -inf;

            // Hopper tank top starboard
            set = new Set("HopperTankTop_SB", "Hopper tank top, starboard");
            set.AddValidMemberType(111);
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, 0, inf));
            sets.Add(set);

            // Hopper tank top port
            set = new Set("HopperTankTop_PO", "Hopper tank top, port");
            set.AddValidMemberType(111);
            set.SetBoundingBox(new Trigonometry.Vector(ni, 0, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);
        }

        /// <summary>
        /// Create empty inner bottom sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateInnerBottomSets(List<Set> sets)
        {
            if (sets == null)
                return;

            // A single set for inner bottom type 110, with no side split.
            var set = new Set("InnerBottom", "Inner bottom");
            set.AddValidMemberType(110);
            sets.Add(set);
        }

        /// <summary>
        /// Create empty long. girder sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateLongitudinalGirderSets(List<Set> sets)
        {
            if (sets == null)
                return;

            // Named through SetsNames, so other code can refer to the same string.
            var set = new Set(SetsNames.LongitudinalGirders, "Longitudinal girders");
            set.AddValidMemberType(201);
            sets.Add(set);
        }

        /// <summary>
        /// Create empty long. bulkhead sets
        /// 
        /// (NOTE: This is not perfect. One set per longitudinal bulkhead would be nice)
        /// </summary>
        /// <param name="sets"></param>
        private void CreateLongitudinalBulkheadSets(List<Set> sets)
        {
            // Check parameter
            if (sets == null)
                return;

            // 0.1 m pads each bulkhead box and is also the minimum y-overlap for merging two sets.
            double dist = 0.1;
            double inf = 9.999e100;
            double ni = -inf;

            Set set = null;

            // Get all longitudinal bulkheads
            var crossSections = new List<MCrossSection>();
            crossSecCmd.GetCrossSections(crossSections);

            var beforeCheckList = new List<Set>();
            foreach (MCrossSection crossSection in crossSections)
            {
                // Get longitudinal bulkhead segments
                var segments = new List<MSegment>();
                // In each cross section, segments of type 108 form bulkheads.
                FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 108, segments);

                // Get all cut outs (at same height?)
                var holeSegments = new List<MSegment>();
                // Segments of types 131 and 129 are treated as cut-outs that can widen a
                // bulkhead's range.
                FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 131, holeSegments);
                FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 129, holeSegments);

                var iterations = 0; // Only use to prevend endless loop if an exception occurs
                // Each pass takes the longest chain, makes a set from its box, and removes the
                // chain's segments. If a chain comes back empty, nothing is removed and the pass
                // cap ends the loop.
                while (segments.Count > 0 && iterations < 1000)
                {
                    iterations++;

                    // Get (almost) continous longitudinal bhd segments in same plane
                    var chain = new List<MSegment>();
                    // The chain is taken from the remaining segments, so each segment ends up in
                    // at most one set.
                    FEMCommands_CrossSections.GetLongestChainOfSegments(segments, chain);
                    if (chain.Count > 0)
                    {
                        // Get bounding box
                        double minx;
                        double miny;
                        double maxx;
                        double maxy;
                        // The box is in cross-section terms: the out values named minx and maxx
                        // are the chain's y-range, and miny and maxy are its z-range.
                        FEMCommands_CrossSections.GetCrossSectionSegmentsBoundingBox(chain, out minx, out miny, out maxx, out maxy);

                        // Adjusting for cut outs
                        if (holeSegments.Count > 0)
                        {
                            foreach (MSegment holeSegment in holeSegments)
                            {
                                double holeMinx = 0.0;
                                double holeMiny = 0.0;
                                double holeMaxx = 0.0;
                                double holeMaxy = 0.0;
                                FEMCommands_CrossSections.GetCrossSectionSegmentBoundingBox(holeSegment, ref holeMinx, ref holeMiny, ref holeMaxx, ref holeMaxy);
                                // A cut-out whose range contains either end of the chain widens
                                // the chain to cover it.
                                if ((minx >= holeMinx && minx <= holeMaxx) || (maxx >= holeMinx && maxx <= holeMaxx))
                                {
                                    minx = Math.Min(minx, holeMinx);
                                    maxx = Math.Max(maxx, holeMaxx);
                                }
                            }
                        }
                        else
                        {
                            // Without cut-outs, the range grows by half the corrugation height of
                            // the first segment on each side. Example: 9.0 to 9.0 with height 0.8
                            // gives 8.6 to 9.4.
                            double dh = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationHeight(chain[0]);
                            minx -= dh / 2;
                            maxx += dh / 2;
                        }

                        // Create new set for the chain
                        set = new Set("LongitudinalBulkhead", "Longitudinal bulkhead");
                        set.AddValidMemberType(108);
                        // The set box covers all x, the y-range ±0.1 and the z-range ±0.1.
                        set.SetBoundingBox(new Trigonometry.Vector(ni, minx - dist, miny - dist),
                                           new Trigonometry.Vector(inf, maxx + dist, maxy + dist));
                        beforeCheckList.Add(set);

                        // Symmetric?
                        if (crossSection.IsSymmetric)
                        {
                            // Symmetric sections get a mirrored set whose y-range is negated and
                            // swapped, running from -maxx to -minx.
                            set = new Set("LongitudinalBulkhead", "Longitudinal bulkhead");
                            set.AddValidMemberType(108);
                            set.SetBoundingBox(new Trigonometry.Vector(ni, -maxx - dist, miny - dist),
                                               new Trigonometry.Vector(inf, -minx + dist, maxy + dist));
                            beforeCheckList.Add(set);
                        }

                        // Remove segments in the chain
                        foreach (MSegment segment in chain)
                        {
                            // Removing the chain's segments lets the next pass find the following
                            // chain.
                            segments.Remove(segment);
                        }
                    }
                }
            }

            // Check for identical y or x positions and combine into one long. bhd. set
            for (int i = 0; i < beforeCheckList.Count - 1; i++)
            {
                // Pairwise merge: a later set whose y-range overlaps the earlier one by more than
                // 0.1 m is merged into it and removed.
                for (int j = i + 1; j < beforeCheckList.Count; j++)
                {
                    Set set1 = beforeCheckList[i];
                    Set set2 = beforeCheckList[j];

                    Trigonometry.Vector sp1 = new Trigonometry.Vector();
                    Trigonometry.Vector ep1 = new Trigonometry.Vector();
                    set1.GetBoundingBox(sp1, ep1);

                    Trigonometry.Vector sp2 = new Trigonometry.Vector();
                    Trigonometry.Vector ep2 = new Trigonometry.Vector();
                    set2.GetBoundingBox(sp2, ep2);

                    // Only the y-ranges are compared; the x and z ranges are merged whatever they
                    // are.
                    if (GetOverlapLength(sp1.y, ep1.y, sp2.y, ep2.y) > dist)
                    {
                        set1.MergeBoundingBox(sp2, ep2);
                        // Stepping j back checks the element that moved into slot j.
                        beforeCheckList.RemoveAt(j);
                        j--;
                    }
                }
            }

            // Name and add to return set
            foreach (Set set1 in beforeCheckList)
            {
                Trigonometry.Vector sp = new Trigonometry.Vector();
                Trigonometry.Vector ep = new Trigonometry.Vector();
                set1.GetBoundingBox(sp, ep);
                // The name adds the y-centre of the merged box. Example: centre 9.0 gives
                // LongitudinalBulkhead_PO_9000, so sets with the same centre share a name.
                set1.Name = "LongitudinalBulkhead" + TransPositionToName((sp.y + ep.y) / 2);
            }
            // The merged sets are appended after any sets already in the list.
            sets.AddRange(beforeCheckList);
        }

        /// <summary>
        /// Create empty longitudinal lower and upper stool sets
        /// </summary>
        /// <param name="sets">The sets to append to</param>
        /// <param name="upperStool">is it an upper stool set?</param>
        private void CreateLongitudinalStoolSets(List<Set> sets, bool upperStool)
        {
            // Check parameter
            if (sets == null)
                return;

            // 0.1 m pads each box and is also the overlap needed for merging.
            double dist = 0.1;
            double inf = 9.999e100;
            double ni = -inf;

            Set set = null;
            string xmlname = "";
            string friendlyName = "";
            // upperStool picks both the names and the segment types: 131 and 126 for upper stools,
            // 129 and 125 for lower ones.
            if (upperStool)
            {
                xmlname = "LongitudinalUpperStool";
                friendlyName = "Longitudinal upper stool";
            }
            else
            {
                xmlname = "LongitudinalLowerStool";
                friendlyName = "Longitudinal lower stool";

            }

            // Get all longitudinal stool segments
            var crossSections = new List<MCrossSection>();
            crossSecCmd.GetCrossSections(crossSections);

            var beforeCheckList = new List<Set>();
            foreach (MCrossSection crossSection in crossSections)
            {
                // Get tank top segments
                var segments = new List<MSegment>();
                if (upperStool)
                {
                    // Upper stools gather segments of types 131 and 126.
                    FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 131, segments);
                    FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 126, segments);
                }
                else
                {
                    // Lower stools gather segments of types 129 and 125.
                    FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 129, segments);
                    FEMCommands_CrossSections.GetCrossSectionSegments(crossSection, 125, segments);
                }

                // Get segments consistent in one line
                var iterations = 0; // Only use to prevend endless loop if an exception occurs
                // The same chain loop with a pass cap as for longitudinal bulkheads.
                while (segments.Count > 0 && iterations < 1000)
                {
                    iterations++;

                    // Get (almost) continous tank top segments in same plane
                    var chain = new List<MSegment>();
                    // Each chain becomes one set, and its segments are removed below.
                    FEMCommands_CrossSections.GetLongestChainOfSegments(segments, chain);
                    if (chain.Count > 0)
                    {
                        // Get bounding box
                        double miny;
                        double minz;
                        double maxy;
                        double maxz;
                        // Here the out names match the cross-section axes, y and z.
                        FEMCommands_CrossSections.GetCrossSectionSegmentsBoundingBox(chain, out miny, out minz, out maxy, out maxz);

                        // Create new set for the chain
                        set = new Set(xmlname, friendlyName);
                        if (upperStool)
                        {
                            set.AddValidMemberType(131);
                            set.AddValidMemberType(126);
                        }
                        else
                        {
                            set.AddValidMemberType(129);
                            set.AddValidMemberType(125);
                        }
                        // Type 0 is also valid, so untyped members inside the box join the set.
                        set.AddValidMemberType(0);
                        set.SetBoundingBox(new Trigonometry.Vector(ni, miny - dist, minz - dist),
                                           new Trigonometry.Vector(inf, maxy + dist, maxz + dist));
                        beforeCheckList.Add(set);

                        // Symmetric?
                        if (crossSection.IsSymmetric)
                        {
                            set = new Set(xmlname, friendlyName);
                            if (upperStool)
                            {
                                set.AddValidMemberType(131);
                                set.AddValidMemberType(126);
                            }
                            else
                            {
                                set.AddValidMemberType(129);
                                set.AddValidMemberType(125);
                            }
                            set.AddValidMemberType(0);
                            // The mirrored set for symmetric sections negates and swaps the
                            // y-range.
                            set.SetBoundingBox(new Trigonometry.Vector(ni, -maxy - dist, minz - dist),
                                               new Trigonometry.Vector(inf, -miny + dist, maxz + dist));
                            beforeCheckList.Add(set);
                        }

                        // Remove segments in the chain
                        foreach (MSegment segment in chain)
                        {
                            segments.Remove(segment);
                        }
                    }
                }
            }

            // Check for identical y or x positions and combine into one set
            for (int i = 0; i < beforeCheckList.Count - 1; i++)
            {
                for (int j = i + 1; j < beforeCheckList.Count; j++)
                {
                    Set set1 = beforeCheckList[i];
                    Set set2 = beforeCheckList[j];

                    Trigonometry.Vector sp1 = new Trigonometry.Vector();
                    Trigonometry.Vector ep1 = new Trigonometry.Vector();
                    set1.GetBoundingBox(sp1, ep1);

                    Trigonometry.Vector sp2 = new Trigonometry.Vector();
                    Trigonometry.Vector ep2 = new Trigonometry.Vector();
                    set2.GetBoundingBox(sp2, ep2);

                    // Sets are merged on y-overlap above 0.1 m, as for longitudinal bulkheads.
                    if (GetOverlapLength(sp1.y, ep1.y, sp2.y, ep2.y) > dist)
                    {
                        set1.MergeBoundingBox(sp2, ep2);
                        beforeCheckList.RemoveAt(j);
                        j--;
                    }
                }
            }

            // Name the sets and add them to the return set
            foreach (Set set1 in beforeCheckList)
            {
                Trigonometry.Vector sp = new Trigonometry.Vector();
                Trigonometry.Vector ep = new Trigonometry.Vector();
                set1.GetBoundingBox(sp, ep);
                // The name ends with the y-centre of the merged box.
                set1.Name = xmlname + TransPositionToName((sp.y + ep.y) / 2);
            }
            sets.AddRange(beforeCheckList);
        }

        /// <summary>
        /// Create empty stringer sets
        /// </summary>
        public void CreateStringerSets(List<Set> sets)
        {
            if (sets == null)
                return;

            const double inf = 9.999e100;
            double ni = -inf;

            Set set;
            if (IsTanker) // Tankers does not have set naming behavior "StringerSide". Tankers need one set per stringer
            {
                Trigonometry.Vector sp;
                var plates = new List<PlatesType>();
                // Tanker stringer heights come from the start z of plates fetched with type 206.
                plateCmd.GetXMLPlatesAll(206, plates);

                var posi = new List<double>();
                foreach (PlatesType xp in plates)
                {
                    sp = plateCmd.GetXMLPlateNormalVectorSP(xp);
                    posi.Add(sp.z);
                }

                // Heights are sorted, then those within 0.1 m are merged.
                DoubleListSort(true, posi);
                DoubleListDeleteIdentical(0.1, posi);
                for (int i = 0; i < posi.Count; i++)
                {
                    var posi2 = posi[i];
                    // Each remaining height gets its own set, named by height. Example: z 12.345
                    // gives Stringer_Z_12345.
                    set = new Set("Stringer" + VerticalPositionToName(posi2), "Stringer");
                    set.AddValidMemberType(206);
                    set.AddValidMemberType(301);

                    // The set box covers all x and y and ±0.1 m in z.
                    set.SetBoundingBox(new Trigonometry.Vector(ni, ni, posi2 - 0.1), new Trigonometry.Vector(inf, inf, posi2 + 0.1));
                    sets.Add(set);
                }
            }
            else
            {
                // Starboard side
                set = new Set("Stringers_SB", "Stringers, starboard");
                // Other ship kinds get one set per side, split at y = 0, accepting types 206 and
                // 301.
                set.AddValidMemberType(206);
                set.AddValidMemberType(301);
                set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                                   new Trigonometry.Vector(inf, 0, inf));
                sets.Add(set);

                // Port side
                set = new Set("Stringers_PO", "Stringers, port");
                set.AddValidMemberType(206);
                set.AddValidMemberType(301);
                set.SetBoundingBox(new Trigonometry.Vector(ni, 0, ni),
                                   new Trigonometry.Vector(inf, inf, inf));
                sets.Add(set);
            }

        }

        /// <summary>
        /// Create empty tween deck sets
        /// </summary>
        public void CreateTweenDeckSets(List<Set> sets)
        {
            // Check parameter
            if (sets == null)
                return;

            // Get bounding box of entire model
            Trigonometry.Vector min = new Trigonometry.Vector(), max = new Trigonometry.Vector();
            GetXMLModelBoundingBox(min, max);

            // Find all potential tween deck heights
            var crossSections = new List<MCrossSection>();
            crossSecCmd.GetCrossSections(crossSections);
            // Collects one height per tween deck segment from every cross section.
            var zslist = new List<double>();
            foreach (var crossSec in crossSections)
            {
                // Get tween deck segments in each cross section
                var segments = new List<MSegment>();
                // Only segments of type 117 are used.
                FEMCommands_CrossSections.GetCrossSectionSegments(crossSec, 117, segments);

                foreach (var segment in segments)
                {
                    double x = 0.0;
                    double y = 0.0;
                    double z = 0.0;
                    double w = 0.0;
                    // The second and fourth bounds are the segment's z-range, so (y + w) / 2 is
                    // its mid height.
                    FEMCommands_CrossSections.GetCrossSectionSegmentBoundingBox(segment, ref x, ref y, ref z, ref w);
                    zslist.Add((y + w) / 2);
                }
            }

            // Average distance of heights when creating sets:
            double avedist = 1.0;

            // Create sets
            DoubleListSort(true, zslist);
            // Heights are sorted, then those within 1 m are merged.
            DoubleListDeleteIdentical(avedist, zslist);
            foreach (var zs in zslist)
            {
                const double inf = 9.999e100;
                double ni = -inf;

                // Each set covers ±1 m in z around its height and accepts only type 117.
                Set set = new Set("TweenDeck" + VerticalPositionToName(zs), "Tween deck");
                set.AddValidMemberType(117);
                // The box spans all x and y, with the height band given above.
                set.SetBoundingBox(new Trigonometry.Vector(ni, ni, zs - avedist), new Trigonometry.Vector(inf, inf, zs + avedist));
                sets.Add(set);
            }
        }

        /// <summary>
        /// Create empty inner decks sets
        /// </summary>
        public void CreateInnerDecksSet(List<Set> sets)
        {
             // Check parameter
            if (sets == null)
                return;

            // A single inner deck set accepting type 113.
            var set = new Set("InnerDeck", "Inner deck");
            set.AddValidMemberType(113);
            sets.Add(set);
        }

        /// <summary>
        /// Create transverse web frame sets
        /// </summary>
        /// <param name="sets"></param>
        /// <param name="targetPositions"></param>
        private void CreateTransverseWebFrameSets(List<Set> sets, List<string> targetPositions)
        {
            // Check parameter
            if (sets == null)
                return;

            // 0.1 m pads each web frame box and is also the tolerance for merging positions.
            double dist = 0.1; // 100mm
            Set set = null;

            // Get web frame position in X-axis
            var xmlTransFrame = new List<PlatesType>();
            // Positions come from the start x of plates fetched with type 204.
            plateCmd.GetXMLPlatesAll(204, xmlTransFrame);
            var arr = new List<double>();
            foreach (PlatesType xp in xmlTransFrame)
            {
                var platesp = plateCmd.GetXMLPlateNormalVectorSP(xp);
                arr.Add(platesp.x);
            }
            // Positions are sorted, then those within 0.1 m are merged.
            DoubleListSort(true, arr);
            DoubleListDeleteIdentical(dist, arr);

            // Create set for each web frame position (averaged)
            const double inf = 9.999e100;
            double ni = -inf;
            for (int i = 0; i < arr.Count; i++)
            {
                var pn = arr[i];
                // The frame label comes from the same conversion used for set names, so
                // targetPositions must use that format.
                var frNo = XposToFrameNo(pn);
                // An empty targetPositions accepts every position; otherwise the label must match
                // exactly. The list must not be null.
                if (targetPositions.Count == 0 || targetPositions.Contains(frNo))
                {
                    var name = LongPositionToName(pn);
                    set = new Set("TransverseWebFrame" + name, "Transverse web frame");
                    // Each web frame set accepts types 204, 208, 207, 300 and 301.
                    set.AddValidMemberType(204);
                    set.AddValidMemberType(208);
                    set.AddValidMemberType(207);
                    set.AddValidMemberType(300);
                    set.AddValidMemberType(301);
                    // The box is ±0.1 m in x around the position, with y and z unlimited.
                    set.SetBoundingBox(new Trigonometry.Vector(pn - dist, ni, ni),
                                       new Trigonometry.Vector(pn + dist, inf, inf));
                    sets.Add(set);
                }
            }
        }

        /// <summary>
        /// Create transverse bulkhead sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateTransverseBulkheadSets(List<Set> sets)
        {
            // Check parameter
            if (sets == null)
                return;

            // 0.1 m pads the bulkhead and stool boxes.
            double dist = 0.1; // 100mm
            Set set = null;

            // Get transvers bulkheads
            var xmlTransBhds = new List<CTransBulkPositionsRow>();
            // Every transverse bulkhead gets a set, plus one per stool.
            transBhdCmd.GetTransBulkheads(xmlTransBhds);

            // Create set for each transverse bulkhead
            const double inf = 9.999e100;
            double ni = -inf;
            CTransBulkPositionsRow xmlTransBhd;
            for (int i = 0; i < xmlTransBhds.Count; i++)
            {
                xmlTransBhd = xmlTransBhds[i];

                // The name comes from the nominal position.
                var xp = transBhdCmd.GetTransBulkheadPosition(xmlTransBhd);
                var name = LongPositionToName(xp);

                // Find min & max of bulkhead longitudinal extension (may be cut out)
                double minx = xp - dist;
                // The extent call starts from the position ±0.1, and a further 0.1 m is added
                // afterwards.
                double maxx = xp + dist;
                transBhdCmd.GetTransverseBulkheadLongitudinalExtent(xmlTransBhd, ref minx, ref maxx);
                // After this padding the range is at least 0.3 m wide around a plane bulkhead.
                minx -= dist;
                maxx += dist;

                // An upper stool gets its own set accepting types 128, 132 and 0. Its box is the
                // stool's x/z box ±0.1 m, with all y.
                if (transBhdCmd.GetTransBulkheadUpperStool(xmlTransBhd))
                {
                    double xminStool = 0.0;
                    double zminStool = 0.0;
                    double xmaxStool = 0.0;
                    double zmaxStool = 0.0;
                    transBhdCmd.GetTransBulkheadUpperStoolBoundingBox(xmlTransBhd, ref xminStool, ref zminStool, ref xmaxStool, ref zmaxStool);

                    // The name is shared with the bulkhead set and only the prefix differs.
                    set = new Set("TransverseUpperStool" + name, "Transverse upper stool");
                    set.AddValidMemberType(128);
                    set.AddValidMemberType(132);
                    set.AddValidMemberType(0);
                    set.SetBoundingBox(new Trigonometry.Vector(xminStool - dist, ni, zminStool - dist),
                                       new Trigonometry.Vector(xmaxStool + dist, inf, zmaxStool + dist));
                    sets.Add(set);

                    // Adjust min and max of long position of bhd if there is an upper stool
                    System.Collections.Generic.List<MSegment> transBHDUpperStoolNomBhdSegments = new System.Collections.Generic.List<MSegment>();
                    // Segments of type 132 widen the bulkhead's x-range to cover them ±0.1 m.
                    transBhdCmd.GetTransBulkheadSegments(xmlTransBhd, 132, transBHDUpperStoolNomBhdSegments);
                    if (transBHDUpperStoolNomBhdSegments.Count > 0)
                    {
                        double segMinx = 0.0;
                        double segMinz = 0.0;
                        double segMaxx = 0.0;
                        double segMaxz = 0.0;
                        transBhdCmd.GetTransBulkheadSegmentsBoundingBox(xmlTransBhd, transBHDUpperStoolNomBhdSegments, ref segMinx, ref segMinz, ref segMaxx, ref segMaxz);
                        minx = Math.Min(minx, segMinx - dist);
                        maxx = Math.Max(maxx, segMaxx + dist);
                    }
                }
                // A lower stool works the same way, with types 127, 130 and 0 and segments of type
                // 130.
                if (transBhdCmd.GetTransBulkheadLowerStool(xmlTransBhd))
                {
                    double xminStool = 0.0;
                    double zminStool = 0.0;
                    double xmaxStool = 0.0;
                    double zmaxStool = 0.0;
                    transBhdCmd.GetTransBulkheadLowerStoolBoundingBox(xmlTransBhd, ref xminStool, ref zminStool, ref xmaxStool, ref zmaxStool);

                    set = new Set("TransverseLowerStool" + name, "Transverse lower stool");
                    set.AddValidMemberType(127);
                    set.AddValidMemberType(130);
                    set.AddValidMemberType(0);
                    set.SetBoundingBox(new Trigonometry.Vector(xminStool - dist, ni, zminStool - dist),
                                       new Trigonometry.Vector(xmaxStool + dist, inf, zmaxStool + dist));
                    sets.Add(set);

                    // Adjust min and max of long position of bhd if there is a lower stool
                    System.Collections.Generic.List<MSegment> transBHDLowerStoolNomBhdSegments = new System.Collections.Generic.List<MSegment>();
                    transBhdCmd.GetTransBulkheadSegments(xmlTransBhd, 130, transBHDLowerStoolNomBhdSegments);
                    if (transBHDLowerStoolNomBhdSegments.Count > 0)
                    {
                        double segMinx = 0.0;
                        double segMinz = 0.0;
                        double segMaxx = 0.0;
                        double segMaxz = 0.0;
                        transBhdCmd.GetTransBulkheadSegmentsBoundingBox(xmlTransBhd, transBHDLowerStoolNomBhdSegments, ref segMinx, ref segMinz, ref segMaxx, ref segMaxz);
                        minx = Math.Min(minx, segMinx - dist);
                        maxx = Math.Max(maxx, segMaxx + dist);
                    }
                }

                // Reads the cached container zones. They exist only if the range list has been
                // built on this instance, usually during SetStructureTypes; otherwise this step is
                // skipped.
                if(IsContainerCarrier && _trvBhdsMinx!=null && _trvBhdsMaxx!=null)
                {
                    for (int i1 = 0; i1 < _trvBhdsMinx.Count; i1++)
                    {
                        double minxx = _trvBhdsMinx[i1];
                        double maxxx = _trvBhdsMaxx[i1];
                        // A zone containing the position within ±0.1 widens the bulkhead range to
                        // the zone plus 0.1 m.
                        if (xp > minxx - dist && xp < maxxx + dist)
                        {
                            minx = Math.Min(minx, minxx - dist);
                            maxx = Math.Max(maxx, maxxx + dist);
                        }
                    }
                }

                // The bulkhead set accepts only type 115 and spans the final x-range with y and z
                // unlimited.
                set = new Set("TransverseBulkhead" + name, "Transverse bulkhead");
                set.AddValidMemberType(115);
                set.SetBoundingBox(new Trigonometry.Vector(minx, ni, ni), new Trigonometry.Vector(maxx, inf, inf));
                sets.Add(set);
            }
        }

        /// <summary>
        /// Create hatch coaming sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateHatchCoamingSets(List<Set> sets)
        {
            // Check parameter
            if (sets == null)
                return;

            // Container carriers get coaming sets split at y = 0 and stay sets built from
            // cross-section segments.
            if (IsContainerCarrier)
            {
                Set set = null;

                const double inf = 9.999e100;
                double ni = -inf;


                // The starboard coaming set takes y at or below 0, and the port one y from 0.
                set = new Set("HatchCoaming_SB", "Hatch coaming");
                set.AddValidMemberType(123);
                set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                                   new Trigonometry.Vector(inf, 0.0, inf));
                sets.Add(set);

                set = new Set("HatchCoaming_PO", "Hatch coaming");
                set.AddValidMemberType(123);
                set.SetBoundingBox(new Trigonometry.Vector(ni, 0.0, ni),
                                   new Trigonometry.Vector(inf, inf, inf));
                sets.Add(set);


                // Get segment with lowest y
                var crossSecs = new List<MCrossSection>();
                crossSecCmd.GetCrossSections(crossSecs);
                var segments = new List<MSegment>();
                foreach (MCrossSection crossSec in crossSecs)
                {
                    var segs = new List<MSegment>();
                    // Segments of type 123 are gathered when the midpoint of their first
                    // coordinate is positive.
                    FEMCommands_CrossSections.GetCrossSectionSegments(crossSec, 123, segs);
                    for (int i = 0; i < segs.Count; i++)
                    {
                        MSegment segment = segs[i];

                        double x = 0.0;
                        double y = 0.0;
                        double z = 0.0;
                        double w = 0.0;
                        FEMCommands_CrossSections.GetCrossSectionSegmentBoundingBox(segment, ref x, ref y, ref z, ref w);
                        // The first and third bounds are the first cross-section coordinate, so
                        // this takes segments lying on the positive side.
                        if ((x + z) / 2 > 0) // Starboard side
                        {
                            segments.Add(segment);
                        }
                    }
                }
                if (segments.Count > 0)
                {
                    // Get bounding box
                    double minx;
                    double miny;
                    double maxx;
                    double maxy;
                    // The combined box of all gathered segments is taken over every cross section.
                    FEMCommands_CrossSections.GetCrossSectionSegmentsBoundingBox(segments, out minx, out miny, out maxx, out maxy);

                    // The outer edge is pushed to at least half the breadth, so the stays reach
                    // from the coaming to the shell.
                    maxx = Math.Max(maxx, ShipHM.MainDimensions.B / 2);

                    // Stay sets accept only type 0. The _SB set takes the negated range and the
                    // _PO set the positive one.
                    set = new Set("HatchCoamingStays_SB", "Hatch coaming stays");
                    set.AddValidMemberType(0);
                    set.SetBoundingBox(new Trigonometry.Vector(ni, -maxx, miny),
                                       new Trigonometry.Vector(inf, -minx, maxy));
                    sets.Add(set);

                    set = new Set("HatchCoamingStays_PO", "Hatch coaming stays");
                    set.AddValidMemberType(0);
                    set.SetBoundingBox(new Trigonometry.Vector(ni, minx, miny),
                                       new Trigonometry.Vector(inf, maxx, maxy));
                    sets.Add(set);
                }
            }
            else
            {
                // Get cargo hold compartments
                var comps = new List<CCompartment>();
                // Other ship kinds get one coaming set per hold compartment, fetched with argument
                // 2.
                compCmd.GetCSISCompartments(comps, 2);
                if (comps.Count <= 0)
                    return;

                // Get hatch end plates or hatch coaming
                var xmlHatchCoamingPlates = new List<PlatesType>();
                // Plates of types 124 and 123 are the candidates; with none, no hold sets are
                // made.
                plateCmd.GetXMLPlatesAll(124, xmlHatchCoamingPlates);
                plateCmd.GetXMLPlatesAll(123, xmlHatchCoamingPlates);
                if (xmlHatchCoamingPlates.Count <= 0)
                    return;

                // Create min & max of x
                foreach (CCompartment xmlCompartment in comps)
                {
                    Trigonometry.Vector min = new Trigonometry.Vector();
                    Trigonometry.Vector max = new Trigonometry.Vector();
                    FEMCommands_Compartments.GetCSISCompartmentBoundingBox(xmlCompartment, min, max);

                    // Hold number
                    int holdNo = FEMCommands_Compartments.GetCSISCompartmentHoldNo(xmlCompartment);
                    // Named by hold number and accepting types 124, 123 and 0.
                    Set newset = new Set("HatchCoaming_Hold" + holdNo, "Hatch coaming");
                    newset.AddValidMemberType(124);
                    newset.AddValidMemberType(123);
                    newset.AddValidMemberType(0);
                    // Starts as a zero box and stays that way if no coaming plate lies in the
                    // hold.
                    newset.SetBoundingBox(new Trigonometry.Vector(0.0, 0.0, 0.0), new Trigonometry.Vector(0.0, 0.0, 0.0));
                    sets.Add(newset);

                    // Find hatch coaming plates inside the hold
                    bool firstOne = true;
                    foreach (PlatesType xmlHatchCoaming in xmlHatchCoamingPlates)
                    {
                        Trigonometry.Vector spnGlob = new Trigonometry.Vector();
                        Trigonometry.Vector epnGlob = new Trigonometry.Vector();
                        plateCmd.GetXMLPlateBoundingBox(xmlHatchCoaming, spnGlob, epnGlob);

                        // A plate counts when its box lies strictly within the compartment's
                        // x-range.
                        if (spnGlob.x > min.x && epnGlob.x < max.x)
                        {
                            // Avoid points that could cause integer overflow in GRAPI validation
                            spnGlob.x = spnGlob.x - 1;
                            spnGlob.y = spnGlob.y - 1;
                            epnGlob.x = epnGlob.x + 1;
                            epnGlob.y = epnGlob.y + 1;

                            // The first plate sets the box; later plates are merged into it.
                            if (firstOne)
                            {
                                firstOne = false;
                                newset.SetBoundingBox(spnGlob, epnGlob);
                            }
                            else
                            {
                                newset.MergeBoundingBox(spnGlob, epnGlob);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create empty HGLA sets
        /// </summary>
        /// <param name="sets"></param>
        private void CreateHglaSets(List<Set> sets)
        {
            if (sets == null)
                return;

            Set set;

            double inf = 9.999e100;
            double ni = -inf;

            // HGLA Bending set
            set = new Set(SetsNames.HGLA_Bending, "HGLA bending bearing structure");
            // Both HGLA sets get the same types, with 146 skipped, and unlimited boxes. Which
            // members each set receives is decided by HglaSetCheck.
            foreach (var type in _hglaStructureTypes)
            {
                // Type 146 is left out of the bending set.
                if (type == 146)
                    continue;

                set.AddValidMemberType(type);
            }
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);

            // HGLA Shear set
            set = new Set(SetsNames.HGLA_Shear, "HGLA shear bearing structure");
            // The shear set uses the same filter, so it also leaves out 146.
            foreach (var type in _hglaStructureTypes)
            {
                if (type == 146)
                    continue;

                set.AddValidMemberType(type);
            }
            set.SetBoundingBox(new Trigonometry.Vector(ni, ni, ni),
                               new Trigonometry.Vector(inf, inf, inf));
            sets.Add(set);
        }

        /// <summary>
        /// Filters membership in the two HGLA sets only; every other set passes. The object type
        /// and ID let stiffeners and horizontal stringer members be told apart.
        /// </summary>
        private bool HglaSetCheck(Set set, Trigonometry.Vector pt, int structureType, Type type, string objId)
        {
            // Check parameters
            if (set.Name != SetsNames.HGLA_Bending && set.Name != SetsNames.HGLA_Shear)
                return true;

            // Members retyped as horizontal stringers are excluded from both HGLA sets.
            if (_hglaSetsIgnore.Contains(objId))
                return false;

            // Stiffeners never join the bending set, but they can join the shear set.
            if (type == typeof(BeamsType) && set.Name == SetsNames.HGLA_Bending)
                return false;

            // On bulk carriers, type 123 members are excluded from both sets.
            if (IsBulkCarrier && structureType == 123)
                return false;

            // On bulk carriers, a type 107 member is excluded when its start point lies in the
            // hatch-width region.
            if (IsBulkCarrier && structureType == 107 && IsAtHatchWidthRegion(pt))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false for a null point or when no cross section covers pt.x.
        /// </summary>
        private bool IsAtHatchWidthRegion(Trigonometry.Vector pt)
        {
            if (pt == null)
                return false;

            var crossSec = crossSecCmd.GetCrossSectionAtX(pt.x);
            if (crossSec == null)
                return false;

            // Get compartments connected to mast cross sec
            var comps = new List<CCompartment>();
            // Compartments are fetched with argument 2.
            compCmd.GetCSISCompartments(comps, 2);
            CCompartment csisCompartment = null;
            bool isInside = false;
            double xdist = 1.0e9;
            for (int i = 0; i < comps.Count && !isInside; i++)
            {
                CCompartment comp = comps[i];
                Trigonometry.Vector bboxMin = new Trigonometry.Vector(), bboxMax = new Trigonometry.Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(comp, bboxMin, bboxMax);
                // The compartment whose x-centre lies nearest pt.x is kept. Example: centres 40
                // and 70 with pt.x 52 pick the first.
                double currDist = Math.Abs((bboxMin.x / 2) + (bboxMax.x / 2) - pt.x);
                if (currDist < xdist)
                {
                    xdist = currDist;
                    csisCompartment = comp;
                }
            }

            // With no compartments there is no region.
            if (csisCompartment == null)
                return false;

            // The breadth and height values come from the chosen compartment.
            var beam = FEMCommands_Compartments.GetCSISCompartmentBreadthOfHatch(csisCompartment);
            var hatchheight = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxHeight(csisCompartment);

            // Inside when |y| is below that breadth and z is above that height. Example: breadth
            // 12 and height 20 accept (y 5, z 21) but not (y 13, z 21).
            if (Math.Abs(pt.y) < beam && pt.z > hatchheight)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create additional transverse bulkhead sets for container ships
        /// </summary>
        /// <param name="sets"></param>
        private void CreateAdditionalTransBHDSetsContainerCarriers(List<Set> sets)
        {
            // Returns early unless the ship is a container carrier or when the list is null.
            if (!IsContainerCarrier)
                return;

            if (sets == null)
                return;

            // New sets are collected separately and added after the loop, because adding them to
            // the list while it is being enumerated would throw.
            var addtionalSets = new List<Set>();
            foreach(Set set in sets)
            {
                // Every set that accepts type 115, the transverse bulkhead sets among them, is
                // expanded.
                if (set.isValidMemberType(115))
                {
                    var xmlPlates = new List<PlatesType>();
                    var xmlStiffeners = new List<BeamsType>();
                    // Members are looked up again as XML objects from the IDs stored in the set.
                    GetPlatesAndStiffenersInSet(set, xmlPlates, xmlStiffeners);

                    if (xmlPlates.Count > 0)
                    {
                        // The x-span of the set's plates decides whether it is split.
                        double minx = 9.999e100;
                        double maxx = -9.999e100;
                        foreach (PlatesType xmlPlate in xmlPlates)
                        {
                            var min = new Trigonometry.Vector();
                            var max = new Trigonometry.Vector();
                            plateCmd.GetXMLPlateBoundingBox(xmlPlate, min, max);
                            minx = Math.Min(minx, min.x);
                            maxx = Math.Max(maxx, max.x);
                        }
                        // Only spans above 0.1 m get the extra sets, and empty ones are still
                        // created. Example: plates from 60.0 to 61.2 qualify.
                        if (maxx - minx > 0.1)
                        {
                            // Names add _aft, _fwd, _hs or _vg to the bulkhead set name.
                            var setAft = new Set(set.Name + "_aft", "Transverse bulkhead aft");
                            addtionalSets.Add(setAft);
                            var setFwd = new Set(set.Name + "_fwd", "Transverse bulkhead fwd");
                            addtionalSets.Add(setFwd);
                            var setHs = new Set(set.Name + "_hs", "Transverse bulkhead, horizontal stringers");
                            addtionalSets.Add(setHs);
                            var setVg = new Set(set.Name + "_vg", "Transverse bulkhead, vertical girders");
                            addtionalSets.Add(setVg);
                            // Each angle is folded to 0 to 90 degrees and tested against a fixed 5
                            // degrees.
                            var vectorX = new Trigonometry.Vector(1, 0, 0);
                            var vectorY = new Trigonometry.Vector(0, 1, 0);
                            var vectorZ = new Trigonometry.Vector(0, 0, 1);

                            foreach (PlatesType xmlPlate in xmlPlates)
                            {
                                Trigonometry.Vector sp = plateCmd.GetXMLPlateNormalVectorSP(xmlPlate);
                                Trigonometry.Vector platenv = plateCmd.GetXMLPlateNormalVector(xmlPlate);
                                string id = FEMCommands_Plates.GetXMLPlateTruncatedID(xmlPlate);
                                // A member can join several extra sets when more than one angle
                                // test passes.
                                var angleX = platenv.angle(vectorX);
                                if (angleX > 90.0)
                                    angleX = 180.0 - angleX;
                                var angleY = platenv.angle(vectorY);
                                if (angleY > 90.0)
                                    angleY = 180.0 - angleY;
                                var angleZ = platenv.angle(vectorZ);
                                if (angleZ > 90.0)
                                    angleZ = 180.0 - angleZ;

                                // A normal near x puts the member in _aft if it starts within 0.01
                                // m of the minimum x, or in _fwd if it starts within 0.01 m of the
                                // maximum x.
                                if (angleX < 5.0) // Hardcoded value
                                {
                                    if (Math.Abs(sp.x - minx) < 0.01)
                                    {
                                        setAft.AddMember(id);
                                    }
                                    else if (Math.Abs(sp.x - maxx) < 0.01)
                                    {
                                        setFwd.AddMember(id);
                                    }
                                }
                                // A normal near z goes to the horizontal stringer set.
                                if (angleZ < 5.0)
                                {
                                    setHs.AddMember(id);
                                }
                                // A normal near y goes to the vertical girder set.
                                if (angleY < 5.0)
                                {
                                    setVg.AddMember(id);
                                }
                            }
                            // Stiffeners use their own normals with the same rules, matched
                            // against the x-span of the plates.
                            foreach (BeamsType xmlStiffener in xmlStiffeners)
                            {
                                Trigonometry.Vector sp = stiffCmd.GetXMLStiffenerNormalVectorSP(xmlStiffener);
                                Trigonometry.Vector stiffnv = stiffCmd.GetXMLStiffenerNormalVector(xmlStiffener);
                                string id = FEMCommands_Stiffeners.GetXMLStiffenerID(xmlStiffener);
                                var angleX = stiffnv.angle(vectorX);
                                if (angleX > 90.0)
                                    angleX = 180.0 - angleX;
                                var angleY = stiffnv.angle(vectorY);
                                if (angleY > 90.0)
                                    angleY = 180.0 - angleY;
                                var angleZ = stiffnv.angle(vectorZ);
                                if (angleZ > 90.0)
                                    angleZ = 180.0 - angleZ;

                                if (angleX < 5.0) // Hardcoded value
                                {
                                    if (Math.Abs(sp.x - minx) < 0.01)
                                    {
                                        setAft.AddMember(id);
                                    }
                                    else if (Math.Abs(sp.x - maxx) < 0.01)
                                    {
                                        setFwd.AddMember(id);
                                    }
                                }
                                if (angleZ < 5.0)
                                {
                                    setHs.AddMember(id);
                                }
                                if (angleY < 5.0)
                                {
                                    setVg.AddMember(id);
                                }
                            }
                        }
                    }
                }
            }
            // Added after every set has been scanned, so the new sets are not expanded again.
            if(addtionalSets.Count>0)
            {
                sets.AddRange(addtionalSets);
            }
        }

        /// <summary>
        /// Get plate and stiffener references in a set
        /// </summary>
        /// <param name="set"></param>
        /// <param name="xmlPlates">Plates referenced in set</param>
        /// <param name="xmlStiffeners">Stiffeners referenced in set</param>
        private void GetPlatesAndStiffenersInSet(Set set, List<PlatesType> xmlPlates, List<BeamsType> xmlStiffeners)
        {
            // Check parameters
            if (set == null)
                return;
            if (xmlPlates == null)
                return;
            if (xmlStiffeners == null)
                return;

            var plates = new List<PlatesType>();
            // Scans every plate and keeps those whose truncated ID is a member of the set; a
            // non-negative GetMember result means found.
            plateCmd.GetXMLPlatesAll(plates);
            foreach (PlatesType xp in plates)
            {
                var id = FEMCommands_Plates.GetXMLPlateTruncatedID(xp);
                // Truncated IDs are the keys CreateSets used when it added plates.
                if (set.GetMember(id) >= 0)
                {
                    xmlPlates.Add(xp);
                }
            }
            var stiffeners = new List<BeamsType>();
            stiffCmd.GetXMLStiffenersAll(stiffeners);
            foreach (BeamsType xs in stiffeners)
            {
                // Stiffeners are matched by the same ID form that CreateSets uses.
                var id = FEMCommands_Stiffeners.GetXMLStiffenerID(xs);
                if (set.GetMember(id) >= 0)
                {
                    xmlStiffeners.Add(xs);
                }
            }
        }

        /// <summary>
        /// Class with set names (to avoid string enumeration mistakes)
        /// </summary>
        internal static class SetsNames
        {
            /// <summary>
            /// These strings name the sets at creation and identify them again in HglaSetCheck.
            /// </summary>
            internal static string HGLA_Shear = "hgla_hgse";
            internal static string HGLA_Bending = "hgla_hgbe";
            internal static string LongitudinalGirders = "LongitudinalGirders";
        }

        /// <summary>
        /// Copy wet surfaces for NBTP to XML structure
        ///
        /// We are only dealing with shell plates (e.g no transverse bhds.)        
        /// </summary>
        /// <param name="numPlatesOuterShell"></param>
        /// <param name="numPlatesDeck"></param>
        public void CopyWetSurfacesToXML(ref int numPlatesOuterShell, ref int numPlatesDeck)
        {
            // The counters are reset before the early return, so callers get 0 when no system
            // exists.
            numPlatesOuterShell = 0;
            numPlatesDeck = 0;
            // Without a system nothing is marked.
            if (_GRAPIRoot == null || _GRAPIRoot.System2 == null || _GRAPIRoot.System2.Count <= 0)
                return;

            // Get model center lined (almost) among the model y- and z-axes 
            Trigonometry.Vector min = new Trigonometry.Vector(), max = new Trigonometry.Vector();
            // The model bounding box gives the reference axis for the outward test.
            GetXMLModelBoundingBox(min, max);
            // The reference axis is the line parallel to x through the box centre in y and z.
            var nominalCl = new Trigonometry.Vector(0.0, (min.y + max.y) / 2.0, (min.z + max.z) / 2.0);

            // Find global outer shell plates (in the deck level also)
            for (int k = 0; k <= 1; k++)
            {
                // Pass 0 handles deck types 107 and 119 and uses the deck surface name. Pass 1
                // handles shell types 101, 104, 105, 106 and 123 and uses the outer shell name.
                var structureTypes = new List<int>();
                string surfaceId = "";
                // Each pass gets its own list of types and its own surface name.
                switch (k)
                {
                    case 0:
                        structureTypes.Add(107);
                        structureTypes.Add(119);
                        surfaceId = FEMCommands_Structures.WetSurfaceNameDeck;
                        break;
                    case 1:
                        structureTypes.Add(101);
                        structureTypes.Add(104);
                        structureTypes.Add(105);
                        structureTypes.Add(106);
                        structureTypes.Add(123);
                        surfaceId = FEMCommands_Structures.WetSurfaceNameOutershell;
                        break;
                }

                // Get all non cargo hold plates
                var xmlPlates = new List<PlatesType>();
                for (int i = 0; i < structureTypes.Count; i++)
                {
                    // Only plates not included in any compartment are gathered, across all the
                    // listed types.
                    plateCmd.GetXMLPlatesNotIncludedInCompartment(structureTypes[i], xmlPlates);
                }

                // Calculate which plates that are global (starboard) outer shell plates
                foreach (var plate in xmlPlates)
                {
                    // Calculate vector from outercl to midpanel for a plate
                    Trigonometry.Vector sp = plateCmd.GetXMLPlateNormalVectorSP(plate);
                    // Zeroing x leaves only the y–z offset from the axis. A plate counts when its
                    // normal has a positive dot product with that offset. Example: axis (0, 0, 10)
                    // and start (_, 15, 12) give an offset (0, 15, 2); a normal of (0, 1, 0) gives
                    // 15, so the plate is marked.
                    sp.x = 0.0; // Only need (outer) z and y components
                    Trigonometry.Vector platenv = plateCmd.GetXMLPlateNormalVector(plate);

                    // Check if plate is an outer shell plate:
                    // the plate normal points away from the nominal centre line
                    if (Trigonometry.Vector.sub(sp, nominalCl).dot(platenv) > 0.0)
                    {
                        // A marked plate gets the pass's surface name and adds one to that pass's
                        // counter.
                        FEMCommands_Plates.SetXMLPlateWetSurface(plate, surfaceId);
                        if (k == 0)
                            numPlatesDeck = numPlatesDeck + 1;
                        else
                            numPlatesOuterShell += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Convert x-position of a FrameType XMLTransBhd into a suiteable name
        /// </summary>
        /// <param name="position">X-position</param>
        /// <returns></returns>
        public string LongPositionToName(double position)
        {
            // X-position in frame number
            string frameNo = XposToFrameNo(position);

            // Convert to some suiteable name with no special characters ([,#,\,/...)
            frameNo = frameNo.Replace("#", "_Fr").Replace("+", "p").Replace("-", "m");
            // The label comes from XposToFrameNo (x plus 1e-6 m), with #, + and - replaced.
            // Example: a label "#120+500" would become "_Fr120p500".
            return frameNo;
        }

        /// <summary>
        /// Convert the x-pos of a bulkhead to a frame number position
        /// </summary>
        /// <param name="xPos"></param>
        /// <returns></returns>
        public string XposToFrameNo(double xPos)
        {
            // X-position + extra distance (1 micron) in frame number
            return mToFrameNo(xPos + 0.000001);
        }

        /// <summary>
        /// Convert y-position of a transverse member to a name
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public string TransPositionToName(double position)
        {
            // Positions within 0.01 m of 0 are named _CL.
            string pos = "";
            if (Math.Abs(position) < 0.01)
            {
                pos = "_CL";
            }
            else
            {
                if (position > 0.0)
                {
                    pos = "_PO_";
                }
                else
                {
                    pos = "_SB_";
                }

                // Positive y is named _PO_ and negative _SB_, followed by |y| in whole millimetres
                // with halves rounded away from zero. Example: -7.2504 gives _SB_7250.
                int roundpos = (int)Math.Round(Math.Abs(position * 1.0e3), 0, MidpointRounding.AwayFromZero);
                pos += roundpos.ToString();
            }
            return pos;
        }

        /// <summary>
        /// Convert any vertical position into a name
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public string VerticalPositionToName(double position)
        {
            // Uses |z| in whole millimetres, so the sign is lost: -2.5 and 2.5 both give _Z_2500.
            return "_Z_" + ((int)Math.Round(Math.Abs(position * 1.0e3), 0, MidpointRounding.AwayFromZero)).ToString();
        }

        /// <summary>
        /// Get minx-, maxx-positions of transverse bulkheads in container caarriers
        /// (The purpose is to get processed while constructing the sets for other members)
        /// </summary>
        /// <param name="xmin"></param>
        /// <param name="xmax"></param>
        /// <param name="xmlPlatesArray"></param>
        /// <param name="xmlStiffenersArray"></param>
        public void GetContainerCarrierTransverseBulkheadMembers(List<double> xmin, List<double> xmax, 
                                                                List<List<PlatesType>> xmlPlatesArray, List<List<BeamsType>> xmlStiffenersArray)
        {
            // Returns early for other ship kinds or any null output list, leaving the lists
            // untouched.
            if (!IsContainerCarrier)
                return;

            // Check parameter
            if (xmin == null)
                return;
            if (xmax == null)
                return;
            if (xmlPlatesArray == null)
                return;
            if (xmlStiffenersArray == null)
                return;

            // a) Find compartments in inner bottom
            var xmlComps = new List<CompartmentType>();
            // Step a: centre compartments, where |max.y + min.y| < 1 m, that reach within 1 m of
            // the inner bottom and of the centreline deck at their mid x.
            var xmlPldOrBtms = new List<CompartmentType>();
            compCmd.GetXMLCompartments(xmlComps);
            foreach (CompartmentType xmlComp in xmlComps)
            {
                Trigonometry.Vector min = new Trigonometry.Vector(), max = new Trigonometry.Vector();
                compCmd.GetXMLCompartmentBoundingBox(xmlComp, min, max);
                // Compartments whose y-range is symmetric about the centreline within 1 m count as
                // centre compartments.
                if (Math.Abs(max.y + min.y) < 1.0) // Center compartments
                {
                    // Deck and inner bottom heights are taken at the compartment's mid x.
                    double zMaxDeck = crossSecCmd.GetCrossSectionDeckHeight((min.x + max.x) / 2, 0.0);
                    double zMinBotm = crossSecCmd.GetCrossSectionInnerBottomHeight((min.x + max.x) / 2);
                    // The compartment must reach from within 1 m of the inner bottom to within 1 m
                    // of the deck.
                    if (min.z < zMinBotm + 1 && max.z > zMaxDeck - 1)
                    {
                        xmlPldOrBtms.Add(xmlComp);
                    }
                }
            }

            // b) Find plates in those compartments
            foreach (CompartmentType xmlPldOrBtm in xmlPldOrBtms)
            {
                var plates = new List<PlatesType>();
                // Step b: internal plates of those compartments that are shorter than 10 m in x
                // each give a candidate range.
                FEMCommands_Compartments.GetXMLCompartmentInternalPlates(xmlPldOrBtm, plates);
                foreach (PlatesType xmlPlate in plates)
                {
                    Trigonometry.Vector min = new Trigonometry.Vector();
                    Trigonometry.Vector max = new Trigonometry.Vector();
                    plateCmd.GetXMLPlateBoundingBox(xmlPlate, min, max);
                    // Plates 10 m or longer in x are left out of the candidate ranges.
                    if (max.x - min.x < 10) // Less than 10 m long in x
                    {
                        xmin.Add(min.x);
                        xmax.Add(max.x);
                    }
                }
            }

            // c) Merge overlapping ranges
            for (int i = 0; i < xmin.Count - 1; i++)
            {
                // Step c: pairwise merge of ranges that overlap by more than 0.01 m after each is
                // padded by 0.01 m.
                for (int j = i + 1; j < xmin.Count; j++)
                {
                    // The padding lets ranges that touch or lie within about 0.02 m of each other
                    // merge.
                    var ov = GetOverlapLength(xmin[i] - 1.0e-2, xmax[i]+1.0e-2, xmin[j] - 1.0e-2, xmax[j] + 1.0e-2);
                    if (ov > 1.0e-2)
                    {
                        xmin[i] = Math.Min(xmin[i], xmin[j]);
                        xmax[i] = Math.Max(xmax[i], xmax[j]);
                        xmin.RemoveAt(j);
                        xmax.RemoveAt(j);
                        // After a merge j is set to i, so with the loop's increment the scan
                        // restarts right after i; the widened range may now overlap entries
                        // already passed. Example: [10, 10.5], [20, 20.4] and [10.4, 11] make the
                        // first range [10, 11].
                        j = i;
                    }
                }
            }

            // d) Add bulkheads representing bhd between bays
            var xmlBays = new List<CContainerBay>();
            // Step d: consecutive pairs in the bay list are checked for a gap of less than 3 m.
            compCmd.GetCSISContainerBays(xmlBays);
            // The last bay has no successor and is not checked.
            for (int i=0; i < xmlBays.Count-1; i++)
            {
                CContainerBay bay = xmlBays[i];
                CContainerBay bayn = xmlBays[i + 1];
                // The forward x of one bay and the aft x of the next bound the gap.
                var xb = FEMCommands_Compartments.GetCSISContainerBayXFwd(bay);
                var xa = FEMCommands_Compartments.GetCSISContainerBayXAft(bayn);
                if (xa - xb < 3.0) // Is this a lower hold (no bulkheads between bays or lower stool bhds)
                {
                    // Get mid of bulkhead
                    var xm = (xa + xb) / 2;

                    // Is there a transverse bhd crossing?
                    bool found = false;
                    // The gap's midpoint is tested against every saved range.
                    for (int j = 0; j < xmin.Count && !found; j++)
                    {
                        found = (xm > xmin[j] && xm < xmax[j]);
                    }

                    // No transverse bhd, add a fake one
                    if (!found)
                    {
                        // If no range covers the midpoint, the gap from xb to xa is added as a
                        // range of its own.
                        xmin.Add(xb);
                        xmax.Add(xa);
                    }
                }
            }

            // e) Find members inside cargo hold for saved bhds
            for(int j=0; j < xmin.Count; j++)
            {
                // Step e: each range is searched with a box ±0.01 m in x and unbounded in y and z.
                var spn = new Trigonometry.Vector(xmin[j] - 1.0e-2, double.MinValue, double.MinValue);
                var epn = new Trigonometry.Vector(xmax[j] + 1.0e-2, double.MaxValue, double.MaxValue);

                // Get plates inside (part of) the box
                var xmlPlates = new List<PlatesType>();
                plateCmd.GetXMLPlatesInsideBox(spn, epn, xmlPlates);

                var xmlPlatesfinal = new List<PlatesType>();
                // Each range gets one plate list, added even when empty, so the lists stay
                // index-aligned with xmin and xmax.
                xmlPlatesArray.Add(xmlPlatesfinal);
                foreach (PlatesType plate in xmlPlates)
                {
                    Trigonometry.Vector platenv = plateCmd.GetXMLPlateNormalVectorSP(plate);
                    // Only members whose start point lies in the cargo hold section are kept.
                    if (IsPointInsideCargoHoldSection(platenv)){
                        xmlPlatesfinal.Add(plate);
                    }
                }

                // Get stiffeners inside (part of) the box
                var xmlStiffeners = new List<BeamsType>();
                stiffCmd.GetXMLStiffenersInsideBox(spn, epn, xmlStiffeners);

                var xmlStiffenersFinal = new List<BeamsType>();
                // The stiffener list is added before filling, again keeping the indices aligned.
                xmlStiffenersArray.Add(xmlStiffenersFinal);
                foreach (BeamsType xmlStiffener in xmlStiffeners)
                {
                        Trigonometry.Vector stiffenersp = stiffCmd.GetXMLStiffenerNormalVectorSP(xmlStiffener);
                        if (IsPointInsideCargoHoldSection(stiffenersp))
                        {
                            xmlStiffenersFinal.Add(xmlStiffener);
                        }
                }
            }

            // f) Sort x-values
            for (int i = 0; i < xmin.Count - 1; i++)
            {
                // Step f: an exchange sort by xmin that swaps xmax and both member lists with it,
                // so all four lists stay aligned.
                for (int j = i + 1; j < xmin.Count; j++)
                {
                    // Swapping happens whenever a later minimum x is smaller.
                    if (xmin[j] < xmin[i])
                    {
                        var tminx = xmin[i];
                        var tmaxj = xmin[j];
                        var tmaxx = xmax[i];
                        var tmaxy = xmax[j];
                        var txi = xmlPlatesArray[i];
                        var txj = xmlPlatesArray[j];
                        var txsi = xmlStiffenersArray[i];
                        var txsj = xmlStiffenersArray[j];
                        xmin[i] = tmaxj;
                        xmin[j] = tminx;
                        xmax[i] = tmaxy;
                        xmax[j] = tmaxx;
                        xmlPlatesArray[i] = txj;
                        xmlPlatesArray[j] = txi;
                        xmlStiffenersArray[i] = txsj;
                        xmlStiffenersArray[j] = txsi;
                    }
                }
            }

        }

        /// <summary>
        /// Reset structure types for plates and stiffeners
        /// </summary>
        public void ResetStructureTypes()
        {
            // Plates
            var plates = new List<PlatesType>();
            // Every plate is set to 0, so the next SetStructureTypes classifies all of them again.
            // The cached ranges and _hglaSetsIgnore are kept.
            plateCmd.GetXMLPlatesAll(plates);
            foreach (PlatesType plate in plates)
            {
                FEMCommands_Plates.SetXMLPlateStructureType(plate, 0);
            }

            // Stiffeners
            var stiffeners = new List<BeamsType>();
            // Stiffeners are reset the same way.
            stiffCmd.GetXMLStiffenersAll(stiffeners);
            foreach (BeamsType beam in stiffeners)
            {
                FEMCommands_Stiffeners.SetXMLStiffenerStructureType(beam, 0);
            }
        }

        /// <summary>
        /// Get longitudinal bulkhead plate edge
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="xPos"></param>
        /// <param name="sp"></param>
        /// <param name="ep"></param>
        /// <returns></returns>
        public bool GetLongBhdPlateEdge(MSegment segment, double xPos, Trigonometry.Vector sp, Trigonometry.Vector ep)
        {
            // Check parameters
            if (segment == null)
                return false;
            if (sp == null)
                return false;
            if (ep == null)
                return false;

            // Both points start at xPos; y and z come from the segment ends.
            var spn = new Trigonometry.Vector(xPos, 0.0, 0.0);
            var epn = new Trigonometry.Vector(xPos, 0.0, 0.0);

            // Get segment start and end coordinates
            FEMCommands_CrossSections.GetCrossSectionSegmentSP(segment, ref spn.y, ref spn.z);
            // Reads straight into the vector fields by ref.
            FEMCommands_CrossSections.GetCrossSectionSegmentEP(segment, ref epn.y, ref epn.z);

            // Corrugated long. bhd?
            if (!FEMCommands_CrossSections.GetCrossSectionSegmentIsLongVertCorrBhd(segment))
            {
                // For a segment that is not a corrugated bulkhead, the segment ends at xPos are
                // returned.
                sp.copy(spn);
                ep.copy(epn);
                return true;
            }

            // For a corrugated bulkhead, the search box and the edge search below use the
            // corrugation height.
            double corrHeight = FEMCommands_CrossSections.GetCrossSectionSegmentCorrugationHeight(segment);

            // Find min and max tolorances

            Trigonometry.Vector min = new Trigonometry.Vector(xPos - 1.0e-2, spn.y - corrHeight / 2 - 0.5, Math.Min(spn.z, epn.z) + 1.0e-2);
            // The search box is ±0.01 m in x, ±(height / 2 + 0.5) m in y around the start y, and
            // between the segment ends in z shrunk by 0.01 m.
            Trigonometry.Vector max = new Trigonometry.Vector(xPos+ 1.0e-2, spn.y + corrHeight / 2 + 0.5, Math.Max(spn.z, epn.z) - 1.0e-2);

            // Get plates inside (part of) the box
            var xmlPlates = new List<PlatesType>();
            // Includes plates that lie only partly in the box.
            plateCmd.GetXMLPlatesInsideOrPartlyInsideBox(min, max, xmlPlates);

            // Find long. bulkhead plate type
            double sizemax = 0.0;
            // Picks the type-108 plate with the largest z extent; with none, the method returns
            // false.
            PlatesType platemax = null;
            foreach (var plate in xmlPlates)
            {
                if (FEMCommands_Plates.GetXMLPlateStructureType(plate) == 108)
                {
                    Trigonometry.Vector spb = new Trigonometry.Vector();
                    Trigonometry.Vector epb = new Trigonometry.Vector();
                    plateCmd.GetXMLPlateBoundingBox(plate, spb, epb);
                    if (epb.z - spb.z > sizemax)
                    {
                        sizemax = epb.z - spb.z;
                        platemax = plate;
                    }
                }
            }

            // Get plate edges for the one with the largest z-span
            if (platemax == null)
                return false;

            var cl1s = new List<Trigonometry.Vector>();
            var cl2s = new List<Trigonometry.Vector>();
            // Fills parallel lists of edge start and end points for that plate.
            plateCmd.GetXMLPlateEdges(platemax, cl1s, cl2s);

            // Check structure member (i.e plate) orientation (parallel with z-axis)
            var vectorZ = new Trigonometry.Vector(0, 0, 1);
            // Holds the smallest x–y distance found so far, starting from a large sentinel.
            double angleOut = 9.999e100;
            bool foundOut = false;
            // Among edges within 5 degrees of vertical, picks the one whose first point is nearest
            // the segment start in x and y.
            for (int i = 0; i < cl1s.Count; i++)
            {
                // Check orientation
                var member = Trigonometry.Vector.sub(cl2s[i], cl1s[i]);
                var angle = member.angle(vectorZ);
                if (angle > 90.0)
                    angle = 180.0 - angle;

                // Check distance
                if (angle < 5.0) // 5 is hardcoded value
                {
                    // The distance is measured in the x–y plane only.
                    var dist = Math.Sqrt(Math.Pow(spn.x - cl1s[i].x, 2) + Math.Pow(spn.y - cl1s[i].y, 2));
                    if (dist < angleOut)
                    {
                        foundOut = true;
                        angleOut = dist;
                        // The output takes the edge's x and y and keeps the segment's own z
                        // values.
                        sp.init(cl1s[i].x, cl1s[i].y, spn.z);
                        ep.init(cl2s[i].x, cl2s[i].y, epn.z);
                    }
                }
            }

            // False when no edge passes the angle test.
            return foundOut;
        }

        public List<int> GetHglaStructureTypes()
        {
            // Returns the internal list itself, so changes made by a caller also change the HGLA
            // sets built later.
            return _hglaStructureTypes;
        }
    }
}
