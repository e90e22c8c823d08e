using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

/// <summary>
/// Describes the two end points of a border or limit curve
/// </summary>
[Serializable]
public class BoundingPoints
{
    public Point3D StartPoint { get; set; }

    public Point3D EndPoint { get; set; }

    public BoundingPoints() { }

    public BoundingPoints(Point3D startPoint, Point3D endPoint)
    {
        StartPoint = startPoint;
        EndPoint = endPoint;
    }

    /// <summary>
    /// The order of the points does not matter: the curves match if their ends agree either way
    /// round. Squared distances are compared with tolerance², so 0.01 becomes 0.0001. A null
    /// tolerance uses Tolerance.Snap.
    /// </summary>
    public bool IsEqualTo(BoundingPoints otherBP, double? tolerance = null)
    {
        tolerance ??= Tolerance.Snap;
        var tol = tolerance * tolerance;

        if (this.StartPoint.DistanceToSquared(otherBP.StartPoint) < tol &&
            this.EndPoint.DistanceToSquared(otherBP.EndPoint) < tol)
        {
            return true;
        }

        return this.EndPoint.DistanceToSquared(otherBP.StartPoint) < tol &&
               this.StartPoint.DistanceToSquared(otherBP.EndPoint) < tol;
    }

    /// <summary>
    /// Performs deep copy
    /// </summary>
    /// <returns></returns>
    public BoundingPoints CreateCopy()
    {
        return new BoundingPoints(StartPoint, EndPoint);
    }

    /// <summary>
    /// Creates a copy with both points transformed
    /// </summary>
    /// <returns></returns>
    public BoundingPoints CreateCopy(TransformationInfo transInfo)
    {
        return new BoundingPoints(transInfo.TransformPoint(StartPoint), transInfo.TransformPoint(EndPoint));
    }
}
