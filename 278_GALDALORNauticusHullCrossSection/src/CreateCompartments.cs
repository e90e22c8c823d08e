/*
 * Builds 2D compartments on cross sections and then 3D compartments for each cross-section extent,
 * working through the current extent and current section held by CsComponent.Commands, which the
 * methods set before each call and restore afterwards. In Nauticus Hull runs, Execute takes the
 * prismatic path: it builds 2D compartments on every section, then runs a checked pipeline on each
 * extent's first section. That pipeline reads the extent's start and end X from the ship data set,
 * builds compartments on transverse bulkheads inside that range, validates them, extrudes cells
 * and generates plan levels and tank plans. Afterwards, compartments joined across extents are
 * added to every extent they overlap, and 2D compartments are linked to 3D ones through mapping
 * points. Other run types only rebuild cells from NEO on every section.
 */
#pragma warning disable CS8625
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class CreateCompartments : GeometryBase
    {
      
        /// <summary>
        /// Same text as the mName filter in UpdatePointInTankMapping, which writes the literal out
        /// rather than using this constant.
        /// </summary>
        public const string PIT_NAME = "Mapping point";
        MList<MCell>                    _cells;             
        MList<MCell>                    _shearFlow_cells;
        MEnumBitMapRC                 _tool;
        int                            _dCurrCell;
        /// <summary>
        /// Only written here, through the TankplanComp setter; Execute resets it to false before
        /// each NEO cell rebuild.
        /// </summary>
        bool _tankplanComp = false;
        /// <summary>
        /// X range of the current extent, filled by GetCrossSectionStartAndEnd; both are reset to 0
        /// at the start of each lookup, so they stay 0 when no matching row is found.
        /// </summary>
        double _startX = 0;
        double _endX   = 0;
        /// <summary>
        /// Created at the start of each prismatic run and used to turn frame and bulkhead position
        /// strings into X values, so the 3D steps need that run to have set it first.
        /// </summary>
        CsisCmdBase _csisbase;
        ShipDataDS _ShipDS;
        CompAndLoadsDS _CompartmentsDS;
        /// <summary>
        /// The CCrossSectPositions row whose start and end set _startX and _endX for the extent
        /// being processed.
        /// </summary>
        ShipDataDS.CCrossSectPositionsRow _currentCSISCrossSection;
        bool _planLevelsUpdated = false;

        public bool TankplanComp
        {
            set { _tankplanComp = value; }
        }

        public MList<MCell> Cells
        {
            get { return _cells; }
            set { _cells = value; }
        }

        public override string ToString()
        {
            return ("Create Compartments");
        }

        public override bool Execute()
        {
            // Stays true unless CreateCSCellsFromNEO throws on some section; the first exception
            // stops the remaining sections.
            bool ret = true;

            // Nauticus Hull runs return straight from the prismatic builder; every other run type
            // only rebuilds cells from NEO on every section of every extent.
            if (Misc.ProjectRunningType == EnumMiscProjectRunningType.NauticusHull)
                return CreateCompartmentsNauticusHullPrismatic();
            else
            {       
                try
                {
                    foreach (MCrossSectionExtent csEx in CsComponent.CrossSectionExtents)
                        foreach (MCrossSection cs in csEx.CrossSections)
                        {
                            CsComponent.Commands.CurrentCrossSection = cs;
                            TankplanComp = false;                            
                            CreateCSCellsFromNEO();
                        }
                }
                catch
                {
                    ret = false;
                }
                
            }

            return ret;
        }

        private bool CreateCompartmentsNauticusHullPrismatic()
        {
            // The caller's current extent and section are saved so they can be put back after the
            // loops, which move both for every extent.
            MCrossSectionExtent csecExt = CsComponent.Commands.CurrentCrossSectionExtent;
            MCrossSection cs = CsComponent.Commands.CurrentCrossSection;

            bool ret = true;
            
            try
            {
                _csisbase = new CsisCmdBase();
                _csisbase.Ship = Ship;
                _ShipDS = Ship.ShipData.DataSet;
                _CompartmentsDS = Ship.CompAndLoads.DataSet;
            
                foreach (MCrossSectionExtent currCsecEx in CsComponent.CrossSectionExtents)
                {
                    CsComponent.Commands.CurrentCrossSectionExtent = currCsecEx;

                    if (currCsecEx.CrossSections.Count > 0)
                    {
                        // The first section of an extent is the reference. If it fails, ret
                        // becomes false and the extent's other sections are skipped. Because ret
                        // is also part of the later loop condition, any later extent then builds
                        // only its first section.
                        CsComponent.Commands.CurrentCrossSection = currCsecEx.CrossSections[0];
                        if (!CreateCSCompartments())
                        {
                            ret = false;
                            continue;
                        }

                        for (int i = 1; ret && i < currCsecEx.CrossSections.Count; i++)
                        {
                            CsComponent.Commands.CurrentCrossSection = currCsecEx.CrossSections[i];
                            CreateCSCompartments();
                        }
                    }
                }
                   
                //Lage 3D compartments
                if (ret)
                {
                    // 3D compartments are built only from each extent's first cross section, and
                    // only when all 2D builds succeeded. A failure in any extent makes ret false.
                    foreach (MCrossSectionExtent currCsecEx in CsComponent.CrossSectionExtents)
                    {
                        CsComponent.Commands.CurrentCrossSectionExtent = currCsecEx;
                        if (currCsecEx.CrossSections.Count > 0)
                        {
                            CsComponent.Commands.CurrentCrossSection = currCsecEx.CrossSections[0];
                            // Each step of Create3DCompartment depends on the current extent and
                            // section set just above.
                            if (!Create3DCompartment())
                                ret = false;
                        }
                    }
                }

                // Runs whatever ret is, so the CSIS 3D model is updated even after a failed 2D or
                // 3D build.
                if(!UpdateCSIS3DCompartmentModel())
                    ret = false;
                
                CleanupCompartments();

                //For the joined compartments, CAD export do not support joined rotated panels across frames from 
                //different extents. Need to add those compartments to the extent they belong to from the "first" extent.
                AddJoinedCompartmentsToAffectedExtents();

                //Now mapping point for CAD export based on compartment name.
                UpdatePointInTankMapping(CsComponent);

            }
            catch (MelvenixException melvenixEx)
            {
                // Errors are recorded on CsComponent.Errors rather than rethrown, and the saved
                // extent and section are still restored below.
                CsComponent.Errors.Add(new Message(melvenixEx));
            }
            catch (Exception e)
            {
                CsComponent.Errors.Add(new Message("Error creating Compartments", String.Empty, MessageType.Error, e));
            }

            CsComponent.Commands.CurrentCrossSectionExtent = csecExt;
            CsComponent.Commands.CurrentCrossSection = cs;

            return ret;
        }

        /// <summary>
        /// Extent overlap uses open bounds: a bulkhead extent from 10 to 20 matches a compartment
        /// with MinX 18 and MaxX 30 (10 &lt; 30 and 20 &gt; 18), but a compartment starting exactly
        /// at 20 does not match. The first overlapping bulkhead extent is enough, hence the break.
        /// </summary>
        private void AddJoinedCompartmentsToAffectedExtents()
        {
            List<MCompartment3D> comp3dMapped = GetJoinedCompartments();
            foreach (MCompartment3D comp in comp3dMapped)
            {
                foreach (MCrossSectionExtent extent in CsComponent.CrossSectionExtents)
                {
                    if (extent.CrossSections.Count > 0)
                    {
                        MCrossSection crossSec = extent.CrossSections[0];
                        // Also stops a compartment from being added twice, which matters because
                        // GetJoinedCompartments can list the same compartment from several
                        // extents.
                        if (extent.Compartments3D.Contains(comp))
                            continue;

                        //Check all bhd's
                        foreach (MExtent bhd in crossSec.Extents)
                        {
                            double startpos;
                            double endpos;
                            string frameName;
                            // Frames that cannot be resolved to positions are skipped, so such a
                            // bulkhead extent never pulls a compartment in.
                            if (Ship.FrameTable.GetPosOfFrameNo(bhd.FromFrameNo, out startpos, out frameName) &&
                                Ship.FrameTable.GetPosOfFrameNo(bhd.ToFrameNo, out endpos, out frameName))
                                if (startpos < comp.Bounding.MaxX && endpos > comp.Bounding.MinX)
                                {  
                                    extent.Compartments3D.Add(comp);
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A 3D compartment counts as joined when any of its cells has a CCell row whose mExtentID
        /// differs from the ScriptId of the extent listing it. Cells without a CCell row are
        /// ignored, and the first mismatch is enough to add the compartment.
        /// </summary>
        private List<MCompartment3D> GetJoinedCompartments()
        {
            List<MCompartment3D> result = new List<MCompartment3D>();
            foreach(MCrossSectionExtent extent in CsComponent.CrossSectionExtents)
            {
                foreach (MCompartment3D comp in extent.Compartments3D)
                {
                    foreach (MCell3D cell3d in comp.Cells3D)
                    {
                        CCellRow[] dataRow = (CCellRow[])Ship.CompAndLoads.DataSet.CCell.Select("CCell_Id ='" + cell3d.CSISCell3DID + "'");
                        if (dataRow.Length == 0)
                            continue;

                        if(dataRow[0].mExtentID != extent.ScriptId)
                        {
                            result.Add(comp);
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Static so it can run against any CrossSectionComponent. For each 2D compartment it forms
        /// a point from the X of the section's first extent frame and the centroid (yCg, zCg) of
        /// its first cell. Any mapping point closer than 1.0 to that point links the compartment to
        /// the 3D compartment with that point's CCompartment_Id.
        /// </summary>
        public static void UpdatePointInTankMapping(CrossSectionComponent csComponent)
        {
            CPointInTank[] mappingPoints = (CPointInTank[])csComponent.Ship.CompAndLoads.DataSet.CPointInTankTable.Select("mName = 'Mapping point'");
            // Compartment lookup across all extents, used only as the fallback when the current
            // extent has no 3D compartment with the point's id.
            Dictionary<int, MCompartment3D> csisIdToComp3D = csComponent.csisIdComp3dDictionary();
            double x = 0;
            string y = null;
            string z = null;
            
            foreach (MCrossSectionExtent csecEx in csComponent.CrossSectionExtents)
            {
                foreach (MCrossSection crossSec in csecEx.CrossSections)
                {
                    if (crossSec.Extents.Count > 0)
                    {
                        foreach (MCompartment comp in crossSec.Compartments)
                        {
                            // Every compartment on a section with extents loses its old link
                            // first, so a compartment that no longer matches any mapping point
                            // ends up with no reference.
                            if (comp.PointInTankRef != null)
                                comp.PointInTankRef = null;                            

                            // Only compartments with a negative CSISCompID and at least one cell
                            // are mapped, and only when the X position of the first extent's
                            // FromFrameNo evaluates.
                            if (mappingPoints.Length > 0 && comp.CSISCompID < 0 && comp.Cells.Count > 0 &&
                                csComponent.Ship.FrameTable.TryEvaluateXPosString(crossSec.Extents[0].FromFrameNo, out y, out x, out z))
                            {
                                if (comp.Cells[0].Area < 0.001)
                                    comp.Cells[0].CalcArea(); //Sometimes the area is not calculated
                                if (comp.Cells[0].Area < 0.001) //Should not happen
                                    throw new MelvenixException("Can't map. Calculation of cell area failed.", null, null, MessageType.Error);

                                double apx = x;
                                double apy = comp.Cells[0].yCg;
                                double apz = comp.Cells[0].zCg;
                            
                                Point3D mapp = new Point3D(apx, apy, apz);
                                
                                // Every point is checked, so when several mapping points lie
                                // within 1.0, the match from a later point replaces the one from
                                // an earlier point.
                                foreach (CPointInTank point in mappingPoints)
                                {
                                    if (mapp.Dist(point.mX, point.mY, point.mZ) < 1.0)
                                    {
                                        foreach (MCompartment3D comp3D in csecEx.Compartments3D)
                                        {
                                             if (comp3D.CSISCompID == point.CCompartment_Id)
                                             {
                                                comp.PointInTankRef = comp3D;
                                                break;
                                             }
                                        }
                                        //Second pass if someone want to make sure that all cells are extruded. This is not guaranteed by the first pass
                                        if(comp.PointInTankRef == null && csisIdToComp3D.ContainsKey(point.CCompartment_Id))
                                            comp.PointInTankRef = csisIdToComp3D[point.CCompartment_Id];
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        public bool CreateCSCompartments()
        {
            // Convenience overload; it acts on whatever CsComponent.Commands holds as the current
            // section, which is why callers set that before calling.
            return CreateCSCompartments(true, 0);

        }

        public override bool CanExecute()
        {
            // The command can run only when a cross section is available.
            if (this.CrossSection == null)
                return false;
            
            return true;
        }

        public override void Journalize(string journalFile)
        {
            // Records only a fixed marker line; no arguments are written to the journal.
            HullCommandBase.JournalFileWrite(journalFile, "// CreateCompartment( ... )");
        }

        /// <summary>
        /// Comparison for sorting bulkhead entries by XPos, with null entries placed before all
        /// non-null ones and two nulls counted as equal.
        /// </summary>
        private static int CompareTrvBhdPositions(CTrvBhdPosEntry x, CTrvBhdPosEntry y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }
            else
            {
                // If x is not null...
                //
                if (y == null)
                    return 1;
                else
                {
                    // ...and y is not null, compare pos values.
                    //
                    return x.XPos.CompareTo(y.XPos);
                }
            }
        }

        /// <summary>
        /// Unlike CompareTrvBhdPositions, this does not handle nulls, so both entries must be
        /// non-null.
        /// </summary>
        private static int CompareTrvBhdPositionsEx(CTrvBhdPosEntryEx x, CTrvBhdPosEntryEx y)
        {
            return x.XPos.CompareTo(y.XPos);
        }

        /// <summary>
        /// Runs the steps in a fixed order and stops at the first that returns false. Later steps
        /// rely on state set by earlier ones, such as _startX, _endX and _currentCSISCrossSection
        /// from the first step.
        /// </summary>
        private bool Create3DCompartment()
        {
            if (!GetCrossSectionStartAndEnd()) //has to be before check 2D comp change
                return false;

            if(!Check2DCompartmentsChange())    //If compartments do not change, there is no need for these validations    
                return false;
            
            if (!ValidateCrossSectionAndTrvBhds())
                return false;

            if (!GetVesselGeometry()) //has to be before create beams
                return false;

            if (!Extrude2DCellsAndCompartments())
                return false;

            if (!GeneratePlanLevels()) //Create Cells on trv bhds
                return false;

            if (!CreateCSTankPlanFromCompartments())
                return false;

            return true;
        }

        private bool GetCrossSectionStartAndEnd()
        {
            _startX = 0;
            _endX = 0;
            bool csFound = false;
            MCrossSectionExtent csecEx = CsComponent.Commands.CurrentCrossSectionExtent;
            // Rows are re-checked after Select: rows with an empty script id, start or end are
            // skipped, and so is any row whose mScriptID differs from the extent's ScriptId. Only
            // the first remaining row is used.
            foreach (ShipDataDS.CCrossSectPositionsRow tableRow in (ShipDataDS.CCrossSectPositionsRow[])_ShipDS.CCrossSectPositions.Select("mScriptId = '" + csecEx.ScriptId + "'"))
            {
                if (tableRow.IsmScriptIDNull() || tableRow.mScriptID == "" || tableRow.IsmPosStartNull() || tableRow.mPosStart == "" ||
                    tableRow.IsmPosEndNull() || tableRow.mPosEnd == "" || tableRow.mScriptID != csecEx.ScriptId)
                    continue;

                csFound = true;
                _startX = _csisbase.PosOfBulkhead(tableRow.mPosStart);
                _endX = _csisbase.PosOfBulkhead(tableRow.mPosEnd);
                _currentCSISCrossSection = tableRow;
                break;
            }

            return csFound;
        }

        /// <summary>
        /// Claims transverse bulkhead rows for the current extent. A row with no cross-section id
        /// is assigned when its X lies strictly within one unit of the extent's range: with start
        /// 100 and end 200, X = 100.5 is accepted and X = 99 is not. Writing the id into the row
        /// means later extents see it as taken.
        /// </summary>
        private bool CreateTrvBhd2DCellsAndCompartments()
        {
            MCrossSectionExtent csecEx = CsComponent.Commands.CurrentCrossSectionExtent;
            MCrossSection cs = CrossSection;

            bool ret = true;

            try
            {
                foreach (ShipDataDS.CTransBulkPositionsRow row in _ShipDS.CTransBulkPositions)
                {
                    //Checks
                    if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached ||
                        row.IsmPosNull() || row.mPos == "" || row.IsmScriptIDNull() || row.mScriptID == "")
                        continue;

                    double x = _csisbase.PosOfFrameNo(row.mPos);
                    if (!row.IsmTypTransStructNull() && row.mTypTransStruct.Length > 0)
                    {
                        foreach (MCrossSectionExtent extentTrvBhd in CsComponent.TransBulkheadExtents)
                        {
                            if (extentTrvBhd.CrossSections.Count > 0 && extentTrvBhd.ScriptId == row.mTypTransStruct)
                            {
                                bool isValidPos = false;
                                if (row.IsmCrossSectionScriptIDNull() || row.mCrossSectionScriptID == "")
                                {
                                    if (x > _startX - 1 && x < _endX + 1)
                                    {
                                        row.mCrossSectionScriptID = csecEx.ScriptId;
                                        isValidPos = true;
                                    }
                                }
                                else if (row.mCrossSectionScriptID == csecEx.ScriptId)
                                {
                                    isValidPos = true;
                                }

                                if (isValidPos)
                                {
                                    // The bulkhead extent's last cross section is the one built
                                    // and collected.
                                    MCrossSection crossSecTrvBhd = extentTrvBhd.CrossSections[extentTrvBhd.CrossSections.Count - 1];
                                    
                                    if (crossSecTrvBhd.IsTransverseBulkhead)
                                    {
                                        _TrvBulkheadCrossSections.Add(crossSecTrvBhd);          
                                        
                                        // CreateCSCompartments works on the current extent and
                                        // section, so both are switched to the bulkhead here and
                                        // restored after the loop.
                                        CsComponent.Commands.CurrentCrossSectionExtent = extentTrvBhd;
                                        CsComponent.Commands.CurrentCrossSection = crossSecTrvBhd;
                                        // Old compartments are cleared and symmetry is turned off
                                        // before the rebuild, so the bulkhead's compartments are
                                        // rebuilt from an empty list.
                                        crossSecTrvBhd.Compartments.Clear();
                                        crossSecTrvBhd.IsSymmetric = false;
                                        
                                        CreateCSCompartments();

                                        //Transverse bulkhead cells do not have cell planes in neo so set it correctly here. Both before export and for 3d comp export
                                        foreach (MCompartment comp in crossSecTrvBhd.Compartments)
                                            foreach (MCell cell in comp.Cells)
                                                cell.CellPlane = Axis.YZ.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Failures are reported through _errorMsg and the return value.
                // ValidateCrossSectionAndTrvBhds ignores this return value and goes on with
                // whatever bulkhead sections were collected before the exception.
                _errorMsg.Append("Failed creating compartments on transverse bulkheads");
                ret = false;
            }

            CsComponent.Commands.CurrentCrossSectionExtent = csecEx;
            CsComponent.Commands.CurrentCrossSection = cs;

            return ret;
        }

        /// <summary>
        /// Only checks consistency and reports warnings and errors to CsComponent.Errors; it always
        /// returns true, so the 3D pipeline continues even after these messages.
        /// </summary>
        private bool ValidateCrossSectionAndTrvBhds()
        {
            _TrvBulkheadCrossSections.Clear();

            CreateTrvBhd2DCellsAndCompartments();

            MCrossSectionExtent csecEx = CsComponent.Commands.CurrentCrossSectionExtent;
            
            foreach (MCrossSection tb in _TrvBulkheadCrossSections)
            {
                // Each collected bulkhead section is checked against the first usable row of its
                // type; the break at the end of the loop body makes the check run once per
                // section.
                MCrossSectionExtent trvBhd = (MCrossSectionExtent)tb.Parent;
                for (int i = 0; i < _ShipDS.CTransBulkPositions.Count; i++)
                {
                    ShipDataDS.CTransBulkPositionsRow row = _ShipDS.CTransBulkPositions[i];
                    if (row == null || row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted || row.IsmPosNull() || row.mPos == "" ||
                        row.IsmTypTransStructNull() || row.mTypTransStruct != trvBhd.ScriptId)
                        continue;

                    //Check inner bottom is the same for main x-sect and trv bhd
                    double bottomX = 0;
                    MSegment bottomSide = new MSegment();
                    bool bottomsNeotFlat = false;
                    // The bulkhead's inner bottom is read only when the main section has one at 0.
                    // Every INTERNAL/Undefined segment end of the main section must then lie
                    // within 0.1 of it: with tBottom 1500, a segment from 1500 to 1650 gives a
                    // warning.
                    if (CrossSection.InnerBottomAt(0, ref bottomX, ref bottomSide))
                    {
                        double tBottom = 0;
                        tb.InnerBottomAt(0, ref tBottom, ref bottomSide);
                        MPanel panel = null;
                        while (CrossSection.FindNextPanelByType(MEnumLevel1.INTERNAL, MEnumLevel2.Undefined, ref panel))
                            foreach (MSegment seg in panel.Segments)
                                if(seg.Level1Position == MEnumLevel1.INTERNAL && seg.Level2Position == MEnumLevel2.Undefined)
                                {
                                    double zStart = seg.StartNode.Z;
                                    double zEnd   = seg.EndNode.Z;
                                    if(Math.Abs(tBottom-zStart) > 0.1 || Math.Abs(tBottom-zEnd) > 0.1)
                                        bottomsNeotFlat = true;
                                }
                        if(bottomsNeotFlat)
                        CsComponent.Errors.Add(new Message("Inner bottom height in " + trvBhd.Name + " transverse bulkhead is not the same as in " + csecEx.Name + " .", String.Empty,MessageType.Warning));

                    }
                    // Without moulded depth the deck height cannot be derived when there is
                    // camber, so this bulkhead's check stops after the error.
                    if(Ship.ShipData.CVesselPrincipleDataAttr.IsmDNull())
                    {
                        CsComponent.Errors.Add(new Message("Depth moulded, D is not set.", String.Empty,MessageType.Error));
                        break;
                    }
                    double strengthDeck = 0;
                    // With camber below 0.1, the deck height is the highest STRDECK segment end,
                    // not counting STWL and coaming segments. Otherwise it is D scaled by 1000
                    // plus the camber: D = 20 and HCamber = 300 give 20300.
                    if(Math.Abs(CrossSection.CSDesignData.HCamber) < 0.1)
                    {
                        foreach (MPanel panel in CrossSection.Panels)
                            foreach (MSegment seg in panel.Segments)
                                if(seg.Level1Position == MEnumLevel1.STRDECK && seg.Level2Position != MEnumLevel2.STRENCTH_DECK_STWL && seg.Level2Position != MEnumLevel2.STRENCTH_DECK_COAMING)
                                {
                                    if(seg.StartNode.Z > strengthDeck)
                                        strengthDeck = seg.StartNode.Z;
                                    if(seg.EndNode.Z > strengthDeck)
                                        strengthDeck = seg.EndNode.Z;
                                }
                    }
                    else
                        strengthDeck = Ship.ShipData.CVesselPrincipleDataAttr.mD*1000 + CrossSection.CSDesignData.HCamber; //Designdata hack due to none exact model on bmparam files
                    
                    double maxZ = double.MinValue;
                    foreach (MPanel panel in tb.Panels)
                        foreach (MSegment seg in panel.Segments)
                        {
                            if (seg.StartNode.Z > maxZ)
                                maxZ = seg.StartNode.Z;
                            if (seg.EndNode.Z > maxZ)
                                maxZ = seg.EndNode.Z;
                        }
                    // Warns when the deck is more than 0.1 above every segment end of the
                    // bulkhead, i.e. the bulkhead does not reach the strength deck.
                    if (strengthDeck > maxZ+0.1)
                    {
                        CsComponent.Errors.Add(new Message("Strength deck in " + csecEx.ScriptId + " is higher than the highest point of " + trvBhd.ScriptId + " transverse bulkhead.", String.Empty,MessageType.Warning));
                    }
                    break;
                }
            }


            return true;
        }



    }
}
#pragma warning restore CS8625
