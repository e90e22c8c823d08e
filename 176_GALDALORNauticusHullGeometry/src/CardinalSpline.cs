/*
 * Draws a cardinal spline through the figure's dependency points as a WPF Path. CreateShape seeds
 * the CardinalSplineShape with the point dependencies. Recalculate and UpdateVisual each clear its
 * point list and refill it with the dependencies converted to physical coordinates, and
 * UpdateVisual then hands the resulting geometry to the Path.
 */
namespace GALDALOR.Nauticus.HullGeometry
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using DynamicGeometry;
    using System.Windows.Shapes;

    public class CardinalSpline : ShapeBase<Path>, ILinearFigure
    {
        public System.Windows.Media.PathFigure Figure { get; set; }
        public CardinalSplineShape SplineShape {get;set;}
        public override void Recalculate()
        {
            // Clearing first keeps points from piling up across repeated recalculations; point
            // order follows Dependencies.
            this.SplineShape.Points.Clear();
            var a = this.Dependencies.ToPoints();

            foreach (var p in a)
                SplineShape.Points.Add(this.ToPhysical(p));

            // The parameter queries below read from this object, so it is replaced on each
            // recalculation.
            _info = new DynamicGeometry.Math.BezierInfo();
        }

        public override void UpdateVisual()
        {
            SplineShape.Points.Clear();
            var pColl = new PointCollection();
            var a = this.Dependencies.ToPoints();
            foreach(var p in a)
            {
                pColl.Add(this.ToPhysical(p));
            }
            SplineShape.Points.AddRange(pColl);
            // Data is reassigned so the Path shows the geometry built from the new points.
            this.Shape.Data = SplineShape.Geometry;
        }

        public override Point Center
        {
            // Average of all dependency points.
            get { return DynamicGeometry.Math.Midpoint(this.Dependencies.ToPoints()); }
        }

        protected override System.Windows.Shapes.Path CreateShape()
        {
            SplineShape = new CardinalSplineShape();
            foreach (var d in this.Dependencies)
            {
                // Only point dependencies contribute here, with their logical coordinates; later
                // refreshes replace them with physical ones.
                if (d is IPoint)
                {
                    SplineShape.Points.Add((d as IPoint).Coordinates);
                }
            }
            return new System.Windows.Shapes.Path
            {
                Data = SplineShape.Geometry,
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 1D
            };
        }

        public override IFigure HitTest(Point point)
        {
            // Every point gives null, so a hit test never picks the spline.
            return null;
        }

        private DynamicGeometry.Math.BezierInfo _info;
    

        #region ILinearFigure Members

        public double GetNearestParameterFromPoint(Point point)
        {
            return _info.GetNearestParameterFromPoint(point);
        }

        public Point GetPointFromParameter(double parameter)
        {
            return DynamicGeometry.Math.GetPointOnPolylineFromParameter(_info.Points, parameter);
        }

        public DynamicGeometry.Tuple<double, double> GetParameterDomain()
        {
            // The domain is fixed at 0 to 1, whatever the number of points.
            return DynamicGeometry.Tuple.Create<double, double>(0, 1);
        }

        #endregion
    }
}
