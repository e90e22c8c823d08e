/*
 * Wraps a plane with a script name and a script statement that define it, and refits that plane
 * from the points that lie on it. Construction goes through SetupJsNameCode, which fixes
 * PlaneNormal, BasePoint, JsName and JsCode, and through GetMajorPlaneIndex, which flags planes
 * whose normal lies along an axis. RefineCoordinates removes duplicate points, orders them with
 * ReOrderPointsBySimilarity and fits a new plane with GetFeaPlaneFromPoint3ds.
 * ResetByLessThan3Points instead moves and tilts the plane from one or two points. Both paths
 * recompute IsMajorPlane afterwards, because the normal may have changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    public class FeaPlane : IFeaItem
    {
        #region Properties
        /// <summary>
        /// Backing field for IsMajorPlane. It is true only when GetMajorPlaneIndex returns 100,
        /// meaning exactly two normal components are near zero.
        /// </summary>
        private bool _isMajorPlane;
        public bool IsRedefined { get; set; }
        public Plane NhPlane { get; set; }
        /// <summary>
        /// PlaneNormal and BasePoint are written only by SetupJsNameCode. RefineCoordinates
        /// replaces NhPlane alone, so these two keep their earlier values after a refit.
        /// </summary>
        public Vector3D PlaneNormal { get; private set; }
        public Point3D BasePoint { get; private set; }
        public string JsCode { get; set; }
        public string JsName { get; set; }
        public List<FeaPoint> FeaPoints { get; set; } = new List<FeaPoint>();
        public List<FeaFace> FeaFaces { get; set; } = new List<FeaFace>();
        #endregion Properties



        #region Constructors
        public FeaPlane() { }
        /// <summary>
        /// Without posPoint, the name and code use the plane's own Position. IsMajorPlane is
        /// computed after NhPlane is assigned, because GetMajorPlaneIndex reads NhPlane.
        /// </summary>
        public FeaPlane(Plane plane, FeaPoint posPoint = null)
        {
            NhPlane = plane;
            var position = posPoint==null ? new FeaPoint( plane.Position): posPoint;
            IsMajorPlane = GetMajorPlaneIndex() == 100;
            SetupJsNameCode(position, plane.Normal);
        }
        public FeaPlane(FeaPoint pnt, Vector3D normalV)
        {
            NhPlane = new Plane(pnt.Point3D, normalV);
            IsMajorPlane = GetMajorPlaneIndex() == 100;
            SetupJsNameCode(pnt, normalV);
        }
        /// <summary>
        /// For a point at (1,2,3) m and normal (0,0,1), JsName becomes
        /// "Plane_Point_1000_2000_3000FeaVector_0_0_1000", and JsCode assigns it a Plane3d built
        /// from the point's and the vector's script code.
        /// </summary>
        private void SetupJsNameCode(FeaPoint pnt, Vector3D normalV)
        {
            PlaneNormal = normalV;
            BasePoint = pnt.Point3D;
            var nV = new FeaVector(normalV);
            JsName = "Plane_" + pnt.JsName + nV.JsName;
            JsCode = JsName + " = Plane3d(" + pnt.JsCode + ", " + nV.JsCode + ");\n";
        }
        #endregion Constructors

        public bool RefineCoordinates(List<FeaPoint> points)
        {
            var redefined = false;
            // Points closer than Tolerance.Snap count as one, so two objects at the same
            // coordinates keep only the first.
            var uniPoints = new List<Point3D>();
            foreach (var pnt in points.Select(x => x.Point3D))
            {
                if (!uniPoints.Any(u => u.DistanceTo(pnt) < Tolerance.Snap)) uniPoints.Add(pnt);
            }
            // At least three distinct points are needed to fix a plane. With fewer, NhPlane is
            // left unchanged and false is returned, but IsMajorPlane is still recomputed below.
            if (uniPoints.Count > 2)
            {
                // After reordering, points that share two coordinates come first. The first two
                // points, which become the base pair in GetFeaPlaneFromPoint3ds, therefore tend to
                // lie on a line parallel to an axis.
                uniPoints = ReOrderPointsBySimilarity(uniPoints);
                Plane mPlane;
                if (GetFeaPlaneFromPoint3ds(uniPoints, out mPlane))
                {
                    NhPlane = mPlane;
                    redefined = true;
                    IsRedefined = true;
                }
            }

            IsMajorPlane = GetMajorPlaneIndex() == 100;
            return redefined;
        }

        /// <summary>
        /// Keeps points 0 and 1 fixed and scans from index 2 for the first point that is not
        /// collinear with them. The plane passes through point 0. It returns false, with a default
        /// plane, when there are fewer than three points or when all points are collinear.
        /// </summary>
        public static bool GetFeaPlaneFromPoint3ds(List<Point3D> point3ds, out Plane plane)
        {
            plane = new Plane();
            if (point3ds.Count < 3)
            {
                return false;
            }

            var point0 = point3ds[0];
            var point1 = point3ds[1];
            var length01 = point0.DistanceTo(point1);
            for (var i = 2; i < point3ds.Count; i++)
            {
                var total = new List<double>() {length01};
                total.Add(point3ds[0].DistanceTo(point3ds[i]));
                total.Add(point3ds[1].DistanceTo(point3ds[i]));
                total = total.OrderBy(x => x).ToList();
                // If the two shorter pairwise distances add up to the longest, the triangle is
                // flat. For (0,0,0), (1,0,0), (2,0,0) the sorted distances are 1, 1, 2 and 1+1-2 =
                // 0, so that point is skipped.
                if (Math.Abs(total[0] + total[1] - total[2]) < Tolerance.Snap)
                {
                    continue;
                }

                var point2 = point3ds[i];
                var vector10 = point2 - point0;
                var vector12 = point2 - point1;
                // For (0,0,0), (1,0,0), (0,1,0), the vectors are (0,1,0) and (-1,1,0), whose cross
                // product is (0,0,1). The order of points 0 and 1 decides the sign of the normal.
                var normal = Vector3D.CrossProduct(vector10, vector12).Normalized();
                plane = new Plane(point3ds[0], normal);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the four plane-equation coefficients directly, within tolerance. It matches
        /// when all four agree, or when all four are negated, which is the same plane with its
        /// normal flipped.
        /// </summary>
        public bool IsSameOrReversed(FeaPlane theOterPlane, double tolerance = 0.001)
        {
            var isSame = Math.Abs(NhPlane.A - theOterPlane.NhPlane.A) < tolerance &&
                         Math.Abs(NhPlane.B - theOterPlane.NhPlane.B) < tolerance &&
                         Math.Abs(NhPlane.C - theOterPlane.NhPlane.C) < tolerance &&
                         Math.Abs(NhPlane.D - theOterPlane.NhPlane.D) < tolerance;
            var isReversed = Math.Abs(NhPlane.A + theOterPlane.NhPlane.A) < tolerance &&
                             Math.Abs(NhPlane.B + theOterPlane.NhPlane.B) < tolerance &&
                             Math.Abs(NhPlane.C + theOterPlane.NhPlane.C) < tolerance &&
                             Math.Abs(NhPlane.D + theOterPlane.NhPlane.D) < tolerance;
            return isSame | isReversed;
        }

        /// <summary>
        /// Counts normal components whose absolute value is below 1e-5. For example, (0,0,1) has
        /// two and gives 100, (0.7,0,0.7) has one and gives 10, and a general direction gives 0.
        /// ReDefineCoordinates sorts by this value.
        /// </summary>
        public int GetMajorPlaneIndex()
        {
            var count = new List<double>() {NhPlane.Normal.X, NhPlane.Normal.Y, NhPlane.Normal.Z}.Where(x => Math.Abs(x) < 0.00001).Count();
            switch (count)
            {
                case 1:
                    return 10;
                case 2:
                    return 100;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Groups the points by the string concatenation of each coordinate pair and picks the pair
        /// with the largest group. Ties prefer xy, then xz, then yz. All points are returned,
        /// largest groups first; a list with no points would make Max throw.
        /// </summary>
        internal List<Point3D> ReOrderPointsBySimilarity(List<Point3D> points)
        {
            var newPointList = new List<Point3D>();
            var xyGroup = points.GroupBy(x => x.X.ToString() + x.Y.ToString());
            var xzGroup = points.GroupBy(x => x.X.ToString() + x.Z.ToString());
            var yzGroup = points.GroupBy(x => x.Y.ToString() + x.Z.ToString());
            var xyMax = xyGroup.Max(x => x.Count());
            var xzMax = xzGroup.Max(x => x.Count());
            var yzMax = yzGroup.Max(x => x.Count());
            var majorPlaneMax = new List<int>() {xyMax, xzMax, yzMax}.OrderByDescending(x => x).First();
            if (xyMax == majorPlaneMax)
            {
                var xyGroupS = xyGroup.OrderByDescending(x => x.Count());
                newPointList.AddRange(xyGroupS.SelectMany(x => x));
            }
            else if (xzMax == majorPlaneMax)
            {
                var xzGroupS = xzGroup.OrderByDescending(x => x.Count());
                newPointList.AddRange(xzGroupS.SelectMany(x => x));
            }
            else
            {
                var xzGroupS = yzGroup.OrderByDescending(x => x.Count());
                newPointList.AddRange(xzGroupS.SelectMany(x => x));
            }

            return newPointList;
        }

        public bool IsMajorPlane
        {
            get { return _isMajorPlane; }
            private set { _isMajorPlane = value; }
        }

        /// <summary>
        /// With points present, the plane is moved to the point that belongs to the most major
        /// planes, keeping its normal. With two or more points, it is then tilted to pass through
        /// the second point too. IsRedefined is set even when the list is empty.
        /// </summary>
        public void ResetByLessThan3Points(List<FeaPoint> points)
        {
            if (points.Count > 0)
            {
                // Sorting on a copy leaves the caller's list order untouched.
                points = points.OrderByDescending(x => x.FeaPlanes.Where(p => p.IsMajorPlane).Count()).ToList();
                var normalV = NhPlane.Normal;
                var point0 = points[0];
                NhPlane = new Plane(point0.Point3D, normalV);
                SetupJsNameCode(point0, normalV);
            }

            if (points.Count > 1) //reset the short normal vector to long way
            {
                var point0 = points[0];
                var point1 = points[1];
                var pointPrj = FeaGeometryHelper.ProjectPointOn1Plane(point1, NhPlane);
                var retryArrow = point1.Point3D - point0.Point3D;
                //////////////////////////////////////////
                // NOTE: approximation on 0.000001 m
                //////////////////////////////////////////
                if (pointPrj.DistanceTo(point1.Point3D) > 0.000001)
                {
                    var vector21 = pointPrj - point1.Point3D;
                    var normalV = Vector3D.CrossProduct(Vector3D.CrossProduct(retryArrow, vector21), retryArrow);
                    NhPlane = new Plane(point0.Point3D, normalV);
                    SetupJsNameCode(point0, normalV);
                }
            }

            IsMajorPlane = GetMajorPlaneIndex() == 100;
            IsRedefined = true;
        }
    }
}
