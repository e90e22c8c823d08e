/*
 * Carries a camera pose (position, look and up vectors) along with the view model it came from.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    public class CameraChangedMessage
    {
        public VisualizationViewModel Source { get; set; }

        public Point3D CameraPosition { get; set; }

        public Vector3D LookDirection { get; set; }

        public Vector3D UpDirection { get; set; }
    }
}
