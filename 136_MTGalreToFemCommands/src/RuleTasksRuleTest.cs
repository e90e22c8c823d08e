/*
 * Checks single load, pressure, acceleration and compartment results that
 * GALRETOFEMCommands_LoadConditions produces for one fixed test ship. Each test builds a fresh
 * ship with createDummyShip, wraps it in a new load-condition object and sets its condition state
 * through the Set... calls. It then calls either a public method or a private one reached by name
 * through RunPrivateMethodInUnitTest, passing inputs in double, bool and object arrays. Several
 * private methods hand back results by writing into slots of the passed double array, which the
 * test reads after the call. No state is kept between tests, and every expected value is compared
 * within 0.001.
 */
using System;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using NUnit.Framework;

namespace MT_GalreToFemCommands;

/// <summary>
/// NUnit finds the tests through the fixture attribute. The class has no fields, so each test
/// starts from its own newly built ship and load-condition object, and the tests can run in any
/// order.
/// </summary>
[TestFixture]
public class RuleTasksRuleTest
{
    /// <summary>
    /// Returns a new ship on every call, so changes one test makes to the ship's data sets are
    /// never seen by another.
    /// </summary>
    private CsisShip createDummyShip()
    {
        // The nested initializers under ShipData have no new, so C# assigns into the ShipData and
        // attribute objects that already exist after construction rather than replacing them; if
        // those objects were null the initializer would throw a NullReferenceException. The rule
        // category is stored as an int, so the enum is cast. These principal values sit behind
        // every expected number below. The tests reuse breadth 36.5 as their breadth argument, and
        // Test23 divides by the same 223 as mLpp.
        return new CsisShip("DummyTestVessel")
        {
            ShipData =
            {
                CVesselClassNotationsAttr =
                {
                    mRuleCategory = (int) RuleCategories.GALRETO
                },
                CVesselPrincipleDataAttr =
                {
                    mRuleEdition = 202307,
                    mLpp = 223,
                    mLrule = 220,
                    mLll = 223,
                    mB = 36.50,
                    mCb = 0.8546,
                    mD = 20,
                    mDll = 20,
                    mT = 14
                }
            }
        };
    }
    
