using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using FrameTable = GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable;
using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The angles and pressures window: the scan limits (X01 and XBow as frames, Tbal and the deck Z in mm, first
    /// from the ship data) and the points whose angles and bow impact pressures are worked out as their X and Z are
    /// given. One for the session, so the points stay when the window is opened again.
    /// </summary>
    public class AnglesPressureViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private static AnglesPressureViewModel current;

        private string x01;
        private string xBow;
        private string tBal;
        private string zDeck;

        public static AnglesPressureViewModel Current => current ?? (current = new AnglesPressureViewModel());

        private AnglesPressureViewModel()
        {
            AnglePressureList.CollectionChanged += OnListChanged;
            Reset();
        }

        public ObservableCollection<AnglePressureEntry> AnglePressureList { get; } = new ObservableCollection<AnglePressureEntry>();

        public string X01 { get => x01; set => SetValue(ref x01, value); }

        public string XBow { get => xBow; set => SetValue(ref xBow, value); }

        public string TBal { get => tBal; set => SetValue(ref tBal, value); }

        public string ZDeck { get => zDeck; set => SetValue(ref zDeck, value); }

        public bool IsOBBEBEX => AnglesScanningViewModel.IsOBBEBEXRules;

        public Inline[] WaterlineAngleName => IsOBBEBEX ? new Inline[] { new Run("β") } : Subscripted("α", "wl");

        public Inline[] AlfaOBBEBEXName => Subscripted("α", "flare");

        public Inline[] ImpactAngleName => new Inline[] { new Run(IsOBBEBEX ? "α" : "Impact angle") };

        private static Inline[] Subscripted(string name, string index) =>
            new Inline[] { new Run(name), new Run(index) { BaselineAlignment = BaselineAlignment.Subscript } };

        public void RaisePropertyChangeExt(string propertyName) => RaisePropertyChanged(propertyName);

        /// <summary>
        /// Takes the scan limits from the ship data again (X01 at 0.1 L aft of the FP, XBow at the FP, Tbal as the
        /// minimum design draught at AP, the deck Z as the depth) and clears the points.
        /// </summary>
        public void Reset()
        {
            AnglePressureList.Clear();
            var workspace = PluginWorkspace.CurrentInstance();
            var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();
            var frameTable = workspace?.Children.OfType<FrameTable>().FirstOrDefault();
            if (shipData == null || frameTable == null)
                return;

            double lbp = shipData.MainDimensions.Lbp.ValueInMeter * 1000, l = shipData.MainDimensions.L.ValueInMeter * 1000;
            X01 = frameTable.GetFrameNoAtPos(lbp - 0.1 * l);
            XBow = frameTable.GetFrameNoAtPos(lbp);
            TBal = (shipData.GeneralShipData.Tma.ValueInMeter * 1000).ToString("0", CultureInfo.InvariantCulture);
            ZDeck = (shipData.MainDimensions.D.ValueInMeter * 1000).ToString("0", CultureInfo.InvariantCulture);
        }

        public void CopyBowImpactEntryToRuleCalculator(AnglePressureEntry entry)
        {
            if (entry.RuleCalculatorText != null)
                Clipboard.SetText(entry.RuleCalculatorText);
        }

        private void OnListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (AnglePressureEntry entry in e.NewItems ?? new AnglePressureEntry[0])
                entry.PropertyChanged += OnEntryChanged;
        }

        private void OnEntryChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AnglePressureEntry.XVal) || e.PropertyName == nameof(AnglePressureEntry.ZVal))
                Calculate((AnglePressureEntry)sender);
        }

        private void Calculate(AnglePressureEntry entry)
        {
            try
            {
                var frameTable = PluginWorkspace.CurrentInstance()?.Children.OfType<FrameTable>().FirstOrDefault();
                if (frameTable != null && double.TryParse(ZDeck, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var zDeckInMm))
                    entry.Calculate(frameTable, zDeckInMm, IsOBBEBEX);
            }
            catch (Exception exception)
            {
                LogService.ErrorMessage("Bow impact", exception.Message, exception, true);
            }
        }
    }
}
