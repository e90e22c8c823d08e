/*
 * Builds a small in-memory ship and loading data set, then checks the text that
 * CommonBulkLoadScript.GetScriptForBulkCompartmentLoad produces for a bulk cargo hold.
 * CreateContext wires a ship, a hull model with one cross section, a load-condition command and a
 * single compartment into one data set. CreateCompLoad adds a cargo load row to that same data
 * set, and BuildScript asks the generator for a script with a fixed argument list. Each test
 * builds a fresh context, so no rows carry over between tests, and it asserts only on substrings
 * of the returned script.
 */
using System;
using System.IO;
using NUnit.Framework;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;


namespace MT_GalreToFemCommands
{
    [TestFixture]
    public class TestMelvenixBulkLoadScript
    {
        /// <summary>
        /// Holds the objects that one test shares across its helpers, so that the compartment, the
        /// loading condition and the load row all live in the same CompAndLoadsDS.
        /// </summary>
        internal sealed class BulkScriptContext
        {
            public GALDALOR.Nauticus.Hull.Model.Ship ShipHullModel { get; set; }
            public GALRETOFEMCommands_LoadConditions LoadCondCommand { get; set; }
            public CommonBulkLoadScript ScriptGenerator { get; set; }
            public CompAndLoadsDS DataSet { get; set; }
            public CompAndLoadsDS.CCompartment Compartment { get; set; }
            public CompAndLoadsDS.CLoadCondition LoadingCondition { get; set; }
        }

        /// <summary>
        /// Plain Bulk cargo with a Specified filling height should give a single flat height, with
        /// no branch on the transverse coordinate y.
        /// </summary>
        [Test]
        public void GetScriptForBulkCompartmentLoad_Bulk_FullyFilledBranch()
        {
            var ctx = CreateContext();
            var csisCompLoad = CreateCompLoad(ctx, CompLoadTypeEnum.Bulk, HsrFillingHeightCalcEnum.Specified);
            var script = BuildScript(ctx, csisCompLoad, CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction);

            Assert.Multiple(() =>
            {
                Assert.That(script, Is.Not.Null.And.Not.Empty);
                // The expected density and mass match the 0.8 and 1000.0 that CreateCompLoad
                // writes into the load attribute row.
                Assert.That(script, Does.Contain("rho_c = 0.8 tonne/m3;"));
                Assert.That(script, Does.Contain("M = 1000.0 tonne;"));
                Assert.That(script, Does.Contain("h_c = 12.0 m - h_DB;"));
                // This check separates the fully filled branch from the partial or liquefied
                // branch tested below, which does emit this condition.
                Assert.That(script, Does.Not.Contain("if(Math.abs(y) <= B_h / 4.0)"));
            });
        }

        /// <summary>
        /// Each of these load types is expected to use a centreline height h_c_cl that falls off
        /// outside the middle half of the hold breadth.
        /// </summary>
        [TestCase(CompLoadTypeEnum.HeavyBulk)]
        [TestCase(CompLoadTypeEnum.BCLIQ2_R)]
        [TestCase(CompLoadTypeEnum.BCLIQ1)]
        [TestCase(CompLoadTypeEnum.BCLIQ2)]
        public void GetScriptForBulkCompartmentLoad_PartialOrLiquefied_UsesHcClAndYVariation(CompLoadTypeEnum loadType)
        {
            var ctx = CreateContext();
            var csisCompLoad = CreateCompLoad(ctx, loadType, HsrFillingHeightCalcEnum.Specified);
            var script = BuildScript(ctx, csisCompLoad, CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction);

            Assert.Multiple(() =>
            {
                Assert.That(script, Is.Not.Null.And.Not.Empty);
                Assert.That(script, Does.Contain("h_c_cl = 12.0 m - h_DB;"));
                // For example, with B_h = 10 the threshold is 2.5, so at y = 4 the height drops
                // below h_c_cl by a term that starts from 4 − 2.5 = 1.5.
                Assert.That(script, Does.Contain("if(Math.abs(y) <= B_h / 4.0)"));
                Assert.That(script, Does.Contain("h_c = h_c_cl;"));
                Assert.That(script, Does.Contain("h_c = h_c_cl - (Math.abs(y) - B_h / 4.0)"));
            });
        }

