/*
 * Point with a name, as kept in a geometry part's Points list.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonPointObject : JsonPoint
{
  public string Name { get; set; }
}
