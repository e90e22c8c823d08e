using System;
using System.Globalization;

namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Collects Hammer integration points and weights. Hammer integration points 
    /// and weights are given in barycentric coordinates.
    /// </summary>
    public class Hammer
    {
        /// <summary>
        /// Returns Hammer integration points and weights for selected integration rule.
        /// </summary>
        /// <param name="intRule">Number of integration points.</param>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        public HammerData Get(int intRule)
        {
            // Rules 1 to 10 are selectors, not point counts; rules 2/3 and 5/6 both give 3 and 6
            // points, and rules 8 to 10 give 7.
            switch (intRule)
            {
                case 1: return Hammer_01();
                case 2: return Hammer_02();
                case 3: return Hammer_03();
                case 4: return Hammer_04();
                case 5: return Hammer_05();
                case 6: return Hammer_06();
                case 7: return Hammer_07();
                case 8: return Hammer_08();
                case 9: return Hammer_09();
                case 10: return Hammer_10();
                default: throw new System.ArgumentOutOfRangeException("Hammer::Get -- unknown integration rule -- intRule = " + intRule.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        #region --- auxiliary methods ---
        /// <summary>
        /// AI and AJ are two of the three barycentric coordinates; the third is 1 - AI - AJ.
        /// Weights include the reference triangle area of 0.5, so they sum to 0.5.
        /// </summary>
        const double THIRD = 1.0 / 3.0;
        const double HALF = 0.5;
        const double FRAC16 = 1.0 / 6.0;
        const double FRAC15 = 1.0 / 5.0;
        const double FRAC35 = 3.0 / 5.0;
        const double FRAC23 = 2.0 / 3.0;
        const double FRA940 = 0.225;
        /// <summary>
        /// The centroid weight is negative; HALF * T13W1 = -0.28125. The three other weights are
        /// each HALF * T13WA, and the total is -0.5625 + 3 * 0.5208333 = 1, times 0.5.
        /// </summary>
        const double T13W1 = -0.5625;
        const double T13WA = 0.5208333333333334;
        const double T23C61 = 0.65902762;
        const double T23C62 = 0.23193337;
        const double T23C63 = 0.10903901;
        const double T14CA1 = 0.8168475729804585;
        const double T14CA2 = 0.09157621350977073;
        const double T14CB1 = 0.1081030181680702;
        const double T14CB2 = 0.4459484909159649;
        const double T14WA = 0.1099517436553218;
        const double T14WB = 0.2233815896780115;
        const double T24C61 = 0.7367125;
        const double T24C62 = 0.23793237;
        const double T24C63 = 0.02535513;
        const double T24W1 = 0.375;
        const double T24W6 = 0.10416666666666667;
        const double T15CA1 = 0.7974269853530873;
        const double T15CA2 = 0.10128650732345634;
        const double T15CB1 = 0.05971587178976982;
        const double T15CB2 = 0.4701420641051151;
        const double T15WA = 0.12593918054482714;
        const double T15WB = 0.1323941527885062;
        /// <summary>
        /// Returns Hammer integration points and weights for 1 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_01()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 1;
            p.AI = new double[1] { THIRD };
            p.AJ = new double[1] { THIRD };
            p.H = new double[1] { HALF };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 3 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_02()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 3;
            p.AI = new double[3] { HALF, 0.0, HALF };
            p.AJ = new double[3] { HALF, HALF, 0.0 };
            p.H = new double[3] { FRAC16, FRAC16, FRAC16 };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 3 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_03()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 3;
            p.AI = new double[3] { FRAC23, FRAC16, FRAC16 };
            p.AJ = new double[3] { FRAC16, FRAC23, FRAC16 };
            p.H = new double[3] { FRAC16, FRAC16, FRAC16 };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 4 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_04()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 4;
            p.AI = new double[4] { THIRD, FRAC35, FRAC15, FRAC15 };
            p.AJ = new double[4] { THIRD, FRAC15, FRAC35, FRAC15 };
            // Every weight is scaled by HALF, which makes the weights of this rule sum to the
            // triangle area of 0.5.
            p.H = new double[4] { HALF * T13W1, HALF * T13WA, HALF * T13WA, HALF * T13WA };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 6 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_05()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 6;
            p.AI = new double[6] { T23C61, T23C61, T23C62, T23C62, T23C63, T23C63 };
            // AJ is built by permuting AI, so each point takes a different pair of the three
            // coordinates; reordering AI also changes AJ.
            p.AJ = new double[6] { p.AI[2], p.AI[4], p.AI[0], p.AI[4], p.AI[0], p.AI[2] };
            // Six equal weights of 1/12 sum to 0.5.
            p.H = new double[6] { HALF * FRAC16, HALF * FRAC16, HALF * FRAC16, HALF * FRAC16, HALF * FRAC16, HALF * FRAC16 };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 6 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_06()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 6;
            // This rule builds the same points and weights as Hammer_05.
            p.AI = new double[6] { T23C61, T23C61, T23C62, T23C62, T23C63, T23C63 };
            p.AJ = new double[6] { p.AI[2], p.AI[4], p.AI[0], p.AI[4], p.AI[0], p.AI[2] };
            p.H = new double[6] { HALF * FRAC16, HALF * FRAC16, HALF * FRAC16, HALF * FRAC16, HALF * FRAC16, HALF * FRAC16 };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 6 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_07()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 6;
            p.AI = new double[7] { T14CA1, T14CA2, T14CA2, T14CB1, T14CB2, T14CB2, T14CA2 };
            p.AJ = new double[6] { T14CA2, p.AI[0], p.AI[1], p.AI[4], p.AI[3], p.AI[4] };
            p.H = new double[6] { HALF * T14WA, HALF * T14WA, HALF * T14WA, HALF * T14WB, HALF * T14WB, HALF * T14WB };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 7 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_08()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 7;
            p.AI = new double[7] { THIRD, T24C61, T24C61, T24C62, T24C62, T24C63, T24C63 };
            p.AJ = new double[7] {
                p.AI[0],
                p.AI[3], p.AI[5],
                p.AI[1], p.AI[5],
                p.AI[1], p.AI[3],
            };
            // The weights of this rule are 0.1875 + 6 * 0.0520833 = 0.5.
            double W6 = HALF * T24W6;
            p.H = new double[7] { HALF * T24W1, W6, W6, W6, W6, W6, W6 };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 7 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_09()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 7;
            p.AI = new double[7] { THIRD, T15CB1, T15CB2, T15CB2, T15CA1, T15CA2, T15CA2 };
            p.AJ = new double[7] { THIRD, T15CB2, T15CB1, T15CB2, T15CA2, T15CA1, T15CA2 };
            // These weights already include the 0.5 area factor, unlike the T15WA and T15WB
            // constants; 0.1125 + 3 * (WB + WA) = 0.5.
            double WB = 0.0661970763942531;
            double WA = 0.06296959027241357;
            p.H = new double[7] { HALF * FRA940, WB, WB, WB, WA, WA, WA };
            return p;
        }
        /// <summary>
        /// Returns Hammer integration points and weights for 7 integration points integration rule.
        /// </summary>
        /// <returns>Hammer data with selected integration points and weights.</returns>
        private HammerData Hammer_10()
        {
            HammerData p = new HammerData();
            p.NumberOfPoints = 7;
            // 0.28867513459481287 equals 1 / (2 * sqrt(3)).
            double hammer10 = 0.28867513459481287;
            p.AI = new double[7] { hammer10, hammer10, 1.0 - hammer10, 1.0 - hammer10, 0.0, 0.0, hammer10 };
            p.AJ = new double[7] { p.AI[2], 0.0, p.AI[0], 0.0, p.AI[0], p.AI[2], p.AI[0] };
            // The weights make the rule exact for quadratics, equal for points mirrored across
            // AI = AJ, and sum to 0.5; point 7 has (sqrt(3) - 1) / 4.
            double WA = 0.06432106861186802;
            double WB = 0.04134136409072556;
            double WC = 0.052831216351296784;
            p.H = new double[7] { WA, WB, WA, WC, WB, WC, 0.1830127018922193 };
            return p;
        }
        #endregion
    }
}
