/*
 * Curve reference that ties a curve id to vertex-reference ids, edge ids and surface normals at
 * curve points, and numbers itself on creation.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonCref
{
  /// <summary>
  /// Counter shared by all instances; each constructor copies its current value into JID and then
  /// increments it, so ids run 0, 1, 2 in creation order.
  /// </summary>
  private static int _sJid;
  private List<int> _edgeIds = new();

  /// <summary>
  /// Starts null, unlike the two id lists.
  /// </summary>
  private List<JsonSurfaceNormalOnCurvePoint> _jsonSurfaceNormals;
  private List<int> _vrefIds = new();

  public JsonCref()
  {
    InitId();
  }

  public int JID { get; set; }

  private void InitId()
  {
    JID = _sJid;
    _sJid++;
  }

  public int CurveId { get; set; }

  public List<int> VRefIds
  {
    get => _vrefIds;
    set => _vrefIds = value;
  }

  public List<JsonSurfaceNormalOnCurvePoint> SurfaceNormalVectors
  {
    get => _jsonSurfaceNormals;
    set => _jsonSurfaceNormals = value;
  }

  public List<int> EdgeIds
  {
    get => _edgeIds;
    set => _edgeIds = value;
  }
}
