/*
 * Hosts a WPF Viewport3D as an extra visual child beside the templated Border, so the Border
 * paints the bound Background behind the 3D scene. When the Model property changes, the current
 * model's visual is swapped into the viewport, next to two fixed lights. Mouse input becomes
 * MouseDown3D, MouseMove3D and MouseUp3D events, each carrying what HitTest and FindModel find
 * under the pointer. Every camera property reads or writes one WPF camera through ToBrix and
 * ToMedia3D conversions. ResetCamera copies DefaultCamera into that camera, while SetView and
 * ZoomExtents move it directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using OBBEBEX.One.Geometry;
using Point = OBBEBEX.One.Geometry.Point;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.Graphics.Wpf
{
    /// <summary>
    /// Shows a model in a Viewport3D through a perspective camera. Model is bound to the data context's Model and
    /// Background to its Background; a left click (RectangleSelectionCommand) hit-tests under the mouse and raises MouseDown3D.
    /// </summary>
    public class VisualizationControl : Control, IVisualizationControl
    {
        /// <summary>
        /// Every change runs ModelChanged with the old and new values, so the previous model's
        /// visual leaves the viewport before the new one is added.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            "Model", typeof(Model), typeof(VisualizationControl), new PropertyMetadata(null, (d, e) => ((VisualizationControl)d).ModelChanged((Model)e.OldValue, (Model)e.NewValue)));

        /// <summary>
        /// The viewport is not part of the template; it is attached with AddVisualChild. That is
        /// why VisualChildrenCount, GetVisualChild, MeasureOverride and ArrangeOverride each
        /// account for it.
        /// </summary>
        private readonly Viewport3D viewport = new Viewport3D();
        /// <summary>
        /// This is the only camera the viewport uses, and every camera property reads and writes
        /// it. DefaultCamera is only copied into it.
        /// </summary>
        private readonly System.Windows.Media.Media3D.PerspectiveCamera camera = new System.Windows.Media.Media3D.PerspectiveCamera();
        /// <summary>
        /// Stays null until DefaultCamera is set. Its Position and directions are converted with
        /// ToMedia3D when ResetCamera copies them.
        /// </summary>
        private PerspectiveCamera defaultCamera;

        public VisualizationControl()
        {
            viewport.Camera = camera;
            // The gray ambient light keeps faces that turn away from the directional light
            // visible. Both lights are the first viewport children and stay there across model
            // changes.
            viewport.Children.Add(new ModelVisual3D { Content = new AmbientLight(System.Windows.Media.Colors.Gray) });
            // The white light shines along (-1, -1, -1), from the positive x, y, z corner toward
            // the origin.
            viewport.Children.Add(new ModelVisual3D { Content = new DirectionalLight(System.Windows.Media.Colors.White, new System.Windows.Media.Media3D.Vector3D(-1, -1, -1)) });
            // The template is a single Border whose Background follows the control's Background.
            // It renders below the viewport, which GetVisualChild returns last.
            Template = new ControlTemplate(typeof(VisualizationControl)) { VisualTree = new FrameworkElementFactory(typeof(Border)) };
            Template.VisualTree.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            AddVisualChild(viewport);
            RectangleSelectionCommand = new RoutedCommand("RectangleSelection", typeof(VisualizationControl));
            // A press reaches MouseDown3D only through this command, because there is no MouseDown
            // handler. The click count is always 1, and the position is read from the mouse at
            // execution time.
            CommandBindings.Add(new CommandBinding(RectangleSelectionCommand, (s, e) => RaiseMouse3D(MouseDown3D, Mouse.GetPosition(this), 1)));
            // Moves report a click count of 0.
            MouseMove += (s, e) => RaiseMouse3D(MouseMove3D, e.GetPosition(this), 0);
            MouseUp += (s, e) => RaiseMouse3D(MouseUp3D, e.GetPosition(this), e.ClickCount);
            // Path-only bindings resolve against DataContext, so Model and Background keep their
            // defaults until a data context with those properties is set.
            SetBinding(ModelProperty, new Binding("Model"));
            SetBinding(BackgroundProperty, new Binding("Background"));
            // This call does nothing here, because defaultCamera is still null. The camera keeps
            // WPF's defaults until DefaultCamera is set.
            ResetCamera();
        }

        public event EventHandler<Mouse3DEventArgs> MouseDown3D;

        public event EventHandler<Mouse3DEventArgs> MouseMove3D;

        public event EventHandler<Mouse3DEventArgs> MouseUp3D;

        public Model Model
        {
            get { return (Model)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public ICommand RectangleSelectionCommand { get; }

        /// <summary>The camera ResetCamera returns to.</summary>
        public PerspectiveCamera DefaultCamera
        {
            get { return defaultCamera; }
            // Setting a value moves the camera at once. Setting null leaves the camera where it
            // is.
            set { defaultCamera = value; ResetCamera(); }
        }

        public Point3D CameraPosition
        {
            get { return camera.Position.ToBrix(); }
            set { camera.Position = value.ToMedia3D(); }
        }

        public Vector3D LookDirection
        {
            get { return camera.LookDirection.ToBrix(); }
            set { camera.LookDirection = value.ToMedia3D(); }
        }

        public Vector3D UpDirection
        {
            get { return camera.UpDirection.ToBrix(); }
            set { camera.UpDirection = value.ToMedia3D(); }
        }

        public double FieldOfView
        {
            get { return camera.FieldOfView; }
            set { camera.FieldOfView = value; }
        }

        public double NearPlaneDistance
        {
            get { return camera.NearPlaneDistance; }
            set { camera.NearPlaneDistance = value; }
        }

        public double FarPlaneDistance
        {
            get { return camera.FarPlaneDistance; }
            set { camera.FarPlaneDistance = value; }
        }

        /// <summary>Kept for the caller; this control draws in perspective only.</summary>
        public double OrthographicWidth { get; set; }

        protected override int VisualChildrenCount
        {
            // One more than the template's children; the extra child is the viewport.
            get { return base.VisualChildrenCount + 1; }
        }

        /// <summary>
        /// Writes the view as a PNG file and returns the area written, in pixels.
        /// </summary>
        public Rectangle Export(string fileName)
        {
            // Sizes are rounded up and kept at least 1. For example, an ActualWidth of 300.4 gives
            // 301, and a control that has not been laid out gives a 1×1 bitmap.
            int width = Math.Max(1, (int)Math.Ceiling(ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(ActualHeight));
            // At 96 DPI one pixel equals one device-independent unit. Pbgra32 keeps the alpha
            // channel, so a transparent Background stays transparent.
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            // Renders the whole control: the Border background and the viewport on top of it.
            bitmap.Render(this);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
            // The rectangle always starts at 0,0 and has the bitmap's size; it does not reflect
            // where the control sits.
            return new Rectangle(0, 0, width, height);
        }

        public IEnumerable<HitTestResult> HitTest(Point point)
        {
            var results = new List<HitTestResult>();
            VisualTreeHelper.HitTest(viewport, null, r =>
            {
                // Only mesh hits carry a hit position; other results are skipped. FindModel maps
                // the hit visual back into the bound Model tree, so the lights and any foreign
                // visuals give no result.
                var hit = r as RayMeshGeometry3DHitTestResult;
                var model = hit == null ? null : FindModel(Model, hit.VisualHit);
                if (model != null)
                {
                    results.Add(new HitTestResult { Model = model, Position = hit.PointHit.ToBrix() });
                }
                // Continue keeps the hit test going, so every model along the ray is collected,
                // not just the first.
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(point.ToMedia3D()));
            return results;
        }

        public void ResetCamera()
        {
            // Only position, both directions and field of view are copied; the near and far plane
            // distances keep their current values.
            var c = defaultCamera;
            if (c == null)
            {
                return;
            }
            camera.Position = c.Position.ToMedia3D();
            camera.LookDirection = c.LookDirection.ToMedia3D();
            camera.UpDirection = c.UpDirection.ToMedia3D();
            camera.FieldOfView = c.FieldOfView;
        }

        /// <summary>Looks at target along lookDirection from target - lookDirection; the change is immediate.</summary>
        public void SetView(Vector3D lookDirection, Point3D target, Vector3D upDirection, double animationTime = 0)
        {
            // The position is one lookDirection back from target, so the length of the look vector
            // is the viewing distance. For example, target (0,0,0) with lookDirection (0,0,-10)
            // puts the camera at (0,0,10).
            camera.Position = (target - lookDirection).ToMedia3D();
            camera.LookDirection = lookDirection.ToMedia3D();
            camera.UpDirection = upDirection.ToMedia3D();
        }

        /// <summary>Moves the camera back along its look direction until the whole model fits the field of view.</summary>
        public void ZoomExtents(double animationTime = 0)
        {
            // The union covers all viewport children; unioning with an empty box leaves the other
            // box unchanged.
            var bounds = System.Windows.Media.Media3D.Rect3D.Empty;
            foreach (var child in viewport.Children)
            {
                bounds.Union(VisualTreeHelper.GetDescendantBounds(child));
            }
            // With no geometry in the scene, the camera is left untouched.
            if (bounds.IsEmpty)
            {
                return;
            }
            var center = new System.Windows.Media.Media3D.Point3D(bounds.X + bounds.SizeX / 2, bounds.Y + bounds.SizeY / 2, bounds.Z + bounds.SizeZ / 2);
            // The radius is that of the sphere around the box, half its diagonal. A 6×8×0 box has
            // a diagonal of 10 and so a radius of 5.
            double radius = new System.Windows.Media.Media3D.Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length / 2;
            // FieldOfView is in degrees; multiplying by PI/360 gives half the angle in radians.
            // With FieldOfView 90 and radius 5, the distance is 5 / sin 45° ≈ 7.07.
            double distance = radius / Math.Sin(camera.FieldOfView * Math.PI / 360);
            var look = camera.LookDirection;
            look.Normalize();
            // The look direction keeps its direction but takes the new length. The next line then
            // places the camera exactly that distance from the center, as SetView does.
            camera.LookDirection = look * distance;
            camera.Position = center - camera.LookDirection;
        }

        protected override Visual GetVisualChild(int index)
        {
            // Every index past the template's children returns the viewport.
            return index < base.VisualChildrenCount ? base.GetVisualChild(index) : viewport;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The viewport is arranged over the full bounds, overlapping the Border exactly.
            var size = base.ArrangeOverride(arrangeBounds);
            viewport.Arrange(new Rect(arrangeBounds));
            return size;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The viewport is measured, but its desired size is not part of the returned size;
            // only the template's measure counts.
            viewport.Measure(constraint);
            return base.MeasureOverride(constraint);
        }

        private void ModelChanged(Model oldModel, Model newModel)
        {
            // Only models whose Implementor is a ModelImplementor have a visual here; any other
            // model adds or removes nothing.
            var oldVisual = (oldModel?.Implementor as ModelImplementor)?.VisualElement;
            if (oldVisual != null)
            {
                viewport.Children.Remove(oldVisual);
            }
            var newVisual = (newModel?.Implementor as ModelImplementor)?.VisualElement;
            // The Contains check avoids adding the same visual twice; WPF rejects a visual that
            // already has a parent.
            if (newVisual != null && !viewport.Children.Contains(newVisual))
            {
                viewport.Children.Add(newVisual);
            }
        }

        /// <summary>
        /// Depth-first search where children are checked before the model itself, so the deepest
        /// owning model wins. It compares visuals by reference and returns null when no model in
        /// the tree owns the visual.
        /// </summary>
        private static Model FindModel(Model model, Visual3D visual)
        {
            if (model == null)
            {
                return null;
            }
            var composite = model as ICompositeModel;
            if (composite != null)
            {
                foreach (var child in composite.Children)
                {
                    var found = FindModel(child, visual);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return (model.Implementor as ModelImplementor)?.VisualElement == visual ? model : null;
        }

        private void RaiseMouse3D(EventHandler<Mouse3DEventArgs> handler, System.Windows.Point position, int clickCount)
        {
            // With no subscribers, no hit test runs at all.
            if (handler == null)
            {
                return;
            }
            // The position is in this control's coordinates. These match the viewport's
            // coordinates because the viewport is arranged at the control's origin.
            var point = position.ToBrix();
            handler(this, new Mouse3DEventArgs
            {
                Position = point,
                HitResults = HitTest(point),
                ClickCount = clickCount,
                IsShiftDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift),
                IsControlDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Control),
                IsAltDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Alt),
                VisualizationControl = this
            });
        }
    }
}