        /// <summary>
        /// With GenieCalc as the pressure type, the expected height is taken from topOfCompartment
        /// rather than from the given filling height.
        /// </summary>
        [Test]
        public void GetScriptForBulkCompartmentLoad_BCLIQ1_GenieCalc_WritesTopOfCompartment()
        {
            var ctx = CreateContext();
            var csisCompLoad = CreateCompLoad(ctx, CompLoadTypeEnum.BCLIQ1, HsrFillingHeightCalcEnum.GenieCalc);
            var script = BuildScript(ctx, csisCompLoad, CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction);

            Assert.Multiple(() =>
            {
                Assert.That(script, Is.Not.Null.And.Not.Empty);
                Assert.That(script, Does.Contain("z_g = 15.0 m;"));
                Assert.That(script, Does.Contain("h_c = topOfCompartment - h_DB;"));
                // This confirms that the 12.0 m centreline line from the Specified case is not
                // emitted here.
                Assert.That(script, Does.Not.Contain("h_c_cl = 12.0 m - h_DB;"));
            });
        }

        /// <summary>
        /// Builds the whole object graph from scratch on each call, so tests stay independent of
        /// each other.
        /// </summary>
        internal static BulkScriptContext CreateContext()
        {
            var csisShip = new CsisShip("DummyVessel");

            CreateDummyFrameTable(csisShip);
            // Sets a ship breadth of 10 together with the rule category and rule edition; the
            // edition is the same 202507 that BuildScript passes as its last argument.
            csisShip.ShipData.CVesselPrincipleDataAttr.mB = 10;
            csisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory = (int)RuleCategories.GALRETO;
            csisShip.ShipData.CVesselPrincipleDataAttr.mRuleEdition = 202507;

            // Uses the system temp folder as the output folder and registers it as the special
            // folder for this vessel ID.
            var femGeom = new FEMCommands_HullGeometry(csisShip, Path.GetTempPath());
            GALDALOR.Nauticus.Hull.Basis.HullPath.SpecialVesselFolder_Add(csisShip.VesselID, Path.GetTempPath());

            // Places one cross section in an extent and the extent in a component; the same
            // component is handed to both the hull geometry and the load-condition command.
            var crossSection = new GALDALOR.Nauticus.Hull.CrossSection.MCrossSection();
            var extent = new GALDALOR.Nauticus.Hull.CrossSection.MCrossSectionExtent();
            extent.CrossSections.Add(crossSection);
            var csComponent = new GALDALOR.Nauticus.Hull.CrossSection.CrossSectionComponent();
            csComponent.CrossSectionExtents.Add(extent);
            femGeom.CrossSectionComponent = csComponent;

            var shipHullModel = femGeom.ShipHM;
            // Puts the cross section into the hull model at position "50".
            shipHullModel.CrossSections.AddCrossectionAtPos(crossSection, "50");

            var loadCond = new GALRETOFEMCommands_LoadConditions(csisShip) { CrossSectionComponent = csComponent };

            var ds = csisShip.CompAndLoads.DataSet;
            var loadingCondition = ds.CLoadConditionTable.NewCLoadCondition();
            // The stored load case is HSM_1, while BuildScript passes HSM_2 to the generator.
            loadingCondition.mLoadCase = (int)HSRLoadCaseEnum.HSM_1;
            ds.CLoadConditionTable.AddCLoadCondition(loadingCondition);

            var compartment = ds.CCompartmentTable.NewCCompartment();
            // The load row refers to this compartment through this GUID string, not through a data
            // relation.
            compartment.C_OID = Guid.NewGuid().ToString();
            compartment.mName = "Hold 1";
            compartment.mHoldNo = 1;
            ds.CCompartmentTable.AddCCompartment(compartment);

            // The attribute row and the bounding-box row are created and linked to the compartment
            // first, before the CompartmentsDSF setters that configure the hold type and extents
            // run.
            var cCompAttr = ds.CCompAttrTable.NewCCompAttr();
            cCompAttr.CCompartment = compartment;
            ds.CCompAttrTable.AddCCompAttr(cCompAttr);

            CompartmentsDSF.SetCSISCompartmentCSRType(compartment, CSRCompartmentTypeEnum.DryBulkCargoHold);
            var bb = ds.CBoundingBoxTable.NewCBoundingBox();
            bb.CCompartment = compartment;
            ds.CBoundingBoxTable.AddCBoundingBox(bb);
            CompartmentsDSF.SetCSISCompartmentBoundingBox(compartment, 0, -10, 0, 20, 10, 18);

            var seaPressure = new GALRETOFEMCommands_SeaPressureScript();
            // The generator depends on both the load-condition command and a sea-pressure script
            // object.
            var scriptGenerator = new CommonBulkLoadScript(loadCond, seaPressure);

            return new BulkScriptContext
            {
                ShipHullModel = shipHullModel,
                LoadCondCommand = loadCond,
                ScriptGenerator = scriptGenerator,
                DataSet = ds,
                Compartment = compartment,
                LoadingCondition = loadingCondition
            };
        }

