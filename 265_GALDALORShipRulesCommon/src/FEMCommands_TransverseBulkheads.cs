/*
 * Collects the transverse bulkhead rows of the ship dataset, adds extra rows for container
 * carriers where a bay transition has no bulkhead nearby, sorts them by longitudinal position and
 * caches them together with each row's cross-section geometry, geometry x offset and x position.
 * The position, geometry and offset getters first look a row up in that cache by index and
 * otherwise compute the value from the dataset and the cross-section component. The rest derives
 * stool presence, corrugation height, bounding boxes and longitudinal extents from the cached
 * geometry. Cross-section coordinates in millimetres become metres by dividing by 1000, and a
 * section's Y axis maps onto the ship's x axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public class FEMCommands_TransverseBulkheads : FEMCommands_Parent
	{
        /// <summary>
        /// Sorted bulkhead rows filled once by GetTransBulkheads; the three lists below are
        /// index-aligned with it, so entry i of each belongs to row i here.
        /// </summary>
        private List<ShipDataDS.CTransBulkPositionsRow> _transverseBhdPosRow;
        /// <summary>
        /// Geometry per cached row; entries may be null when no matching cross section exists.
        /// </summary>
        private List<MCrossSection> _transverseBhdGeometry;
        /// <summary>
        /// Longitudinal offset of the geometry per cached row, in metres.
        /// </summary>
        private List<double> _transverseBhdGeomOffX;
        /// <summary>
        /// x position per cached row, in metres.
        /// </summary>
        private List<double> _transverseBhdPosition;
        /// <summary>
        /// Backing field for crossSecCmd, created on first access.
        /// </summary>
        private FEMCommands_CrossSections _crossSecCmd;
        /// <summary>
        /// Backing field for compCmd, which supplies the container bays.
        /// </summary>
        private FEMCommands_Compartments _compCmd;

        public FEMCommands_TransverseBulkheads(CsisShip csisShip)
            :base(csisShip)
        {
            _transverseBhdPosRow = new List<ShipDataDS.CTransBulkPositionsRow>();
            _transverseBhdGeometry = new List<MCrossSection>();
            _transverseBhdGeomOffX = new List<double>();
            _transverseBhdPosition = new List<double>();
            this._crossSecCmd = null;
            this._compCmd = null;
        }
        /// <summary>
        /// Builds from another command's ship and passes that command to Initialize before the
        /// caches start out empty.
        /// </summary>
        public FEMCommands_TransverseBulkheads(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            Initialize(command);
            _transverseBhdPosRow = new List<ShipDataDS.CTransBulkPositionsRow>();
            _transverseBhdGeometry = new List<MCrossSection>();
            _transverseBhdGeomOffX = new List<double>();
            _transverseBhdPosition = new List<double>();
            this._crossSecCmd = null;
            this._compCmd = null;
        }
        /// <summary>
        /// Creates the cross-section helper with this command on first use, so nothing is built
        /// unless it is needed.
        /// </summary>
        private FEMCommands_CrossSections crossSecCmd
        {
            get
            {
                if (this._crossSecCmd == null)
                {
                    this._crossSecCmd = new FEMCommands_CrossSections(this);
                }
                return _crossSecCmd;
            }
            set { _crossSecCmd = value; }
        }
        /// <summary>
        /// Creates the compartment helper with this command on first use; only the container
        /// carrier logic reads it.
        /// </summary>
        private FEMCommands_Compartments compCmd
        {
            get
            {
                if (this._compCmd == null)
                {
                    this._compCmd = new FEMCommands_Compartments(this);
                }
                return _compCmd;
            }
            set { _compCmd = value; }
        }
        #region GetTransverseBulkhead
        /// <summary>
        /// Appends the bulkheads to bhds in ascending x order. The first call that finds rows
        /// builds the caches; later calls only copy the cached rows. When the dataset has no rows,
        /// nothing is cached and each call reads the dataset again. Rows already in bhds on the
        /// first call take part in the sort and are cached with the rest.
        /// </summary>
        public void GetTransBulkheads(List<ShipDataDS.CTransBulkPositionsRow> bhds)
        {
            if (bhds == null) return;
            // Cache hit: the caches are already aligned, so no sorting or geometry lookup is
            // repeated.
            if (this._transverseBhdPosRow.Count > 0)
            {
                bhds.AddRange(this._transverseBhdPosRow);
                return;
            }

            if (this._csisShip == null) return;
            ShipDataDS csisShipData = this._csisShip.ShipData.DataSet;
            if (csisShipData == null) return;

            int count = csisShipData.CTransBulkPositions.Rows.Count;
            if (count <= 0) return;

            for (int i = 0; i < count; i++)
            {
                ShipDataDS.CTransBulkPositionsRow bhd = (ShipDataDS.CTransBulkPositionsRow)csisShipData.CTransBulkPositions.Rows[i];
                // Rows deleted or detached in the dataset are skipped so removed bulkheads take no
                // part in the model.
                if (bhd.RowState == System.Data.DataRowState.Deleted || bhd.RowState == System.Data.DataRowState.Detached) continue;
                bhds.Add(bhd);
            }

            // *) for container carriers (where cargo hold bulkheads are typically in between hold bulkheads)
            //    add imaginary extra bulkheads for such cases
            if (IsContainerCarrier)
            {
                AddContainerCarrierSupportBulkheads(bhds);
            }

            // sort the bulkheads by their longitudinal position
            for (int i = 0; i < bhds.Count - 1; i++)
            {
                // Exchange sort: after pass i, slot i holds the smallest remaining position. Rows
                // without a position report -100 and so come first.
                for (int j = i + 1; j < bhds.Count; j++)
                {
                    ShipDataDS.CTransBulkPositionsRow bhdsI = bhds[i];
                    ShipDataDS.CTransBulkPositionsRow bhdsJ = bhds[j];
                    if (GetTransBulkheadPosition(bhdsI) > GetTransBulkheadPosition(bhdsJ))
                    {
                        bhds[i] = bhdsJ;
                        bhds[j] = bhdsI;
                    }
                }
            }

            // Positions are still computed from mPos here because the position cache is filled
            // last; the index lookup misses until then.
            this._transverseBhdPosRow.AddRange(bhds);

            foreach (ShipDataDS.CTransBulkPositionsRow row in this._transverseBhdPosRow)
            {
                // Fills the geometry cache before the offsets because the offset reads the
                // corrugation height, which needs the geometry.
                MCrossSection geo = GetTransBulkheadGeometry(row);
                this._transverseBhdGeometry.Add(geo);
            }
            foreach (ShipDataDS.CTransBulkPositionsRow row in this._transverseBhdPosRow)
            {
                // Offsets must be cached before positions only in the sense that the lists stay
                // aligned by row; each list is filled in full row order.
                double geoOffX = GetTransBulkheadGeomOffX(row);
                this._transverseBhdGeomOffX.Add(geoOffX);
            }
            foreach (ShipDataDS.CTransBulkPositionsRow row in this._transverseBhdPosRow)
            {
                double pos = GetTransBulkheadPosition(row);
                this._transverseBhdPosition.Add(pos);
            }
        }
        /// <summary>
        /// For each pair of adjacent bays in list order, takes x1 as the forward end of the first
        /// bay and x2 as the aft end of the next. A bulkhead counts as close when its x lies in the
        /// open interval (x1 - 1, x2 + 1). Transitions with no close bulkhead get a new row placed
        /// at x1 or x2.
        /// </summary>
        private void AddContainerCarrierSupportBulkheads(List<ShipDataDS.CTransBulkPositionsRow> bhds)
        {
            if (!IsContainerCarrier) return;
            if (bhds == null) return;
            if (this._csisShip == null) return;
            ShipDataDS csisShipData = this._csisShip.ShipData.DataSet;
            if (csisShipData == null) return;
            List<CompAndLoadsDS.CContainerBay> bays = new List<CompAndLoadsDS.CContainerBay>();
            this.compCmd.GetCSISContainerBays(bays);
            // Tally of the first close bulkhead per transition, by whether it sits nearer x1 or
            // nearer x2; the majority chooses where the new rows go.
            int cntBeforeClose = 0;
            int cntAfterClose = 0;
            // going through all container bay transitions
            // if there is no bhd close to the transition the container bay is insufficiently supported
            // create an extra bhd close to the transition for those cases
            List<double> xposToSupport = new List<double>();
            List<double> xposToSupport2 = new List<double>();
            for (int i = 0; i < bays.Count-1; i++)
            {
                CompAndLoadsDS.CContainerBay bay = bays[i];
                CompAndLoadsDS.CContainerBay bay2 = bays[i + 1];
                double x1 = FEMCommands_Compartments.GetCSISContainerBayXFwd(bay);
                double x2 = FEMCommands_Compartments.GetCSISContainerBayXAft(bay2);
                bool bhdClose = false;
                // go through all bhds
                for (int j = 0; j < bhds.Count && bhdClose == false; j++)
                {
                    ShipDataDS.CTransBulkPositionsRow bhd = bhds[j];
                    double bhdX = GetTransBulkheadPosition(bhd);
                    // is bhd close to transition?
                    if (bhdX > (x1 - 1.0) && bhdX < (x2 + 1.0))
                    {
                        bhdClose = true;
                        if(Math.Abs(bhdX-x1) < Math.Abs(bhdX-x2))
                        {
                            cntBeforeClose++;
                        }
                        else
                        {
                            cntAfterClose++;
                        }
                    }
                }
                if(!bhdClose)
                {
                    // Both candidate positions are kept so the final choice can use whichever side
                    // existing bulkheads favour.
                    xposToSupport.Add(x1);
                    xposToSupport2.Add(x2);
                }
            }
            List<double> xpos = xposToSupport;
            // Ties, including the case with no close bulkheads at all, keep the forward-end
            // positions x1.
            if(cntAfterClose > cntBeforeClose)
            {
                xpos = xposToSupport2;
            }
            foreach (double x in xpos)
            {
                // NewRow gives a detached row that is not added to the table, so the extra
                // bulkhead exists only in bhds and the caches. Its mPos holds a frame number
                // converted from x.
                ShipDataDS.CTransBulkPositionsRow transBhdPosRow = (ShipDataDS.CTransBulkPositionsRow)csisShipData.CTransBulkPositions.NewRow();
                if (transBhdPosRow != null)
                {
                    transBhdPosRow.mPos = mToFrameNo(x);
                    bhds.Add(transBhdPosRow);
                }
            }
        }
        /// <summary>
        /// Returns the cached x when the row is cached, otherwise converts mPos from a frame number
        /// to metres. A null row or a null mPos gives -100.0. IndexOf scans the cache on each call.
        /// </summary>
        public double GetTransBulkheadPosition(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            double xpos = -100.0;
            if (transBhdPos == null) return xpos;
            int index = this._transverseBhdPosRow.IndexOf(transBhdPos);
            if (index >= 0 && this._transverseBhdPosition.Count > index) return this._transverseBhdPosition[index];
            if (transBhdPos.IsmPosNull() == false)
            {
                xpos = FrameNoTom(transBhdPos.mPos);
            }
            return xpos;
        }
        /// <summary>
        /// Returns the middle of the longitudinal extent. Example: position 100.0, corrugation
        /// height 0.8 and offset 0 give the extent 99.2 to 100.0 and the result 99.6; with offset
        /// 0.8 the extent is 100.0 to 100.8 and the result 100.4.
        /// </summary>
        public double GetTransBulkheadPositionAtMiddleDepthOfCorrugation(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            if (transBhdPos == null) return 0.0;

            double minX = 0.0, maxX = 0.0;
            GetTransverseBulkheadLongitudinalExtent(transBhdPos, ref minX, ref maxX);
            return (minX + maxX) / 2;
        }

        /// <summary>
        /// Finds the bulkhead extents whose ScriptId equals the row's mTypTransStruct. Within the
        /// first such extent that has a bulkhead section, picks the cross section whose smallest
        /// absolute extent Y is least. Returns null when the type is null or empty or nothing
        /// matches.
        /// </summary>
        public MCrossSection GetTransBulkheadGeometry(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            if (transBhdPos == null) return null;
            int index = this._transverseBhdPosRow.IndexOf(transBhdPos);
            if (index >= 0 && this._transverseBhdGeometry.Count > index) return this._transverseBhdGeometry[index];
            CrossSectionComponent crossSecComp = this.CrossSectionComponent;
            if (crossSecComp == null) return null;
            if (transBhdPos.IsmTypTransStructNull()) return null;
            string transStructure = transBhdPos.mTypTransStruct;
            if (transStructure == "") return null;
            MCrossSection returnVal = null;
            // The outer loop ends once an extent has produced a section; an extent with no usable
            // section lets the search go on to the next.
            for (int i = 0; i < crossSecComp.TransBulkheadExtents.Count && returnVal == null; i++)
            {
                MCrossSectionExtent bhdExtent = crossSecComp.TransBulkheadExtents[i];
                if (bhdExtent == null || bhdExtent.IsTransverseBulkhead == false) continue;
                if (bhdExtent.ScriptId != transStructure) continue;
                double minVaue = 9.999e+100;
                for (int j = 0; j < bhdExtent.CrossSections.Count; j++)
                {
                    MCrossSection cSec = bhdExtent.CrossSections[j];
                    if (cSec == null || cSec.IsTransverseBulkhead == false) continue;
                    List<double> yValues = GetTransBulkheadYpositions(cSec);
                    // yValues is sorted and never empty, so index 0 is the smallest absolute Y.
                    // The strict comparison keeps the first section on ties.
                    if (yValues[0] < minVaue)
                    {
                        returnVal = cSec;
                        minVaue = yValues[0];
                    }
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Looks up the structure type row whose script ID matches the bulkhead's type and reads
        /// its reference point, which is 1 when the column is null. Only the Aft reference point
        /// gives a non-zero offset, equal to the corrugation height; every other case returns 0.
        /// </summary>
        public double GetTransBulkheadGeomOffX(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            if (transBhdPos == null) return 0.0;
            int index = this._transverseBhdPosRow.IndexOf(transBhdPos);
            if (index >= 0 && this._transverseBhdGeomOffX.Count > index) return this._transverseBhdGeomOffX[index];
            if (this._csisShip == null) return 0.0;
            ShipDataDS csisShipData = this._csisShip.ShipData.DataSet;
            if (csisShipData == null) return 0.0;
            if (this.CrossSectionComponent == null) return 0.0;
            if (csisShipData.CTypTransStruct == null) return 0.0;
            if (transBhdPos.IsmTypTransStructNull()) return 0.0;
            string transStructure = transBhdPos.mTypTransStruct;
            if (transStructure == "") return 0.0;
            ShipDataDS.CTypTransStructRow transStructRow = null;
            // Deleted, detached and script-less rows are skipped; the first match ends the loop.
            for (int i = 0; i < csisShipData.CTypTransStruct.Rows.Count && transStructRow == null; i++)
            {
                ShipDataDS.CTypTransStructRow row = (ShipDataDS.CTypTransStructRow)csisShipData.CTypTransStruct.Rows[i];
                if (row == null || row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached) continue;
                if (row.IsmScriptIDNull()) continue;
                if (row.mScriptID != transStructure) continue;
                transStructRow = row;
            }
            if (transStructRow == null) return 0.0;
            int refPoint = 1;
            if (transStructRow.IsmReferencePointNull() == false)
            {
                refPoint = transStructRow.mReferencePoint;
            }
            double returnVal = 0.0;
            if (refPoint == (int)MEnumReferencePoint.Aft)
            {
                returnVal = GetTransBulkheadCorrugationHeight(transBhdPos);
            }
            return returnVal;
        }
        /// <summary>
        /// Returns the bulkhead nearest to x by absolute distance. The first row wins ties because
        /// the comparison is strict. Returns null when there are no bulkheads.
        /// </summary>
        public ShipDataDS.CTransBulkPositionsRow GetTransBulkheadAtX(double x)
        {
            List<ShipDataDS.CTransBulkPositionsRow> transBhds = new List<ShipDataDS.CTransBulkPositionsRow>();
            GetTransBulkheads(transBhds);

            ShipDataDS.CTransBulkPositionsRow bhd = null;
            double minDist = 1.0e+010;
            for (int i = 0; i < transBhds.Count; i++)
            {
                ShipDataDS.CTransBulkPositionsRow row = transBhds[i];
                double xpos = GetTransBulkheadPosition(row);
                double dist = Math.Abs(x - xpos);
                if (dist < minDist)
                {
                    minDist = dist;
                    bhd = row;
                }
            }
            return bhd;
        }
        /// <summary>
        /// Same nearest search as GetTransBulkheadAtX, but rows without geometry are passed over.
        /// The result can lie farther from x than a row without geometry.
        /// </summary>
        public ShipDataDS.CTransBulkPositionsRow GetTransBulkheadWithGeometryAtX(double x)
        {
            List<ShipDataDS.CTransBulkPositionsRow> transBhds = new List<ShipDataDS.CTransBulkPositionsRow>();
            GetTransBulkheads(transBhds);

            ShipDataDS.CTransBulkPositionsRow bhd = null;
            double minDist = 1.0e+010;
            for (int i = 0; i < transBhds.Count; i++)
            {
                ShipDataDS.CTransBulkPositionsRow row = transBhds[i];
                double xpos = GetTransBulkheadPosition(row);
                double dist = Math.Abs(x - xpos);
                if (dist < minDist && GetTransBulkheadGeometry(row) != null)
                {
                    minDist = dist;
                    bhd = row;
                }
            }
            return bhd;
        }
        /// <summary>
        /// Appends one x per bulkhead in ascending order. Rows without a position add -100.0.
        /// </summary>
        public void GetTransBulkheadPositions(List<double> xPos)
        {
            List<ShipDataDS.CTransBulkPositionsRow> transBhds = new List<ShipDataDS.CTransBulkPositionsRow>();
            GetTransBulkheads(transBhds);
            foreach (ShipDataDS.CTransBulkPositionsRow row in transBhds)
            {
                double xpos = GetTransBulkheadPosition(row);
                xPos.Add(xpos);
            }
        }
        /// <summary>
        /// Keeps positions within [minx, maxx] widened by 1e-6 at both ends. Example: with maxx 20,
        /// a bulkhead at 20.0000005 is kept. Values are appended to xPos without clearing it.
        /// </summary>
        public void GetTransBulkheadPositions(double minx, double maxx, List<double> xPos)
        {
            if (xPos == null) return;

            List<double> xPos1 = new List<double>();
            GetTransBulkheadPositions(xPos1);
            for (int i = 0; i < xPos1.Count; i++)
            {
                double xp = xPos1[i];
                if (xp > minx - 0.000001 && xp < maxx + 0.000001) xPos.Add(xp); 
            }
        }

        /// <summary>
        /// True when the geometry has segments of either upper-stool structure type.
        /// </summary>
        public bool GetTransBulkheadUpperStool(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            if (transBhdPos == null) return false;
            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return false;
            List<MSegment> segments = new List<MSegment>();
            FEMCommands_CrossSections.GetCrossSectionSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool, segments);
            FEMCommands_CrossSections.GetCrossSectionSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool2, segments);
            return (segments.Count > 0);
        }
        /// <summary>
        /// True when the geometry has segments of either lower-stool structure type.
        /// </summary>
        public bool GetTransBulkheadLowerStool(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            if (transBhdPos == null) return false;
            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return false;
            List<MSegment> segments = new List<MSegment>();
            FEMCommands_CrossSections.GetCrossSectionSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool, segments);
            FEMCommands_CrossSections.GetCrossSectionSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool2, segments);
            return (segments.Count > 0);
        }
        /// <summary>
        /// Tries three sources in turn. First, the largest panel hVCorrug over vertical-corrugation
        /// and TP plating segments, from mm to m. Next, the Y span of those same segments. Last,
        /// the Y span of the second upper and lower stool types. Returns 0 when the geometry is
        /// missing or nothing gives a height.
        /// </summary>
        public double GetTransBulkheadCorrugationHeight(ShipDataDS.CTransBulkPositionsRow transBhdPos)
        {
            if (transBhdPos == null) return 0.0;

            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return 0.0;
            double returnVal = 0.0;
            List<MSegment> segments = new List<MSegment>();
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadPlatingVC, segments);
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadPlatingTP, segments);
            foreach (MSegment segment in segments)
            {
                MPanel panel = (segment).Panel;
                if (panel == null) continue;
                // Only segments with a panel count; a panel attribute of zero leaves the result at
                // 0 and moves on to the span fallback.
                returnVal = Math.Max(returnVal, panel.hVCorrug / 1000.0);
            }

            // evaluate corrugation height for a TransBhdGeo that does not use attribute among VC segments
            if (returnVal < 0.000001 && segments.Count > 0)
            {
                double ymin = 9.9e+100;
                double ymax = -9.9e+100;
                foreach (MSegment segment in segments)
                {
                    if (segment.StartNode == null) continue;
                    if (segment.EndNode == null) continue;
                    // Example: segments spanning Y from -400 to 400 mm give ymin -0.4 and ymax
                    // 0.4, so the height is 0.8 m.
                    double yVal1 = Math.Min((segment.StartNode).Y, (segment.EndNode).Y) / 1000.0;
                    double yVal2 = Math.Max((segment.StartNode).Y, (segment.EndNode).Y) / 1000.0;
                    ymin = Math.Min(ymin, yVal1);
                    ymax = Math.Max(ymax, yVal2);
                }
                returnVal = Math.Max(ymax - ymin, 0.0);
            }
            // fall back to the stool segments if no VC segments give a height
            if (returnVal < 0.000001)
            {
                double ymin = 9.9e+100;
                double ymax = -9.9e+100;
                segments.Clear();
                GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool2, segments);
                GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool2, segments);
                foreach (MSegment segment in segments)
                {
                    if (segment.StartNode == null) continue;
                    if (segment.EndNode == null) continue;
                    ymin = Math.Min(ymin, Math.Min((segment.StartNode).Y, (segment.EndNode).Y));
                    ymax = Math.Max(ymax, Math.Max((segment.StartNode).Y, (segment.EndNode).Y));
                }
                // With no stool segments, ymax - ymin is a large negative number, and the Max with
                // 0 turns it into 0.
                returnVal = Math.Max(0.0, (ymax - ymin) / 1000.0);
            }
            return returnVal;
        }

        /// <summary>
        /// Box in the x-z plane around both upper-stool types; all four values stay 0 when the row,
        /// the geometry or the segments are missing.
        /// </summary>
        public void GetTransBulkheadUpperStoolBoundingBox(ShipDataDS.CTransBulkPositionsRow transBhdPos, ref double xmin, ref double zmin, ref double xmax, ref double zmax)
        {
            xmin = 0.0;
            zmin = 0.0;
            xmax = 0.0;
            zmax = 0.0;
            if (transBhdPos == null) return;
            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return;
            List<MSegment> segments = new List<MSegment>();
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool2, segments);
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool, segments);
            GetTransBulkheadSegmentsBoundingBox(transBhdPos, segments, ref xmin, ref zmin, ref xmax, ref zmax);
        }
        /// <summary>
        /// Box in the x-z plane around both lower-stool types; all four values stay 0 when the row,
        /// the geometry or the segments are missing.
        /// </summary>
        public void GetTransBulkheadLowerStoolBoundingBox(ShipDataDS.CTransBulkPositionsRow transBhdPos, ref double xmin, ref double zmin, ref double xmax, ref double zmax)
        {
            xmin = 0.0;
            zmin = 0.0;
            xmax = 0.0;
            zmax = 0.0;
            if (transBhdPos == null) return;
            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return;
            List<MSegment> segments = new List<MSegment>();
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool2, segments);
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool, segments);
            GetTransBulkheadSegmentsBoundingBox(transBhdPos, segments, ref xmin, ref zmin, ref xmax, ref zmax);
        }

        /// <summary>
        /// Sets xmin and xmax to the bulkhead position and widens them by the corrugation band [pos
        /// - h + offset, pos + offset]. With an Aft offset equal to h, the band is [pos, pos + h];
        /// otherwise it is [pos - h, pos]. A null row leaves both values as the caller passed them.
        /// </summary>
        public void GetTransverseBulkheadLongitudinalExtent(ShipDataDS.CTransBulkPositionsRow transBhdPos, ref double xmin, ref double xmax)
        {
            if (transBhdPos == null) return;

            double xpos = GetTransBulkheadPosition(transBhdPos);
            xmin = xpos;
            xmax = xpos;

            double corrHeight = GetTransBulkheadCorrugationHeight(transBhdPos);
            if (corrHeight > 0.0)
            {
                double offsetX = GetTransBulkheadGeomOffX(transBhdPos);
                xmin = Math.Min(xmin, xpos - corrHeight + offsetX);
                xmax = Math.Max(xmax, xpos + offsetX);
            }
        }
        /// <summary>
        /// Appends segments of one structure type to the given list without clearing it; a null
        /// geometry or list adds nothing.
        /// </summary>
        public static void GetTransBulkheadSegments(MCrossSection transBhdGeo, int structureType, List<MSegment> segments)
        {
            if (transBhdGeo == null) return;
            if (segments == null) return;
            FEMCommands_CrossSections.GetCrossSectionSegments(transBhdGeo, structureType, segments);
        }
        /// <summary>
        /// Resolves the row's geometry first; a missing geometry adds nothing.
        /// </summary>
        public void GetTransBulkheadSegments(ShipDataDS.CTransBulkPositionsRow transBhdPos, int structureType, List<MSegment> segments)
        {
            if (transBhdPos == null) return;
            if (segments == null) return;
            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return;
            GetTransBulkheadSegments(transBhdGeo, structureType, segments);
        }

        /// <summary>
        /// Gathers all four upper and lower stool types into one list, upper stool first.
        /// </summary>
        public static void GetTransBulkheadSegmentsTransverse(MCrossSection transBhdGeo, List<MSegment> segments)
        {
            if (transBhdGeo == null) return;
            if (segments == null) return;

            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool, segments);
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadUpperStool2, segments);
            // lower end
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool, segments);
            GetTransBulkheadSegments(transBhdGeo, (int)MCrossSection.StructureType.CmnCrossStructTransBulkheadLowerStool2, segments);
        }
        public void GetTransBulkheadSegmentsTransverse(ShipDataDS.CTransBulkPositionsRow transBhdPos, List<MSegment> segments)
        {
            if (transBhdPos == null) return;
            if (segments == null) return;
            MCrossSection transBhdGeo = GetTransBulkheadGeometry(transBhdPos);
            if (transBhdGeo == null) return;
            GetTransBulkheadSegmentsTransverse(transBhdGeo, segments);
        }

        /// <summary>
        /// The first segment sets the box and later ones widen it, so a box that does not include
        /// zero is not pulled to the origin. An empty list leaves all four values at 0.
        /// </summary>
        public void GetTransBulkheadSegmentsBoundingBox(ShipDataDS.CTransBulkPositionsRow transBhdPos, List<MSegment> segments, ref double xmin, ref double zmin, ref double xmax, ref double zmax)
        {
            xmin = 0.0;
            zmin = 0.0;
            xmax = 0.0;
            zmax = 0.0;

            if (transBhdPos == null) return;
            bool initiatedValues = true;
            foreach (MSegment segment in segments)
            {
                if (initiatedValues)
                {
                    GetTransBulkheadSegmentBoundingBox(segment, transBhdPos, ref xmin, ref zmin, ref xmax, ref zmax);
                    initiatedValues = false;
                    continue;
                }
                double x0 = 0.0;
                double z0 = 0.0;
                double x1 = 0.0;
                double z1 = 0.0;
                GetTransBulkheadSegmentBoundingBox(segment, transBhdPos, ref x0, ref z0, ref x1, ref z1);
                xmin = Math.Min(xmin, x0);
                zmin = Math.Min(zmin, z0);
                xmax = Math.Max(xmax, x1);
                zmax = Math.Max(zmax, z1);
            }
        }
        /// <summary>
        /// Maps the start node to ship coordinates: x = Y/1000 + position + offset and z = Z/1000.
        /// Example: Y = -300 mm, position 120.0 and offset 0.8 give x = 120.5.
        /// </summary>
        public void GetTransBulkheadSegmentSP(MSegment segment, ShipDataDS.CTransBulkPositionsRow transBhdPos, ref double xpos, ref double zpos)
        {
            xpos = 0.0;
            zpos = 0.0;
            if (segment == null) return;
            if (transBhdPos == null) return;
            if (segment.StartNode == null) return;
            xpos = (segment.StartNode).Y / 1000.0 + GetTransBulkheadPosition(transBhdPos) + GetTransBulkheadGeomOffX(transBhdPos);
            zpos = (segment.StartNode).Z / 1000.0;
        }
        /// <summary>
        /// Same mapping as GetTransBulkheadSegmentSP, applied to the end node; a missing end node
        /// leaves both values at 0.
        /// </summary>
        public void GetTransBulkheadSegmentEP(MSegment segment, ShipDataDS.CTransBulkPositionsRow transBhdPos, ref double xpos, ref double zpos)
        {
            xpos = 0.0;
            zpos = 0.0;
            if (segment == null) return;
            if (transBhdPos == null) return;
            if (segment.EndNode == null) return;
            xpos = (segment.EndNode).Y / 1000.0 + GetTransBulkheadPosition(transBhdPos) + GetTransBulkheadGeomOffX(transBhdPos);
            zpos = (segment.EndNode).Z / 1000.0;
        }
        /// <summary>
        /// Box spanned by the mapped start and end points; if either node is missing, that point
        /// counts as (0, 0).
        /// </summary>
        public void GetTransBulkheadSegmentBoundingBox(MSegment segment, ShipDataDS.CTransBulkPositionsRow transBhdPos, ref double xmin, ref double zmin, ref double xmax, ref double zmax)
        {
            xmin = 0.0;
            zmin = 0.0;
            xmax = 0.0;
            zmax = 0.0;
            if (segment == null) return;
            if (transBhdPos == null) return;

            double xpos1 = 0.0;
            double zpos1 = 0.0;
            GetTransBulkheadSegmentSP(segment, transBhdPos, ref xpos1, ref zpos1);
            double xpos2 = 0.0;
            double zpos2 = 0.0;
            GetTransBulkheadSegmentEP(segment, transBhdPos, ref xpos2, ref zpos2);

            xmin = Math.Min(xpos1, xpos2);
            zmin = Math.Min(zpos1, zpos2);
            xmax = Math.Max(xpos1, xpos2);
            zmax = Math.Max(zpos1, zpos2);
        }
        #endregion

        /// <summary>
        /// Returns the absolute extent Y positions in metres, sorted ascending. When there are no
        /// usable extents, the list holds a single 0.0, so callers can always read index 0.
        /// </summary>
        public static List<double> GetTransBulkheadYpositions(MCrossSection transBhdGeo)
        {
            List<double> yValues = new List<double>();
            yValues.Add(0.0);
            if (transBhdGeo == null) return yValues;
            if (transBhdGeo.Extents == null) return yValues;
            if (transBhdGeo.Extents.Count <= 0) return yValues;
            yValues.Clear();
            foreach (MExtent extent in transBhdGeo.Extents)
            {
                if(extent==null) continue;
                double yPos = Math.Abs(extent.YPos)/1000.0;
                yValues.Add(yPos);
            }
            if (yValues.Count <= 0) yValues.Add(0.0);
            yValues.Sort();
            return yValues;
        }

	}
}
