/*
 * Draws a closed coloured outline from a list of 2D points and hit-tests by whether a point lies
 * inside it. Points are kept in logical coordinates and converted to physical ones on each
 * UpdateVisual.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrProfilePlotRectangle : Polyline
    {
        private PointCollection _points;

        public PointCollection Points
        {
            get
            {
                return _points;
            }
            private set
            {
                _points = value;
            }
        }

        public Color Color { get; set; }

        public string ToolTipInfo { get; set; }

        /// <summary>
        /// Public constructor
        /// </summary>
        public GrProfilePlotRectangle(IEnumerable<IPoint2D> points2D, Color color, string toolTip)
            : base()
        {
            CreatePointCollection(points2D);
            ToolTipInfo = toolTip;
            Color = color;
        }

        public override int ZIndex
        {
            // ZIndex is always int.MaxValue and the setter ignores its value, so the rectangle
            // draws above other figures.
            get { return int.MaxValue; }
            set { }
        }

        public void UpdatePoints(IEnumerable<IPoint2D> points2D)
        {
            CreatePointCollection(points2D);
        }

        /// <summary>
        /// Drawing must be set before UpdateVisual, which reads the drawing's coordinate system.
        /// </summary>
        public void CreateGraphicalObject(ColorCell2D cell2D, Drawing currentDrawing)
        {
            Drawing = currentDrawing;
            UpdateVisual();
        }

        public override IFigure HitTest(Point point)
        {
            // Hit only when the point is inside the polygon; there is no tolerance band around the
            // outline.
            if (DynamicGeometry.Math.IsPointInPolygon(Points, point))
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        public void CreatePointCollection(IEnumerable<IPoint2D> points)
        {
            // The existing collection is cleared and refilled, so later points replace the earlier
            // ones and are not added to them.
            if (Points == null)
            {
                Points = new PointCollection();
            }
            else
            {
                Points.Clear();
            }

            foreach (IPoint2D item in points)
            {
                Points.Add(new Point { X = item.X, Y = item.Y });
            }
        }

        public override void UpdateVisual()
        {
            SolidColorBrush fill = Brushes.Transparent;
            double stroke = 0.75;

            // A new physical point collection is built on every call, so the shape always matches
            // the current Points. The fill stays transparent and the stroke width is fixed at
            // 0.75.
            Shape.Points = new PointCollection();
            PointCollection pointCollection = Shape.Points;
            CoordinateSystem coordinateSystem = Drawing.CoordinateSystem;
            foreach (Point point in Points)
            {
                pointCollection.Add(coordinateSystem.ToPhysical(point));
            }
            Shape.Fill = fill;
            Shape.Stroke = new SolidColorBrush(Color);
            Shape.StrokeThickness = stroke;
        }
    }
}
