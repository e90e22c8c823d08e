/*
 * Vertex reference pointing to a vertex, curve reference and point by id, with parameter T and a
 * loose point; JID comes from a per-class counter.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonVRef
{
  private static int _sJid;

  public JsonVRef()
  {
    InitId();
  }

  public int JID { get; set; }

  private void InitId()
  {
    JID = _sJid;
    _sJid++;
  }

  public JsonPoint LoosePoint { get; set; }

  public int Index { get; set; }


  public int IndexSegment { get; set; }

  /// <summary>
  /// Ids default to -1 so that id 0 stays distinguishable from unset.
  /// </summary>
  public int VertexId { get; set; } = -1;
  public int CurveRefId { get; set; } = -1;
  public int PointId { get; set; } = -1;
  public double T { get; set; }
}
