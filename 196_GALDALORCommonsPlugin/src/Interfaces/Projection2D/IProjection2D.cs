namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    /// <summary>
    /// A 2D projection (section) of the model that intersections are drawn in.
    /// </summary>
    public interface IProjection2D
    {
    }
}
