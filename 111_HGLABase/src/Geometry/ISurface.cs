/*
 * Surface that intersects an Edge and returns the resulting Geometry.
 */
namespace HGLA.Base.Geometry
{
    public interface ISurface
    {
        Geometry Intersection(Edge edge);
    }
}
