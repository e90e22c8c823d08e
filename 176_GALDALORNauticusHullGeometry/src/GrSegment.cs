/*
 * Draws a hull cross-section segment backed by an MSegment model, either as a straight line or,
 * when the model's form is an arc, as a WPF Path holding one ArcSegment that UpdateVisual
 * refreshes. With three dependencies, point 0 is the arc centre and points 1 and 2 are the ends;
 * with fewer, points 0 and 1 are the ends. Length, Coordinates and the parameter methods build on
 * that layout. Setting Length moves the second dependency and then recalculates every figure that
 * descends from it. The Convert methods swap this figure in the drawing for a line, ray or arc
 * built on the same points.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using DynamicGeometry;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection.Plugin.HistoryCommands;
using GALDALOR.Nauticus.Hull.CsisModel.Utilty;

namespace GALDALOR.Nauticus.HullGeometry
{
    public class GrSegment : ShapeBase<Shape>, ILine, ILinearFigure, ILengthProvider
    {
        private MSegment _mSegment;
        /// <summary>
        /// Figure and ArcShape are created only for the arc form and stay null otherwise; the Path
        /// branch of UpdateVisual uses them.
        /// </summary>
        private PathFigure Figure;
        private ArcSegment ArcShape;
        private bool mClockwise;

        public GrSegment(MSegment msegment)
        {
            _mSegment = msegment;

            if (_mSegment.Form == MEnumForm.FORM_ARC)
            {
                // Counterclockwise matches the default false value of mClockwise.
                ArcShape = new ArcSegment() { SweepDirection = SweepDirection.Counterclockwise, RotationAngle = 0 };
                Figure = new PathFigure()
                { // Create the figure with a segment 
                    IsClosed = false,
                    IsFilled = false,
                    Segments = new PathSegmentCollection() {
                        ArcShape
                    }
                };

                Path p = new Path() { //Create the path
                    Data = new PathGeometry() { // with the only geometry being
                        Figures = new PathFigureCollection() { //made up on (one) PathFigure (arc)
                            Figure
                        }
                    },
                    Stroke = Brushes.Black,
                    StrokeThickness = 1
                };
                base.Shape = p;
            }
        }

        protected override Shape CreateShape()
        {

            // A non-zero model radius gives a circle shape, otherwise a line; with no model Radius
            // is 0, so a line is made.
            if (Radius != 0)
            {
                return Factory.CreateCircleShape();
            }

            return Factory.CreateLineShape();
        }

        [PropertyGridVisible]
        public double Length
        {
            get
            {
                return EndPoint.Distance(StartPoint);
            }
            set
            {
                // Nothing happens unless the new value differs from the current distance between
                // StartPoint and EndPoint.
                double length = Length;

                if (value != length)
                {
                    // Needs at least two dependencies, and the second must be movable and allow
                    // the move; otherwise the assignment is silently dropped.
                    if (Dependencies != null && Dependencies.Count > 1)
                    {
                        // second dependenis movable point.
                        IMovable movable = Dependencies[1] as IMovable;
                        if (movable != null && movable.AllowMove())
                        {
                            // Ratio of new to old length, e.g. old 2 and new 3 give 1.5, which
                            // GetDilationPoint applies using points 1 and 0.
                            double Multiplier = value / length;
                            // point will be similar but in contiue direction
                            Point newMovableCoordinates = Math.GetDilationPoint(this.Point(1), this.Point(0), Multiplier);
                            //// That is moving the point itself so visually it needs a update first.
                            movable.MoveTo(newMovableCoordinates);
                            (movable as IFigure).RecalculateAndUpdateVisual();

                            // Now the rest of the show follows (based on diagram's DependencyAlgorithms.
                            List<IFigure> descendants =
                                    DependencyAlgorithms.FindDescendants(f => f.Dependents, (movable as IFigure).AsEnumerable());
                            // Descendants are recalculated in the reverse of the order
                            // FindDescendants returns them.
                            descendants.Reverse();
                            foreach (var figure in descendants)
                            {
                                figure.RecalculateAndUpdateVisual();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With three dependencies, point 0 (the centre) is skipped, so Coordinates, StartPoint and
        /// EndPoint always describe the two ends.
        /// </summary>
        public PointPair Coordinates
        {
            get
            {
                /*
                  0 center for circle & is at Start, while Start (center) and End is associated
                */
                if (Dependencies.Count == 3)
                {
                    return new PointPair(this.Point(1), this.Point(2));
                }

                return new PointPair(this.Point(0), this.Point(1));
            }
        }

        public Point StartPoint
        {
            get
            {
                /*
                  0 center for circle & is at Start, while Start (center) and End is associated
                */
                if (Dependencies.Count == 3)
                {
                    return this.Point(1);
                }

                return this.Point(0);
            }
        }

        public Point EndPoint
        {
            get
            {
                /*
                  0 center for circle & is at Start, while Start (center) and End is associated
                */
                if (Dependencies.Count == 3)
                {
                    return this.Point(2);
                }

                return this.Point(1);
            }
        }

        [PropertyGridVisible]
        public double Radius
        {
            get
            {
                if (_mSegment == null)
                {
                    return 0;
                }

                // The model radius is divided by 1000, e.g. 2500 gives 2.5. The setter below is
                // empty, so assignments have no effect.
                return _mSegment.Radius / 1000;
            }
            set
            {
            }
        }

        public virtual double GetNearestParameterFromPoint(Point point)
        {
            // The result is the ratio of the point's projection onto the line through the two
            // ends.
            var projection = Math.GetProjection(point, this.Coordinates);
            return projection.Ratio;
        }

        public Point GetPointFromParameter(double parameter)
        {
            return Math.ScalePointBetweenTwo(this.Coordinates, parameter);
        }

        /// <summary>
        /// Returns the parameters of the two end points themselves, found by projecting each end
        /// onto its own segment.
        /// </summary>
        public virtual Tuple<double, double> GetParameterDomain()
        {
            var p = this.Coordinates;
            double parmeter1 = GetNearestParameterFromPoint(p.P1);
            double parmeter2 = GetNearestParameterFromPoint(p.P2);
            return new Tuple<double, double>(parmeter1, parmeter2);
        }

        public override IFigure HitTest(Point point)
        {
            // The tolerance depends on the stroke thickness, and the test uses the straight
            // segment between the ends, also for the arc form.
            double tolerance = GetHitTestToleranceOfLines(Shape.StrokeThickness);
            return Math.IsPointOnSegment(this.Coordinates, point, tolerance) ? this : null;
        }

        [PropertyGridVisible]
        public MEnumLevel1 Level1Position
        {
            // The level positions are read from and written to the MSegment model.
            get { return _mSegment.Level1Position; }
            set { _mSegment.Level1Position = value; }
        }

        [PropertyGridVisible]
        public MEnumLevel2 Level2Position
        {
            get { return _mSegment.Level2Position; }
            set { _mSegment.Level2Position = value; }
        }

        public override Point Center
        {
            get
            {
                // A centre exists only when there are three or more dependencies; otherwise the
                // origin (0,0) is returned, which Inclination then uses.
                if (Dependencies.Count > 2)
                {
                    return this.Point(0);
                }
                return new Point(0, 0);
            }
        }

        /// <summary>
        /// SemiMajor is the distance from the centre to the start and SemiMinor the distance from
        /// the centre to the end; UpdateVisual uses them as the arc's ellipse radii, and they are
        /// equal for a circular arc.
        /// </summary>
        public virtual double SemiMajor
        {
            get { return Math.Distance(Point(0), Point(1)); }
        }

        public virtual double SemiMinor
        {
            get { return Math.Distance(Point(0), Point(2)); }
        }

        /// <summary>
        /// UpdateVisual overwrites SweepDirection from the flip state. Clockwise still decides
        /// which oriented angle sets IsLargeArc. This setter sets ArcShape only when the arc form
        /// has created it.
        /// </summary>
        [PropertyGridVisible]
        public bool Clockwise
        {
            get
            {
                return mClockwise;
            }
            set
            {
                if (mClockwise != value)
                {
                    mClockwise = value;
                    if (ArcShape != null && mClockwise)
                    {
                        ArcShape.SweepDirection = SweepDirection.Clockwise;
                    }
                    else if (ArcShape != null)
                    {
                        ArcShape.SweepDirection = SweepDirection.Counterclockwise;
                    }

                    // The arc is redrawn only when the figure is attached to a drawing.
                    if (Drawing != null) UpdateVisual();
                }
            }
        }

        public virtual double Inclination
        {
            // The angle from Center to point 1, which UpdateVisual uses to rotate the ellipse.
            get { return Math.GetAngle(Center, Point(1)); }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override void UpdateVisual()
        {
            if (Exists && Visible)
            {
                if (Shape is Line)
                {
                    (Shape as Line).Set(ToPhysical(this.Coordinates));
                    Shape.Visibility = Visibility.Visible;
                }
                else if (Shape is Path)
                {
                    Point _center = Center;
                    Point _start = StartPoint;
                    Point _end = EndPoint;

                    // If flip, change direction of the arc.
                    if (drawing.CoordinateSystem.IsFlipX)
                    {
                        ArcShape.SweepDirection = SweepDirection.Clockwise;
                    }
                    else
                    {
                        ArcShape.SweepDirection = SweepDirection.Counterclockwise;
                    }

                    // The model distances are converted to screen units because the Path is drawn
                    // in physical coordinates.
                    ArcShape.Size = new Size(ToPhysical(this.SemiMajor), ToPhysical(this.SemiMinor));
                    Figure.StartPoint = ToPhysical(_start);
                    ArcShape.Point = ToPhysical(_end);
                    // The inclination is negated and converted to degrees for
                    // ArcSegment.RotationAngle.
                    ArcShape.RotationAngle = -Math.ToDegrees(Inclination);
                    // Clockwise swaps which oriented angle is measured, from end or from start
                    // about the centre; an angle above π, e.g. 1.5π, selects the large arc.
                    ArcShape.IsLargeArc = Clockwise ? (Math.OAngle(_end, _center, _start) > Math.PI) : (Math.OAngle(_start, _center, _end) > Math.PI);
                    Shape.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // A missing or hidden figure is collapsed, so it takes no layout space.
                Shape.Visibility = Visibility.Collapsed;
            }
        }

        [PropertyGridVisible]
        [PropertyGridName("Convert to line")]
        public void ConvertToLine()
        {
            // Builds the replacement on the same dependencies, copies the style, then swaps it in
            // for this figure.
            var f = Factory.CreateLineTwoPoints(Drawing, base.Dependencies);
            f.Style = Style;
            Actions.ReplaceWithNew(this, f);
        }

        [PropertyGridVisible]
        [PropertyGridName("Convert to ray")]
        public void ConvertToRay()
        {
            var f = Factory.CreateRay(Drawing, base.Dependencies);
            f.Style = Style;
            Actions.ReplaceWithNew(this, f);
        }

        [PropertyGridVisible]
        [PropertyGridName("Convert to arc")]
        public void ConvertToArc()
        {
            // Both end dependencies are cast to IPoint; their coordinates give the new centre.
            var line = Dependencies[0] as IPoint;
            var line2 = Dependencies[1] as IPoint;

            Factory.CreateMidPoint(Drawing, base.Dependencies);

            var arc_dependencies = new List<IFigure>(base.Dependencies);
            // The free point is placed midway between the ends, e.g. (0,0) and (4,2) give (2,1),
            // and is added to the drawing.
            var freepoint = Factory.CreateFreePoint(Drawing, new Point((line.Coordinates.X + line2.Coordinates.X) / 2, (line.Coordinates.Y + line2.Coordinates.Y) / 2));
            Actions.Add(Drawing, freepoint);
            // Inserting the free point first makes it point 0, the centre, with the original ends
            // as points 1 and 2, which is the three-dependency layout the arc code reads.
            arc_dependencies.Insert(0, freepoint);

            var f = Factory.CreateArc(Drawing, arc_dependencies);
            f.Style = Style;
            Actions.ReplaceWithNew(this, f);
        }
    }
}
