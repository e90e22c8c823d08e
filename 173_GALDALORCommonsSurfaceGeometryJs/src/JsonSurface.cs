using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

/// <summary>
/// Cross-links between these lists are int ids, not object references.
/// </summary>
public class JsonSurface
{
  public string ParentScriptableName { get; set; }

  /// <summary>
  /// Null until set; it is not computed from the geometry here.
  /// </summary>
  public JsonBoundingBox BoundingBox { get; set; }

  /// <summary>
  ///   True if the surface is visible from outside,
  ///   false if not.
  /// </summary>
  public bool IsVisibleFromOutside { get; set; }

  /// <summary>
  ///   True if the face is a deck or bulkhead,
  ///   false if not.
  /// </summary>
  public bool IsDeckOrBulkhead { get; set; }

  public JsonVector Outside { get; set; }

  public List<JsonCurve> Curves { get; set; } = new List<JsonCurve>();
  public List<JsonCref> CurveRefs { get; set; } = new List<JsonCref>();
  public List<JsonVertex> Vertices { get; set; } = new List<JsonVertex>();
  public List<JsonTVertex> TVertices { get; set; } = new List<JsonTVertex>();
  /// <summary>
  /// FreeVertices and FreeEdges use the same types as Vertices and Edges, so their JIDs come from
  /// the same counters.
  /// </summary>
  public List<JsonVertex> FreeVertices { get; set; } = new List<JsonVertex>();
  public List<JsonVRef> VertexRefs { get; set; } = new List<JsonVRef>();
  public List<JsonEdge> Edges { get; set; } = new List<JsonEdge>();
  public List<JsonEdge> FreeEdges { get; set; } = new List<JsonEdge>();
  public List<JsonFace> Faces { get; set; } = new List<JsonFace>();
}
