using System;
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for visualization control
    /// </summary>
    public interface IVisualizationControl
    {
        /// <summary>
        /// Position of the camera
        /// </summary>
        Point3D CameraPosition { get; set; }

        /// <summary>
        /// FarPlaneDistance
        /// </summary>
        double FarPlaneDistance { get; set; }

        /// <summary>
        /// Field of view
        /// </summary>
        double FieldOfView { get; set; }

        /// <summary>
        /// Direction visualization / projection
        /// </summary>
        Vector3D LookDirection { get; set; }

        /// <summary>
        /// NearPlaneDistance
        /// </summary>
        double NearPlaneDistance { get; set; }

        /// <summary>
        /// OrthographicWidth
        /// </summary>
        double OrthographicWidth { get; set; }

        /// <summary>
        /// Direction of the "up" vector
        /// </summary>
        Vector3D UpDirection { get; set; }

        /// <summary>
        /// Exports to a file
        /// </summary>
        Rectangle Export(string fileName);

        /// <summary>
        /// Checks all hits on screen at a screenpoint
        /// </summary>
        IEnumerable<HitTestResult> HitTest(Point point);

        /// <summary>
        /// Resets the camera (sets it back to the initial position)
        /// </summary>
        void ResetCamera();

        /// <summary>
        /// Sets the view of the camera
        /// </summary>
        void SetView(Vector3D lookDirection, Point3D target, Vector3D upDirection, double animationTime = 0);

        /// <summary>
        /// Zooms to the extents of the scene
        /// </summary>
        void ZoomExtents(double animationTime = 0);

        /// <summary>
        /// Event when mouse is clicked
        /// </summary>
        event EventHandler<Mouse3DEventArgs> MouseDown3D;
        /// <summary>
        /// Event when mouse is moved
        /// </summary>
        event EventHandler<Mouse3DEventArgs> MouseMove3D;
        /// <summary>
        /// Event when mouse is released
        /// </summary>
        event EventHandler<Mouse3DEventArgs> MouseUp3D;
    }

    /// <summary>
    /// Represents right button modes
    /// </summary>
    public enum RightButtonMode
    {
        /// <summary>
        /// Rotate
        /// </summary>
        Rotate,
        /// <summary>
        /// Pan
        /// </summary>
        Pan,
        /// <summary>
        /// Zoom
        /// </summary>
        Zoom,
        /// <summary>
        /// Further right-button modes; their behavior depends on the control implementation.
        /// </summary>
        ZoomRectangle,
        /// <summary>
        /// Right button picks a new camera target.
        /// </summary>
        SetTarget,
        /// <summary>
        /// Named for a well-known navigation style; behavior is up to the control.
        /// </summary>
        Rhino,
        /// <summary>
        /// The right button does nothing.
        /// </summary>
        None
    }

    /// <summary>
    /// Represents rotation modes
    /// </summary>
    public enum RotationMode
    {
        /// <summary>
        /// Turntable rotation mode
        /// </summary>
        Turntable,
        /// <summary>
        /// Trackball rotation mode
        /// </summary>
        Trackball
    }
}