    /// <summary>
    /// Harbour case: load case 23 with the harbour flag on. Apart from these two settings the state
    /// matches Test02, which expects 81.856 at the same point where this test expects 35.193.
    /// </summary>
    [Test]
    [Description("Get sea static pressure from Rule task")]
    public void Test01_GetHarbourSeaPressure()
    {
        var x = 104.0;
        // 18.25 is half of the 36.5 breadth passed below.
        var y = 18.25;
        var z = 10.0;
        var breadth = 36.5;
        // The private method receives only coordinates and breadth, so the draught, GM and other
        // condition values must be set on the object before the call.
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        // The same seven setters appear in almost every test, and the expected numbers belong to
        // exactly these values.
        loadCase.SetLoadCase(23);
        loadCase.SetIsHarbourCondition(true);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        // After the method name come a null, the double inputs, a bool array and an object array,
        // with unused arrays passed as null. Here the double array carries x, y, z and breadth in
        // that order.
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetExternalSeaPressure", null,
            new double[] {x, y, z, breadth}, null, null);
        Assert.IsNotNull(pressure);
        // The 0.001 tolerance absorbs floating-point differences in the last digits of the long
        // expected value.
        Assert.AreEqual(35.193374999999996, pressure, 0.001);
    }
    
    /// <summary>
    /// Non-harbour case: load case 10 with the harbour flag off, at the same point and breadth as
    /// Test01.
    /// </summary>
    [Test]
    [Description("Get sea dynamic pressure from Rule task")]
    public void Test02_GetDynamicSeaPressure()
    {
        var x = 104.0;
        var y = 18.25;
        var z = 10.0;
        var breadth = 36.5;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetExternalSeaPressure", null,
            new double[] {x, y, z, breadth}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(81.85624435494064, pressure, 0.001);
    }
    
    /// <summary>
    /// No condition setter is called, so the expected 14.94475 belongs to the ship data, the
    /// object's default state and the three inputs 25, 21 and 20, in that order.
    /// </summary>
    [Test]
    [Description("Get sea pressure on hatch cover from Rule task")]
    public void Test03_GetExternalSeaPressuresHatchCover()
    {

        // The object is built inline and not kept, because nothing is read from it after the call.
        double pressure = new GALRETOFEMCommands_LoadConditions(createDummyShip()).RunPrivateMethodInUnitTest(
            "GetExternalSeaPressuresHatchCover", null,
            new double[] {25, 21, 20}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(14.94475, pressure, 0.001);
    }
    
    /// <summary>
    /// No inputs are passed, so the factor comes from the object's state. With load case 10 it is
    /// expected to be 0.8.
    /// </summary>
    [Test]
    [Description("Get heading correction factor for sea pressure from Rule task")]
    public void Test04_GetHeadingCorrectionFactor()
    {
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        // Every input array is null because the method takes no arguments.
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetHeadingCorrectionFactor", null, null, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(0.8, pressure, 0.001);
    }
    /// <summary>
    /// The six-slot array carries x, y and z in slots 0 to 2 and three zeroed slots. After the
    /// call, slots 4 and 5 are read as roll and pitch amplitudes, while the return value itself is
    /// expected to be 0.
    /// </summary>
    [Test]
    [Description("Get Accelerations from Rule task")]
    public void Test05_GetAccelerations()
    {
        var x = 104.0;
        var y = 18.25;
        var z = 10.0;
        var dummyShip = createDummyShip();
        var femCommandsLoadConditions = new GALRETOFEMCommands_LoadConditions(dummyShip);
        femCommandsLoadConditions.SetLoadCase(10);
        femCommandsLoadConditions.SetIsHarbourCondition(false);
        femCommandsLoadConditions.SetDraught(13.5);
        femCommandsLoadConditions.SetGM(4.38);
        femCommandsLoadConditions.Setkr(12.775);
        femCommandsLoadConditions.SetProbLevel(0);
        femCommandsLoadConditions.SetIsHoggingCondition(false);

        // Gives ShipHM a current loading condition built from a fresh CLoadCondition row. The row
        // is created from the table but never added to it.
        CLoadCondition bulkDensityOverride = dummyShip.CompAndLoads.DataSet.CLoadConditionTable.NewCLoadCondition();
        femCommandsLoadConditions.ShipHM.Loads.CurrentLoadingCondition = new DNVRV5LoadingCondition(bulkDensityOverride, femCommandsLoadConditions.ShipHM);
        // An array is a reference type, so values the private method writes into this array are
        // visible here after the call.
        double[] loads = {x, y, z, 0, 0, 0};
        double amplitude = femCommandsLoadConditions.RunPrivateMethodInUnitTest("GetAccelerations",
            null, loads, null, null);
        Assert.IsNotNull(amplitude);
        Assert.AreEqual(0, amplitude, 0.001);
        // The expected roll of about -4.17 is not the 32.16 that Test06 expects from
        // GetRollAmplitude under the same ship state.
        var rollAmplitude = loads[4];
        var pitchAmplitude = loads[5];
        Assert.AreEqual(-4.166125422936478, rollAmplitude, 0.001);
        Assert.AreEqual(0.7389912379296416, pitchAmplitude, 0.001);
    }
    /// <summary>
    /// SetLoadCase is not called here. Test20, which sets load case 10, expects the same 32.157
    /// roll amplitude, so the two tests agree with and without a load case set.
    /// </summary>
    [Test]
    [Description("Get roll amplitude from Rule task")]
    public void Test06_GetRollAmplitude()
    {
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetRollAmplitude", null, null, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(32.15749030876994, pressure, 0.001);
    }
    /// <summary>
    /// Like Test06, no load case is set. The expected 10.219 matches the pitch amplitude Test20
    /// expects from GetAccelerationsInCog.
    /// </summary>
    [Test]
    [Description("Get pitch amplitude from Rule task")]
    public void Test07_GetPitchAmplitude()
    {
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetPitchAmplitude", null, null, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(10.21914448008949, pressure, 0.001);
    }
    /// <summary>
    /// The single input, 122.2, is passed in the double array. It is not the ship's mLpp of 223.
    /// </summary>
    [Test]
    [Description("Get vertical bending moment from Rule task")]
    public void Test08_GetVerticalWaveBendingMoment()
    {
        var lpp = 122.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        // The result is named pressure, as in the other tests, but it is the bending moment.
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetVerticalWaveBendingMoment", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(213822.76901536307, pressure, 0.001);
    }
    /// <summary>
    /// Same input and state as Test08. The expected horizontal moment, 242607, is larger than the
    /// vertical 213822.
    /// </summary>
    [Test]
    [Description("Get horizontal bending moment from Rule task")]
    public void Test09_GetHorizontalWaveBendingMoment()
    {
        var lpp = 122.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetHorizontalWaveBendingMoment", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(242607.02682801918, pressure, 0.001);
    }
    /// <summary>
    /// Positive shear. Test11 expects exactly the negated value for the same input and state.
    /// </summary>
    [Test]
    [Description("Get vertical positive shear from Rule task")]
    public void Test10_GetVerticalWaveShearForcePositive()
    {
        var lpp = 122.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetVerticalWaveShearForcePositive", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(26395.6932135349, pressure, 0.001);
    }
    /// <summary>
    /// Expects the negative of Test10's 26395.69, so the two methods are expected to give equal
    /// magnitudes with opposite signs here.
    /// </summary>
    [Test]
    [Description("Get vertical positive shear from Rule task")]
    public void Test11_GetVerticalWaveShearForceNegative()
    {
        var lpp = 122.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetVerticalWaveShearForceNegative", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(-26395.6932135349, pressure, 0.001);
    }
    /// <summary>
    /// With input 52.2 and load case 10, the torsional moment is expected to be 0 within tolerance.
    /// </summary>
    [Test]
    [Description("Get torsional moment from Rule task")]
    public void Test12_GetWaveTorsionalMoment()
    {
        var lpp = 52.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetWaveTorsionalMoment", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(0, pressure, 0.001);
    }
    
    /// <summary>
    /// Ten values are packed by position in this order: x, lpp, d, dll, disp, dict, tank1Length,
    /// tank1Start, tank1End and xLev. xLev of 104 lies inside the 88 to 112 span given by
    /// tank1Start and tank1End.
    /// </summary>
    [Test]
    [Description("Get shear force correction from Rule task")]
    public void Test13_GetShearForceCorrection()
    {
        // These ints are implicitly widened to double when placed in the double array initializer
        // below. Only dict, 1.2, is a double already.
        var x = 10;
        var lpp = 30;
        var d = 25;
        var dll = 30;
        var disp = 12345;
        var dict = 1.2;
        var tank1Length = 12;

        var tank1Start= 88;
        var tank1End= 112;
        
        var xLev = 104;
        
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        // new bool[2] passes two flags, and both are false because that is the default for a new
        // bool array.
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetShearForceCorrection", null, new double[] {x
                ,lpp
                ,d
                ,dll
                ,disp
                ,dict
                ,tank1Length
                ,tank1Start
                ,tank1End
                ,xLev}, new bool[2],null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(154.2641221374047, pressure, 0.001);
    }
    
    /// <summary>
    /// The seven slots are x, y, 20, breadth, a roll value, 19.5, and slot 6, which starts at 0 and
    /// is read back as the dynamic deck pressure.
    /// </summary>
    [Test]
    [Description("Get sea pressure on deck from Rule task")]
    public void Test15_GetExternalSeaPressuresOnExposedDeck()
    {
        var x = 104.0;
        // y is negative here, the mirror of the 18.25 used in the other tests.
        var y = -18.25;
        var breadth = 36.5;
        
        // The roll value reuses the same -18.25 as y.
        var rollAmpl = -18.25;
        double[] loads = {x, y, 20, breadth, rollAmpl, 19.5, 0};

        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        loadCase.RunPrivateMethodInUnitTest("GetExternalSeaPressuresOnExposedDeck", null, loads, null, null);
        // Reads the value the method leaves in slot 6 after the call.
        var pressureDynamic = loads[6];
        Assert.IsNotNull(pressureDynamic);
        Assert.AreEqual(0, pressureDynamic, 0.001);
    }
    
    /// <summary>
    /// The single input, 52.2, gives an expected factor of about 0.0929 under load case 10.
    /// </summary>
    [Test]
    [Description("Get load factor Cqw from Rule task")]
    public void Test16_GetLoadFactorCqw()
    {
        var lpp = 52.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetLoadFactorCqw", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(0.09285714285714286, pressure, 0.001);
    }
    
    /// <summary>
    /// No inputs are passed. The expected 0.9642857 equals 13.5 divided by 14, which are the
    /// draught set below and the ship's mT.
    /// </summary>
    [Test]
    [Description("Get fT factor from Rule task")]
    public void Test17_Get_fT()
    {
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetfT", null, null, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(0.9642857142857143, pressure, 0.001);
    }
    
    /// <summary>
    /// new bool[1] passes one flag, false by default. With it the factor is expected to be exactly
    /// 1.
    /// </summary>
    [Test]
    [Description("Get dry cargo factor from Rule task")]
    public void Test18_GetDryCargoFactor()
    {
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetDryCargoFactor", null, null, new bool[1], null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(1, pressure, 0.001);
    }
    
    /// <summary>
    /// Builds one compartment by hand and marks it as a void space. It then gives the
    /// load-condition object a cross-section component for the same ship and checks that the public
    /// method returns true and writes 16.9965 through its ref argument.
    /// </summary>
    [Test]
    [Description("Get filling height from Rule task")]
    public void Test19_CalculateBulkLoadFillingHeightFullyFilledHold()
    {
        var bulkDensity = 0.123456789*15;
 
        var dummyShip = createDummyShip();
        
        // The compartment is created in the ship's own CompAndLoads data set, the same ship later
        // passed to the load-condition object.
        CCompartment compartment = CompartmentsDSF.NewCompartment(dummyShip.CompAndLoads.DataSet, "DummyCompartment");
        compartment.mId = "compId";
        // A new GUID gives the row an object id that differs from every other test run.
        compartment.C_OID = Guid.NewGuid().ToString();
        compartment.mName = "DummyName";
        CCompGeometryAttr geometryAttribute1 = compartment.GetCCompGeometryAttr;
        // Each geometry value is 0.123456789 plus a different whole number, so no two fields hold
        // the same value.
        geometryAttribute1.mYHopperBot = 0.123456789 + 11;
        geometryAttribute1.mZHopperBot = 0.123456789 + 12;
        geometryAttribute1.mYHopperTop = 0.123456789 + 13;
        geometryAttribute1.mZHopperTop = 0.123456789 + 14;
        geometryAttribute1.mYTopSideBottomOuter = 0.123456789 + 15;
        geometryAttribute1.mZTopSideBottomOuter = 0.123456789 + 16;
        geometryAttribute1.mYTopSideBottomInner = 0.123456789 + 17;
        geometryAttribute1.mZTopSideBottomInner = 0.123456789 + 18;
        geometryAttribute1.mYTopSideTopInner = 0.123456789 + 19;
        geometryAttribute1.mZTopSideTopInner = 0.123456789 + 20;
        geometryAttribute1.mCompXcog = 0.123456789 + 111;
        geometryAttribute1.mCompYcog = 0.123456789 + 0;
        geometryAttribute1.mCompZcog = 0.123456789 + 11;
        geometryAttribute1.mTankLength = 0.123456789 + 119;
        geometryAttribute1.mBreadthOfHatch = 0.123456789 + 19;
        geometryAttribute1.mLengthOfHatch = 0.123456789 + 29;
        geometryAttribute1.mTankHeight = 0.123456789 + 23;
        // The hatch top uses 1.2333 as its base instead of 0.123456789.
        geometryAttribute1.mTopOfHatch = 1.2333 + 24;
        
        // The enum is cast to short because the attribute field holds a short.
        compartment.GetCCompAttr.mCSRCompartmentType = (short)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.VoidSpace;
        var loadCase = new GALRETOFEMCommands_LoadConditions(dummyShip);
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        // The cross-section component is given the same ship instance that owns the compartment's
        // data set.
        loadCase.CrossSectionComponent = new CrossSectionComponent {Ship = dummyShip};

        // The bounding box is attached to the compartment after the load-condition object is
        // built. Only its three maxima are set.
        CBoundingBox bBox1 = CompartmentsDSF.NewCBoundingBox(compartment);
        bBox1.mBBoxMaxX = 0.123456789 + 279222;
        bBox1.mBBoxMaxY = 0.123456789 + 17999;
        bBox1.mBBoxMaxZ = 0.123456789 + 21000;
        
        // fillingHeight starts at 0 and is overwritten through the ref parameter, and the bool
        // return is asserted true.
        double fillingHeight = 0;
        Assert.IsTrue(loadCase.CalculateBulkLoadFillingHeightFullyFilledHold(ref fillingHeight));
        Assert.IsNotNull(fillingHeight);
        Assert.AreEqual(16.99650425, fillingHeight, 0.001);
    }
    
    
    
    /// <summary>
    /// GetAccelerationsInCog is public and returns seven values through out parameters. Its pitch
    /// and roll amplitudes are expected to equal those in Test07 and Test06.
    /// </summary>
    [Test]
    [Description("Get accelerations in COG from Rule task")]
    public void Test20_GetAccelerationsInCog()
    {
        
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);

        // The out variables are declared inline, so C# guarantees each is assigned once the call
        // returns.
        loadCase.GetAccelerationsInCog(
            out double aSurge,
            out double aSway,
            out double aHeave,
            out double aPitch,
            out double aRoll,
            out double pitchAmplitude,
            out double rollAmplitude);
        Assert.IsNotNull(aSurge);
        Assert.IsNotNull(aSway);
        Assert.IsNotNull(aHeave);
        Assert.IsNotNull(aPitch);
        Assert.IsNotNull(aRoll);
        Assert.IsNotNull(pitchAmplitude);
        Assert.IsNotNull(rollAmplitude);
        // The name passed as the message identifies which of the seven components failed.
        Assert.AreEqual(1.1470372414995813, aSurge, 0.001, nameof(aSurge));
        Assert.AreEqual(1.9178797054659507, aSway, 0.001, nameof(aSway));
        Assert.AreEqual(3.5490173639682583, aHeave, 0.001, nameof(aHeave));
        Assert.AreEqual(0.0541205151002416, aPitch, 0.001, nameof(aPitch));
        Assert.AreEqual(0.1117339454607791, aRoll, 0.001, nameof(aRoll));
        Assert.AreEqual(10.21914448008949, pitchAmplitude, 0.001, nameof(pitchAmplitude));
        Assert.AreEqual(32.15749030876994, rollAmplitude, 0.001, nameof(rollAmplitude));
    }

    
    /// <summary>
    /// The single input, 22.2, gives an expected y envelope of about 6.857 under load case 10.
    /// </summary>
    [Test]
    [Description("Get envelope acceleration y from Rule task")]
    public void Test21_GetEnvelopeAccelerationY()
    {
        var lpp = 22.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetEnvelopeAccelerationY", null, new double[] {lpp}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(6.856778361697607, pressure, 0.001);
    }
    
    /// <summary>
    /// Two inputs go in this order: lpp, then d, both 22.2 here.
    /// </summary>
    [Test]
    [Description("Get envelope acceleration z from Rule task")]
    public void Test22_GetEnvelopeAccelerationZ()
    {
        var lpp = 22.2;
        var d = 22.2;
        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        double pressure = loadCase.RunPrivateMethodInUnitTest("GetEnvelopeAccelerationZ", null, new double[] {lpp, d}, null, null);
        Assert.IsNotNull(pressure);
        Assert.AreEqual(6.135751029817646, pressure, 0.001);
    }
    
    /// <summary>
    /// Load case 18, at a point given by formulas: x = 1 + 1.5 × 104 / 223 ≈ 1.6996, y = 4 × 1.8465
    /// − 0.8 = 6.586, z = 5 × 36.5 / (8 × 104) + 0.1 ≈ 0.3194. All three loads are expected to stay
    /// 0, while Test25 with the same inputs expects a nonzero x.
    /// </summary>
    [Test]
    [Description("Get Accelerations from Rule task")]
    public void Test23_GetAccelerationsHeavyUnitEnvelope()
    {
        // The 1.5 literal is a double, so x is a double. y and z use only float literals, so they
        // are floats and carry float rounding.
        var x = 1 + 1.5 * 104f / 223f;
        var y = 4f * 1.8465f  -0.8f;
        var z = (5f * 36.5f) / (8f * 104f) + 0.1f;
        var dummyShip = createDummyShip();
        var femCommandsLoadConditions = new GALRETOFEMCommands_LoadConditions(dummyShip);
        femCommandsLoadConditions.SetLoadCase(18);
        femCommandsLoadConditions.SetIsHarbourCondition(false);
        femCommandsLoadConditions.SetDraught(13.5);
        femCommandsLoadConditions.SetGM(4.38);
        femCommandsLoadConditions.Setkr(12.775);
        femCommandsLoadConditions.SetProbLevel(0);
        femCommandsLoadConditions.SetIsHoggingCondition(false);
        
        // The same CLoadCondition row is both wrapped as ShipHM's current loading condition and
        // passed directly to the method.
        CLoadCondition bulkDensityOverride = dummyShip.CompAndLoads.DataSet.CLoadConditionTable.NewCLoadCondition();
        femCommandsLoadConditions.ShipHM.Loads.CurrentLoadingCondition = new DNVRV5LoadingCondition(bulkDensityOverride, femCommandsLoadConditions.ShipHM);
        // The three loads start at 0 and are written back through ref parameters.
        double loadX = 0;
        double loadY = 0;
        double loadZ = 0;
        femCommandsLoadConditions.GetAccelerationsHeavyUnitEnvelope(bulkDensityOverride, x, y, z,
            ref loadX, ref loadY, ref loadZ);
        Assert.IsNotNull(loadX);
        Assert.AreEqual(0, loadX, 0.001);
        Assert.AreEqual(0, loadY, 0.001);
        Assert.AreEqual(0, loadZ, 0.001);
    }
    
    
    /// <summary>
    /// The five slots are x, y, z, breadth and a zeroed slot 4, which is read back as the lower
    /// dynamic pressure. z is 5 here rather than the 10 used in Test01 and Test02.
    /// </summary>
    [Test]
    [Description("Get sea pressures from Rule task")]
    public void Test24_GetExternalSeaPressures()
    {
        var x = 104.0;
        var y = 18.25;
        var z = 5.0;
        var breadth = 36.5;
        // Slot 4 must exist in the array for the value to be written back there.
        double[] loads = {x, y, z, breadth, 0};

        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        loadCase.RunPrivateMethodInUnitTest("GetExternalSeaPressures", null, loads, null, null);
        double pressureDynamicLower = loads[4];
        Assert.IsNotNull(pressureDynamicLower);
        Assert.AreEqual(0, pressureDynamicLower, 0.001);
    }
    
    /// <summary>
    /// Same point, load case 18 and loading condition as Test23, but through the general envelope
    /// method. Only loadX is expected to be nonzero, about 0.990.
    /// </summary>
    [Test]
    [Description("Get Accelerations from Rule task")]
    public void Test25_GetAccelerationsEnvelope()
    {
        var x = 1 + 1.5 * 104f / 223f;
        var y = 4f * 1.8465f -0.8f ;
        var z = (5f * 36.5f) / (8f * 104f) + 0.1f;
        var dummyShip = createDummyShip();
        var femCommandsLoadConditions = new GALRETOFEMCommands_LoadConditions(dummyShip);
        femCommandsLoadConditions.SetLoadCase(18);
        femCommandsLoadConditions.SetIsHarbourCondition(false);
        femCommandsLoadConditions.SetDraught(13.5);
        femCommandsLoadConditions.SetGM(4.38);
        femCommandsLoadConditions.Setkr(12.775);
        femCommandsLoadConditions.SetProbLevel(0);
        femCommandsLoadConditions.SetIsHoggingCondition(false);
        
        CLoadCondition bulkDensityOverride = dummyShip.CompAndLoads.DataSet.CLoadConditionTable.NewCLoadCondition();
        femCommandsLoadConditions.ShipHM.Loads.CurrentLoadingCondition = new DNVRV5LoadingCondition(bulkDensityOverride, femCommandsLoadConditions.ShipHM);
        double loadX = 0;
        double loadY = 0;
        double loadZ = 0;
        femCommandsLoadConditions.GetAccelerationsEnvelope(bulkDensityOverride, x, y, z,
            ref loadX, ref loadY, ref loadZ);
        Assert.IsNotNull(loadX);
        Assert.AreEqual(0.9901929205499878, loadX, 0.001, nameof(loadX));
        Assert.AreEqual(0, loadY, 0.001, nameof(loadY));
        Assert.AreEqual(0, loadZ, 0.001, nameof(loadZ));
    }
    
    /// <summary>
    /// Builds a ballast water tank in the cargo area whose load row has a linked attribute row. It
    /// expects GetzST to give 12.3 from a test height input of 12300, a factor of 1000 smaller,
    /// rather than the air pipe top of 17500 or the bounding box top of 18000.
    /// </summary>
    [Test]
    [Description("Get Z_st from Rule task")]
    public void Test26_Get_zST()
    {
        var dummyShip = createDummyShip();
        var loadCase = new GALRETOFEMCommands_LoadConditions(dummyShip);
        loadCase.SetLoadCase(18);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        // Unlike Test19, the compartment is created from its table and then added to it.
        CCompartment compartment = dummyShip.CompAndLoads.DataSet.CCompartmentTable.NewCCompartment();
        compartment.mId = "compId";
        compartment.C_OID = Guid.NewGuid().ToString();
        compartment.mName = "DummyName";
        dummyShip.CompAndLoads.DataSet.CCompartmentTable.AddCCompartment(compartment);
        // The attribute, geometry and bounding box rows are each created for this compartment
        // through CompartmentsDSF.
        CCompAttr compAttr = CompartmentsDSF.NewCCompAttr(compartment);
        CCompGeometryAttr geometryAttr = CompartmentsDSF.NewCCompGeometryAttr(compartment);
        CBoundingBox bBox1 = CompartmentsDSF.NewCBoundingBox(compartment);
        bBox1.mBBoxMaxZ = 18000;
        // The load row is added to its table before the attribute row is linked to it and added in
        // turn.
        CCompLoad cargoLoad = dummyShip.CompAndLoads.DataSet.CCompLoadTable.NewCCompLoad();
        dummyShip.CompAndLoads.DataSet.CCompLoadTable.AddCCompLoad(cargoLoad);
        CCompLoadAttr loadAttribute2 = dummyShip.CompAndLoads.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();
        loadAttribute2.mPressureValveSettingS = 25;
        loadAttribute2.CCompLoad = cargoLoad;
        dummyShip.CompAndLoads.DataSet.CCompLoadAttrTable.AddCCompLoadAttr(loadAttribute2);
        // The load condition is wrapped for ShipHM, added to its table, and then set as the cargo
        // load's condition.
        CLoadCondition loadCondition = dummyShip.CompAndLoads.DataSet.CLoadConditionTable.NewCLoadCondition();
        loadCase.ShipHM.Loads.CurrentLoadingCondition = new DNVRV5LoadingCondition(loadCondition, loadCase.ShipHM);
        dummyShip.CompAndLoads.DataSet.CLoadConditionTable.AddCLoadCondition(loadCondition);
        cargoLoad.CLoadCondition = loadCondition;
        geometryAttr.mTestHeightUserInp = 12300;
        compAttr.mVesselArea = (short)GALDALOR.Nauticus.Hull.CsisModel.Enums.VesselAreaEnum.CargoArea;
        compAttr.mCSRCompartmentType = (short)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank;
        geometryAttr.mTopOfAirPipe = 17500;
        
        // An empty cross-section component is assigned to ShipHM here, while Test19 sets one with
        // a ship on the load-condition object itself.
        CrossSectionComponent crossSectionComponent = new CrossSectionComponent();
        loadCase.ShipHM.CrossSectionComponent = crossSectionComponent;
        // Only the object array is used, holding the compartment and then the load, in that order.
        double zSt = loadCase.RunPrivateMethodInUnitTest("GetzST", null, null, null, new object[]{compartment, cargoLoad});
        Assert.IsNotNull(zSt);
        Assert.AreEqual(12.3, zSt, 0.001, "z_St");
    }
    
    /// <summary>
    /// P0 is expected to equal the 25 set as mPressureValveSettingS on the load attribute row.
    /// </summary>
    [Test]
    [Description("Get P0 from Rule task")]
    public void Test27_Get_P0()
    {
        var dummyShip = createDummyShip();
        var loadCase = new GALRETOFEMCommands_LoadConditions(dummyShip);
        loadCase.SetLoadCase(18);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        CCompartment compartment = dummyShip.CompAndLoads.DataSet.CCompartmentTable.NewCCompartment();
        compartment.mId = "compId";
        compartment.C_OID = Guid.NewGuid().ToString();
        compartment.mName = "DummyName";
        dummyShip.CompAndLoads.DataSet.CCompartmentTable.AddCCompartment(compartment);
        CCompLoad cargoLoad = dummyShip.CompAndLoads.DataSet.CCompLoadTable.NewCCompLoad();
        dummyShip.CompAndLoads.DataSet.CCompLoadTable.AddCCompLoad(cargoLoad);
        CCompLoadAttr loadAttribute2 = dummyShip.CompAndLoads.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();
        loadAttribute2.mPressureValveSettingS = 25;
        loadAttribute2.CCompLoad = cargoLoad;
        dummyShip.CompAndLoads.DataSet.CCompLoadAttrTable.AddCCompLoadAttr(loadAttribute2);
        // The compartment data wrapper is built from ShipHM, the compartment and a false flag, and
        // is passed as the only object argument.
        DNVRV5CompartmentData compartmentData = new DNVRV5CompartmentData(loadCase.ShipHM, compartment, false);
        double P0 = loadCase.RunPrivateMethodInUnitTest("GetP0", null, null, null, new object[]{compartmentData});
        Assert.IsNotNull(P0);
        Assert.AreEqual(25, P0, 0.001, "z_St");
    }
    
    /// <summary>
    /// Calls GetDistributedDeckLoad with x, y, z and two zeroed slots. Slots 3 and 4 are read back
    /// as the static and dynamic pressures.
    /// </summary>
    [Test]
    [Description("Get sea pressures from Rule task")]
    public void Test28_GetExternalSeaPressures()
    {
        var x = 104.0;
        var y = 18.25;
        var z = 10.0;
        double[] loads = new[]{x, y, z, 0.0, 0.0};
        // A one-element bool array holding true is passed as the method's only flag.
        bool[] actualDraftMet = {true};

        var loadCase = new GALRETOFEMCommands_LoadConditions(createDummyShip());
        loadCase.SetLoadCase(10);
        loadCase.SetIsHarbourCondition(false);
        loadCase.SetDraught(13.5);
        loadCase.SetGM(4.38);
        loadCase.Setkr(12.775);
        loadCase.SetProbLevel(0);
        loadCase.SetIsHoggingCondition(false);
        loadCase.RunPrivateMethodInUnitTest("GetDistributedDeckLoad", null, loads, actualDraftMet, null);
        double pressureStatic = loads[3];
        double pressureDynamic = loads[4];
        Assert.IsNotNull(pressureStatic);
        // The static value is checked against a long double literal, and the 0.001 tolerance
        // covers its trailing rounding digits.
        Assert.AreEqual(98.10000000000001, pressureStatic, 0.001, "pStatic");
        Assert.AreEqual(43.41865353498165, pressureDynamic, 0.001, "pDynamic");
    }

}
