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
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;
using Xunit;
using CSRType = GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class Rv5OreMpvContainerTests : IDisposable
    {
        private readonly string _analysisFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_analysisFolder))
                Directory.Delete(_analysisFolder, true);
        }

        private static CompAndLoadsDS.CCompartment Compartment(CsisShip ship, string name, CSRType type, int holdNo, double minX, double maxX, double minY, double maxY)
        {
            var compartment = CompartmentsDSF.NewCompartment(ship.CompAndLoads.DataSet, name);
            compartment.GetCCompAttrRows()[0].mCSRCompartmentType = (int)type;
            CompartmentsDSF.SetCSISCompartmentHoldNo(compartment, holdNo);
            var box = compartment.GetCBoundingBoxRows()[0];
            box.mBBoxMinX = minX; box.mBBoxMaxX = maxX; box.mBBoxMinY = minY; box.mBBoxMaxY = maxY; box.mBBoxMinZ = 1500; box.mBBoxMaxZ = 20000;
            return compartment;
        }

        /// <summary>The FE editor of an RV5 ship (holds 4, 3, 2 from aft, 30 m each, wing ballast tanks port and starboard), run without its dialogs shown.</summary>
        private FEMLoadCondAndCompLoadsCtrl Editor(Action<ShipDataDS.CVesselClassNotationsAttr> notations)
        {
            var ship = new CsisShip("V1");
            var attr = ship.ShipData.CVesselClassNotationsAttr;
            attr.mRuleCategory = CategoryEnum.GALRETO_1996;
            notations(attr);
            for (int hold = 2; hold <= 4; hold++)
            {
                double aftEnd = (5 - hold) * 30000 + 30000;
                Compartment(ship, "Hold " + hold, CSRType.CargoHold, hold, aftEnd, aftEnd + 30000, -12000, 12000);
                Compartment(ship, "WBT " + hold + "P", CSRType.BallastWaterTank, hold, aftEnd, aftEnd + 30000, 12000, 16000);
                Compartment(ship, "WBT " + hold + "S", CSRType.BallastWaterTank, hold, aftEnd, aftEnd + 30000, -16000, -12000);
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
            typeof(FEMLoadCondAndCompLoadsCtrl).GetField("_testMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, true);
            typeof(FEMLoadCondAndCompLoadsCtrl).GetField("_cargoRegion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, CargoRegionEnum.MidshipCargoArea);
            var dimensions = editor.CompartmentController.ShipHM.MainDimensions;
            dimensions.L = 200;
            dimensions.B = 32;
            dimensions.D = 20;
            dimensions.T = 12;
            return editor;
        }

        private static List<DesignLoad> Cases(HSRLoadCaseEnum loadCase, HSRHogSagEnum shape) =>
            new List<DesignLoad> { new DesignLoad { LoadCase = loadCase, BendingMomentShape = shape, BendingMomentFactor = 1.0, ShearForceFactor = 1.0 } };

        private static T Find<T>(Form dlg, string name) where T : Control => dlg.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>
        /// Job: for the mid hold of an RV5 ore carrier the user enters his own combinations in the ore hold dialog (LC1 at 12 m with
        /// the still water case in hogging, LC2 at 8 m with it in sagging) and presses OK; the editor then builds one loading condition
        /// per selected case for hold 3, at the entered draughts.
        /// </summary>
        [Fact]
        public void OreHoldCombinationEnteredInTheDialogBecomesTheEditorsLoadingConditions()
        {
            using (var editor = Editor(a => a.mOre = true))
            {
                var holdData = HoldDataFactory.GetHoldDataForOre(editor, true, CargoRegionEnum.MidshipCargoArea, 3, true);
                using (var view = (LoadCombinationForMidshipOreHoldView)holdData.View)
                {
                    view.Show();
                    foreach (var control in view.DraughtControl.Values.Concat(view.MetacentricHeightControl.Values).Concat(view.RollRadiusOfGyrationControl.Values))
                        control.Value = 10;
                    view.DraughtControl["LC1"].Value = 12;
                    view.DraughtControl["LC2"].Value = 8;
                    view.LoadCaseControl["LC1"].Combinations = Cases(HSRLoadCaseEnum.Static, HSRHogSagEnum.Hog);
                    view.LoadCaseControl["LC2"].Combinations = Cases(HSRLoadCaseEnum.Static, HSRHogSagEnum.Sag);
                    Find<Button>(view, "buttonOK").PerformClick();
                }

                var created = new List<CompAndLoadsDS.CLoadCondition>();
                editor.CreateStandardLoadConditions(true, created);

                Assert.Equal(new[] { "001_LC1Hog_Static", "002_LC2Sag_Static" }, created.Select(lc => lc.mName).ToArray());
                Assert.Equal(new[] { 12.0, 8.0 }, created.Select(lc => lc.mDraught).ToArray());
                Assert.Equal(new[] { false, true }, created.Select(lc => lc.mSaggingCondition).ToArray());
                Assert.All(created, lc => Assert.Equal((3, (int)HSRLoadCaseEnum.Static), (lc.mMidHoldNo, lc.mLoadCase)));
            }
        }

        /// <summary>
        /// Job: on the container/fuel gas design page the user gives pattern ST1 its draught, GM and kr and the still water case in
        /// hogging, ST2 the case in both states, and presses OK; the editor's container builder makes one loading condition per
        /// selected case and state (sagging before hogging), named after the pattern, at the pattern's draught.
        /// </summary>
        [Fact]
        public void ContainerPagePatternsBecomeTheEditorsLoadingConditions()
        {
            using (var editor = Editor(a => a.mShipTypeNotation = (int)ShipTypeNotationsRV5.Types.ContainerShip))
            using (var page = new RV5_Design_ContainerGasFuel(editor.EditController, CargoRegionEnum.MidshipCargoArea, false, -1, false, false, false))
            {
                page.Show();
                foreach (var (name, value) in new[] { ("textDraughtLC1", "11"), ("textGMLC1", "2"), ("textKrLC1", "12"), ("textDraughtLC2", "9"),
                    ("textGMLC2", "2"), ("textKrLC2", "12"), ("textFuelGasDensity", "0.5") })
                    Find<TextBox>(page, name).Text = value;
                page.SetLoadCases(1, "Static,True,False");
                page.SetLoadCases(2, "Static,True,True");
                Find<Button>(page, "buttonOK").PerformClick();

                var holds = editor.EditController.Ship.CompAndLoads.DataSet.CCompartmentTable.Where(c => c.mName.StartsWith("Hold")).ToList();
                var created = new List<CompAndLoadsDS.CLoadCondition>();
                typeof(FEMLoadCondAndCompLoadsCtrl).GetMethod("CreateLoadFromDlgInputForContainerShip", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(editor, new object[] { page, CargoRegionEnum.MidshipCargoArea, holds, new List<CompAndLoadsDS.CContainerBay>(),
                        new List<CompAndLoadsDS.CHatchCoverArr>(), new List<CompAndLoadsDS.CCompartment>(), 3, true, null, created });

                Assert.Equal(new[] { "001_LPST1_Static_H", "002_LPST1a_Static_S", "003_LPST1a_Static_H" }, created.Select(lc => lc.mName).ToArray());
                Assert.Equal(new[] { 11.0, 9.0, 9.0 }, created.Select(lc => lc.mDraught).ToArray());
                Assert.Equal(new[] { false, true, false }, created.Select(lc => lc.mSaggingCondition).ToArray());
            }
        }

        /// <summary>
        /// An ore hold whose notation lets it be empty gets the empty hold combinations (LC15E, LC16E); the MPV model's hold contents
        /// and shear force adjustments follow the combination (LC1 engine cases at both bulkheads, LC7 water ballast); the holds the
        /// empty holds notation names are the empty ones.
        /// </summary>
        [Fact]
        public void OreAndMpvRulesFollowTheNotationAndCombination()
        {
            using (var editor = Editor(a => { a.mOre = true; a.mEmptyHoldsOpt = true; a.mEmptyHolds = "Hold 3, H5"; }))
            {
                var rules = editor.EditController.ShipHM.ApplicableRules;
                Assert.True(rules.HoldsMayBeEmpty);
                Assert.True(rules.IsEmptyHold(3));
                Assert.True(rules.IsEmptyHold(5));
                Assert.False(rules.IsEmptyHold(4));

                var holdData = HoldDataFactory.GetHoldDataForOre(editor, true, CargoRegionEnum.MidshipCargoArea, 3, true);
                using ((Form)holdData.View)
                {
                    var names = holdData.View.Presenter.Model.LoadCombinations.Select(c => c.Name).ToList();
                    Assert.Contains("LC15E", names);
                    Assert.Contains("LC16E", names);
                    Assert.DoesNotContain("LC15F", names);
                }
            }

            var mpv = new LoadCombinationModelForMpvHold(12, 6, 32);
            Assert.Equal(15, mpv.LoadCombinations.Count);
            Assert.Equal(CompLoadTypeEnum.WB, mpv.GetHoldContents("LC7"));
            Assert.Equal(CompLoadTypeEnum.FilledBulkHold, mpv.GetHoldContents("LC5"));
            var engine = new DesignLoad { LoadCase = HSRLoadCaseEnum.ALLENGINES_FULL_SPEED_AHEAD, BendingMomentShape = HSRHogSagEnum.Hog };
            Assert.Equal(new[] { ShearForceAdjustment.MaxAft, ShearForceAdjustment.MaxForward }, mpv.GetShearForceAdjustments("LC1", engine).ToArray());
            Assert.Equal(TargetSFBulkheadEnum.Forward, mpv.TargetShearForceCorrectionBulkhead(ShearForceAdjustment.MaxForward));
            Assert.Equal(HSRShearForceCorrectionEnum.OnlyIfTargetExceeded, mpv.ShearForceCorrection(ShearForceAdjustment.OnlyIfTargetExceeded));
        }

        /// <summary>
        /// The MPV hold's cargo fills the main bulk hold at the dialog's density, and its cranes become two crane loads of the safe
        /// working load with the moment as arm, turned inboard for LC11; a hold number with no cargo hold gives no dialog.
        /// </summary>
        [Fact]
        public void MpvHoldLoadsGoIntoTheMainBulkHold()
        {
            using (var editor = Editor(a => a.mDryCargo = (int)DryCargoNotationsEnum.DC_GeneralCargoShip_MPV))
            {
                Assert.Null(HoldDataFactory.GetHoldDataForMpv(editor, true, CargoRegionEnum.MidshipCargoArea, 9).View);

                var holdData = HoldDataFactory.GetHoldDataForMpv(editor, true, CargoRegionEnum.MidshipCargoArea, 3);
                using (var view = holdData.View)
                {
                    view.MainBulkCompartment = holdData.GetMainBulkHoldData;
                    view.Show();
                    view.CargoDensityControl.Value = 1.5;
                    view.CraneForceControl.Value = 50;
                    view.CraneMomentControl.Value = 500;
                    view.Crane1XPosControl.Value = 100;
                    view.Crane1YPosControl.Value = 10;
                    view.Crane1ZPosControl.Value = 25;
                    view.Presenter.UpdateAndSaveModel();

                    var ds = editor.EditController.Ship.CompAndLoads.DataSet;
                    var condition = ds.CLoadConditionTable.NewCLoadCondition();
                    condition.mName = "LC";
                    ds.CLoadConditionTable.AddCLoadCondition(condition);
                    view.Presenter.CreateCraneLoadsInCsis("LC11", editor.MelvenixRv5CommandLoad, condition);

                    var cranes = condition.GetCCraneLoadsRows();
                    Assert.Equal(2, cranes.Length);
                    Assert.Equal((50.0, 10000.0, 270.0, 100000.0, 10000.0, 25000.0),
                        (cranes[0].mSwlForce, cranes[0].mMomentArm, cranes[0].mDirectionAngle, cranes[0].mXPos, cranes[0].mYPos, cranes[0].mZPos));
                }
            }
        }
    }
}
