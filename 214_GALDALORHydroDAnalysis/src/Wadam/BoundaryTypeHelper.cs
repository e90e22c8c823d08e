/*
 * Sorts boundary types by their first part: FloatingFloating and FloatingFixed are floating, while
 * FixedFixed and FixedFloating are fixed.
 */
namespace GALDALOR.HydroD.Analysis.Wadam;

public static class BoundaryTypeHelper
{
    public static bool IsFloating(this BoundaryType boundaryType) => 
        boundaryType is BoundaryType.FloatingFloating or BoundaryType.FloatingFixed;

    public static bool IsFixed(this BoundaryType boundaryType) => 
        boundaryType is BoundaryType.FixedFixed or BoundaryType.FixedFloating;
}
