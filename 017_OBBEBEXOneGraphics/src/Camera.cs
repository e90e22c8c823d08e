using System;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Renderer side of a <see cref="Camera"/>: holds and shows the view.
    /// </summary>
    public interface ICameraImplementor : IImplementor
    {
        Point3D Position { get; }

        Vector3D LookDirection { get; }

        Vector3D UpDirection { get; }

        void SetView(Point3D position, Vector3D lookDirection, Vector3D upDirection);
    }

    /// <summary>
    /// The camera of a view and its navigation. The look direction reaches from the position to
    /// the point looked at, so its length is the distance to it.
    /// </summary>
    public class Camera : AbstractObject
    {
        // Turntable rotation per pixel of drag, in degrees.
        private const double DegreesPerPixel = 0.5;

        public Camera(IGraphicsFactory factory)
            : base(typeof(ICameraImplementor), factory)
        {
        }

        public Point3D Position => this.CameraImplementor.Position;

        public Vector3D LookDirection => this.CameraImplementor.LookDirection;

        public Vector3D UpDirection => this.CameraImplementor.UpDirection;

        public bool Orthographic { get; private set; }

        public double FieldOfView { get; private set; }

        public double Width { get; private set; }

        public double NearPlaneDistance { get; private set; }

        public double FarPlaneDistance { get; private set; }

        public void SetOrthographicProjection(double width, double nearPlaneDistance, double farPlaneDistance)
        {
            this.Orthographic = true;
            this.Width = width;
            this.NearPlaneDistance = nearPlaneDistance;
            this.FarPlaneDistance = farPlaneDistance;
        }

        public void SetPerspectiveProjection(double fieldOfView, double nearPlaneDistance, double farPlaneDistance)
        {
            this.Orthographic = false;
            this.FieldOfView = fieldOfView;
            this.NearPlaneDistance = nearPlaneDistance;
            this.FarPlaneDistance = farPlaneDistance;
        }

        private ICameraImplementor CameraImplementor => (ICameraImplementor)this.Implementor;

        public void SetView(Point3D position, Vector3D lookDirection, Vector3D upDirection)
        {
            this.CameraImplementor.SetView(position, lookDirection, upDirection);
        }

        /// <summary>
        /// Scales the distances of the camera and of the point looked at from
        /// <paramref name="zoomAround"/> by e^(delta * sensitivity): a negative delta moves closer.
        /// </summary>
        public void Zoom(double delta, Point3D zoomAround, double sensitivity)
        {
            double factor = Math.Exp(delta * sensitivity);
            var target = this.Position + this.LookDirection;
            var newPosition = zoomAround + ((this.Position - zoomAround) * factor);
            var newTarget = zoomAround + ((target - zoomAround) * factor);
            this.SetView(newPosition, newTarget - newPosition, this.UpDirection);
        }

        /// <summary>
        /// Turns the camera about <paramref name="rotateAround"/>: a sideways drag turns it about
        /// <paramref name="axis"/>, a vertical drag about the camera's right direction.
        /// </summary>
        public void RotateTurntable(Vector delta, Point3D rotateAround, Vector3D axis, double sensitivity)
        {
            var right = Vector3D.CrossProduct(this.LookDirection, axis);
            right.Normalize();
            this.Rotate(rotateAround, axis, -delta.X * DegreesPerPixel * sensitivity);
            this.Rotate(rotateAround, right, -delta.Y * DegreesPerPixel * sensitivity);
        }

        /// <summary>
        /// Turns the camera about <paramref name="rotateAround"/> as if the drag from
        /// <paramref name="position0"/> to <paramref name="position1"/> rolled a ball filling the view.
        /// </summary>
        public void RotateTrackball(IVisualizationView view, Point position0, Point position1, Point3D rotateAround, double sensitivity)
        {
            var v0 = ProjectToTrackball(position0, view.Width, view.Height);
            var v1 = ProjectToTrackball(position1, view.Width, view.Height);
            var cameraAxis = Vector3D.CrossProduct(v0, v1);
            if (cameraAxis.LengthSquared == 0)
            {
                return;
            }

            // Camera axes: right, up and back (towards the viewer).
            var back = -this.LookDirection;
            back.Normalize();
            var right = Vector3D.CrossProduct(this.LookDirection, this.UpDirection);
            right.Normalize();
            var up = Vector3D.CrossProduct(back, right);
            var axis = (right * cameraAxis.X) + (up * cameraAxis.Y) + (back * cameraAxis.Z);

            // The scene turns with the drag, so the camera turns the other way.
            this.Rotate(rotateAround, axis, -Vector3D.AngleBetween(v0, v1) * sensitivity);
        }

        /// <summary>
        /// Looks at <paramref name="target"/> (or, when undefined, at the point looked at now) from
        /// so near that the screen rectangle fills the view.
        /// </summary>
        public void ZoomToRectangle(IVisualizationView view, Point3D target, Rectangle rectangle)
        {
            var point = Point3D.IsUndefined(target) ? this.Position + this.LookDirection : target;
            double scale = Math.Max(rectangle.Width / view.Width, rectangle.Height / view.Height);
            var direction = this.LookDirection;
            direction.Normalize();
            var newLookDirection = direction * (Vector3D.DotProduct(point - this.Position, direction) * scale);
            this.SetView(point - newLookDirection, newLookDirection, this.UpDirection);
        }

        private static Vector3D ProjectToTrackball(Point point, double width, double height)
        {
            double r = Math.Min(width, height) / 2;
            double x = (point.X - (width / 2)) / r;
            double y = ((height / 2) - point.Y) / r;
            double z2 = 1 - (x * x) - (y * y);
            var v = new Vector3D(x, y, z2 > 0 ? Math.Sqrt(z2) : 0);
            v.Normalize();
            return v;
        }

        private static Vector3D Rotate(Vector3D v, Vector3D axis, double degrees)
        {
            // Rodrigues' rotation about a unit axis.
            double angle = degrees * Math.PI / 180;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            return (v * cos) + (Vector3D.CrossProduct(axis, v) * sin) + (axis * (Vector3D.DotProduct(axis, v) * (1 - cos)));
        }

        private void Rotate(Point3D center, Vector3D axis, double degrees)
        {
            axis.Normalize();
            var position = center + Rotate(this.Position - center, axis, degrees);
            this.SetView(position, Rotate(this.LookDirection, axis, degrees), Rotate(this.UpDirection, axis, degrees));
        }
    }
}
