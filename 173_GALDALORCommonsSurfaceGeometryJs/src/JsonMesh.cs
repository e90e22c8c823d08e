/*
 * Triangle mesh of vertices, normals and triangles that refer to vertices by index in VertexList;
 * the Add methods only append.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonMesh
{
  public List<JsonPoint> VertexList { get; set; } = new();
  public List<JsonVector> Normals { get; set; } = new();
  public List<Triangle> Triangles { get; set; } = new();

  public void AddVertex(JsonPoint p)
  {
    VertexList.Add(p);
  }

  public void AddNormal(JsonVector n)
  {
    Normals.Add(n);
  }

  /// <summary>
  /// Stores the three indexes as given, with no check that they lie within VertexList.
  /// </summary>
  public void AddTriangle(int v0, int v1, int v2)
  {
    Triangles.Add(new Triangle { V0 = v0, V1 = v1, V2 = v2 });
  }

  public class Triangle
  {
    public int V0 { get; set; }
    public int V1 { get; set; }
    public int V2 { get; set; }
  }
}
