/*
 * Tests how GALRETOFEMCommands_LoadConditions.CreateXMLLiquidLoad turns a liquid compartment load
 * into XML, and what is in the JavaScript pressure function it embeds. Each test follows the same
 * order. It builds a context, adds a CCompLoad row and its attribute row, and makes the command.
 * It then creates the GRAPI document with one LoadCondition and adds an XML compartment with a
 * bounding box. Finally it runs CreateXMLLiquidLoad and reads back the newest LiquidCargoLoad
 * node. Most tests decode that node's base64 JSFunction text to UTF-8 and check fragments such as
 * rho, z_top and the Pls formula, for each load type and scenario.
 */
#nullable enable

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GRAPI;
using NUnit.Framework;
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace MT_GalreToFemCommands;

[TestFixture]
public class TestMelvenixLiquidLoadScript
{
    /// <summary>
    /// Uses the two-argument CreateLiquidCompLoad overload, so density is 0.8 and filling height is
    /// 12000 mm. The bounding box zmax is also 12, so z_top = 12 m holds whichever height the code
    /// picks. The load condition keeps the context's own scenario, because SetLoadConditionScenario
    /// is not called.
    /// </summary>
    [TestCase(CompLoadTypeEnum.FuelOil)]
    [TestCase(CompLoadTypeEnum.WB)]
    [TestCase(CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID_MUD_RVB_SHIPS)]
    [TestCase(CompLoadTypeEnum.BCLIQ2)]
    [TestCase(CompLoadTypeEnum.BCLIQ2_R)]
    public void CreateXMLLiquidLoad_CreatesScript_ForLoadType(CompLoadTypeEnum loadType)
    {
        var testContext = TestMelvenixBulkLoadScript.CreateContext();
        var compLoad = CreateLiquidCompLoad(testContext, loadType);
        var loadCmd = new GALRETOFEMCommands_LoadConditions(testContext.ShipHullModel.CsisShip);
        InitializeXmlLoadCase(loadCmd);
        AddXmlCompartment(loadCmd, testContext.Compartment, xmin: 0, ymin: -10, zmin: 0, xmax: 20, ymax: 10, zmax: 12);
        LiquidCargoLoadType xmlLiquidCargoLoad = CreateXmlLiquidCargoLoadAndGetIt(loadCmd, compLoad, testContext.LoadingCondition);
        string script = GetDecodedJavaScriptFromLiquidCargoLoadNode(xmlLiquidCargoLoad);

        Assert.Multiple(() =>
        {
            Assert.That(script, Is.Not.Empty);
            // Density 0.8 from the attribute row is expected to show up as 800 kg/m3.
            Assert.That(script, Does.Contain("rho = 800 kg/m3"));
            Assert.That(script, Does.Contain("z_top = 12 m;"));

            // Only BCLIQ2_R is expected to give an x_cog line. Its value of 10 m equals (xmin 0 +
            // xmax 20) / 2, which AddXmlCompartment writes as both the point in the compartment
            // and the centre of gravity.
            if (loadType == CompLoadTypeEnum.BCLIQ2_R)
            {
                Assert.That(script, Does.Not.Contain("function(x,y,z,x0,y0,z0,aX,aY,aZ)"));
                Assert.That(script, Does.Contain("x_cog = 10 m;"));
            }
            else
            {
                Assert.That(script, Does.Not.Contain("function(x,y,z,x0,y0,z0,aX,aY,aZ)"));
                Assert.That(script, Does.Not.Contain("x_cog"));
            }

            Assert.That(script, Does.Contain("Pls = rho * g * (z_top - z);"));
        });
    }

