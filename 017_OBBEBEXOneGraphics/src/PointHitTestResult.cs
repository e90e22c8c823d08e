using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A hit under a screen point, with the point hit on the model.
    /// </summary>
    public class PointHitTestResult : HitTestResult
    {
        public Point3D Position { get; set; }
    }
}
