using System;
using System.Globalization;

namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Supplies fixed Gauss-Legendre abscissas and weights on the interval [-1, 1]; each call
    /// builds new arrays, so callers may change them freely.
    /// </summary>
    public class Gauss
    {
        /// <summary>
        /// Returns Gauss integration points and weights for selected integration rule.
        /// </summary>
        /// <param name="intRule">Number of integration points.</param>
        /// <returns>Gauss data with selected integration points and weights;</returns>
        public GaussData Get(int intRule)
        {
            // Only rules 2, 3 and 4 are reachable; Gauss_05 exists but no case selects it, so
            // Get(5) throws like any other unknown value.
            switch (intRule)
            {
                case 2: return Gauss_02();
                case 3: return Gauss_03();
                case 4: return Gauss_04();
                default: throw new System.ArgumentOutOfRangeException("Gauss::Get -- unknown integration rule -- intRule = " + intRule.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        #region --- auxiliary methods ---
        /// <summary>
        /// Constants are indexed by rule size (GAU2, GAU3, GAU4, GAU5), then A for abscissa or W
        /// for weight, then position from the outer end.
        /// </summary>
        const double GAU2A1 = 0.5773502691896257; // 1.0 / sqrt(3.0)
        const double GAU2W1 = 1.0;
        const double GAU3A1 = 0.7745966692414834; // sqrt(3.0/5.0)
        const double GAU3A2 = 0.0;
        /// <summary>
        /// The weights of each rule sum to 2, the length of [-1, 1]; for three points 5/9 + 8/9 +
        /// 5/9 = 2.
        /// </summary>
        const double GAU3W1 = 5.0 / 9.0;
        const double GAU3W2 = 8.0 / 9.0;
        const double GAU4A1 = 0.8611363115940526;
        const double GAU4A2 = 0.33998104358485626;
        const double GAU4W1 = 0.34785484513745385;
        const double GAU4W2 = 0.6521451548625461;
        const double GAU5A1 = 0.906179845938664;
        const double GAU5A2 = 0.5384693101056831;
        const double GAU5A3 = 0.0;
        const double GAU5W1 = 0.23692688505618908;
        const double GAU5W2 = 0.47862867049936647;
        const double GAU5W3 = 0.5688888888888889;
        /// <summary>
        /// Returns Gauss integration points and weights for 2 integration points integration rule.
        /// </summary>
        /// <returns>Gauss data with selected integration points and weights;</returns>
        private GaussData Gauss_02()
        {
            GaussData p = new GaussData();
            p.NumberOfPoints = 2;
            // Points run from positive to negative, each weight at the same index as its point;
            // the two arrays must stay aligned.
            p.Abscis = new double[2] { GAU2A1, -GAU2A1 };
            p.Weight = new double[2] { GAU2W1, GAU2W1 };
            return p;
        }
        /// <summary>
        /// Returns Gauss integration points and weights for 3 integration points integration rule.
        /// </summary>
        /// <returns>Gauss data with selected integration points and weights;</returns>
        private GaussData Gauss_03()
        {
            GaussData p = new GaussData();
            p.NumberOfPoints = 3;
            // The middle point is zero, so the rule is symmetric and odd parts of the integrand
            // cancel exactly.
            p.Abscis = new double[3] { GAU3A1, GAU3A2, -GAU3A1 };
            p.Weight = new double[3] { GAU3W1, GAU3W2, GAU3W1 };
            return p;
        }
        /// <summary>
        /// Returns Gauss integration points and weights for 4 integration points integration rule.
        /// </summary>
        /// <returns>Gauss data with selected integration points and weights;</returns>
        private GaussData Gauss_04()
        {
            GaussData p = new GaussData();
            p.NumberOfPoints = 4;
            p.Abscis = new double[4] { GAU4A1, GAU4A2, -GAU4A2, -GAU4A1 };
            p.Weight = new double[4] { GAU4W1, GAU4W2, GAU4W2, GAU4W1 };
            return p;
        }
        /// <summary>
        /// Returns Gauss integration points and weights for 5 integration points integration rule.
        /// </summary>
        /// <returns>Gauss data with selected integration points and weights;</returns>
        private GaussData Gauss_05()
        {
            GaussData p = new GaussData();
            p.NumberOfPoints = 5;
            p.Abscis = new double[5] { GAU5A1, GAU5A2, GAU5A3, -GAU5A2, -GAU5A1 };
            p.Weight = new double[5] { GAU5W1, GAU5W2, GAU5W3, GAU5W2, GAU5W1 };
            return p;
        }
        #endregion
    }
}
