/*
 * Keeps the 2D cross-section model and a dataset of compartments, cells and panel references in
 * step with each other. CreateCSCompartments resets segment flags, marks dangling free-end chains,
 * and walks both sides of every segment to close cells. It then groups the cells into compartments
 * and reruns itself one level deeper when insertDummyHatch reports a count of 1.
 * UpdateCSIS3DCompartmentModel computes volumes and matches each 3D cell to an existing dataset
 * cell row by its 2D id and panel references, or adds one, and merges compartments that resolve to
 * the same row. CleanupCompartments then deletes the rows that no model object references any
 * more.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using System.Data;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class CreateCompartments : GeometryBase
    {
        /// <summary>
        /// First gathers every compartment id, 3D cell id and 2D cell id that the model still
        /// references across all extents. It then collects the dataset rows outside those sets and
        /// deletes them in one pass at the end. Rows already in the Deleted or Detached state are
        /// skipped throughout, because reading the fields of a deleted DataRow throws in ADO.NET.
        /// </summary>
        private void CleanupCompartments()
        {
            //instead of searching for records to be deleted, we add them to a list and then delete them at the end
            CompAndLoadsDS.CCellDataTable cellTable = _CompartmentsDS.CCell;
            CompAndLoadsDS.CPanelDataTable panelTable = _CompartmentsDS.CPanel;
            CompAndLoadsDS.CCell2DDataTable cellTable2D = _CompartmentsDS.CCell2D;
            CompAndLoadsDS.CCompartmentDataTable compTable = _CompartmentsDS.CCompartmentTable;


            // The ArrayLists hold boxed ints, and Contains compares them with Equals, so the
            // lookups below match by value; each Contains is a linear scan.
            ArrayList CompsFound = new ArrayList();
            ArrayList cell3DFound = new ArrayList();
            ArrayList cell2DFound = new ArrayList();
            ArrayList M3DCompRowsToDelete = new ArrayList();

            // Panels, cell3DRow and cell2DRow hold the DataRow objects themselves, not their ids,
            // so the delete loops can cast and call Delete directly.
            ArrayList Panels = new ArrayList();
            ArrayList cell3DRow = new ArrayList();
            ArrayList cell2DRow = new ArrayList();
            ArrayList comp2dRowsToDelete = new ArrayList();

            // Holds the integer script ids of 2D cells still in use, including mirror ids, so both
            // the port and the starboard copy of a cell keep their rows.
            ArrayList used2Dcells = new ArrayList();

            foreach (MCrossSectionExtent extent in base.CsComponent.CrossSectionExtents)
            {
                // The 2D cell rows of this extent are selected up front; the parent-plan rule at
                // the end of the loop applies only to them.
                string strExpr = "mExtentID='" + extent.ScriptId + "'";
                CompAndLoadsDS.CCell2DRow[] cell2dRows = (CompAndLoadsDS.CCell2DRow[])cellTable2D.Select(strExpr);
                foreach (MCompartment3D compartment in extent.Compartments3D)
                {
                    if (!CompsFound.Contains(compartment.CSISCompID))
                        CompsFound.Add(compartment.CSISCompID);

                    foreach (MCell3D cell3d in compartment.Cells3D)
                    {
                        if (!cell3DFound.Contains(cell3d.CSISCell3DID))
                        {
                            cell3DFound.Add(cell3d.CSISCell3DID);
                            MCell Cell2D = cell3d.Cell2D;
                            // The literal "Undefined" is filtered out before Convert.ToInt32,
                            // which would throw a FormatException on non-numeric text.
                            if (Cell2D != null && Cell2D.ScriptId != "Undefined")
                            {
                                int tmpScriptID = Convert.ToInt32(Cell2D.ScriptId);
                                if (!used2Dcells.Contains(tmpScriptID))
                                    used2Dcells.Add(tmpScriptID);
                                if (Cell2D.ScriptIdMirror != "Undefined")
                                {
                                    tmpScriptID = Convert.ToInt32(Cell2D.ScriptIdMirror);
                                    if (!used2Dcells.Contains(tmpScriptID))
                                        used2Dcells.Add(tmpScriptID);
                                }
                            }
                        }
                    }
                }
                // Only the first cross section of the extent is scanned for 2D cells; an extent
                // with no cross sections contributes only the cells reached through its 3D
                // compartments.
                if (extent.CrossSections.Count > 0)
                {
                    foreach (MCompartment comp in extent.CrossSections[0].Compartments)
                    {
                        foreach (MCell Cell2D in comp.Cells)
                        {
                            if (Cell2D.ScriptId != "Undefined")
                            {
                                int tmpScriptID = Convert.ToInt32(Cell2D.ScriptId);
                                if (!used2Dcells.Contains(tmpScriptID))
                                    used2Dcells.Add(tmpScriptID);
                                if (Cell2D.ScriptIdMirror != "Undefined")
                                {
                                    tmpScriptID = Convert.ToInt32(Cell2D.ScriptIdMirror);
                                    if (!used2Dcells.Contains(tmpScriptID))
                                        used2Dcells.Add(tmpScriptID);
                                }
                            }
                        }
                    }
                }

                // A 2D cell row that is not used directly is kept when its CPlanCell2D_Id points
                // to a used id; for example, row 12 with CPlanCell2D_Id 5 survives if 5 is in
                // used2Dcells. The check sees only the ids gathered from this extent and the
                // earlier ones.
                foreach (CompAndLoadsDS.CCell2DRow row in cell2dRows)
                {
                    if (!used2Dcells.Contains(row.CCell2D_Id) && !row.IsCPlanCell2D_IdNull()
                        && row.CPlanCell2D_Id > -1 && used2Dcells.Contains(row.CPlanCell2D_Id))
                        used2Dcells.Add(row.CCell2D_Id);
                }
            }

            // A panel attached to a 3D cell (CCell_Id above 0) whose cell id was not found in the
            // model is scheduled for deletion.
            foreach (CompAndLoadsDS.CPanelRow row in panelTable)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                    && row.CCell_Id > 0 && !cell3DFound.Contains(row.CCell_Id))
                    Panels.Add(row);
            }

            //find cells not used
            foreach (CompAndLoadsDS.CCellRow crow in cellTable)
            {
                if (crow.RowState != DataRowState.Deleted && crow.RowState != DataRowState.Detached
                    && !cell3DFound.Contains(crow.CCell_Id))
                    cell3DRow.Add(crow);
            }

            //find panels not used in the cells
            foreach (CompAndLoadsDS.CPanelRow panel in panelTable)
            {
                // This second pass catches panels attached to 2D cells that are no longer used.
                // The Panels.Contains test stops a row already picked by the first pass from being
                // listed twice.
                if (panel.RowState != DataRowState.Deleted && panel.RowState != DataRowState.Detached
                    && !Panels.Contains(panel) && panel.CCell2D_Id > 0 && !used2Dcells.Contains(panel.CCell2D_Id))
                    Panels.Add(panel);
            }

            //find cell2d not used any longer
            foreach (CompAndLoadsDS.CCell2DRow row in cellTable2D)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                    && !used2Dcells.Contains(row.CCell2D_Id))
                {
                    cell2DRow.Add(row);
                    if (row.CComp2DRow != null && row.CComp2DRow.RowState != DataRowState.Deleted
                        && row.CComp2DRow.RowState != DataRowState.Detached)
                        comp2dRowsToDelete.Add(row.CComp2DRow);
                }
            }

            // A compartment row is a candidate only when CompartmentsDSF.HasUserData returns false
            // for it, so rows carrying user data are kept even when no model compartment refers to
            // them.
            foreach (CompAndLoadsDS.CCompartment row in compTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                    && !CompartmentsDSF.HasUserData(row))
                {
                    if (!CompsFound.Contains(row.CCompartment_Id))
                        M3DCompRowsToDelete.Add(row);
                }
            }
            // Rows are deleted in a fixed order: panel rows, then 3D cell rows, then compartments,
            // then 2D cell rows.
            for (int i = 0; i < Panels.Count; i++)
            {
                CompAndLoadsDS.CPanelRow row = (CompAndLoadsDS.CPanelRow)(Panels[i]);
                row.Delete();
            }
            for (int i = 0; i < cell3DRow.Count; i++)
            {
                CompAndLoadsDS.CCellRow row = (CompAndLoadsDS.CCellRow)(cell3DRow[i]);
                row.Delete();
            }
            for (int i = 0; i < M3DCompRowsToDelete.Count; i++)
            {
                CompAndLoadsDS.CCompartment _row = (CompAndLoadsDS.CCompartment)(M3DCompRowsToDelete[i]);
                // Compartments are removed through CompartmentsDSF.DeleteCompartment with the
                // whole dataset, not by a plain row.Delete.
                CompartmentsDSF.DeleteCompartment(_CompartmentsDS, _row);
            }
            for (int i = 0; i < cell2DRow.Count; i++)
            {
                CompAndLoadsDS.CCell2DRow row = (CompAndLoadsDS.CCell2DRow)(cell2DRow[i]);
                row.Delete();
            }

        }

        /// <summary>
        /// Returns false when Ship or its dataset is null. It also returns false when a
        /// longitudinal cell finds no CCell2D row or that row has no CComp2DRow; extents processed
        /// before that point stay updated. On success it returns true after the per-row updates at
        /// the end.
        /// </summary>
        private bool UpdateCSIS3DCompartmentModel()
        {
            if (base.Ship == null)
                return false;

            ShipDataDS shipData = base.Ship.ShipData.DataSet;

            if (shipData == null)
                return false;

            // list and compartmentsNotCreated grow together, so index n of list is the dataset row
            // for compartment n; the final loop relies on this pairing.
            List<CompAndLoadsDS.CCompartment> list = new List<CompAndLoadsDS.CCompartment>();
            List<MCompartment3D> compartmentsNotCreated = new List<MCompartment3D>();
            int NbrCompartments = 0;
            
            foreach (MCrossSectionExtent extent in base.CsComponent.CrossSectionExtents)
            {
                foreach (MCompartment3D compartment in extent.Compartments3D)
                {
                    // The raw volume is divided by 1e9 and rounded to one decimal with midpoints
                    // away from zero: 12345678901 gives 12.3, and 2250000000 gives 2.25, which
                    // becomes 2.3 rather than 2.2.
                    compartment.Volume = Math.Round(compartment.CalculateVolume(shipData, this.CsComponent) / 1e9,1, MidpointRounding.AwayFromZero);
                }
                // Merged compartments are only collected here and removed after the loop, so
                // extent.Compartments3D is not changed while it is being enumerated.
                List<MCompartment3D> duplicateCompartments = new List<MCompartment3D>();

                // These are the existing cell rows of this extent that a 3D cell may reuse instead
                // of getting a new row.
                CompAndLoadsDS.CCellRow[] cellRows = (CompAndLoadsDS.CCellRow[])_CompartmentsDS.CCell.Select("mExtentID= '" + extent.ScriptId + "'");

                foreach (MCompartment3D compartment in extent.Compartments3D)
                {
                    NbrCompartments++;
                    // row is the dataset compartment shared by this compartment's cells. It is set
                    // by the first cell that resolves one and is replaced when a later cell
                    // matches an existing cell row.
                    CompAndLoadsDS.CCompartment row = null;
                    CompAndLoadsDS.CComp2DRow row2d = null;
                    string groupText = "";
                    string sideText = "";
                    int holdNr = 0;
                    bool isLongitudinal = false;
                    foreach (GALDALOR.Nauticus.Hull.CrossSection.MCell3D cell3D in compartment.Cells3D)
                    {
                        CompAndLoadsDS.CCellRow dataRow = null;
                        MCell Cell2D = cell3D.Cell2D;
                        string scriptID = Cell2D.ScriptId;
                        // A mirror cell uses the mirror script id of its 2D cell, so the two
                        // halves map to different CCell2D ids.
                        if (cell3D.IsMirrorObject)
                            scriptID = Cell2D.ScriptIdMirror;
                        int _scriptID = Convert.ToInt32(scriptID);
                        string ref1 = "";
                        string ref2 = "";
                        string refFrame1 = "";
                        string refFrame2 = "";
                        CompAndLoadsDS.CPanelDataTable panelTable = _CompartmentsDS.CPanel;
                        // For longitudinal cells, group, side, CSR type and category are copied
                        // from the CComp2DRow of the 2D cell. That row is looked up once per
                        // compartment and cached in row2d.
                        if (cell3D.IsLongitudinal)
                        {
                            isLongitudinal = true;
                            if (row2d == null)
                            {
                                CompAndLoadsDS.CCell2DRow[] cell2dRows = (CompAndLoadsDS.CCell2DRow[])_CompartmentsDS.CCell2D.Select("CCell2D_Id= '" + scriptID + "'");
                                if (cell2dRows.GetLength(0) <= 0)
                                    return false;
                                                
                                row2d = cell2dRows[0].CComp2DRow;
                                if (row2d == null)
                                    return false;
                            }
                            compartment.GroupText = row2d.mGroup;
                            compartment.SideText = row2d.mSideText;
                            if (!row2d.IsmCSRCompartmentTypeNull())
                                compartment.CSRCompType = (CSRCompartmentTypeEnum)row2d.mCSRCompartmentType;
                            if (!row2d.IsmCategoryNull())
                                compartment.Category = (CompartmentTypeEnum)row2d.mCategory;
                            // Only longitudinal cells with exactly two panel references are
                            // matched or stored; any other count leaves CSISCell3DID unchanged.
                            if (cell3D.PanelReferences.Count == 2)
                            {
                                ref1 = cell3D.PanelReferences[0].ScriptId;
                                ref2 = cell3D.PanelReferences[1].ScriptId;
                                refFrame1 = cell3D.PanelReferences[0].FrameNo;
                                refFrame2 = cell3D.PanelReferences[1].FrameNo;
                                // An existing row with the same 2D id is reused only when it has
                                // at least one panel row and every panel row matches some
                                // reference by script id and side. Stored panels A/3 and B/4 match
                                // references A/3 and B/4, but an extra stored panel C fails the
                                // row.
                                foreach (CompAndLoadsDS.CCellRow crow in cellRows)
                                {
                                    bool hasAll = true;
                                    int ccell2dID = crow.CCell2D_Id;
                                    // The 2D id is compared as text against scriptID, the mirror
                                    // id when the cell is a mirror.
                                    if (ccell2dID.ToString() == scriptID)
                                    {
                                        CompAndLoadsDS.CPanelRow[] panelRows = (CompAndLoadsDS.CPanelRow[])panelTable.Select("CCell_Id=" + (crow.CCell_Id).ToString());
                                        if (panelRows.GetLength(0) > 0)
                                        {
                                            foreach (CompAndLoadsDS.CPanelRow prow in panelRows)
                                            {
                                                bool hasSide = false;
                                                foreach (MPanelReference panelRef in cell3D.PanelReferences)
                                                {
                                                    if (prow.m_ScriptId == panelRef.ScriptId &&
                                                            prow.mSide == (byte)panelRef.Side)
                                                    {
                                                        hasSide = true;
                                                        break;
                                                    }
                                                }
                                                if (!hasSide)
                                                {
                                                    hasAll = false;
                                                    break;
                                                }
                                            }
                                            if (hasAll)
                                            {
                                                dataRow = crow;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // No stored row matched. The compartment row comes from the
                                // current row, else from GetOldCSISCompByBoundingBox, else from a
                                // new empty CreateCompartment. CSISCompID is only overwritten
                                // while it is negative.
                                if (dataRow == null)
                                {
                                    if (row == null)
                                        row = GetOldCSISCompByBoundingBox(_CompartmentsDS, compartment);
                                    if (row == null)
                                        row = CreateCompartment(0, null, null, null, 0, 0, 0, 0, 0, 0);
                                   
                                    if (compartment.CSISCompID < 0)
                                        compartment.CSISCompID = row.CCompartment_Id;
                                    // The new cell row is keyed by the numeric script id and
                                    // linked to the compartment row and the extent.
                                    dataRow = _CompartmentsDS.CCell.AddCCellRow(_scriptID, row, extent.ScriptId);
                                    cell3D.CSISCell3DID = dataRow.CCell_Id;

                                    // The two references are stored with side values 3 and 4, with
                                    // the frame number passed twice. The last argument is the
                                    // script id only when the reference has a CrossSection,
                                    // otherwise an empty string.
                                    if (cell3D.PanelReferences[0].CrossSection != null)
                                        CreatePanelRef(dataRow, null, ref1, refFrame1, refFrame1, 3, ref1);
                                    else
                                        CreatePanelRef(dataRow, null, ref1, refFrame1, refFrame1, 3, "");
                                    if (cell3D.PanelReferences[1].CrossSection != null)
                                        CreatePanelRef(dataRow, null, ref2, refFrame2, refFrame2, 4, ref2);
                                    else
                                        CreatePanelRef(dataRow, null, ref2, refFrame2, refFrame2, 4, "");
                                }
                                else
                                {
                                    // A matched row is reused together with its compartment, and
                                    // an already assigned CSISCompID is left as is.
                                    cell3D.CSISCell3DID = dataRow.CCell_Id;
                                    row = dataRow.CCompartment;
                                    if (compartment.CSISCompID < 0)
                                        compartment.CSISCompID = row.CCompartment_Id; // keep old one
                                }
                                // The mirror cell records this cell's row id, so both halves point
                                // at the same dataset cell.
                                if (cell3D.MirrorCell != null)
                                    cell3D.MirrorCell.mirrorCSISCell3DID = cell3D.CSISCell3DID;
                            }
                        }
                        else
                        {

                            //add at least the panels which are not in profile views
                            if (cell3D.PanelReferences.Count > 0)
                            {
                                foreach (CompAndLoadsDS.CCellRow crow in cellRows)
                                {
                                    bool hasAll = true;
                                    int ccell2dID = crow.CCell2D_Id;
                                    
                                    if (ccell2dID.ToString() == scriptID)
                                    {
                                        CompAndLoadsDS.CPanelRow[] panelRows = (CompAndLoadsDS.CPanelRow[])panelTable.Select("CCell_Id=" + (crow.CCell_Id).ToString());
                                        if (panelRows.GetLength(0) > 0)
                                        {
                                            foreach (CompAndLoadsDS.CPanelRow prow in panelRows)
                                            {
                                                bool hasSide = false;
                                                foreach (MPanelReference panelRef in cell3D.PanelReferences)
                                                {
                                                    if (panelRef.Panel != null && prow.m_ScriptId == panelRef.ScriptId &&
                                                            prow.mSide == (byte)panelRef.Side)
                                                    {
                                                        hasSide = true;
                                                        break;
                                                    }
                                                }
                                                if (!hasSide)
                                                {
                                                    hasAll = false;
                                                    break;
                                                }
                                            }
                                            if (hasAll)
                                            {
                                                dataRow = crow;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (dataRow == null)
                                {
                                    if (row == null)
                                    {
                                        row = GetOldCSISCompByBoundingBox(_CompartmentsDS, compartment);
                                    }
                                    if (row == null)
                                        row = CreateCompartment(0,
                                        null, null, null, 0, 0, 0, 0, 0, 0);
                                    if (compartment.CSISCompID < 0)
                                        compartment.CSISCompID = row.CCompartment_Id;
                                    dataRow = _CompartmentsDS.CCell.AddCCellRow(_scriptID, row, extent.ScriptId);
                                    cell3D.CSISCell3DID = dataRow.CCell_Id;

                                    // A new row receives one panel row per reference that has a
                                    // Panel, each with the reference's own Side.
                                    foreach (MPanelReference panelRef in cell3D.PanelReferences)
                                    {
                                        if (panelRef.Panel != null)
                                            CreatePanelRef(dataRow, null, panelRef.ScriptId,
                                                                    panelRef.ScriptId, panelRef.Name, (byte)panelRef.Side, "");
                                    }
                                }
                                else
                                {
                                    cell3D.CSISCell3DID = dataRow.CCell_Id;
                                    row = dataRow.CCompartment;
                                    if (compartment.CSISCompID < 0)
                                        compartment.CSISCompID = row.CCompartment_Id; // keep old one
                                }

                                // Group text and hold number come from the cell, so with several
                                // cells the last one processed wins.
                                groupText = cell3D.GroupText;
                                sideText ="P";

                                // In a symmetric section the side is S for the mirror object, C
                                // for a symmetric compartment and P otherwise. Otherwise YCG
                                // decides with a 0.1 dead band: 2.3 gives P, -0.4 gives S and 0.05
                                // gives C.
                                if (base.CrossSection.IsSymmetric)
                                {
                                    if (compartment.IsMirrorObject)
                                        sideText = "S";
                                    else if (compartment.SymmetricCompartment)
                                        sideText = "C";
                                }
                                else
                                {
                                    if (compartment.YCG > 0.1)
                                        sideText = "P";
                                    else if (compartment.YCG < -0.1)
                                        sideText = "S";
                                    else
                                        sideText = "C";
                                }
                                
                                holdNr = cell3D.HoldNr;

                                if (cell3D.MirrorCell != null)
                                    cell3D.MirrorCell.mirrorCSISCell3DID = cell3D.CSISCell3DID;
                            }
                        }
                    }
                    // Longitudinal compartments keep the values copied from CComp2DRow. The others
                    // get the last cell's values, or empty text and hold 0 when no cell had panel
                    // references.
                    if (!isLongitudinal)
                    {
                        compartment.GroupText = groupText;
                        compartment.SideText = sideText;
                        compartment.HoldNr = holdNr;
                    }
                    // The first compartment to reach a row registers it. A later compartment that
                    // resolves to the same row hands its cells to the registered compartment whose
                    // CSISCompID equals the row id, and is then emptied and queued for removal.
                    if (row != null)
                    {
                        if (!list.Contains(row))
                        {
                            list.Add(row);
                            compartmentsNotCreated.Add(compartment);
                        }
                        else
                        {
                            foreach (MCompartment3D testCompartment in compartmentsNotCreated)
                            {
                                if (testCompartment.CSISCompID == row.CCompartment_Id)
                                {
                                    foreach (MCell3D testCell in compartment.Cells3D)
                                    {
                                        testCell.Compartment = testCompartment;
                                        if (!testCompartment.Cells3D.Contains(testCell))
                                        {
                                            testCompartment.Cells3D.Add(testCell);
                                        }
                                    }
                                    compartment.Cells3D.Clear();
                                    duplicateCompartments.Add(compartment);
                                    break;
                                }
                            }
                        }
                    }
                }

                // delete duplicates
                foreach (MCompartment3D compartment in duplicateCompartments)
                {
                    extent.Compartments3D.Remove(compartment);
                }

                //update with csis compartment id -- 
                foreach (MCrossSection cross in extent.Profiles)
                {
                    foreach (MCompartment comp in cross.Compartments)
                    {
                        List<int> ids = new List<int>();
                        foreach (MCell cell in comp.Cells)
                        {
                            if (cell.Cells3D.Count > 0)
                            {
                                MCell3D tmpcell = cell.Cells3D[0];
                                cell.Compartment.ScriptId =tmpcell.Compartment.CSISCompID.ToString();
                            }
                        }
                    }
                }
                foreach (MCrossSection cross in extent.WaterPlanes)
                {
                    foreach (MCompartment comp in cross.Compartments)
                    {
                        List<int> ids = new List<int>();
                        foreach (MCell cell in comp.Cells)
                        {
                            if (cell.Cells3D.Count > 0)
                            {
                                MCell3D tmpcell = cell.Cells3D[0];
                                cell.Compartment.ScriptId = (tmpcell.Compartment.CSISCompID).ToString();
                            }
                        }
                    }
                }
            }
            // NbrCompartments is reset and reused as the index into compartmentsNotCreated,
            // walking in step with list.
            NbrCompartments = 0;
            foreach (CompAndLoadsDS.CCompartment compRow in list)
            {
                MCompartment3D compartment = compartmentsNotCreated[NbrCompartments];
                // Rows whose mDataFromUser is null or false are refreshed from the model; rows
                // flagged true keep their stored values.
                if (compRow.IsmDataFromUserNull() || !compRow.mDataFromUser)
                {
                    UpdateCompartment(compRow, compartment, _currentCSISCrossSection);
                }
                NbrCompartments++;

            }
            return true;
        }

        /// <summary>
        /// Full build path that always does the segment reset and compartment grouping (fromNEO
        /// false).
        /// </summary>
        private bool CreateCSCompartments(bool bCompartmentCell, int iDepth)
        {
            return CreateCSCompartments(bCompartmentCell, iDepth, false);
        }

        /// <summary>
        /// Builds cells only and wraps each cell in its own compartment and MCompartment3D, with no
        /// merging or hatch insertion.
        /// </summary>
        public bool CreateCSCellsFromNEO()
        {
            return CreateCSCompartments(true, 0, true);
        }

        /// <summary>
        /// Guards against runaway recursion. Starting from depth 0, passes at depths 0 to 3 can
        /// run, and a further call at depth 4 throws a MelvenixException naming the cross section
        /// when it has a name.
        /// </summary>
        private bool CreateCSCompartments(bool bCompartmentCell, int iDepth, bool fromNEO )
        {
            if (iDepth > 3)
            {
                if(CrossSection != null && !string.IsNullOrWhiteSpace(CrossSection.Name))
                    throw new MelvenixException("CreateCompartment, Error in Crossection model '" + CrossSection.Name + "'.", null, null, MessageType.Error);
                else 
                    throw new MelvenixException("CreateCompartment, Error in Crossection model! ", null, null, MessageType.Error);
            }

            if (CrossSection == null)
                return false;

            // Reads the first row of the vessel principal data table, so the table must hold at
            // least one row; its mD value feeds GetTopBreadth below.
            GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CVesselPrincipleDataAttr vesselpdataRow = base.Ship.ShipData.DataSet.CVesselPrincipleDataAttrTable[0];
                        
            // The cell lists are recreated on every pass, so a recursive rebuild starts from an
            // empty set.
            _cells = new MList<MCell>();
            _shearFlow_cells = new MList<MCell>();
            int itemsInContainer = CrossSection.Compartments.GetItemsInContainer();
            // Existing compartments are discarded except with the CM_3_PLATE tool, which also
            // skips grouping further down.
            if (itemsInContainer > 0 && _tool != MEnumBitMapRC.CM_3_PLATE)
                CrossSection.Compartments.Clear();

            int k;
            MContainerIterator<MCompartment> compit1;
            MContainerIterator<MPanel> tmpPanel;
            MContainerIterator<MCell> iterator;
            int numCells, i;
            int count;

            MCrossSectionExtent extent = CsComponent.Commands.CurrentCrossSectionExtent;
            // The current extent's 3D compartments are cleared unless _tankplanComp is set.
            if (extent != null && !_tankplanComp)
                extent.Compartments3D.Clear();

            _dCurrCell = 0;
            MList<MPanel> panelList = CrossSection.Panels;
            MContainerIterator<MPanel> currPanelIt = panelList.InitIterator();
            int itemsInPanelContainer = panelList.GetItemsInContainer();
           
            // Clears each segment's status and left and right cell links before tracing, because
            // traversal reads these flags. With fromNEO the reset is skipped and earlier flags
            // stay in place.
            if (!fromNEO)
            {
                for (int iInd = 0; iInd < itemsInPanelContainer; ++iInd)
                {
                    MPanel currPanel = currPanelIt.Current();
                    MContainerIterator<MSegment> currSegIt = currPanel.Segments.InitIterator();
                    int noSegments = currPanel.Segments.GetItemsInContainer();
                    for (int jInd = 0; jInd < noSegments; ++jInd)
                    {
                        MSegment OneSegment = currSegIt.Current();
                        OneSegment.Zero_segStat();
                        OneSegment.LeftCell = null;
                        OneSegment.RightCell = null;
                        OneSegment.LeftCellTemp = null;
                        OneSegment.RightCellTemp = null;
                        ++currSegIt;
                    }
                    ++currPanelIt;
                }
            }

            // Free ends must be marked before traversal, since CompTravSegments skips free-end
            // segments.
            preCreateCompartments();

            tmpPanel = panelList.InitIterator();
            for (int iInd = 0; iInd < itemsInPanelContainer; ++iInd)
            {
                
                CompTravPanel(bCompartmentCell, tmpPanel.Current());
                ++tmpPanel;
            }
            
            // Each cell's area is computed; the 1-based loop runs exactly numCells times.
            numCells = _cells.GetItemsInContainer();
            iterator = _cells.InitIterator();
            for (i = 1; i <= numCells; ++i)
            {
                iterator.Current().CalcArea();
                ++iterator;
            }

            // Each cell gets its own compartment, linked through PointInTankRef to a new
            // MCompartment3D holding one MCell3D. The method returns before
            // UpdateSegmentsCellReferences runs.
            if (fromNEO)
            {
                MContainerIterator<MCell> cellsIt = _cells.InitIterator();
                int cellCount = _cells.GetItemsInContainer();
                for (int j = 0; j < cellCount; ++j)
                {
                    MCell cell = cellsIt.Current();
                    MCompartment compartment = new MCompartment();
                    compartment.CrossSection = this.CrossSection;
                    this.CrossSection.Compartments.Add(compartment);
                    cell.Compartment = compartment;
                    compartment.Cells.Add(cell);
                    MCompartment3D c3 = new MCompartment3D();
                    compartment.PointInTankRef = c3;
                    c3.Cells3D.Add(new MCell3D { Cell2D = cell });
                    ++cellsIt;
                }
                return true;
            }
            else
            {
                // Cells are grouped into compartments and merged, and each compartment's area and
                // top breadth are recomputed.
                if (_tool != MEnumBitMapRC.CM_3_PLATE)
                {
                    CompTravCells();
                    mergeCompartments();
                    itemsInContainer = CrossSection.Compartments.GetItemsInContainer();
                    compit1 = CrossSection.Compartments.InitIterator();
                    for (k = 1; k <= itemsInContainer; ++k)
                    {
                        MCompartment testCompartment = compit1.Current();
                        testCompartment.CalcArea();
                        testCompartment.GetTopBreadth(vesselpdataRow.mD);
                        ++compit1;
                    }
                }
            }

            // When insertDummyHatch returns 1 the whole build reruns one level deeper. Its result
            // is not checked, and this outer pass still goes on to UpdateSegmentsCellReferences.
            if (bCompartmentCell)
            {
                count = insertDummyHatch();

                if (count == 1)
                {
                    CreateCSCompartments(bCompartmentCell, iDepth + 1);
                }
            }

            UpdateSegmentsCellReferences();

            return true;
        }

 
     
        /// <summary>
        /// Gives a cell to segments that found none on either side, by probing the point at the
        /// middle of the segment's curve distance. A segment from 2.0 to 3.0 is probed at 2.5. The
        /// first cell in compartment order that contains the point is set as both the left and the
        /// right cell; if none contains it, the segment stays unset.
        /// </summary>
        private void UpdateSegmentsCellReferences()
        {
            var emptySegmentList = new List<MSegment>();

            foreach (MPanel panel in CrossSection.Panels)
            {
                foreach (MSegment seg in panel.Segments)
                {
                    if (!seg.IsLeftCellFound() && !seg.IsRightCellFound())
                        emptySegmentList.Add(seg);
                }
            }

            // Nothing to do when every segment has a side or there are no compartment cells to
            // test against.
            if (emptySegmentList.Count <= 0)
                return;

            List<MCell> cellList = new List<MCell>();

            foreach (MCompartment compartment in CrossSection.Compartments)
            {
                foreach (MCell cell in compartment.Cells)
                {
                    cellList.Add(cell);
                }
            }

            if (cellList.Count <= 0)
                return;

            foreach (MSegment emptySegment in emptySegmentList)
            {
                double distance = (emptySegment.CurveDistance + emptySegment.getEndCurveDistance()) / 2;
                MPoint p = new MPoint();
                emptySegment.Panel.curNewPoint(distance, ref p);

                bool bFoundCell = false;
                for (int i = 0; i < cellList.Count && !bFoundCell; ++i)
                {
                    MCell cell = cellList[i];
                    if (cell.PointInside(p))
                    {
                        bFoundCell = true;
                        emptySegment.LeftCell = cell;
                        emptySegment.RightCell = cell;
                        emptySegment.SetLeftCellFound();
                        emptySegment.SetRightCellFound();
                    }
                }
            }


        }

        /// <summary>
        /// Marks free-end segments. A segment is free when one of its nodes carries fewer than two
        /// segments. In a symmetric section this does not apply when that node lies on Y = 0 and
        /// the other end does not. Segments at TOP_FREE or BOTTOM_FREE are left alone.
        /// </summary>
        private void preCreateCompartments()
        {
            int itemsInPanels = 0;

            MList<MSegment> globalFreeEndSegmentList = new MList<MSegment>();
            MContainerIterator<MPanel> itPanel1 = CrossSection.Panels.InitIterator();
            int PanelsInContainer = CrossSection.Panels.GetItemsInContainer();
            for (int iCountPan = 0; iCountPan < PanelsInContainer; ++iCountPan)
            {
                MPanel Pcur = itPanel1.Current();

                MContainerIterator<MSegment> itSeg = Pcur.Segments.InitIterator();
                itemsInPanels = Pcur.Segments.GetItemsInContainer();
                for (int iCountSeg = 0; iCountSeg < itemsInPanels; ++iCountSeg)
                {
                    MSegment xS = itSeg.Current();

                    // new test to identify freeend not structures
                    MEnumLevel1 level = xS.Level1Position;
                    if (level != MEnumLevel1.TOP_FREE && level != MEnumLevel1.BOTTOM_FREE)
                    {
                        int startNumSegs = xS.StartNode.Segments.GetItemsInContainer();
                        int endNumSegs = xS.EndNode.Segments.GetItemsInContainer();
                        double startSegY = xS.StartNode.Y;
                        double endSegY = xS.EndNode.Y;
                        if (startNumSegs < 2)
                        {
                            // Example: in a symmetric section, a segment whose lone start node is
                            // at Y 0 and whose end is at Y 1.5 is not marked; in a non-symmetric
                            // section it would be.
                            if (!CrossSection.IsSymmetric || !(MUtil.compare(startSegY, "=", 0) && MUtil.compare(endSegY, "!=", 0)))
                            {
                                xS.SetFreeEndSegm();
                                // A segment dangling at both ends is added to
                                // globalFreeEndSegmentList twice, once per end.
                                globalFreeEndSegmentList.Add(xS);
                            }
                        }
                        if (endNumSegs < 2)
                        {
                            if (!CrossSection.IsSymmetric || !(MUtil.compare(endSegY, "=", 0) && MUtil.compare(startSegY, "!=", 0)))
                            {
                                xS.SetFreeEndSegm();
                                globalFreeEndSegmentList.Add(xS);
                            }
                        }
                        // A non-free segment lying entirely on Y = 0 in a symmetric section gets
                        // one side pre-marked as found, left when the start Z is below the end Z
                        // and right otherwise, so only the other side is traced.
                        if (CrossSection.IsSymmetric && !xS.IsFreeEndSegm() && MUtil.compare(startSegY, "=", 0) && MUtil.compare(endSegY, "=", 0))
                        {
                            if (xS.StartNode.Z < xS.EndNode.Z)
                            {
                                xS.SetLeftCellFound();
                            }
                            else
                            {
                                xS.SetRightCellFound();
                            }
                        }
                    }

                    ++itSeg;
                }
                ++itPanel1;
            }

            MContainerIterator<MSegment> itSeg1 = globalFreeEndSegmentList.InitIterator();
            int FreeEndSegmentsInContainer = globalFreeEndSegmentList.GetItemsInContainer();
            for (int iCountSeg1 = 0; iCountSeg1 < FreeEndSegmentsInContainer; ++iCountSeg1)
            {
                MSegment FESeg = itSeg1.Current();
                MNode freeNode = null;
                MNode Pscrs = FESeg.StartNode;
                MNode Pends = FESeg.EndNode;
                // find the one with only one segment
                if (Pscrs.Segments.GetItemsInContainer() < 2)
                {
                    freeNode = Pends;
                }
                else if (Pends.Segments.GetItemsInContainer() < 2)
                {
                    freeNode = Pscrs;
                }

                do
                {
                    FESeg = freeNode.GetNextFreeEndSeg(CrossSection, FESeg);
                    if (FESeg != null)
                    {
                        FESeg.SetFreeEndSegm();
                        Pscrs = FESeg.StartNode;
                        Pends = FESeg.EndNode;
                        if (Pscrs == freeNode)
                        {
                            freeNode = Pends;
                        }
                        else
                        {
                            freeNode = Pscrs;
                        }
                    }
                } while (FESeg != null);

                ++itSeg1;
            }
        }

        /// <summary>
        /// Traces cells from every segment of the panel in container order.
        /// </summary>
        private void CompTravPanel(bool ifCompCell, MPanel aPanel)
        {
            MContainerIterator<MSegment> mIt1 = aPanel.Segments.InitIterator();
            int countStuff = aPanel.Segments.GetItemsInContainer();
            for (int i = 0; i < countStuff; ++i)
            {
                CompTravSegments(ifCompCell, mIt1.Current());
                ++mIt1;
            }
        }

        /// <summary>
        /// Tries to close a cell on each side of the segment. The first pass runs start to end, the
        /// second swaps the nodes. Each pass starts from area 0 minus GetDelArea, so a delA of 4.0
        /// starts at -4.0.
        /// </summary>
        private void CompTravSegments(bool ifCompCell, MSegment aSegm)
        {
            MEnumLevel1 level = aSegm.Level1Position;

            if (level == MEnumLevel1.TOP_FREE || level == MEnumLevel1.BOTTOM_FREE)
                return;

            if (aSegm.IsFreeEndSegm())
                return;
            
             MNode Pends = aSegm.EndNode;
             MNode Pscrs = aSegm.StartNode;
            //Fill your bucket Left
            double area = 0.0;
            for (int iLeftRight = 0; iLeftRight < 2; ++iLeftRight)
            {
                MCell pc = new MCell();
                double delA = pc.GetDelArea(Pscrs, Pends,Pends,aSegm);
                area = area - delA;
                pc.Area =area;
                // CompFindCell gets a limit of 5000. A result above 0 means a closed cell was
                // found, and 2 also marks the cell symmetric.
                const int count = 5000;
                int result = CompFindCell(ifCompCell, pc, aSegm, Pends, Pscrs, area, 0, count, 0);
                if (result > 0)
                {
                    if (result == 2)
                        pc.IsSymmetric = true;
                    // A segment whose start and end nodes are the same object is not added to the
                    // cell's segment list.
                    if (aSegm.StartNode != aSegm.EndNode)
                        pc.Segments.Add(aSegm);
                    if (iLeftRight == 0)
                    {
                        aSegm.SetLeftCellFound();
                        aSegm.LeftCellTemp = pc;
                        aSegm.RightCellTemp = null;
                    }
                    else
                    {
                        aSegm.SetRightCellFound();
                        aSegm.RightCellTemp = pc;
                        aSegm.LeftCellTemp = null;
                    }

                    //set right or left cell
                    UpdateSegmentRightLeftCells(pc);

                    InsertCell(pc);

                }
                else
                    pc = null;

                Pends = aSegm.StartNode;
                Pscrs = aSegm.EndNode;
                area = 0.0;
            }
        }
 
        /// <summary>
        /// Each cell not yet in a compartment seeds a new VOIDSPACE compartment.
        /// FindCompartmentCells fills it, and cells it picks up are skipped when reached later
        /// through IsCellInCompartments.
        /// </summary>
        private void CompTravCells()
        {
            int iInd;
            MContainerIterator<MCell> cIt = _cells.InitIterator();
            int csize = _cells.GetItemsInContainer();

            for (iInd = 0; iInd < csize; ++iInd)
            {
                MCell pt = cIt.Current();
                if (!IsCellInCompartments(pt))
                {
                    //Refill your bucket from Left
                    MCompartment p = new MCompartment(CrossSection, MEnumCompartmentType.VOIDSPACE);
                    CrossSection.Compartments.Add(p);
                    FindCompartmentCells(p, pt);
                }

                ++cIt;
            }
        }

        
    }
}
