/*
 * Carries a camera's new orientation to subscribers: look direction, target point and up
 * direction, all settable.
 */
using OBBEBEX.One.Geometry;
using System.Windows;

namespace GALDALOR.NMCP.Common.Graphics.Events
{
    public class CameraChangedEventArgs : System.EventArgs
    {
        public Vector3D Direction { get; set; }
        public Point3D Target { get; set; }
        public Vector3D UpDirection { get; set; }
    }
}
