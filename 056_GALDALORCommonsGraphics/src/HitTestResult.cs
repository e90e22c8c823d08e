namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// One hit reported by <see cref="IVisualizationControl.HitTest"/>.
    /// </summary>
    public class HitTestResult
    {
        /// <summary>The model hit.</summary>
        public Model Model { get; set; }

        /// <summary>The point hit, in world coordinates.</summary>
        public OBBEBEX.One.Geometry.Point3D Position { get; set; }
    }
}
