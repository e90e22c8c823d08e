/*
 * Reconciles the stored 2D compartment data with the current cross-section model, obtains the
 * vessel hull geometry, and builds the sorted list of transverse bulkhead positions for a cell.
 * The reconciliation walks every model compartment and cell, sets its mirror and symmetry flags,
 * widens its bounding box, and looks up the saved 2D cell that matches its panels. 2D compartments
 * that turn out to be split across, or shared by, model compartments are collected and then
 * deleted. Their cells, the cells that depend on them, the cells' 3D rows and panels, and any
 * compartments without user data that use those cells are deleted too. The bulkhead step fills the
 * shared _posList, either from saved bulkhead references or from ship data between _startX and
 * _endX, and adds start and end positions when they are missing.
 */
using System;
using System.IO;
using System.Diagnostics ;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel ;
using GALDALOR.Nauticus.Hull.CsisModel.Commands ;
using GALDALOR.Nauticus.Hull.Basis ;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry ;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.CrossSection 
{
	public partial class CreateCompartments : GeometryBase
	{
        /// <summary>
        /// Returns false when there is no cross-section, no current extent, or an exception is
        /// raised, and true otherwise. list collects every 2D compartment row met so far. LongList
        /// collects the 2D compartments that cannot be kept: one that two model compartments map
        /// to, or one of several that a single model compartment maps to.
        /// </summary>
        private bool Check2DCompartmentsChange()
        {
          try
          {
            if (CrossSection == null)
              return false;

            MCrossSectionExtent csExtent = CsComponent.Commands.CurrentCrossSectionExtent;
            if ( csExtent == null )
              return false;

            List<CompAndLoadsDS.CComp2DRow> list = new List<CompAndLoadsDS.CComp2DRow> ();
            List<GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CComp2DRow> LongList = new List<GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CComp2DRow>();
            foreach (MCompartment cmp in CrossSection.Compartments) 
            {
              GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CComp2DRow transRow = null;
              GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CComp2DRow longRow = null;
              // Every compartment starts as a mirror object when the cross-section is symmetric. A
              // cell found to be symmetric below turns it into a symmetric compartment instead.
              cmp.IsMirrorObject = CrossSection.IsSymmetric;
              cmp.SymmetricCompartment = false;
              for ( int j=0; j<cmp.Cells.Count; j++  )
              {
                MCell cell = cmp.Cells[j];
                if (cmp.IsMirrorObject == true)
                {
                  bool SymmetricCompartment = false;
                  if (cell.IsSymmetric == true) //Cells can be marked as symmetric due to input scripts giving points with negative y values (CPAN with SIDE=-1...). Also applies to compartments with cells marked as symmetric
                    SymmetricCompartment = true;
                  else //Need to check cutouts as well. If no other reason the cell might also be set as symmetric.
                  {
                    foreach (MSegment seg in cell.Segments)
                    {
                      if (seg.Panel.Cutouts.Count > 0)
                      {
                        // Both end nodes must lie within 1.0 of Y = 0. Only a segment that
                        // CutOutOnSegment confirms carries a cutout marks the compartment.
                        if ((Math.Abs(seg.StartNode.Y) < 1.0) && (Math.Abs(seg.EndNode.Y) < 1.0)) //Cutout segments on the ship axis gets along twice the length, so this seg will count as a symmetric seg...
                        {
                          if (seg.Panel.CutOutOnSegment(seg))
                          {
                            SymmetricCompartment = true;
                            break;
                          }
                        }
                      }
                    }
                  }
                  // Clearing IsMirrorObject also stops the symmetry test from running for the
                  // remaining cells of this compartment.
                  if (SymmetricCompartment == true)
                  {
                    cmp.SymmetricCompartment = true;
                    cmp.IsMirrorObject = false;
                  }
                }
                // The compartment box is only widened, never reset, so it keeps any extent it
                // already had. Example: cell U 2..5 and compartment U 0..4 give 0..5.
                BoundingBox bbox = new BoundingBox ();
                cell.GetBoundingBox ( ref bbox ) ;
                BoundingBox cmpBBI = cmp.Bounding ;
                if ( cmpBBI == null )
                  cmpBBI = new BoundingBox ();
                if ( bbox.MaxU > cmpBBI.MaxU )
                  cmpBBI.MaxU = bbox.MaxU ;
                if ( bbox.MaxV > cmpBBI.MaxV )
                  cmpBBI.MaxV = bbox.MaxV ;
                if ( bbox.MinU < cmpBBI.MinU )
                  cmpBBI.MinU = bbox.MinU ;
                if ( bbox.MinV < cmpBBI.MinV )
                  cmpBBI.MinV = bbox.MinV ;
                cmp.Bounding = cmpBBI ;
              }

              // Second pass over the cells: each cell is matched to its saved 2D cell row through
              // references to its distinct panels.
              for ( int j=0; j<cmp.Cells.Count; j++  )
              {
                MCell cell = cmp.Cells[j];
                List<MPanelReference> panelRefs = new List<MPanelReference> ();
                List<MPanel> panels = new List<MPanel> ();
                bool inCutout = false ;
                // On a symmetric section, a cell that is not itself symmetric is also looked up in
                // reverse (the true flag at the second lookup). This covers its counterpart on the
                // other side.
                if ( CrossSection.IsSymmetric && !cell.IsSymmetric )
                  inCutout = true;

          			  cell.AllowStoolsAndCorrugations();   // make it possible to modify stools and corrugations in 2d
                foreach ( MSegment seg in cell.Segments )
                {
                    string segName = seg.Name ;
                    MPanel panel = seg.Panel ;
                    // Only the first segment of each panel decides the side. That side is left
                    // when the cell is the segment's left cell, otherwise right.
                    if ( !panels.Contains( panel ) )
                    {
                        panels.Add ( panel ) ;
                        MPanelReference panelRef = new MPanelReference () ;
                        panelRef.Panel = panel;
                        if ( seg.LeftCell == cell )
                            panelRef.Side = MEnumSegmentSide.MLeft;
                        else
                            panelRef.Side = MEnumSegmentSide.MRight;
                        panelRef.ScriptId = panel.ScriptId;
                        panelRef.Name = panel.Name ;
                        panelRefs.Add ( panelRef );
                    }
                }


                // The warning flag is shared by both lookups, so a bounding-box warning raised by
                // the first lookup is not repeated by the reverse one.
                bool BBoxWarningGiven = false ;
                CompAndLoadsDS.CCell2DRow r2Drow = GetCSCellByPanelRef(panelRefs, Axis.L.ToString(), csExtent, false, ref BBoxWarningGiven) ;
                CompAndLoadsDS.CCell2DRow reverseR2Drow = null;
                if (inCutout) reverseR2Drow = GetCSCellByPanelRef(panelRefs, Axis.L.ToString(), csExtent, true, ref BBoxWarningGiven) ;
                if ( r2Drow != null && r2Drow.CComp2DRow != null )
                {
                  // transRow holds the first 2D compartment found for this model compartment. If
                  // an earlier compartment already added it to list, two model compartments share
                  // it, so it goes to LongList.
                  if ( transRow == null )
                  {
                    transRow = r2Drow.CComp2DRow ;
                    if ( !list.Contains ( transRow ) )
                        list.Add ( transRow ) ;
                    else
                    {
                        if ( !LongList.Contains ( transRow ) )
                            LongList.Add ( transRow ) ;
                    }
                  }
                  else
                  {
                    // A later cell mapping to a different 2D compartment means this model
                    // compartment spans several of them, so both are discarded.
                    if ( transRow != r2Drow.CComp2DRow )
                    {
                        if ( !LongList.Contains ( transRow ) )
                            LongList.Add ( transRow ) ;
                        if ( !LongList.Contains ( r2Drow.CComp2DRow ) )
                            LongList.Add ( r2Drow.CComp2DRow ) ;
                    }
                    if ( !list.Contains ( r2Drow.CComp2DRow ) )
                        list.Add ( r2Drow.CComp2DRow ) ;
                  }
                }
                if ( reverseR2Drow != null && reverseR2Drow.CComp2DRow != null )
                {
                  if (r2Drow == null || reverseR2Drow.CComp2DRow != r2Drow.CComp2DRow) //Note, reverseR2Drow.CComp2DRow might be the same as r2Drow.CComp2DRow
                  {
                    // A symmetric compartment cannot keep its saved 2D data on either side. The
                    // reverse and normal rows therefore both go to LongList.
                    if (cmp.SymmetricCompartment == true)
                    {
                      //The reverse cell should be added to both lists (if not already in them).
                      if (!list.Contains(reverseR2Drow.CComp2DRow))
                        list.Add(reverseR2Drow.CComp2DRow);
                      if (!LongList.Contains(reverseR2Drow.CComp2DRow))
                        LongList.Add(reverseR2Drow.CComp2DRow);
                      //The normal cell must also be added to both lists (in case its CComp2D is not the same as the reverseR2Drow.CComp2DRow).
                      if ( r2Drow != null && r2Drow.CComp2DRow != null && !list.Contains ( r2Drow.CComp2DRow ) )
                          list.Add ( r2Drow.CComp2DRow ) ;
                      if ( r2Drow != null && r2Drow.CComp2DRow != null && !LongList.Contains ( r2Drow.CComp2DRow ) )
                          LongList.Add ( r2Drow.CComp2DRow ) ;
                    }
                    else
                    {
                      // longRow tracks the reverse-side 2D compartment the same way transRow
                      // tracks the normal side. A second, different one marks both for removal.
                      if (longRow == null) 
                      {
                        longRow = reverseR2Drow.CComp2DRow;
                        if (!list.Contains(longRow))
                          list.Add(longRow);
                        else if (!LongList.Contains(longRow))
                          LongList.Add(longRow);
                      }
                      else
                      {
                        if ( longRow != reverseR2Drow.CComp2DRow )
                        {
                          if (!LongList.Contains(longRow))
                            LongList.Add(longRow);
                          if (!LongList.Contains(reverseR2Drow.CComp2DRow))
                            LongList.Add(reverseR2Drow.CComp2DRow);
                        }
                        if ( !list.Contains ( reverseR2Drow.CComp2DRow ) )
                            list.Add ( reverseR2Drow.CComp2DRow ) ;
                      }
                    }
                  }
                  else if ( cmp.IsMirrorObject ) //The above if else means that the cells have the same comp, but the comp might be set as symmetric. The following looks for that....
                  {
                    if ( !list.Contains ( r2Drow.CComp2DRow ) )
                        list.Add ( r2Drow.CComp2DRow ) ;
                    if ( !LongList.Contains ( r2Drow.CComp2DRow ) )
                        LongList.Add ( r2Drow.CComp2DRow ) ;
                  }
                } 
              }
            }

            // Removelist gathers 2D cell rows to delete. It is filled by the cascade below and by
            // the final clean-up pass, and is deleted last.
            CompAndLoadsDS.CCell2DDataTable cell2dtable = _CompartmentsDS.CCell2D;
            ArrayList Removelist = new ArrayList();
            if (LongList.Count > 0)
            {
              CompAndLoadsDS.CCellDataTable cellTable = _CompartmentsDS.CCell;
              CompAndLoadsDS.CPanelDataTable panelTable = null;
              panelTable = _CompartmentsDS.CPanel;

              ArrayList cells = new ArrayList();
              ArrayList CCells = new ArrayList();
              ArrayList CompRows = new ArrayList();
              ArrayList RemovePanels = new ArrayList();
              ArrayList Longcells = new ArrayList();
              ArrayList LongCompRows = new ArrayList();
              // Every live 2D cell of each discarded 2D compartment is marked, and its id goes
              // into Longcells for the dependency scans that follow.
              foreach (CompAndLoadsDS.CComp2DRow row in LongList)
              {
                foreach (CompAndLoadsDS.CCell2DRow cell2drow in cell2dtable)
                {
                  if (cell2drow.RowState == DataRowState.Deleted) continue;
                  if (cell2drow.RowState == DataRowState.Detached) continue;
                  if (cell2drow.CComp2D_Id == row.CComp2D_Id)
                  {
                      Removelist.Add(cell2drow);
                      Longcells.Add(cell2drow.CCell2D_Id);
                  }
                }
                LongCompRows.Add(row);
              }

              // Cells lying inside a removed cell are marked as well. Longcells grows during the
              // pass, so a row can also be caught through a cell marked earlier in this same pass.
              foreach (CompAndLoadsDS.CCell2DRow cell2drow in cell2dtable)
              {
                if (cell2drow.RowState == DataRowState.Deleted) continue;
                if (cell2drow.RowState == DataRowState.Detached) continue;
                if (Longcells.Contains(cell2drow.CCell2D_Id)) continue;
                if (!cell2drow.IsCInsideLongCell2D_IdNull())
                {
                  if ((cell2drow.CInsideLongCell2D_Id > 0) && (Longcells.Contains(cell2drow.CInsideLongCell2D_Id)))
                  {
                    Removelist.Add(cell2drow);
                    Longcells.Add(cell2drow.CCell2D_Id);
                  }
                }
              }
              foreach (CompAndLoadsDS.CCell2DRow cell2drow in cell2dtable)
              {
                if (cell2drow.RowState == DataRowState.Deleted) continue;
                if (cell2drow.RowState == DataRowState.Detached) continue;
                if (Longcells.Contains(cell2drow.CCell2D_Id)) continue;
                // Plan cells that point at a removed cell are marked. Cells with no 2D compartment
                // (id <= -1) and no inside-long link are marked as orphans.
                if (!cell2drow.IsCPlanCell2D_IdNull() && cell2drow.CPlanCell2D_Id > -1 && Longcells.Contains(cell2drow.CPlanCell2D_Id))
                {
                  Removelist.Add(cell2drow);
                  Longcells.Add(cell2drow.CCell2D_Id);
                }
                else if (cell2drow.CComp2D_Id <= -1 && cell2drow.IsCInsideLongCell2D_IdNull())
                {
                  Removelist.Add(cell2drow);
                  Longcells.Add(cell2drow.CCell2D_Id);
                }
              }
              // 3D cell rows linked to removed 2D cells are collected. Their ids are kept in
              // CCells so that panels can be matched by CCell_Id.
              foreach ( CompAndLoadsDS.CCellRow cellrow in cellTable.Rows )
              {
                if (cellrow.RowState == DataRowState.Deleted) continue;
                if (cellrow.RowState == DataRowState.Detached) continue;
                if (cellrow.IsCCell2D_IdNull() ) continue ;
                if ( Longcells.Contains ( cellrow.CCell2D_Id) )
                {
                  cells.Add ( cellrow );
                  CCells.Add ( cellrow.CCell_Id ) ;
                }
              }
              foreach ( CompAndLoadsDS.CPanelRow panelrow in panelTable.Rows )
              {
                if (panelrow.RowState == DataRowState.Deleted) continue;
                if (panelrow.RowState == DataRowState.Detached) continue;
                if ( panelrow.CCell_Id > 0 )
                {
                  if ( CCells.Contains ( panelrow.CCell_Id ) )
                  {
                    RemovePanels.Add ( panelrow ) ;
                  }
                }
              }
              // Panels not already collected are checked a second time through their CCell2D_Id.
              // This catches panels tied directly to a removed 2D cell.
              foreach ( CompAndLoadsDS.CPanelRow panelrow in panelTable.Rows )
              {
                if (panelrow.RowState == DataRowState.Deleted) continue;
                if (panelrow.RowState == DataRowState.Detached) continue;
                if ( RemovePanels.Contains ( panelrow ) )
                    continue;
                if ( panelrow.CCell2D_Id > 0 )
                {
                  if ( Longcells.Contains ( panelrow.CCell2D_Id ) )
                  {
                    RemovePanels.Add ( panelrow ) ;
                  }
                }
              }
              // A compartment that owns any removed cell is deleted through CompartmentsDSF,
              // unless HasUserData reports user data for it.
              foreach ( CompAndLoadsDS.CCompartment comprow in _CompartmentsDS.CCompartmentTable.Rows )
              {
                if (comprow.RowState == DataRowState.Deleted) continue;
                if (comprow.RowState == DataRowState.Detached) continue;
                if ( CompartmentsDSF.HasUserData(comprow) )
                    continue;
                foreach ( CompAndLoadsDS.CCellRow cellrow in cells )
                {
                  if ( cellrow.CCompartment_Id == comprow.CCompartment_Id )
                  {
                    CompRows.Add ( comprow ) ;
                    break ;
                  }
                }
              }
              // Rows are collected first and deleted only afterwards, so each scan above runs over
              // rows whose state does not change mid-scan. Deletion goes panels, cells,
              // compartments, then 2D compartments.
              for ( int i=0; i<RemovePanels.Count; i++ )
              {
                CompAndLoadsDS.CPanelRow panel = (CompAndLoadsDS.CPanelRow) RemovePanels[i];
                panel.Delete();
              }
              for ( int i=0; i<cells.Count; i++ )
              {
                CompAndLoadsDS.CCellRow cell = (CompAndLoadsDS.CCellRow) cells[i];
                cell.Delete();
              }
              for ( int i=0; i<CompRows.Count; i++ )
              {
                  CompAndLoadsDS.CCompartment comp =(CompAndLoadsDS.CCompartment ) CompRows[i];
                  CompartmentsDSF.DeleteCompartment(_CompartmentsDS, comp);
              }
              for ( int i=0; i<LongCompRows.Count; i++ )
              {
                CompAndLoadsDS.CComp2DRow comp2drow = (CompAndLoadsDS.CComp2DRow) LongCompRows[i];
                comp2drow.Delete() ;
              }

            }
            // This runs even when nothing was discarded. Null link ids are normalised to -1, and
            // 2D cells with no compartment and no inside-long link are scheduled for removal.
            foreach ( CompAndLoadsDS.CCell2DRow cell2drow in cell2dtable )
            {
                if (cell2drow.RowState == DataRowState.Deleted) continue;
                if (cell2drow.RowState == DataRowState.Detached) continue;
                if ( Removelist.Contains ( cell2drow ) )
                    continue ;
                if ( cell2drow.IsCInsideLongCell2D_IdNull() )
                {
                    if ( cell2drow.CComp2D_Id <= -1 )
                        Removelist.Add ( cell2drow ) ;
                    // The -1 is written after the orphan test, so the test relies on the column
                    // having been null.
                    cell2drow.CInsideLongCell2D_Id = -1 ;
                }
                if ( cell2drow.IsCPlanCell2D_IdNull() )
                    cell2drow.CPlanCell2D_Id = -1 ;
            }
            // 2D cell rows are deleted last. This covers both the cascade and the orphans found
            // just above.
            for ( int i=0; i<Removelist.Count; i++ )
            {
                CompAndLoadsDS.CCell2DRow cell2drow = (CompAndLoadsDS.CCell2DRow) Removelist[i];
                cell2drow.Delete() ;
            }
          }
          catch (Exception e)
          {
            // The error is shown to the user and false returned. This method does not undo
            // deletions already made before the failure.
            MessageBox.Show(e.Message, "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
            return false;
          }
          return true ;
        }
        /// <summary>
        /// Reuses the geometry already held on the commands object. Otherwise it builds one and
        /// stores it there, so later calls skip the file read.
        /// </summary>
        private bool GetVesselGeometry()
        {
          try
          {
            if (CsComponent.Commands.CurrentVesselGeometry != null)
            {
                return (true) ;
            }
            CsComponent.Commands.CurrentVesselGeometry = GetVesselGeometry(CsComponent, Ship);
          }
          catch (Exception e)
          {
            MessageBox.Show(e.Message, "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
            return false;
          }
          return true;
        }
        /// <summary>
        /// Lbp, depth and breadth must all be non-zero, and each zero value raises its own
        /// ApplicationException naming the missing dimension.
        /// </summary>
        public static VesselGeometry GetVesselGeometry(CrossSectionComponent CsComponent, CsisShip Ship)
        {
          double LBP = Ship.ShipData.GetDouble(AttrShip.IDAD_SHIP_LBP);
          double Depth = Ship.ShipData.GetDouble(AttrShip.IDAD_SHIP_D);
          double Breadth = Ship.ShipData.GetDouble(AttrShip.IDAD_SHIP_B);
          if (LBP == 0)
            throw new ApplicationException("Missing ship main dimension. Length between perpendiculars (Lbp) is not defined.");
          if (Depth == 0)
            throw new ApplicationException("Missing ship main dimension. Depth moulded (D) is not defined.");
          if (Breadth == 0)
            throw new ApplicationException("Missing ship main dimension. Breadth moulded (B) is not defined.");

          // The hull geometry read here is returned only when a current geometry already exists.
          // When none exists it is replaced by the scaled profile file or, if that file is absent,
          // a dummy ship. The instance wrapper always takes the replacement path, because it only
          // calls this when no geometry is cached.
          VesselGeometry geom = VesselGeometry.ReadHullGeometry(Ship.VesselID, LBP, Breadth, Depth);
          if (CsComponent.Commands.CurrentVesselGeometry == null)
          {
            string fileName = SelectShipProfile(Ship);
            if (File.Exists(fileName))
            {
              geom = VesselGeometry.ReadXML(fileName);
              // The profile is scaled to the ship's own Lbp, breadth and depth.
              geom.Scale(LBP, Breadth, Depth);
            }
            else
            {
                geom = VesselGeometry.MakeDummyShip(LBP, Breadth, Depth);
            }
          }
          return geom;
        }

        /// <summary>
        /// A VesselGeometry.xml in the vessel's own directory wins. Otherwise the tanker profile
        /// from the GeometryLib folder under the install directory is used, falling back to a fixed
        /// absolute folder when that one is absent. The returned path is not guaranteed to exist,
        /// so the caller tests File.Exists.
        /// </summary>
        public static string SelectShipProfile(CsisShip ship)
        {
          string fileName = UserDefinedShipProfile(ship.VesselID);
          if (File.Exists(fileName)) return fileName;
          string libDir = Path.Combine(HullPath.InstallDir(), @"GeometryLib");
          if (!Directory.Exists(libDir))
          {
            if (Directory.Exists(@"C:\Sofa\Common\NetBin\Debug\GeometryLib"))
              libDir = @"C:\Sofa\Common\NetBin\Debug\GeometryLib";
          }
          return Path.Combine(libDir, @"VesselGeometry_Tanker.xml");
        }
        /// <summary>
        /// Builds the path of the vessel-specific profile in the directory HullPath.CsisDir gives
        /// for that vessel id.
        /// </summary>
        protected static string UserDefinedShipProfile(string vesselID)
        {
        	return Path.Combine(HullPath.CsisDir(vesselID), @"VesselGeometry.xml");
        }        
        /// <summary>
        /// Clears and refills the shared _posList with this cell's transverse bulkhead positions,
        /// then returns the matching saved 2D cell row, or null when none matches. With a saved
        /// row, positions come from its bulkhead references; without one, they come from the ship's
        /// bulkhead table between _startX and _endX.
        /// </summary>
        private CompAndLoadsDS.CCell2DRow SetupTrvBhdPositionsFromCSIS(MCell cell, List<MPanelReference> cellPanelRefs)
        {
          MCrossSectionExtent csextent = CsComponent.Commands.CurrentCrossSectionExtent;
          bool BBoxWarningGiven = false ;
          CompAndLoadsDS.CCell2DRow cell2drow = GetCSCellByPanelRef(cellPanelRefs, cell.CellPlane, csextent, false, ref BBoxWarningGiven);

          _posList.Clear();
          // allowCorrs is only used on the saved-reference path to decide whether an entry may be
          // a corrugation.
          bool allowCorrs = cell.AllowStoolsAndCorrugations() ;

          if (cell2drow != null)
          {
            int tmp = cell2drow.CCell2D_Id;
            string scriptid = tmp.ToString();
            // The cell's ScriptId becomes the 2D cell id as text. The same text is used in the
            // Select filter on the bulkhead reference table.
            cell.ScriptId = scriptid ;
            //This gets all CTrvBhdRef associated with cell2D. It happens that there are more than one.
            //We check further and save the positions, making trvbhdref distinct.

            CompAndLoadsDS.CTrvBhdRefRow[] trvbhdrefrows = (CompAndLoadsDS.CTrvBhdRefRow[]) _CompartmentsDS.CTrvBhdRef.Select("CCell2D_Id=" + scriptid);
            // Positions are only gathered when more than one reference exists. With a saved row
            // and zero or one reference, _posList stays empty.
            if ( trvbhdrefrows.Length > 1 )
            {
              //We remove duplicate trvbhdref.
              foreach (CompAndLoadsDS.CTrvBhdRefRow trvbhdref in trvbhdrefrows)
              {
                // A reference without a bulkhead script id aborts the whole step. This check runs
                // before deleted rows are skipped.
                if (trvbhdref.IsTrvBhd_ScriptIdNull())
                  throw (new MelvenixException("Error in saved compartment data, please regenerate compartments! ", null, null, MessageType.Error));
                if (trvbhdref.RowState == DataRowState.Deleted) continue;
                if (trvbhdref.RowState == DataRowState.Detached) continue;     
                
                foreach ( ShipDataDS.CTransBulkPositionsRow trvBhdRow in _ShipDS.CTransBulkPositions )
                {
                  if (trvBhdRow.RowState == DataRowState.Deleted) continue;
                  if (trvBhdRow.RowState == DataRowState.Detached) continue;
                  if (!trvBhdRow.IsmPosNull() && trvBhdRow.mPos != "")
                  {
                    //We check if null or empty and if point to correct transbulk by scriptid;
                    if (!trvBhdRow.IsmScriptIDNull() && trvBhdRow.mScriptID != "")
                    {
                      if (trvbhdref.TrvBhd_ScriptId == trvBhdRow.mScriptID)     
                      //We get all positions . important to not be duplicate.
                      {
                        // A reference to a bulkhead already in _posList is deleted from the data
                        // set, and the search moves on to the next reference.
                        if ( _posList.Exists( delegate(CTrvBhdPosEntry Val) { return Val.scriptId == trvBhdRow.mScriptID ; } ) )
                        {
                          trvbhdref.Delete();
                          break;
                        }
                        double trvpos = _csisbase.PosOfFrameNo(trvBhdRow.mPos);
                        // An entry is a corrugation only when the bulkhead has a non-empty
                        // transverse-structure type and the cell allows stools and corrugations.
                        if (!trvBhdRow.IsmTypTransStructNull() && trvBhdRow.mTypTransStruct.Length > 0)
                        {
                          if (allowCorrs)
                                _posList.Add( new CTrvBhdPosEntry( trvpos, trvBhdRow.mScriptID, true ) );
                          else
                                _posList.Add( new CTrvBhdPosEntry( trvpos, trvBhdRow.mScriptID, false ) );
                        }
                        else
                          _posList.Add ( new CTrvBhdPosEntry ( trvpos, trvBhdRow.mScriptID, false ) );
                        // Only the first ship bulkhead with a matching script id is used for each
                        // reference.
                        break;
                      }
                    }
                  } //Endif (!trvBhdRow.IsmPosNull() && trvBhdRow.mPos != "")
                }
              } // foreach trvbhdref
            }

          }
          else
          {
            // These flags record whether a bulkhead sits at the extent's start or end. Missing
            // ones are created below.
            bool foundStartBhd = false ;
            bool foundEndBhd = false ;
            for ( int i=0; i<_ShipDS.CTransBulkPositions.Count; i++ )
            {
              ShipDataDS.CTransBulkPositionsRow trvBhdRow = _ShipDS.CTransBulkPositions[i] ;

              if ( trvBhdRow == null ||  trvBhdRow.RowState == DataRowState.Detached) continue;
              if (trvBhdRow.RowState == DataRowState.Deleted) continue;
              if ( trvBhdRow.IsmPosNull() || trvBhdRow.mPos == "" ) 
                continue ;
              double trvpos = _csisbase.PosOfFrameNo(trvBhdRow.mPos);
              // Bulkheads within 1 of either end count as inside the extent. Example: with _startX
              // = 10 and _endX = 30, position 9.5 counts and is at the start (below 11), 29.2 is
              // at the end (above 29), and 20 is interior.
              if ( trvpos > _startX - 1 && trvpos < _endX + 1 )
              {
                bool atCSpos = false ;
                if ( trvpos < _startX + 1 )
                {
                  foundStartBhd = true ;
                  atCSpos = true ;
                }
                if ( trvpos > _endX - 1 )
                {
                  foundEndBhd = true ;
                  atCSpos = true ;
                }

                if ( atCSpos || !trvBhdRow.mIsEndBhd ) // End docking (=mIsEndBhd) cannot really be used, as it is typically the same as midship, so do include it if it is at the same position as cross-section.
                {
                  string scriptid = "" ;
                  // A bulkhead without a script id gets one made from its name, with spaces turned
                  // into underscores, plus its row index. The id is written back to the row.
                  // Example: name "Bhd A" at index 3 gives "Bhd_A3".
                  if ( trvBhdRow.IsmScriptIDNull() || trvBhdRow.mScriptID == "" )
                  {
                    scriptid = trvBhdRow.mName ;
                    scriptid = scriptid.Replace ( " ", "_" ) ;
                    scriptid += i.ToString () ;
                    trvBhdRow.mScriptID = scriptid ;
                  }
                  else
                  {
                    scriptid = trvBhdRow.mScriptID ;
                  }
                  bool corrugation = false ;
                  // Unlike the saved-reference path, any non-empty structure type marks a
                  // corrugation here, whatever the cell allows.
                  if ( !trvBhdRow.IsmTypTransStructNull() && trvBhdRow.mTypTransStruct != "" )
                    corrugation = true ;
                  _posList.Add ( new CTrvBhdPosEntry ( trvpos, scriptid, corrugation ) ) ;
                }
              }
            }
            // A missing end gets a new bulkhead row at the extent's from or to frame. Its list
            // entry uses _startX or _endX directly, and its script id is recorded on the
            // cross-section position row for this extent.
            if ( !foundStartBhd || !foundEndBhd )
            {
              // Single quotes are doubled so the script id can sit inside the quoted literal of
              // the DataTable.Select filter.
              string filterScriptId = ( csextent.ScriptId ?? "" ).Replace ( "'", "''" ) ;
              ShipDataDS.CCrossSectPositionsRow[] rows = (ShipDataDS.CCrossSectPositionsRow[])_ShipDS.CCrossSectPositions.Select("mScriptId = '"+filterScriptId+"'") ;

              if ( !foundStartBhd )
              {
                string name = csextent.Name + " Start" ;
                string scriptid = csextent.ScriptId + "_StartPos" ;
                ShipDataDS.CTransBulkPositionsRow posRow = _ShipDS.CTransBulkPositions.NewCTransBulkPositionsRow ( ) ;
                posRow.mName = name ;
                posRow.mScriptID = scriptid ;
                posRow.mPos = csextent.Extent.FromFrameNo ;
                _ShipDS.CTransBulkPositions.AddCTransBulkPositionsRow ( posRow ) ;
                _posList.Add ( new CTrvBhdPosEntry ( _startX, scriptid, false ) ) ;
                // The new start id is stored on the first cross-section position row whose script
                // id matches the extent.
                rows[0].mPosStart = scriptid ;
              }
              if ( !foundEndBhd )
              {
                string name = csextent.Name + " End" ;
                string scriptid = csextent.ScriptId + "_EndPos" ;
                ShipDataDS.CTransBulkPositionsRow posRow = _ShipDS.CTransBulkPositions.NewCTransBulkPositionsRow ( ) ;
                posRow.mName = name ;
                posRow.mScriptID = scriptid ;
                posRow.mPos = csextent.Extent.ToFrameNo ;
                _ShipDS.CTransBulkPositions.AddCTransBulkPositionsRow ( posRow ) ;
                _posList.Add ( new CTrvBhdPosEntry ( _endX, scriptid, false ) ) ;
                rows[0].mPosEnd = scriptid ;
              }
            }
          }

          // Entries are ordered with CompareTrvBhdPositions before the list is used. An empty list
          // is left as it is.
          if ( _posList.Count > 0 )
            _posList.Sort( CompareTrvBhdPositions);

          return cell2drow;
        }


    }
}
