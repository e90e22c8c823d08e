/*
 * Exposes the aft and forward web angle to the attached plate for the stiffeners selected in the
 * parent stiffener property view model. Both angles live on each stiffener in one space-separated
 * distribution string: the aft value is the first token and the forward value is the last. Getters
 * parse that string and merge the selection into one shown value. Setters rewrite the whole
 * string, keeping the other end's current value. The writes run inside an undo transaction, and
 * afterwards the setter raises a property change and asks the parent to publish the model change.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using System;
using System.Globalization;
using System.Linq;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class StiffenerPropertyConnectionStrengthViewModel : Observable
    {
        /// <summary>
        /// Source of the current selection and of the model-modified notification; every getter and
        /// setter reads its SelectedStiffeners list.
        /// </summary>
        private readonly StiffenerPropertyViewModel _stiffenerPropertyViewModel;
        private readonly IWorkspaceService _workspaceService;
        private readonly IUndoRedoService _undoRedoService;

        private PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;

        public StiffenerPropertyConnectionStrengthViewModel(StiffenerPropertyViewModel stiffenerPropertyViewModel, IWorkspaceService workspaceService, IUndoRedoService undoRedoService)
        {
            _stiffenerPropertyViewModel = stiffenerPropertyViewModel;
            _workspaceService = workspaceService;
            _undoRedoService = undoRedoService;
        }

        /// <summary>
        /// Falls back to the shared connection default when nothing is selected. Otherwise only the
        /// first selected stiffener decides the default shown for the whole selection.
        /// </summary>
        public double AftPSMWebAngleToPlateDefault
        {
            get
            {
                double psmWebAngleToAttachedPlateDefault = StiffenerConnections.PSMWebAngleToAttachedPlateDefault;
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count > 0)
                {
                    psmWebAngleToAttachedPlateDefault = StiffenerUtilities.GetAftPSMWebAngleToAttachedPlateDefault(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                }
                return psmWebAngleToAttachedPlateDefault;
            }
        }

        public double FwdPSMWebAngleToPlateDefault
        {
            get
            {
                double psmWebAngleToAttachedPlateDefault = StiffenerConnections.PSMWebAngleToAttachedPlateDefault;
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count > 0)
                {
                    psmWebAngleToAttachedPlateDefault = StiffenerUtilities.GetFwdPSMWebAngleToAttachedPlateDefault(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                }
                return psmWebAngleToAttachedPlateDefault;
            }
        }

        /// <summary>
        /// A stored angle of exactly 0.0 is shown as null, the same as an unset angle. With one
        /// stiffener holding "0 30", this getter returns null.
        /// </summary>
        public double? AftPSMWebAngleToPlateUserOverridden
        {
            get
            {
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 0)
                {
                    return null;
                }
                if(_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1)
                {
                    var angle = GetAftPSMWebAngleToAttachedPlate(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                    return angle == 0.0 ? null : angle;
                }

                //Multiple selection
                //Return null if at least 2 stiffeners has different angles
                var angleIndex = GetAftPSMWebAngleToAttachedPlate(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => GetAftPSMWebAngleToAttachedPlate(s) != angleIndex))
                    return null;
                return angleIndex == 0.0 ? null: angleIndex;
            }
            set
            {
                // The writes for all selected stiffeners share one undo transaction. With an empty
                // selection the loops do nothing, but the transaction, the change notification and
                // the publish still run.
                _undoRedoService.BeginUndoTransaction(string.Empty, null);
                if (value.HasValue)
                {
                    foreach (var stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        SetAftPSMWebAngleToAttachedPlate(stiffener, value.Value);
                    }
                }
                else
                {
                    foreach (var stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        // Passing null clears only the aft end. The forward end is kept, for
                        // example "10 20" becomes "null 20".
                        SetAftPSMWebAngleToAttachedPlate(stiffener, null);
                    }
                }
                _undoRedoService.EndUndoTransaction();
                // Only this property is raised, because the setter leaves the forward angle's
                // value unchanged.
                RaisePropertyChanged(nameof(AftPSMWebAngleToPlateUserOverridden));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        public double? FwdPSMWebAngleToPlateUserOverridden
        {
            get
            {
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 0)
                {
                    return null;
                }
                if(_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1)
                {
                    var angle = GetFwdPSMWebAngleToAttachedPlate(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                    return angle == 0.0 ? null : angle;
                }

                //Multiple selection
                //Return null if at least 2 stiffeners has different angles
                var angleIndex = GetFwdPSMWebAngleToAttachedPlate(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => GetFwdPSMWebAngleToAttachedPlate(s) != angleIndex))
                    return null;
                return angleIndex == 0.0 ? null : angleIndex;
            }
            set
            {
                _undoRedoService.BeginUndoTransaction(string.Empty, null);
                if (value.HasValue)
                {
                    foreach (var stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        SetFwdPSMWebAngleToAttachedPlate(stiffener, value.Value);
                    }
                }
                else
                {
                    foreach (var stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        SetFwdPSMWebAngleToAttachedPlate(stiffener, null);
                    }
                }
                _undoRedoService.EndUndoTransaction();
                RaisePropertyChanged(nameof(FwdPSMWebAngleToPlateUserOverridden));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        /// <summary>
        /// The aft angle is the first parsed token. A single-token string such as "12.5" gives 12.5
        /// here but null for the forward end.
        /// </summary>
        public static double? GetAftPSMWebAngleToAttachedPlate(Stiffener stiffener)
        {
            var doubleDistributionStringArray = GetDoubleDistributionStringArray(stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString);
            if (doubleDistributionStringArray.Count > 0)
            {
                return doubleDistributionStringArray.First();
            }
            return null;
        }

        /// <summary>
        /// The forward angle is read only when at least two tokens parsed, and it is the last one.
        /// "12.5 null" gives null, and "12.5 30" gives 30.
        /// </summary>
        public static double? GetFwdPSMWebAngleToAttachedPlate(Stiffener stiffener)
        {
            var doubleDistributionStringArray = GetDoubleDistributionStringArray(stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString);
            if(doubleDistributionStringArray.Count > 1)
            {
                return doubleDistributionStringArray.Last();
            }
            return null;
        }

        /// <summary>
        /// The current forward value is read before the string is rebuilt, so changing the aft end
        /// keeps it. For example, "10 20" with aft set to 15 becomes "15 20".
        /// </summary>
        private void SetAftPSMWebAngleToAttachedPlate(Stiffener stiffener, double? aftAngle)
        {
            var fwdAngle = GetFwdPSMWebAngleToAttachedPlate(stiffener);
            SetPSMWebAngleToAttachedPlate(stiffener, aftAngle, fwdAngle);
        }

        /// <summary>
        /// Mirrors the aft setter. The current aft value is read first, so "10 20" with forward set
        /// to 25 becomes "10 25".
        /// </summary>
        private void SetFwdPSMWebAngleToAttachedPlate(Stiffener stiffener, double? fwdAngle)
        {
            var aftAngle = GetAftPSMWebAngleToAttachedPlate(stiffener);
            SetPSMWebAngleToAttachedPlate(stiffener, aftAngle, fwdAngle);
        }

        private void SetPSMWebAngleToAttachedPlate(Stiffener stiffener, double? aftAngle, double? fwdAngle)
        {
            if (aftAngle != null && fwdAngle != null)
            {
                // Both ends set produces "aft fwd", e.g. 12.5 and 30 give "12.5 30". The double is
                // formatted with the invariant culture, matching the invariant parse on
                // read.
                stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString = aftAngle.Value.ToString(CultureInfo.InvariantCulture) + " " + fwdAngle.Value.ToString(CultureInfo.InvariantCulture);
            }
            else if(aftAngle != null)
            {
                // A missing forward end is written as the literal token "null", so the forward
                // getter later reads it back as null.
                stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString = aftAngle.Value.ToString(CultureInfo.InvariantCulture) + " null";
            }
            else if(fwdAngle != null)
            {
                stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString = "null " + fwdAngle.Value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // When both ends are null the string becomes empty, which parses to an empty list,
                // so both getters return null.
                stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString = string.Empty;
            }
        }

        /// <summary>
        /// Turns the distribution string into a list of nullable doubles in token order. Null,
        /// empty or whitespace-only input gives an empty list.
        /// </summary>
        private static System.Collections.Generic.List<double?> GetDoubleDistributionStringArray(string distributionString)
        {
            var result = new System.Collections.Generic.List<double?>();
            if (string.IsNullOrWhiteSpace(distributionString))
            {
                return result;
            }
            // Splitting on single spaces turns doubled spaces into empty tokens. Those fail both
            // parses, are not "null", and so are dropped without taking a position.
            var valueStrings = distributionString.Split(' ');
            foreach (var valueString in valueStrings)
            {
                double value;
                // The invariant-culture parse runs first, matching how the setters format values.
                // The current-culture parse is a fallback for strings written in the local format.
                if (double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                    || double.TryParse(valueString, out value))
                {
                    result.Add(value);
                }
                else // "null"
                {
                    // The "null" token is matched without regard to case. Any other text that
                    // fails to parse is skipped, so it does not hold a position in the list.
                    if (valueString.ToLower().Trim() == "null")
                    {
                        result.Add(null);
                    }
                }
            }
            return result;
        }
    }
}
