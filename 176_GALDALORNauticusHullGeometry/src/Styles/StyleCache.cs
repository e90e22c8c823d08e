using DynamicGeometry;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace GALDALOR.Nauticus.HullGeometry.Styles
{
    /// <summary>
    /// Apart from StiffenerStyle, every member builds a new style on each access, so callers never
    /// share or mutate one another's instances.
    /// </summary>
    public static class StyleCache
    {
        //#########################################
        //#  INTERNAL DATA STRUCTURES & METHODS   #
        //#########################################

        internal struct StyleKey
        {
            /// <summary>
            /// StyleKey pairs a colour with a stroke width.
            /// </summary>
            public Color Color;
            public double StrokeWidth;

            public StyleKey(Color color, double strokeWidth)
            {
                Color = color;
                StrokeWidth = strokeWidth;
            }
        }

        /// <summary>Clears the accumulated styles used by surfaces.</summary>
        public static void Clear()
        {
            // Replaces StiffenerStyle with a fresh instance; StiffenerStyle stays null until Clear
            // has been called at least once.
            StiffenerStyle = new ShapeStyle
            {
                Name = "StiffenerStyle",
                Color = Colors.Blue,
                Fill = new SolidColorBrush(Color.FromArgb(255, 50, 50, 205))
            };
        }

        /// <summary>Gets line style.</summary>
        /// <param name="strokeWidth">Desired stroke width.</param>
        /// <param name="color">Desired color.</param>
        /// <returns>A new line style with the given color and stroke width.</returns>
        public static LineStyle GetLineStyle(double strokeWidth, Color color)
        {
            return new LineStyle
            {
                Color = color,
                StrokeWidth = strokeWidth
            };
        }

        /// <summary>Style for dummy panel line.</summary>
        public static LineStyle DummyPanelStyle { get { return GetLineStyle(1, Colors.Red); } }
        /// <summary>Style for geometry caches.</summary>
        public static LineStyle GeometryCacheStyle { get { return GetLineStyle(1, Colors.Chocolate); } }
        /// <summary>Style for seam caches.</summary>
        public static LineStyle SeamCacheStyle { get { return GetLineStyle(1, Colors.Black); } }
        /// <summary>Style for relations caches.</summary>
        public static LineStyle ConnectionCacheStyle { get { return GetLineStyle(0.5, Colors.Violet); } }
        /// <summary>Style for abutting forward segments.</summary>
        public static LineStyle DefaultAbuttingFwdStyle { get { return GetLineStyle(4, Colors.Blue); } }
        /// <summary>Style for selected abutting forward segments.</summary>
        public static LineStyle DefaultSelectedAbuttingFwdStyle { get { return GetLineStyle(5, Colors.Magenta); } }
        /// <summary>Style for panel segments.</summary>
        public static LineStyle DefaultSegmentStyle { get { return GetLineStyle(5, Colors.Blue); } }
        /// <summary>Style for selected panel segments.</summary>
        public static LineStyle DefaultSelectedSegmentStyle { get { return GetLineStyle(7, Colors.Red); } }
        /// <summary>Style for rubberband.</summary>
        public static LineStyle RubberbandStyle { get { return GetLineStyle(1 / Settings.CurrentDrawing.ZoomFactor, Colors.Gray); } }
        /// <summary>
        /// Only Clear assigns this, so it keeps one shared instance between calls to Clear.
        /// </summary>
        public static ShapeStyle StiffenerStyle { get; private set; }
        /// <summary>
        /// Built anew on each read, always solid blue in outline and fill.
        /// </summary>
        public static ShapeStyle StiffStyleInvalid { get { return new ShapeStyle { FillColor = Colors.Blue, Color = Colors.Blue }; } }
        public static PointStyle PointStyleEdit { get { return new PointStyle { Color = Colors.Blue, FillColor = Colors.Blue }; } }
    }
}