    /// <summary>
    /// Only WB is expected to map to WaterBallast. Every other liquid type listed here is expected
    /// to give the generic Liquid label.
    /// </summary>
    [TestCase(CompLoadTypeEnum.WB, "WaterBallast")]
    [TestCase(CompLoadTypeEnum.FuelOil, "Liquid")]
    [TestCase(CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID_MUD_RVB_SHIPS, "Liquid")]
    [TestCase(CompLoadTypeEnum.BCLIQ2, "Liquid")]
    [TestCase(CompLoadTypeEnum.BCLIQ2_R, "Liquid")]
    public void CreateXMLLiquidLoad_SetsExpectedTypeOfLiquid(CompLoadTypeEnum loadType, string expectedTypeOfLiquid)
    {
        var testContext = TestMelvenixBulkLoadScript.CreateContext();
        SetLoadConditionScenario(testContext.LoadingCondition, HSRLoadCaseEnum.Static, HSRLoadScenarioEnum.Seagoing_Ex);
        var compLoad = CreateLiquidCompLoad(testContext, loadType);
        var loadCmd = new GALRETOFEMCommands_LoadConditions(testContext.ShipHullModel.CsisShip);
        InitializeXmlLoadCase(loadCmd);
        AddXmlCompartment(loadCmd, testContext.Compartment, xmin: 0, ymin: -10, zmin: 0, xmax: 20, ymax: 10, zmax: 12);
        LiquidCargoLoadType xmlLiquidCargoLoad = CreateXmlLiquidCargoLoadAndGetIt(loadCmd, compLoad, testContext.LoadingCondition);

        Assert.Multiple(() =>
        {
            // Besides the label, the node must have exactly one reference point at the origin. It
            // must also have exactly one NormalPressure holding one base64-encoded JSFunction,
            // which is the shape GetDecodedJavaScriptFromLiquidCargoLoadNode expects.
            Assert.That(xmlLiquidCargoLoad.TypeOfLiquid.Value, Is.EqualTo(expectedTypeOfLiquid));
            Assert.That(xmlLiquidCargoLoad.ReferencePoint.Count, Is.EqualTo(1));
            Assert.That(xmlLiquidCargoLoad.ReferencePoint.First.X.Value, Is.EqualTo(0.0));
            Assert.That(xmlLiquidCargoLoad.ReferencePoint.First.Y.Value, Is.EqualTo(0.0));
            Assert.That(xmlLiquidCargoLoad.ReferencePoint.First.Z.Value, Is.EqualTo(0.0));
            Assert.That(xmlLiquidCargoLoad.NormalPressure.Count, Is.EqualTo(1));
            Assert.That(xmlLiquidCargoLoad.NormalPressure.First.JSFunction.Count, Is.EqualTo(1));
            Assert.That(xmlLiquidCargoLoad.NormalPressure.First.JSFunction.First.Encoding.Value, Is.EqualTo("base64"));
        });
    }

    /// <summary>
    /// The filling height (12 m) and the bounding box top (zmax 14) differ on purpose. For BCLIQ2
    /// and BCLIQ2_R, z_top must follow the 12 m filling height, not the 14 m box.
    /// </summary>
    [TestCase(CompLoadTypeEnum.BCLIQ2)]
    [TestCase(CompLoadTypeEnum.BCLIQ2_R)]
    public void CreateXMLLiquidLoad_UsesSpecifiedFillHeight_ForBcliq2Variants(CompLoadTypeEnum loadType)
    {
        var testContext = TestMelvenixBulkLoadScript.CreateContext();
        SetLoadConditionScenario(testContext.LoadingCondition, HSRLoadCaseEnum.Static, HSRLoadScenarioEnum.Seagoing_Ex);
        var compLoad = CreateLiquidCompLoad(testContext, loadType, density: 0.8, fillingHeightInMeter: 12);
        var loadCmd = new GALRETOFEMCommands_LoadConditions(testContext.ShipHullModel.CsisShip);
        InitializeXmlLoadCase(loadCmd);
        AddXmlCompartment(loadCmd, testContext.Compartment, xmin: 0, ymin: -10, zmin: 0, xmax: 20, ymax: 10, zmax: 14);
        LiquidCargoLoadType xmlLiquidCargoLoad = CreateXmlLiquidCargoLoadAndGetIt(loadCmd, compLoad, testContext.LoadingCondition);
        string script = GetDecodedJavaScriptFromLiquidCargoLoadNode(xmlLiquidCargoLoad);

        Assert.Multiple(() =>
        {
            Assert.That(script, Does.Contain("z_top = 12 m;"));
            Assert.That(script, Does.Not.Contain("z_top = 14 m;"));
        });
    }

