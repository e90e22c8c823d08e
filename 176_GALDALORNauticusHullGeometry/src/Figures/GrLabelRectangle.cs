/*
 * Places four coordinate labels at the corners of the region that a set of selected panels covers
 * in a 2D projection, with a dashed green cross at each corner. Prepare works out the corners once
 * into _cornerPoints3D, then builds the labels and crosses and adds them to the drawing. For a
 * coordinate-plane view the corners come from the projected bounding box; otherwise they come from
 * where the first panel's first reference surface crosses the edges of that box. Each label shows
 * the coordinates multiplied by 1000, with x replaced by a frame number when the workspace holds a
 * frame table. UpdateVisual later resizes the crosses from the measured label text height, and
 * Remove takes the labels and crosses back out of the drawing.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using DynamicGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// The labels and crosses are separate figures added straight to Drawing.Figures, not children
    /// of this figure, so Visible and Remove have to reach them through the fields below.
    /// </summary>
    public class GrLabelRectangle : CompositeFigure
    {
        /// <summary>
        /// The integer values index _cornerPoints3D directly: LeftTop 0, LeftBottom 1, RightTop 2,
        /// RightBottom 3. Reordering the members would move every label and cross to another
        /// corner.
        /// </summary>
        public enum CornerEnum { LeftTop, LeftBottom, RightTop, RightBottom }
        /// <summary>
        /// Null when there is no workspace service, when the current workspace is not a
        /// PluginWorkspace, or when that workspace has no FrameTable child; GetLabel then prints x
        /// as a plain number.
        /// </summary>
        private readonly FrameTable.Plugin.Model.FrameTable _frameTable;

        public GrLabelRectangle()
        {
            _frameTable = null;
            // The null-conditional stops a missing workspace service from throwing. The 'as' cast
            // yields null for any other workspace type, which leaves _frameTable null.
            var frameTablePluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
            if (frameTablePluginWorkspace != null)
            {
                // Only the first FrameTable child is used if the workspace holds several.
                _frameTable = frameTablePluginWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            }
        }

        #region private members

        /// <summary>
        /// One label per corner, set by Prepare. GetCorner4Label tells them apart by reference, so
        /// these fields must keep pointing at the same instances that were handed out.
        /// </summary>
        protected GrLabel _LeftTopLabel;
        protected GrLabel _LeftBottomLabel;
        protected GrLabel _RightTopLabel;
        protected GrLabel _RightBottomLabel;

        /// <summary>
        /// Each corner has a vertical and a horizontal polyline forming its cross. PrepareCross
        /// creates them and UpdateCrossPoints moves their two end points.
        /// </summary>
        protected Polyline _LeftTopLineV;
        protected Polyline _LeftTopLineH;

        protected Polyline _LeftBottomLineV;
        protected Polyline _LeftBottomLineH;

        protected Polyline _RightTopLineV;
        protected Polyline _RightTopLineH;

        protected Polyline _RightBottomLineV;
        protected Polyline _RightBottomLineH;

        /// <summary>
        /// Set by Prepare once Drawing and the panel set are non-null. It is stored before the
        /// bounding-box check, so it may be set even when no labels were built.
        /// </summary>
        protected Projection2D _projection2D;

        /// <summary>
        /// Holds the four corner labels in the order Prepare creates them. Null before Prepare
        /// builds them and again after Remove; the Visible setter checks this to decide whether to
        /// forward the value.
        /// </summary>
        protected List<GrLabel> _cornerLabel;

        /// <summary>
        /// Matches by reference identity, not equality. Any label that is not one of the first
        /// three fields, including null or a label from another rectangle, falls through to
        /// RightBottom.
        /// </summary>
        private GrLabelRectangle.CornerEnum GetCorner4Label(GrLabel grLabel)
        {
            if (ReferenceEquals(grLabel, _LeftTopLabel))
            {
                return CornerEnum.LeftTop;
            }
            if (ReferenceEquals(grLabel, _LeftBottomLabel))
            {
                return CornerEnum.LeftBottom;
            }
            if (ReferenceEquals(grLabel, _RightTopLabel))
            {
                return CornerEnum.RightTop;
            }
            return CornerEnum.RightBottom;
        }

        /// <summary>
        /// Reads the projected 2D point stored for the corner. It needs _cornerPoints3D to be
        /// filled and that slot to be non-null, so it must not be called before the first
        /// PrepareLabel.
        /// </summary>
        private Point GetPosition(CornerEnum cornerEnum)
        {
            return _cornerPoints3D[(int)cornerEnum].Point2D;
        }

        /// <summary>
        /// Lets a GrLabel look up the 2D anchor of the corner it belongs to.
        /// </summary>
        public Point GetPosition(GrLabel grLabel)
        {
            return GetPosition(GetCorner4Label(grLabel));
        }

        /// <summary>
        /// Returns where a label should sit relative to its corner. Left labels keep dx, right
        /// labels move right by the full text width, top labels move up by half the text height and
        /// bottom labels move down by half. Width and height are converted with ToLogical first.
        /// For example, if ToLogical(40) is 2 and ToLogical(5) is 0.25, a RightBottom label with dx
        /// 1 and dy 1 gets (3, 0.75).
        /// </summary>
        internal Point GetOffset(GrLabel grLabel, double dx, double dy, double width, double height)
        {

            var widthLogical = ToLogical(width);
            var heightLogical = ToLogical(height / 2);

            switch (GetCorner4Label(grLabel))
            {
                case CornerEnum.LeftTop:

                    return new Point(dx, (dy + heightLogical));

                case CornerEnum.LeftBottom:

                    return new Point(dx, (dy - heightLogical));

                case CornerEnum.RightTop:

                    return new Point((dx + widthLogical), (dy + heightLogical));

                case CornerEnum.RightBottom:

                    return new Point((dx + widthLogical), (dy - heightLogical));
            }

            // The switch covers all four enum values, so this line runs only for an enum value
            // outside the declared members.
            return new Point(dx, dy);
        }

        #endregion private members

        /// <summary>
        /// Set by Prepare. GetPointOnPlane and GetRealCornerPointsOnPlane read only its first
        /// element, and HashSet gives no order, so with several panels any one of them may be the
        /// one used.
        /// </summary>
        private HashSet<Panel> PanelsSelected;

        /// <summary>
        /// Tries to move a point onto the first panel's first reference surface. If the panel
        /// already lies in the projection, the point transformed by LocalToWorld is returned.
        /// Otherwise two axis planes through the point, one fixed on the U axis and one on the V
        /// axis, cut the surface along a line normal to the view, and the first hit is returned.
        /// Null means no panel, no reference surface, no U or V axis, or no hit; callers then keep
        /// their unadjusted point.
        /// </summary>
        private Point3D? GetPointOnPlane(Projection2D projection, Point3D testPoint)
        {
            var panel = PanelsSelected.FirstOrDefault();
            if (panel == null)
            {
                return null;
            }

            if (panel.RefSurfaces == null || panel.RefSurfaces.Count == 0)
            {
                return null;
            }

            // The LocalToWorld transform is applied before either branch, so both the
            // in-projection result and the planes below use the transformed coordinates.
            var localPoint = projection.LocalToWorld.Transform(testPoint);

            if (panel.IsInProjection(projection))
            {
                return localPoint;
            }

            var surface = panel.RefSurfaces[0].Surface;

            if (!projection.TryGetCoordinateAxisU(out var enumCoordinate))
            {
                return null;
            }
            if (!projection.TryGetCoordinateAxisV(out var enumCoordinate2))
            {
                return null;
            }

            // Fixing the U and V coordinates leaves only the depth free, so the intersection is
            // the point(s) on the surface directly behind the label position.
            var pPlane1 = new PlaneObject(enumCoordinate, localPoint.GetCoordinate(enumCoordinate));
            var pPlane2 = new PlaneObject(enumCoordinate2, localPoint.GetCoordinate(enumCoordinate2));

            var res = IntersectHelper.IntersectSurfacesWithTwoPlanes(new List<Surface>() { surface }, pPlane1, pPlane2);
   
        if (res != null && res.Count > 0)
            {
                // If the surface is hit more than once along that line, only the first returned
                // point is used.
                var curvePoint = res.FirstOrDefault();
                return new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z);
            }

            return null;
        }

        /// <summary>
        /// Needs Drawing to be set and a non-null panel set with a valid bounding box; if any check
        /// fails it returns before creating labels, leaving _cornerLabel as it was.
        /// </summary>
        public void Prepare(HashSet<Panel> panelsSelected, Projection2D projection2D)
        {
            if (Drawing == null) return;
            this.PanelsSelected = panelsSelected;
            if (this.PanelsSelected == null) return;
            _projection2D = projection2D;

            var boundingBox = PanelsSelected.GetBoundingBox();
            if (!boundingBox.IsValid)
            {
                return;
            }

            // A fresh list is built on each successful call. Nothing in this class clears
            // _cornerPoints3D, though, so corners computed by an earlier call are reused.
            _cornerLabel = new List<GrLabel>();

            // The label must be prepared before its cross. The first PrepareLabel fills
            // _cornerPoints3D, which PrepareCross reads through GetPosition, and _LeftTopLabel
            // must exist for GetLabelTextHeight to measure real text rather than its default of
            // 10.
            _LeftTopLabel = PrepareLabel(CornerEnum.LeftTop, drawing, projection2D, boundingBox);
            _cornerLabel.Add(_LeftTopLabel);
            PrepareCross(CornerEnum.LeftTop, out _LeftTopLineH, out _LeftTopLineV);
            Drawing.Figures.Add(_LeftTopLineH);
            Drawing.Figures.Add(_LeftTopLineV);

            _LeftBottomLabel = PrepareLabel(CornerEnum.LeftBottom, drawing, projection2D, boundingBox);
            _cornerLabel.Add(_LeftBottomLabel);
            PrepareCross(CornerEnum.LeftBottom, out _LeftBottomLineH, out _LeftBottomLineV);
            Drawing.Figures.Add(_LeftBottomLineH);
            Drawing.Figures.Add(_LeftBottomLineV);

            _RightTopLabel = PrepareLabel(CornerEnum.RightTop, drawing, projection2D, boundingBox);
            _cornerLabel.Add(_RightTopLabel);
            PrepareCross(CornerEnum.RightTop, out _RightTopLineH, out _RightTopLineV);
            Drawing.Figures.Add(_RightTopLineH);
            Drawing.Figures.Add(_RightTopLineV);

            _RightBottomLabel = PrepareLabel(CornerEnum.RightBottom, drawing, projection2D, boundingBox);
            _cornerLabel.Add(_RightBottomLabel);
            PrepareCross(CornerEnum.RightBottom, out _RightBottomLineH, out _RightBottomLineV);
            Drawing.Figures.Add(_RightBottomLineH);
            Drawing.Figures.Add(_RightBottomLineV);

            // Labels go into the drawing after all the crosses. Each label also gets this figure
            // added as a dependency, which ties it to the rectangle.
            foreach (var grl in _cornerLabel)
            {
                grl.Dependencies.Add(this);
                Drawing.Figures.Add(grl);
            }
        }

        /// <summary>
        /// Builds the two arms of one corner's cross from locked, hidden points whose positions
        /// UpdateCrossPoints computes. The point order inside each polyline (left then right, top
        /// then bottom) is the order the Dependencies-based UpdateCrossPoints overload relies on.
        /// </summary>
        private void PrepareCross(CornerEnum cornerEnum,
            out Polyline horzPolyline,
            out Polyline vertPolyline)
        {
            UpdateCrossPoints(cornerEnum, out var leftPoint, out var rightPoin,
                out var topPoint, out var bottomPoint);

            // The endpoints are copied into the Intersection2D Point2D type that
            // GrIPoint2D.CurvePoint takes.
            var leftPoint2D = new Point2D(leftPoint.X, leftPoint.Y);
            var rightPoint2D = new Point2D(rightPoin.X, rightPoin.Y);
            var topPoint2D = new Point2D(topPoint.X, topPoint.Y);
            var bottomPoint2D = new Point2D(bottomPoint.X, bottomPoint.Y);

            horzPolyline = Factory.CreatePolyline(drawing, new List<IFigure>()
            {
                GetPoint(leftPoint2D,"LabelPointLeft"),
                GetPoint(rightPoint2D,"LabelPointRight"),
            });
            horzPolyline.Style = GetLineStyle();

            vertPolyline = Factory.CreatePolyline(drawing, new List<IFigure>()
            {
                GetPoint(topPoint2D,"LabelPointTop"),
                GetPoint(bottomPoint2D,"LabelPointBottom"),
            });
            vertPolyline.Style = GetLineStyle();
        }

        /// <summary>
        /// Returns a new style instance on each call, so every cross arm gets its own object. In
        /// WPF the dash array is in multiples of stroke width, so at width 1 this draws 5 units on
        /// and 2 units off.
        /// </summary>
        private IFigureStyle GetLineStyle()
        {
            var style = new LineStyle()
            {
                Name = "LabelRectangleCornerStyle",
                Color = System.Windows.Media.Colors.Green,
                StrokeDashArray = new DoubleCollection() { 5, 2 },
                StrokeWidth = 1
            };

            return style;
        }

        /// <summary>
        /// Chooses how the corners are found. A view that is a coordinate plane uses the projected
        /// bounding box; any other view goes to PreparePlaneLabel. The corners are computed only on
        /// the first call, and later calls in the same Prepare reuse them.
        /// </summary>
        private GrLabel PrepareLabel(CornerEnum cornerEnum, Drawing drawing,
            Projection2D projection2D, BoundingBox boundingBox)
        {
            // The out values coord and coordinate are not used here; only the boolean result picks
            // the branch.
            if (!projection2D.IsCoordinatePlane(out var coord, out var coordinate))
            {
                return PreparePlaneLabel(cornerEnum, drawing, projection2D, boundingBox);
            }

            // In this branch only Point2D is set on each corner; Point3D stays at its default, and
            // PrepareLabelXYZ rebuilds 3D values from the 2D point instead.
            if (_cornerPoints3D == null)
            {
                // create corner points
                _cornerPoints3D = new CornerPoints[4];

                // get it from data model
                var minCorner = TrvBulkHelper
                    .ConvertTo2D(boundingBox.MinPoint, projection2D);
                // Min and max are projected separately and then recombined, so the four slots
                // below are the axis-aligned rectangle spanned by the two projected points.
                var maxCorner = TrvBulkHelper
                    .ConvertTo2D(boundingBox.MaxPoint, projection2D);

                // Slot 1 (LeftBottom) takes min x and min y; slot 0 (LeftTop) takes min x and max
                // y. Slots 3 and 2 do the same at max x.
                _cornerPoints3D[1] = new CornerPoints
                {
                    Point2D = new Point(minCorner.X, minCorner.Y)
                };

                _cornerPoints3D[0] = new CornerPoints
                {
                    Point2D = new Point(minCorner.X, maxCorner.Y)
                };

                _cornerPoints3D[3] = new CornerPoints
                {
                    Point2D = new Point(maxCorner.X, minCorner.Y)
                };

                _cornerPoints3D[2] = new CornerPoints
                {
                    Point2D = new Point(maxCorner.X, maxCorner.Y)
                };
            }

            return PrepareLabelXYZ(cornerEnum, drawing, projection2D, boundingBox);
        }

        /// <summary>
        /// Rebuilds a 3D point for the corner's label from its 2D position plus the bounding box's
        /// minimum along the view's normal axis. For an X view, 2D (a, b) becomes (MinPoint.X, a,
        /// b). For a Y view it becomes (a, MinPoint.Y, b), and for a Z view (a, b, MinPoint.Z).
        /// </summary>
        private GrLabel PrepareLabelXYZ(CornerEnum cornerEnum, Drawing drawing,
            Projection2D projection2D, BoundingBox boundingBox)
        {
            double x = 0;
            double y = 0;
            double z = 0;

            var pt = GetPosition(cornerEnum);

            var enumCoord = EnumCoordinate.Undefined;
            if (projection2D.Projection.IsX())
            {
                enumCoord = EnumCoordinate.X;
            }
            else if (projection2D.Projection.IsY())
            {
                enumCoord = EnumCoordinate.Y;
            }
            else if (projection2D.Projection.IsZ())
            {
                enumCoord = EnumCoordinate.Z;
            }

            switch (enumCoord)
            {
                case EnumCoordinate.X:
                    x = boundingBox.MinPoint.X;
                    y = pt.X;
                    z = pt.Y;

                    // The snap onto the panel surface is tried only when the box has depth along
                    // the view normal beyond Tolerance.Snap. A flat box already has the exact
                    // depth in MinPoint.
                    if (DynamicGeometry.Math.Abs(boundingBox.MinPoint.X - boundingBox.MaxPoint.X) > Tolerance.Snap)
                    {
                        var temp = GetPointOnPlane(projection2D, new Point3D(x, y, z));
                        if (temp.HasValue)
                        {
                            x = temp.Value.X;
                            y = temp.Value.Y;
                            z = temp.Value.Z;
                        }
                    }
                    break;

                case EnumCoordinate.Y:
                    x = pt.X;
                    y = boundingBox.MinPoint.Y;
                    z = pt.Y;
                    if (DynamicGeometry.Math.Abs(boundingBox.MinPoint.Y - boundingBox.MaxPoint.Y) > Tolerance.Snap)
                    {
                        // try to adjust x,y,z by panel plane
                        var temp = GetPointOnPlane(projection2D, new Point3D(x, y, z));
                        if (temp.HasValue)
                        {
                            x = temp.Value.X;
                            y = temp.Value.Y;
                            z = temp.Value.Z;
                        }
                    }
                    break;

                case EnumCoordinate.Z:
                    x = pt.X;
                    y = pt.Y;
                    z = boundingBox.MinPoint.Z;
                    if (DynamicGeometry.Math.Abs(boundingBox.MinPoint.Z - boundingBox.MaxPoint.Z) > Tolerance.Snap)
                    {
                        // try to adjust x,y,z by panel plane
                        var temp = GetPointOnPlane(projection2D, new Point3D(x, y, z));
                        if (temp.HasValue)
                        {
                            x = temp.Value.X;
                            y = temp.Value.Y;
                            z = temp.Value.Z;
                        }
                    }
                    break;

                // With no recognised axis, x, y and z stay 0, so the label reads (0, 0, 0), or a
                // frame number for x = 0 when a frame table is present.
                case EnumCoordinate.Undefined:
                    // not expected
                    break;
            }

            return GetLabel(x, y, z);
        }

        /// <summary>
        /// Each coordinate is multiplied by 1000 and rounded to a whole number. Math.Round rounds
        /// midpoints to even by default, so 12.3456 shows as 12346.
        /// </summary>
        private GrLabel GetLabel(double x, double y, double z)
        {
            var xText = $"{System.Math.Round(x*1000, 0)}";
            if (_frameTable != null)
            {
                // The frame table gets the already scaled x, and its text replaces the numeric x
                // entirely.
                xText = _frameTable.GetFrameNoAtPos(x*1000);
            }

            var yText = $"{System.Math.Round(y*1000, 0)}";
            var zText = $"{System.Math.Round(z*1000, 0)}";

            var grLabel = new GrLabel
            {
                Drawing = drawing,
                Text = CoordinateText(xText, yText, zText)
            };

            return grLabel;
        }

        private GrLabel GetLabel(Point3D point)
        {
            return GetLabel(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Appends to pointList the points where the first panel's first reference surface crosses
        /// four edges of the bounding box. Each edge is the line where two axis planes meet, taken
        /// at the four min/max combinations of those two axes. A point is skipped when pointList
        /// already contains an equal Point3D, so shared corners are not counted twice. With no
        /// panel or no reference surface the list is left unchanged.
        /// </summary>
        private void GetRealCornerPointsOnPlane(List<Point3D> pointList, Projection2D projection2D,
            BoundingBox boundingBox, EnumCoordinate planeEnum1, EnumCoordinate planeEnum2)
        {
            var panel = PanelsSelected.FirstOrDefault();
            if (panel == null)
            {
                return;
            }

            if (panel.RefSurfaces == null || panel.RefSurfaces.Count == 0)
            {
                return;
            }

            var surface = panel.RefSurfaces[0].Surface;

            // Planes at (min, min) on the two axes; the next three blocks use (max, max), (min,
            // max) and (max, min), covering the four edges parallel to the third axis.
            var p1 = new PlaneObject(planeEnum1, boundingBox.MinPoint.GetCoordinate(planeEnum1));
            var p2 = new PlaneObject(planeEnum2, boundingBox.MinPoint.GetCoordinate(planeEnum2));

            var res = IntersectHelper.IntersectSurfaceWithTwoPlanes(surface, p1, p2);
            if (res != null && res.Count > 0)
            {
                foreach (var curvePoint in res)
                {
                    if (!pointList.Contains(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z)))
                    {
                        pointList.Add(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z));
                    }
                }
            }

            p1 = new PlaneObject(planeEnum1, boundingBox.MaxPoint.GetCoordinate(planeEnum1));
            p2 = new PlaneObject(planeEnum2, boundingBox.MaxPoint.GetCoordinate(planeEnum2));

            res = IntersectHelper.IntersectSurfaceWithTwoPlanes(surface, p1, p2);
            if (res != null && res.Count > 0)
            {
                foreach (var curvePoint in res)
                {
                    if (!pointList.Contains(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z)))
                    {
                        pointList.Add(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z));
                    }
                }
            }

            p1 = new PlaneObject(planeEnum1, boundingBox.MinPoint.GetCoordinate(planeEnum1));
            p2 = new PlaneObject(planeEnum2, boundingBox.MaxPoint.GetCoordinate(planeEnum2));

            res = IntersectHelper.IntersectSurfaceWithTwoPlanes(surface, p1, p2);
            if (res != null && res.Count > 0)
            {
                foreach (var curvePoint in res)
                {
                    if (!pointList.Contains(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z)))
                    {
                        pointList.Add(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z));
                    }
                }
            }

            p1 = new PlaneObject(planeEnum1, boundingBox.MaxPoint.GetCoordinate(planeEnum1));
            p2 = new PlaneObject(planeEnum2, boundingBox.MinPoint.GetCoordinate(planeEnum2));

            res = IntersectHelper.IntersectSurfaceWithTwoPlanes(surface, p1, p2);
            if (res != null && res.Count > 0)
            {
                foreach (var curvePoint in res)
                {
                    if (!pointList.Contains(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z)))
                    {
                        pointList.Add(new Point3D(curvePoint.X, curvePoint.Y, curvePoint.Z));
                    }
                }
            }
        }

        /// <summary>
        /// Finds the corners for a view that is not a coordinate plane by intersecting the surface
        /// with the box edges. It orders them into left and right pairs by 3D X, then splits each
        /// pair by projected 2D Y, lower to Bottom and upper to Top. Corners are computed only on
        /// the first call; later calls just read the requested slot.
        /// </summary>
        private GrLabel PreparePlaneLabel(CornerEnum cornerEnum, Drawing drawing,
            Projection2D projection2D, BoundingBox boundingBox)
        {
            // The following should also deal with the case where the section plane cuts the bounding box
            if (_cornerPoints3D == null)
            {
                // create corner points
                _cornerPoints3D = new CornerPoints[4];

                var cornerPointList = new List<Point3D>();
                // The three axis pairs together cover all twelve edges of the bounding box: edges
                // parallel to X, then to Y, then to Z.
                GetRealCornerPointsOnPlane(cornerPointList, projection2D, boundingBox, EnumCoordinate.Y, EnumCoordinate.Z);
                GetRealCornerPointsOnPlane(cornerPointList, projection2D, boundingBox, EnumCoordinate.X, EnumCoordinate.Z);
                GetRealCornerPointsOnPlane(cornerPointList, projection2D, boundingBox, EnumCoordinate.X, EnumCoordinate.Y);

                // The comparer never returns 0, so the order of equal X values is not fixed. The
                // list is re-sorted by X below anyway.
                cornerPointList.Sort(delegate (Point3D p1, Point3D p2)
                {
                    return p1.X > p2.X ? 1 : -1;
                });

                // Any count other than four, including zero, is replaced by four bounding-box
                // corners chosen from the points that were found.
                if (cornerPointList.Count != 4)
                {
                    // map the actual points to four corner points.
                    cornerPointList = MapRealPoints2BoundingBox(cornerPointList, boundingBox, projection2D);
                }

                List<CornerPoints> sortCornerPoints = new List<CornerPoints>();
                foreach (var cornerPoint in cornerPointList)
                {
                    sortCornerPoints.Add(new CornerPoints()
                    {
                        Point3D = cornerPoint,
                        Point2D = TrvBulkHelper.ConvertTo2D(cornerPoint, projection2D)
                    });
                }

                List<CornerPoints> leftCorners;
                // min x - left side
                leftCorners = sortCornerPoints.OrderByDescending(b => b.Point3D.X).Skip(2).ToList();
                leftCorners.Sort(delegate (CornerPoints p1, CornerPoints p2)
                {
                    return p1.Point2D.Y > p2.Point2D.Y ? 1 : -1;
                });

                // With exactly two left points, the lower one in 2D goes to LeftBottom (slot 1)
                // and the upper one to LeftTop (slot 0). For any other count the slots stay null.
                if (leftCorners.Count == 2)
                {
                    if (leftCorners.Count > 0)
                    {
                        _cornerPoints3D[1] = leftCorners[0];
                    }

                    if (leftCorners.Count > 1)
                    {
                        _cornerPoints3D[0] = leftCorners[1];
                    }

                }

                List<CornerPoints> rightCorners;
                // max x - right side
                rightCorners = sortCornerPoints.OrderByDescending(b => b.Point3D.X).Take(2).ToList();
                rightCorners.Sort(delegate (CornerPoints p1, CornerPoints p2)
                {
                    return p1.Point2D.Y > p2.Point2D.Y ? 1 : -1;
                });

                if (rightCorners.Count == 2)
                {
                    if (rightCorners.Count > 0)
                    {
                        _cornerPoints3D[3] = rightCorners[0];
                    }

                    if (rightCorners.Count > 1)
                    {
                        _cornerPoints3D[2] = rightCorners[1];
                    }
                }
            }

            // Reads the slot for the requested corner, filled by this call or an earlier one, and
            // labels its 3D point.
            var cornerPoint1 = _cornerPoints3D[(int)cornerEnum];
            return GetLabel(cornerPoint1.Point3D);
        }

        /// <summary>
        /// Turns a found point set that is not exactly four points into four bounding-box corners.
        /// Box corners 0 to 3 lie at min X and 4 to 6 at max X, with the same Y/Z pattern on each
        /// face, so adding 4 moves a corner to the opposite X face. Found points that equal a min-X
        /// corner go to horzIndexes and those equal to a max-X corner go to verIndexes. The missing
        /// indexes are then filled in so the result is always four corners, returned as horzIndexes
        /// then verIndexes.
        /// </summary>
        private List<Point3D> MapRealPoints2BoundingBox(List<Point3D> realCornerPoints, BoundingBox boundingBox,
            Projection2D projection2D)
        {
            // All 8 points of bounding box
            List<Point3D> boundingBoxPoints = new List<Point3D>();

            List<int> horzIndexes = new List<int>();
            List<int> verIndexes = new List<int>();

            // 1st - left bottom
            var tempPoint3D = new Point3D(boundingBox.MinPoint.X, boundingBox.MinPoint.Y, boundingBox.MinPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            // Matching uses Point3D == against the exact box corner, so a found point that is only
            // near a corner is not matched.
            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                horzIndexes.Add(boundingBoxPoints.Count - 1);
            }
            // 2nd - left top
            tempPoint3D = new Point3D(boundingBox.MinPoint.X, boundingBox.MinPoint.Y, boundingBox.MaxPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                horzIndexes.Add(boundingBoxPoints.Count - 1);
            }

            // 3rd - right top
            tempPoint3D = new Point3D(boundingBox.MinPoint.X, boundingBox.MaxPoint.Y, boundingBox.MaxPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                horzIndexes.Add(boundingBoxPoints.Count - 1);
            }

            // 4rd - right bottom
            tempPoint3D = new Point3D(boundingBox.MinPoint.X, boundingBox.MaxPoint.Y, boundingBox.MinPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                horzIndexes.Add(boundingBoxPoints.Count - 1);
            }

            // 1st back
            // 1st - left bottom
            tempPoint3D = new Point3D(boundingBox.MaxPoint.X, boundingBox.MinPoint.Y, boundingBox.MinPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                verIndexes.Add(boundingBoxPoints.Count - 1);
            }
            // 2nd - left top
            tempPoint3D = new Point3D(boundingBox.MaxPoint.X, boundingBox.MinPoint.Y, boundingBox.MaxPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                verIndexes.Add(boundingBoxPoints.Count - 1);
            }

            // 3rd - right top
            tempPoint3D = new Point3D(boundingBox.MaxPoint.X, boundingBox.MaxPoint.Y, boundingBox.MaxPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                verIndexes.Add(boundingBoxPoints.Count - 1);
            }

            // 4rd - right bottom
            tempPoint3D = new Point3D(boundingBox.MaxPoint.X, boundingBox.MaxPoint.Y, boundingBox.MinPoint.Z);
            boundingBoxPoints.Add(tempPoint3D);

            if (realCornerPoints.Where(b => b == tempPoint3D).Count() > 0)
            {
                verIndexes.Add(boundingBoxPoints.Count - 1);
            }

            // Two matches on the min-X face: the max-X face gets their mirrors. If one max-X match
            // already exists, the mirror of whichever min-X match it does not already equal is
            // added.
            if (horzIndexes.Count == 2 && verIndexes.Count < 2)
            {
                if (verIndexes.Count == 0)
                {
                    verIndexes.Add(horzIndexes[0] + 4);
                    verIndexes.Add(horzIndexes[1] + 4);
                }
                else
                {
                    var temp = horzIndexes[0] + 4;
                    if (temp != verIndexes[0])
                    {
                        verIndexes.Add(horzIndexes[0] + 4);
                    }
                    else
                    {
                        verIndexes.Add(horzIndexes[1] + 4);
                    }
                }
            }
            else if (verIndexes.Count == 2 && horzIndexes.Count < 2)
            {
                if (horzIndexes.Count == 0)
                {
                    horzIndexes.Add(verIndexes[0] - 4);
                    horzIndexes.Add(verIndexes[1] - 4);
                }
                else
                {
                    var temp = verIndexes[0] - 4;
                    if (temp != horzIndexes[0])
                    {
                        horzIndexes.Add(verIndexes[0] - 4);
                    }
                    else
                    {
                        horzIndexes.Add(verIndexes[1] - 4);
                    }
                }
            }
            else if (verIndexes.Count == 1 && horzIndexes.Count == 0)
            {
                // On each face the index plus or minus 2 is the diagonally opposite corner, so 4
                // pairs with 6 and 5 with 7. Then both are mirrored to the min-X face. For
                // example, a single match at 7 gives verIndexes [7, 5] and horzIndexes [3, 1].
                if (verIndexes[0] == 7 || verIndexes[0] == 6)
                {
                    verIndexes.Add(verIndexes[0] - 2);
                }
                else if (verIndexes[0] == 4 || verIndexes[0] == 5)
                {
                    verIndexes.Add(verIndexes[0] + 2);
                }

                horzIndexes.Add(verIndexes[0] - 4);
                horzIndexes.Add(verIndexes[1] - 4);
            }
            else if (horzIndexes.Count == 1 && verIndexes.Count == 0)
            {
                // Same diagonal rule on the min-X face, 0 with 2 and 1 with 3. For example, a
                // single match at 1 gives horzIndexes [1, 3] and verIndexes [5, 7].
                if (horzIndexes[0] == 2 || horzIndexes[0] == 3)
                {
                    horzIndexes.Add(horzIndexes[0] - 2);
                }
                else if (horzIndexes[0] == 0 || horzIndexes[0] == 1)
                {
                    horzIndexes.Add(horzIndexes[0] + 2);
                }

                verIndexes.Add(horzIndexes[0] + 4);
                verIndexes.Add(horzIndexes[1] + 4);
            }
            else if (horzIndexes.Count == 1 && verIndexes.Count == 1)
            {
                // One match on each face: each is paired with its own diagonal partner, without
                // mirroring across faces.
                if (horzIndexes[0] == 2 || horzIndexes[0] == 3)
                {
                    horzIndexes.Add(horzIndexes[0] - 2);
                }
                else if (horzIndexes[0] == 0 || horzIndexes[0] == 1)
                {
                    horzIndexes.Add(horzIndexes[0] + 2);
                }

                if (verIndexes[0] == 7 || verIndexes[0] == 6)
                {
                    verIndexes.Add(verIndexes[0] - 2);
                }
                else if (verIndexes[0] == 4 || verIndexes[0] == 5)
                {
                    verIndexes.Add(verIndexes[0] + 2);
                }
            }
            else
            {
                // Every other combination, including no matches at all, two on each face, or more
                // than two on one face, falls back to corners 0 and 2 on the min-X face and 4 and
                // 6 on the max-X face. Those indexes are stored swapped between the two lists, so
                // the result lists corners 4, 6, 0, 2.
                verIndexes.Clear();
                verIndexes.Add(0);
                verIndexes.Add(2);
                horzIndexes.Clear();
                horzIndexes.Add(4);
                horzIndexes.Add(6);
            }

            // The returned order is not a corner order; PreparePlaneLabel re-sorts the points by X
            // and 2D Y afterwards.
            List<Point3D> cornerPoints = new List<Point3D>(new Point3D[] {
                boundingBoxPoints[horzIndexes[0]],
                boundingBoxPoints[horzIndexes[1]],
                boundingBoxPoints[verIndexes[0]],
                boundingBoxPoints[verIndexes[1]]
            });

            return cornerPoints;
        }

        /// <summary>
        /// Pairs a corner's 3D point, used for the label text in the plane path, with its projected
        /// 2D point, used to position labels and crosses.
        /// </summary>
        public class CornerPoints
        {
            public Point3D Point3D;
            public Point Point2D;
        }

        /// <summary>
        /// Indexed by CornerEnum. Null until the first PrepareLabel call, and its slots can stay
        /// null when PreparePlaneLabel does not get two points for a side.
        /// </summary>
        protected CornerPoints[] _cornerPoints3D = null;

        private string CoordinateText(string x, string y, string z)
        {
            return $"({x}, {y}, {z})";
        }

        /// <summary>
        /// Removes the labels and the cross polylines. After _cornerLabel is null, changes to
        /// Visible no longer reach the labels.
        /// </summary>
        public void Remove()
        {
            if (_cornerLabel != null)
            {
                Actions.RemoveMany(Drawing, _cornerLabel);
            }
            _cornerLabel = null;
            // Null entries are dropped because Prepare can return before creating any crosses.
            var crossLines = new List<IFigure>
            {
                _LeftTopLineH, _LeftTopLineV, _LeftBottomLineH, _LeftBottomLineV,
                _RightTopLineH, _RightTopLineV, _RightBottomLineH, _RightBottomLineV
            }.Where(l => l != null).ToList();
            if (crossLines.Count > 0)
            {
                Actions.RemoveMany(Drawing, crossLines);
            }
        }

        /// <summary>
        /// The setter always stores the value, even when there are no labels. Only the labels get
        /// it; the cross polylines are not changed here.
        /// </summary>
        public override bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                if (_cornerLabel == null) return;
                foreach (var grl in _cornerLabel)
                {
                    grl.Visible = value;
                }
            }
        }
        /// <summary>
        /// Does nothing until corner points exist. Otherwise it recomputes every cross from its
        /// corner and the current label text height, so a change in font size resizes the crosses.
        /// The vertical line is passed first, matching the overload's parameter order.
        /// </summary>
        public override void UpdateVisual()
        {
            if (_cornerPoints3D == null) return;
            UpdateCrossPoints(CornerEnum.LeftTop, _LeftTopLineV, _LeftTopLineH);
            UpdateCrossPoints(CornerEnum.LeftBottom, _LeftBottomLineV, _LeftBottomLineH);
            UpdateCrossPoints(CornerEnum.RightTop, _RightTopLineV, _RightTopLineH);
            UpdateCrossPoints(CornerEnum.RightBottom, _RightBottomLineV, _RightBottomLineH);
        }

        /// <summary>
        /// Moves the two end points of each polyline, which are its first two dependencies in the
        /// order PrepareCross created them. A polyline with fewer than two dependencies is left
        /// untouched.
        /// </summary>
        private void UpdateCrossPoints(CornerEnum cornerEnum,
            Polyline leftTopLineV,
            Polyline leftTopLineH)
        {
            UpdateCrossPoints(cornerEnum, out var leftPoint, out var rightPoin,
                out var topPoint, out var bottomPoint);

            if (leftTopLineV.Dependencies.Count > 1)
            {
                (leftTopLineV.Dependencies[0] as GrIPoint2D).MoveToCore(topPoint);
                (leftTopLineV.Dependencies[1] as GrIPoint2D).MoveToCore(bottomPoint);
                leftTopLineV.UpdateVisual();
            }

            if (leftTopLineH.Dependencies.Count > 1)
            {
                (leftTopLineH.Dependencies[0] as GrIPoint2D).MoveToCore(leftPoint);
                (leftTopLineH.Dependencies[1] as GrIPoint2D).MoveToCore(rightPoin);
                leftTopLineH.UpdateVisual();
            }
        }

        /// <summary>
        /// Builds a hidden, locked end point for a cross arm. The ScriptId is the given id prefixed
        /// with "Pt", for example "PtLabelPointLeft".
        /// </summary>
        protected static GrIPoint2D GetPoint(Point2D point, string scriptId)
        {
            var iPoint = new GrIPoint2D()
            {
                ScriptId = $"Pt{scriptId}",
                CurvePoint = point,
                Locked = true,
                Visible = false
            };
            return iPoint;
        }

        /// <summary>
        /// Spreads the cross arms by half the label text height, converted with ToLogical, to each
        /// side of the corner. For example, a 16-unit text height gives arms reaching ToLogical(8)
        /// along each axis. Point is a struct, so changing the copies leaves the corner position
        /// untouched. The point named left gets +offset and the one named right gets -offset; both
        /// end up as the ends of the same horizontal line.
        /// </summary>
        private void UpdateCrossPoints(CornerEnum cornerEnum,
            out Point leftPoint,
            out Point rightPoint,
            out Point topPoint,
            out Point bottomPoint)
        {
            var cornerPoint = GetPosition(cornerEnum);
            var offset = ToLogical(GetLabelTextHeight() / 2 );

            leftPoint = cornerPoint;
            rightPoint = cornerPoint;
            leftPoint.X += offset;
            rightPoint.X -= offset;

            topPoint = cornerPoint;
            bottomPoint = cornerPoint;
            topPoint.Y += offset;
            bottomPoint.Y -= offset;
        }

        /// <summary>
        /// The top-left label's height stands for all four corners. It is measured with unlimited
        /// space so DesiredSize gives the natural text height; before that label exists the default
        /// of 10 is used.
        /// </summary>
        private double GetLabelTextHeight()
        {
            double height = 10d;
            if (_LeftTopLabel != null)
            {
                _LeftTopLabel.TextBlock.Measure(
                    new Size(double.PositiveInfinity, double.PositiveInfinity));
                height = _LeftTopLabel.TextBlock.DesiredSize.Height;
            }

            return height;
        }
    }
}
