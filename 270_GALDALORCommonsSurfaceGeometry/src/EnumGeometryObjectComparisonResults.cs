/*
 * Three outcomes for comparing geometry objects: equal, partially equal, not equal.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    public enum EnumGeometryObjectComparisonResults
    {
        Equal,
        PartiallyEqual,
        NotEqual
    }
}
