/*
 * Stores a curve point's coordinates, angle codes and direction vectors in an XML-serializable
 * form, keeping the live CurvePoint out of serialization and creating it on demand. Values come in
 * through the constructor or CopyFrom and go out to Point through BuildGeometry. Because the
 * setters do not touch Point, it shows new values only after BuildGeometry runs.
 */
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    ///     Non-relational curve point.
    /// </summary>
    public class CurvePointNonRelational
    {
        private CurvePoint _point;

        /// <summary>
        /// The CurvePoint is created on first access, so callers never see a null Point.
        /// </summary>
        [XmlIgnore]       
        public CurvePoint Point => _point ??= new CurvePoint();

        public CurvePointNonRelational()
        {           
        }

        public CurvePointNonRelational(CurvePoint cp)
        {
            X = cp.X;
            Y = cp.Y;
            Z = cp.Z;
            AngleInCode = cp.AngleInCode;
            AngleOutCode = cp.AngleOutCode;
            // A direction that its code does not use is stored as a new default Vector3D instead
            // of being copied.
            DirectionIn = cp.AngleInCode.IsVectorGiven() ? (Vector3D)cp.DirectionIn : new Vector3D();
            DirectionOut = cp.AngleOutCode.IsVectorGiven() ? (Vector3D)cp.DirectionOut : new Vector3D();
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public EnumAngleCode AngleInCode { get; set; }

        public EnumAngleCode AngleOutCode { get; set; }

        public Vector3D DirectionIn { get; set; }

        public Vector3D DirectionOut { get; set; }

        public void BuildGeometry()
        {
            Point.X = X;
            Point.Y = Y;
            Point.Z = Z;
            Point.AngleInCode = AngleInCode;
            Point.AngleOutCode = AngleOutCode;
            // The same rule applies on the way out: an unused direction is replaced by a default
            // vector before it is converted to Vector3DS.
            Point.DirectionIn = (Vector3DS)(AngleInCode.IsVectorGiven() ? DirectionIn : new Vector3D());
            Point.DirectionOut = (Vector3DS)(AngleOutCode.IsVectorGiven() ? DirectionOut : new Vector3D());
        }

        public void CopyFrom(CurvePointNonRelational otherPoint, TransformationInfo transInfo)
        {
            // Reading otherPoint.Point creates that instance's CurvePoint if it had none; the new
            // CurvePoint built here replaces this point's own.
            _point = new CurvePoint(otherPoint.Point, transInfo);
            if (transInfo is null)
            {
                X = otherPoint.X;
                Y = otherPoint.Y;
                Z = otherPoint.Z;
                DirectionIn = otherPoint.DirectionIn;
                DirectionOut = otherPoint.DirectionOut;
            }
            else
            {
                // Each coordinate is transformed along its own axis, named by the matching
                // EnumIntersectPlane value.
                X = transInfo.TransformCoordinate(otherPoint.X, EnumIntersectPlane.X);
                Y = transInfo.TransformCoordinate(otherPoint.Y, EnumIntersectPlane.Y);
                Z = transInfo.TransformCoordinate(otherPoint.Z, EnumIntersectPlane.Z);

                DirectionIn = transInfo.TransformRelativeVector(otherPoint.DirectionIn);
                DirectionOut = transInfo.TransformRelativeVector(otherPoint.DirectionOut);
            }

            AngleInCode = otherPoint.AngleInCode;
            AngleOutCode = otherPoint.AngleOutCode;
        }
    }
}
