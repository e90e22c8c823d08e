/*
 * Checks the rule calculations of HSRFEMCommands_LoadConditions against fixed expected numbers for
 * one invented bulk-carrier ship. Each test builds a fresh ship with createDummyShip, wraps it in
 * a new load-conditions object, sets the load state through the Set* calls, and only then runs the
 * calculation, so nothing carries over from one test to the next. Most tests reach private methods
 * by name through RunPrivateMethodInUnitTest, passing inputs as a positional double array and
 * flags as a bool array. Some methods also write results back into that double array, which the
 * tests read by index. Tests 19 and 20 call public methods directly, one by ref and one by out
 * parameters.
 */
using System;
using GALDALOR.ShipRules.HSR;
using GALDALOR.ShipRules.Common;
using NUnit.Framework;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CrossSection;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace MT_HsrFemCommands.RuleServiceCallTest
{
    /// <summary>
    /// Test class for the RuleTasksRule.
    /// Test the rule computation of <see cref="HSRFEMCommands_LoadConditions"/>
    /// </summary>
    [TestFixture]
    public class RuleTasksRuleTest
    {

        /// <summary>
        /// Generate Csis ship
        /// </summary>
        /// <returns>A filled in CsisShip</returns>
        private CsisShip createDummyShip()
        {
            // Every test calls this helper, so each test gets its own ship object, and changing a
            // value here moves the expected result of nearly every test below.
            CsisShip csisShip = new CsisShip("DummyTestVessel");

            // Fill in additional ship data
            csisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory = 50; // CargoCapacity.SngleHullBulkers
            csisShip.ShipData.CVesselPrincipleDataAttr.mRuleEdition = 202301;
            // mLpp and mLll are both 223 but mLrule is 220, so the expected values depend on which
            // of these the calculations read.
            csisShip.ShipData.CVesselPrincipleDataAttr.mLpp = 223;
            csisShip.ShipData.CVesselPrincipleDataAttr.mLrule = 220;
            csisShip.ShipData.CVesselPrincipleDataAttr.mLll = 223;
            // The B locals in several tests repeat this 36.5 and pass it in again as an argument,
            // so the two copies must be changed together.
            csisShip.ShipData.CVesselPrincipleDataAttr.mB = 36.5;
            csisShip.ShipData.CVesselPrincipleDataAttr.mCb = 0.8546;
            csisShip.ShipData.CVesselPrincipleDataAttr.mD = 20;
            csisShip.ShipData.CVesselPrincipleDataAttr.mDll = 20;
            // mT is 14 while the tests set a draught of 13.5, so the ship data and the load state
            // carry different values.
            csisShip.ShipData.CVesselPrincipleDataAttr.mT = 14;

            // Only principal and class data is filled in; compartments are added per test, as
            // Test19 does.
            return csisShip;
        }

        /// <summary>
        /// Call Rule task GetHarbourSeaPressure
        /// </summary>
        [Test]
        [Description("Get sea static pressure from Rule task")]
        public void Test01_GetHarbourSeaPressure()
        {
            // Tests 01 and 02 use the same point and B, so any difference between their results
            // comes from the load-case number and the harbour flag.
            double x = 104;
            double y = 18.25;
            double z = 10;
            double B = 36.5;
            CsisShip csisShip = createDummyShip();
            // The object is bound to this ship at construction, and the setters below change only
            // the load state, not the ship.
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            // Load case 23 is set together with SetIsHarbourCondition(true). Test02 uses 10 and
            // false, so the pair covers both branches of GetExternalSeaPressure.
            p_LC.SetLoadCase(23); // LoadCaseType.HarboursCondition);
            p_LC.SetIsHarbourCondition(true);
            // These setters must run before the calculation call, because the private methods read
            // this stored state rather than taking it as arguments.
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);


            // Arguments are the method name, a null, the double inputs in the order x, y, z, B,
            // and a null flag array. Reordering the array changes which input each value becomes.
            double result = p_LC.RunPrivateMethodInUnitTest("GetExternalSeaPressure", null, new double[] { x, y, z, B },
                null);

            Assert.IsNotNull(result);
            // The 0.001 tolerance is absolute, so for the large bending-moment results later in
            // the file it amounts to matching almost every printed digit.
            Assert.AreEqual(35.193374999999996, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetDynamicSeaPressure
        /// </summary>
        [Test]
        [Description("Get sea dynamic pressure from Rule task")]
        public void Test02_GetDynamicSeaPressure()
        {
            double x = 104;
            double y = 18.25;
            double z = 10;
            double B = 36.5;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            // Only the load case and harbour flag differ from Test01. That pair raises the
            // pressure at the same point from about 35.19 to about 83.87.
            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Same method and same input order as Test01; only the state set above differs.
            double result = p_LC.RunPrivateMethodInUnitTest("GetExternalSeaPressure", null, new double[] { x, y, z, B }, null);

            Assert.IsNotNull(result);
            // The dynamic case is more than twice the harbour result at the identical x, y, z.
            Assert.AreEqual(83.8667766670437, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetExternalSeaPressuresHatchCover
        /// </summary>
        [Test]
        [Description("Get sea pressure on hatch cover from Rule task")]
        public void Test03_GetExternalSeaPressuresHatchCover()
        {
            double x = 25;
            double y = 21;
            double z = 20;
            CsisShip csisShip = createDummyShip();
            // No setter is called in this test, so the result depends only on the ship data and
            // whatever state the object starts with.
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            // Only three doubles, x, y, z, are passed here; there is no B, unlike the
            // side-pressure calls.
            var result = p_LC.RunPrivateMethodInUnitTest("GetExternalSeaPressuresHatchCover", null, new double[] { x, y, z }, null);

            Assert.IsNotNull(result);
            // With z = 20, equal to mD and mDll in the helper, the expected pressure is 14.94475.
            Assert.AreEqual(14.94475, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetHeadingCorrectionFactor
        /// </summary>
        [Test]
        [Description("Get heading correction factor for sea pressure from Rule task")]
        public void Test04_GetHeadingCorrectionFactor()
        {
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            // The same state block as Test02 is used here and in most later tests, so a change to
            // the common setup moves many expected values at once.
            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Both argument arrays are null because the factor comes from the stored load state
            // alone.
            var result = p_LC.RunPrivateMethodInUnitTest("GetHeadingCorrectionFactor", null, null, null);

            Assert.IsNotNull(result);
            // With load case 10 and the flags set above, the expected factor is 0.8.
            Assert.AreEqual(0.8, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetAccelerations
        /// </summary>
        [Test]
        [Description("Get Accelerations from Rule task")]
        public void Test05_GetAccelerations()
        {
            double x = 104;
            double y = 18.25;
            double z = 10;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Six slots: the first three are inputs, and the last three start at 0 as places for
            // the call to fill in.
            double[] inOutData = new double[] { x, y, z, 0, 0, 0 }; //x, y, z, accelerationSurgeZCog,accelerationSwayZCog,accelerationHeaveZCog
            // The same array object is passed so that values written into it during the call can
            // be read back below.
            var result = p_LC.RunPrivateMethodInUnitTest("GetAccelerations", null, inOutData, null);

            Assert.IsNotNull(result);
            // The return value itself is expected to be 0; the results checked next are in the
            // array.
            Assert.AreEqual(0, result, 0.001);
            // Indices 4 and 5 are read after the call and compared as pitchCog and rollCog.
            double pitchCog = inOutData[4];
            double rollCog = inOutData[5];
            Assert.AreEqual(-4.55035, pitchCog, 0.001);
            Assert.AreEqual(0.6512911, rollCog, 0.001);

        }

        /// <summary>
        /// Call Rule task GetRollAmplitude
        /// </summary>
        [Test]
        [Description("Get roll amplitude from Rule task")]
        public void Test06_GetRollAmplitude()
        {
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            // No SetLoadCase is called here or in Test07, so the roll amplitude does not need a
            // load-case number.
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // No arguments are passed; the amplitude comes from the stored draught, GM, kr and
            // probability level.
            var result = p_LC.RunPrivateMethodInUnitTest("GetRollAmplitude", null, null, null);

            Assert.IsNotNull(result);
            // The same value is expected for rollAmplitude from GetAccelerationsInCog in Test20,
            // so the two paths must stay in step.
            Assert.AreEqual(27.68535549451365, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetPitchAmplitude
        /// </summary>
        [Test]
        [Description("Get pitch amplitude from Rule task")]
        public void Test07_GetPitchAmplitude()
        {
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Like Test06, it runs without arguments and without a load case.
            var result = p_LC.RunPrivateMethodInUnitTest("GetPitchAmplitude", null, null, null);

            Assert.IsNotNull(result);
            // This matches pitchAmplitude in Test20, so changing one expectation means changing
            // the other.
            Assert.AreEqual(8.744162349505816, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetVerticalWaveBendingMoment
        /// </summary>
        [Test]
        [Description("Get vertical bending moment from Rule task")]
        public void Test08_GetVerticalWaveBendingMoment()
        {
            // Tests 08 to 11 all use x = 122.2 with the same state, so their results form one set
            // for that section.
            double x = 122.2;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // The array holds only x; each of these single-position methods takes its location
            // from index 0.
            var result = p_LC.RunPrivateMethodInUnitTest("GetVerticalWaveBendingMoment", null, new double[] { x },
                null);

            Assert.IsNotNull(result);
            // The vertical moment at x = 122.2 is expected as about 213823.
            Assert.AreEqual(213822.76901536307, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetHorizontalWaveBendingMoment
        /// </summary>
        [Test]
        [Description("Get horizontal bending moment from Rule task")]
        public void Test09_GetHorizontalWaveBendingMoment()
        {
            double x = 122.2;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            var result = p_LC.RunPrivateMethodInUnitTest("GetHorizontalWaveBendingMoment", null, new double[] { x },
                null);

            Assert.IsNotNull(result);
            // At the same x, the horizontal moment (about 218346) is a little larger than the
            // vertical one from Test08.
            Assert.AreEqual(218346.32414521728, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetVerticalWaveShearForcePositive
        /// </summary>
        [Test]
        [Description("Get vertical positive shear from Rule task")]
        public void Test10_GetVerticalWaveShearForcePositive()
        {
            double x = 122.2;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            var result = p_LC.RunPrivateMethodInUnitTest("GetVerticalWaveShearForcePositive", null, new double[] { x },
                null);

            Assert.IsNotNull(result);
            // The positive shear at x = 122.2 is expected as about 25065.35.
            Assert.AreEqual(25065.348520939686, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetVerticalWaveShearForceNegative
        /// </summary>
        [Test]
        [Description("Get vertical positive shear from Rule task")]
        public void Test11_GetVerticalWaveShearForceNegative()
        {
            double x = 122.2;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            var result = p_LC.RunPrivateMethodInUnitTest("GetVerticalWaveShearForceNegative", null, new double[] { x },
                null);

            Assert.IsNotNull(result);
            // The expected value is the exact negative of Test10's, so a change to either shear
            // case must keep the two mirrored.
            Assert.AreEqual(-25065.348520939686, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetWaveTorsionalMoment
        /// </summary>
        [Test]
        [Description("Get torsional moment from Rule task")]
        public void Test12_GetWaveTorsionalMoment()
        {
            // Tests 12 and 16 use x = 52.2 rather than 122.2.
            double x = 52.2;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            var result = p_LC.RunPrivateMethodInUnitTest("GetWaveTorsionalMoment", null, new double[] { x },
                null);

            Assert.IsNotNull(result);
            // With the state set above, the torsional moment is expected to be 0 at this x.
            Assert.AreEqual(0, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetShearForceCorrection
        /// </summary>
        [Test]
        [Description("Get shear force correction from Rule task")]
        public void Test13_GetShearForceCorrection()
        {
            double rX = 10;
            double frY = 30;
            double frZ = 25;
            double scantlingDraught = 30;
            double deadweightOfLc = 12345;
            double lambdaB = 1.2;
            double Y1 = 12;
            double Y2 = 88;
            double X = 112;
            double yCentreOfCargo = 104;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Ten positional inputs: the order rX, frY, frZ, scantlingDraught, deadweightOfLc,
            // lambdaB, Y1, Y2, X, yCentreOfCargo must match the order the method reads them.
            double[] inOutData = new double[] { rX, frY, frZ, scantlingDraught, deadweightOfLc, lambdaB, Y1, Y2, X, yCentreOfCargo };
            // This is one of the calls that passes a flag array: two flags, both false. Changing
            // their count or order changes the arguments the method receives.
            var result = p_LC.RunPrivateMethodInUnitTest("GetShearForceCorrection", null, inOutData,
                new bool[] { false, false });

            Assert.IsNotNull(result);
            // With these inputs and flags, the expected correction is about 154.264.
            Assert.AreEqual(154.2641221374047, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetExternalSeaPressureOnExposedDeck
        /// </summary>
        [Test]
        [Description("Get sea pressure on deck from Rule task")]
        public void Test14_GetExternalSeaPressureOnExposedDeck()
        {
            double x = 104;
            double y = 18.25;
            double z = 10;
            double B = 36.5;
            // Y1 equals y (18.25) and Y2 is 20.5. Test15 uses the same six values so that the two
            // deck-pressure methods are checked at the same point.
            double Y1 = 18.25;
            double Y2 = 20.5;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            double[] inOutData = new double[] { x, y, z, B, Y1, Y2 };
            // The six values are passed in the order x, y, z, B, Y1, Y2.
            var result = p_LC.RunPrivateMethodInUnitTest("GetExternalSeaPressureOnExposedDeck", null, inOutData, null);

            Assert.IsNotNull(result);
            // The expected deck pressure at this point is 0.
            Assert.AreEqual(0, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetExternalSeaPressuresOnExposedDeck
        /// </summary>
        [Test]
        [Description("Get sea pressure on deck from Rule task")]
        public void Test15_GetExternalSeaPressuresOnExposedDeck()
        {
            double x = 104;
            double y = 18.25;
            double z = 10;
            double B = 36.5;
            double Y1 = 18.25;
            double Y2 = 20.5;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Same six inputs as Test14, plus a seventh slot starting at 0 that receives the
            // output.
            double[] inOutData = new double[] { x, y, z, B, Y1, Y2, 0 };
            // The return value is ignored; the result is taken from the array afterwards.
            p_LC.RunPrivateMethodInUnitTest("GetExternalSeaPressuresOnExposedDeck", null,
                inOutData, null);

            // Index 6 is the output slot, so the array must be at least seven long.
            double ZOutValue = inOutData[6];

            Assert.IsNotNull(ZOutValue);
            // The output expected here is 0, matching the single-value result in Test14.
            Assert.AreEqual(0, ZOutValue, 0.001);
        }

        /// <summary>
        /// Call Rule task GetLoadFactorCqw
        /// </summary>
        [Test]
        [Description("Get load factor Cqw from Rule task")]
        public void Test16_GetLoadFactorCqw()
        {
            double x = 52.2;
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // x = 52.2, the same position as Test12.
            var result = p_LC.RunPrivateMethodInUnitTest("GetLoadFactorCqw", null, new double[] { x },
                null);

            Assert.IsNotNull(result);
            // With this x and state, the expected Cqw is 0.0928571.
            Assert.AreEqual(0.09285714285714286, result, 0.001);
        }

        /// <summary>
        /// Call Rule task Get_fT
        /// </summary>
        [Test]
        [Description("Get fT factor from Rule task")]
        public void Test17_Get_fT()
        {
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // The name string is GetfT, and it must match the private method name exactly for the
            // lookup by name to find it.
            var result = p_LC.RunPrivateMethodInUnitTest("GetfT", null, null, null);

            Assert.IsNotNull(result);
            // The expected 0.9642857 equals 13.5 divided by 14, the draught set in this test over
            // the mT set in createDummyShip.
            Assert.AreEqual(0.96428571428571430, result, 0.001);
        }

        /// <summary>
        /// Call Rule task GetDryCargoFactor
        /// </summary>
        [Test]
        [Description("Get dry cargo factor from Rule task")]
        public void Test18_GetDryCargoFactor()
        {
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // No double inputs are passed; the single false flag is the only argument.
            var result = p_LC.RunPrivateMethodInUnitTest("GetDryCargoFactor", null,
                null, new[] { false });

            Assert.IsNotNull(result);
            // With that flag false, the expected factor is exactly 1.
            Assert.AreEqual(1, result, 0.001);
        }

        /// <summary>
        /// Call Rule task CalculateBulkLoadFillingHeightFullyFilledHold
        /// </summary>
        [Test]
        [Description("Get filling height from Rule task")]
        public void Test19_CalculateBulkLoadFillingHeightFullyFilledHold()
        {
            // The starting value 15 is replaced through the ref argument, so the assertion checks
            // the computed height, not this input.
            double intifiallength = 15;
            CsisShip csisShip = createDummyShip();

            // The compartment is created in the ship's own CompAndLoads data set, and the same
            // ship is passed to the load-conditions object and the cross-section component below.
            CCompartment compartment = CompartmentsDSF.NewCompartment(csisShip.CompAndLoads.DataSet, "DummyCompartment");
            compartment.mId = "compId";
            // A new GUID each run gives the compartment an OID that differs from run to run.
            compartment.C_OID = Guid.NewGuid().ToString();


            // The hopper, topside, hatch and centre-of-gravity values below are the geometry the
            // filling-height calculation works from, so changing any of them can move the expected
            // 16.9965.
            CCompGeometryAttr ccompGeometryAttr = compartment.GetCCompGeometryAttr;
            ccompGeometryAttr.mYHopperBot = 12;
            ccompGeometryAttr.mZHopperBot = 13;
            ccompGeometryAttr.mYHopperTop = 14;
            ccompGeometryAttr.mZHopperTop = 15;
            ccompGeometryAttr.mYTopSideBottomOuter = 16;
            ccompGeometryAttr.mZTopSideBottomOuter = 17;
            ccompGeometryAttr.mYTopSideBottomInner = 18;
            ccompGeometryAttr.mZTopSideBottomInner = 19;
            ccompGeometryAttr.mYTopSideTopInner = 20;
            ccompGeometryAttr.mZTopSideTopInner = 21;
            ccompGeometryAttr.mCompXcog = 112;
            ccompGeometryAttr.mCompYcog = 0;
            ccompGeometryAttr.mCompZcog = 12;
            ccompGeometryAttr.mTankLength = 120;
            ccompGeometryAttr.mBreadthOfHatch = 20;
            ccompGeometryAttr.mLengthOfHatch = 30;
            ccompGeometryAttr.mTankHeight = 24;
            ccompGeometryAttr.mTopOfHatch = 25.5;
            // The compartment is typed as a dry bulk cargo hold, the one compartment type this
            // test sets up.
            compartment.GetCCompAttr.mCSRCompartmentType = (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold;


            // The load-conditions object is built after the compartment has been added to the
            // ship's data.
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Only this test sets CrossSectionComponent. It uses the same ship and is assigned
            // before the calculation runs.
            var crossSectionComponent = new CrossSectionComponent();
            crossSectionComponent.Ship = csisShip;
            p_LC.CrossSectionComponent = crossSectionComponent;

            // The bounding box is attached to the compartment after p_LC is built but before the
            // call, so it is in place when the calculation runs.
            CBoundingBox bbox = CompartmentsDSF.NewCBoundingBox(compartment);
            bbox.mBBoxMaxX = 280000;
            bbox.mBBoxMaxY = 18000;
            bbox.mBBoxMaxZ = 21000;
            
            // The method is expected to return true and to overwrite intifiallength through ref.
            Assert.IsTrue(p_LC.CalculateBulkLoadFillingHeightFullyFilledHold(ref intifiallength));

            Assert.IsNotNull(intifiallength);
            // The initial 15 becomes about 16.9965 with the geometry above.
            Assert.AreEqual(16.99650425, intifiallength, 0.001);
        }

        /// <summary>
        /// Call Rule task GetAccelerationsInCog
        /// </summary>
        [Test]
        [Description("Get accelerations in COG from Rule task")]
        public void Test20_GetAccelerationsInCog()
        {
            CsisShip csisShip = createDummyShip();
            HSRFEMCommands_LoadConditions p_LC = new HSRFEMCommands_LoadConditions(csisShip);

            p_LC.SetLoadCase(10); // LoadCaseType.HsrConditionHoggingMaximumDraught);
            p_LC.SetIsHarbourCondition(false);
            p_LC.SetDraught(13.5);
            p_LC.SetGM(4.38);
            p_LC.Setkr(12.775);
            p_LC.SetProbLevel(0); // SNCurvePercentiles.DesignCriterionRules
            p_LC.SetIsHoggingCondition(false);

            // Seven out values come back from one public call instead of through a private-method
            // lookup.
            double aSurge, aSway, aHeave, pitch, roll, pitchAmplitude, rollAmplitude;
            // The out order is surge, sway, heave, pitch, roll, pitch amplitude, roll amplitude,
            // and each is checked by name below.
            p_LC.GetAccelerationsInCog(out aSurge, out aSway, out aHeave, out pitch, out roll,
                out pitchAmplitude, out rollAmplitude);

            Assert.IsNotNull(aSurge);
            Assert.IsNotNull(aSway);
            Assert.IsNotNull(aHeave);
            Assert.IsNotNull(pitch);
            Assert.IsNotNull(roll);
            Assert.IsNotNull(pitchAmplitude);
            Assert.IsNotNull(rollAmplitude);

            // Each assertion carries a label so a failure names the value that drifted.
            Assert.AreEqual(0.70271730135569112, aSurge, 0.001, "aSurge");
            Assert.AreEqual(1.0540759520335368, aSway, 0.001, "aSway");
            // The expected heave, 3.5135865, is five times the expected surge, 0.7027173.
            Assert.AreEqual(3.5135865067784557, aHeave, 0.001, "aHeave");
            Assert.AreEqual(0.038700809151487151, pitch, 0.001, "aPitch");
            Assert.AreEqual(0.096195131248866262, roll, 0.001, "aRoll");
            // The two amplitudes repeat the results of Test07 and Test06, so this public path and
            // the private amplitude methods must agree.
            Assert.AreEqual(8.744162349505816, pitchAmplitude, 0.001, "pitchAmplitude");
            Assert.AreEqual(27.68535549451365, rollAmplitude, 0.001, "rollAmplitude");
        }
    }
}
