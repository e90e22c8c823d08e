/*
 * Holds an immutable pairing of a geometry restriction with the intersect plane it applies to;
 * both are set once in the constructor and exposed through read-only properties.
 */
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceGeometry;

[Serializable]
public class LimitRestriction
{
    private readonly EnumIntersectPlane _restrictionPlane;

    private readonly GeometryRestrictions _restriction;

    public GeometryRestrictions Restriction => _restriction;

    public EnumIntersectPlane RestrictionPlane => _restrictionPlane;

    public LimitRestriction(GeometryRestrictions restriction, EnumIntersectPlane restrictionPlane)
    {
        _restriction = restriction;
        _restrictionPlane = restrictionPlane;
    }

}
