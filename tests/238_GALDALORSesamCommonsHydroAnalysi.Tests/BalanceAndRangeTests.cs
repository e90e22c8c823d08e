using System;
using System.Linq;
using OBBEBEX.One.Geometry;
using Xunit;
using static GALDALOR.Sesam.Commons.Hydro.Analysis.Tests.GzAndCompartmentTests;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.Tests
{
    public class BalanceAndRangeTests
    {
        // The 10 x 4 box hull (keel at z = -2) of GzAndCompartmentTests with a full 2 x 4 x 1 tank of 1 t/m3 fluid at each
        // end of its bottom (16 t at z = -1.5) and a 2 m compartment across its whole section amidships; the dry mass is
        // placed so that the whole 61.5 t have their centre at (5, yG, -0.5).
        private static BoxLoadCase LoadCase(double yG, bool damaged)
        {
            var aft = new Tank(Box(new Point3D(0, -2, -2), new Point3D(2, 2, -1))) { FillingFraction = 1, FluidDensity = 1 };
            var fore = new Tank(Box(new Point3D(8, -2, -2), new Point3D(10, 2, -1))) { FillingFraction = 1, FluidDensity = 1 };
            var midship = new Tank(Box(new Point3D(4, -2, -2), new Point3D(6, 2, 1))) { FluidDensity = 1.025, IsDamaged = damaged };
            return new BoxLoadCase(45.5, new Point3D(5, 61.5 * yG / 45.5, (61.5 * -0.5 + 16 * 1.5) / 45.5), aft, fore, midship);
        }

        [Fact]
        public void TheBalanceSolverFloatsTheHullAtTheDraughtOfItsMass()
        {
            var loadCase = LoadCase(0, false);

            Assert.True(new CompartmentBalanceSolver().Balance(loadCase, new[] { 0, 1 }));

            // Draught = mass / (rho L B) = 61.5 / (1.025 x 10 x 4) = 1.5 m above the keel.
            Assert.Equal(-2 + 61.5 / (1.025 * 10 * 4), loadCase.WaterlineZ, 4);
            Assert.Equal(0, loadCase.Heel, 3);
            Assert.Equal(0, loadCase.Trim, 3);
        }

        [Fact]
        public void AnOffCentreCentreOfGravityHeelsTheHullToTheWallSidedAngle()
        {
            var loadCase = LoadCase(0.02, false);

            Assert.True(new CompartmentBalanceSolver().Balance(loadCase, new[] { 0, 1 }));

            // The arm of the centre of gravity balances the righting arm of the upright centre of gravity:
            // tan(phi) (GM + BM / 2 tan^2(phi)) = yG, with BM = B^2 / (12 T) = 8/9 and GM = T / 2 + BM - KG = 0.75 + 8/9 - 1.5.
            var tan = Math.Tan(Math.Abs(loadCase.Heel) * Math.PI / 180);
            Assert.True(tan > 0.1);
            Assert.Equal(0.02, tan * (0.75 + 8.0 / 9 - 1.5 + 4.0 / 9 * tan * tan), 4);
            Assert.Equal(0, loadCase.Trim, 3);
        }

        [Fact]
        public void AFloodedCompartmentLowersTheHullByItsLostBuoyancy()
        {
            var loadCase = LoadCase(0, true);

            Assert.True(new CompartmentBalanceSolver().Balance(loadCase, new[] { 0, 1 }));

            // The flooded 2 m no longer carry the hull: the same 60 m3 now stand on 8 m of its length.
            Assert.Equal(-2 + 61.5 / (1.025 * 8 * 4), loadCase.WaterlineZ, 4);
            Assert.Equal(0, loadCase.Trim, 3);
        }

        [Fact]
        public void WithNoFluidToBalanceTheSolverDoesNotMoveTheHull()
        {
            var empty = new BoxLoadCase(61.5, new Point3D(5, 0, -0.5));

            Assert.False(new CompartmentBalanceSolver().Balance(empty, new int[0]));
            Assert.Equal(0, empty.WaterlineZ);
        }

        [Fact]
        public void BalancingWithoutAnAdjustableListKeepsTheFloatingPosition()
        {
            var loadCase = LoadCase(0.02, false);

            Assert.True(new CompartmentBalanceSolver().Balance(loadCase));

            Assert.Equal(0, loadCase.WaterlineZ);
            Assert.Equal(0, loadCase.Heel);
            Assert.Equal(0, loadCase.InitialFloatingPosition.WaterlineZ);
        }

        [Fact]
        public void TheRangeOfStabilityEndsWhereTheGzCurveCrossesZero()
        {
            // The box of GzAndCompartmentTests at a 2 m draught with its centre of gravity 1.6 m above the keel (GM = 1 + 2/3 - 1.6 = 1/15); its righting arm, taken each degree,
            // changes sign between two angles, and the zero lies between them on the straight line.
            var arms = new GzSampler().Sample(new BoxLoadCase(82, new Point3D(5, 0, -0.4)), Enumerable.Range(0, 91).Select(a => (double)a).ToArray())
                .Results.Select(r => r.RightingArm).ToArray();
            var i = Enumerable.Range(11, 80).First(a => Math.Sign(arms[a]) != Math.Sign(arms[10]));
            var vanishing = i - 1 + arms[i - 1] / (arms[i - 1] - arms[i]);

            var range = new RangeOfStabilityFinder().FindRangeOfStability(new BoxLoadCase(82, new Point3D(5, 0, -0.4)), Vector3D.UnitX);

            // The finder takes the slope of the potential over the same one-degree step at both ends, so the step does not
            // show in the range.
            Assert.Equal(vanishing, range, 2);
        }
    }
}
