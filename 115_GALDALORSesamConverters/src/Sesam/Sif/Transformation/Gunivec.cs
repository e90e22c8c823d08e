/*
 * Transformation card holding a TRANSNO and a vector's three components; SesamModelWrapper serves
 * it through GetWebVector, keyed by TRANSNO.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Transformation
{
    /// <summary>
    /// Because this is a struct, it cannot be fetched with GetCardOrNull, which requires a class.
    /// </summary>
    public struct Gunivec
    {
        public int TRANSNO;
        public double UNIX;
        public double UNIY;
        public double UNIZ;

        public Gunivec(int transNo, Vector3D unitVector)
        {
            TRANSNO = transNo;
            this.UNIX = unitVector.X;
            this.UNIY = unitVector.Y;
            this.UNIZ = unitVector.Z;
        }

        /// <summary>
        /// Rebuilds the vector from the stored components on each call.
        /// </summary>
        internal Vector3D GetVector()
        {
            return new Vector3D(UNIX, UNIY, UNIZ);
        }
    }
}
