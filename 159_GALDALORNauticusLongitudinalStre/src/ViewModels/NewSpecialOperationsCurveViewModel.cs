/*
 * Backs a dialog for creating a user special operations curve. The constructor fills CurveTypes
 * with the hog/sag choices that fit the given bending/shear and stillwater/wave kinds, and it
 * takes the current ship's curves for duplicate checks. Reading CanCreate checks that a type and a
 * description are set and that no matching user curve exists, updating Message as a side effect.
 * Setting CurveType or Description raises CanCreate, so bound views re-read it and refresh the
 * message.
 */
using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels
{
    internal class NewSpecialOperationsCurveViewModel : Observable
    {
        private string _curveType;
        /// <summary>
        /// Null when there is no current ShipData, in which case the duplicate check never finds a
        /// match.
        /// </summary>
        private readonly GALDALOR.Nauticus.ShipData.Plugin.Model.Curves _existingCurves;
        private readonly CSRCurveBendingOrShear _bendingOrShare;
        private readonly CSRCurveStillwaterOrWave _stillwaterOrWave;
        private string _description = string.Empty;
        private string _message = string.Empty;

        public NewSpecialOperationsCurveViewModel(CSRCurveBendingOrShear bendingOrShare, CSRCurveStillwaterOrWave stillwaterOrWave, bool largeDeckOpenings)
        {
            _bendingOrShare = bendingOrShare;
            _stillwaterOrWave = stillwaterOrWave;
            CurveTypes = new List<string>();

            // Example: Bending with Wave and largeDeckOpenings gives Sagging, Hogging, Horizontal
            // and Torsion. A bending/shear value other than Bending, Shear or BiMoment leaves the
            // list empty.
            if (_bendingOrShare == CSRCurveBendingOrShear.Bending)
            {
                if (_stillwaterOrWave == CSRCurveStillwaterOrWave.Stillwater)
                {
                    CurveTypes.Add(CSRCurveHogOrSag.Sagging);
                    CurveTypes.Add(CSRCurveHogOrSag.Hogging);
                    if (largeDeckOpenings)
                    {
                        CurveTypes.Add(CSRCurveHogOrSag.Torsion);
                    }
                }
                else
                {
                    CurveTypes.Add(CSRCurveHogOrSag.Sagging);
                    CurveTypes.Add(CSRCurveHogOrSag.Hogging);
                    CurveTypes.Add(CSRCurveHogOrSag.Horizontal);
                    if (largeDeckOpenings)
                    {
                        CurveTypes.Add(CSRCurveHogOrSag.Torsion);
                    }
                }
            }

            else if (_bendingOrShare == CSRCurveBendingOrShear.Shear)
            {
                CurveTypes.Add(CSRCurveHogOrSag.Positive);
                CurveTypes.Add(CSRCurveHogOrSag.Negative);
            }

            else if (_bendingOrShare == CSRCurveBendingOrShear.BiMoment)
            {
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OSA_2S);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OSA_1S);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OSA_2P);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OSA_1P);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OST_2S);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OST_1S);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OST_2P);
                CurveTypes.Add(CSRCurveHogOrSag.BiMoment_OST_1P);
            }

            _existingCurves = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance()?.Curves;
        }

        /// <summary>
        /// Plain property with no change notification; only SetFixedCurveType turns it off.
        /// </summary>
        public bool CanSelectCurveType { get; private set; } = true;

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
                RaisePropertyChanged(nameof(CanCreate));
            }
        }

        public string CurveType
        {
            get => _curveType;
            set
            {
                if (_curveType == value) return;

                _curveType = value;
                RaisePropertyChanged(nameof(CurveType));
                RaisePropertyChanged(nameof(CanCreate));
            }
        }

        public List<string> CurveTypes { get; private set; }

        public string Message
        {
            get => _message;
            private set
            {
                if (_message == value) return;

                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        public bool CanCreate
        {
            get
            {
                // Clears any earlier duplicate message while input is incomplete.
                if (string.IsNullOrWhiteSpace(CurveType) || string.IsNullOrWhiteSpace(Description))
                {
                    Message = string.Empty;
                    return false;
                }

                return !CheckAlreadyExist();
            }
        }

        private bool CheckAlreadyExist()
        {
            // Looks for a UserCurve that has the same bending/shear, the special operations
            // condition, the same type, stillwater/wave value and description.
            var allReadyExist = _existingCurves?.GetCurve(_bendingOrShare, CSRCurveCondition.SpecialOperations, CurveType, _stillwaterOrWave, Description, "UserCurve") != null;

            Message = allReadyExist ? "Curve already exist." : string.Empty;
            return allReadyExist;
        }

        /// <summary>
        /// Adds the type if it is absent, so the fixed value is one of the choices, then selects it
        /// and locks selection. The CurveType setter raises CanCreate, which runs the duplicate
        /// check.
        /// </summary>
        public void SetFixedCurveType(CSRCurveHogOrSag curType)
        {
            if (!CurveTypes.Contains(curType))
            {
                CurveTypes.Add(curType);
            }

            CurveType = curType;
            CanSelectCurveType = false;
        }
    }
}
