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
    public class FEMLoadConditionsToolTests
    {
        private static void SetControllerOnTools(Control control, IController ctrl)
        {
            if (control is CtrlToolBase tool) tool.Controller = ctrl;
            foreach (Control c in control.Controls) SetControllerOnTools(c, ctrl);
        }

        /// <summary>
        /// Job: the FE plugin's loads tool shows the ship's loading conditions for the FE analysis, and is locked while
        /// the compartments and loads are shared and not checked out.
        /// </summary>
        [Fact]
        public void TheFELoadsToolShowsTheLoadingConditionsAndCanBeLocked()
        {
            var ship = new CsisShip("V1");
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", (int)LoadingConditionType.WeightData, "Full", 2);
            // a CSR-H ship with a still water bending moment curve of its own: no rule defaults are read
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = (int)RuleCategories.CSR_H;
            var curve = (ShipDataDS.CMomentAndShearForceCurves)ship.ShipData.DataSet.CMomentAndShearForceCurvesTable.NewRow();
            curve.C_OID = Guid.NewGuid().ToString();
            curve.mShipType = (string)CSRCurveShipType.GALRETO;
            curve.mBendingOrShear = (string)CSRCurveBendingOrShear.Bending;
            curve.mStillWaterOrWave = (string)CSRCurveStillwaterOrWave.Stillwater;
            curve.mCondition = (string)CSRCurveCondition.Seagoing;
            ship.ShipData.DataSet.CMomentAndShearForceCurvesTable.Rows.Add(curve);
            var ctrl = new EditCompartmentController { SelectedShip = ship, CrossSectionComponent = new CrossSectionComponent { Ship = ship }, SkipLoadCSComponent = true };
            Assert.True(ctrl.BeforeEnter());
            using (var tool = new FEMLoadConditionsTool())
            using (var form = new Form())
            {
                SetControllerOnTools(tool, ctrl);
                form.Controls.Add(tool);
                form.Show();
                var analysis = Guid.NewGuid();
                tool.SetCurrentFeAnalysis("Hold3", analysis, true);
                DataGridView conditions = tool.Controls.Find("dataGridViewLoadingConditions", true).OfType<DataGridView>().Single();
                Assert.Equal("Full", conditions.Rows[0].Cells["colName"].Value);
                Assert.Equal(analysis, tool.FeAnalysisId);

                tool.SetReadOnly(true);
                Assert.True(conditions.ReadOnly);
                tool.SetReadOnly(false);
                Assert.False(conditions.ReadOnly);
            }
        }
    }
}
