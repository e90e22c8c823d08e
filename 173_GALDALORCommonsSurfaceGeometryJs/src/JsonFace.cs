/*
 * Face with a name, a geometry, an outside direction vector, a cut-cutout flag and the ids of its
 * edges.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonFace
{
  private List<int> _edgeIds = new();

  public string Name { get; set; } = "Name of face";

  /// <summary>
  /// Created non-null, with an empty mesh inside.
  /// </summary>
  public JsonGeometry Geometry { get; set; } = new JsonGeometry();

  public bool IsCutCutoutFace { get; set; }

  public JsonVector Outside { get; set; }

  public List<int> EdgeIds
  {
    get => _edgeIds;
    set => _edgeIds = value;
  }
}