    /// <summary>
    /// Uses the same 12 m filling height and 14 m box as the BCLIQ2 test. For these regular types,
    /// z_top must come from the bounding box top (14), and the pressure must be the static part
    /// alone (P = Pls).
    /// </summary>
    [TestCase(CompLoadTypeEnum.FuelOil)]
    [TestCase(CompLoadTypeEnum.WB)]
    [TestCase(CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID_MUD_RVB_SHIPS)]
    public void CreateXMLLiquidLoad_UsesBoundingBoxFillHeight_ForRegularLiquidLoads(CompLoadTypeEnum loadType)
    {
        var testContext = TestMelvenixBulkLoadScript.CreateContext();
        SetLoadConditionScenario(testContext.LoadingCondition, HSRLoadCaseEnum.Static, HSRLoadScenarioEnum.Seagoing_Ex);
        var compLoad = CreateLiquidCompLoad(testContext, loadType, density: 0.8, fillingHeightInMeter: 12);
        var loadCmd = new GALRETOFEMCommands_LoadConditions(testContext.ShipHullModel.CsisShip);
        InitializeXmlLoadCase(loadCmd);
        AddXmlCompartment(loadCmd, testContext.Compartment, xmin: 0, ymin: -10, zmin: 0, xmax: 20, ymax: 10, zmax: 14);
        LiquidCargoLoadType xmlLiquidCargoLoad = CreateXmlLiquidCargoLoadAndGetIt(loadCmd, compLoad, testContext.LoadingCondition);
        string script = GetDecodedJavaScriptFromLiquidCargoLoadNode(xmlLiquidCargoLoad);

        Assert.Multiple(() =>
        {
            Assert.That(script, Does.Contain("z_top = 14 m;"));
            Assert.That(script, Does.Not.Contain("z_top = 12 m;"));
            Assert.That(script, Does.Contain("P = Pls;"));
        });
    }

    /// <summary>
    /// Uses a Flooded load under Flooding_S. The script must then use a damage waterline and a
    /// free-surface head (Pls = rho * g * h_fs), return Pls directly, and have no dynamic Pld term.
    /// </summary>
    [Test]
    public void CreateXMLLiquidLoad_Flooded_UsesFloodedScript()
    {
        var testContext = TestMelvenixBulkLoadScript.CreateContext();
        SetLoadConditionScenario(testContext.LoadingCondition, HSRLoadCaseEnum.Static, HSRLoadScenarioEnum.Flooding_S);
        var compLoad = CreateLiquidCompLoad(testContext, CompLoadTypeEnum.Flooded);
        var loadCmd = new GALRETOFEMCommands_LoadConditions(testContext.ShipHullModel.CsisShip);
        InitializeXmlLoadCase(loadCmd);
        AddXmlCompartment(loadCmd, testContext.Compartment, xmin: 0, ymin: -10, zmin: 0, xmax: 20, ymax: 10, zmax: 14);
        LiquidCargoLoadType xmlLiquidCargoLoad = CreateXmlLiquidCargoLoadAndGetIt(loadCmd, compLoad, testContext.LoadingCondition);
        string script = GetDecodedJavaScriptFromLiquidCargoLoadNode(xmlLiquidCargoLoad);

        Assert.Multiple(() =>
        {
            Assert.That(script, Does.Contain("Z_dam = "));
            Assert.That(script, Does.Contain("h_fs = "));
            Assert.That(script, Does.Contain("Pls = rho * g * h_fs;"));
            Assert.That(script, Does.Contain("return Pls;"));
            Assert.That(script, Does.Not.Contain("Pld ="));
        });
    }

