/*
 * Checks integration rules against integrals known in closed form. Interval Gauss rules are
 * applied through TryCompute.Compute and IntegrationRulesBeam, and the point tables of Gauss and
 * Hammer are summed directly as weight times integrand. Results must match to twelve decimal
 * places, or within 1e-7 for the triangle rules, and a rule number past the accepted ones must
 * throw ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using OBBEBEX.Sesam.Sif.FiniteElement.NumInt;
using Xunit;

namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt.Tests
{
    public class NumIntTests
    {
        // x^5 - 2x^3 + x^2 + 1 on [0, 2]: 64/6 - 8 + 8/3 + 2 = 22/3
        private static double Poly(double x) => Math.Pow(x, 5) - 2 * Math.Pow(x, 3) + x * x + 1;

        [Fact]
        public void TryCompute_Gauss03IntegratesQuinticExactly()
        {
            // An n-point Gauss rule is exact up to degree 2n - 1, so three points reach the
            // quintic.
            Assert.Equal(22.0 / 3.0, TryCompute.Compute(0.0, 2.0, Poly, GaussQuadrature.Gauss03Point()), 12);
            // Swapping the limits must only flip the sign of the result.
            Assert.Equal(-22.0 / 3.0, TryCompute.Compute(2.0, 0.0, Poly, GaussQuadrature.Gauss03Point()), 12);
        }

        [Fact]
        public void GaussQuadratureLists_IntegratePolynomialsOfTheirDegree()
        {
            // Each of these rules must give the same exact 22/3 as the three-point rule.
            var rules = new[] { GaussQuadrature.Gauss04Point(), GaussQuadrature.Gauss05Point(), GaussQuadrature.Gauss06Point(), GaussQuadrature.Gauss32Point() };
            foreach (var rule in rules)
                Assert.Equal(22.0 / 3.0, IntegrationRulesBeam.Gauss1D(0.0, 2.0, Poly, rule), 12);
            // x^62 over [-1, 1] = 2/63, exact only for the 32-point rule
            Assert.Equal(2.0 / 63.0, IntegrationRulesBeam.Gauss1D(x => Math.Pow(x, 62), GaussQuadrature.Gauss32Point()), 12);
        }

        [Fact]
        public void GaussQuadrature_OnePointRuleIntegratesLinearFunction()
        {
            // 3x + 1 over [0, 2] = 8
            Assert.Equal(8.0, IntegrationRulesBeam.Gauss1D(0.0, 2.0, x => 3 * x + 1, GaussQuadrature.Gauss01Point()), 12);
        }

        /// <summary>
        /// The two-point rule is exact to degree 3. That is enough for x times x squared, and for x
        /// y squared, which is linear in x and quadratic in y.
        /// </summary>
        [Fact]
        public void IntegrationRulesBeam_ProductsAndRectangles()
        {
            var r2 = GaussQuadrature.Gauss02Point();
            // x * x^2 over [0, 1] = 1/4
            Assert.Equal(0.25, IntegrationRulesBeam.Gauss1D2f(0, 1, x => x, x => x * x, r2), 12);
            // x * y^2 over [0, 2] x [1, 3] = 2 * 26/3
            Assert.Equal(52.0 / 3.0, IntegrationRulesBeam.Gauss2D(0, 2, 1, 3, (x, y) => x * y * y, r2, r2), 12);
            // Gauss2D2f takes the integrand as two factors, here x and y squared, and must give
            // the same 52/3 as Gauss2D does with their product.
            Assert.Equal(52.0 / 3.0, IntegrationRulesBeam.Gauss2D2f(0, 2, 1, 3, (x, y) => x, (x, y) => y * y, r2, r2), 12);
        }

        [Fact]
        public void Gauss_Get_IntegratesCubicOnReferenceInterval_UnknownRuleThrows()
        {
            foreach (int rule in new[] { 2, 3, 4 })
            {
                var g = new Gauss().Get(rule);
                // On the reference interval [-1, 1] the cubic term integrates to 0 and the square
                // to 2/3, so the weighted sum must be 2/3.
                double sum = Enumerable.Range(0, g.NumberOfPoints).Sum(i => g.Weight[i] * (Math.Pow(g.Abscis[i], 3) + Math.Pow(g.Abscis[i], 2)));
                Assert.Equal(2.0 / 3.0, sum, 12);
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => new Gauss().Get(5));
        }

        [Fact]
        public void Hammer_Get_IntegratesLinearFunctionOverTriangle()
        {
            // x + 2y over the unit triangle = 1/6 + 2/6 = 1/2; weights sum to the area 1/2
            foreach (int rule in Enumerable.Range(1, 10))
            {
                var h = new Hammer().Get(rule);
                // AI and AJ serve as the point's x and y, and H as its weight; x and y each
                // integrate to 1/6 over the unit triangle, so x + 2y gives 1/2.
                double sum = Enumerable.Range(0, h.NumberOfPoints).Sum(i => h.H[i] * (h.AI[i] + 2 * h.AJ[i]));
                Assert.True(Math.Abs(0.5 - sum) < 1e-7, "rule " + rule + ": " + sum);
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => new Hammer().Get(11));
        }
    }
}
