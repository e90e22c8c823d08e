using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Class for representing a plane
    /// </summary>
    public class Plane
    {
        #region Private fields
        double _a;
        double _b;
        double _c;
        double _d;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Plane"/> class.
        /// </summary>
        /// <param name="A">The A.</param>
        /// <param name="B">The B.</param>
        /// <param name="C">The C.</param>
        public Plane(Vector A, Vector B, Vector C)
        {
            // (a, b, c) is the cross product (B−A)×(C−A), not made unit, and d puts A on the
            // plane.
            this._a = ((B.y - A.y) * (C.z - A.z)) - ((C.y - A.y) * (B.z - A.z));
            this._b = ((B.z - A.z) * (C.x - A.x)) - ((C.z - A.z) * (B.x - A.x));
            this._c = ((B.x - A.x) * (C.y - A.y)) - ((C.x - A.x) * (B.y - A.y));
            this._d = -(((this._a * A.x) + (this._b * A.y)) + (this._c * A.z));
        }
         /// <summary>
        /// Initializes a new instance of the <see cref="Plane"/> class.
        /// </summary>
        /// <param name="a">Ax+By+Cz+d=0. This is the A</param>
        /// <param name="b">Ax+By+Cz+d=0. This is the B</param>
        /// <param name="c">Ax+By+Cz+d=0. This is the C</param>
        /// <param name="d">Ax+By+Cz+d=0. This is the d</param>
        public Plane(double a, double b, double c, double d)
        {
            this._a = a;
            this._b = b;
            this._c = c;
            this._d = d;
        }

        #endregion

        #region Methods
         /// <summary>
        /// Calculate z with given x, y
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public double CalculateZ(double x, double y)
        {
            // When c is zero the plane is vertical and z cannot be found, so d is returned in its
            // place.
            double z = this._d;
            if (this._c != 0)
            {
                z = ((((-1.0 * this._a)) * x) - ((this._b * y)) - (this._d)) / (this._c);
            }
            return z;
        }
        #endregion
    }
}
