/*
 * Builds the labelled coordinate grid of a 2D drawing from the workspace's frame table and
 * girder/bulkhead grid, then answers snap queries for UV nodes against that grid and against the
 * figures in the drawing. The projection picks which coordinate of its first point is the section
 * position. The U and V axis names then choose the data for each grid: frame positions plus girder
 * locations for x, or YZ grid lines evaluated at the position for y and z. The setup overloads
 * store the drawing and rebuild the two position lists, and the snap and resolve methods later
 * read that shared state. Object snapping tries stiffeners first, then plate seams, then any other
 * snappable segment, and picks U or V from node offsets or segment extent.
 */
using GALDALOR.Obrezo.HullGeometry.Figures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;
using DynamicGeometry;
using Math = DynamicGeometry.Math;
using Settings = DynamicGeometry.Settings;
using PluginWorkspace = GALDALOR.Commons.Plugin.Model.PluginWorkspace;


namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    using FrameTable = GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable;
    using GirdersAndBulkheads = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads;

    public class Grid2DHelper
    {
        /// <summary>
        /// Grid positions for the U axis, as (value, label) pairs. They are rebuilt on each grid
        /// setup and handed to the drawing's X grid as the same instance, so the grid and the snap
        /// lookups read one list.
        /// </summary>
        private List<KeyValuePair<double, string>> _uPositionList;
        private List<KeyValuePair<double, string>> _vPositionList;
        // maintain dynamic geometry drawing
        private Drawing _drawing;
        /// <summary>
        /// True once the four-argument setup overload has stored a drawing. The drawing is stored
        /// even when that overload then returns early because the frame table or the girders are
        /// missing.
        /// </summary>
        public bool IsInitialized()
        {
            return _drawing != null;
        }
        /// <summary>
        /// Maps the projection to the section position passed on: P1.X for the XY family, P1.Y for
        /// the ZX family, P1.Z for the ZY family and 0 for RZ. Any other projection only clears
        /// both grids and does not store the drawing.
        /// </summary>
        public void SetDrawingGridFromFrameTables(PluginWorkspace workspace, Drawing drawing, Projection2D projection2D)
        {
            switch (projection2D.Projection)
            {
                case EnumProjection.ProjXY:
                case EnumProjection.ProjX1Y:
                case EnumProjection.ProjXY1:
                    SetDrawingGridFromFrameTables(workspace, drawing, projection2D, projection2D.P1.X);
                    break;
                case EnumProjection.ProjZX:
                case EnumProjection.ProjZX1:
                case EnumProjection.ProjY1ZX1:
                    SetDrawingGridFromFrameTables(workspace, drawing, projection2D, projection2D.P1.Y);
                    break;
                case EnumProjection.ProjZY:
                case EnumProjection.ProjZ1Y:
                case EnumProjection.ProjZY1:
                    SetDrawingGridFromFrameTables(workspace, drawing, projection2D, projection2D.P1.Z);
                    break;
                case EnumProjection.ProjRZ:
                    SetDrawingGridFromFrameTables(workspace, drawing, projection2D, 0);
                    break;
                default:
                    drawing.CoordinateGrid.GridLines.Xgrid?.Clear();
                    drawing.CoordinateGrid.GridLines.Ygrid?.Clear();
                    break;
            }
        }
        public void SetDrawingGridFromFrameTables(PluginWorkspace workspace, Drawing drawing, Projection2D projection2D, double position)
        {
            _drawing = drawing;

            // Only the first FrameTable and the first GirdersAndBulkheads child are used. If
            // either is absent, the drawing's grids and both position lists keep whatever they
            // held before.
            var frameTable = workspace.Children.OfType<FrameTable>().FirstOrDefault();
            var girdersBulkheads = workspace.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();
            if (girdersBulkheads == null || frameTable == null)
                return;

            SetDrawingGridFromFrameTables(drawing,projection2D,position,frameTable,girdersBulkheads);
        }

        /// <summary>
        /// U feeds the drawing's X grid and V feeds its Y grid. Each axis name is matched
        /// case-insensitively against x, y and z. An unmatched name clears that grid and leaves its
        /// list new and empty, so snap lookups on that axis then find nothing.
        /// </summary>
        private void SetDrawingGridFromFrameTables(Drawing drawing, Projection2D projection2D, double position, FrameTable frameTable, GirdersAndBulkheads girdersBulkheads)
        {
            var ygrid = girdersBulkheads.YZGrid;
            // Fresh lists are created on every call, so lists already handed to the drawing by an
            // earlier call are replaced rather than changed.
            _uPositionList = new List<KeyValuePair<double, string>>();
            _vPositionList = new List<KeyValuePair<double, string>>();
            var uName = projection2D.GetUAxisName();
            var vName = projection2D.GetVAxisName();
            var isSet = false;
            if (string.Equals(uName, "x", StringComparison.OrdinalIgnoreCase))
            {
                PrepareXPositions(ref _uPositionList, frameTable, girdersBulkheads);
                isSet = true;
            }
            else if (string.Equals(uName, "y", StringComparison.OrdinalIgnoreCase))
            {
                _uPositionList.AddRange(GetKeyValuePairListYZ(ygrid.GridLinesY, position));
                isSet = true;
            }
            else if (string.Equals(uName, "z", StringComparison.OrdinalIgnoreCase))
            {
                _uPositionList.AddRange(GetKeyValuePairListYZ(ygrid.GridLinesZ, position));
                isSet = true;
            }
            else
            {
                drawing.CoordinateGrid.GridLines.Xgrid?.Clear();
            }
            if (isSet)
            {
                // The drawing keeps a reference to this list, and GetNodeSnapFromUList searches
                // the same one.
                drawing.CoordinateGrid.GridLines.Xgrid = _uPositionList;
                drawing.CoordinateGrid.GridLines.XAxisLabel = uName;
            }

            // Reset so that the V axis is judged on its own match and not on the U result.
            isSet = false;
            if (string.Equals(vName, "x", StringComparison.OrdinalIgnoreCase))
            {
                PrepareXPositions(ref _vPositionList, frameTable, girdersBulkheads);
                isSet = true;
            }
            else if (string.Equals(vName, "y", StringComparison.OrdinalIgnoreCase))
            {
                _vPositionList.AddRange(GetKeyValuePairListYZ(ygrid.GridLinesY, position));
                isSet = true;
            }
            else if (string.Equals(vName, "z", StringComparison.OrdinalIgnoreCase))
            {
                _vPositionList.AddRange(GetKeyValuePairListYZ(ygrid.GridLinesZ, position));
                isSet = true;
            }
            else
            {
                drawing.CoordinateGrid.GridLines.Ygrid?.Clear();
            }
            if (isSet)
            {
                drawing.CoordinateGrid.GridLines.Ygrid = _vPositionList;
                drawing.CoordinateGrid.GridLines.YAxisLabel = vName;
            }
        }

        /// <summary>
        /// The parameter is passed by ref because Distinct().ToList() builds a new list. Without
        /// ref, the field would keep the undeduplicated list. Distinct compares both value and
        /// label, so a frame and a girder at the same position both stay, e.g. "#25" and "12500
        /// mm". Entries keep frame-then-girder order and are not sorted.
        /// </summary>
        private void PrepareXPositions(ref List<KeyValuePair<double, string>> uPositionList, FrameTable frameTable, GirdersAndBulkheads girdersBulkheads)
        {
            uPositionList.AddRange(GetKeyValuePairListX(frameTable));
            uPositionList.AddRange(GetKeyValuePairListBulkheads(girdersBulkheads.GirderPositions.Locations));
            uPositionList = uPositionList.Distinct().ToList();
        }

        /// <summary>
        /// Each grid line is evaluated at the section position through GetValueInMeter and labelled
        /// with its ScriptableName. The pairs are ordered ascending by value. The ordering is
        /// deferred, but the callers' AddRange enumerates it at once.
        /// </summary>
        private static IEnumerable<KeyValuePair<double, string>> GetKeyValuePairListYZ(IEnumerable<GridLine>  gridLines, double position)
        {
            return gridLines
                .Select(l => new KeyValuePair<double, string>(l.GetValueInMeter(position), l.ScriptableName))
                .OrderBy(x => x.Key);

        }
        private static IEnumerable<KeyValuePair<double, string>> GetKeyValuePairListX(IFrameTableModel frameTable)
        {
            // Sections whose Xp is null are skipped. The frame position is divided by 1000 to sit
            // on the same scale as the meter values of the other lists, e.g. 12500 becomes 12.5
            // with label "#25" for frame 25.
            return frameTable.FrameSections.Where(x => x.Xp != null).Select(section => new KeyValuePair<double, string>(frameTable.GetPosOfFrameNo(section.FrameNo) / 1000.0, "#" + section.FrameNo)).ToList();
        }

        private static IEnumerable<KeyValuePair<double, string>> GetKeyValuePairListBulkheads(IList<GirderPosition> positions)
        {
            // The key is the meter value. The label shows millimetres with at most one decimal in
            // invariant culture, e.g. 1.5 gives "1500 mm" and 2.34567 gives "2345.7 mm".
            return positions.Select(position => new KeyValuePair<double, string>(position.Meter, (position.Meter * 1000.0).ToString("0.#",System.Globalization.CultureInfo.InvariantCulture) + " mm")).ToList();

        }
        /// <summary>
        /// Returns the label of the first U entry whose value lies within Tolerance.Snap1D of val.
        /// This is the first match in list order, not the nearest one. The lookup runs only when
        /// the UseReferencesToYZGrid setting is on; holding Alt alone flips that setting for the
        /// call, while Alt combined with another modifier does not. The result is an empty string
        /// when the lookup is off, before any setup, or when nothing matches.
        /// </summary>
        public string GetNodeSnapFromUList(double val)
        {
            var reverseSnappingSetting = Properties.Settings.Default.UseReferencesToYZGrid;
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                reverseSnappingSetting = !reverseSnappingSetting;
            }
            if (reverseSnappingSetting && _uPositionList != null)
            {
                foreach (var pair in _uPositionList.Where(pair => System.Math.Abs(pair.Key - val) < Tolerance.Snap1D))
                {
                    return pair.Value;
                }
            }
            return string.Empty;

        }
        /// <summary>
        /// Same lookup as GetNodeSnapFromUList, applied to the V list.
        /// </summary>
        public string GetNodeSnapFromVList(double val)
        {
            var reverseSnappingSetting = Properties.Settings.Default.UseReferencesToYZGrid;
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                reverseSnappingSetting = !reverseSnappingSetting;
            }
            if (reverseSnappingSetting && _vPositionList != null)
            {
                foreach (var pair in _vPositionList.Where(pair => System.Math.Abs(pair.Key - val) < Tolerance.Snap1D))
                {
                    return pair.Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Priority order is a stiffener hit, then a plate stiffener, then a plate seam, then
        /// another segment. snapObject is null and snapU false on failure. snapU tells the caller
        /// which coordinate the node follows. A node without a model node never snaps.
        /// </summary>
        public bool ResolveSnapObject(GrUVNode grNode, GeneralPanel parentPanel, out IObjectSnappableTo snapObject, out bool snapU)
        {
            snapObject = null;
            snapU = false;

            if (grNode.Node == null)
                return false;

            // Stiffener snapping needs both the global setting and the panel's snappable ancestor
            // accepting the Stiffener type.
            if (Settings.Instance.EnableSnapToStiff && ISnapToExtensions.AllowSnappingTo(parentPanel.SnappableAncestor, typeof(Stiffener)))
            {
                // resolve snap to stiff
                var grStiff2D = _drawing.Figures.HitTest<GrStiffener2D>(grNode.Coordinates);
                if (grStiff2D != null)
                {
                    snapObject = grStiff2D.Stiffener.Stiffener;
                    return true;
                }

                var point = new Point(grNode.Coordinates.X, grNode.Coordinates.Y);
                // SnapTo may move point toward the stiffener within the settings tolerance divided
                // by 1000. The panel's own stiffener is skipped. snapU is true when the direction
                // at the snapped point is steeper in Y than in X, e.g. (0.2, 0.9) gives true and
                // (0.9, 0.2) gives false.
                foreach (var grPlateStiff in _drawing.Figures.Where(f => f is GrTrvPlateStiffener).Cast<GrTrvPlateStiffener>())
                {
                    if (!ReferenceEquals(parentPanel.SnappableAncestor,grPlateStiff.TrvPlateStiffener.Stiffener) && grPlateStiff.SnapTo(ref point, false, false, Settings.Instance.SnapTolerance / 1000.0))
                    {
                        snapObject = grPlateStiff.TrvPlateStiffener.Stiffener;
                        var dir = grPlateStiff.GetDirection(point);
                        snapU = Math.Abs(dir.X) < Math.Abs(dir.Y);
                        return true;
                    }
                }
            }


            // When line snapping is enabled, the result is always decided inside this block and
            // the final return false is not reached.
            if (Settings.Instance.EnableSnapToLine)
            {
                // resolve snap to seam
                if (ISnapToExtensions.AllowSnappingTo(parentPanel.SnappableAncestor, typeof(PlateSeam)))
                {
                    // Seams need both line snapping and the ancestor accepting PlateSeam. The
                    // panel's own seam is skipped the same way as its own stiffener.
                    var point = new Point(grNode.Coordinates.X, grNode.Coordinates.Y);
                    foreach (var grSeam in _drawing.Figures.OfType<GrPlateSeam>())
                    {
                        if (!ReferenceEquals(parentPanel.SnappableAncestor ,grSeam.TrvPlateSeam2DIntersect.Seam) && grSeam.SnapTo(ref point, false, false, Settings.Instance.SnapTolerance / 1000.0))
                        {
                            snapObject = grSeam.TrvPlateSeam2DIntersect.Seam;
                            var dir = grSeam.GetDirection();
                            snapU = Math.Abs(dir.X) < Math.Abs(dir.Y);
                            return true;
                        }
                    }
                }

                // resolve snap to other figure segment
                var grSegment = _drawing.Figures.OfType<ISnapableSegment>().FirstOrDefault(s => s.Visible && !s.IsSegmentOn(parentPanel) && parentPanel.SnappableAncestor.AllowSnappingTo(s.SnapableObject) && s.IsPointWithinCustomTolerance(grNode.Center, Settings.Instance.SnapTolerance / 1000.0));
                // The segment is the first visible one that does not lie on this panel, that the
                // ancestor accepts, and that is within tolerance of the node centre. If there is
                // none, the helper returns false.
                return ResolveSnapSegment(grSegment,grNode,parentPanel, out snapU, out snapObject);
            }

            return false;

        }


        /// <summary>
        /// snapU starts true. The coordinate preferred from a neighbouring node is used when the
        /// segment has enough extent along it; otherwise the other coordinate is used when that is
        /// allowed, and the snap fails when it is not.
        /// </summary>
        private static bool ResolveSnapSegment(ISnapableSegment grSegment, GrUVNode node, GeneralPanel parentPanel, out bool snapU, out IObjectSnappableTo snapObject)
        {
            snapU = true;
            snapObject = null;

            var snappableObj = grSegment?.SnapableObject;
            if (snappableObj == null || node.Node == null)
                return false;

            // This repeats the ancestor checks so that the helper holds by itself, and it rejects
            // snapping a panel onto its own object.
            if (ReferenceEquals(parentPanel.SnappableAncestor, snappableObj) || !parentPanel.SnappableAncestor.AllowSnappingTo(snappableObj))
                return false; // no self snapping

            EnumUVCoordinate uv;
            bool isOtherCoordinateAllowed;
            if (TryGetPreferredSnapCoordinate(node, parentPanel, out uv, out isOtherCoordinateAllowed))
            {
                if (CanSnap(grSegment, uv))
                {
                    snapU = uv == EnumUVCoordinate.U;
                } else if (isOtherCoordinateAllowed)
                    snapU = uv != EnumUVCoordinate.U;
                else
                    return false;

            }
            else
            {
                // Reached only for a panel with no UV nodes, because the panel overload returns
                // true whenever at least one node exists. The segment's own shape then decides.
                uv = GetPreferredSnapCoordinateFromSnapPanel(grSegment);
                snapU = uv == EnumUVCoordinate.U;

            }

            snapObject = snappableObj;
            return true;
        }

        /// <summary>
        /// The neighbour is chosen by position: index 0 uses index 1, and index i greater than 0
        /// uses i-1. A node missing from the list uses the last node. A lone node falls through to
        /// the last node, which is itself, so both deltas are zero. The method returns false, with
        /// U, only for an empty node list.
        /// </summary>
        private static bool TryGetPreferredSnapCoordinate(GrUVNode grNode, GeneralPanel panel, out EnumUVCoordinate uv, out bool isOtherCoordinateAllowed)
        {
            UVNode otherNode = null;
            isOtherCoordinateAllowed = true;
            for (var i = 0; i < panel.UVNodes.Count; i++)
            {
                if (ReferenceEquals(panel.UVNodes[i], grNode.Node))
                {
                    if (i == 0 && panel.UVNodes.Count > 1)
                        otherNode = panel.UVNodes[1];
                    else if (i > 0)
                        otherNode = panel.UVNodes[i - 1];

                    if (otherNode != null)
                        return TryGetPreferredSnapCoordinate(grNode, otherNode, out uv, out isOtherCoordinateAllowed);
                }
            }

            if (panel.UVNodes.Count > 0)
            {
                otherNode = panel.UVNodes.Last();
                return TryGetPreferredSnapCoordinate(grNode, otherNode, out uv, out isOtherCoordinateAllowed);
            }
            
            uv = EnumUVCoordinate.U;
            return false;
        }
        /// <summary>
        /// The coordinate with the larger offset from the other node wins, and ties go to U. The
        /// other coordinate is allowed only when the winning offset exceeds 0.001. For example,
        /// current (2.0, 5.0) against other (2.0005, 1.0) gives deltaU 0.0005 and deltaV 4, so the
        /// result is V with the other coordinate allowed.
        /// </summary>
        private static bool TryGetPreferredSnapCoordinate(GrUVNode currentNode, UVNode otherNode, out EnumUVCoordinate uv, out bool isOtherCoordinateAllowed)
        {
            isOtherCoordinateAllowed = true;

            var deltaU = Math.Abs(currentNode.X - otherNode.UPos.ValueInMeter);
            var deltaV = Math.Abs(currentNode.Y - otherNode.VPos.ValueInMeter);
            if (deltaV > deltaU)
            {
                uv = EnumUVCoordinate.V;
                isOtherCoordinateAllowed = deltaV > 0.001;
                return true;
            }

            uv = EnumUVCoordinate.U;
            isOtherCoordinateAllowed = deltaU > 0.001;
            return true;
        }
        /// <summary>
        /// A polyline or Bezier whose endpoints span at least as much in X as in Y yields V,
        /// otherwise U. Other segment types and segments with fewer than two points yield U.
        /// </summary>
        private static EnumUVCoordinate GetPreferredSnapCoordinateFromSnapPanel(ISnapableSegment grSegment)
        {
            var grPolyline = grSegment as Polyline;
            if (grPolyline != null && grPolyline.Vertices.Count > 1)
            {
                var startVertex = (IPoint)grPolyline.Vertices.First();
                var endVertex = (IPoint)grPolyline.Vertices.Last();
                if (Math.Abs(startVertex.Coordinates.X - endVertex.Coordinates.X) >= Math.Abs(startVertex.Coordinates.Y - endVertex.Coordinates.Y))
                    return EnumUVCoordinate.V;
            }
            else
            {
                var grBezier = grSegment as Bezier;
                if (grBezier != null && grBezier.Info.Points is { Length: > 1 })
                {
                    var startPoint = grBezier.Info.Points.First();
                    var endPoint = grBezier.Info.Points.Last();
                    if (Math.Abs(startPoint.X - endPoint.X) >= Math.Abs(startPoint.Y - endPoint.Y))
                        return EnumUVCoordinate.V;
                }
            }

            return EnumUVCoordinate.U;
        }
        /// <summary>
        /// U needs the segment to span in Y, and V needs it to span in X, as the Polyline and
        /// Bezier overloads below show.
        /// </summary>
        private static bool CanSnap(ISnapableSegment grSegment, EnumUVCoordinate uv)
        {
            if (uv == EnumUVCoordinate.U)
                return CanSnapU(grSegment);

            return CanSnapV(grSegment);
        }
        /// <summary>
        /// Segments that are neither a polyline nor a Bezier with two or more points cannot snap on
        /// either coordinate.
        /// </summary>
        private static bool CanSnapU(ISnapableSegment grSegment)
        {
            var grPolyline = grSegment as Polyline;
            if (grPolyline != null && grPolyline.Vertices.Count > 1)
                return CanSnapU(grPolyline);

            var grBezier = grSegment as Bezier;
            if (grBezier != null && grBezier.Info.Points is { Length: > 1 })
                return CanSnapU(grBezier);

            return false;
        }
        private static bool CanSnapV(ISnapableSegment grSegment)
        {
            var grPolyline = grSegment as Polyline;
            if (grPolyline != null && grPolyline.Vertices.Count > 1)
                return CanSnapV(grPolyline);

            var grBezier = grSegment as Bezier;
            if (grBezier != null && grBezier.Info.Points is { Length: > 1 })
                return CanSnapV(grBezier);
            return false;
        }

        /// <summary>
        /// Only the first and last vertices are compared, so intermediate vertices do not affect
        /// the result. The Y span must exceed Tolerance.SnapPlateSeam.
        /// </summary>
        private static bool CanSnapU(Polyline xPolyline)
        {
            var startVertex = (IPoint)xPolyline.Vertices.First();
            var endVertex = (IPoint)xPolyline.Vertices.Last();
            return Math.Abs(startVertex.Coordinates.Y - endVertex.Coordinates.Y) > Tolerance.SnapPlateSeam;
        }
        private static bool CanSnapV(Polyline xPolyline)
        {
            var startVertex = (IPoint)xPolyline.Vertices.First();
            var endVertex = (IPoint)xPolyline.Vertices.Last();
            return Math.Abs(startVertex.Coordinates.X - endVertex.Coordinates.X) > Tolerance.SnapPlateSeam;
        }

        /// <summary>
        /// Callers reach this only after checking that Points has more than one entry.
        /// </summary>
        private static bool CanSnapU(Bezier xBezier)
        {
            var startPoint = xBezier.Info.Points!.First();
            var endPoint = xBezier.Info.Points.Last();
            return Math.Abs(startPoint.Y - endPoint.Y) > Tolerance.SnapPlateSeam;
        }
        private static bool CanSnapV(Bezier xBezier)
        {
            var startPoint = xBezier.Info.Points.First();
            var endPoint = xBezier.Info.Points.Last();
            return Math.Abs(startPoint.X - endPoint.X) > Tolerance.SnapPlateSeam;
        }

        /// <summary>
        /// Candidates exclude the node itself and its slave nodes. They must fall inside a square
        /// of half-width SnapTolerance/1000 around the node and are ordered by Manhattan distance.
        /// The method returns null rather than an empty sequence when nothing qualifies.
        /// </summary>
        public IEnumerable<GrUVNode> ResolveSnapNode(GrUVNode node)
        {
            var result = _drawing.Figures.OfType<GrUVNode>().Where(n => n != node && !node.Node.GetSlaves().Contains(n.Node)).Where(n =>
                    Math.Abs(n.X - node.X) < Settings.Instance.SnapTolerance / 1000 &&
                    Math.Abs(n.Y - node.Y) < Settings.Instance.SnapTolerance / 1000)
                .Select(n => new { Obj = n, Distance = Math.Abs(n.X - node.X) + Math.Abs(n.Y - node.Y) }).OrderBy(x => x.Distance).ToList();

            return result.Count > 0 ? result.Select(n => n.Obj) : null;
        }

        /// <summary>
        /// Uses the fixed Tolerance.Snap window instead of the user setting and returns only the
        /// nearest node by Manhattan distance, or null.
        /// </summary>
        public GrUVNode ResolveSnapNode(double iXInMeter, double iYInMeter)
        {
            var result = _drawing.Figures.OfType<GrUVNode>().Where(n =>
                    Math.Abs(n.X - iXInMeter) < Tolerance.Snap &&
                    Math.Abs(n.Y - iYInMeter) < Tolerance.Snap)
                .Select(n => new { Obj = n, Distance = Math.Abs(n.X - iXInMeter) + Math.Abs(n.Y - iYInMeter) }).OrderBy(x => x.Distance).ToList();

            return result.Count > 0 ? result.First().Obj : null;
        }

        /// <summary>
        /// Delegates to TrvBulkHelper with the drawing stored by the last grid setup.
        /// </summary>
        public List<object> ResolveFeasiblePanels(Point point)
        {
            return TrvBulkHelper.ResolveFeasiblePanels(point, _drawing);
        }
    }


}
