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
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class Rv5TankLoadCombinationTests : IDisposable
    {
        private readonly string _analysisFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_analysisFolder))
                Directory.Delete(_analysisFolder, true);
        }

        /// <summary>The FE editor of an RV5 tanker (its FE analysis folder a temporary one), run without its dialogs being shown.</summary>
        private FEMLoadCondAndCompLoadsCtrl Editor(Action<ShipDataDS.CVesselClassNotationsAttr> notations = null)
        {
            var ship = new CsisShip("V1");
            var attr = ship.ShipData.CVesselClassNotationsAttr;
            attr.mRuleCategory = CategoryEnum.GALRETO_1996;
            attr.mTanker = (int)Tankers.Types.Oil;
            notations?.Invoke(attr);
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
            var dimensions = editor.CompartmentController.ShipHM.MainDimensions;
            dimensions.L = 200;
            dimensions.B = 32;
            dimensions.D = 20;
            dimensions.T = 12;
            return editor;
        }

        private static T Find<T>(Form dlg, string name) where T : Control => dlg.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>What the dialog asks for before OK takes it: densities, pressures, every pattern's draught, GM and kr.</summary>
        private static void EnterRequiredValues(ILoadCombinationForTankViewControls view)
        {
            // (the independent tank dialogs have no normal operation pressure, and their lists hold no control at some patterns)
            view.CargoDensityControl.Value = 0.5;
            view.BallastDensityControl.Value = 1.025;
            view.CargoPressureControl.Value = 25;
            if (view.AlsPoPressureControl != null) view.AlsPoPressureControl.Value = 10;
            foreach (var (controls, value) in new[] { (view.DraughtControl, 10.0), (view.MetacentricHeightControl, 3.0), (view.RollRadiusOfGyrationControl, 11.0) })
                controls.Where(c => c != null).ToList().ForEach(c => c.Value = value);
        }

        private static List<DesignLoad> Cases(HSRLoadCaseEnum loadCase, HSRHogSagEnum shape) =>
            new List<DesignLoad> { new DesignLoad { LoadCase = loadCase, BendingMomentShape = shape, BendingMomentFactor = 1.0, ShearForceFactor = 1.0 } };

        /// <summary>
        /// Job: for the aft cargo tank region of an RV5 tanker the user enters his own load combination in the tank dialog (pattern
        /// LC4 at 12 m draught with the still water case in hogging, LC5 at 9 m with it in sagging; the still water case needs no
        /// rule base) and presses OK; the editor then builds one loading condition per selected case, LC5 in sagging twice as it
        /// is a maximum shear force case at both bulkheads of the mid tank.
        /// </summary>
        [Fact]
        public void TankLoadCombinationEnteredInTheDialogBecomesTheEditorsLoadingConditions()
        {
            using (var editor = Editor())
            {
                typeof(FEMLoadCondAndCompLoadsCtrl).GetField("_cargoRegion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, CargoRegionEnum.AftRegion);
                var view = (LoadCombinationForAftMembraneTankView)LoadCombinationDialogFactory.GetDialogForTanker(editor, CargoRegionEnum.AftRegion, true, 0, 3,
                    RuleFlagEnum.GALRETO);
                using (view)
                {
                    view.Show();
                    EnterRequiredValues(view);
                    view.DraughtControl[3].Value = 12;
                    view.DraughtControl[4].Value = 9;
                    view.LoadCaseControl[3].Combinations = Cases(HSRLoadCaseEnum.Static, HSRHogSagEnum.Hog);
                    view.LoadCaseControl[4].Combinations = Cases(HSRLoadCaseEnum.Static, HSRHogSagEnum.Sag);
                    Find<Button>(view, "buttonOK").PerformClick();
                }

                var created = new List<CompAndLoadsDS.CLoadCondition>();
                editor.CreateStandardLoadConditions(true, created);

                Assert.Equal(new[] { "001_LC4Hog_Static", "002_LC5Sag_Static_Aft", "003_LC5Sag_Static_Fwd" }, created.Select(lc => lc.mName).ToArray());
                Assert.Equal(new[] { 12.0, 9.0, 9.0 }, created.Select(lc => lc.mDraught).ToArray());
                Assert.Equal(new[] { false, true, true }, created.Select(lc => lc.mSaggingCondition).ToArray());
                Assert.All(created, lc => Assert.Equal((3, (int)HSRLoadCaseEnum.Static, (int)HSRLoadScenarioEnum.Seagoing_Ex), (lc.mMidHoldNo, lc.mLoadCase, lc.mAnalysisType)));
            }
        }

        /// <summary>
        /// A tanker's cargo region picks its membrane tank dialog, prismatic and cylindrical gas tankers their independent tank
        /// dialogs, and a gas tanker of no supported sub notation none; each dialog starts with its patterns empty (no load case
        /// chosen, so no condition is built).
        /// </summary>
        [Fact]
        public void TheTankDialogFollowsTheTankTypeAndCargoRegion()
        {
            Func<Action<ShipDataDS.CVesselClassNotationsAttr>, CargoRegionEnum, ILoadCombinationTankView> dialog = (notations, region) =>
            {
                using (var editor = Editor(notations))
                {
                    var view = LoadCombinationDialogFactory.GetDialogForTanker(editor, region, true, 0, 3, RuleFlagEnum.GALRETO);
                    (view as Form)?.Dispose();
                    return view;
                }
            };
            Action<ShipDataDS.CVesselClassNotationsAttr, ShipTypeNotationsRV5.AdditionalNotations?> gas = (attr, tanks) =>
            {
                attr.mShipTypeNotation = (int)ShipTypeNotationsRV5.Types.TankerForLiquefiedGas;
                if (tanks.HasValue) attr.mAdditionalNotation = (int)tanks.Value;
            };

            var forward = dialog(null, CargoRegionEnum.ForwardRegion);
            Assert.IsType<LoadCombinationForForwardMembraneTankView>(forward);
            Assert.Equal(8, forward.PresenterInterface.ModelInterface.GetLoadingPatternCount());
            Assert.All(Enumerable.Range(1, 8), lp => Assert.Equal(0, forward.PresenterInterface.ModelInterface.GetLoadCaseCount(lp)));
            Assert.IsType<LoadCombinationForMidshipMembraneTankView>(dialog(null, CargoRegionEnum.MidshipCargoArea));
            // (the ship data tell a membrane gas tanker only under their own RV5 rule category code)
            Assert.IsType<LoadCombinationForMidshipMembraneTankView>(dialog(a => { gas(a, ShipTypeNotationsRV5.AdditionalNotations.Liquid_Natural_Gas); a.mRuleCategory = 60; },
                CargoRegionEnum.MidshipCargoArea));
            Assert.IsType<LoadCombinationForMidshipIndependentTankView>(dialog(a => gas(a, ShipTypeNotationsRV5.AdditionalNotations.PrismaticAB), CargoRegionEnum.AftRegion));
            Assert.IsType<LoadCombinationForLngIndependentCylindricalTankView>(dialog(a => gas(a, ShipTypeNotationsRV5.AdditionalNotations.Cylindrical), CargoRegionEnum.MidshipCargoArea));
            Assert.Null(dialog(a => gas(a, null), CargoRegionEnum.MidshipCargoArea));
        }

        /// <summary>
        /// What OK saved is read back for the same mid tank and cargo region only; Default gives the empty patterns back, and a
        /// pattern's tanks without contents stay empty.
        /// </summary>
        [Fact]
        public void SavedCombinationIsReadBackPerMidTankAndRegionAndDefaultResetsIt()
        {
            using (var editor = Editor())
            {
                using (var view = (LoadCombinationForAftMembraneTankView)LoadCombinationDialogFactory.GetDialogForTanker(editor, CargoRegionEnum.AftRegion, true, 0, 3, RuleFlagEnum.GALRETO))
                {
                    view.Show();
                    EnterRequiredValues(view);
                    view.LoadCaseControl[1].Combinations = Cases(HSRLoadCaseEnum.BSR_1P, HSRHogSagEnum.Sag);
                    Find<Button>(view, "buttonOK").PerformClick();
                }
                var reopened = LoadCombinationDialogFactory.GetDialogForTanker(editor, CargoRegionEnum.AftRegion, true, 0, 3, RuleFlagEnum.GALRETO);
                using ((Form)reopened)
                {
                    var view = reopened;
                    ((Form)view).Show();
                    var model = view.PresenterInterface.ModelInterface;
                    Assert.Equal(HSRLoadCaseEnum.BSR_1P, model.GetLoadCase(2, 1));
                    Assert.True(model.IsLoadCombinationSelected(2, 1, HSRHogSagEnum.Sag));
                    Assert.False(model.IsLoadCombinationSelected(2, 1, HSRHogSagEnum.Hog));
                    Assert.Equal(CompLoadTypeEnum.EmptyHold, model.GetCargoTankContent(2, 1, 1));

                    Find<Button>((Form)view, "buttonDefault").PerformClick();
                    Assert.Equal(0, view.PresenterInterface.ModelInterface.GetLoadCaseCount(2));
                }
                var otherTank = LoadCombinationDialogFactory.GetDialogForTanker(editor, CargoRegionEnum.AftRegion, true, 0, 4, RuleFlagEnum.GALRETO);
                using ((Form)otherTank)
                    Assert.Equal(0, otherTank.PresenterInterface.ModelInterface.GetLoadCaseCount(2));
            }
        }

        /// <summary>
        /// Each tank dialog's presenter takes what OK read (the first pattern's load case, the cargo density) into the model it
        /// saves, and the dialog reopened for the same tank shows it again.
        /// </summary>
        [Theory]
        [InlineData(null, CargoRegionEnum.AftRegion)]
        [InlineData(null, CargoRegionEnum.ForwardRegion)]
        [InlineData(ShipTypeNotationsRV5.AdditionalNotations.Liquid_Natural_Gas, CargoRegionEnum.MidshipCargoArea)]
        [InlineData(ShipTypeNotationsRV5.AdditionalNotations.PrismaticAB, CargoRegionEnum.ForwardRegion)]
        [InlineData(ShipTypeNotationsRV5.AdditionalNotations.Cylindrical, CargoRegionEnum.AftRegion)]
        public void EveryTankDialogKeepsWhatOkTook(ShipTypeNotationsRV5.AdditionalNotations? tanks, CargoRegionEnum region)
        {
            Action<ShipDataDS.CVesselClassNotationsAttr> notations = attr =>
            {
                if (!tanks.HasValue) return;
                attr.mShipTypeNotation = (int)ShipTypeNotationsRV5.Types.TankerForLiquefiedGas;
                attr.mAdditionalNotation = (int)tanks.Value;
                attr.mRuleCategory = 60;
            };
            using (var editor = Editor(notations))
            {
                var view = LoadCombinationDialogFactory.GetDialogForTanker(editor, region, true, 0, 3, RuleFlagEnum.GALRETO);
                using (var form = (Form)view)
                {
                    form.Show();
                    var controls = (ILoadCombinationForTankViewControls)view;
                    EnterRequiredValues(controls);
                    controls.CargoDensityControl.Value = 0.47;
                    controls.LoadCaseControl.First(c => c != null).Combinations = Cases(HSRLoadCaseEnum.HSM_2, HSRHogSagEnum.Hog);
                    Find<Button>(form, "buttonOK").PerformClick();
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                view = LoadCombinationDialogFactory.GetDialogForTanker(editor, region, true, 0, 3, RuleFlagEnum.GALRETO);
                using ((Form)view)
                {
                    var model = view.PresenterInterface.ModelInterface;
                    Assert.Equal(0.47, model.GetCargoDensity());
                    Assert.Equal(HSRLoadCaseEnum.HSM_2, model.GetLoadCase(1, 1));
                }
            }
        }
    }
}
