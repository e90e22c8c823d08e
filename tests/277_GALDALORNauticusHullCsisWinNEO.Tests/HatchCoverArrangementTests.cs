/*
 * Tests the hatch cover arrangements of a ship's compartment and loads data set. One test checks
 * that renaming an arrangement through its update manager renames only the loads that point at it.
 * The other wires a controller into the hatch cover tool's nested tools and duplicates and deletes
 * a row through the plan view's context menu. The grid selection decides which arrangement the
 * menu acts on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class HatchCoverArrangementTests
    {
        [Fact]
        public void RenamingAnArrangementInTheGridRenamesItsLoadsOnly()
        {
            var ship = new CsisShip("V1");
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            // The load condition and the arrangements are rows of ds, and each load refers to both
            // of them through their C_OID strings, parsed back into Guids.
            var lc = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC1", 2);
            CompAndLoadsDS.CHatchCoverArr hc1 = csisCompAndLoadsDSF.CreateHatchCoverArrangement(ds, Guid.NewGuid());
            CompAndLoadsDS.CHatchCoverArr hc2 = csisCompAndLoadsDSF.CreateHatchCoverArrangement(ds, Guid.NewGuid());
            var load1 = csisCompAndLoadsDSF.CreateHatchCoverLoad(ds, Guid.NewGuid(), new Guid(lc.C_OID), new Guid(hc1.C_OID));
            var load2 = csisCompAndLoadsDSF.CreateHatchCoverLoad(ds, Guid.NewGuid(), new Guid(lc.C_OID), new Guid(hc2.C_OID));
            // Load 2 gets its own description, so any change to it would show.
            load2.mHatchCoverDescription = "HC2";

            var manager = new HatchCoverArrDataTableUpdateManager(ds.CHatchCoverArrTable, new EditCompartmentController { SelectedShip = ship });
            hc1.mName = "Hold 1 cover";
            // AttributeValueChanged is called as the grid would call it after an edit. It copies
            // the new name to the loads of hc1.
            manager.AttributeValueChanged(hc1, "mName", null, null);

            Assert.Equal("Hold 1 cover", load1.mHatchCoverDescription);
            Assert.Equal("HC2", load2.mHatchCoverDescription);
        }

        // the host gives the tool and every tool in it the controller, as the FE plugin's hatch cover page does
        private static void SetControllerOnTools(Control control, IController ctrl)
        {
            if (control is CtrlToolBase)
                ((CtrlToolBase)control).Controller = ctrl;
            foreach (Control c in control.Controls)
                SetControllerOnTools(c, ctrl);
        }

        [Fact]
        public void ArrangementSelectedInTheGridIsCopiedAndDeletedFromThePlanViewsContextMenu()
        {
            var ship = new CsisShip("V1");
            // The new CSR container category and the container flag are set before the tool is
            // entered.
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = (int)RuleCategories.NewCsrContainer;
            ship.ShipData.CVesselClassNotationsAttr.mContainer = true;
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            CompAndLoadsDS.CHatchCoverArr hc = csisCompAndLoadsDSF.CreateHatchCoverArrangement(ds, Guid.NewGuid());
            hc.mName = "HC1";
            // X positions and widths are in mm: a cover 12000 mm long made of two covers 8000 mm
            // wide each.
            hc.mXAft = 100000;
            hc.mXFwd = 112000;
            hc.mHeight = 1000;
            hc.mNoOfHatchCovers = 2;
            hc.mWidthHC1 = 8000;
            hc.mWidthHC2 = 8000;

            string analysis = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var ctrl = new EditCompartmentController { SelectedShip = ship, SkipLoadCSComponent = true, NEOAnalaysisPath = analysis };
            using (var tool = new HatchCoverArrangementTool())
            {
                SetControllerOnTools(tool, ctrl);
                // EnterTool creates the Setup folder under the analysis path.
                tool.EnterTool();
                Assert.True(Directory.Exists(Path.Combine(analysis, "Setup")));

                DataGridView grid = tool.Controls.Find("dataGridViewHatchCoverArr", true).OfType<DataGridView>().Single();
                // The one arrangement created above is the only row in the grid.
                Assert.Single(grid.Rows.Cast<DataGridViewRow>());
                grid.ClearSelection();
                // The menu acts on the grid's selection, so the row is selected after clearing any
                // default selection.
                grid.Rows[0].Selected = true;

                var plan = tool.Controls.Find("hatchCoverGraphicsPlanCtrl", true).OfType<HatchCoverGraphicsPlanCtrl>().Single();
                plan.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Duplicate").PerformClick();
                var copy = ds.CHatchCoverArrTable.Cast<CompAndLoadsDS.CHatchCoverArr>().Single(a => a != hc);
                // The copy's name is the original's prefixed with "Copy_of_".
                Assert.Equal("Copy_of_HC1", copy.mName);
                // The copy keeps the two cover widths: 8000 + 8000 = 16000.
                Assert.Equal(16000, copy.mWidthHC1 + copy.mWidthHC2);
                Assert.Equal(2, grid.Rows.Count);

                // the copy is selected in the grid, so the plan's Delete removes it and keeps the original
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["colName"].Value == "Copy_of_HC1").Selected = true;
                plan.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Delete").PerformClick();
                // A deleted row stays in the table with RowState Deleted until changes are
                // accepted, so it is filtered out before the names are compared.
                Assert.Equal(new[] { "HC1" }, ds.CHatchCoverArrTable.Cast<CompAndLoadsDS.CHatchCoverArr>()
                    .Where(a => a.RowState != System.Data.DataRowState.Deleted).Select(a => a.mName));
                tool.AfterLeave();
            }
            // The analysis folder is removed after the tool has been left and disposed.
            Directory.Delete(analysis, true);
        }
    }
}
