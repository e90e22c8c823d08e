/*
 * Box stored as two corner points, Min and Max; both start null.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonBoundingBox
{
  public JsonPoint Min { get; set; }
  public JsonPoint Max { get; set; }
}
