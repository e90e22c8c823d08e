using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>
    /// The hull properties window: the hull girder properties of the vessel's cross sections (from their scantlings), which
    /// the user selects to make the ship's hull girder property curves.
    /// </summary>
    public class HullPropertiesViewModel : ViewModelBase
    {
        private readonly MainViewModel _mainViewModel;

        public HullPropertiesViewModel(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
            if (mainViewModel.IsHSLC)
                CsPropInfo_HSLC = HullGirderProperties_HSLC.GetPropertiesFromScantlings(mainViewModel.RuleClient, mainViewModel.Ship);
            else
                CsPropInfo = HullGirderProperties.GetPropertiesFromScantlings(mainViewModel.RuleClient, mainViewModel.Ship);
        }

        public List<csTmpPropData> CsPropInfo { get; }
        public List<csHSLCTmpPropData> CsPropInfo_HSLC { get; }

        public bool CanApply(object parameter) =>
            (CsPropInfo != null && CsPropInfo.Any(cs => cs.Select)) || (CsPropInfo_HSLC != null && CsPropInfo_HSLC.Count > 0);

        /// <summary>Makes the hull girder property curves of the ship data from the selected cross sections.</summary>
        public void Apply(object parameter)
        {
            if (CsPropInfo_HSLC != null)
                HullGirderProperties_HSLC.MakeCurvesFromScantlings(_mainViewModel.RuleClient, _mainViewModel.Ship);
            else
                HullGirderProperties.MakeCurvesFromScantlingsReim(CsPropInfo.Where(cs => cs.Select).ToList(), _mainViewModel.Ship);
        }

        public void ApplyAndSaveShipData()
        {
            if (CanApply(null))
                Apply(null);
            _mainViewModel.Ship.SaveShipData();
        }

        /// <summary>
        /// Curve points whose frame text does not give their x position (frames once written from millimetres) get the frame
        /// at their x position. True when any point was mended.
        /// </summary>
        public bool FixIncorrectFramePositionsInCurvePoints()
        {
            CsisShip ship = _mainViewModel.Ship;
            bool changed = false;
            foreach (ShipDataDS.CMomentAndShearForceCurves curve in BendingMomentSetDSF.GetHullGirderPropertiesCurves(ship.ShipData.DataSet))
            {
                foreach (ShipDataDS.CCurveValues point in curve.GetCCurveValuesRows())
                {
                    if (point.IsmXAPNull())
                        continue;
                    if (!point.IsmFrameNull() && ship.FrameTable.GetPosOfFrameNo(point.mFrame, out double x, out _) &&
                        System.Math.Abs(x - point.mXAP) < 1.0)
                        continue;
                    point.mFrame = ship.FrameTable.GetClosestFrame(point.mXAP);
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>The column names are the curve names (Neutral_axis_Z, Moment_of_inertia_Iy_n50, ...).</summary>
        public string GetHeaderTextForColumnName(string columnName) => columnName.Replace('_', ' ');
    }
}
