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
        /// Job: the FE plugin's loads tool edits the loading conditions of the FE analysis it is given, and is locked while
        /// the compartments and loads are shared and not checked out. (Entering it reads the rule still-water curves, which
        /// need the rule base files no test has: the editor's list and commands are tested in FEMLoadCondAndCompLoadsCtrlTests.)
        /// </summary>
        [Fact]
        public void TheFELoadsToolEditsTheAnalysisConditionsAndCanBeLocked()
        {
            var ship = new CsisShip("V1");
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = CategoryEnum.HSR;
            var ctrl = new EditCompartmentController { SelectedShip = ship, CrossSectionComponent = new CrossSectionComponent { Ship = ship }, SkipLoadCSComponent = true };
            Assert.True(ctrl.BeforeEnter());
            using (var tool = new FEMLoadConditionsTool())
            using (var form = new Form())
            {
                SetControllerOnTools(tool, ctrl);
                form.Controls.Add(tool);
                form.Show();
                var analysis = Guid.NewGuid();
                tool.SetCurrentFeAnalysis("Hold3", analysis, false);
                Assert.Equal(analysis, tool.FeAnalysisId);
                Assert.Equal(analysis, tool.Controls.OfType<FEMLoadCondAndCompLoadsCtrl>().Single().FeAnalysisId);

                DataGridView conditions = tool.Controls.Find("dataGridViewLoadingConditions", true).OfType<DataGridView>().Single();
                tool.SetReadOnly(true);
                Assert.True(conditions.ReadOnly);
                tool.SetReadOnly(false);
                Assert.False(conditions.ReadOnly);
            }
        }
    }
}
