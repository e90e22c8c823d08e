/*
 * Named compartment in a 2D intersection, holding CgX, CgY and CgZ values, an integer compartment
 * number, an optional GUID and its cells.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonCompartment2D
{
  public string Name { get; set; }
  public double CgX { get; set; }
  public double CgY { get; set; }
  public double CgZ { get; set; }
  public int CsisCompartment { get; set; }
  public System.Guid? ExternalGuid { get; set; }

  /// <summary>
  /// Getter-only, so the list can be filled but never replaced.
  /// </summary>
  public List<JsonCell2D> Cells { get; } = new List<JsonCell2D>();
}
