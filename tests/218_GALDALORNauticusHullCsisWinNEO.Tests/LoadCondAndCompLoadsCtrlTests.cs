/*
 * Drives the compartment loads editor through its controller and a shown form, then checks what
 * its grids display and which loading conditions it creates. The first test builds a ship with two
 * compartments, two weight data loading conditions and their compartment loads, and gives it a
 * still water bending curve. It then keeps the order controller BeforeEnter, form shown,
 * EnterTool. The second test uses a subclass that sets the protected controller and condition type
 * itself, so standard conditions are created without any form being shown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class LoadCondAndCompLoadsCtrlTests
    {
        [Fact]
        public void EnteringTheEditorShowsTheLoadingConditionsAndTheCompartmentLoadsOfTheSelectedOne()
        {
            var ship = new CsisShip("V1");
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            CompAndLoadsDS.CCompartment hold = CompartmentsDSF.NewCompartment(ds, "Hold 1");
            CompAndLoadsDS.CCompartment tank = CompartmentsDSF.NewCompartment(ds, "Tank 1");
            int weightData = (int)LoadingConditionType.WeightData;
            // Both conditions have the weight data type taken from LoadingConditionType.
            CompAndLoadsDS.CLoadCondition full = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", weightData, "Full", 2);
            CompAndLoadsDS.CLoadCondition ballast = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", weightData, "Ballast", 2);
            // A compartment load links a condition and a compartment through their C_OID strings
            // turned into Guids: Full holds Hold 1 and Tank 1, Ballast holds only Tank 1.
            csisCompAndLoadsDSF.CreateCompLoad(ds, Guid.NewGuid(), new Guid(full.C_OID), new Guid(hold.C_OID));
            csisCompAndLoadsDSF.CreateCompLoad(ds, Guid.NewGuid(), new Guid(full.C_OID), new Guid(tank.C_OID));
            csisCompAndLoadsDSF.CreateCompLoad(ds, Guid.NewGuid(), new Guid(ballast.C_OID), new Guid(tank.C_OID));

            // a CSR-H ship with a still water bending moment curve of its own: no rule defaults are read
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = (int)RuleCategories.CSR_H;
            // The curve row is made by hand and filled with the fields that describe a seagoing
            // still water bending curve of ship type GALRETO before it is added to the table.
            var curve = (ShipDataDS.CMomentAndShearForceCurves)ship.ShipData.DataSet.CMomentAndShearForceCurvesTable.NewRow();
            curve.C_OID = Guid.NewGuid().ToString();
            curve.mShipType = (string)CSRCurveShipType.GALRETO;
            curve.mBendingOrShear = (string)CSRCurveBendingOrShear.Bending;
            curve.mStillWaterOrWave = (string)CSRCurveStillwaterOrWave.Stillwater;
            curve.mCondition = (string)CSRCurveCondition.Seagoing;
            ship.ShipData.DataSet.CMomentAndShearForceCurvesTable.Rows.Add(curve);

            // The controller gets the ship, a cross section component over the same ship and
            // SkipLoadCSComponent; the test requires BeforeEnter to return true before the tool is
            // made.
            var ctrl = new EditCompartmentController { SelectedShip = ship, CrossSectionComponent = new CrossSectionComponent { Ship = ship }, SkipLoadCSComponent = true };
            Assert.True(ctrl.BeforeEnter());
            using (var tool = new LoadCondAndCompLoadsCtrl { Controller = ctrl })
            using (var form = new Form())
            {
                form.Controls.Add(tool);
                // The tool is placed on a shown form before EnterTool, so its controls exist when
                // EnterTool fills them.
                form.Show();
                tool.EnterTool();
                // Grids are found by control name, searching child controls recursively.
                DataGridView conditions = tool.Controls.Find("dataGridViewLoadingConditions", true).OfType<DataGridView>().Single();
                DataGridView compLoads = tool.Controls.Find("dataGridViewCompartmentLoads", true).OfType<DataGridView>().Single();
                // One row per loading condition.
                Assert.Equal(2, conditions.Rows.Count);

                // selecting a condition's row shows its compartment loads
                conditions.Rows[1].Selected = true;
                Assert.Equal("Ballast", conditions.Rows[1].Cells["colName"].Value);
                // With the Ballast row selected, its single compartment load is shown.
                Assert.Equal(new[] { "Tank 1" }, compLoads.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colCompartment"].Value));
                // Clearing first leaves row 0 as the only selected row; the compartment loads of
                // Full are then compared without regard to order.
                conditions.ClearSelection();
                conditions.Rows[0].Selected = true;
                Assert.Equal(new[] { "Hold 1", "Tank 1" }, compLoads.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colCompartment"].Value).OrderBy(n => n));
            }
        }

        /// <summary>
        /// Gives the test access to protected members: the constructor builds the controller from
        /// the component and its ship, without SelectedShip or BeforeEnter.
        /// </summary>
        private class StandardConditionsTool : LoadCondAndCompLoadsCtrl
        {
            public StandardConditionsTool(CrossSectionComponent csc)
            {
                _ctrl = new EditCompartmentController { CrossSectionComponent = csc, Ship = csc.Ship };
            }

            public void CreateStandardWaveFatigueLoadCond()
            {
                // The condition type is set before CreateStandardLoadingConditions, which is
                // called with false.
                ConditionType = ConditionTypeEnum.WaveInducedFatigueLoad;
                CreateStandardLoadingConditions(false);
            }
        }

        [Fact]
        public void StandardWaveFatigueLoadingConditionsAreCreatedForATankerWithoutShowingTheEditor()
        {
            var ship = new CsisShip("V1");
            // An oil tanker under the new CSR oil tanker rule category, with one compartment, is
            // the whole setup this creation needs.
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = (int)RuleCategories.NewCsrOilTanker;
            ship.ShipData.CVesselClassNotationsAttr.mTanker = (int)Tankers.Types.Oil;
            CompartmentsDSF.NewCompartment(ship.CompAndLoads.DataSet, "Hold 1");

            // The tool is disposed right after the call; the created conditions stay in the ship's
            // data set.
            using (var tool = new StandardConditionsTool(new CrossSectionComponent { Ship = ship }))
                tool.CreateStandardWaveFatigueLoadCond();

            // the RV5 tank rules give the wave induced fatigue conditions B and B1
            Assert.Equal(new[] { (int)LoadingTypeEnum.B, (int)LoadingTypeEnum.B1 }, ship.CompAndLoads.DataSet.CLoadConditionTable.Select(lc => lc.mLoadingType).OrderBy(t => t));
        }
    }
}
