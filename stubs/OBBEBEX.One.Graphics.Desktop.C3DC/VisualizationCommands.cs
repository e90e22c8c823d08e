// Stand-in for the view commands of the OBBEBEX.One.Graphics desktop controls (camera presets routed to the view), which can't be had.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace OBBEBEX.One.Graphics.Desktop
{
    /// <summary>
    /// The camera presets of a view; the control that owns the view binds them.
    /// </summary>
    public static class VisualizationCommands
    {
        public static RoutedCommand ResetCameraCommand { get; } = new RoutedCommand("ResetCamera", typeof(VisualizationCommands));

        public static RoutedCommand FrontViewCommand { get; } = new RoutedCommand("FrontView", typeof(VisualizationCommands));

        public static RoutedCommand SideViewCommand { get; } = new RoutedCommand("SideView", typeof(VisualizationCommands));

        public static RoutedCommand TopViewCommand { get; } = new RoutedCommand("TopView", typeof(VisualizationCommands));
    }
}

namespace OBBEBEX.One.Graphics
{
    public static class VisualizationViewInvalidateExtensions
    {
        /// <summary>
        /// Asks the view to draw again.
        /// </summary>
        public static void Invalidate(this IVisualizationView view)
        {
            (view as UIElement)?.InvalidateVisual();
        }

        /// <summary>
        /// The hits of the 2D models (legends, texts) under a screen point, nearest first.
        /// </summary>
        public static IEnumerable<PointHitTestResult> HitTestWithModel2D(this IVisualizationView view, OBBEBEX.One.Geometry.Point position)
        {
            return view.HitTest(position).Where(h => h.Model is Rectangle2DModel || h.Model is TextModel2D || h.Model is LineModel2D);
        }
    }
}
