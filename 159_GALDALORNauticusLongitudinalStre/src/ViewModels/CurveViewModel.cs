using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Model;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels
{
    /// <summary>
    /// View model of the hull girder loads: the ship's moment and shear force curves shown by kind (bending, shear,
    /// bi-moment, moment, other; still water or wave), the selected rule curve with its user curve, the value being
    /// edited and the chart series of both curves.
    /// </summary>
    public class CurveViewModel : Observable, IEditSelectedViewModel
    {
        private Curves _momCurves;
        private Curve _selectedCurve;
        private GALDALOR.Nauticus.ShipData.Plugin.Model.CurveValue _selectedCurveValue;
        private string _kind = (string)CSRCurveBendingOrShear.Bending;
        private bool _isStillWater = true;
        private bool _showPairedCurves = true;
        private Plot _plot;

        public Curves MomCurves
        {
            get => _momCurves;
            set
            {
                _momCurves = value;
                RaisePropertyChanged(nameof(MomCurves));
            }
        }

        /// <summary>The curve chosen in the curve list: a rule curve or a user curve.</summary>
        public Curve SelectedCurve
        {
            get => _selectedCurve;
            set
            {
                _selectedCurve = value;
                RaisePropertyChanged(nameof(SelectedCurve));
                RaisePropertyChanged(nameof(SelectedUserCurve));
            }
        }

        /// <summary>A curve sets the selected curve, a curve value the selected value.</summary>
        public object SelectedItem
        {
            get => (object)_selectedCurveValue ?? _selectedCurve;
            set
            {
                if (value is GALDALOR.Nauticus.ShipData.Plugin.Model.CurveValue curveValue)
                    SelectedCurveValue = curveValue;
                else
                    SelectedCurve = value as Curve;
            }
        }

        /// <summary>The selected user curve itself, or the user curve made from the selected rule curve.</summary>
        public Curve SelectedUserCurve => _selectedCurve == null || _selectedCurve.IsUserCurve ? _selectedCurve : _momCurves?.GetUserCurve(_selectedCurve);

        public GALDALOR.Nauticus.ShipData.Plugin.Model.CurveValue SelectedCurveValue
        {
            get => _selectedCurveValue;
            set
            {
                _selectedCurveValue = value;
                RaisePropertyChanged(nameof(SelectedCurveValue));
            }
        }

        public bool UserIsSelected => _selectedCurve?.MShipType == (string)CSRCurveShipType.UserCurve;

        public bool IsAddUserCurveEnabled => _selectedCurve != null && !_selectedCurve.IsUserCurve && _selectedCurve.MAllowUserCurve && SelectedUserCurve == null;

        public bool IsRemoveUserCurveEnabled => SelectedUserCurve?.MShipType == (string)CSRCurveShipType.UserCurve;

        public bool IsSelectedSpecialOperations => SelectedUserCurve?.IsSpecialOperationsCurve == true;

        public bool IsBending { get => _kind == (string)CSRCurveBendingOrShear.Bending; set => SetKind(value, (string)CSRCurveBendingOrShear.Bending); }

        public bool IsShear { get => _kind == (string)CSRCurveBendingOrShear.Shear; set => SetKind(value, (string)CSRCurveBendingOrShear.Shear); }

        public bool IsBiMoments { get => _kind == (string)CSRCurveBendingOrShear.BiMoment; set => SetKind(value, (string)CSRCurveBendingOrShear.BiMoment); }

        public bool IsMoment { get => _kind == "Moment"; set => SetKind(value, "Moment"); }

        public bool IsOther { get => _kind == "Other"; set => SetKind(value, "Other"); }

        /// <summary>Still water curves when true, wave curves when false.</summary>
        public bool IsStillWater
        {
            get => _isStillWater;
            set
            {
                _isStillWater = value;
                RaisePropertyChanged(nameof(IsStillWater));
                SetFilter();
            }
        }

        /// <summary>Hogging and sagging (positive and negative) curves shown as one pair.</summary>
        public bool ShowPairedCurves
        {
            get => _showPairedCurves;
            set
            {
                _showPairedCurves = value;
                RaisePropertyChanged(nameof(ShowPairedCurves));
                SetFilter();
            }
        }

        public bool PresentCurvesAsPair => _showPairedCurves && Curves.PresentCurvesAsPair;

        /// <summary>Point, frame and value read for a new or edited curve value.</summary>
        public double? XAPIn { get; set; }

        public string XFrIn { get; set; }

        public double UserValueIn { get; set; }

        public double XMin { get; private set; }

        public double XMax { get; private set; }

        public double YMin { get; private set; }

        public double YMax { get; private set; }

        public ObservableCollection<CurveEntry> CurveEntries { get => P.CurveEntries; set => P.CurveEntries = value; }

        public ObservableCollection<CurveEntry> RCurveEntries { get => P.RCurveEntries; set => P.RCurveEntries = value; }

        public LineSeries LineSeries { get => P.LineSeries; set { P.LineSeries = value; RaisePropertyChanged(nameof(LineSeries)); } }

        public LineSeries LineSeries2 { get => P.LineSeries2; set { P.LineSeries2 = value; RaisePropertyChanged(nameof(LineSeries2)); } }

        public LineSeries RLineSeries { get => P.RLineSeries; set { P.RLineSeries = value; RaisePropertyChanged(nameof(RLineSeries)); } }

        public LineSeries RLineSeries2 { get => P.RLineSeries2; set { P.RLineSeries2 = value; RaisePropertyChanged(nameof(RLineSeries2)); } }

        // The chart objects are controls; they are kept apart so that the view model itself loads without them.
        private Plot P => _plot ??= new Plot();

        private sealed class Plot
        {
            public ObservableCollection<CurveEntry> CurveEntries;
            public ObservableCollection<CurveEntry> RCurveEntries;
            public LineSeries LineSeries;
            public LineSeries LineSeries2;
            public LineSeries RLineSeries;
            public LineSeries RLineSeries2;
        }

        /// <summary>A selection of the ship's curves shows them; the selection stays.</summary>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            if (selectionChanged?.Selected is not Curves curves)
                return;

            MomCurves = curves;
            SetFilter();
        }

        /// <summary>The data set that the shown curves are rows of, else the current ship data's.</summary>
        public ShipDataDS CurrentShipDataSet()
        {
            return _momCurves?.Curve.Select(c => c.CMomentAndShearForceCurves?.Table?.DataSet as ShipDataDS).FirstOrDefault(ds => ds != null)
                ?? GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance()?.CsisShipData.DataSet;
        }

        /// <summary>Shows the curves of the chosen kind in the curve list.</summary>
        public void SetFilter()
        {
            if (_momCurves == null)
                return;

            var filters = new CurveFilters { UsePairedCurves = PresentCurvesAsPair };
            var source = new CollectionViewSource { Source = _momCurves.Curve };
            source.Filter += IsBiMoments ? filters.ShowBiMoment
                : IsMoment ? filters.ShowMoment
                : IsOther ? filters.ShowOther
                : IsShear ? (_isStillWater ? filters.ShowShearWStill : filters.ShowShearWWave)
                : _isStillWater ? filters.ShowBendingWStill : filters.ShowBendingWWave;
            _momCurves.CurveCollectionView = source.View;
        }

        /// <summary>The chart limits: the extent of the selected rule curve and user curve together.</summary>
        public void UpdateMaxMinForPlot()
        {
            var values = new[] { _selectedCurve, SelectedUserCurve }.Where(c => c != null).Distinct()
                .SelectMany(c => c.CurveValues.Select(v => new { X = v.MXAP ?? 0, Y = c.IsUserCurve ? v.MValueByUser ?? 0 : v.MValueByRule ?? 0 }))
                .ToList();
            if (values.Count == 0)
                return;

            XMin = values.Min(v => v.X);
            XMax = values.Max(v => v.X);
            YMin = values.Min(v => v.Y);
            YMax = values.Max(v => v.Y);
        }

        private void SetKind(bool value, string kind)
        {
            if (!value || _kind == kind)
                return;

            _kind = kind;
            RaisePropertyChanged(null);
            SetFilter();
        }
    }
}
