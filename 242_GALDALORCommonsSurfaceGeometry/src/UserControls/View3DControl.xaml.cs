using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// The 3D view of the surface geometry: the viewport of its view model (<see cref="View3D"/>) with the camera,
    /// the selection and the mouse gestures, and the camera modes the ribbon's routed commands switch.
    /// </summary>
    public partial class View3DControl : UserControl, IUserControl
    {
        private readonly CustomGestureManager gestures = new CustomGestureManager(true);
        private Point3D? rotationPoint;

        public View3DControl()
        {
            InitializeComponent();
            Viewport.GestureManager = gestures;
            gestures.SetCustomGestures(new System.Collections.Generic.List<GestureRecognizer>());
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// The view model of the selection-and-view pane of the current view.
        /// </summary>
        public SelectionAndViewViewModel3D SelectionAndViewViewModel { get; set; }

        private View3D ViewModel => DataContext as View3D;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is View3D old)
            {
                old.RequestRedraw -= OnRequestRedraw;
                old.RequestFitCamera -= OnRequestFitCamera;
            }

            if (e.NewValue is View3D view)
            {
                var factory = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IGraphicsFactory>();
                Viewport.Camera = new Camera(factory);
                Viewport.SelectionManager = new DefaultSelectionManager(factory, Colors.Yellow);
                view.VisualizationView = Viewport;
                view.RequestRedraw += OnRequestRedraw;
                view.RequestFitCamera += OnRequestFitCamera;
                SelectionAndViewViewModel = new SelectionAndViewViewModel3D { Commands = view.Commands };
                InitialiseCameraToDefaults();
            }
        }

        private void OnRequestRedraw(object sender, RequestRedrawEventArgs e)
        {
            Viewport.InvalidateVisual();
        }

        private void OnRequestFitCamera(object sender, EventArgs e)
        {
            FitCameraToSelection();
        }

        /// <summary>
        /// Routed commands act on the view only while it shows a workspace.
        /// </summary>
        public bool EnableRoutedCommands()
        {
            return ViewModel != null && GALDALOR.Commons.Plugin.Model.PluginWorkspace.CurrentInstance() != null && Viewport.Camera != null;
        }

        /// <summary>
        /// Looks at the model from the front-starboard side, above, with Z up, and fits it to the view.
        /// </summary>
        public void InitialiseCameraToDefaults()
        {
            Viewport.Camera?.SetPerspectiveProjection(45, 0.1, 100000);
            Viewport.FitModelToView(new Vector3D(-1, 1, -1), new Vector3D(0, 0, 1), 0.0);
        }

        /// <summary>
        /// Fits the selected models, or the whole model when nothing is selected, to the view.
        /// </summary>
        public void FitCameraToSelection()
        {
            var camera = Viewport.Camera;
            if (camera == null)
                return;
            var selected = (Viewport.SelectionManager as SelectionManager)?.GetSelectedModels().ToList();
            if (selected != null && selected.Count > 0)
            {
                var bounds = Rect3D.Empty;
                foreach (var model in selected)
                    Rect3D.Union(ref bounds, model.GetBounds());
                Viewport.FitBoundsToView(bounds, camera.LookDirection, camera.UpDirection);
            }
            else
            {
                Viewport.FitModelToView(camera.LookDirection, camera.UpDirection, 0.0);
            }
        }

        public void SetCameraModeRotate()
        {
            gestures.Rotate.RotationAxis = Vector3D.Undefined;
            gestures.PrimaryDrag.Handler = gestures.Rotate;
        }

        public bool IsCameraModeRotate() => gestures.PrimaryDrag.Handler == gestures.Rotate && Vector3D.IsUndefined(gestures.Rotate.RotationAxis);

        public void SetCameraModeTurntableRotate()
        {
            gestures.Rotate.RotationAxis = new Vector3D(0, 0, 1);
            gestures.PrimaryDrag.Handler = gestures.Rotate;
        }

        public bool IsCameraModeTurntableRotate() => gestures.PrimaryDrag.Handler == gestures.Rotate && !Vector3D.IsUndefined(gestures.Rotate.RotationAxis);

        public void SetCameraModePan() => gestures.PrimaryDrag.Handler = gestures.Pan;

        public bool IsCameraModePan() => gestures.PrimaryDrag.Handler == gestures.Pan;

        public void SetCameraModeZoom() => gestures.PrimaryDrag.Handler = gestures.Zoom;

        public bool IsCameraModeZoom() => gestures.PrimaryDrag.Handler == gestures.Zoom;

        public void SetCameraModeZoomRectangle() => gestures.PrimaryDrag.Handler = gestures.ZoomRectangle;

        public bool IsCameraModeZoomRectangle() => gestures.PrimaryDrag.Handler == gestures.ZoomRectangle;

        public void ToggleCameraInertia()
        {
            var on = !IsCameraInertiaEnabled();
            gestures.Rotate.IsInertiaEnabled = gestures.Pan.IsInertiaEnabled = gestures.Zoom.IsInertiaEnabled = gestures.ZoomWheel.IsInertiaEnabled = on;
        }

        public bool IsCameraInertiaEnabled() => gestures.Rotate.IsInertiaEnabled;

        /// <summary>
        /// With the rotation point enabled the camera rotates about the point under the mouse where the drag starts.
        /// </summary>
        public void ToggleEnableRotationPoint() => gestures.Rotate.SetRotationPoint = !gestures.Rotate.SetRotationPoint;

        public bool IsRotationPointEnabled() => gestures.Rotate.SetRotationPoint;

        /// <summary>
        /// With the zoom point enabled the camera zooms toward the point under the mouse.
        /// </summary>
        public void ToggleEnableZoomPoint() => gestures.Zoom.SetTargetPoint = gestures.ZoomWheel.SetTargetPoint = !gestures.Zoom.SetTargetPoint;

        public bool IsZoomPointEnabled() => gestures.Zoom.SetTargetPoint;
    }
}
