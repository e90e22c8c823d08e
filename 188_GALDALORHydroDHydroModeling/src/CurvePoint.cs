/*
 * Holds a point as three Length coordinates and converts it to and from the geometry library's
 * Point3D and Position3D types. ToPoint3D drops units by reading each Length's Value, while
 * FromPoint3D treats incoming raw numbers as metres.
 */
using GALDALOR.Commons.ModelCore;
using PropertyTools.DataAnnotations;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using GALDALOR.HydroD.HydroModeling;


namespace GALDALOR.HydroD.HydroModeling
{
    public class CurvePoint : RelationalObject
    {
        QuantityTypes.Length x;
        [Browsable(false)]
        [Scriptable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public Length X
        {
            get { return x; }
            set { SetValue(ref x, value); }
        }

        private Length y;
        [Browsable(false)]
        [Scriptable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public Length Y
        {
            get { return y; }
            set { SetValue(ref y, value); }
        }

        private Length z;
        [Browsable(false)]
        [Scriptable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public Length Z
        {
            get { return z; }
            set { SetValue(ref z, value); }
        }

        /// <summary>
        /// Reads the backing fields directly, so the returned Point3D carries no unit information.
        /// </summary>
        public Point3D ToPoint3D()
        {
            return new Point3D(x.Value, y.Value, z.Value);
        }

        public static CurvePoint FromPosition3D(Position3D position)
        {
            return new CurvePoint
            {
                X = position.X,
                Y = position.Y,
                Z = position.Z
            };
        }

        /// <summary>
        /// Each raw double is read as metres, so a point (1, 2, 3) becomes X = 1 m, Y = 2 m and Z =
        /// 3 m.
        /// </summary>
        public static CurvePoint FromPoint3D(OBBEBEX.One.Geometry.Point3D point)
        {
            return new CurvePoint
            {
                X = point.X * Length.Metre,
                Y = point.Y * Length.Metre,
                Z = point.Z * Length.Metre
            };
        }

        /// <summary>
        /// The fields are set directly rather than through the setters, so SetValue is not called
        /// during construction. Every coordinate starts at 0 m.
        /// </summary>
        public CurvePoint()
        {
            this.x = 0 * Length.Metre;
            this.y = 0 * Length.Metre;
            this.z = 0 * Length.Metre;
        }

    }
}
