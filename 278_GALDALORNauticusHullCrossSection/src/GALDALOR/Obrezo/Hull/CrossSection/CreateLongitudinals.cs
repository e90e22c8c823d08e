/*
 * Lays out longitudinal stiffeners along selected segments of one or more panels in the current
 * cross section, and records them for undo and journaling. Execute picks the current panel from
 * PanelScriptId, reads the ship's main dimensions, and falls back to the current panel's segments
 * when nothing is selected. multiPanel splits the selection into the parallel lists panels and
 * panelSegments. InsertLongitudinalStiffeners works through these one panel at a time, and
 * Journalize replays them as selection commands. The id and panel id of each created stiffener are
 * stored so UnExecute can delete them, and SetStiffenerOrientation sets the web and flange angles
 * of each new stiffener.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Obrezo.Hull.CrossSection;
using GALDALOR.Common;
using System.Collections;
using GALDALOR.Obrezo.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    /// <summary>
    /// Command that creates one or more long. ordinary stiffeners in existing panel
    /// </summary>
    public class CreateLongitudinals : GeometryBase
    {
        /// <summary>
        /// Number of panels gathered by multiPanel; it stays zero until Execute has run with a
        /// non-empty selection.
        /// </summary>
        public int PanelCount
        {
            get
            {
                return panels.Count;
            }
        }
        public CreateLongitudinals()
        {
        }

        // panel id where the stiffeners are to be created
        private string _panelID;
        /// <summary>
        /// panel script id where the stiffeners are to be created
        /// </summary>
        public string PanelScriptId
        {
            get { return _panelID; }
            set { _panelID = value; }
        }

        /// <summary>
        /// Distance between stiffeners. A value within MConst.TOLERANCE of zero limits the layout
        /// to one stiffener, and InsertLongitudinalStiffeners flips its sign when laying out
        /// backwards along the curve.
        /// </summary>
        private double _spacing;
        /// <summary>
        ///  The spacing
        /// </summary>
        public double Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        // integer defining the id of the first stiffener to be created
        private int _firstId = 1;
        /// <summary>
        /// integer defining the id of the first stiffener to be created
        /// </summary>
        public int FirstId
        {
            get { return _firstId; }
            set { _firstId = value; }
        }

        /// <summary>
        /// Upper bound on stiffeners created per panel. The counter only advances on actual
        /// creation, so snapped or skipped positions do not use it up; with 0, a nonzero spacing
        /// and a curve or local distance reference, no stiffener is made.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// count
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// Set at the end of InsertLongitudinalStiffeners to the id after the last one consumed,
        /// and -1 until then. Example: FirstId 1 and IdStep 1 with two stiffeners made gives 3.
        /// </summary>
        private int _idNext = -1;
        /// <summary>
        /// idNext
        /// </summary>
        public int IdNext
        {
            get { return _idNext; }
            set { _idNext = value; }
        }

        /// <summary>
        /// How spacing is measured. LOCALY and LOCALZ step from the previous point, and DISTCURVE
        /// (or any other value not matched) steps by curve length from the panel start. GLOBALY and
        /// GLOBALZ place one stiffener and keep the selected end points.
        /// </summary>
        private MEnumDistRef _distRef = MEnumDistRef.DISTCURVE;
        /// <summary>
        /// Edge-distance
        /// </summary>
        public MEnumDistRef DistRef
        {
            get { return _distRef; }
            set { _distRef = value; }
        }

        /// <summary>
        /// When true, each position snapped onto a junction node still consumes an id, so the
        /// stiffener ids leave gaps at those nodes.
        /// </summary>
        private bool _includeGirders = false;
        /// <summary>
        /// Girders As well as Long. Ordinary Stiffeners or  only Ordinary Stiffeners
        /// </summary>
        public bool IncludeGirders
        {
            get { return _includeGirders; }
            set { _includeGirders = value; }
        }

        /// <summary>
        /// Id increment between consecutive stiffeners. The counter starts at FirstId minus IdStep,
        /// so the first stiffener gets FirstId.
        /// </summary>
        private int _idStep = 1;
        /// <summary>
        /// idStep
        /// </summary>
        public int IdStep
        {
            get { return _idStep; }
            set { _idStep = value; }
        }

        /// <summary>
        /// When true and the panel already has a stiffener in the selected range, layout starts at
        /// the existing stiffener at or before the range end (forward) or at or after its start
        /// (backward). The insert fails if no such stiffener is found.
        /// </summary>
        private bool _startAtStiffener = true;
        /// <summary>
        /// startAtStiffener
        /// </summary>
        public bool StartAtStiffener
        {
            get { return _startAtStiffener; }
            set { _startAtStiffener = value; }
        }

        /// <summary>
        /// Backwards layout swaps the end points and negates the spacing for local and curve
        /// distance references.
        /// </summary>
        private bool _layoutForward = true;
        /// <summary>
        /// Direction do the layout.
        /// </summary>
        public bool LayoutForward
        {
            get { return _layoutForward; }
            set { _layoutForward = value; }
        }

        private MEnumWebDirection _webDirection = MEnumWebDirection.Normal;
        /// <summary>
        /// Sets the WebDirection
        /// </summary>
        public MEnumWebDirection WebDirection
        {
            get { return _webDirection; }
            set { _webDirection = value; }
        }

        private MEnumSegmentSide _segmentSide = MEnumSegmentSide.MLeft;
        /// <summary>
        /// Sets the SegmentSide
        /// </summary>
        public MEnumSegmentSide SegmentSide
        {
            get { return _segmentSide; }
            set { _segmentSide = value; }
        }

        /// <summary>
        /// When empty at Execute, it is filled with all segments of the current panel, and that
        /// content is kept afterwards.
        /// </summary>
        private MList<MSegment> _selectedSegments = new MList<MSegment>();
        /// <summary>
        /// Gets and sets the SelectedSegments list
        /// </summary>
        public MList<MSegment> SelectedSegments
        {
            get { return _selectedSegments; }
            set { _selectedSegments = value; }
        }

        /// <summary>
        /// Script ids of every stiffener created, cleared at each Execute. UnExecute tries each of
        /// them against each panel id in _createdStiffenersPanelID.
        /// </summary>
        private List<String> _createdStiffenersID = new List<String>();
        private List<String> _createdStiffenersPanelID = new List<String>();
        /// <summary>
        /// Parallel lists built by multiPanel: panelSegments[k] holds the selected segments of
        /// panels[k], in the panel's own segment order.
        /// </summary>
        List<MPanel> panels = new List<MPanel>();
        List<MSegment[]> panelSegments = new List<MSegment[]>();

        /// <summary>
        /// Gets and sets the IsFlangeForward
        /// </summary>
        private bool _isFlangeForward = false;
        /// <summary>
        /// Chooses which side of the web the flange turns to; it is read by SetStiffenerOrientation
        /// and written as the last journal argument.
        /// </summary>
        public bool IsFlangeForward
        {
            get { return _isFlangeForward; }
            set { _isFlangeForward = value; }
        }

        /// <summary>
        /// For a UC, this is the detailed command sting used for the audit trail
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Numbers are formatted with the current culture here, unlike in the journal line.
            return "Create Longitudinals " + _count.ToString() + ", " +
                _firstId.ToString() + ", " + _spacing.ToString();
        }

        /// <summary>
        /// Undo the actions of the command.
        /// </summary>
        public bool UnExecute()
        {
            bool success = false;

            // Every recorded stiffener id is tried against every recorded panel id. The result is
            // that of the last DeleteStiffener call, and false when nothing was recorded.
            foreach (String panelID in _createdStiffenersPanelID)
            {
                for (int i = 0; i < _createdStiffenersID.Count; i++)
                {
                    success = CsComponent.Commands.DeleteStiffener(_createdStiffenersID[i], panelID);
                }
            }

            return success;
        }

        /// <summary>
        /// UMC and the audit trail use this. Returns true if this command can be reversed and canceled with the UnExecute() function.
        /// </summary>
        /// <returns>True if command can be undone. Default is false.</returns>
        public bool CanUnExecute()
        {
            return true;
        }

        /// <summary>
        /// Executes this command i.e. creates stiffeners
        /// </summary>
        public override bool Execute()
        {
            // Selects the panel whose script id matches PanelScriptId, ignoring case. If several
            // match, the last one wins; if none matches, the current panel is left unchanged.
            foreach (MPanel p in CsComponent.Commands.CurrentCrossSection.Panels)
            {
                if (p.ScriptId.ToLower() == this.PanelScriptId.ToLower())
                    CsComponent.Commands.CurrentPanel = p;
            }
            #region get mainDim
            GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }

            //get mainDim
            GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            // Only the first row of the principal-data table is used. A missing row throws, and
            // that is reported as invalid main dimensions.
            try
            { mainDim = ds.CVesselPrincipleDataAttrTable[0]; }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }
            #endregion

            MStiffener stiff = null;

            // Without an explicit selection the whole current panel is used, so the panel lookup
            // above decides which segments are stiffened.
            if (SelectedSegments.Count <= 0)
            {
                if (CsComponent.Commands.CurrentPanel != null)
                {
                    foreach (MSegment s in CsComponent.Commands.CurrentPanel.Segments)
                    {
                        SelectedSegments.Add(s);
                    }
                }
            }

            if (SelectedSegments.Count > 0)
            {
                // Panels are grouped only while the list is empty, so a repeated Execute reuses
                // the earlier grouping even if SelectedSegments has changed.
                if (panels.Count < 1)
                { multiPanel(); }

                // Ids are collected across all panels of a run, so UnExecute covers every panel.
                _createdStiffenersID.Clear();
                int indx = 0;
                foreach (MPanel p in panels)
                {
                    // stiff keeps only the result of the last panel, so the return value depends
                    // on whether that panel got a new stiffener.
                    stiff = InsertLongitudinalStiffeners(CsComponent.Commands.CurrentCrossSection, p, panelSegments[indx], mainDim);
                    indx++;
                }
            }

            if (stiff == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Organizes multi-panel selections into panels and segments within each panel
        /// </summary>
        private void multiPanel()
        {
            // A fresh segment serves as the previous entry for the first comparison.
            MSegment first = new MSegment();

            // Create a list or pannels for the selected segments
            foreach (MSegment seg in SelectedSegments)
            {
                // Each segment adds its parent, and the addition is undone when the previous
                // segment had the same parent, so a run of consecutive segments from one panel
                // yields one entry. Example: segments from A, A, B give panels [A, B].
                panels.Add((MPanel)seg.Parent);

                if ((MPanel)seg.Parent == (MPanel)first.Parent)
                    panels.Remove((MPanel)seg.Parent);

                first = seg;
            }

            // For each panel, create a list of all the selected segments from that panel
            foreach (MPanel p in panels)
            {
                MList<MSegment> thisSegmentList = new MList<MSegment>();
                // get list of selected segments from this panel
                foreach (MSegment seg in SelectedSegments)
                {
                    if ((MPanel)seg.Parent == p)
                    {
                        thisSegmentList.Add(seg);
                    }
                }
                // sort the list to be in order
                MList<MSegment> orderedSegmentList = new MList<MSegment>();
                {
                    // Walks the panel's segments in order and keeps those that were selected, so
                    // the array follows the panel direction whatever the selection order. Example:
                    // panel segments s1, s2, s3 selected as s3, s1 give [s1, s3].
                    for (int i = 0; i < p.Segments.Count; i++)
                    {
                        for (int j = 0; j < thisSegmentList.Count; j++)
                        {
                            if (p.Segments[i] == thisSegmentList[j])
                            {
                                orderedSegmentList.Add(thisSegmentList[j]);
                            }
                        }
                    }
                    // Added in the same order as panels, which keeps the two lists index-aligned
                    // for Execute and Journalize.
                    panelSegments.Add(orderedSegmentList.ToArray());
                    orderedSegmentList.Clear();
                }
            }
        }

        /// <summary>
        /// Used for UI validation.
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            if (this.CrossSection == null)
                return false; //Command cannot be executed if no valid current cross section has been defined

            // Requires a current panel, although Execute itself looks up the panel from
            // PanelScriptId.
            if (CsComponent.Commands.CurrentPanel == null)
                return false;

            return true;
        }

        /// <summary>
        /// Writes journal commands to file.
        /// </summary>
        /// <param name="journalFile">The journal file.</param>
        public override void Journalize(string journalFile)
        {

            if (CsComponent.Commands.CurrentPanel == null)
                return;

            int count = this._count;
            double spacing = this._spacing;
            MEnumDistRef distRef = this._distRef;
            MEnumSegmentSide segmentSide = this._segmentSide;
            MEnumWebDirection webDirection = this._webDirection;
            bool startAtStiffener = this._startAtStiffener;
            bool layoutForward = this._layoutForward;
            int firstId = this._firstId;
            int idStep = this._idStep;
            bool includeGirders = this._includeGirders;

            int j = 0;
            // Select commands are written before the create command, so a replay rebuilds the
            // multi-panel selection first. panels is empty until Execute has run, and then only
            // the create line is written.
            foreach (MPanel panel in panels)
            {
                HullCommandBase.JournalFileWrite(journalFile, "CrossSection.Commands.SelectPanel(" + "\"" + panel.ScriptId + "\"" + ",\"false\");");

                foreach (MSegment seg in panelSegments[j])
                {
                    HullCommandBase.JournalFileWrite(journalFile, "CrossSection.Commands.SelectSegment(" + "\"" + seg.ScriptId + "\"" + ",\"false\");");
                }
                j++;
            }

            // Booleans are written as quoted lower-case text. The spacing is written with
            // invariant numbers, like CreateNode.
            HullCommandBase.JournalFileWrite(journalFile, "CrossSection.Commands.CreateLongitudinals(" + "\"" + PanelScriptId.ToString() + "\"" + ", " + count.ToString() + ", " +
                spacing.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", MEnumDistRef." + distRef.ToString() + ", " + "MEnumSegmentSide." + segmentSide.ToString() + ", " +
                "MEnumWebDirection." + webDirection.ToString() + ", " + "\"" + startAtStiffener.ToString().ToLower() + "\"" + ", " +
                "\"" + layoutForward.ToString().ToLower() + "\"" + ", " +
                firstId.ToString() + ", " + idStep.ToString() + ", " + "\"" + includeGirders.ToString().ToLower() + "\"" +
                ", \"" + IsFlangeForward.ToString().ToLower() + "\"" + ");");

        }
        /// <summary>
        /// Gets the stiffener spec.
        /// </summary>
        /// <param name="currentCrossSection">      . </param>
        /// <param name="currentPanel">The parent panel</param>
        /// <param name="pSegments">Segments involded</param>
        /// <param name="mainDim">ship data</param>
        /// <returns>a stiffener spec definition</returns>
        public MStiffener InsertLongitudinalStiffeners(MCrossSection currentCrossSection, MPanel currentPanel, MSegment[] pSegments, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            int rc, stfnCnt = 0;
            bool bhasExtOrdinary = false;
            int lRowLen;
            bool flag_single = false;
            bool moreStiff = true;
            MStiffener aStiffener = null;

            // make an ArrayList of all the segments selected
            MList<MSegment> listSels = new MList<MSegment>();
            // Copies the ordered segment array. An empty array returns null before SkipScripting
            // is touched.
            for (int i = 0; i < pSegments.Length; i++)
            {
                listSels.Add(pSegments[i]);
            }

            lRowLen = listSels.Count;
            if (lRowLen <= 0)
                return null;

            bool oldSkipScripting = MPilotObject.SkipScripting;
            // Scripting is suppressed for the whole layout. Every return after this point restores
            // the saved value, and any new early return must do the same.
            MPilotObject.SkipScripting = true;

            MPanel cpanel = currentPanel;
            // The range runs from the start node of the first selected segment to the end node of
            // the last one, measured as curve length along the panel.
            MPoint firstPoint = listSels[0].StartNode;
            MPoint lastPoint = listSels[(listSels.Count - 1)].EndNode;
            double first = cpanel.curLen(firstPoint);
            double last = cpanel.curLen(lastPoint);

            // Check to see if the panel already has stiffeners
            stfnCnt = cpanel.Stiffeners.GetItemsInContainer();

            // Check if cpanel has a stiffener within the segment range
            MStiffener closestStiffener = cpanel.Stiffeners.getObjectAt(first, MEnumComparison.GEQ);
            // An existing stiffener counts as inside the range when the one found from the range
            // start with GEQ lies no further than the range end.
            if (closestStiffener != null && closestStiffener.CurveDistance <= last)
            {
                bhasExtOrdinary = true;
            }

            // get user's inputs
            double stfnSpacing, stfnDistAlongPanel, maxStfns;
            int id, id_step;
            MEnumDistRef eDistRef;
            stfnSpacing = this._spacing;
            maxStfns = this._count;
            id = this._firstId;
            flag_single = this._includeGirders;
            id_step = this._idStep;
            // Backing off one step lets the loop add IdStep before each use. Example: FirstId 10
            // and IdStep 2 give ids 10, 12, 14.
            id -= id_step;
            eDistRef = this._distRef;
            stfnDistAlongPanel = stfnSpacing;

            // Zero spacing would never advance the point, so only one stiffener is allowed.
            if (Math.Abs(stfnSpacing) < MConst.TOLERANCE)
                maxStfns = 1;

            // Global distance references keep the selected end points here; only local and curve
            // references move them onto the existing stiffener.
            if (_startAtStiffener && bhasExtOrdinary)
            {
                if (_layoutForward)
                {
                    MStiffener closerstiffener = cpanel.Stiffeners.getObjectAt(last, MEnumComparison.LEQ);
                    if (closerstiffener == null)
                    {
                        MPilotObject.SkipScripting = oldSkipScripting;
                        return null;
                    }
                    if (eDistRef != MEnumDistRef.GLOBALY && eDistRef != MEnumDistRef.GLOBALZ)
                        firstPoint = closerstiffener.Position;

                }
                else
                {
                    MStiffener closerstiffener = cpanel.Stiffeners.getObjectAt(first, MEnumComparison.GEQ);
                    if (closerstiffener == null)
                    {
                        MPilotObject.SkipScripting = oldSkipScripting;
                        return null;
                    }
                    if (eDistRef != MEnumDistRef.GLOBALY && eDistRef != MEnumDistRef.GLOBALZ)
                        lastPoint = closerstiffener.Position;
                }
            }
            else if (stfnCnt > 0)
            {
                //move firstPoint to the end of an existing ordinary stiffener
                if (_layoutForward)
                {
                    // With stiffeners present but no start-at-stiffener, the segment nearest an
                    // existing stiffener is found. Its end node becomes the start when that
                    // stiffener lies in the range (with tolerance) and more than one segment is
                    // selected.
                    aStiffener = cpanel.Stiffeners.getObjectAt(last, MEnumComparison.LEQ);
                }
                else
                {
                    aStiffener = cpanel.Stiffeners.getObjectAt(first, MEnumComparison.GEQ);
                }

                if (aStiffener != null)
                {
                    MPilotObject closestSegSel = new MPilotObject();
                    currentCrossSection.SelectObject(aStiffener.Position, ref closestSegSel, MEnumSelectFilter.SEL_SEGMENT);
                    MSegment closestSeg = (MSegment)closestSegSel;
                    double segDist = aStiffener.CurveDistance;

                    if (segDist >= first - MConst.TOLERANCE && segDist <= last + MConst.TOLERANCE && closestSeg != null && lRowLen > 1)
                    {
                        //move firstPoint to the end of an existing ordinary stiffener
                        if (eDistRef != MEnumDistRef.GLOBALY && eDistRef != MEnumDistRef.GLOBALZ)
                            firstPoint = closestSeg.EndNode;
                    }
                }

            }

            // The range limits are recomputed from the possibly moved points before the swap
            // below, so first and last keep their forward meaning in the loop bounds even when
            // laying out backwards.
            first = cpanel.curLen(firstPoint);
            last = cpanel.curLen(lastPoint);

            //If we are laying out backwards, we follow curve from its end
            //To follow the curve from end, we should swich the node,
            //multiply spacing with -1.

            if (!_layoutForward && eDistRef != MEnumDistRef.GLOBALY && eDistRef != MEnumDistRef.GLOBALZ) //if first and last and node array sre rotated
            {
                MPoint temppoint = lastPoint;
                lastPoint = firstPoint;
                firstPoint = temppoint;
                stfnSpacing *= -1;
            }

            MStiffener curStiff = null;

            MPoint currentP = new MPoint();
            MPoint sPositions = cpanel.StartPoint;
            int refptset = -1;
            double tmpLen = 0;
            // The first position is one spacing away from the start point, never on the start
            // point itself.
            if (eDistRef == MEnumDistRef.LOCALY)
            {
                rc = cpanel.curNewPoint(firstPoint, stfnSpacing, MEnumDistRef.LOCALY, currentP, ref refptset);
            }
            else if (eDistRef == MEnumDistRef.LOCALZ)
            {
                rc = cpanel.curNewPoint(firstPoint, stfnSpacing, MEnumDistRef.LOCALZ, currentP, ref refptset);
            }
            else if (eDistRef == MEnumDistRef.GLOBALY)
            {
                // Global references use the unsigned spacing from the start point and cap the
                // count at one.
                tmpLen = stfnDistAlongPanel;
                rc = cpanel.curNewPoint(firstPoint, tmpLen, MEnumDistRef.GLOBALY, currentP, ref refptset);
                maxStfns = 1;
            }
            else if (eDistRef == MEnumDistRef.GLOBALZ)
            {
                tmpLen = stfnDistAlongPanel;
                rc = cpanel.curNewPoint(firstPoint, tmpLen, MEnumDistRef.GLOBALZ, currentP, ref refptset);
                maxStfns = 1;
            }
            else
            {
                // Curve distance is measured from the panel start point, and an overshoot of less
                // than one unit past the range end is pulled back to the end. Example: start at
                // 1200, spacing 800 and last 1999.6 give 2000, which becomes 1999.6.
                tmpLen = cpanel.curLen(firstPoint) + stfnSpacing;
                if (tmpLen > last && tmpLen < last + 1)//Check if last stiffener is created near the panel end
                    tmpLen = last;
                rc = cpanel.curNewPoint(sPositions, tmpLen, MEnumDistRef.DISTCURVE, currentP, ref refptset);
            }

            // A failed point placement ends the layout with no stiffener, and the temporary point
            // is removed first.
            if (rc != 0)
            {
                currentP.Remove();
                MPilotObject.SkipScripting = oldSkipScripting;
                return null;
            }

            double currentPLen = cpanel.curLen(currentP);

            // Stiffener size scales with mD times 1000: the web value is one seventieth of it and
            // the flange half of that. Example: mD 21 gives 300 and 150; a value not above
            // MConst.TOLERANCE falls back to 200 and 90.
            double hRSL = (mainDim.mD * 1000);
            double webRadius;
            double flangeWidth;
            if (hRSL > MConst.TOLERANCE)
            {
                webRadius = hRSL / 70;
                flangeWidth = webRadius * 0.5;
            }
            else
            {
                webRadius = 200;
                flangeWidth = 90;
            }

            // The loop stops on a placement error, after maxStfns creations, when a stop flag is
            // set, or when the point leaves the range; j counts only created stiffeners.
            for (int j = 0; rc == 0 && j < maxStfns && moreStiff && currentPLen >= first && currentPLen <= last; ) // run through all
            {
                MContainerIterator<MSegment> segIt = cpanel.Segments.InitIterator();
                // refptset from curNewPoint is used as the index of the segment that holds the
                // current point.
                for (int i = 0; i < refptset; i++)
                    segIt++;
                MSegment intSeg = segIt.Current();
                MNode firstNode = intSeg.StartNode;
                MNode lastNode = intSeg.EndNode;

                double distIntPFs = cpanel.curLen(currentP, firstNode);
                double distIntPLs = cpanel.curLen(currentP, lastNode);

                int itemNum = firstNode.Segments.GetItemsInContainer();
                int itemNum2 = lastNode.Segments.GetItemsInContainer();

                bool createIt = true;
                // A point within MDefault.AUTO_SNAP of a node shared by more than two segments is
                // moved onto that node and gets no stiffener. With IncludeGirders, the id is still
                // consumed.
                if (itemNum > 2 && distIntPFs < MDefault.AUTO_SNAP)
                {
                    currentP.Y = firstNode.Y;
                    currentP.Z = firstNode.Z;
                    createIt = false;
                    if (_includeGirders)
                        id += id_step;
                }
                if (itemNum2 > 2 && distIntPLs < MDefault.AUTO_SNAP)
                {
                    currentP.Y = lastNode.Y;
                    currentP.Z = lastNode.Z;
                    createIt = false;
                    if (_includeGirders)
                        id += id_step;
                }

                //** Do not layout other stiffeners on boundary segments
                if (intSeg.Level1Position == MEnumLevel1.PANEL_BOUNDARY)
                {
                    // Reaching a panel boundary segment ends the layout at once, without advancing
                    // the point.
                    createIt = false;
                    moreStiff = false;
                }
                else
                {
                    // On a panel that already has stiffeners, a new one is made only when the
                    // nearest stiffener is more than AUTO_SNAP away, so stiffeners are not stacked
                    // on existing positions.
                    if (createIt && cpanel.Stiffeners.GetItemsInContainer() > 0)//** do not layout other stiffeners on stiffened segments
                    {
                        createIt = false;
                        MPilotObject selectedSegment = new MPilotObject();
                        double disttostiffener = currentCrossSection.SelectObject(currentP, ref selectedSegment, MEnumSelectFilter.SEL_STIFFENER);
                        MStiffener selStfSeg = (MStiffener)selectedSegment;
                        if (disttostiffener > MDefault.AUTO_SNAP)
                        {
                            createIt = true;
                        }
                    }

                    if (createIt)
                    {
                        id += id_step;

                        // The stiffener is named by the id counter and indexed by the panel's
                        // current stiffener count.
                        curStiff = new MStiffener(id.ToString(), cpanel.Stiffeners.Count, cpanel, 0.0, 0, webRadius, flangeWidth, ref currentP, _distRef);
                        j++;
                        curStiff.Properties.bf = flangeWidth;
                        SetStiffenerOrientation(curStiff, _segmentSide, _isFlangeForward, _webDirection);

                        _createdStiffenersID.Add(curStiff.ScriptId);
                        // Each panel id is recorded once for UnExecute.
                        if (!_createdStiffenersPanelID.Contains(curStiff.Panel.ScriptId))
                        {
                            _createdStiffenersPanelID.Add(curStiff.Panel.ScriptId);
                        }
                    }
                    // The point advances whether or not a stiffener was made, so a snapped
                    // junction is skipped rather than retried.
                    if (eDistRef == MEnumDistRef.LOCALY)
                    {
                        rc = cpanel.curNewPoint(currentP, stfnSpacing, MEnumDistRef.LOCALY, currentP, ref refptset);
                    }
                    else if (eDistRef == MEnumDistRef.LOCALZ)
                    {
                        rc = cpanel.curNewPoint(currentP, stfnSpacing, MEnumDistRef.LOCALZ, currentP, ref refptset);
                    }
                    else
                    {
                        // Global references also fall through to this branch, but the check below
                        // stops them after this step.
                        tmpLen += stfnSpacing;
                        rc = cpanel.curNewPoint(sPositions, tmpLen, MEnumDistRef.DISTCURVE, currentP, ref refptset);
                    }
                    currentPLen = cpanel.curLen(currentP);

                    if (Math.Abs(stfnSpacing) < MConst.TOLERANCE || eDistRef == MEnumDistRef.GLOBALY || eDistRef == MEnumDistRef.GLOBALZ) //** first spacing is zero or spacing type is global
                    {
                        moreStiff = false;
                    }

                    // Layout stops one unit short of either end of the curve: backward when the
                    // position drops below 1, forward when it passes last minus 1.
                    if (currentPLen < 1 && !_layoutForward)
                    {
                        moreStiff = false;
                    }

                    if (currentPLen > last - 1 && _layoutForward)
                    {
                        moreStiff = false;
                    }
                }
            }

            // The returned stiffener is the last one created, or null when none was, even if every
            // placement succeeded.
            _idNext = id + id_step;
            currentP.Remove();
            MPilotObject.SkipScripting = oldSkipScripting;
            return curStiff;
        }

        /// <summary>
        /// Calculates and set the orientation(WEb and Flange angles) on a stiffener.
        /// </summary>
        /// <param name="aStiffener">The stiffener</param>
        /// <param name="side">Left/Right</param>
        /// <param name="flangeFwd">Flange Forward/Backwards</param>
        /// <param name="webDirection">Web Direction</param>
        private void SetStiffenerOrientation(MStiffener aStiffener, MEnumSegmentSide side, Boolean flangeFwd, MEnumWebDirection webDirection)
        {
            MPanel pnl = aStiffener.Panel;
            // The panel's tangent angle at the stiffener position drives both the web and flange
            // angles.
            double pLen = pnl.curAngle(aStiffener.Position);
            double offset = 0;
            // For fixed web directions, offset turns the web by π to keep it on the chosen side.
            // Example, left side, Vertical: tangent 0 gives web π/2, and tangent π gives offset π
            // and web 3π/2.
            if (webDirection == MEnumWebDirection.Vertical)
            {
                if (pLen >= MConst.PI / 2 && pLen < MConst.PI + MConst.PI / 2)
                {
                    offset = MConst.PI;
                }
            }
            else if (webDirection == MEnumWebDirection.Horizontal)
            {
                // Example, left side, Horizontal: tangent π/2 keeps offset 0 and web π, and
                // tangent 3π/2 gives offset π and web 2π.
                if (pLen > MConst.PI && pLen < 2 * MConst.PI)
                {
                    offset = MConst.PI;
                }
            }
            else
            {
                if (pLen >= MConst.PI / 2 && pLen < MConst.PI) offset = MConst.PI / 2;
                if (pLen >= MConst.PI && pLen < MConst.PI + MConst.PI / 2) offset = MConst.PI;
                if (pLen >= MConst.PI + MConst.PI / 2 && pLen < 2 * MConst.PI) offset = MConst.PI + MConst.PI / 2;
            }

            double webAngle;
            //Web direction preset
            if (side == MEnumSegmentSide.MLeft)
            {
                // The Normal direction puts the web perpendicular to the panel, a quarter turn
                // left or right of the tangent.
                webAngle = pLen + MConst.PI / 2;
                if (webDirection == MEnumWebDirection.Horizontal)
                {
                    webAngle = MConst.PI + offset;
                }
                else if (webDirection == MEnumWebDirection.Vertical)
                {
                    webAngle = MConst.PI / 2 + offset;
                }
            }
            else
            {
                webAngle = pLen - MConst.PI / 2;
                if (webDirection == MEnumWebDirection.Horizontal)
                {
                    webAngle = 0 + offset;
                }
                else if (webDirection == MEnumWebDirection.Vertical)
                {
                    webAngle = -MConst.PI / 2 + offset;
                }
            }

            //Flange Direction Bottom
            double flangeAngle;
            // The flange is a quarter turn from the web, to opposite sides for forward and
            // backward. Example, left side with web π/2: forward gives 0, backward gives π.
            if (flangeFwd)
            {
                if (side == MEnumSegmentSide.MLeft)
                    flangeAngle = webAngle - (MConst.PI / 2);
                else
                    flangeAngle = webAngle + (MConst.PI / 2);
            }
            else
            {
                if (side == MEnumSegmentSide.MLeft)
                    flangeAngle = webAngle + (MConst.PI / 2);
                else
                    flangeAngle = webAngle - (MConst.PI / 2);

            }

            aStiffener.Properties.AngleFlange = flangeAngle;
            aStiffener.Properties.AngleWeb = webAngle;
        }
    }
}
