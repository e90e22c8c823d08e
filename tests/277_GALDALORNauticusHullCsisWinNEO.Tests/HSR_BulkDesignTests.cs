/*
 * Tests the BC-A design dialog for a bulk carrier with its mid hold loaded, set up as the FE load
 * condition editor would set it up. Editor builds a ship with three 30 m bulk holds and sets the
 * editor's private test mode and cargo region by reflection. Dialog then feeds the dialog the
 * editor's controller, setup directory, draught and bulkheads before calling SetUp. One test
 * checks that a pattern saved in one dialog is what a freshly set up dialog reads back. The other
 * compares the aft region's hidden and renumbered patterns with the midship region.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;
using CompartmentTypeEnum = GALDALOR.Nauticus.Hull.Basis.CompartmentTypeEnum;
using CSRType = GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    /// <summary>
    /// Each test gets its own random analysis folder, and Dispose removes it and everything saved
    /// under it.
    /// </summary>
    public class HSR_BulkDesignTests : IDisposable
    {
        private readonly string _analysisFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_analysisFolder))
                Directory.Delete(_analysisFolder, true);
        }

        /// <summary>The FE editor of an RV5 BC-A bulk carrier (bulk holds 4, 3, 2 from aft, 30 m each), run without its dialogs shown.</summary>
        private FEMLoadCondAndCompLoadsCtrl Editor()
        {
            // The notation fields set below mark the ship as a non-CSR bulk carrier with the ESP
            // strength notation under the chosen rule category.
            var ship = new CsisShip("V1");
            var attr = ship.ShipData.CVesselClassNotationsAttr;
            attr.mRuleCategory = CategoryEnum.GALRETO_1996;
            attr.mBulkCarrier = 1;
            attr.mDryCargo = (int)DryCargoNotationsEnum.DC_BulkCarrier_noCSR;
            attr.mDryCargoStrengthNotation = (int)DryCargoStrengthNotations.Types.ESP;
            for (int hold = 2; hold <= 4; hold++)
            {
                // For hold 4 this gives (5 − 4) × 30000 + 30000 = 60000 mm, for hold 3 it gives
                // 90000 and for hold 2 it gives 120000, so each hold spans 30000 mm going forward.
                double aftEnd = (5 - hold) * 30000 + 30000;
                var compartment = CompartmentsDSF.NewCompartment(ship.CompAndLoads.DataSet, "Hold " + hold);
                compartment.GetCCompAttrRows()[0].mCSRCompartmentType = (int)CSRType.DryBulkCargoHold;
                // Each compartment is typed as a dry bulk cargo hold and given its CSIS hold
                // number, so it can be found by number.
                CompartmentsDSF.SetCSISCompartmentHoldNo(compartment, hold);
                var box = compartment.GetCBoundingBoxRows()[0];
                box.mBBoxMinX = aftEnd; box.mBBoxMaxX = aftEnd + 30000; box.mBBoxMinY = -12000; box.mBBoxMaxY = 12000; box.mBBoxMinZ = 1500; box.mBBoxMaxZ = 20000;
            }
            var editor = new FEMLoadCondAndCompLoadsCtrl
            {
                Controller = new EditCompartmentController
                {
                    SelectedShip = ship, CrossSectionComponent = new CrossSectionComponent { Ship = ship }, SkipLoadCSComponent = true,
                    NEOAnalaysisPath = _analysisFolder
                },
                FeAnalysisId = Guid.NewGuid(),
                CurrentMidHoldNo = 3
            };
            // The private _testMode flag is set through reflection, and with it the editor runs
            // without showing its dialogs.
            typeof(FEMLoadCondAndCompLoadsCtrl).GetField("_testMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, true);
            // The cargo region is set the same way, because it has no public setter here.
            typeof(FEMLoadCondAndCompLoadsCtrl).GetField("_cargoRegion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, CargoRegionEnum.MidshipCargoArea);
            var dimensions = editor.CompartmentController.ShipHM.MainDimensions;
            // The main dimensions are set after the editor is built and are reached through its
            // compartment controller.
            dimensions.L = 200;
            dimensions.B = 32;
            dimensions.D = 20;
            dimensions.T = 12;
            return editor;
        }

        /// <summary>
        /// Single() throws when the name matches no control of type T or more than one, so a
        /// renamed or duplicated control fails the test.
        /// </summary>
        private static T Find<T>(Form dlg, string name) where T : Control => dlg.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>
        /// The setters come first and SetUp last, since SetUp builds the patterns from what was
        /// set.
        /// </summary>
        private static HSR_Design_Bulk_BCA_MidHoldLoaded Dialog(FEMLoadCondAndCompLoadsCtrl editor, CargoRegionEnum region)
        {
            var ctrl = (EditCompartmentController)editor.Controller;
            var dlg = new HSR_Design_Bulk_BCA_MidHoldLoaded { CargoRegion = region };
            dlg.SetSetupDirectory(ctrl.GetSetupDirectory());
            dlg.SetCSISShip(ctrl.Ship);
            dlg.SetEditCompartmentController(ctrl);
            // A scantling draught of 12 is what "0.9Tsc" is scaled by: 0.9 × 12 = 10.8.
            dlg.SetScantlingDraught(12);
            dlg.SetBulkheadPositions(60000, 90000);
            dlg.SetCargoHoldType(CompartmentTypeEnum.BulkCargoHold, CompartmentTypeEnum.BulkCargoHold, CompartmentTypeEnum.BulkCargoHold);
            dlg.SetUp();
            return dlg;
        }

        /// <summary>
        /// Job: in the BC-A (mid hold loaded) design dialog the user keeps one pattern of his own, LC01 at 0.9Tsc with the
        /// FL2_Mid case in hogging only, and saves; the next time the editor sets the dialog up, pattern 1 gives what the editor's
        /// command turns into loading conditions: the draught 0.9 x 12 m and the one case, in hogging.
        /// </summary>
        [Fact]
        public void OwnBcaPatternSavedInTheDesignDialogIsWhatTheEditorReadsNextTime()
        {
            using (var editor = Editor())
            {
                // The setup directory is created first, so the save has somewhere to write its
                // file.
                Directory.CreateDirectory(((EditCompartmentController)editor.Controller).GetSetupDirectory());
                using (var dlg = Dialog(editor, CargoRegionEnum.MidshipCargoArea))
                {
                    // Patterns 2 and onward are given no load cases, so only pattern 1 holds
                    // anything when saved.
                    for (int lp = 2; lp <= dlg.GetLoadingPatternCount(); lp++)
                        dlg.SetSelectedLoadCases(lp, "");
                    // The entry is the case name, then whether hogging is ticked and whether
                    // sagging is ticked.
                    dlg.SetSelectedLoadCases(1, "FL2_Mid,True,False");
                    Find<TextBox>(dlg, "textDraught01").Text = "0.9Tsc";
                    // PerformClick only acts on a control that can be selected, which requires the
                    // form to be shown.
                    dlg.Show();
                    Find<Button>(dlg, "buttonSave").PerformClick();
                }
                using (var dlg = Dialog(editor, CargoRegionEnum.MidshipCargoArea))
                {
                    // Saving keeps all 22 patterns of the midship dialog, including the empty
                    // ones.
                    Assert.Equal(22, dlg.GetLoadingPatternCount());
                    // The saved "0.9Tsc" comes back as a draught of 0.9 × 12 = 10.8.
                    Assert.Equal(0.9 * 12, dlg.GetDraught(1), 9);
                    Assert.Equal(1, dlg.GetLoadCaseCount(1));
                    Assert.Equal(HSRLoadCaseEnum.FL2_Mid, dlg.GetLoadCase(1, 1));
                    Assert.Equal((true, false), (dlg.isLoadCaseSelected(1, 1, HSRHogSagEnum.Hog), dlg.isLoadCaseSelected(1, 1, HSRHogSagEnum.Sag)));
                    // Pattern 2 was saved empty and stays empty rather than going back to its
                    // defaults.
                    Assert.Equal(0, dlg.GetLoadCaseCount(2));
                }
            }
        }

        /// <summary>
        /// Rules of the BC-A dialog: by default pattern 1 takes the FL2 cases and RL3; in the aft region patterns 14 and 15 are
        /// hidden and the rows after them renumbered, and pattern 16 is a maximum shear force condition at both bulkheads, while the
        /// midship region makes one plain condition of it.
        /// </summary>
        [Fact]
        public void AftRegionHidesPatterns14And15AndTargetsTheShearForceOfPattern16AtBothBulkheads()
        {
            using (var editor = Editor())
            {
                using (var dlg = Dialog(editor, CargoRegionEnum.AftRegion))
                {
                    // Pattern 1's default cases, read in order and named by their enum values.
                    Assert.Equal(new[] { "FL2_Mid", "FL2_Aft", "FL2_For", "RL3" }, Enumerable.Range(1, dlg.GetLoadCaseCount(1)).Select(lc => dlg.GetLoadCase(1, lc).ToString()).ToArray());
                    // Pattern 14's draught box exists but is hidden in the aft region.
                    Assert.False(Find<TextBox>(dlg, "textDraught14").Visible);
                    // The row for pattern 16 is labelled 14, since the two hidden patterns before
                    // it no longer count.
                    Assert.Equal("14", Find<Label>(dlg, "labelLC16").Text);
                    var max = new List<bool>();
                    var bulkheads = new List<TargetSFBulkheadEnum>();
                    // In the aft region pattern 16 gives two conditions, one for each target
                    // bulkhead, listed aft first and then forward.
                    Assert.Equal(2, dlg.GetMaxSFLC(16, 1, HSRHogSagEnum.Hog, max, bulkheads));
                    Assert.Equal(new[] { TargetSFBulkheadEnum.Aft, TargetSFBulkheadEnum.Forward }, bulkheads.ToArray());
                }
                using (var dlg = Dialog(editor, CargoRegionEnum.MidshipCargoArea))
                {
                    var max = new List<bool>();
                    // In the midship region the same call gives one condition, and its entry in
                    // max is false.
                    Assert.Equal(1, dlg.GetMaxSFLC(16, 1, HSRHogSagEnum.Hog, max, new List<TargetSFBulkheadEnum>()));
                    Assert.Equal(new[] { false }, max.ToArray());
                }
            }
        }
    }
}
