/*
 * Converts between 2D UV coordinates and 3D world points through a Projection2D instance. UV is
 * read as local X and Y with local Z set to zero and mapped through LocalToWorld, and the reverse
 * uses WorldToLocal and drops local Z. UVToPoint3DOnSurface lifts a UV point onto given surfaces.
 * When the projection normal lies along a world axis, it first tries an exact planar answer and
 * then an intersection with two axis planes. Otherwise, or when those fail, it casts a segment
 * along the normal. CanSurfaceUseTransformation decides which surfaces this mapping suits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry;

public class TransferFunctionProjection2D : TransformFunctionUv3D
{
    /// <summary>
    /// The result always lies in the projection plane (local Z is 0), not on any surface;
    /// UVToPoint3DOnSurface uses it as the seed for its ray cast.
    /// </summary>
    public override Point3D UVToPoint3D(PointUV pUv)
    {
        return Projection.LocalToWorld.Transform(new Point3D(pUv.U, pUv.V, 0));
    }

    /// <summary>
    /// Returns Point3D.Undefined only for null input or a null projection. Each later failure falls
    /// through to the next strategy, and the last resort returns the unprojected seed point, so a
    /// defined result does not prove a surface was hit.
    /// </summary>
    public Point3D UVToPoint3DOnSurface(PointUV pUV, IReadOnlyCollection<Surface> surfaces)
    {
        if (surfaces == null || Projection == null)
        {
            return Point3D.Undefined;
        }

        // For an X-aligned normal, U is taken as world Y and V as world Z. In the other axis
        // branches, the two world axes other than the normal's take U and V in X, Y, Z order.
        if (IsX())
        {
            if (IsCoordinatePlane(surfaces, EnumCoordinate.X, out double xCoordinate))
            {
                return new Point3D(xCoordinate, pUV.U, pUV.V);
            }

            // Crossing the planes Y = U and Z = V leaves a line parallel to X; the first
            // intersection point returned is used when several surfaces cross it.
            List<CurvePoint> curvePoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(surfaces, new PlaneObject(EnumCoordinate.Y, pUV.U), new PlaneObject(EnumCoordinate.Z, pUV.V));
            if (curvePoints?.Count > 0)
            {
                return curvePoints[0].Point3D;
            }
        }
        else if (IsY())
        {
            if (IsCoordinatePlane(surfaces, EnumCoordinate.Y, out double yCoordinate))
            {
                return new Point3D(pUV.U, yCoordinate, pUV.V);
            }

            List<CurvePoint> curvePoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(surfaces, new PlaneObject(EnumCoordinate.X, pUV.U), new PlaneObject(EnumCoordinate.Z, pUV.V));
            if (curvePoints?.Count > 0)
            {
                return curvePoints[0].Point3D;
            }
        }
        else if (IsZ())
        {
            if (IsCoordinatePlane(surfaces, EnumCoordinate.Z, out double zCoordinate))
            {
                return new Point3D(pUV.U, pUV.V, zCoordinate);
            }

            List<CurvePoint> curvePoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(surfaces, new PlaneObject(EnumCoordinate.X, pUV.U), new PlaneObject(EnumCoordinate.Y, pUV.V));
            if (curvePoints?.Count > 0)
            {
                return curvePoints[0].Point3D;
            }
        }

        Point3D seedPoint = UVToPoint3D(pUV);
        // The search segment runs from ten times the normal below the seed to ten times the normal
        // above it. Surfaces farther along the normal than that are not found.
        Point3D lowerPoint = seedPoint - (Vector3D)(Projection.Normal * 10);
        Point3D upperPoint = seedPoint + (Vector3D)(Projection.Normal * 10);
        Curve intersectionCurve = Curve.CreateCurveStraightSegments(new[] { lowerPoint, upperPoint });

        // Surfaces are tried in collection order, and the first surface with any hit wins.
        foreach (Surface surface in surfaces)
        {
            List<Point3D> points = surface.IntersectCurve(intersectionCurve);
            if (points?.Count > 0)
            {
                return points[0];
            }
        }

        return seedPoint;
    }

    /// <summary>
    /// Succeeds only when every surface is a plane of constant value on the requested axis and all
    /// those values agree within 1e-15. An empty collection returns true with value still NaN.
    /// </summary>
    private static bool IsCoordinatePlane(IEnumerable<Surface> surfaces, EnumCoordinate coordinate, out double value)
    {
        value = double.NaN;
        foreach (Surface surface in surfaces)
        {
            if (!surface.IsPlane(out PlaneObject plane))
            {
                return false;
            }

            if (!plane.HasConstantCoordinateValue(out EnumIntersectPlane intersectPlane, out double planeValue) ||
                intersectPlane.ToEnumCoordinate() != coordinate)
            {
                return false;
            }

            // The NaN check skips the comparison for the first surface, which only seeds value.
            if (!double.IsNaN(value) && Math.Abs(planeValue - value) > 1e-15)
            {
                return false;
            }

            value = planeValue;
        }

        return true;
    }

    private bool IsX()
    {
        Vector3DS normal = Projection.Normal;
        // The sign of X is ignored, so a normal of (-1, 0, 0) also counts as X-aligned.
        return normal.X != 0 && Math.Abs(normal.Y) < 1e-15 && Math.Abs(normal.Z) < 1e-15;
    }

    private bool IsY()
    {
        Vector3DS normal = Projection.Normal;
        return normal.Y != 0 && Math.Abs(normal.X) < 1e-15 && Math.Abs(normal.Z) < 1e-15;
    }

    private bool IsZ()
    {
        Vector3DS normal = Projection.Normal;
        return normal.Z != 0 && Math.Abs(normal.X) < 1e-15 && Math.Abs(normal.Y) < 1e-15;
    }

    public override PointUV Point3DToUV(Point3D p3D)
    {
        Point3D localPoint = Projection.WorldToLocal.Transform(p3D);
        return new PointUV(localPoint.X, localPoint.Y);
    }

    public TransferFunctionProjection2D(Point3D point1, Point3D point2, Point3D point3)
    {
        Projection.SetProjection(point1, point2, point3);
    }

    public TransferFunctionProjection2D(Point3D point1, Vector3D normal)
    {
        Projection.SetProjection(point1, normal);
    }

    public TransferFunctionProjection2D(Matrix3DS transformationMatrix, Point3D localOrigin = default(Point3D))
    {
        Projection.SetProjection(transformationMatrix, localOrigin);
    }

    public TransferFunctionProjection2D(Vector3D uDirection, Vector3D vDirection, Vector3D wDirection, Point3D localOrigin = default(Point3D))
    {
        Projection.SetProjection(uDirection, vDirection, wDirection, localOrigin);
    }

    public TransferFunctionProjection2D(Vector3D uDirection, Vector3D vDirection, Point3D localOrigin = default(Point3D))
    {
        Projection.SetProjection(uDirection, vDirection, localOrigin);
    }

    /// <summary>
    /// Replaces the default Projection2D created by the property initializer; the other
    /// constructors configure that default instance instead.
    /// </summary>
    public TransferFunctionProjection2D(Model.Intersection2D.Projection2D proj)
    {
        Projection = proj;
    }

    public Model.Intersection2D.Projection2D Projection { get; } = new Model.Intersection2D.Projection2D();

    public override bool CanSurfaceUseTransformation(Surface surface)
    {
        if (surface == null || surface.Edges.Count <= 0 || Projection == null)
        {
            return false;
        }

        // A planar surface qualifies only when its normal is within 1 of parallel or antiparallel
        // to the projection normal (angle below 1 or above 179). Its first edge's start point must
        // also lie in the projection plane within Tolerance.Snap. Non-planar surfaces decide for
        // themselves through CanUseProjection.
        if (surface.IsPlane(out PlaneObject surfacePlane))
        {
            double angle = Vector3D.AngleBetween(surfacePlane.GetNormal(), Projection.Normal.ToVector3D());
            if (angle < 1 || angle > 179)
            {
                return Projection.Plane.IsPointInPlane(surface.Edges.First().Start.Point.Point3D, Tolerance.Snap);
            }

            return false;
        }

        return surface.CanUseProjection(Projection);
    }
}
