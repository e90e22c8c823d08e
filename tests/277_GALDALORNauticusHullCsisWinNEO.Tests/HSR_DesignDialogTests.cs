/*
 * Tests the design dialogs for tank, FPSO and B-series tank patterns, the moment target dialog,
 * and what each reads back after setup, validation and saving. SetUp gives every dialog the same
 * 200 m ship, mid hold and midship position, then calls SetUp last. Controls are found by name and
 * clicked or filled in as a user would.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.Model;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class HSR_DesignDialogTests
    {
        // a 200 m ship whose mid hold runs from x = 90 m to x = 110 m about midship at 100 m
        private static T SetUp<T>(T dlg, string setupDirectory, double xAft = 90, double xFore = 110,
            CargoRegionEnum region = CargoRegionEnum.MidshipCargoArea) where T : HSR_ParentLCDialog
        {
            // The cargo region is set before SetUp, because it decides which patterns and defaults
            // are built.
            dlg.CargoRegion = region;
            var ship = new Ship();
            ship.CreateNew("V1");
            ship.MainDimensions.L = 200;
            // The dialogs save to and read from the setup directory, so a directory shared between
            // two dialogs carries saved patterns over.
            dlg.SetSetupDirectory(setupDirectory);
            dlg.SetCSISShip(ship.CsisShip);
            dlg.SetShipHullModel(ship);
            dlg.SetBulkheadPositions(xAft, xFore);
            dlg.SetMidshipPosition(100);
            dlg.SetUp();
            return dlg;
        }

        private static T Find<T>(Form dlg, string name) where T : Control
        {
            return dlg.Controls.Find(name, true).OfType<T>().Single();
        }

        [Fact]
        public void TankDesignDialogStartsFromTheRuleDefaultsAndReadsBackWhatOkSaved()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // The directory is new and empty, so this dialog starts from the rule defaults.
            using (var dlg = SetUp(new HSR_Design_Tank_A(), dir))
            {
                Assert.Equal(16, dlg.GetLoadingPatternCount());
                Assert.Equal("0.9Tsc", Find<TextBox>(dlg, "textDraughtA1").Text);
                // pattern A1: the rules' cases 2 6 11 13 16 18 19 21 in hog, then case 1 in sag only
                Assert.Equal(HSRLoadCaseEnum.SP2, dlg.GetLoadCase(1, 1));
                // The ninth case of pattern A1 is SP1, the case that is ticked for sagging only.
                Assert.Equal(HSRLoadCaseEnum.SP1, dlg.GetLoadCase(1, 9));
                // Asking past the last case gives Undefined rather than throwing.
                Assert.Equal(HSRLoadCaseEnum.Undefined, dlg.GetLoadCase(1, 10));
                // Each entry is name, hog and sag flags, and entries are separated by ";".
                // Harbour11 is ticked for both.
                Assert.StartsWith("SP2,True,False;SP6,True,False;Harbour11,True,True", dlg.GetSelectedLoadCases(1));

                // OK keeps the dialog open on a draught it can't read, and saves nothing
                dlg.Show();
                TextBox draught = Find<TextBox>(dlg, "textDraughtA1");
                draught.Text = "0.8 x";
                // The OK click only gets through once the form is shown.
                Find<Button>(dlg, "buttonOK").PerformClick();
                // The dialog result stays None, so the dialog stays open and the user can fix the
                // draught.
                Assert.Equal(DialogResult.None, dlg.DialogResult);
                Assert.Equal(System.Drawing.Color.Salmon, draught.BackColor);
                // Nothing was written to the setup directory.
                Assert.Empty(Directory.GetFiles(dir));

                draught.Text = "0.8Tsc";
                Find<Button>(dlg, "buttonOK").PerformClick();
                // A readable draught lets OK close the dialog, which saves the patterns to the
                // setup directory.
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            using (var dlg = SetUp(new HSR_Design_Tank_A(), dir))
            {
                // The second dialog shares the directory, so it reads the saved draught instead of
                // the default 0.9Tsc.
                Assert.Equal("0.8Tsc", Find<TextBox>(dlg, "textDraughtA1").Text);
                Assert.Equal(HSRLoadCaseEnum.SP1, dlg.GetLoadCase(1, 9));
            }
            // The directory is removed only when the test gets this far.
            Directory.Delete(dir, true);
        }
    
        [Fact]
        public void FpsoDesignDefaultsFollowTheMidHoldLengthAndWhetherItLiesWithinTheMidshipPart()
        {
            // a 20 m hold about midship: short (under 0.15L) and inside 0.4L
            using (var dlg = SetUp(new FPSO_Design_2Bhd(), Path.GetTempPath() + Path.GetRandomFileName()))
            {
                // The 20 m hold is the 90–110 m default, well inside the midship part, so the full
                // draught 1.0Tsc is chosen.
                Assert.Equal("1.0Tsc", Find<TextBox>(dlg, "textDraughtA1").Text);
                Assert.Equal("HoggingBM,True,False;BMLP11Sag,True,True;BMLP13Sag,True,True", dlg.GetSelectedLoadCases(3));
                Assert.Equal(HSRLoadScenarioEnum.IACS_StillWaterUserDefined, dlg.GetLoadScenario(3, 1));
            }
            // a 90 m hold reaching past 0.2L each side of midship
            using (var dlg = SetUp(new FPSO_Design_2Bhd(), Path.GetTempPath() + Path.GetRandomFileName(), 55, 145))
            {
                // The longer hold lowers the default draught to 0.9Tsc.
                Assert.Equal("0.9Tsc", Find<TextBox>(dlg, "textDraughtA1").Text);
                // It also adds a sagging bending moment case, ticked for sagging only.
                Assert.Equal("HoggingBM,True,False;BMLP11Sag,True,True;BMLP13Sag,True,True;SaggingBM,False,True", dlg.GetSelectedLoadCases(3));
            }
        }
    
        [Fact]
        public void TankDesignDialogOutsideMidshipOffersBmTargetsAndDropsTheMidshipOnlyPattern()
        {
            using (var dlg = SetUp(new HSR_Design_Tank_A(), Path.GetTempPath() + Path.GetRandomFileName(), region: CargoRegionEnum.AftRegion))
            {
                // The title names the cargo region and the rule set.
                Assert.EndsWith("(Aft region) - CSR Bc&Ot rules", dlg.Text);
                // Pattern 8 is disabled here, both its button and its draught box.
                Assert.False(Find<Button>(dlg, "buttonLCA8").Enabled);
                Assert.False(Find<TextBox>(dlg, "textDraughtA8").Enabled);
                Assert.True(Find<Button>(dlg, "buttonLCA9").Enabled);
                // toolTip1 is private, so it is read through reflection to check the tip on the BM
                // targets button.
                ToolTip tip = (ToolTip)typeof(HSR_Design_Tank_A).GetField("toolTip1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dlg);
                Assert.Equal("BM target positions: none", tip.GetToolTip(Find<Button>(dlg, "buttonBMTargets")));
            }
        }

        [Fact]
        public void MomentTargetsDialogReadsBackItsRowsAndAcceptsOnlyNumbers()
        {
            // In the PosAndTargets configuration each row is a position and a target moment
            // separated by ",", and rows are separated by ";".
            using (var dlg = new MomentTargetsDlg(null, TargetConfigurationEnum.PosAndTargets, "Target vertical bending moments", "Target VBM\n(kNm)", false))
            {
                dlg.setValue("100,2.5E6;120,-3E6");
                Assert.Equal("100,2.5E6;120,-3E6", dlg.getValue());
                // A row must hold both numbers. A lone position, a non-numeric target or empty
                // text fails.
                Assert.True(dlg.CheckFormat("100,2.5E6"));
                Assert.False(dlg.CheckFormat("100"));
                Assert.False(dlg.CheckFormat("100,x"));
                Assert.False(dlg.CheckFormat(""));
            }
            using (var dlg = new MomentTargetsDlg(null, TargetConfigurationEnum.Positions, "BM target positions", "", true))
            {
                // In the Positions configuration with these arguments, empty text passes and the
                // values are bare positions separated by ";". A second value on a row fails.
                Assert.True(dlg.CheckFormat(""));
                Assert.True(dlg.CheckFormat("80.5;120"));
                Assert.False(dlg.CheckFormat("80.5,1"));
            }
        }

        /// <summary>
        /// A B-series tank pattern the user enters is read back as the FE editor reads it: draughts as factors of the
        /// scantling draught, the tank contents code per cargo region and side, the load cases ticked for hog and sag, and
        /// the condition names numbered on from the prefix.
        /// </summary>
        [Fact]
        public void TankPatternEnteredInThePlainDialogIsReadBackAsTheEditorReadsIt()
        {
            // The temp path itself is the setup directory. Nothing here saves, so nothing is
            // written to it.
            using (var dlg = SetUp(new HSR_Design_Tank_B(), Path.GetTempPath()))
            {
                dlg.SetScantlingDraught(20);
                dlg.AddPlainPattern("B1");
                // The space in "0.9 Tsc" is accepted: 0.9 × 20 = 18.0.
                Find<TextBox>(dlg, "textDraughtB1").Text = "0.9 Tsc";
                // "/" separates the cargo regions and ";" starts the ballast part. O reads as Oil,
                // E as EmptyHold and B as WB, one letter per side.
                Find<TextBox>(dlg, "textContentsB1").Text = "OEO/EOE/OEO;EBE";
                // The first list holds the cases ticked for hogging and the second the cases
                // ticked for sagging. Together they give two distinct cases, HSM_1 and FSM_1.
                dlg.SetSelectedLoadCases(1, LoadCaseManager.CreateLoadCaseString(
                    new List<HSRLoadCaseEnum> { HSRLoadCaseEnum.HSM_1 },
                    new List<HSRLoadCaseEnum> { HSRLoadCaseEnum.HSM_1, HSRLoadCaseEnum.FSM_1 }, false));

                Assert.Equal(18.0, dlg.GetDraught(1), 6);
                // The arguments are the pattern, the cargo region and the side. Region 1 is "OEO",
                // so side 1 is O (Oil) and side 2 is E (EmptyHold).
                Assert.Equal(CompLoadTypeEnum.Oil, dlg.GetCargoTankContent(1, 1, 1));
                Assert.Equal(CompLoadTypeEnum.EmptyHold, dlg.GetCargoTankContent(1, 1, 2));
                // Region 2 is "EOE", whose second letter is O.
                Assert.Equal(CompLoadTypeEnum.Oil, dlg.GetCargoTankContent(1, 2, 2));
                // The ballast part "EBE" gives WB for side 2 and EmptyHold for side 3.
                Assert.Equal(CompLoadTypeEnum.WB, dlg.GetBallastTankContent(1, 2));
                Assert.Equal(CompLoadTypeEnum.EmptyHold, dlg.GetBallastTankContent(1, 3));

                Assert.Equal(2, dlg.GetLoadCaseCount(1));
                Assert.Equal(HSRLoadCaseEnum.FSM_1, dlg.GetLoadCase(1, 2));
                Assert.True(dlg.IsLoadCombinationSelected(1, 1, HSRHogSagEnum.Hog));
                Assert.False(dlg.IsLoadCombinationSelected(1, 2, HSRHogSagEnum.Hog));
                Assert.True(dlg.IsLoadCombinationSelected(1, 2, HSRHogSagEnum.Sag));
                // The name is the number padded to three digits, the pattern name, the case with
                // its underscore turned into a hyphen, and then Sag.
                Assert.Equal("007_B1_FSM-1_Sag", dlg.GetLoadCombinationName(1, 2, HSRHogSagEnum.Sag, 7, 1, TargetSFBulkheadEnum.Aft));
            }
        }
    }
}
