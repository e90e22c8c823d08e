/*
 * Holds the per-cross-section data that is saved with the model, such as drawing numbers,
 * revisions, comments, signatures and design data, together with result tables and helpers that
 * query the section's geometry. Drawing numbers and revisions live in fixed ten-slot arrays behind
 * index-based getters and setters. Named status objects are found by a linear scan of the status
 * list, and DeleteAllTables empties that list along with panel-level and section-level result
 * tables. Geometry helpers walk panels, segments and nodes, matching segments by their level-1 and
 * level-2 position, to find the deck at centreline, hopper and main-frame heights, and consecutive
 * segment pairs.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;


using GALDALOR.Nauticus.Hull.Basis.ResultDB;


using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.ProfileLibrary;


namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class MCrossSection : MPilotObject
    {

        /// <summary>
        /// Signature for handlers that are told a cross section changed; the sender is passed as
        /// the base pilot object.
        /// </summary>
        public delegate void CrossSectionChangedEventHandler(MPilotObject sender, EventArgs e);

        /// <summary>
        /// Starts as the library's undefined-double marker, so a longitudinal position that was
        /// never set can be told apart from a real coordinate of zero.
        /// </summary>
        double _xPos = MConst.DOUBLE_UNDEFINED;
        private MList<MCompartment> _compartments = new MList<MCompartment>();
        // system array to contain DrawingNo 
        public string[] DrawingNo = new string[10];

        /// <summary>
        /// Parallel to DrawingNo with the same ten-slot range, read and written through
        /// SetDrawingRevision and GetDrawingRevision.
        /// </summary>
        public string[] DrawingRevision = new string[10];
        private MList<MCrossFlow> _crossFlows = new MList<MCrossFlow>();
        /// <summary>
        /// Ten-slot arrays of user comment titles and texts; nothing in this file reads or writes
        /// them.
        /// </summary>
        public string[] UserStCommentsTitle = new string[10];
        public string[] UserStComments = new string[10];
        public string[] UserPlCommentsTitle = new string[10];
        public string[] UserPlComments = new string[10];

        private List<MExtent> _extents = new List<MExtent>();
        public string FatigueZoneStart = String.Empty;
        public string Comments = String.Empty;
        public MCSDesignData CSDesignData = new MCSDesignData();

        /// <summary>
        /// XmlIgnore keeps this mapping out of XML serialization, so after a load it is the freshly
        /// constructed instance and not saved content.
        /// </summary>
        [XmlIgnore]
        public MFEAResultMapping FEAResultMapping = new MFEAResultMapping();
        public MHullGirderMomentsForces MomentsAndForces = new MHullGirderMomentsForces();
        public string IdText = String.Empty;

        /// <summary>
        /// All four flags start true and are not changed anywhere in this file.
        /// </summary>
        public bool ZhtsCalcPossibleBT = true;
        public bool ZhtsCalcPossibleDK = true;
        public bool ZhtsCalcPossibleS = true;
        public bool ZhtsCalcPossibleAD = true;

        /// <summary>
        /// Start at -1, a value no material factor takes here; this file never assigns them.
        /// </summary>
        public double kMatB = -1;
        public double kMatD = -1;
        public double kMatS = -1;
        public double kMatAbv = -1;

        MList<MNode> _nodes = new MList<MNode>();
        MList<MPanel> _panels = new MList<MPanel>();
        /// <summary>
        /// Named MStatus objects that the status getters below search by Name; DeleteAllTables
        /// empties this list.
        /// </summary>
        MList<MStatus> _statusList = new MList<MStatus>();
        MList<MVehicle> _vehicles = new MList<MVehicle>();

        public string Sign = String.Empty;
        public MTorsionalCalc TorsionalCalc = new MTorsionalCalc();

        public MTransverseBulkhead TransverseBulkhead = new MTransverseBulkhead();
        public MULSData UlsData = new MULSData();
        public string Date = String.Empty;
        public string VerifiedDate = String.Empty;
        public string VerifiedSign = String.Empty;

        String _strLogFile = "c:\\CrossSection.txt";

        MList<MTransversePanel> _transversePanels = new MList<MTransversePanel>();

        /// <summary>
        /// The MTableInfo fields are XmlIgnore, so they are left out of the XML file and come back
        /// as empty new instances after deserialization.
        /// </summary>
        [XmlIgnore]
        public MTableInfo TableInfo_CSData = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_CSArea = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfo_HGS = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_Compartments = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfo_DBM = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_epp_summary = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_plate_summary = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfo_EPP_results = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_stiffener_summary = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfo_LCP_stiffener = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_GeneralCrossSectionalData = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfo_EffectiveCrossSectionalData = new MTableInfo();


        [XmlIgnore]
        public MTableInfo TableInfoPlateResult_1A1 = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfoStiffenerResult_1A1 = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfoFatigueStiffenerSummery = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfoFatigueLoadConditions = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfoFatigueStiffenerHotSpotData = new MTableInfo();
        [XmlIgnore]
        public MTableInfo TableInfoFatigueAllPositions = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_FEAResult = new MTableInfo();

        [XmlIgnore]
        public MTableInfo TableInfo_HULSResults = new MTableInfo();
        /// <summary>
        /// Result tables owned by the section; DeleteAllTables clears their rows but keeps the
        /// table objects, so references held elsewhere stay valid.
        /// </summary>
        MTable _relDispAftTable = new MTable();
        MTable _relDispCoordTable = new MTable();
        MTable _relDispFwdTable = new MTable();
        MTable compartmentResultsTable = new MTable();
        MTable crossSectionalAreaTable = new MTable();
        MTable crossSectionalDataTable = new MTable();

        MTable dbmResultsTable = new MTable();
        MTable effectiveCrossSectionalDataTable = new MTable();
        MTable generalCrossSectionalDataTable = new MTable();
        MTable hullGirdStrengthResultsTable = new MTable();
        MTable HULSresultsTable = new MTable();



        MTable s3AxialHogResultsTable = new MTable();
        MTable s3AxialSagResultsTable = new MTable();
        MTable s3ShearResultsTable = new MTable();
        MTable u3AxialHogResultsTable = new MTable();
        MTable u3AxialSagResultsTable = new MTable();
        MTable u3ShearResultsTable = new MTable();

        #region internal methods

        /// <summary>
        /// Returns the first status in _statusList whose Name equals the stiffener-summary name, or
        /// null if none matches; a duplicate name is shadowed by the earlier entry.
        /// </summary>
        internal MStatus GetStiffenerSummaryStatusObject()
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == stiffenerSummaryAllPositionName)
                    return statusObj;

            return null;
        }

        /// <summary>
        /// Same first-match linear scan as the other getters, keyed on the stiffener fatigue result
        /// name.
        /// </summary>
        internal MStatus GetStiffenerFatigueSummaryStatusObject()
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == stiffenerFatigueResultAllPositionName)
                    return statusObj;

            return null;
        }

        /// <summary>
        /// First-match scan keyed on the hull girder strength summary name; null when the status
        /// list has no such entry.
        /// </summary>
        internal MStatus GetHullGirderStrengthSummaryStatusObject()
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == hullGirderStrengthSummaryAllPositionName)
                    return statusObj;

            return null;
        }

        /// <summary>
        /// First-match scan keyed on the corrugation summary name; null if absent.
        /// </summary>
        internal MStatus GetCorrugationSummaryStatusObject()
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == corrugationSummaryAllPositionName)
                    return statusObj;

            return null;
        }

        /// <summary>
        /// First-match scan keyed on the plate summary name; null if absent.
        /// </summary>
        internal MStatus GetPlateSummaryStatusObject()
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == plateSummaryAllPositionName)
                    return statusObj;

            return null;
        }

        /// <summary>
        /// First-match scan keyed on the EPP summary name; null if absent.
        /// </summary>
        internal MStatus GetEppSummaryStatusObject()
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == eppSummaryAllPositionName)
                    return statusObj;

            return null;
        }

        /// <summary>
        /// General form of the getters above, taking the name as a parameter; uses string equality,
        /// so a null statusName only matches a status whose Name is null.
        /// </summary>
        internal MStatus GetStatusObject(String statusName)
        {
            foreach (MStatus statusObj in _statusList)
                if (statusObj.Name == statusName)
                    return statusObj;

            return null;
        }

        #endregion internal methods

        #region public methods

        /// <summary>
        /// Overwrites one of the ten slots with no validation; passing null is allowed and
        /// GetDrawingNo then reports it as empty.
        /// </summary>
        public void SetDrawingNo(int member, string theDrawingNo)
        {
            this.DrawingNo[member] = theDrawingNo;
        }
        /// <summary>
        /// Maps an unset (null) slot to an empty string, so callers never get null for an index
        /// from 0 to 9.
        /// </summary>
        public string GetDrawingNo(int member)
        {
            if (this.DrawingNo[member] != null)
                return this.DrawingNo[member];
            else
                return string.Empty;
        }
        /// <summary>
        /// Same index rules as SetDrawingNo, applied to the revision array.
        /// </summary>
        public void SetDrawingRevision(int member, string theDrawingRevision)
        {
            this.DrawingRevision[member] = theDrawingRevision;
        }
        /// <summary>
        /// Returns an empty string for an unset slot, matching GetDrawingNo.
        /// </summary>
        public string GetDrawingRevision(int member)
        {
            if (this.DrawingRevision[member] != null)
                return this.DrawingRevision[member];
            else
                return string.Empty;
        }

        /// <summary>
        /// Resets calculation output: status objects are removed, stiffener LCP tables and EPP
        /// tables are detached, and each plate's EPP list is emptied, while section-level tables
        /// keep their objects and only lose their rows. Each field is null-checked before use, so a
        /// table that was never created is skipped.
        /// </summary>
        internal void DeleteAllTables()
        {
            // Calc Result Tables of Status
            if (_statusList != null)
                _statusList.Clear();

            // Calc Result Tables of Crosssection
            foreach (MPanel panel in this.Panels)
            {
                foreach (MStiffener stiff in panel.Stiffeners)  // adding here transverse stiffener code may also delete the transverse stifffener LCP results
                {
                    if (stiff.Lcp != null)
                        stiff.Lcp.Table = null;
                }

                foreach (MPlate plate in panel.Plates)
                {
                    // Each EPP's table is detached before the list is cleared, so an EPP object
                    // still held elsewhere does not keep its old results.
                    foreach (MEpp epp in plate.Epps)
                        epp.Table = null;

                    plate.Epps.Clear();
                }
            }

            // Output Result Tables of Crosssection
            if (compartmentResultsTable != null)
                this.compartmentResultsTable.Rows.Clear();
            if (hullGirdStrengthResultsTable != null)
                this.hullGirdStrengthResultsTable.Rows.Clear();
            if (dbmResultsTable != null)
                this.dbmResultsTable.Rows.Clear();
            if (crossSectionalDataTable != null)
                this.crossSectionalDataTable.Rows.Clear();
            if (crossSectionalAreaTable != null)
                this.crossSectionalAreaTable.Rows.Clear();
            if (HULSresultsTable != null)
                this.HULSresultsTable.Rows.Clear();
            if (EffectiveCrossSectionalDataTable != null)
                this.EffectiveCrossSectionalDataTable.Rows.Clear();
            if (GeneralCrossSectionalDataTable != null)
                this.GeneralCrossSectionalDataTable.Rows.Clear();

            // Effecive Crosssection use Plate ULS capacities    
            if (curvedAxialHogResultsTable != null)
                this.curvedAxialHogResultsTable.Rows.Clear();
            if (curvedAxialSagResultsTable != null)
                this.curvedAxialSagResultsTable.Rows.Clear();
            if (curvedShearResultsTable != null)
                this.curvedShearResultsTable.Rows.Clear();

            // Transverse
            if (CN301AxialHogResultsTable != null)
                this.CN301AxialHogResultsTable.Rows.Clear();
            if (CN301AxialSagResultsTable != null)
                this.CN301AxialSagResultsTable.Rows.Clear();

            // Long Bulkhead
            if (s3AxialHogResultsTable != null)
                this.s3AxialHogResultsTable.Rows.Clear();
            if (s3AxialSagResultsTable != null)
                this.s3AxialSagResultsTable.Rows.Clear();
            if (s3ShearResultsTable != null)
                this.s3ShearResultsTable.Rows.Clear();
            if (u3AxialHogResultsTable != null)
                this.u3AxialHogResultsTable.Rows.Clear();
            if (u3AxialSagResultsTable != null)
                this.u3AxialSagResultsTable.Rows.Clear();
            if (u3ShearResultsTable != null)
                this.u3ShearResultsTable.Rows.Clear();
        }

        /// <summary>
        /// Scans every panel's segments that are plain deck (level 1 Deck, level 2 Undefined),
        /// looking at both end nodes. The node with the smallest absolute Y becomes the centreline
        /// deck point, and a separate running pick gives the knuckle point. Both points come back
        /// through out parameters, and the return value is always 0.
        /// </summary>
        public int FindDeckAtCL(out MPoint pDeckAtCL, out MPoint pDeckKnuckle)
        {
            int retValue = 0;
            int nPanels, iPanel;
            bool bFirst;
            double y, z, yUp, maxZ;
            MSegment segment;
            MPoint p = new MPoint();

            nPanels = Panels.GetItemsInContainer();

            y = z = yUp = 0.0;
            // The knuckle search starts from Z = 0, so a deck node only qualifies through the
            // second rule when its Z is above -1.0.
            maxZ = 0.0;

            // Find deck at centerplane

            // Find CL deck guess by surveying ends of deck segments
            bFirst = true;
            MContainerIterator<MPanel> pPanelIt = Panels.InitIterator();
            for (iPanel = 1; iPanel <= nPanels; iPanel++)
            {
                for (MPanelIterator<MSegment> it = pPanelIt.Current().Segments.InitIterator(); it.Current() != null; it++)
                {
                    segment = it.Current();
                    if ((int)segment.Level1Position == (int)MEnumLevel1.Deck && segment.Level2Position == (int)MEnumLevel2.Undefined)
                    {
                        p.SetCoordinates(segment.StartNode); // find ends of deck segments
                        // bFirst makes the first deck start node the initial guess; the end node
                        // of the same segment is checked after it, so y is already set when that
                        // comparison runs.
                        if (bFirst || Math.Abs(p.Y) < Math.Abs(y))
                        {
                            y = p.Y;
                            z = p.Z;
                            bFirst = false;
                        }

                        // Update guess at deck upside-down maximum radius point

                        if (p.Z > maxZ + 1.0)
                        { // deck is higher ,then take it
                            yUp = p.Y;
                            maxZ = p.Z;
                        }
                        else if (p.Z > maxZ - 1.0 && Math.Abs(p.Y) > Math.Abs(yUp))
                        {
                            yUp = p.Y; // deck is not much lower, then allow wider knuckle width
                            maxZ = p.Z;
                        }

                        // The end node goes through the same two tests as the start node, but
                        // without bFirst, since y was already set from this segment's start node.
                        p.SetCoordinates(segment.EndNode); // find ends of deck segments

                        if (Math.Abs(p.Y) < Math.Abs(y))
                        {
                            y = p.Y;
                            z = p.Z;
                        }
                        // Update guess at deck upside-down maximum radius point
                        if (p.Z > maxZ + 1.0)
                        {
                            // deck is higher, then take it
                            yUp = p.Y;
                            maxZ = p.Z;
                        }
                        else if (p.Z > maxZ - 1.0 && Math.Abs(p.Y) > Math.Abs(yUp))
                        {
                            // deck is not much lower, then allow wider knuckle width
                            yUp = p.Y;
                            maxZ = p.Z;
                        }
                    }
                }
                pPanelIt++;
            }

            // When no deck segment exists, both points come back as (0, 0).
            pDeckAtCL = new MPoint(y, z);
            pDeckKnuckle = new MPoint(yUp, maxZ);

            return retValue;
        }

        /// <summary>
        /// Returns Z of the centreline deck point from FindDeckAtCL, which is 0.0 when the section
        /// has no plain deck segment.
        /// </summary>
        public double FindDeckHeightAtCL()
        {
            MPoint pDeckCL, pDeckUp;

            FindDeckAtCL(out pDeckCL, out pDeckUp);

            if (pDeckCL != null)
                return pDeckCL.Z;
            else
                return 0.0;
        }

        /// <summary>
        /// Reports whether FindPanelByType finds a panel of type Bulkhead with an Undefined level-2
        /// position; the panel it finds is discarded.
        /// </summary>
        public bool HasLongBulkhead()
        {
            MPanel outPanel = null;
            return FindPanelByType(MEnumLevel1.Bulkhead, MEnumLevel2.Undefined, ref outPanel);
        }



        /// <summary>
        /// Finds the first panel whose ScriptId equals the name, returned as object; null if no
        /// panel matches.
        /// </summary>
        private object GetDynamicProperty(string propertyName)
        {
            foreach (MPanel panel in this.Panels)
            {
                if (panel.ScriptId == propertyName)
                    return panel;
            }

            return null;
        }

        #endregion public methods

        #region internal and private methods

        // not possible to share the code with Class MPanel
        /// <summary>
        /// Utility to retrieve two consecutive segments with given filter positions going the same order as in the second pair of position filters.
        /// </summary>
        /// <param name="commonNode">
        /// If could be passed with non-null value; the node is used to determine the node to start the searching the segments from.
        /// </param>
        /// <returns>
        /// Returns 0 if sucessuful, otherwise 1
        /// </returns>
        internal int getSegmentsWithPos(MEnumLevel1 l1PosSeg1, MEnumLevel2 l2PosSeg1, MEnumLevel1 l1PosSeg2, MEnumLevel2 l2PosSeg2, ref MNode commonNode, out MSegment pSeg1, out MSegment pSeg2)
        {
            // Returns 1 until a node is found that carries both requested segments. A non-null
            // commonNode on entry means the search starts after that node, and on success
            // commonNode is set to the node the two segments share.
            int retValue = 0;
            int iNode, nNodes, nSegs, iSeg;
            bool bFound;
            MNode startNode = commonNode;
            commonNode = null;
            pSeg1 = null;
            pSeg2 = null;

            bFound = false;
            retValue = 1;

            MNode pNode, commonNode1, commonNode2;
            MSegment pSegTemp, pSeg1Temp, pSeg2Temp;

            MContainerIterator<MNode> pNodeIt = Nodes.InitIterator();
            nNodes = Nodes.GetItemsInContainer();

            for (iNode = 1; iNode <= nNodes && !bFound; iNode++)
            {
                pNode = pNodeIt.Current();
                // Nodes are skipped up to and including startNode, so a repeated call with the
                // previous result goes on to the next matching node.
                if (startNode != null)
                {
                    if (pNode == startNode)
                        startNode = null;
                }
                else
                {
                    MContainerIterator<MSegment> pSegIt = pNode.Segments.InitIterator();

                    nSegs = pNode.Segments.GetItemsInContainer();

                    // The partial matches are reset for each node, so both segments must meet at
                    // the same node.
                    commonNode1 = null;
                    pSeg1Temp = null;
                    commonNode2 = null;
                    pSeg2Temp = null;

                    for (iSeg = 0; iSeg < nSegs && !bFound; iSeg++)
                    {
                        pSegTemp = pSegIt.Current();
                        if (pSegTemp.Level1Position == l1PosSeg1 && pSegTemp.Level2Position == l2PosSeg1)
                        {
                            // When both filters are the same, the first matching segment at the
                            // node goes to pSeg2 and the second to pSeg1, so one node needs two
                            // such segments.
                            if (l1PosSeg1 == l1PosSeg2 && l2PosSeg1 == l2PosSeg2)
                            {
                                if (pSeg2Temp == null)
                                {
                                    commonNode2 = pNode;
                                    pSeg2Temp = pSegTemp;
                                }
                                else
                                {
                                    commonNode1 = pNode;
                                    pSeg1Temp = pSegTemp;
                                }
                            }
                            else
                            {
                                commonNode1 = pNode;
                                pSeg1Temp = pSegTemp;
                            }
                        }
                        else if (pSegTemp.Level1Position == l1PosSeg2 && pSegTemp.Level2Position == l2PosSeg2)
                        {
                            commonNode2 = pNode;
                            pSeg2Temp = pSegTemp;
                        }

                        // Both out segments and the shared node are set together as soon as a node
                        // has a match for each filter; bFound then ends both loops.
                        if (pSeg1Temp != null && pSeg2Temp != null)
                        {
                            commonNode = commonNode1;
                            pSeg1 = pSeg1Temp;
                            pSeg2 = pSeg2Temp;
                            bFound = true;
                            retValue = 0;
                        }
                        pSegIt++;
                    }
                }
                pNodeIt++;
            }

            return retValue;
        }

        #endregion internal and private methods

        /// <summary>
        /// Delegates to the geometry utility, which fills the bottom and top Z of the hopper and
        /// returns its success flag.
        /// </summary>
        public bool GetHopperData(out double zbot_hopper, out double ztop_hopper)
        {
            return OM.MGeometryUtil.GetHopperData(this, out zbot_hopper, out ztop_hopper);
        }

        /// <summary>
        /// Delegates to the geometry utility for the top and bottom corner points of the topside
        /// tank, returning its success flag.
        /// </summary>
        public bool GetTopWingData(out double yTopsideTop, out double zTopsideTop, out double yTopsideBottom, out double zTopsideBottom)
        {
            return OM.MGeometryUtil.GetTopWingData(this, out yTopsideTop, out zTopsideTop, out yTopsideBottom, out zTopsideBottom);
        }

        public double BreadthOfInnerBottom()
        {
            return OM.MGeometryUtil.BreadthOfInnerBottom(this);
        }


        [XmlIgnore]
        public bool IncudeCapacityModelsInGraphics { get; set; }


        /// <summary>
        /// True as soon as any panel has a segment whose level-1 position is INNERSIDE, whatever
        /// its level-2 position; false for a section without panels.
        /// </summary>
        public bool CrossSectionHasInnerSide()
        {
            foreach (MPanel panel in Panels)
            {
                foreach (MSegment pSeg in panel.Segments)
                {
                    if (pSeg.Level1Position == MEnumLevel1.INNERSIDE)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the hopper tank top nodes from the geometry utility and measures near one of them.
        /// Index 1 is used for the positive side or a symmetric section, index 0 otherwise. A
        /// height within MConst.TOLERANCE of zero is reported as not found, since the helper
        /// returns 0 when it cannot measure.
        /// </summary>
        public void GetHeightOnHopperTank(double distanceFromHopperTankTop, bool yCoorIsPositive, out String errorString, out double height)
        {
            OM.MGeometryUtil.GetTopWingAndHopperData(this, out _, out MNode[] hopperTankTopNode, out _, out _, out _, out _, out _);

            if (yCoorIsPositive || IsSymmetric)
            {
                height = GetSpecialHeightOnHopperTankTop(hopperTankTopNode[1], distanceFromHopperTankTop);
            }
            else
            {
                height = GetSpecialHeightOnHopperTankTop(hopperTankTopNode[0], distanceFromHopperTankTop);
            }

            errorString = "";
            if (Math.Abs(height) < MConst.TOLERANCE)
            {
                errorString = "The height of the hopper tank top was not found.";
            }
        }

        /// <summary>
        /// Finds a plain hopper segment (level 1 HopperTank, level 2 Undefined) at the node and
        /// takes the curve distance s of the node along it. It then samples the panel curve at s
        /// minus and s plus the distance and returns the lower Z. For example, with s = 12 and a
        /// distance of 0.5, it samples at 11.5 and 12.5. Returns 0 for a null node or one without
        /// such a segment.
        /// </summary>
        private double GetSpecialHeightOnHopperTankTop(MNode aNode, double distanceFromHopperTankTop)
        {
            if (aNode != null)
            {
                foreach (MSegment pSeg in aNode.Segments)
                {
                    if (pSeg.Level1Position == MEnumLevel1.HopperTank && pSeg.Level2Position == (int)MEnumLevel2.Undefined)
                    {
                        double s = pSeg.GetCurveDistanceAt(aNode);
                        MPoint p1 = new MPoint(), p2 = new MPoint();
                        pSeg.Panel.curNewPoint(s - distanceFromHopperTankTop, ref p1);
                        pSeg.Panel.curNewPoint(s + distanceFromHopperTankTop, ref p2);
                        return Math.Min(p1.Z, p2.Z);
                    }
                }

            }
            return 0;

        }

        /// <summary>
        /// returns height of bracket's lower points in the panel of main frame.
        /// Intended use is especially on tween decks. If there are more than one main frames it returns the highest point.
        /// Two main frames, one port and one starboard, are fairly close to each other.
        /// </summary>
        /// <param name="bracketAddition"></param>
        /// <param name="error"></param>
        /// <param name="zLowerBracket"></param>        
        public void GetHeightOfLowerMainFrameBracketIncludingAddition(double bracketAddition, bool yCoorIsPositive, out String error, out double zLowerBracket)
        {
            // Only main frames (MFRAME with MainFrameData) on the requested side count, or all of
            // them for a symmetric section. Each frame's height is the lower of its two bracket
            // end points. The first frame sets the result; a later frame that differs by more than
            // 0.1 raises it to the higher value and sets the warning. If no frame matches, the
            // result stays 0.0 with no error text.
            zLowerBracket = 0.0;
            error = "";
            int counter = 0;
            foreach (MPanel panel in Panels)
            {
                foreach (MTransverseStiffener pTrSt in panel.TransverseStiffeners)
                {
                    if (pTrSt.ElementType == MEnumLevel3Element.MFRAME && pTrSt.MainFrameData != null && ((yCoorIsPositive && pTrSt.Position.Y >= 0) || (!yCoorIsPositive && pTrSt.Position.Y < 0) || IsSymmetric))
                    {
                        MPoint pFrame, pWt;
                        pTrSt.GetEndPointsOfMainFrameBrackets(bracketAddition, out pFrame, out pWt);

                        if (counter == 0)
                        {
                            zLowerBracket = Math.Min(pFrame.Z, pWt.Z);
                        }
                        else
                        {
                            // Heights within 0.1 of the current value are treated as the same
                            // frame height and leave it unchanged. For example, 5.00 followed by
                            // 5.08 keeps 5.00, while 5.30 raises it to 5.30.
                            if (Math.Abs(zLowerBracket - Math.Min(pFrame.Z, pWt.Z)) > 0.1)
                            {
                                zLowerBracket = Math.Max(zLowerBracket, Math.Min(pFrame.Z, pWt.Z));
                                error = "More than one main frames with different lower point are found. Using the highest point.";
                            }
                        }
                        counter++;
                    }
                }
            }
        }

        public String VersionInfo { get; set; }

        /// <summary>
        /// Counts plates, longitudinal stiffeners and transverse stiffeners by material and returns
        /// true only when both kinds occur. Any material type other than MAluminium is counted as
        /// steel, and TGIRDER transverse members are left out of the count.
        /// </summary>
        public bool IsAluminiumAndSteelUsed()
        {
            int steelcounter = 0;
            int aluminiumCounter = 0;
            foreach (MPanel panel in Panels)
            {
                foreach (MPlate pPlate in panel.Plates)
                {
                    if (pPlate.Material.MaterialTypeId == MEnumSteelType.MAluminium)
                    {
                        aluminiumCounter++;
                    }
                    else
                    {
                        steelcounter++;
                    }
                }

                foreach (MStiffener stiff in panel.Stiffeners)
                {
                    if (stiff.Material.MaterialTypeId == MEnumSteelType.MAluminium)
                    {
                        aluminiumCounter++;
                    }
                    else
                    {
                        steelcounter++;
                    }
                }

                foreach (MTransverseStiffener trSt in panel.TransverseStiffeners)
                {
                    if (trSt.ElementType != MEnumLevel3Element.TGIRDER)
                    {
                        if (trSt.Material.MaterialTypeId == MEnumSteelType.MAluminium)
                        {
                            aluminiumCounter++;
                        }
                        else
                        {
                            steelcounter++;
                        }
                    }
                }
            }

            if (steelcounter > 0 && aluminiumCounter > 0)
                return true;
            else
                return false;

        }
    }
}
