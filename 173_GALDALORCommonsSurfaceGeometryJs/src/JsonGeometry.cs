/*
 * Geometry of a face: a type tag, an optional trimmed patch and a mesh created empty.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonGeometry
{
  public enum GeometryTypeEnum
  {
    Undefined,
    PlanePatch,
    TrimmedPatch
  }

  public GeometryTypeEnum GeometryType { get; set; }

  public JsonTrimmedPatch TrimmedPatch { get; set; }

  public JsonMesh Mesh { get; set; } = new();
}
