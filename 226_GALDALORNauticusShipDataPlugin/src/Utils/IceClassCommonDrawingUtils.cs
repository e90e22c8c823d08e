/*
 * Maps model coordinates (X across from a chosen origin, Z upward from zero) onto WPF panel pixels
 * and draws text, straight or curved segments and filled polygons there, along with a set of tiled
 * hatch brushes for filling regions. SetupScale must run first, once the panel has a size: it
 * fixes one shared scale for both axes, the pixel offsets and the clamping bounds that every
 * Convert method reads. The public drawing methods pass model coordinates through
 * ConvertCoordinateX and ConvertCoordinateZ before creating shapes and appending them to the
 * panel's children, so later shapes paint over earlier ones. The hatch brushes do not depend on
 * the scale and can be built at any time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class IceClassCommonDrawingUtils
    {
        /// <summary>
        /// Pixels per model unit horizontally; SetupScale makes it equal to _scaleFactorZ so shapes
        /// keep their proportions.
        /// </summary>
        private double _scaleFactorX = 1;
        private double _scaleFactorZ = 1;
        /// <summary>
        /// Panel height in pixels, used to flip Z so that a larger Z is drawn higher up.
        /// </summary>
        private double _sheetHeight = 1;
        /// <summary>
        /// Pixel offsets added after scaling; the defaults of 1 and 100 only apply until SetupScale
        /// runs.
        /// </summary>
        private double _sheetTopFrame = 100;
        private double _sheetLeftFrame = 100;
        /// <summary>
        /// Clamp bounds for incoming coordinates; the defaults span the whole double range, so
        /// nothing is clamped before SetupScale.
        /// </summary>
        private double _minX = Double.MinValue;
        private double _maxX = Double.MaxValue;
        private double _minZ = Double.MinValue;
        private double _maxZ = Double.MaxValue;

        /// <summary>
        /// Stroke shared by every hatch brush below.
        /// </summary>
        private readonly Brush _iceRegionHatchColor = Brushes.BlueViolet;

        /// <summary>
        /// The text block's top-left corner is placed at the converted point by a render transform,
        /// so the text extends below and to the right of the model point.
        /// </summary>
        public void DrawText(Canvas plotArea, double posX, double posZ, Brush textColor, string text, string toolTip = "")
        {
            var textX = ConvertCoordinateX(posX);
            var textZ = ConvertCoordinateZ(posZ);
            var t = new TextBlock {Text = text, ToolTip = toolTip};
            t.Foreground = textColor;
            plotArea.Children.Add(t);
            t.RenderTransform = new TranslateTransform(textX, textZ);
        }

        /// <summary>
        /// Takes coordinates already in pixels, and only DrawSegment calls it. The tooltip is set
        /// only for non-blank descriptions, and the dash pattern is applied only when given,
        /// otherwise the stroke is solid.
        /// </summary>
        private void DrawLine(Canvas plotArea, double x1, double y1, double x2, double y2, double lineThick, Brush lineColor, string lineDescr = "", DoubleCollection dashes = null)
        {
            Shape line;
            if (dashes != null)
            {
                line = new Line() {X1 = x1, X2 = x2, Y1 = y1, Y2 = y2, StrokeThickness = lineThick, Stroke = lineColor, StrokeDashArray = dashes};
            }
            else
            {
                line = new Line() { X1 = x1, X2 = x2, Y1 = y1, Y2 = y2, StrokeThickness = lineThick, Stroke = lineColor };
            }
            if (!String.IsNullOrWhiteSpace(lineDescr))
            {
                line.ToolTip = lineDescr;
            }
            plotArea.Children.Add(line);
        }

        /// <summary>
        /// Builds a single-segment path from (x1,y1) to (x2,y2) in pixels; the sign of radius
        /// selects the sweep, positive giving a clockwise arc of that radius and negative a
        /// counterclockwise arc of its absolute value. DrawSegment routes near-zero radii to
        /// DrawLine, so zero does not arrive here from it.
        /// </summary>
        private void DrawArc(Canvas plotArea, double x1, double y1, double x2, double y2, double radius, double lineThick, Brush lineColor, string lineDescr = "", DoubleCollection dashes = null)
        {
            var arc = new Path();
            var sl = new PathGeometry();
            var figure = new PathFigure();
            figure.StartPoint = new Point(x1, y1);
            var arcSegment = new ArcSegment();
            arcSegment.Point = new Point(x2, y2);
            if (radius > 0)
            {
                arcSegment.Size = new Size(radius, radius);
                arcSegment.SweepDirection = SweepDirection.Clockwise;
            }
            else
            {
                arcSegment.Size = new Size(-radius, -radius);
                arcSegment.SweepDirection = SweepDirection.Counterclockwise;
            }
            // With IsLargeArc false, the shorter of the two arcs through the end points with this
            // radius is drawn.
            arcSegment.IsLargeArc = false; // set to true instead for diagonal arc.
            figure.Segments.Add(arcSegment);
            sl.Figures.Add(figure);
            arc.StrokeThickness = lineThick;
            arc.Stroke = lineColor;
            arc.Data = sl;
            if (dashes != null)
            {
                arc.StrokeDashArray = dashes;
            }
            plotArea.Children.Add(arc);
        }



        /// <summary>
        /// Builds a closed filled polygon from paired arrays; the loop runs over xPos, so zPos
        /// needs at least as many entries or indexing throws. Each point is clamped and converted,
        /// and an empty xPos yields a polygon with no points that is still added.
        /// </summary>
        public void DrawRegion(Panel plotArea, double[] xPos, double[] zPos, double lineThick, Brush lineColor, Brush fillColor, string tooltip = "Bow waterline area")
        {
            var polyPoints = new PointCollection();
            var ubX = xPos.GetUpperBound(0);
            for (var i = 0; i <= ubX; i++)
            {
                polyPoints.Add(new Point(ConvertCoordinateX(xPos[i]), ConvertCoordinateZ(zPos[i])));
            }
            var poly = new Polygon() { Points = polyPoints, Fill = fillColor, Stroke = lineColor, StrokeThickness = lineThick, IsEnabled = true, ToolTip = tooltip };
            plotArea.Children.Add(poly);
        }

        /// <summary>
        /// Works like the array overload but takes point objects and skips null entries, so those
        /// vertices are simply dropped from the outline; the region name becomes the tooltip.
        /// </summary>
        public void DrawRegion(Panel plotArea, LinePoint[] borderPoints, double lineThick, Brush lineColor, Brush fillColor, string regionName)
        {
            var polyPoints = new PointCollection();
            var ubX = borderPoints.GetUpperBound(0);
            for (var i = 0; i <= ubX; i++)
            {
                if (borderPoints[i] != null)
                {
                    polyPoints.Add(new Point(ConvertCoordinateX(borderPoints[i].XPos), ConvertCoordinateZ(borderPoints[i].ZPos)));
                }
            }
            var poly = new Polygon() { Points = polyPoints, Fill = fillColor, Stroke = lineColor, StrokeThickness = lineThick, IsEnabled = true, ToolTip = regionName };
            plotArea.Children.Add(poly);
        }


        /// <summary>
        /// Calculates the scaling factor and start position to apply to all drawings
        /// </summary>
        /// <param name="plotArea">On which area the scaling is to be performed</param>
        /// <param name="breadthToPlot">Centerline to outer projected max. vessel breadth </param>
        /// <param name="heightToPlot">Baseline to top max. vessel height </param>
        /// <param name="origoOffsetX">Origo offset in X from point plotted at Canvas point 0,0. Default 0.0</param>
        public void SetupScale(Panel plotArea, double breadthToPlot, double heightToPlot, double origoOffsetX = 0.0)
        {
            try
            {
                // A margin of 3 model units is reserved on each side, so the plotted width is
                // breadth + 6, and the height below is likewise height + 6.
                double sheetWidthMM = breadthToPlot + 2 * 3.0;
                double sheetWidth = plotArea.ActualWidth;
                // ActualWidth is below 1 before layout has run; fixed fallbacks of 100 by 150
                // pixels keep the scale finite.
                if (sheetWidth < 1.0)
                {
                    sheetWidth = 100.0;
                }
                _scaleFactorX = sheetWidth / sheetWidthMM;

                double sheetHeightMM = heightToPlot + 2 * 3.0;
                double sheetHeight = plotArea.ActualHeight;
                if (sheetHeight < 1.0)
                {
                    sheetHeight = 150.0;
                }
                var scaleFactorZ = sheetHeight / sheetHeightMM;

                // The smaller factor is used for both axes so the whole extent fits and
                // proportions are kept. Example: a 400 by 300 panel with breadth 14 and height 24
                // gives 400/20 = 20 and 300/30 = 10, so both factors become 10.
                if (scaleFactorZ < _scaleFactorX)
                {   // zoom in on vertical scale
                    _scaleFactorX = scaleFactorZ;
                    _scaleFactorZ = scaleFactorZ;
                }
                else
                {
                    _scaleFactorZ = _scaleFactorX;
                }
                _sheetHeight = sheetHeight;
                // The offsets centre the padded extent on the panel and add the 3-unit margin.
                // Continuing the example: top frame = 30 + 150 - 15*10 = 30 and left frame = 30 +
                // 200 - 10*10 = 130, so X 0..14 maps to pixels 130..270 and Z 0..24 to 270..30.
                _sheetTopFrame = 3 * _scaleFactorZ + sheetHeight / 2.0 - sheetHeightMM / 2.0 * _scaleFactorZ;
                _sheetLeftFrame = (3 + origoOffsetX) * _scaleFactorX + sheetWidth / 2.0 - sheetWidthMM / 2.0 * _scaleFactorX;
                // The horizontal window runs from -origoOffsetX to breadthToPlot - origoOffsetX,
                // matching the left-frame shift above, with 5 units of slack at each end before
                // clamping; Z gets the same slack around 0..heightToPlot.
                _minX = -origoOffsetX - 5.0;
                _maxX = breadthToPlot - origoOffsetX + 5.0;
                _minZ = -5.0;
                _maxZ = heightToPlot + 5.0;
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Converts both end points and the radius to pixels, then draws a straight line when the
        /// scaled radius is within 1e-6 of zero and an arc otherwise.
        /// </summary>
        public void DrawSegment(Canvas plotArea, double posX1, double posZ1, double posX2, double posZ2, double radius, double lineThick, Brush lineColor, string lineDescr = "", DoubleCollection dashes = null)
        {
            var x1 = ConvertCoordinateX(posX1);
            var z1 = ConvertCoordinateZ(posZ1);
            var x2 = ConvertCoordinateX(posX2);
            var z2 = ConvertCoordinateZ(posZ2);
            // Negated because pixel Y grows downward while Z grows upward, so a positive model
            // radius reaches DrawArc as negative and is drawn counterclockwise on screen. Only the
            // Z factor is used, which SetupScale keeps equal to the X factor.
            var rad = ConvertRelativeDistZ(radius);
            if (Math.Abs(rad) < 0.000001)
            {
                DrawLine(plotArea, x1, z1, x2, z2, lineThick, lineColor, lineDescr, dashes);
                return;
            }
            DrawArc(plotArea, x1, z1, x2, z2, rad, lineThick, lineColor, lineDescr, dashes);
        }

        private void DrawAxes()
        {
        }

        /// <summary>
        /// Clamps into [_minX, _maxX], then scales and shifts; with the example setup, posX 14
        /// gives 10*14 + 130 = 270, and posX 100 is first clamped to 19.
        /// </summary>
        private double ConvertCoordinateX(double posX)
        {
            if (posX < _minX)
            {
                posX = _minX;
            }
            else if (posX > _maxX)
            {
                posX = _maxX;
            }
            return _scaleFactorX * posX + _sheetLeftFrame;
        }

        /// <summary>
        /// Clamps into [_minZ, _maxZ], then flips: pixel = sheet height - scaled Z - top frame.
        /// With the example, Z 0 gives 300 - 0 - 30 = 270 and Z 24 gives 300 - 240 - 30 = 30.
        /// </summary>
        private double ConvertCoordinateZ(double posZ)
        {
            if (posZ < _minZ)
            {
                posZ = _minZ;
            }
            else if (posZ > _maxZ)
            {
                posZ = _maxZ;
            }
            return _sheetHeight - _scaleFactorZ * posZ - _sheetTopFrame;
        }

        /// <summary>
        /// Converts a length rather than a position, so no offset or clamping is applied.
        /// </summary>
        private double ConvertRelativeDistZ(double distZ)
        {
            return -_scaleFactorZ * distZ;
        }



        /// <summary>
        /// The hatch factories share one pattern: a Path holding a single line, inside a Grid
        /// inside a Canvas, becomes the visual of a VisualBrush whose viewbox and viewport are the
        /// same absolute square, so one visual unit is one pixel and the tile repeats across the
        /// filled shape. Only the tile size (10, 7 or 4) and the line's ends differ. Here a
        /// horizontal line at mid-height of a 10-pixel tile gives stripes 10 pixels apart.
        /// </summary>
        public VisualBrush CreateLargeHorisontalHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 10, 10);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 10, 10);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 5), new Point(10, 5));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Horizontal stripes every 7 pixels, with the line drawn at y 4 from x 0 to 6.
        /// </summary>
        public VisualBrush CreateMediumHorisontalHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 7, 7);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 7, 7);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 4), new Point(6, 4));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Horizontal stripes every 4 pixels, with the line at mid-height spanning the full tile
        /// width.
        /// </summary>
        public VisualBrush CreateSmallHorisontalHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 4, 4);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 4, 4);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 2), new Point(4, 2));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Line from the top-left to the bottom-right corner; since pixel Y grows downward, the
        /// repeated tiles give diagonals falling to the right every 10 pixels.
        /// </summary>
        public VisualBrush CreateLargeRightHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 10, 10);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 10, 10);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 0), new Point(10, 10));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }
        /// <summary>
        /// The same falling diagonal on a 7-pixel tile, drawn from (0,0) to (6,6).
        /// </summary>
        public VisualBrush CreateMediumRightHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 7, 7);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 7, 7);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 0), new Point(6, 6));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Vertical line at x 5 spanning the full 10-pixel tile, giving vertical stripes every 10
        /// pixels.
        /// </summary>
        public VisualBrush CreateLargeVerticalHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 10, 10);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 10, 10);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(5, 0), new Point(5, 10));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Vertical stripes every 7 pixels, with the line at x 5 from y 0 to 6.
        /// </summary>
        public VisualBrush CreateMediumVerticalHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 7, 7);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 7, 7);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(5, 0), new Point(5, 6));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Vertical stripes every 4 pixels at mid-width.
        /// </summary>
        public VisualBrush CreateSmallVerticalHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 4, 4);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 4, 4);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(2, 0), new Point(2, 4));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }

        /// <summary>
        /// Line from the bottom-left to the top-right corner, giving diagonals rising to the right
        /// every 10 pixels, the mirror of CreateLargeRightHatch.
        /// </summary>
        public VisualBrush CreateLargeLeftHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 10, 10);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 10, 10);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 10), new Point(10, 0));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }
        /// <summary>
        /// The same rising diagonal on a 7-pixel tile, drawn from (0,6) to (6,0).
        /// </summary>
        public VisualBrush CreateMediumLeftHatch()
        {
            var brush = new VisualBrush();
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, 7, 7);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(0.0, 0.0, 7, 7);

            Canvas canvas = new Canvas();
            Grid g = new Grid();
            UIElementCollection children = g.Children;
            var p = new Path();
            p.Stroke = _iceRegionHatchColor;
            p.Data = new LineGeometry(new Point(0, 6), new Point(6, 0));
            children.Add(p);

            canvas.Children.Add(g);
            brush.Visual = canvas;
            return brush;
        }


        /// <summary>
        /// Model-space vertex for the LinePoint overload of DrawRegion; its members are internal,
        /// so only this assembly can create or read them, and the parameterless constructor leaves
        /// both coordinates at zero.
        /// </summary>
        public class LinePoint
        {
            internal double XPos { get; set; }
            internal double ZPos { get; set; }

            internal LinePoint()
            {
            }

            internal LinePoint(double xPos, double zPos)
            {
                XPos = xPos;
                ZPos = zPos;
            }
        }
    }
}
