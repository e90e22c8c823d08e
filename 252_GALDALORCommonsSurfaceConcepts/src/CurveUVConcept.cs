/*
 * Describes a NURBS curve by degree, knots, weights and control points, given either as 3D points
 * or as (u, v) surface parameters according to Is3D, and builds the matching CurveUV geometry. The
 * arrays are the serialized state. CurveUV is excluded from XML and is either rebuilt by
 * BuildGeometry or made by a Create* helper, whose results SetNurbsProperties copies back into the
 * arrays. Further methods map 3D control points to surface parameters, split the curve at
 * discontinuities, expose its ends for loop chaining, and straighten a curve that touches a
 * collapsed edge of a degenerated patch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.NurbsLib;
using Concept = GALDALOR.Commons.Plugin.Service.Model.Concept;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CurveUVConcept : Concept, IGeometryConcept
    {
        private List<Point3DS> _ctrlPts;
        private double[] _knots;
        private double[] _weights;

        /// <summary>
        /// Passed to each CurveUV that BuildGeometry creates, and carried over by Copy and
        /// SplitAtDiscontinuities.
        /// </summary>
        public EnumTrimType TrimType { get; set; }

        /// <summary>
        /// Created on first access, so it never returns null. Create and SetNurbsProperties replace
        /// the list reference rather than fill the list.
        /// </summary>
        public List<Point3DS> CtrlPts
        {
            get
            {
                if (_ctrlPts == null)
                {
                    _ctrlPts = new List<Point3DS>();
                }
                return _ctrlPts;
            }
        }

        public double[] Knots
        {
            get => _knots;
            set => _knots = value;
        }

        public double[] Weights
        {
            get => _weights;
            set => _weights = value;
        }

        /// <summary>
        /// Not serialized; after loading it stays null until BuildGeometry or a Create* method sets
        /// it.
        /// </summary>
        [XmlIgnore]
        public CurveUV CurveUV { get; set; }

        /// <summary>
        /// Defaults to cubic; Create and SetNurbsProperties overwrite it.
        /// </summary>
        public int Degree { get; set; } = 3;

        /// <summary>
        /// True while the control points hold 3D positions; ConvertFrom3DToUV turns them into
        /// surface parameters and resets it.
        /// </summary>
        public bool Is3D { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Stores the given references without copying, so later changes by the caller show
        /// through; CurveUV is not rebuilt until BuildGeometry.
        /// </summary>
        public void Create(int degree, double[] knots, List<Point3DS> ctrlPts, double[] weights)
        {
            Degree = degree;
            _knots = knots;
            _ctrlPts = ctrlPts;
            _weights = weights;
        }

        /// <summary>
        /// Each Create* helper builds a fresh CurveUV and then calls SetNurbsProperties, so
        /// afterwards the concept's arrays are those of the new curve.
        /// </summary>
        public void CreateLine(Point3D start, Point3D end)
        {
            CurveUV = new CurveUV();
            CurveUV.CreateNurbsLine(start, end);
            SetNurbsProperties();
        }

        public void CreatePolyline(Point3D[] points)
        {
            CurveUV = new CurveUV();
            CurveUV.CreateNurbsPolyline(points);
            SetNurbsProperties();
        }

        public void CreateCircumArc(double radius, Point3D center, double intervalStart, double intervalEnd, Vector3D normal)
        {
            CurveUV = new CurveUV();
            CurveUV.CreateNurbsCircumArc(radius, center, intervalStart, intervalEnd, normal);
            SetNurbsProperties();
        }

        public void CreateCircumArc(Point3D intervalStart, Point3D interiorPoint, Point3D intervalEnd)
        {
            CurveUV = new CurveUV();
            CurveUV.CreateNurbsCircumArc(intervalStart, interiorPoint, intervalEnd);
            SetNurbsProperties();
        }

        /// <summary>
        /// Rebuilds CurveUV from the stored data. A rational curve is made only when some weight
        /// differs from 1 by more than 1e-15: weights {1, 0.5, 1} give a rational curve, {1, 1, 1}
        /// a plain one. Weights must not be null.
        /// </summary>
        public void BuildGeometry()
        {
            CurveUV = new CurveUV { TrimType = TrimType };

            if (Weights.Any(w => Math.Abs(w - 1) > 1e-15))
            {
                CurveUV.CreateRationalNurbs(Degree, _knots, _ctrlPts, _weights);
            }
            else
            {
                CurveUV.CreateNurbs(Degree, _knots, _ctrlPts, _weights);
            }
            // CurveType is set only for 3D curves; otherwise the new CurveUV keeps its default
            // type.
            if (Is3D)
            {
                CurveUV.CurveType = EnumUVCurveType.Is3D;
            }
        }

        /// <summary>
        /// Makes an independent copy: knots, weights and control points are copied element by
        /// element, and the CurveUV is copied through CurveUV.CopyFrom. doMirror passes a
        /// mirror-about-centre-line transformation to that CurveUV copy only; the copied control
        /// points, knots and weights are not transformed. Name is set here because
        /// CopyPropertiesFrom does not carry it.
        /// </summary>
        public CurveUVConcept Copy(bool doMirror = false)
        {
            var c = new CurveUVConcept
                    {
                        Name = this.Name, Knots = new double[this.Knots.Length]
                    };
            c.CopyPropertiesFrom(this);

            for (var i = 0; i < this.Knots.Length; i++)
            {
                c.Knots[i] = this.Knots[i];
            }

            c.Weights = new double[this.Weights.Length];

            for (var i = 0; i < this.Weights.Length; i++)
            {
                c.Weights[i] = this.Weights[i];
            }

            c._ctrlPts = new List<Point3DS>(this.CtrlPts.Count);

            foreach (var controlPoint in _ctrlPts)
            {
                c.CtrlPts.Add((Point3DS)new Point3D(controlPoint.X, controlPoint.Y, controlPoint.Z));
            }

            c.CurveUV = new CurveUV();
            c.CurveUV.CopyFrom(this.CurveUV, doMirror ? TransformationInfo.CreateMirrorAboutCentreLineInfo() : null);

            return c;
        }

        /// <summary>
        /// Copies only Degree, Is3D and TrimType; the NURBS arrays, Name and CurveUV are left to
        /// the caller.
        /// </summary>
        private void CopyPropertiesFrom(CurveUVConcept curveToCopy)
        {
            this.Degree = curveToCopy.Degree;
            this.Is3D = curveToCopy.Is3D;
            this.TrimType = curveToCopy.TrimType;
        }

        /// <summary>
        /// Replaces each 3D control point with the (u, v) parameters of the face surface at that
        /// point, stored as (u, v, 0), and clears Is3D. Does nothing if the curve is already in
        /// parameter form or the face has no geometry. Knots, weights and CurveUV are left as they
        /// are.
        /// </summary>
        public void ConvertFrom3DToUV(Face face)
        {
            if (!this.Is3D)
            {
                return;
            }

            if (face.Geometry == null)
            {
                return;
            }

            // keep a copy of the 3D control points
            var threeDCtrlPts = _ctrlPts.ToList();
            
            // The list is cleared and refilled in place, which is why the loop reads the 3D points
            // from the copy above.
            this._ctrlPts.Clear();
            double uParam, vParam;

            foreach (var vtx in threeDCtrlPts)
            {
                var pos = new Point3D(vtx.X, vtx.Y, vtx.Z);
                face.Geometry.GetUVAtPoint(pos, out uParam, out vParam);
                _ctrlPts.Add(new Point3DS(uParam, vParam, 0));
            }

            this.Is3D = false;
        }

        /// <summary>
        /// Breaks CurveUV into C1-continuous pieces and wraps each piece in a new concept that
        /// carries this concept's Degree, Is3D and TrimType plus the piece's knots, control points
        /// and weights. Each piece's CurveUV is set directly, so no BuildGeometry call is needed.
        /// Name is not carried over. Requires CurveUV to be set.
        /// </summary>
        public List<CurveUVConcept> SplitAtDiscontinuities(double toleranceMinLength)
        {
            double? maxStraightSize = null;
            // Only degree-1 curves pass a maximum straight size to the split; all others pass
            // null.
            if (CurveUV.Degree == 1)
            {
                maxStraightSize = 10;
            }

            var curvesUV = this.CurveUV.CreateNewCurveForEachC1ContinuousPiece(toleranceMinLength, maxStraightSize);
            var curveUvConcepts = new List<CurveUVConcept>();

            // No pieces yields an empty list, not a list holding this concept.
            if (curvesUV.Count <= 0)
            {
                return curveUvConcepts;
            }

            foreach (var curveUv in curvesUV)
            {
                var curveUvConcept = new CurveUVConcept();
                curveUvConcept.CopyPropertiesFrom(this);
                curveUvConcept.Create(this.Degree, curveUv.Knots, curveUv.CtrlPts, curveUv.Weights);
                curveUvConcept.CurveUV = curveUv;
                curveUvConcepts.Add(curveUvConcept);
            }

            return curveUvConcepts;
        }

        /// <summary>
        /// Always reports that this concept is neither deleted nor needs its targets updated,
        /// whatever is being deleted.
        /// </summary>
        public void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets)
        {
            updateTargets = false;
            deleteThis = false;
        }

        /// <summary>
        /// Appends C# source that recreates this concept inside a region named after it:
        /// constructor, TrimType, knots, weights, control points, the Create call and an add to
        /// patch.TrimCurves, so the generated code expects a variable named patch. Name becomes
        /// part of the generated variable names. Numbers use the invariant culture, so the decimal
        /// separator is always a dot. Knots, weights and control points each need at least one
        /// entry, because the last entry is written separately.
        /// </summary>
        public void GenerateTestCode(StringBuilder sb)
        {
            sb.AppendFormat("#region {0}\r\n", this.Name);
            sb.AppendFormat("var curve{0} = new CurveUVConcept();\r\n", this.Name);
            sb.AppendFormat("curve{0}.TrimType = EnumTrimType.{1};\r\n", this.Name, this.TrimType.ToString());
            sb.AppendFormat("double[] knots{0} = new double[{1}]\r\n{{\r\n", this.Name, this._knots.Length);

            // All entries but the last are written with a trailing comma; the last one closes the
            // initializer.
            for (int i = 0; i < _knots.Length - 1; i++)
            {
                var knot = _knots[i];

                sb.AppendFormat("\t{0},\r\n ", knot.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            sb.AppendFormat("  {0}\n}};\n", _knots[_knots.Length - 1].ToString(System.Globalization.CultureInfo.InvariantCulture));

            sb.AppendFormat("double[] weights{0} = new double[{1}]\n{{\n", this.Name, this._weights.Length);

            for (int i = 0; i < _weights.Length - 1; i++)
            {
                var weights = _weights[i];
                sb.AppendFormat("\t{0},\n ", weights.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            sb.AppendFormat("  {0}\n}};\n", _weights[_weights.Length - 1].ToString(System.Globalization.CultureInfo.InvariantCulture));

            sb.AppendFormat("var ctrlPts{0} = new List<Point3DS>()\n{{\n", this.Name);

            for (int i = 0; i < _ctrlPts.Count - 1; i++)
            {
                var t = _ctrlPts[i];
                sb.AppendFormat("\tnew Point3DS({0}, {1}, {2}),", t.X.ToString(System.Globalization.CultureInfo.InvariantCulture), t.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), t.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            var lastItem = _ctrlPts[_ctrlPts.Count - 1];
            sb.AppendFormat("\tnew Point3DS({0}, {1}, {2})\n}};\n", lastItem.X.ToString(System.Globalization.CultureInfo.InvariantCulture), lastItem.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), lastItem.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.AppendFormat("curve{0}.Create({1}, knots{0}, ctrlPts{0}, weights{0});", this.Name, this.Degree);

            sb.AppendFormat("patch.TrimCurves.Add(curve{0});\n", this.Name);

            sb.AppendFormat("#endregion End {0}\n", this.Name);
        }


        private void SetNurbsProperties()
        {
            this.Degree = this.CurveUV.Degree;
            this._ctrlPts = this.CurveUV.CtrlPts;
            this._knots = this.CurveUV.Knots;
            this._weights = this.CurveUV.Weights;
        }

        /// <summary>
        /// Bounds the control points rather than sampled curve points; with positive weights, the
        /// curve lies inside this box.
        /// </summary>
        public IBoundingBox GetBoundingBox()
        {
            var bbox = new BoundingBox();

            bbox.Reset();

            foreach (var vtx in this.CtrlPts)
            {
                bbox.Update(vtx.X, vtx.Y, vtx.Z);
            }

            return bbox;
        }


        /// <summary>
        /// The first and last control points serve as the curve's ends, which match the actual
        /// curve ends for clamped knot vectors.
        /// </summary>
        public Point3D? GetStartPoint()
        {
            return this.CtrlPts?.FirstOrDefault();
        }

        public Point3D? GetEndPoint()
        {
            return this.CtrlPts?.LastOrDefault();
        }

        /// <summary>
        /// Given one end of this curve, returns the other end. The given point must be within snap
        /// distance of one end and strictly nearer to it than to the other; if it is equally near
        /// both, as for a closed curve, the result is null. Example: ends (0, 0) and (1, 0) with
        /// query (0, 0) give startDist 0 and endDist 1, so (1, 0) is returned.
        /// </summary>
        public Point3D? GetOtherPoint(Point3D startOrEndPoint)
        {
            var startPoint = GetStartPoint();
            var endPoint = GetEndPoint();

            if (!startPoint.HasValue || !endPoint.HasValue)
            {
                return null;
            }
            var startDist = startOrEndPoint.DistanceToSquared(startPoint.Value);
            var endDist = startOrEndPoint.DistanceToSquared(endPoint.Value);

            if (startDist < endDist && startDist < Tolerance.SnapSquared)
            {
                return endPoint;
            }
            if (endDist < startDist && endDist < Tolerance.SnapSquared)
            {
                return startPoint;
            }

            return null;
        }

        /// <summary>
        /// Prefers the built CurveUV. Without it, the curve counts as closed when its first and
        /// last control points are within snap distance, and fewer than two points mean open.
        /// </summary>
        public bool IsClosed()
        {
            if (this.CurveUV != null)
            {
                return this.CurveUV.IsClosed();
            }

            if (this.CtrlPts == null || this.CtrlPts.Count < 2)
            {
                return false;
            }

            return this.CtrlPts[0].DistanceToSquared(this.CtrlPts[this.CtrlPts.Count - 1]) < Tolerance.SnapSquared;
        }

        public IEnumerable<ISortableObject> GetSources()
        {
            return new List<ISortableObject>();
        }

        /// <summary>
        /// Treats each sampled CurveUV point as (u, v) on checkSurf and returns true only when
        /// every sample maps to within snap distance of the surface point of the first sample, so
        /// the whole curve collapses to one 3D point. Requires CurveUV to be set and to yield at
        /// least one sample.
        /// </summary>
        public bool IsCollapsed(NurbsSurface checkSurf)
        {
            var points = CurveUV.GetPointList3D(3, true, true, true, 0.1);
            var startPoint = points[0];
            var uvPoint = checkSurf.GetPoint(startPoint.X, startPoint.Y);
            for (int i = 0; i < points.Count; i++)
            {
                var uvFromPoint = points[i];
                var surfPoint = checkSurf.GetPoint(uvFromPoint.X, uvFromPoint.Y);

                var distSq = uvPoint.DistanceToSquared(surfPoint);
                if (distSq > Tolerance.SnapSquared)
                {
                    return false;
                }
                
            }
            return true;
        }
        /// <summary>
        /// If we have a patch which is degenerated there is a problem with how the patches are being crossed two and two during surface extraction. 
        /// If we have a degnerated surface, use the other point than the one on the edge if possible. If not we do nothing. 
        /// </summary>
        /// <param name="checkSurf"></param>
        public void AdjustIfDegenratedPatch(NurbsSurface checkSurf)
        {
            // If a U edge is degenerate (start checked before end) and one curve end lies on it
            // while the other end lies on vMin or vMax, every control point's v is set to that
            // value, turning the curve into a constant-v line. The V block then does the same for
            // u. Example: u and v in [0, 1], degenerate at U start, start (0, 0.4) and end (0.6,
            // 1): every v becomes 1.
            double uMin, uMax;
            checkSurf.GetParameterRangeU(out uMin, out uMax);
            double vMin, vMax;
            checkSurf.GetParameterRangeV(out vMin, out vMax);
            bool isUAtEdge = false;
            double uMinMax = 0;
            Point3DS startPoint = this.CtrlPts[0];
            Point3DS endPoint = this.CtrlPts[this.CtrlPts.Count - 1];
            if (checkSurf.IsDegeneratedUStart)
            {
                isUAtEdge = true;
                uMinMax = uMin;
            }
            else if (checkSurf.IsDegeneratedUEnd)
            {
                isUAtEdge = true;
                uMinMax = uMax;
            }
            if (isUAtEdge)
            {

                double vToUse = 0;
                bool foundVToUse = false;
                //start point is at edge
                if (Math.Abs(startPoint.X - uMinMax) < Tolerance.Default)
                {
                    if (Math.Abs(endPoint.Y - vMin) < Tolerance.Default)
                    {
                        vToUse = vMin; foundVToUse = true;
                    }
                    else if (Math.Abs(endPoint.Y - vMax) < Tolerance.Default)
                    {
                        vToUse = vMax; foundVToUse = true;
                    }
                }
                else if (Math.Abs(endPoint.X - uMinMax) < Tolerance.Default)
                {
                    if (Math.Abs(startPoint.Y - vMin) < Tolerance.Default)
                    {
                        vToUse = vMin; foundVToUse = true;
                    }
                    else if (Math.Abs(startPoint.Y - vMax) < Tolerance.Default)
                    {
                        vToUse = vMax; foundVToUse = true;
                    }
                }
                if (foundVToUse)
                {
                    // Each element is read, changed and stored back, so the change reaches the
                    // list even when Point3DS is a value type.
                    for (int i = 0; i < _ctrlPts.Count; i++)
                    {
                        var ctrlPt = this._ctrlPts[i];
                        ctrlPt.SetCoordinate(EnumCoordinate.Y, vToUse);
                        this._ctrlPts[i] = ctrlPt;
                    }
                }
            }
            bool isVAtEdge = false;
            double vMinMax = 0;
            if (checkSurf.IsDegeneratedVStart)
            {
                isVAtEdge = true;
                vMinMax = vMin;
            }
            else if (checkSurf.IsDegeneratedVEnd)
            {
                isVAtEdge = true;
                vMinMax = vMax;
            }

            if (isVAtEdge)
            {
                
                double uToUse = 0;
                bool foundUToUse = false;
                // Mirrors the U case with the roles of u and v swapped: one end on the collapsed V
                // edge and the other end on uMin or uMax fixes every u.
                if (Math.Abs(startPoint.Y - vMinMax) < Tolerance.Default)
                {
                    if (Math.Abs(endPoint.X - uMin) < Tolerance.Default)
                    {
                        uToUse = uMin; foundUToUse = true;
                    }
                    else if (Math.Abs(endPoint.X - uMax) < Tolerance.Default)
                    {
                        uToUse = uMax; foundUToUse = true;
                    }
                }
                else if (Math.Abs(endPoint.Y - vMinMax) < Tolerance.Default)
                {
                    if (Math.Abs(startPoint.X - uMin) < Tolerance.Default)
                    {
                        uToUse = uMin; foundUToUse = true;
                    }
                    else if (Math.Abs(startPoint.X - uMax) < Tolerance.Default)
                    {
                        uToUse = uMax; foundUToUse = true;
                    }
                }
                if (foundUToUse)
                {
                    for (int i = 0; i < _ctrlPts.Count; i++)
                    {
                        var ctrlPt = this._ctrlPts[i];
                        ctrlPt.SetCoordinate(EnumCoordinate.X, uToUse);
                        this._ctrlPts[i] = ctrlPt;
                    }
                }
            }

        }
    }
}
