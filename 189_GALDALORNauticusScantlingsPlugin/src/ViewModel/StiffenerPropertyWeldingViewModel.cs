/*
 * Shows and edits welding data for the stiffeners selected in a parent stiffener property view
 * model. The data covers a user-overridden Tgap and the aft and forward weld leg lengths for shear
 * and direct connections. Each getter reads the value from every selected stiffener and shows it
 * only when all of them agree; a mixed selection and a zero value both appear as null. Each setter
 * writes to every selected stiffener inside one undo transaction, then raises its own property
 * change and asks the parent to publish a model modification. Aft and forward leg lengths share
 * one stored string per connection type, so writing one side rereads and keeps the other.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Helpers;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class StiffenerPropertyWeldingViewModel : Observable
    {
        /// <summary>
        /// Source of the live selection (SelectedStiffeners) and of PublishModelModified; the
        /// selection is read again on every get and set, so no stiffener list is kept here.
        /// </summary>
        private readonly StiffenerPropertyViewModel _stiffenerPropertyViewModel;
        private readonly IWorkspaceService _workspaceService;
        private readonly GALDALOR.Commons.ModelCore.IUndoRedoService _undoRedoService;

        /// <summary>
        /// Null when there is no current workspace or it is not a PluginWorkspace, which is why
        /// callers reach it with the null-conditional operator.
        /// </summary>
        private PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;

        public StiffenerPropertyWeldingViewModel(StiffenerPropertyViewModel stiffenerPropertyViewModel,
            IWorkspaceService workspaceService, GALDALOR.Commons.ModelCore.IUndoRedoService undoRedoService)
        {
            _stiffenerPropertyViewModel = stiffenerPropertyViewModel;
            _workspaceService = workspaceService;
            _undoRedoService = undoRedoService;
        }

        /// <summary>
        /// Editing is allowed when there is no workspace or no ShipData child in it; otherwise it
        /// is allowed only when the ship's applicable rules are not CSR_H, so CSR_H ships lock the
        /// Tgap field.
        /// </summary>
        public bool CanEditTgap
        {
            get
            {
                var ship = Workspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                return ship == null || !ship.ApplicableRules.CsisShipData.IsCSR_H();
            }
        }

        public double? TgapUserOverridden
        {
            get
            {
                // No selection yields null; one stiffener shows its own value; several show the
                // shared value or null when they differ.
                switch (_stiffenerPropertyViewModel.SelectedStiffeners.Count)
                {
                    case 0:
                        return null;
                    case 1:
                        double gap = _stiffenerPropertyViewModel.SelectedStiffeners[0].Connections.Value.GetWeldingUserOverriddenTgap();
                        // A stored 0 stands for no override, so the field shows empty instead of
                        // 0.
                        return gap == 0 ? null : gap;
                    default:
                        var gap2 = _stiffenerPropertyViewModel.SelectedStiffeners[0].Connections.Value.GetWeldingUserOverriddenTgap();
                        // The check runs over the whole selection, including the first stiffener;
                        // gaps 3, 3, 4 give null, while 3, 3, 3 give 3.
                        if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => s.Connections.Value.GetWeldingUserOverriddenTgap() != gap2)) return null;
                        return gap2 == 0 ? null : gap2;
                }
            }
            set
            {
                // The begin and end calls bracket the writes for all selected stiffeners, so they
                // land in one transaction; with an empty selection the transaction is still opened
                // and closed.
                _undoRedoService.BeginUndoTransaction();
                if (value.HasValue)
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        stiffener.Connections.Value.SetWeldingUserOverriddenTgap(value.Value);
                    }
                }
                else
                {
                    // Clearing writes 0 to every stiffener, which the getter reads back as null.
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        stiffener.Connections.Value.SetWeldingUserOverriddenTgap(0);
                    }
                }
                _undoRedoService.EndUndoTransaction();

                // Notification comes after the transaction ends and covers only this property; the
                // parent then publishes the change.
                RaisePropertyChanged(nameof(TgapUserOverridden));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        public string TgapDefaultExpression
        {
            get
            {
                // Casts the workspace directly instead of using the Workspace property, and reads
                // CsisShipData from the ShipData itself rather than from its ApplicableRules as
                // CanEditTgap does.
                var csisShipData = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault()?.CsisShipData;
                if (csisShipData == null) return "";
                // Only the first welding-defaults row is used; an empty table, a missing row or a
                // null mTgap all give an empty string.
                var cWeldingDefaultsRows = csisShipData.DataSet.CWeldingDefaults.Select().ToList();
                var row = cWeldingDefaultsRows.FirstOrDefault() as ShipDataDS.CWeldingDefaultsRow;
                if (row != null && !row.IsmTgapNull())
                {
                    // Under CSR_H the getter itself rewrites the stored default to "2mm", so
                    // reading this property can change the data set row.
                    if (csisShipData.IsCSR_H() && row.mTgap != "2mm")
                    {
                        row.mTgap = "2mm";
                    }
                    return row.mTgap;
                }

                return "";
            }
        }

        public double? LegLengthShearAft
        {
            get
            {
                // An empty selection returns null before element 0 is read.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 0)
                {
                    return null;
                }

                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1)
                {
                    var legLength = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetAftLegLengthShear();
                    // The stiffener method returns a nullable value; a missing value falls through
                    // as null and a zero is also shown as null.
                    return legLength == 0 ? null : legLength;
                }

                var legLength2 = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetAftLegLengthShear();
                // Any stiffener whose aft shear leg length differs from the first one's makes the
                // shared field null.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => s.GetAftLegLengthShear() != legLength2))
                {
                    return null;
                }

                return legLength2 == 0 ? null : legLength2;
            }
            set
            {
                _undoRedoService.BeginUndoTransaction();
                if (value.HasValue)
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        // Goes through the helper so each stiffener's forward shear value is kept
                        // while its aft value is replaced.
                        SetAftLegLengthShear(stiffener, value.Value);
                    }
                }
                else
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        // Clearing stores 0 as the aft side only; the forward side keeps its
                        // current value.
                        SetAftLegLengthShear(stiffener, 0);
                    }
                }
                _undoRedoService.EndUndoTransaction();

                RaisePropertyChanged(nameof(LegLengthShearAft));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        public double? LegLengthShearFwd
        {
            get
            {
                // Same result as the aft getter, with the cases checked in a different order: one
                // stiffener, then several, then none.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1)
                {
                    var legLength = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetFwdLegLengthShear();
                    return legLength == 0 ? null : legLength;
                }

                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count > 1)
                {
                    var legLength = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetFwdLegLengthShear();
                    if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => s.GetFwdLegLengthShear() != legLength))
                    {
                        return null;
                    }

                    return legLength == 0 ? null : legLength;
                }

                return null;
            }
            set
            {
                _undoRedoService.BeginUndoTransaction();
                if (value.HasValue)
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        // Replaces only the forward side; the helper rereads the aft side of each
                        // stiffener.
                        SetFwdLegLengthShear(stiffener, value.Value);
                    }
                }
                else
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        SetFwdLegLengthShear(stiffener, 0);
                    }
                }
                _undoRedoService.EndUndoTransaction();

                RaisePropertyChanged(nameof(LegLengthShearFwd));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        public double? LegLengthDirectAft
        {
            get
            {
                // An empty selection returns null before element 0 is read.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 0)
                {
                    return null;
                }

                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1)
                {
                    var legLength = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetAftLegLengthDirect();
                    return legLength == 0 ? null : legLength;
                }

                var legLength2 = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetAftLegLengthDirect();
                // Any stiffener whose aft direct leg length differs from the first one's makes the
                // shared field null.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => s.GetAftLegLengthDirect() != legLength2))
                {
                    return null;
                }

                return legLength2 == 0 ? null : legLength2;
            }
            set
            {
                _undoRedoService.BeginUndoTransaction();
                if (value.HasValue)
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        // The helper keeps each stiffener's forward direct value while the aft
                        // value is replaced.
                        SetAftLegLengthDirect(stiffener, value.Value);
                    }
                }
                else
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        SetAftLegLengthDirect(stiffener, 0);
                    }
                }
                _undoRedoService.EndUndoTransaction();

                RaisePropertyChanged(nameof(LegLengthDirectAft));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        public double? LegLengthDirectFwd
        {
            get
            {
                // One stiffener shows its own forward direct leg length, several show a shared
                // one, and an empty selection falls through to null.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1)
                {
                    var legLength = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetFwdLegLengthDirect();
                    return legLength == 0 ? null : legLength;
                }

                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count > 1)
                {
                    var legLength = _stiffenerPropertyViewModel.SelectedStiffeners[0].GetFwdLegLengthDirect();
                    if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => s.GetFwdLegLengthDirect() != legLength))
                    {
                        return null;
                    }

                    return legLength == 0 ? null : legLength;
                }

                return null;
            }
            set
            {
                _undoRedoService.BeginUndoTransaction();
                if (value.HasValue)
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        // Replaces only the forward side; the aft side of each stiffener is reread
                        // inside the helper.
                        SetFwdLegLengthDirect(stiffener, value.Value);
                    }
                }
                else
                {
                    foreach (Stiffener stiffener in _stiffenerPropertyViewModel.SelectedStiffeners)
                    {
                        SetFwdLegLengthDirect(stiffener, 0);
                    }
                }
                _undoRedoService.EndUndoTransaction();

                RaisePropertyChanged(nameof(LegLengthDirectFwd));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        private void SetAftLegLengthShear(Stiffener stiffener, double aftLegLength)
        {
            // Keeps the stored forward value. When none exists, the new aft value is used for both
            // sides: with forward null, setting aft to 5 stores "5 5", while with forward 4,
            // setting aft to 6 stores "6 4".
            SetLegLengthShear(stiffener, aftLegLength, stiffener.GetFwdLegLengthShear().GetValueOrDefault(aftLegLength));
        }

        private void SetFwdLegLengthShear(Stiffener stiffener, double fwdLegLength)
        {
            // Mirror of the aft case: keeps the stored aft value, or copies the new forward value
            // into the aft side when none is stored.
            SetLegLengthShear(stiffener, stiffener.GetAftLegLengthShear().GetValueOrDefault(fwdLegLength), fwdLegLength);
        }

        private void SetAftLegLengthDirect(Stiffener stiffener, double aftLegLength)
        {
            // Same keep-the-other-side rule as for shear, applied to the direct-connection string.
            SetLegLengthDirect(stiffener, aftLegLength, stiffener.GetFwdLegLengthDirect().GetValueOrDefault(aftLegLength));
        }

        private void SetFwdLegLengthDirect(Stiffener stiffener, double fwdLegLength)
        {
            // Keeps the stored aft direct value, or uses the forward value for both sides when
            // none is stored.
            SetLegLengthDirect(stiffener, stiffener.GetAftLegLengthDirect().GetValueOrDefault(fwdLegLength), fwdLegLength);
        }

        private void SetLegLengthShear(Stiffener stiffener, double aftLegLength, double fwdLegLength)
        {
            // Stores the shear pair as one string, aft first and forward second, separated by a
            // single space and formatted with the double's default ToString.
            stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString = aftLegLength.ToString() + " " + fwdLegLength.ToString();
        }

        private void SetLegLengthDirect(Stiffener stiffener, double aftLegLength, double fwdLegLength)
        {
            // Same aft-space-forward string layout as the shear pair, written to the
            // direct-connection distribution string.
            stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString = aftLegLength.ToString() + " " + fwdLegLength.ToString();
        }
    }
}
