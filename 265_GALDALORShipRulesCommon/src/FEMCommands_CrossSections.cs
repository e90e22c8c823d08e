/*
 * Finds the hull cross section that applies at a longitudinal position and derives geometry,
 * segment sets filtered by structure type, segment chains and section properties from it.
 * Positions are passed in metres, and model coordinates are divided by 1000 before they are
 * compared. GetCrossSectionAtX and GetScantlingsAtX each build a cache of parallel lists on their
 * first call: cross sections together with aft and forward bounds, taken from frame-numbered
 * extents or from fallbacks. Every method that takes a single position goes through one of these
 * two caches. Segment filtering converts integer structure-type codes to and from the two-level
 * position enums. Most geometric queries are forwarded to CrossSectionUtils, with the ship's main
 * dimensions added where the helper needs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GRAPI;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.ShipRules.Common
{
    #region Cross sections

    public class FEMCommands_CrossSections : FEMCommands_Parent
    {
        /// <summary>
        /// _crossSections, _crossSectionsAftX and _crossSectionsFwdX are parallel lists: entry i of
        /// each describes one extent's first cross section and that extent's aft and forward bounds
        /// in metres. They stay null until GetCrossSectionAtX fills them, and every later lookup by
        /// this instance reuses them.
        /// </summary>
        protected List<MCrossSection> _crossSections;
        protected List<double> _crossSectionsAftX;
        protected List<double> _crossSectionsFwdX;
        /// <summary>
        /// Parallel scantling cache filled by GetScantlingsAtX. Unlike the cross-section cache, it
        /// lists every cross section of each extent. The same cross section can appear at several
        /// indices, once for each frame-numbered extent of its own.
        /// </summary>
        protected List<MCrossSection> _scantlings;
        protected List<double> _scantlingsAftX;
        protected List<double> _scantlingsFwdX;
        
        /// <summary>
        /// Starts with all six caches null, so the first position lookup builds them from the
        /// cross-section component as it is at that time.
        /// </summary>
        public FEMCommands_CrossSections(CsisShip csisShip)
            : base(csisShip)
        {
            _crossSections = null;
            _crossSectionsAftX = null;
            _crossSectionsFwdX = null;
            _scantlings = null;
            _scantlingsAftX = null;
            _scantlingsFwdX = null;
        }

        /// <summary>
        /// Builds on the same ship as an existing command and passes that command to Initialize
        /// before the caches are reset. Whatever Initialize leaves in the six cache fields is
        /// therefore discarded and rebuilt on first use.
        /// </summary>
        public FEMCommands_CrossSections(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            Initialize(command);
            _crossSections = null;
            _crossSectionsAftX = null;
            _crossSectionsFwdX = null;
            _scantlings = null;
            _scantlingsAftX = null;
            _scantlingsFwdX = null;
        }

        /// <summary>
        /// Converts a numeric structure-type code into the two-level position enums used on
        /// cross-section segments. Each 1xx code listed here sets only a level-1 position and
        /// leaves level 2 Undefined. Each 2xx code listed sets only a level-2 position and leaves
        /// level 1 Undefined. A code with no case, such as 160 or 999, leaves both outputs at the
        /// enums' numeric zero, and GetCrossSectionSegments then passes those zeros on as its
        /// filter.
        /// </summary>
        public static void GetCrossSectionSegmentPositionsFromStructureType(int structureType, out MEnumLevel1 level1Position, out MEnumLevel2 level2Position)
        {
            // Out parameters must be assigned before the switch; these zeros are what an unlisted
            // code returns.
            level1Position = 0;
            level2Position = 0;

            switch (structureType)
            {
                case 143:   // Bottom shell
                            level1Position = MEnumLevel1.FloraStandard_BottomShell;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 104:   // Inner Bottom
                            level1Position = MEnumLevel1.FloraStandard_InnerBottom;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 118:   // Hopper side tank side shell
                            level1Position = MEnumLevel1.FloraStandard_HopperSide;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 145:   // Hopper side tank top plate
                            level1Position = MEnumLevel1.FloraStandard_HopperTop;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 120:   // Inner shell
                            level1Position = MEnumLevel1.FloraStandard_InnerSide;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 121:   // Side shell
                            level1Position = MEnumLevel1.FloraStandard_SideShell;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 101:   // Strength deck
                            level1Position = MEnumLevel1.FloraStandard_StrengthDeck;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 147:   // Topside tank top plate
                            level1Position = MEnumLevel1.FloraStandard_TopsideTop;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 146:   // Topside tank under-deck plate
                            level1Position = MEnumLevel1.FloraStandard_TopsideDeck;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 124:   // Upper deck
                            level1Position = MEnumLevel1.FloraStandard_UpperDeck;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 111:   // Double bottom center girder
                            level1Position = MEnumLevel1.FloraStandard_DoubleBottomCenterGirder;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 123:   // Double bottom side girder
                            level1Position = MEnumLevel1.FloraStandard_DoubleBottomSideGirder;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                // Code 110 maps to the double-bottom transverse position. The reverse mapping also
                // yields 110 for the seat-area-of-tanktops position, so that position does not
                // survive a round trip through the code.
                case 110:   // Double bottom
                            level1Position = MEnumLevel1.FloraStandard_DoubleBottomPartTransverse;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 113:   // In-plane CL longi bulkhead
                            level1Position = MEnumLevel1.FloraStandard_CLLongiBhdTransverse;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 112:   // Side longi bulkhead
                            level1Position = MEnumLevel1.FloraStandard_SideLongiBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 108:   // Transverse bulkhead
                            level1Position = MEnumLevel1.FloraStandard_TransverseBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 125:   // Hopper tank center girder
                            level1Position = MEnumLevel1.FloraStandard_HopperTankCenterGirder;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 127:   // Hopper tank longi bulkhead
                            level1Position = MEnumLevel1.FloraStandard_HopperTankSideLongiBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 129:   // Hopper tank side girder
                            level1Position = MEnumLevel1.FloraStandard_HopperTankSideGirder;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 130:   // Hopper tank transverse bulkhead lower outboard
                            level1Position = MEnumLevel1.FloraStandard_HopperTankTransverseBhdOutboard;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 109:   // Hopper tank transverse bulkhead
                            level1Position = MEnumLevel1.FloraStandard_HopperTankTransverseBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 144:   // Hopper tank lower slope plate
                            level1Position = MEnumLevel1.FloraStandard_HopperTankSlope;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 122:   // Hopper tank side shell lower
                            level1Position = MEnumLevel1.FloraStandard_HopperSideLower;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 106:   // Topside tank outboard transverse bulkhead, lower outboard (inboard cofferdam side lower)
                            level1Position = MEnumLevel1.FloraStandard_TopsideTankOutboardTransverseBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 105:   // Topside tank transverse bulkhead
                            level1Position = MEnumLevel1.FloraStandard_TopsideTankTransverseBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 107:   // Topside tank longi bulkhead
                            level1Position = MEnumLevel1.FloraStandard_TopsideTankLongiBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 148:   // Topside tank lower deck plate
                            level1Position = MEnumLevel1.FloraStandard_TopsideTankLowerDeck;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 114:   // Hatch end beam
                            level1Position = MEnumLevel1.FloraStandard_HatchEndBeam;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 115:   // Hatch coaming plate
                            level1Position = MEnumLevel1.FloraStandard_HatchCoamingPlate;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 116:   // Hatch coaming brackets
                            level1Position = MEnumLevel1.FloraStandard_HatchCoamingBrackets;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 117:   // Hatch cover top plates
                            level1Position = MEnumLevel1.FloraStandard_HatchCoverTopPlate;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 126:   // Upper deck girder
                            level1Position = MEnumLevel1.FloraStandard_UpperDeckGirder;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 128:   // Upper deck side girder
                            level1Position = MEnumLevel1.FloraStandard_UpperDeckSideGirder;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 131:   // Upper deck transverse bulkhead
                            level1Position = MEnumLevel1.FloraStandard_UpperDeckTransverseBhd;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 132:   // Upper deck side shell
                            level1Position = MEnumLevel1.FloraStandard_UpperDeckSideShell;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                case 119:   // Topside tank top
                            level1Position = MEnumLevel1.FloraStandard_TopsideTankTop;
                            level2Position = MEnumLevel2.Undefined;
                            break;

                // From here on, the codes describe level-2 members, so level 1 is Undefined and
                // only level 2 carries the position.
                case 208:   // Deck transverse stool and girder
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_StoolDeckTrans;
                            break;

                case 207:   // Inner bottom longitudinal stool and girder
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_StoolInnerBotLong;
                            break;

                case 201:   // Girder
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_Girder;
                            break;

                case 205:   // Non-tight transverse bulkhead
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_NonTightTransverseBhd;
                            break;

                case 206:   // Transverse web
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_TransverseWeb;
                            break;

                case 202:   // Longi bulkhead and longitudinal
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_LongiBhd;
                            break;

                case 204:   // Hori girder and longitudinal
                            level1Position = MEnumLevel1.Undefined;
                            level2Position = MEnumLevel2.FloraStandard_HoriGirder;
                            break;
            }
        }

        /// <summary>
        /// Reverse of GetCrossSectionSegmentPositionsFromStructureType. The level-2 position is
        /// checked first, and the level-1 position is consulted only when level 2 is Undefined.
        /// Example: (BottomShell, Undefined) gives 143, and 143 maps back to the same pair. Any
        /// level-1 value paired with Girder gives 201, because level 2 wins.
        /// </summary>
        public static int GetCrossSectionSegmentStructureTypeFromPositions(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            // This starting value of 0 is the result whenever no case matches, including level-2
            // values that the outer switch does not list at all.
            int structureType = 0;

            switch (level2Position)
            {
                case MEnumLevel2.FloraStandard_StoolDeckTrans:
                    structureType = 208;
                    break;

                case MEnumLevel2.FloraStandard_StoolInnerBotLong:
                    structureType = 207;
                    break;

                // The girder and horizontal-stringer positions share code 201, but 201 converts
                // back to the girder position only.
                case MEnumLevel2.FloraStandard_Girder:
                case MEnumLevel2.FloraStandard_HorizontalStringer:
                    structureType = 201;
                    break;

                case MEnumLevel2.FloraStandard_NonTightTransverseBhd:
                    structureType = 205;
                    break;

                case MEnumLevel2.FloraStandard_TransverseWeb:
                    structureType = 206;
                    break;

                case MEnumLevel2.FloraStandard_LongiBhd:
                    structureType = 202;
                    break;

                case MEnumLevel2.FloraStandard_HoriGirder:
                    structureType = 204;
                    break;

                // These level-2 positions are explicitly given code 0, the same value as an
                // unrecognised position. A structure-type filter therefore cannot tell them apart
                // from unknown segments.
                case MEnumLevel2.FloraStandard_HemisphericalDome:
                case MEnumLevel2.FloraStandard_InnerTankShellOfSphericalType:
                case MEnumLevel2.FloraStandard_SecondaryBarrier:
                case MEnumLevel2.FloraStandard_Membrane:
                    structureType = 0;
                    break;

                // Only segments with no level-2 position are classified by their level-1 position.
                case MEnumLevel2.Undefined: // No Level2
                    switch (level1Position)
                    {
                        case MEnumLevel1.FloraStandard_BottomShell:
                            structureType = 143;
                            break;

                        case MEnumLevel1.FloraStandard_InnerBottom:
                            structureType = 104;
                            break;

                        case MEnumLevel1.FloraStandard_HopperSide:
                            structureType = 118;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTop:
                            structureType = 145;
                            break;

                        case MEnumLevel1.FloraStandard_SeatAreaOfTanktops:
                            structureType = 110;
                            break;

                        case MEnumLevel1.FloraStandard_InnerSide:
                            structureType = 120;
                            break;

                        case MEnumLevel1.FloraStandard_SideShell:
                            structureType = 121;
                            break;

                        case MEnumLevel1.FloraStandard_StrengthDeck:
                            structureType = 101;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideTop:
                            structureType = 147;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideDeck:
                            structureType = 146;
                            break;

                        case MEnumLevel1.FloraStandard_UpperDeck:
                            structureType = 124;
                            break;

                        case MEnumLevel1.FloraStandard_DoubleBottomCenterGirder:
                            structureType = 111;
                            break;

                        case MEnumLevel1.FloraStandard_DoubleBottomSideGirder:
                            structureType = 123;
                            break;

                        case MEnumLevel1.FloraStandard_DoubleBottomPartTransverse:
                            structureType = 110;
                            break;

                        case MEnumLevel1.FloraStandard_CLLongiBhdTransverse:
                            structureType = 113;
                            break;

                        case MEnumLevel1.FloraStandard_SideLongiBhd:
                            structureType = 112;
                            break;

                        case MEnumLevel1.FloraStandard_TransverseBhd:
                            structureType = 108;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTankCenterGirder:
                            structureType = 125;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTankSideLongiBhd:
                            structureType = 127;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTankSideGirder:
                            structureType = 129;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTankTransverseBhdOutboard:
                            structureType = 130;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTankTransverseBhd:
                            structureType = 109;
                            break;

                        case MEnumLevel1.FloraStandard_HopperTankSlope:
                            structureType = 144;
                            break;

                        case MEnumLevel1.FloraStandard_HopperSideLower:
                            structureType = 122;
                            break;

                        case MEnumLevel1.FloraStandard_InnerBottomOrHopper:
                            structureType = 101;
                            break;

                        // Code 160 has no case in the forward mapping. A hopper corner plate
                        // therefore yields 160 here, but 160 does not lead back to any position
                        // pair.
                        case MEnumLevel1.FloraStandard_HopperCornerPlate:
                            structureType = 160;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideTankOutboardTransverseBhd:
                            structureType = 106;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideTankTransverseBhd:
                            structureType = 105;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideTankLongiBhd:
                            structureType = 107;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideTankLowerDeck:
                            structureType = 148;
                            break;

                        case MEnumLevel1.FloraStandard_HatchEndBeam:
                            structureType = 114;
                            break;

                        case MEnumLevel1.FloraStandard_HatchCoamingPlate:
                            structureType = 115;
                            break;

                        case MEnumLevel1.FloraStandard_HatchCoamingBrackets:
                            structureType = 116;
                            break;

                        case MEnumLevel1.FloraStandard_HatchCoverTopPlate:
                            structureType = 117;
                            break;

                        case MEnumLevel1.FloraStandard_UpperDeckGirder:
                            structureType = 126;
                            break;

                        case MEnumLevel1.FloraStandard_UpperDeckSideGirder:
                            structureType = 128;
                            break;

                        case MEnumLevel1.FloraStandard_UpperDeckTransverseBhd:
                            structureType = 131;
                            break;

                        case MEnumLevel1.FloraStandard_UpperDeckSideShell:
                            structureType = 132;
                            break;

                        case MEnumLevel1.FloraStandard_TopsideTankTop:
                            structureType = 119;
                            break;

                        // Openings, cross ties, lugs and similar double-bottom details fall to
                        // code 0, as does any level-1 value not listed above.
                        case MEnumLevel1.FloraStandard_DoubleBottomCrossTie:
                        case MEnumLevel1.FloraStandard_DoubleBottomAccessHole:
                        case MEnumLevel1.FloraStandard_DoubleBottomGuideLug:
                        case MEnumLevel1.FloraStandard_DoubleBottomManhole:
                        case MEnumLevel1.FloraStandard_DoubleBottomFloorAccessHole:
                        case MEnumLevel1.FloraStandard_DoubleBottomFloorCrossTie:
                        case MEnumLevel1.FloraStandard_DoubleBottomFloorManhole:
                        case MEnumLevel1.FloraStandard_DoubleBottomFloorDrainageHole:
                        case MEnumLevel1.FloraStandard_DoubleBottomFloorWeldingHole:
                        case MEnumLevel1.FloraStandard_DoubleBottomFloorConnectPillar:
                        default:
                            structureType = 0;
                            break;
                    }
                    break;
            }

            return structureType;
        }

        /// <summary>
        /// Appends the first cross section of every extent that has at least one, without clearing
        /// the list first; later cross sections of the same extent are ignored. A null list or a
        /// missing cross-section component leaves the list untouched.
        /// </summary>
        public void GetCrossSections(List<MCrossSection> crossSections)
        {
            if (crossSections == null)
            {
                return;
            }

            // Read once into a local, so the null check and the loop use the same component
            // instance.
            CrossSectionComponent crossSectionComponent = CrossSectionComponent;
            if (crossSectionComponent == null)
            {
                return;
            }

            foreach (MCrossSectionExtent crossSectionExtent in crossSectionComponent.CrossSectionExtents)
            {
                if (crossSectionExtent.CrossSections.Count > 0)
                {
                    // Only index 0 is taken, matching the cache in GetCrossSectionAtX, where the
                    // first section also represents the whole extent.
                    crossSections.Add(crossSectionExtent.CrossSections[0]);
                }
            }
        }

        /// <summary>
        /// Filters the first-per-extent cross sections to those whose XPos divided by 1000 lies
        /// within [xAft, xFwd], widened by 0.001 at each end. Example: xAft 10, xFwd 20 and XPos
        /// 20000.5 give 20.0005, which passes because it is below 20.001.
        /// </summary>
        public void GetCrossSections(double xAft, double xFwd, List<MCrossSection> crossSections)
        {
            if (crossSections == null)
            {
                return;
            }

            List<MCrossSection> all = new List<MCrossSection>();
            GetCrossSections(all);
            foreach (MCrossSection crossSection in all)
            {
                if ((crossSection.XPos / 1000.0 > (xAft - 0.001)) && (crossSection.XPos / 1000.0 < (xFwd + 0.001)))
                {
                    crossSections.Add(crossSection);
                }
            }
        }

        /// <summary>
        /// Returns the cross section that governs position x. The first containing cached range
        /// (with 0.001 slack) wins. If no range contains x, the result is the nearest cached
        /// section by distance to its nearer end. When withinCompartmentBoundingBox has both X
        /// limits, the nearest section whose whole range lies inside that box is preferred. Returns
        /// null when there is no component or no usable extent.
        /// </summary>
        public MCrossSection GetCrossSectionAtX(double x, CBoundingBox withinCompartmentBoundingBox = null)
        {
            CrossSectionComponent crossSectionComponent = CrossSectionComponent;
            if (crossSectionComponent == null)
            {
                return null;
            }

            // The cache is built only on the first call after construction, from the component as
            // it is at that moment, and is searched on every later call.
            if (_crossSections == null)
            {
                _crossSections = new List<MCrossSection>();
                _crossSectionsAftX = new List<double>();
                _crossSectionsFwdX = new List<double>();
                for (int i = 0; i < crossSectionComponent.CrossSectionExtents.Count; ++i)
                {
                    MCrossSectionExtent crossSectionAndExtent = crossSectionComponent.CrossSectionExtents[i];
                    // Null extents are skipped, as are extents without an Extent object or without
                    // cross sections. Cache indices therefore need not match CrossSectionExtents
                    // indices.
                    if ((crossSectionAndExtent == null) || (crossSectionAndExtent.Extent == null) || (crossSectionAndExtent.CrossSections == null) || (crossSectionAndExtent.CrossSections.Count <= 0))
                    {
                        continue;
                    }

                    // Only the first cross section of each extent enters this cache; the other
                    // cross sections are reachable only through GetScantlingsAtX.
                    MCrossSection crossSection = crossSectionAndExtent.CrossSections[0];
                    if (crossSection == null)
                    {
                        continue;
                    }

                    // GetExtent converts the extent's frame numbers into bounds, or falls back to
                    // frame-table or XPos-based bounds. The three Add calls below must stay
                    // together to keep the parallel lists aligned.
                    double aftX, fwdX;
                    GetExtent(crossSectionAndExtent, out aftX, out fwdX);
                    _crossSections.Add(crossSection);
                    _crossSectionsAftX.Add(aftX);
                    _crossSectionsFwdX.Add(fwdX);
                }
            }

            MCrossSection returnCrossSection = null;
            MCrossSection nearestCrossSectionAll = null;
            MCrossSection nearestCrossSectionWithin = null;
            double lastBestGap = double.MaxValue;
            double lastBestGapWithin = double.MaxValue;
            // The loop stops at the first containing range, so when ranges overlap, the earlier
            // cache entry is returned.
            for (int i = 0; (i < _crossSections.Count) && (returnCrossSection == null); ++i)
            {
                double aftX = _crossSectionsAftX[i];
                double fwdX = _crossSectionsFwdX[i];
                // Containment uses 0.001 slack on both ends, so an x exactly on a boundary shared
                // by two adjacent ranges matches the earlier of the two.
                if ((x > (aftX - 0.001)) && (x < (fwdX + 0.001)))
                {
                    returnCrossSection = _crossSections[i];
                }
                else
                {
                    // The gap is the distance to the nearer end of the range. Example: ranges [0,
                    // 10] and [20, 30] with x = 12 give gaps 2 and 8, so the first range is
                    // nearest. At x = 15 both gaps are 5, and the strict comparison keeps the
                    // first.
                    double gap = Math.Min(Math.Abs(x - aftX), Math.Abs(x - fwdX));
                    if (gap < lastBestGap)
                    {
                        lastBestGap = gap;
                        nearestCrossSectionAll = _crossSections[i];
                    }

                    // A section counts as inside the compartment only if its whole range lies
                    // between the box's X limits, divided by 1000 and with 0.001 slack. A box
                    // missing either limit is ignored, and only the overall nearest section is
                    // then used.
                    if ((withinCompartmentBoundingBox != null) &&
                        (!withinCompartmentBoundingBox.IsmBBoxMinXNull() && !withinCompartmentBoundingBox.IsmBBoxMaxXNull()) &&
                        (aftX > (withinCompartmentBoundingBox.mBBoxMinX / 1000.0) - 0.001) &&
                        (fwdX < (withinCompartmentBoundingBox.mBBoxMaxX / 1000.0) + 0.001))
                    {
                        if (gap < lastBestGapWithin)
                        {
                            lastBestGapWithin = gap;
                            nearestCrossSectionWithin = _crossSections[i];
                        }
                    }
                }
            }

            // Fallback order is the nearest section inside the compartment, then the nearest of
            // all. With an empty cache both are null, and so is the result.
            if (returnCrossSection == null)
            {
                if (nearestCrossSectionWithin != null)
                {
                    returnCrossSection = nearestCrossSectionWithin;
                }
                else
                {
                    returnCrossSection = nearestCrossSectionAll;
                }
            }

            return returnCrossSection;
        }

        /// <summary>
        /// Runs the same search as GetCrossSectionAtX without the compartment preference, over a
        /// separate cache that holds every cross section of each extent. A cross section with its
        /// own frame-numbered extents gets one entry per such extent. Position x is therefore
        /// matched against the section's own ranges rather than only the enclosing extent's range.
        /// </summary>
        public MCrossSection GetScantlingsAtX(double x)
        {
            CrossSectionComponent crossSectionComponent = CrossSectionComponent;
            if (crossSectionComponent == null)
            {
                return null;
            }

            if (_scantlings == null)
            {
                _scantlings = new List<MCrossSection>();
                _scantlingsAftX = new List<double>();
                _scantlingsFwdX = new List<double>();
                for (int i = 0; i < crossSectionComponent.CrossSectionExtents.Count; ++i)
                {
                    MCrossSectionExtent crossSectionExtent = crossSectionComponent.CrossSectionExtents[i];
                    if ((crossSectionExtent == null) || (crossSectionExtent.Extent == null) || (crossSectionExtent.CrossSections == null) || (crossSectionExtent.CrossSections.Count <= 0))
                    {
                        continue;
                    }

                    double aftX, fwdX;
                    GetExtent(crossSectionExtent, out aftX, out fwdX);
                    // Each cross section is added under one of three rules. Each own extent that
                    // has frame numbers adds an entry with its own range. An own extent without
                    // frame numbers adds the enclosing range once. A section with no own extents
                    // gets the enclosing range.
                    foreach (MCrossSection crossSection in crossSectionExtent.CrossSections)
                    {
                        if (crossSection == null)
                        {
                            continue;
                        }

                        if ((crossSection.Extents != null) && (crossSection.Extents.Count > 0))
                        {
                            foreach (MExtent crossSectionExtentOther in crossSection.Extents)
                            {
                                double aftXOther, fwdXOther;
                                // Own extents are processed in order. An own extent without frame
                                // numbers falls back to the enclosing range only if the section is
                                // not yet listed, so the fallback is skipped when an earlier own
                                // extent already added the section.
                                if (GetExtent(crossSectionExtentOther, out aftXOther, out fwdXOther))
                                {
                                    _scantlings.Add(crossSection);
                                    _scantlingsAftX.Add(aftXOther);
                                    _scantlingsFwdX.Add(fwdXOther);
                                }
                                else if (!_scantlings.Contains(crossSection))
                                {
                                    _scantlings.Add(crossSection);
                                    _scantlingsAftX.Add(aftX);
                                    _scantlingsFwdX.Add(fwdX);
                                }
                            }
                        }
                        else
                        {
                            // A section without own extents is added unconditionally with the
                            // enclosing extent's range.
                            _scantlings.Add(crossSection);
                            _scantlingsAftX.Add(aftX);
                            _scantlingsFwdX.Add(fwdX);
                        }
                    }
                }
            }

            MCrossSection returnCrossSection = null;
            MCrossSection nearestCrossSectionAll = null;
            double lastBestGap = double.MaxValue;
            // The first containing range wins; otherwise the nearest range end decides, with ties
            // going to the earlier entry, as in GetCrossSectionAtX.
            for (int i = 0; (i < _scantlings.Count) && (returnCrossSection == null); ++i)
            {
                double aftX = _scantlingsAftX[i];
                double fwdX = _scantlingsFwdX[i];
                if ((x > (aftX - 0.001)) && (x < (fwdX + 0.001)))
                {
                    returnCrossSection = _scantlings[i];
                }
                else
                {
                    double gap = Math.Min(Math.Abs(x - aftX), Math.Abs(x - fwdX));
                    if (gap < lastBestGap)
                    {
                        lastBestGap = gap;
                        nearestCrossSectionAll = _scantlings[i];
                    }
                }
            }

            if (returnCrossSection == null)
            {
                returnCrossSection = nearestCrossSectionAll;
            }

            return returnCrossSection;
        }

        /// <summary>
        /// Produces aft and forward bounds for an extent. Frame numbers on the Extent are tried
        /// first. Failing that, the frame positions aft and forward of the first cross section's
        /// XPos are used, each pulled inwards by 0.01. If the frame table gives nothing, a window
        /// of 1.0 either side of XPos/1000 is used; for example, XPos 50000 gives [49, 51]. An
        /// extent with no cross sections and no frame numbers ends as [0, 0].
        /// </summary>
        private void GetExtent(MCrossSectionExtent crossSectionExtent, out double aftX, out double fwdX)
        {
            aftX = 0.0;
            fwdX = 0.0;
            if (crossSectionExtent == null)
            {
                return;
            }

            if (!GetExtent(crossSectionExtent.Extent, out aftX, out fwdX))
            {
                if (crossSectionExtent.CrossSections.Count > 0)
                {
                    // The frame table is queried with the undivided XPos, and its two results are
                    // divided by 1000 below, so it works in the same units as XPos.
                    if (ShipHM.FrameTable.GetFramePosAftAndFwdOfPos(crossSectionExtent.CrossSections[0].XPos, out aftX, out fwdX))
                    {
                        aftX = (aftX / 1000.0) + 0.01; // JA when CSIS file written, 0.001 is subtracted in Tiffin
                        fwdX = (fwdX / 1000.0) - 0.01; // FA when CSIS file written, 0.001 is added in Tiffin
                    }
                    else
                    {
                        aftX = crossSectionExtent.CrossSections[0].XPos / 1000.0 - 1.0;
                        fwdX = crossSectionExtent.CrossSections[0].XPos / 1000.0 + 1.0;
                    }
                }
            }
        }

        /// <summary>
        /// Reads both frame numbers through FrameNoTom and orders them, so an extent written
        /// forward-to-aft still gives aftX &lt;= fwdX. Returns false, with both outputs 0, when the
        /// extent is null or either frame number is null or empty. The caller uses that result to
        /// choose a fallback range.
        /// </summary>
        private bool GetExtent(MExtent extent, out double aftX, out double fwdX)
        {
            aftX = 0.0;
            fwdX = 0.0;

            if ((extent != null) && !string.IsNullOrEmpty(extent.FromFrameNo) && !string.IsNullOrEmpty(extent.ToFrameNo))
            {
                double x1 = FrameNoTom(extent.FromFrameNo);
                double x2 = FrameNoTom(extent.ToFrameNo);
                aftX = Math.Min(x1, x2);
                fwdX = Math.Max(x1, x2);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Merges the Y/Z extents of all first-per-extent cross sections between xAft and xFwd into
        /// one box. The ±1,000,000 starting values let the first section set the box. A symmetric
        /// section's Y range is mirrored about the centreline: half extents from minY 0 to maxY
        /// 16000 give -16 to 16. With no sections in range, all four outputs are 0.
        /// </summary>
        public void GetCrossSectionsBoundingBoxYZ(double xAft, double xFwd, out double minY, out double minZ, out double maxY, out double maxZ)
        {
            minY = 1000000.0;
            minZ = 1000000.0;
            maxY = -1000000.0;
            maxZ = -1000000.0;

            List<MCrossSection> crossSections = new List<MCrossSection>();
            GetCrossSections(xAft, xFwd, crossSections);
            if (crossSections.Count > 0)
            {
                foreach (MCrossSection cs in crossSections)
                {
                    // FindMinMax fills this fresh MMinMax for one section; each of its values is
                    // divided by 1000 below to match the scale of the outputs.
                    MMinMax extents = new MMinMax();
                    cs.FindMinMax(ref extents);
                    if (cs.IsSymmetric)
                    {
                        minY = Math.Min(minY, Math.Min(extents.minY, -extents.maxY) / 1000.0);
                        minZ = Math.Min(minZ, extents.minZ / 1000.0);
                        maxY = Math.Max(maxY, Math.Max(extents.maxY, -extents.minY) / 1000.0);
                        maxZ = Math.Max(maxZ, extents.maxZ / 1000.0);
                    }
                    else
                    {
                        minY = Math.Min(minY, extents.minY / 1000.0);
                        minZ = Math.Min(minZ, extents.minZ / 1000.0);
                        maxY = Math.Max(maxY, extents.maxY / 1000.0);
                        maxZ = Math.Max(maxZ, extents.maxZ / 1000.0);
                    }
                }
            }
            else
            {
                minY = 0.0;
                minZ = 0.0;
                maxY = 0.0;
                maxZ = 0.0;
            }
        }

        /// <summary>The end points (x, y, z in m) of the segments of the cross section at x; empty when none stands there.</summary>
        public List<Vector> GetCrossSectionHullProfilePoints(double x)
        {
            // Starts empty, so a position without a cross section returns an empty list rather
            // than null.
            var points = new List<Vector>();
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
                return points;
            var segments = new List<MSegment>();
            GetCrossSectionSegments(crossSection, segments);
            // Each segment contributes two consecutive points, start then end, all at the
            // requested x. A point shared by adjoining segments appears once for each of those
            // segments.
            foreach (MSegment segment in segments)
            {
                double y1 = 0, z1 = 0, y2 = 0, z2 = 0;
                GetCrossSectionSegmentSP(segment, ref y1, ref z1);
                GetCrossSectionSegmentEP(segment, ref y2, ref z2);
                points.Add(new Vector(x, y1, z1));
                points.Add(new Vector(x, y2, z2));
            }
            return points;
        }

        /// <summary>
        /// Collects every segment of the cross section through CrossSectionUtils, with no
        /// structure-type filter.
        /// </summary>
        public static void GetCrossSectionSegments(MCrossSection crossSection, List<MSegment> segments)
        {
            CrossSectionUtils.GetCrossSectionSegments(crossSection, segments);
        }

        /// <summary>
        /// Restricts the segments to one structure-type code by first converting the code into
        /// level-1 and level-2 positions. An unlisted code becomes the enums' zero values, and
        /// CrossSectionUtils decides what those match. A null cross section or null list returns
        /// without change.
        /// </summary>
        public static void GetCrossSectionSegments(MCrossSection crossSection, int structureType, List<MSegment> segments)
        {
            if (crossSection == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            MEnumLevel1 level1Position;
            MEnumLevel2 level2Position;
            GetCrossSectionSegmentPositionsFromStructureType(structureType, out level1Position, out level2Position);
            CrossSectionUtils.GetCrossSectionSegments(crossSection, level1Position, level2Position, segments);
        }

        /// <summary>
        /// Lists the segments meeting at a node whose structure type equals the requested code,
        /// leaving out excludeSegment, which is compared by reference. With structureType 0, every
        /// segment whose positions have no code is included.
        /// </summary>
        public static void GetCrossSectionSegments(MNode node, int structureType, MSegment excludeSegment, List<MSegment> segments)
        {
            if (node == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            foreach (MSegment segment in node.Segments)
            {
                if ((segment != excludeSegment) && (GetCrossSectionSegmentStructureType(segment) == structureType))
                {
                    segments.Add(segment);
                }
            }
        }

        /// <summary>
        /// Collects the segments that take part as longitudinal members of the section. Level-2
        /// longitudinal bulkheads, horizontal girders, stools, domes, barriers and membranes are
        /// dropped. So are level-1 hatch coamings, several upper-deck and hopper-tank parts, and
        /// double-bottom ties, lugs and drainage holes. Curved segments, those with a radius above
        /// zero, are appended after all straight ones.
        /// </summary>
        public static void GetCrossSectionSegmentsLongitudinal(MCrossSection crossSection, List<MSegment> segments)
        {
            if (crossSection == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            // segmentsOther receives every segment. Filtering happens below, and the results are
            // appended to the caller's list, which is not cleared.
            List<MSegment> segmentsOther = new List<MSegment>();
            GetCrossSectionSegments(crossSection, segmentsOther);
            List<MSegment> segmentsNotOnShell = new List<MSegment>();

            foreach (MSegment segment in segmentsOther)
            {
                MEnumLevel1 level1Position = segment.Level1Position;
                MEnumLevel2 level2Position = segment.Level2Position;

                bool include = true;
                if ((level2Position == MEnumLevel2.FloraStandard_LongiBhd) ||
                    (level2Position == MEnumLevel2.FloraStandard_HemisphericalDome) ||
                    (level2Position == MEnumLevel2.FloraStandard_HoriGirder) ||
                    (level2Position == MEnumLevel2.FloraStandard_StoolInnerBotLong) ||
                    (level2Position == MEnumLevel2.FloraStandard_StoolDeckTrans) ||
                    (level2Position == MEnumLevel2.FloraStandard_InnerTankShellOfSphericalType) ||
                    (level2Position == MEnumLevel2.FloraStandard_SecondaryBarrier) ||
                    (level2Position == MEnumLevel2.FloraStandard_Membrane))
                {
                    include = false;
                }

                if (include)
                {
                    if ((level1Position == MEnumLevel1.FloraStandard_HatchCoamingPlate) ||
                        (level1Position == MEnumLevel1.FloraStandard_HatchCoamingBrackets) ||
                        (level1Position == MEnumLevel1.FloraStandard_UpperDeck) ||
                        (level1Position == MEnumLevel1.FloraStandard_HopperTankSideLongiBhd) ||
                        (level1Position == MEnumLevel1.FloraStandard_UpperDeckSideGirder) ||
                        (level1Position == MEnumLevel1.FloraStandard_HopperTankTransverseBhdOutboard) ||
                        (level1Position == MEnumLevel1.FloraStandard_UpperDeckSideShell) ||
                        (level1Position == MEnumLevel1.FloraStandard_DoubleBottomCrossTie) ||
                        (level1Position == MEnumLevel1.FloraStandard_DoubleBottomGuideLug) ||
                        (level1Position == MEnumLevel1.FloraStandard_DoubleBottomFloorCrossTie) ||
                        (level1Position == MEnumLevel1.FloraStandard_DoubleBottomFloorDrainageHole) ||
                        (level1Position == MEnumLevel1.FloraStandard_HatchSideCoaming)
                        )
                    {
                        include = false;
                    }
                }

                // Curved segments are held back in a separate list only to change their order; no
                // segment that passes the filters is dropped here.
                if (include)
                {
                    if (GetCrossSectionSegmentRadius(segment) > 0.0) // Bilge plating
                    {
                        segmentsNotOnShell.Add(segment);
                    }
                    else
                    {
                        segments.Add(segment);
                    }
                }
            }

            if (segmentsNotOnShell.Count > 0)
            {
                segments.AddRange(segmentsNotOnShell);
            }
        }

        /// <summary>
        /// Resolves the cross section at x and delegates to the overload that takes a cross
        /// section. Returns 0 when any input is null or no section exists.
        /// </summary>
        public double GetCrossSectionSegmentsChain(double x, List<int> includeTypes, bool verticalOnly, List<MSegment> segments)
        {
            if (includeTypes == null)
            {
                return 0.0;
            }
            if (segments == null)
            {
                return 0.0;
            }

            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0.0;
            }

            return GetCrossSectionSegmentsChain(crossSection, includeTypes, verticalOnly, segments);
        }

        /// <summary>
        /// Builds the longest connected chain from segments of the listed structure types and
        /// returns its total length. Candidates whose mid-point Y is below minus a tolerance are
        /// removed first. With verticalOnly, any segment whose ends differ in Y by more than 0.01
        /// is also removed. GetLongestChainOfSegments fills segments, and the returned value sums
        /// the lengths of that list afterwards.
        /// </summary>
        public double GetCrossSectionSegmentsChain(MCrossSection crossSection, List<int> includeTypes, bool verticalOnly, List<MSegment> segments)
        {
            if (crossSection == null)
            {
                return 0.0;
            }
            if (includeTypes == null)
            {
                return 0.0;
            }
            if (segments == null)
            {
                return 0.0;
            }

            List<MSegment> all = new List<MSegment>();
            // Each code is queried separately and the results are appended, so a code that appears
            // twice in includeTypes brings its segments in twice.
            foreach (int structureType in includeTypes)
            {
                GetCrossSectionSegments(crossSection, structureType, all);
            }

            // Removing while indexing forward needs the --i after each RemoveAt, so the element
            // that shifts into slot i is still examined.
            for (int i = 0; i < all.Count; ++i)
            {
                MSegment t = all[i];

                double y1 = 0.0;
                double z1 = 0.0;
                GetCrossSectionSegmentSP(t, ref y1, ref z1);
                double y2 = 0.0;
                double z2 = 0.0;
                GetCrossSectionSegmentEP(t, ref y2, ref z2);

                // The tolerance on the mid-point Y is 0.01 in general and 1.0 for transverse
                // bulkheads (code 108). Example: a segment from y = -0.5 to 0.2 has mid-point
                // -0.15. It is removed for most types but kept as a transverse bulkhead.
                double tol = 0.01;
                if (GetCrossSectionSegmentStructureType(t) == 108)
                {
                    tol = 1.0;
                }

                if (((y1 + y2) / 2.0) < -tol)
                {
                    // Exclude those on keel plate
                    all.RemoveAt(i);
                    --i;
                }
                else if (verticalOnly)
                {
                    // A segment counts as vertical when both ends lie within 0.01 in Y, so a
                    // sloped plate from y 6 to 9 is removed.
                    if (Math.Abs(y1 - y2) > 0.01)
                    {
                        all.RemoveAt(i);
                        --i;
                    }
                }
            }

            // Only the candidates left after filtering can take part in the chain.
            GetLongestChainOfSegments(all, segments);

            double length = 0.0;
            foreach (MSegment s in segments)
            {
                length += GetCrossSectionSegmentLength(s);
            }

            return length;
        }

        /// <summary>
        /// Merges the per-segment boxes into one. The first segment seeds the box instead of
        /// sentinel values, so an empty or null list returns all zeros.
        /// </summary>
        public static void GetCrossSectionSegmentsBoundingBox(List<MSegment> segments, out double yMin, out double zMin, out double yMax, out double zMax)
        {
            yMin = 0.0;
            zMin = 0.0;
            yMax = 0.0;
            zMax = 0.0;

            if (segments == null)
            {
                return;
            }

            bool first = true;
            foreach (MSegment segment in segments)
            {
                if (first)
                {
                    GetCrossSectionSegmentBoundingBox(segment, ref yMin, ref zMin, ref yMax, ref zMax);
                    first = false;
                }
                else
                {
                    double yMin2 = 0.0;
                    double zMin2 = 0.0;
                    double yMax2 = 0.0;
                    double zMax2 = 0.0;
                    GetCrossSectionSegmentBoundingBox(segment, ref yMin2, ref zMin2, ref yMax2, ref zMax2);
                    yMin = Math.Min(yMin, yMin2);
                    zMin = Math.Min(zMin, zMin2);
                    yMax = Math.Max(yMax, yMax2);
                    zMax = Math.Max(zMax, zMax2);
                }
            }
        }

        public static void GetCrossSectionSegmentSP(MSegment segment, ref double yPos, ref double zPos)
        {
            CrossSectionUtils.GetCrossSectionSegmentSP(segment, ref yPos, ref zPos);
        }

        public static void GetCrossSectionSegmentEP(MSegment segment, ref double yPos, ref double zPos)
        {
            CrossSectionUtils.GetCrossSectionSegmentEP(segment, ref yPos, ref zPos);
        }

        public static void GetCrossSectionSegmentPointsIncreasingY(MSegment segment, ref double y1, ref double z1, ref double y2, ref double z2)
        {
            CrossSectionUtils.GetCrossSectionSegmentPointsIncreasingY(segment, ref y1, ref z1, ref y2, ref z2);
        }

        public static void GetCrossSectionSegmentPointsIncreasingZ(MSegment segment, ref double y1, ref double z1, ref double y2, ref double z2)
        {
            CrossSectionUtils.GetCrossSectionSegmentPointsIncreasingZ(segment, ref y1, ref z1, ref y2, ref z2);
        }

        /// <summary>
        /// A radius above zero marks a curved segment; GetCrossSectionSegmentsLongitudinal uses
        /// this to move bilge plating to the end of its list.
        /// </summary>
        public static double GetCrossSectionSegmentRadius(MSegment segment)
        {
            return CrossSectionUtils.GetCrossSectionSegmentRadius(segment);
        }

        public static void GetCrossSectionSegmentBoundingBox(MSegment segment, ref double ymin, ref double zmin, ref double ymax, ref double zmax)
        {
            CrossSectionUtils.GetCrossSectionSegmentBoundingBox(segment, ref ymin, ref zmin, ref ymax, ref zmax);
        }

        public static double GetCrossSectionSegmentLength(MSegment segment)
        {
            return CrossSectionUtils.GetCrossSectionSegmentLength(segment);
        }

        public static double GetCrossSectionSegmentDistanceToPoint(MSegment segment, double y, double z)
        {
            return CrossSectionUtils.GetCrossSectionSegmentDistanceToPoint(segment, y, z);
        }

        public static void GetCrossSectionSegmentIntersections(MSegment segment, Vector p1, Vector p2, List<Vector> intersections)
        {
            CrossSectionUtils.GetCrossSectionSegmentIntersections(segment, p1, p2, intersections);
        }

        /// <summary>
        /// Fills four lists that GetCrossSectionNeutralAxis reads by the same index: plate, plate
        /// length, start point and end point.
        /// </summary>
        public static void GetCrossSectionSegmentPlates(MSegment segment, List<MPlate> plates, List<double> plateLengths, List<Vector> sps, List<Vector> eps)
        {
            CrossSectionUtils.GetCrossSectionSegmentPlates(segment, plates, plateLengths, sps, eps);
        }

        /// <summary>
        /// Called by GetCrossSectionSegmentsChain after filtering; the resulting chain is written
        /// into the second list.
        /// </summary>
        public static void GetLongestChainOfSegments(List<MSegment> segments, List<MSegment> chain)
        {
            CrossSectionUtils.GetLongestChainOfSegments(segments, chain);
        }

        /// <summary>
        /// True only for a transverse-bulkhead segment (code 108) with a corrugation height above
        /// 0.001. AddDoubleBottomGirderSegments uses this to find the corrugated bulkhead touching
        /// the double bottom.
        /// </summary>
        public static bool GetCrossSectionSegmentIsLongVertCorrBhd(MSegment segment)
        {
            if (segment == null)
            {
                return false;
            }

            if (GetCrossSectionSegmentStructureType(segment) != 108)
            {
                return false;
            }

            return (GetCrossSectionSegmentCorrugationHeight(segment) > 0.001);
        }

        /// <summary>
        /// Corrugation values come from the segment's panel divided by 1000. A missing segment or
        /// panel gives 0, so such a segment never counts as corrugated.
        /// </summary>
        public static double GetCrossSectionSegmentCorrugationHeight(MSegment segment)
        {
            if (segment == null)
            {
                return 0.0;
            }

            if (segment.Panel == null)
            {
                return 0.0;
            }

            return (segment.Panel.hVCorrug / 1000.0);
        }

        public static double GetCrossSectionSegmentCorrugationProjWebWidth(MSegment segment)
        {
            if (segment == null)
            {
                return 0.0;
            }

            if (segment.Panel == null)
            {
                return 0.0;
            }

            return (segment.Panel.S2VCorrug / 1000.0);
        }

        /// <summary>
        /// The sloping web width is the hypotenuse of the corrugation height and the projected web
        /// width. Example: height 0.3 and projected width 0.4 give 0.5. A null segment or panel
        /// makes both terms 0.
        /// </summary>
        public static double GetCrossSectionSegmentCorrugationWebWidth(MSegment segment)
        {
            if (segment == null)
            {
                return 0.0;
            }

            double height = GetCrossSectionSegmentCorrugationHeight(segment);
            double projWebWidth = GetCrossSectionSegmentCorrugationProjWebWidth(segment);
            return Math.Sqrt(Math.Pow(height, 2.0) + Math.Pow(projWebWidth, 2.0));
        }

        public static double GetCrossSectionSegmentCorrugationFlangeWidth(MSegment segment)
        {
            if (segment == null)
            {
                return 0.0;
            }

            if (segment.Panel == null)
            {
                return 0.0;
            }

            return (segment.Panel.S1VCorrug / 1000.0);
        }

        /// <summary>
        /// A null segment gives 0; otherwise the code comes from the segment's two position enums
        /// through the reverse mapping above.
        /// </summary>
        public static int GetCrossSectionSegmentStructureType(MSegment segment)
        {
            if (segment == null)
            {
                return 0;
            }

            return GetCrossSectionSegmentStructureTypeFromPositions(segment.Level1Position, segment.Level2Position);
        }

        /// <summary>
        /// The x overloads from here to the hold-breadth methods resolve the section with
        /// GetCrossSectionAtX. A position between extents therefore uses the nearest section, and
        /// whatever is found, possibly null, is passed on to CrossSectionUtils.
        /// </summary>
        public double GetCrossSectionBilgeRadius(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionBilgeRadius(crossSection);
        }

        public double GetCrossSectionBilgeRadius(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionBilgeRadius(crossSection);
        }

        /// <summary>
        /// Camber, deck height and weather-deck height take depth D from the ship's main
        /// dimensions; the height methods also take breadth B.
        /// </summary>
        public double GetCrossSectionDeckCamber(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionDeckCamber(crossSection, ShipHM.MainDimensions.D);
        }

        public double GetCrossSectionDeckCamber(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionDeckCamber(crossSection);
        }

        public double GetCrossSectionDeckCamberKnuckle(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionDeckCamberKnuckle(crossSection);
        }

        public double GetCrossSectionDeckCamberKnuckle(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionDeckCamberKnuckle(crossSection);
        }

        public double GetCrossSectionDeckHeight(MCrossSection crossSection, double y)
        {
            return CrossSectionUtils.GetCrossSectionDeckHeight(crossSection, y, ShipHM.MainDimensions.D, ShipHM.MainDimensions.B);
        }

        public double GetCrossSectionDeckHeight(double x, double y)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionDeckHeight(crossSection, y);
        }

        /// <summary>
        /// Deck height evaluated at the centreline, y = 0.
        /// </summary>
        public double GetCrossSectionDeckHeightCL(MCrossSection crossSection)
        {
            return GetCrossSectionDeckHeight(crossSection, 0.0);
        }

        public double GetCrossSectionDeckHeightCL(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionDeckHeightCL(crossSection);
        }

        public double GetCrossSectionWeatherDeckHeight(MCrossSection crossSection, double y = 0.0)
        {
            return CrossSectionUtils.GetCrossSectionWeatherDeckHeight(crossSection, y, ShipHM.MainDimensions.D, ShipHM.MainDimensions.B);
        }

        public double GetCrossSectionWeatherDeckHeight(double x, double y)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionWeatherDeckHeight(crossSection, y);
        }

        public double GetCrossSectionBottomHeight(MCrossSection crossSection, double y)
        {
            return CrossSectionUtils.GetCrossSectionBottomHeight(crossSection, y);
        }

        public double GetCrossSectionBottomHeight(double x, double y)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionBottomHeight(crossSection, y);
        }

        /// <summary>
        /// Inner-bottom height evaluated at the centreline, y = 0.
        /// </summary>
        public double GetCrossSectionInnerBottomHeight(MCrossSection crossSection)
        {
            return GetCrossSectionInnerBottomHeight(crossSection, 0.0);
        }

        public double GetCrossSectionInnerBottomHeight(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionInnerBottomHeight(crossSection);
        }

        public double GetCrossSectionInnerBottomHeight(MCrossSection crossSection, double y)
        {
            return CrossSectionUtils.GetCrossSectionInnerBottomHeight(crossSection, y);
        }

        public double GetCrossSectionInnerBottomHeight(double x, double y)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionInnerBottomHeight(crossSection, y);
        }

        public double GetCrossSectionInnerBottomOrHopperHeight(MCrossSection crossSection, double y)
        {
            return CrossSectionUtils.GetCrossSectionInnerBottomOrHopperHeight(crossSection, y);
        }

        public double GetCrossSectionInnerBottomOrHopperHeight(double x, double y)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionInnerBottomOrHopperHeight(crossSection, y);
        }

        public double GetCrossSectionInnerBottomBreadth(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionInnerBottomBreadth(crossSection);
        }

        public double GetCrossSectionInnerBottomBreadth(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionInnerBottomBreadth(crossSection);
        }

        public bool GetCrossSectionHopper(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionHopper(crossSection);
        }

        public bool GetCrossSectionHopper(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionHopper(crossSection);
        }

        public double GetCrossSectionHopperHeight(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionHopperHeight(crossSection);
        }

        public double GetCrossSectionHopperHeight(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionHopperHeight(crossSection);
        }

        public double GetCrossSectionHopperKnuckle(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionHopperKnuckle(crossSection);
        }

        public double GetCrossSectionHopperKnuckle(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionHopperKnuckle(crossSection);
        }

        public bool GetCrossSectionHopperStartPoint(MCrossSection crossSection, ref double y, ref double z)
        {
            return CrossSectionUtils.GetCrossSectionHopperStartPoint(crossSection, ref y, ref z);
        }

        public bool GetCrossSectionHopperStartPoint(double x, ref double y, ref double z)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionHopperStartPoint(crossSection, ref y, ref z);
        }

        public bool GetCrossSectionHopperEndPoint(MCrossSection crossSection, ref double y, ref double z)
        {
            return CrossSectionUtils.GetCrossSectionHopperEndPoint(crossSection, ref y, ref z);
        }

        public bool GetCrossSectionHopperEndPoint(double x, ref double y, ref double z)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionHopperEndPoint(crossSection, ref y, ref z);
        }

        public bool GetCrossSectionInnerSide(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionInnerSide(crossSection);
        }

        public bool GetCrossSectionInnerSide(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionInnerSide(crossSection);
        }

        public double GetCrossSectionInnerSideY(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionInnerSideY(crossSection);
        }

        public double GetCrossSectionInnerSideY(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionInnerSideY(crossSection);
        }

        /// <summary>
        /// The outputs are zeroed first because out parameters must be assigned; the helper's
        /// values then replace them.
        /// </summary>
        public bool GetCrossSectionUpperPointOfSlopedInnerSide(MCrossSection crossSection, double maxy, out double y, out double z)
        {
            y = 0.0;
            z = 0.0;
            return CrossSectionUtils.GetCrossSectionUpperPointOfSlopedInnerSide(crossSection, maxy, out y, out z);
        }

        public bool GetCrossSectionUpperPointOfSlopedInnerSide(double x, double maxSegmentY, out double y, out double z)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionUpperPointOfSlopedInnerSide(crossSection, maxSegmentY, out y, out z);
        }

        public bool GetCrossSectionTopWing(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionTopWing(crossSection);
        }

        public bool GetCrossSectionTopWing(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionTopWing(crossSection);
        }

        public double GetCrossSectionTopWingBottomHeight(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionTopWingBottomHeight(crossSection);
        }

        public double GetCrossSectionTopWingBottomHeight(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            return GetCrossSectionTopWingBottomHeight(crossSection);
        }

        public void GetCrossSectionTopWingGeometry(MCrossSection crossSection, List<double> yPos, List<double> zPos)
        {
            CrossSectionUtils.GetCrossSectionTopWingGeometry(crossSection, yPos, zPos);
        }

        public void GetCrossSectionTopWingGeometry(double x, List<double> yPos, List<double> zPos)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            GetCrossSectionTopWingGeometry(crossSection, yPos, zPos);
        }

        public double GetCrossSectionHoldBreadth(MCrossSection crossSection, double z, double yMin = 0.0)
        {
            return CrossSectionUtils.GetCrossSectionHoldBreadth(crossSection, z, yMin);
        }

        /// <summary>
        /// Unlike the plain x overloads above, this method and the x overloads below it return 0 or
        /// false themselves when no cross section is found.
        /// </summary>
        public double GetCrossSectionHoldBreadth(double x, double z)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0.0;
            }

            return GetCrossSectionHoldBreadth(crossSection, z);
        }

        public double GetCrossSectionHoldBottomHeight(MCrossSection crossSection, double y = 0.0)
        {
            return CrossSectionUtils.GetCrossSectionHoldBottomHeight(crossSection, y, ShipHM.MainDimensions.D);
        }

        public double GetCrossSectionHoldBottomHeight(double x, double y)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0.0;
            }

            return GetCrossSectionHoldBottomHeight(crossSection, y);
        }

        /// <summary>
        /// Passes D and B from the main dimensions; the text the helper returns about how the
        /// corner was found is discarded.
        /// </summary>
        public bool GetCrossSectionDeckCorner(MCrossSection crossSection, ref double y, ref double z)
        {
            string method = null;
            return CrossSectionUtils.GetCrossSectionDeckCorner(crossSection, ShipHM.MainDimensions.D, ShipHM.MainDimensions.B, ref y, ref z, out method);
        }

        /// <summary>
        /// When a section exists but its deck corner cannot be found, y and z are set to B/2 and D,
        /// so callers still get a point, yet false is still returned. With no section at all, y and
        /// z keep their incoming values.
        /// </summary>
        public bool GetCrossSectionDeckCorner(double x, ref double y, ref double z)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return false;
            }

            bool valid = GetCrossSectionDeckCorner(crossSection, ref y, ref z);
            if (!valid)
            {
                y = ShipHM.MainDimensions.B / 2.0;
                z = ShipHM.MainDimensions.D;
            }
            return valid;
        }

        public double GetCrossSectionFreeboardDeckHeightAtSide(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionFreeboardDeckHeightAtSide(crossSection);
        }

        public double GetCrossSectionFreeboardDeckHeightAtSide(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0.0;
            }

            return GetCrossSectionFreeboardDeckHeightAtSide(crossSection);
        }

        public double GetCrossSectionMaxHatchSideCoamingBreadth(MCrossSection crossSection)
        {
            return CrossSectionUtils.GetCrossSectionMaxHatchSideCoamingBreadth(crossSection);
        }

        public double GetCrossSectionMaxHatchSideCoamingBreadth(double x)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0.0;
            }

            return GetCrossSectionMaxHatchSideCoamingBreadth(crossSection);
        }

        public int GetCrossSectionNumberOfLongitudinalBhds(MCrossSection crossSection, double z)
        {
            return CrossSectionUtils.GetCrossSectionNumberOfLongitudinalBhds(crossSection, z);
        }

        public int GetCrossSectionNumberOfLongitudinalBhds(double x, double z)
        {
            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0;
            }

            return GetCrossSectionNumberOfLongitudinalBhds(crossSection, z);
        }

        /// <summary>
        /// Returns false for any ship that is not a bulk carrier, so CrossSectionUtils is asked
        /// only about bulk carriers.
        /// </summary>
        public bool GetCrossSectionIsSingleSidedBulkCarrier(MCrossSection crossSection)
        {
            if (!IsBulkCarrier)
            {
                return false;
            }

            return CrossSectionUtils.GetCrossSectionIsSingleSidedBulkCarrier(crossSection, ShipHM.MainDimensions.D, ShipHM.MainDimensions.B);
        }

        /// <summary>
        /// Needs a non-empty segments list, because the corrugated bulkhead is searched for in that
        /// list. Resolves the section at x and delegates.
        /// </summary>
        public double AddDoubleBottomGirderSegments(double x, double closey, List<MSegment> segments)
        {
            if (segments == null)
            {
                return 0.0;
            }

            if (segments.Count <= 0)
            {
                return 0.0;
            }

            MCrossSection crossSection = GetCrossSectionAtX(x);
            if (crossSection == null)
            {
                return 0.0;
            }

            return AddDoubleBottomGirderSegments(crossSection, closey, segments);
        }

        /// <summary>
        /// Extends a segment set with the double-bottom girder that lies under a vertically
        /// corrugated longitudinal bulkhead. The bulkhead is a corrugated code-108 segment in
        /// segments whose start or end node is also a node of a code-110 segment; the last such
        /// match is used. Code-201 girders at the corrugation peak or valley nearer closey, below
        /// that node, are appended, and their total length is returned.
        /// </summary>
        public double AddDoubleBottomGirderSegments(MCrossSection crossSection, double closey, List<MSegment> segments)
        {
            if (crossSection == null)
            {
                return 0.0;
            }

            if (segments == null)
            {
                return 0.0;
            }

            if (segments.Count <= 0)
            {
                return 0.0;
            }

            // This node list may hold duplicates where double-bottom segments meet; it is used
            // only for membership tests.
            List<MNode> doubleBottomNodes = new List<MNode>();
            List<MSegment> doubleBottomSegments = new List<MSegment>();
            GetCrossSectionSegments(crossSection, 110, doubleBottomSegments);
            foreach (MSegment doubleBottomSegment in doubleBottomSegments)
            {
                if (doubleBottomSegment.StartNode != null)
                {
                    doubleBottomNodes.Add(doubleBottomSegment.StartNode);
                }
                if (doubleBottomSegment.EndNode != null)
                {
                    doubleBottomNodes.Add(doubleBottomSegment.EndNode);
                }
            }

            MSegment vertCorrGird = null;
            MNode vertCorrGirdNode = null;
            foreach (MSegment s in segments)
            {
                if (GetCrossSectionSegmentIsLongVertCorrBhd(s))
                {
                    // The start node is checked before the end node, so a bulkhead touching the
                    // double bottom at both ends uses its start node.
                    if (doubleBottomNodes.Contains(s.StartNode))
                    {
                        vertCorrGirdNode = s.StartNode;
                        vertCorrGird = s;
                    }
                    else if (doubleBottomNodes.Contains(s.EndNode))
                    {
                        vertCorrGirdNode = s.EndNode;
                        vertCorrGird = s;
                    }
                }
            }
            // No qualifying corrugated bulkhead means nothing is added and 0 is returned.
            if ((vertCorrGird == null) || (vertCorrGirdNode == null))
            {
                return 0.0;
            }

            double vertCorrGirdH = GetCrossSectionSegmentCorrugationHeight(vertCorrGird);
            // Node Y is divided by 1000, and the corrugation height is already divided, so the
            // peak and valley lie half a height either side. Example: node Y 5000 and height 0.8
            // give 5.4 and 4.6; closey 5.2 selects 5.4.
            double girderPeak = (vertCorrGirdNode.Y / 1000.0) + (vertCorrGirdH / 2.0);
            double girderValley = (vertCorrGirdNode.Y / 1000.0) - (vertCorrGirdH / 2.0);
            double girderY;
            if (Math.Abs(girderPeak - closey) < Math.Abs(girderValley - closey))
            {
                girderY = girderPeak;
            }
            else
            {
                girderY = girderValley;
            }

            double addedLength = 0.0;
            List<MSegment> doubleBottomGirderSegments = new List<MSegment>();
            GetCrossSectionSegments(crossSection, 201, doubleBottomGirderSegments);
            foreach (MSegment doubleBottomGirderSegment in doubleBottomGirderSegments)
            {
                double y1 = 0.0;
                double z1 = 0.0;
                GetCrossSectionSegmentSP(doubleBottomGirderSegment, ref y1, ref z1);
                double y2 = 0.0;
                double z2 = 0.0;
                GetCrossSectionSegmentEP(doubleBottomGirderSegment, ref y2, ref z2);
                // A girder qualifies when both ends lie within 0.01 of the chosen Y, its
                // mid-height is below the bulkhead node, and it is not already in the list. The
                // membership test keeps its length from being counted twice.
                if ((Math.Abs(y1 - girderY) < 0.01) &&
                    (Math.Abs(y2 - girderY) < 0.01) &&
                    (((z1 + z2) / 2.0) < (vertCorrGirdNode.Z / 1000.0)) &&
                    !segments.Contains(doubleBottomGirderSegment))
                {
                    segments.Add(doubleBottomGirderSegment);
                    addedLength += GetCrossSectionSegmentLength(doubleBottomGirderSegment);
                }
            }

            return addedLength;
        }

        /// <summary>
        /// Returns 0 without resolving a section when the list is null; otherwise it delegates for
        /// the section at xPos.
        /// </summary>
        public double AddStoolAndGirderSegmentsInlineWithLongBhd(double xPos, List<MSegment> segments)
        {
            if (segments == null)
            {
                return 0.0;
            }

            MCrossSection crossSection = GetCrossSectionAtX(xPos);
            if (crossSection == null)
            {
                return 0.0;
            }

            return AddStoolAndGirderSegmentsInlineWithLongBhd(crossSection, segments);
        }

        /// <summary>
        /// Appends two chains to segments and returns their combined length. The first is the
        /// longest chain of codes 126 and 131. The second, built only if a 125/129 chain exists, is
        /// the longest chain of 125, 129 and 201. Afterwards every 131 and 129 segment is removed
        /// from the whole list, caller entries included, and its length subtracted; the result is
        /// clamped at 0.
        /// </summary>
        public double AddStoolAndGirderSegmentsInlineWithLongBhd(MCrossSection crossSection, List<MSegment> segments)
        {
            if (crossSection == null)
            {
                return 0.0;
            }

            if (segments == null)
            {
                return 0.0;
            }

            // Deck transverse stool and girder

            List<int> includeTypes = new List<int>();
            // Each chain call gets its own output list, so the length it returns matches exactly
            // what is appended to segments.
            List<MSegment> deckStools = new List<MSegment>();
            includeTypes.Clear();
            includeTypes.Add(126); // Upper deck girder
            includeTypes.Add(131); // Upper deck transverse bhd
            double maxLength = GetCrossSectionSegmentsChain(crossSection, includeTypes, false, deckStools);
            segments.AddRange(deckStools);

            // Bottom stool and girder

            List<MSegment> bottomStools = new List<MSegment>();
            includeTypes.Clear();
            includeTypes.Add(125); // Bottom center girder
            includeTypes.Add(129); // Side girder
            List<MSegment> bottomGirders = new List<MSegment>();
            // The 125/129 chain in bottomGirders only tests whether bottom girders exist; its
            // segments are not added.
            if (GetCrossSectionSegmentsChain(crossSection, includeTypes, false, bottomGirders) > 0.0)
            {
                includeTypes.Add(201); // Girder
                // Code 201 joins the same type list, so this chain may run through plain girders
                // as well as 125 and 129 segments.
                maxLength += GetCrossSectionSegmentsChain(crossSection, includeTypes, false, bottomStools);
                segments.AddRange(bottomStools);
            }

            // Remove side girder extension stools and girders from segments segments

            for (int i = 0; i < segments.Count; ++i)
            {
                MSegment segment = segments[i];
                int structureType = GetCrossSectionSegmentStructureType(segment);
                // The --i after RemoveAt keeps the element that shifts into slot i from being
                // skipped. Example: a 10 m deck chain and a 12 m bottom chain containing a 3 m
                // code-129 piece give 22 - 3 = 19.
                if ((structureType == 131) || (structureType == 129))
                {
                    segments.RemoveAt(i);
                    maxLength -= GetCrossSectionSegmentLength(segment);
                    --i;
                }
            }

            return Math.Max(maxLength, 0.0);
        }

        /// <summary>
        /// Computes the area-weighted centroid of the scantling cross section at xPos and writes it
        /// to nay and naz. Each plate strip and each stiffener contributes its area times its
        /// centre position. With corrAddCmd, net plate thickness and net stiffener area are used.
        /// With eccentricStiffeners, each stiffener position is moved by its offset vector. If
        /// nothing contributes area, nay and naz keep their incoming values.
        /// </summary>
        public void GetCrossSectionNeutralAxis(double xPos, FEMCommands_CorrosionAdditions corrAddCmd, bool eccentricStiffeners, ref double nay, ref double naz)
        {
            // Uses the scantling cache, which matches xPos against each cross section's own
            // ranges, rather than the first-per-extent cache.
            MCrossSection scantlings = GetScantlingsAtX(xPos);
            if (scantlings == null)
            {
                return;
            }

            List<MSegment> segments = new List<MSegment>();
            GetCrossSectionSegments(scantlings, segments);

            double area = 0.0;
            double mom_y = 0.0;
            double mom_z = 0.0;
            foreach (MSegment segment in segments)
            {
                List<MPlate> plates = new List<MPlate>();
                List<double> plateLengths = new List<double>();
                List<Vector> sps = new List<Vector>();
                List<Vector> eps = new List<Vector>();
                // The four lists are rebuilt for each segment and hold one entry per plate strip,
                // all at the same index.
                GetCrossSectionSegmentPlates(segment, plates, plateLengths, sps, eps);
                for (int i = 0; i < plates.Count; ++i)
                {
                    MPlate plate = plates[i];
                    // Thickness is divided by 1000. With corrosion additions, the addition for
                    // this strip at xPos is applied through CalculateNetScantling before the area
                    // is formed.
                    double thk = plate.Thickness / 1000.0;

                    if (corrAddCmd != null)
                    {
                        double ca = corrAddCmd.GetCrossSectionPlateCorrosionAddition(plate, segment, xPos, sps[i], eps[i]);
                        thk = corrAddCmd.CalculateNetScantling(thk, ca);
                    }

                    // Each strip is treated as a thin line: its area is length times thickness,
                    // and its centroid is the midpoint of its end points.
                    double plateArea = plateLengths[i] * thk;
                    area += plateArea;
                    mom_y += plateArea * ((sps[i].y + eps[i].y) / 2.0);
                    mom_z += plateArea * ((sps[i].z + eps[i].z) / 2.0);

                    // For a symmetric section, a strip with either end more than 0.005 off the
                    // centreline is counted again at mirrored Y; a centreline strip is counted
                    // once. Example: a strip of area 0.01 at y = 2 plus its mirror gives mom_y
                    // 0.02 - 0.02 = 0, so nay is 0.
                    if (scantlings.IsSymmetric)
                    {
                        if ((Math.Abs(sps[i].y) > 0.005) || (Math.Abs(eps[i].y) > 0.005))
                        {
                            area += plateArea;
                            mom_y += plateArea * (-(sps[i].y + eps[i].y) / 2.0);
                            mom_z += plateArea * ((sps[i].z + eps[i].z) / 2.0);
                        }
                    }
                }
            }

            foreach (MPanel panel in scantlings.Panels)
            {
                foreach (MStiffener stiffener in panel.Stiffeners)
                {
                    // The mirror test below uses the nominal position, so an eccentric offset
                    // never decides whether a stiffener is mirrored.
                    Vector nominalSPos = FEMCommands_Stiffeners.GetCSStiffenerPosition(stiffener);
                    double netArea = FEMCommands_Stiffeners.GetCSStiffenerAreaNet(stiffener, xPos, corrAddCmd);
                    Vector offsetVector = FEMCommands_Stiffeners.GetCSStiffenerOffsetVector(stiffener);
                    Vector sPos = new Vector();
                    sPos.add(nominalSPos);

                    if (eccentricStiffeners)
                    {
                        sPos.add(offsetVector);
                    }

                    area += netArea;
                    // Each stiffener is treated as a point area at its position, which includes
                    // the offset when eccentricStiffeners is set.
                    mom_y += netArea * sPos.y;
                    mom_z += netArea * sPos.z;

                    if (scantlings.IsSymmetric)
                    {
                        // The mirrored stiffener takes the negated Y of the possibly offset
                        // position and the same Z.
                        if (Math.Abs(nominalSPos.y) > 0.005)
                        {
                            area += netArea;
                            mom_y += netArea * -sPos.y;
                            mom_z += netArea * sPos.z;
                        }
                    }
                }
            }

            // Checking the area avoids a division by zero; with no plates or stiffeners, the
            // caller's values stand.
            if (area > 0.0)
            {
                nay = mom_y / area;
                naz = mom_z / area;
            }
        }
    }

    #endregion
}
