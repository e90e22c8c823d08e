/*
 * Builds fixed-radius rounds at curve points that carry a round code, and offers helpers that find
 * circle centres from two points and a radius. CreateRound first moves and inserts points, then
 * has the curve rebuild its segments. For each qualifying point, the code intersects lines offset
 * by the radius from the incoming and outgoing segments to get a centre. It then moves the point
 * to the tangent foot on the incoming line and inserts a second point at the foot on the outgoing
 * line. The moved point keeps its old position as RoundKnuckle, and RevertRound turns that back
 * into a free round point.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using Intersection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry
{
  [Serializable]
  public class Round
  {
    /// <summary>
    /// Edits the points in place while walking them in order. A point with a round code on either
    /// side, or RN outward, has any Slave angle codes loosened to Free, and the result becomes true
    /// once such a point has a positive radius. A point whose outward code is CArc instead fixes
    /// its own out angle and hands its radius, a fixed in angle and a CArc in code to the next
    /// point. The last point is skipped for CArc because it has no successor.
    /// </summary>
    public static bool CurveHasRoundKnuckle(List<CurvePoint> curvePoints)
    {
      bool bRetVal = false;
      var nPoints = curvePoints.Count;
      for (int iP = 0; iP < nPoints; iP++)
      {
        CurvePoint pPoint = curvePoints[iP];
        if (pPoint.RoundTypeIn == EnumRoundCode.Round || pPoint.RoundTypeOut == EnumRoundCode.Round ||
            pPoint.RoundTypeOut == EnumRoundCode.RN)
        {
          if (pPoint.RoundRadius > 0)
            bRetVal = true;
          if (pPoint.AngleInCode == EnumAngleCode.Slave)
            pPoint.AngleInCode = EnumAngleCode.Free;
          if (pPoint.AngleOutCode == EnumAngleCode.Slave)
            pPoint.AngleOutCode = EnumAngleCode.Free;
        }
        else if (pPoint.RoundTypeOut == EnumRoundCode.CArc && iP < nPoints - 1)
        {
          pPoint.AngleOutCode = EnumAngleCode.RoundFixed;
          curvePoints[iP + 1].AngleInCode = EnumAngleCode.RoundFixed;
          curvePoints[iP + 1].RoundRadius = pPoint.RoundRadius;
          curvePoints[iP + 1].RoundTypeIn = EnumRoundCode.CArc;
        }
      }
      return bRetVal;
    }

    /// <summary>
    /// Rebuilds a round point at the knuckle position that a moved point remembers. The start point
    /// is tried first and supplies the radius; only when it has no knuckle does the end point
    /// supply both knuckle and radius. Returns null when neither end has a knuckle.
    /// </summary>
    public static CurvePoint RevertRound(CurveSegment segment, bool locationPlanePoint)
    {
      Point3D? roundCentre = null;
      var roundRadius = segment.StartPoint.RoundRadius;
      if (segment.StartPoint.RoundKnuckle.HasValue)
      {
        roundCentre = segment.StartPoint.RoundKnuckle;
      }
      else if (segment.EndPoint.RoundKnuckle.HasValue)
      {
        roundCentre = segment.EndPoint.RoundKnuckle;
        roundRadius = segment.EndPoint.RoundRadius;
      }

      if (!roundCentre.HasValue)
        return null;

      return new CurvePoint()
      {
        Point3D = roundCentre.Value,
        RoundTypeIn = EnumRoundCode.Round,
        RoundRadius = roundRadius,
        AngleInCode = EnumAngleCode.Free,
        AngleOutCode = EnumAngleCode.Free,
        IsRadiusFixed = true
      };
    }

    public static void CreateRound(Curve curve, EnumProjection curvePlane, ref List<CurveSegment> segments, ref List<CurvePoint> curvePoints,
        bool doSortCurvePoints, EnumSortCriterion sortCriterion, bool bProject)
    {
      // It is assumed that the segments are constructed from the curvepoints but that the
      // endpoints of the segments are not modified and thereby does not match the exact geometry.

      // The curve goes in both directions and there can be more than one knuckle.
      // Also there may be points on the curve whose tangent does not form a circle
      // with the segment in - or an adjacent segment.
      // The round defined by a centre-point and a radius will be
      //   a circle whose centre-point is intersection of 
      //   the normals in the point connecting two segments,
      //   and where its radius is RoundRadius

      CreateAndMovePoints(curve, ref curvePoints, ref segments, bProject);
      // Segments are rebuilt only after all points have been moved or inserted, so they follow the
      // changed geometry.
      curve.CreateCurveSegments(curvePlane, ref segments, ref curvePoints, doSortCurvePoints, sortCriterion, bProject);

      return;
    }

    private static void CreateAndMovePoints(Curve curve, ref List<CurvePoint> curvePoints, ref List<CurveSegment> segments, bool bProject)
    {
      for (int point = 0; point < curvePoints.Count; point++)
      {
        CurvePoint pPoint = curvePoints[point];

        if (pPoint.RoundTypeIn == EnumRoundCode.Round || pPoint.RoundTypeOut == EnumRoundCode.Round)
        {
          if (pPoint.IsRadiusFixed && pPoint.RoundRadius > 0.0)
          {
            CreateRoundFixed(curve, ref segments, bProject, point, pPoint);
          }
        }
      }

      return;
    }

    /// <summary>
    /// Finds the centre of a circle with the point's radius that touches both the segment ending at
    /// the point and the segment starting there. It returns quietly, leaving the point unchanged,
    /// when either segment is missing or the curve gives no projection normal.
    /// </summary>
    private static void CreateRoundFixed(Curve curve, ref List<CurveSegment> segments, bool bProject, int iRound, CurvePoint pPoint)
    {
      var roundRadius = pPoint.RoundRadius;
      CurveSegment pSegIn = null, pSegOut = null;
      Vector3D vPj;

      // Find adjacent segments
      foreach (CurveSegment seg in segments)
      {
        // If several segments end or start at the point, the last one in the list wins; a segment
        // that both ends and starts there counts only as incoming.
        if (seg.EndPoint == pPoint)
        {
          pSegIn = seg;
        }
        else if (seg.StartPoint == pPoint)
        {
          pSegOut = seg;
        }
      }

      if (pSegIn == null || pSegOut == null)
        return;

      // Find a projection vector
      if (curve.GetProjectionNormal((Point3D)pPoint, out vPj) == false)
        return;
      // Find intersection of normals

      // Find point-on-seg exactly R away from round
      double tIn = pSegIn.Spline3D.Length - roundRadius;
      // tIn lies one radius back from the end of the incoming spline's length, and tOut lies one
      // radius past the start of the outgoing one; with a length of 10 and a radius of 2, tIn is 8
      // and tOut is 2.
      double tOut = roundRadius;
      Point3D pFrom = pSegIn.Spline3D.GetPoint3D(tIn);
      Vector3D vFrom = pSegIn.Spline3D.GetDirectionVector(tIn);

      // Crossing the projection normal with a tangent gives a unit vector perpendicular to both,
      // which is the sideways direction for offsetting that segment's line.
      Vector3DS vFromNorm = (Vector3DS)Vector3D.CrossProduct(vPj, vFrom);
      vFromNorm.Normalize();

      Point3D pTo = pSegOut.Spline3D.GetPoint3D(tOut);
      Vector3D vTo = pSegOut.Spline3D.GetDirectionVector(tOut);
      Vector3DS vToNorm = (Vector3DS)Vector3D.CrossProduct(vPj, vTo);
      vToNorm.Normalize();

      // If normal to iWith is in the direction of an other exit vector (rather than entrance),
      // we should change regime
      if (Vector3D.AngleBetween((Vector3D)vFromNorm, vTo) > 90.0)
      {
        // Both normals are flipped together so the two offsets stay on the same side, the one
        // facing the outgoing direction.
        vFromNorm *= -1.0;
        vToNorm *= -1.0;
      }

      // Each tangent line is shifted sideways by the radius while keeping its direction, so the
      // shifted lines cross at a point one radius from both tangent lines.
      Point3D pOrig = pFrom + (Vector3D)(vFromNorm * roundRadius);
      Point3D pDest = pTo + (Vector3D)(vToNorm * roundRadius);

      Point3DS pIntersect;
      // If the offset lines do not intersect, no round is made and the point stays where it is.
      if (Poly3D.IntersectTwoLinesInSamePlane(pOrig, pDest, vFrom, vTo, out pIntersect))
      {
        // Project pIntersect onto curve
        FindRoundPoints(curve, iRound, pPoint, (Point3D)pIntersect, bProject, pSegIn, pSegOut, pFrom, pTo, vFrom, vTo);
      }
    }

    /// <summary>
    /// Projects both points into the plane and returns the two centres, on the chord's
    /// perpendicular bisector, of circles with this radius through both points. For points (0,0)
    /// and (6,0) with radius 5, the half chord is 3 and the centres lie sqrt(25 - 9) = 4 off the
    /// midpoint (3,0), at (3,4) and (3,-4). Returns false when the radius is shorter than half the
    /// chord.
    /// </summary>
    public static bool FindCircleCentreGivenTwoPointsAndRadius(Point3D point1, Point3D point2, double radius, EnumProjection plane, out Point3DS centre, out Point3DS centreBackup)
    {
      centre = default;
      centreBackup = default;

      var p1 = ConvertFromPoint3DToPoint2D(point1, plane);
      var p2 = ConvertFromPoint3DToPoint2D(point2, plane);
      var pm = new Intersection2D.Point2D() { X = (p2.X + p1.X) / 2, Y = (p2.Y + p1.Y) / 2 };
      var uv = new Intersection2D.Vector2D() { X = pm.X - p1.X, Y = pm.Y - p1.Y };
      var uvperpendicular = new Intersection2D.Vector2D() { X = -uv.Y, Y = uv.X };

      var uvperpendicularlength = Math.Sqrt(uv.X * uv.X + uv.Y * uv.Y);

      uvperpendicular.X /= uvperpendicularlength;
      uvperpendicular.Y /= uvperpendicularlength;

      var discriminant = radius * radius - (uvperpendicularlength * uvperpendicularlength);
      if (discriminant < 0)
      {
        return false;
      }

      var distanceToCenter = Math.Sqrt(radius * radius - (uvperpendicularlength * uvperpendicularlength));
      var c1 = new Intersection2D.Point2D() { X = pm.X + (distanceToCenter * uvperpendicular.X), Y = pm.Y + (distanceToCenter * uvperpendicular.Y) };
      var c2 = new Intersection2D.Point2D() { X = pm.X - (distanceToCenter * uvperpendicular.X), Y = pm.Y - (distanceToCenter * uvperpendicular.Y) };

      // Only the two in-plane coordinates are written, so the coordinate along the projection axis
      // keeps the default that the out parameters were given.
      ConvertFromPoint2DToPoint3D(ref centre, c1, plane);
      ConvertFromPoint2DToPoint3D(ref centreBackup, c2, plane);

      return true;
    }

    /// <summary>
    /// Of the two candidate centres, returns the one about which the helper does not report point1
    /// to point2 as a clockwise turn; returns null when no circle fits.
    /// </summary>
    public static Point3DS? FindLeftTurningCircleCentreGivenTwoPointsAndRadius(Point3D point1, Point3D point2, double radius, EnumCoordinate plane)
    {
      Point3DS centre, centreBackup;

      if (!FindCircleCentreGivenTwoPointsAndRadius(point1, point2, radius, plane.ToCurveLocationPlane(), out centre, out centreBackup))
      {
        return null;
      }

      Vector3DS v1 = point1 - centre;
      Vector3DS v2 = point2 - centre;

      if (Vector3DHelper.DoTheVectorsTurnClockwise((Vector3D)v1, (Vector3D)v2, plane))
      {
        return centreBackup;
      }

      return centre;
    }

    /// <summary>
    /// Mirror of the left-turning search: keeps the first centre when the turn about it is
    /// clockwise, otherwise returns the second.
    /// </summary>
    public static Point3DS? FindRightTurningCircleCentreGivenTwoPointsAndRadius(Point3D point1, Point3D point2, double radius, EnumCoordinate plane)
    {
      Point3DS centre, centreBackup;

      if (!FindCircleCentreGivenTwoPointsAndRadius(point1, point2, radius, plane.ToCurveLocationPlane(), out centre, out centreBackup))
      {
        return null;
      }

      Vector3DS v1 = point1 - centre;
      Vector3DS v2 = point2 - centre;

      if (Vector3DHelper.DoTheVectorsTurnClockwise((Vector3D)v1, (Vector3D)v2, plane))
      {
        return centre;
      }

      return centreBackup;
    }

    /// <summary>
    /// Drops the coordinate along the projection axis: X gives (Y,Z), Y gives (X,Z) and Z gives
    /// (X,Y); any other value leaves the new point as constructed.
    /// </summary>
    private static Intersection2D.Point2D ConvertFromPoint3DToPoint2D(Point3D point3D, EnumProjection plane)
    {
      var point2D = new Intersection2D.Point2D();

      if (plane == EnumProjection.X)
      {
        point2D.X = point3D.Y;
        point2D.Y = point3D.Z;
      }
      else if (plane == EnumProjection.Y)
      {
        point2D.X = point3D.X;
        point2D.Y = point3D.Z;
      }
      else if (plane == EnumProjection.Z)
      {
        point2D.X = point3D.X;
        point2D.Y = point3D.Y;
      }

      return point2D;
    }

    private static void ConvertFromPoint2DToPoint3D(ref Point3DS point3D, Intersection2D.Point2D point2D, EnumProjection plane)
    {
      if (plane == EnumProjection.X)
      {
        point3D.Y = point2D.X;
        point3D.Z = point2D.Y;
      }
      else if (plane == EnumProjection.Y)
      {
        point3D.X = point2D.X;
        point3D.Z = point2D.Y;
      }
      else if (plane == EnumProjection.Z)
      {
        point3D.X = point2D.X;
        point3D.Y = point2D.Y;
      }
    }

    /// <summary>
    /// Each tangent point is the foot of the perpendicular from the centre onto a tangent line, p +
    /// v(v·(c - p))/|v|². Each foot must lie on the curve within Tolerance.Snap. If the first foot
    /// fails, nothing is changed and the second is not tried.
    /// </summary>
    private static void FindRoundPoints(Curve curve, int iRound, CurvePoint pPoint, Point3D pIntersect, bool bProject, CurveSegment seg1, CurveSegment seg2, Point3D p1, Point3D p2, Vector3D v1, Vector3D v2)
    {
      Vector3D vRound;
      Point3DS vOffset;
      CurvePoint pProj = null;
      int iSeg;
      double X;
      int iProxStart;

      vRound = pIntersect - p1;
      vOffset = (Point3DS)((Vector3DS)(v1 * Vector3D.DotProduct(v1, vRound) / (v1.Length * v1.Length)) + p1);
      pProj = new CurvePoint((Point3D)vOffset);

      if (curve.ICurvePointOnCurve(pProj, out X, out iSeg, out iProxStart, Tolerance.Snap) == true)
      {
        // The knuckle is saved before the coordinates are overwritten; RevertRound relies on it.
        pPoint.RoundKnuckle = new Point3D(pPoint.X, pPoint.Y, pPoint.Z);
        pPoint.X = vOffset.X;
        pPoint.Y = vOffset.Y;
        pPoint.Z = vOffset.Z;
        pPoint.DirectionIn = (Vector3DS)seg1.Spline3D.GetDirectionVector(X);
        pPoint.DirectionOut = pPoint.DirectionIn;
        pPoint.AngleOutCode = EnumAngleCode.RoundFixed;
        pPoint.AngleInCode = EnumAngleCode.RoundFixed;
        pPoint.RoundCentre = pIntersect;
      }
      else
      {
        Plugin.Service.LogService.Error("Not able to create round start point on " + curve.Name, true, false);
        return;
      }

      vRound = pIntersect - p2;
      vOffset = (Point3DS)((Vector3DS)(v2 * Vector3D.DotProduct(v2, vRound) / (v2.Length * v2.Length)) + p2);
      var pProj2 = new CurvePoint((Point3D)vOffset);

      if (curve.ICurvePointOnCurve(pProj2, out X, out iSeg, out iProxStart, Tolerance.Snap) == true)
      {

        if (bProject)
        {
          // The second tangent point is placed right after the moved point, as a curve point or a
          // projection point depending on bProject.
          curve.InsertCurvePoint(iRound + 1, pProj2);
        }
        else
        {
          curve.InsertProjectionPoint(iRound + 1, pProj2);
        }

        pProj2.DirectionOut = (Vector3DS)seg2.Spline3D.GetDirectionVector(X);
        pProj2.DirectionIn = pProj2.DirectionOut;
        pProj2.AngleInCode = EnumAngleCode.RoundFixed;
        pProj2.AngleOutCode = EnumAngleCode.RoundFixed;
        pProj2.RoundTypeIn = EnumRoundCode.Round;
        pPoint.RoundCentre = pIntersect;
      }
      else
      {
        Plugin.Service.LogService.Error("Not able to create round start point on " + curve.Name, true, false);
      }
    }
  }
}
