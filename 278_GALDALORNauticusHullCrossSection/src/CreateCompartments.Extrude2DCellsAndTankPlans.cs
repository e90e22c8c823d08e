/*
 * Builds 3D compartment data from the 2D cells of the current cross-section and keeps the CComp2D,
 * CCell2D and CTrvBhdRef rows of the compartment dataset linked to those cells. It also gathers
 * the levels used for tank plan sections. Extrude2DCellsAndCompartments walks each compartment and
 * cell and collects panel references. It calls UpdateCSIS2DCompartment, which finds or creates the
 * CComp2D row and, through UpdateCSIS2DCell, the CCell2D row. It then splits each cell into one 3D
 * cell per bay between consecutive entries of the shared _posList, and clears that list at the
 * end. GeneratePlanLevels fills _profileLevels and _waterplaneLevels while _planLevelsUpdated is
 * false, and CreateCSTankPlanFromCompartments turns each stored level into a new section, so it
 * must run after them.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using static GALDALOR.Nauticus.Hull.CsisModel.Commands.CsisCmdBase;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class CreateCompartments : GeometryBase
    {
        /// <summary>
        /// Returns true on every path. For each 2D cell it registers dataset rows first and then
        /// extrudes the cell along the X positions in _posList, which are read after
        /// SetupTrvBhdPositionsFromCSIS has run for that cell. With N positions the cell gets N-1
        /// bays, and with fewer than two positions no 3D cell is made.
        /// </summary>
        bool Extrude2DCellsAndCompartments()
        {
            bool isContainerShip = false;
            // The null check must come first, because reading a null column through a typed
            // DataSet property throws instead of returning false.
            if (Ship.ShipData.CVesselClassNotationsAttr.IsmContainerNull() == false
                && Ship.ShipData.CVesselClassNotationsAttr.mContainer == true)
            {
                isContainerShip = true;
            }
            MCrossSectionExtent cse = CsComponent.Commands.CurrentCrossSectionExtent;
            foreach (MCompartment comp in CrossSection.Compartments)
            {
                // The 3D compartments are made only while handling the first cell (i == 0) and are
                // reused by index for every later cell of the same compartment. As a result, all
                // cells of one 2D compartment fill the same sequence of 3D compartments, one per
                // bay.
                List<MCompartment3D> _c3dColl = new List<MCompartment3D>();
                List<MCompartment3D> _c3dMirrorColl = new List<MCompartment3D>();

                // These are declared per compartment and passed by ref, so a CComp2D row found or
                // created for the first cell is reused for the later cells instead of being looked
                // up again.
                CompAndLoadsDS.CComp2DRow CSIS_2DComp = null;
                CompAndLoadsDS.CComp2DRow CSIS_2DCompMirror = null;

                for (int i = 0; i < comp.Cells.Count; i++)
                {
                    MCell currentCell = comp.Cells[i];
                    List<MPanelReference> cellPanelRefs = new List<MPanelReference>();
                    // A panel can bound the cell through several segments. Only the first segment
                    // of each panel decides the side, so each panel gets a single reference.
                    List<MPanel> checkDuplicatePanel = new List<MPanel>();
                    bool hasMirrorParts = false;
                    // A cell that is not itself symmetric, inside a symmetric section, needs a
                    // second copy reflected to the other side of the centreline.
                    if (CrossSection.IsSymmetric && currentCell.IsSymmetric == false)
                    {
                        hasMirrorParts = true;
                    }

                    bool allowStoolsAndCorrugations = currentCell.AllowStoolsAndCorrugations();
                    foreach (MSegment seg in currentCell.Segments)
                    {
                        MPanel panel = seg.Panel;
                        if (checkDuplicatePanel.Contains(panel) == false)
                        {
                            checkDuplicatePanel.Add(panel);
                            MPanelReference panelRef = new MPanelReference();
                            panelRef.Panel = panel;
                            // The side records which side of the segment the cell lies on: left
                            // when the cell is the segment's LeftCell, otherwise right.
                            if (seg.LeftCell == currentCell)
                            {
                                panelRef.Side = MEnumSegmentSide.MLeft;
                            }
                            else
                            {
                                panelRef.Side = MEnumSegmentSide.MRight;
                            }
                            panelRef.ScriptId = panel.ScriptId;
                            panelRef.Name = panel.Name;
                            cellPanelRefs.Add(panelRef);
                        }
                    }

                    //check positions at trv bhds from existing csis model
                    CompAndLoadsDS.CCell2DRow CSIS_2DCell = SetupTrvBhdPositionsFromCSIS(currentCell, cellPanelRefs);

                    // Passed by ref through both calls below and through GetCSCellByPanelRef,
                    // which can set or clear it on the way.
                    bool HasMainPlaneRefs = false;
                    //Get compIndex for compartment and transverse pos
                    UpdateCSIS2DCompartment(comp, currentCell, null, cellPanelRefs, ref CSIS_2DComp, ref CSIS_2DCell,
                                                 ref HasMainPlaneRefs, false, true, isContainerShip);

                    // The mirror cell row is looked up with the mirror flag set, so it is kept
                    // apart from the row for the main side.
                    CompAndLoadsDS.CCell2DRow MirrorCSIS_2DCell = null;
                    if (hasMirrorParts)
                    {
                        MirrorCSIS_2DCell = GetCSCellByPanelRef(cellPanelRefs, currentCell.CellPlane, cse, true, ref HasMainPlaneRefs);
                        // A mirror-object compartment keeps its mirror cells under its own comp
                        // row variable (CSIS_2DCompMirror). Any other compartment attaches the
                        // mirror cell to the same CSIS_2DComp as the main side.
                        if (comp.IsMirrorObject)
                        {
                            // csis comparts share the CComp2D but have different CCell2D's!
                            UpdateCSIS2DCompartment(comp, currentCell, null, cellPanelRefs, ref CSIS_2DCompMirror,
                                                        ref MirrorCSIS_2DCell, ref HasMainPlaneRefs, true, true, isContainerShip);
                        }
                        else
                        {
                            UpdateCSIS2DCompartment(comp, currentCell, null, cellPanelRefs, ref CSIS_2DComp,
                                                        ref MirrorCSIS_2DCell, ref HasMainPlaneRefs, true, true, isContainerShip);

                        }
                    }

                    // create and extruded compartment in any case
                    if (_posList.Count > 0)
                    {
                        // frameNo and prescriptId always describe the forward bulkhead of the bay
                        // being built. They start at the first position and move aft at the end of
                        // each bay.
                        string frameNo = _csisbase.FrameNoOfPos(_posList[0].XPos);
                        string scriptId = _posList[0].scriptId;
                        string prescriptId = scriptId;

                        MPanelReference tbPanelRef = new MPanelReference();
                        tbPanelRef.Name = frameNo;
                        tbPanelRef.ScriptId = scriptId;
                        tbPanelRef.FrameNo = frameNo;
                        tbPanelRef.Pos = _posList[0].XPos;
                        tbPanelRef.Side = MEnumSegmentSide.MFront;

                        // Only the first bulkhead goes in here as a front reference. Each later
                        // position is added as an aft reference inside the loop, so
                        // TransBulkheadPositions gains one entry per position that bounds a built
                        // bay.
                        currentCell.TransBulkheadPositions.Add(tbPanelRef);
                        if (_posList[0].HasCrossSection && allowStoolsAndCorrugations == true)
                        {
                            tbPanelRef.CrossSection = GetTransBulkheadCrossSectionByScriptId(prescriptId, cse, _ShipDS);
                        }
                        // Bay j runs from _posList[j-1] to _posList[j]. For example, positions 10,
                        // 20 and 35 give two bays, j = 1 and j = 2.
                        for (int j = 1; j < _posList.Count; j++)
                        {
                            MCompartment3D c3d = null;
                            MCompartment3D mirrorc3d = null;
                            // Only the first cell creates the 3D compartments, one per bay, and
                            // adds them to both the extent and the reuse lists.
                            if (i == 0)
                            {
                                c3d = new MCompartment3D();
                                cse.Compartments3D.Add(c3d);
                                _c3dColl.Add(c3d);
                                c3d.HoldNr = 0;
                                // When UpdateCSIS2DCompartment leaves the CSIS_2DComp row null,
                                // the hold number stays 0.
                                if (CSIS_2DComp != null && CSIS_2DComp.mDirection == "Inc")
                                {
                                    // Increasing numbering counts up from the forward bay. With
                                    // mStartNo 1, mStep 1 and four positions, bays j = 1, 2, 3 get
                                    // holds 1, 2, 3.
                                    c3d.HoldNr = CSIS_2DComp.mStartNo + (j - 1) * CSIS_2DComp.mStep;
                                }
                                else if (CSIS_2DComp != null)
                                {
                                    // Any other direction counts down. With the same values, j = 1
                                    // gets 1 + (4 - 1 - 1) * 1 = 3, then 2, then 1, so the forward
                                    // bay gets the highest number.
                                    c3d.HoldNr = CSIS_2DComp.mStartNo + (_posList.Count - j - 1) * CSIS_2DComp.mStep;
                                }
                                if (comp.IsMirrorObject)
                                {
                                    mirrorc3d = new MCompartment3D();
                                    // The mirror 3D compartment takes the same hold number as its
                                    // main-side partner.
                                    mirrorc3d.HoldNr = c3d.HoldNr;
                                    cse.Compartments3D.Add(mirrorc3d);
                                    _c3dMirrorColl.Add(mirrorc3d);
                                }
                            }
                            else if (j <= _c3dColl.Count)
                            {
                                // A later cell that has more bays than the first cell finds no
                                // compartment for the extra bays. c3d stays null there, and those
                                // bays are skipped below.
                                c3d = _c3dColl[j - 1];
                                if (comp.IsMirrorObject)
                                {
                                    // Index j-1 is valid here because the mirror list grows
                                    // together with _c3dColl whenever the compartment is a mirror
                                    // object.
                                    mirrorc3d = _c3dMirrorColl[j - 1];
                                }
                            }

                            if (c3d != null)
                            {
                                string scriptIdAft = _posList[j].scriptId;
                                string frameNoAft = _csisbase.FrameNoOfPos(_posList[j].XPos);

                                MCell3D cell3d = new MCell3D();
                                c3d.Cells3D.Add(cell3d);
                                cell3d.Compartment = c3d;
                                MCell3D cell3dMirror = null;

                                // X is the midpoint of the bay, for example (10 + 20) / 2 = 15. Y
                                // and Z come from the 2D cell centroid.
                                cell3d.XCG = (_posList[j - 1].XPos + _posList[j].XPos) / 2;
                                //Need these info for bound box to transfer into cs
                                cell3d.YCG = currentCell.yCg;
                                cell3d.ZCG = currentCell.zCg;
                                currentCell.Cells3D.Add(cell3d);
                                cell3d.Cell2D = currentCell;
                                //fore
                                tbPanelRef = new MPanelReference();
                                tbPanelRef.ScriptId = prescriptId;
                                tbPanelRef.Name = frameNo;
                                tbPanelRef.FrameNo = frameNo;
                                tbPanelRef.Pos = _posList[j - 1].XPos;
                                tbPanelRef.Side = MEnumSegmentSide.MFront;
                                // A bulkhead cross-section is attached only when the position has
                                // one and the cell allows stools and corrugations.
                                if (_posList[j - 1].HasCrossSection && currentCell.AllowStoolsAndCorrugations())
                                {
                                    tbPanelRef.CrossSection = GetTransBulkheadCrossSectionByScriptId(prescriptId, cse, _ShipDS);
                                }
                                cell3d.PanelReferences.Add(tbPanelRef);

                                // The mirror cell goes into the mirror 3D compartment when the
                                // compartment is a mirror object, otherwise into the same c3d as
                                // the main cell.
                                if (hasMirrorParts)
                                {
                                    cell3dMirror = new MCell3D();
                                    cell3dMirror.IsMirrorObject = true;
                                    if (comp.IsMirrorObject)
                                    {
                                        mirrorc3d.Cells3D.Add(cell3dMirror);
                                        cell3dMirror.Compartment = mirrorc3d;
                                    }
                                    else
                                    {
                                        c3d.Cells3D.Add(cell3dMirror);
                                        cell3dMirror.Compartment = c3d;
                                    }

                                    cell3dMirror.XCG = (_posList[j - 1].XPos + _posList[j].XPos) / 2;
                                    // Negating Y reflects the centroid across the centreline at Y
                                    // = 0, and X and Z stay the same.
                                    cell3dMirror.YCG = -currentCell.yCg;
                                    cell3dMirror.ZCG = currentCell.zCg;
                                    currentCell.Cells3D.Add(cell3dMirror);
                                    cell3dMirror.Cell2D = currentCell;
                                    // The mirror cell shares the same fore and aft reference
                                    // objects as the main cell rather than separate ones.
                                    cell3dMirror.PanelReferences.Add(tbPanelRef);
                                    // The two cells are linked both ways, so either one can reach
                                    // its partner.
                                    cell3dMirror.MirrorCell = cell3d;
                                    cell3d.MirrorCell = cell3dMirror;
                                }
                                //aft
                                tbPanelRef = new MPanelReference();
                                tbPanelRef.ScriptId = scriptIdAft;
                                tbPanelRef.Name = frameNoAft;
                                tbPanelRef.FrameNo = frameNoAft;
                                tbPanelRef.Pos = _posList[j].XPos;
                                tbPanelRef.Side = MEnumSegmentSide.MAft;
                                if (_posList[j].HasCrossSection && currentCell.AllowStoolsAndCorrugations())
                                {
                                    tbPanelRef.CrossSection = GetTransBulkheadCrossSectionByScriptId(scriptIdAft, cse, _ShipDS);
                                }
                                // The aft reference is added to the 2D cell and to the 3D cells,
                                // and it becomes the next bay's fore bulkhead.
                                currentCell.TransBulkheadPositions.Add(tbPanelRef);
                                cell3d.PanelReferences.Add(tbPanelRef);
                                if (cell3dMirror != null)
                                {
                                    cell3dMirror.PanelReferences.Add(tbPanelRef);
                                }
                                prescriptId = scriptIdAft;
                                frameNo = frameNoAft;
                            }
                        }
                    }
                }
            }
            // _posList is cleared only after all compartments have been handled, so every cell in
            // this run sees the positions it held at that time.
            _posList.Clear();
            return true;
        }

        /// <summary>
        /// Returns inserted instance
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="CSISComp2D"></param>
        /// <param name="cellPanelRefs"></param>
        /// <returns></returns>
        CompAndLoadsDS.CCell2DRow UpdateCSIS2DCell(MCell cell, MCell InsideLongCell, List<MPanelReference> cellPanelRefs,
                                                        CompAndLoadsDS.CComp2DRow CSISComp2D, bool bMirror)
        {
            // Adds one CCell2D row for the cell, one panel ref row for each collected panel
            // reference, and one CTrvBhdRef row for each entry of _posList. It writes the new row
            // id back to the cell's ScriptId, or to ScriptIdMirror on a mirror pass.
            MCrossSectionExtent cse = CsComponent.Commands.CurrentCrossSectionExtent;
            bool allowStoolsAndCorrugations = cell.AllowStoolsAndCorrugations();
            // -1 marks a cell with no inside longitudinal cell. Otherwise the inside cell's
            // ScriptId is read as that cell's CCell2D id.
            int insideCellCSISIndex = -1;
            if (InsideLongCell != null)
            {
                insideCellCSISIndex = Convert.ToInt32(InsideLongCell.ScriptId);
            }
            CompAndLoadsDS.CCell2DRow newRow = null;
            // With no parent comp row, the row is filled field by field with CComp2D_Id -1, which
            // UpdateCSIS2DCompartment treats as a row not attached to a compartment. With a
            // parent, the typed overload links it to that CComp2D row.
            if (CSISComp2D == null)
            {
                newRow = _CompartmentsDS.CCell2D.NewCCell2DRow();
                newRow.CComp2D_Id = -1; // could be invalid at UpdateCompartment time
                newRow.mExtentID = cse.ScriptId; // /ScriptId Tag no long reference to parent!
                newRow.mAllowTbhdCrossSections = allowStoolsAndCorrugations;
                newRow.mPlaneDef = cell.CellPlane.ToString();
                newRow.CInsideLongCell2D_Id = insideCellCSISIndex;
                newRow.CPlanCell2D_Id = -1;
                _CompartmentsDS.CCell2D.AddCCell2DRow(newRow);
            }
            else
            {
                newRow = _CompartmentsDS.CCell2D.AddCCell2DRow(CSISComp2D, -1, insideCellCSISIndex,
                    cse.ScriptId, cell.CellPlane.ToString(), allowStoolsAndCorrugations);
            }

            // The id is read after the row has been added to the table, which is why this step
            // comes after both add branches.
            if (bMirror) { cell.ScriptIdMirror = newRow.CCell2D_Id.ToString(); }
            else { cell.ScriptId = newRow.CCell2D_Id.ToString(); }

            // The two loops differ only in the tag passed: "Mirror" for mirror cells and null
            // otherwise.
            if (bMirror == true)
            {
                foreach (MPanelReference panelRef in cellPanelRefs)
                {
                    // Create the panel and get its own index
                    CreatePanelRef(null, newRow, panelRef.ScriptId, panelRef.Name,
                                         "Mirror", (byte)panelRef.Side, cse.ScriptId);
                }
            }
            else
            {
                foreach (MPanelReference panelRef in cellPanelRefs)
                {
                    // Create the panel and get its own index
                    CreatePanelRef(null, newRow, panelRef.ScriptId, panelRef.Name,
                                         null, (byte)panelRef.Side, cse.ScriptId);
                }
            }
            if (_posList.Count > 0)
            {
                //just a guess. should get overidden at the end!
                for (int i = 0; i < _posList.Count; i++)
                {
                    bool allowStoolsAndCorrugation = false;
                    // A transverse bulkhead reference allows a cross-section only when both the
                    // position has one and the cell allows stools and corrugations.
                    if (_posList[i].HasCrossSection && allowStoolsAndCorrugations == true)
                    {
                        allowStoolsAndCorrugation = true;
                    }

                    _CompartmentsDS.CTrvBhdRef.AddCTrvBhdRefRow(newRow, _posList[i].scriptId, allowStoolsAndCorrugation);
                }
            }

            return newRow;
        }

        /// <summary>
        /// Links one 2D cell to a CComp2D row and returns false only when no comp row can be found
        /// or created. With a given CCell2D row that is not attached (CComp2D_Id at or below -1),
        /// it stores the ids, makes sure a main-plane row exists and points at it, and may switch
        /// CSIS_2DCell to the plan cell. With an attached row it finds the comp row, sets the side
        /// text and fills any missing type. With no row it finds the comp row from the
        /// compartment's stored id or creates one, then adds a new CCell2D row.
        /// </summary>
        bool UpdateCSIS2DCompartment(MCompartment comp, MCell cell, MCell InsideLongCell, List<MPanelReference> cellPanelRefs,
                                            ref CompAndLoadsDS.CComp2DRow currentComp2D, ref CompAndLoadsDS.CCell2DRow CSIS_2DCell,
                                            ref bool HasMainPlaneRefs, bool bMirror, bool isLongitudinal,
                                            bool isContainerShip)
        {
            if (CSIS_2DCell != null)
            {
                if (CSIS_2DCell.CComp2D_Id <= -1)
                {
                    // In this branch the compartment receives the row's negative CComp2D_Id. A
                    // later call with no row skips such an id, because it only uses ids at or
                    // above 0.
                    if (bMirror) { comp.mirrorCSISCompID = CSIS_2DCell.CComp2D_Id; cell.ScriptIdMirror = CSIS_2DCell.CCell2D_Id.ToString(); }
                    else { comp.CSISCompID = CSIS_2DCell.CComp2D_Id; cell.ScriptId = CSIS_2DCell.CCell2D_Id.ToString(); }
                    //update plane refs for csis 2D model links
                    MCrossSectionExtent cse = CsComponent.Commands.CurrentCrossSectionExtent;
                    CompAndLoadsDS.CCell2DRow MainPlaneCell2DRow = GetCSCellByPanelRef(cellPanelRefs, cell.CellPlane, cse, bMirror, ref HasMainPlaneRefs);
                    // The main-plane row is redirected to this row through CPlanCell2D_Id, and the
                    // column is written only when it is null or different.
                    if (MainPlaneCell2DRow != null && MainPlaneCell2DRow.CCell2D_Id != CSIS_2DCell.CCell2D_Id)
                    {
                        if (MainPlaneCell2DRow.IsCPlanCell2D_IdNull() == true ||
                            MainPlaneCell2DRow.CPlanCell2D_Id != CSIS_2DCell.CCell2D_Id)
                        {
                            MainPlaneCell2DRow.CPlanCell2D_Id = CSIS_2DCell.CCell2D_Id;
                        }
                    }
                    //if transfer path is symmetrical, make sure reference cell is on cs plan
                    //full compartment may be only on one side, but extruded portion may exist on the other side
                    if (MainPlaneCell2DRow == null)
                    {
                        //make sure cell at main plane does exist!
                        MainPlaneCell2DRow = UpdateCSIS2DCell(cell, InsideLongCell, cellPanelRefs, currentComp2D, bMirror);
                        // When no main-plane row was found, a new one is added and linked, and
                        // HasMainPlaneRefs is cleared.
                        MainPlaneCell2DRow.CPlanCell2D_Id = CSIS_2DCell.CCell2D_Id;
                        HasMainPlaneRefs = false;
                    }

                    // When this row itself points to a plan cell, the rows of the current extent
                    // are searched and CSIS_2DCell is swapped for that plan row. The caller then
                    // receives the row on the cross-section plane through the ref parameter.
                    if (CSIS_2DCell.IsCPlanCell2D_IdNull() == false &&
                        CSIS_2DCell.CPlanCell2D_Id > -1)
                    {
                        HasMainPlaneRefs = false;
                        CompAndLoadsDS.CCell2DDataTable dt = Ship.CompAndLoads.DataSet.CCell2D;
                        string scriptId = cse.ScriptId;
                        string filterExp = "mExtentID='" + scriptId + "'";
                        DataRow[] rows = dt.Select(filterExp);

                        foreach (CompAndLoadsDS.CCell2DRow checkrow in rows)
                        {
                            if (checkrow.CCell2D_Id == CSIS_2DCell.CPlanCell2D_Id)
                            {
                                CSIS_2DCell = checkrow;
                                break;
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    if (currentComp2D == null)
                    {
                        foreach (CompAndLoadsDS.CComp2DRow compRow in _CompartmentsDS.CComp2D)
                        {
                            // Deleted and detached rows are skipped because reading a column of a
                            // deleted row throws.
                            if (compRow.RowState != System.Data.DataRowState.Deleted
                                && compRow.RowState != System.Data.DataRowState.Detached
                                && compRow.CComp2D_Id == CSIS_2DCell.CComp2D_Id)
                            {
                                currentComp2D = compRow;

                                // Transverse callers take the row as found and leave its side text
                                // untouched.
                                if (!isLongitudinal)
                                {
                                    break;
                                }

                                // Side text: symmetric gives "C". A mirror object gives "S" on the
                                // mirror pass and "P" otherwise. For any other compartment, bounds
                                // with |MaxU| within 10 of |MinU| give "C", for example MinU -3000
                                // and MaxU 3005. Positive MaxU above |MinU| gives "P", for example
                                // MinU 500 and MaxU 4000. Anything else gives "S", for example
                                // MinU -4000 and MaxU -500.
                                string mSideText = "C";
                                if (comp.SymmetricCompartment)
                                {
                                    mSideText = "C";
                                }
                                else if (comp.IsMirrorObject)
                                {
                                    if (bMirror)
                                    {
                                        mSideText = "S";
                                    }
                                    else
                                    {
                                        mSideText = "P";
                                    }
                                }
                                else if (Math.Abs(comp.Bounding.MaxU) > Math.Abs(comp.Bounding.MinU) - 10
                                   && Math.Abs(comp.Bounding.MaxU) < Math.Abs(comp.Bounding.MinU) + 10)
                                {
                                    mSideText = "C"; //center if close to 0
                                }
                                else if (comp.Bounding.MaxU > 0.1 && comp.Bounding.MaxU > Math.Abs(comp.Bounding.MinU))
                                {
                                    mSideText = "P";
                                }
                                else
                                {
                                    mSideText = "S";
                                }

                                // The side text is written only when it differs from the value
                                // already stored.
                                if (currentComp2D.mSideText == mSideText)
                                {
                                    break;
                                }
                                currentComp2D.mSideText = mSideText;
                                break;
                            }
                        }
                    }
                    if (currentComp2D == null)
                    {
                        return false;
                    }
                    // A mirror pass of a compartment that is not a mirror object updates only the
                    // cell's mirror id and leaves the compartment ids as they are.
                    if (bMirror)
                    {
                        if (comp.IsMirrorObject)
                        {
                            comp.mirrorCSISCompID = currentComp2D.CComp2D_Id;
                        }

                        cell.ScriptIdMirror = CSIS_2DCell.CCell2D_Id.ToString();
                    }
                    else
                    {
                        comp.CSISCompID = currentComp2D.CComp2D_Id;
                        cell.ScriptId = CSIS_2DCell.CCell2D_Id.ToString();
                    }
                    // Type and category are filled only when either column is still null, so
                    // values already set on the row are kept. A value of 0 means none.
                    if (currentComp2D.IsmCategoryNull() || currentComp2D.IsmCSRCompartmentTypeNull())
                    {
                        int Type = 0;// S_COMP_TYPE_NONE
                        int cat = 0;// S_COMP_CAT_NONE
                        comp.GetCompartmentTypeFromPanelRefs(ref Type, ref cat, isContainerShip);
                        currentComp2D.mCSRCompartmentType = Type;
                        currentComp2D.mCategory = cat;
                    }
                }
            }
            else
            {
                // The mirror id is used only for a mirror pass of a mirror-object compartment.
                // Every other call uses CSISCompID, so a mirror pass of a normal compartment
                // shares the main comp row.
                int compIndex = -1;
                if (bMirror && comp.IsMirrorObject)
                {
                    if (comp.mirrorCSISCompID >= 0)
                    {
                        compIndex = comp.mirrorCSISCompID;
                    }
                }
                else if (comp.CSISCompID >= 0)
                {
                    compIndex = comp.CSISCompID;
                }

                // Type and category are worked out before the branches, so both an existing row
                // and a new row can use them.
                int Type = 0;// S_COMP_TYPE_NONE
                int cat = 0;// S_COMP_CAT_NONE
                comp.GetCompartmentTypeFromPanelRefs(ref Type, ref cat, isContainerShip);
                if (compIndex > -1)
                {
                    if (currentComp2D == null)
                    {
                        foreach (CompAndLoadsDS.CComp2DRow compRow in _CompartmentsDS.CComp2D)
                        {
                            if (compRow.RowState != System.Data.DataRowState.Deleted
                                && compRow.RowState != System.Data.DataRowState.Detached
                                && compRow.CComp2D_Id == compIndex)
                            {
                                currentComp2D = compRow;

                                if (!isLongitudinal)
                                {
                                    break;
                                }

                                // The same side rule as in the branch above, applied to the row
                                // found by the stored compartment id.
                                string mSideText = "C";
                                if (comp.SymmetricCompartment)
                                {
                                    mSideText = "C";
                                }
                                else if (comp.IsMirrorObject)
                                {
                                    if (bMirror)
                                    {
                                        mSideText = "S";
                                    }
                                    else
                                    {
                                        mSideText = "P";
                                    }
                                }
                                else if (Math.Abs(comp.Bounding.MaxU) > Math.Abs(comp.Bounding.MinU) - 10
                                   && Math.Abs(comp.Bounding.MaxU) < Math.Abs(comp.Bounding.MinU) + 10)
                                {
                                    mSideText = "C"; //center if close to 0
                                }
                                else if (comp.Bounding.MaxU > 0.1 && comp.Bounding.MaxU > Math.Abs(comp.Bounding.MinU))
                                {
                                    mSideText = "P";
                                }
                                else
                                {
                                    mSideText = "S";
                                }

                                if (currentComp2D.mSideText == mSideText)
                                {
                                    break;
                                }
                                currentComp2D.mSideText = mSideText;
                                break;
                            }
                        }
                    }
                    if (currentComp2D == null)
                    {
                        return false;
                    }

                    if (currentComp2D.IsmCategoryNull() || currentComp2D.IsmCSRCompartmentTypeNull())
                    {
                        currentComp2D.mCSRCompartmentType = Type;
                        currentComp2D.mCategory = cat;
                    }
                }
                else if (isLongitudinal)
                {
                    // With no stored id, only longitudinal calls create a new CComp2D row. A
                    // transverse call keeps currentComp2D as passed, which may be null.
                    string compName = comp.CreateCompartmentGroupNameFromPanelRefs();
                    string mSideText = "C";
                    if (comp.SymmetricCompartment)
                    {
                        mSideText = "C";
                    }
                    else if (comp.IsMirrorObject)
                    {
                        if (bMirror)
                        {
                            mSideText = "S";
                        }
                        else
                        {
                            mSideText = "P";
                        }
                    }
                    else if (Math.Abs(comp.Bounding.MaxU) > Math.Abs(comp.Bounding.MinU) - 10
                       && Math.Abs(comp.Bounding.MaxU) < Math.Abs(comp.Bounding.MinU) + 10)
                    {
                        mSideText = "C"; //center if close to 0
                    }
                    else if (comp.Bounding.MaxU > 0.1 && comp.Bounding.MaxU > Math.Abs(comp.Bounding.MinU))
                    {
                        mSideText = "P";
                    }
                    else
                    {
                        mSideText = "S";
                    }

                    // The start number is estimated at the X position one unit before _endX.
                    int startNo = EstimateNextStartNumberForCompartment(_endX - 1);
                    // A new row gets step 1 and direction "Dec". Through the hold number formula
                    // in the extrusion, bays then count down from startNo toward the aft end.
                    currentComp2D = _CompartmentsDS.CComp2D.AddCComp2DRow(compName, startNo, 1, "Dec", mSideText, cat, Type);
                    if (currentComp2D == null)
                    {
                        return false;
                    }
                    if (bMirror)
                    {
                        if (comp.IsMirrorObject)
                        {
                            comp.mirrorCSISCompID = currentComp2D.CComp2D_Id;
                        }
                    }
                    else
                    {
                        comp.CSISCompID = currentComp2D.CComp2D_Id;
                    }
                }
                // This step runs after any of the three comp branches, and currentComp2D may still
                // be null here. In that case UpdateCSIS2DCell adds a row that is not attached to a
                // compartment.
                CSIS_2DCell = UpdateCSIS2DCell(cell, InsideLongCell, cellPanelRefs, currentComp2D, bMirror);
            }
            return true;
        }

        /// <summary>
        /// Counts bulkhead intervals from the aft end. With positions 0, 1000, 2000 and 3000, x =
        /// 500 gives 3, x = 1500 gives 2 and x = 2500 gives 1. An x at or below the first position,
        /// at or past the last, or a set of fewer than three positions gives 1.
        /// </summary>
        int EstimateNextStartNumberForCompartment(double xposMM)
        {
            List<double> transbulkheadPositions = new List<double>();

            foreach (ShipDataDS.CTransBulkPositionsRow trvBhdPosRow in _ShipDS.CTransBulkPositions.Select())
            {
                // Rows with a null or blank frame text are skipped. Repeated positions are removed
                // by exact value before sorting.
                if (trvBhdPosRow.IsmPosNull() == false && !string.IsNullOrWhiteSpace(trvBhdPosRow.mPos))
                {
                    double pos = _csisbase.PosOfFrameNo(trvBhdPosRow.mPos);
                    if (transbulkheadPositions.Contains(pos) == false)
                    {
                        transbulkheadPositions.Add(pos);
                    }
                }
            }
            transbulkheadPositions.Sort();
            if (transbulkheadPositions.Count > 2 && xposMM > transbulkheadPositions[0])
            {
                int startNo = transbulkheadPositions.Count - 1;
                for (int i = 1; i < transbulkheadPositions.Count; i++)
                {
                    // Each interval includes its lower end and excludes its upper end, so x = 1000
                    // falls into the second interval.
                    if (xposMM >= transbulkheadPositions[i - 1] && xposMM < transbulkheadPositions[i])
                    {
                        return startNo;
                    }
                    startNo--;
                }
            }
            return 1;
        }

        #region Tank Plans

        /// <summary>
        /// Always returns true. The _planLevelsUpdated flag is set before the work begins, so calls
        /// after the first return at once until the flag is cleared.
        /// </summary>
        bool GeneratePlanLevels()
        {
            bool result = true;
            if (_planLevelsUpdated)
            {
                return result;
            }
            _planLevelsUpdated = true;
            foreach (MCrossSectionExtent cse in CsComponent.CrossSectionExtents)
            {
                if (cse.CrossSections.Count > 0)
                {
                    MCrossSection cs = cse.CrossSections[0];
                    foreach (MCompartment comp in cs.Compartments)
                    {
                        foreach (MCell cell in comp.Cells)
                        {
                            double position = cell.yCg;

                            // A level counts as present when an existing value lies strictly
                            // within 10 of it. For example, with 5000 stored, 5008 is skipped but
                            // 5010 is added. The negated level for a symmetric section is added
                            // without its own check.
                            if (_profileLevels.Exists(delegate(double val) { return (val < position + 10) && (val > position - 10); }) == false)
                            {
                                _profileLevels.Add(position);
                                if (cs.IsSymmetric)
                                {
                                    _profileLevels.Add(position * -1.0);
                                }
                            }
                            position = cell.zCg;
                            if (_waterplaneLevels.Exists(delegate(double val) { return (val < position + 10) && (val > position - 10); }) == false)
                            {
                                _waterplaneLevels.Add(position);
                            }
                        }
                    }
                }
            }
            foreach (MCrossSectionExtent cse in CsComponent.TransBulkheadExtents)
            {
                if (cse.CrossSections.Count > 0)
                {
                    // Bulkhead extents use their last cross-section, and only when it is flagged
                    // as a transverse bulkhead.
                    MCrossSection cs = cse.CrossSections[cse.CrossSections.Count - 1];
                    if (cs.IsTransverseBulkhead)
                    {
                        foreach (MPanel panel in cs.Panels)
                        {
                            foreach (MSegment seg in panel.Segments)
                            {
                                //Send in info for deck and double bottom
                                if (seg.Level1Position == MEnumLevel1.MDB)
                                {
                                    // The mid-Z of each double bottom and main deck segment
                                    // becomes a waterplane level. For example, Z 1800 to 1900
                                    // gives 1850, and the same 10-unit tolerance applies.
                                    double position = (seg.StartNode.Z + seg.EndNode.Z) / 2.0;
                                    if (_waterplaneLevels.Exists(delegate(double val) { return (val < position + 10) && (val > position - 10); }) == false)
                                    {
                                        _waterplaneLevels.Add(position);
                                    }
                                }
                                else if (seg.Level1Position == MEnumLevel1.MMD)
                                {
                                    double position = (seg.StartNode.Z + seg.EndNode.Z) / 2.0;
                                    if (_waterplaneLevels.Exists(delegate(double val) { return (val < position + 10) && (val > position - 10); }) == false)
                                    {
                                        _waterplaneLevels.Add(position);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when the compartment dataset is missing or the principal data table has no
        /// first row, and in that case it adds an error message. Otherwise it adds one section per
        /// profile level and then one per waterplane level to the current extent, and returns true.
        /// </summary>
        bool CreateCSTankPlanFromCompartments()
        {
            ShipDataDS sds = Ship.ShipData.DataSet;
            CompAndLoadsDS clds = Ship.CompAndLoads.DataSet;
            if (clds == null)
            {
                return false;
            }

            ShipDataDS.CVesselPrincipleDataAttr vpda = null;
            try
            {
                // Indexing an empty table throws, so the catch here handles the case where no
                // principal dimensions have been entered.
                vpda = sds.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }
            List<List<int>> PrtdBhdsIDGroups = new List<List<int>>();
            foreach (double level in _profileLevels)
            {
                MCrossSection crossSection3D = new MCrossSection();
                CsComponent.Commands.CurrentCrossSectionExtent.Profiles.Add(crossSection3D);
                crossSection3D.Parent = CsComponent.Commands.CurrentCrossSectionExtent;
                // XPos holds the offset of the plane along the section's normal, here the level
                // itself.
                crossSection3D.XPos = level;
                crossSection3D.IsSymmetric = false;
                // A profile is marked symmetric only when the current section is symmetric and the
                // level is below -1, which picks out the negated copies that GeneratePlanLevels
                // added.
                if (CsComponent.Commands.CurrentCrossSection.IsSymmetric && level < -1.0)
                {
                    crossSection3D.IsSymmetric = true;
                }
                CreateTankPlanProfile(crossSection3D, vpda, MEnumLineDirection.Vertical, ref PrtdBhdsIDGroups);
            }

            //Extra code section here to identify the PRTD bhds attached parts of compartments
            foreach (CompAndLoadsDS.CCompartment compRow in clds.CCompartmentTable)
            {
                if (compRow.RowState != System.Data.DataRowState.Deleted
                         && compRow.RowState != System.Data.DataRowState.Detached)
                {
                    List<string> cscellExtID = new List<string>();
                    foreach (CompAndLoadsDS.CCellRow cellRow in clds.CCell)
                    {
                        if (cellRow.RowState != System.Data.DataRowState.Deleted
                            && cellRow.RowState != System.Data.DataRowState.Detached
                            && cellRow.CCompartment_Id == compRow.CCompartment_Id
                            && cellRow.IsmExtentIDNull() == false && !cscellExtID.Contains(cellRow.mExtentID))
                        {
                            cscellExtID.Add(cellRow.mExtentID);
                        }
                    }
                    // A compartment whose cells span more than one extent id becomes its own
                    // group, unless its id is already in a group.
                    if (cscellExtID.Count > 1)
                    {
                        bool applyGroup = true;
                        foreach (List<int> ExistingGroup in PrtdBhdsIDGroups)
                        {
                            if (ExistingGroup.Contains(compRow.CCompartment_Id))
                            {
                                applyGroup = false;
                            }
                        }
                        if (applyGroup)
                        {
                            List<int> newGroup = new List<int>();
                            newGroup.Add(compRow.CCompartment_Id);
                            PrtdBhdsIDGroups.Add(newGroup);
                        }
                    }
                }
            }
            //clear the lists
            foreach (List<int> list in PrtdBhdsIDGroups)
            {
                list.Clear();
            }
            PrtdBhdsIDGroups.Clear();

            foreach (double wlevel in _waterplaneLevels)
            {
                MCrossSection crossSection3D = new MCrossSection();
                CsComponent.Commands.CurrentCrossSectionExtent.WaterPlanes.Add(crossSection3D);
                crossSection3D.Parent = CsComponent.Commands.CurrentCrossSectionExtent;
                crossSection3D.XPos = wlevel;
                crossSection3D.IsSymmetric = false;
                // Each waterplane uses the horizontal direction and is never marked symmetric.
                CreateTankPlanProfile(crossSection3D, vpda, MEnumLineDirection.Horizontal, ref PrtdBhdsIDGroups);
            }
            return true;
        }

        /// <summary>
        /// Adds one entry for each panel hit along the given level and direction, then sorts the
        /// whole list. Entries already in the list are kept and sorted together with the new ones.
        /// </summary>
        void GetCSIntersectingPanelsAtPlane(MEnumLineDirection direction, double planeLevel,
            MCrossSection currentCrossSection, ref List<CTrvBhdPosEntryEx> panelList)
        {
            double pos = 0.0;
            MPanel panel = null;
            MSegment segment = null;

            // Get all the breaks along this profile
            while (currentCrossSection.FindNextPanelAtLevel(MEnumLevel1.MOpen, planeLevel, direction, ref pos, ref panel, ref segment))
            {
                MPanelReference panelRef = new MPanelReference();
                panelRef.Panel = panel;
                panelRef.Pos = pos;
                panelRef.ScriptId = panel.ScriptId;
                CTrvBhdPosEntryEx newPos = new CTrvBhdPosEntryEx(pos, panelRef);
                panelList.Add(newPos);
            }
            panelList.Sort();
        }

        #endregion
    }
}
