/*
 * Incoming and outgoing surface normals at the point named by a vertex-reference id.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonSurfaceNormalOnCurvePoint
{
  public int VRefId { get; set; }
  public JsonVector SurfaceNormalIn { get; set; }
  public JsonVector SurfaceNormalOut { get; set; }
}
