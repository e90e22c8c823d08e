/*
 * Represents a direction or offset in metres, stored in a CurvePoint and mirrored into Vector3D
 * and X/Y/Z by SetupVector. JsCode writes the components as a script Vector3d expression in
 * metres. Component constructors name the vector after its millimetre coordinates, while the other
 * constructors take a name that defaults to empty. FeaPlane uses JsName and JsCode to build its
 * own name and plane statement.
 */
using System;
using System.Globalization;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    public class FeaVector : IFeaItem
    {
        #region Properties
        public CurvePoint CurvePoint { get; private set; }
        public Vector3D Vector3D { get; private set; }
        public string JsName { get; private set; }
        public string JsCode
        {
            get {
                if (CurvePoint == null)
                {
                    return string.Empty;
                }

                return "Vector3d(" + this.DoubleInMToJsString(CurvePoint.X) + "," + this.DoubleInMToJsString(CurvePoint.Y) + "," + this.DoubleInMToJsString(CurvePoint.Z) + ")";
            }
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        #endregion Properties

        #region Constructor
        public FeaVector(CurvePoint curvePoint, string jsName = "")
        {
            this.CurvePoint = curvePoint;
            JsName = jsName;
            SetupVector();
        }
        public FeaVector(double X, double Y, double Z)
        {
            CurvePoint = new CurvePoint { X = X, Y = Y, Z = Z };
            SetJsName();
            SetupVector();
        }

        /// <summary>
        /// The name comes from a temporary FeaPoint. For example, (0,0,1) becomes
        /// "FeaVector_0_0_1000".
        /// </summary>
        public FeaVector(Vector3D v)
        {
            CurvePoint = new CurvePoint { X = v.X, Y = v.Y, Z = v.Z };
            SetJsName();
            SetupVector();
        }

        public FeaVector(FeaPoint startPoint, FeaPoint endPoint, string jsName = "")
        {
            // The vector runs from startPoint to endPoint, as end minus start.
            CurvePoint = new CurvePoint((Point3D)new Point3DS(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y, endPoint.Z - startPoint.Z));
            JsName = jsName;
            SetupVector();
        }

        private void SetJsName()
        {
            var point = new FeaPoint(CurvePoint);
            JsName = "FeaVector_" + point.CoordinateToNameString();
        }
        #endregion Constructor

        public string JsCodeWithVectorName
        {
            get {
                if (CurvePoint == null)
                {
                    return string.Empty;
                }
                return this.JsName + " = " + this.JsCode;
            }
        }

        private string DoubleInMToJsString(double value)
        {
            // Rounds to six decimals in metres and zeroes tiny values so no "-0" appears. For
            // example, 0.1234567 gives "0.123457 m".
            value = Math.Round(value, 6);
            if (Math.Abs(value) < 0.0000000001)
            {
                value = 0d;
            }
            return value.ToString("0.############", CultureInfo.InvariantCulture) + " m";
        }
        /// <summary>
        /// Must run after CurvePoint is assigned, because all component members are copied from it.
        /// </summary>
        private void SetupVector()
        {
            Vector3D = new Vector3D(CurvePoint.X, CurvePoint.Y, CurvePoint.Z);
            X = CurvePoint.X;
            Y = CurvePoint.Y;
            Z = CurvePoint.Z;
        }
    }
}
