using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// A shape representing a Cell 2D.
    /// </summary>
    /// <remarks>
    /// A Cell2D is a set of polygons projected from 3D into 2D.
    /// This class holds a list of such polygons.
    /// </remarks>
    public class GrCell2D : Polygon
    {
        /// <summary>
        /// The color that this shape should be rendered with.
        /// </summary>
        private Color _color;

        /// <summary>
        /// Gets the label shape for this cell.
        /// </summary>        
        public GrLabel Label { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this shape should be rendered in selected state.
        /// </summary>        
        public bool IsSelected { private get; set; }

        /// <summary>
        /// Gets the 2D cell that this shape represents.
        /// </summary>        
        public ICell2D Cell2D { get; private set; }

        /// <summary>
        /// Gets a collection of points designating the shape.
        /// </summary>        
        public PointCollection Points { get; private set; }

        /// <summary>
        /// Gets or sets the color that this shape should be rendered with.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set 
            { 
                _color = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shape is visible.
        /// </summary>
        public override bool Visible 
        { 
            get => mVisible;
            set
            {
                mVisible = value;
                // Label visibility follows the cell, so hiding a cell hides its name too.
                UpdateShapeVisibility();
                if (Label != null)
                {
                    Label.Visible = value;
                }
            }
        }

        /// <summary>
        /// Create a graphical representation of a ColorCell2D.
        /// </summary>
        /// <remarks>
        /// A cell is a set of polygons where the edge of each polygon is shared with the edge of the other.
        /// </remarks>
        /// <param name="cell2D">
        /// The 2D cell to create a graphical object of.
        /// </param>
        /// <param name="currentDrawing">
        /// The drawing to register the created graphical object with. 
        /// </param>
        public void CreateGraphicalObject(ColorCell2D cell2D, DynamicGeometry.Drawing currentDrawing)
        {
            Drawing = currentDrawing;

            // Cell2D must be set before UpdateVisual runs, and Points before it too, since
            // UpdateVisual reads Points.Count.
            Cell2D = cell2D.Cell2D;
            CreatePolygonPoints(cell2D.Cell2D);
            _color = cell2D.Color;

            UpdateVisual();
        }

        /// <summary>
        /// Test if the shape is hit by the cursor.
        /// </summary>
        public override IFigure HitTest(Point point)
        {
            if (!DynamicGeometry.Math.IsPointInPolygon(Points, point))
            {
                return null;
            }

            return this;
        }

        /// <summary>
        /// Create the collection with the points in the polygon that designates the shape.
        /// </summary>
        /// <param name="cell">
        /// The cell to create the polygon point collection for. 
        /// </param>
        public void CreatePolygonPoints(ICell2D cell)
        {
            Points = new PointCollection();
            foreach (var point in cell.CreatePolygonPoints())
            {
                Points.Add(new Point() { X = point.X, Y = point.Y });
            }
        }
        
        /// <summary>
        /// Gets the central midpoint of the shape. 
        /// </summary>
        /// <remarks>
        /// The center is not the real center of the polygon; it is shifted based on the radius and length of the label
        /// to maintain the label in the center of the shape when rendered.  
        /// </remarks>
        public override Point Center
        {
            get
            {
                return GetCenterForLabel(VertexCoordinates);
            }            
        }

        /// <summary>
        /// Gets the point designating the label.
        /// </summary>
        /// <remarks>
        /// The label is centered within the polygon, so that the center of the shape also is the label center.
        /// </remarks>
        /// <param name="points">
        /// The points designating the polygon this shape is a part of. 
        /// </param>        
        private Point GetCenterForLabel(Point[] points)
        {
            // With no vertex coordinates yet the first raw point stands in for the centre, or the
            // origin when no points exist.
            if (points == null || !points.Any())
            {
                var first = this.Points?.FirstOrDefault();
                return first ?? new Point(0, 0);
            }

            // An unlabelled cell reports the origin as its centre.
            if (Label == null || string.IsNullOrEmpty(Label.Text))
            {
                return new Point(0, 0);
            }

            // Ensures that the label is in the center. 
            var middle = GetCentroid();
            // The label's half width is added to X, not Y, despite the helper's name, shifting the
            // anchor so the drawn text, not its left edge, sits on the centroid.
            return new Point { X = middle.X + GetLabelYOffset(), Y = middle.Y };
        }

        private double GetLabelYOffset()
        {
            if (string.IsNullOrEmpty(Label?.Text))
            {
                return 0;
            }

            double labelWidth = Label.TextBlock.ActualWidth;
            // ActualWidth is zero before the text block has been laid out, so the width is
            // measured from the font instead.
            if (labelWidth <= 0)
            {
                labelWidth = GetLabelWidth();
            }

            // Half the text width is converted from screen units to drawing units, so a 40 pixel
            // wide label shifts the anchor by 20 pixels expressed in logical coordinates.
            return ToLogical(labelWidth / 2);
        }

        private double GetLabelWidth()
        {
            if (string.IsNullOrEmpty(Label?.TextBlock?.Text))
            {
                return 0;
            }

            // Multi-line labels are split on CRLF only and the widest line is used, so a label of
            // "A\r\nLONG" is as wide as "LONG".
            var textLines = Label.TextBlock.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
            if (!textLines.Any())
            {
                return 0;
            }

            double width = 0;
            foreach (var line in textLines)
            {
                var formattedText = new FormattedText(line, System.Globalization.CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight,
                    new Typeface(Label.TextBlock.FontFamily, Label.TextBlock.FontStyle, Label.TextBlock.FontWeight, Label.TextBlock.FontStretch), Label.TextBlock.FontSize, Brushes.Black);
                width = System.Math.Max(width, formattedText.Width);
            }

            return width;
        }

        /// <summary>
        /// Gets the geometric midpoint of the shape.
        /// </summary>
        public Point GetCentroid()
        {
            if (VertexCoordinates.Length == 0)
            {
                return new Point(0, 0);
            }

            Point[] points = new Point[VertexCoordinates.Length + 1];
            for (int i = 0; i < VertexCoordinates.Length; i++)
            {
                points[i] = new Point(VertexCoordinates[i].X, VertexCoordinates[i].Y);
            }

            // The first vertex is repeated at the end so the loop below can pair every vertex with
            // its successor, closing the polygon; four vertices give a five-point array.
            points[VertexCoordinates.Length] = new Point(VertexCoordinates[0].X, VertexCoordinates[0].Y);

            // Calculate.
            double cX = 0, cY = 0, signedSum = 0;
            for (int i = 0; i < points.Length - 1; i++)
            {
                double temp = (points[i].X * points[i + 1].Y) - (points[i + 1].X * points[i].Y);
                cX += (points[i].X + points[i + 1].X) * temp;
                cY += (points[i].Y + points[i + 1].Y) * temp;
                signedSum += temp;
            }

            // Divides by six times the signed area, three times the shoelace sum, so either
            // winding order gives the same centroid; a cell with zero area yields infinity or NaN
            // here, not the origin.
            cX /= (3 * signedSum);
            cY /= (3 * signedSum);

            return new Point(cX, cY);
        }

        /// <summary>
        /// Updates the shape of the object.
        /// </summary>
        public override void UpdateVisual()
        {
            SolidColorBrush color;
            double size;

            if (IsSelected)
            {
                color = _color == Colors.LightGreen ? Brushes.LawnGreen : Brushes.Crimson;
                size = 5;
            }
            else
            {
                color = _color == Colors.LightGreen ? Brushes.LightGreen : _color == Colors.Red ? Brushes.Red : new SolidColorBrush(_color);
                // Selected cells get a stroke of 5 against 2.5 when unselected; light green and
                // red fills map to the framework brushes so a selected light-green cell turns lawn
                // green and any other selected colour turns crimson.
                size = 2.5;
            }

            // A fresh collection is assigned to the shape; vertices and vertexCoordinates are
            // rebuilt in the same pass so hit testing, centroid and rendering agree on one point
            // set.
            Shape.Points = new PointCollection();

            var coordinates = Shape.Points;
            var coordinateSystem = Drawing.CoordinateSystem;
            vertices = new IPoint[Points.Count];
            vertexCoordinates = new Point[Points.Count];
            int index = 0;
            foreach (var point in Points) {
                // Only the shape points are converted to physical coordinates; the vertex arrays
                // keep logical coordinates for the centroid.
                var pointInPhysical = coordinateSystem.ToPhysical(point);
                coordinates.Add(pointInPhysical);
                vertices[index] = new PointBase { X = point.X, Y = point.Y };
                vertexCoordinates[index++] = new Point { X = point.X, Y = point.Y };
            }

            Shape.Fill = color;
            Shape.Opacity = 0.5;
            Shape.Stroke = Brushes.Black;
            Shape.StrokeThickness = size;
        }

        /// <summary>
        /// Removes the footnote reference label attached to this cell.
        /// </summary>
        public void RemoveLabel()
        {
            if (Label != null && Drawing.Figures.Contains(Label))
            {
                Drawing.Figures.Remove(Label);
            }
        }

        /// <summary>
        /// Creates and attaches a footnote reference label to this cell.
        /// </summary>
        public void AddLabel()
        {
            // Any earlier label is removed first so repeated calls leave one label per cell in the
            // drawing.
            RemoveLabel();

            CompartmentLabelReader reader = new CompartmentLabelReader(Cell2D);

            Label = new GrLabel
            {
                Text = reader.GeLabel(),
                TextBlock = {FontSize = 8},
            };

            // The label depends on this cell, so it follows the cell when the cell updates.
            Label.Dependencies.Add(this);
            Label.Drawing = drawing;
            Label.Visible = true;

            Drawing.Figures.Add(Label);
        }

        /// <summary>
        /// Gets a string representing this figure.
        /// </summary>
        public override string ToString()
        {
            return !string.IsNullOrEmpty((Cell2D?.Compartment2D as Compartment2D)?.Compartment3D?.Name) ? (Cell2D.Compartment2D as Compartment2D).Compartment3D.Name : "Compartment";
        }
    }
}
