/*
 * Models one face of a finite-element geometry model and writes the script text that builds it.
 * The face is held either as a loop of boundary edges or as U and V curve nets. Constructors store
 * the edges or curves and set the flags. For edge-based faces they also derive the plane normal,
 * planarity and an in-plane reference point, then produce JsCode through GetJsCode, which may
 * first run QualityCheck and demote the type to Faulty. The bounding box is cached lazily and
 * refreshed by ResetBoundingBox after edge changes. Other methods extend faces that cross the hull
 * form, trim edges to coordinate limits and split concave faces in two. Much of this expects
 * FeaEdges to form a loop in which neighbouring edges share endpoints.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    /// <summary>
    /// FeaFace
    /// </summary>
    public class FeaFace : IFeaItem
    {
        #region vars
        /// <summary>
        /// _boundingbox
        /// </summary>
        private BoundingBox _boundingbox;
        /// <summary>
        /// get JsName
        /// </summary>
        public string JsName { get; private set; }
        /// <summary>
        /// Flip
        /// </summary>
        public bool Flip { get; set; }
        /// <summary>
        /// SweepVector
        /// </summary>
        public FeaVector SweepVector { get; private set; }
        /// <summary>
        /// FaceType
        /// </summary>
        public EnumFeaFaceType FeaFaceType { get; private set; }
        /// <summary>
        /// FeaEdges
        /// </summary>
        public List<FeaEdge> FeaEdges { get; private set; } = new List<FeaEdge>();
        /// <summary>
        /// SweepCurve
        /// </summary>
        public FeaCurve SweepCurve { get; private set; }
        /// <summary>
        /// IsOnHullForm
        /// </summary>
        public bool IsOnHullForm { get; private set; }
        /// <summary>
        /// Note
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        /// get JsCode
        /// </summary>
        public string JsCode { get; private set; }
        /// <summary>
        /// PlaneNormal
        /// </summary>
        public Vector3D PlaneNormal { get; private set; }
        /// <summary>
        /// IntersectingHullForm
        /// </summary>
        public bool IntersectingHullForm { get; set; }
        /// <summary>
        /// FeaPlane
        /// </summary>
        public FeaPlane FeaPlane { get; set; }
        /// <summary>
        /// IsWaterTight
        /// </summary>
        public bool IsWaterTight { get; private set; }
        /// <summary>
        /// AllowCurveEdge
        /// </summary>
        public bool AllowCurveEdge { get; private set; }
        /// <summary>
        /// IsPlane
        /// </summary>
        public bool IsPlane { get; private set; }
        /// <summary>
        /// RefFaces
        /// </summary>
        public List<RefFace> RefFaces { get; private set; } = new List<RefFace>();
        /// <summary>
        /// VCurves
        /// </summary>
        public List<FeaCurve> VCurves { get; private set; } = new List<FeaCurve>();
        /// <summary>
        /// UCurves
        /// </summary>
        public List<FeaCurve> UCurves { get; private set; } = new List<FeaCurve>();
        /// <summary>
        /// CobBeforeExtension
        /// </summary>
        public FeaPoint CobBeforeExtension { get; private set; } = new FeaPoint();
        /// <summary>
        /// FeaEdgesBeforeExtension
        /// </summary>
        public List<FeaEdge> FeaEdgesBeforeExtension { get; private set; } = new List<FeaEdge>();
        /// <summary>
        /// InPlaneRefPoint
        /// </summary>
        public FeaPoint InPlaneRefPoint { get; private set; } = new FeaPoint();
        #endregion

        /// <summary>
        /// FeaFace
        /// </summary>
        /// <param name="jsName"></param>
        public FeaFace(string jsName)
        {
            // Only the name is set here; every other property keeps its default and JsCode stays
            // unset. CopyByOffset and GetMirroredFaceAlongY0 use this constructor and then fill
            // the remaining state themselves.
            this.JsName = jsName;
        }

        /// <summary>
        /// FeaFace
        /// </summary>
        /// <param name="jsName"></param>
        /// <param name="feaEdges"></param>
        /// <param name="refFaces"></param>
        /// <param name="feaFaceType"></param>
        /// <param name="isOnHullForm"></param>
        /// <param name="isWT"></param>
        /// <param name="allowCurvedInnerFace"></param>
        public FeaFace(string jsName, List<FeaEdge> feaEdges, List<RefFace> refFaces, EnumFeaFaceType feaFaceType,
            bool isOnHullForm, bool isWT, bool allowCurvedInnerFace)
        {
            // The caller's list is stored by reference, not copied. Later changes made through
            // either reference, such as PostProcessAfterTrimming clearing and refilling FeaEdges,
            // are seen by both.
            FeaEdges = feaEdges;
            IsOnHullForm = isOnHullForm;
            IsWaterTight = isWT;
            // AllowCurveEdge must be set before GetJsCode runs, because QualityCheck reads it to
            // decide whether a curved face off the hull form is rejected.
            SetAllowCurveEdge(allowCurvedInnerFace);

            // Construct shared properties
            this.InitializeFeaFace(jsName, feaFaceType, refFaces);

            // Check curvature and set the js code.
            this.SetPlaneProperties();
            // JsCode is built last because it depends on the earlier steps. QualityCheck calls
            // CheckIfCurved, which reads PlaneNormal, and the PlanePlate generator reads IsPlane,
            // both set by SetPlaneProperties.
            this.JsCode = this.GetJsCode();
        }

        /// <summary>
        /// FeaFace
        /// </summary>
        /// <param name="jsName"></param>
        /// <param name="interpolateCurves"></param>
        /// <param name="flip"></param>
        /// <param name="feaFaceType"></param>
        public FeaFace(string jsName, List<FeaCurve> interpolateCurves, bool flip, EnumFeaFaceType feaFaceType)
        {
            // The curves are ordered by the X coordinate of each curve's first point, so the net
            // runs along X. A curve with no points makes First throw an InvalidOperationException.
            VCurves = interpolateCurves.OrderBy(x => x.FeaPoints.First().X).ToList();
            Flip = flip;
            // These faces count as watertight and on the hull form. QualityCheck therefore passes
            // at once and GetWtJsCode adds no permeability line.
            IsWaterTight = true;
            IsOnHullForm = true;
            // No RefFaces are stored and SetPlaneProperties is not called, so PlaneNormal keeps
            // its default and IsPlane stays false. With FeaEdges empty, BoundingBoxGet falls back
            // to the VCurves endpoints.
            InitializeFeaFace(jsName, feaFaceType);
            JsCode = GetJsCode();
        }

        /// <summary>
        /// FeaFace
        /// </summary>
        /// <param name="jsName"></param>
        /// <param name="uCurves"></param>
        /// <param name="vCurves"></param>
        /// <param name="feaFaceType"></param>
        public FeaFace(string jsName, List<FeaCurve> uCurves, List<FeaCurve> vCurves, EnumFeaFaceType feaFaceType)
        {
            IsWaterTight = true;
            IsOnHullForm = true;
            UCurves = uCurves;
            // Both lists are kept by reference. GetCurveNetJsCode later reads them in this order:
            // U curves first, then V curves.
            VCurves = vCurves;

            // The boundary is taken as the first and last curve of each family. With 3 U curves
            // and 5 V curves, for example, U0, U2, V0 and V4 become the four edges. An empty list
            // makes First or Last throw.
            List<FeaCurve> allEdges = new List<FeaCurve>();
            allEdges.Add(uCurves.First());
            allEdges.Add(uCurves.Last());
            allEdges.Add(vCurves.First());
            allEdges.Add(vCurves.Last());

            foreach (FeaCurve fc in allEdges)
            {
                FeaEdge fe = new FeaEdge();
                // A zero offset makes CopyFrom produce an unshifted copy of the curve as an edge.
                fe.CopyFrom(fc, Vector3D.Zero);
                FeaEdges.Add(fe);
            }

            // Unlike the edge-list constructor, this one does not compute plane properties, so
            // IsPlane and PlaneNormal stay at their defaults.
            InitializeFeaFace(jsName, feaFaceType);
            JsCode = GetJsCode();
        }

        /// <summary>
        /// BoundingBox
        /// </summary>
        public BoundingBox BoundingBox
        {
            // The box is computed from the current geometry on first read and cached. Later edge
            // changes do not update it until ResetBoundingBox or SetBoundingBox replaces the
            // cache.
            get
            {
                if (_boundingbox == null)
                {
                    _boundingbox = BoundingBoxGet();
                }

                return _boundingbox;
            }
        }

        /// <summary>
        /// GetNhFacesBoundingBox
        /// </summary>
        /// <returns></returns>
        public BoundingBox GetNhFacesBoundingBox()
        {
            // For a face flagged as crossing the hull form, the box spans its RefFaces rather than
            // its edges, because extension moves some edges outside the original outline.
            return IntersectingHullForm ? RefFaces.GetBoundingBox() : BoundingBox;
        }

        /// <summary>
        /// RestCobBeforeExtXcoordinate
        /// </summary>
        /// <param name="x"></param>
        public void RestCobBeforeExtXcoordinate(double x)
        {
            // A CobBeforeExtension whose JsName is null is treated as never assigned, and the
            // method then does nothing.
            if (CobBeforeExtension.JsName == null)
            {
                return;
            }

            // Only the X coordinate of the stored centroid is replaced; Y and Z are kept.
            Point3D centroidBefore = new Point3D(x, CobBeforeExtension.Y, CobBeforeExtension.Z);
            CobBeforeExtension.SetPoint3D(centroidBefore, false);
            // The current edges are appended, not substituted, so each call adds them to
            // FeaEdgesBeforeExtension again.
            FeaEdgesBeforeExtension.AddRange(FeaEdges);
        }

        /// <summary>
        /// SetBoundingBox
        /// </summary>
        /// <param name="bb"></param>
        private void SetBoundingBox(BoundingBox bb)
        {
            // Lets the mirror copy take a box directly, since that copy has no edges to compute
            // one from.
            _boundingbox = bb;
        }

        /// <summary>
        /// BoundingBoxGet
        /// </summary>
        /// <param name="byEndPointsOnly"></param>
        /// <returns></returns>
        public BoundingBox BoundingBoxGet(bool byEndPointsOnly = false)
        {
            // The box is reset first and then grown by each Update call, so the result covers only
            // the points or boxes passed below.
            BoundingBox bb = new BoundingBox();
            bb.Reset();

            if (FeaEdges.Count > 0)
            {
                foreach (FeaEdge fe in FeaEdges)
                {
                    // The endpoint-only mode applies only with more than two edges. With one or
                    // two edges the full edge boxes are used even when byEndPointsOnly is true. In
                    // endpoint mode, the bulge of a curved edge can lie outside the box.
                    if (byEndPointsOnly && FeaEdges.Count > 2)
                    {
                        bb.Update(fe.EndPoints.First().Point3D);
                        bb.Update(fe.EndPoints.Last().Point3D);
                    }
                    else
                    {
                        // Using each edge's own box keeps the interior points of curved edges
                        // inside the face box.
                        bb.Update(fe.BoundingBox);
                    }
                }
            }
            else if (VCurves.Count > 0)
            {
                // Used only when there are no edges, as with the curve-net constructor. Only the
                // two endpoints of each V curve contribute, so how far a curve bows between its
                // ends is ignored.
                foreach (FeaCurve fc in VCurves)
                {
                    foreach (FeaPoint p in fc.EndPoints)
                    {
                        bb.Update(p.Point3D);
                    }
                }
            }

            // If the face has neither edges nor V curves, the box comes back in its reset state.
            return bb;
        }

        /// <summary>
        /// ResetBoundingBox
        /// </summary>
        public void ResetBoundingBox()
        {
            // Callers that move or replace edges, such as CopyByOffset and
            // PostProcessAfterTrimming, call this so later reads of BoundingBox match the new
            // edges.
            _boundingbox = BoundingBoxGet();
        }

        /// <summary>
        /// SetPlaneProperties
        /// </summary>
        private void SetPlaneProperties()
        {
            // With no edges, IsPlane stays false and InPlaneRefPoint keeps its default.
            if (FeaEdges.Count == 0)
            {
                return;
            }

            if (RefFaces.Count > 0)
            {
                // Only the first Face of the first RefFace is consulted. The normal is taken from
                // it whether or not it is planar, but FeaPlane is created only for a planar face,
                // anchored at the first point of the first edge.
                Face face = RefFaces.First().Faces.First();
                if (face.IsPlane)
                {
                    this.SetPlaneNormal(face.GetPlaneNormal());
                    FeaPlane = new FeaPlane(FeaEdges.First().FeaPoints.First(), PlaneNormal);
                }
                else
                {
                    this.SetPlaneNormal(face.GetPlaneNormal());
                }
            }

            // CheckIfCurved returns true for hull-form faces, so such faces never get IsPlane set.
            IsPlane = !this.CheckIfCurved();

            if (!IsPlane)
            {
                return;
            }

            // The reference point is computed only for planar faces. Curved faces keep the default
            // FeaPoint.
            InPlaneRefPoint = GetInPlaneRefPoint();
        }

        /// <summary>
        /// GetInPlaneRefPoint
        /// </summary>
        /// <returns></returns>
        private FeaPoint GetInPlaneRefPoint()
        {
            // The helper reduces the edges' NHCurves to short straight boundary segments. With
            // fewer than three segments no corner can be tested, so the bounding-box centre is
            // returned.
            var curves = FeaHelpers.FeaGeometryHelper.GetBoundaryShortStraightSegments(FeaEdges.Select(x => x.NHCurve).ToList());
            if (curves.Count < 3)
            {
                return new FeaPoint(BoundingBox.GetCentre());
            }

            try
            {
                // Visits every pair of consecutive segments, wrapping the last back to the first
                // through k = 0, and looks for a corner whose triangle lies inside the boundary.
                for (int j = 0; j < curves.Count; j++)
                {
                    int k = j + 1;
                    if (k == curves.Count)
                    {
                        k = 0;
                    }

                    List<FeaPoint> pnts = new List<FeaPoint>();
                    Curve curve1 = curves[j];
                    Curve curve2 = curves[k];
                    List<FeaPoint> feaPnts1 = new List<FeaPoint>
                    {
                        new FeaPoint(curve1.CurvePoints.First()),
                        new FeaPoint(curve1.CurvePoints.Last())
                    };
                    List<FeaPoint> feaPnts2 = new List<FeaPoint>
                    {
                        new FeaPoint(curve2.CurvePoints.First()),
                        new FeaPoint(curve2.CurvePoints.Last())
                    };

                    pnts.AddRange(feaPnts1);
                    pnts.AddRange(feaPnts2);

                    // eP1 is the end of curve1 not shared with curve2, and eP2 the end of curve2
                    // not shared with curve1. For segments A–B and B–C this gives eP1 = A and eP2
                    // = C. If every end matches, First throws and the catch below handles it.
                    FeaPoint eP1 = feaPnts1.Where(x => feaPnts2.All(y => !y.IsSameFeaPoint(x, Tolerance.Snap))).First();
                    FeaPoint eP2 = feaPnts2.Where(x => feaPnts1.All(y => !y.IsSameFeaPoint(x, Tolerance.Snap))).First();
                    FeaCurve fc = new FeaCurve(eP1, eP2, EnumFeaCurveType.TwoPointsLine);

                    Vector3D vec1 = feaPnts1.First().Point3D - feaPnts1.Last().Point3D;
                    Vector3D vec2 = feaPnts2.First().Point3D - feaPnts2.Last().Point3D;

                    // The angle is compared in degrees. Nearly parallel or nearly folded-back
                    // pairs, below 10 or above 170, are skipped because they form no usable
                    // corner.
                    double angle = Vector3D.AngleBetween(vec1, vec2);

                    if (angle < 10 || angle > 170)
                    {
                        continue;
                    }

                    List<FeaPoint> outerEndPoints = new List<FeaPoint>();
                    List<Point3D> outerEndPoint3Ds = new List<Point3D>();
                    // Collects the endpoints of every segment outside the current pair, merged
                    // within Snap. The unfiltered endpoint list of all segments is kept separately
                    // for the two side tests on the segments themselves.
                    foreach (Curve c in curves)
                    {
                        FeaPoint newPnt1 = new FeaPoint(c.CurvePoints.First());
                        FeaPoint newPnt2 = new FeaPoint(c.CurvePoints.Last());

                        if (!pnts.Any(x => x.IsSameFeaPoint(newPnt1, Tolerance.Snap)) &&
                            !outerEndPoints.Any(y => y.IsSameFeaPoint(newPnt1, Tolerance.Snap)))
                        {
                            outerEndPoints.Add(newPnt1);
                        }

                        if (!pnts.Any(x => x.IsSameFeaPoint(newPnt2, Tolerance.Snap)) &&
                            !outerEndPoints.Any(y => y.IsSameFeaPoint(newPnt2, Tolerance.Snap)))
                        {
                            outerEndPoints.Add(newPnt2);
                        }

                        outerEndPoint3Ds.Add(newPnt1.Point3D);
                        outerEndPoint3Ds.Add(newPnt2.Point3D);
                    }

                    // Distinct removes only points that are equal as Point3D values, without a
                    // tolerance.
                    outerEndPoint3Ds = outerEndPoint3Ds.Distinct().ToList();
                    List<Point3D> endCurvePnts = outerEndPoints.Select(x => x.Point3D).ToList();

                    // The corner is accepted only if the other boundary points lie on one side of
                    // each of the two segment lines and of the chord eP1–eP2, with 0.01 as the
                    // allowed spill to the other side. This means no other part of the boundary
                    // cuts into the triangle.
                    if (IsPointsOnOneSideOfLine(feaPnts1.First().Point3D, feaPnts1.Last().Point3D, outerEndPoint3Ds, 0.01) &&
                        IsPointsOnOneSideOfLine(feaPnts2.First().Point3D, feaPnts2.Last().Point3D, outerEndPoint3Ds, 0.01) &&
                        IsPointsOnOneSideOfLine(eP1.Point3D, eP2.Point3D, endCurvePnts, 0.01))
                    {
                        // Returns the centroid of curve1's two ends and eP2. For (0,0,0), (2,0,0)
                        // and eP2 (2,2,0), each coordinate is averaged to give (4/3, 2/3, 0).
                        FeaPoint feaPoint = new FeaPoint((feaPnts1.First().X + feaPnts1.Last().X + eP2.X) / 3,
                            (feaPnts1.First().Y + feaPnts1.Last().Y + eP2.Y) / 3,
                            (feaPnts1.First().Z + feaPnts1.Last().Z + eP2.Z) / 3);
                        return feaPoint;
                    }
                }
            }
            catch
            {
                // Any exception during the search marks the face Faulty, so the next GetJsCode
                // emits the faulty-surface output instead of normal face code.
                FeaFaceType = EnumFeaFaceType.Faulty;
                return new FeaPoint(BoundingBox.GetCentre());
            }

            // If no corner passes the side tests, the bounding-box centre is used as the reference
            // point.
            return new FeaPoint(BoundingBox.GetCentre());
        }

        /// <summary>
        /// CopyByOffset
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public FeaFace CopyByOffset(string newName, Vector3D offset)
        {
            // Builds a new face with the given name, every edge copied and shifted by offset.
            // Flags are copied individually rather than recomputed from geometry.
            FeaFace ff = new FeaFace(newName);
            foreach (FeaEdge fe in FeaEdges)
            {
                FeaEdge nfe = new FeaEdge();
                nfe.CopyFrom(fe, offset);
                ff.FeaEdges.Add(nfe);
            }

            ff.IntersectingHullForm = IntersectingHullForm;
            ff.IsWaterTight = IsWaterTight;
            ff.IsPlane = IsPlane;
            // PlaneNormal is copied unchanged because a pure translation does not rotate the face.
            ff.PlaneNormal = PlaneNormal;
            ff.SetFaceType(FeaFaceType);
            ff.SetIsHullForm(IsOnHullForm);
            ff.SetAllowCurveEdge(AllowCurveEdge);
            // The box is recomputed from the shifted edges before ResetJsCode, because the
            // flip-normal line places its target point relative to BoundingBox.
            ff.ResetBoundingBox();
            // RefFaces is shared by reference with the source face. It is set before ResetJsCode
            // because GetJsCodeFlipNormalTowardsPoint reads RefFaces to choose the normal.
            ff.RefFaces = RefFaces;
            ff.ResetJsCode();
            // The in-plane reference point is shifted by the same offset as the edges, so it stays
            // inside the copied face.
            ff.InPlaneRefPoint = InPlaneRefPoint.CopyByOffset(offset);

            return ff;
        }

        /// <summary>
        /// ResetJsCode
        /// </summary>
        /// <param name="qualityCheck"></param>
        public void ResetJsCode(bool qualityCheck = true)
        {
            // Passing false skips QualityCheck, so the face type cannot be demoted to Faulty while
            // the code is regenerated.
            this.JsCode = this.GetJsCode(qualityCheck);
        }

        /// <summary>
        /// SetPlaneNormal
        /// </summary>
        /// <param name="vector"></param>
        public void SetPlaneNormal(Vector3D vector)
        {
            // Each component is rounded to FeaPlaneRoundupLevel decimals, so normals that differ
            // only by round-off become equal. With a level of 3, for example, 0.70710678 becomes
            // 0.707.
            PlaneNormal = new Vector3D(Math.Round(vector.X, Tolerance.FeaPlaneRoundupLevel),
                Math.Round(vector.Y, Tolerance.FeaPlaneRoundupLevel), Math.Round(vector.Z, Tolerance.FeaPlaneRoundupLevel));
        }

        /// <summary>
        /// SetFeaEdges
        /// </summary>
        /// <param name="newFeaEdges"></param>
        public void SetFeaEdges(List<FeaEdge> newFeaEdges)
        {
            // Only the edges and JsCode are replaced. The bounding box cache, IsPlane and
            // PlaneNormal keep the values they had for the previous edges.
            FeaEdges = newFeaEdges;
            JsCode = GetJsCode();
        }

        /// <summary>
        /// SetFaceType
        /// </summary>
        /// <param name="type"></param>
        /// <param name="note"></param>
        public void SetFaceType(EnumFeaFaceType type, string note = "")
        {
            // A null or empty note leaves the previous Note in place, so a reason set elsewhere
            // survives a type change made without one.
            FeaFaceType = type;
            if (!String.IsNullOrEmpty(note))
            {
                Note = note;
            }
        }

        /// <summary>
        /// SetIsHullForm
        /// </summary>
        /// <param name="isHullForm"></param>
        public void SetIsHullForm(bool isHullForm)
        {
            IsOnHullForm = isHullForm;
        }

        /// <summary>
        /// SetAllowCurveEdge
        /// </summary>
        /// <param name="allowCurveEdge"></param>
        public void SetAllowCurveEdge(bool allowCurveEdge)
        {
            AllowCurveEdge = allowCurveEdge;
        }

        /// <summary>
        /// InitializeFeaFace
        /// </summary>
        /// <param name="jsName"></param>
        /// <param name="feaFaceType"></param>
        /// <param name="refFaces"></param>
        private void InitializeFeaFace(string jsName, EnumFeaFaceType feaFaceType, List<RefFace> refFaces)
        {
            JsName = jsName;
            FeaFaceType = feaFaceType;
            // The list is stored by reference and shared with the caller.
            RefFaces = refFaces;
        }

        /// <summary>
        /// InitializeFeaFace
        /// </summary>
        /// <param name="jsName"></param>
        /// <param name="feaFaceType"></param>
        private void InitializeFeaFace(string jsName, EnumFeaFaceType feaFaceType)
        {
            JsName = jsName;
            FeaFaceType = feaFaceType;
        }

        /// <summary>
        /// GetJsCode
        /// </summary>
        public string GetJsCode(bool qualityCheck = true)
        {
            // This prevents "re-amendment" of face type
            if (qualityCheck && FeaFaceType != EnumFeaFaceType.Faulty && FeaFaceType != EnumFeaFaceType.MidshipHullForm && !QualityCheck())
            {
                // Once a face is Faulty, later calls skip the check, and MidshipHullForm faces are
                // never checked. QualityCheck also sets Faulty itself when it fails.
                SetFaceType(EnumFeaFaceType.Faulty);
            }

            string code;
            // Each face type picks its own generator. Types that need a defined orientation append
            // a flipNormalTowardsPoint line. Faulty returns straight away, so it never gets a
            // permeability line. Any other type writes a note and produces empty code.
            switch (FeaFaceType)
            {
                case EnumFeaFaceType.InterpolateCurveNet:
                    code = this.GetCurveNetJsCode();
                    code += this.GetJsCodeFlipNormalTowardsPoint();
                    break;

                case EnumFeaFaceType.InterpolateRectangularNetShapePreserving:
                    code = this.GetMInterpolateRectangularNetShapePreservingJsCode();
                    break;

                case EnumFeaFaceType.MidshipHullForm:
                    code = this.GetMidShipHullFormJsCode();
                    break;

                case EnumFeaFaceType.SweepCurves:
                    code = this.GetSweepCurvesJsCode();
                    code += this.GetJsCodeFlipNormalTowardsPoint();
                    break;

                case EnumFeaFaceType.CoverCurves:
                    code = this.GetCoverCoversJsCode();
                    code += this.GetJsCodeFlipNormalTowardsPoint();
                    break;

                case EnumFeaFaceType.PlanePlate:
                    code = this.GetJsCodePlanePlate();
                    code += this.GetJsCodeFlipNormalTowardsPoint();
                    break;

                case EnumFeaFaceType.Faulty:
                    code = this.GetJsCodeFaultySurface();
                    return code;

                default:
                    Note = "Js code not created.";
                    code = "";
                    break;
            }

            // The permeability line goes last, after the statement that creates the face object.
            code += GetWtJsCode();
            return code;
        }

        /////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// QualityCheck
        /// </summary>
        /// <returns></returns>
        public bool QualityCheck()
        {
            // Faces on the hull form pass unconditionally. When a check fails, this method records
            // the reason in Note and sets the type to Faulty itself, not only the caller.
            bool result = true;
            if (IsOnHullForm)
            {
                result = true;
                return result;
            }
            // A face with fewer than two edges cannot close a loop and is rejected.
            if (FeaEdges.Count < 2)
            {
                result = false;
                Note = "Face has less than 2 edges";
            }
            else if (!IsOnHullForm && CheckIfCurved() && !AllowCurveEdge)
            {
                result = false;
                Note = "Points are not exactly on the same plane";
            }
            else
            {
                // Each edge must be longer than FeaFaceMinimumEdgeLength. A short edge is still
                // accepted if the edge before or after it, wrapping around the loop, is on the
                // hull form and long enough itself.
                for (int i = 0; i < FeaEdges.Count; i++)
                {
                    FeaEdge fe = FeaEdges[i];
                    double minimumLen = Tolerance.FeaFaceMinimumEdgeLength;

                    // The negated comparison also rejects a NaN length, since any comparison with
                    // NaN is false.
                    if (!(fe.Length > minimumLen))
                    {
                        int preInd = i - 1;
                        if (preInd < 0)
                        {
                            preInd = FeaEdges.Count - 1;
                        }

                        int nextInd = i + 1;
                        if (nextInd == FeaEdges.Count)
                        {
                            nextInd = 0;
                        }

                        if (FeaEdges[preInd].IsOnHullForm && FeaEdges[preInd].Length > minimumLen ||
                            FeaEdges[nextInd].IsOnHullForm && FeaEdges[nextInd].Length > minimumLen)
                        {
                            continue;
                        }

                        result = false;
                        // The limit is multiplied by 1000 so the message shows millimetres. Each
                        // failing edge overwrites Note, so the last short edge found is the one
                        // reported.
                        Note = "Edges shorter than " + (minimumLen * 1000).ToString() + " mm are found: " +
                            fe.EndPoints.First().JsCode + " to " + fe.EndPoints.Last().JsCode;
                    }
                }
            }

            if (!result)
            {
                // Demotion happens here, so a direct call to QualityCheck also changes
                // FeaFaceType.
                SetFaceType(EnumFeaFaceType.Faulty);
            }

            return result;
        }

        /// <summary>
        /// GetWtJsCode
        /// </summary>
        /// <returns></returns>
        private string GetWtJsCode()
        {
            // Watertight faces contribute nothing. A non-watertight face gets a line assigning
            // NonWT permeability to its JsName.
            string jsCode = "";
            if (!IsWaterTight)
            {
                jsCode += JsName + ".permeability  = NonWT;" + "\n";
            }
            return jsCode;
        }

        /// <summary>
        /// GetEdgeAngleList
        /// </summary>
        /// <returns></returns>
        private List<double> GetEdgeAngleList()
        {
            // For each corner, measures the angle between edge i reversed and the next edge
            // forward, wrapping at the end. For head-to-tail edges (0,0)→(1,0) and (1,0)→(1,1), v0
            // is (-1,0), v1 is (0,1) and the angle is 90.
            List<double> angleList = new List<double>();
            int edgeCount = FeaEdges.Count;
            for (int i = 0; i < edgeCount; i++)
            {
                int nextInd = i + 1;
                if (nextInd == edgeCount)
                {
                    nextInd = 0;
                }

                Vector3D v0 = FeaEdges[i].FeaPoints.First().Point3D -
                    FeaEdges[i].FeaPoints.Last().Point3D;
                Vector3D v1 = FeaEdges[nextInd].FeaPoints.Last().Point3D -
                    FeaEdges[nextInd].FeaPoints.First().Point3D;
                angleList.Add(Vector3D.AngleBetween(v0, v1));
            }

            return angleList;
        }

        /// <summary>
        /// GetFaceCurves
        /// </summary>
        /// <param name="includeGuideCurves"></param>
        /// <returns></returns>
        public List<FeaCurve> GetFaceCurves(bool includeGuideCurves)
        {
            List<FeaCurve> curves = new List<FeaCurve>();
            // Guide curves are returned only when requested and at least one family is non-empty.
            // Otherwise the boundary edges are returned as FeaCurve items.
            if (includeGuideCurves && (UCurves.Count > 0 || VCurves.Count > 0))
            {
                curves.AddRange(UCurves);
                curves.AddRange(VCurves);
            }
            else
            {
                FeaEdges.ForEach(x => curves.Add(x));
            }

            return curves;
        }

        /// <summary>
        /// GetMInterpolateRectangularNetShapePreservingJsCode
        /// </summary>
        /// <returns></returns>
        private string GetMInterpolateRectangularNetShapePreservingJsCode()
        {
            string jsCode = "//" + JsName + "\n";

            // Needs exactly four edges. Edges 0 and 2 become one curve family and edges 1 and 3
            // the other, so opposite sides must sit at even and odd positions. Any other edge
            // count yields only the comment line.
            if(FeaEdges.Count == 4)
            {
                jsCode += JsName + " =InterpolateCurveNet(\n";
                jsCode += "Array(\n" + FeaEdges[0].JsName + ",\n" + FeaEdges[2].JsName + "),\n";
                jsCode += "Array(\n" + FeaEdges[1].JsName + ",\n" + FeaEdges[3].JsName + "));\n";
            }

            return jsCode;
        }

        /// <summary>
        /// GetCoverCoversJsCode
        /// </summary>
        /// <returns></returns>
        private string GetCoverCoversJsCode()
        {
            string code = "";
            code += JsName + " = CoverCurves(Array(";
            FeaEdges.ForEach(x => code += x.JsName + ", ");
            // Removes the trailing ", " left by the loop before the closing brackets.
            code = code.Substring(0, code.Length - 2) ; 
            code += "));\n";
            return code;
        }

        /// <summary>
        /// GetCurveNetJsCode
        /// </summary>
        /// <returns></returns>
        public string GetCurveNetJsCode()
        {
            // Builds two arrays from the JsNames of the U curves and then the V curves, trimming
            // the last separator of each with Substring.
            string jsCode = "//Hull plate: " + JsName + "\n";
            jsCode += JsName + "= InterpolateCurveNet(Array(";
            foreach (FeaCurve element in UCurves)
            {
                jsCode += element.JsName + ", ";
            }
            jsCode = jsCode.Substring(0, jsCode.Length - 2);
            jsCode += "), Array(";

            foreach (FeaCurve interpolateCurve in VCurves)
            {
                jsCode += interpolateCurve.JsName + ", ";
            }
            jsCode = jsCode.Substring(0, jsCode.Length - 2);
            jsCode += "));\n";
            return jsCode;
        }

        /// <summary>
        /// GetJsCodeFaultySurface
        /// </summary>
        /// <returns></returns>
        private string GetJsCodeFaultySurface()
        {
            StringBuilder jsCode = new StringBuilder();
            // A faulty face is not created. The output gives its name and Note as comments, then a
            // polyline of the boundary so the outline can still be inspected.
            jsCode.Append("//Error: Face: " + JsName + " is not exported. \n");
            jsCode.Append("//System note: " + Note + "\n");
            jsCode.Append(this.GetJsCodeSinglePolyLine());
            return jsCode.ToString();
        }

        /// <summary>
        /// GetSweepCurvesJsCode
        /// </summary>
        /// <returns></returns>
        public string GetSweepCurvesJsCode()
        {
            // The sweep statement uses SweepCurve's name and SweepVector's code. When Flip is set,
            // a flipNormal call is appended to the same string.
            string jsCode = JsName + " = SweepCurve(" + SweepCurve.JsName + ", " + SweepVector.JsCode + ");";

            if (Flip)
            {
                jsCode += JsName + ".flipNormal();" + "\n";
            }

            return jsCode;
        }

        /// <summary>
        /// GetMirroredFaceAlongY0
        /// </summary>
        /// <returns></returns>
        public FeaFace GetMirroredFaceAlongY0()
        {
            // Builds a name map from this face to a new name with the mirror affix, then
            // copy-mirrors through the plane with normal (0,1,0) at the origin, which is the plane
            // Y = 0.
            string newName = JsName + FeaGeoModelConstants.MirroredObjNameAffix;
            string modelTransPerName = FeaGeoModelConstants.GenieMirrorModelPrefix + JsName;
            string jsCode = modelTransPerName + " = ObjectNameMap();\n";
            jsCode += modelTransPerName + ".Add(" + JsName + ", '" + newName + "');\n";
            jsCode += "ModelTransformer(" + modelTransPerName + ").copyMirror(Point(0,0,0), Vector3d(0,1,0));\n";

            // The mirrored face has no edges of its own. Its JsCode is the mirroring script
            // itself.
            FeaFace ff = new FeaFace(newName) { JsCode = jsCode };
            // The box is mirrored by negating Y. Because negation swaps the order (a Y range of
            // 2..5 gives -2 and -5), both points are passed to the point-list constructor rather
            // than treated as minimum and maximum.
            Point3D min = new Point3D(BoundingBox.MinPoint.X, -BoundingBox.MinPoint.Y, BoundingBox.MinPoint.Z);
            Point3D max = new Point3D(BoundingBox.MaxPoint.X, -BoundingBox.MaxPoint.Y, BoundingBox.MaxPoint.Z);
            BoundingBox bb = new BoundingBox(new List<Point3D> { min, max });
            ff.SetBoundingBox(bb);
            // The mirrored face is marked as on the hull form, which makes QualityCheck accept it.
            ff.IsOnHullForm = true;
            return ff;
        }

        /// <summary>
        /// GetMidShipHullFormJsCode
        /// </summary>
        /// <returns></returns>
        private string GetMidShipHullFormJsCode()
        {
            // This local StringBuilder is named JsCode and hides the JsCode property within this
            // method. The property is not changed here.
            StringBuilder JsCode = new StringBuilder();
            JsCode.Append("// FeaFace " + JsName + ":\n");
            JsCode.Append("tmpPointSetArray = Array();\n");
            // Writes each V curve's own code, collects the curves in a temporary array, builds a
            // rectangular net from them and assigns the face through the reserved hull-form
            // method. It then deletes the grid and each temporary curve from the last index down
            // to 0.
            foreach (FeaCurve curve in VCurves)
            {
                JsCode.Append(curve.JsCode);
                JsCode.Append("tmpPointSetArray.push(" + curve.JsName + ");\n");
            }
            JsCode.Append("tmpPointGrid = CreateRectangularNet(tmpPointSetArray);\n");
            JsCode.Append(this.JsName + " = " + FeaGeoModelConstants.HullFormFaceMethodReserved + ";" + "\n");
            JsCode.Append("Delete(tmpPointGrid);\n");
            JsCode.Append("for(i=tmpPointSetArray.length-1;i>=0;i--) Delete(tmpPointSetArray[i]);" + "\n");

            // The generated script reads Hull's normal at its centroid. It flips the normal when
            // the normal is mostly vertical and points up, or mostly transverse with a Y sign
            // opposite to the centroid's Y, meaning it points toward the Y = 0 plane.
            JsCode.Append("var hullVec = Hull.normal(Hull.Centroid);" + "\n" + "if((Math.Abs(hullVec.Z) > Math.Abs(hullVec.Y) && hullVec.Z > 0m) || (Math.Abs(hullVec.Y) > Math.Abs(hullVec.Z) && (hullVec.Y * Hull.Centroid.Y < 0m*m)))" + "\n" + "{Hull.flipNormal();}" + "\n");
            return JsCode.ToString();
        }

        /// <summary>
        /// GetJsCodePlanePlate
        /// </summary>
        /// <returns></returns>
        public string GetJsCodePlanePlate()
        {
            // A face not flagged as planar does not get a Plate. It gets an error comment and a
            // boundary polyline instead.
            if (!IsPlane)
            {
                return this.ErrorHandleCurvedAsPlane();
            }

            // Plate receives the boundary points in loop order. Curved edges contribute only their
            // endpoints, so their interior shape is lost.
            List<FeaPoint> feaPoints = GetSortedFaceEdgeEndPoints();
            string jsCode = JsName + "= Plate(";
            foreach (FeaPoint feaPoint in feaPoints)
            {
                jsCode += feaPoint.JsName + ", ";
            }
            jsCode = jsCode.Substring(0, jsCode.Length - 2);
            jsCode += ");\n";
            return jsCode;
        }

        /// <summary>
        /// Splits the sorted boundary points into three curves. With five points P0..P4, tempCurve1
        /// is P4–P0, tempCurve2 is P0–P1 and tempCurve3 runs P1, P2, P3, P4. A three-sided fill is
        /// made from them and the temporaries are deleted afterwards.
        /// </summary>
        public string GetJsCodeFilling3SideHoles()
        {
            List<FeaPoint> feaPoints = GetSortedFaceEdgeEndPoints();
            string jsCode = "tempCurve1 =  CreatePolylineFromASetOfPoints(Array(" + feaPoints.Last().JsName + ", " + feaPoints[0].JsName + "));\n";
            jsCode += "tempCurve2 =  CreatePolylineFromASetOfPoints(Array(" + feaPoints[0].JsName + ", " + feaPoints[1].JsName + "));\n";
            jsCode += "tempCurve3 =  CreatePolylineFromASetOfPoints(Array(";
            for (int i = 1; i < feaPoints.Count; i++)
            {
                jsCode += feaPoints[i].JsName + ", ";
            }
            jsCode += "));\n";
            jsCode += JsName + " = CreateShellLinearThreeSidedHoleFilling(tempCurve1, tempCurve2, tempCurve3);\n";
            jsCode += "Delete(tempCurve1);\nDelete(tempCurve2);\nDelete(tempCurve3);\n";
            return jsCode;
        }

        public string GetExtraJsCodeFaceIntersectingHullForm(bool isTryCatchSupportedInGeniE)
        {
            // Faulty faces were never created in the script, so no split statement is produced for
            // them.
            if (FeaFaceType == EnumFeaFaceType.Faulty)
            {
                return string.Empty;
            }

            string jsCode = string.Empty;
            if (isTryCatchSupportedInGeniE)
            {
                jsCode += FeaGeoModelConstants.GenieTryCatchStart;
            }
            // The extended face is split around the centroid recorded before extension. This
            // relies on CobBeforeExtension, which GetExtendedHullIntersectingFace sets. When the
            // flag allows it, the statements are wrapped between the try/catch start and end
            // constants.
            jsCode += "refPnt = " + CobBeforeExtension.JsCode + ";                      \n";
            jsCode += "SplitExtendedFace(" + JsName + ", refPnt);                        \n";
            if (isTryCatchSupportedInGeniE)
            {
                jsCode += FeaGeoModelConstants.GenieTryCatchEnd;
            }

            return jsCode;
        }

        private string ErrorHandleCurvedAsPlane()
        {
            // Used when a PlanePlate face turns out curved. It emits an error comment plus the
            // boundary polyline instead of a plate.
            string js = "//Error: Curved inner plate - " + JsName + ";\n" + GetJsCodeSinglePolyLine();
            return js;
        }

        /// <summary>
        /// GetJsCodeSinglePolyLine
        /// </summary>
        /// <returns></returns>
        public StringBuilder GetJsCodeSinglePolyLine()
        {
            StringBuilder jsCode = new StringBuilder();
            // With no edges, only an error comment is produced, because GetSortedFaceEdgeEndPoints
            // would throw on an empty list.
            if (FeaEdges.Count == 0)
            {
                jsCode.Append("// Error: No edges identified.\n");
            }
            else
            {
                // The polyline is named ToBeKept_ plus the face name.
                jsCode.Append("ToBeKept_" + JsName + " = CreatePolylineFromASetOfPoints(Array(");
                List<FeaPoint> faceEdgeEndPoints = GetSortedFaceEdgeEndPoints();
                foreach (FeaPoint feaPnt in faceEdgeEndPoints)
                {
                    jsCode.Append(feaPnt.JsCode + ", ");
                }

                // The first point is repeated at the end, so the polyline closes back on its
                // start.
                jsCode.Append(faceEdgeEndPoints.First().JsCode);
                jsCode.Append("));\n");
            }

            return jsCode;
        }

        /// <summary>
        /// GetJsCodePointSet
        /// </summary>
        /// <returns></returns>
        public string GetJsCodePointSet()
        {
            // Emits a point set of the boundary corner points in loop order, trimming the last
            // separator before the closing brackets.
            string jsCode = JsName + " = CreatePointSet(Array(";
            foreach(FeaPoint fp in GetSortedFaceEdgeEndPoints())
            {
                jsCode += fp.JsCode + ", ";
            }
            jsCode = jsCode.Substring(0, jsCode.Length - 2);
            jsCode += "));\n";
            return jsCode;
        }

        /// <summary>
        /// GetJsCodeFlipNormalTowardsPoint
        /// </summary>
        /// <returns></returns>
        public string GetJsCodeFlipNormalTowardsPoint()
        {
            // Bow and stern panels keep their current plane normal.
            bool isEastWestPanel = JsName.Contains("Bow_") || JsName.Contains("Stern_");
            // Faces whose names contain Bow_ or Stern_ keep their current PlaneNormal. Every other
            // face has PlaneNormal overwritten, either from the first RefFace or with (0,1000,0)
            // when none exist. CheckIfCurved later reads this changed normal.
            if (!isEastWestPanel)
            {
                if (RefFaces == null || RefFaces.Count == 0)
                {
                    this.SetPlaneNormal(new Vector3D(0, 1000, 0));
                }
                else
                {
                    this.SetPlaneNormal(this.RefFaces.First().Faces.First().GetPlaneNormal());
                }
            }

            // The target point is the box centre moved by PlaneNormal times 100. With the default
            // normal and a centre of (10,2,3), it lands at (10,100002,3), so the face is oriented
            // toward +Y.
            FeaPoint newPnt = new FeaPoint(this.BoundingBox.GetCentre() + this.PlaneNormal * 100);
            return JsName + ".flipNormalTowardsPoint(" + newPnt.JsCode + ");\n";
        }

        /// <summary>
        /// GetSortedFaceEdgeEndPoints
        /// </summary>
        /// <param name="snapTol"></param>
        /// <returns></returns>
        public List<FeaPoint> GetSortedFaceEdgeEndPoints(double snapTol = 0.005)
        {
            // Starts with both ends of the first edge, then runs Count − 2 rounds. Each round
            // appends the far end of the first edge that touches the last collected point and
            // whose other end is not yet collected. Edges may run in either direction. For
            // unordered square edges AB, CD, BC, DA this gives A, B, C, D. A round with no match
            // adds nothing, and an empty FeaEdges makes First throw.
            List<FeaPoint> sortedPoints = new List<FeaPoint>();
            int edgeCounts = FeaEdges.Count();

            sortedPoints.Add(this.FeaEdges.First().FeaPoints.First());
            sortedPoints.Add(this.FeaEdges.First().FeaPoints.Last());
            for (int i = 0; i < edgeCounts - 2; i++)
            {
                foreach (FeaEdge fc in FeaEdges)
                {
                    FeaPoint fp1 = fc.FeaPoints.First();
                    FeaPoint fp2 = fc.FeaPoints.Last();
                    if (sortedPoints.Last().IsSameFeaPoint(fp2, snapTol) &&
                        !sortedPoints.Any(x => x.IsSameFeaPoint(fp1, snapTol)))
                    {
                        sortedPoints.Add(fp1);
                        break;
                    }

                    if (sortedPoints.Last().IsSameFeaPoint(fp1, snapTol) &&
                        !sortedPoints.Any(x => x.IsSameFeaPoint(fp2, snapTol)))
                    {
                        sortedPoints.Add(fp2);
                        break;
                    }
                }
            }
            return sortedPoints;
        }

        /// <summary>
        /// CheckIfCurved
        /// </summary>
        /// <returns></returns>
        public bool CheckIfCurved()
        {
            // Hull-form faces are always reported as curved, so they never count as planar.
            if (this.IsOnHullForm)
            {
                return true;
            }

            List<FeaPoint> points = GetSortedFaceEdgeEndPoints();
            // Projects the boundary corners onto the plane through the first corner with the
            // current PlaneNormal. maxDist holds the largest squared distance, so it is compared
            // with Snap squared.
            Plane plane = new Plane(points[0].Point3D, PlaneNormal);
            ProjectionPlane pp = new ProjectionPlane(plane);
            double maxDist = points.Select(x => pp.DistanceToSquared(x.Point3D)).ToList().Max();
            if (maxDist < Tolerance.Snap * Tolerance.Snap)
            {
                return false;
            }

            // A larger deviation can still count as planar when it is small next to the face size.
            // Squared deviation is divided by the squared box diagonal: 0.02 off-plane on a 10
            // diagonal gives 0.0004 / 100 = 4e-6, which is then compared with FeaCurvedSurfaceTol.
            double objD = BoundingBox.MaxPoint.DistanceTo(BoundingBox.MinPoint);
            if (maxDist / (objD * objD) < Tolerance.FeaCurvedSurfaceTol)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /////////////////////////////////////////////////////////////////////////
        #region Face intersecting with hullform by edge cross

        /// <summary>
        /// GetExtendedFaceOutsideHullForm
        /// </summary>
        /// <param name="hullformTopEdgeCurves"></param>
        /// <returns></returns>
        public FeaFace GetExtendedFaceOutsideHullForm(List<FeaCurve> hullformTopEdgeCurves)
        {
            // The centre of the current box is captured before any edge changes, to serve as the
            // reference point of the pre-extension face.
            FeaPoint cobOfFace = new FeaPoint(this.BoundingBox.GetCentre());
            List<FeaEdge> hullFormEdges = this.FeaEdges.Where(x => x.IsOnHullForm).ToList();
            if (hullFormEdges.Count == 0)
            {
                this.IntersectingHullForm = false;
                return this;
            }

            // Exactly one edge off the hull form takes the single-edge path. Two or more non-hull
            // edges take the multi-edge path.
            if (this.FeaEdges.Count - hullFormEdges.Count == 1)
            {
                return this.GetExtendedFace_OneStraightEdge(cobOfFace, hullFormEdges);
            }

            return GetExtendedFace_MultiStraightEdges(hullFormEdges, hullformTopEdgeCurves,cobOfFace);
        }

        /// <summary>
        /// GetExtendedFace_OneStraightEdge
        /// </summary>
        /// <param name="cobBefore"></param>
        /// <param name="hullFormEdges"></param>
        /// <returns></returns>
        private FeaFace GetExtendedFace_OneStraightEdge(FeaPoint cobBefore, List<FeaEdge> hullFormEdges)
        {
            // On this path exactly one edge is off the hull form, and it is the one moved outward.
            FeaEdge oneStraightEdge = this.FeaEdges.Where(x => !x.IsOnHullForm).First();

            // 1.1 Create a curve from hullform
            List<CurvePoint> hullFormCurvePoints = new List<CurvePoint>();
            // Joins the hull edges into one point chain, skipping each edge's first point as a
            // repeat of the previous edge's last. The chain is only continuous if the hull edges
            // are listed head to tail.
            hullFormCurvePoints.Add(hullFormEdges.First().FeaPoints.First().CurvePoint);
            foreach(FeaEdge fe in hullFormEdges)
            {
                for (int i=1;i<fe.FeaPoints.Count;i++)
                {
                    hullFormCurvePoints.Add(fe.FeaPoints[i].CurvePoint);
                }
            }

            // Reverses the chain if its last point is nearer the straight edge's first point, so
            // the chain starts next to that end.
            if (hullFormCurvePoints.First().DistanceToSquared(oneStraightEdge.FeaPoints.First().CurvePoint) > 
                hullFormCurvePoints.Last().DistanceToSquared(oneStraightEdge.FeaPoints.First().CurvePoint))
            {
                hullFormCurvePoints.Reverse();
            }

            Curve hullFormNhCurve = Curve.CreateCurveCurvedSegments(hullFormCurvePoints);
            List<FeaPoint> feaPointsCrossWire = new List<FeaPoint>();
            // Samples four interior points on the chain, at t = 0.2, 0.4, 0.6 and 0.8.
            for (int i = 1; i < 5; i++)
            {
                Point3D pnt = hullFormNhCurve.GetPointAtT(i / 5.0);
                feaPointsCrossWire.Add(new FeaPoint(pnt));
            }

            // 1.2 Create a line normal to the wire, set length
            FeaPoint refPoint = new FeaPoint((oneStraightEdge.FeaPoints.First().X + oneStraightEdge.FeaPoints.Last().X) / 2,
                (oneStraightEdge.FeaPoints.First().Y + oneStraightEdge.FeaPoints.Last().Y) / 2,
                (oneStraightEdge.FeaPoints.First().Z + oneStraightEdge.FeaPoints.Last().Z) / 2);
            // refPoint is the straight edge's midpoint, and the offset distance is a third of its
            // length; an edge of length 6 gives 2.
            double length = oneStraightEdge.Length / 3;

            // 1.3 Create 2 nodes and replace the old endpoint
            FeaPoint end1Pnt = FeaGeometryHelper.ExtendTwoPointsByDistance(refPoint, oneStraightEdge.FeaPoints.First(), length);
            // Each end of the straight edge is passed to the helper with the midpoint and the
            // distance, and the results become the new ends.
            FeaPoint end2Pnt = FeaGeometryHelper.ExtendTwoPointsByDistance(refPoint, oneStraightEdge.FeaPoints.Last(), length);
            // The endpoint objects are changed in place, so every list holding these FeaPoint
            // instances, including the original FeaEdges, sees the new coordinates.
            // ResetNameAndCode then refreshes the edge's names and code.
            oneStraightEdge.FeaPoints[0].SetPoint3D(end1Pnt.Point3D, false);
            oneStraightEdge.FeaPoints[oneStraightEdge.FeaPoints.Count - 1].SetPoint3D(end2Pnt.Point3D, false);

            oneStraightEdge.ResetNameAndCode();

            // 1.4 create internal nodes
            List<FeaPoint> end2Pnts = new List<FeaPoint>();
            // The outer chain runs from end1 through the four mapped samples to end2, giving six
            // points and five two-point edges.
            end2Pnts.Add(end1Pnt);

            foreach (FeaPoint pnt in feaPointsCrossWire)
            {
                end2Pnts.Add(FeaGeometryHelper.ExtendTwoPointsByDistance(refPoint, pnt, length));
            }

            end2Pnts.Add(end2Pnt);

            // 1.5 Create curve
            oneStraightEdge.EndPointIndexExtendedOutOfShell = new List<int> { 0, 1 };
            List<FeaEdge> newFeaEdges = new List<FeaEdge>();
            newFeaEdges.Add(oneStraightEdge);
            for (int i = 0; i < end2Pnts.Count - 1; i++)
            {
                FeaEdge nfe = new FeaEdge(end2Pnts[i], end2Pnts[i + 1], EnumFeaCurveType.TwoPointsLine);
                newFeaEdges.Add(nfe);
            }

            // The new loop is the moved straight edge plus the outer chain; the hull-form edges
            // are left out. The original FeaEdges list, already holding the moved edge, is kept as
            // the pre-extension edges.
            return GetExtendedHullIntersectingFace(newFeaEdges, cobBefore, FeaEdges);

        }

        /// <summary>
        /// GetExtendedFace_MultiStraightEdges
        /// </summary>
        /// <param name="hullFormEdges"></param>
        /// <param name="hullformTopEdgeCurves"></param>
        /// <param name="cobBefore"></param>
        /// <returns></returns>
        private FeaFace GetExtendedFace_MultiStraightEdges(List<FeaEdge> hullFormEdges, List<FeaCurve> hullformTopEdgeCurves,FeaPoint cobBefore)
        {
            if (hullFormEdges.Count == 0)
            {
                return this;
            }

            // Each pair holds the two free ends of one continuous run of hull-form edges.
            List<List<FeaPoint>> endPntPairs = this.GetHullformEdgeEndPointPairs(hullFormEdges);

            // Three or more separate contacts with the hull form are not handled. The face is
            // marked Faulty with a note and returned unchanged.
            if (endPntPairs.Count > 2)
            {
                SetFaceType(EnumFeaFaceType.Faulty, "More than 2 separate intersction with hull form.");
                return this;
            }

            if (endPntPairs.Count == 1)
            {
                List<FeaPoint> endPntPair = endPntPairs.First();
                // Picks the top-edge curves that contain both ends of the single pair within
                // 0.001.
                List<FeaCurve> topEdges = hullformTopEdgeCurves.Where(topEdge => endPntPair.All(ep => topEdge.NHCurve.IsCurvePointOnCurve(ep.CurvePoint, 0.001))).ToList();
                if(topEdges.Count == 1)
                {
                    // If exactly one top-edge curve contains both ends, no extension is made. The
                    // first hull edge's code is replaced by a trim of that curve, and the face is
                    // no longer flagged as crossing the hull.
                    FeaEdge edgeOnHullForm = this.FeaEdges.Where(x => x.IsOnHullForm).First();
                    edgeOnHullForm.SetJsCode(FeaGeometryHelper.GetJsTrimRefCurveByX(topEdges.First(), edgeOnHullForm));
                    IntersectingHullForm = false;
                    return this;
                }
            }

            // Holds one edge list per processed pair. Each pass reads the previous list and writes
            // a new one, so the second pair works on the result of the first.
            List<List<FeaEdge>> newEdgeList = new List<List<FeaEdge>>();          
            newEdgeList.Add(FeaEdges);

            for (int i = 0; i < endPntPairs.Count; i++)
            {
                List<FeaPoint> endPntPair = endPntPairs[i];
                FeaPoint pntOnBorder = new FeaPoint();
                FeaPoint pntOutBorder = new FeaPoint();
                FeaPoint p0Orig = new FeaPoint();
                FeaPoint p1Orig = new FeaPoint();
                FeaPoint p0 = new FeaPoint();
                FeaPoint p1 = new FeaPoint();
                p0Orig = endPntPair.First();
                p1Orig = endPntPair.Last();

                // effNhTol is the snap used to match edge ends with the pair ends. penetNhLength
                // is the default distance for pushing ends past the hull form.
                double effNhTol = 0.01;
                double penetNhLength = 0.3;

                List<FeaEdge> previousEdges = newEdgeList.Last();
                newEdgeList.Add(new List<FeaEdge>());
                // Records where the three bridge edges are inserted. It stays -1 until both border
                // points are found.
                int firstBorderPntIndex = -1;

                // An edge ending close to the hull form intersection is treated as touching it.
                foreach (FeaEdge fe in previousEdges.Where(x => !x.IsOnHullForm).ToList())
                {
                    List<FeaPoint> endPoints = new List<FeaPoint> { fe.FeaPoints.First(), fe.FeaPoints.Last() };
                    // An edge shorter than effNhTol uses half its own length as tolerance, so its
                    // two ends cannot both match the same point; a 0.006 edge uses 0.003.
                    double effectiveSnapTol = fe.Length < effNhTol ? fe.Length / 2 : effNhTol;

                    if (endPoints.Any(x => x.IsSameFeaPoint(p0Orig, effectiveSnapTol)) &&
                        endPoints.All(x => !x.IsSameFeaPoint(p1Orig, effectiveSnapTol))) 
                    {
                        // For an edge touching p0Orig but not p1Orig, its far end is pntOnBorder,
                        // and p0 is computed from it through p0Orig. p0Orig is kept as a middle
                        // point only when it lies within 0.001 of a top-edge curve.
                        pntOnBorder = endPoints.Where(x => !x.IsSameFeaPoint(p0Orig, effectiveSnapTol)).First();
                        double extDist = GetPenetrationDistance(endPntPair, pntOnBorder, p0Orig, penetNhLength);
                        p0 = FeaGeometryHelper.ExtendTwoPointsByDistance(pntOnBorder, p0Orig, extDist);

                        List<FeaPoint> edgeSegmentP = new List<FeaPoint>();
                        if (hullformTopEdgeCurves.Any(x => x.NHCurve.IsCurvePointOnCurve(p0Orig.CurvePoint, 0.001)))
                        {
                            edgeSegmentP.AddRange(new List<FeaPoint> { pntOnBorder, p0Orig, p0 });
                        }
                        else
                        {
                            edgeSegmentP.AddRange(new List<FeaPoint> { pntOnBorder, p0 });
                        }
                        FeaEdge nfe = new FeaEdge(edgeSegmentP, EnumFeaCurveType.Undefined);
                        nfe.EndPointIndexExtendedOutOfShell.Add(1);
                        newEdgeList.Last().Add(nfe);
                    }
                    else if (endPoints.Any(x => x.IsSameFeaPoint(p1Orig, effectiveSnapTol)) &&
                        endPoints.All(x => !x.IsSameFeaPoint(p0Orig, effectiveSnapTol)))
                    {
                        // The same treatment for the edge touching p1Orig, producing p1. This
                        // segment is built as ShapePreservingCubicSpline, while the p0 side used
                        // Undefined.
                        pntOutBorder = endPoints.Where(x => !x.IsSameFeaPoint(p1Orig, effectiveSnapTol)).First();
                        double extDist = GetPenetrationDistance(endPntPair, pntOutBorder, p1Orig, penetNhLength);
                        p1 = FeaGeometryHelper.ExtendTwoPointsByDistance(pntOutBorder, p1Orig, extDist);

                        List<FeaPoint> edgeSegmentP = new List<FeaPoint>();
                        if (hullformTopEdgeCurves.Any(x => x.NHCurve.IsCurvePointOnCurve(p1Orig.CurvePoint, 0.001)))
                        {
                            edgeSegmentP.AddRange(new List<FeaPoint> { pntOutBorder, p1Orig, p1 });
                        }
                        else
                        {
                            edgeSegmentP.AddRange(new List<FeaPoint> { pntOutBorder, p1 });
                        }
                        FeaEdge nfe = new FeaEdge(edgeSegmentP, EnumFeaCurveType.ShapePreservingCubicSpline);
                        nfe.EndPointIndexExtendedOutOfShell.Add(1);
                        newEdgeList.Last().Add(nfe);
                    }
                    else
                    {
                        // Edges touching neither end, or both, are kept unchanged. Hull-form edges
                        // never reach this loop because of the Where filter, so they drop out of
                        // the new loop.
                        newEdgeList.Last().Add(fe);
                    }

                    // Set once both border points have been assigned, so the bridge goes in front
                    // of the second replaced edge. If both are never found, the index stays -1 and
                    // the Insert calls below throw an ArgumentOutOfRangeException.
                    if (firstBorderPntIndex == -1 && pntOnBorder.JsName != null && pntOutBorder.JsName != null)
                    {
                        firstBorderPntIndex = newEdgeList.Last().Count - 1;
                    }
                }

                // The bridge from p0 to p1 bulges outward. Points at 25% and 75% along
                // p0Orig–p1Orig are sent through the matching points on p0–p1 by extDist2.
                double p01dist = p0.Point3D.DistanceTo(p1.Point3D);
                double extDist2 = this.GetExtendingDistance(p01dist, p0, p1, p0Orig, p1Orig);
                FeaPoint mid11 = FeaGeometryHelper.GetPointOnLine(p0Orig, p1Orig, 0.25);
                FeaPoint mid12 = FeaGeometryHelper.GetPointOnLine(p0Orig, p1Orig, 0.75);
                FeaPoint mid21 = FeaGeometryHelper.GetPointOnLine(p0, p1, 0.25);
                FeaPoint mid22 = FeaGeometryHelper.GetPointOnLine(p0, p1, 0.75);
                FeaPoint extendedMid11 = FeaGeometryHelper.ExtendTwoPointsByDistance(mid11, mid21, extDist2);
                FeaPoint extendedMid12 = FeaGeometryHelper.ExtendTwoPointsByDistance(mid12, mid22, extDist2);
                // The three edges are inserted at the same index in reverse order, so they end up
                // as p0 → extendedMid11 → extendedMid12 → p1.
                newEdgeList.Last().Insert(firstBorderPntIndex, new FeaEdge(extendedMid12, p1, EnumFeaCurveType.TwoPointsLine));
                newEdgeList.Last().Insert(firstBorderPntIndex, new FeaEdge(extendedMid11, extendedMid12, EnumFeaCurveType.TwoPointsLine));
                newEdgeList.Last().Insert(firstBorderPntIndex, new FeaEdge(p0, extendedMid11, EnumFeaCurveType.TwoPointsLine));
            }

            // The face is built from the list produced by the last pass, with the unmodified
            // FeaEdges kept as the pre-extension edges.
            return GetExtendedHullIntersectingFace(newEdgeList.Last(), cobBefore, FeaEdges);
        }

        /// <summary>
        /// GetPenetrationDistance
        /// </summary>
        /// <param name="pntPair"></param>
        /// <param name="refPntA"></param>
        /// <param name="refPntB"></param>
        /// <param name="defaultDist"></param>
        /// <returns></returns>
        private double GetPenetrationDistance(List<FeaPoint> pntPair,FeaPoint refPntA,FeaPoint refPntB,double defaultDist)
        {
            // v1 is the chord between the two hull contact points. A chord longer than twice the
            // default (0.6 when the default is 0.3) returns the default.
            Vector3D v1 = pntPair.First().Point3D - pntPair.Last().Point3D;

            if (v1.Length > defaultDist * 2)
            {
                return defaultDist;
            }
            else
            {
                // straight edge from intersecting started to the face
                Vector3D v0 = refPntA.Point3D - refPntB.Point3D;
                double angle0 = Vector3D.AngleBetween(v0, v1);
                // For a shorter chord, the edge direction is compared with the chord. If it is
                // more than 72 degrees away from perpendicular, meaning the angle is under 18 or
                // over 162, the distance becomes a quarter of the chord; a chord of 0.4 at 10
                // degrees gives 0.1.
                if (Math.Abs(angle0 - 90) > 18 * 4)
                {
                    // hullform penetrated this edge is not normal to the edge
                    return v1.Length / 4;
                }
                else
                {
                    return defaultDist;
                }
            }
        }

        /// <summary>
        /// GetHullformEdgeEndPointPairs
        /// </summary>
        /// <param name="hullFormEdges"></param>
        /// <returns></returns>
        private List<List<FeaPoint>> GetHullformEdgeEndPointPairs(List<FeaEdge> hullFormEdges)
        {
            // Create pairs via all hullform edge end points
            List<FeaPoint> allEndPoints = GetAllEndPointsFromEdges(hullFormEdges);
            // Points whose JsName occurs exactly once in the collected ends are taken as free ends
            // of hull chains, since an end shared by two hull edges is collected twice. Exactly
            // two free ends form a single pair.
            List<FeaPoint> pntOfHullForm = allEndPoints.GroupBy(x => x.JsName).Where(g => g.Count() == 1).Select(x => x.First()).ToList();
            if (pntOfHullForm.Count == 2)
            {
                return new List<List<FeaPoint>>{ pntOfHullForm };
            }
            else
            {
                // More than one group of neighbouring hull form edges: collect their end points group by group
                int indexStart = 0;
                // Scanning starts at the first edge off the hull form, so a hull run that wraps
                // past index 0 is not cut in two. If every edge is on the hull form, the start
                // stays 0.
                for (int i = 0; i < FeaEdges.Count; i++)
                {
                    if (!FeaEdges[i].IsOnHullForm)
                    {
                        indexStart = i;
                        break;
                    }
                }

                List<List<FeaPoint>> hullFormPntSets = new List<List<FeaPoint>>();
                for (int j = 0; j < FeaEdges.Count; j++)
                {
                    int jj = j + indexStart;
                    if (jj >= FeaEdges.Count)
                    {
                        jj = jj - FeaEdges.Count;
                    }

                    FeaEdge fe = FeaEdges[jj];
                    if (fe.IsOnHullForm)
                    {
                        foreach (FeaPoint ep in fe.EndPoints)
                        {
                            if (pntOfHullForm.Any(x => x.IsSameFeaPoint(ep, 0.001)))
                            {
                                // Free ends are paired in loop order. A new pair starts whenever
                                // the last pair is already full, so ends A, B, C, D give pairs
                                // (A,B) and (C,D).
                                if (hullFormPntSets.Count == 0 || hullFormPntSets.Last().Count == 2)
                                {
                                    hullFormPntSets.Add(new List<FeaPoint> { ep });
                                }
                                else
                                {
                                    hullFormPntSets.Last().Add(ep);
                                }
                            }
                        }
                    }
                }

                return hullFormPntSets;
            }
        }       

        /// <summary>
        /// GetExtendedHullIntersectingFace
        /// </summary>
        /// <param name="newFeaEdges"></param>
        /// <param name="cobBeforeExtension"></param>
        /// <param name="oldFeaEdges"></param>
        /// <returns></returns>
        private FeaFace GetExtendedHullIntersectingFace(List<FeaEdge> newFeaEdges, FeaPoint cobBeforeExtension, List<FeaEdge> oldFeaEdges)
        {
            // A zero-offset copy keeps the same name, flags and RefFaces. Its edges and
            // pre-extension centroid are then replaced and its code regenerated for the new edges.
            FeaFace ff = CopyByOffset(this.JsName, new Vector3D()); // this returns a new object with same name
            ff.FeaEdgesBeforeExtension = oldFeaEdges;
            ff.FeaEdges = newFeaEdges;
            ff.CobBeforeExtension = cobBeforeExtension;
            ff.ResetJsCode();
            // The flag is set after ResetJsCode. GetJsCode does not read IntersectingHullForm, so
            // the order does not change the emitted code.
            ff.IntersectingHullForm = true;
            return ff;
        }

        /// <summary>
        /// GetExtendingDistance
        /// </summary>
        /// <param name="endsDist"></param>
        /// <param name="a1"></param>
        /// <param name="b1"></param>
        /// <param name="a0"></param>
        /// <param name="b0"></param>
        /// <returns></returns>
        private double GetExtendingDistance(double endsDist, FeaPoint a1, FeaPoint b1, FeaPoint a0, FeaPoint b0)
        {
            // a01 is the angle at a0 between the a-side offset and the direction to b0. a10 is the
            // matching angle at b0.
            Vector3D v0 = a1.Point3D - a0.Point3D;
            Vector3D v1 = b1.Point3D - b0.Point3D;
            Vector3D v2 = a0.Point3D - b0.Point3D;
            Vector3D v3 = b0.Point3D - a0.Point3D;
            double a01 = Vector3D.AngleBetween(v0, v3);
            double a10 = Vector3D.AngleBetween(v1, v2);
            double tol = Tolerance.Snap;
            // If the two angles add up to nearly 180, the offset lines do not meet ahead of the
            // base, so endsDist is returned.
            if (a01 + a10 > 180 - tol)
            {
                return endsDist;
            }
            else
            {
                double a2 = 180 - a01 - a10;
                // Law of sines in degrees converted to radians for Math.Sin. With a01 = a10 = 60,
                // a2 is 60, both t values equal endsDist and the method returns endsDist × 0.5. A
                // result above twice endsDist falls back to endsDist.
                double t0 = endsDist * Math.Sin(0.017453292519943295 * a01) / Math.Sin(0.017453292519943295 * a2);
                double t1 = endsDist * Math.Sin(0.017453292519943295 * a10) / Math.Sin(0.017453292519943295 * a2);
                double t = Math.Min(t0, t1);
                if (t > 2 * endsDist)
                {
                    return endsDist;
                }

                return t * 0.5;
            }
        }

        /// <summary>
        /// TrimFaceBy3dLimits
        /// </summary>
        /// <param name="aftLimit"></param>
        /// <param name="fwdLimit"></param>
        /// <param name="minY"></param>
        /// <param name="maxY"></param>
        /// <param name="minZ"></param>
        /// <param name="maxZ"></param>
        /// <returns></returns>
        public bool TrimFaceBy3dLimits(double aftLimit, double fwdLimit, double minY, double maxY, double minZ, double maxZ)
        {
            // Trims along X, then Y, then Z. The && stops at the first axis that leaves no edges,
            // so later axes are not trimmed.
            return TrimFaceByXLimits(aftLimit, fwdLimit) && this.TrimFaceByYLimits(minY, maxY) && this.TrimFaceByZLimits(minZ, maxZ);
        }

        /// <summary>
        /// TrimFaceByXLimits
        /// </summary>
        /// <param name="aftLimit"></param>
        /// <param name="fwdLimit"></param>
        /// <returns></returns>
        public bool TrimFaceByXLimits(double aftLimit, double fwdLimit)
        {
            // If both box corners lie inside the X limits, allowing SnapTolerant, nothing changes
            // and the method returns true.
            if (!IsPointOBX(this.BoundingBox.MaxPoint, aftLimit, fwdLimit) && !IsPointOBX(this.BoundingBox.MinPoint, aftLimit, fwdLimit))
            {
                return true;
            }

            List<FeaEdge> newEdges = new List<FeaEdge>();
            for (int i = 0; i < FeaEdges.Count; i++)
            {
                FeaEdge thisEdge = FeaEdges[i];
                int preInd = i - 1 < 0 ? FeaEdges.Count - 1 : i - 1;
                int postInd = i + 1 >= FeaEdges.Count ? 0 : i + 1;
                FeaEdge preEdge = FeaEdges[preInd];
                FeaEdge postEdge = FeaEdges[postInd];
                // An edge lying entirely at or beyond one limit is dropped. It is flattened onto a
                // limit plane instead when it has more than two points, the helper finds them not
                // on one YZ line, and both neighbouring edges have a point inside the limits.
                if( thisEdge.FeaPoints.All(x => x.Point3D.X < aftLimit + Tolerance.Snap) ||
                    thisEdge.FeaPoints.All(x => x.Point3D.X > fwdLimit - Tolerance.Snap ) )
                {
                    if(thisEdge.FeaPoints.Count > 2 && !FeaGeometryHelper.ArePointsInOneYZLine(thisEdge.FeaPoints))
                    {
                        if (preEdge.FeaPoints.Any(x => !IsPointOBX(x.Point3D, aftLimit, fwdLimit)) &&
                            postEdge.FeaPoints.Any(x => !IsPointOBX(x.Point3D, aftLimit, fwdLimit)))
                        {
                            double refX = aftLimit;
                            // Picks the limit nearer the edge's first X. With limits 10 and 50 and
                            // a first X of 8, |8−10| = 2 beats |8−50| = 42, so the edge is
                            // flattened to X = 10.
                            if (Math.Abs(thisEdge.FeaPoints.First().X - aftLimit) > Math.Abs(thisEdge.FeaPoints.First().X - fwdLimit))
                            {
                                refX = fwdLimit;
                            }

                            List<FeaPoint> newPoints = new List<FeaPoint>();
                            thisEdge.FeaPoints.ForEach(x => newPoints.Add(new FeaPoint(refX, x.Y, x.Z)));
                            FeaEdge newEdge = new FeaEdge(newPoints, thisEdge.FeaCurveType);
                            newEdges.Add(newEdge);
                        }
                    }
                }
                else if (thisEdge.FeaPoints.All(x => x.Point3D.X > aftLimit - Tolerance.Snap && x.Point3D.X < fwdLimit + Tolerance.Snap))
                {
                    newEdges.Add(thisEdge);
                }
                else
                {
                    // Crossing edges are cut on a copy of their NHCurve, so the original edge's
                    // curve is not changed. Intersections with each crossed limit plane are
                    // inserted as curve points, and only the points between the limits are kept.
                    Curve curve = thisEdge.NHCurve.CreateCopy();
                    if (thisEdge.FeaPoints.Any(x => x.Point3D.X < aftLimit - Tolerance.Snap))
                    {
                        curve.Intersect(new PlaneObject(EnumCoordinate.X, aftLimit)).ForEach(x => curve.InsertCurvePointCloseToCurve(x));
                    }
                    if (thisEdge.FeaPoints.Any(x => x.Point3D.X > fwdLimit + Tolerance.Snap))
                    {
                        curve.Intersect(new PlaneObject(EnumCoordinate.X, fwdLimit)).ForEach(x => curve.InsertCurvePointCloseToCurve(x));
                    }

                    FeaEdge newEdge = new FeaEdge(GetPointsBetweenLimits(curve.CurvePoints, EnumCoordinate.X, aftLimit, fwdLimit).Select(x => new FeaPoint(x)).ToList(),
                        thisEdge.FeaCurveType);
                    // The hull-form flag carries over to cut edges. Flattened edges are built
                    // without copying it.
                    newEdge.SetIsOnHullForm(thisEdge.IsOnHullForm);
                    newEdges.Add(newEdge);
                }
            }

            // Replaces FeaEdges only when something is left. An empty result keeps the old edges
            // but returns false.
            PostProcessAfterTrimming(newEdges);
            return newEdges.Count > 0;
        }

        /// <summary>
        /// TrimFaceByYLimits
        /// </summary>
        /// <param name="minY"></param>
        /// <param name="maxY"></param>
        /// <returns></returns>
        private bool TrimFaceByYLimits(double minY, double maxY)
        {
            // Same scheme as the X trim, applied to Y with SnapTolerant for the box test.
            if (!IsPointOBY(this.BoundingBox.MaxPoint, minY, maxY) && !IsPointOBY(this.BoundingBox.MinPoint, minY, maxY))
            {
                return true;
            }

            List<FeaEdge> newEdges = new List<FeaEdge>();
            for (int i = 0; i < FeaEdges.Count; i++)
            {
                FeaEdge thisEdge = FeaEdges[i];
                int preInd = i - 1 < 0 ? FeaEdges.Count - 1 : i - 1;
                int postInd = i + 1 >= FeaEdges.Count ? 0 : i + 1;
                FeaEdge preEdge = FeaEdges[preInd];
                FeaEdge postEdge = FeaEdges[postInd];
                if (thisEdge.FeaPoints.All(p => p.Point3D.Y < minY + Tolerance.Snap) ||
                    thisEdge.FeaPoints.All(p => p.Point3D.Y > maxY - Tolerance.Snap))
                {
                    // Y-direction flattening onto minY or maxY, under the same three conditions as
                    // the X case but with the XZ line helper.
                    if(thisEdge.FeaPoints.Count > 2 && !FeaGeometryHelper.ArePointsInOneXZLine(thisEdge.FeaPoints))
                    {
                        if (preEdge.FeaPoints.Any(x => !IsPointOBY(x.Point3D, minY, maxY)) &&
                            postEdge.FeaPoints.Any(x => !IsPointOBY(x.Point3D, minY, maxY)))
                        {
                            double refY = minY;
                            if (Math.Abs(thisEdge.FeaPoints.First().Y - minY) > Math.Abs(thisEdge.FeaPoints.First().Y - maxY))
                            {
                                refY = maxY;
                            }

                            List<FeaPoint> newPoints = new List<FeaPoint>();
                            thisEdge.FeaPoints.ForEach(x => newPoints.Add(new FeaPoint(x.X, refY, x.Z)));
                            FeaEdge newEdge = new FeaEdge(newPoints, thisEdge.FeaCurveType);
                            newEdges.Add(newEdge);
                        }
                    }
                }
                else if (thisEdge.FeaPoints.All(x => x.Point3D.Y > minY - Tolerance.Snap && x.Point3D.Y < maxY + Tolerance.Snap))
                {
                    newEdges.Add(thisEdge);
                }
                else
                {
                    // Cuts crossing edges at the Y limit planes on a copied curve, as in the X
                    // trim.
                    Curve curve = thisEdge.NHCurve.CreateCopy();
                    if (thisEdge.FeaPoints.Any(x => x.Point3D.Y < minY - Tolerance.Snap))
                    {
                        curve.Intersect(new PlaneObject(EnumCoordinate.Y, minY)).ForEach(x => curve.InsertCurvePointCloseToCurve(x));
                    }
                    if (thisEdge.FeaPoints.Any(x => x.Point3D.Y > maxY + Tolerance.Snap))
                    {
                        curve.Intersect(new PlaneObject(EnumCoordinate.Y, maxY)).ForEach(x => curve.InsertCurvePointCloseToCurve(x));
                    }

                    FeaEdge newEdge = new FeaEdge(GetPointsBetweenLimits(curve.CurvePoints, EnumCoordinate.Y, minY, maxY).Select(x => new FeaPoint(x)).ToList(),
                        thisEdge.FeaCurveType);
                    newEdge.SetIsOnHullForm(thisEdge.IsOnHullForm);
                    newEdges.Add(newEdge);
                }
            }

            this.PostProcessAfterTrimming(newEdges);
            return newEdges.Count > 0;
        }

        /// <summary>
        /// TrimFaceByZLimits
        /// </summary>
        /// <param name="minZ"></param>
        /// <param name="maxZ"></param>
        /// <returns></returns>
        private bool TrimFaceByZLimits(double minZ, double maxZ)
        {
            // Same scheme applied to Z. IsPointOBZ uses Snap rather than SnapTolerant, so the
            // margin can differ from X and Y.
            if (!IsPointOBZ(this.BoundingBox.MaxPoint, minZ, maxZ) && !IsPointOBZ(this.BoundingBox.MinPoint, minZ, maxZ))
            {
                return true;
            }

            List<FeaEdge> newEdges = new List<FeaEdge>();
            for (int i = 0; i < FeaEdges.Count; i++)
            {
                FeaEdge thisEdge = FeaEdges[i];
                int preInd = i - 1 < 0 ? FeaEdges.Count - 1 : i - 1;
                int postInd = i + 1 >= FeaEdges.Count ? 0 : i + 1;
                FeaEdge preEdge = FeaEdges[preInd];
                FeaEdge postEdge = FeaEdges[postInd];
                if (thisEdge.FeaPoints.All(p => p.Point3D.Z < minZ + Tolerance.Snap) ||
                    thisEdge.FeaPoints.All(p => p.Point3D.Z > maxZ - Tolerance.Snap))
                {
                    // Z-direction flattening onto minZ or maxZ, using the XY line helper.
                    if(thisEdge.FeaPoints.Count > 2 && !FeaGeometryHelper.ArePointsInOneXYLine(thisEdge.FeaPoints))
                    {
                        if (preEdge.FeaPoints.Any(x => !IsPointOBZ(x.Point3D, minZ, maxZ)) &&
                            postEdge.FeaPoints.Any(x => !IsPointOBZ(x.Point3D, minZ, maxZ)))
                        {
                            double refZ = minZ;
                            if (Math.Abs(thisEdge.FeaPoints.First().Z - minZ) > Math.Abs(thisEdge.FeaPoints.First().Z - maxZ))
                            {
                                refZ = maxZ;
                            }

                            List<FeaPoint> newPoints = new List<FeaPoint>();
                            thisEdge.FeaPoints.ForEach(x => newPoints.Add(new FeaPoint(x.X, x.Y, refZ)));
                            FeaEdge newEdge = new FeaEdge(newPoints, thisEdge.FeaCurveType);
                            newEdges.Add(newEdge);
                        }
                    }
                }
                else if (thisEdge.FeaPoints.All(x => x.Point3D.Z > minZ - Tolerance.Snap && x.Point3D.Z < maxZ + Tolerance.Snap))
                {
                    newEdges.Add(thisEdge);
                }
                else
                {
                    // Cuts crossing edges at the Z limit planes on a copied curve.
                    Curve curve = thisEdge.NHCurve.CreateCopy();
                    if (thisEdge.FeaPoints.Any(x => x.Point3D.Z < minZ - Tolerance.Snap))
                    {
                        curve.Intersect(new PlaneObject(EnumCoordinate.Z, minZ)).ForEach(x => curve.InsertCurvePointCloseToCurve(x));
                    }
                    if (thisEdge.FeaPoints.Any(x => x.Point3D.Z > maxZ + Tolerance.Snap))
                    {
                        curve.Intersect(new PlaneObject(EnumCoordinate.Z, maxZ)).ForEach(x => curve.InsertCurvePointCloseToCurve(x));
                    }

                    FeaEdge newEdge = new FeaEdge(GetPointsBetweenLimits(curve.CurvePoints, EnumCoordinate.Z, minZ, maxZ).Select(x => new FeaPoint(x)).ToList(),
                        thisEdge.FeaCurveType);
                    newEdge.SetIsOnHullForm(thisEdge.IsOnHullForm);
                    newEdges.Add(newEdge);
                }
            }

            this.PostProcessAfterTrimming(newEdges);
            return newEdges.Count > 0;
        }

        /// <summary>
        /// IsPointOBX
        /// </summary>
        /// <param name="point"></param>
        /// <param name="minVal"></param>
        /// <param name="maxVal"></param>
        /// <returns></returns>
        private bool IsPointOBX(Point3D point, double minVal, double maxVal)
        {
            // True when X lies outside the limits by more than SnapTolerant.
            return point.X < minVal - Tolerance.SnapTolerant || point.X > maxVal + Tolerance.SnapTolerant;
        }

        /// <summary>
        /// IsPointOBY
        /// </summary>
        /// <param name="point"></param>
        /// <param name="minVal"></param>
        /// <param name="maxVal"></param>
        /// <returns></returns>
        private bool IsPointOBY(Point3D point, double minVal, double maxVal)
        {
            return point.Y < minVal - Tolerance.SnapTolerant || point.Y > maxVal + Tolerance.SnapTolerant;
        }

        /// <summary>
        /// IsPointOBZ
        /// </summary>
        /// <param name="point"></param>
        /// <param name="minVal"></param>
        /// <param name="maxVal"></param>
        /// <returns></returns>
        private bool IsPointOBZ(Point3D point, double minVal, double maxVal)
        {
            // Uses Snap as the margin, unlike the X and Y versions.
            return point.Z < minVal - Tolerance.Snap || point.Z > maxVal + Tolerance.Snap;
        }

        /// <summary>
        /// GetPointsBetweenLimits
        /// </summary>
        /// <param name="points"></param>
        /// <param name="coordEnum"></param>
        /// <param name="lowerLimit"></param>
        /// <param name="upperLimit"></param>
        /// <returns></returns>
        private List<CurvePoint> GetPointsBetweenLimits(List<CurvePoint> points, EnumCoordinate coordEnum, double lowerLimit, double upperLimit)
        {
            // Works on one coordinate in ascending order. If the chosen coordinate falls from
            // first to last point, both lists are reversed. List.Reverse works in place, so the
            // caller's CurvePoints list is reversed too.
            List<CurvePoint> pointsBetweenLimits = new List<CurvePoint>();
            List<double> allPoints = new List<double>();
            bool reverted = false;
            switch (coordEnum)
            {
                case EnumCoordinate.X:
                    if (points.First().X > points.Last().X)
                    {
                        reverted = true;
                    }
                    allPoints = points.Select(p => p.X).ToList();
                    break;

                case EnumCoordinate.Y:
                    if (points.First().Y > points.Last().Y)
                    {
                        reverted = true;
                    }
                    allPoints = points.Select(p => p.Y).ToList();
                    break;

                case EnumCoordinate.Z:
                    if (points.First().Z > points.Last().Z)
                    {
                        reverted = true;
                    }
                    allPoints = points.Select(p => p.Z).ToList();
                    break;
            }

            if (reverted)
            {
                allPoints.Reverse();
                points.Reverse();
            }

            // A point is kept from lowerLimit − 0.01 upward. A point just below the lower limit is
            // skipped when the next point is closer to the limit: with a lower limit of 10, values
            // 9.995 then 10.0 drop 9.995, while 9.995 then 10.5 keep it.
            double ztol = 0.01;
            for (int i = 0; i < allPoints.Count; i++)
            {
                int iNext = i + 1 >= allPoints.Count ? i : i + 1;
                int iPre = i - 1 < 0 ? i : i - 1;

                double diffLower = allPoints[i] - lowerLimit;
                double diffLowerNext = allPoints[iNext] - lowerLimit;

                double diffUpper = allPoints[i] - upperLimit;
                double diffUpperPre = allPoints[iPre] - upperLimit;

                if (diffLower >= -ztol)
                {
                    if (diffLower < 0 && Math.Abs(diffLower) > Math.Abs(diffLowerNext))
                    {
                        // the point is before the lower limit, and the next point is closer to the lower limit
                        continue;
                    }

                    // The scan stops at the first point above the upper limit whose predecessor is
                    // closer, so at most one slightly-over point is kept.
                    if (diffUpper > 0 && Math.Abs(diffUpper) > Math.Abs(diffUpperPre))
                    {
                        // this point is after the upper limit, and the previous point is closer to it
                        break;
                    }

                    pointsBetweenLimits.Add(points[i]);
                }
            }

            // Restores the original direction of the kept points, but not of the passed list
            // reversed above.
            if (reverted)
            {
                pointsBetweenLimits.Reverse();
            }

            return pointsBetweenLimits;
        }

        /// <summary>
        /// PostProcessAfterTrimming
        /// </summary>
        /// <param name="newFeaEdges"></param>
        private void PostProcessAfterTrimming(List<FeaEdge> newFeaEdges)
        {
            // FeaEdges is cleared and refilled in place, so any list shared with it by reference
            // changes too. After each edge, if its last point is more than Snap from the next
            // edge's first point (wrapping), a straight edge closing the gap is inserted. An end
            // at (5,0,0) followed by a start at (5,0.2,0), for example, gets a 0.2-long link.
            if (newFeaEdges.Count > 0)
            {
                this.FeaEdges.Clear();
                for (int i = 0; i < newFeaEdges.Count; i++)
                {
                    this.FeaEdges.Add(newFeaEdges[i]);

                    // pad small gaps if appear
                    int nextInd = i + 1;
                    if (i == newFeaEdges.Count - 1)
                    {
                        nextInd = 0;
                    }

                    FeaPoint p0 = newFeaEdges[i].FeaPoints.Last();
                    FeaPoint p1 = newFeaEdges[nextInd].FeaPoints.First();
                    if (p0.Point3D.DistanceTo(p1.Point3D) > Tolerance.Snap)
                    {
                        FeaEdge nfg = new FeaEdge(p0, p1, EnumFeaCurveType.TwoPointsLine);
                        this.FeaEdges.Add(nfg);
                    }
                }

                // Only the box is refreshed. JsCode and the plane properties keep their pre-trim
                // values until regenerated.
                this.ResetBoundingBox();
            }
        }

        /// <summary>
        /// GetAllEndPointsFromEdges
        /// </summary>
        /// <param name="edges"></param>
        /// <param name="allowDuplicates"></param>
        /// <returns></returns>
        private List<FeaPoint> GetAllEndPointsFromEdges(List<FeaEdge> edges, bool allowDuplicates = true)
        {
            // With allowDuplicates, both ends of every edge are collected. Without it, an end
            // within 0.001 of one already collected is skipped. Distinct then removes entries that
            // FeaPoint's own equality treats as equal.
            List<FeaPoint> pntCol = new List<FeaPoint>();
            foreach (FeaEdge fe in edges)
            {
                FeaPoint end1 = fe.FeaPoints.First();
                FeaPoint end2 = fe.FeaPoints.Last();
                if (allowDuplicates || !pntCol.Any(x => x.IsSameFeaPoint(end1, 0.001)))
                {
                    pntCol.Add(end1);
                }

                if (allowDuplicates || !pntCol.Any(x => x.IsSameFeaPoint(end2, 0.001)))
                {
                    pntCol.Add(end2);
                }
            }
            pntCol = pntCol.Distinct().ToList();
            return pntCol;
        }

        /// <summary>
        /// SplitConcaveFace
        /// </summary>
        /// <param name="subFaces"></param>
        /// <param name="getOnly1stSubFace"></param>
        /// <returns></returns>
        public bool SplitConcaveFace(out List<FeaFace> subFaces, bool getOnly1stSubFace)
        {
            // FeaPlane must already be assigned; the edge constructor does this only for a planar
            // first RefFace. A major plane index above 10 ends the method with no split.
            subFaces = new List<FeaFace>();
            if (this.FeaPlane.GetMajorPlaneIndex() > 10)
            {
                return false;
            }

            // the edges must be non-curved & each edge has 2 end points
            List<FeaEdge> feaEdges = new List<FeaEdge>();

            // Straight copies of every edge keep the same indices as FeaEdges. Tests use the
            // copies, while the sub-faces are built from the original edges.
            foreach (FeaEdge fe in FeaEdges)
            {
                FeaPoint end1 = fe.FeaPoints.First();
                FeaPoint end2 = fe.FeaPoints.Last();
                FeaEdge nfe = new FeaEdge(end1, end2, EnumFeaCurveType.TwoPointsLine);
                feaEdges.Add(nfe);
            }

            // Fewer than four edges, or no edge off the hull form with points beyond 1 on both
            // sides, means there is nothing to split.
            if (feaEdges.Count < 4 || !IsConcave(feaEdges))
            {
                return false;
            }

            // Try each direction on the boundary to see if a concave starts.
            // This is because some point order in faceedge may mess-up with boundary order.
            int firstIndex = 0;
            FeaEdge firstEdge;
            for (int i = 0; i < feaEdges.Count; i++)
            {
                int iNext = i + 1;
                if (iNext >= feaEdges.Count)
                {
                    iNext = iNext - feaEdges.Count;
                }

                // Finds an edge that is concave while the next one is not, and that is off the
                // hull form. It then walks backwards over collinear predecessors to the start of
                // that straight run. If no edge qualifies, firstIndex stays 0.
                if (IsEdgePartOfConcave(feaEdges[i], feaEdges, 1) &&
                    !IsEdgePartOfConcave(feaEdges[iNext], feaEdges, 1) &&
                    !this.FeaEdges[i].IsOnHullForm)
                {
                    // Loop from the first concave edge to get the full cocave
                    int stIndex1 = i;
                    for (int j = 0; j < feaEdges.Count; j++)
                    {
                        FeaEdge fe0 = feaEdges[stIndex1];
                        stIndex1 = stIndex1 - 1;
                        if (stIndex1 < 0)
                        {
                            stIndex1 = feaEdges.Count - 1;
                        }

                        if (!FeaGeometryHelper.AreTwoStraightCurveOnSameLine(feaEdges[stIndex1], fe0))
                        {
                            break;
                        }
                    }

                    // When the walk wraps from 0 to the last index, the start wraps back to 0.
                    firstIndex = stIndex1 + 1 >= feaEdges.Count ? 0 : stIndex1 + 1;
                    break;
                }
            }

            firstEdge = this.FeaEdges[firstIndex];
            List<FeaEdge> firstGroup = new List<FeaEdge> { firstEdge };
            List<FeaEdge> secondGroup = new List<FeaEdge>();
            int secondIndex = 0;
            int index = firstIndex;
            // Grows the first group forward from firstIndex. Each candidate is added to
            // secondGroup, which accumulates every edge tried so far. Growth stops when firstEdge
            // becomes concave relative to those edges, or when the closing edge of the current
            // group would itself be concave.
            while (firstGroup.Count < feaEdges.Count)
            {
                int next = index + 1;
                if (next >= feaEdges.Count)
                {
                    next = next - feaEdges.Count;
                }

                secondGroup.Add(feaEdges[next]);
                if (!IsEdgePartOfConcave(firstEdge, secondGroup, 1))
                {
                    if (firstGroup.Count > 2)
                    {
                        FeaEdge gapFE = this.GetGapEdge(firstGroup);
                        if (this.IsEdgePartOfConcave(gapFE, firstGroup, 1))
                        {
                            secondIndex = next;
                            break;
                        }
                    }

                    // The group collects the original edges, so curved edges keep their shape in
                    // the sub-face.
                    firstGroup.Add(this.FeaEdges[next]);
                }
                else
                {
                    secondIndex = next;
                    break;
                }

                index++;
            }

            // Where the first and second concave split from
            if (firstGroup.Count > 1 && feaEdges.Count - firstGroup.Count > 1)
            {
                // first convex part:
                firstGroup.Add(GetGapEdge(firstGroup));
                // The first sub-face is the group plus the edge closing its two open ends. It goes
                // through the full constructor, so its plane properties and JsCode are computed
                // fresh.
                FeaFace subF01 = new FeaFace(JsName + "_split1", firstGroup, this.RefFaces, this.FeaFaceType, this.IsOnHullForm, this.IsWaterTight, this.AllowCurveEdge);
                if (firstGroup.Any(x => x.IsOnHullForm) && this.IntersectingHullForm)
                {
                    subF01.IntersectingHullForm = true;
                }

                subFaces.Add(subF01);

                // 2nd convex part
                if (!getOnly1stSubFace)
                {
                    int index2 = secondIndex;
                    List<FeaEdge> secondGroup02 = new List<FeaEdge>();
                    // firstGroup now includes its closing edge, so n − firstGroup.Count + 1 equals
                    // the number of original edges outside the first group. With 6 edges and 3 in
                    // the first group, 3 edges are taken starting at secondIndex, wrapping past
                    // the end.
                    for (int i = 0; i < feaEdges.Count - firstGroup.Count + 1; i++)
                    {
                        if (index2 >= feaEdges.Count)
                        {
                            index2 = index2 - feaEdges.Count;
                        }

                        secondGroup02.Add(this.FeaEdges[index2]);
                        index2++;
                    }

                    // The second group is closed the same way, from its two free ends.
                    secondGroup02.Add(this.GetGapEdge(secondGroup02));

                    FeaFace subF02 = new FeaFace(JsName + "_split2",
                       secondGroup02, this.RefFaces, this.FeaFaceType, this.IsOnHullForm, this.IsWaterTight, this.AllowCurveEdge);
                    if (secondGroup02.Any(x => x.IsOnHullForm) && this.IntersectingHullForm)
                    {
                        subF02.IntersectingHullForm = true;
                    }

                    subFaces.Add(subF02);
                }

                return true;
            }

            // Reached when either group would hold a single edge, so no split is made.
            return false;
        }

        /// <summary>
        /// GetGapEdge
        /// </summary>
        /// <param name="edges"></param>
        /// <returns></returns>
        private FeaEdge GetGapEdge(List<FeaEdge> edges)
        {
            // Ends whose JsName occurs once are the two open ends of the chain. The edge joining
            // them is returned, or null when there are not exactly two.
            List<FeaPoint> endPoints = this.GetAllEndPointsFromEdges(edges);
            var res = endPoints.GroupBy(x => x.JsName).Where(x => x.Count() == 1);
            if (res.Count() == 2)
            {
                return new FeaEdge(res.Select(x => x.First()).ToList(), EnumFeaCurveType.TwoPointsLine);
            }
            return null;
        }

        /// <summary>
        /// IsConcave
        /// </summary>
        /// <param name="edges"></param>
        /// <returns></returns>
        public bool IsConcave(List<FeaEdge> edges)
        {
            // Edges on the hull form are skipped, and the first concave edge found ends the search
            // with true.
            double dist = 1;
            foreach (FeaEdge fe in edges)
            {
                if (!fe.IsOnHullForm)
                {
                    if (IsEdgePartOfConcave(fe, edges, dist))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// IsEdgePartOfConcave
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="refEdges"></param>
        /// <param name="distDiff"></param>
        /// <returns></returns>
        public bool IsEdgePartOfConcave(FeaEdge edge, List<FeaEdge> refEdges, double distDiff = 1.0)
        {
            FeaPoint end1 = edge.FeaPoints.First();
            FeaPoint end2 = edge.FeaPoints.Last();

            // Tests the edge's line against all other boundary ends, merged within 0.001,
            // excluding its own two ends by JsName.
            List<Point3D> pnts = this.GetAllEndPointsFromEdges(refEdges, false).Where(x => x.JsName != end1.JsName && x.JsName != end2.JsName).Select(x => x.Point3D).ToList();

            return !this.IsPointsOnOneSideOfLine(end1.Point3D, end2.Point3D, pnts, distDiff);
        }

        /// <summary>
        /// IsPointsOnOneSideOfLine
        /// </summary>
        /// <param name="lineEnd1"></param>
        /// <param name="lineEnd2"></param>
        /// <param name="points"></param>
        /// <param name="distDiff"></param>
        /// <returns></returns>
        public bool IsPointsOnOneSideOfLine(Point3D lineEnd1, Point3D lineEnd2, List<Point3D> points, double distDiff)
        {
            // With no other points to test, nothing lies on the other side.
            if (points.Count == 0)
            {
                return true;
            }

            // calculate normal of point to line
            List<Vector3D> planes = new List<Vector3D>();
            List<Point3D> supportedPoints = new List<Point3D>();
            foreach (Point3D p in points)
            {
                // Unit vectors from both line ends to the point. If they match within Snap, the
                // point lies on the line's extension and says nothing about sides, so it is
                // skipped.
                var v01 = (p - lineEnd1).Normalized();
                var v02 = (p - lineEnd2).Normalized();
                if (Math.Abs(v01.X - v02.X) < Tolerance.Snap &&
                    Math.Abs(v01.Y - v02.Y) < Tolerance.Snap &&
                    Math.Abs(v01.Z - v02.Z) < Tolerance.Snap)
                {
                    // The point lies on the line through the two end points.
                    continue;
                }

                // For points in the face's plane, the cross product's direction shows which side
                // of the line the point lies on. Null or NaN results are left out.
                Vector3D v03 = Vector3D.CrossProduct(v01, v02);
                if (v03 != Vector3D.Null && !double.IsNaN(v03.Length))
                {
                    planes.Add(Vector3D.CrossProduct(v01, v02));
                    supportedPoints.Add(p);
                }
            }

            // With fewer than two usable points there is no second side to compare.
            if (planes.Count < 2)
            {
                return true;
            }

            // The first normal is the reference. Normals more than 90 degrees from it mark points
            // on the opposite side.
            Vector3D vNorm = planes.First();
            List<Point3D> ptsInB = new List<Point3D>();
            List<Point3D> ptsInB1 = new List<Point3D>();
            for (int oo = 0; oo < planes.Count; oo++)
            {
                if (Vector3D.AngleBetween(planes[oo], vNorm) > 90)
                {
                    ptsInB1.Add(supportedPoints[oo]);
                }
                else
                {
                    ptsInB.Add(supportedPoints[oo]);
                }
            }

            // Concavity needs both sides to reach beyond distDiff. With side distances 3 and 0.5
            // and distDiff 1, the minimum 0.5 does not exceed the limit, so the points count as
            // one-sided.
            double maxLenInB = GetMaxPntVectorDistance(ptsInB, lineEnd1, lineEnd2);
            double maxLenInB1 = GetMaxPntVectorDistance(ptsInB1, lineEnd1, lineEnd2);

            // The length of vetors to the bounding line that is nearer
            if (Math.Min(maxLenInB, maxLenInB1) > distDiff)
            {
                // concave
                return false;
            }

            return true;
        }

        /// <summary>
        /// GetMaxPntVectorDistance
        /// </summary>
        /// <param name="pnts"></param>
        /// <param name="lineEnd1"></param>
        /// <param name="lineEnd2"></param>
        /// <returns></returns>
        private double GetMaxPntVectorDistance(List<Point3D> pnts, Point3D lineEnd1, Point3D lineEnd2)
        {
            // Largest perpendicular distance from the points to the line. t is the projection
            // length of va on the line direction, and the distance is √(|va|² − t²). For the line
            // (0,0,0)–(4,0,0) and the point (1,3,0): |va|² = 10, t = 1, distance 3. The Abs keeps
            // tiny negative round-off out of Math.Sqrt.
            double vectorDist = 0;
            foreach (var pnt in pnts)
            {
                Vector3D va = pnt - lineEnd1;
                Vector3D vb = lineEnd2 - lineEnd1;
                double t = Vector3D.DotProduct(va, vb) / vb.Length;
                var temp = Math.Sqrt(Math.Abs((va.Length * va.Length) - t * t));
                if (temp > vectorDist)
                {
                    vectorDist = temp;
                }
            }

            return vectorDist;
        }
        #endregion
    }
}
