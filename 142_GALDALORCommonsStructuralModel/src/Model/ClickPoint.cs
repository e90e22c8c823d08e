/*
 * Holds a clicked 3D location as three length parameters, built empty, from raw doubles or from a
 * Point3D. It converts back to a Point3D in meters, or returns one of its coordinates chosen by a
 * distance reference.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class ClickPoint
    {
        public ClickPoint()
        {
            X = new LengthParameter();
            Y = new LengthParameter();
            Z = new LengthParameter();
        }

        public ClickPoint(double x, double y, double z)
        {
            X = new LengthParameter(x);
            Y = new LengthParameter(y);
            Z = new LengthParameter(z);
        }

        public ClickPoint(Point3D point)
        {
            X = new LengthParameter(point.X);
            Y = new LengthParameter(point.Y);
            Z = new LengthParameter(point.Z);
        }

        public LengthParameter X { get; set; }

        public LengthParameter Y { get; set; }

        public LengthParameter Z { get; set; }

        public Point3D GetPoint()
        {
            // Each axis is read through ValueInMeter, so the returned point is in meters.
            return new Point3D(X.ValueInMeter, Y.ValueInMeter, Z.ValueInMeter);
        }

        /// <summary>
        /// Only GLOBALY and GLOBALZ map to a coordinate (Y and Z respectively), and X is never
        /// returned. Any other reference gives UNDEFINED with a new default LengthParameter, so
        /// callers should check distRef before using distVal.
        /// </summary>
        public void GetDistValueAndDistRef(ClickData clickData, out EnumDistRef distRef, out LengthParameter distVal)
        {
            if (clickData.DistRef == EnumDistRef.GLOBALY)
            {
                distRef = EnumDistRef.GLOBALY;
                distVal = this.Y;
            }
            else if (clickData.DistRef == EnumDistRef.GLOBALZ)
            {
                distRef = EnumDistRef.GLOBALZ;
                distVal = this.Z;
            }
            else
            {
                distRef = EnumDistRef.UNDEFINED;
                distVal = new LengthParameter();
            }
        }
    }
}
