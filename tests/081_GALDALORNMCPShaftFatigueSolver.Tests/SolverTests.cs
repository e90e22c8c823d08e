/*
 * Checks the shaft fatigue formulas against hand-computed numbers. The cases are nominal torsion
 * stress, the ice-class checks on a 400 mm solid shaft, the rule that a notched shaft never needs
 * less diameter than a plain one, the permissible stress ranges, and the ice bending estimate from
 * a blade section. IceCase builds the shared ice-class load case, and each test runs a solver or
 * criteria object on it and reads the results written back into the load case or ice data.
 */
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using Xunit;

namespace GALDALORNMCPShaftFatigueSolver.Tests
{
    public class SolverTests
    {
        /// <summary>
        /// A solid 400 mm shaft (Din 0) with yield 400 and tensile 600 N/mm², where only the notch
        /// factor alphat changes between tests.
        /// </summary>
        private static LoadCase IceCase(double alphat)
        {
            var lc = new LoadCase
            {
                Dout = 400, Din = 0, Alphat = alphat, KL = 1, KHtau = 1, KHsigma = 1,
                MaterialType = "Ordinary steel", Lx_lengthFromAftBearingToNotch = 1,
            };
            lc.CommonData.SigmaY = 400;
            lc.CommonData.SigmaB = 600;
            var ice = lc.CommonData.IceClassDataShaft;
            ice.IceClassNotation = "ICE-1A";
            ice.IcePeakTorque = 1000;
            ice.IceMinTorque = -200;
            ice.IceBendingMomentOnPropellerShaft = 300;
            ice.L1_LengthBet2AftmostBearings = 4;
            ice.L2_LengthBet2nd3rdBearings = 6;
            ice.Nice_LoadCycles = 1e6;
            return lc;
        }

        [Fact]
        public void NominalTorsionStressOfSolidShaft()
        {
            CN41_4_Feb2007_Criteria.NominalTorsionStress(100, 0, 1, 15, out var hcf, out var lcf, out var w);
            Assert.Equal(196349.54, w, 2);   // pi·100³/16
            Assert.Equal(5.0930, hcf, 4);    // 1e6 / W
            Assert.Equal(10.0468, lcf, 4);   // tau·sqrt(1 + (15/tau)²/3)
        }

        [Fact]
        public void IceClassChecksOnPlainShaft()
        {
            var lc = IceCase(1.0);
            new IceClassSolver(lc).CheckIceClassCretiria();

            // Three-moment equation: M2 = -300·4/(2·10) = -60, at 1 m of 4 m: 300 - 360/4 = 210 kNm.
            Assert.Equal(210, lc.IceBendingMomentOnNotch, 6);
            // 210 kNm divided by the bending modulus pi·400³/32 = 6,283,185 mm³ gives 33.4225
            // N/mm².
            Assert.Equal(33.4225, lc.IceBendingStressOnNotch, 4);
            Assert.Equal("OK", lc.CriterionOnNotch_bend);
            // 174.872 mm is the diameter at which 210 kNm gives 400 N/mm² of bending stress, so
            // the 400 mm shaft passes with nothing missing.
            Assert.Equal(174.872, lc.RequiredDiameterNotch_bend, 3);
            Assert.Equal(0, lc.MissingDiameterNotch_bend);

            // 1000 kNm divided by the torsion modulus pi·400³/16 = 12,566,371 mm³.
            Assert.Equal(79.5775, lc.StaticIcePeakTorsionStress, 4);
            Assert.Equal(95.4930, lc.StaticIceTorsionStressRange, 4);   // range 1000 - (-200)
            Assert.Equal(177.6462, lc.AllowableIcePeakTorsionStress, 4); // 400/(1.3·sqrt 3)
            Assert.Equal("OK", lc.CriterionPeakStressOnNtch_torsion);
            // This is the diameter at which 1000 kNm gives exactly the allowable 177.6462 N/mm²,
            // from d³ = 16·1e9/(pi·177.6462).
            Assert.Equal(306.059, lc.RequiredDiameterNotch_torsion, 3);
            Assert.Equal(47.7465, lc.TauAMax_ICE, 4);                    // amplitude 600 kNm / W
        }