    /// <summary>
    /// Writes the enum values as integers. The scenario goes into mAnalysisType, not into a field
    /// named after the scenario.
    /// </summary>
    private static void SetLoadConditionScenario(CLoadCondition loadingCondition, HSRLoadCaseEnum loadCase, HSRLoadScenarioEnum loadScenario)
    {
        loadingCondition.mLoadCase = (int)loadCase;
        loadingCondition.mAnalysisType = (int)loadScenario;
    }

    /// <summary>
    /// Used by the tests that give density or filling height by name. The filling height is given
    /// in metres and stored in millimetres, so 12 becomes 12000. Unlike the two-argument overload,
    /// it leaves mBulkCargoMass unset.
    /// </summary>
    private static CCompLoad CreateLiquidCompLoad(
        TestMelvenixBulkLoadScript.BulkScriptContext ctx,
        CompLoadTypeEnum loadType,
        double density = 0.8,
        double fillingHeightInMeter = 12)
    {
        // The load row links to the context compartment through rCompartment = C_OID.
        // AddXmlCompartment writes that same id onto the XML compartment.
        var compLoad = ctx.DataSet.CCompLoadTable.NewCCompLoad();
        compLoad.C_OID = Guid.NewGuid().ToString();
        compLoad.rCompartment = ctx.Compartment.C_OID;
        compLoad.CLoadCondition = ctx.LoadingCondition;
        ctx.DataSet.CCompLoadTable.AddCCompLoad(compLoad);

        var attr = ctx.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();
        attr.CCompLoad = compLoad;
        attr.mCompLoadType = (int)loadType;
        attr.mDensityStowageRate = density;
        attr.mPressureType = 2;
        attr.mFillingHeightTopOfHatch = fillingHeightInMeter * 1000;
        ctx.DataSet.CCompLoadAttrTable.AddCCompLoadAttr(attr);

        return compLoad;
    }

    /// <summary>
    /// Create Context containing data for Ship and loadCondition.
    /// </summary>
    private static TestMelvenixBulkLoadScript.BulkScriptContext CreateContext()
    {
        return TestMelvenixBulkLoadScript.CreateContext();
    }

    /// <summary>
    /// With only (ctx, loadType), C# picks this overload over the one with optional parameters. It
    /// uses fixed values: density 0.8, bulk mass 1000 and filling height 12000 mm.
    /// </summary>
    private static CCompLoad CreateLiquidCompLoad(TestMelvenixBulkLoadScript.BulkScriptContext ctx, CompLoadTypeEnum loadType)
    {
        var compLoad = ctx.DataSet.CCompLoadTable.NewCCompLoad();
        compLoad.C_OID = Guid.NewGuid().ToString();
        compLoad.rCompartment = ctx.Compartment.C_OID;
        compLoad.CLoadCondition = ctx.LoadingCondition;
        ctx.DataSet.CCompLoadTable.AddCCompLoad(compLoad);

        var attr = ctx.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();
        attr.CCompLoad = compLoad;
        attr.mCompLoadType = (int)loadType;
        attr.mDensityStowageRate = 0.8;
        attr.mBulkCargoMass = 1000;
        attr.mPressureType = 2;
        attr.mFillingHeightTopOfHatch = 12000; // mm
        ctx.DataSet.CCompLoadAttrTable.AddCCompLoadAttr(attr);

        return compLoad;
    }

