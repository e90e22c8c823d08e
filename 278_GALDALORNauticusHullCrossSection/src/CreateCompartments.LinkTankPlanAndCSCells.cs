/*
 * Links the cells of a tank plan to the 3D cells and CSIS dataset rows built from cross-section
 * cells, and creates 3D cells where none exist yet. LinkTankPlanAndCSCells first widens each plan
 * compartment's bounding box and attaches 3D cells reached through the intersection points. It
 * then handles each compartment that still has a cell without a 3D cell: it gathers panel
 * references, asks GetCellEndPanels for the panels closing the cell at its transverse ends, and
 * uses the CSIS 2D cell rows to find or build an MCell3D with its centre of gravity and mirror
 * links. GetCellEndPanels relies on GetHoldAndStoolName for the hold number, stool name and inner
 * bottom height, and GetCSIS2DCellPanelRefs reads panel rows back from the CompAndLoads dataset.
 * The methods share Ship, CrossSection, _errorMsg and the current cross-section extent, which owns
 * the 3D compartments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public partial class CreateCompartments : GeometryBase
	{

		/// <summary>
		/// Works in two passes over plan.Compartments. The first attaches existing 3D cells to plan
		/// cells. The second runs only for compartments where at least one cell still has no 3D
		/// cell, and fills those cells through the CSIS dataset. dir selects the plane: Vertical
		/// plans are tagged with the Y plane, Horizontal plans with the Z plane.
		/// </summary>
		private void LinkTankPlanAndCSCells(MCrossSection plan, MCrossSection currentCrossSection, List<PointInCell2D> CellsIntersected, MEnumLineDirection dir, ref List<List<int>> SetsOfCompartmentsToJoin)
		{
			CompAndLoadsDS _compAndLoadsDS = Ship.CompAndLoads.DataSet;

            // Stays false unless the container notation column holds a value and that value is
            // true. The null check comes first because reading a DBNull column of a typed DataSet
            // throws. The flag is passed through unchanged to every UpdateCSIS2DCompartment call.
            bool IsContainerShip = false;
            if (!Ship.ShipData.CVesselClassNotationsAttr.IsmContainerNull())
            {
                if (Ship.ShipData.CVesselClassNotationsAttr.mContainer == true)
                {
                    IsContainerShip = true;
                }
            }
            CsisCmdBase _csx = new CsisCmdBase();
			_csx.Ship = Ship;
			
            // Fetch TransBulkheads
            ArrayList transPositions = new ArrayList();
            ArrayList XPositions = new ArrayList();
            GetTransBulkheads(transPositions, XPositions);


            foreach (MCompartment compartment in plan.Compartments) 
			{
				foreach (MCell c2D in compartment.Cells)
				{
                    // The plane tag is written on every cell before the second pass, because
                    // GetCSCellByPanelRef and UpdateCSIS2DCompartment receive c2D.CellPlane and
                    // search in that plane.
                    if (dir == MEnumLineDirection.Vertical)
                        c2D.CellPlane = Axis.Y.ToString();
                    else 
                        c2D.CellPlane = Axis.Z.ToString();
                    BoundingBox cellBbox = new BoundingBox();
                    c2D.GetBoundingBox(ref cellBbox);
                    // Grows the compartment box to enclose each of its cells. The cell's U extents
                    // go into the X fields and its V extents into the V fields. Example: a
                    // compartment box with V 3000..4000 and a cell with V 2000..5000 gives a box
                    // with V 2000..5000. A missing box starts out new.
                    BoundingBox mgtcellBbox = compartment.Bounding;
                    if (mgtcellBbox == null)
                        mgtcellBbox = new BoundingBox();
                    if (cellBbox.MaxU > mgtcellBbox.MaxX)
                        mgtcellBbox.MaxX = cellBbox.MaxU;
                    if (cellBbox.MaxV > mgtcellBbox.MaxV)
                        mgtcellBbox.MaxV = cellBbox.MaxV;
                    if (cellBbox.MinU < mgtcellBbox.MinX)
                        mgtcellBbox.MinX = cellBbox.MinU;
                    if (cellBbox.MinV < mgtcellBbox.MinV)
                        mgtcellBbox.MinV = cellBbox.MinV;
                    // Writing the box back is needed when a new box was created above; otherwise
                    // the widened extents would be lost.
                    compartment.Bounding = mgtcellBbox;
					// Every intersection point is tried against every cell of the compartment, so
					// one plan cell can collect 3D cells from several cross-section cells.
					foreach (PointInCell2D pt in CellsIntersected)
					{
						if (c2D.Compartment == compartment)
						{
							// Asks the intersected cross-section cell for the 3D cell that
							// corresponds to this plan cell, on the mirrored side when pt.Mirror
							// is set.
							MCell3D c3D = pt.Cell.Get3DCellFromTankPlanCell(c2D, pt.Mirror);


                                // The point's vertical position must lie strictly inside the
                                // cell's V range. Example: a cell with V 2000..5000 accepts
                                // VPosition 3000 and rejects 5000.
                                if (c3D != null && pt.VPosition > cellBbox.MinV && pt.VPosition < cellBbox.MaxV)
                                {
                                    c2D.Cells3D.Add(c3D);
                                }
						}

					}
				}
			}

			foreach (MCompartment compartment in plan.Compartments) 
			{
                // Both rows are declared per compartment and passed by ref, so every cell of one
                // compartment shares them across calls to UpdateCSIS2DCompartment, and the next
                // compartment starts again with null.
                CComp2DRow CSIS_Cell2DRow = null;
                CComp2DRow MirrorCSIS_Cell2DRow = null;
                bool bMissing = false;
                MCompartment3D mgt3d = null;
                // bMissing turns true if any cell got nothing in the first pass. mgt3d ends up as
                // the 3D compartment of the first 3D cell of the last cell that has one, so new 3D
                // cells can join that existing compartment.
                foreach (MCell c2D in compartment.Cells)
                {
                    if (c2D.Cells3D.Count == 0)
                        bMissing = true;
                    else
                        mgt3d = c2D.Cells3D[0].Compartment;
                }
                if (bMissing)
                {

					foreach (MCell c2D in compartment.Cells)
					{


						BoundingBox cellBbox = new BoundingBox();
						c2D.GetBoundingBox(ref cellBbox);
                        // Set when a point matches this cell. It ends the point loop, so each
                        // missing cell is worked on for one intersection point at most.
                        bool bBreak = false;
                        foreach (PointInCell2D pt in CellsIntersected)
						{
							// Re-checked for every point because the work below adds a 3D cell to
							// c2D.
							if (c2D.Compartment == compartment && c2D.Cells3D.Count == 0)
							{
                                double MaxValue = 0;
                                double MinValue = 0;
                                MaxValue = pt.VMaxPosition;
								MinValue = pt.VMinPosition;

                                // The cell's V range must sit inside the point's V range, widened
                                // by 1 on each side. Example: with a point range of 1000..6000, a
                                // cell at 1000..6000 passes (1000 > 999, 6000 < 6001), while a
                                // cell at 900..6000 fails.
                                if (cellBbox.MinV > MinValue-1 && cellBbox.MaxV < MaxValue+1)
								{
                                    bBreak = true;

                                    // Local copies, because GetCellEndPanels may change both flags
                                    // by ref.
                                    bool bMirror = pt.Mirror;
                                    bool bSymmetric = pt.Cell.IsSymmetric;
                                    // Get back panelReference from panels in cell
                                    List<MPanelReference> PanelRefs = new List<MPanelReference>();
                                    List<MPanel> panelsUsed = new List<MPanel>();
                                    foreach (MSegment seg in c2D.Segments)
                                    {
                                        string sName = seg.Name;
                                        MPanel p = seg.Panel;
                                        if (seg.Level1Position != MEnumLevel1.Undefined && !(panelsUsed.Contains(p)))
                                        {
                                            bool bLimit = false;
                                            if (dir == MEnumLineDirection.Horizontal)
                                            {
                                                if (seg.IsTransverse() == true)
                                                    bLimit = true;
                                            }
                                            else
                                                bLimit = true;
                                            if (bLimit)
                                            {
                                                panelsUsed.Add(p);
                                                MPanelReference panelRef = new MPanelReference();
                                                panelRef.Panel = p;
                                                // The side tells which side of the panel the plan
                                                // cell lies on: MLeft when the cell is the segment's
                                                // left cell, otherwise MRight.
                                                if (seg.LeftCell == c2D)
                                                    panelRef.Side = MEnumSegmentSide.MLeft;
                                                else
                                                    panelRef.Side = MEnumSegmentSide.MRight;

                                                panelRef.ScriptId = p.ScriptId;
                                                panelRef.Name = p.Name;
                                                PanelRefs.Add(panelRef);
                                            }

                                        }
                                    }
                                    // The extent is where newly created 3D compartments get
                                    // registered.
                                    MCrossSectionExtent CurrentCSExtent = CsComponent.Commands.CurrentCrossSectionExtent;
                                    List<MPanelReference> endPanelRefs = new List<MPanelReference>();
                                    // GetCellEndPanels overwrites both limits. The local yMaxPos
                                    // is bound to the callee's yMinPos parameter and the other way
                                    // round. The later uses, their absolute difference and their
                                    // mean, give the same result either way.
                                    double yMinPos = Double.MinValue;
                                    double yMaxPos = Double.MaxValue;
                                    int holdNr = 0;
                                    string StoolName = "";
                                    // plan.XPos is passed as planePos. For Horizontal plans the
                                    // callee takes it as the Z height. It also returns the stool
                                    // name and hold number that tag a new 3D cell.
                                    GetCellEndPanels(currentCrossSection, plan.XPos, cellBbox, pt, dir, ref endPanelRefs, ref yMaxPos, ref yMinPos, ref bMirror, ref bSymmetric, ref StoolName, ref holdNr);
                                    bool bPortStbd = false;
                                    bool bMirrorStool = false;
                                    bool bAft = false;
                                    // Finds the CSIS 2D cell whose panels match PanelRefs in the
                                    // cell's plane. Here bMirror picks the mirrored or
                                    // non-mirrored row.
                                    CCell2DRow CSISEndCell2DRow = GetCSCellByPanelRef(PanelRefs, c2D.CellPlane, CurrentCSExtent, bMirror, ref bPortStbd);
                                    CCell2DRow CSISEndCell2DRow_Forward = null;
                                    // For a mirrored point, the non-mirrored counterpart is found
                                    // and updated first, with the mirror flag false. Its row is
                                    // kept so that the mirrored row can be derived from it and the
                                    // two 3D cells can be paired below.
                                    if (bMirror)
                                    {
                                        CSISEndCell2DRow_Forward = GetCSCellByPanelRef(PanelRefs, c2D.CellPlane, CurrentCSExtent, false, ref bMirrorStool);
                                        UpdateCSIS2DCompartment(compartment, c2D, pt.Cell, PanelRefs, ref MirrorCSIS_Cell2DRow, ref CSISEndCell2DRow_Forward, ref bMirrorStool, false, false, IsContainerShip);
                                        // If no mirrored row was found, the panels of the
                                        // counterpart's non-mirrored row are used to look up a
                                        // mirrored row in the Y plane. If that also fails, one is
                                        // created in the Y plane.
                                        if (CSISEndCell2DRow == null)
                                        {
                                            List<MPanelReference> refs = new List<MPanelReference>();
                                            GetCSIS2DCellPanelRefs(CSISEndCell2DRow_Forward, ref refs, false);
                                            CSISEndCell2DRow = GetCSCellByPanelRef(refs, Axis.Y.ToString(), CurrentCSExtent, true, ref bAft);
                                            if (CSISEndCell2DRow == null)
                                            {
                                                // The plane is switched to Y only for this creation
                                                // call and then restored, so that the call to
                                                // UpdateCSIS2DCompartment after this block still
                                                // works in the cell's own plane.
                                                string sSave = c2D.CellPlane;
                                                c2D.CellPlane = Axis.Y.ToString();
                                                UpdateCSIS2DCompartment(compartment, c2D, pt.Cell, refs, ref CSIS_Cell2DRow, ref CSISEndCell2DRow, ref bAft, true, false, IsContainerShip);
                                                c2D.CellPlane = sSave;
                                            }
                                        }


                                    }

                                    // Updates or creates the CSIS compartment for this cell on its
                                    // own side. CSIS_Cell2DRow carries over to the compartment's
                                    // next cell.
                                    UpdateCSIS2DCompartment(compartment, c2D, pt.Cell, PanelRefs, ref CSIS_Cell2DRow, ref CSISEndCell2DRow, ref bPortStbd, bMirror, false, IsContainerShip);

                                    MCell3D c3d_StbdPS = null;
                                    MCell3D c3d_PortSB = null;
                                    // All 3D linking depends on a CSIS end row existing; without
                                    // one, the cell keeps no 3D cell.
                                    if (CSISEndCell2DRow != null)
                                    {
                                        // Looks for an existing 3D cell under the end row that is
                                        // bounded by the end panels found above.
                                        c3d_PortSB = Get3DCellByCSCellAndPanelRef(CSISEndCell2DRow, endPanelRefs, bMirror, CurrentCSExtent);


                                        if (c3d_PortSB == null)
                                        {
                                            // No 3D cell matched. The other cells of the
                                            // intersected cross-section cell's compartment are
                                            // tried so that the new 3D cell joins a compartment
                                            // already in use.
                                            if (pt.Cell.Compartment != null)
                                            {
                                                foreach (MCell c2DComp in pt.Cell.Compartment.Cells)
                                                {
                                                    if (c2DComp != pt.Cell)
                                                    {
                                                        List<MPanelReference> CellEndPanelRefs = new List<MPanelReference>();
                                                        bool bMirrorStoolComp = false;
                                                        bool bSymmetricStoolComp = false;


                                                        double CellYmaxPos = Double.MaxValue;
                                                        double CellYminPos = Double.MinValue;
                                                        string sStoolName = "";
                                                        int iHoldNr = 0;

                                                        // A point is built for each sibling cell. For
                                                        // Horizontal plans its position is the plan
                                                        // position; for Vertical ones it is the sibling's
                                                        // yCg, cast to float.
                                                        PointInCell2D ptComp = new PointInCell2D();
                                                        ptComp.Cell = c2DComp;
                                                        ptComp.Mirror = pt.Mirror;
                                                        if (dir == MEnumLineDirection.Horizontal)
                                                        {
                                                            ptComp.VPosition = (float)plan.XPos;
                                                        }
                                                        else
                                                            ptComp.VPosition = (float)(c2DComp.yCg);

                                                        // The plan cell's own bounding box is passed for
                                                        // each sibling, so the Z test in GetCellEndPanels
                                                        // still uses the plan cell's V range.
                                                        GetCellEndPanels(currentCrossSection, ptComp.VPosition, cellBbox, ptComp, dir, ref CellEndPanelRefs, ref CellYmaxPos, ref CellYminPos, ref bMirrorStoolComp, ref bSymmetricStoolComp, ref sStoolName, ref iHoldNr);
                                                        if (CellEndPanelRefs.Count > 0)
                                                        {


                                                            MCell3D c3d_loop = Get3DCellByCSCellAndPanelRef(CSISEndCell2DRow, CellEndPanelRefs, bMirror, CurrentCSExtent);
                                                            // If several siblings give a 3D cell with a
                                                            // compartment, the last one wins.
                                                            if (c3d_loop != null && c3d_loop.Compartment != null)
                                                            {
                                                                mgt3d = c3d_loop.Compartment;
                                                            }
                                                        }


                                                    }
                                                }
                                            }

                                            // The new cell is transverse and carries the stool
                                            // name and hold number returned by GetCellEndPanels.
                                            c3d_PortSB = new MCell3D();
                                            c3d_PortSB.IsLongitudinal = false;

                                            c3d_PortSB.GroupText = StoolName;
                                            c3d_PortSB.HoldNr = holdNr;


                                            // With no compartment found from the first pass or
                                            // from the siblings, a new 3D compartment is created
                                            // and added to the current extent.
                                            if (mgt3d == null)
                                            {
                                                mgt3d = new MCompartment3D();
                                                CurrentCSExtent.Compartments3D.Add(mgt3d);
                                            }

                                            mgt3d.Cells3D.Add(c3d_PortSB);

                                            // Looks up the 3D cell of the non-mirrored
                                            // counterpart. If it exists, the two cells are linked
                                            // as a mirror pair in both directions, and the
                                            // counterpart gets this plan cell as its 2D cell if it
                                            // has none.
                                            if (CSISEndCell2DRow_Forward != null)
                                            {
                                                c3d_StbdPS = Get3DCellByCSCellAndPanelRef(CSISEndCell2DRow_Forward, endPanelRefs, false, CurrentCSExtent);
                                                if (c3d_StbdPS != null)
                                                {
                                                    if (c3d_StbdPS.Cell2D == null)
                                                        c3d_StbdPS.Cell2D = c2D;
                                                    c3d_PortSB.MirrorCell = c3d_StbdPS;
                                                    c3d_StbdPS.MirrorCell = c3d_PortSB;
                                                    c3d_PortSB.IsMirrorObject = true;
                                                }


                                            }
                                            c3d_PortSB.Compartment = mgt3d;
                                            // The end panels are added one by one to the new
                                            // cell's reference list.
                                            foreach (MPanelReference panelRef in endPanelRefs)
                                            {
                                                c3d_PortSB.PanelReferences.Add(panelRef);
                                            }
                                        }
                                        else
                                            mgt3d = c3d_PortSB.Compartment;
                                        // Centres of gravity are written only for Vertical plans.
                                        // They are overwritten when the 3D cell has no 2D cell
                                        // yet, or when this plan cell reaches outside the V range
                                        // of the 2D cell already linked. Example: a linked cell at
                                        // V 2000..5000 is replaced by one at 1500..5000 but kept
                                        // against one at 2500..4500.
                                        if (dir == MEnumLineDirection.Vertical)
                                        {
                                            bool bOverwrite = true;
                                            if (c3d_PortSB.Cell2D != null)
                                            {
                                                BoundingBox c2dbound = new BoundingBox();
                                                c3d_PortSB.Cell2D.GetBoundingBox(ref c2dbound);
                                                if (cellBbox.MaxV > c2dbound.MaxV || cellBbox.MinV < c2dbound.MinV)
                                                    bOverwrite = true;
                                                else
                                                    bOverwrite = false;
                                            }
                                            if (bOverwrite == true)
                                            {
                                                // In a Vertical plan, the plan cell's yCg becomes
                                                // the 3D cell's XCG, and its zCg becomes the ZCG
                                                // below.
                                                c3d_PortSB.XCG = c2D.yCg;
                                                // YCG is the midpoint of the end-panel span when
                                                // that span is wider than 0.1, negated for mirrored
                                                // cells. Example: a span of -4000..12000 gives 4000,
                                                // or -4000 when mirrored. Otherwise it is 0 for a
                                                // symmetric stool, or the cross-section cell's yCg,
                                                // negated for mirrored points on a symmetric
                                                // section.
                                                if (Math.Abs(yMinPos - yMaxPos) > 0.1)
                                                {
                                                    if (bMirror)
                                                        c3d_PortSB.YCG = -1 * (yMinPos + yMaxPos) / 2;
                                                    else
                                                        c3d_PortSB.YCG = (yMinPos + yMaxPos) / 2;
                                                }
                                                else if (bSymmetric)
                                                {
                                                    c3d_PortSB.YCG = 0;
                                                }
                                                else if (currentCrossSection.IsSymmetric)
                                                {
                                                    if (bMirror)
                                                        c3d_PortSB.YCG = -pt.Cell.yCg;
                                                    else
                                                        c3d_PortSB.YCG = pt.Cell.yCg;
                                                }
                                                else
                                                {
                                                    c3d_PortSB.YCG = pt.Cell.yCg;

                                                }
                                                c3d_PortSB.ZCG = c2D.zCg;
                                                c3d_PortSB.Cell2D = c2D;

                                            }
                                        }
                                        // Makes sure every 3D cell reached here points to a plan
                                        // cell, including in Horizontal plans, where the centre of
                                        // gravity block is skipped.
                                        if (c3d_PortSB.Cell2D == null)
                                            c3d_PortSB.Cell2D = c2D;
                                        // Once this is added, the cell counts as filled, so later
                                        // checks on the compartment's cells skip it.
                                        c2D.Cells3D.Add(c3d_PortSB);
                                        // The flags are only ever switched on here, so one
                                        // mirrored or symmetric cell marks the whole 3D
                                        // compartment.
                                        if (bMirror)
                                        {
                                            mgt3d.IsMirrorObject = true;
                                        }
                                        if (bSymmetric)
                                        {
                                            mgt3d.SymmetricCompartment = true;
                                        }
                                    }



                                }

							}
                            if (bBreak)
                                break;
						}
					}
                }
			}
		}

        /// <summary>
        /// Appends one reference for each CPanel row of the given 2D cell that has a script id.
        /// Mirror rows are those with mPos 'Mirror'; non-mirror rows have an empty or null mPos.
        /// Side codes 3 and 4, held in local strings, are left out. The list is appended to, not
        /// cleared.
        /// </summary>
        private void GetCSIS2DCellPanelRefs(CCell2DRow CSIS_2DCell, ref List<MPanelReference> originalCellPanels, bool bMirror)
        {
            CompAndLoadsDS _compAndLoadsDS = Ship.CompAndLoads.DataSet;
            string filter = "";
            string sStern = "3";
            string sBow = "4";
            string cCell2DId = CSIS_2DCell.CCell2D_Id.ToString();
            if (bMirror)
                filter = "CCell2D_Id=" + cCell2DId + " AND mPos='Mirror' AND NOT mSide=" + sStern + " AND NOT mSide=" + sBow;
            else
                filter = "CCell2D_Id=" + cCell2DId + " AND ISNULL(mPos,'')='' AND NOT mSide=" + sStern + " AND NOT mSide=" + sBow;
            // The filter is built from the numeric id by string concatenation and run through
            // DataTable.Select.
            CPanelRow[] panels = (CPanelRow[])_compAndLoadsDS.CPanel.Select(filter);

            for (int panelIndex = 0; panelIndex < panels.GetLength(0); panelIndex++)
            {
                if (!panels[panelIndex].Ism_ScriptIdNull())
                {
                    MPanelReference PanelRef = new MPanelReference();
                    PanelRef.ScriptId = panels[panelIndex].m_ScriptId;
                    // The stored mSide integer is cast straight into the segment side enum, so its
                    // values must follow the enum's numbering.
                    PanelRef.Side = (MEnumSegmentSide)panels[panelIndex].mSide;
                    PanelRef.Name = panels[panelIndex].mName;
                    originalCellPanels.Add(PanelRef);

                }
            }

        }

        /// <summary>
        /// First asks GetHoldAndStoolName for stool name, hold number and inner bottom height. For
        /// lower stools it narrows the Y limits to the nearest stool brackets. It then classifies
        /// the cross-section cell's panels as front (below the cell's Y centre) or aft (above it),
        /// appending at most one reference per panel to endPanelRefs. Every reference is marked
        /// Mirror when bMirrorStool is set.
        /// </summary>
        private void GetCellEndPanels(MCrossSection currentCrossSection, double planePos, BoundingBox cellBounding, PointInCell2D PointInCell, MEnumLineDirection dir, ref List<MPanelReference> endPanelRefs, ref double yMinPos, ref double yMaxPos, ref bool bMirrorStool, ref bool bSymmetricStool, ref string StoolName, ref int holdNr)
        {
            MCrossSection TransBhd = CrossSection;
            // The U midpoint of the plan cell box is passed as the X position. The Z position is
            // planePos for Horizontal plans and the V midpoint otherwise.
            double fXCgCell = (cellBounding.MinU + cellBounding.MaxU) / 2;
            double fZCgPlane = 0;
            double hInnerBottom = 0;
            string sideText = "";

            if (dir == MEnumLineDirection.Horizontal)
                fZCgPlane = planePos;
            else
                fZCgPlane = (cellBounding.MinV + cellBounding.MaxV) / 2;
            GetHoldAndStoolName(currentCrossSection, PointInCell.Cell, PointInCell.Mirror, fXCgCell, fZCgPlane, ref holdNr, ref StoolName, ref hInnerBottom, ref sideText);


            MSegment foundLowerCellSegment = null;
            MSegment foundUpperCellSegment = null;

            // The U extents of the cross-section cell give the outermost transverse limits. Stool
            // brackets must lie more than 1 inside them to count.
            BoundingBox CellBound = new BoundingBox();
            PointInCell.Cell.GetBoundingBox(ref CellBound);
            double yMaxMost = CellBound.MaxU;
            double yMinMost = CellBound.MinU;

            // The transverse reference: planePos for Vertical plans, otherwise the V midpoint of
            // the plan cell box.
            double yCgCell = 0;
            if (dir == MEnumLineDirection.Vertical)
                yCgCell = planePos;
            else
                yCgCell = (cellBounding.MinV + cellBounding.MaxV) / 2;
            // On a symmetric section with a symmetric stool, the lower limit is mirrored from the
            // upper one. Example: a cell with U 0..15000 gives -15000..15000.
            if (currentCrossSection.IsSymmetric)
            {
                if (bSymmetricStool)
                    yMinMost = -1 * yMaxMost;
            }

            yMinPos = yMinMost;
            yMaxPos = yMaxMost;
            bool bFoundY0 = false;
            // On a symmetric section, a reference below -0.1 is flipped to the positive side, so
            // the search below only looks at positive Y. bFoundY0 records the flip for the mirror
            // decision. Example: -6000 becomes 6000.
            if (yCgCell < -0.1 && currentCrossSection.IsSymmetric)
            {
                bFoundY0 = true;
                yCgCell *= -1;
            }
            // Find Stool
            if (StoolName == "LowerStool" && hInnerBottom > 0.1)
            {
                double hHalfHinnerBottom = hInnerBottom / 2;
                MPanel foundPanel = null;
                double y = 0;
                MSegment segment = null;
                // Collects the rounded Y of bulkhead nodes that also join a segment that is
                // neither a bulkhead nor a stool bracket. Brackets at these positions are skipped
                // below. Y = 0 is never listed on a symmetric section.
                List<double> yPositionsUsed = new List<double>();
                // Get predefined olist of positions so if a position is set to 0 it wont be used
                foreach (MSegment seg in PointInCell.Cell.Segments)
                {
                    // Check if segment is transverse or long bulkhead
                    if (seg.Level1Position == MEnumLevel1.Bulkhead)
                    {
                        // Rounds to whole units, with halves going away from zero: 2500.5 becomes
                        // 2501 and -2500.5 becomes -2501.
                        double posY = Math.Round(seg.StartNode.Y, 0, MidpointRounding.AwayFromZero);
                        if (yPositionsUsed.Contains(posY) == false)
                        {
                            if (!(currentCrossSection.IsSymmetric == true && posY == 0))
                            {
                                bool bUseNode = false;
                                foreach (MSegment seg_iter in seg.StartNode.Segments)
                                {
                                    if (seg_iter != seg && seg_iter.Level1Position != MEnumLevel1.Bulkhead && seg_iter.Level2Position != MEnumLevel2.Stool_Bracket)
                                    {
                                        bUseNode = true;
                                    }
                                }
                                if (bUseNode)
                                    yPositionsUsed.Add(posY);
                            }
                        }
                        posY = Math.Round(seg.EndNode.Y, 0, MidpointRounding.AwayFromZero);
                        if (yPositionsUsed.Contains(posY) == false)
                        {
                            if (!(currentCrossSection.IsSymmetric == true && posY == 0))
                            {
                                bool bUseNode = false;
                                foreach (MSegment seg_iter in seg.EndNode.Segments)
                                {
                                    if (seg_iter != seg && seg_iter.Level1Position != MEnumLevel1.Bulkhead && seg_iter.Level2Position != MEnumLevel2.Stool_Bracket)
                                    {
                                        bUseNode = true;
                                    }
                                }
                                if (bUseNode)
                                    yPositionsUsed.Add(posY);
                            }
                        }
                    }
                }
                // The loop bound is taken before adding, so only the original positions are
                // mirrored. Example: {3000, 9000} becomes {3000, 9000, -3000, -9000}.
                if (bSymmetricStool)
                {
                    int yPositionsCount = yPositionsUsed.Count;
                    for (int posIndex = 0; posIndex < yPositionsCount; posIndex++)
                    {
                        double yPos = yPositionsUsed[posIndex];
                        if (bSymmetricStool)
                        {

                            double ySym = -1 * yPos;
                            yPositionsUsed.Add(ySym);
                        }
                    }
                }
                // Each call returns the next panel crossing the probe height, with its Y position
                // and segment, until it returns false.
                while (currentCrossSection.FindNextPanelAtHeight(MEnumLevel1.Undefined, hHalfHinnerBottom, ref y, ref foundPanel, ref segment))
                {

                    // Only stool bracket segments whose panel has no cutouts count as limits.
                    if (foundPanel.Cutouts.Count == 0 && segment.Level2Position == MEnumLevel2.Stool_Bracket)
                    {
                        double posY = Math.Round(y, 0, MidpointRounding.AwayFromZero);
                        if (yPositionsUsed.Contains(posY) == false)
                        {
                            y = posY;

                            // A bracket below the reference (within 1) and more than 1 inside the
                            // lower edge replaces the lower limit when it is not more than 1 below
                            // it. So the bracket closest under the reference wins. Example:
                            // reference 6000, brackets at 2000 then 4000: the limit becomes 2000,
                            // then 4000, and a later 2000 leaves it at 4000.
                            if (y < yCgCell + 1.0 && y > yMinMost + 1.0)
                            {
                                // Check if it is on stb side
                                if (foundLowerCellSegment == null || y > yMinPos - 1.0)
                                {
                                    foundLowerCellSegment = segment;
                                    yMinPos = y;
                                }
                            }
                            // Works the same way on the upper side: the bracket closest above the
                            // reference, and more than 1 inside the upper edge, becomes yMaxPos.
                            if (y > yCgCell - 1.0 && y < yMaxMost - 1)
                            {
                                if (foundUpperCellSegment == null || y < yMaxPos + 1.0)
                                {
                                    foundUpperCellSegment = segment;
                                    yMaxPos = y;
                                }
                            }
                        }
                    }
                }

                // A non-mirrored point on a symmetric section whose reference was flipped, and
                // whose lower limit stayed at or above -0.1, is marked as lying in a mirrored
                // stool.
                if (PointInCell.Mirror == false)
                {
                    if (currentCrossSection.IsSymmetric)
                    {
                        if (bFoundY0 && yMinPos > -0.1)
                            bMirrorStool = true;
                    }
                }
                // A symmetric stool is dropped when the lower limit did not reach below -0.1. If
                // it stays symmetric and not mirrored, the lower limit is mirrored from the upper
                // one.
                if (bSymmetricStool && yMinPos > -0.1)
                {
                    bSymmetricStool = false;
                }
                if (bMirrorStool == false && bSymmetricStool == true)
                {
                    yMinPos = -1 * yMaxPos;
                }

            }
            // Each cross-section cell segment that overlaps the plan cell in Z is put into a
            // class. Segments crossing the reference within 1 are deferred to usedSegs. Those
            // wholly above it become MAft if they start below yMaxPos + 1. Those wholly below
            // become MFront if they end above yMinPos - 1. refsUsed keeps one reference per panel.
            List<MPanel> refsUsed = new List<MPanel>();
            List<MSegment> usedSegs = new List<MSegment>();
            List<MSegment> segsPlusMirrors = new List<MSegment>();
            foreach (MSegment refseg in PointInCell.Cell.Segments)
            {
                string refname = refseg.Name;
                MPanel p = refseg.Panel;

                if (refsUsed.Contains(p) == false)
                {
                    double startZ = Double.MaxValue;
                    double endZ = Double.MinValue;
                    double startY = Double.MaxValue;
                    double endY = Double.MinValue;
                    startZ = refseg.StartNode.Z;
                    endZ = refseg.EndNode.Z;
                    if (refseg.EndNode.Z < startZ)
                    {
                        startZ = refseg.EndNode.Z;
                        endZ = refseg.StartNode.Z;
                    }
                    startY = refseg.StartNode.Y;
                    endY = refseg.EndNode.Y;
                    if (refseg.EndNode.Y < startY)
                    {
                        startY = refseg.EndNode.Y;
                        endY = refseg.StartNode.Y;
                    }

                    bool bGotZPos = false;
                    // Horizontal plans need the segment to span planePos + 1. Vertical plans need
                    // it to overlap the plan cell's V range shrunk by 1 on each side. Example: a
                    // cell at 2000..5000 needs startZ < 4999 and endZ > 2001.
                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        if (startZ < planePos + 1 && endZ > planePos + 1)
                            bGotZPos = true;
                    }
                    else
                    {
                        if (startZ < cellBounding.MaxV - 1 && endZ > cellBounding.MinV + 1)
                            bGotZPos = true;
                    }
                    if (bGotZPos)
                    {
                        // Example with reference 6000 and limits 0..12000: a segment at Y
                        // 5500..7000 is deferred, one at 8000 becomes MAft, and one at 3000
                        // becomes MFront.
                        if (endY > yCgCell - 1 && startY < yCgCell + 1)
                        {
                            usedSegs.Add(refseg);
                        }

                        else if (endY > yCgCell - 1)
                        {
                            if (startY < yMaxPos + 1)
                            {
                                refsUsed.Add(p);
                                // Only panels classified directly are recorded in segsPlusMirrors.
                                // The deferred pass compares against these segments.
                                segsPlusMirrors.Add(refseg);

                                MPanelReference panelRef = new MPanelReference();
                                panelRef.Panel = p;
                                if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                                panelRef.Side = MEnumSegmentSide.MAft;
                                panelRef.ScriptId = p.ScriptId;
                                panelRef.Name = p.Name;
                                endPanelRefs.Add(panelRef);

                            }
                        }
                        else
                        {
                            if (startY < yCgCell + 1 && endY > yMinPos - 1)
                            {
                                refsUsed.Add(p);
                                segsPlusMirrors.Add(refseg);
                                MPanelReference panelRef = new MPanelReference();
                                panelRef.Panel = p;
                                if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                                panelRef.Side = MEnumSegmentSide.MFront;
                                panelRef.ScriptId = p.ScriptId;
                                panelRef.Name = p.Name;
                                endPanelRefs.Add(panelRef);

                            }
                        }

                    }
                }
            }
            // First handling of the deferred crossing segments. When no end panel exists yet, a
            // crossing segment always ends above the reference minus 1, so it becomes MAft if it
            // starts below yMaxPos + 1.
            foreach (MSegment seg in usedSegs)
            {
                string sName = seg.Name;
                MPanel p = seg.Panel;
                if (refsUsed.Contains(p) == false)
                {
                    double startY = Double.MaxValue;
                    double endY = Double.MinValue;
                    startY = seg.StartNode.Y;
                    endY = seg.EndNode.Y;
                    if (seg.EndNode.Y < startY)
                    {
                        startY = seg.EndNode.Y;
                        endY = seg.StartNode.Y;
                    }
                    if (endPanelRefs.Count == 0)
                    {
                        if (endY > yCgCell - 1)
                        {
                            if (startY < yMaxPos + 1)
                            {
                                refsUsed.Add(p);
                                MPanelReference panelRef = new MPanelReference();
                                panelRef.Panel = p;
                                if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                                panelRef.Side = MEnumSegmentSide.MAft;
                                panelRef.ScriptId = p.ScriptId;
                                panelRef.Name = p.Name;
                                endPanelRefs.Add(panelRef);

                            }

                        }
                        else
                        {
                            if (startY < yCgCell + 1 && endY > yMinPos - 1)
                            {
                                refsUsed.Add(p);
                                MPanelReference panelRef = new MPanelReference();
                                panelRef.Panel = p;
                                if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                                panelRef.Side = MEnumSegmentSide.MFront;
                                panelRef.ScriptId = p.ScriptId;
                                panelRef.Name = p.Name;
                                endPanelRefs.Add(panelRef);

                            }
                        }
                    }
                    else
                    {
                        // When end panels exist, a crossing segment is set against their recorded
                        // segments. It becomes MFront if it ends more than 10 below the start of
                        // an MAft panel, or MAft if it starts more than 10 beyond the end of an
                        // MFront panel. Example: with an aft panel at Y 8000, a segment at
                        // 5000..5900 becomes MFront, since 5900 < 7990.
                        bool bChanged = false;

                        foreach (MPanelReference panelref_used in endPanelRefs)
                        {
                            foreach (MSegment seg_inuse in panelref_used.Panel.Segments)
                            {
                                if (segsPlusMirrors.Contains(seg_inuse))
                                {
                                    double startY_used = Double.MaxValue;
                                    double endY_used = Double.MinValue;
                                    startY_used = seg_inuse.StartNode.Y;
                                    endY_used = seg_inuse.EndNode.Y;
                                    if (seg_inuse.EndNode.Y < startY_used)
                                    {
                                        startY_used = seg_inuse.EndNode.Y;
                                        endY_used = seg_inuse.StartNode.Y;
                                    }
                                    if (panelref_used.Side == MEnumSegmentSide.MAft)
                                    {
                                        if (endY < startY_used - 10)
                                        {
                                            refsUsed.Add(p);
                                            MPanelReference panelRef = new MPanelReference();
                                            panelRef.Panel = p;
                                            if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                                            panelRef.Side = MEnumSegmentSide.MFront;
                                            panelRef.ScriptId = p.ScriptId;
                                            panelRef.Name = p.Name;
                                            endPanelRefs.Add(panelRef);
                                            bChanged = true;
                                            break;
                                        }
                                    }

                                    else
                                    {
                                        if (startY > endY_used + 10)
                                        {
                                            refsUsed.Add(p);
                                            MPanelReference panelRef = new MPanelReference();
                                            panelRef.Panel = p;
                                            if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                                            panelRef.Side = MEnumSegmentSide.MAft;
                                            panelRef.ScriptId = p.ScriptId;
                                            panelRef.Name = p.Name;
                                            endPanelRefs.Add(panelRef);
                                            bChanged = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // The first match adds the panel and stops, so each deferred panel
                            // gets at most one reference here.
                            if (bChanged)
                                break;
                        }
                    }

                }
            }
            // Deferred panels that are still unused after the comparison are placed using the
            // plain above/below rule. A crossing segment always counts as above here, so it
            // becomes MAft when it starts below yMaxPos + 1.
            foreach (MSegment seg in usedSegs)
            {
                string sName = seg.Name;
                MPanel p = seg.Panel;
                if (refsUsed.Contains(p) == false)
                {
                    double startY = Double.MaxValue;
                    double endY = Double.MinValue;
                    startY = seg.StartNode.Y;
                    endY = seg.EndNode.Y;
                    if (seg.EndNode.Y < startY)
                    {
                        startY = seg.EndNode.Y;
                        endY = seg.StartNode.Y;
                    }
                    if (endY > yCgCell - 1)
                    {

                        if (startY < yMaxPos + 1)
                        {
                            refsUsed.Add(p);
                            segsPlusMirrors.Add(seg);
                            MPanelReference panelRef = new MPanelReference();
                            panelRef.Panel = p;
                            if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                            panelRef.Side = MEnumSegmentSide.MAft;
                            panelRef.ScriptId = p.ScriptId;
                            panelRef.Name = p.Name;
                            endPanelRefs.Add(panelRef);
                        }
                    }
                    else
                    {
                        if (startY < yCgCell + 1 && endY > yMinPos - 1)
                        {
                            refsUsed.Add(p);
                            segsPlusMirrors.Add(seg);
                            MPanelReference panelRef = new MPanelReference();
                            panelRef.Panel = p;
                            if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                            panelRef.Side = MEnumSegmentSide.MFront;
                            panelRef.ScriptId = p.ScriptId;
                            panelRef.Name = p.Name;
                            endPanelRefs.Add(panelRef);

                        }
                    }

                }
            }
            // The stool brackets found at half inner-bottom height are added last, the lower one
            // as MFront and the upper one as MAft, unless their panel is already referenced.
            if (foundLowerCellSegment != null)
            {
                string sname = foundLowerCellSegment.Name;
                MPanel p = foundLowerCellSegment.Panel;
                if (refsUsed.Contains(p) == false)
                {
                    refsUsed.Add(p);
                    MPanelReference panelRef = new MPanelReference();
                    panelRef.Panel = p;
                    if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                    panelRef.Side = MEnumSegmentSide.MFront;
                    panelRef.ScriptId = p.ScriptId;
                    panelRef.Name = p.Name;
                    endPanelRefs.Add(panelRef);
                }
            }
            if (foundUpperCellSegment != null)
            {
                string sname = foundUpperCellSegment.Name;
                MPanel p = foundUpperCellSegment.Panel;
                if (refsUsed.Contains(p) == false)
                {
                    refsUsed.Add(p);
                    MPanelReference panelRef = new MPanelReference();
                    panelRef.Panel = p;
                    if (bMirrorStool) panelRef.Mirror = true; else panelRef.Mirror = false;
                    panelRef.Side = MEnumSegmentSide.MAft;
                    panelRef.ScriptId = p.ScriptId;
                    panelRef.Name = p.Name;
                    endPanelRefs.Add(panelRef);
                }
            }
        }

        // Finds hold number and stool name
        private void GetHoldAndStoolName(MCrossSection CrossSection, MCell Cell2D, bool bMirror, double XPos, double ZPos, ref int holdNr, ref string StoolName, ref double hInnerBottom, ref string sideText)
        {
            // Reads the CCell2D row by the cell's script id, or by its mirror id for mirrored
            // points, and then its CComp2D row for numbering start, step, direction and side text.
            // If either row is missing, every ref argument keeps its incoming value.
            CompAndLoadsDS _compAndLoadsDS = Ship.CompAndLoads.DataSet;
            ShipDataDS _shipDataDS = Ship.ShipData.DataSet;

            CsisCmdBase _csx = new CsisCmdBase();
            _csx.Ship = Ship;
            CCell2DRow[] ca2d = null;

            if (bMirror)
                ca2d = (CCell2DRow[])_compAndLoadsDS.CCell2D.Select("CCell2D_Id=" + Cell2D.ScriptIdMirror);
            else
                ca2d = (CCell2DRow[])_compAndLoadsDS.CCell2D.Select("CCell2D_Id=" + Cell2D.ScriptId);
            if (ca2d.Length > 0)
            {

                CComp2DRow[] ca2c = (CComp2DRow[])_compAndLoadsDS.CComp2D.Select("CComp2D_Id=" + ca2d[0].CComp2D_Id.ToString());
                if (ca2c.Length > 0)
                {
                    bool bIncreasing = (ca2c[0].mDirection == "Inc");
                    int HoldStartNo = ca2c[0].mStartNo;
                    int HoldStepSize = ca2c[0].mStep;
                    sideText = ca2c[0].mSideText;
                    int HoldCount = 0;

                    double minPos = Double.MaxValue;

                    // Counts how often a bulkhead in list order sets a new minimum distance to
                    // XPos. Example: distances 40000, 25000, 30000, 10000 give a count of 3.
                    // Increasing numbering with start 1 and step 1 then gives hold 3. Decreasing
                    // numbering over 5 bulkheads gives 1 + (5 - 3 - 1) * 1 = 2.
                    foreach (MPanelReference refPanel in Cell2D.TransBulkheadPositions)
                    {
                        double tempVal = Math.Abs(_csx.PosOfFrameNo(refPanel.FrameNo) - XPos);
                        if (tempVal < minPos)
                        {
                            minPos = tempVal;
                            HoldCount++;
                        }
                    }

                    if (HoldCount > 0)
                    {
                        if (bIncreasing)
                            holdNr = HoldStartNo + (HoldCount - 1) * HoldStepSize;
                        else
                            holdNr = HoldStartNo + (Cell2D.TransBulkheadPositions.Count - HoldCount - 1) * HoldStepSize;
                    }
                    // Get DeckLevel
                    double DeckLevel = 0;
                    CVesselPrincipleDataAttr structVessel = null;
                    // Indexing row 0 of an empty table throws. The message is appended to
                    // _errorMsg and the method returns with StoolName and hInnerBottom unchanged,
                    // even though holdNr may already be set.
                    try
                    {
                        structVessel = _shipDataDS.CVesselPrincipleDataAttrTable[0];
                    }
                    catch
                    {
                        _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                        return;
                    }
                    // With no moulded depth value, or with a camber below 0.1, the deck level is
                    // the highest Z of any deck segment node. Otherwise it is mD scaled by 1000
                    // plus the camber. Example: mD 20 and camber 300 give 20300.
                    if (structVessel.IsmDNull() || Math.Abs(CrossSection.CSDesignData.HCamber) < 0.1)
                    {
                        foreach (MPanel p1 in CrossSection.Panels)
                        {
                            foreach (MSegment s1 in p1.Segments)
                            {
                                if (s1.Level1Position == MEnumLevel1.Deck)
                                {
                                    if (s1.StartNode.Z > DeckLevel)
                                        DeckLevel = s1.StartNode.Z;
                                    if (s1.EndNode.Z > DeckLevel)
                                        DeckLevel = s1.EndNode.Z;
                                }
                            }
                        }
                    }
                    else
                        DeckLevel = structVessel.mD * 1000 + CrossSection.CSDesignData.HCamber;
                    hInnerBottom = 0;
                    MSegment inBott = null;
                    // Below the inner bottom at the cell's yCg, the name is StoolDBott. Otherwise
                    // it is UpperStool above half the deck level and LowerStool at or below it, or
                    // plain Stool when no deck level was found. Example: with deck level 20300,
                    // ZPos 12000 exceeds 10150 and gives UpperStool.
                    if (CrossSection.InnerBottomAt(Cell2D.yCg, ref hInnerBottom, ref inBott))
                    {
                        if (ZPos < hInnerBottom)
                        {
                            StoolName = "StoolDBott";
                        }
                        else
                        {
                            if (DeckLevel > 0)
                            {
                                if (ZPos > DeckLevel / 2)
                                    StoolName = "UpperStool";
                                else
                                    StoolName = "LowerStool";
                            }
                            else
                                StoolName = "Stool";
                        }
                    }
                    else
                    {
                        if (DeckLevel > 0)
                        {
                            if (ZPos > DeckLevel / 2)
                                StoolName = "UpperStool";
                            else
                                StoolName = "LowerStool";
                        }
                        else
                            StoolName = "Stool";
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest Y of the intersection points for Horizontal lines, or the largest Z
        /// for Vertical ones. It returns 0 when no intersection is reported, and double.MinValue
        /// when one is reported but the point list is empty.
        /// </summary>
        private double MaxValFromCrossSectionIntersection(MCrossSection TBhdCrossSection, double fZPosition, MEnumLineDirection dir)
        {
            List<MPoint> pList = new List<MPoint>();
            List<MPanel> plist = new List<MPanel>();

            if (IntersectionPointsFromCrossSection(TBhdCrossSection, fZPosition, dir, ref pList, ref plist))
            {
                double dMaxVal = double.MinValue;

                foreach (MPoint p in pList)
                {
                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        if (p.Y > dMaxVal)
                            dMaxVal = p.Y;
                    }
                    else
                    {
                        if (p.Z > dMaxVal)
                            dMaxVal = p.Z;
                    }
                }
                return dMaxVal;
            }
            return 0;

        }

        /// <summary>
        /// The counterpart of the maximum: the smallest Y for Horizontal lines or the smallest Z
        /// for Vertical ones. It returns 0 without an intersection, and double.MaxValue for an
        /// empty point list.
        /// </summary>
        private double MinValFromCrossSectionIntersection(MCrossSection TBhdCrossSection, double fZPosition, MEnumLineDirection dir)
        {
            List<MPoint> pList = new List<MPoint>();
            List<MPanel> plist = new List<MPanel>();
            if (IntersectionPointsFromCrossSection(TBhdCrossSection, fZPosition, dir, ref pList, ref plist))
            {
                double dMinVal = double.MaxValue;

                foreach (MPoint p in pList)
                {

                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        if (p.Y < dMinVal)
                            dMinVal = p.Y;
                    }
                    else
                    {
                        if (p.Z < dMinVal)
                            dMinVal = p.Z;
                    }
                }
                return dMinVal;
            }
            return 0;
        }
    }
}
