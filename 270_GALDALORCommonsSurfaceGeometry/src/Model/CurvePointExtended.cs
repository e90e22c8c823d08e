using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

/// <summary>
/// Stored T value on IS translates in different Curve to Surface point if possible
/// </summary>
public class CurvePointExtended
{
    /// <summary>
    /// Plain fields with no checks. The round centre and knuckle are nullable, so "not set" is
    /// distinct from the origin. PossiblePoints always starts as an empty list, not null.
    /// </summary>
    public EnumSideCode _sideCode;
    public Vector3DS _sideNormal;
    public double _sideTangentValue;
    public EnumProjection _sideTangentAxis;
    public TangentFunction _tangentFunction;
    public bool _locationPlaneBoundary;
    public EnumRoundCode _roundTypeOut;
    public EnumRoundCode _roundTypeIn;
    public bool _isRadiusFixed;
    public double _roundRadius;
    public Point3DS? _roundCentre;
    public Point3DS? _roundKnuckle;
    public Vector3DS _surfaceNormalIn;
    public Vector3DS _surfaceNormalOut;
    public Vector3DS _surfaceDirectionVector;

    /// <summary>
    /// All possibilities by the Shortest distance are added to the list
    /// </summary>
    public List<Point3DS> PossiblePoints = new List<Point3DS>();
}
