/*
 * Declares the angle-code and side-code enums that JsonCurvePoint uses for its AnInCode, AnOutCode
 * and SideCode properties.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public partial class JsonCurvePoint
{
  public enum EnumAngleCodeJson
  {
    Slave,
    Fixed,
    Free,
    TangentFunction,
    RoundFixed,
    VectorGiven,
    ForceSymmetric,
    VectorDirectionGiven
  }

  public enum EnumSideCodeJson
  {
    Undefined,
    MainFrame,
    Plane,
    KnuckleLine,
    KnuckleLineFreeIn,
    Tangent
  }
}
