namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Renderer side of a <see cref="PointGeometry"/>.
    /// </summary>
    public interface IPointGeometryImplementor : IGeometryImplementor
    {
    }
}
