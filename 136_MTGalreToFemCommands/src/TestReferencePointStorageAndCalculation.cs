/*
 * Checks the protected GetCsisReferencePointSettings through a subclass of
 * GALRETOFEMCommands_LoadConditions. It covers three cases: no attribute row, an empty attribute
 * row, and a row holding a stored string. With no row or an empty one, the method should return
 * the default calculation mode with zero offsets. The default depends on whether GeniE 8.11 or
 * later is installed. A Specified mode with offsets written by ReferencePointInputToStorageString
 * should read back within 1e-3.
 */
#nullable enable
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using NUnit.Framework;
using System.Linq;
namespace MT_GalreToFemCommands;

[TestFixture]
public class TestReferencePointStorageAndCalculation
{
    /// <summary>
    /// Assigned in Test01 before use. The null! only satisfies nullable analysis.
    /// </summary>
    TestProtectedFunctions _testProtectedFunctions = null!;
    [Test]
    [Description("Get sea static pressure from Rule task")]
    public void Test01_GetHarbourSeaPressure()
    {
        CsisShip csisShip = new CsisShip("DummyTestVessel");
        csisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory = 60;
        csisShip.ShipData.CVesselPrincipleDataAttr.mRuleEdition = 202307;
        csisShip.ShipData.CVesselPrincipleDataAttr.mLpp = 223;
        csisShip.ShipData.CVesselPrincipleDataAttr.mLrule = 220;
        csisShip.ShipData.CVesselPrincipleDataAttr.mLll = 223;
        csisShip.ShipData.CVesselPrincipleDataAttr.mB = 36.5;
        csisShip.ShipData.CVesselPrincipleDataAttr.mCb = 0.8546;
        csisShip.ShipData.CVesselPrincipleDataAttr.mD = 20;
        csisShip.ShipData.CVesselPrincipleDataAttr.mDll = 20;
        csisShip.ShipData.CVesselPrincipleDataAttr.mT = 14;
        _testProtectedFunctions = new TestProtectedFunctions();
        _testProtectedFunctions.SetCSISShip(csisShip);
        // The ship's principal data is set up in the test, but the checks themselves read only the
        // comp-load attribute table and the reference point string.
        _testProtectedFunctions.CheckRefPointStorageString();
    }
}

/// <summary>
/// Gives the test access to the protected _csisShip and GetCsisReferencePointSettings.
/// </summary>
internal class TestProtectedFunctions : GALRETOFEMCommands_LoadConditions
{
    public TestProtectedFunctions(CsisShip csisShip) : base(csisShip) { }
    public TestProtectedFunctions() : base(new CsisShip("DummyTestVessel")) { }
    internal void CheckRefPointStorageString()
    {
        // The new ship's attribute table must start empty, so the first case really runs with no
        // row.
        CCompLoadAttr? csisCompLoadAttr = _csisShip.CompAndLoads.DataSet.CCompLoadAttrTable.FirstOrDefault();
        Assert.IsNull(csisCompLoadAttr);
        HsrReferencePointCalcEnum referencePointCalcEnum = default;
        double xOffest = 0, yOffest = 0, zOffset = 0;

        GetCsisReferencePointSettings(null, out referencePointCalcEnum, out xOffest, out yOffest, out zOffset);
        HsrReferencePointCalcEnum expectedReferencePointCalcEnum =
            HsrReferencePointCalcEnum.GenieCalc;
        string errMsg;
        bool rightVersion;
        // The expected default depends on the machine. It is GenieCalc when the GeniE check passes
        // and NhDefault otherwise.
        if (!FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled("GeniE", "8.11", out errMsg, out rightVersion))
        {
            expectedReferencePointCalcEnum = HsrReferencePointCalcEnum.NhDefault;
        }
        Assert.AreEqual(expectedReferencePointCalcEnum, referencePointCalcEnum);
        Assert.AreEqual(0, xOffest, 1e-3);
        Assert.AreEqual(0, yOffest, 1e-3);
        Assert.AreEqual(0, zOffset, 1e-3);


        // The row is created but not added to the table. Its empty mReferencePointLoadTop is
        // expected to give the same defaults as a null row.
        csisCompLoadAttr = _csisShip.CompAndLoads.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();
        GetCsisReferencePointSettings(csisCompLoadAttr, out referencePointCalcEnum, out xOffest, out yOffest, out zOffset);

        Assert.AreEqual(expectedReferencePointCalcEnum, referencePointCalcEnum);
        Assert.AreEqual(0, xOffest, 1e-3);
        Assert.AreEqual(0, yOffest, 1e-3);
        Assert.AreEqual(0, zOffset, 1e-3);

        referencePointCalcEnum = HsrReferencePointCalcEnum.Specified;
        xOffest = 1.1;
        yOffest = 2.2;
        zOffset = 3.3;
        // Round trip: Specified with offsets 1.1, 2.2 and 3.3 is encoded into
        // mReferencePointLoadTop, then parsed back by GetCsisReferencePointSettings.
        string storedString = HsrReferencePointCalculation.ReferencePointInputToStorageString(referencePointCalcEnum, xOffest, yOffest, zOffset);
        csisCompLoadAttr.mReferencePointLoadTop = storedString;
        GetCsisReferencePointSettings(csisCompLoadAttr, out referencePointCalcEnum, out xOffest, out yOffest, out zOffset);
        Assert.AreEqual(HsrReferencePointCalcEnum.Specified, referencePointCalcEnum);
        Assert.AreEqual(1.1, xOffest, 1e-3);
        Assert.AreEqual(2.2, yOffest, 1e-3);
        Assert.AreEqual(3.3, zOffset, 1e-3);
    }
}
