using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations;
using Xunit;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Tests
{
    /// <summary>
    /// The section property routines the properties window runs on the plates, stiffeners and outline of a general
    /// cross section (coordinates and thicknesses in mm; plate results in cm², mm and cm⁴).
    /// </summary>
    public class SectionPropertiesTests
    {
        /// <summary>
        /// A T of plates: a 200 x 10 flange at y = 200 on a 200 mm high, 10 mm web from y = 0 (1-based arrays, as the
        /// calculation passes them). By hand: A = 20 + 20 = 40 cm², NA at y = (20·200 + 20·100) / 40 = 150 mm,
        /// Ixx = 10·200³/12 + 2000·50² + 200·10³/12 + 2000·50² = 16 683 333 mm⁴ = 1668.33 cm⁴,
        /// Iyy = 200·10³/12 + 10·200³/12 = 668.33 cm⁴, Ixy = 0; section moduli 1668.33 / 15 at the keel and / 5 at the flange.
        /// </summary>
        [Fact]
        public void PlatesOfATSectionGiveAreaNeutralAxisAndInertia()
        {
            var result = CalculateT(stiffenerArea: 0);

            Assert.Equal(40.0, result[1], 6);
            Assert.Equal(0.0, result[2], 6);
            Assert.Equal(40.0, result[3], 6);
            Assert.Equal(150.0, result[4], 6);
            Assert.Equal(0.0, result[5], 6);
            Assert.Equal(1668.3333, result[6], 3);
            Assert.Equal(668.3333, result[7], 3);
            Assert.Equal(0.0, result[8], 6);
            Assert.Equal(1668.3333 / 15, result[18], 3);
            Assert.Equal(1668.3333 / 5, result[19], 3);
            // shear areas: the web's vertical and the flange's horizontal extent times thickness
            Assert.Equal(20.0, result[16], 6);
            Assert.Equal(20.0, result[17], 6);
        }

        /// <summary>
        /// A stiffener's area element (40 cm² at y = 0, own inertia 100 cm⁴) joins the plates: the axis falls to
        /// (40·150 + 40·0) / 80 = 75 mm and Ixx = 1668.33 + 40·7.5² + 100 + 40·7.5² = 6268.33 cm⁴.
        /// </summary>
        [Fact]
        public void StiffenerAreaElementShiftsTheNeutralAxisAndAddsItsInertia()
        {
            var result = CalculateT(stiffenerArea: 40);

            Assert.Equal(40.0, result[2], 6);
            Assert.Equal(80.0, result[3], 6);
            Assert.Equal(75.0, result[4], 6);
            Assert.Equal(6268.3333, result[6], 3);
        }

        private static double[] CalculateT(double stiffenerArea)
        {
            double[] x1 = { 0, -100, 0 }, y1 = { 0, 200, 0 }, x2 = { 0, 100, 0 }, y2 = { 0, 200, 200 };
            double[] t = { 0, 10, 10 }, r = { 0, 0, 0 };
            double[] a = { 0, stiffenerArea }, x = { 0, 0 }, y = { 0, 0 };
            var inertia = new double[2, 3];
            inertia[1, 0] = 100;
            double[] h = { 0, -100, 100 }, v = { 0, 0, 200 };
            var result = new double[22];
            CrossSectionPropertiesCalculation.Calc5012(x1, y1, x2, y2, t, r, a, x, y, h, v, inertia, ref result, 1, 2, stiffenerArea > 0 ? 1 : 0, 2, 2, 21, out var status);
            Assert.Equal(0, status);
            return result;
        }

        /// <summary>
        /// The enclosed area of a 2000 x 1000 mm outline: A = 2·10⁶ mm², centroid (1000, 500),
        /// Ixx = 2000·1000³/12 = 1.6667·10¹¹ mm⁴ and Iyy = 1000·2000³/12 = 6.6667·10¹¹ mm⁴ about it; walked clockwise
        /// the outline gives the same positive area.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ClosedOutlineGivesEnclosedAreaAndInertia(bool clockwise)
        {
            double[] xs = { 0, 2000, 2000, 0 }, ys = { 0, 0, 1000, 1000 };
            if (clockwise)
            {
                System.Array.Reverse(xs);
                System.Array.Reverse(ys);
            }

            var res = Enclose(xs, ys, 4);

            Assert.Equal(2e6, res[1], 3);
            Assert.Equal(500.0, res[4], 6);
            Assert.Equal(1000.0, res[5], 6);
            Assert.Equal(2000.0 * 1e9 / 12, res[10], 0);
            Assert.Equal(1000.0 * 8e9 / 12, res[11], 0);
            Assert.Equal(4.0, res[17]);
        }

        /// <summary>
        /// An outline whose fourth segment does not start where the third ends is closed back to its first point after
        /// the third: three sides of the 2000 x 1000 rectangle enclose the whole rectangle, and the far segment is left out.
        /// </summary>
        [Fact]
        public void OutlineWithAGapIsClosedAfterTheLastConnectedSegment()
        {
            // three connected segments (0,0)-(2000,0)-(2000,1000)-(0,1000), then one far away
            double[] x1 = { 0, 0, 2000, 2000, 5000 }, y1 = { 0, 0, 0, 1000, 5000 };
            double[] x2 = { 0, 2000, 2000, 0, 6000 }, y2 = { 0, 0, 1000, 1000, 5000 };
            var res = new double[22];
            CrossSectionPropertiesCalculation.EncloseD(1, x1, y1, x2, y2, new double[5], 4, ref res, 21);

            Assert.Equal(2e6, res[1], 3);
            Assert.Equal(3.0, res[17]);
        }

        private static double[] Enclose(double[] xs, double[] ys, int n)
        {
            double[] x1 = new double[n + 1], y1 = new double[n + 1], x2 = new double[n + 1], y2 = new double[n + 1];
            for (var i = 0; i < n; i++)
            {
                x1[i + 1] = xs[i];
                y1[i + 1] = ys[i];
                x2[i + 1] = xs[(i + 1) % n];
                y2[i + 1] = ys[(i + 1) % n];
            }

            var res = new double[22];
            CrossSectionPropertiesCalculation.EncloseD(1, x1, y1, x2, y2, new double[n + 1], n, ref res, 21);
            return res;
        }
    }
}