    /// <summary>
    /// Get JavaScript pressure function from last created LiquidCargoLoadType node.
    /// </summary>
    private static string GetDecodedJavaScriptFromLiquidCargoLoadNode(LiquidCargoLoadType xmlLiquidCargoLoad)
    {
        Assert.That(xmlLiquidCargoLoad, Is.Not.Null);
        Assert.That(xmlLiquidCargoLoad.Node, Is.Not.Null);

        // The XPath matches on local-name(), so the JSFunction is found whatever namespace the
        // GRAPI schema puts on it. It uses the first match at any depth under the node.
        XmlNode? node = xmlLiquidCargoLoad.Node
            .SelectNodes(".//*[local-name()='JSFunction']")?
            .Cast<XmlNode>()
            .FirstOrDefault();
        Assert.That(node, Is.Not.Null, "Expected a JSFunction node.");

        string encoded = node!.InnerText;
        Assert.That(encoded, Is.Not.Null.And.Not.Empty, "Expected base64 script text.");

        // Convert.FromBase64String throws FormatException on text that is not valid base64, so a
        // badly encoded script fails the test here.
        byte[] bytes = Convert.FromBase64String(encoded);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Create root and LoadCondition node for current load condition
    /// </summary>
    private static void InitializeXmlLoadCase(GALRETOFEMCommands_LoadConditions loadCmd)
    {
        // Must run before AddXmlCompartment and CreateXMLLiquidLoad. Both read System2.First, and
        // the load is written into XmlCurrentLoadCase, which this method sets up.
        var grapiDef = new GRAPIDef();
        loadCmd.SetGRAPIDoc(grapiDef.doc());
        loadCmd.SetGRAPIRoot(grapiDef.root());
        var loadConditions = loadCmd.GetGRAPIRoot().System2.Append().LoadConditions.Append();
        loadCmd.XmlCurrentLoadCase = loadConditions.LoadCondition.Append();
    }

    /// <summary>
    /// Add compartment generated by CreateContext to xml tree.
    /// </summary>
    private static CompartmentType AddXmlCompartment(
        GALRETOFEMCommands_LoadConditions loadCmd,
        CCompartment csisComp,
        double xmin = 0,
        double ymin = -10,
        double zmin = 0,
        double xmax = 20,
        double ymax = 10,
        double zmax = 12
    )
    {
        // Each call appends a new Compartments container under the first System2 and puts one
        // compartment in it.
        var comp = loadCmd.GetGRAPIRoot().System2.First.Compartments.Append().Compartment.Append();
        FEMCommands_Compartments.SetXMLCompartmentCSISId(comp, csisComp.C_OID);
        comp.CompartmentName.Value = csisComp.mName;

        var point = comp.PointInCompartment.Append();
        // The point in the compartment and the centre of gravity are both the box midpoint. With
        // the defaults, (0+20)/2 = 10, (-10+10)/2 = 0 and (0+12)/2 = 6.
        point.X.Value = (xmin + xmax) / 2.0;
        point.Y.Value = (ymin + ymax) / 2.0;
        point.Z.Value = (zmin + zmax) / 2.0;

        var boundingBox = comp.BoundingBox.Append();
        var pmin = boundingBox.Pmin.Append();
        pmin.X.Value = xmin;
        pmin.Y.Value = ymin;
        pmin.Z.Value = zmin;
        var pmax = boundingBox.Pmax.Append();
        pmax.X.Value = xmax;
        pmax.Y.Value = ymax;
        pmax.Z.Value = zmax;

        var cg = comp.CompartmentVolume.Append().CentreOfGravity.Append();
        cg.X.Value = (xmin + xmax) / 2.0;
        cg.Y.Value = (ymin + ymax) / 2.0;
        cg.Z.Value = (zmin + zmax) / 2.0;
        return comp;
    }

    /// <summary>
    /// Create and return LiquidCargoLoadType from current loadCmd.XmlCurrentLoadCase
    /// </summary>
    private static LiquidCargoLoadType CreateXmlLiquidCargoLoadAndGetIt(
        GALRETOFEMCommands_LoadConditions loadCmd,
        CCompLoad compLoad,
        CLoadCondition loadingCondition
    )
    {
        // Reads the newest CompartmentLoad and LiquidCargoLoad with Last(), so the node checked is
        // the one this call just appended, even if others exist.
        loadCmd.CreateXMLLiquidLoad(compLoad, loadingCondition);

        Assert.That(loadCmd.XmlCurrentLoadCase, Is.Not.Null);
        Assert.That(loadCmd.XmlCurrentLoadCase.CompartmentLoad.Count, Is.GreaterThan(0));

        var compartmentLoad = loadCmd.XmlCurrentLoadCase.CompartmentLoad.Last();
        Assert.That(compartmentLoad.LiquidCargoLoad.Count, Is.GreaterThan(0));

        return compartmentLoad.LiquidCargoLoad.Last();
    }
}
