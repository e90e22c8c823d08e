using System;
using System.IO;
using System.Linq;
using System.Threading;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;
using Xunit;

namespace GALDALORNauticusHullRuleCalculat.Tests
{
    public class RuleCalculatorTests : IDisposable
    {
        private readonly string _vesselId = "RC" + Guid.NewGuid().ToString("N");
        private readonly string _vesselDir;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public RuleCalculatorTests()
        {
            _vesselDir = Path.Combine(Path.GetTempPath(), _vesselId);
            HullPath.SpecialVesselFolder_Add(_vesselId, _vesselDir);
            Directory.CreateDirectory(HullPath.CsisDir(_vesselId));
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            HullPath.SpecialVesselFolder_Remove(_vesselId);
            Directory.Delete(_vesselDir + "\\", true);
            Directory.Delete(_vesselDir, true);
        }

        // a vessel on file with 1 m frames and one ballast tank from 20 m to 30 m
        private void SaveVesselWithTank()
        {
            var ship = new Ship();
            ship.CreateNew(_vesselId);
            CsisFrameTable frames = ship.CsisShip.FrameTable;
            frames.DataSet.CFrameSectionTable.AddCFrameSection(frames.CFrametable, "", "", 0, _vesselId, "Stern", 1000, 0, "", "");
            CompAndLoadsDS ds = ship.CsisShip.CompAndLoads.DataSet;
            var tank = ds.CCompartmentTable.NewCCompartment();
            tank.C_OID = "T1";
            tank.mName = "WBT 1";
            ds.CCompartmentTable.AddCCompartment(tank);
            var box = ds.CBoundingBoxTable.NewCBoundingBox();
            box.mBBoxMinX = 20000; box.mBBoxMaxX = 30000;
            box.SetParentRow(tank);
            ds.CBoundingBoxTable.AddCBoundingBox(box);
            ship.CsisShip.SaveAll(true);
            // A vessel folder is kept with a trailing backslash, so the files are written below "<folder>\" while the data sets
            // read them by URI, which turns the backslash into a separator: on this machine they stand in both places.
            Directory.CreateDirectory(Path.Combine(_vesselDir, "CSIS"));
            foreach (string file in Directory.GetFiles(HullPath.CsisDir(_vesselId)))
                File.Copy(file, Path.Combine(_vesselDir, "CSIS", Path.GetFileName(file)));
        }

        [Fact]
        public void MainViewModelOpensTheVesselWithItsCompartments()
        {
            SaveVesselWithTank();

            var vm = new MainViewModel(null, _vesselId, "");
            vm.OpenShip();

            Assert.Equal(_vesselId, vm.Ship.VesselID);
            Assert.Same(vm.Ship, vm.ShipHM.CsisShip);
            var comp = Assert.Single(vm.CsisCompList);
            Assert.Equal("T1", comp.Key);
            Assert.Equal("WBT 1", comp.Value);
            CompInfo info = Assert.Single(vm.CsisCompInfoList);
            Assert.Equal(20000, info.FromMM);
            Assert.Equal(30000, info.ToMM);
        }

        [Fact]
        public void HullPropertiesRepairGivesCurvePointsTheFrameAtTheirPosition()
        {
            SaveVesselWithTank();
            var vm = new MainViewModel(null, _vesselId, "");
            vm.OpenShip();
            vm.Ship.ShipData.CVesselPrincipleDataAttr.mLrule = 200.0;
            HullGirderProperties.MakeCurvesFromMidshipInput(vm.Ship, 8.5, 120.0, 300.0, 18.0, 17.5, 1.6);
            // a point whose frame was once written as its millimetres
            ShipDataDS.CCurveValues point = BendingMomentSetDSF.GetHullGirderPropertiesCurve(vm.Ship.ShipData.DataSet,
                BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z).GetCCurveValuesRows().Single(v => v.mXAP == 100000.0);
            point.mFrame = "100000";

            var hullProperties = new HullPropertiesViewModel(vm);

            Assert.True(hullProperties.FixIncorrectFramePositionsInCurvePoints());
            Assert.Equal(100000.0, vm.Ship.FrameTable.GetPosOfFrameNo(point.mFrame), 6);
            Assert.False(hullProperties.FixIncorrectFramePositionsInCurvePoints());
        }

        // a tab's view model over a vessel opened without a window: the calculation file's dataset and a synchronisation context
        private MainViewModel OpenForTabs()
        {
            SaveVesselWithTank();
            var vm = new MainViewModel(null, _vesselId, "");
            vm.OpenShip();
            typeof(MainViewModel).GetProperty("Dataset").SetValue(vm, new PressCalcDS());
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            return vm;
        }

        // runs the tab's calculations on its worker thread and waits until the last result is written (the end-of-run
        // notice goes through the WPF command manager, which does not run here)
        private static void CalculateAndWait(CalculationsViewModel tab, Func<bool> done)
        {
            Assert.True(tab.CanCalculate(null));
            tab.Calculate(null);
            for (int i = 0; i < 600 && !done(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void PressureTabCalculatesEachLoadPointAndMarksOneWithoutItsInputsAsFailed()
        {
            MainViewModel vm = OpenForTabs();
            var pressures = new PressCalcViewModel(vm);
            Assert.IsType<CSRHPressCalc>(pressures.CalcBase);
            Assert.False(pressures.CanCalculate(null));
            pressures.AddNew();

            PressCalcDS.PressCalcRow row = vm.Dataset.PressCalc.Single();
            row.mPositionLev1 = 154; // transom, without the side shell breadth at the load point's height

            CalculateAndWait(pressures, () => row["mMaxDynamicP"] is double p && double.IsNaN(p));

            Assert.Equal("Transom is selected, but Y at side shell at z level of LCP is not set", row.mInfo);
            Assert.Equal(row.mInfo, row.mLoadRef1);
            Assert.True(double.IsNaN(row.mPressure1));
        }

        [Fact]
        public void CorrugatedBulkheadTabRefusesABulkheadWithoutItsFrame()
        {
            MainViewModel vm = OpenForTabs();
            var bulkheads = new CorrBhdViewModel(vm);
            bulkheads.AddNew();
            PressCalcDS.CorrBhdRow row = vm.Dataset.CorrBhd.Single();

            CalculateAndWait(bulkheads, () => !row.IsmStatusInfoNull());

            Assert.Equal("Position (Frame no.) not set", row.mStatusInfo);
            Assert.Equal(row.mStatusInfo, row.mDesignLoadSetMaxP);
        }
    }
}
