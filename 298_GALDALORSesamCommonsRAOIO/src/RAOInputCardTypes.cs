using System.ComponentModel;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
  /// <summary>
  /// RAO input card types
  /// Sesam User`s Manual Chapter 8.4
  /// </summary>
  public enum RAOInputCardTypes
  {
    /// <summary>
    /// Gravitational constant
    /// </summary>
    [Description("GRAVCNST")]
    GravitationalConstant = 0,
    /// <summary>
    /// The Froude number
    /// </summary>
    [Description("FROUDENO")]
    FroudeNumber = 1,
    /// <summary>
    /// The characteristic length of the hydro dynamic model
    /// </summary>
    [Description("CHLENHMD")]
    CharacteristicLengthOfHydroModel = 2,
    /// <summary>
    /// Super element number
    /// </summary>
    [Description("SUPELMNO")]
    SuperElementNo = 3,
    /// <summary>
    /// Offset in load case number
    /// </summary>
    [Description("LCAOFFST")]
    LoadCaseOffset = 4,
    /// <summary>
    /// Calculate radial fluctuating gravity pressures
    /// </summary>
    [Description("CALFLUGR")]
    CalculateFluctuatingGravityRad = 5,
    /// <summary>
    /// Calculate axial fluctuating gravity pressures
    /// </summary>
    [Description("CALFLUGS")]
    CalculateFluctuatingGravitySin = 6,
    /// <summary>
    /// The coordinates of motion ref. point in global coords
    /// </summary>
    [Description("MOREFPNT")]
    MotionReferencePointInGlobalCoordinates = 7,
    /// <summary>
    /// The origin of super element coords in global coords.
    /// </summary>
    [Description("FMORTOGO")]
    SuperElementOriginInGlobalCoordinates = 8,
    /// <summary>
    /// Mrp unit x coord.
    /// </summary>
    [Description("XCOMPGLB")]
    MrpUnitXCoord = 9,
    /// <summary>
    /// Mrp unit y coord.
    /// </summary>
    [Description("YCOMPGLB")]
    MrpUnitYCoord = 10,
    /// <summary>
    /// Mrp unit z coord.
    /// </summary>
    [Description("ZCOMPGLB")]
    MrpUnitZCoord = 11,
    /// <summary>
    /// Super el unit x coord
    /// </summary>
    [Description("XCOSPGLB")]
    SupElUnitXCoord = 12,
    /// <summary>
    /// Super el unit y coord
    /// </summary>
    [Description("YCOSPGLB")]
    SupElUnitYCoord = 13,
    /// <summary>
    /// Super el unit z coord
    /// </summary>
    [Description("ZCOSPGLB")]
    SupElUnitZCoord = 14,
    /// <summary>
    /// The water depth.
    /// </summary>
    [Description("WTRDEPTH")]
    WaterDepth = 15,
    /// <summary>
    /// Indicate if RAO file contain amplitude operators in radians.
    /// </summary>
    [Description("RAOINRAD")]
    ResponseAmplitudeOperatorsAreInRadians = 16,
  }
}
