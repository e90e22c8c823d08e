using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers;

/// <summary>
/// Represents an intersection between a proxy and a component that has a surface.
/// </summary>
internal class IntersectingGeometryPosition
{
    /// <summary>
    /// Kept for the name comparison and for the bounding-box test in the collision check.
    /// </summary>
    private readonly Surface intersectingSurface;
    /// <summary>
    /// Absolute per-axis tolerance used only by EqualsYZ; the X coordinate is never compared there.
    /// </summary>
    private const double LocalTolerance = 1.0e-2d;

    /// <summary>
    /// Gets the surface normal of the intersecting component at <see cref="IntersectionPoint"/>.
    /// </summary>
    internal Vector3D SurfaceNormal { get; }

    /// <summary>
    /// Gets the intersection point between the stiffener and the surface at <see cref="Surface"/>.
    /// </summary>
    internal Point3D IntersectionPoint { get; }

    internal string Name { get; }


    /// <summary>
    /// Initializes a new <see cref="IntersectingGeometryPosition"/>.
    /// </summary>
    /// <param name="point">Intersection point.</param>
    /// <param name="curve">The curve that is intersecting.</param>
    /// <param name="surface">Intersecting surface. Can have been extended.</param>
    internal IntersectingGeometryPosition(Point3D point, Curve curve, Surface surface)
    {
        IntersectionPoint = point;
        intersectingSurface = surface;
        Name = surface.DisplayName;
        //here the intersection point may fall outside the bounds of the surface due to ExtendSurfaceForStiffenerIntersections
        SurfaceNormal = surface.GetSurfaceNormal(point);
    }

    /// <summary>
    /// Compares against another intersection position.
    /// </summary>
    /// <returns>True if equal identity.</returns>
    internal bool Equals(IntersectingGeometryPosition position)
    {
        // This compares by surface name and point distance, not by reference.
        return Equals(position.IntersectionPoint, position.intersectingSurface);
    }

    /// <summary>
    /// Compares against a point and surface.
    /// </summary>
    /// <param name="point">Another point to test, can be far off if equal object.</param>
    /// <param name="surface">Another surface, can be extended/bigger object than the base surface.</param>
    /// <returns>True if equal identity.</returns>
    internal bool Equals(Point3D point, Surface surface)
    {
        // Surface identity is the display name only. An extended copy with the same name matches,
        // and so would two distinct surfaces that share a name.
        return intersectingSurface.DisplayName.Equals(surface.DisplayName) && Equals(point);
    }

    /// <summary>
    /// Compares against a point.
    /// </summary>
    /// <param name="point">Another point to test.</param>
    /// <returns>True if equal objects.</returns>
    internal bool Equals(Point3D point)
    {
        //here the intersection point may fall outside the bounds of the surface due to ExtendSurfaceForStiffenerIntersections
        return (IntersectionPoint - point).LengthSquared < Tolerance.SnapSquared;
    }

    /// <summary>
    /// Compares against another points Y and Z.
    /// This function exist because certain key functions ignore the X values of the points.
    /// </summary>
    /// <param name="point">Another point to test.</param>
    /// <returns>True if equal objects.</returns>
    internal bool EqualsYZ(Point3D point)
    {
        // The match window is a square. For example, dY = 0.009 and dZ = 0.009 match, although the
        // true distance is about 0.0127.
        if (Math.Abs(point.Y - IntersectionPoint.Y) < LocalTolerance)
        {
            return Math.Abs(point.Z - IntersectionPoint.Z) < LocalTolerance;
        }
        else
        { 
            return false;
        }
    }

    /// <summary>
    /// Check if stiffener web(longitudinal) collides with intersecting panel.
    /// </summary>
    /// <param name="stiffener">To stiffener to check with respect to intersecting panel.</param>
    /// <param name="stiffenerPointData">To stiffener's existing intersection point at intersecting panel.</param>
    internal bool IsStiffenerWebCollidingWithIntersectingPanel(Stiffener stiffener, IntersectionPointData3D stiffenerPointData)
    {
        // The web points along the intersection normal, reversed when the stiffener sits on the
        // back side.
        Vector3DS webDirection =  stiffenerPointData.Normal * (stiffener.PanelSideValue == PanelSides.BackSide ? -1 : 1); 
        Vector3DHelper.AdjustVectorToHorizontalOrVertical(webDirection, null, EnumIntersectPlane.Z, stiffener.WebOrientationValue == WebOrientations.Horizontal, false, true);
        // The test point is the intersection point shifted by the whole web-direction vector, so
        // its length sets how far off the panel the point is probed.
        Point3D webPositionPoint = new Point3D(stiffenerPointData.Point.X, stiffenerPointData.Point.Y, stiffenerPointData.Point.Z) + webDirection;
        // AngleBetween is compared against 90, so it is read in degrees.
        double angleBetween = Vector3D.AngleBetween(this.SurfaceNormal, webDirection);

        // A collision needs both conditions: the offset web point lies inside the surface box
        // grown by Snap, and the web is perpendicular to the surface normal within
        // Tolerance.Default degrees.
        if (this.intersectingSurface.BoundingBox.Includes(webPositionPoint, Tolerance.Snap) && Math.Abs(angleBetween - 90) < Tolerance.Default)
        { 
            return true;
        }

        return false;
    }

}
