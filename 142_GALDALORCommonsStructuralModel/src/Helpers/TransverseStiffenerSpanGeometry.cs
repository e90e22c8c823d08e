/*
 * Computes the chord length of a transverse stiffener or one of its spans, in millimetres. The
 * distance is measured either between the path end points or between the tops of the web at each
 * end. Both public overloads convert metre distances by multiplying by 1000. For main-frame
 * stiffeners or straight geometry they return the plain end-to-end distance. Otherwise they add a
 * vector to each end point that runs along the web up to its top. That vector comes from the
 * attached longitudinal stiffener when it lies on the same panel side, and from
 * TransverseStiffenerGeometry in all other cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public static class TransverseStiffenerSpanGeometry
{
    public static double GetStiffenerChordLength(Stiffener stiffener)
    {
        // Only PathPositions carries the start and end positions needed to find what each end is
        // attached to, so any other path yields the straight end-to-end distance.
        if (stiffener.Path is not PathPositions stiffenerPath)
        {
            return stiffener.Path.StartPoint.DistanceTo(stiffener.Path.EndPoint) * 1000.0;
        }

        var intersection = GetTrvIntersectionAt(stiffener, stiffener.Path.StartPoint.X);
        var startPoint = stiffener.Path.StartPoint;
        var endPoint = stiffener.Path.EndPoint;
        var startPosition = stiffenerPath.StartPosition;
        var endPosition = stiffenerPath.EndPosition;

        // The path start's Y and Z are compared in the section plane with the first and last
        // intersection points. If the start lies nearer the last point, the ends and positions are
        // swapped so that startPoint pairs with PointsList.First() and endPoint pairs with
        // PointsList.Last() in the flange vector calls below.
        var refPointA = new Point(startPoint.Y, startPoint.Z);
        var refPointB = new Point(intersection.PointsList.First().Position.X, intersection.PointsList.First().Position.Y);
        var refPointC = new Point(intersection.PointsList.Last().Position.X, intersection.PointsList.Last().Position.Y);
        if (refPointA.DistanceTo(refPointB) > refPointA.DistanceTo(refPointC))
        {
            startPoint = stiffener.Path.EndPoint;
            endPoint = stiffener.Path.StartPoint;
            startPosition = stiffenerPath.EndPosition;
            endPosition = stiffenerPath.StartPosition;
        }

        var stiffenerLength = (endPoint - startPoint).Length * 1000.0;
        if (stiffener.IsMainFrameStiffener || IsStraight(intersection.PointsList, stiffenerLength))
        {
            return stiffenerLength;
        }

        var topOfStartPointVector = GetFlangeVector(startPosition, startPoint, stiffener, intersection.PointsList.First());
        var topOfEndPointVector = GetFlangeVector(endPosition, endPoint, stiffener, intersection.PointsList.Last());
        // This is the distance between the two web tops, (start + topStart) - (end + topEnd). For
        // example, start (0,0,0), end (0,2,0) and top vectors (0,0,0.3) and (0,0,0.5) give
        // (0,-2,-0.2), which is about 2.01 m, returned as 2010.
        var distanceVector = startPoint + topOfStartPointVector - endPoint - topOfEndPointVector;
        return distanceVector.Length * 1000.0;
    }

    public static double GetStiffenerChordLength(StiffenerSpan? span)
    {
        if (span == null)
        {
            // A null span returns -1 instead of a length.
            return -1;
        }

        var startPoint = span.StartPoint;
        var endPoint = span.EndPoint;
        var spanLength = (endPoint - startPoint).Length * 1000.0;

        if (span.ParentStiffener.IsMainFrameStiffener || span.IsStraight())
        {
            return spanLength;
        }

        var topOfStartPointVector = GetVectorToTopOfStiffener(startPoint, span);
        var topOfEndPointVector = GetVectorToTopOfStiffener(endPoint, span);
        // If either top vector cannot be used, the method falls back to the plain span length.
        if (IsVectorInvalid(topOfStartPointVector) || IsVectorInvalid(topOfEndPointVector))
        {
            return spanLength;
        }

        var distanceVector = startPoint + topOfStartPointVector - endPoint - topOfEndPointVector;
        return distanceVector.Length * 1000.0;
    }

    /// <summary>
    /// A vector counts as invalid when it is null, undefined, zero, contains NaN, or has a squared
    /// length below the snap tolerance.
    /// </summary>
    private static bool IsVectorInvalid(Vector3D vector) =>
        vector == Vector3D.Null || vector.HasNaNComponent() || Vector3D.IsUndefined(vector) || vector == Vector3D.Zero || vector.LengthSquared < Tolerance.SnapSquared;

    private static Vector3D GetFlangeVector(Position position, Point3D point, Stiffener transverseStiffener, TrvStiffenerPoint intersectionPoint)
    {
        var webDir = intersectionPoint.WebDirection;
        Vector2D topOfVecTo;

        // When the end is attached to a longitudinal stiffener on the same panel side, the top
        // vector follows that stiffener's web. Its length is the web height divided by the cosine
        // of the angle between the two webs, so a 0.4 m web at 60° gives 0.8 m.
        if (position.StructureReference.ReferenceType == StructureReferenceType.Stiffener)
        {
            // First throws if no longitudinal stiffener in the panel has the referenced name.
            var tableStiffener = transverseStiffener.Panel.StiffenerGroups
                .SelectMany(b => b.LongitudinalStiffeners)
                .First(b => b.Name == position.StructureReference.PanelObjectName);
            if (tableStiffener.PanelSideValue == transverseStiffener.PanelSideValue)
            {
                var intersectOnTable = GetIntersectionAt(tableStiffener, point.X);
                var angleBetween = Vector2D.AngleBetween(webDir, intersectOnTable.WebDirection);
                var cosine = Math.Cos(Math.PI / 180.0 * angleBetween);
                var topOfEndpointLengthTable = GetWebHeight(transverseStiffener) / cosine;
                return new Vector3D(0, intersectOnTable.WebDirection.X, intersectOnTable.WebDirection.Y) * topOfEndpointLengthTable;
            }
        }

        // The same height parameter is passed for both height arguments.
        topOfVecTo = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(position, webDir, GetHeightParameter(transverseStiffener), GetHeightParameter(transverseStiffener));
        return new Vector3D(0, topOfVecTo.X, topOfVecTo.Y);
    }

    private static Vector3D GetVectorToTopOfStiffener(Point3D point, StiffenerSpan trvStiffenerSpan)
    {
        var parentStiffener = trvStiffenerSpan.ParentStiffener;

        // The web direction is read first with the flag set to true. If the result has almost no Y
        // or Z component, it is read again with the flag set to false.
        trvStiffenerSpan.GetStiffenerWebDirection(point, out _, out var webDirection, true);
        if (Math.Abs(webDirection.Y) < Tolerance.Snap1D && Math.Abs(webDirection.Z) < Tolerance.Snap1D)
        {
            trvStiffenerSpan.GetStiffenerWebDirection(point, out _, out webDirection, false);
        }

        var webDir = new Vector2D(webDirection.Y, webDirection.Z);
        WorkspaceObject tableStiffener;
        // A point within snap distance of the span start takes the Start object; any other point
        // is treated as the end.
        if (point.DistanceToSquared(trvStiffenerSpan.StartPoint) < Tolerance.SnapSquared)
        {
            tableStiffener = trvStiffenerSpan.Start.Value;
        }
        else
        {
            tableStiffener = trvStiffenerSpan.End.Value;
        }

        var leStiffener = tableStiffener as Stiffener;
        if (leStiffener != null)
        {
            if (leStiffener.PanelSideValue == parentStiffener.PanelSideValue)
            {
                var intersectOnLe = GetIntersectionAt(leStiffener, point.X);
                var angleBetween = Vector2D.AngleBetween(webDir, intersectOnLe.WebDirection);
                var cosine = Math.Cos(Math.PI / 180.0 * angleBetween);
                var topOfEndpointLength = GetWebHeight(parentStiffener) / cosine;

                // Normalising the direction makes the returned vector's length equal
                // topOfEndpointLength.
                intersectOnLe.WebDirection.Normalize();
                return new Vector3D(0, intersectOnLe.WebDirection.X, intersectOnLe.WebDirection.Y) * topOfEndpointLength;
            }
        }

        var topOfVecTo = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(point, trvStiffenerSpan.ParentStiffener, webDir, tableStiffener);
        return new Vector3D(0, topOfVecTo.X, topOfVecTo.Y);
    }

    private static Stiffener2DIntersect? GetIntersectionAt(Stiffener? stiffener, double xPositionInMeters)
    {
        if (stiffener == null)
        {
            return null;
        }

        // The X coordinate in metres is turned into a section projection before intersecting.
        var xProjection = ScantlingsIntersectHelper.GetXProjectionAt(xPositionInMeters);
        return ScantlingsIntersectHelper.LongitudinalStiffenerIntersection(xProjection, stiffener);
    }

    private static TrvStiffener2DIntersect? GetTrvIntersectionAt(Stiffener? stiffener, double xPositionInMeters)
    {
        if (stiffener == null)
        {
            return null;
        }

        var xProjection = ScantlingsIntersectHelper.GetXProjectionAt(xPositionInMeters);
        return ScantlingsIntersectHelper.TransverseStiffenerIntersection(xProjection, stiffener, null, false);
    }

    /// <summary>
    /// The height is always read from the first profile property entry.
    /// </summary>
    private static LengthParameter GetHeightParameter(Stiffener stiffener) => stiffener.ProfilePropertyEntries[0].Properties.WebHeight;

    private static double GetWebHeight(Stiffener stiffener) => GetHeightParameter(stiffener).ValueInMeter;

    /// <summary>
    /// Walks the section polyline and sums its segment lengths. It returns false as soon as the sum
    /// exceeds the chord length plus 1 mm. With a chord of 2000 mm and points (0,0), (1,0.5),
    /// (2,0), the sum reaches about 2.236 m against a limit of 2.001 m, so the result is false. Two
    /// or fewer points always count as straight.
    /// </summary>
    private static bool IsStraight(List<TrvStiffenerPoint> pointsList, double chordLength)
    {
        if (pointsList.Count <= 2)
        {
            return true;
        }

        // Section X and Y map to Y and Z, with X set to 0.
        var points = pointsList.Select(b => new Point3D(0, b.Position.X, b.Position.Y)).ToArray();

        var lengthSum = 0.0;
        // Add small tolerance
        var chordLengthInMeter = chordLength / 1000.0 + 0.001;

        var point1 = points.First();
        foreach (var point in points.Skip(1))
        {
            lengthSum += (point - point1).Length;
            if (lengthSum > chordLengthInMeter)
            {
                return false;
            }

            point1 = point;
        }

        return true;
    }
}
