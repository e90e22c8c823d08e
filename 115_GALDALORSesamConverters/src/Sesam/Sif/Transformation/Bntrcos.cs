/*
 * Nine direction cosines and a transformation number; GetLocalUnitVectorInGlobalCoordinates
 * returns the rows of this matrix as three vectors.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Transformation
{
    public struct Bntrcos
    {
        public double C11;
        public double C12;
        public double C13;
        public double C21;
        public double C22;
        public double C23;
        public double C31;
        public double C32;
        public double C33;
        public int TRANSNO;

        /// <summary>
        /// Row one (C11 to C13) becomes x, row two becomes y and row three becomes z; the values
        /// are not normalised here.
        /// </summary>
        public void GetLocalUnitVectorInGlobalCoordinates (out Vector3D x, out Vector3D y, out Vector3D z)
        {
            x = new Vector3D(C11,C12,C13);
            y = new Vector3D(C21,C22,C23);
            z = new Vector3D(C31,C32,C33);

        }
    }
}
