/*
 * Reads the projection type of an IProjection2D; null or any type other than Projection2D gives
 * Undefined.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

public static class IProjection2DExtensions
{
    public static EnumProjection GetProjection(this GALDALOR.Commons.Plugin.Interfaces.Projection2D.IProjection2D iproj)
    {
        return (iproj as Projection2D)?.Projection ?? EnumProjection.Undefined;
    }
}
