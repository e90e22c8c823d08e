using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.NurbsLib;
using Projection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;


namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Serializable patch; the members marked XmlIgnore (built surface, plane flag, PostTransform)
    /// are skipped by XML serialization, so a deserialized patch has only its raw NURBS data and
    /// IsValid stays false until the surface is built again.
    /// </summary>
    [Serializable]
    public class SurfaceTrimmedPatch : SurfacePatch
    {
        // Nurbs surface (geometry) which evaluates points in the uv-plane.
        private NurbsSurface _nurbsSurface = null;
        /// <summary>
        /// Jagged control grid indexed [row][column]; CreatePatch sets CountU to the row count and
        /// CountV to the column count, and most methods read the column count from row 0, so the
        /// grid must be rectangular and non-empty.
        /// </summary>
        private Point3DS[][] controlPoints;

        // Trim curves include both internal and external (boundary curves). Located using the UV-space, anyway.
        private List<CurveUV> _trimCurves = new List<CurveUV>();

        /// <summary>
        /// Only CreateLoop adds entries, and GetBoundaryCurve reads just the first loop.
        /// </summary>
        private List<CurveUVLoop> _loops = new List<CurveUVLoop>();

        // To force trim curves to consider appropriate tolerance for intersections, compared to the trim
        // curve limits with the surface to intersect.
        protected override bool ForceUseFToleranceInIntersections => true;

        /// <summary>
        /// Null until Create_Core or CreateNurbsSurface runs; CreateCopy hands this same instance
        /// to the clone instead of building a new one.
        /// </summary>
        [XmlIgnore]
        public NurbsSurface NurbsSurface
        {
            get { return _nurbsSurface; }
            set { _nurbsSurface = value; }
        }

        /// <summary>
        /// Not computed here; CreateCopy and Split just pass the flag on to the new patches.
        /// </summary>
        [XmlIgnore]
        public bool IsPlane { get; set; }

        [XmlIgnore]
        public bool HasLinearControlPoints
        {
            // A grid counts as linear when every interior point of each row lies in the same
            // direction from the row's first point as the next point does, and the same holds down
            // each column from the column's first point. Example: row (0,0,0),(1,0,0),(2,0,0)
            // gives v0 = (1,0,0) and v1 = (2,0,0) at angle 0, so it passes; moving the middle
            // point to (1,1,0) makes the angle nonzero and returns false.
            get
            {
                // Evaluate a planar patch
                if (controlPoints.Length <= 2 && controlPoints[0].Length <= 2)
                    return true;

                // Evaluate a ruled surface
                for (int i = 0; i < controlPoints.Length; i++)
                {
                    // Each cell is tested twice: once along its row (index j) and once along its
                    // column (index i).
                    for (int j = 0; j < controlPoints[i].Length; j++)
                    {
                        // Only interior indexes are tested, because both j and j+1 must exist and
                        // index 0 is the reference point itself.
                        if (j > 0 && j < controlPoints[i].Length - 1)
                        {
                            // Both vectors start at the row's first point, so any point off the
                            // line through that point and its neighbour shows up as a nonzero
                            // angle.
                            Vector3D v0 = controlPoints[i][j] - controlPoints[i][0];
                            Vector3D v1 = controlPoints[i][j+1] - controlPoints[i][0];

                            // The 0.0001 limit is in whatever unit AngleBetween returns; anything
                            // above it ends the check at once with false.
                            bool bIsParallel = Vector3D.AngleBetween(v0, v1) <= 0.0001 ;
                            if (!bIsParallel)
                                return false;
                        }
                        // The same test runs down the column, measured from the column's first
                        // point controlPoints[0][j].
                        if (i > 0 && i < controlPoints.Length - 1)
                        {
                            // For row i the point i+1 always exists because the last row is
                            // excluded by the condition above.
                            Vector3D v0 = controlPoints[i][j] - controlPoints[0][j];
                            Vector3D v1 = controlPoints[i + 1][j] - controlPoints[0][j];

                            // One bent column is enough to reject the whole grid.
                            bool bIsParallel = Vector3D.AngleBetween(v0, v1) <= 0.0001;
                            if (!bIsParallel)
                                return false;

                        }
                    }
                }

                // Reached only when every row and every column passed, meaning each is a straight
                // run of control points.
                return true;
            }
        }

        /// <summary>
        ///  Nurbs modelling in Nauticus Hull keep the surface transform, not the same as Rhino, when using PostTransform!
        /// </summary>
        [XmlIgnore]
        public TransformationInfo PostTransform { get; set; }

        /// <summary>
        /// Passed as is to NurbsSurface in Create_Core and CreateNurbsSurface; CreateCopy assigns
        /// this array reference to the clone, so both patches share it.
        /// </summary>
        public double[] KnotU { get; set; }

        /// <summary>
        /// Shared with copies in the same way as KnotU.
        /// </summary>
        public double[] KnotV { get; set; }

        /// <summary>
        /// CreatePatch and CreateCopy store the caller's array itself, so changes made through
        /// either reference show in both patches.
        /// </summary>
        public Point3DS[][] ControlPoints
        {
            get { return controlPoints; }
            set { controlPoints = value; }
        }

        /// <summary>
        /// Must have the same shape as ControlPoints, since Create_Core reads Weights[i][j] for
        /// every control point; CreateNurbsSurface does not read it and uses weight 1.0 everywhere.
        /// </summary>
        public double[][] Weights { get; set; }

        /// <summary>
        /// Rows are walked in order, so the flat list is row-major: all of row 0, then all of row
        /// 1, and so on.
        /// </summary>
        public List<Point3D> GetControlPointsAsFlatList()
        {
            // A new list on each call; changing it does not touch the grid.
            List<Point3D> cp = new List<Point3D>();
            foreach (Point3DS[] pnts in controlPoints)
            {
                foreach (Point3DS pnt in pnts)
                {
                    // Each Point3DS is added through its conversion to Point3D.
                    cp.Add(pnt);
                }
            }
            return cp;
        }

        /// <summary>
        /// Used as passed in when the surface is built; Split stores the degree read back from a
        /// sub-surface reduced by one.
        /// </summary>
        public int DegreeU { get; set; }

        /// <summary>
        /// Same use as DegreeU, for the column direction.
        /// </summary>
        public int DegreeV { get; set; }

        // Trim curves include both internal and external (boundary curves). Located using the UV-space, anyway.
        public List<CurveUV> TrimCurves => _trimCurves;

        /// <summary>
        /// Returns a 3D position for each control point of each trim curve: Is3D curves give their
        /// stored coordinates, and every other curve type is read as (u,v) and evaluated on the
        /// surface. Curves with null CtrlPts are skipped, so the list can be shorter than the total
        /// control point count.
        /// </summary>
        public List<Point3D> GetTrimCurvesControlPoints()
        {
            // Points keep the order of TrimCurves and then of each curve's CtrlPts.
            List<Point3D> cp = new List<Point3D>();
            foreach (CurveUV c in TrimCurves)
            {
                if (c.CtrlPts != null)
                {
                    // 3D trim curves already hold model coordinates and are copied without
                    // evaluation.
                    if (c.CurveType == EnumUVCurveType.Is3D)
                    {
                        foreach (Point3DS pnt in c.CtrlPts)
                        {
                            // A new Point3D is built from the three coordinates.
                            cp.Add(new Point3D(pnt.X, pnt.Y, pnt.Z));
                        }
                    }
                    else
                    {
                        foreach (Point3DS pnt in c.CtrlPts)
                        {
                            // Evaluated on the raw surface, so PostTransform is not applied here,
                            // unlike GetPoint3D.
                            Point3D pt = NurbsSurface.GetPoint(pnt.X, pnt.Y);
                            //fix extreme values
                            double x = pt.X;
                            double y = pt.Y;
                            double z = pt.Z;

                            // X is limited to [-200, 600], Y and Z to [-100, 100]; example: an
                            // evaluated (700, -150, 5) is stored as (600, -100, 5).
                            if (pt.X > 600)
                                x = 600;
                            else if (pt.X < -200)
                                x = -200;

                            if (pt.Y > 100)
                                y = 100;
                            else if (pt.Y < -100)
                                y = -100;

                            if (pt.Z > 100)
                                z = 100;
                            else if (pt.Z < -100)
                                z = -100;

                            // The limited point is stored, never the raw evaluation.
                            cp.Add(new Point3D(x, y, z));
                        }
                    }
                }
            }
            return cp;
        }

        // If a spline curve is defined according to the borders of the parameter space, this function will return TRUE.
        // Why? Because this is a requirement for being able to tessellate a trimmed surface correctly.
        public bool IsCurveOnBorder(CurveUV curve3D)
        {
            // Only curves stored as 3D points can be compared with the control grid, so UV curves
            // always give false.
            if (curve3D.CurveType != EnumUVCurveType.Is3D)
                return false;

            // rows and cols are the grid size taken from the first index and from row 0.
            int rows = ControlPoints.Length;
            int cols = ControlPoints[0].Length;
            // A grid with fewer than two rows, or a CountV below two, gives false before any
            // comparison.
            if (rows < 2 || CountV < 2)
                return false;

            // A curve with CountU control points can only lie on a column edge: the test checks
            // that every point of the first column, then of the last column, has some curve
            // control point within Tolerance.Snap on each coordinate. Matching is by set, so the
            // order and direction of the curve's points do not matter.
            if (curve3D.CtrlPts.Count == CountU)
            {
                // Stays true only while every grid point of the column finds a match.
                bool bOnBoundary = true;
                for (int i = 0; i < rows; i++)
                {
                    bool bFoundMatch = false;
                    // Column 0 of each row, the grid edge where the second index is zero.
                    Point3DS pt = ControlPoints[i][0];
                    foreach (Point3DS ctrlPt in curve3D.CtrlPts)
                    {
                        // Each coordinate is compared on its own, so the test is a box of
                        // half-width Snap around the grid point, not a sphere; after the first
                        // match the remaining comparisons are short-circuited by !bFoundMatch.
                        if (!bFoundMatch && Math.Abs(pt.X - ctrlPt.X) < Tolerance.Snap &&
                            Math.Abs(pt.Y - ctrlPt.Y) < Tolerance.Snap &&
                            Math.Abs(pt.Z - ctrlPt.Z) < Tolerance.Snap)
                        {
                            bFoundMatch = true;
                        }
                    }

                    // One unmatched grid point rules out this edge, so the loop stops early.
                    if (!bFoundMatch)
                    {
                        bOnBoundary = false;
                        break;
                    }
                }

                // All first-column grid points matched, so the curve runs along that edge.
                if (bOnBoundary)
                    return true; //curve starts from V=0

                // Reset and try the opposite edge, the last column.
                bOnBoundary = true;
                for (int i = 0; i < rows; i++)
                {
                    bool bFoundMatch = false;
                    // Last column of each row.
                    Point3DS pt = ControlPoints[i][cols - 1];
                    foreach (Point3DS ctrlPt in curve3D.CtrlPts)
                    {
                        if (!bFoundMatch && Math.Abs(pt.X - ctrlPt.X) < Tolerance.Snap &&
                            Math.Abs(pt.Y - ctrlPt.Y) < Tolerance.Snap &&
                            Math.Abs(pt.Z - ctrlPt.Z) < Tolerance.Snap)
                        {
                            bFoundMatch = true;
                        }
                    }

                    if (!bFoundMatch)
                    {
                        bOnBoundary = false;
                        break;
                    }
                }

                // All last-column grid points matched.
                if (bOnBoundary)
                    return true; //curve starts from V=1
            }

            // A curve with CountV control points is tested against the first and last rows in the
            // same way; a curve whose count equals both CountU and CountV is tried against all
            // four edges.
            if (curve3D.CtrlPts.Count == CountV)
            {
                bool bOnBoundary = true;
                // Walks the columns of a row this time.
                for (int i = 0; i < cols; i++)
                {
                    bool bFoundMatch = false;
                    // Row 0, the grid edge where the first index is zero.
                    Point3DS pt = ControlPoints[0][i];
                    foreach (Point3DS ctrlPt in curve3D.CtrlPts)
                    {
                        if (!bFoundMatch && Math.Abs(pt.X - ctrlPt.X) < Tolerance.Snap &&
                            Math.Abs(pt.Y - ctrlPt.Y) < Tolerance.Snap &&
                            Math.Abs(pt.Z - ctrlPt.Z) < Tolerance.Snap)
                        {
                            bFoundMatch = true;
                        }
                    }

                    if (!bFoundMatch)
                    {
                        bOnBoundary = false;
                        break;
                    }
                }

                // All first-row grid points matched.
                if (bOnBoundary)
                    return true; // Curve starts from U=0

                // Reset and try the last row.
                bOnBoundary = true;
                for (int i = 0; i < cols; i++)
                {
                    bool bFoundMatch = false;
                    // Last row of the grid.
                    Point3DS pt = ControlPoints[rows - 1][i];
                    foreach (Point3DS ctrlPt in curve3D.CtrlPts)
                    {
                        if (!bFoundMatch && Math.Abs(pt.X - ctrlPt.X) < Tolerance.Snap &&
                            Math.Abs(pt.Y - ctrlPt.Y) < Tolerance.Snap &&
                            Math.Abs(pt.Z - ctrlPt.Z) < Tolerance.Snap)
                        {
                            bFoundMatch = true;
                        }
                    }

                    if (!bFoundMatch)
                    {
                        bOnBoundary = false;
                        break;
                    }
                }

                // All last-row grid points matched.
                if (bOnBoundary)
                    return true; // Curve starts from U=1
            }

            // No edge matched, or the curve's point count equals neither CountU nor CountV.
            return false;
        }

        /// <summary>
        /// Decides whether extra curve points are needed between curve points i1 and i2. lineUV is
        /// always set to the straight UV segment between trim-curve control points i1 and i2, which
        /// the caller uses to place new points. It returns true when the surface normal turns more
        /// than 5 between the two ends, or when the surface point at the UV midpoint is off the
        /// straight 3D chord by more than Tolerance.Snap; a flat stretch with parallel normals
        /// gives false.
        /// </summary>
        private bool InsertInternalCurvePoints(List<CurvePoint> curvePoints, List<Point3DS> trimCurvePoints,
            int i1, int i2, out StraightLine lineUV)
        {
            // The three checks below was added for GitHub 308
            // First make an UV line between the two control points as StraightLine
            lineUV = new StraightLine() { Start = trimCurvePoints[i1], End = trimCurvePoints[i2] };

            // Then check if the line to be computed should have been a straight line,
            // compared to the surface normals.
            double angleDegree = Vector3D.AngleBetween(curvePoints[i1].SurfaceNormalOut, curvePoints[i2].SurfaceNormalIn);
            // A large normal turn is enough on its own, so the midpoint evaluation below is
            // skipped.
            if (angleDegree > 5)
                return true;

            // Then also check if both line end points are on a straight line in 3D
            StraightLine lineP3D = new StraightLine();
            // The chord joins the 3D positions of the two existing curve points.
            lineP3D.Start = curvePoints[i1].Point3D;
            // The midpoint of lineUV is then evaluated on the raw surface and tested against this
            // chord.
            lineP3D.End = curvePoints[i2].Point3D;
            // Middle point on lineUV
            Point3D pointUV = lineUV.GetPoint(0.5);
            // Middle point on lineP3D, when projected to the surface.
            Point3D pointP3D = this.NurbsSurface.GetPoint(pointUV.X, pointUV.Y);
            // Check it
            return !lineP3D.IsPointOnLine(pointP3D, Tolerance.Snap);
        }

        /// <summary>
        /// Adds curve points to curveRef.Curve wherever a segment between two trim-curve control
        /// points bends on the surface, so the 3D curve follows the trim curve. It needs at least
        /// two curve points and exactly one trim-curve control point per curve point, as the two
        /// lists are paired by index. Two passes run; the second sees the points the first
        /// inserted. The trim curve's own CtrlPts are only read, never changed.
        /// </summary>
        public void AdjustCurveShapeOnTrimCurve(CurveReference curveRef)
        {
            CurveUV trimCurve3D = curveRef.Curve.NurbsCurveUV;
            // Without the one-to-one pairing the index-based lookups below would mismatch, so the
            // method does nothing.
            if (curveRef.Curve.CurvePoints.Count < 2 || trimCurve3D.CtrlPts.Count != curveRef.Curve.CurvePoints.Count)
                return;

            // Working copy of the UV control points, so the trim curve itself is untouched and the
            // copy can grow between passes.
            List<Point3DS> tmpTrimCurveCtrlPts = new List<Point3DS>();
            tmpTrimCurveCtrlPts.AddRange(trimCurve3D.CtrlPts);

            // Number of refinement passes.
            int N = 2;
            for (int iter = 0; iter < N; iter++)
            {
                List<Point3DS> myCtrlPts = new List<Point3DS>();
                // Snapshot of the curve points for this pass, so points inserted into the live
                // curve do not shift the pairs being walked.
                List<CurvePoint> myCurvePoints = curveRef.Curve.CurvePoints.ToList();
                // myCtrlPts rebuilds the UV list in the same order as the live curve: the first
                // point, then for each pair any inserted points and the pair's end.
                myCtrlPts.Add(tmpTrimCurveCtrlPts[0]);
                for (int i = 0; i < myCurvePoints.Count - 1; i++)
                {
                    StraightLine myLineUV;
                    if (InsertInternalCurvePoints(myCurvePoints, tmpTrimCurveCtrlPts, i, i + 1, out myLineUV))
                    {
                        CurvePoint cp1 = myCurvePoints[i];
                        CurvePoint cp2 = myCurvePoints[i + 1];

                        // Looked up in the live list, so new points go right after cp1 even when
                        // earlier pairs in this pass already added points.
                        int iStart = curveRef.Curve.CurvePoints.IndexOf(cp1);
                        // How many points go between cp1 and cp2 is left to the helper.
                        int numInternalPoints = NurbsSurfaceHelper.GetNumberOfInternalPoints(cp1, cp2);

                        // When the curve has just these two points, their facing angle codes
                        // become Slave to match the inserted points.
                        if (myCurvePoints.Count == 2)
                        {
                            cp1.AngleOutCode = EnumAngleCode.Slave;
                            cp2.AngleInCode = EnumAngleCode.Slave;
                        }

                        //No need to create points incrementally on a line, instead, get them all at once and create curve points..
                        List<Point3D> internalPointList = myLineUV.GetPoints(numInternalPoints, false);
                        // j starts at 1 so the first new point lands at iStart+1 and each later
                        // one after the previous, keeping the order of internalPointList.
                        for (int j = 1; j <= internalPointList.Count; j++)
                        {
                            // Each point is a (u,v) position on the straight UV segment.
                            Point3D uvPoint = internalPointList[j - 1];
                            // Curve shape must be updated to avoid deviating from borders!
                            myCtrlPts.Add(uvPoint);

                            // Evaluated through GetPoint3D, so PostTransform applies, and given
                            // the surface normal on both sides.
                            CurvePoint curvePoint = CreateCurvePointFromUVControlPoint(uvPoint.X, uvPoint.Y,
                                EnumAngleCode.Slave, EnumAngleCode.Slave, true);

                            // Each inserted point is a new object, never one of the segment's
                            // ends.
                            Debug.Assert(cp1 != curvePoint);
                            Debug.Assert(cp2 != curvePoint);

                            // Inserted into the live curve, not into the snapshot.
                            curveRef.Curve.InsertCurvePoint(iStart + j, curvePoint);


                        }
                    }

                    // The pair's end is appended after any inserted points; example: control
                    // points p0,p1,p2 with two points a,b inserted between p0 and p1 give
                    // p0,a,b,p1,p2, five entries for five curve points.
                    myCtrlPts.Add(tmpTrimCurveCtrlPts[i + 1]);
                }

                //Copy back ctrl points to tmpTrimCurveCtrlPts for next iteration through the
                //curveRef.Curve.CurvePoints collection.
                if (iter < N - 1)
                {
                    // Replaced only when the pass added points; otherwise the second pass runs on
                    // the same list.
                    if (myCtrlPts.Count > tmpTrimCurveCtrlPts.Count)
                    {
                        tmpTrimCurveCtrlPts.Clear();
                        tmpTrimCurveCtrlPts.AddRange(myCtrlPts);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a curve point at (u,v) through GetPoint3D, so the stored position includes
        /// PostTransform. The normal comes from GetNormal with ignoreOutside set, so it is not
        /// turned toward the face's outside, and the same vector is used for both the incoming and
        /// the outgoing side. It always returns a new point.
        /// </summary>
        private CurvePoint CreateCurvePointFromUVControlPoint(double u, double v,
            EnumAngleCode angleIn, EnumAngleCode angleOut, bool computeNormal = true)
        {
            Point3D ptOnSurface = GetPoint3D(u, v);
            // A fresh Point3D built from the three coordinates.
            CurvePoint cpNew = new CurvePoint(new Point3D(ptOnSurface.X, ptOnSurface.Y, ptOnSurface.Z))
            {
                AngleInCode = angleIn,
                AngleOutCode = angleOut
            };

            // When computeNormal is false the curve point keeps its default normals.
            if (computeNormal)
            {
                // Compute the normal on the surface, no other method gives a better normal vector
                Vector3D normal = GetNormal(u, v, true);
                cpNew.SurfaceNormalIn = normal;
                cpNew.SurfaceNormalOut = normal;
            }
            return cpNew;
        }

        // This function uses a loop through all of the points to verify all of them has the same 3D location as points on trim curves.
        // Unfortunately, PointAt(u,v) has accuracy problems, so we must use higher IntersectTrim tolerance, which is set to 0.1mm.
        public void CreateCurvePointsOnTrimCurves(CurveReference curveRef, out List<Point3D> uvPointsFrom3DPoints, double tolerance, bool earlyConversion = false)
        {
            // Fills curveRef.Curve with curve points from its NurbsCurveUV. Degree-1 curves use
            // their control points directly; higher degrees are sampled by
            // NurbsToSplineCurveConverter. 3D curves are converted only when earlyConversion is
            // true, and the (u,v) found for each kept point is returned in uvPointsFrom3DPoints;
            // UV curves are converted only when earlyConversion is false. Any other pairing leaves
            // the curve unchanged and the out list null.
            uvPointsFrom3DPoints = null;
            CurveUV uvLine = curveRef.Curve.NurbsCurveUV;
            // A curve without UV data gets no points.
            if (uvLine == null)
                return;

            bool isNurbsCurveOneDegree = uvLine.Degree == 1;
            if (isNurbsCurveOneDegree)
            {
                // Non-short-circuit &, both sides are evaluated; the result is the same as with
                // &&.
                if (uvLine.CurveType == EnumUVCurveType.Is3D &
                    earlyConversion)
                {
                    // The out list is created only on this path and on the higher-degree 3D path.
                    uvPointsFrom3DPoints = new List<Point3D>();

                    foreach (Point3DS pnt3D in uvLine.CtrlPts)
                    {
                        double u, v;
                        // Each 3D control point is kept at its own position, with (u,v) from
                        // projecting it onto the patch; a null return means the point was too far
                        // from the patch.
                        CurvePoint cp = CreateCurvePointFrom3DControlPoint(pnt3D,
                            EnumAngleCode.Free, EnumAngleCode.Free, out u, out v);
                        if (cp != null)
                        {
                            // Points are appended, so they follow the control point order.
                            curveRef.Curve.AddCurvePoint(cp);
                            // The matching (u,v) with Z = 0, added only for kept points so both
                            // lists stay paired.
                            uvPointsFrom3DPoints.Add(new Point3DS(u, v, 0));
                        }
                        else
                        {
                            // A point off the patch is logged and skipped, so the curve can end up
                            // with fewer points than CtrlPts.
                            LogService.Warning(Constants.LogServiceModellingCategory,
                                "Error on " + curveRef.Surface?.Name + ": Trim curve point " + pnt3D.ToString() + " not on nurbs patch.");
                        }
                    }

                    // Try to remove 0-length curves!
                    if (curveRef.Curve.CurvePoints.Count == 2)
                    {
                        // Added this to avoid problems in BoundaryExporters (GitHub 255)
                        if (curveRef.Curve.CurvePoints[0].DistanceToSquared(curveRef.Curve.CurvePoints[1]) < Tolerance.SnapSquared)
                        {
                            // A two-point curve shorter than Tolerance.Snap is emptied; the two
                            // (u,v) entries stay in uvPointsFrom3DPoints.
                            curveRef.Curve.CurvePoints.Clear();
                        }
                    }

                    // Marking the curve as converted makes a later early call find it no longer
                    // Is3D, so it is not converted twice.
                    uvLine.CurveType = EnumUVCurveType.IsUVConverted; // Indicate conversion is done
                    return;
                }

                // A degree-1 UV curve is a polyline in UV, so each control point maps to one
                // surface point.
                if (uvLine.CurveType == EnumUVCurveType.IsUV && !earlyConversion)
                {
                    foreach (Point3DS pnt in uvLine.CtrlPts)
                    {
                        // Positions include PostTransform through GetPoint3D.
                        CurvePoint cp = CreateCurvePointFromUVControlPoint(pnt.X, pnt.Y,
                            EnumAngleCode.Free, EnumAngleCode.Free, true);
                        curveRef.Curve.AddCurvePoint(cp);
                    }

                    // Try to remove 0-length curves!
                    if (curveRef.Curve.CurvePoints.Count == 2)
                    {
                        // Added this to avoid problems in BoundaryExporters (GitHub 255)
                        if (curveRef.Curve.CurvePoints[0].DistanceToSquared(curveRef.Curve.CurvePoints[1]) < Tolerance.SnapSquared)
                        {
                            // A zero-length two-point curve is emptied.
                            curveRef.Curve.CurvePoints.Clear();
                            return;
                        }
                    }
                }
            }
            else
            {
                // Currently called twice (early conversion and non-early conversion) in more than one model.. but that's not a problem.
                if (uvLine.CurveType == EnumUVCurveType.Is3D & earlyConversion)
                {
                    // Higher degree, 3D: the converter gives sample points with a knuckle flag
                    // each.
                    List<PointAtCurveUV> allPoints = NurbsToSplineCurveConverter.GetNurbsPointsFrom3DNurbsCurve(uvLine);
                    uvPointsFrom3DPoints = new List<Point3D>();  // Convert the 3D order from the first converted 3d surface
                    for (int i = 0; i < allPoints.Count; i++)
                    {
                        PointAtCurveUV p = allPoints[i];
                        // A knuckle sample gets Knuckle on both sides, any other sample Free.
                        EnumAngleCode angle = p.IsKnuckle ? EnumAngleCode.Knuckle : EnumAngleCode.Free;

                        double u, v;
                        // u and v are filled by the projection and stored with the point when it
                        // is kept.
                        CurvePoint pnt = CreateCurvePointFrom3DControlPoint(p.Point, angle, angle, out u, out v);
                        if (pnt != null)
                        {
                            // The last kept curve point and its (u,v) are needed for the merge
                            // test below.
                            CurvePoint cp = curveRef.Curve.CurvePoints.LastOrDefault();
                            Point3D cpUV = uvPointsFrom3DPoints.LastOrDefault();

                            // Merge when the new point is within tolerance of the previous one
                            // (squared distance against tolerance squared).
                            bool mergePoints = (cp != null && pnt.DistanceToSquared(cp) < tolerance * tolerance);
                            if (mergePoints)
                            {
                                // For a merge the new point replaces the previous one only when
                                // both are Free on both sides, or when this is the last sample;
                                // example: previous Knuckle, new Free, not last, gives continue
                                // and the new point is dropped, keeping the knuckle.
                                if (cp.AngleInCode == EnumAngleCode.Free && cp.AngleOutCode == EnumAngleCode.Free
                                    && pnt.AngleInCode == EnumAngleCode.Free && pnt.AngleOutCode == EnumAngleCode.Free
                                    || i == allPoints.Count - 1)
                                {
                                    curveRef.Curve.DeleteCurvePoint(cp);
                                    // The previous (u,v) entry goes too, so curve points and uv
                                    // entries stay paired.
                                    uvPointsFrom3DPoints.Remove(cpUV);
                                    curveRef.Curve.AddCurvePoint(pnt);
                                    uvPointsFrom3DPoints.Add(new Point3D(u, v, 0));
                                }
                                else
                                {
                                    // The close point is dropped and the earlier point with its
                                    // angle codes is kept.
                                    continue; // Trying to avoid removing angles at trim curve knucles.
                                }
                            }

                            if (!mergePoints)
                            {
                                // Points not within tolerance of the previous one are always
                                // appended.
                                curveRef.Curve.AddCurvePoint(pnt);
                                uvPointsFrom3DPoints.Add(new Point3D(u, v, 0));
                            }
                        }
                        else
                        {
                            // Projection failures are logged and the sample is skipped.
                            LogService.Warning(Constants.LogServiceModellingCategory,
                                "Error on " + curveRef.Surface?.Name + ": Trim curve point " + p?.ToString() + " not on nurbs patch.");
                        }
                    }

                    // Prevents a second early call from converting again.
                    uvLine.CurveType = EnumUVCurveType.IsUVConverted; // Indicate conversion is done
                    return;
                }

                // Non-early conversion of nurbs curves back to 3D will use this segment below. Currently called in multiple models.
                //  Is2Dpoints is approximated according to the surface curvature - used for accurate evaluations.
                if (uvLine.CurveType == EnumUVCurveType.IsUV && !earlyConversion)
                {
                    // Higher degree, UV: samples come straight from the UV curve and are evaluated
                    // on the surface.
                    List<PointAtCurveUV> allPoints = NurbsToSplineCurveConverter.GetNurbsPointsFromUVNurbsCurve(uvLine);
                    for (int i = 0; i < allPoints.Count; i++)
                    {
                        PointAtCurveUV p = allPoints[i];
                        // No need to create a curve point list, we directly create all 3d curve points from this uv curve
                        EnumAngleCode angle = p.IsKnuckle ? EnumAngleCode.Knuckle : EnumAngleCode.Free;
                        // p.X and p.Y are the sample's (u,v).
                        CurvePoint pnt = CreateCurvePointFromUVControlPoint(p.X, p.Y, angle, angle, true);
                        if (pnt != null)
                        {
                            CurvePoint cp = curveRef.Curve.CurvePoints.LastOrDefault();
                            // Same merge rule as the 3D path, without a uv list to keep in step.
                            bool mergePoints = (cp != null && pnt.DistanceToSquared(cp) < tolerance * tolerance);
                            if (mergePoints)
                            {
                                if (cp.AngleInCode == EnumAngleCode.Free && cp.AngleOutCode == EnumAngleCode.Free
                                    && pnt.AngleInCode == EnumAngleCode.Free && pnt.AngleOutCode == EnumAngleCode.Free
                                    || i == allPoints.Count - 1)
                                {
                                    curveRef.Curve.DeleteCurvePoint(cp);
                                    curveRef.Curve.AddCurvePoint(pnt);
                                }
                                else
                                {
                                    continue; // Trying to avoid removing angles at trim curve knucles.
                                }
                            }

                            if (!mergePoints)
                            {
                                curveRef.Curve.AddCurvePoint(pnt);
                            }
                        }
                        else
                        {
                            // CreateCurvePointFromUVControlPoint always returns a new point, so
                            // this branch is only a debug check.
                            Debug.Assert(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Projects a 3D point onto the patch with GetUVAtPoint and, when it is close enough,
        /// builds a curve point at the input position, not at the projected one. u and v are
        /// whatever the projection returns, and they are also set when null is returned.
        /// </summary>
        private CurvePoint CreateCurvePointFrom3DControlPoint(Point3D point,
            EnumAngleCode angleIn, EnumAngleCode angleOut, out double u, out double v, bool computeNormal = true)
        {
            double d;
            Point3D onPatchPoint;
            // Because of ||, the distance d is only used when GetUVAtPoint reports failure;
            // example: failure with d = 0.015 still accepts the point, failure with d = 0.03
            // returns null.
            if (GetUVAtPoint(point, out u, out v, out d, out onPatchPoint) || d < 0.02)
            {
                CurvePoint cpNew = new CurvePoint(point)
                {
                    AngleInCode = angleIn,
                    AngleOutCode = angleOut
                };

                if (computeNormal)
                {
                    // Compute the normal on the surface, no other method gives a better normal vector
                    Vector3D normal = GetNormal(u, v, true);
                    cpNew.SurfaceNormalIn = normal;
                    cpNew.SurfaceNormalOut = normal;
                }
                return cpNew;
            }
            // Null tells callers the point is off the patch.
            return null;
        }




        /// <summary>
        /// Live list; callers can change it directly.
        /// </summary>
        public List<CurveUVLoop> Loops { get { return _loops; } }
        /// <summary>
        /// Each call adds a new loop, with no check for an existing one of the same trim type.
        /// </summary>
        public CurveUVLoop CreateLoop(EnumTrimType trimType)
        {
            CurveUVLoop loop = new CurveUVLoop()
            {
                TrimType = trimType
            };
            // Back-reference so the loop can reach this patch.
            loop.Patch = this;

            _loops.Add(loop);
            return loop;
        }

        /// <summary>
        /// Builds the surface from the stored data: each control point is paired with its weight as
        /// a homogeneous (x, y, z, w) point, the surface is built with the stored degrees and
        /// knots, and UMin..VMax are set from its parameter ranges. The column count comes from row
        /// 0 and Weights must match the grid, so CreatePatch must have filled everything first.
        /// </summary>
        protected override void Create_Core()
        {

            // Sized rows by columns, with columns taken from row 0.
            MatrixPoint4D ctrlPoints = new MatrixPoint4D(this.ControlPoints.Length, ControlPoints[0].Length);
            for (int i = 0; i < ControlPoints.Length; i++)
            {
                Point3DS[] newCtrlRow = ControlPoints[i];
                for (int j = 0; j < ControlPoints[0].Length; j++)
                {
                    Point3DS pnt = newCtrlRow[j];
                    // Weight for the same cell; a missing row or column in Weights throws here.
                    double w = Weights[i][j];
                    ctrlPoints.Add(i, j, new Point4D(pnt.X, pnt.Y, pnt.Z, w));
                }
            }

            // A new surface replaces any earlier one.
            NurbsSurface nurbsSurface = new NurbsSurface(this.DegreeU, this.DegreeV, this.KnotU, this.KnotV, ctrlPoints);
            this.NurbsSurface = nurbsSurface;

            double tMinU1, tMaxU1;
            NurbsSurface.GetParameterRangeU(out tMinU1, out tMaxU1);
            double tMinV1, tMaxV1;
            NurbsSurface.GetParameterRangeV(out tMinV1, out tMaxV1);
            // The range comes from the surface parameters, not from the trim curves;
            // GetTrimmedUVRange gives the trimmed range.
            UMin = tMinU1;
            UMax = tMaxU1;
            VMin = tMinV1;
            VMax = tMaxV1;
        }

        /// <summary>
        /// Only stores the data; nothing is built until Create_Core or CreateNurbsSurface runs, as
        /// Split does by calling Create right after. The arrays are stored by reference.
        /// </summary>
        public void CreatePatch(int nRows, int nColumns, int degreeU, int degreeV,
            double[] knotsUDir, double[] knotsVDir, Point3DS[][] ctrlPts, double[][] weights)
        {
            // CountU is the number of rows, CountV the number of columns.
            CountU = nRows;
            CountV = nColumns;
            DegreeU = degreeU;
            DegreeV = degreeV;
            KnotU = knotsUDir;
            KnotV = knotsVDir;
            Weights = weights;
            ControlPoints = ctrlPts;
        }

        /// <summary>
        /// Same as the jagged overload after turning the rectangular array into a jagged one.
        /// </summary>
        public void CreatePatch(int nRows, int nColumns, int degreeU, int degreeV,
    double[] knotsUDir, double[] knotsVDir, Point3DS[,] ctrlPts, double[][] weights)
        {

            Point3DS[][] ctrlPtsJagged = ctrlPts.ToJaggedArray();


            CreatePatch(nRows, nColumns, degreeU, degreeV, knotsUDir, knotsVDir, ctrlPtsJagged, weights);
        }



        // This function is used to verify if it's ready for operation
        public override bool IsValid()
        {
            // Only tells whether the surface has been built; the trim curves are not checked.
            return _nurbsSurface != null;
        }

        /// <summary>
        /// Box around all control points; with positive weights a NURBS surface lies inside the
        /// hull of its control points, so this box also holds the untransformed surface.
        /// </summary>
        public BoundingBox GetControlPointsBoundingBox()
        {
            BoundingBox bbox = new BoundingBox();
            // Reset is needed before growing the box with points.
            bbox.Reset();
            UpdateBoundingBoxWithControlPoints(bbox);
            return bbox;
        }

        /// <summary>
        /// Grows the caller's box without resetting it, so it can be combined with other content.
        /// </summary>
        internal void UpdateBoundingBoxWithControlPoints(BoundingBox bb)
        {
            foreach (Point3DS[] row in controlPoints)
            {
                foreach (Point3DS pt in row)
                {
                    bb.Update(pt.X, pt.Y, pt.Z);
                }
            }
        }

        /// <summary>
        /// Box of all trim-curve control points as stored, which are (u,v) for UV curves and 3D
        /// positions for Is3D curves. With no trim curves, or when any of them has null CtrlPts, it
        /// falls back to the 3D control-point box.
        /// </summary>
        private BoundingBox GetTrimmedBoundingBox()
        {
            if (TrimCurves == null || TrimCurves.Count <= 0)
            {
                return GetControlPointsBoundingBox();
            }

            // One curve without points makes the whole trimmed box unusable, so the control-point
            // box is used.
            if (TrimCurves.Any(tc => tc.CtrlPts == null))
                return GetControlPointsBoundingBox();

            BoundingBox bbox = new BoundingBox();
            bbox.Reset();
            // Control points of every curve are flattened into a single box.
            foreach (Point3DS pt in TrimCurves.SelectMany(tc => tc.CtrlPts))
            {
                bbox.Update(pt.X, pt.Y, pt.Z);
            }

            return bbox;
        }

        /// <summary>
        /// Builds the surface with weight 1.0 for every control point, so Weights is not read here.
        /// It does not set UMin..VMax; UpdateUVRange does that afterwards.
        /// </summary>
        public void CreateNurbsSurface()
        {
            int rows = ControlPoints.Length;
            int cols = ControlPoints[0].Length;
            MatrixPoint4D points = new MatrixPoint4D(rows, cols);

            for (int i = 0; i < ControlPoints.Length; i++)
            {
                for (int j = 0; j < ControlPoints[i].Length; j++)
                {
                    var point = ControlPoints[i][j];
                    // Fourth coordinate 1.0 gives a non-rational surface.
                    points[i, j].SetPoint4D(point.X, point.Y, point.Z, 1.0);
                }
            }

            _nurbsSurface = new NurbsSurface(DegreeU, DegreeV, KnotU, KnotV, points);
        }

        /// <summary>
        /// Copies the built surface's parameter ranges into UMin..VMax, the same step that ends
        /// Create_Core; _nurbsSurface must already exist.
        /// </summary>
        public void UpdateUVRange()
        {
            double tMinU1, tMaxU1;
            _nurbsSurface.GetParameterRangeU(out tMinU1, out tMaxU1);
            double tMinV1, tMaxV1;
            _nurbsSurface.GetParameterRangeV(out tMinV1, out tMaxV1);
            UMin = tMinU1;
            UMax = tMaxU1;
            VMin = tMinV1;
            VMax = tMaxV1;
        }

        /// <summary>
        /// Without trim curves the full parameter range is returned; otherwise the X and Y of the
        /// trimmed box are taken as u and v, which suits UV trim curves.
        /// </summary>
        public void GetTrimmedUVRange(out double minU, out double maxU, out double minV, out double maxV)
        {
            if (TrimCurves == null || TrimCurves.Count <= 0)
            {
                minU = UMin;
                maxU = UMax;
                minV = VMin;
                maxV = VMax;
                return;
            }

            BoundingBox boundingBox = this.GetTrimmedBoundingBox();
            minU = boundingBox.MinPoint.X;
            maxU = boundingBox.MaxPoint.X;
            minV = boundingBox.MinPoint.Y;
            maxV = boundingBox.MaxPoint.Y;
        }

        /// <summary>
        /// Inside test by crossing count: a segment runs from (u,v) to (1.2·UMax, 1.2·VMax) and its
        /// intersections with every trim curve are collected. A point within tol of any
        /// intersection is on a curve and counts as inside; otherwise an odd count means inside. No
        /// trim curves means the whole patch is kept, so true. Example: one closed boundary crossed
        /// once gives 1 and true; crossed twice gives 2 and false; no crossing gives false.
        /// </summary>
        public bool IsPointWithinTrimCurves(double u, double v, double tol, out bool isOnTrimCurves)
        {
            isOnTrimCurves = false;
            if (TrimCurves == null || TrimCurves.Count <= 0)
            {
                return true;
            }

            Point2D pointAtUV = new Point2D(u, v);

            // With UMax = VMax = 1 the segment ends at (1.2, 1.2).
            Point2D lineEnd = new Point2D(UMax * 1.2, VMax * 1.2);
            List<Point2D> intersectionPoints = new List<Point2D>();
            foreach (CurveUV trimCurve in this.TrimCurves)
            {
                List<Point2D> pointsAtUV = trimCurve.IntersectLineSegment(pointAtUV, lineEnd, Tolerance.Intersect);
                // Compared as squared distance; example: tol 0.001 accepts any intersection closer
                // than 1e-6 squared.
                if (pointsAtUV.Any(p => p.DistanceToSquared(pointAtUV) < tol * tol))
                {
                    isOnTrimCurves = true;
                    return true;
                }

                // Only new values are added, so an intersection at an end shared by two adjacent
                // curves is counted once.
                intersectionPoints.AddIfValueNotExisting(pointsAtUV);
            }

            if (intersectionPoints.Count > 0)
            {
                // If odd number of intersections, the UV-point is considered to be inside (counting input vertex as double sided)
                return intersectionPoints.Count % 2 != 0;
            }

            return false;
        }

        /// <summary>
        /// Builds a coarse preview mesh from ten surface samples on the unit square: eight around
        /// the border counterclockwise from (0,0), a repeat of (0,0) at index 8, and the centre at
        /// index 9. One contour traces the border; two more draw the lines through the centre
        /// between opposite edge midpoints. Mesh is set only when the surface and data exist; any
        /// exception is written to the console and Mesh stays as it was.
        /// </summary>
        public void CreateTriangleMeshSimplified()
        {
            MeshTriangles mesh = new MeshTriangles(this);
            try
            {
                // Needs a built surface and non-empty knot and control arrays; otherwise no mesh
                // is assigned.
                if (_nurbsSurface != null && KnotU.Length != 0 && KnotV.Length != 0 && ControlPoints.Length != 0)
                {
                    // This is the mesh's own vertex list, so the points added here belong to the
                    // mesh and all three contours share it.
                    List<Point3DS> tmpListPoints = mesh.VertexList; // Permanent list, new contours with new vertex indexes are added below
                    // Indexes 0 to 7 go round the border from (0,0) through (1,0), (1,1) and
                    // (0,1); index 8 closes the loop at (0,0) again.
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0, 0));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0.5, 0));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(1, 0));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(1, 0.5));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(1, 1));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0.5, 1));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0, 1));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0, 0.5));
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0, 0));
                    // Index 9 is the centre of the unit square.
                    tmpListPoints.Add(_nurbsSurface.GetPointAtUVGivenOnTheUnitSquare(0.5, 0.5));

                    // The border contour is a list of segment end pairs.
                    MeshContour contour1 = mesh.AddContour();
                    contour1.LineVertexList = tmpListPoints;
                    // Start of segment 0-1.
                    contour1.LineVertexIndexes.Add(0);

                    // k from 1 to 7, each added twice (end of one segment, start of the next),
                    // giving 0,1,1,2,...,7,7,8: eight segments round the border.
                    for (int k = 1; k < 8; k++)
                    {
                        contour1.LineVertexIndexes.Add(k);
                        contour1.LineVertexIndexes.Add(k);
                    }
                    // Closes the last segment at index 8.
                    contour1.LineVertexIndexes.Add(8);

                    // Segment pairs 1-9 and 9-5 join the midpoints (0.5,0) and (0.5,1) through the
                    // centre.
                    MeshContour contour2 = mesh.AddContour();
                    contour2.LineVertexList = tmpListPoints;
                    contour2.LineVertexIndexes.Add(1);
                    contour2.LineVertexIndexes.Add(9);
                    contour2.LineVertexIndexes.Add(9);
                    contour2.LineVertexIndexes.Add(5);

                    // Segment pairs 3-9 and 9-7 join the midpoints (1,0.5) and (0,0.5) through the
                    // centre.
                    MeshContour contour3 = mesh.AddContour();
                    contour3.LineVertexList = tmpListPoints;
                    contour3.LineVertexIndexes.Add(3);
                    contour3.LineVertexIndexes.Add(9);
                    contour3.LineVertexIndexes.Add(9);
                    contour3.LineVertexIndexes.Add(7);

                    // Only assigned after all contours are built.
                    Mesh = mesh;
                }
            }
            catch (Exception error)
            {
                // A failure is reported on the console and not rethrown.
                Console.WriteLine("Failed to create graphics mesh for surface! - " + error.Message);
            }
        }

        /// <summary>
        /// Returns 3D points along the first loop: each curve is sampled in UV with as many points
        /// as it has control points, each sample is mapped through GetPoint3D, and the end of the
        /// last curve is appended. Trim curves alone, without loops, give an empty list.
        /// </summary>
        public List<Point3D> GetBoundaryCurve()
        {
            List<Point3D> points = new List<Point3D>();

            // Nothing to trace.
            if (TrimCurves.Count <= 0 && Loops.Count <= 0)
            {
                return points;
            }

            if (Loops.Count > 0)
            {
                CurveUVLoop loop = Loops[0];
                foreach (CurveUV curve in loop.Loop)
                {
                    // Samples are UV points; X and Y are used as (u,v) below.
                    List<Point3D> pointList = curve.GetPointList3D(curve.CtrlPts.Count, true, false, true);
                    foreach (Point3D p in pointList)
                    {
                        points.Add(GetPoint3D(p.X, p.Y));
                    }
                }

                // The loop's closing point is appended once from the last curve's parameter range.
                CurveUV cLast = loop.Loop[loop.Loop.Count - 1];
                double tMin, tMax;
                cLast.GetSpanT(out tMin, out tMax);
                Point3D pLast = cLast.PointAt(tMax);
                // A reversed curve ends at tMin, so that end is used.
                if (cLast.Reversed)
                {
                    pLast = cLast.PointAt(tMin);
                }
                // Mapped through GetPoint3D like the other samples, so PostTransform applies.
                points.Add(GetPoint3D(pLast.X, pLast.Y));
            }

            return points;
        }

        /// <summary>
        /// Deferred LINQ query over the live list, so it reflects trim curves added or removed
        /// after the call.
        /// </summary>
        public IEnumerable<CurveUV> GetBoundaryCurves()
        {
            return TrimCurves.Where(element => element.TrimType == EnumTrimType.Boundary);
        }

        /// <summary>
        /// Same deferred filter, for the internal trim curves.
        /// </summary>
        public IEnumerable<CurveUV> GetInternalTrimCurves()
        {
            return TrimCurves.Where(element => element.TrimType == EnumTrimType.Internal);
        }

        /// <summary>
        /// Normal at (u,v) from the surface, turned by PostTransform as a direction (without
        /// translation) and normalized. Unless ignoreOutside is set, Face.GetOutsideNormal then
        /// orients it, so Face must be set.
        /// </summary>
        public Vector3D GetNormalAtUVThisDomain(double u, double v,
            bool ignoreOutside = false, Point3D? pointAtUV = null)
        {
            Vector3DS N = this._nurbsSurface.GetNormal(u, v);

            // Transform
            if (this.PostTransform != null)
                N = TransformationInfoExtensions.TransformRelativeVector(this.PostTransform, N);

            // Normalized after the transform, so a scaling transform still gives unit length.
            N.Normalize();
            if (ignoreOutside)
                return N;

            // Orientation is left to the face.
            return this.Face.GetOutsideNormal(N);
        }

        #region IEvaluateSurface
        /// <summary>
        /// Evaluates the raw surface and then applies PostTransform, so results are in model space;
        /// methods that call NurbsSurface.GetPoint directly get untransformed points.
        /// </summary>
        public override Point3D GetPoint3D(double u, double v)
        {
            Point3D pt = this._nurbsSurface.GetPoint(u, v);
            //Kind of fix here, to ensure we get the pt on the surface as computed: _nurbsSurface is built directly from the original controlpoints without applying transform...
            // PostTransform was supposed to handle the scale and all, but Rhino's nurbs and Nautical's nurbs are not the same?
            if (PostTransform != null)
                pt = TransformationInfoExtensions.TransformPoint(this.PostTransform, pt);

            return pt;

        }

        /// <summary>
        /// Uses the (u,v) path above, keeping the same transform and orientation rules.
        /// </summary>
        public override Vector3D GetNormal(double u, double v, bool ignoreOutside = false, Point3D? pointAtUV = null)
        {
            // Based on the NURBS representation
            Vector3D normal = GetNormalAtUVThisDomain(u, v, ignoreOutside, pointAtUV);
            return normal;

        }

        /// <summary>
        /// Finds (u,v) for a point on an edge with GetUVAtEdgePoint, accepting the result when it
        /// succeeds or lands within 0.01 of the patch; otherwise it uses the normal at the middle
        /// of the parameter range. The normal is then transformed like a direction and oriented by
        /// the face.
        /// </summary>
        public override Vector3D GetNormal(Point3D pointOnEdge, Edge edge, bool ignoreOutside = false)
        {
            Vector3D normal;
            double u, v, dPatch;
            // || means dPatch is used only when GetUVAtEdgePoint reports failure.
            if (GetUVAtEdgePoint(edge, pointOnEdge, out u, out v, out dPatch) ||
                dPatch < 0.01)
            {
                // Based on the NURBS representation
                normal = this._nurbsSurface.GetNormal(u, v);
            }
            else
            {
                // UMid and VMid come from the base class; this is a fallback for points that could
                // not be placed.
                normal = this._nurbsSurface.GetNormal(UMid, VMid);
            }

            // Transform
            if (PostTransform != null)
                normal = TransformationInfoExtensions.TransformRelativeVector(PostTransform, normal);

            // Face.GetOutsideNormal is applied on every path through this overload.
            return this.Face.GetOutsideNormal(normal);

        }

        // Used in multiple models
        // Instead of calculating max curvature in Plugin.STEPExport.DoExport
        // For better efficiency divide ntestUV into partial domain
        public double GetMaxCurvature(int nTestUV)
        {
            // Samples curvature on an (nTestUV+1) by (nTestUV+1) grid over the UV range, narrowed
            // to the box of the non-3D trim curves, and returns the largest value (0 when every
            // sample is zero or less). Example: nTestUV = 10 on 0..1 gives step 0.1 and u = 0,
            // 0.1, ..., 1.0.
            BoundingBox boundingBox = new BoundingBox();
            boundingBox.Reset();
            // Only UV-type trim curves count, since their boxes are in parameter space.
            bool hasUVTrimCurves = false;
            foreach (CurveUV trimCurve in TrimCurves)
            {
                if (trimCurve.CurveType != EnumUVCurveType.Is3D)
                {
                    boundingBox.Update(trimCurve.GetBoundingBox());
                    hasUVTrimCurves = true;
                }
            }

            // Starts from the full parameter range.
            double maxU = UMax;
            double minU = UMin;
            double maxV = VMax;
            double minV = VMin;

            // The box only narrows the range, never widens it; with no UV trim curves the full
            // range is kept.
            if (hasUVTrimCurves && boundingBox.MaxPoint.X < maxU) maxU = boundingBox.MaxPoint.X;
            if (hasUVTrimCurves && boundingBox.MinPoint.X > minU) minU = boundingBox.MinPoint.X;
            if (hasUVTrimCurves && boundingBox.MaxPoint.Y < maxV) maxV = boundingBox.MaxPoint.Y;
            if (hasUVTrimCurves && boundingBox.MinPoint.Y > minV) minV = boundingBox.MinPoint.Y;

            // The step divides the range into nTestUV equal parts, so the loops below run
            // nTestUV+1 times each.
            double uStep = (maxU - minU) / nTestUV;
            double vStep = (maxV - minV) / nTestUV;

            // When the surface reports a degenerated edge, the sample row or column on that edge
            // is skipped; example: with a degenerated U start, u = minU is never sampled.
            int uStart = NurbsSurface.IsDegeneratedUStart ? 1 : 0;
            int uEnd = NurbsSurface.IsDegeneratedUEnd ? nTestUV - 1 : nTestUV;
            int vStart = NurbsSurface.IsDegeneratedVStart ? 1 : 0;
            int vEnd = NurbsSurface.IsDegeneratedVEnd ? nTestUV - 1 : nTestUV;

            double curvature = 0;
            // Both limits are inclusive, so the far edge is sampled unless it is degenerated.
            for (int i = uStart; i <= uEnd; i++)
            {
                double u = minU + uStep * i;
                for (int j = vStart; j <= vEnd; j++)
                {
                    double v = minV + vStep * j;
                    // Curvature comes from the raw surface; PostTransform is not applied.
                    double currCurvature = NurbsSurface.GetCurvature(u, v);
                    if (currCurvature > curvature)
                        curvature = currCurvature;
                }
            }

            return curvature;
        }

        /// <summary>
        /// This function is supposed to return relatively accurate results, using advanced error-handling.
        /// NurbsCurve.Parameter(pt) and GetUVAtPoint() provides somewhat similar results.
        /// Why is this important? During .hull export, points on the curves are used to ensure watertightness by using the F=i/2.
        /// There are some rounding errors with GetUVAtPoint(), which makes the watertightness check impossible. This problem also manifests when using ShipX import.
        ///
        /// Issues:
        /// 1. In some situations, projecting points from 3D space to the UV-space (using this call) will provide uv-values that are not within 0..1!!
        /// 2. The GetUVAtPoint() provides (0.9984, 1.0000312...) while NurbsCurve.Parameter(pt) provides (0.0768339..., 0..)? The difference might be
        ///    because the knots running between 0..1, and they should also be 0..1?? There might be a micro difference in 100% accurate math and truncation in single-
        ///    environments. Inputs are almost the same and the results are very different. This algorithm is supposed to compute invariant ut/v values and then health-check them.
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="pt"></param>
        /// <param name="u"></param>
        /// <param name="v"></param>
        /// <param name="distanceFromPointToUVSpace">Distance in 3D space of you try to compute an uv-coordinate inside the uv-space of the patch. Values larger than tolerance indicate we could not calcualte an uv-coordinate correctly.</param>
        /// <returns></returns>
        public bool GetUVAtEdgePoint(Edge edge, Point3DS pt, out double u, out double v, out double distanceFromPointToUVSpace)
        {
            // Set before any check, so an early return still reports the largest distance.
            distanceFromPointToUVSpace = Double.MaxValue;
            // Without a face the method returns false with u = v = 0.
            if (this.Face == null)
            {
                u = 0;
                v = 0;
                return false;
            }

            // Despite the name this holds Tolerance.Snap itself; it is squared at the comparison
            // below.
            double tolSqr = Tolerance.Snap;

            // This function is called internally as GetPoint3D(); after evaluation of UV-point on the surface.
            // We will come from trimcurves (at least, as long as those are consistent with fusioned ends and created correctly.
            CurveUV? uvLine = edge.CurveReference.Edges.Count == 1 ? edge.Curve.NurbsCurveUV : null;
            // The edge's own UV trim curve is tried first, used only when its curve reference has
            // exactly one edge.
            if (uvLine != null)
            {
                // Wraps the UV curve so a 3D point can be tested against it on this patch.
                NurbsPatchCurve unitCurve = new NurbsPatchCurve();
                unitCurve.Create(this, uvLine);

                double uRanged;
                // uRanged is the parameter found on the wrapped curve; it is then used as a
                // parameter of uvLine itself.
                if (unitCurve.IsPointOnCurve(pt, out uRanged, Tolerance.Snap))
                {
                    // The UV-curve has different units..
                    var uvPoint = uvLine.PointAt(uRanged);
                    u = uvPoint.X;
                    v = uvPoint.Y;

                    // The (u,v) is checked by evaluating it again in model space through
                    // GetPoint3D.
                    Point3DS ptB = GetPoint3D(u, v);
                    double distance2 = ptB.DistanceToSquared(pt);
                    distanceFromPointToUVSpace = Math.Sqrt(distance2);

                    // Success needs the check point within Tolerance.Snap of pt; example: if Snap
                    // were 0.001, distance2 must be below 1e-6.
                    return (distance2 < tolSqr * tolSqr);
                }
            }

            Point3D pOnPatch;
            // Fallback for shared curve references, or when the point is not found on the edge's
            // curve.
            return GetUVAtPoint(pt, tolSqr, out u, out v, out distanceFromPointToUVSpace, out pOnPatch);
        }

        /// <summary>
        /// Returns the edge's UV trim curve under the same single-edge rule as GetUVAtEdgePoint;
        /// null otherwise.
        /// </summary>
        internal CurveUV GetExistingTrimCurveOnEdge(Edge edge)
        {
            if (edge.CurveReference.Edges.Count != 1)
                return null;

            return edge.Curve.NurbsCurveUV;
        }
        #endregion
        #region ICopy

        /// <summary>
        /// Builds a patch for newFace that shares this patch's surface, knots, weights and
        /// control-point arrays. A defined transInfo becomes the clone's PostTransform in place of
        /// this patch's, so the transform is applied when evaluating rather than by moving control
        /// points. Trim curves are copied one by one and reported to edgeMap; internal boundaries
        /// are matched again by curve name on the new face. The clone becomes newFace.Geometry.
        /// </summary>
        public override void CreateCopy(Face newFace, TransformationInfo transInfo, ICopyMappings edgeMap)
        {
            var clone = new SurfaceTrimmedPatch
            {
                CountU = CountU,
                CountV = CountV,
                DegreeU = DegreeU,
                DegreeV = DegreeV,
                KnotU = KnotU,
                KnotV = KnotV,
                Weights = Weights,
                ControlPoints = ControlPoints,
                Face = newFace,
                InternalBoundaries = newFace.InternalBoundaries,
                Projection2D = Projection2D?.CreateCopy(transInfo) ?? new Projection2D(),

                IsPlane = this.IsPlane,
                PostTransform = transInfo.IsNullOrUndefined() ? this.PostTransform : transInfo,

                UMin = UMin,
                UMax = UMax,
                VMin = VMin,
                VMax = VMax,
            };

            // A new list of copied curves, so trim-curve edits on the clone do not reach this
            // patch.
            clone._trimCurves = new List<CurveUV>(this._trimCurves.Count);
            foreach (CurveUV curveUV in this._trimCurves)
            {
                CurveUV newCurveUV = new CurveUV();
                newCurveUV.CopyFrom(curveUV);
                clone.TrimCurves.Add(newCurveUV);

                // edgeMap is optional; when given it links each old curve to its copy.
                edgeMap?.AddNewMapping(curveUV, newCurveUV);
            }

            // Rebuilt only when this patch has internal boundaries and the new face already has a
            // surface to search.
            if (this.InternalBoundaries != null
                && newFace.Surface != null
                && this.InternalBoundaries.Any())
            {
                clone.InternalBoundaries.Clear();

                // Matched by curve name; every curve reference on the new face with that name is
                // added, so equal names can add more than one.
                foreach (var curve in this.InternalBoundaries)
                {
                    foreach (var newCurve in newFace.Surface.CurveReferences)
                    {
                        if (newCurve.Curve.Name == curve.Curve.Name)
                        {
                            clone.InternalBoundaries.Add(newCurve);
                        }
                    }
                }
            }


            // Attaches the clone before the surface and mesh are assigned.
            newFace.Geometry = clone;
            // The same surface object is shared; the clone differs only through its PostTransform.
            clone._nurbsSurface = this._nurbsSurface;
            // A triangle mesh is shared when there is no transform and copied with the transform
            // otherwise; other mesh types are not copied.
            if (this.Mesh is MeshTriangles srcMesh)
            {
                if(transInfo.IsNullOrUndefined())
                {
                    clone.Mesh = srcMesh;
                }
                else
                {
                    clone.Mesh = srcMesh.CreateCopy(this, transInfo);
                }
            }
        }
        #endregion

        /// <summary>
        /// Compares grid size (row count and row 0 length) and then each control point pair by
        /// distance. A pair at exactly tolerance counts as different because of &gt;=; example:
        /// tolerance 0.01 and distance 0.01 returns false. Knots, weights and degrees are not
        /// compared.
        /// </summary>
        public bool HasIdenticalControlPoints(SurfaceTrimmedPatch otherPatch, double tolerance)
        {
            // Looping control points, checking control point distance.
            double tolSquared = tolerance * tolerance;

            if (this.ControlPoints.Length != otherPatch.ControlPoints.Length)
            {
                return false;
            }

            if (this.ControlPoints[0].Length != otherPatch.ControlPoints[0].Length)
            {
                return false;
            }

            for (int i = 0; i < this.ControlPoints.Length; i++)
            {
                for (int j = 0; j < this.ControlPoints[i].Length; j++)
                {
                    if (this.ControlPoints[i][j].DistanceToSquared(otherPatch.ControlPoints[i][j]) >= tolSquared)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An unbuilt patch reports not closed.
        /// </summary>
        public override bool IsClosed(EnumUVCoordinate direction)
        {
            return this.NurbsSurface?.IsClosed(direction) ?? false;
        }

        /// <summary>
        /// Cuts the surface at value in the given direction and returns one (patch, 3D curves) pair
        /// for each piece. With splitTrimCurves and a map, boundary trim curves that cross the cut
        /// are split too, and pieces and new cut lines are shared out among the patches. An empty
        /// list comes back when there is no surface, when two crossings on one curve are too close
        /// together, or when a 3D curve cannot be split in step with its UV curve.
        /// </summary>
        public List<Tuple<SurfaceTrimmedPatch, List<Curve>>> Split(EnumUVCoordinate direction,
            double value, Dictionary<CurveUV, Curve> curvesUV3DMap = null, bool splitTrimCurves = false)
        {
            if (this.NurbsSurface == null)
            {
                return new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();
            }

            // The surface is cut first; the trim-curve work below only decides which curves go to
            // which piece.
            NurbsSurface[] splitSurf = this.NurbsSurface.Split(direction, value);
            // New patches are created, as well as splitted trim curves.
            List<Tuple<double, List<CurveUV>>> splitCurveSplitMap = new List<Tuple<double, List<CurveUV>>>();
            // Trim-curve splitting needs the map from UV curves to 3D curves.
            if (splitTrimCurves && curvesUV3DMap != null && this.TrimCurves != null && this.TrimCurves.Count > 0)
            {
                // Cut originals are collected and removed from this patch only after all passes.
                List<CurveUV> trimCurvesToRemove = new List<CurveUV>();
                // Snapshot so a retry pass can be limited to curves not yet split.
                List<CurveUV> trimCurves = this.TrimCurves.ToList();

                double intersectTolerance = Tolerance.Intersect;

                // Instead of using iterations with inner functions as a lambda, we use a for-iteration with control variables.

                List<CurveUV> curvesWithTrimValuesFound = new List<CurveUV>();
                // At most three passes, at 1x, 10x and 100x Tolerance.Intersect.
                for (int i1 = 0; i1 < 3; i1++)
                {
                    // Set when a UV curve could not be split at a crossing; only then is a retry
                    // considered.
                    bool useValueAlternative = false;
                    foreach (CurveUV curveUV in trimCurves)
                    {
                        // Only boundary curves with a known 3D curve are split.
                        if (curveUV.TrimType == EnumTrimType.Boundary &&
                            curvesUV3DMap.ContainsKey(curveUV))
                        {
                            List<Point3D> intersectUV = new List<Point3D>();
                            List<double> tValues;
                            // The crossing points and their curve parameters come back in matching
                            // order and are paired by index below.
                            if (direction == EnumUVCoordinate.U)
                            {
                                intersectUV.AddRange(curveUV.IntersectU(value, intersectTolerance, out tValues));
                            }
                            else
                            {
                                intersectUV.AddRange(curveUV.IntersectV(value, intersectTolerance, out tValues));
                            }

                            //Currently tricky function intersect line segment might produce copies from vertices, which we do not want, we only must
                            //skip such patch splits for now. Could be better, but we keep it this way for now.
                            if (tValues.Count > 1)
                            {
                                // Two neighbouring parameters closer than the current tolerance
                                // end the whole split with an empty list; example: 0.3 and 0.30001
                                // with tolerance 0.0001.
                                for (int i = 1; i < tValues.Count; i++)
                                {
                                    if (Math.Abs(tValues[i] - tValues[i - 1]) < intersectTolerance)
                                    {
                                        return new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();
                                    }
                                }
                            }

                            // The map was checked above, so this finds the 3D curve.
                            Curve trimCurve3D = curvesUV3DMap.ContainsKey(curveUV) ? curvesUV3DMap[curveUV] : null;
                            // Passed by ref; after each cut it becomes the last piece, so the next
                            // parameter cuts the remainder.
                            CurveUV curveToSplit = curveUV;
                            for (int i = 0; i < tValues.Count; i++)
                            {
                                curvesWithTrimValuesFound.Add(curveToSplit);

                                var splitPointT = tValues[i];

                                // An empty result keeps the curve whole as a single piece and
                                // marks the pass for a retry.
                                List<CurveUV> newUVCurves = curveToSplit.Split(splitPointT);
                                if (newUVCurves.Count == 0)
                                {
                                    newUVCurves.Add(curveToSplit);
                                    useValueAlternative = true;
                                }


                                // Any failure to split the 3D curve in step aborts the whole
                                // split.
                                if (!SplitTrimCuve3DByUVPoint(trimCurve3D, ref curveToSplit,
                                        intersectUV[i], direction, value, curvesUV3DMap,
                                        newUVCurves, splitCurveSplitMap, curveUV, trimCurvesToRemove))
                                {
                                    return new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();
                                }
                            }

                        }
                    }

                    // Sorts the entries by split value; every entry added through
                    // SplitTrimCuve3DByUVPoint carries value itself.
                    splitCurveSplitMap.Sort((t1, t2) => t1.Item1 > t2.Item1 ? 1 : -1);
                    // From the end, each entry holding one piece is merged into an earlier
                    // one-piece entry within Snap1D, so two single pieces touching the cut become
                    // one pair; example: [a], [b], [c,d] become [a,b], [c,d].
                    for (int i = splitCurveSplitMap.Count - 1; i > 0; i--)
                    {
                        var t2 = splitCurveSplitMap[i];
                        if (t2.Item2.Count == 1)
                        {
                            for (int j = i - 1; j >= 0; j--)
                            {
                                var t1 = splitCurveSplitMap[j];
                                if (t1.Item2.Count == 1 && Math.Abs(t1.Item1 - t2.Item1) < Tolerance.Snap1D)
                                {
                                    // The later entry's piece is moved to the earlier one, which
                                    // now has two.
                                    t1.Item2.Add(t2.Item2.Last());
                                    splitCurveSplitMap.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }

                    // No UV split failed, so there is no reason to retry.
                    if (!useValueAlternative)
                    {
                        break;
                    }

                    // Every entry already has at least two pieces, so there is nothing left to
                    // pair.
                    if (!splitCurveSplitMap.Any(c => c.Item2.Count < 2))
                    {
                        break;
                    }

                    // Retry with a tolerance ten times larger, only on curves not yet split.
                    intersectTolerance *= 10;
                    trimCurves = this.TrimCurves.Where((tc) => !curvesWithTrimValuesFound.Contains(tc))
                        .ToList();
                }

                // Cut originals leave this patch; they are still read below when the remaining
                // curves are shared out.
                foreach (CurveUV remove in trimCurvesToRemove)
                {
                    this.TrimCurves.Remove(remove);
                }
            }

            //Create new faces from splitted surface
            List<Tuple<SurfaceTrimmedPatch, List<Curve>>> result =
                new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();
            // One new patch for each piece of the cut surface.
            foreach (NurbsSurface myNurbsSurface in splitSurf)
            {
                myNurbsSurface.GetNurbsParameters(out int degreeU, out int degreeV, out double[] knotsU,
                    out double[] knotsV, out Point3DS[,] controlPointsSurface2, out double[][] weights, out bool isRational);

                //Construct surface
                SurfaceTrimmedPatch surfaceTrimmedPatch = new SurfaceTrimmedPatch();
                // The degrees read back from the sub-surface are stored reduced by one.
                surfaceTrimmedPatch.CreatePatch(controlPointsSurface2.GetLength(0), controlPointsSurface2.GetLength(1),
                    degreeU - 1, degreeV - 1, knotsU, knotsV,
                    controlPointsSurface2, weights);
                // The plane flag and PostTransform are taken from this patch, so the pieces
                // evaluate in the same model space.
                surfaceTrimmedPatch.IsPlane = this.IsPlane;
                surfaceTrimmedPatch.PostTransform = this.PostTransform;
                // CreatePatch only stores data, so Create follows it here.
                surfaceTrimmedPatch.Create();

                result.Add(new Tuple<SurfaceTrimmedPatch, List<Curve>>(surfaceTrimmedPatch, new List<Curve>()));
            }

            // Without trim-curve splitting the patches come back with no trim curves and empty 3D
            // curve lists.
            if (!splitTrimCurves || curvesUV3DMap == null)
                return result;

            // Shares split pieces, cut lines and remaining trim curves among the new patches.
            MapSplitTrimCurvesIntoSplitPatches(direction, value, result,
                splitCurveSplitMap, curvesUV3DMap);
            return result;
        }

        /// <summary>
        /// Splits the 3D curve matching a UV trim curve at the crossing intPointUV and pairs its
        /// pieces with newUVCurves. The UV piece ends within 5·Tolerance.Intersect of the cut are
        /// snapped onto it exactly. Pieces and the cut value go into splitCurveSplitMap, new UV-3D
        /// pairs into curvesUV3DMap, trimCurve is queued for removal, and curveToSplit becomes the
        /// last UV piece. It returns false only when the 3D split gives a different number of
        /// pieces than the UV split.
        /// </summary>
        public bool SplitTrimCuve3DByUVPoint(Curve trimCurve3D, ref CurveUV curveToSplit,
            Point3D intPointUV,
            EnumUVCoordinate direction, double value, Dictionary<CurveUV, Curve> curvesUV3DMap,
            List<CurveUV> newUVCurves, List<Tuple<double, List<CurveUV>>> splitCurveSplitMap, CurveUV trimCurve, List<CurveUV> trimCurvesToRemove,
            double? alternativeValue = null)
        {
            // With a usable 3D curve its pieces are reused; otherwise new 3D curves are made, one
            // for each UV piece.
            if (trimCurve3D != null && trimCurve3D.CurvePoints.Count > 0)
            {
                // Convert UV point to 3D: Ensure trim curves fits the patch exactly, this is a little hard because
                // there are currently 2 different inaccurate computations involved:
                //  1. Computing the closest point on the curve with this 3D point as arguments
                //  2. Computing the 3D point from the UV-point in the surface.
                //
                // The correct solution might be to store the UVpoint in the curve point and compute it from the surface..
                Point3D curvePoint = this.NurbsSurface.GetPoint(intPointUV.X, intPointUV.Y);
                // Should use an intersect tolerance when computing the point on the curve!
                Point3D curvePointNearest = trimCurve3D.NearestPointOnCurve(curvePoint, Tolerance.Intersect);
                // Tolerance is strict here, to ensure the patch points are the same from both surfaces!

                List<Curve> newCurves = new List<Curve>();
                // && binds tighter than ||: a single UV piece with the nearest point at the 3D
                // start, or any case with it at the 3D end, counts as a cut at an end point and
                // keeps the 3D curve whole.
                if ((newUVCurves.Count == 1 && 
                       trimCurve3D.CurvePoints[0].DistanceToSquared(curvePointNearest) < Tolerance.SnapSquared)
                    || trimCurve3D.CurvePoints[trimCurve3D.CurvePoints.Count - 1].DistanceToSquared(curvePointNearest) <
                        Tolerance.SnapSquared)
                {
                    // The curve is splitted at the end point, no need to split the original curve then
                    newCurves.Add(trimCurve3D);
                }
                else
                {
                    // Otherwise the 3D curve is split at the nearest point on it.
                    newCurves = trimCurve3D.Split(new List<Point3D>() { curvePointNearest }, true, false);
                }

                // Pieces must pair one to one.
                if (newCurves.Count != newUVCurves.Count)
                {
                    return false;
                }

                List<Point3D> newUVCurvesEndPoints = new List<Point3D>();
                // Each UV piece is marked Boundary and its ends near the cut are snapped; for
                // every snapped end, the 3D point of the piece's other end is recorded so 3D
                // pieces can be matched to UV pieces by position.
                foreach (CurveUV newCurveUV in newUVCurves)
                {
                    newCurveUV.TrimType = EnumTrimType.Boundary;
                    // We must here create straight lines between the split of the trim curves..
                    if (direction == EnumUVCoordinate.U)
                    {
                        bool foundMatch = false;
                        // The first control point is near the cut in U, so its u is set exactly to
                        // value.
                        if (Math.Abs(newCurveUV.CtrlPts[0].X - value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                        {
                            newCurveUV.CtrlPts[0] = new Point3DS(value, newCurveUV.CtrlPts[0].Y, 0);
                            newUVCurvesEndPoints.Add(this.NurbsSurface.GetPoint(
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X,
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y));
                            foundMatch = true;
                        }
                        // The last control point is tested separately, so a piece with both ends
                        // near the cut records two points.
                        if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X - value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                        {
                            newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                new Point3DS(value, newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y, 0);
                            newUVCurvesEndPoints.Add(
                                this.NurbsSurface.GetPoint(newCurveUV.CtrlPts[0].X, newCurveUV.CtrlPts[0].Y));
                            foundMatch = true;
                        }
                        // alternativeValue is tried only when neither end was near value.
                        if (!foundMatch && alternativeValue.HasValue)
                        {
                            if (Math.Abs(newCurveUV.CtrlPts[0].X - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                            {
                                newCurveUV.CtrlPts[0] = new Point3DS(alternativeValue.Value, newCurveUV.CtrlPts[0].Y, 0);
                                newUVCurvesEndPoints.Add(this.NurbsSurface.GetPoint(
                                    newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X,
                                    newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y));
                                foundMatch = true;
                            }
                            if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                            {
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                    new Point3DS(alternativeValue.Value, newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y, 0);
                                newUVCurvesEndPoints.Add(
                                    this.NurbsSurface.GetPoint(newCurveUV.CtrlPts[0].X, newCurveUV.CtrlPts[0].Y));
                                foundMatch = true;
                            }
                        }
                    }
                    else
                    {
                        // Same snapping for a cut in V, working on the Y coordinate.
                        bool foundMatch = false;
                        if (Math.Abs(newCurveUV.CtrlPts[0].Y - value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                        {
                            newCurveUV.CtrlPts[0] = new Point3DS(newCurveUV.CtrlPts[0].X, value, 0);
                            newUVCurvesEndPoints.Add(this.NurbsSurface.GetPoint(
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X,
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y));
                            foundMatch = true;
                        }
                        if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y - value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                        {
                            newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                new Point3DS(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X, value, 0);
                            newUVCurvesEndPoints.Add(
                                this.NurbsSurface.GetPoint(newCurveUV.CtrlPts[0].X, newCurveUV.CtrlPts[0].Y));
                            foundMatch = true;
                        }
                        // The V branch of the alternativeValue fallback.
                        if (!foundMatch && alternativeValue.HasValue)
                        {
                            if (Math.Abs(newCurveUV.CtrlPts[0].Y - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                            {
                                newCurveUV.CtrlPts[0] = new Point3DS(newCurveUV.CtrlPts[0].X, alternativeValue.Value, 0);
                                newUVCurvesEndPoints.Add(this.NurbsSurface.GetPoint(
                                    newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X,
                                    newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y));
                            }
                            if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                            {
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                    new Point3DS(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X, alternativeValue.Value, 0);
                                newUVCurvesEndPoints.Add(
                                    this.NurbsSurface.GetPoint(newCurveUV.CtrlPts[0].X, newCurveUV.CtrlPts[0].Y));
                            }
                        }
                    }


                }

                // Two recorded far ends: each 3D piece is matched with one UV piece. Example: UV
                // pieces A (start to cut) and B (cut to end) record A's start and B's end in that
                // order; the 3D piece that starts at the cut has its last point near B's end, so
                // it gets B.
                if (newUVCurvesEndPoints.Count == 2)
                {//normal split takes place
                    //remove split surface from splitCurveSplitMap - we already have 3d curve from it

                    splitCurveSplitMap.Add(new Tuple<double, List<CurveUV>>(value, newUVCurves));
                    foreach (Curve newCurve in newCurves)
                    {
                        // A single UV piece goes with every 3D piece.
                        if (newUVCurves.Count == 1)
                        {
                            newCurve.NurbsCurveUV = newUVCurves[0];
                        }
                        else if (newCurve.CurvePoints[0].DistanceToSquared(curvePoint) <
                                 newCurve.CurvePoints[newCurve.CurvePoints.Count - 1].DistanceToSquared(curvePoint))
                        {
                            // This 3D piece starts at the cut, so its last point is compared with
                            // both recorded far ends.
                            if (newCurve.CurvePoints[newCurve.CurvePoints.Count - 1]
                                    .DistanceToSquared(newUVCurvesEndPoints[0]) <
                                newCurve.CurvePoints[newCurve.CurvePoints.Count - 1]
                                    .DistanceToSquared(newUVCurvesEndPoints[1]))
                            {
                                newCurve.NurbsCurveUV = newUVCurves[0];
                            }
                            else
                            {
                                newCurve.NurbsCurveUV = newUVCurves[1];
                            }

                        }
                        else if (newCurve.CurvePoints[0].DistanceToSquared(newUVCurvesEndPoints[0]) <
                                 newCurve.CurvePoints[0].DistanceToSquared(newUVCurvesEndPoints[1]))
                        {
                            newCurve.NurbsCurveUV = newUVCurves[0];
                        }
                        else
                        {
                            newCurve.NurbsCurveUV = newUVCurves[1];
                        }
                        // Registered only when absent, so a repeated call keeps the first pairing.
                        if (!curvesUV3DMap.ContainsKey(newCurve.NurbsCurveUV))
                        {
                            curvesUV3DMap.Add(newCurve.NurbsCurveUV, newCurve);
                        }

                       
                    }

                    // The next crossing on this curve cuts the last piece.
                    curveToSplit = newUVCurves.Last();
                    // The original curve is replaced by its pieces.
                    trimCurvesToRemove.Add(trimCurve);
                }
                else if (newUVCurvesEndPoints.Count == 1)
                {//Curve is split close onto an edge, and only one value is found - remove split surface from splitCurveSplitMap - we already have 3d curve from it

                    // Only one far end found: the first 3D piece takes the first UV piece.
                    splitCurveSplitMap.Add(new Tuple<double, List<CurveUV>>(value, newUVCurves));
                    Curve newCurve = newCurves[0];
                    newCurve.NurbsCurveUV = newUVCurves[0];
                    if (!curvesUV3DMap.ContainsKey(newCurve.NurbsCurveUV))
                    {
                        curvesUV3DMap.Add(newCurve.NurbsCurveUV, newCurve);
                    }

                    curveToSplit = newUVCurves.Last();
                    trimCurvesToRemove.Add(trimCurve);

                }
            }
            else
            {
                // No 3D curve to split: each UV piece gets snapped ends and a new 3D curve of its
                // own.
                int no = 0;
                foreach (CurveUV newCurveUV in newUVCurves)
                {
                    newCurveUV.TrimType = EnumTrimType.Boundary;
                    // We must here create straight lines between the split of the trim curves..
                    if (direction == EnumUVCoordinate.U)
                    {
                        bool foundMatch = false;
                        if (Math.Abs(newCurveUV.CtrlPts[0].X - value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                        {
                            newCurveUV.CtrlPts[0] = new Point3DS(value, newCurveUV.CtrlPts[0].Y, 0);
                            foundMatch = true;
                        }
                        if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X - value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                        {
                            newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                new Point3DS(value, newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y, 0);
                            foundMatch = true;
                        }
                        if (!foundMatch && alternativeValue.HasValue)
                        {
                            if (Math.Abs(newCurveUV.CtrlPts[0].X - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                            {
                                newCurveUV.CtrlPts[0] = new Point3DS(alternativeValue.Value, newCurveUV.CtrlPts[0].Y, 0);
                                foundMatch = true;
                            }
                            if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                            {
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                    new Point3DS(alternativeValue.Value, newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y, 0);
                                foundMatch = true;
                            }
                        }
                    }
                    else
                    {
                        bool foundMatch = false;
                        if (Math.Abs(newCurveUV.CtrlPts[0].Y - value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                        {
                            newCurveUV.CtrlPts[0] = new Point3DS(newCurveUV.CtrlPts[0].X, value, 0);
                            foundMatch = true;
                        }
                        if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y - value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                        {
                            newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                new Point3DS(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X, value, 0);
                            foundMatch = true;
                        }
                        if (!foundMatch && alternativeValue.HasValue)
                        {
                            if (Math.Abs(newCurveUV.CtrlPts[0].Y - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary
                            {
                                newCurveUV.CtrlPts[0] = new Point3DS(newCurveUV.CtrlPts[0].X, alternativeValue.Value, 0);
                                foundMatch = true;
                            }
                            if (Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y - alternativeValue.Value) < Tolerance.Intersect * 5) //Hack, should not be necessary 
                            {
                                newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1] =
                                    new Point3DS(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X, alternativeValue.Value, 0);
                            }
                        }
                    }

                    // When trimCurve3D is null the string concatenation treats it as empty, giving
                    // names like _Split0.
                    Curve newCurve = new Curve()
                    {
                        Name = trimCurve3D + "_Split" + no,
                        ProjectionPlane = EnumProjection.XYZ,
                        CurvePlane = EnumProjection.XYZ,
                        SplineType = EnumSplineType.Cubic,
                        IncludeInGraphics = true,
                        NurbsCurveUV = newCurveUV
                    };

                    // Added only when the UV piece has no 3D curve yet.
                    if (!curvesUV3DMap.ContainsKey(newCurve.NurbsCurveUV))
                    {
                        curvesUV3DMap.Add(newCurve.NurbsCurveUV, newCurve);
                    }
                    no++;
                }

                // Every piece from this branch is stored against the cut value.
                splitCurveSplitMap.Add(new Tuple<double, List<CurveUV>>(value, newUVCurves));

                curveToSplit = newUVCurves.Last();
                trimCurvesToRemove.Add(trimCurve);
            }

            // Reached on every path except a mismatch in piece counts.
            return true;
        }

        /// <summary>
        /// Hands out curves to each new patch. A patch lies on the low side when its UMid (or VMid
        /// for a V cut) is below value, though the flag is named for U. Split pieces and remaining
        /// original trim curves go to a patch when the midpoint of their bounding box along the cut
        /// direction is on the same side; a midpoint exactly at value goes to neither. The ends at
        /// the cut of the first pieces of two split entries give the ends of a straight line along
        /// the cut, added as a boundary curve with an IsoCurve 3D curve.
        /// </summary>
        private void MapSplitTrimCurvesIntoSplitPatches(EnumUVCoordinate direction, double value,
            List<Tuple<SurfaceTrimmedPatch, List<Curve>>> trimmedPatches,
            List<Tuple<double, List<CurveUV>>> splitCurveSplitMap,
            Dictionary<CurveUV, Curve> curvesUV3DMap)
        {

            foreach (Tuple<SurfaceTrimmedPatch, List<Curve>> item in trimmedPatches)
            {
                // curves3D is the list returned with this patch; 3D curves are added to it
                // alongside the trim curves.
                var (patch, curves3D) = item;

                bool patchIsOnUMin = false;
                if (direction == EnumUVCoordinate.U)
                {
                    // Example: a U cut at 0.5 with patch UMid 0.25 marks the low side.
                    if (patch.UMid < value)
                    {
                        patchIsOnUMin = true;
                    }
                }
                else
                {
                    if (patch.VMid < value)
                    {
                        patchIsOnUMin = true;
                    }
                }


                // Other-direction coordinates of the two cut-line ends; both must be known before
                // a line is made.
                double? splitPoint1OtherValue = null;
                double? splitPoint2OtherValue = null;

                foreach (Tuple<double, List<CurveUV>> splitCurve in splitCurveSplitMap)
                {
                    // Counts pieces added from this entry; only the first one supplies a cut-line
                    // end.
                    int count = 0;
                    foreach (CurveUV newCurveUV in splitCurve.Item2)
                    {
                        BoundingBox bb = newCurveUV.GetBoundingBox();

                        bool shouldAdd = false;
                        if (direction == EnumUVCoordinate.U)
                        {
                            if (patchIsOnUMin)
                            {
                                // Example: value 0.5 and a piece box from 0.3 to 0.5 give midpoint
                                // 0.4, so it goes to the low-side patch.
                                if (value > (bb.MaxPoint.X + bb.MinPoint.X) / 2)
                                {
                                    shouldAdd = true;
                                }
                            }

                            if (!patchIsOnUMin)
                            {
                                if (value < (bb.MaxPoint.X + bb.MinPoint.X) / 2)
                                {
                                    shouldAdd = true;
                                }
                            }
                        }
                        else
                        {
                            if (patchIsOnUMin)
                            {
                                if (value > (bb.MaxPoint.Y + bb.MinPoint.Y) / 2)
                                {
                                    shouldAdd = true;
                                }
                            }

                            if (!patchIsOnUMin)
                            {
                                if (value < (bb.MaxPoint.Y + bb.MinPoint.Y) / 2)
                                {
                                    shouldAdd = true;
                                }
                            }
                        }

                        if (shouldAdd)
                        {
                            patch.TrimCurves.Add(newCurveUV);
                            // The indexer throws if the piece has no 3D curve, so every piece must
                            // have been registered when it was split.
                            curves3D.Add(curvesUV3DMap[newCurveUV]);

                            count++;
                            // The first end found fills point 1; the end from a later entry fills
                            // point 2.
                            if (splitPoint1OtherValue is null)
                            {
                                if (count == 1)
                                {
                                    if (direction == EnumUVCoordinate.U)
                                    {
                                        // The end nearer the cut is taken, and its other
                                        // coordinate recorded.
                                        if (Math.Abs(newCurveUV.CtrlPts[0].X - value) <
                                            Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X - value))
                                        {
                                            splitPoint1OtherValue = newCurveUV.CtrlPts[0].Y;
                                        }
                                        else
                                        {
                                            splitPoint1OtherValue = newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y;
                                        }
                                    }
                                    else
                                    {
                                        if (Math.Abs(newCurveUV.CtrlPts[0].Y - value) <
                                            Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y - value))
                                        {
                                            splitPoint1OtherValue = newCurveUV.CtrlPts[0].X;
                                        }
                                        else
                                        {
                                            splitPoint1OtherValue = newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X;
                                        }
                                    }
                                }
                            }
                            else if (count == 1)
                            {
                                if (direction == EnumUVCoordinate.U)
                                {
                                    if (Math.Abs(newCurveUV.CtrlPts[0].X - value) <
                                        Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X - value))
                                    {
                                        splitPoint2OtherValue = newCurveUV.CtrlPts[0].Y;
                                    }
                                    else
                                    {
                                        splitPoint2OtherValue = newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y;
                                    }
                                }
                                else
                                {
                                    if (Math.Abs(newCurveUV.CtrlPts[0].Y - value) <
                                        Math.Abs(newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].Y - value))
                                    {
                                        splitPoint2OtherValue = newCurveUV.CtrlPts[0].X;
                                    }
                                    else
                                    {
                                        splitPoint2OtherValue = newCurveUV.CtrlPts[newCurveUV.CtrlPts.Count - 1].X;
                                    }
                                }
                            }
                        }
                    }

                    // Once both ends are known a straight UV line is made along the cut; example:
                    // U cut at 0.5 with ends 0.2 and 0.8 gives (0.5,0.2) to (0.5,0.8).
                    if (splitPoint1OtherValue != null && splitPoint2OtherValue != null)
                    {
                        CurveUV newLine = new CurveUV();
                        newLine.CurveType = EnumUVCurveType.IsUV;
                        newLine.TrimType = EnumTrimType.Boundary;
                        if (direction == EnumUVCoordinate.U)
                        {
                            newLine.CreateNurbsCurve(new Point3D[]{
                                new Point3D(value, splitPoint1OtherValue.Value, 0),
                                new Point3D(value, splitPoint2OtherValue.Value, 0)
                            });
                        }
                        else
                        {
                            newLine.CreateNurbsCurve(new Point3D[]{
                                new Point3D(splitPoint1OtherValue.Value, value, 0),
                                new Point3D(splitPoint2OtherValue.Value, value, 0)
                            });
                        }

                        // A line whose control points were not created is left out.
                        if (newLine.CtrlPts != null)
                        {
                            patch.TrimCurves.Add(newLine);

                            Curve newCurve = new Curve()
                            {
                                Name = "IsoCurve",
                                ProjectionPlane = EnumProjection.XYZ,
                                CurvePlane = EnumProjection.XYZ,
                                SplineType = EnumSplineType.Cubic,
                                IncludeInGraphics = true,
                                NurbsCurveUV = newLine
                            };
                            curves3D.Add(newCurve);

                            // The line is a new object, so it cannot already be a key.
                            curvesUV3DMap.Add(newLine, newCurve);
                        }

                        // Cleared so the next pair of entries can give another cut line.
                        splitPoint1OtherValue = null;
                        splitPoint2OtherValue = null;
                    }
                }


                // This patch's trim curves left after the cut originals were removed, shared out
                // by the same midpoint rule.
                foreach (CurveUV trimCurveUV in this.TrimCurves)
                {
                    BoundingBox bb = trimCurveUV.GetBoundingBox();
                    if (direction == EnumUVCoordinate.U)
                    {
                        if (patchIsOnUMin)
                        {
                            if (value > (bb.MaxPoint.X + bb.MinPoint.X) / 2)
                            {
                                patch.TrimCurves.Add(trimCurveUV);
                                if (curvesUV3DMap.ContainsKey(trimCurveUV))
                                    curves3D.Add(curvesUV3DMap[trimCurveUV]);
                                // Already placed on the low side; the high-side test is skipped.
                                continue;
                            }
                        }

                        if (!patchIsOnUMin)
                        {
                            if (value < (bb.MaxPoint.X + bb.MinPoint.X) / 2)
                            {
                                patch.TrimCurves.Add(trimCurveUV);
                                if (curvesUV3DMap.ContainsKey(trimCurveUV))
                                    curves3D.Add(curvesUV3DMap[trimCurveUV]);
                            }
                        }
                    }
                    else
                    {
                        if (patchIsOnUMin)
                        {
                            if (value > (bb.MaxPoint.Y + bb.MinPoint.Y) / 2)
                            {
                                patch.TrimCurves.Add(trimCurveUV);
                                if (curvesUV3DMap.ContainsKey(trimCurveUV))
                                    curves3D.Add(curvesUV3DMap[trimCurveUV]);
                                continue;
                            }
                        }

                        if (!patchIsOnUMin)
                        {
                            if (value < (bb.MaxPoint.Y + bb.MinPoint.Y) / 2)
                            {
                                patch.TrimCurves.Add(trimCurveUV);
                                if (curvesUV3DMap.ContainsKey(trimCurveUV))
                                    curves3D.Add(curvesUV3DMap[trimCurveUV]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the surface's curve at the given u or v value in a new CurveUV flagged Is3D, so
        /// its control points are treated as 3D positions, for example by IsCurveOnBorder.
        /// </summary>
        public CurveUV GetCurveAt(EnumUVCoordinate uv, double value)
        {
            var curve = this.NurbsSurface?.GetCurveAt(uv, value);
            var c = new CurveUV()
            {
                CurveType = EnumUVCurveType.Is3D
            };
            c.SetNurbsData(curve);
            return c;
        }

        /// <summary>
        /// Get surface discontinuous values in U or V direction
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public double[] GetDiscontinuousValues(EnumUVCoordinate direction)
        {
            // Null when the surface has not been built.
            return this.NurbsSurface?.GetDiscontinuousValues(direction);
        }
    }
}
