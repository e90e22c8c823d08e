/*
 * Keeps a canvas element centered on a point through an attached CenterPoint property. Setting the
 * property places the element's top-left corner at the point minus half its size. A SizeChanged
 * handler repeats that sum whenever the element is resized, so the element stays centered after
 * layout gives it a real size.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    public class CenterOnPoint
    {
        public static readonly DependencyProperty CenterPointProperty = DependencyProperty.RegisterAttached("CenterPoint", typeof(Point), typeof(CenterOnPoint), new PropertyMetadata(default(Point), OnPointChanged));

        /// <summary>
        /// Sets the point a canvas element should be centered on
        /// </summary>
        /// <param name="element">Target Element</param>
        /// <param name="value">Center Point</param>
        public static void SetCenterPoint(UIElement element, Point value)
        {
            element.SetValue(CenterPointProperty, value);
        }

        /// <summary>
        /// Retrieves the active center point setting
        /// </summary>
        /// <param name="element">Target Element</param>
        /// <returns>Center Point</returns>
        public static Point GetCenterPoint(UIElement element)
        {
            var point = (Point)element.GetValue(CenterPointProperty);
            return point;
        }

        private static void OnPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)d;
            // The handler is removed before it is added so that setting the point many times
            // leaves one subscription, not one per change.
            element.SizeChanged -= OnSizeChanged;
            element.SizeChanged += OnSizeChanged;
            var point = (Point)e.NewValue;
            // Example: point (100, 50) on an element 40 wide and 20 high gives Left 80 and Top 40.
            // Before layout, ActualWidth and ActualHeight can be 0, so the first placement may be
            // off until OnSizeChanged runs.
            element.SetValue(Canvas.LeftProperty, point.X - element.ActualWidth/ 2d);
            element.SetValue(Canvas.TopProperty, point.Y - element.ActualHeight / 2d);
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            var point = GetCenterPoint(element);
            // The new size from the event is used because it carries the size that triggered the
            // change.
            element.SetValue(Canvas.LeftProperty, point.X - e.NewSize.Width / 2d);
            element.SetValue(Canvas.TopProperty, point.Y - e.NewSize.Height / 2d);
        }
    }
}
