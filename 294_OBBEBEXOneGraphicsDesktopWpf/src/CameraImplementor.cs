/*
 * Keeps one WPF perspective camera and one orthographic camera side by side and swaps the active
 * one into a Viewport3D. Every public member runs its work through Invoke on the dispatcher
 * thread. SetView writes position, look direction and up direction into both cameras, so switching
 * projection keeps the view. The SetXxxProjection methods fill one camera's lens settings and make
 * it current through SetCamera. The read-only properties report from whichever camera the viewport
 * holds, so they read the perspective camera until Initialize attaches a viewport. CameraChanged
 * fires after SetView, and after a projection switch only once a viewport is attached.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class CameraImplementor : Implementor, ICameraImplementor
    {
        private readonly PerspectiveCamera perspectiveCamera;
        private readonly OrthographicCamera orthographicCamera;
        /// <summary>
        /// Camera chosen by the most recent SetXxxProjection call, and null until one runs. It is
        /// kept so that Initialize can hand it to a viewport attached later.
        /// </summary>
        private ProjectionCamera currentCamera;
        private Viewport3D viewport;

        public CameraImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
            // Both cameras are created through Invoke because WPF cameras are DispatcherObjects
            // bound to the thread that creates them.
            perspectiveCamera = Invoke(() => new PerspectiveCamera());
            orthographicCamera = Invoke(() => new OrthographicCamera());
        }

        public Point3D Position
        {
            get
            {
                return Invoke(() =>
                {
                    return Orthographic ? orthographicCamera.Position.ToOne() : perspectiveCamera.Position.ToOne();
                });
            }
        }

        public Vector3D LookDirection
        {
            get
            {
                return Invoke(() =>
                {
                    return Orthographic ? orthographicCamera.LookDirection.ToOne() : perspectiveCamera.LookDirection.ToOne();
                });
            }
        }

        public Vector3D UpDirection
        {
            get
            {
                return Invoke(() =>
                {
                    return Orthographic ? orthographicCamera.UpDirection.ToOne() : perspectiveCamera.UpDirection.ToOne();
                });
            }
        }

        public double NearPlaneDistance
        {
            get
            {
                return Invoke(() =>
                {
                    return Orthographic ? orthographicCamera.NearPlaneDistance : perspectiveCamera.NearPlaneDistance;
                });
            }
        }

        public double FarPlaneDistance
        {
            get
            {
                return Invoke(() =>
                {
                    return Orthographic ? orthographicCamera.FarPlaneDistance : perspectiveCamera.FarPlaneDistance;
                });
            }
        }

        public bool Orthographic
        {
            // Decided from the viewport's camera, not from currentCamera. It stays false while no
            // viewport is attached, even after SetOrthographicProjection.
            get { return Invoke(() => viewport?.Camera is OrthographicCamera); }
        }

        public double FieldOfView
        {
            // Always reads the perspective camera, even while the orthographic camera is active;
            // Width below likewise always reads the orthographic camera.
            get { return Invoke(() => perspectiveCamera.FieldOfView); }
        }

        public double Width
        {
            get { return Invoke(() => orthographicCamera.Width); }
        }

        public event EventHandler CameraChanged;

        /// <summary>
        /// Attaches the viewport and gives it the camera chosen so far, which is null if no
        /// projection has been set yet. This method does not go through Invoke, so it runs on the
        /// calling thread.
        /// </summary>
        internal void Initialize(Viewport3D source)
        {
            viewport = source;
            viewport.Camera = currentCamera;
        }

        public void SetOrthographicProjection(double width, double nearPlaneDistance, double farPlaneDistance)
        {
            Invoke(() =>
            {
                orthographicCamera.Width = width;
                orthographicCamera.NearPlaneDistance = nearPlaneDistance;
                orthographicCamera.FarPlaneDistance = farPlaneDistance;
                SetCamera(orthographicCamera);
            });
        }

        public void SetPerspectiveProjection(double fieldOfView, double nearPlaneDistance, double farPlaneDistance)
        {
            Invoke(() =>
            {
                perspectiveCamera.FieldOfView = fieldOfView;
                perspectiveCamera.NearPlaneDistance = nearPlaneDistance;
                perspectiveCamera.FarPlaneDistance = farPlaneDistance;
                SetCamera(perspectiveCamera);
            });
        }

        /// <summary>
        /// Both cameras get the same view, so a later projection switch does not make the view
        /// jump. CameraChanged is raised here even when no viewport is attached.
        /// </summary>
        public void SetView(Point3D position, Vector3D lookDirection, Vector3D upDirection)
        {
            Invoke(() =>
            {
                perspectiveCamera.Position = position.ToMedia3D();
                perspectiveCamera.LookDirection = lookDirection.ToMedia3D();
                perspectiveCamera.UpDirection = upDirection.ToMedia3D();
                orthographicCamera.Position = position.ToMedia3D();
                orthographicCamera.LookDirection = lookDirection.ToMedia3D();
                orthographicCamera.UpDirection = upDirection.ToMedia3D();
                CameraChanged?.Invoke(this, new EventArgs());
            });
        }

        /// <summary>
        /// Called from inside Invoke, so the nested Invoke runs inline because the thread already
        /// has dispatcher access. Without a viewport it only records the choice for Initialize, and
        /// no event is raised.
        /// </summary>
        private void SetCamera(ProjectionCamera camera)
        {
            currentCamera = camera;
            if ( viewport != null )
            {
                Invoke(() =>
                {
                    viewport.Camera = camera;
                    OnCameraChanged();
                });
            }
        }

        private void OnCameraChanged()
        {
            CameraChanged?.Invoke(this, new EventArgs());
        }
    }
}
