using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.PropellerBlade.Model;
using Xunit;

namespace GALDALOR.NMCP.PropellerBlade.Tests
{
    public class PropellerBladeRuleTests
    {
        // A 4-bladed controllable pitch propeller, D = 4 m at 120 rpm, 300 kN thrust, 16 knots;
        // 0.7R pitch 3.2 m as designed, 2.8 m at MCR.
        private static DataModel Blade()
        {
            return new DataModel
            {
                PropellerType = PropellerTypeEnum.ControllablePitchOpen,
                PropellerDiameter = 4 * Length.Meter,
                PropellerSpeed = 120 * RotationalSpeed.rpm,
                MeanPropellerThrustAtMcr = 300 * Force.Kilonewton,
                NumberOfBlades = 4,
                ShipSpeedAtMcr = 16,
                EffectiveWakeVariation = 0.8,
                DesignedPitch = 3.2 * Length.Meter,
                PitchAtMcr = 2.8 * Length.Meter,
                Hd70 = 3200
            };
        }

        [Fact]
        public void ControllablePitchBlade_PitchCorrectionAndMtFactor()
        {
            var blade = Blade();
            // 0.7R circumference 0.7·π·4 = 8.7965 m: atan(2.8/8.7965) - atan(3.2/8.7965) = -2.3337°
            Assert.Equal(-2.3337, SolverUtility.Deltaa(blade), 4);
            // the designed 0.7R pitch turned by that angle is the MCR pitch
            Assert.Equal(2.8, SolverUtility.H70(blade), 9);
            // Kt = 300 / (1.025·2²·4⁴) = 0.28582; Mt = 4^0.7·0.8·16·0.51444 / (10·0.28582·2·4) = 0.760
            Assert.Equal(0.76, SolverUtility.Mtfactor(blade), 9);

            // a fixed pitch blade keeps its design pitch; a small wake variation gives the lower bound
            blade.PropellerType = PropellerTypeEnum.FixedPitchOpen;
            blade.EffectiveWakeVariation = 0.2;
            Assert.Equal(0, SolverUtility.Deltaa(blade));
            Assert.Equal(3.2, SolverUtility.H70(blade), 9);
            Assert.Equal(0.5, SolverUtility.Mtfactor(blade), 9);
        }

        [Fact]
        public void IceClassTables_ByIndexOfTheIceClass()
        {
            int ice1A = (int)IceClassEnum.Ice1A + 1;
            Assert.Equal(15.7, SolverUtility.IceMOpen(ice1A));
            Assert.Equal(12.0, SolverUtility.IceMNozzle(ice1A, Blade()));
            Assert.Equal(17, SolverUtility.Tipfactor(ice1A));
            // classes the ice thickness formulas do not cover have no tip factor (the solver gives NaN)
            Assert.Equal(0, SolverUtility.Tipfactor((int)IceClassEnum.PC7 + 1));
            Assert.Equal(0, SolverUtility.IceMOpen(99));
        }

        [Fact]
        public void Rounding_AndNewestRuleVersion()
        {
            Assert.Equal(3, SolverUtility.MathRound(2.5, 0));
            Assert.Equal(-0.13, SolverUtility.MathRound(-0.125, 2));
            Assert.True(double.IsNaN(SolverUtility.MathRound(double.NaN, 1)));
            // the old file versions sort below the editions, so the report names the newest edition
            Assert.Equal(RuleVersionEnum.Edition2025July, SolverUtility.GetMemberWithHighestValue<RuleVersionEnum>());
        }
    }
}