        /// <summary>
        /// Adds one load row and its attribute row to the context's data set and returns the load
        /// row; calling it again adds a second, separate load with a new GUID.
        /// </summary>
        private static CompAndLoadsDS.CCompLoad CreateCompLoad(BulkScriptContext ctx, CompLoadTypeEnum loadType, HsrFillingHeightCalcEnum pressureType)
        {
            var csisCompLoad = ctx.DataSet.CCompLoadTable.NewCCompLoad();
            csisCompLoad.C_OID = Guid.NewGuid().ToString();
            // Links the load to the compartment by its C_OID string and to the loading condition
            // through the row relation.
            csisCompLoad.rCompartment = ctx.Compartment.C_OID;
            csisCompLoad.CLoadCondition = ctx.LoadingCondition;
            ctx.DataSet.CCompLoadTable.AddCCompLoad(csisCompLoad);

            var attr = ctx.DataSet.CCompLoadAttrTable.NewCCompLoadAttr();
            attr.CCompLoad = csisCompLoad;
            attr.mCompLoadType = (int)loadType;
            attr.mDensityStowageRate = 0.8;
            attr.mBulkCargoMass = 1000.0;
            attr.mAngleOfRepose = 30.0;
            attr.mPressureType = (int)pressureType;
            // The test expectations for the Specified cases contain 12.0 m.
            attr.mFillingHeightTopOfHatch = 12000.0;
            ctx.DataSet.CCompLoadAttrTable.AddCCompLoadAttr(attr);
            return csisCompLoad;
        }

        /// <summary>
        /// Calls the generator with fixed numeric arguments, so only the load type, the pressure
        /// type and the load direction change between tests.
        /// </summary>
        private static string BuildScript(BulkScriptContext ctx, CompAndLoadsDS.CCompLoad csisCompLoad, CommonBulkLoadScript.LoadDirectionEnum loadDirection)
        {
            return ctx.ScriptGenerator.GetScriptForBulkCompartmentLoad(
                HSRLoadCaseEnum.HSM_2,
                HSRLoadScenarioEnum.Seagoing_Ex,
                ctx.ShipHullModel,
                ctx.Compartment,
                csisCompLoad,
                ctx.LoadingCondition,
                ctx.LoadCondCommand,
                false,
                loadDirection,
                100.0,
                12.0,
                15.0,
                1.0,
                2.0,
                3.0,
                0.0,
                202507);
        }

        /// <summary>
        /// Installs a minimal frame table so that the ship has frame positions.
        /// </summary>
        internal static void CreateDummyFrameTable(CsisShip csisShip)
        {
            csisShip.SetFrameTable(new CsisFrameTable());
            csisShip.FrameTable.DataSet = new FrameTableDS();

            FrameTableDS.CFrametableDataTable cFrameTableDataTable = csisShip.FrameTable.DataSet.CFrametableTable;

            FrameTableDS.CFrametable cFrameTable = cFrameTableDataTable.NewCFrametable();
            // Frame 0 sits at the aft perpendicular with no offset; the sections below refer to
            // this table through its ID of 0.
            cFrameTable.mFrame0AP = true;
            cFrameTable.mFrame0Offset = 0;
            cFrameTable.CFrametable_Id = 0;

            cFrameTableDataTable.AddCFrametable(cFrameTable);

            FrameTableDS.CFrameSectionDataTable cFrameSectionDataTable = csisShip.FrameTable.DataSet.CFrameSectionTable;

            // Two sections, "Stern" and "99", both with a spacing of 1000.0 and ordered by mIndex
            // 0 and 1.
            FrameTableDS.CFrameSection cFrameSection1 = cFrameSectionDataTable.NewCFrameSection();
            cFrameSection1.mRuleCode = 100005;
            cFrameSection1.mFrameNo = "Stern";
            cFrameSection1.mFrameSpacing = 1000.0;
            cFrameSection1.mIndex = 0;
            cFrameSection1.CFrametable_Id = cFrameTable.CFrametable_Id;

            cFrameSectionDataTable.AddCFrameSection(cFrameSection1);

            FrameTableDS.CFrameSection cFrameSection2 = cFrameSectionDataTable.NewCFrameSection();
            cFrameSection2.mRuleCode = 100005;
            cFrameSection2.mFrameNo = "99";
            cFrameSection2.mFrameSpacing = 1000.0;
            cFrameSection2.mIndex = 1;
            cFrameSection2.CFrametable_Id = cFrameTable.CFrametable_Id;

            cFrameSectionDataTable.AddCFrameSection(cFrameSection2);
        }
    }
}