        [Fact]
        public void NotchedDiameterNeverBelowPlainAndTooSmallShaftFails()
        {
            var lc = IceCase(1.2);
            lc.SafetyFactorIceStaticNotched = 1.0;
            new IceClassSolver(lc).CheckIceClassCretiria();
            // Notched 1.2·1.0 is below plain 1.0·1.3, so the plain diameter governs.
            Assert.Equal(306.059, lc.RequiredDiameterNotch_torsion, 3);

            lc = IceCase(1.5);
            lc.SafetyFactorIceStaticNotched = 1.0;
            lc.Dout = 300;
            new IceClassSolver(lc).CheckIceClassCretiria();
            // With alphat 1.5 the notched factor exceeds 1.3, so the plain 306.059 mm scales by
            // (1.5/1.3)^(1/3) to 321.012 mm, which is 21.012 mm more than the 300 mm shaft.
            Assert.Equal(321.012, lc.RequiredDiameterNotch_torsion, 3);
            Assert.Equal(21.012, lc.MissingDiameterNotch_torsion, 3);
            Assert.Equal("NOT OK", lc.CriterionPeakStressOnNtch_torsion);
        }

        [Fact]
        public void DirectCoupledInputCheckKeepsTheEnteredCyclesOfMaterialTreatedAsOrdinarySteel()
        {
            var lc = new LoadCase { IsDirectCoupled = true, MaterialType = "Stainless steel I", IsExposedSeawater = false, Nc = 3e5 };

            // The check must not overwrite the entered 3e5 cycles for this stainless,
            // non-seawater, direct-coupled case.
            new CalculateSolver(lc).CheckDetailedInput();

            Assert.Equal(3e5, lc.Nc);
        }

        [Fact]
        public void PermissibleStressRangeInterpolatesOverCycles()
        {
            var lc = new LoadCase { Nc = 3e5 };
            var criteria = new CN41_4_Feb2007_Criteria(lc);
            // 251.1886 is 100·10^0.4. At Nc 3e6 the result is exactly the second argument, 100,
            // and a zero first argument gives 0.
            Assert.Equal(251.1886, criteria.tauv_T(1000, 100), 4);
            lc.Nc = 3e6;
            Assert.Equal(100, criteria.tauv_T(1000, 100), 8);
            Assert.Equal(0, criteria.tauv_T(0, 100));
            // Bending beyond 1/s of the bending strength leaves no torsion capacity.
            Assert.Equal(80, criteria.tauv_HC(100, 0, 0, 1.25));
            Assert.Equal(0, criteria.tauv_HC(100, 100, 90, 1.25));
        }
    

        [Fact]
        public void IceBendingEstimate_FromTheBladeSectionGivesFailureLoadAndShaftBendingMoment()
        {
            // The estimate of the ice bending dialog: blade section 500 x 100 mm at 0.35·R of a
            // 5 m propeller, blade steel 500/700 N/mm2 (reference stress 580).
            var ice = new IceClassDataShaft
            {
                PropellerDiameter = 5.0, PropellerTermRadiusRatio = 0.35, ChordLength = 500, BladeThickness = 100,
                YieldStrengthBlade = 500, TensileStrengthBlade = 700
            };
            var criteria = new IceClassCriteriaShaft(ice);

            // The load must be calculated first, because the shaft moment is derived from
            // BladeFailureLoad.
            criteria.CalculateBladeFailureLoad();
            criteria.CalcualteIceBendingMomentOnPropellerShaft();

            // Fex = 0.3·500·100²·580 / (1e6·(0.8·5 − 2·0.875)) kN, Mex = (0.75 − 0.35)·2.5·Fex kNm.
            Assert.Equal(386.667, ice.BladeFailureLoad, 3);
            Assert.Equal(386.667, ice.IceBendingMomentOnPropellerShaft, 3);
        }
    }
}
