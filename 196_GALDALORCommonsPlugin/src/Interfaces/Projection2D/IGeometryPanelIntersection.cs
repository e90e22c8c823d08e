/*
 * Declares a geometric panel intersection exposing its surface name.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IGeometryPanelIntersection
    {
        string SurfaceName { get; }
    }
}
