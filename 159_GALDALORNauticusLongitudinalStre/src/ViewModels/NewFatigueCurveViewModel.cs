/*
 * Backs a dialog for creating a fatigue curve: the user enters a description and can choose an
 * existing still water bending curve from ExistingCurves as a base. At construction the ship's
 * rule set decides which builder fills ExistingCurves. 1A1 ships use the MELVENIX builder, GALRETO
 * or OBBEBEX offshore ships use the RV5 builder, and all others use the CSRH builder. Rule
 * commands are created lazily and then reused.
 */
using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels
{
    internal partial class NewFatigueCurveViewModel : Observable
    {
        private readonly CsisShip _csisShip;
        private string _description = string.Empty;
        private CMomentAndShearForceCurves _baseCurve;
        private GALRETOCommand_PrescriptiveLoads _RV5LoadCmd;
        private HSRCommand_PrescriptiveLoads _CSRHLoadCmd;

        public NewFatigueCurveViewModel(CsisShip ship)
        {
            _csisShip = ship;

            // With no ship nothing is built and ExistingCurves stays null.
            if (_csisShip == null)
            {
                return;
            }

            // BaseCurve is still null at this point, so the builders list every available curve.
            if (_csisShip.ShipData.Is1A1())
            {
                CreateComboBoxDataSourceMELVENIX();
            }
            else if (_csisShip.ShipData.IsGALRETO() || _csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                CreateComboBoxDataSourceRV5();
            }
            else
            {
                CreateComboBoxDataSourceCSRH();
            }
        }

        public CsisShip Ship => this._csisShip;

        public string Description
        {
            get => _description;
            set
            {
                if (_description == value)
                {
                    return;
                }

                _description = value;
                RaisePropertyChanged(nameof(Description));
                // BaseCurve also raises CanCreate, though CanCreate reads only Description.
                RaisePropertyChanged(nameof(CanCreate));
            }
        }

        public CMomentAndShearForceCurves BaseCurve
        {
            get => _baseCurve;
            set
            {
                if (_baseCurve == value)
                {
                    return;
                }

                _baseCurve = value;
                RaisePropertyChanged(nameof(BaseCurve));
                RaisePropertyChanged(nameof(CanCreate));
            }
        }

        /// <summary>
        /// Keyed by display string. The first entry maps the string for a null curve to null, which
        /// offers the choice of no base curve. It is a plain property, so reassigning it raises no
        /// change notification.
        /// </summary>
        public Dictionary<string, CMomentAndShearForceCurves> ExistingCurves { get; set; }

        public bool CanCreate => !string.IsNullOrWhiteSpace(Description);

        /// <summary>
        /// Uses the same dispatch as the constructor, but once BaseCurve is set each builder adds
        /// only the null entry plus that one curve.
        /// </summary>
        private void CreateComboBoxDataSource()
        {
            if (_csisShip == null)
            {
                return;
            }

            if (_csisShip.ShipData.Is1A1())
            {
                CreateComboBoxDataSourceMELVENIX();
            }
            else if (_csisShip.ShipData.IsGALRETO() || _csisShip.ShipData.IsOBBEBEX_Offshore())
            {
                CreateComboBoxDataSourceRV5();
            }
            else
            {
                CreateComboBoxDataSourceCSRH();
            }
        }

        private void CreateComboBoxDataSourceCSRH()
        {
            if (_csisShip == null)
            {
                return;
            }

            Dictionary<string, CMomentAndShearForceCurves> curves = new Dictionary<string, CMomentAndShearForceCurves>();
            // Dictionary.Add throws if two curves produce the same display string.
            curves.Add(CSRHLoadCmd.GetStillWaterBendingMomentCurveDisplayString(null), null);

            if (_baseCurve == null)
            {
                List<CMomentAndShearForceCurves> curveList = new List<CMomentAndShearForceCurves>();
                CSRHLoadCmd.GetStillWaterBendingMomentCurves(true, curveList);
                foreach (var curve in curveList)
                {
                    curves.Add(CSRHLoadCmd.GetStillWaterBendingMomentCurveDisplayString(curve), curve);
                }
            }

            else
            {
                curves.Add(CSRHLoadCmd.GetStillWaterBendingMomentCurveDisplayString(_baseCurve), _baseCurve);
            }

            ExistingCurves = curves;
        }

        private void CreateComboBoxDataSourceRV5()
        {
            Dictionary<string, CMomentAndShearForceCurves> curves = new Dictionary<string, CMomentAndShearForceCurves>();
            curves.Add(RV5LoadCmd.GetStillWaterBendingMomentCurveDisplayString(null), null);

            if (_baseCurve == null)
            {
                List<CMomentAndShearForceCurves> curveList = new List<CMomentAndShearForceCurves>();
                // Wave bending curves are fetched, and then only FullLoad, Ballast and UserDefined
                // hog/sag cases are kept; Sagging or Hogging curves, for example, are skipped.
                RV5LoadCmd.GetWaveBendingMomentCurves(true, curveList);
                foreach (var curve in curveList)
                {
                    if (curve.mHogOrSag == CSRCurveHogOrSag.FullLoad || curve.mHogOrSag == CSRCurveHogOrSag.Ballast || curve.mHogOrSag == CSRCurveHogOrSag.UserDefined)
                    {
                        curves.Add(RV5LoadCmd.GetStillWaterBendingMomentCurveDisplayString(curve), curve);
                    }
                }
            }

            else
            {
                curves.Add(RV5LoadCmd.GetStillWaterBendingMomentCurveDisplayString(_baseCurve), _baseCurve);
            }

            ExistingCurves = curves;
        }

        /// <summary>
        /// Created on first access from the ship, its CompAndLoads data set and its vessel id, and
        /// reused on later reads. A null ship would fail on dereference.
        /// </summary>
        private GALRETOCommand_PrescriptiveLoads RV5LoadCmd
        {
            get
            {
                if (_RV5LoadCmd == null)
                {
                    _RV5LoadCmd = new GALRETOCommand_PrescriptiveLoads(_csisShip, _csisShip.CompAndLoads.DataSet, _csisShip.VesselID, 2);
                }

                return _RV5LoadCmd;
            }
        }

        /// <summary>
        /// Created lazily in the same way as RV5LoadCmd.
        /// </summary>
        private HSRCommand_PrescriptiveLoads CSRHLoadCmd
        {
            get
            {
                if (_CSRHLoadCmd == null)
                {
                    _CSRHLoadCmd = new HSRCommand_PrescriptiveLoads(_csisShip, _csisShip.CompAndLoads.DataSet, _csisShip.VesselID, 2);
                }

                return _CSRHLoadCmd;
            }
        }
    }
}
