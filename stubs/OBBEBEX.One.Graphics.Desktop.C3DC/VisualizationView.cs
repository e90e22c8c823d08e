// Stand-in for the OBBEBEX.One.Graphics.Desktop.C3DC host control (the WPF control hosting the 3D renderer), which can't be had.
// It renders nothing: it holds the gesture manager, selection manager and camera bound to it and sets the camera view; hit tests find nothing.
using System.Collections.Generic;
using System.Linq;
using DependencyProperty = System.Windows.DependencyProperty;
using System.Windows.Controls;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Desktop.C3DC
{
    public class VisualizationView : Control, IVisualizationView
    {
        public static readonly DependencyProperty GestureManagerProperty =
            DependencyProperty.Register(nameof(GestureManager), typeof(GestureManager.GestureManager), typeof(VisualizationView));

        public static readonly DependencyProperty CameraProperty =
            DependencyProperty.Register(nameof(Camera), typeof(Camera), typeof(VisualizationView));

        public static readonly DependencyProperty SelectionManagerProperty =
            DependencyProperty.Register(nameof(SelectionManager), typeof(ISelectionManager), typeof(VisualizationView));

        public GestureManager.GestureManager GestureManager
        {
            get { return (GestureManager.GestureManager)this.GetValue(GestureManagerProperty); }
            set { this.SetValue(GestureManagerProperty, value); }
        }

        public Camera Camera
        {
            get { return (Camera)this.GetValue(CameraProperty); }
            set { this.SetValue(CameraProperty, value); }
        }

        public ISelectionManager SelectionManager
        {
            get { return (ISelectionManager)this.GetValue(SelectionManagerProperty); }
            set { this.SetValue(SelectionManagerProperty, value); }
        }

        double IVisualizationView.Width => this.ActualWidth;

        double IVisualizationView.Height => this.ActualHeight;

        public IEnumerable<PointHitTestResult> HitTest(Point position)
        {
            return Enumerable.Empty<PointHitTestResult>();
        }

        public IEnumerable<HitTestResult> HitTest(Rectangle rectangle, HitTestOptions options)
        {
            return Enumerable.Empty<HitTestResult>();
        }

        public void ShowRectangle(Rectangle rectangle)
        {
        }

        public void HideRectangle()
        {
        }

        /// <summary>
        /// Looks at <paramref name="target"/> along <paramref name="direction"/>; the animation time is ignored.
        /// </summary>
        public void SetView(Point3D target, Vector3D direction, Vector3D upDirection, double animationTime)
        {
            this.Camera?.SetView(target - direction, direction, upDirection);
        }
    }
}

namespace OBBEBEX.One.Graphics.Desktop.Controls
{
    public class VisualizationView : C3DC.VisualizationView
    {
    }
}
