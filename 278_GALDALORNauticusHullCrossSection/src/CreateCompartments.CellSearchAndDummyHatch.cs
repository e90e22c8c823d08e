/*
 * Splits a cross-section into cells and compartments and fixes up the cell links on each segment.
 * CompFindCell walks the boundary of one cell by turning left at each node, adding up the area as
 * it goes. It marks the side of each segment it claims in temporary cell fields, and
 * UpdateSegmentRightLeftCells later copies those into the permanent LeftCell and RightCell.
 * FindCompartmentCells groups cells into compartments by crossing segments that carry a cut-out.
 * insertDummyHatch adds a coaming panel when a side hatch is open on one side.
 * GetTransBulkheadCrossSectionByScriptId looks up a bulkhead section through the ship data rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class CreateCompartments : GeometryBase
    {
        /// <summary>
        /// Scans every cell of every compartment and compares each one by reference. The cost grows
        /// with the total number of assigned cells, and FindCompartmentCells pays it at every
        /// cut-out segment it crosses.
        /// </summary>
        private bool IsCellInCompartments(MCell ACell)
        {
            MContainerIterator<MCompartment> itrComps = CrossSection.Compartments.InitIterator();

            for (int ncompi = 0; ncompi < CrossSection.Compartments.GetItemsInContainer(); ncompi++)
            {
                MContainerIterator<MCell> itrCell = itrComps.Current().Cells.InitIterator();

                for (int ncelli = 0; ncelli < itrComps.Current().Cells.GetItemsInContainer(); ncelli++)
                {
                    if (itrCell.Current() == ACell)
                        return true;
                    itrCell++;
                }

                itrComps++;
            }

            return false;
        }

        /// <summary>
        /// Flood fill: starting from currCell, every cell that can be reached through segments
        /// carrying a cut-out joins aComp, recursing once per newly found cell.
        /// </summary>
        private void FindCompartmentCells(MCompartment aComp, MCell currCell)
        {
            // The cell is put into aComp before its neighbours are visited. Because of this,
            // IsCellInCompartments already sees it when a neighbour leads back, so a ring of cells
            // connected by openings ends instead of recursing forever.
            currCell.Compartment = aComp;
            aComp.Cells.Add(currCell);

            MContainerIterator<MSegment> itrSegm = currCell.Segments.InitIterator();
            for (int nci = 0; nci < currCell.Segments.GetItemsInContainer(); nci++)
            {
                MSegment currSegm = itrSegm.Current();
                // Only an opening in the plate joins two cells into one compartment. A closed
                // segment is a boundary, so the fill does not cross it.
                if (currSegm.Panel.CutOutOnSegment(currSegm))
                {
                    MCell cellL = currSegm.LeftCell;
                    MCell cellR = currSegm.RightCell;
                    // A segment with a cell on only one side, such as the outer shell or a free
                    // edge, leads nowhere and is skipped.
                    if (cellL != null && cellR != null)
                    {
                        // Steps to the cell on the far side of the segment from the current one.
                        if (currCell == cellL)
                        {
                            if (!IsCellInCompartments(cellR))
                                FindCompartmentCells(aComp, cellR);
                        }
                        else
                        {
                            if (!IsCellInCompartments(cellL))
                                FindCompartmentCells(aComp, cellL);
                        }
                    }
                }
                itrSegm++;
            }
        }

        private void mergeCompartments()
        {
        }

        /// <summary>
        /// Returns 1 if a dummy panel was added and 0 otherwise. It always returns 0 when
        /// _tankplanComp is set, or when setHatchSideData gives a value other than 1 or 2.
        /// </summary>
        private int insertDummyHatch()
        {
            if (_tankplanComp)
                return 0;

            int rVal = 0;
            MPanel aPanel = null;
            MNode aNode = null;
            bool ready = false;
            int symm = 0;

            MPoint sNode = null;
            MPoint pNode = null;

            // sideVal decides which hatch node is used later: 2 selects sNode and 1 selects pNode.
            int sideVal = CrossSection.setHatchSideData(ref sNode, ref pNode);
            if (sideVal == 1 || sideVal == 2)
            {
                // aPanel is passed by ref as a cursor, so each call to FindNextPanelByType moves
                // on to the next SIDEHATCH panel. The loop stops when a match is found or when the
                // search returns false.
                while (!ready)
                {
                    if (CrossSection.FindNextPanelByType(MEnumLevel1.SIDEHATCH, default(MEnumLevel2), ref aPanel))
                    {
                        MContainerIterator<MSegment> itr = aPanel.Segments.InitIterator();

                        for (int nci = 0; nci < aPanel.Segments.GetItemsInContainer() && !ready; nci++)
                        {
                            MSegment currSegm = itr.Current();
                            if (currSegm.Level1Position == MEnumLevel1.SIDEHATCH && !currSegm.IsFreeEndSegm())
                            {
                                // A side-hatch segment that is not a free end but lacks a cell on
                                // one side means the hatch is not closed on that side.
                                if (currSegm.LeftCell == null || currSegm.RightCell == null)
                                {
                                    symm = 1;
                                    ready = true;
                                }
                            }
                            itr++;
                        }
                    }
                    else
                    {
                        ready = true;
                    }
                }
            }
            else
            {
                ready = true;
            }

            // In this case, a panel is built from the chosen hatch node to the centreline so that
            // the hatch opening gets closed.
            if (symm == 1)
            {
                MPilotObject aPO = null;
                if (sideVal == 2)
                {
                    CrossSection.SelectObject(sNode, ref aPO, MEnumSelectFilter.SEL_NODE);
                }
                else
                {
                    CrossSection.SelectObject(pNode, ref aPO, MEnumSelectFilter.SEL_NODE);
                }
                // If no node can be selected at the hatch point, nothing is created and 0 is
                // returned.
                if (aPO == null)
                    return rVal;

                aNode = (MNode)aPO;
                #region Create side-hatch for the dummy side
                MPanel pDummy = new MPanel("Dummy panel");
                CrossSection.Panels.Add(pDummy);
                pDummy.CrossSection = CrossSection;
                pDummy.ScriptId = "DummyPanel";

                MNode startNode = null;
                // Two straight COAMING segments are added through the node's (Y, Z) and then
                // through (0, Z). This keeps the same height and ends at the centreline. startNode
                // is passed by ref so that the second segment follows on from the first.
                AddGeneralSegment(ref pDummy, ref startNode, aNode.Y, aNode.Z,
                    MEnumLevel1.COAMING, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                AddGeneralSegment(ref pDummy, ref startNode, 0, aNode.Z,
                    MEnumLevel1.COAMING, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0);
                #endregion
                rVal = 1;
            }

            return rVal;
        }

        /// <summary>
        /// Recursive left-turn walk around one cell. The return codes are: 1 means the loop closed
        /// with area &gt; 0.01; 2 means the cell was closed against the centreline; 0 means a dead
        /// end or a degenerate loop; -1 means the segment side is already owned by another cell; -2
        /// means no turn was possible. maxLevel limits the number of segments in one cell and
        /// throws when it is reached.
        /// </summary>
        private int CompFindCell(bool ifCompCell, MCell aCell, MSegment parentSegm,
            MNode parentNode, MNode startNode, double cellArea, int currentLevel, int maxLevel, int loopCount)
        {
            if (currentLevel >= maxLevel)
            {
                throw new Exception("Possible incorrect topology !\n" +
                "Number of segments enclosing a cell exceeds limit: " + maxLevel);
            }

            int rvalue = 0;

            int connSegments = parentNode.Segments.GetItemsInContainer();
            // Getting back to startNode completes one lap. With an area such as 12.5 the cell is
            // accepted. With area ≤ 0.01 the walk keeps going once more, and a second return with
            // still no area gives 0.
            if (parentNode == startNode)
            {
                ++loopCount;

                if (cellArea > 0.01)
                    return 1;
                if (loopCount == 2)
                    return 0;
            }

            // A walk that started on Y = 0 and reaches another Y = 0 node with only one segment
            // has an open boundary on the centreline. If it has enclosed real area, it is accepted
            // as a half cell (code 2).
            if (MUtil.compare(startNode.Y, "=", 0) && MUtil.compare(parentNode.Y, "=", 0) &&
                connSegments < 2 && cellArea > 0.01)
            {
                return 2;
            }
            // The side of the segment facing the walk has already been given to a cell, so this
            // walk would repeat an existing cell.
            if (parentSegm.EndNode == parentNode && parentSegm.IsLeftCellFound())
                return -1;
            if (parentSegm.StartNode == parentNode && parentSegm.IsRightCellFound())
                return -1;
            if (connSegments < 2)
                return 0;

            // ifCompCell is handed to GetLeftTurnSegment, which picks the next boundary segment at
            // this node relative to parentSegm.
            MSegment nextSegm = parentNode.GetLeftTurnSegment(ifCompCell, parentSegm);
            if (nextSegm != null)
            {
                MNode nextNode = null;
                if (nextSegm.StartNode == parentNode)
                    nextNode = nextSegm.EndNode;
                else
                    nextNode = nextSegm.StartNode;

                // The area is built up piece by piece, using startNode as the reference point.
                // Writing it into aCell.Area at every step means the last value stays even if the
                // walk fails.
                double delArea = aCell.GetDelArea(startNode, parentNode, nextNode, nextSegm);
                cellArea += delArea;
                aCell.Area = cellArea;

                rvalue = CompFindCell(ifCompCell, aCell, nextSegm, nextNode, startNode, cellArea,
                    ++currentLevel, maxLevel, loopCount);

                if (rvalue == -1 || rvalue == -2)
                {
                    //this happen currently for
                    // -the center segment connected to the orig CL segment as a dummy hatch
                    // -and in the script >creategeneral<
                    if (MUtil.compare(startNode.Y, "=", 0) && MUtil.compare(nextNode.Y, "=", 0) && cellArea > 0.01 && CrossSection.IsSymmetric)
                        rvalue = 2;
                }
                if (rvalue > 0)
                {
                    // A zero-length segment (start node equal to end node) is never added to a
                    // cell.
                    if (nextSegm.StartNode != nextSegm.EndNode)
                    {
                        // For a half cell closed on the centreline, the centreline segment itself
                        // is left out of the cell.
                        if (!(nextSegm.IsOnCL && rvalue == 2))
                        {
                            aCell.Segments.Add(nextSegm);

                            // The walk direction decides the side: going from StartNode means the
                            // cell lies on the left of the segment, otherwise on the right. Only
                            // the temporary fields are set here, and the other side is cleared.
                            if (nextSegm.StartNode == parentNode)
                            {
                                nextSegm.SetLeftCellFound();
                                nextSegm.LeftCellTemp = aCell;
                                nextSegm.RightCellTemp = null;
                            }
                            else
                            {
                                nextSegm.LeftCellTemp = null;
                                nextSegm.RightCellTemp = aCell;
                                nextSegm.SetRightCellFound();
                            }
                        }
                    }
                    return rvalue;
                }
            }
            // -2 is also returned when the deeper walk gave 0 or a negative code that was not
            // turned into 2.
            return -2;
        }

        /// <summary>
        /// A null temporary value leaves the existing link as it is. This way, a side set by
        /// another cell is kept. Always returns 1.
        /// </summary>
        private int UpdateSegmentRightLeftCells(MCell aCell)
        {
            MContainerIterator<MSegment> itrSegm = aCell.Segments.InitIterator();

            for (int nSegm = 0; nSegm < aCell.Segments.GetItemsInContainer(); nSegm++)
            {
                MSegment curSeg = itrSegm.Current();
                if (curSeg != null)
                {
                    if (curSeg.LeftCellTemp != null)
                        curSeg.LeftCell = curSeg.LeftCellTemp;
                    if (curSeg.RightCellTemp != null)
                        curSeg.RightCell = curSeg.RightCellTemp;
                }
                itrSegm++;
            }

            return 1;
        }

        /// <summary>
        /// Adds the cell to _cells and counts it in _dCurrCell. Always returns 1.
        /// </summary>
        private int InsertCell(MCell ACell)
        {
            _dCurrCell++;

            _cells.Add(ACell);

            return 1;
        }

        private List<double> _profileLevels = new List<double>();
        private List<double> _waterplaneLevels = new List<double>();
        private List<MCrossSection> _TrvBulkheadCrossSections = new List<MCrossSection>();

        private List<CTrvBhdPosEntry> _posList = new List<CTrvBhdPosEntry>();

        public CreateCompartments()
        {
        }

        /// <summary>
        /// Returns the first match, or null. A row matches when it is live, its script id is
        /// ScriptIdP, its cross-section id is the id of currExtent, and it names a transverse
        /// structure type. The bulkhead extent with that ScriptId is then searched.
        /// </summary>
        private MCrossSection GetTransBulkheadCrossSectionByScriptId(string ScriptIdP, MCrossSectionExtent currExtent, ShipDataDS ShipDS)
        {
            foreach (ShipDataDS.CTransBulkPositionsRow trvBhdPosRow in ShipDS.CTransBulkPositions)
            {
                // Detached and deleted rows are skipped. Null checks come before each typed column
                // is read, and the string comparisons are case-sensitive.
                if (trvBhdPosRow.RowState != DataRowState.Detached && trvBhdPosRow.RowState != DataRowState.Deleted &&
                    !trvBhdPosRow.IsmScriptIDNull() &&
                    trvBhdPosRow.mScriptID == ScriptIdP && !trvBhdPosRow.IsmCrossSectionScriptIDNull() &&
                      trvBhdPosRow.mCrossSectionScriptID == currExtent.ScriptId
                      && !trvBhdPosRow.IsmTypTransStructNull() && trvBhdPosRow.mTypTransStruct != "")
                {
                    foreach (MCrossSectionExtent extObj in CsComponent.TransBulkheadExtents)
                    {
                        if (extObj.ScriptId == trvBhdPosRow.mTypTransStruct && extObj.CrossSections.Count > 0)
                        {
                            // Only the last cross section of the matching extent is checked. If it
                            // is not a transverse bulkhead, the search moves on to the next
                            // extent.
                            if (extObj.CrossSections[extObj.CrossSections.Count - 1].IsTransverseBulkhead)
                                return extObj.CrossSections[extObj.CrossSections.Count - 1];
                        }
                    }
                }
            }

            return null;
        }

    }
}
