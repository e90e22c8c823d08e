/*
 * Struct holding the derived property set of a beam section: one double per property, plus GEONO.
 * The section calculators fill it through the fifteen-argument constructor. GetFields lays it out
 * as a 16-slot array, and HasWrongValues checks that array for NaN.
 * GetCenterOfGravityToShearCenterVector turns the SHCENY and SHCENZ offsets into a vector in a
 * beam's local axes.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    using System;
    using System.Linq;

    using GALDALOR.Commons.Geometry;

    public struct GBEAMG
    {
        #region Fields

        public int GEONO;

        public double AREA;

        public double IX;

        public double IY;

        public double IZ;

        public double IYZ;

        public double WXMIN;

        public double WYMIN;

        public double WZMIN;

        public double SHARY;

        public double SHARZ;

        public double SHCENY;

        public double SHCENZ;

        public double SY;

        public double SZ;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Gives all fourteen doubles the same value; GBEAMG(5, double.NaN), for example, yields a
        /// value whose HasWrongValues is true.
        /// </summary>
        public GBEAMG(int id, double defaultInit = 0.0)
            : this(id, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit, defaultInit)
        {
            GEONO = id;
        }

        public GBEAMG(
            int geono,
            double area,
            double ix,
            double iy,
            double iz,
            double iyz,
            double wxmin,
            double wymin,
            double wzmin,
            double shary,
            double sharz,
            double shceny,
            double shcenz,
            double sy,
            double sz)
        {
            this.GEONO = geono;
            this.AREA = area;
            this.IX = ix;
            this.IY = iy;
            this.IZ = iz;
            this.IYZ = iyz;
            this.WXMIN = wxmin;
            this.WYMIN = wymin;
            this.WZMIN = wzmin;
            this.SHARY = shary;
            this.SHARZ = sharz;
            this.SHCENY = shceny;
            this.SHCENZ = shcenz;
            this.SY = sy;
            this.SZ = sz;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// GEONO goes to index 0 and the fourteen doubles to indices 2 to 15 in constructor order;
        /// index 1 is never written and stays 0.
        /// </summary>
        public double[] GetFields()
        {
            double[] sesamFields = new double[16];

            sesamFields[0] = GEONO;
            sesamFields[2] = AREA;
            sesamFields[3] = IX;
            sesamFields[4] = IY;
            sesamFields[5] = IZ;
            sesamFields[6] = IYZ;
            sesamFields[7] = WXMIN;
            sesamFields[8] = WYMIN;
            sesamFields[9] = WZMIN;
            sesamFields[10] = SHARY;
            sesamFields[11] = SHARZ;
            sesamFields[12] = SHCENY;
            sesamFields[13] = SHCENZ;
            sesamFields[14] = SY;
            sesamFields[15] = SZ;

            return sesamFields;
        }
        #endregion

        /// <summary>
        /// Normalizes x and z, takes y as z cross x, and returns SHCENY along y plus SHCENZ along
        /// z. With x = (1,0,0) and z = (0,0,1), y is (0,1,0), so SHCENY 0.1 and SHCENZ 0.2 give (0,
        /// 0.1, 0.2).
        /// </summary>
        public Vector3D GetCenterOfGravityToShearCenterVector(Vector3D xVector, Vector3D zVector)
        {
            xVector.Normalize();
            zVector.Normalize();
            var yVector = Vector3D.CrossProduct(zVector, xVector);
            yVector.Normalize();

            return yVector * SHCENY + zVector * SHCENZ;
        }

        /// <summary>
        /// Only NaN counts; an infinite value, such as one from dividing a nonzero value by zero,
        /// is not reported.
        /// </summary>
        public bool HasWrongValues
        {
            get { return GetFields().Any(Double.IsNaN); }
        }
    }
}
