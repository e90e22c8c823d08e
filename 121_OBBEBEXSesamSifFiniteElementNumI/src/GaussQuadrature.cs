using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Use named Gauss integration rules.
    /// </summary>
    public static class GaussQuadrature
    {
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature in 01 interval.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature based on 01 interval.</returns>
        public static List<KeyValuePair<double, double>> Gauss01Point()
        {
            // The single pair stores weight 2.0 at x = 0.0; Gauss1D without limits then returns
            // 2 * f(0.0).
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
                new KeyValuePair<double, double>(2.0, 0.0)
            };
            return l;
        }
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature with 2 points.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature base on 2 points.</returns>
        public static List<KeyValuePair<double, double>> Gauss02Point()
        {
            // Each pair holds the weight as Key and the abscissa on [-1, 1] as Value; the
            // integrators read them in that order, so the two must not be swapped.
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
                new KeyValuePair<double, double>(1.0, -0.5773502691896257),
                new KeyValuePair<double, double>(1.0, 0.5773502691896257)
            };
            return l;
        }
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature with 3 points.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature base on 3 points.</returns>
        public static List<KeyValuePair<double, double>> Gauss03Point()
        {
            // The weights sum to 2.0, so a mapped integral of a constant c over [a, b] gives c * 2
            // * (b - a) / 2 = c * (b - a).
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
                 new KeyValuePair<double, double>(0.5555555555555556, -0.7745966692414834),
                 new KeyValuePair<double, double>(0.8888888888888888, -0.0000000000000000),
                 new KeyValuePair<double, double>(0.5555555555555556, +0.7745966692414834),
            };
            return l;
        }
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature with 4 points.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature base on 4 points.</returns>
        public static List<KeyValuePair<double, double>> Gauss04Point()
        {
            // Points are listed from negative to positive, the reverse of the order in Gauss.Get;
            // because sums over the list do not depend on order, results are the same.
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
                new KeyValuePair<double, double>(0.3478548451374538, -0.8611363115940526), // 2.2 Gauss-Legendre with J=N=4 
                new KeyValuePair<double, double>(0.6521451548625461, -0.3399810435848563),
                new KeyValuePair<double, double>(0.6521451548625461, +0.3399810435848563),
                new KeyValuePair<double, double>(0.3478548451374538, +0.8611363115940526),
            };
            return l;
        }
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature with 5 points.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature base on 5 points.</returns>
        public static List<KeyValuePair<double, double>> Gauss05Point()
        {
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
                new KeyValuePair<double, double>(0.2369268850561891, -0.9061798459386640), // 1.8 Gauss-Legendre with J=N=5 
                new KeyValuePair<double, double>(0.4786286704993665, -0.5384693101056831),
                new KeyValuePair<double, double>(0.5688888888888889, -0.0000000000000000),
                new KeyValuePair<double, double>(0.4786286704993665, +0.5384693101056831),
                new KeyValuePair<double, double>(0.2369268850561891, +0.9061798459386640),
            };
            return l;
        }
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature with 6 points.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature base on 6 points.</returns>
        public static List<KeyValuePair<double, double>> Gauss06Point()
        {
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
                new KeyValuePair<double, double>(0.1713244923791704, -0.932469514203152), // 1.6 Gauss-Legendre with J=N=6 
                new KeyValuePair<double, double>(0.3607615730481386, -0.6612093864662645),
                new KeyValuePair<double, double>(0.467913934572691, -0.2386191860831969),
                new KeyValuePair<double, double>(0.467913934572691, +0.2386191860831969),
                new KeyValuePair<double, double>(0.3607615730481386, +0.6612093864662645),
                new KeyValuePair<double, double>(0.1713244923791704, +0.932469514203152),
            };
            return l;
        }
        /// <summary>
        /// Return a list of (wX_i, x_i) for a Gauss quadrature with 32 points.
        /// </summary>
        /// <returns>List of (wX_i, x_i) for Gauss quadrature base on 32 points.</returns>
        public static List<KeyValuePair<double, double>> Gauss32Point()
        {
            // In this table the entries at x = -0.3319 and x = -0.4214 are out of ascending order,
            // and their weights go with them. The sum does not depend on order, but any code that
            // assumes the points are sorted would misread this list.
            List<KeyValuePair<double, double>> l = new List<KeyValuePair<double, double>>() {
new KeyValuePair<double, double>(0.0070186100094701, -0.9972638618494816),
new KeyValuePair<double, double>(0.0162743947309057, -0.9856115115452684),
new KeyValuePair<double, double>(0.0253920653092621, -0.9647622555875064),
new KeyValuePair<double, double>(0.0342738629130214, -0.9349060759377397),
new KeyValuePair<double, double>(0.0428358980222267, -0.8963211557660521),
new KeyValuePair<double, double>(0.0509980592623762, -0.84936761373257  ),
new KeyValuePair<double, double>(0.0586840934785355, -0.7944837959679424),
new KeyValuePair<double, double>(0.0658222227763618, -0.7321821187402897),
new KeyValuePair<double, double>(0.0723457941088485, -0.6630442669302152),
new KeyValuePair<double, double>(0.0781938957870703, -0.5877157572407623),
new KeyValuePair<double, double>(0.0833119242269467, -0.5068999089322294),
new KeyValuePair<double, double>(0.0911738786957639, -0.3318686022821277),
new KeyValuePair<double, double>(0.0876520930044038, -0.4213512761306353),
new KeyValuePair<double, double>(0.0938443990808046, -0.2392873622521371),
new KeyValuePair<double, double>(0.0956387200792749, -0.1444719615827965),
new KeyValuePair<double, double>(0.0965400885147278, -0.0483076656877383),
new KeyValuePair<double, double>(0.0965400885147278, +0.0483076656877383),
new KeyValuePair<double, double>(0.0956387200792749, +0.1444719615827965),
new KeyValuePair<double, double>(0.0938443990808046, +0.2392873622521371),
new KeyValuePair<double, double>(0.0911738786957639, +0.3318686022821277),
new KeyValuePair<double, double>(0.0876520930044038, +0.4213512761306353),
new KeyValuePair<double, double>(0.0833119242269467, +0.5068999089322294),
new KeyValuePair<double, double>(0.0781938957870703, +0.5877157572407623),
new KeyValuePair<double, double>(0.0723457941088485, +0.6630442669302152),
new KeyValuePair<double, double>(0.0658222227763618, +0.7321821187402897),
new KeyValuePair<double, double>(0.0586840934785355, +0.7944837959679424),
new KeyValuePair<double, double>(0.0509980592623762, +0.84936761373257  ),
new KeyValuePair<double, double>(0.0428358980222267, +0.8963211557660521),
new KeyValuePair<double, double>(0.0342738629130214, +0.9349060759377397),
new KeyValuePair<double, double>(0.0253920653092621, +0.9647622555875064),
new KeyValuePair<double, double>(0.0162743947309057, +0.9856115115452684),
new KeyValuePair<double, double>(0.0070186100094701, +0.9972638618494816),
            };
            // The list is rebuilt on every call; callers may change the returned list without
            // affecting later calls.
            return l;
        }
    }
}
