/*
 * Holds the shared fill styles for plotted shapes in three color states, each in two versions. The
 * static constructor builds them all once. The plain green, gray and red styles fill a shape with
 * a diagonal linear gradient. The three Err styles fill it instead with a tiled diagonal hatch
 * whose line color comes from each brush's own line. The hatch tile size is kept in HashSpacing,
 * so that field has to be set before the hatched styles are built.
 */
using DynamicGeometry;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.HullGeometry.Styles
{
    /// <summary>
    /// Class that contains the static shape style sheets.
    /// </summary>
    public static class ShapeStyles
    {
        /// <summary>
        /// Edge length of one hatch tile and of the diagonal line drawn inside it; it is set to 10
        /// in the static constructor.
        /// </summary>
        private static double HashSpacing;

        /// <summary>green as defined by UVNode.ColorState.GOOD</summary>
        public static ShapeStyle GreenShapeStyle { get; }
        /// <summary>gray as defined by UVNode.ColorState.NEUTRAL</summary>
        public static ShapeStyle GrayShapeStyle { get; }
        /// <summary>red as defined by UVNode.ColorState.BAD</summary>
        public static ShapeStyle RedShapeStyle { get; }
        /// <summary>
        /// Hatched counterparts of the three gradient styles; the stroke of the tiled line sets the
        /// hatch color.
        /// </summary>
        public static ShapeStyle GreenErrShapeStyle { get; }
        public static ShapeStyle GrayErrShapeStyle { get; }
        public static ShapeStyle RedErrShapeStyle { get; }

        /// <summary>
        /// Order matters here: the gradient styles do not depend on anything, but the hatched
        /// styles read HashSpacing, so the assignment to it must come before them.
        /// </summary>
        static ShapeStyles()
        {
            // The gradient runs from the top-left to the bottom-right corner relative to each
            // shape's bounding box, so it stretches to fit a shape of any size. Its stops are
            // partly transparent.
            GreenShapeStyle = new ShapeStyle()
            {
                IsFilled = true,
                Color = Colors.Gray,
                Fill = new LinearGradientBrush()
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(1, 1),
                    MappingMode = BrushMappingMode.RelativeToBoundingBox,
                    GradientStops = new GradientStopCollection(2)
                    {
                        new GradientStop((Color)ColorConverter.ConvertFromString("#B2A2FD99"), 0),
                        new GradientStop((Color)ColorConverter.ConvertFromString("#B223B014"), 1),
                    }
                }
            };

            // Same diagonal gradient as the green style, with gray stops.
            GrayShapeStyle = new ShapeStyle()
            {
                IsFilled = true,
                Color = Colors.Gray,
                Fill = new LinearGradientBrush()
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(1, 1),
                    MappingMode = BrushMappingMode.RelativeToBoundingBox,
                    GradientStops = new GradientStopCollection(2)
                    {
                        new GradientStop((Color)ColorConverter.ConvertFromString("#B2ECECEC"), 0),
                        new GradientStop((Color)ColorConverter.ConvertFromString("#B2686868"), 1)
                    }
                }
            };

            // Same diagonal gradient, with red stops.
            RedShapeStyle = new ShapeStyle()
            {
                IsFilled = true,
                Color = Colors.Gray,
                Fill = new LinearGradientBrush()
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(1, 1),
                    MappingMode = BrushMappingMode.RelativeToBoundingBox,
                    GradientStops = new GradientStopCollection(2)
                    {
                        new GradientStop((Color)ColorConverter.ConvertFromString("#B2FFB2B2"), 0),
                        new GradientStop((Color)ColorConverter.ConvertFromString("#B2E40000"), 1)
                    }
                }
            };


            // If this moved below the hatched styles, their viewports and lines would be built
            // with 0 and the tiles would have no size.
            HashSpacing = 10;

            // this style class ignores the specified color when rendering, change the color below for the various UV node colorations
            GreenErrShapeStyle = new ShapeStyle()
            {
                IsFilled = true,
                Color = Colors.Green,
                Fill = new VisualBrush()
                {
                    TileMode = TileMode.Tile,
                    Viewport = new Rect(0, 0, HashSpacing, HashSpacing),
                    Viewbox = new Rect(0, 0, HashSpacing, HashSpacing),
                    ViewportUnits = BrushMappingMode.Absolute,
                    ViewboxUnits = BrushMappingMode.Absolute,
                    Visual = new Line()
                    {
                        X1 = 0,
                        Y1 = 0,
                        X2 = HashSpacing,
                        Y2 = HashSpacing,
                        StrokeThickness = .5,
                        Stroke = Brushes.Green
                    }
                }
            };

            GrayErrShapeStyle = new ShapeStyle()
            {
                IsFilled = true,
                Color = Colors.Gray,
                Fill = new VisualBrush()
                {
                    TileMode = TileMode.Tile,
                    Viewport = new Rect(0, 0, HashSpacing, HashSpacing),
                    Viewbox = new Rect(0, 0, HashSpacing, HashSpacing),
                    ViewportUnits = BrushMappingMode.Absolute,
                    ViewboxUnits = BrushMappingMode.Absolute,
                    Visual = new Line()
                    {
                        X1 = 0,
                        Y1 = 0,
                        X2 = HashSpacing,
                        Y2 = HashSpacing,
                        StrokeThickness = .5,
                        Stroke = Brushes.Gray
                    }
                }
            };

            // Red hatch: both the style Color and the line's Stroke are red, unlike the
            // gray-outlined gradient styles.
            RedErrShapeStyle = new ShapeStyle()
            {
                IsFilled = true,
                Color = Colors.Red,
                Fill = new VisualBrush()
                {
                    TileMode = TileMode.Tile,
                    Viewport = new Rect(0, 0, HashSpacing, HashSpacing),
                    Viewbox = new Rect(0, 0, HashSpacing, HashSpacing),
                    ViewportUnits = BrushMappingMode.Absolute,
                    ViewboxUnits = BrushMappingMode.Absolute,
                    Visual = new Line()
                    {
                        X1 = 0,
                        Y1 = 0,
                        X2 = HashSpacing,
                        Y2 = HashSpacing,
                        StrokeThickness = .5,
                        Stroke = Brushes.Red
                    }
                }
            };
        }
    }
}
