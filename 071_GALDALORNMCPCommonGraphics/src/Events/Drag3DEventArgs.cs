/*
 * Pairs the drag event's own arguments with a 3D point, both settable.
 */
using System.Windows;
using OBBEBEX.One.Geometry;

namespace GALDALOR.NMCP.Common.Graphics.Events
{
    public class Drag3DEventArgs : System.EventArgs
    {
        public DragEventArgs OriginArgs { get; set; }
        public Point3D Point { get; set; }
    }
}
