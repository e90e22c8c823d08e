/*
 * Edge from StartId to EndId, tied to a curve reference by CRefId, with mesh points along it and a
 * JID from a per-class counter.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonEdge
{
  private static int _sJid;
  private List<JsonCurvePoint> _meshPoints = new();

  public JsonEdge()
  {
    InitId();
  }

  public int JID { get; set; }

  private void InitId()
  {
    JID = _sJid;
    _sJid++;
  }

  /// <summary>
  /// Separate from JID, which the constructor fills; EdgeID stays 0 until set.
  /// </summary>
  public int EdgeID { get; set; }

  public string Name { get; set; }
  public int StartId { get; set; }
  public int EndId { get; set; }
  public int CRefId { get; set; }

  public List<JsonCurvePoint> MeshPoints
  {
    get => _meshPoints;
    set => _meshPoints = value;
  }
}
