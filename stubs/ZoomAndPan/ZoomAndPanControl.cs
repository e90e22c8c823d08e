// Stand-in for the ZoomAndPan control library (zoomable, pannable content host): scales its
// content through a layout transform; the image mapper (part 141) zooms to rectangles, to fit,
// and in or out at the mouse.
namespace ZoomAndPan
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// What a mouse drag over the zoom and pan control is doing.
    /// </summary>
    public enum MouseHandlingMode
    {
        None,
        DraggingRectangle,
        Panning,
        Zooming,
        Rubber
    }

    /// <summary>
    /// Hosts one content element and shows it scaled by ContentScale.
    /// </summary>
    public class ZoomAndPanControl : ContentControl
    {
        private const double ZoomStep = 1.1;
        private readonly ScaleTransform _scale = new ScaleTransform(1, 1);

        public double ContentScale
        {
            get { return _scale.ScaleX; }
            set
            {
                _scale.ScaleX = value;
                _scale.ScaleY = value;
                if (Content is FrameworkElement element)
                {
                    element.LayoutTransform = _scale;
                }
            }
        }

        /// <summary>
        /// Scales so that the given content rectangle fills the control and brings it into view.
        /// </summary>
        public void ZoomTo(Rect contentRect)
        {
            if (contentRect.Width <= 0 || contentRect.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }

            ContentScale = Math.Min(ActualWidth / contentRect.Width, ActualHeight / contentRect.Height);
            if (Content is FrameworkElement element)
            {
                element.BringIntoView(contentRect);
            }
        }

        public void ScaleToFit()
        {
            if (Content is FrameworkElement element)
            {
                ZoomTo(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
            }
        }

        public void ZoomIn(MouseEventArgs e)
        {
            ZoomAbout(e, ZoomStep);
        }

        public void ZoomOut(MouseEventArgs e)
        {
            ZoomAbout(e, 1 / ZoomStep);
        }

        private void ZoomAbout(MouseEventArgs e, double factor)
        {
            ContentScale *= factor;
            if (Content is FrameworkElement element)
            {
                Point at = e.GetPosition(element);
                element.BringIntoView(new Rect(at, new Size(1, 1)));
            }
        }
    }
}
