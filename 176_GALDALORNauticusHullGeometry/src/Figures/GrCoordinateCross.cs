/*
 * Draws a small axis marker in a corner of the current view of a 2D projection: two colored arrows
 * for the projection's horizontal and vertical axes, two text labels, and a pair of concentric
 * rings that show which way the view looks along the third axis. Prepare must run once the
 * drawing's logical viewport is known. It builds the arrows and one ring pair as children, and
 * adds the labels and a second ring pair straight to the drawing. Label placement goes through
 * GetPosition and GetOffset, which read the anchor points stored by Prepare. UpdateVisual resizes
 * the drawing-level rings from the measured label text height, and Remove takes the labels and
 * those rings out of the drawing again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrCoordinateCross : CompositeFigure
    {
        public GrCoordinateCross() : base()
        {
        }

        /// <summary>
        /// Returns the logical point where a label sits by converting the physical anchor stored by
        /// Prepare back through ToLogical, so the result reflects the transform in effect at the
        /// time of the call.
        /// </summary>
        public Point GetPosition(GrLabel grLabel)
        { 
            return GetPosition(GetDirection4Label(grLabel));
            
        }

        private Point GetPosition(DirectionEnum directionEnum)
        {
            switch (directionEnum)
            {
                case DirectionEnum.Vertical:
                    return new Point(ToLogical(_labelVerticalPointPhy).X, ToLogical(_labelVerticalPointPhy).Y);
                case DirectionEnum.Horizontal:
                    return new Point(ToLogical(_labelHorizontalPointPhy).X, ToLogical(_labelHorizontalPointPhy).Y);
                default:
                    return new Point(0, 0);
            }
        }

        /// <summary>
        /// Only the vertical label maps to Vertical; every other label, including the horizontal
        /// one, an unknown label or null, is treated as Horizontal.
        /// </summary>
        private DirectionEnum GetDirection4Label(GrLabel grLabel)
        {
            if (grLabel == _coordCrossVerticalLabel)
            {
                return DirectionEnum.Vertical;
            }
            else
            {
                return DirectionEnum.Horizontal;
            }
        }

        /// <summary>
        /// A vertical label keeps the given offset. A horizontal label is moved right by its own
        /// width, and dy is reduced by half its height, with both sizes converted to logical units
        /// first. For example, if ToLogical leaves sizes unchanged, a label 40 by 12 with dx and dy
        /// of 0 gets the offset (40, -6).
        /// </summary>
        internal Point GetOffset(GrLabel grLabel, double dx, double dy, double width, double height)
        {
            double logicalWidth = ToLogical(width);
            double logicalHeight = ToLogical(height);

            switch (GetDirection4Label(grLabel))
            {
                case DirectionEnum.Vertical:
                    return new Point(dx, dy);
                case DirectionEnum.Horizontal:
                    return new Point(dx + logicalWidth, dy -logicalHeight / 2);
                default:
                    return new Point(dx, dy);
            }
        }

        public enum DirectionEnum
        {
            Vertical,  //Y
            Horizontal //X
        }

        /// <summary>
        /// Created by PrepareLabel; these labels live in the drawing rather than in Children, and
        /// GetDirection4Label compares against the vertical one by reference.
        /// </summary>
        protected GrLabel _coordCrossVerticalLabel;
        protected GrLabel _coordCrossHorizontalLabel;

        /// <summary>
        /// Holds both labels so Remove and Visible can reach them; it is recreated empty on each
        /// Prepare call and is null after Remove.
        /// </summary>
        protected List<GrLabel> _directionLabel;
        /// <summary>
        /// Centre of the marker square in logical coordinates, and the origin of both arrows and of
        /// the child rings.
        /// </summary>
        protected Point2D _rootPoint;

        /// <summary>
        /// Label anchors at the arrow tips, kept in physical coordinates and converted back to
        /// logical on each GetPosition call.
        /// </summary>
        protected Point _labelHorizontalPointPhy;
        protected Point _labelVerticalPointPhy;

        /// <summary>
        /// Ring pair added to the drawing at the origin with offset 1, which UpdateEllipses later
        /// resizes from the label text height; null until Prepare reaches its end and again after
        /// Remove.
        /// </summary>
        private List<Ellipse> _ellipseList;

        public void Prepare(HashSet<Panel> panelsInView, BoundingBox boundingBox, Projection2D projection2D)
        {
            _directionLabel = new List<GrLabel>();

            // When the view is reset, the logical viewport vertices are missing.
            if (Drawing.CoordinateSystem.LogicalViewportVertices == null)
            {
                return;
            }

            // Indexing here assumes the viewport supplies at least four vertices.
            Point p1 = Drawing.CoordinateSystem.LogicalViewportVertices[0];
            Point p2 = Drawing.CoordinateSystem.LogicalViewportVertices[1];
            Point p3 = Drawing.CoordinateSystem.LogicalViewportVertices[2];
            Point p4 = Drawing.CoordinateSystem.LogicalViewportVertices[3];

            // The view box is the axis-aligned extent of all viewport vertices, so a rotated
            // viewport still yields a box.
            BoundingBox viewBox = new BoundingBox();
            viewBox.Reset();

            foreach (Point point in Drawing.CoordinateSystem.LogicalViewportVertices)
            {
                viewBox.Update(point.X, point.Y, 0);
            }

            // The marker size is a tenth of the visible width: for a view 200 units wide, dx is
            // 20, giving a 20 by 20 square with arrows 10 long.
            var dx = Math.Abs(viewBox.MaxPoint.X - viewBox.MinPoint.X) / 10.0;

            // Side views along X put the square at minimum Y, half a dx in from the right edge;
            // every other projection uses the minimum X and Y corner. With MaxX 200 and dx 20, x
            // is 190 and the square spans X 170 to 190.
            if (projection2D.Projection == EnumProjection.YZ || projection2D.Projection == EnumProjection.FRONT)
            {
                var x = viewBox.MaxPoint.X - (dx / 2);
                p1 = new Point(x, viewBox.MinPoint.Y);
                p2 = new Point(x - dx, viewBox.MinPoint.Y);
                p3 = new Point(x - dx, viewBox.MinPoint.Y + dx);
                p4 = new Point(x, viewBox.MinPoint.Y + dx);
            }
            else
            {
                p1 = new Point(viewBox.MinPoint.X, viewBox.MinPoint.Y);
                p2 = new Point(viewBox.MinPoint.X + dx, viewBox.MinPoint.Y);
                p3 = new Point(viewBox.MinPoint.X + dx, viewBox.MinPoint.Y + dx);
                p4 = new Point(viewBox.MinPoint.X, viewBox.MinPoint.Y + dx);
            }

            // The centre of the four corners becomes the root; in the example above it is (180,
            // MinY + 10).
            var viewportBoundingBox = new BoundingBox();

            viewportBoundingBox.Reset();
            viewportBoundingBox.Update(p1.X, p1.Y, 0);
            viewportBoundingBox.Update(p2.X, p2.Y, 0);
            viewportBoundingBox.Update(p3.X, p3.Y, 0);
            viewportBoundingBox.Update(p4.X, p4.Y, 0);

            var centroid = viewportBoundingBox.GetCentre();

            _rootPoint = new Point2D(centroid.X, centroid.Y);


            // The axis names drive both the label texts and the arrow colors through
            // GetColor4Letter.
            var horizontalViewDirection = projection2D.GetUAxisName();
            var verticalViewDirection = projection2D.GetVAxisName();

            // Prepare vertical axis
            Point displayPoint = PrepareAxis(_rootPoint,new Vector2D(0,dx/2),GetColor4Letter(verticalViewDirection));
            // Converted to physical now so that later GetPosition calls can map back with whatever
            // transform is current then.
            _labelVerticalPointPhy = this.ToPhysical(displayPoint);

            // Prepare horizontal axis
            displayPoint = PrepareAxis(_rootPoint, new Vector2D(dx / 2, 0), GetColor4Letter(horizontalViewDirection));
            _labelHorizontalPointPhy = this.ToPhysical(displayPoint);

            // The horizontal axis name becomes the first label and the vertical name the second.
            PrepareLabel(horizontalViewDirection, verticalViewDirection);

            string viewLetter;
            // viewLetter picks the ring color, and the sign of directionOfView decides whether the
            // inner ring is filled.
            double directionOfView = DirectionOfView(projection2D,out viewLetter);

            // The child rings are sized from dx: for dx 20 the outer offset is 0.4 and the inner
            // is 0.2.
            foreach (var figure in PrepareCoordinateCrossCircles(_rootPoint, dx*0.02, viewLetter, directionOfView))
            {
                Children.Add(figure);
            }
            // The second ring pair sits at the drawing origin with offset 1 and goes straight into
            // the drawing, so UpdateEllipses can size it from the label text.
            _ellipseList = PrepareCoordinateCrossCircles(new Point2D(0,0), 1, viewLetter, directionOfView);
            foreach (var ellipse in _ellipseList)
            {
                Drawing.Figures.Add(ellipse);
            }
        }

        /// <summary>
        /// Returns an outer ring and an inner ring with half its offset. The inner ring takes the
        /// view color when direction is zero or negative and is white otherwise, so a positive view
        /// direction shows a hollow centre.
        /// </summary>
        private List<Ellipse> PrepareCoordinateCrossCircles (Point2D rootPoint, double offset,
                                                  string viewLetter, double direction)
        {
            var result = new List<Ellipse>();
            var color = GetColor4Letter(viewLetter);
            result.Add(CreateEllipse(rootPoint, offset, color));
            result.Add(CreateEllipse(rootPoint, offset / 2, direction <= 0 ? color : Colors.White));

            return result;
        }

        /// <summary>
        /// Builds the ellipse from three free points: the centre and two copies of the corner
        /// offset in both X and Y. UpdateEllipses relies on this order when it moves dependencies 1
        /// and 2.
        /// </summary>
        private Ellipse CreateEllipse(Point2D rootPoint, double offset, Color color)
        {
            var ellipseBoundingPoints = new List<IFigure>();
            ellipseBoundingPoints.Add(new FreePoint { Coordinates = new Point(rootPoint.X, rootPoint.Y) });
            ellipseBoundingPoints.Add(new FreePoint { Coordinates = new Point(rootPoint.X + offset, rootPoint.Y + offset) });
            ellipseBoundingPoints.Add(new FreePoint { Coordinates = new Point(rootPoint.X + offset, rootPoint.Y + offset) });

            var ellipse = Factory.CreateEllipse(Drawing, ellipseBoundingPoints);
            ellipse.Style = GetEllipseStyle(color);
            return ellipse;
        }

        /// <summary>
        /// The fill and the outline use the same color, so the rings render solid.
        /// </summary>
        private IFigureStyle GetEllipseStyle(Color color)
        {
            var result = new TrvShapeStyle();
            result.Name = "CoordinateCrossCircle";
            result.Color = color;
            result.Fill = new SolidColorBrush(color);

            return result;
        }

        /// <summary>
        /// Draws one arrow from rootPoint along vector using hidden, locked end points, adds an
        /// arrowhead, and returns the tip as the logical label anchor.
        /// </summary>
        private Point PrepareAxis(Point2D rootPoint, Vector2D vector, Color color)
        {
            var endPoint = new Point2D(rootPoint.X + vector.X, rootPoint.Y + vector.Y);
            var pts = new List<IFigure>() { GetPoint(rootPoint,"LabelPointLeft"), GetPoint(endPoint,"LabelPointRight") };
            Polyline line = Factory.CreatePolyline(drawing, pts);
            line.Style = GetLineStyle(color);
            Children.Add(line);

            var mainFirstPoint = new Point(rootPoint.X, rootPoint.Y);
            var mainSecondPoint = new Point(endPoint.X,endPoint.Y);

            Point firstPoint, secondPoint;
            // The arrowhead arms start at the tip and run back toward the root. Each is 0.2 of the
            // arrow length, and together they open 30 degrees, so an arrow 10 long gets arms 2
            // long at 15 degrees on either side.
            GetArrowPoints(mainSecondPoint, mainFirstPoint, 0.2, 30, out firstPoint, out secondPoint);
            PrepareEndPart(firstPoint, mainSecondPoint, secondPoint, color);

            return new Point(endPoint.X, endPoint.Y);
        }

        /// <summary>
        /// Each label depends on this figure and is added to the drawing itself rather than to
        /// Children, so Remove has to take it out separately.
        /// </summary>
        private void PrepareLabel(string letter1, string letter2)
        {
            _coordCrossHorizontalLabel = new GrLabel()
            {
                Drawing = drawing,
                Text = letter1
            };
            _directionLabel.Add(_coordCrossHorizontalLabel);

            _coordCrossVerticalLabel = new GrLabel()
            {
                Drawing = drawing,
                Text = letter2
            };
            _directionLabel.Add(_coordCrossVerticalLabel);

            foreach (var grLabel in _directionLabel)
            {
                grLabel.Dependencies.Add(this);
                Drawing.Figures.Add(grLabel);
            }
        }

        #region Common Parts

        /// <summary>
        /// Shared by the arrows and the arrowheads.
        /// </summary>
        private IFigureStyle GetLineStyle(Color color)
        {
            var result = new LineStyle();
            result.Name = "LabelCoordinateStyle";

            result.Color = color;
            result.StrokeWidth = 3;

            return result;
        }

        /// <summary>
        /// An unknown letter gives black, and so does the empty letter that DirectionOfView returns
        /// for ANY.
        /// </summary>
        private Color GetColor4Letter(string letter)
        {
            switch (letter)
            {
                case "X":
                    return Colors.Red;
                case "Y":
                    return Colors.LightGreen;
                case "Z":
                    return Colors.Blue;
                case "T":
                    return Colors.Orange;
                case "U":
                    return Colors.DarkBlue;
                case "V":
                    return Colors.Green;
                default:
                    return Colors.Black;
            }
        }

        /// <summary>
        /// Removes the figures that Prepare put directly into the drawing and then clears both
        /// lists, so a repeated call does nothing; the child arrows and rings are not touched here.
        /// </summary>
        public void Remove()
        {
            if (_directionLabel != null)
            {
                // The labels are removed here.
                Actions.RemoveMany(Drawing, _directionLabel);
            }

            if (_ellipseList != null)
            {
                // The ring figures added to the drawing are removed as well.
                Actions.RemoveMany(Drawing, _ellipseList);
            }

            _directionLabel = null;
            _ellipseList = null;
        }

        /// <summary>
        /// Visibility is passed on to the labels, which live outside Children; the drawing-level
        /// rings are not changed here.
        /// </summary>
        public override bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;

                if (_directionLabel != null)
                {
                    foreach (GrLabel grLabel in _directionLabel)
                    {
                        grLabel.Visible = value;
                    }
                }
            }
        }

        /// <summary>
        /// The end points are locked and invisible, and their script id gets the prefix Pt.
        /// </summary>
        protected static GrIPoint2D GetPoint(Point2D point, string scriptId)
        {
            return new GrIPoint2D()
            {
                ScriptId = string.Format("{0}{1}", "Pt", scriptId),
                CurvePoint = point,
                Locked = true,
                Visible = false
            };
        }

        /// <summary>
        /// point1 is the tip, and the arms run toward point2. The length is taken before
        /// normalising, so scalar scales the full distance between the two points.
        /// </summary>
        private void GetArrowPoints(Point point1, Point point2, double scalar, double angle, out Point firstpoint1, out Point firstpoint2)
        {
            //Get the unit vector in the direction of the arrow
            var u = point2 - point1;
            double len = u.Length * scalar;
            u.Normalize();

            //Now we have to get the rotated unit vector 1
            var v1 = Rotate(u, angle / 2);
            //Get first arrowhead point
            firstpoint1 = point1 + (v1 * len);

            //rotate same vector in other direction
            var v2 = Rotate(u, -angle / 2);
            //Get second arrowhead point
            firstpoint2 = point1 + (v2 * len);            
        }

        /// <summary>
        /// Rotates counterclockwise by the given number of degrees using the standard rotation
        /// matrix, and the results pass through float. For example, (1, 0) rotated by 90 gives
        /// about (0, 1).
        /// </summary>
        public static Vector Rotate(Vector vector, double degrees)
        {
            var angle = (Math.PI * degrees) / 180.0;
            return new Vector(
                (float)(vector.X * Math.Cos(angle) - vector.Y * Math.Sin(angle)),
                (float)(vector.X * Math.Sin(angle) + vector.Y * Math.Cos(angle)));
        }

        /// <summary>
        /// Draws the arrowhead as one open polyline through the first arm end, the tip and the
        /// second arm end; nothing is drawn if the helper returns no points.
        /// </summary>
        private void PrepareEndPart(Point point1, Point point2, Point point3, Color color)
        {
            var pc = new PointCollection
                {
                    point1,
                    point2,
                    point3
                };
            var points = TrvBulkHelper.GetPointList(pc, false).Cast<IFigure>().ToList();
            if (points.Count > 0)
            {
                var poly =  Factory.CreatePolyline(drawing, points);
                poly.Style = GetLineStyle(color);
                Children.Add(poly);
            }
        }

        private void PrepareTestRctangle(Point point1, Point point2, Point point3, Point point4, Color color)
        {
            var pc = new PointCollection
                {
                    point1,
                    point2,
                    point3,
                    point4,
                    point1
                };
            var points = TrvBulkHelper.GetPointList(pc, false).Cast<IFigure>().ToList();
            if (points.Count > 0)
            {
                var poly = Factory.CreatePolyline(drawing, points);
                poly.Style = GetLineStyle(color);
                Children.Add(poly);
            }
        }
        #endregion Common Parts

        /// <summary>
        /// Only the drawing-level rings are refreshed; the arrows and the child rings keep their
        /// geometry from Prepare.
        /// </summary>
        public override void UpdateVisual()
        {
            UpdateEllipses();
        }

        /// <summary>
        /// The first ring gets an offset of 0.2 times the label text height, and each following
        /// ring gets half the previous one, keeping the two-to-one ratio from
        /// PrepareCoordinateCrossCircles. With a text height of 10, the offsets are 2 and 1 before
        /// ToLogical.
        /// </summary>
        private void UpdateEllipses()
        {
            if (_ellipseList != null && _ellipseList.Count > 0)
            {
                var dfactor = 0.2;
                foreach (var el in _ellipseList)
                {
                    FigureBase ellipse = el;
                    var curvePoint1 = ellipse.Dependencies[1] as FreePoint;
                    var curvePoint2 = ellipse.Dependencies[2] as FreePoint;

                    var offset = ToLogical(GetLabelTextHeight() * dfactor);

                    // Both corner points move to (offset, offset) because these rings are centred
                    // on the origin; the centre point stays where it is.
                    curvePoint1.MoveToCore(new Point(offset, offset));
                    curvePoint2.MoveToCore(new Point(offset, offset));

                    ellipse.UpdateVisual();

                    dfactor = dfactor / 2;
                }
            }
        }

        /// <summary>
        /// Falls back to 10 while no vertical label exists; otherwise it measures the label text
        /// with unlimited space to get its natural height.
        /// </summary>
        private double GetLabelTextHeight()
        {
            double height = 10.0;
            if (_coordCrossVerticalLabel != null)
            {
                _coordCrossVerticalLabel.TextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                height = _coordCrossVerticalLabel.TextBlock.DesiredSize.Height;
            }
            return height;
        }

        /// <summary>
        /// Returns the normal component along the axis the view looks down, with X negated,
        /// together with that axis letter. ANY uses the negated plane offset and leaves the letter
        /// empty, and any other projection returns 0, which the rings treat as filled. For example,
        /// TOP with a normal Z of 1 returns 1 and "Z", which gives a white inner ring.
        /// </summary>
        public double DirectionOfView(Projection2D projection2D, out string viewLetter)
        {
            var viewFactor = 0.0;
            viewLetter = "";
            switch (projection2D.Projection)
            {
                case EnumProjection.TOP:
                case EnumProjection.XY:
                case EnumProjection.NXY:
                    viewLetter = "Z";
                    viewFactor = projection2D.Normal.Z;
                    break;
                case EnumProjection.PORTSIDE:
                case EnumProjection.XZ:
                case EnumProjection.NXZ:
                    viewLetter = "Y";
                    viewFactor = projection2D.Normal.Y;
                    break;
                case EnumProjection.FRONT:
                case EnumProjection.YZ:
                case EnumProjection.NYZ:
                    viewLetter = "X";
                    viewFactor = -projection2D.Normal.X;
                    break;
                case EnumProjection.ANY:
                    viewFactor = -projection2D.Plane.D;
                    break;
            }


            return viewFactor;
        }
    }
}
