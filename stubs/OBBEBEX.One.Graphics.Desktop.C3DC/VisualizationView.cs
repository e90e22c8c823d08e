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

        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(CompositeModel), typeof(VisualizationView));

        public static readonly DependencyProperty Models2DProperty =
            DependencyProperty.Register(nameof(Models2D), typeof(CompositeModel), typeof(VisualizationView));

        /// <summary>
        /// The 3D scene shown.
        /// </summary>
        public CompositeModel Model
        {
            get { return (CompositeModel)this.GetValue(ModelProperty); }
            set { this.SetValue(ModelProperty, value); }
        }

        /// <summary>
        /// The 2D models drawn over the scene (legends, texts).
        /// </summary>
        public CompositeModel Models2D
        {
            get { return (CompositeModel)this.GetValue(Models2DProperty); }
            set { this.SetValue(Models2DProperty, value); }
        }

        /// <summary>
        /// Looks along <paramref name="direction"/> at the whole scene, from far enough to see all of it; the animation time is ignored.
        /// </summary>
        public void FitModelToView(Vector3D direction, Vector3D upDirection, double animationTime)
        {
            this.FitBoundsToView(this.Model?.GetBounds() ?? Rect3D.Empty, direction, upDirection);
        }

        /// <summary>
        /// Looks along <paramref name="direction"/> at the centre of the bounds, from one and a half times their diagonal.
        /// </summary>
        public void FitBoundsToView(Rect3D bounds, Vector3D direction, Vector3D upDirection)
        {
            if (this.Camera == null || bounds.IsEmpty)
            {
                return;
            }

            var look = direction;
            look.Normalize();
            var diagonal = new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length;
            this.SetView(bounds.Center, look * (1.5 * System.Math.Max(diagonal, 1)), upDirection, 0);
        }

        /// <summary>
        /// Draws the 2D models again; the stand-in draws nothing.
        /// </summary>
        public void Refresh2DModels()
        {
            this.InvalidateVisual();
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
