/*
 * Projects the compartments of the current cross section onto a second cross section that holds a
 * tank plan or profile view. CreateTankPlanProfile cuts every cell with a line at the plane's
 * position along the chosen direction and clips each cut at the deck level. For each cut it calls
 * CreateCellTankPlanExtrusion, which draws two boundary lines between the cell's first and last
 * transverse bulkheads and then places those bulkheads between the lines. Levels already drawn are
 * shared through OldIntPosList, so later cells split their lines around panels that already exist
 * at the same level. The fields _startX and _endX are lowered to the smallest start and end seen.
 * Afterwards compartments are built on the plane and linked back to the source cells through the
 * recorded 2D spans.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection;

/// <summary>
/// Class for creating Cross Section components.
/// </summary>
public partial class CreateCompartments : GeometryBase
{
    /// <summary>
    /// Creates the tank plan profile.
    /// </summary>
    /// <param name="plane">Transverse Bulkhead.</param>
    /// <param name="mainDim">The main dimensions.</param>
    /// <param name="dir">The Dir.</param>
    /// <param name="SetsOfCompartmentsToJoin">The sets of compartments to join.</param>
    private void CreateTankPlanProfile(MCrossSection plane, GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CVesselPrincipleDataAttr mainDim, MEnumLineDirection dir, ref System.Collections.Generic.List<System.Collections.Generic.List<int>> SetsOfCompartmentsToJoin)
    {
        // The command helper is used only to turn frame numbers into positions inside the
        // extrusion method.
        GALDALOR.Nauticus.Hull.CsisModel.Commands.CsisCmdBase cmndBase = new GALDALOR.Nauticus.Hull.CsisModel.Commands.CsisCmdBase();
        cmndBase.Ship = this.Ship;
        // The source section is kept so it can be made current again at the end, after the plane
        // has been current for everything created below.
        MCrossSection secBeforePlane = this.CrossSection;
        System.Collections.Generic.List<CTrvBhdPosEntryEx> secQuerLista = new System.Collections.Generic.List<CTrvBhdPosEntryEx>();
        this.GetCSIntersectingPanelsAtPlane(dir, plane.XPos, secBeforePlane, ref secQuerLista);
        // The plane stays current for the whole try block. The swap back at the end also runs
        // after a caught exception, because the catch swallows everything.
        this.CsComponent.Commands.CurrentCrossSection = plane;
        try
        {
            double deckLevel = 0.0;
            // With camber under 0.1, the deck level is the highest node Z of any TankTopPs
            // segment, and it stays 0 if there is no such segment. Otherwise it is mD times 1000
            // plus camber. For example, mD 20 and camber 300 give 20300.
            if (System.Math.Abs(secBeforePlane.CSDesignData.HCamber) < (0.1))
            {
                foreach (MPanel pa in secBeforePlane.Panels)
                {
                    foreach (MSegment se in pa.Segments)
                    {
                        if (se.Level1Position == MEnumLevel1.TankTopPs)
                        {
                            if (se.StartNode.Z > deckLevel)
                            {
                                deckLevel = se.StartNode.Z;
                            }

                            if (se.EndNode.Z > deckLevel)
                            {
                                deckLevel = se.EndNode.Z;
                            }
                        }
                    }
                }
            }
            else
            {
                deckLevel = (mainDim.mD * 1000) + secBeforePlane.CSDesignData.HCamber;
            }

            // veSec stays null, so every extrusion call receives null for the vessel section.
            GALDALOR.Nauticus.Hull.Basis.Trigonometry.VesselSection veSec = null;
            System.Collections.Generic.List<PointInCell2D> info2D = new System.Collections.Generic.List<PointInCell2D>();
            // OldIntPosList gathers boundary levels across all cells of this run.
            // CreateCellTankPlanExtrusion appends new levels and uses near matches to find panels
            // it already drew on the plane.
            System.Collections.Generic.List<double> OldIntPosList = new System.Collections.Generic.List<double>();
            foreach (MCompartment comp in secBeforePlane.Compartments)
            {
                foreach (MCell cell in comp.Cells)
                {
                    double planBhdPos = plane.XPos;
                    System.Collections.Generic.List<MSegment> segs = new System.Collections.Generic.List<MSegment>();
                    System.Collections.Generic.List<MPanelReference> panels = new System.Collections.Generic.List<MPanelReference>();
                    // For a vertical cut on a symmetric plane the position is negated before
                    // intersecting. The negated value is also what reaches the extrusion as
                    // fZPosition and what the mirror flag below relies on.
                    if (dir == MEnumLineDirection.Vertical)
                    {
                        if (plane.IsSymmetric)
                        {
                            planBhdPos *= -1;
                        }
                    }

                    // Only cells that the cut line crosses yield segments, and each segment
                    // produces one extrusion with its own pair of boundary lines.
                    if (GeometryBase.IntersectionPointsFromCell(secBeforePlane, cell, planBhdPos, dir, ref segs, ref panels))
                    {
                        foreach (MSegment seg in segs)
                        {
                            double minCord;
                            double maxCord;
                            // Vertical cuts measure along Z and horizontal cuts along Y. The names
                            // min and max only follow the start and end nodes, so minCord may
                            // exceed maxCord; the spans stored below are sorted for that reason.
                            if (dir == MEnumLineDirection.Vertical)
                            {
                                minCord = seg.StartNode.Z;
                                maxCord = seg.EndNode.Z;
                            }
                            else
                            {
                                minCord = seg.StartNode.Y;
                                maxCord = seg.EndNode.Y;
                            }

                            MPanel pan = null;
                            MSegment mPanelSeg = null;
                            MEnumLevel1 posDecode1 = 0;
                            MEnumLevel1 posDecode2 = 0;
                            // When no panel is found at an end, its position code stays 0 and its
                            // script id stays "General Panel".
                            string scriptIdPos1 = "General Panel";
                            string scriptIdPos2 = "General Panel";
                            if (secBeforePlane.FindAnyPanelAtPosAndHeight(planBhdPos, minCord, dir, ref pan, ref mPanelSeg))
                            {
                                posDecode1 = mPanelSeg.Level1Position;
                                scriptIdPos1 = pan.ScriptId;
                            }

                            // In vertical cuts an end above the deck level is pulled down to it
                            // and treated as tank top. For example, a segment from 2000 to 24000
                            // with the deck at 20300 ends at 20300.
                            if (dir == MEnumLineDirection.Vertical && minCord > deckLevel)
                            {
                                minCord = deckLevel;
                                posDecode1 = MEnumLevel1.TankTopPs;
                            }

                            //// This code is added to make sure that Cells does not reach closer to Double Bottom Tanks.
                            if (posDecode1 == MEnumLevel1.DblBtmPs && dir == MEnumLineDirection.Vertical && deckLevel - minCord < 10)
                            {
                                // A double bottom end lying less than 10 below the deck level is
                                // relabelled as tank top. This runs after the clipping, so an end
                                // that was clipped already carries TankTopPs.
                                posDecode1 = MEnumLevel1.TankTopPs;
                            }

                            // The other end is looked up the same way, with the same clipping and
                            // relabelling against deckLevel.
                            pan = null;
                            mPanelSeg = null;
                            if (secBeforePlane.FindAnyPanelAtPosAndHeight(planBhdPos, maxCord, dir, ref pan, ref mPanelSeg))
                            {
                                posDecode2 = mPanelSeg.Level1Position;
                                scriptIdPos2 = pan.ScriptId;
                            }

                            if (dir == MEnumLineDirection.Vertical && maxCord > deckLevel)
                            {
                                maxCord = deckLevel;
                                posDecode2 = MEnumLevel1.TankTopPs;
                            }

                            //// This code is added to make sure that Cells does not reach closer to Double Bottom Tanks.
                            if (posDecode2 == MEnumLevel1.DblBtmPs && dir == MEnumLineDirection.Vertical && deckLevel - maxCord < 10)
                            {
                                posDecode2 = MEnumLevel1.TankTopPs;
                            }

                            // The clipped ends are copied before the call so the mirrored pass
                            // below can negate these copies without touching the values used for
                            // the first extrusion.
                            double intPos1 = minCord;
                            double intPos2 = maxCord;
                            // The extrusion returns false without drawing when the cell has fewer
                            // than two transverse bulkhead positions. That result is ignored here,
                            // and a 2D span is still recorded for the cell.
                            this.CreateCellTankPlanExtrusion(cmndBase, cell, secBeforePlane, plane, veSec, ref minCord, ref maxCord, posDecode1, posDecode2, scriptIdPos1, scriptIdPos2, OldIntPosList, planBhdPos, dir);
                            PointInCell2D cell2DInfo = new PointInCell2D();
                            // The midpoint and sorted limits are stored. For example, ends 20300
                            // and 2000 give VPosition 11150, VMinPosition 2000 and VMaxPosition
                            // 20300.
                            cell2DInfo.VPosition = (float)((minCord + maxCord) / 2);
                            if (minCord < maxCord)
                            {
                                cell2DInfo.VMinPosition = (float)minCord;
                                cell2DInfo.VMaxPosition = (float)maxCord;
                            }
                            else
                            {
                                cell2DInfo.VMinPosition = (float)maxCord;
                                cell2DInfo.VMaxPosition = (float)minCord;
                            }

                            cell2DInfo.Cell = cell;
                            // Mirror is set for an asymmetric cell cut vertically on a symmetric
                            // plane, which matches the negated position used for that cut.
                            if (dir == MEnumLineDirection.Vertical)
                            {
                                if (plane.IsSymmetric)
                                {
                                    if (!cell.IsSymmetric)
                                    {
                                        cell2DInfo.Mirror = true;
                                    }
                                }
                            }

                            info2D.Add(cell2DInfo);
                            // For a horizontal cut in a symmetric source section, an asymmetric
                            // cell also gets its image on the other side. Both Y ends are negated,
                            // extruded again with the same position codes and script ids, and
                            // stored as a mirrored span. For example, 2000 and 5000 become -2000
                            // and -5000, giving VMin -5000, VMax -2000 and VPosition -3500.
                            if (secBeforePlane.IsSymmetric)
                            {
                                if (!cell.IsSymmetric)
                                {
                                    if (dir == MEnumLineDirection.Horizontal)
                                    {
                                        intPos1 *= -1;
                                        intPos2 *= -1;
                                        this.CreateCellTankPlanExtrusion(cmndBase, cell, secBeforePlane, plane, veSec, ref intPos1, ref intPos2, posDecode1, posDecode2, scriptIdPos1, scriptIdPos2, OldIntPosList, planBhdPos, dir);
                                        cell2DInfo = new PointInCell2D();
                                        cell2DInfo.VPosition = (float)((intPos1 + intPos2) / 2);
                                        if (intPos1 < intPos2)
                                        {
                                            cell2DInfo.VMinPosition = (float)intPos1;
                                            cell2DInfo.VMaxPosition = (float)intPos2;
                                        }
                                        else
                                        {
                                            cell2DInfo.VMinPosition = (float)intPos2;
                                            cell2DInfo.VMaxPosition = (float)intPos1;
                                        }

                                        cell2DInfo.Cell = cell;
                                        cell2DInfo.Mirror = true;
                                        info2D.Add(cell2DInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A separate instance with TankplanComp set to true builds the compartments. It shares
            // this instance's CsComponent and Ship and runs while the plane is still current.
            CreateCompartments createTankPlanComp = new CreateCompartments();
            createTankPlanComp.CsComponent = this.CsComponent;
            createTankPlanComp.Ship = this.Ship;
            createTankPlanComp.TankplanComp = true;
            createTankPlanComp.CreateCSCompartments();
            // The recorded spans and mirror flags are passed to LinkTankPlanAndCSCells, which can
            // add to SetsOfCompartmentsToJoin through its ref argument.
            this.LinkTankPlanAndCSCells(plane, secBeforePlane, info2D, dir, ref SetsOfCompartmentsToJoin);
        }
        catch
        {
            // Any exception is swallowed and only a message is appended to _errorMsg, so the
            // caller continues and the source section is still restored below.
            this._errorMsg.Append("Error creating tank plan profile");
        }

        this.CsComponent.Commands.CurrentCrossSection = secBeforePlane;
    }

    /// <summary>
    /// Creates the cmp extrusion.
    /// </summary>
    /// <param name="csisbase">The csisbase.</param>
    /// <param name="cell">The cell.</param>
    /// <param name="currentCrossSection">Current cross section.</param>
    /// <param name="plane">The plane.</param>
    /// <param name="currVesselSec">The current vessel sec.</param>
    /// <param name="IntPos1">The int pos1.</param>
    /// <param name="IntPos2">The int pos2.</param>
    /// <param name="posCode1">The pos code1.</param>
    /// <param name="posCode2">The pos code2.</param>
    /// <param name="scriptIdPos1">The script idpos1.</param>
    /// <param name="scriptIdPos2">The script idpos2.</param>
    /// <param name="OldIntPosList">The old int pos list.</param>
    /// <param name="fZPosition">The f z position.</param>
    /// <param name="dir">The dir.</param>
    private bool CreateCellTankPlanExtrusion(GALDALOR.Nauticus.Hull.CsisModel.Commands.CsisCmdBase csisbase, MCell cell, MCrossSection currentCrossSection, MCrossSection plane, GALDALOR.Nauticus.Hull.Basis.Trigonometry.VesselSection currVesselSec, ref double IntPos1, ref double IntPos2, MEnumLevel1 posCode1, MEnumLevel1 posCode2, string scriptIdPos1, string scriptIdPos2, System.Collections.Generic.List<double> OldIntPosList, double fZPosition, MEnumLineDirection dir)
    {
        bool returnValue = false;
        GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS shipDataset = this.Ship.ShipData.DataSet;
        // The first and last bulkhead positions bound the extrusion lengthwise, so at least two
        // are required. With fewer, nothing is drawn and false is returned.
        if (cell.TransBulkheadPositions.Count <= 1)
        {
            return false;
        }

        MPanelReference pFirst = cell.TransBulkheadPositions[0];
        double startX = 0;
        double endX = 0;
        MList<MPanel> tankInterfaces = new MList<MPanel>();
        // The plane's current panels are searched for boundary panels drawn by earlier calls in
        // the same run.
        tankInterfaces = plane.GetAllPanels();
        // The levels are copied to locals because a lambda cannot capture ref parameters.
        double Int1 = IntPos1;
        double Int2 = IntPos2;
        // A level counts as existing when an earlier level lies strictly within 1 of it; for
        // example, 2000.5 matches 2000. Both checks run before either level is added, so the two
        // levels of one call never match each other.
        bool IntPos1AlreadExist = OldIntPosList.Exists(fVal => fVal > Int1 - 1 && fVal < Int1 + 1);
        bool IntPos2AlreadExist = OldIntPosList.Exists(fVal => fVal > Int2 - 1 && fVal < Int2 + 1);
        MPanel IntPos1SbPanel = null;
        MPanel IntPos2SbPanel = null;
        // For a reused level, the first plane panel is taken that has at least one segment and
        // whose every node Z lies within 1 of the level. This tests Z in both directions. If no
        // panel qualifies, the reference stays null and the full line is drawn.
        if (IntPos1AlreadExist)
        {
            foreach (MPanel pTemp in tankInterfaces)
            {
                bool inTheRange = true;
                if (pTemp.Segments.Count != 0)
                {
                    foreach (MSegment sTemp in pTemp.Segments)
                    {
                        if (sTemp.StartNode.Z > IntPos1 + 1 || sTemp.StartNode.Z < IntPos1 - 1 || sTemp.EndNode.Z > IntPos1 + 1 || sTemp.EndNode.Z < IntPos1 - 1)
                        {
                            inTheRange = false;
                        }
                    }

                    if (inTheRange)
                    {
                        IntPos1SbPanel = pTemp;
                        break;
                    }
                }
            }
        }
        else
        {
            // A new level is recorded so that later cells at the same level find it.
            OldIntPosList.Add(IntPos1);
        }

        if (IntPos2AlreadExist)
        {
            foreach (MPanel pTemp in tankInterfaces)
            {
                bool inTheRange = true;
                if (pTemp.Segments.Count != 0)
                {
                    foreach (MSegment sTemp in pTemp.Segments)
                    {
                        if (sTemp.StartNode.Z > IntPos2 + 1 || sTemp.StartNode.Z < IntPos2 - 1 || sTemp.EndNode.Z > IntPos2 + 1 || sTemp.EndNode.Z < IntPos2 - 1)
                        {
                            inTheRange = false;
                        }
                    }

                    if (inTheRange)
                    {
                        IntPos2SbPanel = pTemp;
                        break;
                    }
                }
            }
        }
        else
        {
            OldIntPosList.Add(IntPos2);
        }

        // startX begins at the first bulkhead's frame position and is then offset by that
        // bulkhead's own section, if it has one.
        startX = csisbase.PosOfFrameNo(pFirst.FrameNo);
        double corrugThick = 0;
        if (pFirst.CrossSection != null)
        {
            // The reference point comes from the first CTypTransStruct row that is neither deleted
            // nor detached, has both fields set, and whose mScriptID equals the script id of the
            // section's parent extent. Without such a row it stays Forward.
            MCrossSectionExtent findExt = (MCrossSectionExtent)pFirst.CrossSection.Parent;
            MEnumReferencePoint refPt = MEnumReferencePoint.Forward;
            foreach (GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CTypTransStructRow typeRow in shipDataset.CTypTransStruct)
            {
                if (typeRow.RowState != System.Data.DataRowState.Deleted && typeRow.RowState != System.Data.DataRowState.Detached)
                {
                    if (!typeRow.IsmScriptIDNull() && !typeRow.IsmReferencePointNull())
                    {
                        if (typeRow.mScriptID == findExt.ScriptId)
                        {
                            refPt = (MEnumReferencePoint)typeRow.mReferencePoint;
                            break;
                        }
                    }
                }
            }

            // For an Aft reference point the offset also includes the hVCorrug of the first panel
            // that has a ProfileLongBhd segment and an hVCorrug above 0.1. The inner break leaves
            // the segment loop, and the check after it leaves the panel loop.
            if (refPt == MEnumReferencePoint.Aft)
            {
                foreach (MPanel pTemp in pFirst.CrossSection.Panels)
                {
                    foreach (MSegment sTemp in pTemp.Segments)
                    {
                        if (sTemp.Level1Position == MEnumLevel1.ProfileLongBhd)
                        {
                            if (pTemp.hVCorrug > 0.1)
                            {
                                corrugThick = pTemp.hVCorrug;
                                break;
                            }
                        }
                    }

                    if (corrugThick > 0.1)
                    {
                        break;
                    }
                }
            }

            // Horizontal cuts add the section's minimum at the plane position, and vertical cuts
            // add its minimum along a horizontal line at IntPos1. For example, frame 50000,
            // minimum 1200 and corrugation 300 give a startX of 51500.
            if (dir == MEnumLineDirection.Horizontal)
            {
                startX += MinValFromCrossSectionIntersection(pFirst.CrossSection, fZPosition, dir);
            }
            else
            {
                startX += MinValFromCrossSectionIntersection(pFirst.CrossSection, IntPos1, MEnumLineDirection.Horizontal);
            }

            startX += corrugThick;
            // _startX keeps the smallest start seen across all calls.
            if (startX < _startX)
            {
                _startX = startX;
            }
        }

        // endX is built the same way from the last bulkhead, using the maximum of the section
        // intersection and that section's own corrugation lookup.
        MPanelReference pLast = cell.TransBulkheadPositions[cell.TransBulkheadPositions.Count - 1];
        endX = csisbase.PosOfFrameNo(pLast.FrameNo);
        double corrugThickX = 0;
        if (pLast.CrossSection != null)
        {
            MCrossSectionExtent findExt = (MCrossSectionExtent)pLast.CrossSection.Parent;
            MEnumReferencePoint refPt = MEnumReferencePoint.Forward;
            foreach (GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CTypTransStructRow typeRow in shipDataset.CTypTransStruct)
            {
                if (typeRow.RowState != System.Data.DataRowState.Deleted && typeRow.RowState != System.Data.DataRowState.Detached)
                {
                    if (!typeRow.IsmScriptIDNull() && !typeRow.IsmReferencePointNull())
                    {
                        if (typeRow.mScriptID == findExt.ScriptId)
                        {
                            refPt = (MEnumReferencePoint)typeRow.mReferencePoint;
                            break;
                        }
                    }
                }
            }

            if (refPt == MEnumReferencePoint.Aft)
            {
                foreach (MPanel pTemp in pLast.CrossSection.Panels)
                {
                    foreach (MSegment sTemp in pTemp.Segments)
                    {
                        if (sTemp.Level1Position == MEnumLevel1.ProfileLongBhd)
                        {
                            if (pTemp.hVCorrug > 0.1)
                            {
                                corrugThickX = pTemp.hVCorrug;
                                break;
                            }
                        }
                    }

                    if (corrugThickX > 0.1)
                    {
                        break;
                    }
                }
            }

            if (dir == MEnumLineDirection.Horizontal)
            {
                endX += MaxValFromCrossSectionIntersection(pLast.CrossSection, fZPosition, dir);
            }
            else
            {
                endX += MaxValFromCrossSectionIntersection(pLast.CrossSection, IntPos1, MEnumLineDirection.Horizontal);
            }

            endX += corrugThickX;
            // _endX is only ever lowered, by the same comparison used for _startX.
            if (endX < _endX)
            {
                _endX = endX;
            }
        }

        // Each line piece is made by two AddGeneralSegment calls that share sb1 and sbt, going
        // from one x value to another at the constant level IntPos1.
        MPanel sb1 = null;
        MNode sbt = null;
        // When a panel already exists at this level, only the parts of startX to endX that lie
        // outside its Y span are drawn, with 1 unit of slack. For example, startX 10000, endX
        // 30000 and an existing panel from 15000 to 25000 give pieces 10000–15000 and 25000–30000.
        // A panel covering the whole span adds nothing.
        if (IntPos1SbPanel != null)
        {
            // The two branches differ only in which node of the existing panel holds the smaller
            // Y.
            if (IntPos1SbPanel.StartNode.Y < IntPos1SbPanel.EndNode.Y)
            {
                if (startX < IntPos1SbPanel.StartNode.Y - 1)
                {
                    this.AddGeneralSegment(ref sb1, ref sbt, startX, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb1, ref sbt, IntPos1SbPanel.StartNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb1 != null)
                    {
                        sb1.ScriptId = scriptIdPos1;
                    }
                }

                if (endX > IntPos1SbPanel.EndNode.Y + 1)
                {
                    // Clearing the refs starts a separate panel for the second piece instead of
                    // extending the first. Afterwards sb1 holds the last piece drawn.
                    sb1 = null;
                    sbt = null;
                    this.AddGeneralSegment(ref sb1, ref sbt, IntPos1SbPanel.EndNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb1, ref sbt, endX, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb1 != null)
                    {
                        sb1.ScriptId = scriptIdPos1;
                    }
                }
            }
            else
            {
                if (startX < IntPos1SbPanel.EndNode.Y - 1)
                {
                    this.AddGeneralSegment(ref sb1, ref sbt, startX, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb1, ref sbt, IntPos1SbPanel.EndNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb1 != null)
                    {
                        sb1.ScriptId = scriptIdPos1;
                    }
                }

                if (endX > IntPos1SbPanel.StartNode.Y + 1)
                {
                    sb1 = null;
                    sbt = null;
                    this.AddGeneralSegment(ref sb1, ref sbt, IntPos1SbPanel.StartNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb1, ref sbt, endX, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb1 != null)
                    {
                        sb1.ScriptId = scriptIdPos1;
                    }
                }
            }
        }
        else
        {
            // With no existing panel at this level, the full line from startX to endX is drawn.
            this.AddGeneralSegment(ref sb1, ref sbt, startX, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
            this.AddGeneralSegment(ref sb1, ref sbt, endX, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
            if (sb1 != null)
            {
                sb1.ScriptId = scriptIdPos1;
            }
        }

        // Vertical cuts recompute startX and endX with the section intersection taken at IntPos2,
        // reusing the corrugation offsets found above. Horizontal cuts keep both values, since
        // they were taken at fZPosition.
        if (dir == MEnumLineDirection.Vertical)
        {
            if (pFirst.CrossSection != null)
            {
                startX = csisbase.PosOfFrameNo(pFirst.FrameNo);
                startX += MinValFromCrossSectionIntersection(pFirst.CrossSection, IntPos2, MEnumLineDirection.Horizontal);
                startX += corrugThick;
                if (startX < _startX)
                {
                    _startX = startX;
                }
            }
        }

        if (dir == MEnumLineDirection.Vertical)
        {
            if (pLast.CrossSection != null)
            {
                endX = csisbase.PosOfFrameNo(pLast.FrameNo);
                endX += MaxValFromCrossSectionIntersection(pLast.CrossSection, IntPos2, MEnumLineDirection.Horizontal);
                endX += corrugThickX;
                if (endX < _endX)
                {
                    _endX = endX;
                }
            }
        }

        // The second line follows the same rules at IntPos2 with posCode2 and scriptIdPos2. sbt is
        // cleared so the node reference left by the first line is not reused.
        MPanel sb2 = null;
        sbt = null;
        if (IntPos2SbPanel != null)
        {
            if (IntPos2SbPanel.StartNode.Y < IntPos2SbPanel.EndNode.Y)
            {
                if (startX < IntPos2SbPanel.StartNode.Y - 1)
                {
                    this.AddGeneralSegment(ref sb2, ref sbt, startX, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb2, ref sbt, IntPos2SbPanel.StartNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb2 != null)
                    {
                        sb2.ScriptId = scriptIdPos2;
                    }
                }

                if (endX > IntPos2SbPanel.EndNode.Y + 1)
                {
                    //// To reset the previous values for clean up
                    sb2 = null;
                    sbt = null;
                    this.AddGeneralSegment(ref sb2, ref sbt, IntPos2SbPanel.EndNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb2, ref sbt, endX, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb2 != null)
                    {
                        sb2.ScriptId = scriptIdPos2;
                    }
                }
            }
            else
            {
                if (startX < IntPos2SbPanel.EndNode.Y - 1)
                {
                    this.AddGeneralSegment(ref sb2, ref sbt, startX, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb2, ref sbt, IntPos2SbPanel.EndNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb2 != null)
                    {
                        sb2.ScriptId = scriptIdPos2;
                    }
                }

                if (endX > IntPos2SbPanel.StartNode.Y + 1)
                {
                    //// To reset the previous values for clean up
                    sb2 = null;
                    sbt = null;
                    this.AddGeneralSegment(ref sb2, ref sbt, IntPos2SbPanel.StartNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    this.AddGeneralSegment(ref sb2, ref sbt, endX, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                    if (sb2 != null)
                    {
                        sb2.ScriptId = scriptIdPos2;
                    }
                }
            }
        }
        else
        {
            this.AddGeneralSegment(ref sb2, ref sbt, startX, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
            this.AddGeneralSegment(ref sb2, ref sbt, endX, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
            if (sb2 != null)
            {
                sb2.ScriptId = scriptIdPos2;
            }
        }

        for (int idx = 0; idx < cell.TransBulkheadPositions.Count; idx++)
        {
            MPanelReference panelRef = cell.TransBulkheadPositions[idx];
            // A bulkhead position without a cross section becomes a plain ProfileLongBhd line at
            // its frame position, running from IntPos1 to IntPos2 and taking the reference's
            // script id and name.
            if (panelRef.CrossSection == null)
            {
                double tmp = csisbase.PosOfFrameNo(panelRef.FrameNo);
                MPanel sbX = null;
                sbt = null;
                this.AddGeneralSegment(ref sbX, ref sbt, tmp, IntPos1, MEnumLevel1.ProfileLongBhd, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                this.AddGeneralSegment(ref sbX, ref sbt, tmp, IntPos2, MEnumLevel1.ProfileLongBhd, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                if (sbX != null)
                {
                    sbX.ScriptId = panelRef.ScriptId;
                    sbX.Name = panelRef.Name;
                }

                continue;
            }

            double pos = csisbase.PosOfFrameNo(panelRef.FrameNo);
            MPanelReference sb11 = new MPanelReference();
            // References to the two boundary lines use the panel drawn in this call, or the panel
            // already present at that level when none was drawn.
            sb11.Panel = sb1 == null ? IntPos1SbPanel : sb1;
            sb11.ScriptId = (sb1 == null ? IntPos1SbPanel : sb1).ScriptId;
            sb11.Name = (sb1 == null ? IntPos1SbPanel : sb1).Name;
            sb11.Side = MEnumSegmentSide.MLeft;
            sb11.Pos = IntPos1;
            MPanelReference sb22 = new MPanelReference();
            sb22.Panel = sb2 == null ? IntPos2SbPanel : sb2;
            sb22.ScriptId = (sb2 == null ? IntPos2SbPanel : sb2).ScriptId;
            sb22.Name = (sb2 == null ? IntPos2SbPanel : sb2).Name;
            sb22.Side = MEnumSegmentSide.MLeft;
            sb22.Pos = IntPos2;
            // Sides follow the order of the two levels. In vertical cuts the lower level is MLeft
            // and the higher is MRight; in horizontal cuts the lower is MFront and the higher is
            // MAft. For example, a vertical cut with IntPos1 2000 and IntPos2 20300 gives MLeft
            // and MRight.
            if (dir == MEnumLineDirection.Vertical)
            {
                if (IntPos1 < IntPos2)
                {
                    sb11.Side = MEnumSegmentSide.MLeft;
                    sb22.Side = MEnumSegmentSide.MRight;
                }
                else
                {
                    sb11.Side = MEnumSegmentSide.MRight;
                    sb22.Side = MEnumSegmentSide.MLeft;
                }
            }
            else
            {
                if (IntPos1 < IntPos2)
                {
                    sb11.Side = MEnumSegmentSide.MFront;
                    sb22.Side = MEnumSegmentSide.MAft;
                }
                else
                {
                    sb11.Side = MEnumSegmentSide.MAft;
                    sb22.Side = MEnumSegmentSide.MFront;
                }
            }

            // The bulkhead's own cross section is placed at its frame position between the two
            // boundary references, against the source section and this cell.
            this.InsertTransverseBulkHeadCrossSectionInTankPlan(plane, panelRef, pos, panelRef.CrossSection, currentCrossSection, cell, IntPos1, IntPos2, sb11, sb22, dir);
        }

        // true is returned once every bulkhead position of the cell has been handled.
        returnValue = true;
        return returnValue;
    }
}
