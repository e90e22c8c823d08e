/*
 * Enumerations that classify parsed definitions, function commands, statement continuation and
 * token kinds; three of the four start with Undefined, which, as member zero, is the default of an
 * unset field.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Parser;

public enum EnumDefinitionType
{
    Undefined,
    Curve,
    Surface,
    Point,
    Plane,
    TangentFunction,
    Prepare,
    Cylinder,
    DoubleCylinder,
    SurfaceObject,
    FacetSurface,
    Room,
    ConnectionSurface
}

public enum EnumFunctionCommandType
{
    Undefined,
    Prepare,
    Generate
}

/// <summary>
/// SplitAtNewLine is member zero, so a default-initialised rule splits statements at the new line.
/// </summary>
public enum EnumNextStatementRule
{
    SplitAtNewLine,
    ContinueNextLine
}

public enum EnumTokenType
{
    Undefined,
    Variable,
    AngleInOut,
    Intersection,
    Command,
    Parameter,
    DoubleValue,
    Curve,
    Surface,
    Point2D,
    Point3D,
    SkipSorting,
    KnuckleLine,
    KnuckleLineFreeIn,
    KnucklePoints,
    SideCodePlane,
    SideCodeMainFrame,
    SideCodeTangent,
    RefPoint,
    Cylinder,
    SurfaceObject,
    Limit,
    Plane,
    FacetSurface,
    Transformation,
    Room,
    TangentFunction,
    RefToYLimit,
    ConnectionSurface,
    BestFitSorting,
    BestFitSortingKeepEnds
}
