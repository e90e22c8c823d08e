/*
 * Adds to the partial JsonCurve the set of projection kinds a curve may use.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public partial class JsonCurve
{
  public enum EnumProjJson
  {
    Undefined,
    X,
    Y,
    Z,
    XY,
    XZ,
    YX,
    YZ,
    ZX,
    ZY,
    P3D,
    Plane,
    XT,
    YT,
    ZT,
    XYZ
  }
}
