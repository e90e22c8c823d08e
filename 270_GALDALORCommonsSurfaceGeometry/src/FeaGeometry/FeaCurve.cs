/*
 * Models a finite-element curve as an ordered list of FeaPoints and turns it into one statement of
 * script text that builds that curve. Each constructor fills the points first, then
 * SetJsNameAndCodeByPoints derives a name from the two end points and the rounded length, and
 * SetJsCode picks a text generator by FeaCurveType, so the points must be in place before either
 * runs. Length and BoundingBox are cached from the points; the trimming methods refresh them
 * through ResetBoundingBox and ResetNameAndCode after they cut the point list. The comparison
 * helpers mostly test point coincidence within 0.001, and FeaEdge adds face and co-edge links on
 * top of the same data.
 */
namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Commons.SurfaceGeometryJson;
    using GALDALOR.Commons.RefGeometry;
    using Point3 = OBBEBEX.One.Geometry.Point3D;
    using Vector3 = OBBEBEX.One.Geometry.Vector3D;
    using System.Text.Json;

    /// <summary>
    /// A curve is defined by its points alone; FeaCurveType only decides which script call the
    /// generated code uses, not how length, box or trimming are computed.
    /// </summary>
    public class FeaCurve : IFeaItem
    {
        public string JsName { get; private set; }
        public string JsCode { get; private set; }
        public EnumFeaCurveType FeaCurveType { get; private set; }
        public bool IsOnHullForm { get; private set; }
        public List<FeaPoint> FeaPoints { get; private set; } = new List<FeaPoint>();
        /// <summary>
        /// Not used by any method here except CopyFrom, which passes the same plane reference on to
        /// the copy.
        /// </summary>
        public PlaneObject RefPlane { get; set; }

        public FeaCurve(List<FeaPoint> points, EnumFeaCurveType feaCurveType)
        {
            this.FeaCurveType = feaCurveType;
            this.FeaPoints.AddRange(points);
            SetJsNameAndCodeByPoints();
            SetJsCode("");
        }

        public FeaCurve(Curve curve, EnumFeaCurveType feaCurveType)
        {
            List<FeaPoint> points = new List<FeaPoint>();
            // Each point of the source curve is wrapped in a new FeaPoint in the same order, so
            // the first and last curve points become the end points used for the name.
            curve.CurvePoints.ForEach(x => points.Add(new FeaPoint(x)));
            this.FeaCurveType = feaCurveType;
            this.FeaPoints.AddRange(points);
            SetJsNameAndCodeByPoints();
            SetJsCode("");
        }

        /// <summary>
        /// Leaves FeaPoints empty and JsName and JsCode null; members that call First, Last or
        /// index the list throw until points are set, for example through CopyFrom.
        /// </summary>
        public FeaCurve() { }

        public FeaCurve(FeaPoint startPoint, FeaPoint endPoint, EnumFeaCurveType feaCurveType)
        {
            this.FeaPoints.Add(startPoint);
            this.FeaPoints.Add(endPoint);
            this.FeaCurveType = feaCurveType;
            SetJsNameAndCodeByPoints();
            SetJsCode("");
        }

        /// <summary>
        /// Zero means not yet computed, so a curve whose points all coincide is re-measured on
        /// every read of Length.
        /// </summary>
        private double _length;
        public double Length
        {
            get
            {
                if (_length == 0)
                {
                    ResetLength();
                }
                return _length;
            }
        }

        /// <summary>
        /// Sums straight distances between consecutive points, so for a spline this is the polyline
        /// length through its points, not the arc length of the smooth curve.
        /// </summary>
        private void ResetLength()
        {
            _length = 0;
            for (int i = 1; i < FeaPoints.Count; i++)
            {
                _length += FeaPoints[i].DistanceTo(FeaPoints[i - 1]);
            }
        }

        /// <summary>
        /// Built lazily on first read and only rebuilt by ResetBoundingBox; changing FeaPoints
        /// directly leaves it stale.
        /// </summary>
        private BoundingBox _boundingbox;
        public BoundingBox BoundingBox
        {
            get
            {
                if (_boundingbox == null)
                {
                    _boundingbox = BoundingBoxGet();
                }
                return _boundingbox;
            }
        }

        private BoundingBox BoundingBoxGet()
        {
            BoundingBox boundingBox = new BoundingBox();
            // The box is reset before use so that the first Update sets both corners from the
            // first point instead of widening a default box.
            boundingBox.Reset();
            foreach (var crs in FeaPoints.Select(x => x.CurvePoint))
            {
                // Each point is passed as both the minimum and maximum corner, which grows the box
                // to enclose that single point.
                boundingBox.Update(crs.X, crs.Y, crs.Z, crs.X, crs.Y, crs.Z);
            }

            return boundingBox;
        }


        public void ResetBoundingBox()
        {
            _boundingbox = BoundingBoxGet();
        }

        /// <summary>
        /// Builds a new Curve from the current points on every read, so callers inside loops such
        /// as ReduceFeaPointsNo rebuild the segments each time.
        /// </summary>
        public Curve NHCurve
        {
            get
            {
                var cur = new Curve();
                FeaPoints.ForEach(x => cur.AddCurvePoint(x.CurvePoint));
                cur.CreateCurveSegments();
                return cur;
            }
        }

        public List<FeaPoint> EndPoints
        {
            get
            {
                // With one point the list holds that point twice; with none, First throws.
                return new List<FeaPoint> {FeaPoints.First(),FeaPoints.Last()};
            }
        }
        private void SetJsNameAndCodeByPoints()
        {
            // Sorting the two ends by X, then Y, then Z makes the name the same whichever way the
            // points run, so a reversed copy of a curve gets the same JsName.
            var points = new List<FeaPoint> { FeaPoints.First(), FeaPoints.Last() }.OrderBy(x => x.X)
             .ThenBy(x => x.Y)
             .ThenBy(x => x.Z).ToList();
            // Length is recomputed here because the cached value may belong to an earlier point
            // list.
            ResetLength();
            JsName = $"FeaCurve_";
            points.ForEach(x => JsName += (x.JsName + "_"));
            // Example: end points named A and B with a length of 2.3456 give
            // "FeaCurve_A_B_Length_2346", since 2345.6 rounds to 2346; Math.Round uses banker's
            // rounding, so an exact .5 goes to the even integer.
            JsName += ("Length_" + Math.Round(Length * 1000).ToString());

            SetJsCode("");
        }
        /// <summary>
        /// Replaces only the name; JsCode keeps the old name inside its text until SetJsCode is
        /// called again.
        /// </summary>
        public void AssignNewJsName(string newName)
        {
            JsName = newName;
        }
        public void SetFeaCurveType(EnumFeaCurveType type)
        {
            FeaCurveType = type;
        }
        public void SetIsOnHullForm(bool isOnHullForm)
        {
            IsOnHullForm = isOnHullForm;
        }
        /// <summary>
        /// Takes the caller's list itself rather than a copy, and regenerates only the code; the
        /// name, cached length and bounding box are left as they were.
        /// </summary>
        public void SetFeaPoints(List<FeaPoint> newFeaPoints)
        {
            FeaPoints = newFeaPoints;
            SetJsCode("");
        }
        /// <summary>
        /// An empty argument means generate; any other string is stored as given and the type is
        /// ignored.
        /// </summary>
        public void SetJsCode(string jsCode = "")
        {
            if (jsCode != "")
            {
                this.JsCode = jsCode;
                return;
            }

            switch (FeaCurveType)
            {
                case EnumFeaCurveType.ShapePreservingCubicSpline:
                    this.JsCode = GetShapePreservingCubicSplineJsCode();
                    break;
                case EnumFeaCurveType.TwoPointsLine:
                    this.JsCode = GetTwoPointsLineJsCode();
                    break;
                case EnumFeaCurveType.ModelCurve:
                    this.JsCode = GetModelCurveJsCode();
                    break;
                case EnumFeaCurveType.GuidePointSet:
                    this.JsCode = GetGuidePointSetJsCode();
                    break;
                case EnumFeaCurveType.Polyline:
                    this.JsCode = GetJsCodePolyline();
                    break;
                case EnumFeaCurveType.HermiteCubicSpline:
                    this.JsCode = GetHermiteCubicSplineJsCode();
                    break;
                case EnumFeaCurveType.VariableDegreeSpline:
                    this.JsCode = GetVariableDegreeSplineJsCode();
                    break;
                // Any type not listed above falls back to a shape-preserving cubic spline.
                default:
                    this.JsCode = GetShapePreservingCubicSplineJsCode();
                    break;

            }
        }
        /// <summary>
        /// Inlines point definitions into code that refers to points by name. The trailing "," or
        /// ")" in the search text keeps a name from matching the start of a longer one, so
        /// replacing "P1," leaves "P12," alone.
        /// </summary>
        public string GetJsCodeWithPointCoordinates()
        {
            var codes = JsCode;
            foreach (var pnt in FeaPoints)
            {
                codes = codes.Replace($"{pnt.JsName},", $"{pnt.JsCode},");
                codes = codes.Replace($"{pnt.JsName})", $"{pnt.JsCode})");
            }
            return codes;
        }
        /// <summary>
        /// The point list is emitted as names, so the script needs each FeaPoint defined under its
        /// JsName beforehand, or the text must go through GetJsCodeWithPointCoordinates.
        /// </summary>
        private string GetHermiteCubicSplineJsCode()
        {
            if (FeaPoints == null)
            {
                return string.Empty;
            }

            var jsCode = $"{JsName}";
            jsCode += " = CreateHermiteCubicSpline(Array(";
            foreach (var item in FeaPoints)
            {
                jsCode += $"{item.JsName}, ";
            }

            // Cuts the trailing ", " written after the last point; this expects at least one point
            // in the list.
            jsCode = jsCode.Substring(0, jsCode.Length - 2);

            // The false flag and the two zero end vectors are fixed; every spline generator here
            // ends with the same argument tail.
            jsCode += "), false, Vector3d(0 m,0 m,0 m), Vector3d(0 m,0 m,0 m), sptChordLength);\n";

            return jsCode;
        }
        /// <summary>
        /// Unlike the spline generators, this one writes each point's JsCode, so the polyline
        /// carries its coordinates inline and needs no separate point definitions.
        /// </summary>
        public string GetJsCodePolyline()
        {
            var jsCode = $"{JsName} = CreatePolylineFromASetOfPoints(Array(";
            foreach (var item in FeaPoints)
            {
                jsCode += $"{item.JsCode}, ";
            }

            jsCode = jsCode.Substring(0, jsCode.Length - 2);

            jsCode += "));\n";

            return jsCode;
        }
        /// <summary>
        /// Only the first and last points are used; any interior points are ignored in the
        /// generated line.
        /// </summary>
        private string GetTwoPointsLineJsCode()
        {
            return $"{JsName} = CreateLineTwoPoints({FeaPoints.First().JsName}, {FeaPoints.Last().JsName})" + ";\n";
        }
        public string GetShapePreservingCubicSplineJsCode()
        {
            if (FeaPoints == null)
            {
                return string.Empty;
            }

            var jsCode = $"{JsName}";
            jsCode += " = CreateShapePreservingCubicSpline(Array(";
            foreach (var item in FeaPoints)
            {
                jsCode += $"{item.JsName}, ";
            }

            jsCode = jsCode.Substring(0, jsCode.Length - 2);

            jsCode += "), false, Vector3d(0 m,0 m,0 m), Vector3d(0 m,0 m,0 m), sptChordLength);\n";

            return jsCode;
        }

        /// <summary>
        /// Same text layout as the shape-preserving spline, with an extra leading argument that
        /// selects the spline mode.
        /// </summary>
        public string GetVariableDegreeSplineJsCode()
        {
            if (FeaPoints == null)
            {
                return string.Empty;
            }

            var jsCode = $"{JsName}";
            jsCode += " = CreateVariableDegreeSpline(vdsC2ShapePreserving, Array(";
            foreach (var item in FeaPoints)
            {
                jsCode += $"{item.JsName}, ";
            }

            jsCode = jsCode.Substring(0, jsCode.Length - 2);

            jsCode += "), false, Vector3d(0 m,0 m,0 m), Vector3d(0 m,0 m,0 m), sptChordLength);\n";

            return jsCode;
        }

        /// <summary>
        /// A curve not flagged as on the hull form is written as a straight line between its end
        /// point names, even when it has interior points. Hull-form curves get a shape-preserving
        /// spline with coordinates inlined from each point's JsCode.
        /// </summary>
        public string GetShapePreservingSplineFromPointCoordinates()
        {
            if (FeaPoints == null)
            {
                return string.Empty;
            }
            if (!IsOnHullForm)
            {
                return GetTwoPointsLineJsCode();
            }

            var jsCode = $"{JsName}";
            jsCode += " = CreateShapePreservingCubicSpline(Array(";
            foreach (var item in FeaPoints)
            {
                jsCode += $"{item.JsCode}, ";
            }

            jsCode = jsCode.Substring(0, jsCode.Length - 2);

            jsCode += "), false, Vector3d(0 m,0 m,0 m), Vector3d(0 m,0 m,0 m), sptChordLength);\n";

            return jsCode;
        }

        // start direction would be going into the curve
        public Vector3 GetStartDirection()
        {
            // Needs at least two points; the vector is not normalised, so its length is the first
            // segment's length.
            return FeaPoints[1].Point3D - FeaPoints[0].Point3D;
        }

        // end direction would be going into the curve
        public Vector3 GetEndDirection()
        {
            // Points from the last point back toward the second-to-last, so both ends give
            // directions into the curve; needs at least two points.
            return FeaPoints[FeaPoints.Count - 2].Point3D - FeaPoints[FeaPoints.Count - 1].Point3D;
        }

        /// <summary>
        /// Both ends are written with their JsCode, so this call carries coordinates inline and
        /// uses no interior points.
        /// </summary>
        public string GetModelCurveJsCode()
        {
            return $"{JsName} = CreateModelCurveFromTwoPointsAccurate(" +
                $"{FeaPoints.First().JsCode}" +
                "," +
                $"{FeaPoints.Last().JsCode});\n";
        }
        private string GetGuidePointSetJsCode()
        {
            if (FeaPoints == null)
            {
                return string.Empty;
            }

            // Points are joined with a plain comma and no space, so GetJsCodeWithPointCoordinates
            // can still find each "name," or "name)" pattern.
            var jsCodeBuilder = new System.Text.StringBuilder();
            jsCodeBuilder.Append($"{JsName}" + " = CreatePointSet(Array(");

            for (int i = 0; i < FeaPoints.Count; i++)
            {
                jsCodeBuilder.Append(FeaPoints[i].JsName);
                if (i < FeaPoints.Count - 1)
                {
                    jsCodeBuilder.Append(",");
                }
            }

            jsCodeBuilder.Append("));\n");
            return jsCodeBuilder.ToString();
        }

        /// <summary>
        /// SetJsNameAndCodeByPoints already recomputes length and code; the box refresh is the step
        /// it adds.
        /// </summary>
        public void ResetNameAndCode()
        {
            SetJsNameAndCodeByPoints();
            ResetBoundingBox();
            SetJsCode("");
        }

        /// <summary>
        /// Direction is ignored: each end of this curve only needs to match some end of refCurve
        /// within a fixed 0.001. The tol argument applies only to the length difference, so two
        /// curves with the same ends but different paths differ by more than tol in length and fail
        /// the check.
        /// </summary>
        public bool IsSameCurve(FeaCurve refCurve, double tol = 0.001)
        {
            var thisCurveEnds = new List<FeaPoint>();
            thisCurveEnds.Add(this.FeaPoints.First());
            thisCurveEnds.Add(this.FeaPoints.Last());
            var anotherCurveEnds = new List<FeaPoint>() { refCurve.FeaPoints.First(), refCurve.FeaPoints.Last() };
            bool lengthCheck = Math.Abs(this.Length - refCurve.Length) < tol;
            return thisCurveEnds.All(x => anotherCurveEnds.Any(y => y.IsSameFeaPoint(x, 0.001))) && lengthCheck;
        }

        /// <summary>
        /// Name matching trusts that equal point names mean equal points; position matching uses a
        /// fixed 0.001 and ignores length, so different paths between the same ends count as the
        /// same.
        /// </summary>
        public bool IsSameCurveByEnds(FeaCurve refCurve, bool byEndsJsNameOnly)
        {
            var thisCurveEnds = new List<FeaPoint>() { this.FeaPoints.First(), this.FeaPoints.Last() };
            var anotherCurveEnds = new List<FeaPoint>() { refCurve.FeaPoints.First(), refCurve.FeaPoints.Last() };

            if (byEndsJsNameOnly)
            {
                return thisCurveEnds.All(x => anotherCurveEnds.Any(y => y.JsName == x.JsName));
            }
            else
            {
                return thisCurveEnds.All(x => anotherCurveEnds.Any(y => y.IsSameFeaPoint(x, 0.001)));
            }
        }
        /// <summary>
        /// Counts how many points of this curve coincide with any point of refCurve within 0.001.
        /// One shared point, such as a common end, gives false; two or more give true.
        /// </summary>
        public bool IsPartiallyOverlapping(FeaCurve refCurve)
        {
            int IsOverlappingCheck = 0;
            foreach (FeaPoint pnt in this.FeaPoints)
            {
                if (refCurve.FeaPoints.Any(x => x.IsSameFeaPoint(pnt, 0.001)))
                {
                    IsOverlappingCheck++;
                }
            }
            return IsOverlappingCheck > 1;
        }
        /// <summary>
        /// Compares the chord from first to last point with the vector from the first point to each
        /// interior point; the first angle above tol ends the loop with false. A two-point curve
        /// has no interior points and is always straight.
        /// </summary>
        public bool IsStraight(double tol = 0.1)
        {
            bool check = true;
            var dir1 = FeaPoints.Last().Point3D - FeaPoints.First().Point3D;
            for (int i = 1; i < FeaPoints.Count - 1; i++)
            {
                var dir2 = FeaPoints[i].Point3D - FeaPoints.First().Point3D;
                if (Vector3.AngleBetween(dir2, dir1) > tol)
                {
                    check = false;
                    break;
                }
            }
            return check;
        }
        /// <summary>
        /// Name and code are first taken over as they are, then rebuilt only for a non-zero offset,
        /// since a zero offset leaves point positions and so the name unchanged.
        /// </summary>
        public void CopyFrom(FeaCurve refCurve, Vector3 offset)
        {
            this.JsName = refCurve.JsName;
            this.JsCode = refCurve.JsCode;
            // Clears this curve's own list before filling it, so the points belong to this curve
            // and are not shared with refCurve.
            this.FeaPoints.Clear();
            foreach (var pnt in refCurve.FeaPoints)
            {
                FeaPoint newPnt = pnt.CopyByOffset(offset);
                (this.FeaPoints).Add(newPnt);
            }
            this.FeaCurveType = refCurve.FeaCurveType;
            this.IsOnHullForm = refCurve.IsOnHullForm;
            this.RefPlane = refCurve.RefPlane;
            if (offset != Vector3.Zero)
            {
                SetJsNameAndCodeByPoints();
            }
        }

        /// <summary>
        /// Dispatches to the per-axis trim; any coordinate not matched falls back to X.
        /// </summary>
        public void TrimCurveByLimits(EnumCoordinate limitsPlane, double lowerLimit, double upperLimit,bool excludeEdgePoints)
        {
            switch (limitsPlane)
            {
                case EnumCoordinate.X:
                    TrimCurveByXLimits(lowerLimit, upperLimit, excludeEdgePoints);
                    break;
                case EnumCoordinate.Z:
                    TrimCurveByZLimits(lowerLimit, upperLimit, excludeEdgePoints);
                    break;
                case EnumCoordinate.Y:
                    TrimCurveByYLimits(lowerLimit, upperLimit, excludeEdgePoints);
                    break;
                default:
                    TrimCurveByXLimits(lowerLimit, upperLimit, excludeEdgePoints);
                    break;
            }
        }
        /// <summary>
        /// Drops points beyond the limits and closes each cut end with the point where the curve
        /// crosses the limit. The cached bounding box is read throughout and refreshed only once,
        /// at the end.
        /// </summary>
        public void TrimCurveByXLimits(double aftLimit, double fwdLimit, bool excludeEdgePoints = false)
        {
            // check if it need be trimed
            bool needTrim = false;
            // Leaves the curve as is when it lies wholly below aftLimit or wholly above fwdLimit,
            // each within Tolerance.Snap.
            if (this.BoundingBox.MaxPoint.X < aftLimit + Tolerance.Snap || this.BoundingBox.MinPoint.X > fwdLimit - Tolerance.Snap)
            {
                return;
            }
            // With 1, points up to Tolerance.Snap outside a limit are kept as near-edge points;
            // with 0, any point past the limit is removed.
            double tolCoe = 1;
            if (excludeEdgePoints)
            {
                tolCoe = 0;
            }
            if (this.BoundingBox.MinPoint.X < aftLimit - Tolerance.Snap * tolCoe)
            {
                // The crossing point is taken before the filter, while NHCurve is still built from
                // the uncut point list.
                var cpFeaPoint = new FeaPoint(this.NHCurve.IntersectAxis(EnumIntersectPlane.X, aftLimit));
                // Every point below the limit is removed wherever it sits in the list, not only a
                // run at one end.
                this.FeaPoints = this.FeaPoints.Where(x => x.X > aftLimit - Tolerance.Snap * tolCoe).ToList();
                AddPointToCloseEndIfNotExisting(cpFeaPoint);
                needTrim = true;
            }
            if (this.BoundingBox.MaxPoint.X > fwdLimit + Tolerance.Snap * tolCoe)
            {
                // This crossing comes from the points left after the aft cut, if one was made.
                var cpFeaPoint = new FeaPoint(this.NHCurve.IntersectAxis(EnumIntersectPlane.X, fwdLimit));
                this.FeaPoints = this.FeaPoints.Where(x => x.X < fwdLimit + Tolerance.Snap * tolCoe).ToList();
                AddPointToCloseEndIfNotExisting(cpFeaPoint);
                needTrim = true;
            }
            if (needTrim)
            {
                ResetBoundingBox();
                ResetNameAndCode();
            }
        }

        /// <summary>
        /// Works like the X trim, but it only cuts when an end point, not just the box, lies past
        /// the limit, and it cuts only the run of points from that end up to the first point inside
        /// the limit.
        /// </summary>
        public void TrimCurveByZLimits(double lowerLimit, double upperLimit, bool excludeEdgePoints = false)
        {
            // check if it need be trimed
            bool needTrim = false;
            if (this.BoundingBox.MaxPoint.Z < lowerLimit + Tolerance.Snap || this.BoundingBox.MinPoint.Z > upperLimit - Tolerance.Snap)
            {
                return;
            }
            double tolCoe = 1;
            if (excludeEdgePoints)
            {
                tolCoe = 0;
            }
            if (this.BoundingBox.MinPoint.Z < lowerLimit - Tolerance.Snap
                && Math.Min(this.FeaPoints.First().Z, this.FeaPoints.Last().Z) < lowerLimit - Tolerance.Snap)
            {
                var cpFeaPoint = new FeaPoint(this.NHCurve.IntersectAxis(EnumIntersectPlane.Z, lowerLimit));
                // Reverses so the lower end comes first; the list can stay reversed after the
                // trim.
                if (this.FeaPoints.First().Z > this.FeaPoints.Last().Z)
                {
                    FeaPoints.Reverse();
                }
                // Example with Z values 5, 3, 1, -1 and lowerLimit 0: after reversal the list is
                // -1, 1, 3, 5; index 1 is the first point above the limit, so 1, 3, 5 is kept and
                // the crossing at Z = 0 is inserted at the front.
                for (int i = 0; i < FeaPoints.Count; i++)
                {
                    if (FeaPoints[i].Z>lowerLimit-Tolerance.Snap*tolCoe)
                    {
                        FeaPoints = FeaPoints.GetRange(i, FeaPoints.Count - i);
                        break;
                    }
                }
                AddPointToCloseEndIfNotExisting(cpFeaPoint);
                needTrim = true;
            }
            if (this.BoundingBox.MaxPoint.Z > upperLimit + Tolerance.Snap
                && Math.Max(this.FeaPoints.First().Z, this.FeaPoints.Last().Z) > upperLimit + Tolerance.Snap * tolCoe)
            {
                var cpFeaPoint = new FeaPoint(this.NHCurve.IntersectAxis(EnumIntersectPlane.Z, upperLimit));
                // Reverses so the higher end comes first, so the leading points above the limit
                // can be dropped in one range.
                if (this.FeaPoints.First().Z < this.FeaPoints.Last().Z)
                {
                    FeaPoints.Reverse();
                }
                for (int i = 0; i < FeaPoints.Count; i++)
                {
                    if (FeaPoints[i].Z < upperLimit + Tolerance.Snap * tolCoe)
                    {
                        FeaPoints = FeaPoints.GetRange(i, FeaPoints.Count - i);
                        break;

                    }
                }
                AddPointToCloseEndIfNotExisting(cpFeaPoint);
                needTrim = true;
            }
            if (needTrim)
            {
                ResetBoundingBox();
                ResetNameAndCode();
            }
        }


        /// <summary>
        /// Mirrors the Z trim on the Y axis: both ends are checked, the offending end is moved to
        /// the front, and the leading points are dropped up to the first point inside the limit.
        /// </summary>
        public void TrimCurveByYLimits(double lowerLimit, double upperLimit, bool excludeEdgePoints = false)
        {
            // check if it need be trimed
            bool needTrim = false;
            if (this.BoundingBox.MaxPoint.Y < lowerLimit + Tolerance.Snap || this.BoundingBox.MinPoint.Y > upperLimit - Tolerance.Snap)
            {
                return;
            }
            double tolCoe = 1;
            if (excludeEdgePoints)
            {
                tolCoe = 0;
            }
            if (this.BoundingBox.MinPoint.Y < lowerLimit - Tolerance.Snap
                && Math.Min(this.FeaPoints.First().Y, this.FeaPoints.Last().Y) < lowerLimit - Tolerance.Snap)
            {
                var cpFeaPoint = new FeaPoint(this.NHCurve.IntersectAxis(EnumIntersectPlane.Y, lowerLimit));
                if (this.FeaPoints.First().Y > this.FeaPoints.Last().Y)
                {
                    FeaPoints.Reverse();
                }
                for (int i = 0; i < FeaPoints.Count; i++)
                {
                    if (FeaPoints[i].Y>lowerLimit-Tolerance.Snap*tolCoe)
                    {
                        FeaPoints = FeaPoints.GetRange(i, FeaPoints.Count - i);
                        break;
                    }
                }
                AddPointToCloseEndIfNotExisting(cpFeaPoint);
                needTrim = true;
            }
            if (this.BoundingBox.MaxPoint.Y > upperLimit + Tolerance.Snap
                && Math.Max(this.FeaPoints.First().Y, this.FeaPoints.Last().Y) > upperLimit + Tolerance.Snap * tolCoe)
            {
                var cpFeaPoint = new FeaPoint(this.NHCurve.IntersectAxis(EnumIntersectPlane.Y, upperLimit));
                if (this.FeaPoints.First().Y < this.FeaPoints.Last().Y)
                {
                    FeaPoints.Reverse();
                }
                for (int i = 0; i < FeaPoints.Count; i++)
                {
                    if (FeaPoints[i].Y < upperLimit + Tolerance.Snap * tolCoe)
                    {
                        FeaPoints = FeaPoints.GetRange(i, FeaPoints.Count - i);
                        break;
                    }
                }
                AddPointToCloseEndIfNotExisting(cpFeaPoint);
                needTrim = true;
            }
            if (needTrim)
            {
                ResetBoundingBox();
                ResetNameAndCode();
            }
        }
        /// <summary>
        /// Skips the point when it is within 0.001 of an existing point. Otherwise it goes next to
        /// the nearer end by squared distance; on a tie it is inserted at the start.
        /// </summary>
        private void AddPointToCloseEndIfNotExisting(FeaPoint cpFeaPoint)
        {
            if (!FeaPoints.Any(x => x.IsSameFeaPoint(cpFeaPoint, 0.001)))
            {
                double p1Dist = this.FeaPoints.First().CurvePoint.DistanceToSquared(cpFeaPoint.CurvePoint);
                double p2Dist = this.FeaPoints.Last().CurvePoint.DistanceToSquared(cpFeaPoint.CurvePoint);
                if (p1Dist > p2Dist)
                {
                    FeaPoints.Add(cpFeaPoint);
                }
                else
                {
                    FeaPoints.Insert(0, cpFeaPoint);
                }
            }
        }
        /// <summary>
        /// Orders the list so the first end has the smaller chosen coordinate; equal coordinates or
        /// an unknown axis leave it unchanged. The name is not rebuilt, since it does not depend on
        /// direction.
        /// </summary>
        public void ReversePointsByOrder(EnumCoordinate orderBy)
        {
            bool needReverse = false;
            var endPoint1 = this.FeaPoints.First().Point3D;
            var endPoint2 = this.FeaPoints.Last().Point3D;
            switch (orderBy)
            {
                case EnumCoordinate.X:
                    needReverse = endPoint1.X > endPoint2.X;
                    break;
                case EnumCoordinate.Y:
                    needReverse = endPoint1.Y > endPoint2.Y;
                    break;
                case EnumCoordinate.Z:
                    needReverse = endPoint1.Z > endPoint2.Z;
                    break;
                default:
                    break;
            }
            if (needReverse)
            {
                FeaPoints.Reverse();
            }
        }
        /// <summary>
        /// Resamples the curve at evenly spaced parameters from 0 to 1. Example: maxPntNo 4 samples
        /// t = 0, 0.25, 0.5, 0.75, 1, giving five points.
        /// </summary>
        public void ReduceFeaPointsNo(int maxPntNo)
        {
            if (FeaPoints.Count <= maxPntNo)
            {
                return;
            }
            List<Point3> pntList = new List<Point3>();
            for (double i = 0; i <= maxPntNo; i++)
            {
                pntList.Add(this.NHCurve.GetPointAtT(i / maxPntNo));
            }
            // The new points are built from bare coordinates, so the previous FeaPoint objects and
            // their names are replaced.
            FeaPoints = pntList.Select(x => new FeaPoint(x)).ToList();
            SetJsNameAndCodeByPoints();
        }
    }


    /// <summary>
    /// Adds links to the faces and reference co-edges that share this edge, while keeping all
    /// point, naming and trimming behaviour of FeaCurve.
    /// </summary>
    [Serializable]
    public class FeaEdge : FeaCurve
    {
        public List<FeaFace> CoFeaFaces { get; private set; } = new List<FeaFace>();
        public List<RefCoEdge> RefCoEdges { get; private set; } = new List<RefCoEdge>();
        /// <summary>
        /// Set only from within the assembly; nothing here reads or fills it.
        /// </summary>
        public List<int> EndPointIndexExtendedOutOfShell { get; internal set; } = new List<int>();
        public FeaEdge(List<FeaPoint> points, EnumFeaCurveType feaCurveType) : base(points, feaCurveType) { }

        public FeaEdge() { }
        public void SetRefCoEdges(List<RefCoEdge> refCoEdges)
        {
            this.RefCoEdges = refCoEdges;
        }
        public FeaEdge(FeaPoint startPoint, FeaPoint endPoint, EnumFeaCurveType feaCurveType) :
            base(startPoint, endPoint, feaCurveType) { }

        public void CopyEdgeFrom(FeaEdge refEdge)
        {
            // A zero offset copies points, name and code unchanged.
            base.CopyFrom(refEdge, Vector3.Zero);
            // Replaces the co-edge list with the same RefCoEdge objects held by refEdge;
            // CoFeaFaces is not copied.
            if (refEdge.RefCoEdges!=null && this.RefCoEdges!=null)
            {
                this.RefCoEdges.Clear();
                this.RefCoEdges.AddRange(refEdge.RefCoEdges);
            }
        }
    }
}
