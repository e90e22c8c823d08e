using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// A GeometryBase command: CanExecute only asks for a current CrossSection, while Execute walks
    /// every extent in CsComponent.CrossSectionExtents and rewrites the tank plan and the
    /// CompAndLoads dataset for all of them.
    /// </summary>
    public class CreateTankPlan : GeometryBase
    {
        /// <summary>
        /// Transverse cut positions for vertical profile planes, filled by GeneratePlanLevels from
        /// cell yCg values (plus their negatives for symmetric sections) and read once per extent
        /// by CreateCSTankPlanFromCompartments; a value is skipped when an entry already lies
        /// strictly within 10 of it.
        /// </summary>
        List<double> _profileLevels = new List<double>();
        /// <summary>
        /// Heights for horizontal waterplanes, taken from cell zCg values and from the mid-heights
        /// of top structural member and upper-stool segments of transverse bulkheads, deduplicated
        /// with the same strict 10-unit window.
        /// </summary>
        List<double> _waterplaneLevels = new List<double>();
        #region Public Members

        /// <summary>
        /// Text shown for this command wherever the command object is listed by name.
        /// </summary>
        public override string ToString()
        {
            return "Create TankPlan";
        }

        /// <summary>
        /// Returns false when level generation reports failure or when any exception is thrown; the
        /// exception is recorded in CsComponent.Errors instead of propagating. Every dataset Delete
        /// happens only after all scans have finished, so an exception raised while scanning (for
        /// example while parsing a ScriptId) leaves the dataset untouched.
        /// </summary>
        public override bool Execute()
        {
            try
            {
                if (GeneratePlanLevels())
                {
                    // The current extent and section are saved here because the loop below
                    // overwrites both on CsComponent.Commands, and
                    // CreateCSTankPlanFromCompartments reads them to decide where new profiles and
                    // waterplanes are attached.
                    MCrossSectionExtent curExtent = CsComponent.Commands.CurrentCrossSectionExtent;
                    MCrossSection curCs = CsComponent.Commands.CurrentCrossSection;
                    // The extent is made current even when it has no cross sections, so the last
                    // extent iterated stays current unless the restore below runs.
                    foreach (MCrossSectionExtent csextent in CsComponent.CrossSectionExtents)
                    {
                        CsComponent.Commands.CurrentCrossSectionExtent = csextent;

                        if (csextent.CrossSections.Count > 0)
                        {
                            // Only the first cross section of an extent is used as the source for
                            // cutting; the later sections of the extent are not read here.
                            CsComponent.Commands.CurrentCrossSection = csextent.CrossSections[0];
                            CreateCSTankPlanFromCompartments();
                        }
                    }

                    // Both selections are restored only when a section was current before; when
                    // curCs is null, the last iterated extent remains current.
                    if (curCs != null)
                    {
                        CsComponent.Commands.CurrentCrossSectionExtent = curExtent;
                        CsComponent.Commands.CurrentCrossSection = curCs;
                    }

                    CompAndLoadsDS compAndLoadsDS = Ship.CompAndLoads.DataSet;
                    CompAndLoadsDS.CCompartmentDataTable compTable = compAndLoadsDS.CCompartmentTable;


                    foreach (MCrossSectionExtent ext in CsComponent.CrossSectionExtents)
                    {
                        foreach (MCompartment3D comp3D in ext.Compartments3D)
                        {
                            CompAndLoadsDS.CCompartment csisComp = null;
                            foreach (CompAndLoadsDS.CCompartment row in compTable.Rows)
                            {
                                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                                {
                                    if (comp3D.CSISCompID == row.CCompartment_Id)
                                    {
                                        if (row.IsmDataFromUserNull() || row.mDataFromUser == false)//Exclude Stools and Centerlin
                                        {
                                            csisComp = row;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (csisComp != null)//Exclude Stool and Centerline
                            {
                                BoundingBox bb = new BoundingBox();
                                double minU = double.PositiveInfinity;
                                double maxU = double.NegativeInfinity;
                                bool mirror = false;
                                bool exsym = CrossSection.IsSymmetric;
                                // if we meet a longitudinal panel that is symmetric we must enlarge the bb symmetrically
                                foreach (MCell3D c3D in comp3D.Cells3D)
                                {
                                    if (c3D.IsLongitudinal)
                                    {
                                        if (exsym && c3D.Cell2D.IsSymmetric)
                                        {
                                            exsym = false;
                                            break;
                                        }

                                    }
                                }// end foreach cells.
                                foreach (MCell3D c3D in comp3D.Cells3D)
                                {
                                    mirror = false;
                                    if (c3D.PanelReferences.Count > 0 && c3D.PanelReferences[0].Mirror == true)
                                        mirror = true;
                                    BoundingBox tmpBB = new BoundingBox();
                                    if (c3D.IsLongitudinal)//End Plates, Cofferdams
                                    {

                                        if (c3D.PanelReferences.Count == 2)
                                        {
                                            MPanelReference panRef = c3D.PanelReferences[0];
                                            if (panRef.Pos < minU)
                                                minU = panRef.Pos;
                                            if (panRef.Pos > maxU)
                                                maxU = panRef.Pos;

                                            panRef = c3D.PanelReferences[1];
                                            if (panRef.Pos < minU)
                                                minU = panRef.Pos;
                                            if (panRef.Pos > maxU)
                                                maxU = panRef.Pos;

                                        }
                                        if (c3D.Cell2D != null)
                                        {
                                            c3D.Cell2D.GetBoundingBox(ref tmpBB);
                                            if (mirror)
                                            {
                                                double tmp = -1.0 * tmpBB.MaxU;
                                                tmpBB.MaxU = -1.0 * tmpBB.MinU;
                                                tmpBB.MinU = tmp;
                                            }
                                            else if (c3D.Cell2D.IsSymmetric)
                                            {
                                                tmpBB.MinU = -1.0 * tmpBB.MaxU;
                                            }
                                            if (tmpBB.MaxU > bb.MaxU)
                                                bb.MaxU = tmpBB.MaxU;
                                            if (tmpBB.MaxV > bb.MaxV)
                                                bb.MaxV = tmpBB.MaxV;
                                            if (tmpBB.MinU < bb.MinU)
                                                bb.MinU = tmpBB.MinU;
                                            if (tmpBB.MinV < bb.MinV)
                                                bb.MinV = tmpBB.MinV;
                                        }
                                    }
                                    else // Top plate, Cargo Hold Slot
                                    {
                                        if (c3D.Cell2D != null)
                                        {
                                            c3D.Cell2D.GetBoundingBox(ref tmpBB);
                                            if (tmpBB.MaxU > maxU)
                                                maxU = tmpBB.MaxU;
                                            if (tmpBB.MaxV > bb.MaxV)
                                                bb.MaxV = tmpBB.MaxV;
                                            if (tmpBB.MinU < minU)
                                                minU = tmpBB.MinU;
                                            if (tmpBB.MinV < bb.MinV)
                                                bb.MinV = tmpBB.MinV;

                                            List<MPanelReference> listPlusContraint = new List<MPanelReference>();
                                            List<MPanelReference> listMinusConstraint = new List<MPanelReference>();
                                            bool bMinus = false;
                                            foreach (MPanelReference panref in c3D.PanelReferences)
                                            {
                                                if (panref.Side == MEnumSegmentSide.MRight)
                                                    bMinus = true;
                                                else
                                                {
                                                    if (bMinus)
                                                        listMinusConstraint.Add(panref);
                                                    else
                                                        listPlusContraint.Add(panref);
                                                }
                                            }
                                            MCell cell = ext.GetCrossSectionCellByPanelRefs(listPlusContraint);
                                            if (cell != null) // I found the cell.
                                            {
                                                BoundingBox BB2 = new BoundingBox();
                                                cell.GetBoundingBox(ref BB2);
                                                if (cell.IsSymmetric)
                                                {
                                                    BB2.MinU = (float)(BB2.MaxU * -1);
                                                }
                                                else if (mirror)
                                                {
                                                    double temp = BB2.MaxU;
                                                    BB2.MaxU = (float)(BB2.MinU * -1);
                                                    BB2.MinU = (float)(temp * -1);

                                                }

                                                if (listMinusConstraint.Count == 1)// Debarcadere
                                                {
                                                    MPanelReference PRef = listMinusConstraint[0];
                                                    if (PRef.Panel != null)
                                                    {
                                                        if (PRef.Side == MEnumSegmentSide.MLeft)
                                                        {
                                                            double Max = float.MinValue;
                                                            foreach (MSegment PSeg in PRef.Panel.Segments)
                                                            {
                                                                if (PSeg.StartNode.Y > Max)
                                                                    Max = PSeg.StartNode.Y;
                                                                if (PSeg.EndNode.Y > Max)
                                                                    Max = PSeg.EndNode.Y;
                                                            }
                                                            BB2.MaxU = (float)Max;
                                                            if (cell.IsSymmetric)
                                                            {
                                                                BB2.MinU = (float)(Max * -1);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            double Min = float.MaxValue;
                                                            foreach (MSegment PSeg in PRef.Panel.Segments)
                                                            {
                                                                if (PSeg.StartNode.Y < Min)
                                                                    Min = PSeg.StartNode.Y;
                                                                if (PSeg.EndNode.Y < Min)
                                                                    Min = PSeg.EndNode.Y;
                                                            }

                                                            if (mirror)
                                                            {
                                                                BB2.MaxU = (float)(Min * -1);
                                                            }
                                                            else
                                                            {
                                                                BB2.MinU = (float)Min;
                                                            }
                                                        }
                                                    }

                                                }
                                                else if (listMinusConstraint.Count == 2)
                                                {
                                                    double Max = float.MinValue;
                                                    double Min = float.MaxValue;
                                                    foreach (MPanelReference PRef in listMinusConstraint)
                                                    {

                                                        if (PRef.Panel != null)
                                                        {
                                                            foreach (MSegment PSeg in PRef.Panel.Segments)
                                                            {
                                                                if (PSeg.StartNode.Y > Max)
                                                                    Max = PSeg.StartNode.Y;
                                                                if (PSeg.StartNode.Y < Min)
                                                                    Min = PSeg.StartNode.Y;

                                                                if (PSeg.EndNode.Y > Max)
                                                                    Max = PSeg.EndNode.Y;
                                                                if (PSeg.EndNode.Y < Min)
                                                                    Min = PSeg.EndNode.Y;
                                                            }
                                                        }
                                                    }
                                                    if (mirror)
                                                    {
                                                        double tempval = Max;
                                                        Max = Min * -1.0;
                                                        Min = tempval * -1.0;
                                                    }
                                                    BB2.MaxU = (float)Max;
                                                    BB2.MinU = (float)Min;
                                                }
                                                if (BB2.MaxU > bb.MaxU)
                                                    bb.MaxU = BB2.MaxU;
                                                if (BB2.MinU < bb.MinU)
                                                    bb.MinU = BB2.MinU;
                                            }
                                        }
                                    }
                                }// end foreach cells.
                            }
                        }
                    }


                    // The reconciliation below first collects the IDs still present in the
                    // in-memory model. It then lists every live dataset row whose ID is not among
                    // them, and deletes the listed rows at the end.
                    CompAndLoadsDS.CCell2DDataTable cell2DTable = compAndLoadsDS.CCell2D;
                    CompAndLoadsDS.CPanelDataTable panelTable = compAndLoadsDS.CPanel;
                    CompAndLoadsDS.CCellDataTable cellTable = compAndLoadsDS.CCell;
                    // Distinct CSISCompID values of all 3D compartments in all extents;
                    // user-supplied compartment rows are never deleted whether or not they appear
                    // here.
                    List<int> CSISCompIDs = new List<int>();
                    // Distinct CSISCell3DID values of all 3D cells, used to decide which CCell and
                    // CPanel rows survive.
                    List<int> CSISc3DIDs = new List<int>();
                    List<CompAndLoadsDS.CPanelRow> panelsToDelete = new List<CompAndLoadsDS.CPanelRow>();
                    List<CompAndLoadsDS.CCellRow> cellsToDelete = new List<CompAndLoadsDS.CCellRow>();
                    List<CompAndLoadsDS.CCell2DRow> cell2DToDelete = new List<CompAndLoadsDS.CCell2DRow>();
                    List<CompAndLoadsDS.CCompartment> compartmentsToDelete = new List<CompAndLoadsDS.CCompartment>();
                    List<CompAndLoadsDS.CComp2DRow> comp2DToDelete = new List<CompAndLoadsDS.CComp2DRow>();
                    // Distinct 2D cell IDs to keep. It is filled from ScriptId and ScriptIdMirror
                    // of the first section's cells, and later extended with CCell2D_Id of the
                    // surviving CCell rows.
                    List<int> CSIScellIDs = new List<int>();

                    foreach (MCrossSectionExtent ext in CsComponent.CrossSectionExtents)
                    {
                        foreach (MCompartment3D comp3D in ext.Compartments3D)
                        {
                            if (!CSISCompIDs.Contains(comp3D.CSISCompID))
                                CSISCompIDs.Add(comp3D.CSISCompID);
                            foreach (MCell3D cell3D in comp3D.Cells3D)
                            {
                                if (!CSISc3DIDs.Contains(cell3D.CSISCell3DID))
                                    CSISc3DIDs.Add(cell3D.CSISCell3DID);
                            }
                        }


                        // The literal "Undefined" marks a cell without an ID. The mirror ID is
                        // read only when the primary ID is defined. A ScriptId that is not an
                        // integer makes Convert.ToInt32 throw, which ends Execute through its
                        // catch before any row is deleted.
                        if (ext.CrossSections.Count > 0)
                            foreach (MCompartment comp in ext.CrossSections[0].Compartments)
                            {
                                foreach (MCell cell in comp.Cells)
                                {
                                    if (cell.ScriptId != "Undefined")
                                    {
                                        int val = Convert.ToInt32(cell.ScriptId);
                                        if (!CSIScellIDs.Contains(val))
                                            CSIScellIDs.Add(val);
                                        if (cell.ScriptIdMirror != "Undefined")
                                        {
                                            int val2 = Convert.ToInt32(cell.ScriptIdMirror);
                                            if (!CSIScellIDs.Contains(val2))
                                                CSIScellIDs.Add(val2);
                                        }
                                    }

                                }

                            }
                    }

                    // First panel pass: a live panel with a positive CCell_Id that no surviving 3D
                    // cell carries is listed for deletion; rows with CCell_Id of zero or less are
                    // not judged here.
                    foreach (CompAndLoadsDS.CPanelRow row in panelTable)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            if (row.CCell_Id > 0 && !CSISc3DIDs.Contains(row.CCell_Id))
                            {
                                panelsToDelete.Add(row);
                            }
                        }
                    }
                    // CCell rows are kept only when their ID is a surviving 3D cell. Each kept row
                    // adds its CCell2D_Id to CSIScellIDs. This pass must therefore run before the
                    // second panel pass and the Cell2D pass, which both read that set.
                    foreach (CompAndLoadsDS.CCellRow row in cellTable)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            if (!CSISc3DIDs.Contains(row.CCell_Id))
                            {
                                cellsToDelete.Add(row);
                            }
                            else
                            {
                                if (!row.IsCCell2D_IdNull())
                                {
                                    if (!CSIScellIDs.Contains(row.CCell2D_Id))
                                        CSIScellIDs.Add(row.CCell2D_Id);
                                }
                            }
                        }
                    }

                    // Second panel pass, by 2D cell: the Contains check keeps a row that was
                    // already listed by the first pass from being added twice.
                    foreach (CompAndLoadsDS.CPanelRow row in panelTable)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            if (!panelsToDelete.Contains(row) && row.CCell2D_Id > 0 && !CSIScellIDs.Contains(row.CCell2D_Id))
                            {
                                panelsToDelete.Add(row);
                            }
                        }
                    }
                    // A live Cell2D row whose ID is not in the keep set is listed together with
                    // its parent CComp2D row, provided that parent is itself still live.
                    foreach (CompAndLoadsDS.CCell2DRow row in cell2DTable)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {

                            if (!CSIScellIDs.Contains(row.CCell2D_Id))
                            {
                                cell2DToDelete.Add(row);
                                if (row.CComp2DRow != null && row.CComp2DRow.RowState != DataRowState.Deleted && row.CComp2DRow.RowState != DataRowState.Detached)
                                {
                                    comp2DToDelete.Add(row.CComp2DRow);
                                }
                            }
                        }
                    }


                    // Only compartments that are not flagged as user data (mDataFromUser null or
                    // false) can be removed, and only when no 3D compartment carries their ID.
                    foreach (CompAndLoadsDS.CCompartment row in compTable.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            if (row.IsmDataFromUserNull() || row.mDataFromUser == false)
                            {
                                if (!CSISCompIDs.Contains(row.CCompartment_Id))
                                    compartmentsToDelete.Add(row);
                            }
                        }

                    }

                    // Deletes run only after all scans, so no table is changed while its rows are
                    // being enumerated. They run in this order: panels, cells, compartments, 2D
                    // compartments, 2D cells.
                    for (int k = 0; k < panelsToDelete.Count; k++)
                        panelsToDelete[k].Delete();
                    for (int k = 0; k < cellsToDelete.Count; k++)
                        cellsToDelete[k].Delete();
                    for (int k = 0; k < compartmentsToDelete.Count; k++)
                        compartmentsToDelete[k].Delete();

                    for (int k = 0; k < comp2DToDelete.Count; k++)
                        comp2DToDelete[k].Delete();

                    for (int k = 0; k < cell2DToDelete.Count; k++)
                        cell2DToDelete[k].Delete();
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                CsComponent.Errors.Add(new Message("Error creating Tank Plan", "", MessageType.Error, e));
                return false;
            }
        }
        /// <summary>
        /// Only checks that a current cross section exists; CreateTankPlanProfile uses that section
        /// as the source geometry it cuts.
        /// </summary>
        public override bool CanExecute()
        {
            if (CrossSection == null)
                return false;
            return true;
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Fills both level lists from the first cross section of every extent and from the last
        /// section of every transverse-bulkhead extent. The lists are only appended to here, never
        /// cleared.
        /// </summary>
        bool GeneratePlanLevels()
        {
            bool retVal = true;
            foreach (MCrossSectionExtent ext in CsComponent.CrossSectionExtents)
            {
                if (ext.CrossSections.Count > 0)
                {
                    MCrossSection CS = ext.CrossSections[0];
                    foreach (MCompartment comp in CS.Compartments)
                        foreach (MCell cell in comp.Cells)
                        {
                            // Example of the 10-unit window: with 5000 already stored, a yCg of
                            // 5008 is skipped and a yCg of 5015 is added. In a symmetric section
                            // the negated value, here -5015, is added alongside it without its own
                            // window check.
                            double position = cell.yCg;
                            if (!_profileLevels.Exists(delegate(double val) { return (val < position + 10 && val > position - 10); }))
                            {
                                _profileLevels.Add(position);
                                if (CS.IsSymmetric)
                                {
                                    _profileLevels.Add(position * -1);
                                }

                            }

                            // The same strict ±10 window is applied to heights; no mirrored value
                            // is added because waterplane heights are not side-dependent.
                            position = cell.zCg;
                            if (!_waterplaneLevels.Exists(delegate(double val) { return (val < position + 10 && val > position - 10); }))
                                _waterplaneLevels.Add(position);
                        }

                }
            }
            // make 3D cells visible in Plan. 
            foreach (MCrossSectionExtent ext in CsComponent.TransBulkheadExtents)
            {
                if (ext.CrossSections.Count > 0)
                {
                    // Only the last section of a transverse-bulkhead extent is read, and only when
                    // it is flagged IsTransverseBulkhead.
                    MCrossSection CS = ext.CrossSections[ext.CrossSections.Count - 1];
                    if (CS.IsTransverseBulkhead)
                    {

                        foreach (MPanel pan in CS.Panels)
                        {
                            foreach (MSegment seg in pan.Segments)
                            {
                                // Top structural member and upper-stool segments contribute the
                                // average of their end heights; for example, Z values 20000 and
                                // 21000 give 20500.
                                if (seg.Level1Position == MEnumLevel1.MTopStrMemb)
                                {
                                    double position = (seg.StartNode.Z + seg.EndNode.Z) / 2;
                                    if (!_waterplaneLevels.Exists(delegate(double val) { return (val < position + 10 && val > position - 10); }))
                                        _waterplaneLevels.Add(position);
                                }
                                else if (seg.Level1Position == MEnumLevel1.MUCStool)
                                {
                                    double position = (seg.StartNode.Z + seg.EndNode.Z) / 2;
                                    if (!_waterplaneLevels.Exists(delegate(double val) { return (val < position + 10 && val > position - 10); }))
                                        _waterplaneLevels.Add(position);
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Works on the extent that is current on CsComponent.Commands. It adds a vertical profile
        /// plane per profile level, joins compartments whose cells span several extents, and then
        /// adds a horizontal waterplane per height. It returns false when the CompAndLoads dataset
        /// is null or no main-dimension row exists; in the latter case it appends a message to
        /// _errorMsg.
        /// </summary>
        bool CreateCSTankPlanFromCompartments()
        {

            ShipDataDS shipDataDS = Ship.ShipData.DataSet;
            CompAndLoadsDS compAndLoadsDS = Ship.CompAndLoads.DataSet;
            if (compAndLoadsDS == null)
                return false;

            ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
            try
            {
                // Reading row 0 of an empty principal-data table throws, and the catch turns that
                // into the user message instead.
                mainDim = shipDataDS.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\n"
                    + "Please check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            int nr = 0;
            List<List<int>> SetsOfCompartmentsToJoin = new List<List<int>>();
            // Each profile value becomes the XPos of a new plane. The plane is added to the
            // extent's Profiles and parented before CreateTankPlanProfile makes it the current
            // section.
            foreach (double z in _profileLevels)//Local YZ over whole profil - Transverse Bulkheads
            {
                nr++;
                MCrossSection plane = new MCrossSection();
                CsComponent.Commands.CurrentCrossSectionExtent.Profiles.Add(plane);
                plane.Parent = CsComponent.Commands.CurrentCrossSectionExtent;
                plane.XPos = z;
                plane.IsSymmetric = false;
                // A level below -1 on a symmetric current section marks the plane symmetric.
                // CreateTankPlanProfile then cuts cells at the negated position and marks the
                // extrusions mirrored; for example, a level of -5000 cuts at 5000.
                if (CsComponent.Commands.CurrentCrossSection.IsSymmetric && z < -1)
                    plane.IsSymmetric = true;
                CreateTankPlanProfile(plane,
                    mainDim, MEnumLineDirection.Vertical, ref SetsOfCompartmentsToJoin);

            }//for each new plan
            // Finds live compartments whose live cell rows name more than one distinct mExtentID.
            // Each such compartment is queued as its own set, unless some set already holds its
            // ID.
            foreach (CompAndLoadsDS.CCompartment csisComp in compAndLoadsDS.CCompartmentTable)
            {
                if (csisComp.RowState != DataRowState.Deleted && csisComp.RowState != DataRowState.Detached)
                {
                    List<string> ParentIDList = new List<string>(); // ints as strings
                    foreach (CompAndLoadsDS.CCellRow cellRow in compAndLoadsDS.CCell)
                    {
                        if (cellRow.RowState != DataRowState.Deleted && cellRow.RowState != DataRowState.Detached)
                        {
                            if (cellRow.CCompartment_Id == csisComp.CCompartment_Id)
                            {
                                if (!cellRow.IsmExtentIDNull())
                                {
                                    if (!ParentIDList.Contains(cellRow.mExtentID))
                                        ParentIDList.Add(cellRow.mExtentID);
                                }//!null
                            }//same csis comp
                        }//!deleted
                    }//foreach cell
                    if (ParentIDList.Count > 1)
                    {
                        bool bAlreadyContained = false;
                        foreach (List<int> IntList in SetsOfCompartmentsToJoin)
                        {
                            if (IntList.Contains(csisComp.CCompartment_Id))
                            {
                                bAlreadyContained = true;
                            }
                        }
                        if (bAlreadyContained == false)
                        {
                            List<int> SortedList = new List<int>();
                            SortedList.Add(csisComp.CCompartment_Id);
                            SetsOfCompartmentsToJoin.Add(SortedList);
                        }
                    }

                }//!deleted
            }//foreach csis compartment
            // Sets are processed before any waterplane exists for this extent, so the ScriptId
            // rewriting inside JoinCompartments only finds this extent's profiles.
            // JoinCompartments removes the set's first entry; the Clear calls then empty what
            // remains.
            foreach (List<int> compIndexes in SetsOfCompartmentsToJoin)
            {
                JoinCompartments(compIndexes);
                compIndexes.Clear();
            }
            SetsOfCompartmentsToJoin.Clear();

            // For waterplanes, XPos holds the cut height. These planes are never flagged
            // symmetric, because mirroring for horizontal cuts is done per cell inside
            // CreateTankPlanProfile.
            foreach (double z in _waterplaneLevels)//Local XZ over whole profil - Waterplanes
            {
                MCrossSection plane = new MCrossSection();
                CsComponent.Commands.CurrentCrossSectionExtent.WaterPlanes.Add(plane);
                plane.Parent = CsComponent.Commands.CurrentCrossSectionExtent;
                plane.XPos = z;
                plane.IsSymmetric = false;
                CreateTankPlanProfile(plane,
                    mainDim, MEnumLineDirection.Horizontal, ref SetsOfCompartmentsToJoin);
            }//for each new waterplane

            return true;
        }
        /// <summary>
        /// The first ID in the list is the target and is removed from the caller's list. Other 3D
        /// compartments carrying the target ID are merged into one, and each remaining ID is then
        /// folded into the target. The method returns early, having changed nothing but the list,
        /// when the dataset is missing, no live target row exists, or no 3D compartment carries the
        /// target ID. A list holding a single ID therefore only merges 3D compartments that share
        /// that ID.
        /// </summary>
        void JoinCompartments(List<int> CompsToJoin)
        {
            int JoinedInto = CompsToJoin[0];
            CompsToJoin.RemoveAt(0);
            CompAndLoadsDS compAndLoadsDS = Ship.CompAndLoads.DataSet;
            if (compAndLoadsDS == null)
                return;
            CompAndLoadsDS.CCompartment Into_Row = null;

            // There is no break here, so if several live rows carried the target ID, the last one
            // found would become Into_Row.
            foreach (CompAndLoadsDS.CCompartment r in compAndLoadsDS.CCompartmentTable)
            {
                if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                {
                    if (r.CCompartment_Id == JoinedInto)
                    {
                        Into_Row = r;
                    }
                }
            }
            if (Into_Row == null)
                return;

            // Remove MCompartment from mtankplan
            MCompartment3D TankPlan_3DComp = null;
            // The first 3D compartment with the target ID, searched in extents that have at least
            // one cross section, becomes the one that collects every other cell.
            foreach (MCrossSectionExtent ext in CsComponent.CrossSectionExtents)
            {
                if (ext.CrossSections.Count > 0)
                {
                    MCrossSection tankplan = ext.CrossSections[0];
                    foreach (MCompartment3D comp3D in ext.Compartments3D)
                    {
                        if (comp3D.CSISCompID == JoinedInto)
                        {
                            TankPlan_3DComp = comp3D;
                            break;
                        }
                    }
                }
                if (TankPlan_3DComp != null)
                    break;
            }
            if (TankPlan_3DComp == null)
                return;
            // Any other 3D compartment carrying the target ID hands over its cells, with each
            // cell's Compartment reference repointed, and is then removed from its extent.
            foreach (MCrossSectionExtent ext in CsComponent.CrossSectionExtents)
            {
                if (ext.CrossSections.Count > 0)
                {

                    for (int k = 0; k < ext.Compartments3D.Count; k++)
                    {
                        MCompartment3D comp3D = ext.Compartments3D[k];
                        if (comp3D != TankPlan_3DComp && comp3D.CSISCompID == JoinedInto)
                        {
                            foreach (MCell3D cell3D in comp3D.Cells3D)
                            {
                                TankPlan_3DComp.Cells3D.Add(cell3D);
                                cell3D.Compartment = TankPlan_3DComp;
                            }
                            comp3D.Cells3D.Clear();
                            ext.Compartments3D.RemoveAt(k);
                        }
                    }
                }
            }
            // Get Cells into A from B and Remove B
            // remove B
            foreach (int ID in CompsToJoin)
            {
                // All live CCell rows of compartment B are repointed to the target before B's row
                // is deleted, so no cell row is left naming a deleted compartment.
                foreach (CompAndLoadsDS.CCompartment row in compAndLoadsDS.CCompartmentTable)
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        if (row.CCompartment_Id == ID) // Same ID
                        {
                            foreach (CompAndLoadsDS.CCellRow cellRow in compAndLoadsDS.CCell)
                            {
                                if (cellRow.RowState != DataRowState.Deleted && cellRow.RowState != DataRowState.Detached)
                                {
                                    if (cellRow.CCompartment_Id == row.CCompartment_Id) // set cell to point to A
                                    {
                                        cellRow.CCompartment_Id = Into_Row.CCompartment_Id;
                                    }
                                }//!deleted
                            }//foreach cell
                            row.Delete(); // Erase the B ID.
                            break;
                        }
                    }//!deleted
                }//foreach csis Comp
                // Change the Tankplan compartment( mcompartment) that points to B id.
                foreach (MCrossSectionExtent ext in CsComponent.CrossSectionExtents)
                {
                    bool bStopExt = false;
                    if (ext.CrossSections.Count > 0)
                    {
                        MCrossSection tankplan = ext.CrossSections[0];
                        for (int k = 0; k < ext.Compartments3D.Count; k++)
                        {
                            MCompartment3D comp3D = ext.Compartments3D[k];
                            if (comp3D.CSISCompID == ID)
                            {
                                foreach (MCell3D cell3D in comp3D.Cells3D)
                                {
                                    TankPlan_3DComp.Cells3D.Add(cell3D);
                                    cell3D.Compartment = TankPlan_3DComp;
                                }
                                comp3D.Cells3D.Clear();
                                ext.Compartments3D.RemoveAt(k);
                                bStopExt = true;
                                break;
                            }
                        }
                    }
                    if (bStopExt)
                        break;
                }
                // Change the secondary MCompartments of the extent tankplan to points to the new CSIS compartment
                foreach (MCrossSection cs in CsComponent.Commands.CurrentCrossSectionExtent.Profiles)
                    foreach (MCompartment comp in cs.Compartments)
                    {
                        if (comp.ScriptId == ID.ToString())
                        {
                            comp.ScriptId = JoinedInto.ToString();
                        }
                    }

                foreach (MCrossSection cs in CsComponent.Commands.CurrentCrossSectionExtent.WaterPlanes)
                    foreach (MCompartment comp in cs.Compartments)
                    {
                        if (comp.ScriptId == ID.ToString())
                        {
                            comp.ScriptId = JoinedInto.ToString();
                        }
                    }
            }//for each row in set

        }
        /// <summary>
        /// Switches CsComponent.Commands.CurrentCrossSection to the new plane, cuts every cell of
        /// the source section at the plane's position in direction dir, and extrudes each cut into
        /// the plane. CreateCompartments then runs with TankplanComp set. Any exception is
        /// swallowed, but the source section is made current again in every case.
        /// </summary>
        void CreateTankPlanProfile(MCrossSection plane,
            ShipDataDS.CVesselPrincipleDataAttr mainDim, MEnumLineDirection dir, ref List<List<int>> SetsOfCompartmentsToJoin)
        {
            CsisCmdBase csisBase = new CsisCmdBase();
            csisBase.Ship = Ship;
            // The source section is captured before the switch; every geometric query below reads
            // this captured section, not the plane.
            MCrossSection currentCrossSection = CrossSection;
            CsComponent.Commands.CurrentCrossSection = plane;
            try
            {

                // fZPosition is the top height used for clamping vertical cuts. When the camber
                // magnitude is below 0.1 it is the highest MBone segment end, starting from 0;
                // otherwise it is mD times 1000 plus HCamber. Example: mD 20.5 and HCamber 300
                // give 20800.
                double fZPosition = 0;
                if (Math.Abs(currentCrossSection.CSDesignData.HCamber) < 0.1)
                {
                    foreach (MPanel panel in currentCrossSection.Panels)
                        foreach (MSegment seg in panel.Segments)
                        {
                            if (seg.Level1Position == MEnumLevel1.MBone)
                            {
                                if (seg.StartNode.Z > fZPosition)
                                    fZPosition = seg.StartNode.Z;
                                if (seg.EndNode.Z > fZPosition)
                                    fZPosition = seg.EndNode.Z;
                            }
                        }
                }
                else
                {
                    fZPosition = (mainDim.mD * 1000) + currentCrossSection.CSDesignData.HCamber;
                }

                List<PointInCell2D> pts = new List<PointInCell2D>();
                // OldIntPosList is shared by every cell of this plane, so lengthwise lines already
                // drawn for one cell are reused instead of redrawn for the next.
                List<double> OldIntPosList = new List<double>();
                foreach (MCompartment CS_Comp in currentCrossSection.Compartments)
                {
                    foreach (MCell Cell in CS_Comp.Cells)
                    {
                        double XPos = plane.XPos;

                        List<MSegment> segs = new List<MSegment>();
                        List<MPanelReference> PanRefs = new List<MPanelReference>();
                        // On a symmetric vertical plane the cut runs through the positive side, so
                        // a plane at -5000 intersects cells at 5000; the extrusion is then flagged
                        // as mirrored.
                        if (dir == MEnumLineDirection.Vertical && plane.IsSymmetric)
                            XPos *= -1;

                        if (IntersectionPointsFromCell(currentCrossSection, Cell, XPos, dir, ref segs, ref PanRefs))
                        {
                            foreach (MSegment seg in segs)
                            {
                                double IntPos1;
                                double IntPos2;

                                // Intersection segments from a vertical cut span heights, so their
                                // Z ends are used; horizontal cuts span breadth, so their Y ends
                                // are used.
                                if (dir == MEnumLineDirection.Vertical)
                                {
                                    IntPos1 = seg.StartNode.Z;
                                    IntPos2 = seg.EndNode.Z;
                                }
                                else
                                {
                                    IntPos1 = seg.StartNode.Y;
                                    IntPos2 = seg.EndNode.Y;
                                }

                                MPanel pan = null;
                                MSegment newSeg = null;

                                MEnumLevel1 posCode1 = 0;
                                MEnumLevel1 posCode2 = 0;

                                // A vertical cut end above the top height is clamped and coded
                                // MBone. Otherwise the panel found at that end supplies the code,
                                // and a plain MPanel end less than 10 below the top is promoted to
                                // MBone. Example: with a top of 20800, an end at 21000 becomes
                                // 20800 (MBone), and an MPanel end at 20795 becomes MBone.
                                if (dir == MEnumLineDirection.Vertical && IntPos1 > fZPosition)
                                {
                                    IntPos1 = fZPosition;
                                    posCode1 = MEnumLevel1.MBone;
                                }
                                else
                                {
                                    if (currentCrossSection.FindAnyPanelAtPosAndHeight(XPos, IntPos1, dir, ref pan, ref newSeg))
                                        posCode1 = newSeg.Level1Position;
                                    if (posCode1 == MEnumLevel1.MPanel && dir == MEnumLineDirection.Vertical && (fZPosition - IntPos1) < 10) posCode1 = MEnumLevel1.MBone;

                                }
                                // The ref outputs are reset so the second lookup cannot reuse the
                                // panel or segment found for the first end; a code stays 0 when no
                                // panel is found.
                                pan = null; newSeg = null;

                                if (dir == MEnumLineDirection.Vertical && IntPos2 > fZPosition)
                                {
                                    IntPos2 = fZPosition;
                                    posCode2 = MEnumLevel1.MBone;
                                }
                                else
                                {
                                    if (currentCrossSection.FindAnyPanelAtPosAndHeight(XPos, IntPos2, dir, ref pan, ref newSeg))
                                        posCode2 = newSeg.Level1Position;
                                    if (posCode2 == MEnumLevel1.MPanel && dir == MEnumLineDirection.Vertical && (fZPosition - IntPos2) < 10) posCode2 = MEnumLevel1.MBone;
                                }

                                if (dir == MEnumLineDirection.Vertical && plane.IsSymmetric)
                                    CreateCellTankPlanExtrusion(csisBase, Cell, currentCrossSection, plane, IntPos1, IntPos2, posCode1, posCode2, OldIntPosList, XPos, dir, true);
                                else
                                    CreateCellTankPlanExtrusion(csisBase, Cell, currentCrossSection, plane, IntPos1, IntPos2, posCode1, posCode2, OldIntPosList, XPos, dir, false);

                                PointInCell2D pt = new PointInCell2D();
                                pt.VPosition = (float)((IntPos1 + IntPos2) / 2);
                                if (IntPos1 < IntPos2)
                                {
                                    pt.VMinPosition = (float)IntPos1;
                                    pt.VMaxPosition = (float)IntPos2;
                                }
                                else
                                {
                                    pt.VMinPosition = (float)IntPos2;
                                    pt.VMaxPosition = (float)IntPos1;
                                }
                                pt.Cell = Cell;
                                if (dir == MEnumLineDirection.Vertical && plane.IsSymmetric && !Cell.IsSymmetric)
                                    pt.Mirror = true;


                                pts.Add(pt);

                                // Mirrored extrusion for non-symmetric cells in waterplanes of symmetric cross sections
                                if (currentCrossSection.IsSymmetric && !Cell.IsSymmetric && dir == MEnumLineDirection.Horizontal)
                                {
                                    // For horizontal cuts IntPos values are breadths, so negating
                                    // both gives the image of a non-symmetric cell on the other
                                    // side of a symmetric section. That image is extruded with the
                                    // same end codes and with the mirror flag set.
                                    IntPos1 *= -1;
                                    IntPos2 *= -1;
                                    CreateCellTankPlanExtrusion(csisBase, Cell, currentCrossSection, plane, IntPos1, IntPos2, posCode1, posCode2, OldIntPosList, XPos, dir, true);

                                    pt = new PointInCell2D();
                                    pt.VPosition = (float)((IntPos1 + IntPos2) / 2);
                                    if (IntPos1 < IntPos2)
                                    {
                                        pt.VMinPosition = (float)IntPos1;
                                        pt.VMaxPosition = (float)IntPos2;
                                    }
                                    else
                                    {
                                        pt.VMinPosition = (float)IntPos2;
                                        pt.VMaxPosition = (float)IntPos1;
                                    }
                                    pt.Cell = Cell;
                                    pt.Mirror = true;


                                    pts.Add(pt);
                                }
                            }
                        }

                    }
                }
                // CreateCompartments runs once per plane, after all cells have been extruded into
                // it, while the plane is still the current section.
                CreateCompartments bfc = new CreateCompartments();
                bfc.CsComponent = CsComponent;
                bfc.Ship = Ship;
                bfc.TankplanComp = true;
                bfc.CreateCSCompartments();

            }
            catch
            {
            }

            // Runs whether or not the try block failed, so callers always get their source section
            // back as current.
            CsComponent.Commands.CurrentCrossSection = currentCrossSection;

        }
        /// <summary>
        /// Draws two lengthwise lines, at IntPos1 and IntPos2, from the cell's start bulkhead frame
        /// to its end frame, then adds a line or inserted bulkhead geometry at each frame between
        /// them. The parameter fZPosition receives the caller's cut position XPos. The method
        /// returns true only when at least two bulkhead positions exist and a distinct start and
        /// end frame could be chosen.
        /// </summary>
        bool CreateCellTankPlanExtrusion(CsisCmdBase csisbase, MCell cell,
    MCrossSection currentCrossSection, MCrossSection plane,
    double IntPos1, double IntPos2, MEnumLevel1 posCode1, MEnumLevel1 posCode2,
            List<double> OldIntPosList, double fZPosition, MEnumLineDirection dir, bool bMirror)
        {
            bool retVal = false;
            bool bMirrored = true;// HFA Stiffener Rows.

            ShipDataDS shipDataDS = Ship.ShipData.DataSet;
            // A cell with zero or one bulkhead position gets no extrusion and the method returns
            // false.
            if (cell.TransBulkheadPositions.Count > 1)
            {
                /// Add support for all Transverse Bhds. Panel = MGeneralPanel
                /// if Frame==CrossSection.Framenr ==> Add shape as it is.
                /// Elsif Frame< CrossSection.Framenr Move Plate to Start  (Aft reference)
                /// Else Move Plate to End   
                MPanelReference CStoFrame = cell.TransBulkheadPositions[0];
                int cell2DFrames = 0;

                // For a non-symmetric cell whose first frame lies on the other side, the first
                // later frame with a matching Mirror flag becomes the start. At least two matching
                // frames are required. Example: Mirror flags [false, true, false, true] with
                // bMirror true give start index 1 and two matches, so processing continues.
                if (cell.IsSymmetric == false && bMirror != CStoFrame.Mirror)
                {
                    // Default StartFrame can not create panel inside cell, if the Cell is No Symetric..
                    int MirrorFrames = 0;
                    CStoFrame = null;
                    for (int i = 1; i < cell.TransBulkheadPositions.Count; i++)
                    {
                        MPanelReference panRef = cell.TransBulkheadPositions[i];
                        if (panRef.Mirror == bMirror)
                        {
                            if (CStoFrame == null)
                            {
                                CStoFrame = panRef;
                                cell2DFrames = i;
                            }
                            MirrorFrames++;
                        }
                    }
                    if (MirrorFrames < 2)
                        return retVal;
                }

                // Side filtering is switched off for a symmetric cell whose start frame is on the
                // other side, or when the chosen start is the last position. In either case the
                // frame loop at the end uses every position regardless of its Mirror flag.
                if (cell.IsSymmetric == true && bMirror != CStoFrame.Mirror || cell2DFrames >= cell.TransBulkheadPositions.Count - 1)
                    bMirrored = false;


                double fStartFrameXPosition = 0.0;
                double fEndFrameXPosition = 0.0;
                MList<MPanel> FramePanels = new MList<MPanel>();
                // Panels already present in the plane; they are searched below for an existing
                // lengthwise line at the same height.
                FramePanels = plane.GetAllPanels();


                // Heights count as already drawn when an earlier entry lies strictly within 1:
                // with 5000 recorded, 5000.6 matches and 5001 does not.
                bool bIntPos1Allready = OldIntPosList.Exists(fVal => fVal > IntPos1 - 1.0 && fVal < IntPos1 + 1.0);
                bool bIntPos2Allready = OldIntPosList.Exists(fVal => fVal > IntPos2 - 1.0 && fVal < IntPos2 + 1.0);

                MPanel ExistsPos1Segment = null;
                MPanel ExistsPos2Segment = null;

                // An existing panel qualifies when every one of its segments has both end Z values
                // within IntPos1 ± 1; panels without segments are passed over.
                if (bIntPos1Allready)
                {
                    foreach (MPanel pan in FramePanels)
                    {
                        bool bFoundPanel = true;
                        if (pan.Segments.Count > 0)
                        {
                            foreach (MSegment seg in pan.Segments)
                            {
                                if (seg.StartNode.Z > IntPos1 + 1.0 || seg.StartNode.Z < IntPos1 - 1.0 || seg.EndNode.Z > IntPos1 + 1.0 || seg.EndNode.Z < IntPos1 - 1.0)
                                {
                                    bFoundPanel = false;
                                }
                            }
                            if (bFoundPanel)
                            {
                                ExistsPos1Segment = pan;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // New heights are recorded so that later cells of the same plane can find and
                    // extend this line instead of duplicating it.
                    OldIntPosList.Add(IntPos1);
                }

                if (bIntPos2Allready)
                {
                    foreach (MPanel pan in FramePanels)
                    {
                        bool bFoundPanel = true;
                        if (pan.Segments.Count > 0)
                        {
                            foreach (MSegment seg in pan.Segments)
                            {
                                if (seg.StartNode.Z > IntPos2 + 1.0 || seg.StartNode.Z < IntPos2 - 1.0 || seg.EndNode.Z > IntPos2 + 1.0 || seg.EndNode.Z < IntPos2 - 1.0)
                                {
                                    bFoundPanel = false;
                                }
                            }
                            if (bFoundPanel)
                            {
                                ExistsPos2Segment = pan;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    OldIntPosList.Add(IntPos2);
                }


                // The start X is the frame's lengthwise position plus, when the frame has a
                // bulkhead section, the smallest breadth where that section is cut at the relevant
                // height, plus the Aft corrugation offset. Example: a frame at 50000 with a
                // minimum of -1200 and an offset of 300 gives 49100.
                fStartFrameXPosition = csisbase.PosOfFrameNo(CStoFrame.FrameNo);
                double fStart = 0.0;
                if (CStoFrame.CrossSection != null)
                {
                    /// HFA stiffening may have horizontal stiffeners which requres more space as we cross the HFA bhd,
                    /// So we add this value to the init x-position of the plane element
                    /// and move the horizontal stiffener outside the transv. bhd.
                    MCrossSectionExtent Extent = (MCrossSectionExtent)CStoFrame.CrossSection.Parent;
                    // The reference point defaults to Forward. The first live CTypTransStruct row
                    // whose mScriptID equals the bulkhead extent's ScriptId overrides it; rows
                    // with a null script ID or null reference point are ignored.
                    MEnumReferencePoint pointOfRef = MEnumReferencePoint.Forward;
                    foreach (ShipDataDS.CTypTransStructRow row in shipDataDS.CTypTransStruct)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            if (!row.IsmScriptIDNull() && !row.IsmReferencePointNull())
                            {
                                if (row.mScriptID == Extent.ScriptId)
                                {
                                    pointOfRef = (MEnumReferencePoint)row.mReferencePoint;
                                    break;
                                }
                            }
                        }
                    }
                    // With an Aft reference, fStart becomes the hVCorrug of the first panel that
                    // has an MFlange segment and an hVCorrug above 0.1; otherwise it stays 0.
                    if (pointOfRef == MEnumReferencePoint.Aft)
                    {
                        foreach (MPanel pan in CStoFrame.CrossSection.Panels)
                        {
                            foreach (MSegment seg in pan.Segments)
                            {
                                if (seg.Level1Position == MEnumLevel1.MFlange && pan.hVCorrug > 0.1)
                                {
                                    fStart = pan.hVCorrug;
                                    break;
                                }
                            }
                            if (fStart > 0.1)
                                break;
                        }
                    }
                    // A horizontal cut intersects the bulkhead at the waterplane height held in
                    // fZPosition; a vertical cut intersects it at the IntPos1 height, because that
                    // line lies at that height.
                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        fStartFrameXPosition += MinValFromCrossSectionIntersection(CStoFrame.CrossSection, fZPosition, dir);
                    }
                    else
                    {
                        fStartFrameXPosition += MinValFromCrossSectionIntersection(CStoFrame.CrossSection, IntPos1, MEnumLineDirection.Horizontal);
                    }
                    fStartFrameXPosition += fStart;
                }


                // The end frame defaults to the last position. With side filtering on and a
                // mismatching last frame, the search walks backwards to the nearest earlier frame
                // on the requested side. If none matches, the search stops at index 0 and the
                // method returns false.
                MPanelReference CEndFrame = cell.TransBulkheadPositions[cell.TransBulkheadPositions.Count - 1];
                int endFrame = cell.TransBulkheadPositions.Count - 1;

                // HFA stiffeners
                if (bMirrored && bMirror != CEndFrame.Mirror)
                {

                    for (int i = cell.TransBulkheadPositions.Count - 2; i >= 0; i--)
                    {
                        CEndFrame = cell.TransBulkheadPositions[i];
                        endFrame = i;
                        if (CEndFrame.Mirror == bMirror)
                            break;

                    }
                }
                if (endFrame == 0)
                    return retVal;

                fEndFrameXPosition = csisbase.PosOfFrameNo(CEndFrame.FrameNo);
                double fEnd = 0.0;
                if (CEndFrame.CrossSection != null)
                {
                    /// HFA stiffening may have horizontal stiffeners which required more space as we cross the HFA bhd,
                    /// So we add this value to the init x-position of the plane element
                    /// and move the horizontal stiffener outside the transv. bhd.

                    MCrossSectionExtent Extent = (MCrossSectionExtent)CEndFrame.CrossSection.Parent;
                    MEnumReferencePoint pointOfRef = MEnumReferencePoint.Forward;
                    foreach (ShipDataDS.CTypTransStructRow row in shipDataDS.CTypTransStruct)
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            if (!row.IsmScriptIDNull() && !row.IsmReferencePointNull())
                            {
                                if (row.mScriptID == Extent.ScriptId)
                                {
                                    pointOfRef = (MEnumReferencePoint)row.mReferencePoint;
                                    break;
                                }
                            }
                        }
                    }
                    if (pointOfRef == MEnumReferencePoint.Aft)
                    {
                        foreach (MPanel pan in CEndFrame.CrossSection.Panels)
                        {
                            foreach (MSegment seg in pan.Segments)
                            {
                                if (seg.Level1Position == MEnumLevel1.MFlange && pan.hVCorrug > 0.1)
                                {
                                    fEnd = pan.hVCorrug;
                                    break;
                                }
                            }
                            if (fEnd > 0.1)
                                break;
                        }
                    }
                    // The end uses the largest intersection breadth, and the start uses the
                    // smallest, so the extrusion spans the full bulkhead outline at that height.
                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        fEndFrameXPosition += MaxValFromCrossSectionIntersection(CEndFrame.CrossSection, fZPosition, dir);
                    }
                    else
                    {
                        fEndFrameXPosition += MaxValFromCrossSectionIntersection(CEndFrame.CrossSection, IntPos1, MEnumLineDirection.Horizontal);
                    }
                    fEndFrameXPosition += fEnd;
                }

                MPanel retPanel = null;
                MNode pNode = null;


                // When a line at this height already exists, only the parts lying more than 1
                // outside its span are added, ordered by node Y. Example: an existing line from
                // 52000 to 60000 with frames at 50000 and 70000 yields pieces 50000–52000 and
                // 60000–70000.
                if (ExistsPos1Segment != null)
                {

                    if (ExistsPos1Segment.StartNode.Y < ExistsPos1Segment.EndNode.Y)
                    {
                        if (fStartFrameXPosition < ExistsPos1Segment.StartNode.Y - 1.0)
                        {
                            AddGeneralSegment(ref retPanel, ref pNode, fStartFrameXPosition, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos1Segment.StartNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }
                        if (fEndFrameXPosition > ExistsPos1Segment.EndNode.Y + 1.0)
                        {
                            // retPanel and pNode are cleared so the forward piece starts a
                            // separate panel instead of continuing from the aft piece.
                            retPanel = null;
                            pNode = null;
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos1Segment.EndNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, fEndFrameXPosition, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }
                    }
                    else
                    {
                        if (fStartFrameXPosition < ExistsPos1Segment.EndNode.Y - 1.0)
                        {
                            AddGeneralSegment(ref retPanel, ref pNode, fStartFrameXPosition, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos1Segment.EndNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }
                        if (fEndFrameXPosition > ExistsPos1Segment.StartNode.Y + 1.0)
                        {
                            retPanel = null;
                            pNode = null;
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos1Segment.StartNode.Y, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, fEndFrameXPosition, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }
                    }
                }
                else
                {
                    AddGeneralSegment(ref retPanel, ref pNode, fStartFrameXPosition, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                    AddGeneralSegment(ref retPanel, ref pNode, fEndFrameXPosition, IntPos1, posCode1, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                }
                // For vertical cuts the second line lies at a different height, where the bulkhead
                // outline can be wider or narrower. The positions are therefore rebuilt from the
                // frame positions at IntPos2, discarding the IntPos1 offsets but reapplying fStart
                // and fEnd.
                if (dir == MEnumLineDirection.Vertical && CStoFrame.CrossSection != null)
                {
                    fStartFrameXPosition = csisbase.PosOfFrameNo(CStoFrame.FrameNo);
                    fStartFrameXPosition += MinValFromCrossSectionIntersection(CStoFrame.CrossSection, IntPos2, MEnumLineDirection.Horizontal);
                    fStartFrameXPosition += fStart;
                }
                if (dir == MEnumLineDirection.Vertical && CEndFrame.CrossSection != null)
                {
                    fEndFrameXPosition = csisbase.PosOfFrameNo(CEndFrame.FrameNo);
                    fEndFrameXPosition	+= MaxValFromCrossSectionIntersection(CEndFrame.CrossSection, IntPos2, MEnumLineDirection.Horizontal); 
                    fEndFrameXPosition += fEnd;
                }
                retPanel = null;
                pNode = null;
                    
                if (ExistsPos2Segment != null)
                {

                    if (ExistsPos2Segment.StartNode.Y < ExistsPos2Segment.EndNode.Y)
                    {
                        if (fStartFrameXPosition < ExistsPos2Segment.StartNode.Y - 1.0)
                        {
                            AddGeneralSegment(ref retPanel, ref pNode, fStartFrameXPosition, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos2Segment.StartNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }
                        if (fEndFrameXPosition > ExistsPos2Segment.EndNode.Y + 1.0)
                        {
                            retPanel = null;
                            pNode = null;
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos2Segment.EndNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, fEndFrameXPosition, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }

                    }
                    else
                    {
                        if (fStartFrameXPosition < ExistsPos2Segment.EndNode.Y - 1.0)
                        {
                            AddGeneralSegment(ref retPanel, ref pNode, fStartFrameXPosition, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos2Segment.EndNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }
                        if (fEndFrameXPosition > ExistsPos2Segment.StartNode.Y + 1.0)
                        {
                            retPanel = null;
                            pNode = null;
                            AddGeneralSegment(ref retPanel, ref pNode, ExistsPos2Segment.StartNode.Y, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, fEndFrameXPosition, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        }

                    }
                }
                else
                {
                    AddGeneralSegment(ref retPanel, ref pNode, fStartFrameXPosition, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                    AddGeneralSegment(ref retPanel, ref pNode, fEndFrameXPosition, IntPos2, posCode2, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                }

                // Each frame (all frames, or only those on the requested side when side filtering
                // is on) gets a closing element. A frame without a section gets a straight MFlange
                // line from IntPos1 to IntPos2, named after the frame; a frame with a section has
                // that section's geometry inserted.
                for (int i = 0; i < cell.TransBulkheadPositions.Count; i++)// for each 2D cells frames.
                {
                    MPanelReference CFrame = cell.TransBulkheadPositions[i];

                    if (!bMirrored || CFrame.Mirror == bMirror)
                    {
                        if (CFrame.CrossSection == null)
                        {
                            double framePos = csisbase.PosOfFrameNo(CFrame.FrameNo);
                            retPanel = null;
                            pNode = null;
                            AddGeneralSegment(ref retPanel, ref pNode, framePos, IntPos1, MEnumLevel1.MFlange, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                            AddGeneralSegment(ref retPanel, ref pNode, framePos, IntPos2, MEnumLevel1.MFlange, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);

                            if (retPanel != null)
                            {
                                retPanel.ScriptId = CFrame.ScriptId;
                                retPanel.Name = CFrame.Name;
                            }
                        }
                        // Add support for deeptank frames, find extrusion CS and insert it in!
                        else
                        {
                            double referenceFramePos = csisbase.PosOfFrameNo(CFrame.FrameNo);
                            InsertTransverseBulkHeadCrossSectionInTankPlan(plane, CFrame, referenceFramePos,
                                CFrame.CrossSection, currentCrossSection, IntPos1, IntPos2, dir);
                        }
                    }
                }
                retVal = true;
            }
            return retVal;
        }

        void GetHoldAndStoolName(MCrossSection CrossSection, /* for Nr of hold */
            MCell Cell2D,  //Nr of Hold
            bool bMirror,
            double XPos,
            double ZPos,
            ref int holdNr,// ref,outparam
            ref string StoolName,//ref, out param
            ref double hInnerBottom,
            ref string sideText)
        {

            CompAndLoadsDS compAndLoadsDS = Ship.CompAndLoads.DataSet;
            ShipDataDS shipDataDS = Ship.ShipData.DataSet;
            // Cs is not set at this time, get it
            CsisCmdBase csisbase = new CsisCmdBase();
            csisbase.Ship = Ship;
            CompAndLoadsDS.CCell2DRow[] Cell2Ds = null;
            if (bMirror == true)
                Cell2Ds = (CompAndLoadsDS.CCell2DRow[])compAndLoadsDS.CCell2D.Select("CCell2D_Id=" + Cell2D.ScriptIdMirror);
            else
                Cell2Ds = (CompAndLoadsDS.CCell2DRow[])compAndLoadsDS.CCell2D.Select("CCell2D_Id=" + Cell2D.ScriptId);

            if (Cell2Ds.Length > 0)
            {
                CompAndLoadsDS.CComp2DRow[] Comp2Ds =
                    (CompAndLoadsDS.CComp2DRow[])compAndLoadsDS.CComp2D.Select("CComp2D_Id="
                    + Cell2Ds[0].CComp2D_Id.ToString());
                if (Comp2Ds.Length > 0)
                {

                    bool bIncreasingNumber = Comp2Ds[0].mDirection == "Inc";
                    int Start = Comp2Ds[0].mStartNo;
                    int incval = Comp2Ds[0].mStep;
                    sideText = Comp2Ds[0].mSideText;
                    int nr = 0;
                    //find the closest hold.
                    double closest = double.MaxValue;
                    foreach (MPanelReference pan in Cell2D.TransBulkheadPositions)
                    {
                        if (pan.Mirror == bMirror)
                        {

                            double dist = Math.Abs(csisbase.PosOfFrameNo(pan.FrameNo) - XPos);
                            if (dist < closest)
                            {
                                closest = dist;
                                nr++;
                            }
                        }
                    }
                    if (nr > 0)
                    {
                        if (bIncreasingNumber)
                            holdNr = Start + (nr - 1) * incval;
                        else
                            holdNr = Start + (Cell2D.TransBulkheadPositions.Count - nr - 1) * incval;
                    }
                    double fZPosition = 0;
                    ShipDataDS.CVesselPrincipleDataAttr mainDim = null;
                    try
                    {
                        mainDim = shipDataDS.CVesselPrincipleDataAttrTable[0];
                    }
                    catch
                    {
                        _errorMsg.Append("Main Dimensions not valid!\n"
                            + "Please check the \"Edit Ship Data\\Main Dimensions\" input form.");
                        return;
                    }
                    if (mainDim.IsmDNull() || Math.Abs(CrossSection.CSDesignData.HCamber) < 0.1)
                    {
                        foreach (MPanel panel in CrossSection.Panels)
                            foreach (MSegment seg in panel.Segments)
                            {
                                if (seg.Level1Position == MEnumLevel1.MBone)
                                {
                                    if (seg.StartNode.Z > fZPosition)
                                        fZPosition = seg.StartNode.Z;
                                    if (seg.EndNode.Z > fZPosition)
                                        fZPosition = seg.EndNode.Z;
                                }
                            }
                    }
                    else
                    {
                        fZPosition = (mainDim.mD * 1000) + CrossSection.CSDesignData.HCamber;
                    }

                    hInnerBottom = 0;
                    MSegment tempSeg = null;
                    if (CrossSection.InnerBottomAt(Cell2D.yCg, ref hInnerBottom, ref tempSeg))
                    {
                        if (ZPos < hInnerBottom)
                            StoolName = "StoolDBott";
                        else
                        {
                            if (fZPosition > 0)
                            {
                                if (ZPos > fZPosition / 2)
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
                        if (fZPosition > 0)
                        {
                            if (ZPos > fZPosition / 2)
                                StoolName = "UpperStool";
                            else
                                StoolName = "LowerStool";
                        }
                        else
                            StoolName = "Stool";
                    }


                }//if Comp2Ds
            }//if Cell2D
        }//func

        /// <summary>
        /// Returns the largest Y (horizontal) or Z of the points where the line crosses the
        /// bulkhead section, or 0.0 when no intersection is reported. The fZPosition parameter is
        /// the line's position, whatever its direction.
        /// </summary>
        double MaxValFromCrossSectionIntersection(MCrossSection TBhdCrossSection, double fZPosition, MEnumLineDirection dir)
        {
            /// CrossSections is always along the Y-axis. (may be symmetric too)
            List<MPoint> ptList = new List<MPoint>();
            List<MPanel> panelList = new List<MPanel>();
            if (IntersectionPointsFromCrossSection(TBhdCrossSection, fZPosition, dir, ref ptList, ref panelList))
            {
                double max = double.MinValue;
                foreach (MPoint pt in ptList)
                {
                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        if (pt.Y > max)
                            max = pt.Y;
                    }
                    else
                    {
                        if (pt.Z > max)
                            max = pt.Z;
                    }
                }
                return max;
            }
            return 0.0;
        }

        /// <summary>
        /// Mirror of MaxValFromCrossSectionIntersection that returns the smallest coordinate, again
        /// falling back to 0.0 when no intersection is reported.
        /// </summary>
        double MinValFromCrossSectionIntersection(MCrossSection TBhdCrossSection, double fZPosition, MEnumLineDirection dir)
        {
            /// CrossSections is always along the Y-axis. (may be symmetric too)
            List<MPoint> ptList = new List<MPoint>();
            List<MPanel> panelList = new List<MPanel>();
            if (IntersectionPointsFromCrossSection(TBhdCrossSection, fZPosition, dir, ref ptList, ref panelList))
            {
                double min = double.MaxValue;
                foreach (MPoint pt in ptList)
                {
                    if (dir == MEnumLineDirection.Horizontal)
                    {
                        if (pt.Y < min)
                            min = pt.Y;
                    }
                    else
                    {
                        if (pt.Z < min)
                            min = pt.Z;
                    }
                }
                return min;
            }
            return 0.0;
        }

        /// <summary>
        /// Places a bulkhead section into the plan at lengthwise position fXPosition. A vertical
        /// cut copies the bulkhead's segments, clipped to the IntPos range. A horizontal cut draws
        /// one line per distinct crossing point, plus Diafragma lines in the two-point stool case.
        /// </summary>
        internal void InsertTransverseBulkHeadCrossSectionInTankPlan(MCrossSection plan, MPanelReference PanelRef, double fXPosition, MCrossSection TBhdCrossSection, MCrossSection currentCrossSection, double IntPos1, double IntPos2, MEnumLineDirection dir)
        {

            ShipDataDS shipDataDS = Ship.ShipData.DataSet;
            MEnumReferencePoint pointOfRef = MEnumReferencePoint.Forward;
            MCrossSectionExtent Extent = (MCrossSectionExtent)TBhdCrossSection.Parent;
            foreach (ShipDataDS.CTypTransStructRow row in shipDataDS.CTypTransStruct)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    if (!row.IsmScriptIDNull() && !row.IsmReferencePointNull())
                    {
                        if (row.mScriptID == Extent.ScriptId)
                        {
                            pointOfRef = (MEnumReferencePoint)row.mReferencePoint;
                            break;
                        }
                    }
                }
            }
            // Same Aft rule as in CreateCellTankPlanExtrusion: the first panel with an MFlange
            // segment and an hVCorrug above 0.1 shifts the insertion forward by that hVCorrug.
            if (pointOfRef == MEnumReferencePoint.Aft)
            {
                double hFrameStiff = 0;
                foreach (MPanel pan in TBhdCrossSection.Panels)
                {
                    foreach (MSegment seg in pan.Segments)
                    {
                        if (seg.Level1Position == MEnumLevel1.MFlange && pan.hVCorrug > 0.1)
                        {
                            hFrameStiff = pan.hVCorrug;
                            break;
                        }
                    }
                    if (hFrameStiff > 0.1)
                        break;
                }
                fXPosition += hFrameStiff;
            }

            if (dir == MEnumLineDirection.Vertical)
            {
                List<MPanel> removeCutouts = new List<MPanel>();
                foreach (MPanel pan in TBhdCrossSection.Panels)
                {
                    if (pan.Cutouts.Count > 0)
                    {
                        removeCutouts.Add(pan);
                    }
                    MPanel retPanel = null;
                    MNode pNode = null;
                    foreach (MSegment Seg in pan.Segments)
                    {// Add Stiff, else copy (Bottom, Top, KnuckleSegs, Side )
                        // A segment is skipped when its Level1 is bottom, top or knuckle group and
                        // its Level2 is MU, or when it is a plain panel, bone, side stringer or
                        // top upper stool segment; everything else is a candidate for copying.
                        if ((Seg.Level1Position != MEnumLevel1.MBottom &&
                            Seg.Level1Position != MEnumLevel1.MTop &&
                            Seg.Level1Position != MEnumLevel1.MKnuckleGroup) ||
                            Seg.Level2Position != MEnumLevel2.MU)
                        {
                            if (Seg.Level1Position != MEnumLevel1.MPanel &&
                                Seg.Level1Position != MEnumLevel1.MBone &&
                                Seg.Level1Position != MEnumLevel1.MSideStringers &&
                                Seg.Level1Position != MEnumLevel1.MTopUpperStool)
                            {
                                // A candidate is dropped only when it lies wholly above or wholly
                                // below the cut range. Example with range 1000..5000: a segment
                                // from 5000 to 6000 is dropped, because both ends are above 4999.9
                                // and one reaches 5001. A segment from 4950 to 6000 crosses the
                                // limit and is kept for now.
                                bool bInclude = true;
                                if (IntPos1 < IntPos2)
                                {
                                    if (((Seg.StartNode.Z >= IntPos2 + 1.0 || Seg.EndNode.Z >= IntPos2 + 1.0) &&
                                        (Seg.StartNode.Z > IntPos2 - 0.1 && Seg.EndNode.Z > IntPos2 - 0.1)) ||
                                        ((Seg.StartNode.Z <= IntPos1 - 1.0 || Seg.EndNode.Z <= IntPos1 - 1.0) &&
                                        (Seg.StartNode.Z < IntPos1 + 0.1 && Seg.EndNode.Z < IntPos1 + 0.1)))
                                    {
                                        bInclude = false;
                                    }
                                }
                                else
                                {
                                    if (((Seg.StartNode.Z >= IntPos1 + 1.0 || Seg.EndNode.Z >= IntPos1 + 1.0) &&
                                        (Seg.StartNode.Z > IntPos1 - 0.1 && Seg.EndNode.Z > IntPos1 - 0.1)) ||
                                        ((Seg.StartNode.Z <= IntPos2 - 1.0 || Seg.EndNode.Z <= IntPos2 - 1.0) &&
                                        (Seg.StartNode.Z < IntPos2 + 0.1 && Seg.EndNode.Z < IntPos2 + 0.1)))
                                    {
                                        bInclude = false;
                                    }
                                }
                                if (bInclude)
                                {
                                    // The copy keeps Z, form, rotation and radius and shifts Y by
                                    // fXPosition. Only the segment returned by the second call
                                    // gets the source Level2.
                                    MSegment newSeg = AddGeneralSegment(ref retPanel, ref pNode,
                                    Seg.StartNode.Y + fXPosition,
                                    Seg.StartNode.Z,
                                    Seg.Level1Position,
                                    Seg.Form,
                                    Seg.RotationDirection,
                                    Seg.Radius);

                                    newSeg = AddGeneralSegment(ref retPanel, ref pNode,
                                                                        Seg.EndNode.Y + fXPosition,
                                                                        Seg.EndNode.Z,
                                                                        Seg.Level1Position,
                                                                        Seg.Form,
                                                                        Seg.RotationDirection,
                                                                        Seg.Radius);
                                    if (newSeg != null)
                                        newSeg.Level2Position = Seg.Level2Position;
                                }
                            }
                        }
                    }
                    // Copies whose source panel starts with a bilge or side segment are named as a
                    // general panel. Others take the frame's ScriptId followed by the source
                    // panel's ScriptId; for example, "A" and "B" give "AB".
                    if (retPanel != null)
                    {
                        MSegment firstSeg = pan.Segments[0];
                        if (firstSeg.Level1Position == MEnumLevel1.MBilge || firstSeg.Level1Position == MEnumLevel1.MSide)
                        {
                            retPanel.ScriptId = "GeneralPanel";
                            retPanel.Name = "General Panel";
                        }
                        else
                        {
                            retPanel.ScriptId = PanelRef.ScriptId + pan.ScriptId;
                            retPanel.Name = pan.Name;
                        }
                        /// Remove segments outside the contraint
                        List<MSegment> removeList = new List<MSegment>();
                        // This stricter pass removes any copied segment with an end 1 or more
                        // beyond either limit. The segment from 4950 to 6000 kept above is removed
                        // here, because 6000 is at least 5001.
                        foreach (MSegment Seg in retPanel.Segments)
                        {
                            if (IntPos1 < IntPos2)
                            {
                                if (Seg.StartNode.Z >= IntPos2 + 1.0 ||
                                    Seg.EndNode.Z >= IntPos2 + 1.0 ||
                                    Seg.StartNode.Z <= IntPos1 - 1.0 ||
                                    Seg.EndNode.Z <= IntPos1 - 1.0)
                                    removeList.Add(Seg);
                            }
                            else
                            {
                                if (Seg.StartNode.Z >= IntPos1 + 1.0 ||
                                    Seg.EndNode.Z >= IntPos1 + 1.0 ||
                                    Seg.StartNode.Z <= IntPos2 - 1.0 ||
                                    Seg.EndNode.Z <= IntPos2 - 1.0)
                                    removeList.Add(Seg);

                            }
                        }
                        // Removal runs from a separate list, so retPanel.Segments is not changed
                        // while it is being enumerated.
                        foreach (MSegment Seg in removeList)
                        {
                            MPanel parent = null;
                            plan.DeleteObject(Seg, ref parent, true);
                        }
                    }
                }

                // A source segment that starts or ends a cutout is matched, within
                // MConst.TOLERANCE, to a plan segment equal to it shifted by fXPosition. A cutout
                // with the same shift is then constructed on that plan panel.
                foreach (MPanel pan in removeCutouts)
                {
                    foreach (MCutOut cut in pan.Cutouts)
                    {
                        foreach (MSegment sg in pan.Segments)
                        {
                            if (cut.getSegmentAtStartPoint() == sg || cut.getSegmentAtEndPoint() == sg)
                            {
                                foreach (MPanel newp in plan.Panels)
                                {
                                    foreach (MSegment sg2 in newp.Segments)
                                    {
                                        if (Math.Abs(sg2.StartNode.Y - sg.StartNode.Y - fXPosition) < MConst.TOLERANCE &&
                                            Math.Abs(sg2.EndNode.Y - sg.EndNode.Y - fXPosition) < MConst.TOLERANCE &&
                                            Math.Abs(sg2.StartNode.Z - sg.StartNode.Z) < MConst.TOLERANCE &&
                                            Math.Abs(sg2.EndNode.Z - sg.EndNode.Z) < MConst.TOLERANCE
                                            )
                                        {
                                            MPoint cutoutPos = new MPoint(cut.Position.Y + fXPosition, cut.Position.Z);
                                            MPoint cutoutEndPos = new MPoint(cut.EndPoint.Y + fXPosition, cut.EndPoint.Z);
                                            MCutOut TankPlanCutOut = new MCutOut(newp, cutoutPos, cutoutEndPos);
                                        }

                                    }
                                }
                            }

                        }
                    }
                }


            }
            else
            {
                List<MPoint> ptList = new List<MPoint>();
                List<MPanel> panelList = new List<MPanel>();
                // For a horizontal cut the bulkhead is intersected at the waterplane height held
                // in plan.XPos.
                if (IntersectionPointsFromCrossSection(TBhdCrossSection, plan.XPos, dir, ref ptList, ref panelList))
                {// Remember 2 TBhd Segments can cross the same the Trans bhd. So store the intersection points At z-direction
                    // when two points are inside eachother delete one of them and create the extrusion between the rest of the 
                    // points;
                    List<double> RemainingPnts = new List<double>();
                    List<MPanel> RemainingPanels = new List<MPanel>();
                    // Points are kept in encounter order, and a point is dropped when a kept one
                    // lies strictly within 1 of it. RemainingPanels stays index-aligned with
                    // RemainingPnts.
                    for (int i = 0; i < ptList.Count; i++)
                    {
                        MPoint pt = ptList[i];
                        MPanel pan = panelList[i];
                        if (dir == MEnumLineDirection.Horizontal)
                        {
                            if (!RemainingPnts.Exists(fVal => fVal > pt.Y - 1.0 && fVal < pt.Y + 1.0))
                            {
                                RemainingPnts.Add(pt.Y);
                                RemainingPanels.Add(pan);
                            }
                        }
                        else
                        {
                            if (!RemainingPnts.Exists(fVal => fVal > pt.Z - 1.0 && fVal < pt.Z + 1.0))
                            {
                                RemainingPnts.Add(pt.Z);
                                RemainingPanels.Add(pan);
                            }
                        }
                    }
                    // Each kept point becomes a straight line at pos + fXPosition from IntPos1 to
                    // IntPos2, taking its level from the first segment of the crossing panel,
                    // which therefore must have at least one segment.
                    for (int i = 0; i < RemainingPnts.Count; i++)
                    {
                        double pos = RemainingPnts[i];
                        MPanel csPan = RemainingPanels[i];
                        MSegment csSeg = csPan.Segments[0];
                        MPanel retPanel = null;
                        MNode pNode = null;
                        MSegment newSeg = AddGeneralSegment(ref retPanel, ref pNode, pos + fXPosition, IntPos1, csSeg.Level1Position, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        newSeg = AddGeneralSegment(ref retPanel, ref pNode, pos + fXPosition, IntPos2, csSeg.Level1Position, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                        if (retPanel != null)
                        {
                            newSeg.Level2Position = csSeg.Level2Position;
                            retPanel.ScriptId = PanelRef.ScriptId + csPan.ScriptId;
                            retPanel.Name = csPan.Name;
                        }
                    }
                    if (RemainingPnts.Count == 2) // upper Stool case (Type I WT AND OTHERS.
                    {
                        // The diaphragm case applies only when both crossing panels begin with an
                        // upper-stool or side segment.
                        bool bNoDiafragmCase = true;
                        for (int i = 0; i < RemainingPnts.Count; i++)
                        {
                            double pos = RemainingPnts[i];
                            MPanel csPan = RemainingPanels[i];
                            if (csPan.Segments[0].Level1Position != MEnumLevel1.MUCStool &&
                                csPan.Segments[0].Level1Position != MEnumLevel1.MSide)
                            {
                                bNoDiafragmCase = false;
                            }
                        }
                        if (bNoDiafragmCase)
                        {
                            // Find inner bottom at Pos==0.
                            double zPosInnerBottom = 0.0;
                            MSegment segInnerBottom = new MSegment();
                            // Panels are searched at half the inner-bottom height found at breadth
                            // 0. Only panels without cutouts, lying within the cut range (±1,
                            // either order) and whose found segment has Level2 MSMid, get lines.
                            if (currentCrossSection.InnerBottomAt(0.0, ref zPosInnerBottom, ref segInnerBottom))
                            {
                                MPanel pan = null;
                                double findPos = 0.0;
                                MSegment foundSeg = null;
                                while (currentCrossSection.FindNextPanelAtHeight(0, zPosInnerBottom / 2.0, ref findPos, ref pan, ref foundSeg))
                                {
                                    if (pan.Cutouts.Count == 0)// can penetrate TankPlan whitout it :)
                                    {
                                        if ((findPos > IntPos1 - 1.0 && findPos < IntPos2 + 1.0) ||
                                            (findPos > IntPos2 - 1.0 && findPos < IntPos1 + 1.0))
                                        {
                                            if (foundSeg.Level2Position == MEnumLevel2.MSMid)
                                            {
                                                // Positions are rounded to whole units, away from
                                                // zero. Example: 3499.6 becomes 3500, and on a
                                                // symmetric section a second line is drawn at -3500;
                                                // 0.04 rounds to 0 and gives one line.
                                                double fRound = Math.Round(findPos, 0, MidpointRounding.AwayFromZero);
                                                double fval = 0.0;
                                                int nVal = 1;
                                                if (fRound < -0.1 || fRound > 0.1)
                                                {
                                                    if (currentCrossSection.IsSymmetric)
                                                    {
                                                        nVal = 2;
                                                        fval = fRound * -1;
                                                    }

                                                }
                                                findPos = fRound;
                                                for (int i = 0; i < nVal; i++)
                                                {
                                                    if (i > 0)
                                                        findPos = fval;
                                                    // Each diaphragm line runs lengthwise between the
                                                    // two stool crossing points, shifted by fXPosition,
                                                    // at the found breadth, with level MCentrLongBhd.
                                                    double start = RemainingPnts[0];
                                                    double end = RemainingPnts[1];
                                                    MPanel retPanel = null;
                                                    MNode pNode = null;
                                                    AddGeneralSegment(ref retPanel, ref pNode, start + fXPosition, findPos, MEnumLevel1.MCentrLongBhd, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                                                    AddGeneralSegment(ref retPanel, ref pNode, end + fXPosition, findPos, MEnumLevel1.MCentrLongBhd, MEnumForm.Straight, MEnumRotationDirection.NoRotation, 0.0);
                                                    double dBhdDist = Math.Floor(findPos);
                                                    if (retPanel != null)
                                                        retPanel.Name = "Diafragma";
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }


        }
        #endregion
    }
}
