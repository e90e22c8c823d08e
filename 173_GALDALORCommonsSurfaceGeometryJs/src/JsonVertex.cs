/*
 * Named vertex holding its vertex references; each construction, including of JsonTVertex, takes
 * the next JID from one shared counter.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonVertex
{
  private static int _sJid;

  public JsonVertex()
  {
    InitId();
  }

  public int JID { get; set; }

  private void InitId()
  {
    JID = _sJid;
    _sJid++;
  }

  public string Name { get; set; }

  public List<JsonVRef> VRefs { get; set; } = new List<JsonVRef>();
}
