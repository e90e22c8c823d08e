/*
 * Represents a point in metres together with a script name and a script constructor expression,
 * both written in millimetres. Coordinates live in Point3D and a matching CurvePoint, and every
 * coordinate setter rebuilds both, then regenerates JsName and JsCode through SetJsNameAndCode.
 * ReDefineCoordinates snaps the point onto one, two or more FeaPlane objects and keeps its name.
 * IsSameFeaPoint and GetSnapPointFromRefPoints match points within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using static GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    public class FeaPoint: IFeaItem
    {
        #region Properties
        public CurvePoint CurvePoint { get; private set; }
        public Point3D Point3D { get; private set; }
        public string JsName { get; private set; }
        public string JsCode { get; private set; }
        public bool IsOnHullForm { get; private set; }
        public bool IsRedefined { get; set; } //reset coordinates
        public EnumFeaPointType PointType { get; set; }
        public double X { get { return this.Point3D.X; } }
        public double Y { get { return this.Point3D.Y; } }
        public double Z { get { return this.Point3D.Z; } }
        public List<FeaPlane> FeaPlanes { get; set; } = new List<FeaPlane>();
        /// <summary>
        /// ReDefineCoordinates appends every plane it uses to EigenPlanes, so repeated calls
        /// accumulate entries. FeaPlanes is read by FeaPlane.ResetByLessThan3Points to rank points
        /// by how many major planes they belong to.
        /// </summary>
        public List<FeaPlane> EigenPlanes { get; set; } = new List<FeaPlane>();
        #endregion Properties

        #region Constructors

        public FeaPoint(CurvePoint curvePoint)
        {
            CurvePoint = curvePoint;
            this.Point3D = curvePoint.Point3D;
            SetJsNameAndCode();
        }

        public FeaPoint(double X, double Y, double Z)
        {
            CurvePoint = new CurvePoint(X, Y, Z);
            this.Point3D = CurvePoint.Point3D;
            SetJsNameAndCode();
        }

        public FeaPoint() { }

        /// <summary>
        /// This constructor sets no coordinates: CurvePoint and Point3D stay unset, so Initialized
        /// returns false and JsCode stays null.
        /// </summary>
        public FeaPoint(string jsName, EnumFeaPointType pointType)
        {
            JsName = jsName;
            PointType = pointType;
        }

        public FeaPoint(Point3D pnt)
        {
            this.Point3D = pnt;
            CurvePoint = new CurvePoint(pnt);
            SetJsNameAndCode();
        }
        #endregion Constructors
        public bool Initialized()
        {
            return this.CurvePoint != null;
        }

        public string FullJsCodeInclName
        {
            get { return JsName + " = " + JsCode + ";"; }
        }
        /// <summary>
        /// A zero offset skips the addition. The copy always gets a freshly generated name.
        /// </summary>
        public FeaPoint CopyByOffset(Vector3D offset)
        {
            var point3D = this.Point3D;
            if (offset != Vector3D.Zero)
            {
                point3D = point3D + offset;
            }
            return new FeaPoint(point3D);
        }

        /// <summary>
        /// With KeepJsName, only JsCode reflects the new coordinates, so references to the old name
        /// in generated script stay valid.
        /// </summary>
        public void SetPoint3D(Point3D point, bool KeepJsName = false)
        {
            var oldName = JsName;
            this.Point3D = point;
            this.CurvePoint = new CurvePoint(point);
            SetJsNameAndCode();
            if (KeepJsName)
            {
                JsName = oldName;
            }
        }

        /// <summary>
        /// The point is rebuilt for X, Y or Z. Any other enum value leaves it unchanged but still
        /// regenerates the name, without keeping the old one.
        /// </summary>
        public void SetPoint3D(EnumCoordinate enumCoord, double value)
        {
            switch (enumCoord)
            {
                case EnumCoordinate.X:
                    Point3D = new Point3D(value, Point3D.Y, Point3D.Z);
                    break;
                case EnumCoordinate.Y:
                    Point3D = new Point3D(Point3D.X, value, Point3D.Z);
                    break;
                case EnumCoordinate.Z:
                    Point3D = new Point3D(Point3D.X, Point3D.Y, value);
                    break;
            }
            this.CurvePoint = new CurvePoint(this.Point3D);
            SetJsNameAndCode();
        }

        public void SetIsOnHullForm(bool isOnHullForm)
        {
            IsOnHullForm = isOnHullForm;
        }

        private void SetJsNameAndCode()
        {
            if (CurvePoint == null)
            {
                JsCode = string.Empty;
                JsName = string.Empty;
            }
            else
            {
                var x = DoubleInMToJsString(Point3D.X, Tolerance.FeaDefaultPointAccuracy);
                var y = DoubleInMToJsString(Point3D.Y, Tolerance.FeaDefaultPointAccuracy);
                var z = DoubleInMToJsString(Point3D.Z, Tolerance.FeaDefaultPointAccuracy);
                JsCode = "Point(" + x + "," + y + "," + z + ")";
                JsName = "Point_" + CoordinateToNameString();
            }
        }

        public void AssignNewJsName(string refName)
        {
            JsName = refName;
        }

        public void SetPointType(EnumFeaPointType newType)
        {
            PointType = newType;
        }
        /// <summary>
        /// from m to mm as string mm unit
        /// </summary>
        private string DoubleInMToJsString(double value, int accuracy)
        {
            // Converts metres to millimetres and rounds to the given number of decimals. Then the
            // format keeps at most four decimals. For example, 1.23456789 m at accuracy 3 gives
            // 1234.568 and produces "1234.568 mm".
            var mm = Math.Round(value * 1000, accuracy, MidpointRounding.AwayFromZero);
            if (Math.Abs(mm) < 0.001)
            {
                mm = 0d;
            }
            return mm.ToString("0.####", CultureInfo.InvariantCulture) + " mm";
        }

        public string CoordinateToNameString()
        {
            return DoubleInMToNameString(Point3D.X) + "_" +
                   DoubleInMToNameString(Point3D.Y) + "_" +
                   DoubleInMToNameString(Point3D.Z);
        }

        public string DoubleInMToNameString(double cood)
        {
            // Names use whole millimetres. For example, -0.0123 m becomes -12.3 and is written
            // "-12", then "_12". Values below 0.5 mm are zeroed so no "-0" appears, and the minus
            // sign is replaced so the name stays usable as an identifier.
            double mm = Math.Round(cood * 1000, 3, MidpointRounding.AwayFromZero);
            if (Math.Abs(mm) < 0.5)
            {
                mm = 0d;
            }
            return mm.ToString("0", CultureInfo.InvariantCulture).Replace("-", "_");
        }

        public string GetJsCodeWithAccuracy(int accuracy)
        {
            var x = DoubleInMToJsString(Point3D.X, accuracy);
            var y = DoubleInMToJsString(Point3D.Y, accuracy);
            var z = DoubleInMToJsString(Point3D.Z, accuracy);
            return "Point(" + x + "," + y + "," + z + ")";
        }

        /// <summary>
        /// The per-axis checks reject distant points cheaply before the exact squared-distance test
        /// against tolerance².
        /// </summary>
        public bool IsSameFeaPoint(FeaPoint theOtherPoint, double tolerance = 0.001)
        {
            if (Math.Abs(theOtherPoint.X - X) > tolerance)
            { return false; }
            if (Math.Abs(theOtherPoint.Y-Y) > tolerance)
            { return false; }
            if (Math.Abs(theOtherPoint.Z - Z) > tolerance)
            { return false; }
            return Point3DExtensions.DistanceToSquared(this.Point3D, theOtherPoint.Point3D) < (tolerance * tolerance);
        }

        public bool ReDefineCoordinates(List<FeaPlane> feaPlanes, int accuracy)
        {
            // Planes aligned with an axis (index 100) come first, then those with index 10, so the
            // helpers receive the most regular planes first.
            feaPlanes = feaPlanes.OrderByDescending(p => p.GetMajorPlaneIndex()).ToList();
            var isRedefined = false;
            Point3D point3D = new Point3D();
            if (feaPlanes.Count == 1)
            {
                point3D = FeaGeometryHelper.ProjectPointOn1Plane(this, feaPlanes[0].NhPlane);
            }
            else if (feaPlanes.Count == 2)
            {
                point3D = FeaGeometryHelper.ProjectPointOn2Planes(this, feaPlanes[0].NhPlane, feaPlanes[1].NhPlane);
            }
            else if (feaPlanes.Count > 2)
            {
                point3D = FeaGeometryHelper.GetPointFrom3Planes(this, feaPlanes.Select(x => x.NhPlane).ToList());
            }
            else
            {
                // With no planes, the point is not moved but is still flagged and reported as
                // redefined. This method returns true on every path.
                IsRedefined = true;
                isRedefined = true;
                return isRedefined;
            }

            EigenPlanes.AddRange(feaPlanes);
            // Rounding here is in metres to the given decimals, unlike the millimetre rounding
            // used for names.
            var x = Math.Round(point3D.X, accuracy);
            var y = Math.Round(point3D.Y, accuracy);
            var z = Math.Round(point3D.Z, accuracy);
            SetPoint3D(new Point3D(x, y, z), true);
            isRedefined = true;
            IsRedefined = true;
            return isRedefined;
        }

        public FeaPoint GetSnapPointFromRefPoints(List<FeaPoint> refPoints, double tol = 0.001)
        {
            // The first match in list order wins, including this point itself if it is in
            // refPoints. It returns null when nothing lies within tol.
            var thePoints = refPoints.Where(x => x.IsSameFeaPoint(this, tol));
            if (thePoints.Count() > 0)
            {
                return thePoints.First();
            }

            return null;
        }

        public double DistanceTo(FeaPoint point)
        {
            return this.CurvePoint.DistanceTo(point.CurvePoint);
        }

        public double DistanceToSquared(FeaPoint point)
        {
            return this.CurvePoint.DistanceToSquared(point.CurvePoint);
        }

        public enum EnumFeaPointType
        {
            Coordinate = 0,
            JsNameOnly = 1,
            Undefined = 2,
        }
    }
}
