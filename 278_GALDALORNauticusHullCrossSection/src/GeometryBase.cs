using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Base of the cross-section geometry commands: a CSIS command on the ship that works on one cross
    /// section of the component, at the position X_Pos (mm).
    /// </summary>
    public class GeometryBase : CsisCmdBase
    {
        public CrossSectionComponent CsComponent;

        public double X_Pos = MConst.DOUBLE_UNDEFINED;

        private MCrossSection _crossSection;

        /// <summary>
        /// The cross section the command works on: the one set, else the component's current one.
        /// </summary>
        public MCrossSection CrossSection
        {
            get { return _crossSection ?? CsComponent?.Commands?.CurrentCrossSection; }
            set { _crossSection = value; }
        }

        /// <summary>
        /// The cross section whose extent holds x (mm), or null.
        /// </summary>
        public MCrossSection GetCrossSectionAtX(double x)
        {
            string err;
            return CsComponent?.GetCSAtPos(x, out err);
        }

        /// <summary>
        /// The node of cs at (y, z) (mm), within the shortest segment length; else a new node there,
        /// added to cs unless inquire is set (then the node only answers where it would be).
        /// </summary>
        public MNode AddNode(MCrossSection cs, double y, double z, bool inquire = false)
        {
            foreach (MNode node in cs.Nodes)
            {
                if (node.Distance(y, z) < MConst.MIN_SEGMENT_LENGTH)
                {
                    return node;
                }
            }
            MNode newNode = new MNode(y, z);
            if (!inquire)
            {
                cs.AddNode(newNode);
            }
            return newNode;
        }

        /// <summary>
        /// Adds a segment from lastNode to (y, z) to panel, with position level1, and moves lastNode
        /// to its end. A null panel is made and added to the cross section first.
        /// </summary>
        public MSegment AddGeneralSegment(ref MPanel panel, ref MNode lastNode, double y, double z, MEnumLevel1 level1, MEnumForm form, MEnumRotationDirection dir, double radius, bool inquire = false)
        {
            MNode endNode = AddNode(CrossSection, y, z, inquire);
            if (panel == null)
            {
                panel = new MPanel();
                CrossSection.AddPanel(panel, "Panel");
            }
            MSegment segment = new MSegment(panel, lastNode, endNode, form, radius, dir);
            segment.Level1Position = level1;
            lastNode = endNode;
            return segment;
        }

        /// <summary>
        /// Where the horizontal or vertical line at yz meets panel (fromStart as for MPanel.curxLine);
        /// the node there, or null. With split set the panel's segment is split at the node.
        /// </summary>
        public MNode LineIntersection(MCrossSection cs, MPanel panel, int fromStart, double y, double z, MEnumLineDirection lineDir, double yz, bool split, ref MPoint intersectPoint, ref int segIndex, ref double fraction)
        {
            if (panel == null || panel.curxLine(fromStart, lineDir, yz, ref intersectPoint, ref segIndex, ref fraction) <= 0)
            {
                return null;
            }
            MNode node = AddNode(cs, intersectPoint.Y, intersectPoint.Z);
            if (split && segIndex >= 0 && segIndex < panel.Segments.Count)
            {
                panel.Segments[segIndex].SplitSegment(node);
            }
            return node;
        }

        /// <summary>
        /// Splits panel and every other panel of cs where they cross, so both run through a shared node there.
        /// </summary>
        public void PanelIntersection(MCrossSection cs, MPanel panel)
        {
            if (cs == null || panel == null)
            {
                return;
            }
            foreach (MPanel other in cs.Panels.ToList())
            {
                if (other == panel)
                {
                    continue;
                }
                foreach (MSegment seg in panel.Segments.ToList())
                {
                    foreach (MSegment otherSeg in other.Segments.ToList())
                    {
                        MPoint p1 = new MPoint();
                        MPoint p2 = new MPoint();
                        int hits = MCurLib.segIntersect(seg, otherSeg, ref p1, ref p2);
                        foreach (MPoint p in hits > 1 ? new[] { p1, p2 } : hits == 1 ? new[] { p1 } : new MPoint[0])
                        {
                            MNode node = AddNode(cs, p.Y, p.Z);
                            MSegment segPart = FindSegmentAt(panel, node);
                            if (segPart != null)
                            {
                                segPart.SplitSegment(node);
                            }
                            MSegment otherPart = FindSegmentAt(other, node);
                            if (otherPart != null)
                            {
                                otherPart.SplitSegment(node);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>The segment of panel that passes within the shortest segment length of node.</summary>
        private static MSegment FindSegmentAt(MPanel panel, MNode node)
        {
            MPoint nearest = new MPoint();
            foreach (MSegment seg in panel.Segments)
            {
                if (seg.distPoint2Seg(node, nearest) < MConst.MIN_SEGMENT_LENGTH)
                {
                    return seg;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes segments that run between the same two nodes as a segment of another panel: with
        /// fromPanel set the one on panel goes, else the other panel's.
        /// </summary>
        public void DeleteOverlapSegm(MCrossSection cs, MPanel panel, int fromPanel)
        {
            if (cs == null || panel == null)
            {
                return;
            }
            MPanel related = null;
            foreach (MSegment seg in panel.Segments.ToList())
            {
                foreach (MPanel other in cs.Panels.ToList())
                {
                    if (other == panel)
                    {
                        continue;
                    }
                    foreach (MSegment otherSeg in other.Segments.ToList())
                    {
                        bool same = (seg.StartNode == otherSeg.StartNode && seg.EndNode == otherSeg.EndNode)
                                 || (seg.StartNode == otherSeg.EndNode && seg.EndNode == otherSeg.StartNode);
                        if (same && seg.Form == otherSeg.Form)
                        {
                            cs.DeleteObject(fromPanel != 0 ? seg : otherSeg, ref related, true);
                            if (fromPanel != 0)
                            {
                                goto next;
                            }
                        }
                    }
                }
            next:;
            }
        }

        /// <summary>The nodes of the closed chain the segments make, in order round the loop.</summary>
        public static void CreatePolygonFromSegments(IEnumerable<MSegment> segments, List<MNode> polygon)
        {
            List<MSegment> left = segments.ToList();
            if (left.Count == 0)
            {
                return;
            }
            MSegment first = left[0];
            left.RemoveAt(0);
            polygon.Add(first.StartNode);
            MNode current = first.EndNode;
            while (left.Count > 0 && current.Distance(polygon[0]) >= MConst.MIN_SEGMENT_LENGTH)
            {
                polygon.Add(current);
                MSegment next = left.FirstOrDefault(seg => seg.StartNode.Distance(current) < MConst.MIN_SEGMENT_LENGTH || seg.EndNode.Distance(current) < MConst.MIN_SEGMENT_LENGTH);
                if (next == null)
                {
                    break;
                }
                left.Remove(next);
                current = next.StartNode.Distance(current) < MConst.MIN_SEGMENT_LENGTH ? next.EndNode : next.StartNode;
            }
            if (left.Count == 0 && current.Distance(polygon[0]) >= MConst.MIN_SEGMENT_LENGTH)
            {
                polygon.Add(current);
            }
        }

        /// <summary>A copy of the polygon made of new nodes at the same points.</summary>
        public static List<MNode> CopyPolygon(List<MNode> polygon)
        {
            return polygon.Select(node => new MNode(node.Y, node.Z)).ToList();
        }

        /// <summary>
        /// Cuts the polygon at the line Y = y: keeps the part with Y above y when keepAbove is set,
        /// else the part below; the cut edge runs along the line.
        /// </summary>
        public static void TrimPolygonY(List<MNode> polygon, double y, bool keepAbove)
        {
            List<MNode> result = new List<MNode>();
            for (int i = 0; i < polygon.Count; i++)
            {
                MNode a = polygon[i];
                MNode b = polygon[(i + 1) % polygon.Count];
                bool aIn = keepAbove ? a.Y >= y : a.Y <= y;
                bool bIn = keepAbove ? b.Y >= y : b.Y <= y;
                if (aIn)
                {
                    result.Add(a);
                }
                if (aIn != bIn)
                {
                    double t = (y - a.Y) / (b.Y - a.Y);
                    result.Add(new MNode(y, a.Z + t * (b.Z - a.Z)));
                }
            }
            polygon.Clear();
            polygon.AddRange(result);
        }

        /// <summary>The area of the polygon; y and z get its centroid.</summary>
        public static double CalcualteAreaPolygon(List<MNode> polygon, ref double y, ref double z)
        {
            double area = 0, sy = 0, sz = 0;
            for (int i = 0; i < polygon.Count; i++)
            {
                MNode a = polygon[i];
                MNode b = polygon[(i + 1) % polygon.Count];
                double cross = a.Y * b.Z - b.Y * a.Z;
                area += cross;
                sy += (a.Y + b.Y) * cross;
                sz += (a.Z + b.Z) * cross;
            }
            area /= 2;
            if (area != 0)
            {
                y = sy / (6 * area);
                z = sz / (6 * area);
            }
            return Math.Abs(area);
        }

        /// <summary>Widens bounding (U = Y, V = Z) to hold every node of the polygon.</summary>
        public static void CalcualtePolygonBounding(List<MNode> polygon, ref BoundingBox bounding)
        {
            foreach (MNode node in polygon)
            {
                bounding.MinU = Math.Min(bounding.MinU, node.Y);
                bounding.MaxU = Math.Max(bounding.MaxU, node.Y);
                bounding.MinV = Math.Min(bounding.MinV, node.Z);
                bounding.MaxV = Math.Max(bounding.MaxV, node.Z);
            }
        }

        /// <summary>
        /// Where the horizontal (at Z = pos) or vertical (at Y = pos) line meets the panels of cs;
        /// points and the panel of each. False when the line meets none.
        /// </summary>
        public static bool IntersectionPointsFromCrossSection(MCrossSection cs, double pos, MEnumLineDirection dir, ref List<MPoint> points, ref List<MPanel> panels)
        {
            foreach (MPanel panel in cs.Panels)
            {
                foreach (MSegment seg in panel.Segments)
                {
                    foreach (MPoint p in LineCuts(seg, dir, pos))
                    {
                        points.Add(p);
                        panels.Add(panel);
                    }
                }
            }
            return points.Count > 0;
        }

        /// <summary>
        /// The pieces of the line (horizontal at Z = pos, vertical at Y = pos) that lie inside the
        /// cell, as segments between the cut points in order along the line, and a reference to each
        /// panel the line cuts. False when the line misses the cell.
        /// </summary>
        public static bool IntersectionPointsFromCell(MCrossSection cs, MCell cell, double pos, MEnumLineDirection dir, ref List<MSegment> segments, ref List<MPanelReference> panels)
        {
            List<MPoint> cuts = new List<MPoint>();
            foreach (MSegment seg in cell.Segments)
            {
                foreach (MPoint p in LineCuts(seg, dir, pos))
                {
                    if (!cuts.Any(c => c.Distance(p) < MConst.MIN_SEGMENT_LENGTH))
                    {
                        cuts.Add(p);
                        if (seg.Panel != null)
                        {
                            panels.Add(new MPanelReference(seg.Panel, pos));
                        }
                    }
                }
            }
            cuts = dir == MEnumLineDirection.Horizontal ? cuts.OrderBy(p => p.Y).ToList() : cuts.OrderBy(p => p.Z).ToList();
            for (int i = 0; i + 1 < cuts.Count; i += 2)
            {
                MSegment piece = new MSegment();
                piece.StartNode = new MNode(cuts[i].Y, cuts[i].Z);
                piece.EndNode = new MNode(cuts[i + 1].Y, cuts[i + 1].Z);
                segments.Add(piece);
            }
            return segments.Count > 0;
        }

        /// <summary>The points where the line (horizontal at Z = pos, vertical at Y = pos) meets the segment.</summary>
        private static List<MPoint> LineCuts(MSegment seg, MEnumLineDirection dir, double pos)
        {
            MPoint p1 = new MPoint();
            MPoint p2 = new MPoint();
            switch (MCurLib.cirxLine(seg, dir, pos, ref p1, ref p2))
            {
                case MEnumIntersect.CIRX1:
                    return new List<MPoint> { p1 };
                case MEnumIntersect.CIRX2A:
                case MEnumIntersect.CIRX2B:
                    return new List<MPoint> { p1, p2 };
                default:
                    return new List<MPoint>();
            }
        }

        /// <summary>Adds every segment of the cross section's panels to segments.</summary>
        public static void GetCrossSectionSegments(MCrossSection cs, System.Collections.ArrayList segments)
        {
            List<MSegment> all = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(cs, all);
            segments.AddRange(all);
        }

        /// <summary>Adds the segments of the cross section whose Level 2 position is level2.</summary>
        public static void GetCrossSectionSegments(MCrossSection cs, int level2, System.Collections.ArrayList segments)
        {
            List<MSegment> all = new List<MSegment>();
            CrossSectionUtils.GetCrossSectionSegments(cs, all);
            segments.AddRange(all.Where(seg => (int)seg.Level2Position == level2).ToList());
        }

        /// <summary>
        /// The yield stress of the hull material at height z (mm) from the vessel's material data: the
        /// bottom value up to the high strength steel height of the bottom, the deck value from the
        /// deck's high strength steel height down from the deck (depth D), else the mid value.
        /// </summary>
        protected double getYieldFromZ(double x, double z)
        {
            CsisModel.ShipDataDS.CVesselMaterialAttr material = Ship.ShipData.CVesselMaterialAttr;
            double depth = Ship.GetDouble(CsisModel.AttrShip.IDAD_SHIP_D) * 1000;
            if (z <= material.mHSSteelBottom * 1000)
            {
                return material.mSigmaFBott;
            }
            if (z >= depth - material.mHSSteelDeck * 1000)
            {
                return material.mSigmaFDeck;
            }
            return material.mSigmaFMid;
        }

        /// <summary>
        /// The ship's transverse bulkhead positions, sorted along the ship, and the x position (mm) of
        /// each (NaN when its frame position can't be read).
        /// </summary>
        protected void GetTransBulkheads(System.Collections.ArrayList transPositions, System.Collections.ArrayList xPositions)
        {
            CsisModel.ShipDataDS ds = Ship.ShipData.DataSet;
            if (ds == null)
            {
                return;
            }
            foreach (CsisModel.ShipDataDS.CTransBulkPositionsRow row in ds.CTransBulkPositions)
            {
                if (row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached)
                {
                    continue;
                }
                PositionEntry entry = new PositionEntry(this);
                entry.Position = row.IsmPosNull() ? null : row.mPos;
                entry.Entry = row;
                transPositions.Add(entry);
            }
            transPositions.Sort();
            foreach (PositionEntry entry in transPositions)
            {
                string frame, error;
                double x;
                xPositions.Add(entry.Position != null && Ship.FrameTable.TryEvaluateXPosString(entry.Position, out frame, out x, out error) ? x : double.NaN);
            }
        }

        /// <summary>Removes the panel's last segment when its end node joins no other segment.</summary>
        protected void DeleteLastSegmIfLooseEnd(MCrossSection cs, MPanel panel)
        {
            if (panel.Segments.Count == 0)
            {
                return;
            }
            MSegment last = panel.Segments[panel.Segments.Count - 1];
            if (last.EndNode.Segments.Count <= 1)
            {
                MPanel related = null;
                cs.DeleteObject(last, ref related, true);
            }
        }

        /// <summary>
        /// The reference point (Forward unless the bulkhead type of the extent says otherwise) and the
        /// corrugation depth of a transverse bulkhead section: the hVCorrug of its first panel holding
        /// a ProfileLongBhd segment, or 0 for a plane bulkhead.
        /// </summary>
        public static double GetTransBulkheadReferencePointAndOffset(CsisModel.ShipDataDS shipData, MCrossSection cs, string extentScriptId, ref MEnumReferencePoint referencePoint)
        {
            referencePoint = MEnumReferencePoint.Forward;
            foreach (CsisModel.ShipDataDS.CTypTransStructRow typeRow in shipData.CTypTransStruct)
            {
                if (typeRow.RowState != System.Data.DataRowState.Deleted && typeRow.RowState != System.Data.DataRowState.Detached
                    && !typeRow.IsmScriptIDNull() && !typeRow.IsmReferencePointNull() && typeRow.mScriptID == extentScriptId)
                {
                    referencePoint = (MEnumReferencePoint)typeRow.mReferencePoint;
                    break;
                }
            }
            foreach (MPanel panel in cs.Panels)
            {
                if (panel.hVCorrug > 0.1 && panel.Segments.Any(seg => seg.Level1Position == MEnumLevel1.ProfileLongBhd))
                {
                    return panel.hVCorrug;
                }
            }
            return 0;
        }

        /// <summary>
        /// Where the horizontal line at z meets the panel of the references on the given side: u gets
        /// the cut nearest y (by size on a mirrored cell). False when no such panel is cut.
        /// </summary>
        public static bool GetEquivalentYFromPanels(double z, double y, MCrossSection cs, List<MPanelReference> panelRefs, MEnumSegmentSide side, bool isMirror, ref double u)
        {
            bool found = false;
            double best = double.MaxValue;
            foreach (MPanelReference panelRef in panelRefs.Where(r => r.Side == side))
            {
                MPanel panel = panelRef.Panel ?? cs.Panels.FirstOrDefault(p => p.ScriptId == panelRef.ScriptId);
                if (panel == null)
                {
                    continue;
                }
                foreach (MSegment seg in panel.Segments)
                {
                    foreach (MPoint p in LineCuts(seg, MEnumLineDirection.Horizontal, z))
                    {
                        double py = isMirror ? Math.Abs(p.Y) : p.Y;
                        if (Math.Abs(py - y) < best)
                        {
                            best = Math.Abs(py - y);
                            u = py;
                            found = true;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// The outermost y (mm) where the horizontal line at z (mm) cuts the compartment's cells in the
        /// cross section at x (mm). False when no cell of the compartment is cut there.
        /// </summary>
        public bool GetCompartmentTransverseExtent(CsisModel.CompAndLoadsDS.CCompartment comp, double x, double z, out double yMin, out double yMax)
        {
            yMin = 0;
            yMax = 0;
            MSegment segMin = null, segMax = null;
            return CutCompartment(comp, GetCrossSectionAtX(x), z, ref yMin, ref yMax, ref segMin, ref segMax);
        }

        /// <summary>As above in the first cross section holding the compartment; ymin/ymax stay as given when nothing is cut.</summary>
        public void GetCompartmentTransverseExtent(CsisModel.CompAndLoadsDS.CCompartment comp, double z, ref double ymin, ref double ymax)
        {
            MSegment segMin = null, segMax = null;
            CutCompartment(comp, null, z, ref ymin, ref ymax, ref segMin, ref segMax);
        }

        /// <summary>
        /// As the (x, z) form for a 3D compartment (its cells in the extent holding x), giving the cut nearest
        /// the centreline and the one nearest the side with the cell segments cut there.
        /// </summary>
        public bool GetCompartmentTransverseExtent(MCompartment3D comp, double x, double z, ref double yMidCL, ref double yMidSide, ref MSegment midCLSegment, ref MSegment midSideSegment)
        {
            MCrossSection cs = GetCrossSectionAtX(x);
            MCrossSectionExtent extent = cs == null ? null : CsComponent.CrossSectionExtents.FirstOrDefault(e => e.CrossSections.Contains(cs));
            double yMin = 0, yMax = 0;
            MSegment segMin = null, segMax = null;
            if (comp == null || extent == null
                || !CutCells(comp.Cells3D.Where(c => extent.GetCellByCSISId(c.CSISCell3DID) == c), z, ref yMin, ref yMax, ref segMin, ref segMax))
                return false;
            bool minAtCL = Math.Abs(yMin) <= Math.Abs(yMax);
            yMidCL = minAtCL ? yMin : yMax;
            yMidSide = minAtCL ? yMax : yMin;
            midCLSegment = minAtCL ? segMin : segMax;
            midSideSegment = minAtCL ? segMax : segMin;
            return true;
        }

        /// <summary>
        /// Cuts the compartment's cells (its CCell rows, looked up in their extent) at z; only cells of the
        /// extent holding cs, or of the first extent found when cs is null.
        /// </summary>
        private bool CutCompartment(CsisModel.CompAndLoadsDS.CCompartment comp, MCrossSection cs, double z, ref double yMin, ref double yMax, ref MSegment segMin, ref MSegment segMax)
        {
            if (comp == null || CsComponent == null)
                return false;
            MCrossSectionExtent extent = cs == null ? null : CsComponent.CrossSectionExtents.FirstOrDefault(e => e.CrossSections.Contains(cs));
            if (cs != null && extent == null)
                return false;
            List<MCell3D> cells = new List<MCell3D>();
            foreach (System.Data.DataRow row in comp.GetChildRows("FK_CCompartment_CCell"))
            {
                CsisModel.CompAndLoadsDS.CCellRow cellRow = (CsisModel.CompAndLoadsDS.CCellRow)row;
                string extentId = cellRow.IsmExtentIDNull() ? null : cellRow.mExtentID;
                if (extent == null)
                    extent = CsComponent.CrossSectionExtents.FirstOrDefault(e => e.ScriptId == extentId);
                MCell3D cell3D = extent != null && extent.ScriptId == extentId ? extent.GetCellByCSISId(cellRow.CCell_Id) : null;
                if (cell3D != null)
                    cells.Add(cell3D);
            }
            return CutCells(cells, z, ref yMin, ref yMax, ref segMin, ref segMax);
        }

        /// <summary>The lowest and highest y where the horizontal line at z cuts the cells' 2D segments, and the segments cut there.</summary>
        private static bool CutCells(IEnumerable<MCell3D> cells, double z, ref double yMin, ref double yMax, ref MSegment segMin, ref MSegment segMax)
        {
            bool found = false;
            foreach (MCell3D cell3D in cells)
            {
                if (cell3D.Cell2D == null)
                    continue;
                foreach (MSegment seg in cell3D.Cell2D.Segments)
                {
                    foreach (MPoint p in LineCuts(seg, MEnumLineDirection.Horizontal, z))
                    {
                        if (!found || p.Y < yMin) { yMin = p.Y; segMin = seg; }
                        if (!found || p.Y > yMax) { yMax = p.Y; segMax = seg; }
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
