/*
 * Empty class with no members; serializing it yields an empty JSON object.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonFaceIntersectEntry
{
}
