/*
 * Struct carrying a transformation number and three vector components. The constructor copies X, Y
 * and Z without normalising them, and GetVector rebuilds a Vector3D from them.
 */
using GALDALOR.Commons.Geometry;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation
{
    public struct GUNIVEC
    {
        public int TRANSNO;
        public double UNIX;
        public double UNIY;
        public double UNIZ;

        public GUNIVEC(int transNo, Vector3D unitVector)
        {
            TRANSNO = transNo;
            UNIX = unitVector.X;
            UNIY = unitVector.Y;
            UNIZ = unitVector.Z;
        }

        internal Vector3D GetVector()
        {
            return new Vector3D(UNIX, UNIY, UNIZ);
        }
    }
}
