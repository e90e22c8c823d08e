/*
 * Wraps a Rhino NurbsCurve that is built from raw degree, knot, control point and weight data, or
 * from lines, polylines, arcs, circles and control-point curves, and answers point, tangent, span,
 * shape, split and intersection queries on it. Every creation path that builds a curve ends in the
 * private SetNurbsData overload. That overload removes coincident control points for degree 1 or
 * lower, stores the data in the public properties and builds the private curve that all later
 * queries read. Sampling runs through GetPointList3DWithKnucklesMarked, where AddPoint and
 * InsertKnucklePointsAfterPoint merge near-duplicate samples and flag tangent breaks as knuckles,
 * and RemovePointsWithSmallAngle thins lists longer than 100 points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

#nullable disable
namespace GALDALOR.Commons.SurfaceGeometry;

[Serializable]
public class CurveUV
{
  /// <summary>
  /// Curve read by every evaluation method. It stays null until a SetNurbsData call keeps at least
  /// two control points after duplicate removal; methods that test for null return empty results, 0
  /// or false, and the others require a built curve.
  /// </summary>
  private NurbsCurve _nurbsCurve;
  /// <summary>
  /// Marked NonSerialized, so CurveType is left out of the serialized state while the other fields
  /// take part.
  /// </summary>
  [NonSerialized]
  private EnumUVCurveType _curveType;

  /// <summary>
  /// Read only by the sampling methods, where it makes sampling run from the domain end back to the
  /// start; the stored geometry itself is not reversed.
  /// </summary>
  public bool Reversed { get; set; }

  public EnumTrimType TrimType { get; set; }

  public int Degree { get; set; }

  /// <summary>
  /// Holds either a classic vector of count + degree + 1 values or Rhino's count + degree - 1
  /// values; SetNurbsData tells the two apart by length.
  /// </summary>
  public double[] Knots { get; set; }

  public List<Point3DS> CtrlPts { get; private set; }

  /// <summary>
  /// Stored as passed; SetNurbsData reads one weight per kept control point, by position.
  /// </summary>
  public double[] Weights { get; set; }

  public EnumUVCurveType CurveType
  {
    get => this._curveType;
    set => this._curveType = value;
  }

  /// <summary>
  /// Builds a non-rational curve from raw data; CreateRationalNurbs is the same path with the
  /// rational flag set.
  /// </summary>
  public void CreateNurbs(int degree, double[] knots, List<Point3DS> ctrlPts, double[] weights)
  {
    this.SetNurbsData(degree, knots, ctrlPts, weights, false);
  }

  public void CreateNurbsLine(Point3D start, Point3D end)
  {
    this.SetNurbsData(new Line(CurveUV.Convert(start), CurveUV.Convert(end)).ToNurbsCurve());
  }

  public void CreateNurbsPolyline(Point3D[] points)
  {
    List<Point3d> list = ((IEnumerable<Point3D>) points).Select<Point3D, Point3d>(new Func<Point3D, Point3d>(CurveUV.Convert)).ToList<Point3d>();
    // A polyline needs at least two points, so fewer than two leaves this instance as it was.
    if (list.Count <= 1)
      return;
    this.SetNurbsData(new Polyline((IEnumerable<Point3d>) list).ToNurbsCurve());
  }

  /// <summary>
  /// The points become control points of Rhino's control-point curve, not points the curve passes
  /// through. With no more points than degree (for example 3 points at degree 3), or when Rhino
  /// returns no curve, a polyline through the points is built instead.
  /// </summary>
  public void CreateNurbsInterpolated(Point3D[] points, int degree = 3)
  {
    List<Point3d> p3Ds = ((IEnumerable<Point3D>) points).Select<Point3D, Point3d>(new Func<Point3D, Point3d>(CurveUV.Convert)).ToList<Point3d>();
    if (p3Ds.Count <= degree)
    {
      this.CreateNurbsPolyline(points);
    }
    else
    {
      Rhino.Geometry.Curve nurbsSurface = Rhino.Geometry.Curve.CreateControlPointCurve((IEnumerable<Point3d>) p3Ds, degree);
      if (nurbsSurface != null)
        this.SetNurbsData(nurbsSurface.ToNurbsCurve());
      else
        this.CreateNurbsPolyline(points);
    }
  }

  public void CreateNurbsCurve(Point3D[] points)
  {
    // Unlike CreateNurbsInterpolated, this path does not check the point count and uses Rhino's
    // default degree for control-point curves.
    this.SetNurbsData(Rhino.Geometry.Curve.CreateControlPointCurve(((IEnumerable<Point3D>) points).Select<Point3D, Point3d>(new Func<Point3D, Point3d>(CurveUV.Convert))).ToNurbsCurve());
  }

  public void CreateNurbsCircle(Point3D circleStartPoint, Point3D pointOnCircle1, Point3D pointOnCircle2)
  {
    // Builds a full closed circle through the three points.
    this.SetNurbsData(new Circle(CurveUV.Convert(circleStartPoint), CurveUV.Convert(pointOnCircle1), CurveUV.Convert(pointOnCircle2)).ToNurbsCurve());
  }

  public void CreateNurbsCircumArc(double radius, Point3D center, double intervalStart, double intervalEnd, Vector3D normal)
  {
    // The plane origin and the circle center are both the given center, and the plane normal comes
    // from normal. intervalStart and intervalEnd are angles in radians measured in that plane from
    // its X axis; for example, 0 and Math.PI give a half circle.
    this.SetNurbsData(new Arc(new Circle(new Rhino.Geometry.Plane(CurveUV.Convert(center), new Vector3d(normal.X, normal.Y, normal.Z)), CurveUV.Convert(center), radius), new Interval(intervalStart, intervalEnd)).ToNurbsCurve());
  }

  public void CreateNurbsCircumArc(Point3D intervalStart, Point3D interiorPoint, Point3D intervalEnd)
  {
    // Builds an arc through a start point, an interior point and an end point.
    this.SetNurbsData(new Arc(CurveUV.Convert(intervalStart), CurveUV.Convert(interiorPoint), CurveUV.Convert(intervalEnd)).ToNurbsCurve());
  }

  public void CreateRationalNurbs(int degree, double[] knots, List<Point3DS> ctrlPts, double[] weights)
  {
    this.SetNurbsData(degree, knots, ctrlPts, weights, true);
  }

  /// <summary>
  /// The three properties are copied first, so a source with null CtrlPts still hands over its
  /// type, trim type and direction. 2D sources keep their control points. For Is3D sources each
  /// point is transformed; with no transInfo the list stays empty, and SetNurbsData then finds
  /// fewer than two points and leaves this instance's earlier curve data in place.
  /// </summary>
  public void CopyFrom(CurveUV curveToCopy, TransformationInfo transInfo = null)
  {
    this.CopyPropertiesFrom(curveToCopy);
    if (curveToCopy.CtrlPts == null)
      return;
    List<Point3DS> ctrlPts = new List<Point3DS>(curveToCopy.CtrlPts.Count);
    if (curveToCopy.CurveType == EnumUVCurveType.Is3D)
    {
      if (transInfo != null)
      {
        foreach (Point3DS pt in curveToCopy.CtrlPts)
          ctrlPts.Add(transInfo.TransformPoint(pt));
      }
    }
    else
      ctrlPts.AddRange((IEnumerable<Point3DS>) curveToCopy.CtrlPts);
    // The copy is always rebuilt through the non-rational CreateNurbs, with the source's weights
    // passed along.
    this.CreateNurbs(curveToCopy.Degree, curveToCopy.Knots, ctrlPts, curveToCopy.Weights);
  }

  private void CopyPropertiesFrom(CurveUV curveToCopy)
  {
    this.CurveType = curveToCopy.CurveType;
    this.TrimType = curveToCopy.TrimType;
    this.Reversed = curveToCopy.Reversed;
  }

  /// <summary>
  /// Flattens a Rhino curve into degree, its full knot list, point locations and weights, then
  /// rebuilds it through the private overload, so curves from the Rhino constructors pass through
  /// the same duplicate filter. A null curve is ignored. Rhino's knot list has count + degree - 1
  /// entries, so it is copied directly rather than trimmed.
  /// </summary>
  internal void SetNurbsData(NurbsCurve nurbs)
  {
    if (nurbs == null)
      return;
    NurbsCurvePointList points = nurbs.Points;
    this.SetNurbsData(nurbs.Degree, ((IEnumerable<double>) nurbs.Knots).ToArray<double>(), ((IEnumerable<ControlPoint>) points).Select<ControlPoint, Point3DS>((Func<ControlPoint, Point3DS>) (x => CurveUV.Convert(x.Location))).ToList<Point3DS>(), ((IEnumerable<ControlPoint>) points).Select<ControlPoint, double>((Func<ControlPoint, double>) (x => x.Weight)).ToArray<double>(), false);
  }

  private static Point3d Convert(Point3D point) => new Point3d(point.X, point.Y, point.Z);

  private static Point3DS Convert(Point3d point) => new Point3DS(point.X, point.Y, point.Z);

  /// <summary>
  /// The public properties and _nurbsCurve are assigned together, and only when at least two
  /// control points remain. Example: 4 control points at degree 3 give order 4 and rhinoKnotCount
  /// 6. A knot array of 8 values is treated as classic and entries 1 to 6 are copied; an array of 6
  /// values is copied as is.
  /// </summary>
  private void SetNurbsData(
    int degree,
    double[] knots,
    List<Point3DS> ctrlPts,
    double[] weights,
    bool rational)
  {
    double[] knotsDistinct;
    List<Point3DS> ctrlPtsDistinct;
    CurveUV.GetControlPointsWithoutDuplicates(degree, knots, ctrlPts, out knotsDistinct, out ctrlPtsDistinct);
    int count = ctrlPtsDistinct.Count;
    // Returning here, before any assignment, keeps whatever the instance held before, or leaves it
    // unbuilt.
    if (count < 2)
      return;
    int rhinoKnotCount = count + degree - 1;
    int order = degree + 1;
    this.Degree = degree;
    this.Knots = knotsDistinct;
    this.CtrlPts = ctrlPtsDistinct;
    this.Weights = weights;
    // The dimension is fixed at 3 even for UV curves, whose Z values are carried along.
    NurbsCurve nurbsCurve = new NurbsCurve(3, rational, order, count);
    for (int index = 0; index < count; ++index)
    {
      Point3DS point3Ds = ctrlPtsDistinct[index];
      Point3d location = new Point3d(point3Ds.X, point3Ds.Y, point3Ds.Z);
      // weights must hold at least count entries, one per kept control point.
      double weight = weights[index];
      nurbsCurve.Points.SetPoint(index, location, weight);
    }
    // A classic knot vector of rhinoKnotCount + 2 values is trimmed by skipping its first value; the last
    // value is then dropped because only rhinoKnotCount values are copied. Any other length is taken as
    // already in Rhino form.
    if (knotsDistinct.Length == rhinoKnotCount + 2)
    {
      for (int index = 0; index < rhinoKnotCount; ++index)
        nurbsCurve.Knots[index] = knotsDistinct[index + 1];
    }
    else
    {
      for (int index = 0; index < rhinoKnotCount; ++index)
        nurbsCurve.Knots[index] = knotsDistinct[index];
    }
    this._nurbsCurve = nurbsCurve;
  }

  /// <summary>
  /// Only degree 1 or lower is filtered; higher degrees hand back the caller's own arrays. The walk
  /// runs backwards so each RemoveAt leaves the entries still to be visited in place. Example:
  /// degree 1, points A, B, B, C with classic knots [0,0,1,2,3,3]. rhinoKnotCount is 4 and the
  /// length is 6, so the match at index 2 removes the knot at index 3, leaving A, B, C and
  /// [0,0,1,3,3]. SetNurbsData then copies [0,1,3].
  /// </summary>
  private static void GetControlPointsWithoutDuplicates(
    int degree,
    double[] knots,
    List<Point3DS> ctrlPts,
    out double[] knotsDistinct,
    out List<Point3DS> ctrlPtsDistinct)
  {
    if (degree > 1)
    {
      knotsDistinct = knots;
      ctrlPtsDistinct = ctrlPts;
    }
    else
    {
      // The copies keep the caller's lists unchanged by the removals below.
      ctrlPtsDistinct = ctrlPts.ToList<Point3DS>();
      List<double> doubleList = knots.ToList<double>();
      int count = ctrlPts.Count;
      if (count < 2)
      {
        knotsDistinct = knots;
      }
      else
      {
        // rhinoKnotCount and knots.Length both come from the unfiltered input, so the
        // classic-or-Rhino decision stays the same throughout the loop.
        int rhinoKnotCount = count + degree - 1;
        for (int index = ctrlPtsDistinct.Count - 1; index > 0; --index)
        {
          Point3DS ctrlPtsDistinct1 = ctrlPtsDistinct[index];
          Point3DS ctrlPtsDistinct2 = ctrlPtsDistinct[index - 1];
          if (ctrlPtsDistinct1.Equals(ctrlPtsDistinct2, 1E-15))
          {
            if (knots.Length == rhinoKnotCount + 2)
              doubleList.RemoveAt(index + 1);
            else
              doubleList.RemoveAt(index);
            ctrlPtsDistinct.RemoveAt(index);
          }
        }
        knotsDistinct = doubleList.ToArray();
      }
    }
  }

  private static Point3D ConvertAndTransformPoint(Point3d p)
  {
    return new Point3D(p.X, p.Y, p.Z);
  }

  /// <summary>
  /// t lies in the domain that GetSpanT reports. The method requires a built curve.
  /// </summary>
  public Point3D PointAt(double t) => CurveUV.ConvertAndTransformPoint(this._nurbsCurve.PointAt(t));

  /// <summary>
  /// Returns control point i itself, not a point on the curve.
  /// </summary>
  public Point3D PointAt(int i)
  {
    ControlPoint point = this._nurbsCurve.Points[i];
    return CurveUV.ConvertAndTransformPoint(new Point3d(point.X, point.Y, point.Z));
  }

  public Point3D PointAtStart() => CurveUV.ConvertAndTransformPoint(this._nurbsCurve.PointAtStart);

  public Point3D PointAtEnd() => CurveUV.ConvertAndTransformPoint(this._nurbsCurve.PointAtEnd);

  public Vector3D DirectionAt(double t)
  {
    // Rhino's TangentAt returns the unit tangent, so the result carries no speed information.
    Vector3d vector3d = this._nurbsCurve.TangentAt(t);
    return new Vector3D(vector3d.X, vector3d.Y, vector3d.Z);
  }

  public void GetSpanT(out double tStart, out double tEnd)
  {
    NurbsCurve nurbsCurve = this._nurbsCurve;
    tStart = nurbsCurve.Domain.T0;
    tEnd = nurbsCurve.Domain.T1;
  }

  /// <summary>
  /// The control point is a vertex of its own control polygon, so the closest polyline parameter is
  /// that vertex's polyline parameter. That value is divided by the polygon length, so the result
  /// is not a parameter of the domain from GetSpanT.
  /// </summary>
  public double GetTAtControlPointIndex(int index)
  {
    NurbsCurve nurbsCurve = this._nurbsCurve;
    NurbsCurvePointList points = nurbsCurve.Points;
    Polyline polyline = points.ControlPolygon();
    ControlPoint controlPoint = points[index];
    double closestParameter = polyline.ClosestParameter(controlPoint.Location);
    double controlPolygonLength = points.ControlPolygonLength;
    return closestParameter / controlPolygonLength;
  }

  /// <summary>
  /// Takes numPoints equal steps across the domain: an optional start, numPoints - 1 interior
  /// samples and an optional end, with knuckles from InsertKnucklePointsAfterPoint placed after
  /// each sample. Example: domain 0..10 and numPoints 5 give tStep 2 and interior samples 2, 4, 6,
  /// 8, or 8, 6, 4, 2 when Reversed. Fewer than 2 points or no curve gives an empty list.
  /// </summary>
  public List<PointAtCurveUV> GetPointList3DWithKnucklesMarked(
    int numPoints,
    bool includeStartPoint,
    bool includeEndPoint,
    bool removePointsWithSmallAngle = true,
    double uvTolerance = 0.1,
    double? angleTolerance = null)
  {
    List<PointAtCurveUV> pointList = new List<PointAtCurveUV>();
    if (numPoints < 2 || this._nurbsCurve == null)
      return pointList;
    double tStart;
    double tEnd;
    this.GetSpanT(out tStart, out tEnd);
    double tStep = (tEnd - tStart) / (double) numPoints;
    double tSample = !this.Reversed ? tStart : tEnd;
    // A degree-1 curve asked for exactly one point per control point takes the control points
    // instead of sampling. Both ends are added with no knuckle test. Inner points are added with
    // no angle tolerance, and AddPoint(int) then flags every one of them as a knuckle.
    if (this.Degree == 1 && numPoints == this.CtrlPts.Count && this.CtrlPts.Count > 1)
    {
      // When reversed, the walk still goes from a low index to a high one, so firstIndex > lastIndex and the
      // loop adds nothing. Only the forward direction yields points in this branch.
      int firstIndex = this.Reversed ? includeStartPoint ? this.CtrlPts.Count - 1 : this.CtrlPts.Count - 2 : includeStartPoint ? 0 : 1;
      int lastIndex = this.Reversed ? includeEndPoint ? 0 : 1 : includeEndPoint ? this.CtrlPts.Count - 1 : this.CtrlPts.Count - 2;
      for (int i = firstIndex; i <= lastIndex; ++i)
      {
        if (i == firstIndex || i == lastIndex)
          this.AddPoint(i, (IList<PointAtCurveUV>) pointList, false);
        else
          this.AddPoint(i, (IList<PointAtCurveUV>) pointList);
      }
      // Thinning applies only above 100 points, matching the sampled branch below.
      if (removePointsWithSmallAngle && pointList.Count > 100)
        return CurveUV.RemovePointsWithSmallAngle(pointList);
      return pointList;
    }
    // The start sample is added with no knuckle test. Either way the break search starts from
    // tSample. The search always uses Tolerance.AngleCurveDiscontinuity, while the caller's
    // angleTolerance governs only the interior samples.
    if (includeStartPoint)
    {
      this.AddPoint(tSample, (IList<PointAtCurveUV>) pointList, false);
      this.InsertKnucklePointsAfterPoint(tStart, tEnd, tStep, tSample, 0, pointList, uvTolerance, new double?(Tolerance.AngleCurveDiscontinuity));
    }
    else
      this.InsertKnucklePointsAfterPoint(tStart, tEnd, tStep, tSample, 0, pointList, uvTolerance, new double?(Tolerance.AngleCurveDiscontinuity));
    for (int index = 1; index <= numPoints - 1; ++index)
    {
      tSample = !this.Reversed ? tStart + tStep * (double) index : tEnd - tStep * (double) index;
      // Interior samples are tested for C1 breaks themselves; breaks that fall between samples
      // come from the search call that follows.
      this.AddPoint(tSample, (IList<PointAtCurveUV>) pointList, true, angleTolerance);
      this.InsertKnucklePointsAfterPoint(tStart, tEnd, tStep, tSample, index, pointList, uvTolerance, new double?(Tolerance.AngleCurveDiscontinuity));
    }
    if (includeEndPoint)
    {
      // Added with knuckle testing off, so this end point replaces a last entry within snap
      // distance, unless that entry is the only one.
      this.AddPoint(!this.Reversed ? tEnd : tStart, (IList<PointAtCurveUV>) pointList, false, new double?(Tolerance.Snap));
    }
    if (removePointsWithSmallAngle && pointList.Count > 100)
      return CurveUV.RemovePointsWithSmallAngle(pointList);
    return pointList;
  }

  /// <summary>
  /// A sample is a knuckle only when knuckle testing is on, Rhino reports no C1 continuity at
  /// tPoint, and either no angle tolerance is given or the tangents on both sides differ by more
  /// than it.
  /// </summary>
  private void AddPoint(
    double tPoint,
    IList<PointAtCurveUV> pointList,
    bool createKnuckleIfNeeded = true,
    double? angleTolerance = null)
  {
    Point3D point1;
    Point3D point2 = point1 = this.PointAt(tPoint);
    bool isKnuckle = false;
    if (createKnuckleIfNeeded && !this._nurbsCurve.IsContinuous(Continuity.C1_continuous, tPoint))
    {
      if (angleTolerance.HasValue)
      {
        // Tangents are taken Tolerance.Intersect to each side, so the incoming and outgoing
        // directions of a kink are compared rather than one of them twice.
        Vector3d vector3d1 = this._nurbsCurve.TangentAt(tPoint - Tolerance.Intersect);
        Vector3d vector3d2 = this._nurbsCurve.TangentAt(tPoint + Tolerance.Intersect);
        double tangentAngle = Vector3D.AngleBetween(new Vector3D(vector3d1.X, vector3d1.Y, vector3d1.Z), new Vector3D(vector3d2.X, vector3d2.Y, vector3d2.Z));
        double? nullable = angleTolerance;
        double uv = nullable.Value;
        if (tangentAngle > uv)
          isKnuckle = true;
      }
      else
        isKnuckle = true;
    }
    if (isKnuckle)
    {
      if (pointList.Count <= 0)
      {
        pointList.Add(new PointAtCurveUV(point2, true));
      }
      else
      {
        // Outside snap distance the knuckle is simply appended.
        double distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point2);
        if (distanceSquared > Tolerance.SnapSquared)
        {
          pointList.Add(new PointAtCurveUV(point2, true));
        }
        else
        {
          // An existing knuckle or a lone first entry is kept and this knuckle is dropped.
          // Otherwise the plain last point gives way to the knuckle, unless the entry before it is
          // also within snap distance.
          if (pointList.Count <= 1 || pointList[pointList.Count - 1].IsKnuckle)
            return;
          pointList.RemoveAt(pointList.Count - 1);
          distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point2);
          if (distanceSquared <= Tolerance.SnapSquared)
            return;
          pointList.Add(new PointAtCurveUV(point2, true));
        }
      }
    }
    else if (pointList.Count <= 0)
    {
      pointList.Add(new PointAtCurveUV(point1, false));
    }
    else
    {
      double distanceSquared;
      // With testing off (start and end samples), the new point replaces a near-duplicate last
      // entry, but never the only one. With testing on, a near-duplicate is skipped.
      if (!createKnuckleIfNeeded)
      {
        distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point2);
        if (pointList.Count > 1 && distanceSquared <= Tolerance.SnapSquared)
          pointList.RemoveAt(pointList.Count - 1);
        pointList.Add(new PointAtCurveUV(point1, false));
      }
      else
      {
        distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point2);
        if (distanceSquared <= Tolerance.SnapSquared)
          return;
        pointList.Add(new PointAtCurveUV(point1, false));
      }
    }
  }

  /// <summary>
  /// Control-point version of the method above: iPoint indexes control points, and the turn between
  /// the incoming and outgoing polygon edges stands in for the tangent break. The neighbours at
  /// iPoint - 1 and iPoint + 1 are read only when an angle tolerance is given. With testing on and
  /// no tolerance, every point is a knuckle. Snap merging follows the same rules as
  /// AddPoint(double).
  /// </summary>
  private void AddPoint(
    int iPoint,
    IList<PointAtCurveUV> pointList,
    bool createKnuckleIfNeeded = true,
    double? angleTolerance = null)
  {
    Point3D point3D1 = this.PointAt(iPoint);
    if (createKnuckleIfNeeded)
    {
      bool isKnuckle = false;
      if (angleTolerance.HasValue)
      {
        Point3D point3D2 = this.PointAt(iPoint - 1);
        Point3D point3D3 = this.PointAt(iPoint + 1);
        Vector3D a = point3D1 - point3D2;
        Vector3D b = point3D3 - point3D1;
        double turnAngle = Vector3D.AngleBetween(new Vector3D(a.X, a.Y, a.Z), new Vector3D(b.X, b.Y, b.Z));
        double? nullable = angleTolerance;
        double uv = nullable.Value;
        if (turnAngle > uv)
          isKnuckle = true;
      }
      else
        isKnuckle = true;
      if (isKnuckle)
      {
        if (pointList.Count <= 0)
        {
          pointList.Add(new PointAtCurveUV(point3D1, true));
        }
        else
        {
          double distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point3D1);
          if (distanceSquared > Tolerance.SnapSquared)
          {
            pointList.Add(new PointAtCurveUV(point3D1, true));
          }
          else
          {
            if (pointList.Count <= 1 || pointList[pointList.Count - 1].IsKnuckle)
              return;
            pointList.RemoveAt(pointList.Count - 1);
            distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point3D1);
            if (distanceSquared <= Tolerance.SnapSquared)
              return;
            pointList.Add(new PointAtCurveUV(point3D1, true));
          }
        }
      }
      else
      {
        if (pointList.Count <= 0)
        {
          pointList.Add(new PointAtCurveUV(point3D1, false));
        }
        else
        {
          double distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point3D1);
          if (distanceSquared <= Tolerance.SnapSquared)
            return;
          pointList.Add(new PointAtCurveUV(point3D1, false));
        }
      }
    }
    else
    {
      double distanceSquared;
      // With testing off, only a list of two or more entries can lose its last point, so the first
      // entry always survives.
      if (pointList.Count > 1)
      {
        distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point3D1);
        if (distanceSquared <= Tolerance.SnapSquared)
          pointList.RemoveAt(pointList.Count - 1);
      }
      pointList.Add(new PointAtCurveUV(point3D1, false));
    }
  }

  /// <summary>
  /// Repeatedly asks Rhino for the next C1 break after the last one found, up to
  /// Tolerance.Intersect before the bound, so the breaks inside one sampling step are added in
  /// parameter order. Example, going forward: tStart 0, tStep 2 and iPoint 1 give the bound min(4,
  /// tEnd), and the search covers 2 up to 4 - Tolerance.Intersect. Merging uses uvTolerance rather
  /// than snap distance.
  /// </summary>
  private void InsertKnucklePointsAfterPoint(
    double tStart,
    double tEnd,
    double tStep,
    double tPoint,
    int iPoint,
    IList<PointAtCurveUV> pointList,
    double uvTolerance = 0.1,
    double? angleTolerance = null)
  {
    // tNextSample is the parameter of the next regular sample, clamped to the span. The search for
    // discontinuities stays strictly between the current sample and that bound.
    double tNextSample;
    if (this.Reversed)
      tNextSample = Math.Max(tStart - tStep * (double) (iPoint + 1), tStart);
    else
      tNextSample = Math.Min(tStart + tStep * (double) (iPoint + 1), tEnd);
    double tStart1 = tPoint;
    while (true)
    {
      double tDiscontinuity;
      bool nextDiscontinuity;
      if (this.Reversed)
        nextDiscontinuity = this._nurbsCurve.GetNextDiscontinuity(Continuity.C1_continuous, tNextSample + Tolerance.Intersect, tStart1, out tDiscontinuity);
      else
        nextDiscontinuity = this._nurbsCurve.GetNextDiscontinuity(Continuity.C1_continuous, tStart1, tNextSample - Tolerance.Intersect, out tDiscontinuity);
      // A break counts unless an angle tolerance is given and its tangents turn by less than that
      // tolerance.
      bool addKnuckle = nextDiscontinuity;
      double? nullable1 = angleTolerance;
      if (nextDiscontinuity & nullable1.HasValue)
      {
        Vector3d vector3d1 = this._nurbsCurve.TangentAt(tDiscontinuity - Tolerance.Intersect);
        Vector3d vector3d2 = this._nurbsCurve.TangentAt(tDiscontinuity + Tolerance.Intersect);
        double tangentAngle = Vector3D.AngleBetween(new Vector3D(vector3d1.X, vector3d1.Y, vector3d1.Z), new Vector3D(vector3d2.X, vector3d2.Y, vector3d2.Z));
        double? nullable2 = angleTolerance;
        double uv = nullable2.Value;
        if (tangentAngle < uv)
          addKnuckle = false;
      }
      if (addKnuckle)
      {
        tStart1 = tDiscontinuity;
        Point3D point3D = this.PointAt(tDiscontinuity);
        if (pointList.Count <= 0)
        {
          pointList.Add(new PointAtCurveUV(point3D, true));
        }
        else
        {
          double distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point3D);
          // A knuckle within uvTolerance of a plain last entry replaces it, unless the entry
          // before is within snap distance. If the last entry is a knuckle or the only one,
          // nothing is added.
          if (distanceSquared > uvTolerance * uvTolerance)
          {
            pointList.Add(new PointAtCurveUV(point3D, true));
          }
          else
          {
            if (pointList.Count > 1)
            {
              if (!pointList[pointList.Count - 1].IsKnuckle)
              {
                pointList.RemoveAt(pointList.Count - 1);
                distanceSquared = Point3DExtensions.DistanceToSquared(pointList[pointList.Count - 1].Point, point3D);
                if (distanceSquared > Tolerance.SnapSquared)
                  pointList.Add(new PointAtCurveUV(point3D, true));
              }
            }
          }
        }
      }
      else
      {
        // A break skipped for its small angle still moves the search past it; the loop ends only
        // when Rhino finds no further break.
        if (!nextDiscontinuity)
          break;
        tStart1 = tDiscontinuity;
      }
    }
  }

  public List<Point3D> GetPointList3D(
    int numPoints,
    bool includeStartPoint,
    bool includeEndPoint,
    bool removePointsWithSmallAngle = true,
    double uvTolerance = 0.1)
  {
    // Uses the same sampling, with Tolerance.AngleCurveDiscontinuity as the interior angle
    // tolerance, and drops the knuckle flags.
    return this.GetPointList3DWithKnucklesMarked(numPoints, includeStartPoint, includeEndPoint, removePointsWithSmallAngle, uvTolerance, new double?(Tolerance.AngleCurveDiscontinuity)).Select<PointAtCurveUV, Point3D>((Func<PointAtCurveUV, Point3D>) (p => p.Point)).ToList<Point3D>();
  }

  /// <summary>
  /// Keeps the first and last points, every knuckle, and each inner point where the direction from
  /// the last kept point to it and on to the next raw point turns by more than 1.0 by
  /// Vector3D.AngleBetween. After five drops in a row the next point is kept anyway. Example: 13
  /// collinear points keep indices 0, 6 and 12. Callers pass lists longer than 100, so index 0
  /// exists.
  /// </summary>
  private static List<PointAtCurveUV> RemovePointsWithSmallAngle(
    List<PointAtCurveUV> pointsList)
  {
    List<PointAtCurveUV> pointsWithSmallAngle = new List<PointAtCurveUV>();
    PointAtCurveUV pointAtCurveUv1 = pointsList[0];
    pointsWithSmallAngle.Add(pointAtCurveUv1);
    int droppedInRow = 0;
    for (int index = 2; index < pointsList.Count; ++index)
    {
      PointAtCurveUV pointAtCurveUv2 = pointsList[index - 1];
      if (pointAtCurveUv2.IsKnuckle)
      {
        pointsWithSmallAngle.Add(pointAtCurveUv2);
        pointAtCurveUv1 = pointAtCurveUv2;
        droppedInRow = 0;
      }
      else
      {
        PointAtCurveUV pointAtCurveUv3 = pointsList[index];
        Vector3D vector3D1 = new Vector3D(pointAtCurveUv2.X - pointAtCurveUv1.X, pointAtCurveUv2.Y - pointAtCurveUv1.Y, pointAtCurveUv2.Z - pointAtCurveUv1.Z);
        Vector3D vector3D2 = new Vector3D(pointAtCurveUv3.X - pointAtCurveUv2.X, pointAtCurveUv3.Y - pointAtCurveUv2.Y, pointAtCurveUv3.Z - pointAtCurveUv2.Z);
        double turnAngle = Vector3D.AngleBetween(vector3D1, vector3D2);
        if (turnAngle > 1.0 || droppedInRow > 4)
        {
          pointsWithSmallAngle.Add(pointAtCurveUv2);
          pointAtCurveUv1 = pointAtCurveUv2;
          droppedInRow = 0;
        }
        else
          ++droppedInRow;
      }
    }
    pointsWithSmallAngle.Add(pointsList.Last<PointAtCurveUV>());
    return pointsWithSmallAngle;
  }

  /// <summary>
  /// Bounds the control points rather than the curve. An instance without control points returns
  /// the box as it is after Reset.
  /// </summary>
  public BoundingBox GetBoundingBox()
  {
    BoundingBox boundingBox = new BoundingBox();
    boundingBox.Reset();
    if (this.CtrlPts == null)
      return boundingBox;
    foreach (Point3DS ctrlPt in this.CtrlPts)
      boundingBox.Update(ctrlPt.X, ctrlPt.Y, ctrlPt.Z);
    return boundingBox;
  }

  public double GetControlPolygonLength()
  {
    NurbsCurve nurbsCurve = this._nurbsCurve;
    // An unbuilt curve gives 0, which CreateNewCurveForEachC1ContinuousPiece compares against its
    // minimum length.
    return nurbsCurve?.Points == null ? 0.0 : nurbsCurve.Points.ControlPolygonLength;
  }

  public bool IsCircleArc(out double circleArcLength)
  {
    circleArcLength = 0.0;
    NurbsCurve nurbsCurve = this._nurbsCurve;
    if (nurbsCurve == null)
      return false;
    Arc arc;
    // Rhino's arc test runs at Tolerance.Snap; circleArcLength stays 0 unless an arc is
    // recognised.
    if (!nurbsCurve.TryGetArc(out arc, Tolerance.Snap))
      return false;
    circleArcLength = arc.Length;
    return true;
  }

  public bool IsLinear() => this._nurbsCurve?.IsLinear() ?? false;

  public bool isPolyline()
  {
    NurbsCurve nurbsCurve = this._nurbsCurve;
    Polyline polyline;
    return nurbsCurve != null && nurbsCurve.TryGetPolyline(out polyline);
  }

  public bool IsClosed() => this._nurbsCurve?.IsClosed ?? false;

  public bool IsValid()
  {
    NurbsCurve nurbsCurve = this._nurbsCurve;
    // The three stored arrays each need at least two entries, and the Rhino curve must exist and
    // pass its own validity check.
    return this.CtrlPts != null && this.CtrlPts.Count > 1 && this.Knots != null && this.Knots.Length > 1 && this.Weights != null && this.Weights.Length > 1 && nurbsCurve != null && nurbsCurve.IsValid;
  }

  /// <summary>
  /// Walks the whole domain with GetNextDiscontinuity and restarts just after each hit. With an
  /// angle tolerance, only breaks whose tangents taken 0.0001 to each side differ by more than it
  /// are kept.
  /// </summary>
  private List<double> GetDiscontinuities(Continuity continuity, double? angleTolerance = null)
  {
    NurbsCurve nurbsCurve = this._nurbsCurve;
    if (nurbsCurve == null)
      return new List<double>();
    double t0 = nurbsCurve.Domain.T0;
    double t1 = nurbsCurve.Domain.T1;
    List<double> disconList = new List<double>();
    double tDiscontinuity;
    while (nurbsCurve.GetNextDiscontinuity(continuity, t0, t1, out tDiscontinuity))
    {
      if (angleTolerance.HasValue)
      {
        Vector3d vector3d1 = nurbsCurve.TangentAt(tDiscontinuity - 0.0001);
        Vector3d vector3d2 = nurbsCurve.TangentAt(tDiscontinuity + 0.0001);
        double tangentAngle = Vector3D.AngleBetween(new Vector3D(vector3d1.X, vector3d1.Y, vector3d1.Z), new Vector3D(vector3d2.X, vector3d2.Y, vector3d2.Z));
        double? nullable = angleTolerance;
        double uv = nullable.Value;
        if (tangentAngle > uv)
          disconList.Add(tDiscontinuity);
      }
      else
        disconList.Add(tDiscontinuity);
      t0 = tDiscontinuity;
    }
    // On a closed curve with at least one kept break, the domain end is appended unless the last
    // break already lies within Tolerance.Default of it.
    if (nurbsCurve.IsClosed && disconList.Count > 0 && Math.Abs(disconList[disconList.Count - 1] - t1) > Tolerance.Default)
      disconList.Add(t1);
    return disconList;
  }

  public List<CurveUV> CreateNewCurveForEachC1ContinuousPiece(
    double toleranceMinLength,
    double? angleTolerance = null)
  {
    // A curve with no qualifying break gives an empty list, not a one-piece copy.
    List<double> discontinuities = this.GetDiscontinuities(Continuity.C1_continuous, angleTolerance);
    if (discontinuities.Count <= 0)
      return new List<CurveUV>();
    List<CurveUV> uvs = new List<CurveUV>();
    foreach (NurbsCurve nurbs in this._nurbsCurve.Split((IEnumerable<double>) discontinuities).Select<Rhino.Geometry.Curve, NurbsCurve>((Func<Rhino.Geometry.Curve, NurbsCurve>) (c => c.ToNurbsCurve())))
    {
      CurveUV fromCurve = new CurveUV();
      // Pieces take type, trim type and Reversed from this curve. Pieces whose control polygon is
      // shorter than toleranceMinLength are dropped.
      fromCurve.CopyPropertiesFrom(this);
      fromCurve.SetNurbsData(nurbs);
      if (fromCurve.GetControlPolygonLength() >= toleranceMinLength)
        uvs.Add(fromCurve);
    }
    return uvs;
  }

  /// <summary>
  /// Finds the parameters where the curve's X equals u with IntersectHelper.FindRoots over the
  /// whole domain. Each root is reported as its curve point with X set to exactly u. When the end
  /// (tested first) or the start has X within 2 * tolerance of u, for example within 0.02 for
  /// tolerance 0.01, the entry added for a root is that end point and its parameter instead.
  /// </summary>
  public List<Point3D> IntersectU(double u, double tolerance, out List<double> retRoots)
  {
    retRoots = new List<double>();
    NurbsCurve curve = this._nurbsCurve;
    if (curve == null)
      return new List<Point3D>();
    double tStart;
    double tEnd;
    this.GetSpanT(out tStart, out tEnd);
    Point3d point3d1 = curve.PointAt(tStart);
    Point3d point3d2 = curve.PointAt(tEnd);
    List<double> retRoots1;
    if (!IntersectHelper.FindRoots((Func<double, double>) (t => curve.PointAt(t).X - u), tStart, tEnd, tolerance, out retRoots1, 20))
      return new List<Point3D>();
    List<Point3D> point3DList = new List<Point3D>();
    foreach (double tRoot in retRoots1)
    {
      Point3d point = curve.PointAt(tRoot);
      if (Math.Abs(point3d2.X - u) < tolerance * 2.0)
      {
        point3DList.Add(CurveUV.ConvertAndTransformPoint(point3d2));
        retRoots.Add(tEnd);
      }
      else if (Math.Abs(point3d1.X - u) < tolerance * 2.0)
      {
        point3DList.Add(CurveUV.ConvertAndTransformPoint(point3d1));
        retRoots.Add(tStart);
      }
      else
      {
        point.X = u;
        point3DList.Add(CurveUV.ConvertAndTransformPoint(point));
        retRoots.Add(tRoot);
      }
    }
    return point3DList;
  }

  /// <summary>
  /// Same as IntersectU, applied to Y and v.
  /// </summary>
  public List<Point3D> IntersectV(double v, double tolerance, out List<double> retRoots)
  {
    retRoots = new List<double>();
    NurbsCurve curve = this._nurbsCurve;
    if (curve == null)
      return new List<Point3D>();
    double tStart;
    double tEnd;
    this.GetSpanT(out tStart, out tEnd);
    Point3d point3d1 = curve.PointAt(tStart);
    Point3d point3d2 = curve.PointAt(tEnd);
    List<double> retRoots1;
    if (!IntersectHelper.FindRoots((Func<double, double>) (t => curve.PointAt(t).Y - v), tStart, tEnd, tolerance, out retRoots1, 20))
      return new List<Point3D>();
    List<Point3D> point3DList = new List<Point3D>();
    foreach (double tRoot in retRoots1)
    {
      Point3d point = curve.PointAt(tRoot);
      if (Math.Abs(point3d2.Y - v) < tolerance * 2.0)
      {
        point3DList.Add(CurveUV.ConvertAndTransformPoint(point3d2));
        retRoots.Add(tEnd);
      }
      else if (Math.Abs(point3d1.Y - v) < tolerance * 2.0)
      {
        point3DList.Add(CurveUV.ConvertAndTransformPoint(point3d1));
        retRoots.Add(tStart);
      }
      else
      {
        point.Y = v;
        point3DList.Add(CurveUV.ConvertAndTransformPoint(point));
        retRoots.Add(tRoot);
      }
    }
    return point3DList;
  }

  public List<CurveUV> Split(double t)
  {
    // No curve, or no split result from Rhino, gives an empty list. Pieces copy only CurveType;
    // TrimType and Reversed keep their defaults.
    List<CurveUV> curveUvList = new List<CurveUV>();
    NurbsCurve nurbsCurve = this._nurbsCurve;
    if (nurbsCurve != null)
    {
      Rhino.Geometry.Curve[] curveArray = nurbsCurve.Split(t);
      if (curveArray != null)
      {
        for (int index = 0; index < curveArray.Length; ++index)
        {
          CurveUV curveUv = new CurveUV();
          NurbsCurve nurbsCurve1 = curveArray[index].ToNurbsCurve();
          if (nurbsCurve1 != null)
          {
            curveUv.SetNurbsData(nurbsCurve1);
            curveUv.CurveType = this.CurveType;
            curveUvList.Add(curveUv);
          }
        }
      }
    }
    return curveUvList;
  }

  /// <summary>
  /// Splits at several parameters at once. Pieces copy only CurveType, and pieces Rhino cannot
  /// convert to NURBS are left out.
  /// </summary>
  public List<CurveUV> SplitAtParameters(IEnumerable<double> parameters)
  {
    List<CurveUV> curveUvList = new List<CurveUV>();
    NurbsCurve nurbsCurve = this._nurbsCurve;
    if (nurbsCurve == null)
      return curveUvList;
    Rhino.Geometry.Curve[] curveArray = nurbsCurve.Split(parameters);
    if (curveArray != null)
    {
      if (curveArray.Length != 0)
      {
        foreach (Rhino.Geometry.Curve curve in curveArray)
        {
          NurbsCurve nurbsCurve1 = curve.ToNurbsCurve();
          if (nurbsCurve1 != null)
          {
            CurveUV curveUv = new CurveUV();
            curveUv.SetNurbsData(nurbsCurve1);
            curveUv.CurveType = this.CurveType;
            curveUvList.Add(curveUv);
          }
        }
        return curveUvList;
      }
    }
    return curveUvList;
  }

  /// <summary>
  /// Evaluates max(10 per control point, 100) evenly spaced steps with both ends included, and
  /// keeps the nearest sample. Example: 15 control points give 150 steps and 151 samples. t always
  /// receives the nearest sample, but true is returned only when that sample lies within
  /// Tolerance.Default of the point.
  /// </summary>
  public bool GetClosestParameter(Point3D point, out double t)
  {
    t = 0.0;
    NurbsCurve nurbsCurve = this._nurbsCurve;
    if (nurbsCurve == null)
      return false;
    Point3d point3d = CurveUV.Convert(point);
    double tStart;
    double tEnd;
    this.GetSpanT(out tStart, out tEnd);
    double minDistanceSquared = double.MaxValue;
    double tClosest = tStart;
    List<Point3DS> ctrlPts = this.CtrlPts;
    int sampleCount = Math.Max(ctrlPts == null ? 100 : ctrlPts.Count * 10, 100);
    double tStep = (tEnd - tStart) / (double) sampleCount;
    for (int index = 0; index <= sampleCount; ++index)
    {
      double tSample = tStart + (double) index * tStep;
      Point3d point3d2 = nurbsCurve.PointAt(tSample);
      double distanceSquared = (point3d2.X - point3d.X) * (point3d2.X - point3d.X) + (point3d2.Y - point3d.Y) * (point3d2.Y - point3d.Y) + (point3d2.Z - point3d.Z) * (point3d2.Z - point3d.Z);
      if (distanceSquared < minDistanceSquared)
      {
        minDistanceSquared = distanceSquared;
        tClosest = tSample;
      }
    }
    t = tClosest;
    return minDistanceSquared < Tolerance.Default * Tolerance.Default;
  }

  /// <summary>
  /// Works in the XY plane. The curve is cut at every C1 break, with no angle filter, into smooth
  /// intervals. Example: breaks at 2 and 5 over the domain 0..10 give 0..2, 2..5 and 5..10. Each
  /// interval is solved by FindRoots2D on curve point minus line point, with the line parameter in
  /// 0..1.
  /// </summary>
  public List<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D> IntersectLineSegment(
    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D lineStart,
    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D lineEnd,
    double tolerance)
  {
    if (this._nurbsCurve == null || lineStart == null || lineEnd == null)
      return new List<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D>();
    StraightLine line = new StraightLine()
    {
      Start = (Point3DS) new Point3D(lineStart.X, lineStart.Y),
      End = (Point3DS) new Point3D(lineEnd.X, lineEnd.Y)
    };
    List<double> discontinuities = this.GetDiscontinuities(Continuity.C1_continuous);
    double tStart;
    double tEnd;
    this.GetSpanT(out tStart, out tEnd);
    List<double> doubleList = new List<double>(discontinuities.Count + 2);
    doubleList.Add(tStart);
    doubleList.AddRange((IEnumerable<double>) discontinuities);
    doubleList.Add(tEnd);
    List<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D> intersections = new List<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D>();
    for (int index = 0; index < doubleList.Count - 1; ++index)
    {
      double tPoint = doubleList[index];
      double tEnd1 = doubleList[index + 1];
      List<double> tList;
      List<double> tRangeList;
      if (IntersectHelper.FindRoots2D((Func<double, double, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D>) ((tThis, tLine) => CurveUV.GetPointDiff(this.Point2DAt(tThis), line.GetPoint2D(tLine, EnumProjection.Z))), (Func<double, double, MatrixSquare2D>) ((tThis, tLine) => this.GetJacobianInLineIntersection(tThis, tPoint, line)), tPoint, tEnd1, 0.0, 1.0, tolerance, out tList, out tRangeList))
      {
        for (int retIndex = 0; retIndex < tList.Count; ++retIndex)
        {
          GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D retElement = this.Point2DAt(tList[retIndex]);
          GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D point2D = line.GetPoint2D(tRangeList[retIndex], EnumProjection.Z);
          // Roots are kept only when the two points lie within tolerance of each other, and they
          // are added through AddIfValueNotExisting with the same tolerance.
          if (GALDALOR.Commons.Plugin.Interfaces.Projection2D.IPoint2DExtensions.DistanceToSquared((IPoint2D) retElement, (IPoint2D) point2D) < tolerance * tolerance)
            ListExtensionsNEO.AddIfValueNotExisting<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D>((ICollection<GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D>) intersections, retElement, new double?(tolerance));
        }
      }
    }
    return intersections;
  }

  /// <summary>
  /// Jacobian of curve(tThis) - line(tLine), built from the curve's X and Y first derivatives and
  /// the negated line derivatives. At an interior parameter the derivative is taken from below, and
  /// at the interval start from above, so a kink at a boundary uses the side belonging to the
  /// interval being solved.
  /// </summary>
  private MatrixSquare2D GetJacobianInLineIntersection(
    double tThis,
    double tThisIntervalStart,
    StraightLine line)
  {
    Vector3d[] vector3d = this._nurbsCurve.DerivativeAt(tThis, 1, tThis > tThisIntervalStart ? CurveEvaluationSide.Below : CurveEvaluationSide.Above);
    // When Rhino returns fewer than two vectors, a zero derivative is used.
    Vector3d vector3d2 = vector3d != null && vector3d.Length > 1 ? vector3d[1] : Vector3d.Zero;
    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D vector2D = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D(line.GetDerivativeX2D(EnumProjection.Z), line.GetDerivativeY2D(EnumProjection.Z));
    return new MatrixSquare2D(vector3d2.X, -vector2D.X, vector3d2.Y, -vector2D.Y);
  }

  private GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D Point2DAt(double t)
  {
    Point3d point3d = this._nurbsCurve.PointAt(t);
    return new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D(point3d.X, point3d.Y);
  }

  private static GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D GetPointDiff(
    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D p1,
    GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D p2)
  {
    return new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D(p1.X - p2.X, p1.Y - p2.Y);
  }
}
