/*
 * Builds the inner bottom panel of a ship cross-section in one of three shapes: with an inner
 * side, with a hopper, or flat. Execute calls CreateInnerBottom, which looks up the cross-section
 * position row whose script id matches the current cross-section extent. CreateGeometry then picks
 * the shape from which row fields are filled in. The inner-side shape wins over the hopper shape,
 * and the flat inner bottom is the fallback. Each builder adds a named panel, links its segments
 * end to end, and finishes with PanelIntersection and DeleteOverlapSegm against the rest of the
 * section. Invalid input is reported either through _errorMsg with a false result, or through a
 * MelvenixException that Execute logs.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CrossSection.MConst;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class CreateInnerBottomSide : GeometryBase
    {
        /// <summary>
        /// Only Journalize reads this field, and it casts the value to MCrossSection.
        /// </summary>
        private object _csobj;
        private String _frameStart;
        private String _frameEnd;
        /// <summary>
        /// When this is null or empty, each builder falls back to its own default panel name.
        /// </summary>
        private string _InnerBottomSideName;

        public object Csobj
        {
            set { _csobj = value; }
            get { return _csobj; }
        }
        public string FrameStart
        {
            set { _frameStart = value; }
            get { return _frameStart; }
        }
        public string FrameEnd
        {
            set { _frameEnd = value; }
            get { return _frameEnd; }
        }
        public string InnerBottomSideName
        {
            set { _InnerBottomSideName = value; }
            get { return _InnerBottomSideName; }
        }
        public CreateInnerBottomSide() : base() { }

        #region ICommands Members
        public override string ToString()
        {
            return "CreateInnerBottomSide";
        }
        /// <summary>
        /// Exceptions are logged and swallowed, and the method then returns false; formOpt is always
        /// 0 here.
        /// </summary>
        public override bool Execute()
        {
            bool doExecute = true;
            try
            {
                doExecute = CreateInnerBottom(X_Pos, 0);
            }
            catch (Exception ex)
            {
                doExecute = false;
                if (CsComponent != null)
                    CsComponent.Errors.Add(new GALDALOR.Common.Message(ex));
            }
            return doExecute;
        }

        /// <summary>
        /// Always true, so every check happens during execution.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override void Journalize(string journalFile)
        {
            MCrossSection cs = (MCrossSection)_csobj;
            // Writes a CreateInnerBottomSide script call with the cross-section script id and the
            // two frame labels, each quoted verbatim.
            GALDALOR.Nauticus.Hull.Model.HullCommandBase.JournalFileWrite(journalFile, @"CrossSection.Commands.CreateInnerBottomSide(" + cs.ScriptId + @",""" + _frameStart + @""",""" + _frameEnd + @""");");
        }
        #endregion

        /// <summary>
        /// Performs the same ship-data, main-dimension and script-id lookup as the girder command.
        /// Only the first row whose script id matches is built. xPos appears only in the not-found
        /// message.
        /// </summary>
        public bool CreateInnerBottom(double xPos, int formOpt)
        {
            ShipDataDS shipData = Ship.ShipData.DataSet;
            if (shipData == null)
            {
                _errorMsg.Append("Ship data not defined.");
                return false;
            }
            int numRows = shipData.CCrossSectPositions.Rows.Count;
            if (numRows <= 0)
            {
                _errorMsg.Append("No cross sections are defined.");
                return false;
            }
            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                mainDim = shipData.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }
            string currentSID = CsComponent.Commands.CurrentCrossSectionExtent.ScriptId;
            for (int i = 0; i < numRows; i++)
            {
                ShipDataDS.CCrossSectPositionsRow row = (ShipDataDS.CCrossSectPositionsRow)shipData.CCrossSectPositions.Rows[i];
                if (row != null && !row.IsmScriptIDNull() && currentSID == row.mScriptID)
                    return CreateGeometry(formOpt, shipData, row, mainDim);
            }
            _errorMsg.Append("Cross section is not defined at position " + xPos + ".");
            return false;
        }



        private bool CreateGeometry(int formOpt, ShipDataDS shipData, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            // Missing depth or breadth is both appended to _errorMsg and thrown, so Execute logs
            // it and returns false.
            if (mainDim.IsmDNull() || mainDim.IsmBNull())
            {
                _errorMsg.Append("Invalid Main Dimesions, please check input");
                throw new MelvenixException("Invalid Main Dimesions, please check input", null, null, GALDALOR.Common.MessageType.Error);
            }
            double Depth = mainDim.mD;
            // The breadth is scaled by 1000 and halved, e.g. B = 32 gives a half width of 16000.
            // This is the outer end of the flat inner bottom when there is no shell.
            double HalfWidth = (mainDim.mB * 1000) / 2;
            if (row.IsmInnerBottomNull())
                return false;
            double BottomY = row.mInnerBottom;
            bool bottomDef = !row.IsmInnerBottomNull();
            bool sideDef = !row.IsmInnerSideNull();
            // An inner side below 1 in magnitude counts as absent, so a zero value falls through
            // to the hopper or flat shape.
            if (sideDef)
                if (Math.Abs(row.mInnerSide) < 1)
                    sideDef = false;
            bool hopperDef = false;
            // A hopper needs both a knuckle and a height, and the height must exceed TOLERANCE in
            // magnitude.
            if (!row.IsmHopperKnuckleNull() && !row.IsmHopperHeightNull())
                if (Math.Abs(row.mHopperHeight) > TOLERANCE)
                    hopperDef = true;
            if (!bottomDef)
                return false;
            // The inner side takes priority when both an inner side and a hopper are defined. The
            // hopper builder's return value is ignored here, so this method still returns true.
            if (sideDef)
                InnerBottomSide(CrossSection, row, mainDim);
            else if (hopperDef)
                InnerBottomHopper(CrossSection, row, mainDim);
            else
                InnerBottomStraight(CrossSection, BottomY, HalfWidth);

            return true;
        }

        /// <summary>
        /// fZ is the inner-bottom value from the row, and fModellWidth is the half width. The panel
        /// is registered under the key "InnerBottom".
        /// </summary>
        private void InnerBottomStraight(MCrossSection currentCrossSection, double fZ, double fModellWidth)
        {
            double fHeight = 0;
            double fHeightNew = 0;
            double fWidth = 0;
            fHeight = fHeightNew = fZ;
            fWidth = fModellWidth;

            MPanel p;
            if (InnerBottomSideName != null && InnerBottomSideName != "")
            {
                p = new MPanel(InnerBottomSideName);
            }
            else
            {
                p = new MPanel("Inner bottom");
            }
            currentCrossSection.AddPanel(p, "InnerBottom");
            // The segment starts at the centre line, at coordinate 0.
            MNode sp = AddNode(currentCrossSection, 0, fHeight);
            MNode ep;
            MPanel op = currentCrossSection.GetOuterShell();
            if (op != null)
            {
                MPoint snapPoint = new MPoint();
                int snapIndex = -1;
                double dDist = 0;
                // The end node is where a horizontal line at fHeight meets the outer shell. fWidth
                // is passed as the line's other coordinate.
                ep = LineIntersection(currentCrossSection, op, 1, fWidth, fHeight,
                                        MEnumLineDirection.Horizontal, fHeight, true, ref snapPoint, ref snapIndex, ref dDist);
            }
            else
            {
                // Without an outer shell, the segment simply ends at the half width, e.g. (16000,
                // fZ).
                ep = AddNode(currentCrossSection, fModellWidth, fHeight);
            }
            MSegment s = new MSegment(p, sp, ep, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            s.SetLevel1Position(MEnumLevel1.InnerBottomOrSide);
            PanelIntersection(currentCrossSection, p);
            DeleteOverlapSegm(currentCrossSection, p, 1);
        }


        private bool InnerBottomHopper(MCrossSection currentCrossSection, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            // CreateGeometry only checks the knuckle and height for this path, so these throws
            // guard against other callers.
            if (row.IsmInnerBottomNull())
                throw (new MelvenixException("Createing InnerBottom and Hopper: Inner Bottom not defined!", null, null, GALDALOR.Common.MessageType.Warning));
            if (row.IsmHopperHeightNull())
                throw (new MelvenixException("Createing InnerBottom and Hopper: Hopper Height not defined!", null, null, GALDALOR.Common.MessageType.Warning));
            if (row.IsmHopperKnuckleNull())
                throw (new MelvenixException("Createing InnerBottom and Hopper: Hopper Knuckle not defined!", null, null, GALDALOR.Common.MessageType.Warning));

            //***
            bool bCreateHopper = true;
            // VERIFY_SNAP is the smallest allowed clearance between the inner bottom and the outer
            // shell at the two probe positions.
            double fFacet = MDefault.VERIFY_SNAP;
            string sID = "InnerBottomHopper";
            double fInnerBtmHopperSide1Y = row.mInnerBottom;
            double fInnerBtmHopperSide2Y = fInnerBtmHopperSide1Y;
            double fInnerBtmHopperHeightZ = row.mHopperHeight;
            double fInnerBtmHopperSide1Z;
            double fInnerBtmHopperSide2Z = row.mHopperKnuckle;

            fInnerBtmHopperSide1Z = (mainDim.mB * 1000) / 2; //HalfWidth = MainDim.B/2

            MPanel op = currentCrossSection.GetOuterShell();
            if (op != null)
            {
                MNode sp;
                MPoint snapPoint = new MPoint();
                int snapIndex = -1;
                int tstFind = 1;
                double dDist = 0;
                // Probes the shell at the centre line with a vertical line. When the inner bottom
                // lies less than fFacet above the shell node's Z, the hopper is not built. The
                // probe node is then deleted, so it leaves nothing in the model.
                sp = LineIntersection(currentCrossSection, op, tstFind, 0, 0,
                                                    MEnumLineDirection.Vertical, 0, false, ref snapPoint, ref snapIndex, ref dDist);

                if (sp != null)
                {
                    if ((fInnerBtmHopperSide1Y - sp.Z) < fFacet)
                        bCreateHopper = false;
                    MPanel dummy1 = null;
                    currentCrossSection.DeleteObject(sp, ref dummy1, true);
                }
                // A second probe runs at the knuckle position under the same clearance rule. With
                // no outer shell, neither probe runs and the hopper is always built.
                sp = LineIntersection(currentCrossSection, op, tstFind, fInnerBtmHopperSide2Z, 0,
                                                    MEnumLineDirection.Vertical, fInnerBtmHopperSide2Z, false, ref snapPoint, ref snapIndex, ref dDist);

                if (sp != null)
                {
                    if ((fInnerBtmHopperSide2Y - sp.Z) < fFacet)
                        bCreateHopper = false;
                    MPanel dummy1 = null;
                    currentCrossSection.DeleteObject(sp, ref dummy1, true);
                }
            }

            if (bCreateHopper)
            {
                MPanel p;
                if (InnerBottomSideName != null && InnerBottomSideName != "")
                {
                    p = new MPanel(InnerBottomSideName);
                }
                else
                {
                    p = new MPanel("Inner Bottom & Hopper Tank");
                }
                this.CrossSection.AddPanel(p, sID);
                // Example with innerBottom 2000, knuckle 12000, hopperHeight 6000 and B 32: the
                // flat part runs from (0, 2000) to (12000, 2000).
                MNode sn = AddNode(currentCrossSection,
                                            0, fInnerBtmHopperSide1Y);
                MNode en = AddNode(currentCrossSection,
                                            fInnerBtmHopperSide2Z, fInnerBtmHopperSide2Y);
                MSegment s = new MSegment(p, sn, en, MEnumForm.Straight,
                                                        0, MEnumRotationDirection.NoRotation);
                s.SetLevel1Position(MEnumLevel1.InnerBottomOrSide);
                MNode en1;
                MPanel outShell = currentCrossSection.GetOuterShell();
                if (outShell != null)
                {
                    MPoint snapPoint = new MPoint();
                    int snapIndex = -1;
                    double dDist = 0;
                    int tstFind = 1;
                    // The sloped part runs from the knuckle node to where a horizontal line at the
                    // hopper height meets the shell. With no shell it ends at the node (16000,
                    // 6000) in the example.
                    en1 = LineIntersection(currentCrossSection, outShell, tstFind,
                                                        fInnerBtmHopperSide1Z, fInnerBtmHopperHeightZ, MEnumLineDirection.Horizontal,
                                                        fInnerBtmHopperHeightZ, true, ref snapPoint, ref snapIndex, ref dDist);
                }
                else
                {
                    en1 = AddNode(currentCrossSection, fInnerBtmHopperSide1Z, fInnerBtmHopperHeightZ);
                }
                MSegment s1 = new MSegment(p, en, en1, MEnumForm.Straight,
                                                        0, MEnumRotationDirection.NoRotation);
                s1.SetLevel1Position(MEnumLevel1.HopperKneeOrSide);
                PanelIntersection(currentCrossSection, p);
                DeleteOverlapSegm(currentCrossSection, p, 1);
            }
            // Returns true even when a probe failed and no panel was added.
            return true;
        }


        //dogleg not handled !!!
        private void InnerBottomSide(MCrossSection currentCrossSection, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim)
        {
            if (row.IsmInnerBottomNull())
                throw (new MelvenixException("Createing InnerBottom and Side: Inner Bottom not defined!", null, null, GALDALOR.Common.MessageType.Warning));
            if (row.IsmInnerSideNull())
                throw (new MelvenixException("Createing InnerBottom and Side: Inner Side not defined!", null, null, GALDALOR.Common.MessageType.Warning));
            if (row.IsmHopperKnuckleNull()) //May be null on this profile only
                row.mHopperKnuckle = row.mInnerSide;
            int usingTCL = 1;
            bool TWDefined = false;
            double yMax = 0;

            // Both the TW width and the TW height must exceed TOLERANCE. Only the height, yMax, is
            // used later, for the top node.
            if (!row.IsmTWWidthNull() && !row.IsmTWHeightNull())
                if (row.mTWWidth > TOLERANCE && row.mTWHeight > TOLERANCE)
                {
                    TWDefined = true;
                    yMax = row.mTWHeight;
                }

            string sID = "InnerBottomInnerSide";
            double camber = 0;
            if (!row.IsmCamberNull())
                camber = row.mCamber;
            double hatch = 0;
            if (!row.IsmHatchHeightNull())
                hatch = row.mHatchHeight;

            double innerBottomY;
            //(-, -, +) = (P, D, U) = (port, deck, up)
            double innerBottomZ;
            double innerSideY;
            double innerHopperY;
            double innerHopperZ;
            double innerTankY = 0;

            innerBottomY = row.mInnerBottom;
            // The first knuckle's horizontal position is the hopper knuckle. It falls back to the
            // inner side when the knuckle is below TOLERANCE.
            innerBottomZ = row.mHopperKnuckle;
            if (innerBottomZ < TOLERANCE) //if HopperKnuckle is not represented
                innerBottomZ = row.mInnerSide;
            innerSideY = innerBottomY;

            innerHopperY = 0;
            innerHopperZ = 0;
            double hopperHeight = 0;
            if (!row.IsmHopperHeightNull())
                hopperHeight = row.mHopperHeight;

            // A second knuckle is added only when the hopper height is positive and the inner side
            // lies more than AUTO_SNAP beyond the first knuckle. It goes at (inner side, hopper
            // height). Otherwise both stay 0, meaning no knee.
            if (hopperHeight > 0)
                if (row.mInnerSide > (row.mHopperKnuckle + MDefault.AUTO_SNAP))
                {
                    innerHopperZ = row.mInnerSide;
                    innerHopperY = row.mHopperHeight;
                }

            // get correct Depth
            double Depth = mainDim.mD * 1000 + camber + hatch;

            // && binds tighter than ||, and innerSideY equals innerBottomY here, so this throws
            // exactly when innerBottomY is 0.
            if (innerBottomY == 0 || innerBottomZ == 0 && innerSideY == 0)
                throw (new MelvenixException("Create InnerBottomSide, Illegal input", null, null, GALDALOR.Common.MessageType.Warning));
            MPanel op = currentCrossSection.GetOuterShell();
            if (op != null)
            {
                MPoint snapPoint = new MPoint();
                int snapIndex = -1;
                double dDist = 0;
                int tstFind = 1;
                // These curxLine calls only test whether the shell is crossed at each coordinate.
                // A result of 0 means no crossing and aborts the whole build with a warning.
                // Nothing is added to the model yet.
                int result = op.curxLine(tstFind, MEnumLineDirection.Horizontal, innerBottomY, ref snapPoint,
                                                        ref snapIndex, ref dDist);
                if (result == 0)
                    throw (new MelvenixException("Warning Create InnerBottomSide, Could not intersect OuterShell at " + innerBottomY, null, null, GALDALOR.Common.MessageType.Warning));
                result = op.curxLine(tstFind, MEnumLineDirection.Horizontal, innerSideY, ref snapPoint,
                                                        ref snapIndex, ref dDist);
                if (result == 0)
                    throw (new MelvenixException("Warning Create InnerBottomSide, Could not intersect OuterShell at " + innerSideY, null, null, GALDALOR.Common.MessageType.Warning));
                result = op.curxLine(tstFind, MEnumLineDirection.Vertical, innerBottomZ, ref snapPoint,
                                                        ref snapIndex, ref dDist);
                if (result == 0)
                    throw (new MelvenixException("Warning Create InnerBottomSide, Could not intersect OuterShell at " + innerBottomZ, null, null, GALDALOR.Common.MessageType.Warning));
                if (innerHopperY != 0 || innerHopperZ != 0)
                {
                    // The second knuckle must be strictly greater than the first in both
                    // coordinates, or the build aborts.
                    if (!((innerHopperZ > innerBottomZ) && (innerHopperY > innerBottomY)))
                    {
                        throw (new MelvenixException("Warning Create InnerBottomSide,  knuckle 2 not above and right of knuckle 1", null, null, GALDALOR.Common.MessageType.Warning));
                    }
                    result = op.curxLine(tstFind, MEnumLineDirection.Horizontal, innerHopperY, ref snapPoint,
                                                        ref snapIndex, ref dDist);
                    if (result == 0)
                        throw (new MelvenixException("Warning Create InnerBottomSide, Could not intersect OuterShell at " + innerHopperY, null, null, GALDALOR.Common.MessageType.Warning));
                    result = op.curxLine(tstFind, MEnumLineDirection.Vertical, innerHopperZ, ref snapPoint,
                                                        ref snapIndex, ref dDist);
                    if (result == 0)
                        throw (new MelvenixException("Warning Create InnerBottomSide, Could not intersect OuterShell at " + innerHopperZ, null, null, GALDALOR.Common.MessageType.Warning));
                }
            }
            // usingTCL is always 1, so the panel is always built once the checks pass.
            if (usingTCL != 0)
            {
                //** the actual defintion for the structure
                MPanel p;
                if (InnerBottomSideName != null && InnerBottomSideName != "")
                {
                    p = new MPanel(InnerBottomSideName);
                }
                else
                {
                    p = new MPanel("Inner Bottom & Inner Side");
                }
                this.CrossSection.AddPanel(p, sID);
                MNode sn, en;
                MNode en1 = null;
                // Example with innerBottom 2000, knuckle 14000, inner side 16000 and hopper height
                // 8000, where the 2000 gap exceeds AUTO_SNAP: the bottom runs from (0, 2000) to
                // (14000, 2000), then the knee goes to (16000, 8000).
                sn = AddNode(currentCrossSection, 0, innerBottomY);
                en = AddNode(currentCrossSection, innerBottomZ, innerSideY);
                MSegment s = new MSegment(p, sn, en, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
                s.SetLevel1Position(MEnumLevel1.InnerBottomOrSide);
                if (innerHopperZ > 0)
                {
                    en1 = AddNode(currentCrossSection, innerHopperZ, innerHopperY);
                    MSegment sKnee = new MSegment(p, en, en1, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
                    sKnee.SetLevel1Position(MEnumLevel1.HopperKneeOrSide);
                }
                else
                {
                    // Without a knee, the side rises straight from the first knuckle. Resetting
                    // innerHopperZ makes the top node below use that position.
                    innerHopperZ = innerBottomZ;
                }
                MNode nsp;
                if (op != null)
                {
                    MPoint snapPoint = new MPoint();
                    int snapIndex = -1;
                    double dDist = 0;
                    int tstFind = 1;
                    int returnCode = 0;
                    if (TWDefined)
                    {
                        // With TW defined, the top node is placed directly from the depth, e.g. D
                        // 20 and TW height 3000 give 20000 - 30 = 19970. The shell is not used
                        // here.
                        double ytop = ((mainDim.mD * 1000) - (yMax * 0.01));
                        nsp = AddNode(currentCrossSection, innerHopperZ, ytop);
                    }
                    else
                    {
                        nsp = LineIntersection(currentCrossSection, op, tstFind,
                                                            innerHopperZ, 0, MEnumLineDirection.Vertical, innerHopperZ,
                                                            false, ref snapPoint, ref snapIndex, ref dDist);
                        // This second call's node replaces the first one's and becomes the top of
                        // the side.
                        nsp = LineIntersection(currentCrossSection, op, returnCode,
                                                           innerHopperZ, innerTankY, MEnumLineDirection.Vertical, innerHopperZ,
                                                            true, ref snapPoint, ref snapIndex, ref dDist);
                    }
                }
                else
                {
                    // With no outer shell, the side runs up to the derived Depth, e.g. (16000,
                    // 20400).
                    nsp = AddNode(currentCrossSection, innerHopperZ, Depth);
                }
                MSegment s1;
                if (en1 != null)
                {
                    // The side starts at the knee end when a knee exists, otherwise at the first
                    // knuckle, so the three segments form one connected chain.
                    s1 = new MSegment(p, en1, nsp, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
                }
                else
                {
                    s1 = new MSegment(p, en, nsp, MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
                }
                s1.SetLevel1Position(MEnumLevel1.OtherSide);
                PanelIntersection(currentCrossSection, p);
                DeleteOverlapSegm(currentCrossSection, p, 1);
            }



        }
    }
}
