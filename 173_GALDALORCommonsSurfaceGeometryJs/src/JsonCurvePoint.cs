/*
 * Point on a curve with incoming and outgoing direction and normal vectors, side and angle codes,
 * and a JID taken from a per-class counter.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public partial class JsonCurvePoint
{
  /// <summary>
  /// Passed by ref into InitId, which copies it to JID and then increments it; the first point gets
  /// 0, the next 1.
  /// </summary>
  private static int _sJid;

  public JsonCurvePoint()
  {
    InitId(ref _sJid);
  }

  public int JID { get; set; }

  private void InitId(ref int sJid)
  {
    JID = sJid;
    sJid = sJid + 1;
  }

  public JsonPoint P { get; set; }
  /// <summary>
  /// Defaults to -1 rather than 0, so curve id 0 stays distinguishable from unset.
  /// </summary>
  public int CurveId { get; set; } = -1;
  public JsonVector VIn { get; set; }
  public JsonVector NIn { get; set; }
  public JsonVector VOut { get; set; }
  public JsonVector NOut { get; set; }
  public EnumSideCodeJson SideCode { get; set; }
  public EnumAngleCodeJson AnInCode { get; set; }
  public double AnIn { get; set; }
  public EnumAngleCodeJson AnOutCode { get; set; }
  public double AnOut { get; set; }
  public int FunctionTypeIn { get; set; }
  public int FunctionTypeOut { get; set; }
  public bool AlwaysKeepVertex { get; set; }
  public string Expression { get; set; }
}
