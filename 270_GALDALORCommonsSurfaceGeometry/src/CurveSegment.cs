/*
 * Builds and queries the 3D spline for one piece of a curve between two of its defining points.
 * Create gathers the owning curve's points from StartIndex to EndIndex and picks end tangents, and
 * whether the piece is a circle or ellipse arc, from the end points' angle codes. It then builds
 * Spline3D and, when that spline is valid, caches each defining point with its spline parameter
 * and writes the spline's end tangents back to StartPoint and EndPoint. Sampling, trimming, point
 * reduction, nearest-point and intersection methods then read that spline and cache, with
 * parameters t running from 0 to Spline3D.Length. Curve, StartIndex and EndIndex must be set, and
 * Create or CopyFrom must have produced a spline, before most members are used, because many of
 * them dereference both without checks.
 */
using System.Data;
using System.Resources;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometryJson;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// One span of an owning Curve. StartPoint and EndPoint are CurvePoint objects whose direction
    /// and angle-code fields are written by Create, OnSplineValid and TrimSegment, so anything else
    /// holding those objects sees the change.
    /// </summary>
    [Serializable]
    public class CurveSegment
    {
        /// <summary>
        /// Number of curve points the spline was built from, EndIndex - StartIndex + 1; indices
        /// 3..6 give 4. It stays -1 until Create or CopyFrom sets it. IsSegmentStraight,
        /// HasRounding and GetPointList2D treat a value of 2 (or, in GetPointList2D, at most 2) as
        /// a simple two-point segment.
        /// </summary>
        private int _nPoints = -1;

        /// <summary>
        /// Cache of (spline parameter, curve point) pairs in parameter order, refreshed by
        /// OnSplineValid and CopyFrom. The point-matching methods read it instead of evaluating the
        /// spline. It is empty until a valid spline has been built, and it stays empty for
        /// projection segments.
        /// </summary>
        internal List<Tuple<double, CurvePoint>> CurvePointsOnSegment { get; private set; } =
            new List<Tuple<double, CurvePoint>>();

        /// <summary>
        /// Marked NonSerialized, so after deserialization it is null until Create runs or the
        /// property is assigned; methods that call through it without a null check throw until
        /// then.
        /// </summary>
        [NonSerialized] private Spline3D _spline3D;

        //CurvePoints that define this segment
        public CurvePoint StartPoint;
        public CurvePoint EndPoint;
        /// <summary>
        /// Inclusive bounds into Curve.CurvePoints. Spline knot k is paired with curve point
        /// StartIndex + k, so StartIndex 3 and EndIndex 6 use knots 0 to 3 and points 3 to 6.
        /// </summary>
        public int StartIndex;
        public int EndIndex;
        /// <summary>
        /// Back reference to the owning curve, used for projection, for point lists and to test
        /// membership in Segments or ProjectionSegments. It is not serialized.
        /// </summary>
        [NonSerialized] public Curve Curve;
        /// <summary>
        /// Passed unchanged to every Spline3D.Create call made by this segment, including the trial
        /// splines built while reducing points.
        /// </summary>
        public EnumSplineType SplineType;
        /// <summary>
        /// Set by Create to a circle or ellipse arc type when the end conditions allow it, and to
        /// Undefined otherwise; Undefined makes the spline a plain interpolation. HasRounding and
        /// IsSegmentBasedOnRoundKnuckle read it back.
        /// </summary>
        public EnumEllipseType EllipseType;

        /// <summary>
        /// Copies only the curve points from the cache, dropping their parameters; the result is a
        /// new list in parameter order.
        /// </summary>
        public List<CurvePoint> GetPointsOnSegment()
        {
            return CurvePointsOnSegment.Select(p => p.Item2).ToList();
        }

        /// <summary>
        /// Reports the cached count, which is 0 until a valid spline has been built.
        /// </summary>
        public int GetCurvePointCount()
        {
            return CurvePointsOnSegment.Count;
        }

        /// <summary>
        /// Assigning a new spline does not refresh CurvePointsOnSegment or _nPoints; callers such
        /// as TryReduceCurvePoints rely on that and rebuild the cache themselves if needed.
        /// </summary>
        public Spline3D Spline3D
        {
            get => _spline3D;
            set => _spline3D = value;
        }

        /// <summary>
        /// Spline length doubles as the end parameter, since t runs from 0 to Spline3D.Length; it
        /// is 0 when no spline exists.
        /// </summary>
        internal double TLength => Spline3D?.Length ?? 0d;
        /// <summary>
        /// Stays null unless assigned; CopySegmentUV creates a new instance only when the source
        /// segment has one.
        /// </summary>
        public SegmentUV SegmentUV { get; set; } = null;

        /// <summary>
        /// Returns false when Curve is null, because the lifted comparison null == 0 is false;
        /// otherwise the segment's position is looked up in Curve.Segments.
        /// </summary>
        private bool IsFirstSegmentOnCurve()
        {
            return Curve?.Segments.IndexOf(this) == 0;
        }
        /// <summary>
        /// A segment that is not in Curve.Segments gets index -1, which only matches Count - 1 when
        /// the list is empty, and that cannot happen because the segment would have to be in it.
        /// </summary>
        private bool IsLastSegmentOnCurve()
        {
            return Curve != null && Curve.Segments.IndexOf(this) == Curve.Segments.Count - 1;
        }
        /// <summary>
        /// Needs both _spline3D and Curve to be set; the spline point is moved onto the curve's
        /// projection plane, so the result can differ from the raw spline point when the curve is
        /// projected.
        /// </summary>
        public Point3D GetPointProjected(double tValue)
        {
            Point3D p = _spline3D.GetPoint3D(tValue);
            p = Curve.ProjectPoint(p, EnumProjectToPlane.ProjectionPlane); //makes sure on projection plane

            return p;
        }
        /// <summary>
        /// Builds the spline from curvePoints[StartIndex..EndIndex]. First it chooses end tangents
        /// from the angle codes, then it tries the two-point special cases (round arcs and Hermite
        /// arcs in an axis plane), then it creates the spline, optionally rescales direction-only
        /// tangents and rebuilds. It finishes by refreshing the cache when the spline is valid. It
        /// can change EllipseType and the angle codes of StartPoint and EndPoint.
        /// </summary>
        public void Create(List<CurvePoint> curvePoints, EnumProjection curvePlane)
        {
            //check if segment is strait
            Vector3DS startPointNrml = curvePoints[0].SurfaceNormalOut;
            // Reads the outgoing normal of the list's first entry, not of StartIndex. When that
            // normal is longer than the snap tolerance, normals are gathered for every point;
            // otherwise normalList stays empty and the spline is built without normals.
            var isStraight = startPointNrml.LengthSquared > Tolerance.SnapSquared;

            //Create spline in 3D
            _spline3D = new Spline3D{Projection = curvePlane};
            // Count of defining points, inclusive; for example StartIndex 4 and EndIndex 5 give 2,
            // which makes the two-point branches below eligible.
            _nPoints = EndIndex - StartIndex + 1;
            var pointList = new List<Point3D>(_nPoints);
            var normalList = new List<Vector3D>(_nPoints);
            // One Point3D per defining point, in curve order, so spline knot k matches curve point
            // StartIndex + k.
            for (var i = StartIndex; i <= EndIndex; ++i)
            {
                var addItem = curvePoints[i];
                var point = new Point3D(addItem.X, addItem.Y, addItem.Z);
                pointList.Add(point);
                // The first point contributes its outgoing normal and every later point its
                // incoming normal, giving exactly one normal per point whenever normals are
                // collected.
                if (isStraight && i == StartIndex)
                {
                    normalList.Add(addItem.SurfaceNormalOut);
                }
                else if (isStraight && i != StartIndex)
                {
                    normalList.Add(addItem.SurfaceNormalIn);
                }
            }

            // These flags record whether an end tangent came from the looser angle codes with a
            // usable length; the Hermite branch uses them to decide which missing end tangent to
            // derive.
            bool wasHermiteStartFound = false;
            bool wasHermiteEndFound = false;

            // vectorStart is a full tangent handed to the spline as is, while vectorStartFDef
            // carries only a direction whose length is fixed after the first build.
            Vector3DS? vectorStart = null;
            Vector3DS? vectorStartFDef = null;
            // VectorDirectionGiven supplies only a direction and VectorGiven a full vector, and
            // neither sets the flag. The remaining codes, or any side code other than KnuckleLine,
            // use DirectionOut only if it is long enough.
            if (StartPoint.AngleOutCode == EnumAngleCode.VectorDirectionGiven)
            {
                vectorStartFDef = StartPoint.DirectionOut;
            }
            else if (StartPoint.AngleOutCode == EnumAngleCode.VectorGiven)
            {
                vectorStart = StartPoint.DirectionOut;
            }
            else if (StartPoint.AngleOutCode == EnumAngleCode.Free || StartPoint.AngleOutCode == EnumAngleCode.Fixed ||
                     StartPoint.SideTangentAxis != EnumProjection.Undefined || StartPoint.AngleOutCode == EnumAngleCode.TangentFunction ||
                    StartPoint.AngleOutCode == EnumAngleCode.RoundFixed ||
                    (StartPoint.SideCode != EnumSideCode.Undefined && StartPoint.SideCode != EnumSideCode.KnuckleLine))
            {
                // A squared length above 0.01 means the vector is longer than 0.1; shorter vectors
                // are ignored and leave this end free.
                if (StartPoint.DirectionOut.LengthSquared > 0.01)
                {
                    vectorStart = StartPoint.DirectionOut;
                    wasHermiteStartFound = true;
                }
            }

            Vector3DS? vectorEnd = null;
            Vector3DS? vectorEndFDef = null;
            // Same choice for the incoming end. The following test is a separate if rather than an
            // else, and it also lists VectorGiven, so a VectorGiven end longer than 0.1 also sets
            // wasHermiteEndFound.
            if (EndPoint.AngleInCode == EnumAngleCode.VectorDirectionGiven)
            {
                vectorEndFDef = EndPoint.DirectionIn;
            }
            else if (EndPoint.AngleInCode == EnumAngleCode.VectorGiven)
            {
                vectorEnd = EndPoint.DirectionIn;
            }

            // This condition is checked after the two cases above regardless of their outcome, so
            // a point can end up with both vectorEndFDef and vectorEnd set.
            if (EndPoint.AngleInCode == EnumAngleCode.Free || EndPoint.AngleInCode == EnumAngleCode.Fixed ||
                EndPoint.SideTangentAxis != EnumProjection.Undefined || EndPoint.AngleInCode == EnumAngleCode.TangentFunction ||
                EndPoint.AngleInCode == EnumAngleCode.RoundFixed || EndPoint.AngleInCode == EnumAngleCode.VectorGiven ||
                (EndPoint.SideCode != EnumSideCode.Undefined && EndPoint.SideCode != EnumSideCode.KnuckleLine))
            {
                if (EndPoint.DirectionIn.LengthSquared > 0.01)
                {
                    vectorEnd = EndPoint.DirectionIn;
                    wasHermiteEndFound = true;
                }
            }

            // A two-point segment with RoundFixed at both ends becomes a circular arc in the plane
            // named by curvePlane (XY/YX, XZ/ZX or ZY/YZ). Any other plane leaves EllipseType at
            // its current value.
            if (_nPoints == 2 && StartPoint.AngleOutCode == EnumAngleCode.RoundFixed &&
                EndPoint.AngleInCode == EnumAngleCode.RoundFixed)
            {
                if (curvePlane == EnumProjection.XY || curvePlane == EnumProjection.YX)
                {
                    EllipseType = EnumEllipseType.CircleArcXY;
                }
                else if (curvePlane == EnumProjection.XZ || curvePlane == EnumProjection.ZX)
                {
                    EllipseType = EnumEllipseType.CircleArcXZ;
                }
                else if (curvePlane == EnumProjection.ZY || curvePlane == EnumProjection.YZ)
                {
                    EllipseType = EnumEllipseType.CircleArcYZ;
                }

                // The arc is only built when a centre is known or can be derived. On success the
                // method returns here, skipping the direction rescaling below; without a centre
                // EllipseType is reset and the general path builds a plain spline.
                if (EllipseType != EnumEllipseType.Undefined)
                {
                    // May compute the centre from the two end points and the round radius and
                    // store it on both end points as a side effect.
                    if (IsRoundCentreDefined(curvePlane))
                    {
                        // RoundCentre is set at this point whenever IsRoundCentreDefined returned
                        // true, because that method either found it already present or assigned
                        // it.
                        if (StartPoint.RoundCentre != null)
                        {
                            _spline3D.Create(pointList, normalList, vectorStart, vectorEnd, SplineType,
                                StartPoint.RoundRadius, (Point3D)StartPoint.RoundCentre, EllipseType);
                            if (_spline3D.BValid)
                            {
                                OnSplineValid();
                            }

                            // The round-arc spline keeps its radius and centre; the
                            // vectorStartFDef/vectorEndFDef rescaling and the second Create below
                            // never run for it.
                            return;
                        }
                    }

                    // Falls through with Undefined so the final Create builds an ordinary spline
                    // between the two points.
                    EllipseType = EnumEllipseType.Undefined;
                }
            }
            else if (_nPoints == 2 && Curve.SplineType == EnumSplineType.Hermite)
            {
                // Arc detection for Hermite curves applies only when the curve is projected along
                // a single axis (X, Y or Z); other projection planes skip straight to the general
                // Create.
                if (Curve.ProjectionPlane == EnumProjection.X || Curve.ProjectionPlane == EnumProjection.Y ||
                    Curve.ProjectionPlane == EnumProjection.Z)
                {
                    // Only the start tangent is known: the segment is tried as a circle arc, and
                    // the end tangent is derived from the start tangent and the chord so that both
                    // ends mirror each other.
                    if (wasHermiteStartFound && !wasHermiteEndFound)
                    {
                        if (curvePlane == EnumProjection.XY || curvePlane == EnumProjection.YX)
                        {
                            EllipseType = EnumEllipseType.CircleArcXY;
                        }
                        else if (curvePlane == EnumProjection.XZ || curvePlane == EnumProjection.ZX)
                        {
                            EllipseType = EnumEllipseType.CircleArcXZ;
                        }
                        else if (curvePlane == EnumProjection.ZY || curvePlane == EnumProjection.YZ)
                        {
                            EllipseType = EnumEllipseType.CircleArcYZ;
                        }

                        // The chord from first to second point; every arc test in this branch
                        // measures tangents against it.
                        var between = pointList[1] - pointList[0];
                        // A start tangent nearly parallel to the chord means the two points lie
                        // almost on a straight line, so an arc is dropped, but the end tangent is
                        // still derived below.
                        if (Vector3D.AngleBetween(between, StartPoint.DirectionOut) < Tolerance.MinAngleGrad)
                        {
                            EllipseType = EnumEllipseType.Undefined;
                        }

                        // The helper projects the start direction and chord into curvePlane; its
                        // return value and the projectedStart output together define the end
                        // tangent, and infiniteVector reports when no finite result exists.
                        var tangent = (Vector3DS)Vector3DHelper.ProjectVector2D(StartPoint.DirectionOut, between, curvePlane,
                            out Vector3DS projectedStart, out var infiniteVector);
                        // An infinite result cancels the arc; otherwise the end point is marked
                        // ForceSymmetric, which changes the shared EndPoint for later use.
                        if (infiniteVector == true)
                        {
                            EllipseType = EnumEllipseType.Undefined;
                        }
                        else
                        {
                            // Changing this angle code modifies the CurvePoint object owned by the
                            // curve, not a copy, so it persists after Create returns.
                            EndPoint.AngleInCode = EnumAngleCode.ForceSymmetric;
                        }

                        // The derived end tangent is assigned even when the arc was cancelled
                        // above, so the spline still gets a Hermite condition at this end.
                        vectorEnd = (Vector3DS)(tangent - projectedStart);
                    }
                    else if (!(wasHermiteStartFound) && wasHermiteEndFound)
                    {
                        // Mirror of the previous case: only the end tangent is known, so the start
                        // tangent is derived from it and StartPoint may be marked ForceSymmetric.
                        if (curvePlane == EnumProjection.XY || curvePlane == EnumProjection.YX)
                        {
                            EllipseType = EnumEllipseType.CircleArcXY;
                        }
                        else if (curvePlane == EnumProjection.XZ || curvePlane == EnumProjection.ZX)
                        {
                            EllipseType = EnumEllipseType.CircleArcXZ;
                        }
                        else if (curvePlane == EnumProjection.ZY || curvePlane == EnumProjection.YZ)
                        {
                            EllipseType = EnumEllipseType.CircleArcYZ;
                        }

                        var between = pointList[1] - pointList[0];
                        if (Vector3D.AngleBetween(between, EndPoint.DirectionIn) < Tolerance.MinAngleGrad)
                        {
                            EllipseType = EnumEllipseType.Undefined;
                        }

                        var tangent = (Vector3DS)Vector3DHelper.ProjectVector2D(EndPoint.DirectionIn, between, curvePlane,
                            out Vector3DS projectedEnd, out var infiniteVectorEnd);
                        if (infiniteVectorEnd == true)
                        {
                            EllipseType = EnumEllipseType.Undefined;
                        }
                        else
                        {
                            StartPoint.AngleOutCode = EnumAngleCode.ForceSymmetric;
                        }

                        // The derived start tangent is used whether or not the arc survived the
                        // checks above.
                        vectorStart = (Vector3DS)(tangent - projectedEnd);
                    }
                    else if (wasHermiteStartFound)
                    {
                        // Here both flags are true, so vectorStart and vectorEnd both hold values
                        // and .Value below is always available.
                        var p1 = pointList[0];
                        var p2 = pointList[1];

                        // Symmetric tangents make the segment a circle arc; otherwise, tangents at
                        // right angles (within Tolerance.Intersect of 90) let CheckEllipseArc
                        // decide on an ellipse arc.
                        if (IsSegmentSymmetric(p1, p2, vectorStart, vectorEnd,
                                curvePlane)) //makes the segment an ellipse arc
                        {
                            if (curvePlane == EnumProjection.XY || curvePlane == EnumProjection.YX)
                            {
                                EllipseType = EnumEllipseType.CircleArcXY;
                            }
                            else if (curvePlane == EnumProjection.XZ || curvePlane == EnumProjection.ZX)
                            {
                                EllipseType = EnumEllipseType.CircleArcXZ;
                            }
                            else if (curvePlane == EnumProjection.ZY || curvePlane == EnumProjection.YZ)
                            {
                                EllipseType = EnumEllipseType.CircleArcYZ;
                            }
                        }
                        else if (wasHermiteStartFound && Math.Abs(Vector3D.AngleBetween(vectorStart.Value, vectorEnd.Value) - 90) < Tolerance.Intersect)
                        {
                            //points are not symmetric but angle between startVect and endVec is 90 deg, inspect the points and ev. change direction of endPoint so that segment is ellipse
                            CheckEllipseArc(vectorStart.Value, vectorEnd.Value, pointList[0], pointList[1], curvePlane);
                        }
                    }
                }
            }

            // First build, also used when no arc case applied; EllipseType is whatever the
            // branches above left in it.
            _spline3D.Create(pointList, normalList, vectorStart, vectorEnd, SplineType, EllipseType);
            // A direction-only start tangent is normalized (unless near zero) and given the length
            // of the first spline's direction vector at t = 0, so its magnitude matches the curve
            // the points produce.
            if (vectorStartFDef != null)
            {
                var directionStart = vectorStartFDef.Value;
                if (directionStart.LengthSquared > Tolerance.SnapSquared)
                {
                    directionStart.Normalize();
                }

                // This reads the spline just built, which is why the first Create must precede the
                // rescaling.
                var tan = Spline3D.GetDirectionVector(0);
                var length = tan.Length;
                vectorStart = directionStart * length;
            }

            if (vectorEndFDef != null)
            {
                var directionEnd = vectorEndFDef.Value;
                if (directionEnd.LengthSquared > Tolerance.SnapSquared)
                {
                    directionEnd.Normalize();
                }

                var tan = Spline3D.GetDirectionVector(Spline3D.Length);
                var length = tan.Length;
                vectorEnd = directionEnd * length;
            }

            // The spline is rebuilt only when a direction-only tangent was rescaled; otherwise the
            // first build is kept.
            if (vectorStartFDef != null || vectorEndFDef != null)
            {
                _spline3D.Create(pointList, normalList, vectorStart, vectorEnd, SplineType, EllipseType);
            }

            // An invalid spline leaves the cache and the end-point directions unchanged from
            // before this call.
            if (_spline3D.BValid)
            {
                OnSplineValid();
            }
        }

        /// <summary>
        /// Returns true at once when StartPoint already has a centre, without checking EndPoint.
        /// Otherwise it asks the Round helper for the circle through both end points with
        /// StartPoint's radius in the plane given by curvePlane.
        /// </summary>
        private bool IsRoundCentreDefined(EnumProjection curvePlane)
        {
            if (StartPoint.RoundCentre == null)
            {
                // Translates the curve plane into the location value the circle solver expects.
                var rdLoc = SProjectionHelper.GetLocationFromCurvePlane(curvePlane);
                var found = Round.FindCircleCentreGivenTwoPointsAndRadius(StartPoint.Point3D, EndPoint.Point3D, StartPoint.RoundRadius, rdLoc, out Point3DS p1, out Point3DS p2);
                if (found)
                {
                    // The solver yields two candidate centres; the first is stored on both end
                    // points and the second is discarded.
                    StartPoint.RoundCentre = p1;
                    EndPoint.RoundCentre = p1;
                }

                return found;
            }

            // Centre already present, so nothing is computed or changed.
            return true;
        }

        /// <summary>
        /// Runs after every successful build. It caches the defining points with their parameters
        /// over the whole spline and writes the spline's end tangents into StartPoint.DirectionOut
        /// and EndPoint.DirectionIn.
        /// </summary>
        private void OnSplineValid()
        {
            // Uses the full range 0..Length, so every defining point is cached; for projection
            // segments the call returns an empty list.
            CurvePointsOnSegment = GetCurvePointsOnSegment(0, Spline3D.Length);
            // When the spline lies in the curve's own plane, the segment's GetDirectionVector is
            // used, which can project the tangent and returns it unnormalized; otherwise the raw
            // spline tangents are stored.
            if (Spline3D.Projection == Curve.CurvePlane)
            {
                StartPoint.DirectionOut = GetDirectionVector(0);
                EndPoint.DirectionIn = GetDirectionVector(Spline3D.Length);
            }
            else
            {
                StartPoint.DirectionOut = Spline3D.GetDirectionVector(0);
                EndPoint.DirectionIn = Spline3D.GetDirectionVector(Spline3D.Length);
            }
        }


        /// <summary>
        /// Decides between an ellipse arc and no arc for a two-point segment with perpendicular end
        /// tangents. startVec and endVec are struct copies, so zeroing their components does not
        /// affect the caller.
        /// </summary>
        private void CheckEllipseArc(Vector3DS startVec, Vector3DS endVec, Point3D pStart, Point3D pEnd, EnumProjection curvePlane)
        {
            if (curvePlane == EnumProjection.XY || curvePlane == EnumProjection.YX)
            {
                // Drops the out-of-plane component of both tangents and the chord so all three dot
                // products are measured within the XY plane.
                startVec.Z = 0;
                endVec.Z = 0;
                Vector3DS vecBetweenPoints = pEnd - pStart;
                vecBetweenPoints.Z = 0;
                // Both tangents must point forward along the chord and be perpendicular within
                // Tolerance.Snap1D. For start (1,0,0), end (0,1,0) and chord (1,1,0), the dots are
                // 1, 1 and 0, giving EllipseArcXY.
                double dotProd1 = Vector3D.DotProduct(vecBetweenPoints, startVec);
                double dotProd2 = Vector3D.DotProduct(vecBetweenPoints, endVec);
                double dotProdVect = Vector3D.DotProduct(endVec, startVec);
                // The dot products are not normalized, so the perpendicularity tolerance is
                // absolute and scales with the tangent lengths.
                if (dotProd1 > 0 && dotProd2 > 0 && Math.Abs(dotProdVect) < Tolerance.Snap1D)
                {
                    EllipseType = EnumEllipseType.EllipseArcXY;
                }
                else
                {
                    EllipseType = EnumEllipseType.Undefined;
                }
            }
            else if (curvePlane == EnumProjection.XZ || curvePlane == EnumProjection.ZX)
            {
                // The same test in the XZ plane, ignoring Y.
                startVec.Y = 0;
                endVec.Y = 0;
                Vector3DS vecBetweenPoints = pEnd - pStart;
                vecBetweenPoints.Y = 0;
                var dotProd1 = Vector3D.DotProduct(vecBetweenPoints, startVec);
                var dotProd2 = Vector3D.DotProduct(vecBetweenPoints, endVec);
                var dotProdVect = Vector3D.DotProduct(endVec, startVec);
                if (dotProd1 > 0 && dotProd2 > 0 && Math.Abs(dotProdVect) < Tolerance.Snap1D)
                {
                    EllipseType = EnumEllipseType.EllipseArcXZ;
                }
                else
                {
                    EllipseType = EnumEllipseType.Undefined;
                }
            }
            else if (curvePlane == EnumProjection.ZY || curvePlane == EnumProjection.YZ)
            {
                // The same test in the YZ plane, ignoring X. A plane outside these three pairs
                // leaves EllipseType unchanged.
                startVec.X = 0;
                endVec.X = 0;
                Vector3DS vecBetweenPoints = pEnd - pStart;
                vecBetweenPoints.X = 0;
                double dotProd1 = Vector3D.DotProduct(vecBetweenPoints, startVec);
                double dotProd2 = Vector3D.DotProduct(vecBetweenPoints, endVec);
                double dotProdVect = Vector3D.DotProduct(endVec, startVec);
                if (dotProd1 > 0 && dotProd2 > 0 && Math.Abs(dotProdVect) < Tolerance.Snap1D)
                {
                    EllipseType = EnumEllipseType.EllipseArcYZ;
                }
                else
                {
                    EllipseType = EnumEllipseType.Undefined;
                }
            }
        }


        /// <summary>
        /// Treats a two-point segment as a symmetric (circle-like) arc when the sum of the two
        /// tangents is parallel to the chord in the given plane. For chord (2,0), start (1,1) and
        /// end (1,-1), the sum (2,0) lies along the chord, so the result is true.
        /// </summary>
        private static bool IsSegmentSymmetric(Point3D pStart, Point3D pEnd, Vector3D? vStart, Vector3D? vEnd,
            EnumProjection plane)
        {
            Vector3D distThis = pEnd - pStart;

            // Either tangent missing means no arc can be inferred.
            if (vStart == null || vEnd == null)
            {
                return false;
            }
            // A start tangent almost along the chord indicates a straight piece, which must not
            // become an arc.
            if (Vector3DHelper.AngleBetween((Vector3DS)distThis, (Vector3DS)vStart.Value, plane) < Tolerance.MinAngleGrad)
            {
                return false;
            }

            // This uses Tolerance.Snap as the angle limit, while the straightness test above uses
            // MinAngleGrad.
            if (Vector3DHelper.AngleBetween((Vector3DS)(vStart.Value + vEnd.Value), (Vector3DS)distThis, plane) < Tolerance.Snap)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether this segment and another coincide over parameter ranges. Both points of
        /// this range are first tested on the other segment; failing that, both points of the other
        /// range are tested on this one. Matches are confirmed by comparing tangent directions at
        /// both ends.
        /// </summary>
        public bool IsEqualToOnInterval(CurveSegment segment, double t1Start, double t1End, double t2Start, double t2End)
        {
             /* case1
              *              t1End
              *                   1_______________________
              *                |                           |
              *                |                           |
              *                |                           |
              *   t1Start      |                           |
              *   1____________2                           |
              *                |                           |
              *                |                           |
              *                |                           |
              *   t2Start      2______________             __2    t2End
              *                |              -           |
              *                |               -          |
              *                |                -         |
              *   t2End =      |                 -        |
              */


            //variant1 of case1: (same direction is essential!)
            var p1 = GetPointProjected(t1Start); //2=left
            // Interval end points are projected onto each curve's projection plane before they are
            // tested on the other segment.
            var p2 = GetPointProjected(t1End); //1 right
            var p3 = segment.GetPointProjected(t2Start);
            var p4 = segment.GetPointProjected(t2End);

            // contains out tValue from special t-function "onCurve-check" 
            if (segment.ICurvePointOnCurve(new CurvePoint(p1), out var bLeftPointOnSegment2, Tolerance.Snap)
                && segment.ICurvePointOnCurve(new CurvePoint(p2), out var bReftPointOnSegment2, Tolerance.Snap))
            {
                // The two out values are parameters on the other segment, so this call pairs this
                // segment's t1Start/t1End with the other segment's matching parameters.
                return IsEqualToOnIntervalBasedOnStartAndEndVectors(segment, t1Start, t1End, bLeftPointOnSegment2,
                    bReftPointOnSegment2, p1, p2);
            }


            /* case1 variant2 of case1: (same direction is essential!)
            *
            *                1________________________
            *                 |                      |
            *                  |                     |
            *   t1Start       |                     |
            *    1____________2                     |
            *               |                       |
            *                |                      |
            *                 |                     |
            *   t2Start       2_______________       2   t2End
            *                  |              -     |
            *      t1End       |               -    |
            *      =t2End      |                -   |
            *                  |                 -  |
            */
            if (ICurvePointOnCurve(new CurvePoint(p3), out var bLeftPointOnSegment1, Tolerance.Snap)
            && ICurvePointOnCurve(new CurvePoint(p4), out var bReftPointOnSegment1, Tolerance.Snap))
            {
                // In this case the found parameters lie on this segment and t2Start/t2End on the
                // other, so the argument order is swapped compared with the call above.
                return IsEqualToOnIntervalBasedOnStartAndEndVectors(segment, bLeftPointOnSegment1, bReftPointOnSegment1,
                    t2Start, t2End, p3, p4);
            }

            // Neither interval's end points lie on the other segment, so the segments are not
            // treated as overlapping.
            return false;
        }


        /// <summary>
        /// Returns true when the unnormalized tangents of both segments are parallel at both
        /// matched ends: each cross product's squared length must stay within SnapSquared. Opposite
        /// directions also give a zero cross product.
        /// </summary>
        public bool IsEqualToOnIntervalBasedOnStartAndEndVectors(CurveSegment segment, double t11, double t12,
            double t21,
            double t22, Point3D p1, Point3D p2)
        {
            // The tangent is projected at the given point, and the same p1/p2 are used for both
            // segments because the points coincide.
            var t1_StartDirVec = GetDirectionVector(t11, p1, false);
            var t1_EndtDirVec = GetDirectionVector(t12, p2, false);
            var t2_StartDirVec = segment.GetDirectionVector(t21, p1, false);
            var t2_EndDirVec = segment.GetDirectionVector(t22, p2, false);

            // Because the vectors are not normalized, the threshold depends on tangent magnitudes
            // as well as on the angle.
            if ((Vector3D.CrossProduct(t1_StartDirVec, t2_StartDirVec) - new Vector3D(0, 0, 0)).LengthSquared > Tolerance.SnapSquared
            || (Vector3D.CrossProduct(t1_EndtDirVec, t2_EndDirVec) - new Vector3D(0, 0, 0)).LengthSquared > Tolerance.SnapSquared)
            {
            return false;
            }

            return true;
        }


        /// <summary>
        /// Get the spline points corresponding to the curve segment. These are the segment defining points only.
        /// The points in spline are the close following ones and can be accessed as Curve.CurvePointList[StartIndex..EndIndex]
        /// </summary>
        /// <returns></returns>
        public List<CurvePoint> GetCurvePointsOnSegment()
        {
            // Computed afresh from the spline over its full range rather than read from the cache;
            // both agree once OnSplineValid has run.
            return GetCurvePointsOnSegment(0, Spline3D.Length).Select(t => t.Item2).ToList();
        }

        public List<CurvePoint> GetCurvePointsOnSegmentExcludingEndPoints()
        {
            // Reads the owning curve's list directly: indices 3..6 yield points 4 and 5, and a
            // two-point segment yields an empty list.
            return this.Curve.CurvePoints.GetRange(this.StartIndex + 1, this.EndIndex - this.StartIndex - 1);
        }

        /// <summary>
        /// Pairs each defining curve point with its spline knot parameter and keeps those inside
        /// (tStart, tEnd), plus the ends when the include flags allow. The result is in parameter
        /// order.
        /// </summary>
        public List<Tuple<double, CurvePoint>> GetCurvePointsOnSegment(double tStart, double tEnd, bool includeStartPoint = true, bool includeEndPoint = true)
        {
            // Projection segments contribute no defining points, so their cache stays empty.
            if (Curve.ProjectionSegments.Contains(this))
            {
                return new List<Tuple<double, CurvePoint>>();
            }

            // Indices outside the curve list are logged as an error and produce an empty result
            // instead of an exception.
            int maxValue = Curve.CurvePoints.Count - 1;
            if (StartIndex < 0 || EndIndex < 0 || StartIndex > maxValue || EndIndex > maxValue)
            {
                LogService.Error(
                    MethodBase.GetCurrentMethod()?.ToString() + " => " + Curve.Name +
                    " Segment start/end point not found in CurvePoints", false, true);
                return new List<Tuple<double, CurvePoint>>();
            }

            var points = new List<Tuple<double, CurvePoint>>();
            int index = 0;
            // index counts knots from 0 while i walks the curve list, relying on knot k belonging
            // to curve point StartIndex + k.
            for (int i = StartIndex; i <= EndIndex; i++)
            {
                // An end knot is kept when it lies within Tolerance.Default of tStart or tEnd;
                // strictly interior knots are always kept.
                double t = Spline3D.GetT(index);
                //Filter away points with t<tStart or with t>tEnd
                if ((t > tStart && t < tEnd) || (includeStartPoint && Math.Abs(t - tStart) < Tolerance.Default) || (includeEndPoint && Math.Abs(t - tEnd) < Tolerance.Default))
                {
                    points.Add(new Tuple<double, CurvePoint>(t, Curve.CurvePoints[i]));
                }
                index++;
            }

            return points;
        }

        /// <summary>
        /// Merges the curve's intersection references that lie on this segment into the sorted
        /// point list. References inside [tStart, tEnd] (widened by Tolerance.Default) are copied
        /// in and reported as kept. References on the segment but outside that range are removed
        /// from Curve.IntersectionReferences; references not on the segment are left alone.
        /// </summary>
        private List<CurvePoint> AddIntersectionReferencesToPointList(double tStart, double tEnd, List<Tuple<double, CurvePoint>> curvePointsDict)
        {
            var intersectionReferencesKept = new List<CurvePoint>();
            var intersectionReferencesToRemove = new List<CurvePoint>();
            // Removal is deferred to a second loop because changing IntersectionReferences while
            // enumerating it would throw.
            foreach (var ip in Curve.IntersectionReferences)
            {
                //Get in Segment? 
                if (ICurvePointOnCurve(ip, out var t, Tolerance.Snap))
                {
                    // A new CurvePoint at the same position is inserted rather than the reference
                    // itself, so the reference object stays separate from the new point list.
                    if (t > tStart - Tolerance.Default && t < tEnd + Tolerance.Default)  //Intersection point path => Insert in curvePoints at its t, create new intersection point at exact same position as the old intersectionpoint
                    {
                        //Insert in segment
                        var newCurvePoint = new CurvePoint(ip.Point3D);
                        TryInsertCurvePointOnSegment(curvePointsDict, t, newCurvePoint);
                        intersectionReferencesKept.Add(ip);
                    }
                    else  // Replaced --> Remove it, then it will be recreated with new ip from this segment
                    {
                        intersectionReferencesToRemove.Add(ip);
                    }
                }
            }

            // Removed references are expected to be recreated later from this segment's new
            // intersection points.
            foreach (var ip in intersectionReferencesToRemove)
            {
                Curve.IntersectionReferences.Remove(ip);
            }

            return intersectionReferencesKept;
        }
        /// <summary>
        /// Inserts cp into a list sorted by t unless it lands near an existing neighbour, judged by
        /// squared distance against Tolerance.Snap.
        /// </summary>
        private static void TryInsertCurvePointOnSegment(List<Tuple<double, CurvePoint>> points, double t, CurvePoint cp)
        {
            // An empty list is left empty, so a reference can only be merged into a range that
            // already holds points.
            if (points.Count == 0) return;
            // A parameter before the first entry goes to the front unless it coincides with that
            // first point.
            if (t < points[0].Item1)
            {
                if ((points[0].Item2.Point3D - cp.Point3D).LengthSquared < Tolerance.Snap) return;
                points.Insert(0, new Tuple<double, CurvePoint>(t, cp));
                return;
            }

            // Otherwise the point goes before the first entry with a larger t, unless it coincides
            // with either neighbour.
            for (int i = 1; i < points.Count; i++)
            {
                if (t < points[i].Item1)
                {
                    if ((points[i].Item2.Point3D - cp.Point3D).LengthSquared < Tolerance.Snap ||
                        (points[i - 1].Item2.Point3D - cp.Point3D).LengthSquared < Tolerance.Snap)
                        return;
                    points.Insert(i, new Tuple<double, CurvePoint>(t, cp));
                    return;
                }
            }

            // A parameter beyond the last entry is appended; a t exactly equal to the last entry's
            // t matches no branch and is not inserted.
            if (t > points[points.Count - 1].Item1)
            {
                if ((points[points.Count - 1].Item2.Point3D - cp.Point3D).LengthSquared > Tolerance.Snap)
                    points.Add(new Tuple<double, CurvePoint>(t, cp));
            }
        }

        /// <summary>
        /// Returns the defining points inside [tStart, tEnd] with intersection references merged
        /// in. Kept references are appended to the caller's list, and references outside the range
        /// are removed from the curve.
        /// </summary>
        public List<Tuple<double, CurvePoint>> GetExistingPointsOnSegmentSorted(double tStart, double tEnd, List<CurvePoint> intersectionReferencesKept)
        {
            var curvePointsDict = this.GetCurvePointsOnSegment(tStart, tEnd);
            //also add the references
            intersectionReferencesKept.AddRange(AddIntersectionReferencesToPointList(tStart, tEnd, curvePointsDict));
            return curvePointsDict;
        }

        /// <summary>
        /// Produces the curve points for the sub-range [tStart, tEnd] of this segment: the two end
        /// points, optional interior samples and the earlier defining points inside the range. When
        /// the range is narrower than the segment, StartPoint/EndPoint are replaced and given
        /// directions and angle codes. The spline itself is not rebuilt here.
        /// </summary>
        public List<CurvePoint> TrimSegment(double tStart, double tEnd, double tStep, CurvePoint pStart, CurvePoint pEnd, List<CurvePoint> intersectionReferencesKept, bool addNewPoints = true)
        {
            // A range covering the whole segment needs no trimming. The references lying on the
            // segment are reported as kept and an empty list signals that nothing changed.
            if (Math.Abs(tStart) < Tolerance.Default && Math.Abs(tEnd - Spline3D.Length) < Tolerance.Default)
            {
                foreach (var ip in Curve.IntersectionReferences)
                {
                    //Get in Segment? 
                    if (ICurvePointOnCurve(ip, out var t, Tolerance.Snap))
                    {
                        intersectionReferencesKept.Add(ip);
                    }
                }

                return new List<CurvePoint>();
            }

            // Missing end points are created at the projected spline positions at tStart and tEnd.
            if (pStart == null)
            {
                pStart = new CurvePoint(GetPointProjected(tStart));
            }

            if (pEnd == null)
            {
                pEnd = new CurvePoint(GetPointProjected(tEnd));
            }

            // Straight segments never get interior samples, and their interior angle codes are
            // freed at the end.
            var isSegmentStraight = IsSegmentStraight();
            var points = new List<Point3D>();
            // Also merges intersection references and may remove out-of-range ones from the curve.
            var pointsOnSegment = GetExistingPointsOnSegmentSorted(tStart, tEnd, intersectionReferencesKept);
            //Find curve approximation points within domain
            if (!isSegmentStraight && addNewPoints && pointsOnSegment.Count < (tEnd - tStart) / tStep)
            {
                // Samples run from tStart + tStep to tEnd - tStep, projected, so the new end
                // points are not duplicated. For tStart 0, tEnd 10 and tStep 2, sampling happens
                // only when fewer than 5 existing points lie in the range.
                GetPointList3D(points, null, true, tStart + tStep, tEnd - tStep, tStep);
                // Coincident samples, or samples that coincide with the end points, make the step
                // grow until the samples are distinct or too few remain.
                while (EqualPointValuesExistInList(points, pStart, pEnd)) //decrease stepsize to avoid equal point values
                {
                    // Doubling the step halves the number of samples; once the step exceeds half
                    // the range, the list stays empty.
                    tStep *= 2;
                    points.Clear();
                    if (tStep > Math.Abs(tEnd - tStart) / 2)
                    {
                        break; //we don't have enough unique points to effectively trim the curve
                    }

                    GetPointList3D(points, null, true, tStart + tStep, tEnd - tStep, tStep);
                }
            }
            else
            {
                // With no sampling, the helper that merges old points treats the whole range as
                // one step.
                tStep = tEnd - tStart;
            }

            //Define new curve segment
            var newCurvePoints = new List<CurvePoint>(points.Count + 2);
            // The new list always starts with pStart and ends with pEnd, with samples between and
            // old defining points merged in by the helper.
            newCurvePoints.Add(pStart);
            newCurvePoints.AddRange(points.Select(ip => new CurvePoint(ip)));
            newCurvePoints.Add(pEnd);
            //add old curvepoints within domain to new segment curve points

            InsertPreviousCurveDefinitionPointsInNewCurvePointList(newCurvePoints, tStart, tEnd, tStep, pointsOnSegment);

            //check if curve is to be moved within Curve for fixed directions at start and end for line segments
            if (tStart >= Tolerance.Default)
            {
                // Trimmed away from the start, the new first point becomes StartPoint and takes
                // the old spline's unnormalized tangent at tStart. Its code becomes Free for
                // straight pieces, VectorGiven for XYZ curves and Slave otherwise.
                StartPoint = newCurvePoints[0];
                StartPoint.DirectionOut = GetDirectionVector(tStart, StartPoint.Point3D, false);
                if (isSegmentStraight)
                {
                    // Free lets later optimization move the end direction of a straight line
                    // without a fixed tangent.
                    StartPoint.AngleOutCode = EnumAngleCode.Free;
                }
                else if (Curve.ProjectionPlane == EnumProjection.XYZ)
                {
                    StartPoint.AngleOutCode = EnumAngleCode.VectorGiven;
                }
                else
                {
                    StartPoint.AngleOutCode = EnumAngleCode.Slave;
                }
            }

            // The same replacement applies at the end when tEnd stops short of the spline length
            // by more than Tolerance.Default.
            if (tEnd <= Spline3D.Length - Tolerance.Default)
            {
                EndPoint = newCurvePoints[newCurvePoints.Count - 1];
                EndPoint.DirectionIn = GetDirectionVector(tEnd, EndPoint.Point3D, false);
                if (isSegmentStraight)
                {
                    EndPoint.AngleInCode = EnumAngleCode.Free;
                }
                else if (Curve.ProjectionPlane == EnumProjection.XYZ)
                {
                    EndPoint.AngleInCode = EnumAngleCode.VectorGiven;
                }
                else
                {
                    EndPoint.AngleInCode = EnumAngleCode.Slave;
                }
            }

            // Interior points of a straight piece lose fixed angles on both sides.
            if (isSegmentStraight)
            {
                //set internal angles to free to make optimization of straight lines more flexible
                for (int i = 1; i < newCurvePoints.Count - 1; i++)
                {
                    var p = newCurvePoints[i];
                    p.AngleInCode = EnumAngleCode.Free;
                    p.AngleOutCode = EnumAngleCode.Free;
                }
            }

            return newCurvePoints;
        }

        /// <summary>
        /// Reports whether sampling produced a point coinciding with pStart (first sample), pEnd
        /// (last sample) or its predecessor; a null or empty list counts as no duplicates.
        /// </summary>
        private static bool EqualPointValuesExistInList(List<Point3D> points, CurvePoint pStart, CurvePoint pEnd)
        {
            if (points == null || points.Count < 1)
            {
                return false;
            }

            // Only the first and last samples are compared with the end points, because the
            // samples are in parameter order.
            if (pStart.DistanceToSquared(points[0]) < Tolerance.SnapSquared
                || pEnd.DistanceToSquared(points[points.Count - 1]) < Tolerance.SnapSquared)
            {
                return true;
            }

            // Consecutive samples are compared pairwise; a single coincident pair is enough.
            for (int i = 1; i < points.Count; i++)
            {
                Point3D currPoint = points[i];
                if (points[i - 1]
                        .DistanceToSquared(currPoint) < Tolerance.SnapSquared) //same points added to list
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hands each earlier defining point and its parameter to a helper bound to the new list
        /// and range, which places it among the new points.
        /// </summary>
        public void InsertPreviousCurveDefinitionPointsInNewCurvePointList(List<CurvePoint> newCurvePoints, double tStart, double tEnd, double tStep, List<Tuple<double, CurvePoint>> pointsOnSegment)
        {
            /*Insert previous curve defining points in segment [t,t+h]*/
            var insertIntoCurvePointListHelper = new InsertCurvePointInCurvePointListHelper(newCurvePoints, tStart, tEnd, tStep, this);
            // Points are inserted in the parameter order of pointsOnSegment.
            foreach (var tCurvePoint in pointsOnSegment)
            {
                insertIntoCurvePointListHelper.InsertPointAtT(tCurvePoint.Item2, tCurvePoint.Item1);
            }
        }

        /// <summary>
        /// Like the method above, but every intersection reference of the whole curve is offered to
        /// the helper without a parameter.
        /// </summary>
        public void InsertPreviousCurveIntersectionReferencesInNewCurvePointList(List<CurvePoint> newCurvePoints, double tStart, double tEnd, double tStep)
        {
            var insertIntoCurvePointListHelper = new InsertCurvePointInCurvePointListHelper(newCurvePoints, tStart, tEnd, tStep, this);
            foreach (var cp in Curve.IntersectionReferences)
            {
                insertIntoCurvePointListHelper.InsertGeneralPoint(cp);
            }
        }

        /// <summary>
        /// will look at all curvePoints found on the segment and try to remove them.
        /// Will not remove
        /// - end points and second or second last CurvePoints (Are needed for defining the locations at both ends of segment)
        /// - CurvePoints defined on a LocationSegment
        /// </summary>
        /// <param name="maxDistance">maximum distance the curve can be changed to accept removal of a point</param>
        /// <param name="pointsToDelete"></param>
        /// <returns>true if curve points are deleted</returns>
        internal bool TryReduceCurvePoints(double maxDistance, out IEnumerable<CurvePoint> pointsToDelete)
        {
            // pointsToDelete is assigned an empty list first so that every return path leaves it
            // non-null.
            pointsToDelete = new List<CurvePoint>();

            /* Index, candidateToRemove */
            var curvePointsOnSegment = CurvePointsOnSegment.Select(cp => cp.Item2).Select(cp => new Tuple<CurvePoint, bool>(cp, true))
                .ToList();
            // With the two ends and fewer than one interior point there is nothing to drop.
            if (curvePointsOnSegment.Count < 3) return false; //nothing to remove

            // Straightness is judged over all cached points, not only the two ends.
            var segmentIsStraight = IsSegmentStraight(true);
            var segSpline3D = Spline3D;

            // Interior points are visited from left to right; each accepted removal changes the
            // spline the next candidate is tested against, because removed points are excluded
            // from later trial splines.
            for (int i = 1; i < curvePointsOnSegment.Count - 1; i++)
            {
                var cp = curvePointsOnSegment[i].Item1;
                // On a straight segment every interior point is dropped without any spline test.
                if (segmentIsStraight)
                {
                    curvePointsOnSegment[i] = new Tuple<CurvePoint, bool>(cp, false);
                    continue; //remove internal points
                }

                // Tests the spline rebuilt without this point and without the points already
                // removed; on acceptance that spline becomes the current candidate.
                if (CanRemoveCurvePoint(i, curvePointsOnSegment, maxDistance, out var splineWithoutPoint))
                {
                    curvePointsOnSegment[i] = new Tuple<CurvePoint, bool>(curvePointsOnSegment[i].Item1, false);
                    // Only the last accepted trial spline is kept, and it already excludes every
                    // point removed so far.
                    segSpline3D = splineWithoutPoint;
                }
            }

            /*Create new straight segment release all segment first and last points*/
            if (segmentIsStraight)
            {
                // A straight segment is replaced by a two-point spline through the first and last
                // cached points, keeping the previous end tangents.
                Spline3D s3d = new Spline3D { Projection = Spline3D.Projection };
                var pointList = new List<Point3D>() { curvePointsOnSegment[0].Item1.Point3D, curvePointsOnSegment[curvePointsOnSegment.Count - 1].Item1.Point3D };
                s3d.Create(pointList, null, Spline3D.StartVector, Spline3D.EndVector, SplineType, EllipseType);

                Spline3D = s3d;
                // Frees the outgoing angle of the first point and the incoming angle of the entry
                // at index 1.
                curvePointsOnSegment[0].Item1.AngleOutCode = EnumAngleCode.Free;
                curvePointsOnSegment[1].Item1.AngleInCode = EnumAngleCode.Free;
            }
            else
            {
                // segSpline3D equals the original spline when no point could be removed.
                Spline3D = segSpline3D; //segment is the modified with removed internal points
            }

            // This is a deferred LINQ query over the flag list, so the re-flagging below still
            // changes what it yields, including the Any() evaluated at the end.
            pointsToDelete = curvePointsOnSegment.Where(p => !p.Item2).Select(p => p.Item1);
            if (!segmentIsStraight && curvePointsOnSegment.Count > 2)
            {
                //Important do not remove all possible points
                if (curvePointsOnSegment.Count(p => p.Item2) == 2)
                {
                    // If only the two ends survived, the middle entry is flagged to keep; with 7
                    // entries that is index 3.
                    int iKeep = curvePointsOnSegment.Count / 2; //keep one point in the middle
                    curvePointsOnSegment[iKeep] = new Tuple<CurvePoint, bool>(curvePointsOnSegment[iKeep].Item1, true);
                }
            }

            return pointsToDelete.Any();
        }


        /// <summary>
        /// Will reduce curve points on segment will keeping each n:th point
        /// Will not remove
        /// - end points and second or second last CurvePoints (Are needed for defining the locations at both ends of segment)
        /// - CurvePoints defined on a LocationSegment
        /// </summary>        
        /// <param name="eachNPointToPick"></param>
        /// <param name="internalPointsToKeep"></param>
        internal void ReduceCurvePointsByKeepingEachNPoint(int eachNPointToPick, out List<CurvePoint> internalPointsToKeep)
        {
            // internalPointsToKeep starts empty so that every early return still yields a list.
            internalPointsToKeep = new List<CurvePoint>();
            var curvePointsOnSegment = CurvePointsOnSegment.Select(cp => cp.Item2).ToList();
            // Segments with fewer than three points have no interior points to thin out.
            if (curvePointsOnSegment.Count < 3) return; //nothing to remove

            // A straight segment keeps no interior point at all and only frees the end angle
            // codes.
            var segmentIsStraight = IsSegmentStraight(true);
            //If segment is straight then no need for internal curvepoints
            if (segmentIsStraight)
            {
                curvePointsOnSegment[0].AngleOutCode = EnumAngleCode.Free;
                curvePointsOnSegment[curvePointsOnSegment.Count - 1].AngleInCode = EnumAngleCode.Free;
                return;
            }

            // The extension's picks are used with the first and last dropped, since the segment's
            // end points are kept elsewhere.
            var internalPoints = curvePointsOnSegment.PickEachNObjectInList(eachNPointToPick);
            // Only picks strictly between the first and last pick are kept.
            for(var i = 1; i < internalPoints.Count - 1; ++i)
            {
                internalPointsToKeep.Add(internalPoints[i]);
            }

            // If the picks leave no interior point, the middle point is kept; for 7 points that is
            // index 3.
            if (curvePointsOnSegment.Count > 2 && internalPointsToKeep.Count <=0) //important end points not first and last
            {
                int iKeep = curvePointsOnSegment.Count / 2; //keep one point in the middle
                internalPointsToKeep.Add(curvePointsOnSegment[iKeep]);
            }

        }

        /// <summary>
        /// Builds a trial spline from all still-kept points except the candidate, then checks that
        /// the candidate and nearby removed points lie within maxDistance of it. The trial spline
        /// is returned whether accepted or not, but the caller uses it only on acceptance.
        /// </summary>
        private bool CanRemoveCurvePoint(int iPoint, IList<Tuple<CurvePoint, bool>> pointsOnSegment, double maxDistance, out Spline3D acceptedSplineWithoutPoint)
        {
            var pointToRemove = pointsOnSegment[iPoint].Item1;

            // The trial spline reuses the current end tangents, spline type and ellipse type, and
            // is built without normals.
            var splineWithoutPoint = new Spline3D { Projection = Spline3D.Projection };
            splineWithoutPoint.Create(pointsOnSegment.Where(cp => cp.Item2 && !ReferenceEquals(cp.Item1, pointToRemove))
                .Select(cp => cp.Item1.Point3D).ToList(), null, Spline3D.StartVector, Spline3D.EndVector, SplineType, EllipseType);

            // The candidate itself must stay near the trial spline.
            var testPoints = new List<PointObject>() { pointToRemove };

            //Closer to left end of segment 
            int nFound = 0;
            // Walks left from the candidate, adding removed points, until two kept points have
            // been passed. Index 0 is never visited because the start point is a knot of the trial
            // spline anyway.
            for (int i = iPoint - 1; i > 0 && nFound < 2; i--) // 0 skipp start Point of segment, also 
            {
                if (pointsOnSegment[i].Item2 == false) testPoints.Add(pointsOnSegment[i].Item1); //add removed points as well
                else nFound++;
            }

            //Closer to right end of segment
            nFound = 0;
            // Same on the right, stopping before the last entry.
            for (int i = iPoint + 1; i < pointsOnSegment.Count - 1 && nFound < 2; i++)
            {
                if (pointsOnSegment[i].Item2 == false) testPoints.Add(pointsOnSegment[i].Item1); //add removed points as well
                else nFound++;
            }

            // Every test point must be found on the trial spline, with each candidate parameter
            // confirmed by the projected distance check against maxDistance.
            var accepted = testPoints.All(pointToCheck => splineWithoutPoint.IsPointOnSpline(pointToCheck.Point3D, out _, x => VerifyPointOnSpline(splineWithoutPoint, pointToCheck.Point3D, x, maxDistance)));

            // Assigned in every case so that the out parameter is always set.
            acceptedSplineWithoutPoint = splineWithoutPoint;

            return accepted;
        }

        /// <summary>
        /// Returns 2D points for drawing in the given projection. A two-point segment with free
        /// ends gives just its two end points; otherwise 51 points evenly spaced in t are sampled,
        /// optionally projected.
        /// </summary>
        public List<Point> GetPointList2D(EnumProjection proj, bool doProjection)
        {
            var pointList = new List<Point>();

            // Without a spline the result is null, not an empty list.
            if (_spline3D == null)
            {
                return null;
            }

            // Both ends Free on a two-point segment is taken as a straight line, so the spline is
            // not sampled.
            if (_nPoints <= 2 && StartPoint.AngleOutCode == EnumAngleCode.Free &&
                EndPoint.AngleInCode == EnumAngleCode.Free)
            {
                var cStartPoint = new Point();
                var cEndPoint = new Point();

                // X, YZ and ZY map to (Y, Z); Y, XZ and ZX to (X, Z); Z, XY and YX to (X, Y). Any
                // other projection leaves the default Point.
                if (proj == EnumProjection.X || proj == EnumProjection.YZ || proj == EnumProjection.ZY)
                {
                    cStartPoint = new Point(StartPoint.Y, StartPoint.Z);
                    cEndPoint = new Point(EndPoint.Y, EndPoint.Z);
                }
                else if (proj == EnumProjection.Y || proj == EnumProjection.XZ || proj == EnumProjection.ZX)
                {
                    cStartPoint = new Point(StartPoint.X, StartPoint.Z);
                    cEndPoint = new Point(EndPoint.X, EndPoint.Z);
                }
                else if (proj == EnumProjection.Z || proj == EnumProjection.XY || proj == EnumProjection.YX)
                {
                    cStartPoint = new Point(StartPoint.X, StartPoint.Y);
                    cEndPoint = new Point(EndPoint.X, EndPoint.Y);
                }

                pointList.Add(cStartPoint);
                pointList.Add(cEndPoint);
            }
            else
            {
                // Steps 0..50 inclusive give 51 points; for a spline of length 10 the step is 0.2.
                const int pointCount = 50;
                var step = _spline3D.Length / pointCount;

                // The loop bound is inclusive, so the last sample sits exactly at the spline
                // length.
                for (var i = 0; i <= pointCount; i++)
                {
                    var p = (Point3DS)_spline3D.GetPoint3D(step * i);
                    if (doProjection)
                    {
                        // Projection happens in place on the struct copy before the coordinates
                        // are dropped to 2D.
                        Curve.ProjectPoint(ref p);
                    }

                    var writePointProjected = new Point();

                    if (proj == EnumProjection.X || proj == EnumProjection.YZ || proj == EnumProjection.ZY)
                    {
                        writePointProjected = new Point(p.Y, p.Z);
                    }
                    else if (proj == EnumProjection.Y || proj == EnumProjection.XZ || proj == EnumProjection.ZX)
                    {
                        writePointProjected = new Point(p.X, p.Z);
                    }
                    else if (proj == EnumProjection.Z || proj == EnumProjection.XY || proj == EnumProjection.YX)
                    {
                        writePointProjected = new Point(p.X, p.Y);
                    }

                    pointList.Add(writePointProjected);
                }
            }

            return pointList;
        }

        /// <summary>
        /// Returns a Point3DCollection of sampled spline points, or the defining points when the
        /// caller allows it and there are more of them than nPoints requested.
        /// </summary>
        public Point3DCollection GetPointList3DCollection(int nPoints, bool forcePointCount = false,
            bool useCurvePointsIfMoreThanPointCount = false)
        {
            List<Point3D> pointList;
            // The defining points win only when they outnumber nPoints; otherwise the spline is
            // sampled.
            if (useCurvePointsIfMoreThanPointCount)
            {
                List<CurvePoint> curvePoints = GetCurvePointsOnSegment();
                if (curvePoints.Count > nPoints)
                {
                    Point3DCollection collection = new Point3DCollection(curvePoints.Count);
                    collection.AddRange(curvePoints.Select((cp) => cp.Point3D));
                    return collection;
                }
            }

            // May return null when no spline exists, in which case the constructor below throws on
            // pointList.Count.
            pointList = GetPointList3D(nPoints, forcePointCount);
            Point3DCollection pointCollection = new Point3DCollection(pointList.Count);
            pointCollection.AddRange(pointList);
            return pointCollection;
        }

        /// <summary>
        /// Samples the whole spline from 0 to its length; null when no spline exists.
        /// </summary>
        public List<Point3D> GetPointList3D(int suggestedNumberOfPoints, bool forcePointCount)
        {
            if (_spline3D == null)
            {
                return null;
            }

            return GetPointList3D(0, _spline3D.Length, suggestedNumberOfPoints, forcePointCount);
        }

        /// <summary>
        /// Returns the segment's end points when it is straight and the count is not forced,
        /// ignoring tStart and tEnd in that case. Otherwise it samples suggestedNumberOfPoints
        /// evenly spaced, projected points over the range.
        /// </summary>
        public List<Point3D> GetPointList3D(double tStart, double tEnd, int suggestedNumberOfPoints,
            bool forcePointCount, bool forcePointAtEnd = false)
        {
            List<Point3D> pointList;
            // The straightness test happens before the null check, and IsSegmentStraight returns
            // false without a spline.
            if (IsSegmentStraight() && !forcePointCount)
            {
                pointList = new List<Point3D>(2);
                pointList.Add(StartPoint.Point3D);
                pointList.Add(EndPoint.Point3D);
            }
            else
            {
                if (_spline3D == null)
                {
                    return null;
                }

                pointList = new List<Point3D>(suggestedNumberOfPoints);
                // The range is ordered so a reversed tStart/tEnd still samples forwards.
                var tStartLocal = Math.Min(tStart, tEnd);
                var tEndLocal = Math.Max(tStart, tEnd);
                // suggestedNumberOfPoints - 1 intervals: range 0..10 with 6 points gives step 2
                // and samples at 0, 2, 4, 6, 8 and 10.
                var stepR = (tEndLocal - tStartLocal) / (suggestedNumberOfPoints - 1);
                // Calls the private overload with computeNormals false and doProject true.
                GetPointList3D(pointList, null, null, false, true, tStartLocal, tEndLocal, stepR,
                    forcePointAtEnd);
            }

            return pointList;
        }

        /// <summary>
        /// Retrieves a list of 3D points
        /// </summary>
        /// <param name="points">List with 3D points found on segment</param>
        /// <param name="directionVectors">List with direction vector founds for each point</param>
        /// <param name="doProject">Will project surface points on surface planes</param>
        /// <param name="tStart"> start parameter of segment</param>
        /// <param name="tEnd">end parameter of segment</param>
        /// <param name="tStep">parameter step</param>
        /// <returns>tEnd - tPrev of where the previous interval went on the linesegment</returns>
        public double GetPointList3D(List<Point3D> points, List<Vector3D> directionVectors, bool doProject, double tStart,
            double tEnd, double tStep)
        {
            // Forward sampling without normals; the returned value is the distance from the last
            // sample to tEnd, or 0 when tEnd itself was added.
            return GetPointList3D(points, directionVectors, null, false, doProject, tStart, tEnd, tStep);
        }

        /// <summary>
        /// Samples the spline like GetPointList3D and then puts the defining points inside the
        /// range into the sample list, replacing a sample that coincides with one or inserting the
        /// point next to the sample where it falls. Only the points list gets the defining points.
        /// </summary>
        public double GetPointList3DIncludeInternalCurvePoints(List<Point3D> points, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, bool computeNormals, bool doProject, double tStart, double tEnd, double tStep)
        {
            //Insert any internal curvepoints on the segment to compensate for lower number of points on discretition
            //This is usefull for plotting purposes

            var curvePointsOnSegment = GetCurvePointsOnSegment(tStart, tEnd);
            // Sampling happens before insertion, so the return value refers to the sampled
            // parameters only.
            var tEndParameter = GetPointList3D(points, directionVectors, normalVectors, computeNormals, doProject, tStart, tEnd, tStep);

            var pointsToLookFor = new List<Point3D>();
            // A snapshot of the samples, used to locate the sample nearest a parameter even after
            // insertions have shifted indices in points.
            pointsToLookFor.AddRange(points);
            foreach (var cpT in curvePointsOnSegment)
            {
                var tAtThis = cpT.Item1;
                var cpOnSegment = cpT.Item2;

                // Defining points outside the widened range are skipped.
                if (tAtThis <= tStart - Tolerance.Default || tAtThis >= tEnd + Tolerance.Default)
                    continue;   //not on segment

                {
                    // Estimates the first sample past the defining point: tStart 0, tStep 0.5 and
                    // t 1.2 give floor(2.4) + 1 = 3, the sample at t 1.5.
                    var iStart = (int)Math.Floor((tAtThis - tStart) / tStep) + 1;
                    if (iStart >= pointsToLookFor.Count) //just to be sure
                    {
                        iStart = pointsToLookFor.Count - 1;
                    }

                    // The snapshot sample is looked up again in the live list, whose indices shift
                    // after each insertion.
                    var index = points.IndexOf(pointsToLookFor[iStart]);
                    if (index < points.Count)
                    {
                        // A coinciding sample is replaced by the exact defining point.
                        if ((points[index] - cpOnSegment.Point3D).LengthSquared < Tolerance.SnapSquared)
                        {
                            points.RemoveAt(index);
                            points.Insert(index, cpOnSegment.Point3D);

                            continue;
                        }
                    }

                    // Otherwise the preceding sample is checked for coincidence, since the
                    // estimate may point one past the defining point.
                    if (index > 0)
                    {
                        if ((points[index - 1] - cpOnSegment.Point3D).LengthSquared < Tolerance.SnapSquared)
                        {
                            points.RemoveAt(index - 1);
                            points.Insert(index - 1, cpOnSegment.Point3D);

                            continue;
                        }
                    }

                    // No coinciding sample: the defining point goes just before the estimated
                    // sample.
                    points.Insert(index, cpOnSegment.Point3D);
                }
            }

            return tEndParameter;
        }

        /// <summary>
        /// Normals are computed exactly when a normal list is supplied.
        /// </summary>
        public double GetPointList3D(List<Point3D> points, List<Vector3D> directionVectors, List<Vector3D> normalVectors, bool doProject, double tStart,
            double tEnd, double tStep, bool forcePointAtEnd = true)
        {
            return GetPointList3D(points, directionVectors, normalVectors, normalVectors != null, doProject, tStart, tEnd, tStep, forcePointAtEnd);
        }

        /// <summary>
        /// Forward-only variant of the sampler below.
        /// </summary>
        private double GetPointList3D(List<Point3D> points, List<Vector3D> directionVectors, List<Vector3D> normalVectors, bool computeNormals, bool doProject, double tStart,
            double tEnd, double tStep, bool forcePointAtEnd = true)
        {
            return GetPointList3D(points, directionVectors, normalVectors, computeNormals, doProject, tStart, tEnd, tStep, false, forcePointAtEnd);
        }

        /// <summary>
        /// Samples the spline from tStart towards tEnd in steps of tStep, either forwards or
        /// (traverseBackwards) backwards. It appends points and, when lists are given, tangents and
        /// unit normals, always finishing at tEnd unless the last step overshoots and
        /// forcePointAtEnd is false. It returns the distance from the last sample to tEnd, or 0
        /// when tEnd itself was added.
        /// </summary>
        private double GetPointList3D(List<Point3D> points, List<Vector3D> directionVectors, List<Vector3D> normalVectors, bool computeNormals, bool doProject, double tStart,
            double tEnd, double tStep, bool traverseBackwards, bool forcePointAtEnd)
        {
            // A start beyond the end in the travel direction prints a warning with the spline's
            // end coordinates and adds nothing.
            if (!traverseBackwards && tStart > tEnd + Tolerance.Snap || traverseBackwards && tStart < tEnd - Tolerance.Snap)
            {
                Console.WriteLine("Warning: t at start passing end of segment {0:F3} {1:F3} {2:F3}",
                    _spline3D.GetX(_spline3D.Length), _spline3D.GetY(_spline3D.Length),
                    _spline3D.GetZ(_spline3D.Length));
                return 0;
            }

            double t = tStart;
            // This initial value is returned only if the loop never runs and the end branches do
            // not apply.
            double tEndParameter = Math.Abs(tEnd - tStart);
            // Backward traversal expects tStart > tEnd and a positive tStep; the step is negated
            // here.
            if (traverseBackwards)
            {
                tStep *= -1;
            }

            // Samples stop within Tolerance.Default of tEnd so the end point is added only once
            // below.
            while (!traverseBackwards && t < tEnd - Tolerance.Default || traverseBackwards && t > tEnd + Tolerance.Default)
            {
                var p = (Point3DS)_spline3D.GetPoint3D(t);
                if (doProject)
                {
                    Curve.ProjectPoint(ref p);
                }
                points.Add(p);
                if (directionVectors != null)
                {
                    var d = (Vector3DS)GetDirectionVector(t, p, true);
                    directionVectors.Add(d);
                }

                // Normals of zero length are skipped, so the normal list can be shorter than the
                // point list.
                if (computeNormals && normalVectors != null)
                {
                    var n = (Vector3DS)_spline3D.GetN(t);
                    if (n.Length > 0)
                    {
                        n.Normalize();
                        normalVectors.Add(n);
                    }
                }

                // Records how far the latest sample lies from tEnd before the step is taken.
                tEndParameter = Math.Abs(tEnd - t);
                t += tStep;
            }

            // If the last step landed within Tolerance.Default of tEnd, the exact end is added.
            // For tStart 0, tEnd 1 and step 0.25 the samples are 0, 0.25, 0.5 and 0.75, then t =
            // 1.0 adds the end.
            if (!traverseBackwards && t <= tEnd + Tolerance.Default || traverseBackwards && t >= tEnd - Tolerance.Default)
            {
                var p = (Point3DS)_spline3D.GetPoint3D(tEnd);
                if (doProject)
                {
                    Curve.ProjectPoint(ref p);
                }
                points.Add(p);
                if (directionVectors != null)
                {
                    var d = (Vector3DS)GetDirectionVector(tEnd, p, true);
                    directionVectors.Add(d);
                }

                if (computeNormals && normalVectors != null)
                {
                    var n = (Vector3DS)_spline3D.GetN(tEnd);
                    if (n.Length > 0)
                    {
                        n.Normalize();
                        normalVectors.Add(n);
                    }
                }

                //-Tolerance.Snap1D < (difference = t-tEnd) < Tolerance.Snap1D indicates tPrevious=tEnd, which means that we don't care about the previous interval anymore
                tEndParameter = 0;
            }
            //Adding last point at s.Length
            else if (forcePointAtEnd)
            {
                //We have already added a point at t = tEnd=(less than) s.Length . Remove that point
                var p = (Point3DS)_spline3D.GetPoint3D(tEnd);
                if (doProject)
                {
                    Curve.ProjectPoint(ref p);
                }

                // Under forcePointAtEnd, a final sample that already coincides with the end is
                // replaced together with its vectors, so the end appears once. For step 0.3 over
                // 0..1, sample 0.9 is kept and 1 is added.
                if (points.Count > 0 && points[^1].DistanceToSquared(p) < Tolerance.SnapSquared)
                {
                    points.RemoveAt(points.Count - 1);
                    directionVectors?.RemoveAt(directionVectors.Count - 1);
                    if (normalVectors?.Count > 0)
                    {
                        normalVectors.RemoveAt(normalVectors.Count - 1);
                    }
                }

                points.Add(p);
                if (directionVectors != null)
                {
                    var d = (Vector3DS)GetDirectionVector(tEnd, p, true);
                    directionVectors.Add(d);
                }

                if (computeNormals && normalVectors != null)
                {
                    var n = (Vector3DS)_spline3D.GetN(tEnd);
                    if (n.Length > 0)
                    {
                        n.Normalize();
                        normalVectors.Add(n);
                    }
                }

                //-Tolerance.Snap1D < (difference = t-tEnd) < Tolerance.Snap1D indicates tPrevious=tEnd, which means that we don't care about the previous interval anymore
                tEndParameter = 0;
            }

            // Without forcePointAtEnd and with an overshooting step, the result is the remainder,
            // 0.1 in the 0.3-step example, which callers can carry into the next segment.
            return tEndParameter;
        }

        /// <summary>
        /// USE ONLY FOR VERY HIGH VOLUMES OF POINTS
        /// Retrieves a list of 3D points using a equidistant parameter distribution
        /// using multiple threads (number of physical cores) to evaluate spline
        /// Should only be used for extreme case when discretization of a curve
        /// returns at least 500 points.
        /// </summary>
        /// <param name="points">List with 3D points found on segment</param>
        /// <param name="directionVectors">List with direction vector founds for each point</param>
        /// <param name="normalVectors"></param>
        /// <param name="computeNormals">True if normal vectors are calculated</param>
        /// <param name="doProject">Will project surface points on surface planes</param>
        /// <param name="tStart"> Start parameter of segment</param>
        /// <param name="tEnd">End parameter of segment</param>
        /// <param name="tStep">Parameter step</param>
        /// <param name="forcePointAtEnd">Always add point at end of this spline</param>
        /// <returns>tEnd - tPrev of where the previous interval went on the line segment</returns>
        public double GetPointList3DParallel(List<Point3D> points, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, bool computeNormals, bool doProject, double tStart,
            double tEnd, double tStep, bool forcePointAtEnd = true)
        {
            // Forward-only; a start beyond the end prints the warning and returns 0 with nothing
            // added.
            if (tStart > tEnd + Tolerance.Snap)
            {
                Console.WriteLine("Warning: t at start passing end of segment {0:F3} {1:F3} {2:F3}",
                    _spline3D.GetX(_spline3D.Length), _spline3D.GetY(_spline3D.Length),
                    _spline3D.GetZ(_spline3D.Length));
                return 0;
            }

            double t = tStart;
            var tEndParameter = tEnd - tStart;

            // All parameters are listed first and the result lists filled with placeholders, so
            // each parallel iteration writes only its own index and no list grows concurrently.
            List<double> tValues = new List<double>();
            List<Point3D> pointsLocal = new List<Point3D>();
            List<Vector3D> directionVectorsLocal = new List<Vector3D>();
            List<Vector3D> normalVectorsLocal = new List<Vector3D>();
            var addPointPlaceHolder = new Point3D();
            var addVectorPlaceHolder = new Vector3D();

            // Same stepping rule as the sequential sampler, giving the same parameters for the
            // interior samples.
            while (t < tEnd - Tolerance.Default)
            {
                tValues.Add(t);
                pointsLocal.Add(addPointPlaceHolder);
                directionVectorsLocal.Add(addVectorPlaceHolder);
                normalVectorsLocal.Add(addVectorPlaceHolder);
                tEndParameter = tEnd - t;
                t += tStep;
            }

            // Either end condition adds a final entry at the spline length and resets the
            // remainder to 0.
            if (t <= tEnd + Tolerance.Default)
            {
                tValues.Add(_spline3D.Length);
                pointsLocal.Add(addPointPlaceHolder);
                directionVectorsLocal.Add(addVectorPlaceHolder);
                normalVectorsLocal.Add(addVectorPlaceHolder);
                //-Tolerance.Snap1D < (difference=t-tEnd) < Tolerance.Snap1D indicates tPrevious=tEnd, which means that we don't care about the previous interval anymore
                tEndParameter = 0;
            }
            else if (forcePointAtEnd)
            {
                tValues.Add(_spline3D.Length);
                pointsLocal.Add(addPointPlaceHolder);
                directionVectorsLocal.Add(addVectorPlaceHolder);
                normalVectorsLocal.Add(addVectorPlaceHolder);
                //-Tolerance.Snap1D < (difference=t-tEnd) < Tolerance.Snap1D indicates tPrevious=tEnd, which means that we don't care about the previous interval anymore
                tEndParameter = 0;
            }

            int size = tValues.Count; /*tValues.Count = pointsLocal.Count =directionVectorsLocal.Count  =normalVectorsLocal.Count */


            // Each iteration evaluates, projects and differentiates the shared spline and curve
            // concurrently with the others.
            Parallel.For(0, size, (int i) =>
            {
                var p = (Point3DS)_spline3D.GetPoint3D(tValues[i]);
                if (doProject)
                {
                    Curve.ProjectPoint(ref p);
                }

                pointsLocal[i] = p;

                Vector3D v = GetDirectionVector(tValues[i], p, true);
                directionVectorsLocal[i] = v;
                // Without normals the placeholder vectors stay in normalVectorsLocal and are still
                // appended below.
                if (!computeNormals)
                {
                    return;
                }

                var n = (Vector3DS)_spline3D.GetN(tValues[i]);
                n.Normalize();
                normalVectorsLocal[i] = n;
            });

            // All three output lists must be non-null here, since AddRange is called on each.
            points.AddRange(pointsLocal);
            directionVectors.AddRange(directionVectorsLocal);
            normalVectors.AddRange(normalVectorsLocal);

            // Unlike the sequential version, the remainder here is tEnd - t without an absolute
            // value.
            return tEndParameter;
        }

        /// <summary>
        /// Backward sampling without normals: pass tStart &gt; tEnd and a positive step; the end
        /// point is always added.
        /// </summary>
        public double GetPointList3DBackward(List<Point3D> points, List<Vector3D> directionVectors, bool doProject, double tStart,
            double tEnd, double tStep)
        {
            return GetPointList3D(points, directionVectors, null, false, doProject, tStart, tEnd, tStep, true, true);
        }

        /// <summary>
        /// Backward sampling with optional normals.
        /// </summary>
        public double GetPointList3DBackward(List<Point3D> points, List<Vector3D> directionVectors, List<Vector3D> normalVectors, bool doProject, double tStart,
            double tEnd, double tStep, bool forcePointAtEnd = true)
        {
            return GetPointList3D(points, directionVectors, normalVectors, normalVectors != null, doProject, tStart, tEnd, tStep, true, forcePointAtEnd);
        }

        /// <summary>
        /// False when the curve is projected along a single axis or either plane is XYZ; in those
        /// cases the unprojected tangent, with the axis component removed, is used as it is.
        /// </summary>
        private bool DoNeedToProject()
        {
            if (Curve.ProjectionPlane == EnumProjection.X || Curve.ProjectionPlane == EnumProjection.Y ||
                Curve.ProjectionPlane == EnumProjection.Z || Curve.ProjectionPlane == EnumProjection.XYZ || Curve.CurvePlane == EnumProjection.XYZ)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the spline tangent, normalized or not, and zeroes the component along the axis of a
        /// single-axis projection plane. For plane X, (0.6, 0.8, 0) becomes (0, 0.8, 0). Zeroing
        /// happens after normalization, so the result can be shorter than 1.
        /// </summary>
        private Vector3D GetDirectionVectorUnProjected(double t, bool normalize)
        {
            Vector3DS dv = normalize ? _spline3D.GetDirectionVector(t) : _spline3D.GetDirectionVectorNotNormalized(t);

            // Other projection planes leave all three components untouched.
            if (Curve.ProjectionPlane == EnumProjection.X)
            {
                dv.X = 0;
            }
            else if (Curve.ProjectionPlane == EnumProjection.Y)
            {
                dv.Y = 0;
            }
            else if (Curve.ProjectionPlane == EnumProjection.Z)
            {
                dv.Z = 0;
            }

            return dv;
        }

        /// <summary>
        /// When projection is needed, the axis-stripped tangent is mapped through the curve at
        /// point p, which must lie on or near the projected curve for a meaningful result.
        /// </summary>
        public Vector3D GetDirectionVector(double t, Point3D p, bool normalize = true)
        {
            var dv = GetDirectionVectorUnProjected(t, normalize);
            // Single-axis and XYZ cases return the vector from GetDirectionVectorUnProjected
            // without further mapping.
            if (!DoNeedToProject())
            {
                return dv;
            }

            return Curve.GetProjectedVector(dv, p, true);
        }

        /// <summary>
        /// Always returns an unnormalized tangent; when projection is needed, the projected
        /// position at t is computed first so the curve can map the tangent there.
        /// </summary>
        public Vector3D GetDirectionVector(double t)
        {
            // The projection path evaluates the spline twice, once for the position and once for
            // the tangent.
            if (DoNeedToProject())
            {
                Point3D position = GetPointProjected(t);
                var dv = GetDirectionVector(t, position, false);
                return dv;
            }

            var dvDefault = GetDirectionVectorUnProjected(t, false);
            return dvDefault;
        }

        /// <summary>
        /// Function return maximum 20 CurvePoints
        /// </summary>
        /// <param name="projectionSegment">ProjectionSegment: must have only 2 points</param>
        /// <param name="normal">Normal vector bwtween Curvepoint (this).surfaceNormalIn and ext = normal</param>
        /// <returns></returns>
        public List<CurvePoint> IntersectProjectionCurveFindAllRoots(CurveSegment projectionSegment, Vector3D normal)
        {
            // Scales the normal to the model's maximum size, so the axis test below works on large
            // components.
            double maxDim = Tolerance.MaxSize;
            Vector3D ns = normal * maxDim;

            //Normal not aligned with axis x,y or z --> NO solution
            if (Math.Abs(ns.X * ns.Y) > Tolerance.Intersect || Math.Abs(ns.X * ns.Z) > Tolerance.Intersect ||
                Math.Abs(ns.Y * ns.Z) > Tolerance.Intersect)
            {
                // The normal must be aligned with an axis: every pairwise product of components
                // must stay below Tolerance.Intersect. (0, 0, 1) passes; (0.6, 0.8, 0) gives a
                // large X*Y product and yields null.
                return null;
            }

            //Because proj segment has only two curve points (0 and SplineLength)
            return IntersectProjectionCurveFindAllRoots(projectionSegment, ns, 0, projectionSegment.Spline3D.Length, 0.0,
                _spline3D.Length);
        }

        /// <summary>
        /// Single-result variant: the same axis test, then one iterative search over the whole of
        /// both splines.
        /// </summary>
        public CurvePoint IntersectProjectionCurve(CurveSegment projectionSegment, Vector3D normal)
        {
            // The scaling makes the axis test reject small off-axis components that would be
            // negligible unscaled.
            double maxDim = Tolerance.MaxSize;
            Vector3D ns = normal * maxDim;

            //Normal not aligned with axis x,y or z --> NO solution
            if (Math.Abs(ns.X * ns.Y) > Tolerance.Intersect || Math.Abs(ns.X * ns.Z) > Tolerance.Intersect ||
                Math.Abs(ns.Y * ns.Z) > Tolerance.Intersect)
            {
                return null;
            }

            //Because proj segment has only two curve points (0 and SplineLength)
            return IntersectProjectionCurveIterative(projectionSegment, ns, 0, projectionSegment.Spline3D.Length, 0.0,
                _spline3D.Length);
        }

        /// <summary>
        /// Will project and check if the point is in plane normal to ProjectionPlane of this segment
        /// If two intersections are found the one parallel to the off axis is chosen!
        /// </summary>
        /// <param name="point"> point with possibly correct coordinates in other than the current plane</param>
        /// <param name="projectionPlane"></param>
        /// <param name="p">Point3DS found to be covered by *this</param>
        /// <returns></returns>
        private bool IsLocationSegmentPointOnSegment(CurvePoint point, EnumProjection projectionPlane, out Point3DS p)
        {
            //Location segments in Location plane X, Y, or Z,
            p = new Point3DS();
            // The projection plane must name exactly two coordinates, such as XY; single-axis or
            // general planes give false.
            var projAxis = projectionPlane.GetCoordinates();
            if (projAxis.Count != 2)
            {
                return false;
            }

            // The coordinates shared with this curve's plane decide which known value of the point
            // to intersect at and which to compare.
            var commonCoordinates = projectionPlane.GetCommonCoordinates(Curve.CurvePlane);
            // With one shared coordinate, the spline is cut at that coordinate and the other known
            // coordinate is compared.
            if (commonCoordinates.Count == 1)
            {
                var otherKnownCoordinate = projAxis.FirstOrDefault(c => c != commonCoordinates[0]);
                if (otherKnownCoordinate == EnumCoordinate.Undefined)
                {
                    return false;
                }

                return IsLocationSegmentPointOnSegment(point, commonCoordinates[0], otherKnownCoordinate, out p);
            }
            else if (commonCoordinates.Count == 2)
            {
                // With two shared coordinates, both orders are tried and the first match wins.
                if (IsLocationSegmentPointOnSegment(point, commonCoordinates[0], commonCoordinates[1], out p))
                {
                    return true;
                }
                else
                {
                    if (IsLocationSegmentPointOnSegment(point, commonCoordinates[1], commonCoordinates[0], out p))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Cuts this spline with the plane where intersectionAxis equals the point's value,
        /// projects each hit onto the curve, and accepts the first whose other known coordinate
        /// matches within Tolerance.Snap1D. On false, p may still hold the last candidate tried, so
        /// callers use it only when true is returned.
        /// </summary>
        private bool IsLocationSegmentPointOnSegment(PointObject point, EnumCoordinate intersectionAxis, EnumCoordinate axisOfOtherKnownCoordinate, out Point3DS p)
        {
            p = new Point3DS();

            //Find intersection on the location segment when spline is intersecting the known plane 
            //and check found point in X
            if (Spline3D.IntersectPlane(intersectionAxis.ToEnumIntersectPlane(), point.GetCoordinate(intersectionAxis), out List<Tuple<double, Point3D>> points))
            {
                // Hits are tried in the order the spline returns them.
                foreach (var tp in points)
                {
                    p.X = tp.Item2.X;
                    p.Y = tp.Item2.Y;
                    p.Z = tp.Item2.Z;
                    Curve.ProjectPoint(ref p); //define the curve in remaining coordinate also
                    // Projection fills in the coordinate the spline does not define before the
                    // comparison.
                    if (Math.Abs(p.GetCoordinate(axisOfOtherKnownCoordinate) - point.GetCoordinate(axisOfOtherKnownCoordinate)) < Tolerance.Snap1D)
                    {
                        // Both known coordinates are snapped to the exact input values so the
                        // returned point matches the location segment exactly.
                        p.SetCoordinate(axisOfOtherKnownCoordinate, point.GetCoordinate(axisOfOtherKnownCoordinate));
                        p.SetCoordinate(intersectionAxis, point.GetCoordinate(intersectionAxis)); //Should be equal to  ProjPlane = known number
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tests whether a point lies on this spline using only the two coordinates of the curve's
        /// projection plane. The spline is cut at the point's first coordinate and the second is
        /// compared, then the other way round. Other projection planes give false.
        /// </summary>
        private bool IsCurvePointOnLocationSegment(CurvePoint point)
        {
            // Each case uses the two coordinates named by the plane and ignores the third.
            EnumProjection projPlane = this.Curve.ProjectionPlane;
            switch (projPlane)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    {
                        // A single CurvePoint is reused for all hits; only its coordinates are
                        // overwritten.
                        List<IntersectEntry> intersectionPoints = new List<IntersectEntry>();
                        CurvePoint projectedPoint = new CurvePoint();

                        //1 iteration => Plane x=pointValue and look at found matches y=yLocSegmentPoint
                        Spline3D.IntersectPlane(EnumIntersectPlane.X, point.X, ref intersectionPoints);
                        foreach (IntersectEntry intersectionPointInSpace in intersectionPoints)
                        {
                            projectedPoint.X = intersectionPointInSpace.Spline3D.GetX(intersectionPointInSpace.t);
                            projectedPoint.Y = intersectionPointInSpace.Spline3D.GetY(intersectionPointInSpace.t);
                            projectedPoint.Z = intersectionPointInSpace.Spline3D.GetZ(intersectionPointInSpace.t);
                            if (Math.Abs(point.Y - projectedPoint.Y) < Tolerance.Snap1D)
                            {
                                return true;
                            }
                        }

                        // The list is cleared so that the second cut does not re-examine hits from
                        // the first.
                        intersectionPoints.Clear();
                        //Plane y=PointValue and look at matches x=xLocSegmentPoint
                        CurvePoint projectedPoint2 = new CurvePoint();
                        Spline3D.IntersectPlane(EnumIntersectPlane.Y, point.Y, ref intersectionPoints);
                        foreach (IntersectEntry intersectionPointInSpace in intersectionPoints)
                        {
                            projectedPoint2.X = intersectionPointInSpace.Spline3D.GetX(intersectionPointInSpace.t);
                            projectedPoint2.Y = intersectionPointInSpace.Spline3D.GetY(intersectionPointInSpace.t);
                            projectedPoint2.Z = intersectionPointInSpace.Spline3D.GetZ(intersectionPointInSpace.t);
                            if (Math.Abs(point.X - projectedPoint2.X) < Tolerance.Snap1D)
                            {
                                return true;
                            }
                        }

                        break;
                    }

                // XZ case: cut at the point's X and compare Z, then cut at Z and compare X.
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    {
                        List<IntersectEntry> intersectionPoints = new List<IntersectEntry>();
                        CurvePoint projectedPoint = new CurvePoint();
                        Spline3D.IntersectPlane(EnumIntersectPlane.X, point.X, ref intersectionPoints);
                        foreach (IntersectEntry intersectionPointInSpace in intersectionPoints)
                        {
                            projectedPoint.X = intersectionPointInSpace.Spline3D.GetX(intersectionPointInSpace.t);
                            projectedPoint.Y = intersectionPointInSpace.Spline3D.GetY(intersectionPointInSpace.t);
                            projectedPoint.Z = intersectionPointInSpace.Spline3D.GetZ(intersectionPointInSpace.t);
                            if (Math.Abs(point.Z - projectedPoint.Z) < Tolerance.Snap1D)
                            {
                                return true;
                            }
                        }

                        intersectionPoints.Clear();
                        CurvePoint projectedPoint2 = new CurvePoint();
                        Spline3D.IntersectPlane(EnumIntersectPlane.Z, point.Z, ref intersectionPoints);
                        foreach (IntersectEntry intersectionPointInSpace in intersectionPoints)
                        {
                            projectedPoint2.X = intersectionPointInSpace.Spline3D.GetX(intersectionPointInSpace.t);
                            projectedPoint2.Y = intersectionPointInSpace.Spline3D.GetY(intersectionPointInSpace.t);
                            projectedPoint2.Z = intersectionPointInSpace.Spline3D.GetZ(intersectionPointInSpace.t);
                            if (Math.Abs(point.X - projectedPoint2.X) < Tolerance.Snap1D)
                            {
                                return true;
                            }
                        }

                        break;
                    }

                // YZ case: cut at the point's Y and compare Z, then cut at Z and compare Y.
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    {
                        List<IntersectEntry> intersectionPoints = new List<IntersectEntry>();
                        CurvePoint projectedPoint = new CurvePoint();
                        Spline3D.IntersectPlane(EnumIntersectPlane.Y, point.Y, ref intersectionPoints);
                        foreach (IntersectEntry intersectionPointInSpace in intersectionPoints)
                        {
                            projectedPoint.X = intersectionPointInSpace.Spline3D.GetX(intersectionPointInSpace.t);
                            projectedPoint.Y = intersectionPointInSpace.Spline3D.GetY(intersectionPointInSpace.t);
                            projectedPoint.Z = intersectionPointInSpace.Spline3D.GetZ(intersectionPointInSpace.t);
                            if (Math.Abs(point.Z - projectedPoint.Z) < Tolerance.Snap1D)
                            {
                                return true;
                            }
                        }

                        intersectionPoints.Clear();
                        CurvePoint projectedPoint2 = new CurvePoint();
                        Spline3D.IntersectPlane(EnumIntersectPlane.Z, point.Z, ref intersectionPoints);
                        foreach (IntersectEntry intersectionPointInSpace in intersectionPoints)
                        {
                            projectedPoint2.X = intersectionPointInSpace.Spline3D.GetX(intersectionPointInSpace.t);
                            projectedPoint2.Y = intersectionPointInSpace.Spline3D.GetY(intersectionPointInSpace.t);
                            projectedPoint2.Z = intersectionPointInSpace.Spline3D.GetZ(intersectionPointInSpace.t);
                            if (Math.Abs(point.Y - projectedPoint2.Y) < Tolerance.Snap1D)
                            {
                                return true;
                            }
                        }

                        break;
                    }
            }

            // Reached when no cut produced a matching hit or the projection plane has no case.
            return false;
        }


        /// <summary>
        /// ProjectionSegment: must have only 2 points
        /// Function return maximum 20 CurvePoints
        /// </summary>
        /// <param name="projectionSegment"></param>
        /// <param name="ns">Normal vector bwtween Curvepoint (this).surfaceNormalIn and ext = normal * maxDimension of analyzed surface!</param>
        /// <param name="tStartProj"></param>
        /// <param name="tEndProj"></param>
        /// <param name="tStartCurve"></param>
        /// <param name="tEndCurve"></param>
        /// <returns></returns>
        private CurvePoint IntersectProjectionCurveIterative(CurveSegment projectionSegment, Vector3D ns,
            double tStartProj, double tEndProj, double tStartCurve, double tEndCurve)
        {
            // Before any iteration, the end points of both segments are checked against the other.
            // These checks do not depend on the t bounds, so when one succeeds every call returns
            // the same point.
            if (projectionSegment.IsCurvePointOnLocationSegment(StartPoint))
            {
                return new CurvePoint((Point3D)StartPoint);
            }

            if (projectionSegment.IsCurvePointOnLocationSegment(EndPoint))
            {
                return new CurvePoint((Point3D)EndPoint);
            }
            // A projection segment's end point lying on this segment is returned with its known
            // coordinates snapped to exact values.
            if (IsLocationSegmentPointOnSegment(projectionSegment.StartPoint, projectionSegment.Curve.ProjectionPlane,
                    out var locP))
            {
                return new CurvePoint(locP);
            }
            
            if (IsLocationSegmentPointOnSegment(projectionSegment.EndPoint, projectionSegment.Curve.ProjectionPlane,
                    out locP))
            {
                return new CurvePoint(locP);
            }


            // The dominant axis of the scaled normal picks the 2D plane for the equations: a Z
            // component gives XY, else Y gives XZ, else X gives YZ. For example (0, 0, MaxSize)
            // gives XY.
            EnumProjection projectionPlaneCase;
            if (Math.Abs(ns.Z) > Tolerance.Default)
            {
                projectionPlaneCase = EnumProjection.XY;
            }
            else if (Math.Abs(ns.Y) > Tolerance.Default)
            {
                projectionPlaneCase = EnumProjection.XZ;
            }
            else if (Math.Abs(ns.X) > Tolerance.Default)
            {
                projectionPlaneCase = EnumProjection.YZ;
            }
            else
            {
                // A zero normal leaves no plane to intersect in.
                return null; // no solutions 
            }

            // Hands the chosen plane and both parameter ranges to the Newton solver.
            return IntersectCurveLocationCurve(projectionSegment, projectionPlaneCase, tStartProj, tEndProj, tStartCurve,
                tEndCurve);
        }

        /// <summary>
        /// Splits this segment's range into 20 equal parts and searches each for one intersection
        /// with the projection segment; a range of 10 gives parts of 0.5. A solution is kept only
        /// if it lies farther than the snap distance from the previously added one.
        /// </summary>
        private List<CurvePoint> IntersectProjectionCurveFindAllRoots(CurveSegment projectionSegment, Vector3D ns,
            double tStartProj, double tEndProj, double tStartCurve, double tEndCurve)
        {
            var solutions = new List<CurvePoint>();
            // At most 20 solutions, one per sub-interval.
            var step = 20; //max number of roots
            var delta = (tEndCurve - tStartCurve) / step;
            for (var i = 0; i < step; ++i)
            {
                var tStartCurveLocal = tStartCurve + i * delta;
                var tEndCurveLocal = tStartCurveLocal + delta;
                var foundSolution =
                    IntersectProjectionCurveIterative(projectionSegment, ns, tStartProj, tEndProj, tStartCurveLocal,
                        tEndCurveLocal);
                // Only the last stored solution is compared, so a duplicate separated by another
                // solution is still added.
                if (foundSolution != null)
                {
                    if (solutions.Count > 0)
                    {
                        if ((foundSolution.Point3D - solutions[^1].Point3D).LengthSquared > Tolerance.SnapSquared)
                        {
                            solutions.Add(foundSolution);
                        }
                    }
                    else
                    {
                        solutions.Add(foundSolution);
                    }
                }
            }


            return solutions;
        }

        /// <summary>
        /// Defines a system of two nonlinear equation.
        /// p1 is a point on *this.
        /// p2 is the a point on the LocationSegment.
        /// p1_x-p2_x=0
        /// p1_y-p2_y=0
        /// with respect to tProj,tSurf
        /// </summary>
        /// <param name="projectionSegment">Segment defining the fixed coordinate (projection segment)</param>
        /// <param name="projectionPlaneCase">Plane normal to the fixed coordinate (XY,XZ,YZ)</param>
        /// <param name="tStartProj"></param>
        /// <param name="tEndProj"></param>
        /// <param name="tStartCurve"></param>
        /// <param name="tEndCurve"></param>
        /// <returns></returns>
        private CurvePoint IntersectCurveLocationCurve(CurveSegment projectionSegment, EnumProjection projectionPlaneCase, double tStartProj, double tEndProj, double tStartCurve, double tEndCurve)
        {
            // Solves pProj(tProj) = pCurve(tCurve) in two coordinates by Newton iteration. f1 and
            // f2 are the residuals, and f1X, f1Y, f2X, f2Y are the Jacobian entries with respect
            // to tProj and tCurve.
            double f1 = 0;
            double f2 = 0;
            double f1X = 0;
            double f1Y = 0;
            double f2X = 0;
            double f2Y = 0;
            // The residual limit on f1² + f2² is (1.5 · Tolerance.Intersect)², so a match is
            // accepted when the 2D gap is below 1.5 times Tolerance.Intersect.
            double tol = Tolerance.Intersect * Tolerance.Intersect * 3d * 3d / 4d;

            //More than 4 variations gives almost same result(2.0309227694329666E-05 which is almost the same as tol =Tolerance.Snap*Tolerance.Snap
            //The condition for 5Var Tolerance.Intersect * Tolerance.Intersect + 2.896021e-5; the value constant is cumulative exponential average of the difference between the 5-var result with subsequent results for 6,7,8,9,10 vars as measured on multiple benchmarks
            for (int variations = 0; variations <= 4; variations++)
            {
                // Five start pairs at 0, ¼, ½, ¾ and 1 of both ranges, moved together along the
                // diagonal; each start gets up to 30 iterations.
                var tProj = tStartProj + variations * (tEndProj - tStartProj) / 4;
                var tCurve = tStartCurve + variations * (tEndCurve - tStartCurve) / 4d;
                Point3DS pProj = (Point3DS)projectionSegment._spline3D.GetPoint3D(tProj);
                Point3DS pCurve = (Point3DS)_spline3D.GetPoint3D(tCurve);
                // When this curve's plane differs from the projection segment's plane, points of
                // this curve are projected so that both sides are compared in the same space.
                if (Curve.CurvePlaneEquals(projectionSegment.Curve.ProjectionPlane) == false)
                {
                    Curve.ProjectPoint(ref pCurve);
                }

                // Picks the two coordinates of the chosen plane; the third coordinate does not
                // enter the equations.
                switch (projectionPlaneCase)
                {
                    case EnumProjection.XY:
                        f1 = pProj.X - pCurve.X;
                        f2 = pProj.Y - pCurve.Y;
                        break;
                    case EnumProjection.XZ:
                        f1 = pProj.X - pCurve.X;
                        f2 = pProj.Z - pCurve.Z;
                        break;
                    case EnumProjection.YZ:
                        f1 = pProj.Y - pCurve.Y;
                        f2 = pProj.Z - pCurve.Z;
                        break;
                }

                //Iterative procedure
                for (int i = 0; i < 30; i++)
                {
                    //f(x) = f(f1,f2) where
                    //f1(x,y) = r1x(x,y)-r2x(x,y)=c1(x)+c2(x)-c3(y)-c4(y)
                    //f2(x,y) = r1y(x,y)-r2y(x,y)=c5(x)+c6(x)-c7(y)-c8(y)

                    //Root iterations
                    if (f1 * f1 + f2 * f2 < tol)
                    {
                        // Returns the (possibly projected) point on this curve, not the point on
                        // the projection segment.
                        return new CurvePoint(pCurve);
                    }

                    // The Newton step is taken from the current parameters, which are kept for the
                    // convergence test.
                    var previousTCurve = tCurve;
                    var previousTProj = tProj;
                    // The residual's derivative is tangent1 with respect to tProj and minus
                    // tangent2 with respect to tCurve, which gives the signs assigned below.
                    var tangent1 = projectionSegment._spline3D.GetDirectionVectorNotNormalized(previousTProj);
                    var tangent2 = _spline3D.GetDirectionVectorNotNormalized(previousTCurve);
                    // For a projected curve, the tangent is projected at the current point so that
                    // it matches the projected positions used in the residual.
                    if (false == Curve.CurvePlaneEquals(projectionSegment.Curve.ProjectionPlane))
                    {
                        tangent2 = GetDirectionVector(tCurve, pCurve, false);
                    }

                    // The Jacobian entries are read from the same two coordinates as the residual.
                    switch (projectionPlaneCase)
                    {
                        case EnumProjection.XY:
                            f1X = tangent1.X;
                            f1Y = -tangent2.X;

                            f2X = tangent1.Y;
                            f2Y = -tangent2.Y;
                            break;
                        case EnumProjection.XZ:
                            f1X = tangent1.X;
                            f1Y = -tangent2.X;

                            f2X = tangent1.Z;
                            f2Y = -tangent2.Z;
                            break;
                        case EnumProjection.YZ:
                            f1X = tangent1.Y;
                            f1Y = -tangent2.Y;

                            f2X = tangent1.Z;
                            f2Y = -tangent2.Z;
                            break;
                    }

                    //construct Jacobi inverse matrix
                    double det = f1X * f2Y - f1Y * f2X;
                    // A near-singular Jacobian, meaning the tangents are parallel in this plane,
                    // abandons this start and moves to the next start pair.
                    if (Math.Abs(det) < 1e-10) // If det = 0 no solution is found  - division by zero in jacobi matrix 
                    {
                        break; // no solution found
                    }

                    double tProjAdd, tCurveAdd;
                    // Solves the 2x2 system by elimination. When f1X is near zero, the first
                    // equation gives the tCurve step directly and the second gives the tProj step.
                    if (Math.Abs(f1X) < Tolerance.Default)
                    {
                        tCurveAdd = f1 / f1Y;
                        tProjAdd = (f2 - f2Y * tCurveAdd) / f2X;
                    }
                    else
                    {
                        // General case: tProj is eliminated from the second equation, then
                        // recovered from the first.
                        tCurveAdd = (f2 - f2X * f1 / f1X) / (f2Y - f1Y * f2X / f1X);
                        tProjAdd = (f1 - f1Y * tCurveAdd) / f1X;
                    }

                    // Newton update, t_new = t - J⁻¹·f; both parameters are clamped to their
                    // ranges below.
                    tProj = previousTProj - tProjAdd;
                    tCurve = previousTCurve - tCurveAdd;

                    /*Clamp to [ (0, s.Length)_proj, (0, s.Length)_curve ]*/
                    if (tProj > tEndProj)
                    {
                        tProj = tEndProj;
                    }
                    else if (tProj < tStartProj)
                    {
                        tProj = tStartProj;
                    }

                    if (tCurve > tEndCurve)
                    {
                        tCurve = tEndCurve;
                    }
                    else if (tCurve < tStartCurve)
                    {
                        tCurve = tStartCurve;
                    }

                    // Tiny steps in both parameters end this start without re-testing the
                    // residual, and the next start pair is tried.
                    var deltaT = Math.Abs(tCurve - previousTCurve);
                    var deltaS = Math.Abs(tProj - previousTProj);
                    if (deltaT < Tolerance.Intersect && deltaS < Tolerance.Intersect)
                    {
                        break;
                    }

                    // Re-evaluates both points at the new parameters so the next iteration tests
                    // the updated residual.
                    pProj = (Point3DS)projectionSegment._spline3D.GetPoint3D(tProj);
                    pCurve = (Point3DS)_spline3D.GetPoint3D(tCurve);
                    if (Curve.CurvePlaneEquals(projectionSegment.Curve.ProjectionPlane) == false)
                    {
                        Curve.ProjectPoint(ref pCurve);
                    }

                    switch (projectionPlaneCase)
                    {
                        case EnumProjection.XY:
                            f1 = pProj.X - pCurve.X;
                            f2 = pProj.Y - pCurve.Y;
                            break;
                        case EnumProjection.XZ:
                            f1 = pProj.X - pCurve.X;
                            f2 = pProj.Z - pCurve.Z;
                            break;
                        case EnumProjection.YZ:
                            f1 = pProj.Y - pCurve.Y;
                            f2 = pProj.Z - pCurve.Z;
                            break;
                    }
                }
            }

            // None of the five starts reached the residual limit.
            return null; //no solution found
        }

        /// <summary>
        /// Covers the whole spline regardless of any parameter range the caller works with.
        /// </summary>
        internal BoundingBox GetBoundingBox()
        {
            return Spline3D.GetBoundingBox();
        }

        internal BoundingBox GetBoundingBox(double tStart, double tEnd)
        {
            return Spline3D.GetBoundingBox(tStart, tEnd);
        }

        /// <summary>
        /// Extremes along one axis, delegated to the spline.
        /// </summary>
        internal Tuple<double, double> GetXExtema()
        {
            return Spline3D.GetXExtrema();
        }

        internal Tuple<double, double> GetYExtema()
        {
            return Spline3D.GetYExtrema();
        }

        internal Tuple<double, double> GetZExtema()
        {
            return Spline3D.GetZExtrema();
        }

        /// <summary>
        /// Intersects this segment with another over both full parameter ranges.
        /// </summary>
        public List<CurvePoint> IntersectCurveSegment(CurveSegment intCurveSegment, int solMax, double tolerance)
        {
            return IntersectCurveSegment(intCurveSegment, solMax, tolerance, 0, Spline3D.Length, 0,
                intCurveSegment.Spline3D.Length);
        }

        public List<CurvePoint> IntersectCurveSegment(CurveSegment intCurveSegment, int solMax, double tolerance,
            double tStartThis, double tEndThis, double tStartIntCurveSeg, double tEndIntCurveSeg)
        {
            // A bounding-box test with a margin of 1 rejects distant segments before any root
            // finding.
            var bbox = GetBoundingBox();
            var bboxInt = intCurveSegment.GetBoundingBox();
            if (!bbox.IsOverlappingOrTouching(bboxInt, 1d))
            {
                return new List<CurvePoint>();
            }

            // Segments that coincide over the ranges are treated as having no intersection points.
            if (IsEqualToOnInterval(intCurveSegment, tStartThis, tEndThis, tStartIntCurveSeg, tEndIntCurveSeg))
            {
                return new List<CurvePoint>();
            }


            //Special case where only one solution is expected
            if (solMax > 1)
            {
                // Two straight segments meet at most once, so the search stops after one hit.
                if (IsSegmentStraight() && intCurveSegment.IsSegmentStraight())
                {
                    solMax = 1; //Two lines can only intersect in one point
                }
            }


            var finalIntersectionPoints = new List<CurvePoint>();

            // XY is searched first; XZ and YZ are searched only while the previous plane returned
            // fewer than solMax points.
            var intersections =
                IntersectCurveSegment(intCurveSegment, EnumProjection.XY, solMax, tolerance, tStartThis, tEndThis, tStartIntCurveSeg, tEndIntCurveSeg);
            foreach (var ip in intersections)
            {
                if (finalIntersectionPoints.Count == solMax)
                {
                    return finalIntersectionPoints;
                }

                finalIntersectionPoints.Add(ip);
            }

            // The condition uses the count from the last plane searched, not the accumulated
            // total.
            if (intersections.Count < solMax)
            {
                intersections =
                    IntersectCurveSegment(intCurveSegment, EnumProjection.XZ, solMax, tolerance, tStartThis, tEndThis, tStartIntCurveSeg, tEndIntCurveSeg);
                foreach (var ip in intersections)
                {
                    if (finalIntersectionPoints.Count == solMax)
                    {
                        return finalIntersectionPoints;
                    }

                    // Later planes skip points already found, so the same crossing seen in two
                    // planes is kept once.
                    finalIntersectionPoints.AddIfValueNotExisting(ip);
                }
            }

            if (intersections.Count < solMax)
            {
                intersections =
                    IntersectCurveSegment(intCurveSegment, EnumProjection.YZ, solMax, tolerance, tStartThis, tEndThis, tStartIntCurveSeg, tEndIntCurveSeg);
                foreach (var ip in intersections)
                {
                    if (finalIntersectionPoints.Count == solMax)
                    {
                        return finalIntersectionPoints;
                    }

                    finalIntersectionPoints.AddIfValueNotExisting(ip);
                }
            }

            return finalIntersectionPoints;
        }

        /// <summary>
        /// Searches a single 2D plane over full ranges after the same bounding-box test.
        /// </summary>
        public List<CurvePoint> IntersectCurveSegment(CurveSegment intCurveSegment, EnumProjection activeSpace, int solMax, double tolerance)
        {
            var bbox = GetBoundingBox();
            var bboxInt = intCurveSegment.GetBoundingBox();
            if (!bbox.IsOverlappingOrTouching(bboxInt, 1d))
            {
                return new List<CurvePoint>();
            }

            return IntersectCurveSegment(intCurveSegment, activeSpace, solMax, tolerance, 0, Spline3D.Length, 0,
                intCurveSegment.Spline3D.Length);
        }

        private List<CurvePoint> IntersectCurveSegment(CurveSegment intCurveSegment, EnumProjection activeSpace, int solMax, double tolerance,
            double tStartThis, double tEndThis, double tStartIntCurveSeg, double tEndIntCurveSeg)
        {
            // Root pairs are solved in 2D, then verified in 3D below.
            var intersectionPoints = new List<CurvePoint>();

            // The parameter tolerance passed to the root finder is (tolerance/10)² · 2/3;
            // tolerance 0.01 gives about 6.7e-7.
            double deltaTSquared = tolerance / 10 * (tolerance / 10) * 2d / 3d;

            // The helper returns matching parameter lists, one entry per root, for both segments.
            if (IntersectHelper.FindRoots2D(this, intCurveSegment, activeSpace, tStartThis, tEndThis,
                tStartIntCurveSeg, tEndIntCurveSeg, deltaTSquared, solMax, out var tRootsThis, out var tRootsInt))
            {
                for (var i = 0; i < tRootsThis.Count; i++)
                {
                    // Both points are projected onto their curves' planes before the 3D distance
                    // test.
                    var curvePoint1 = new CurvePoint(GetPointProjected(tRootsThis[i])); //projected if not on plane
                    var curvePoint2 = new CurvePoint(intCurveSegment.GetPointProjected(tRootsInt[i]));

                    // The spline normal at the root is stored as both incoming and outgoing normal
                    // of the new point.
                    curvePoint1.SurfaceNormalIn = (Vector3DS)this.Spline3D.GetN(tRootsThis[i]);
                    curvePoint1.SurfaceNormalOut = curvePoint1.SurfaceNormalIn;

                    //Check if the found intersections are close enough
                    if ((curvePoint1.Point3D - curvePoint2.Point3D).LengthSquared < tolerance * tolerance)
                    {
                        intersectionPoints.Add(curvePoint1);
                    }

                    if (intersectionPoints.Count == solMax)
                    {
                        return intersectionPoints; //only find solMax points
                    }
                }
            }

            return intersectionPoints;
        }


        /*Case only the shortest distance on this Segment, with respect to IntCurveSegment Returned */

        public List<CurvePoint> FindShortestDistCurveSegment(CurveSegment intCurveSegment, int solMax,
            double toleranceInt, double toleranceNearest, double toleranceBBCheck,
            out List<CurvePoint> shortestDistPointOnThisSegment, out List<CurvePoint> shortestDistPointOnIntersectionSegment,
            out CurvePoint snappedEndPointOnThisSegment, out CurvePoint snappedEndPointOnIntersectionSegment) =>
            FindShortestDistCurveSegment(intCurveSegment, solMax, toleranceInt, toleranceNearest,
                toleranceBBCheck, 0, Spline3D.Length, 0, intCurveSegment.Spline3D.Length,
                out shortestDistPointOnThisSegment, out shortestDistPointOnIntersectionSegment,
                out snappedEndPointOnThisSegment, out snappedEndPointOnIntersectionSegment);


        /// <summary>
        /// Finds exact intersections and near-misses between two segments. Exact intersections go
        /// to the return list, near pairs to the two shortestDist lists, and a pair snapping to a
        /// segment end point to the snapped outputs. All outputs are initialized first so that
        /// every return leaves them defined.
        /// </summary>
        public List<CurvePoint> FindShortestDistCurveSegment(CurveSegment intCurveSegment, int solMax,
            double toleranceIntersection, double toleranceNearestPointDistance, double toleranceBBCheck, double tStartThis, double tEndThis,
            double tStartIntCurveSeg, double tEndIntCurveSeg, out List<CurvePoint> shortestDistPointOnThisSegment,
            out List<CurvePoint> shortestDistPointOnIntersectionSegment, out CurvePoint snappedEndPointOnThisSegment,
            out CurvePoint snappedEndPointOnIntersectionSegment)
        {
            shortestDistPointOnThisSegment = new List<CurvePoint>();
            shortestDistPointOnIntersectionSegment = new List<CurvePoint>();
            snappedEndPointOnThisSegment = null;
            snappedEndPointOnIntersectionSegment = null;
            var bbox = GetBoundingBox();
            var bboxInt = intCurveSegment.GetBoundingBox();
            // Here the bounding-box margin comes from the caller instead of the fixed 1 used by
            // IntersectCurveSegment.
            if (!bbox.IsOverlappingOrTouching(bboxInt, toleranceBBCheck))
            {
                return new List<CurvePoint>();
            }

            var intersectionPoints = new List<CurvePoint>();
            // Coinciding segments give an empty result and leave the out lists empty.
            if (IsEqualToOnInterval(intCurveSegment, tStartThis, tEndThis, tStartIntCurveSeg, tEndIntCurveSeg))
            {
                return new List<CurvePoint>();
            }

            // Without the 2/3 factor used by IntersectCurveSegment; toleranceIntersection 0.01
            // gives 1e-6.
            double deltaTSquared = toleranceIntersection / 10 * (toleranceIntersection / 10);

            // The helper returns three sets: shortest-distance root pairs, exact-intersection
            // roots and end-snap root pairs.
            if (IntersectHelper.FindRoots2DShortestDistIn3D(this, intCurveSegment, tStartThis, tEndThis,
                tStartIntCurveSeg, tEndIntCurveSeg, deltaTSquared, solMax, out var rootsPairs,
                out var rootsInExactIntersection, out var rootPairEndSnap))
            {
                // Each root pair becomes an intersection, a near pair or nothing, according to the
                // 3D distance between its projected points.
                foreach (var roots in rootsPairs)
                {
                    CurvePoint cp1 = new CurvePoint(GetPointProjected(roots.Item1));
                    CurvePoint cp2 = new CurvePoint(intCurveSegment.GetPointProjected(roots.Item2));
                    cp1.SurfaceNormalIn = (Vector3DS)this.Spline3D.GetN(roots.Item1);
                    cp1.SurfaceNormalOut = cp1.SurfaceNormalIn;

                    cp2.SurfaceNormalIn = (Vector3DS)intCurveSegment.Spline3D.GetN(roots.Item2);
                    cp2.SurfaceNormalOut = cp2.SurfaceNormalIn;
                    var squareDist = cp1.DistanceToSquared(cp2);
                    //Check if the found intersections are close enough
                    if (squareDist < Tolerance.SnapSquared)
                    {//The two points are exact on the intersection! Found the real intersection point
                        // The check skips cached curve points, so the projected point must lie on
                        // the other spline itself to count as an intersection.
                        if (intCurveSegment.ICurvePointOnCurve(cp1, out _,
                            Tolerance.Snap, false))
                        {
                            //The intersection point is at one of the internal points on the intserection segment  => Normal intersection case!!!
                            intersectionPoints.AddIfValueNotExisting(cp1);
                        }
                        else
                        {
                            shortestDistPointOnThisSegment.AddIfValueNotExisting(cp1);
                            shortestDistPointOnIntersectionSegment.AddIfValueNotExisting(cp2);
                        }
                    }

                    else if (squareDist < toleranceNearestPointDistance * toleranceNearestPointDistance)
                    {//The two points are close closer than a given tolerance
                        // A gap between the snap distance and toleranceNearestPointDistance is
                        // recorded as a near pair, not an intersection.
                        shortestDistPointOnThisSegment.AddIfValueNotExisting(cp1);
                        shortestDistPointOnIntersectionSegment.AddIfValueNotExisting(cp2);
                    }


                    if (intersectionPoints.Count == solMax)
                    {
                        return intersectionPoints; //only find solMax points
                    }
                }
            }
            else
            {
                //In this case no roots were found we check to se if an endpoint is to close to the other segment line
                if (IsFirstSegmentOnCurve())
                {
                    // With no roots found, only the free ends of each curve (a first segment's
                    // start, a last segment's end) are tested against the other segment. The near
                    // limit is 0.001 and deltaTSquared is the exact limit on squared distance.
                    AddPointToIntersectionListIfNearSegment(StartPoint, intCurveSegment, intersectionPoints,
                        shortestDistPointOnThisSegment, shortestDistPointOnIntersectionSegment, 0.001,
                        deltaTSquared);
                }
                if (intersectionPoints.Count == solMax)
                {
                    return intersectionPoints;
                }

                if (IsLastSegmentOnCurve())
                {
                    AddPointToIntersectionListIfNearSegment(EndPoint, intCurveSegment, intersectionPoints,
                        shortestDistPointOnThisSegment, shortestDistPointOnIntersectionSegment, 0.001,
                        deltaTSquared);
                }
                if (intersectionPoints.Count == solMax)
                {
                    return intersectionPoints;
                }

                // The other segment's free ends are tested against this one; the list arguments
                // are swapped so that each point lands in the list of its own segment.
                if (intCurveSegment.IsFirstSegmentOnCurve())
                {
                    AddPointToIntersectionListIfNearSegment(intCurveSegment.StartPoint, this, intersectionPoints,
                        shortestDistPointOnIntersectionSegment, shortestDistPointOnThisSegment, 0.001,
                        deltaTSquared);
                }
                if (intersectionPoints.Count == solMax)
                {
                    return intersectionPoints;
                }

                if (intCurveSegment.IsLastSegmentOnCurve())
                {
                    AddPointToIntersectionListIfNearSegment(intCurveSegment.EndPoint, this, intersectionPoints,
                        shortestDistPointOnIntersectionSegment, shortestDistPointOnThisSegment, 0.001,
                        deltaTSquared);
                }
                if (intersectionPoints.Count == solMax)
                {
                    return intersectionPoints;
                }
            }

            // The first end-snap pair within toleranceNearestPointDistance whose point lies within
            // 1e-3 (squared 1e-6) of any end of either segment is kept with normals. Every other
            // pair is cleared, so the outputs are null when none qualify.
            if (rootPairEndSnap.Count > 0)
            {
                foreach (var roots in rootPairEndSnap)
                {
                    snappedEndPointOnThisSegment = new CurvePoint(GetPointProjected(roots.Item1));
                    snappedEndPointOnIntersectionSegment =
                        new CurvePoint(intCurveSegment.GetPointProjected(roots.Item2));
                    // The snap pair must be close together before its closeness to a segment end
                    // is checked.
                    if (snappedEndPointOnThisSegment.DistanceToSquared(snappedEndPointOnIntersectionSegment) <
                        toleranceNearestPointDistance * toleranceNearestPointDistance)
                    {
                        // The 1E-6 limits are squared distances, so each means 0.001 in length.
                        if (snappedEndPointOnThisSegment.DistanceToSquared(StartPoint) < 1E-6
                            || snappedEndPointOnThisSegment.DistanceToSquared(EndPoint) < 1E-6
                            || snappedEndPointOnIntersectionSegment.DistanceToSquared(
                                intCurveSegment.StartPoint) < 1E-6
                            || snappedEndPointOnIntersectionSegment.DistanceToSquared(intCurveSegment.EndPoint) <
                            1E-6)
                        {
                            snappedEndPointOnThisSegment.SurfaceNormalIn = (Vector3DS)this.Spline3D.GetN(roots.Item1);
                            snappedEndPointOnThisSegment.SurfaceNormalOut =
                                snappedEndPointOnThisSegment.SurfaceNormalIn;
                            snappedEndPointOnIntersectionSegment.SurfaceNormalIn =
                                (Vector3DS)intCurveSegment.Spline3D.GetN(roots.Item2);
                            snappedEndPointOnIntersectionSegment.SurfaceNormalOut =
                                snappedEndPointOnIntersectionSegment.SurfaceNormalIn;
                            break;
                        }
                    }

                    // Reached only when the pair did not qualify; a qualifying pair leaves the
                    // loop through break first.
                    snappedEndPointOnThisSegment = null;
                    snappedEndPointOnIntersectionSegment = null;
                }
            }


            // Without exact-intersection roots the result so far is returned.
            if (rootsInExactIntersection.Count <= 0)
            {
                return intersectionPoints;
            }

            //check also for a strict intersection between the two lines
            var filteredIntersectionPoints = rootsInExactIntersection
                .Where(root => IsTAtStartOrEnd(root.Item1) && intCurveSegment.IsTAtStartOrEnd(root.Item2)).ToList();

            // Roots lying at an end of both segments take precedence; if none do, all exact roots
            // are used.
            if (filteredIntersectionPoints.Count > 0)
            {
                rootsInExactIntersection = filteredIntersectionPoints;
            }

            if (rootsInExactIntersection.Count > 0)
            {
                foreach (var roots in rootsInExactIntersection)
                {
                    CurvePoint cp1 = new CurvePoint(GetPointProjected(roots.Item1));
                    CurvePoint cp2 = new CurvePoint(intCurveSegment.GetPointProjected(roots.Item2));
                    cp1.SurfaceNormalIn = (Vector3DS)this.Spline3D.GetN(roots.Item1);
                    cp1.SurfaceNormalOut = cp1.SurfaceNormalIn;

                    cp2.SurfaceNormalIn = (Vector3DS)intCurveSegment.Spline3D.GetN(roots.Item2);
                    cp2.SurfaceNormalOut = cp2.SurfaceNormalIn;

                    var squareDist = cp1.DistanceToSquared(cp2);
                    //Check if the found intersections are close enough
                    if (squareDist < Tolerance.SnapSquared && intCurveSegment.ICurvePointOnCurve(cp1, out _,
                            Tolerance.Snap, false))
                    {//The two points are exact on the intersection! Found the real intersection point
                        // Exact hits are deduplicated with a 0.001 distance.
                        intersectionPoints.AddIfValueNotExisting(cp1, 0.001);
                    }

                    else if (squareDist < 1E-6 && intCurveSegment.ICurvePointOnCurve(cp1, out _, 1e-3, false))
                    {//The two points are close closer than for example 10th of a mm
                        // A near-exact root overwrites any snapped pair chosen above.
                        snappedEndPointOnThisSegment = cp1;
                        snappedEndPointOnIntersectionSegment = cp2;
                    }


                    if (intersectionPoints.Count == solMax)
                    {
                        return intersectionPoints; //only find solMax
                    }
                }
            }

            return intersectionPoints;
        }

        /// <summary>
        /// Finds the point on segment nearest to thisPoint. A squared distance below
        /// toleranceIntersection (already a squared value) counts as an exact intersection; below
        /// toleranceNearestPointDistance² the pair is stored as a near miss.
        /// </summary>
        private static void AddPointToIntersectionListIfNearSegment(CurvePoint thisPoint, CurveSegment segment,
            List<CurvePoint> exactIntersections, List<CurvePoint> pointsOnThis, List<CurvePoint> pointsOnOther,
            double toleranceNearestPointDistance, double toleranceIntersection)
        {
            // Tolerance.SnapSquared is passed as the snap tolerance for matching cached points;
            // foundT is not used.
            var closestPoint = segment.NearestPointOnSegment(thisPoint.Point3D, Tolerance.SnapSquared,out var foundT);
            // The exact test runs first, so a point counts as either an intersection or a near
            // pair, never both.
            if (thisPoint.DistanceToSquared(closestPoint) < toleranceIntersection)
            {
                exactIntersections.AddIfValueNotExisting(thisPoint);
                return;
            }

            if (thisPoint.DistanceToSquared(closestPoint) <
                toleranceNearestPointDistance * toleranceNearestPointDistance)
            {
                pointsOnThis.AddIfValueNotExisting(thisPoint);
                pointsOnOther.AddIfValueNotExisting(new CurvePoint(closestPoint));
            }
        }

        /// <summary>
        /// Uses the projected point; XY keeps (X, Y), YZ keeps (Y, Z) and XZ keeps (X, Z).
        /// </summary>
        public Model.Intersection2D.Point2D GetPoint2D(double t, EnumProjection activeSpace)
        {
            var p = GetPointProjected(t);
            if (activeSpace == EnumProjection.XY)
            {
                return new Model.Intersection2D.Point2D() { X = p.X, Y = p.Y };
            }

            if (activeSpace == EnumProjection.YZ)
            {
                return new Model.Intersection2D.Point2D() { X = p.Y, Y = p.Z };
            }

            if (activeSpace == EnumProjection.XZ)
            {
                return new Model.Intersection2D.Point2D() { X = p.X, Y = p.Z };
            }
            // Other spaces give a default Point2D.
            return new Model.Intersection2D.Point2D();
        }

        /// <summary>
        /// Takes the unnormalized, projected tangent at the given point and keeps the same
        /// coordinate pairs as GetPoint2D.
        /// </summary>
        public Model.Intersection2D.Vector2D GetDirectionVector2D(double t, Point3D p3D, EnumProjection activeSpace)
        {
            var dv = GetDirectionVector(t, p3D, false);
            if (activeSpace == EnumProjection.XY)
            {
                return new Model.Intersection2D.Vector2D() { X = dv.X, Y = dv.Y };
            }

            if (activeSpace == EnumProjection.YZ)
            {
                return new Model.Intersection2D.Vector2D() { X = dv.Y, Y = dv.Z };
            }

            if (activeSpace == EnumProjection.XZ)
            {
                return new Model.Intersection2D.Vector2D() { X = dv.X, Y = dv.Z };
            }
            return new Model.Intersection2D.Vector2D();
        }

        /// <summary>
        /// Axis-plane intersection for a projection (location) segment, collecting every hit in
        /// [tMin, tMax] with its parameter. The curve decides from the axis whether hits come from
        /// the regular segments or from this spline.
        /// </summary>
        private bool IntersectLocationSegmentWithAxis(EnumIntersectPlane axis, double value, double tMin, double tMax, out List<Tuple<double, Point3D>> pList)
        {
            
            // The projection instruction depends on the axis and on the owning curve.
            EnumProjectToPlane projectTo = GALDALOR.Commons.SurfaceGeometry.Curve.GetProjectionInstruction(axis, this.Curve);
            pList = new List<Tuple<double, Point3D>>();

            // For a ProjectionPlane instruction, candidate points come from the curve's regular
            // segments and each is kept only if it also lies on this segment within range.
            if (projectTo == EnumProjectToPlane.ProjectionPlane)
            {
                List<CurvePoint> candidates = this.Curve.IntersectFindSolutionCandidates(this.Curve.Segments, axis, value,
                    EnumProjectToPlane.ProjectionPlane);
                if (candidates.Count > 0)
                {
                    foreach (CurvePoint cp in candidates)
                    {
                        //Get in Segment?
                        if (ICurvePointOnCurve(cp, out double t, Tolerance.Snap))
                        {
                            if (t <= tMax && t >= tMin)
                            {
                                Point3D p = SetPointInPlane(cp.Point3D, axis, value);
                                pList.Add(new Tuple<double, Point3D>(t, p));
                            }
                        }
                    }
                    return pList.Count > 0;
                }

                return false;
            }

            // For a CurvePlane instruction this spline is cut directly, and each hit is projected
            // and tagged with this segment.
            if (projectTo == EnumProjectToPlane.CurvePlane)
            {
                var intersectEntries = new List<IntersectEntry>();
                if (Spline3D.IntersectPlane(axis, value, ref intersectEntries))
                {
                    foreach (IntersectEntry entry in intersectEntries)
                    {
                        if (entry.t <= tMax && entry.t >= tMin)
                        {
                            entry.Segment = this;
                            Point3DS p = (Point3DS)Spline3D.GetPoint3D(entry.t); //Surface point in 3D
                            Curve.ProjectPoint(ref p, true); //projected if not on plane


                            pList.Add(new Tuple<double, Point3D>(entry.t, p));
                        }
                    }
                }
                return pList.Count > 0;
            }

            // Other instructions give no hits.
            return false;
        }

        /// <summary>
        /// Axis-plane intersection for a regular segment, returning all hits within [tMin, tMax]
        /// widened by Tolerance.Intersect. Each point has its axis coordinate set exactly to value.
        /// </summary>
        private bool IntersectSegmentWithAxis(EnumIntersectPlane axis, double value, double tMin, double tMax,
            out List<Point3D> pList, out List<double> tList)
        {
            var projectTo = GALDALOR.Commons.SurfaceGeometry.Curve.GetProjectionInstruction(axis, Curve);
            pList = new List<Point3D>();
            tList = new List<double>();

            // For a ProjectionPlane instruction the spline is cut directly and the projected
            // points are used.
            if (projectTo == EnumProjectToPlane.ProjectionPlane)
            {
                var intersectEntries = new List<IntersectEntry>();
                if (Spline3D.IntersectPlane(axis, value, ref intersectEntries))
                {
                    //for every segment of spline calc
                    foreach (IntersectEntry entry in intersectEntries)
                    {
                        //Verify that point exists in ProjPlane
                        if (entry.t < tMax + Tolerance.Intersect && entry.t > tMin - Tolerance.Intersect)
                        {
                            entry.Segment = this;
                            // The projected point replaces the raw spline point before the axis
                            // coordinate is snapped.
                            Point3D v = GetPointProjected(entry
                                .t); //Curve.Projection is next iff Proj==ProjectionPlane than v.X;v,Y and v.z where v.X,... is calculated
                            Point3D p = SetPointInPlane(v, axis, value);
                            pList.Add(p);
                            tList.Add(entry.t);
                        }
                    }
                }
                return tList.Count > 0;
            }
            /*
            * Case projTo == CurvePlane is typically  used for location segments
            */
            else if (projectTo == EnumProjectToPlane.CurvePlane)
            {
                // For a CurvePlane instruction, candidates come from the curve's projection
                // segments and must also lie on this segment.
                var candidates = Curve.IntersectFindSolutionCandidates(Curve.ProjectionSegments, axis, value,
                    EnumProjectToPlane.CurvePlane);
                if (candidates.Count > 0)
                {
                    foreach (CurvePoint cp in candidates)
                    {
                        //Get in Segment?
                        if (ICurvePointOnCurve(cp, out double t, Tolerance.Snap))
                        {
                            if (t < tMax + Tolerance.Intersect && t > tMin - Tolerance.Intersect)
                            {
                                Point3D p = SetPointInPlane(cp.Point3D, axis, value);
                                pList.Add(p);
                                tList.Add(t);
                            }
                        }
                    }

                    return pList.Count > 0;
                }

                return false;
            }

            /*
          * Default
          */
            else if (projectTo == EnumProjectToPlane.None)
            {
                // With no projection instruction, raw spline points are used without projection.
                var intersectEntries = new List<IntersectEntry>();

                if (Spline3D.IntersectPlane(axis, value, ref intersectEntries))
                {
                    //for every segment of spline calc
                    foreach (IntersectEntry entry in intersectEntries)
                    {
                        //Verify that point exists in ProjPlane
                        if (entry.t < tMax + Tolerance.Intersect && entry.t > tMin - Tolerance.Intersect)
                        {
                            Point3D p = Spline3D.GetPoint3D(entry.t);
                            p = SetPointInPlane(p, axis, value);
                            pList.Add(p);
                            tList.Add(entry.t);
                        }
                    }
                    return pList.Count > 0;
                }
            }
            // Also reached when the spline has no crossing in the None case.
            return false;
        }

        
        /// <summary>
        /// Helper function that sets the coordinate inside a plane to a constant value
        /// </summary>
        /// <param name="p"></param>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static Point3D SetPointInPlane(Point3D p, EnumIntersectPlane axis, double value)
        {
            // Replaces only the coordinate of the given axis: axis X with value 5 turns (1, 2, 3)
            // into (5, 2, 3).
            if (axis == EnumIntersectPlane.X)
            {
                return new Point3D(value, p.Y, p.Z);
            }
            else if (axis == EnumIntersectPlane.Y)
            {
                return new Point3D(p.X, value, p.Z);
            }
            if (axis == EnumIntersectPlane.Z)
            {
                return new Point3D(p.X, p.Y, value);
            }

            // Any other axis value returns p unchanged.
            return p;
        }

        /// <summary>
        /// Single-point variant of the location-segment intersection; the first hit in range wins.
        /// </summary>
        private bool IntersectLocationSegmentWithAxis(EnumIntersectPlane axis, double value, double tMin, double tMax, out Point3D p)
        {
            var projectTo = GALDALOR.Commons.SurfaceGeometry.Curve.GetProjectionInstruction(axis, Curve);

            p = new Point3D();
            // The ProjectionPlane path takes the first candidate that lies on this segment within
            // range.
            if (projectTo == EnumProjectToPlane.ProjectionPlane)
            {
                var candidates = Curve.IntersectFindSolutionCandidates(Curve.Segments, axis, value, EnumProjectToPlane.ProjectionPlane);
                if (candidates.Count > 0)
                {
                    foreach (CurvePoint cp in candidates)
                    {
                        //Get in Segment?
                        if (ICurvePointOnCurve(cp, out double t, Tolerance.Snap))
                        {
                            if (t <= tMax && t >= tMin)
                            {
                                p = SetPointInPlane(cp.Point3D, axis, value);
                                return true;
                            }
                        }
                    }
                }
            }
            else if (projectTo == EnumProjectToPlane.CurvePlane)
            {
                // The spline call returns one root in the range, which is then projected and
                // snapped.
                if (Spline3D.IntersectPlane(axis, value, tMin, tMax, out double t)) //root takes the first
                {
                    //Verify that point exists in ProjPlane
                    if (t <= tMax && t >= tMin)
                    {
                        Point3DS pSurf = (Point3DS)Spline3D.GetPoint3D(t);
                        Curve.ProjectPoint(ref pSurf, true);
                        p = SetPointInPlane(pSurf, axis, value);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Intersect general axis 
        /// </summary>
        /// <param name="axis">SY_X, _Y, _Z, default = _NONE</param>
        /// <param name="value">value of axis</param>
        /// <param name="tMin">start t boundary of curve</param>
        /// <param name="tMax">end t boundary of curve</param>
        /// <param name="p">intersection point if found</param>
        /// <param name="t">segment t parameter at intersection p</param>
        /// <returns>true if found, false if t not be found or intersection point is out of bounds (check [tMin, tMax])</returns>
        private bool IntersectSegmentWithAxis(EnumIntersectPlane axis, double value, double tMin, double tMax, out Point3D p, out double t)
        {
            // Single-point variant for regular segments; t is 0 and p the origin when nothing is
            // found.
            var projectTo = GALDALOR.Commons.SurfaceGeometry.Curve.GetProjectionInstruction(axis, Curve);

            p = new Point3D();
            t = 0;

            if (projectTo == EnumProjectToPlane.ProjectionPlane)
            {
                // The ProjectionPlane path asks the spline for one root inside the range and
                // returns its projected point.
                if (Spline3D.IntersectPlane(axis, value, tMin, tMax, out t)) //root takes the first
                {
                    if (t <= tMax && t >= tMin)
                    {
                        p = GetPointProjected(t);
                        p = SetPointInPlane(p, axis, value);
                        return true;
                    }
                }
            }
            else if (projectTo == EnumProjectToPlane.CurvePlane)
            {
                // The CurvePlane path takes the first projection-segment candidate that lies on
                // this segment in range.
                var candidates = Curve.IntersectFindSolutionCandidates(Curve.ProjectionSegments, axis, value, EnumProjectToPlane.CurvePlane);
                if (candidates.Count > 0)
                {
                    foreach (CurvePoint cp in candidates)
                    {
                        //Get in Segment?
                        if (ICurvePointOnCurve(cp, out t, Tolerance.Snap))
                        {
                            if (t <= tMax && t >= tMin)
                            {
                                p = SetPointInPlane(cp.Point3D, axis, value);
                                return true;
                            }
                        }
                    }
                }
            }
            else if (projectTo == EnumProjectToPlane.None)
            {
                // The None path asks for a root over the whole spline, and the range check applies
                // to that single root only.
                if (Spline3D.IntersectPlane(axis, value, out t)) //root takes the first
                {
                    //Verify that point exists in range
                    if (t <= tMax && t >= tMin)
                    {
                        p = Spline3D.GetPoint3D(t);
                        p = SetPointInPlane(p, axis, value);
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IntersectAxis(EnumIntersectPlane axis, double value, double tMin, double tMax, out List<Point3D> pList)
        {
            pList = new List<Point3D>();
            var tList = new List<double>();

            // Projection segments use the location path; regular segments use the segment path; a
            // segment in neither list of the curve gives false.
            if (Curve.ProjectionSegments.Contains(this))
            {
                var success = IntersectLocationSegmentWithAxis(axis, value, tMin, tMax, out List<Tuple<double, Point3D>> points);
                foreach (Tuple<double, Point3D> point in points)
                {
                    tList.Add(point.Item1);
                    pList.Add(point.Item2);
                }
                
                return success;
            }

            // The parameters found by the segment path are discarded in this overload.
            return Curve.Segments.Contains(this) && IntersectSegmentWithAxis(axis, value, tMin, tMax, out pList, out tList);
        }

        public bool IntersectAxis(EnumIntersectPlane axis, double value, double tMin, double tMax,
            out List<Point3D> pList, out List<double> tList)
        {
            pList = new List<Point3D>();
            tList = new List<double>();

            if (Curve.ProjectionSegments.Contains(this))
            {
                var success = IntersectLocationSegmentWithAxis(axis, value, tMin, tMax, out List<Tuple<double, Point3D>> points);
                foreach (Tuple<double, Point3D> point in points)
                {
                    tList.Add(point.Item1);
                    pList.Add(point.Item2);
                }

                return success;
            }

            return Curve.Segments.Contains(this) && IntersectSegmentWithAxis(axis, value, tMin, tMax, out pList, out tList);
        }

        /// <summary>
        /// Cuts the raw spline within [tMin, tMax] and maps every hit through the caller's
        /// projectPoint. Unlike the IntersectAxis overloads, no projection instruction or segment
        /// membership is consulted.
        /// </summary>
        public bool Intersect(EnumIntersectPlane axis, double value, double tMin, double tMax, Func<Point3D, Point3D> projectPoint, out List<Tuple<double, Point3D>> intersectionPoints)
        {

            if (Spline3D.IntersectPlane(axis, value, tMin, tMax, out List<Tuple<double, Point3D>> points))
            {
                intersectionPoints = new List<Tuple<double, Point3D>>();
                foreach (var tAndPoint in points)
                {
                    Point3D point = projectPoint(tAndPoint.Item2);
                    intersectionPoints.Add(new Tuple<double, Point3D>(tAndPoint.Item1, point));
                }
                return true;
            }

            // The list is null, not empty, when nothing is found.
            intersectionPoints = null;
            return false;
        }

        /// <summary>
        /// Single-point dispatch; t from the segment path is discarded.
        /// </summary>
        public bool IntersectAxis(EnumIntersectPlane axis, double value, double tMin, double tMax, out Point3D p)
        {
            p = new Point3D();
            if (this.Curve.ProjectionSegments.Contains(this))
            {
                return IntersectLocationSegmentWithAxis(axis, value, tMin, tMax, out p);
            }

            return this.Curve.Segments.Contains(this) && IntersectSegmentWithAxis(axis, value, tMin, tMax, out p, out _);
        }

        /// <summary>
        /// Only regular segments are handled; for a projection segment this overload always returns
        /// false.
        /// </summary>
        public bool IntersectAxis(EnumIntersectPlane axis, double value, double tMin, double tMax, out Point3D p, out double t)
        {
            p = new Point3D();
            t = 0;
            return this.Curve.Segments.Contains(this) && IntersectSegmentWithAxis(axis, value, tMin, tMax, out p, out t);
        }

        /// <summary>
        /// Intersects with a plane over the whole spline.
        /// </summary>
        public bool IntersectGeneralPlane(PlaneObject plane, double tolerance, out Point3D p, out double t)
        {
            return IntersectGeneralPlane(plane, 0, this.Spline3D.Length, tolerance, out p, out t);
        }

        /// <summary>
        /// Planes with a constant coordinate go through the axis intersection followed by a
        /// boundary check with Tolerance.Snap. Other planes go through PlaneIntersectHelper with a
        /// range check on t.
        /// </summary>
        public bool IntersectGeneralPlane(PlaneObject plane, double tMin, double tMax, double tolerance, out Point3D p, out double t)
        {
            t = 0;
            p = new Point3D();
            /*Intersect this segment with general plane*/
            if (plane.HasConstantCoordinateValue(out EnumIntersectPlane axis, out double value))
            {
                // A hit on the unbounded axis plane still fails when it lies outside the plane's
                // boundary.
                if (IntersectAxis(axis, value, tMin, tMax, out p, out t))   
                {
                    //p is contained in unbounded plane, check if in plane boundary
                    return plane.IsPointWithinBoundary(p, Tolerance.Snap);
                }
            }
            else
            {
                t = 0;
                // The helper's parameter is range-checked again here.
                if (new PlaneIntersectHelper().IntersectGeneralPlane(this, plane, tMin, tMax, out p, out t) && t <= tMax && t >= tMin)
                {
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// List variant over the whole spline.
        /// </summary>
        public bool IntersectGeneralPlane(PlaneObject plane, double tolerance, out List<Point3D> pList)
        {

            return IntersectGeneralPlane(plane, 0, this.Spline3D.Length, tolerance, out pList);

        }

        /// <summary>
        /// Here an axis-aligned plane takes the axis path whether or not it is bounded, and no
        /// boundary check follows; the overload below additionally requires IsUnboundedPlane.
        /// </summary>
        public bool IntersectGeneralPlane(PlaneObject plane, double tMin, double tMax, double tolerance, out List<Point3D> pList)
        {
            //Fit plane before running check against this segment
            pList = new List<Point3D>();
            // Only the constant-coordinate test decides the path in this overload.
            if (plane.HasConstantCoordinateValue(out EnumIntersectPlane axis, out double value))
            {
                return IntersectAxis(axis, value, tMin, tMax, out pList);
            }
            else
            {
                return new PlaneIntersectHelper().IntersectGeneralPlane(this, plane,tMin, tMax, out pList, out _);
            }
        }

        
        /// <summary>
        /// Whole-spline wrapper; the optional boundary tolerance is passed on to the general-plane
        /// helper.
        /// </summary>
        public bool IntersectGeneralPlane(PlaneObject plane, double tolerance, out List<Point3D> pList, out List<double> tList, double? toleranceSurfaceBoundaryOverride = null)
        {
            return IntersectGeneralPlane(plane, 0, this.Spline3D.Length, out pList, out tList, toleranceSurfaceBoundaryOverride);

        }

        /// <summary>
        /// Only unbounded axis-aligned planes take the fast axis path; bounded or oblique planes go
        /// to PlaneIntersectHelper, which also returns parameters.
        /// </summary>
        public bool IntersectGeneralPlane(PlaneObject plane, double tMin, double tMax, out List<Point3D> pList, out List<double> tList, double? toleranceSurfaceBoundaryOverride = null)
        {
            tList = new List<double>();
            pList = new List<Point3D>();

            /*Idetify a Boundless plane normal to on axis (X,Y,Z) and analyse separately*/
            /*Intersect this segment with an unbounded plane */
            if (plane.HasConstantCoordinateValue(out EnumIntersectPlane axis, out double value) /*Axis Aligned*/ && plane.IsUnboundedPlane() /*Infinite*/)
            {
                // The axis path returns parameters alongside points.
                return IntersectAxis(axis, value, tMin, tMax, out pList, out tList);
            }
            else
            {
                return new PlaneIntersectHelper().IntersectGeneralPlane(this, plane, tMin, tMax, out pList, out tList, toleranceSurfaceBoundaryOverride);
            }
        }

        /// <summary>
        /// check if curve point is ON this segment
        /// </summary>
        /// <param name="p"></param>
        /// <param name="t"></param>
        /// <param name="tolerance"></param>
        /// <param name="checkCurvePoints"></param>
        /// <returns></returns>
        public bool ICurvePointOnCurve(CurvePoint p, out double t, double tolerance, bool checkCurvePoints = true)
        {
            // Tests over the whole spline and discards the squared distance.
            return ICurvePointOnCurve(p, 0, Spline3D.Length, out t, out _, tolerance, checkCurvePoints);
        }

        /// <summary>
        /// Checks if a given CurvePoint is on this curve
        /// </summary>
        /// <param name="p">The point</param>
        /// <param name="t">The spline parameter at the point p</param>
        /// <param name="squareDist">the square distance between the given point and closest point on segment spline</param>
        /// <param name="tolerance">threshold for evaluating the point as "on curve" </param>
        /// <param name="checkCurvePoints">Option for using surface curvepoints when no spline valua has been found</param>
        /// <returns></returns>
        public bool ICurvePointOnCurve(CurvePoint p, out double t, out double squareDist, double tolerance, bool checkCurvePoints = true)
        {
            // Whole-spline wrapper that also reports the squared distance.
            return ICurvePointOnCurve(p, 0, Spline3D.Length, out t, out squareDist, tolerance, checkCurvePoints);
        }

        /// <summary>
        /// Decides whether p lies on this segment within tolerance, first against cached defining
        /// points and then against the projected spline. t and squareDist default to -1 and
        /// double.MaxValue.
        /// </summary>
        public bool ICurvePointOnCurve(CurvePoint p, double tStart, double tEnd, out double t, out double squareDist, double tolerance, bool checkCurvePoints = true)
        {
            squareDist = double.MaxValue;
            t = -1;
            // A missing point or an absent or invalid spline gives false without further work.
            if (p == null) return false;
            if (Spline3D == null || Spline3D.BValid == false) return false;
            /*Have already found out the curvepoints on segment, do not calculate*/
            if (checkCurvePoints && CurvePointsOnSegment.Count > 1)
            {
                // Looks for the point among all defining points of the whole curve, not only this
                // segment's.
                var pointInCurvePoints = Curve.IsPointInCurvePoints(p.Point3D, tolerance);
                
                // Looks among this segment's cached points inside [tStart, tEnd], returning their
                // parameter and distance.
                var pointInCurvePointsAndOnSegment = IsPointInCurvePointsAndOnSegment(p.Point3D, tStart, tEnd, out var existingPoint, out  t, out var index, out squareDist, out var nearestPoint, out var tAtPoint, tolerance);
            
                // A curve point matching one of this segment's cached points is on the segment;
                // one that matches only another segment's point is rejected without a spline test.
                if (pointInCurvePoints && pointInCurvePointsAndOnSegment)
                {
                    return true;
                } /* is in curve points but not on segment*/
                    
                else if (pointInCurvePoints) { return false; } /*unknown coordinate not zero is used in known plane but not on surface */ /*Ex: Circle, P1=XY XY-Plane is 1/4  of a cilinder => first case wrong second true but in UV-plane assumed false*/
            }

            // Otherwise the spline is searched, and each candidate parameter is confirmed by
            // comparing the projected spline point with p.
            if (Spline3D.IsPointOnSpline(p.Point3D, tStart, tEnd, out t, x => VerifyPointOnSpline(p.Point3D, x, tolerance)))
            {
                /*Calculate squaredistance*/ /*Only spline-point was found, no surf is considered*/
                Point3D point3D = GetPointProjected(t);
                // The distance is measured to the projected spline point, matching what the
                // verification accepted.
                squareDist = (p.Point3D - point3D).LengthSquared;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inverse point procedure, try to check wether input point is a curvepoint on segment
        /// </summary>
        /// <param name="point"></param>
        /// <param name="t"></param>
        /// <param name="squareDist"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsPointInCurvePointsAndOnSegment(CurvePoint point, out double t, out double squareDist,
            double tolerance)
        {
            // Matches the point against this segment's cached points: first the start, then the
            // end, then the interior. Entries whose HasPossiblePoints is true are never matched.
            // On false, t and squareDist still hold values from the last comparison.
            t = -1;
            squareDist = double.MaxValue;
            if (point == null) return false;
            if (CurvePointsOnSegment.Count < 1) return false; /*Cannot be inside if there are no points around*/

            double tolerance2 = tolerance * tolerance;
            // Tolerances of at least Tolerance.SnapTolerant let an end match be swapped for the
            // other end when that one is closer, which matters on very short segments.
            bool returnPointEvenIfNotBetweenInternalCurvePointsButPointInStartOrEnd =
                tolerance >= Tolerance.SnapTolerant;
            //eg. getExits should be true so we can resuse gettangent and other functions that are based on attached points


            //case 1
            CurvePoint nearestPoint;
            (double tAtnearestPoint, nearestPoint) = CurvePointsOnSegment[0];
            // The start entry is checked first.
            t = tAtnearestPoint;

            squareDist = nearestPoint.DistanceToSquared(point);
            if (!nearestPoint.HasPossiblePoints() && squareDist < tolerance2)
            {
                t = tAtnearestPoint;
                // Within tolerance of the start; in tolerant mode the end is preferred when it is
                // strictly closer.
                if (returnPointEvenIfNotBetweenInternalCurvePointsButPointInStartOrEnd)
                {
                    var (tAtOtherEnd, pointAtOtherEnd) = CurvePointsOnSegment[CurvePointsOnSegment.Count - 1];
                    var squareDt = pointAtOtherEnd.DistanceToSquared(point);
                    
                    if (!pointAtOtherEnd.HasPossiblePoints() && squareDt < tolerance2 && squareDt < squareDist)
                    {
                        squareDist = squareDt;
                        t = tAtOtherEnd;
                        return true;
                    }
                }

                return true;
            }

            //case 2
            CurvePoint tempPoint;
            double tTemp;
            (tTemp, tempPoint) = CurvePointsOnSegment[CurvePointsOnSegment.Count - 1];
            // The end entry is checked next, with the same preference for the start in tolerant
            // mode.
            t = tTemp;
            squareDist = tempPoint.DistanceToSquared(point);
            if (!tempPoint.HasPossiblePoints() && squareDist < tolerance2)
            {
                t = tTemp;
                if (returnPointEvenIfNotBetweenInternalCurvePointsButPointInStartOrEnd)
                {
                    var (tAtOtherEnd, pointAtOtherEnd) = CurvePointsOnSegment[0];
                    var squareDt = pointAtOtherEnd.DistanceToSquared(point);

                    if (!pointAtOtherEnd.HasPossiblePoints() && squareDt < tolerance2 && squareDt < squareDist)
                    {
                        squareDist = squareDt;
                        t = tAtOtherEnd;
                        return true;
                    }
                }

                return true;
            }

            //Case 3
            for (var i = 1; i < CurvePointsOnSegment.Count - 1; i++)
            {
                (var tAtInternalPoint, var internalPoint) = CurvePointsOnSegment[i];

                // Interior entries return the first one within tolerance, in parameter order,
                // without looking for a closer one.
                squareDist = internalPoint.DistanceToSquared(point);
                if (!internalPoint.HasPossiblePoints() && squareDist < tolerance2)
                {
                    t = tAtInternalPoint;
                    return true;
                }
            }

            // No cached point is within tolerance.
            return false;
        }

        internal bool IsPointInCurvePointsAndOnSegment(Point3D point, out CurvePoint existingPoint, out double t, out int index, double tolerance)
        {
            // Whole-spline overload that returns the matched point, its parameter and its cache
            // index.
            return IsPointInCurvePointsAndOnSegment(point, 0, Spline3D.Length, out existingPoint, out t,
                out index, out _, out _, out _, tolerance);
        }

        /// <summary>
        /// Returns the t input if point is inside given segment boundary and also has CurvePointsOnSegment along "this"  exists is gapless within tolerance of the given input point
        /// paremeters tStart and tEnd can change depending on scenario
        /// 
        /// Ex if segment is a location segment defining a plane and the point exist in a LARGER plane may be the next point TO OUTSIDE! if true, in some cases return false
        /// but it may be  that the true intersection location will exist
        /// </summary>
        /// <param name="point"></param>
        /// <param name="existingPoint"></param>
        /// <param name="t"></param>
        /// <param name="squareDist"></param>
        /// <param name="nearestPoint"></param>
        /// <param name="tNearestPoint"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        internal bool IsPointInCurvePointsAndOnSegment(Point3D point, out CurvePoint existingPoint, out double t, out double squareDist, out CurvePoint nearestPoint, out double tNearestPoint, double tolerance)
        {

            // Whole-spline overload that also reports the nearest cached point and its parameter.
            return IsPointInCurvePointsAndOnSegment(point, 0, Spline3D.Length, out existingPoint, out t,
                out var index, out squareDist, out nearestPoint, out tNearestPoint, tolerance);
        }

        /// <summary>
        /// tStart;tEnd can change depending on scenario
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tStart"></param>
        /// <param name="tEnd"></param>
        /// <param name="existingPoint"></param>
        /// <param name="t"></param>
        /// <param name="index"></param>
        /// <param name="squareDist"></param>
        /// <param name="nearestPoint"></param>
        /// <param name="tNearestPoint"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        internal bool IsPointInCurvePointsAndOnSegment(Point3D point, double tStart, double tEnd, out CurvePoint existingPoint, out double t, out int index, out double squareDist
            , out CurvePoint nearestPoint, out double tNearestPoint, double tolerance)
        {
            // Scans the cached points inside the range for the one nearest to the point. In strict
            // mode (tolerance below Tolerance.SnapTolerant) it returns at the first entry that is
            // within tolerance and closer than all before it; in tolerant mode it keeps scanning
            // and returns the nearest match.
            t = -1;
            existingPoint = null;
            nearestPoint = null;
            squareDist = double.MaxValue;
            tNearestPoint = -1;
            // The mode switch compares the tolerance itself with Tolerance.SnapTolerant.
            bool returnPointEvenIfNotBetweenInternalCurvePointsButPointInStartOrEnd = tolerance >= Tolerance.SnapTolerant; //eg. getExits should be true so we can resuse gettangent and other functions that are based on attached points

            index = -1;
            double sqrTol = tolerance * tolerance;
            double tempDist = double.MaxValue;
            // index counts every cache entry, skipped ones included, so in strict mode a match's
            // index equals its cache position.
            foreach (var (tempTAtDict, tempCurvePoint) in CurvePointsOnSegment)
            {
                index++;
                // Entries more than Tolerance.Default outside [tStart, tEnd] are skipped.
                if (tempTAtDict <= tStart - Tolerance.Default || tempTAtDict >= tEnd + Tolerance.Default)
                {
                    continue;
                    //point is outside interval
                }
                // Entries whose HasPossiblePoints is true take no part in matching or in the
                // nearest search.
                if ((tempCurvePoint.HasPossiblePoints()) == false) 
                {
                    squareDist = tempCurvePoint.DistanceToSquared(point);
                    if (squareDist < tempDist)
                    {
                        tempDist = squareDist;
                        nearestPoint = tempCurvePoint;
                        tNearestPoint = tempTAtDict;
                        // In tolerant mode a closer match replaces the earlier one, and scanning
                        // continues.
                        if (returnPointEvenIfNotBetweenInternalCurvePointsButPointInStartOrEnd && squareDist < sqrTol)
                        {
                            existingPoint = tempCurvePoint;
                            t = tempTAtDict;
                        }
                        else if (squareDist < sqrTol)
                        {
                            existingPoint = tempCurvePoint;
                            t = tempTAtDict;
                            return true;
                        }
                       
                    }
                }
            }
            // After the scan squareDist is the nearest distance found, not the last one computed.
            squareDist = tempDist;
            if (squareDist < sqrTol && returnPointEvenIfNotBetweenInternalCurvePointsButPointInStartOrEnd)
            {
                return true;
            }

            // index is reset so that a false result never carries a position.
            index = -1;
            return false;
        }


        /// <summary>
        /// Confirms a candidate parameter by comparing the projected spline point with the target
        /// within tolerance, compared as squared distance against tolerance².
        /// </summary>
        private bool VerifyPointOnSpline(Point3D point, double possibleTSolution, double tolerance) 
        {
            var p3DProjected = GetPointProjected(possibleTSolution); 
            return point.DistanceToSquared(p3DProjected) < tolerance * tolerance;
        }
        /// <summary>
        /// Same check for a trial spline that does not belong to this segment, projected onto this
        /// curve's projection plane.
        /// </summary>
        private bool VerifyPointOnSpline(Spline3D spline, Point3D point, double possibleTSolution, double tolerance)
        {
            var p3DProjected = spline.GetPoint3D(possibleTSolution);
            p3DProjected = this.Curve.ProjectPoint(p3DProjected, EnumProjectToPlane.ProjectionPlane);
            return point.DistanceToSquared(p3DProjected) < tolerance * tolerance;
        }

        /// <summary>
        /// This function should only be called on LocationSegments for optimization
        /// normally direct actions are taken for already sampled points and points defined along the Location Curve
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tStart"></param>
        /// <param name="tEnd"></param>
        /// <param name="snapTolerance"></param>
        /// <param name="tAtPoint"></param>
        /// <returns></returns>
        public Point3D NearestPointOnSegment(Point3D point, double tStart, double tEnd, double snapTolerance, out double tAtPoint)
        {
            // Returns the closest point on [tStart, tEnd]: a cached defining point within
            // snapTolerance; otherwise the point itself when it lies on the spline; otherwise a
            // foot of perpendicular; and, when no foot exists, the nearer range end.
            tAtPoint = 0.0;

            // The cached match is returned exactly, with its parameter.
            if (this.IsPointInCurvePointsAndOnSegment(point, tStart, tEnd, out CurvePoint existingPoint, out tAtPoint, out int index, out double squareDist, out CurvePoint nearestPoint, out double tAtNearestPoint, snapTolerance))
            {
                return existingPoint.Point3D;
            }

            // A point already on the spline within Tolerance.Snap is returned unchanged.
            if (ICurvePointOnCurve(new CurvePoint(point), tStart, tEnd, out tAtPoint, out var squareDistt, Tolerance.Snap, false))
            {
                return point;
            }
            
            /* Case spline ends without points near surfP.
             * Solving f(t) = (p-c(t)).dot(c'(t)) = 0, using bi-section to find roots
             */
            IntersectHelper.FindRoots(x => AngleBetweenPointAndCurve(point, x), tStart, tEnd, Tolerance.Default, out var potentialTAtPoints, 20);
            // No sign change of the dot-product function means no interior foot, so the nearer end
            // wins and ties go to tStart.
            if (potentialTAtPoints.Count == 0) //Endpoint
            {
                Point3D pStart = GetPointProjected(tStart);
                Point3D pEnd = GetPointProjected(tEnd);
                var distToStart = pStart.DistanceToSquared(point);
                var distToEnd = pEnd.DistanceToSquared(point);
                var min = distToStart;
                if (distToEnd < min)
                {
                    tAtPoint = tEnd;
                    return pEnd;
                }

                tAtPoint = tStart;
                return pStart;
            }

            // Among several feet, the one closest to the point is chosen together with its
            // parameter.
            double minDist = double.PositiveInfinity;
            Point3D nearest = new Point3D();
            foreach (var tPoint in potentialTAtPoints)
            {
                Point3D p = GetPointProjected(tPoint);
                double distance = p.DistanceToSquared(point);
                if (distance < minDist)
                {
                    minDist = distance;
                    nearest = p;
                    tAtPoint = tPoint;
                }
            }

            return nearest; //No cp added
        }

        public Point3D NearestPointOnSegment(Point3D point, double snapTolerance, out double tAtPoint)
        {
            // Searches the whole spline, using TLength as the end.
            return NearestPointOnSegment(point, 0, this.TLength, snapTolerance, out tAtPoint);
        }

        /// <summary>
        /// f(t) = (p-c(t)).dot(c'(t))
        /// where p = any point on space
        /// c(t) = Curvepoint on segmentet andd c'(t) tangent at curvepoint
        /// </summary>
        /// <param name="point"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private double AngleBetweenPointAndCurve(Point3D point, double t)
        {
            // Returns the dot product of the unnormalized projected tangent with the vector from
            // the curve to the point; it is zero where that vector is perpendicular to the curve,
            // so its roots are the feet searched for in NearestPointOnSegment.
            Point3D p = GetPointProjected(t);
            return Vector3D.DotProduct(GetDirectionVector(t, p, false), point - p);
        }

        public Vector3D GetStraightDistanceFromStartToEnd()
        {
            // A missing end point gives the zero vector.
            if (StartPoint == null || EndPoint == null) return new Vector3D();

            return (EndPoint.Point3D - StartPoint.Point3D);
        }

        public Vector3D GetVectStraightStart(List<CurvePoint> curvePoints)
        {
            // Vector from the start to the next point in the given list; the list must reach
            // StartIndex + 1.
            return (Point3D)curvePoints[StartIndex + 1] - (Point3D)StartPoint;
        }

        public Vector3D GetVectStraightEnd(List<CurvePoint> curvePoints)
        {
            // Vector from the point before the end to the end; EndIndex must be at least 1.
            var cp = curvePoints[EndIndex - 1];
            return (Point3D)EndPoint - (Point3D)cp;
        }
        /// <summary>
        /// Creates a curve point at t with the spline's normalized tangent as incoming direction
        /// and inserts it into the curve before the first defining point whose knot exceeds t. If t
        /// is not below any knot, nothing is inserted, but the new point is still returned; the
        /// spline is not rebuilt here.
        /// </summary>
        internal CurvePoint InsertCurvePoint(double t)
        {
            Point3D point = this.Spline3D.GetPoint3D(t);
            Vector3D direction = this.Spline3D.GetDirectionVector(t);
            CurvePoint cp = new CurvePoint(point)
            {
                DirectionIn = direction
            };

            // Knot k belongs to curve index StartIndex + k, so the insertion index is a curve-list
            // index.
            for (int indexOfCurvePoint = this.StartIndex; indexOfCurvePoint <= this.EndIndex; indexOfCurvePoint++)
            {
                int i = (indexOfCurvePoint - StartIndex);
                double currentT = Spline3D.GetT(i);
                if (currentT > t)
                {
                    Curve.InsertCurvePoint(indexOfCurvePoint, cp);
                    break;
                }
            }
            // The returned point is the same object placed into the curve when insertion happened.
            return cp;
        }

        /// <summary>
        /// For each cached point of this segment after the first, it checks whether the chord
        /// ending at that point overlaps any chord of the other segment. When it does and the point
        /// matches a cached point of the other within maxDistance, both parameters are recorded. A
        /// point can be recorded once per overlapping chord of the other segment.
        /// </summary>
        internal Tuple<List<double>, List<double>> GetCurvePointsNearOtherSegmentInsideBoundingBoxes(CurveSegment otherSegment, double maxDistance)
        {
            // Either segment with fewer than two cached points has no chords, so two empty lists
            // are returned.
            if (CurvePointsOnSegment.Count < 2)
            {
                return new Tuple<List<double>, List<double>>(new List<double>(), new List<double>());
            }
            if (otherSegment.CurvePointsOnSegment.Count < 2)
            {
                return new Tuple<List<double>, List<double>>(new List<double>(), new List<double>());
            }

            List<double> tCurvePointThis = new List<double>();
            List<double> tCurvePointOther = new List<double>();

            BoundingBox boundingBoxThis = new BoundingBox();
            BoundingBox boudningBoxSegment = new BoundingBox();

            // Boxes are rebuilt for each consecutive pair instead of for the whole segment.
            Tuple<double, CurvePoint> previousCP = CurvePointsOnSegment[0];
            for (int i = 1; i < CurvePointsOnSegment.Count; i++)
            {
                Tuple<double, CurvePoint> cp1 = CurvePointsOnSegment[i];
                // The two bounding boxes are reused across iterations, reset by UpdateBoundingBox
                // each time.
                UpdateBoundingBox(boundingBoxThis, previousCP.Item2.Point3D, cp1.Item2.Point3D);

                Tuple<double, CurvePoint> previousCurvePoint2 = otherSegment.CurvePointsOnSegment[0];
                for (int j = 1; j < otherSegment.CurvePointsOnSegment.Count; j++)
                {
                    Tuple<double, CurvePoint> cp2 = otherSegment.CurvePointsOnSegment[j];
                    UpdateBoundingBox(boudningBoxSegment, previousCurvePoint2.Item2.Point3D, cp2.Item2.Point3D);

                    // The cheap box overlap is checked first; the point match then searches the
                    // other segment's cached points over its whole range.
                    if (boundingBoxThis.IsOverlapping(boudningBoxSegment, Tolerance.Snap)
                        && otherSegment.IsPointInCurvePointsAndOnSegment(cp1.Item2.Point3D, out _, out double tOnOther, out int _, maxDistance))
                    {
                        tCurvePointThis.Add(cp1.Item1);
                        tCurvePointOther.Add(tOnOther);
                    }
                    previousCurvePoint2 = cp2;
                }
                previousCP = cp1;
            }
            return new Tuple<List<double>, List<double>>(tCurvePointThis, tCurvePointOther);
        }

        /// <summary>
        /// Resets the box and spans it over the two points only.
        /// </summary>
        private static void UpdateBoundingBox(BoundingBox bb, Point3D p1, Point3D p2)
        {
            bb.Reset();
            bb.Update(p1.X, p1.Y, p1.Z);
            bb.Update(p2.X, p2.Y, p2.Z);
        }

        /// <summary>
        /// Returns the curve-list index before which a new point at t belongs, or -1 when t is at
        /// the start, on an existing knot or beyond the last knot. With StartIndex 3 and knots 0,
        /// 2, 5 on indices 3, 4, 5, t = 3 gives 5.
        /// </summary>
        internal int FindIndexOfPointToBeAdded(double t)
        {
            /* start or end */
            double tol = Tolerance.Default;
            if (Math.Abs(t) < tol)
            {
                return -1;
            }

            // Starts one past StartIndex, so the start knot is never compared.
            for (int indexOfCurvePoint = this.StartIndex + 1; indexOfCurvePoint <= this.EndIndex; indexOfCurvePoint++)
            {
                int i = (indexOfCurvePoint - StartIndex);

                double currentT = Spline3D.GetT(i);
                // A parameter on an existing knot needs no new point.
                if (Math.Abs(t - currentT) < tol) //On a defining point
                {
                    return -1;
                }

                if (currentT > t)
                {/*iStart is the correct index in the CurvePointList of this Curve*/
                    // First knot beyond t; the new point goes before it.
                    return indexOfCurvePoint;
                }
            }
            return -1;
        }

        internal bool InsertPoint(double t, out int index)
        {
            // Only finds the index; the point itself is not added here.
            index = FindIndexOfPointToBeAdded(t);
            return (index >= 0);
        }

        internal int FindPreviousPointIndexAtT(double t)
        {
            // Returns the curve index of the defining point at or before t. With knots 0, 2, 5 on
            // indices 3, 4, 5, t = 3 gives 4 and t = 2 gives 4. The start maps to StartIndex and
            // the end to EndIndex - 1.
            if (Math.Abs(t) < Tolerance.Snap1D)
            {
                return this.StartIndex;
            }

            if (Math.Abs(t - Spline3D.Length) < Tolerance.Snap1D)
            {
                return this.EndIndex - 1;
            }

            // A parameter on a knot returns that knot's index, otherwise the index before the
            // first larger knot; -1 when t lies past every knot.
            for (int indexOfCurvePoint = this.StartIndex; indexOfCurvePoint <= this.EndIndex; indexOfCurvePoint++)
            {
                int i = (indexOfCurvePoint - StartIndex);

                double currentT = Spline3D.GetT(i);
                if (Math.Abs(t - currentT) < Tolerance.Snap1D)
                {
                    return indexOfCurvePoint;
                }

                if (currentT > t)
                {/*iStart is the correct index in the CurvePointList of this Curve*/
                    // The knot just before t.
                    return indexOfCurvePoint - 1;
                }
            }
            return -1;
        }

        internal int FindNextPointIndexAtT(double t)
        {
            // Returns the curve index of the first defining point strictly after t: t = 2 with
            // knots 0, 2, 5 on indices 3, 4, 5 gives 5. The start maps to StartIndex + 1 and the
            // end to EndIndex.
            if (Math.Abs(t) < Tolerance.Snap1D)
            {
                return this.StartIndex + 1;
            }

            if (Math.Abs(t - Spline3D.Length) < Tolerance.Snap1D)
            {
                return this.EndIndex;
            }

            // Unlike FindPreviousPointIndexAtT, a knot equal to t is passed over.
            for (int indexOfCurvePoint = this.StartIndex; indexOfCurvePoint <= this.EndIndex; indexOfCurvePoint++)
            {
                int i = (indexOfCurvePoint - StartIndex);
                double currentT = Spline3D.GetT(i);
                if (currentT > t)
                {/*iStart is the correct index in the CurvePointList of this Curve*/
                    return indexOfCurvePoint;
                }
            }
            return -1;
        }

        internal CurvePoint GetCurvePoint(double t)
        {
            // Returns the defining curve point whose knot lies within Tolerance.Snap of t, or
            // null.
            for (int indexOfCurvePoint = this.StartIndex; indexOfCurvePoint <= this.EndIndex; indexOfCurvePoint++)
            {
                int i = (indexOfCurvePoint - StartIndex);
                if (Math.Abs(Spline3D.GetT(i) - t) < Tolerance.Snap)
                {
                    return Curve.CurvePoints[indexOfCurvePoint];
                }
            }
            return null;
        }
        public bool IsSegmentBasedOnRoundKnuckle()
        {
            if (_spline3D == null)
            {
                return false;
            }

            // A two-point RoundFixed segment counts only when Create made it a circle arc and at
            // least one end carries a RoundKnuckle.
            if (_nPoints == 2 && StartPoint.AngleOutCode == EnumAngleCode.RoundFixed && EndPoint.AngleInCode == EnumAngleCode.RoundFixed)
            {
                if (EllipseType == EnumEllipseType.CircleArcXY || EllipseType == EnumEllipseType.CircleArcXZ || EllipseType == EnumEllipseType.CircleArcYZ)
                {
                    if (StartPoint.RoundKnuckle != null || EndPoint.RoundKnuckle != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Like IsSegmentBasedOnRoundKnuckle, but without requiring a RoundKnuckle.
        /// </summary>
        public bool HasRounding()
        {
            if (_spline3D == null)
            {
                return false;
            }

            if (_nPoints == 2 && StartPoint.AngleOutCode == EnumAngleCode.RoundFixed && EndPoint.AngleInCode == EnumAngleCode.RoundFixed)
            {
                if (EllipseType == EnumEllipseType.CircleArcXY || EllipseType == EnumEllipseType.CircleArcXZ || EllipseType == EnumEllipseType.CircleArcYZ)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides straightness: the two-point path inspects end codes and tangents on curves with
        /// an axis, XYZ or Plane projection; allowMoreThan2Points instead tests collinearity of all
        /// defining points plus the end tangents. Everything else is false.
        /// </summary>
        public bool IsSegmentStraight(bool allowMoreThan2Points = false, double? tolerance = null, double? toleranceAngle = null)
        {
            if (_spline3D == null)
            {
                return false;
            }

            // Defaults are Tolerance.Snap for collinearity and 0.0001 for the angle test.
            if (tolerance == null)
            {
                tolerance = Tolerance.Snap;
            }

            if (toleranceAngle == null)
            {
                toleranceAngle = 0.0001;
            }

            // Segments with more than two points, segments without a curve and curves with other
            // projection planes skip this path and fall to false unless allowMoreThan2Points is
            // set.
            if (allowMoreThan2Points == false && _nPoints == 2 && this.Curve != null)
            {
                if (Curve.ProjectionPlane == EnumProjection.X || Curve.ProjectionPlane == EnumProjection.Y ||
                    Curve.ProjectionPlane == EnumProjection.Z || Curve.ProjectionPlane == EnumProjection.XYZ ||
                    Curve.ProjectionPlane == EnumProjection.Plane)
                {
                    // End points closer than the snap distance count as straight.
                    if (GetStraightDistanceFromStartToEnd().LengthSquared < Tolerance.SnapSquared)
                    {
                        //if starting and ending point is too close to each other
                        return true;
                    }

                    // Both ends Free leave the spline unconstrained, so it is taken as a straight
                    // line.
                    if (this.StartPoint.AngleOutCode == EnumAngleCode.Free && this.EndPoint.AngleInCode == EnumAngleCode.Free)
                    {
                        return true;
                    }

                    //Check vectors along straight line
                    return AreSegmentDirectionVectorsAlongStraightLine(toleranceAngle.Value);
                }
            }

            // Uses freshly computed defining points, not the cache.
            if (allowMoreThan2Points == true)
            {
                if (CurvePointListExtensions.ArePointsOnLine(GetCurvePointsOnSegment(), tolerance.Value) &&
                    AreSegmentDirectionVectorsAlongStraightLine(toleranceAngle.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when both end tangents are non-zero and each lies within the angle tolerance of the
        /// start-to-end chord.
        /// </summary>
        public bool AreSegmentDirectionVectorsAlongStraightLine(double tolerance)
        {
            // A zero tangent at either end gives false.
            if (StartPoint.DirectionOut.LengthSquared > 0 && EndPoint.DirectionIn.LengthSquared > 0)
            {
                //angle between vectors are along a straight line
                if (Vector3D.AngleBetween((Vector3D)StartPoint.DirectionOut, GetStraightDistanceFromStartToEnd()) > tolerance)
                {
                    return false;
                }
                // The start tangent has passed its check at this point, so the result rests on the
                // end tangent.
                if (Vector3D.AngleBetween((Vector3D)EndPoint.DirectionIn, GetStraightDistanceFromStartToEnd()) < tolerance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// plane1 comes from the curve's location plane or, failing that, is fitted through the
        /// segment's defining points. plane2 is a second fitted plane that excludes plane1. The
        /// result is true whenever plane1 exists, whatever plane2 is.
        /// </summary>
        public bool IsInPlane(out PlaneObject plane1, out PlaneObject plane2)
        {
            //Try finding first plane containing all points and on valid plane inside plane boundary should exist
            plane1 = Curve.TryGetPlaneObjectFromLocationPlane(null);
            plane2 = null;
            var cpList = GetCurvePointsOnSegment();
            // Fitting needs at least one defining point.
            if (plane1 == null && cpList.Count > 0)
            {
                plane1 = cpList.TryGetPlaneObject(null);
            }

            if (cpList.Count > 0)
            {
                // plane1 is passed as the plane to exclude, even when it is null.
                plane2 = cpList.TryGetPlaneObject(new List<PlaneObject>() { plane1 });
            }

            return plane1 != null;
        }

        /// <summary>
        /// Within Tolerance.Default of 0 or of the spline length.
        /// </summary>
        internal bool IsTAtStartOrEnd(double t)
        {
            return Math.Abs(t) < Tolerance.Default || Math.Abs(t - Spline3D.Length) < Tolerance.Default;
        }

        public double GetLength(double s)
        {
            // Arc length from parameter 0 to s.
            return GetLength(s, 0);
        }

        public double GetParameterForLength(double len)
        {
            return GetParameterForLength(len, 0);
        }

        public double GetLength(double s, double tStart)
        {
            // Integrates the length of the unnormalized (projected when needed) tangent from
            // tStart to s.
            return ArcLengthHelper.GetArcLength(tStart, s, x => GetDirectionVector(x).Length);
        }

        public double GetParameterForLength(double len, double tStart)
        {
            // Assume we have a function L and some abstract way to calculate L'
            // Thus, we can use Newton's method for estimation. It's Brent's method :)
            double lo = tStart;
            double hi = this.Spline3D.Length;
            double a = GetLength(hi); // Length at the end of the curve
            double x = lo + (len * (hi - lo) / a); // Initial guess, if our approximation of L' was correct
            double lower = lo;
            double upper = hi;
            for (int i = 0; i < 25; i++)
            {
                // Residual between the arc length from tStart to x and the target length; below
                // 1e-6 the parameter is accepted.
                var v = GetLength(x, lo) - len;
                if (Math.Abs(v) < 0.000001) // If we're pretty close, assume we've solved it
                {
                    return x;
                }
                var vp = GetDirectionVector(x).Length; // As noted, L' is incredibly easy to calculate
                var x2 = x - (v / vp); // The "classic" Newton's method step

                bool b;
                if (v > 0) // We're above the right length, so this is an upper bound
                {
                    upper = x;
                    b = lower + x2 >= 0; // We have a potential roundoff error if both are ~0
                }
                else // We're below it, so this is a lower bound
                {
                    lower = x;
                    b = x2 - upper >= 0;
                }
                if (b) // Our guess moved outside the bounds, so back to bi-secting
                {
                    x = (upper + lower) * 0.5;
                }
                else
                {
                    x = x2;
                }
            }

            // After 25 iterations the latest estimate is returned without a convergence guarantee.
            return x;
        }

        /// <summary>
        /// Copies the spline (transformed), counts and types from another segment, then rebuilds
        /// the cache from this segment's own Curve, StartIndex and EndIndex. Those fields, along
        /// with StartPoint and EndPoint, must already be set, because they are not copied.
        /// </summary>
        public void CopyFrom(CurveSegment segment, TransformationInfo transInfo)
        {
            this._nPoints = segment._nPoints;
            this.EllipseType = segment.EllipseType;
            this.SplineType = segment.SplineType;
            // CreateCopy applies the transformation, so the two segments do not share a spline.
            this.Spline3D = segment.Spline3D.CreateCopy(transInfo);
            // Cache parameters come from the new spline but the curve points from this segment's
            // own curve.
            this.CurvePointsOnSegment = this.GetCurvePointsOnSegment(0, this.Spline3D.Length);

            CopySegmentUV(segment);
        }

        /// <summary>
        /// Copies the UV end directions and collects UV points from this segment's cache, not from
        /// the source's point list; cache entries without a PointUV are skipped.
        /// </summary>
        private void CopySegmentUV(CurveSegment segment)
        {
            if (segment.SegmentUV == null)
            {
                return;
            }

            // A fresh SegmentUV is created, so later changes to the source do not reach this one.
            this.SegmentUV = new SegmentUV()
            {
                StartDirection = segment.SegmentUV.StartDirection,
                EndDirection = segment.SegmentUV.EndDirection
            };

            // Relies on CopyFrom having refreshed the cache just before.
            foreach (var (_, cp) in CurvePointsOnSegment)
            {
                if (cp.PointUV != null)
                {
                    this.SegmentUV.Points.Add(cp.PointUV);
                }
            }
        }

        /// <summary>
        /// Returns a new segment whose spline is parameterized by arc length through the same
        /// defining points. It has no Curve, indices, end points or cache, only a Spline3D, and it
        /// needs a non-empty cache because it reads the first and last cached entries.
        /// </summary>
        public CurveSegment TransformToArcLengthParameter()
        {
            var res = new CurveSegment();
            // A fresh range query, which is empty for projection segments.
            var curvePoints = this.GetCurvePointsOnSegment(0, this._spline3D.Length);

            var tvalues = new List<double>();
            var points = new List<Point3D>();

            foreach (var (t, cp) in curvePoints)
            {
                // Each knot's new parameter is the arc length from 0 to its old parameter; knots
                // at t 0, 1 and 2 with length 3 up to t = 2 map to 0, the length up to 1, and 3.
                var tnew = GetLength(t);
                tvalues.Add(tnew);
                points.Add(cp.Point3D);
            }

            res.Spline3D = new Spline3D() { Projection = EnumProjection.XYZ };
            // The end tangents come from the cached end points, the projection is fixed to XYZ and
            // no arc type is kept.
            res.Spline3D.CreateArcLengthParametrized(tvalues, points, null, this.CurvePointsOnSegment[0].Item2.DirectionOut, this.CurvePointsOnSegment[^1].Item2.DirectionIn, this.SplineType, EnumEllipseType.Undefined );
            return res;
        }

 
        /// <summary>
        /// Nice to see in debugger
        /// </summary>
        public override string ToString()
        {
            // Empty text when either end is missing.
            string startEnd = (StartPoint != null && EndPoint != null) ? StartPoint?.ToString() + " -> " + EndPoint?.ToString() : "";
            // The segment's position in Curve.Segments is shown, prefixed by the curve name when
            // it is not blank; segments outside that list fall back to the type name.
            if (string.IsNullOrWhiteSpace(Curve?.Name) == false && Curve != null && Curve.Segments.Contains(this))
            {
                return Curve.Name + " Seg " + Curve.Segments.IndexOf(this) + ": " + startEnd;
            }

            if (Curve != null && Curve.Segments.Contains(this))
            {
                return "Seg " + Curve.Segments.IndexOf(this) + ": " + startEnd;
            }

            return base.ToString();
        }


    }
}
