/*
 * Backs a plate property panel. It tracks the plates in the current workspace selection and shows
 * their name, material, thickness, effectiveness and fatigue inputs as bindable properties.
 * SelectionChanged messages refill the shared plate list, and Update then raises change
 * notifications for the bound properties; WorkspaceChanged messages for ship creation or flavor
 * changes also refresh them. Getters show a value only when all selected plates agree and fall
 * back to a sentinel otherwise. Most setters write the value to every selected plate inside an
 * undo scope or transaction and then announce the edit through PublishModelModified, while
 * IsMatchingSelection decides whether a selection belongs to this panel.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System;
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class GeneralPlateRuleStatusLayoutProperty : ParentControlSubItemViewModelBase, IObservableGrid
    {
        /// <summary>
        /// The selected plates, read by every getter and setter. SelectionChanged clears and
        /// refills this list in place rather than replacing it, and the list keeps its last
        /// contents when a new selection holds no plates.
        /// </summary>
        protected readonly List<Plate> _selectedPlates;
        private readonly IUndoRedoService _undoRedoService;
        private readonly IEventAggregator _eventAggregator;
        private readonly GALDALOR.Commons.Plugin.Service.IWorkspaceService workspaceService;

        /// <summary>
        /// Resolved on each access, so it follows workspace switches. It is null when there is no
        /// workspace service or when the current workspace is not a PluginWorkspace.
        /// </summary>
        private PluginWorkspace workspace
        {
            get
            {
                return workspaceService?.CurrentWorkspace as PluginWorkspace;
            }
        }

        private SelectionContext selectionContext
        {
            get
            {
                return workspace?.SelectionContext;
            }
        }

        /// <summary>
        /// Created lazily by the ActualThicknessString getter and re-initialised with the current
        /// plates on every read; the setter relies on this object already existing.
        /// </summary>
        private LengthParameterMultiProperty _actualThicknessParameter;
        /// <summary>
        /// False while SelectionChanged swaps the plate list and true once Update has raised the
        /// new values; a selection without plates leaves it false.
        /// </summary>
        public bool PropagateChange;

        public static GeneralPlateRuleStatusLayoutProperty Current { get; set; }

        public List<KeyValuePair<int, string>> MaterialSideList
        {
            get
            {
                // The global model gets the 3D material side choices and everything else gets the
                // plain list; a null workspace also gets the plain list.
                if (workspace != null && workspace.CurrentItemIsGlobalModel())
                    return Commands.MaterialSideList3D;
                else
                    return Commands.MaterialSideList;
            }
        }

        public List<KeyValuePair<int, string>> MaterialSelectionList
        {
            get
            {
                return Materials.MaterialSelectionList;
            }
        }

        public List<KeyValuePair<int, string>> MaterialTypeSelectionList
        {
            get
            {
                return Materials.MaterialTypeSelectionList;
            }
        }

        public List<KeyValuePair<EnumDistRef, string>> DistRefList
        {
            get
            {
                return Utilities.EnumDistRefList;
            }
        }

        public GeneralPlateRuleStatusLayoutProperty()
            : base()
        {
            // Services come from the global container, and the subscriptions start here. The plate
            // list starts empty, so getters return their empty-selection values until the first
            // selection arrives.
            _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            workspaceService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>();
            _eventAggregator?.Subscribe<SelectionChanged>(SelectionChanged);
            _eventAggregator?.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            _selectedPlates = new List<Plate>();
        }

        public void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // Only ship creation and flavor changes refresh the bindings. The PropertiesChanged
            // message that PublishModelModified sends is not one of these cases, so an edit does
            // not cause a full refresh through this handler.
            if (workspaceChanged.ChangeInfo == ChangeIncidents.CreateShip || workspaceChanged.ChangeInfo == ChangeIncidents.FlavorChanged)
            {
                RaisePropertyChange();
            }
        }

        protected void PublishModelModified()
        {
            // When the first selected plate sits under an ICrossSectionPart, a CrossSectionChanged
            // with IgnoreToggle is sent for that part. Otherwise a WorkspaceChanged tagged
            // PropertiesChanged is sent for the whole workspace.
            if (_csPart != null)
            {
                _eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.IgnoreToggle, _csPart));
            }
            else
            {
                _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace) { ChangeInfo = ChangeIncidents.PropertiesChanged });
            }

        }

        public bool IsGlobalModel
        {
            get
            {
                return this.workspace.CurrentItemIsGlobalModel();
            }
        }

        public bool IsNotGlobalModel
        {
            get
            {
                return !this.IsGlobalModel;
            }
        }

        #region Visibility and Bindings

        public bool HasExternalReference
        {
            get
            {
                // True only in the global model, with a non-empty selection in which each plate
                // has an external reference with a non-empty name; one plate without such a name
                // makes it false.
                if (IsNotGlobalModel)
                    return false;

                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return false;

                return _selectedPlates.All(p => !string.IsNullOrEmpty(p.ExternalReference?.Name));
            }
        }

        public string PanelName
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return string.Empty;

                // The panel name is shown only when every selected plate shares the first plate's
                // panel. For example, plates under panels P1 and P2 give an empty string.
                Panel panel = _selectedPlates[0]?.ParentGroup?.ParentPanel;
                if (panel == null)
                    return string.Empty;

                if (_selectedPlates.Any(p => p?.ParentGroup?.ParentPanel != panel))
                    return string.Empty; //mixed selection with plates having different parent panels

                return panel.Name;
            }
        }

        public string PlateName
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return string.Empty;

                // Several names are joined with a space after each one, so plates A and B give "A
                // B ". Null entries are skipped, and a single plate returns its name unchanged.
                if (_selectedPlates.Count > 1)
                {
                    var sb = new StringBuilder();
                    foreach (var plate in _selectedPlates.Where(p => p != null))
                        sb.Append($"{plate.Name} ");
                    return sb.ToString();
                }
                return _selectedPlates[0].Name;
            }
        }

        public string PlateScriptableName
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return string.Empty;

                // Uses the same joining rule as PlateName, applied to ScriptableName.
                if (_selectedPlates.Count > 1)
                {
                    var sb = new StringBuilder();
                    foreach (var plate in _selectedPlates.Where(p => p != null))
                        sb.Append($"{plate.ScriptableName} ");
                    return sb.ToString();
                }
                return _selectedPlates[0].ScriptableName;
            }
        }

        public string PlateExternalReference
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return string.Empty;

                // Uses the same joining rule. A plate without an external reference adds only the
                // space, and a single plate without one returns null.
                if (_selectedPlates.Count > 1)
                {
                    var sb = new StringBuilder();
                    foreach (var plate in _selectedPlates.Where(p => p != null))
                        sb.Append($"{plate.ExternalReference?.Name} ");
                    return sb.ToString();
                }
                return _selectedPlates[0].ExternalReference?.Name;
            }
        }

        public string ActualThicknessString
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return string.Empty;

                if (_actualThicknessParameter == null)
                    _actualThicknessParameter = new LengthParameterMultiProperty();

                // The first plate's T serves as the reference value, and the list holds every
                // selected plate's T, from which the shown expression is built.
                _actualThicknessParameter.Initialize(this, _selectedPlates[0].T, _selectedPlates.Select(s => s.T).ToList());
                return _actualThicknessParameter.GetExpression();
            }
            set
            {
                // The expression is applied while the data flow is suspended, and the edit is then
                // published. If the getter has not run yet, no parameter object exists, so only
                // the publish happens.
                using (new SuspendDataFlowServiceScope())
                {
                    _actualThicknessParameter?.SetExpression(value);
                }
                PublishModelModified();
            }
        }

        public Visibility ShowSingle
        {
            get
            {
                // Visible for exactly one selected plate, collapsed for none or several.
                return _selectedPlates != null && _selectedPlates.Count == 1 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public int MaterialId
        {
            get
            {
                // Returns the shared material id, or -1 when the list is null, empty or mixed. For
                // example, ids 3,3 give 3 and ids 3,4 give -1.
                if (_selectedPlates == null)
                    return -1;
                if (_selectedPlates.Count == 1)
                    return _selectedPlates[0].MaterialId;
                if (_selectedPlates.Count > 1 && _selectedPlates.All(s => s.MaterialId == _selectedPlates[0].MaterialId))
                    return _selectedPlates[0].MaterialId;

                return -1;
            }
            set
            {
                // Because the value is compared with the getter, a mixed selection (-1) accepts
                // any other id and writes it to all plates. Choosing the id the plates already
                // share does nothing.
                if (_selectedPlates != null && value != MaterialId)
                {
                    try
                    {
                        using (new SuspendDataFlowServiceScope())
                        {
                            // All plate writes go into one undo transaction, so a single undo
                            // restores every plate. An exception cancels the transaction and is
                            // logged, not rethrown.
                            _undoRedoService.BeginUndoTransaction(string.Empty);
                            foreach (Plate plate in _selectedPlates)
                                plate.MaterialId = value;
                            _undoRedoService.EndUndoTransaction();
                            RaisePropertyChanged("MaterialId");
                        }

                        // Only the first plate is told that structure properties changed, and only
                        // after the data flow scope has closed.
                        if (_selectedPlates.Count > 0)
                            _selectedPlates[0].NotifyStructurePropertiesChanged();

                        PublishModelModified();
                    }
                    catch (System.Exception ex)
                    {
                        _undoRedoService.CancelUndoTransaction();
                        LogService.Error(ex);
                    }
                }
            }
        }

        public int MaterialSide
        {
            get
            {
                // Unlike MaterialId, a null list gives 0 here, while an empty or mixed selection
                // gives -1.
                if (_selectedPlates == null)
                    return 0;
                if (_selectedPlates.Count == 1)
                    return (int)_selectedPlates[0].MaterialSide;
                if (_selectedPlates.Count > 1 && _selectedPlates.All(s => s.MaterialSide == _selectedPlates[0].MaterialSide))
                    return (int)_selectedPlates[0].MaterialSide;

                return -1;
            }
            set
            {
                if (_selectedPlates != null && value != MaterialSide)
                {
                    try
                    {
                        using (new SuspendDataFlowServiceScope())
                        {
                            _undoRedoService.BeginUndoTransaction(string.Empty);
                            foreach (Plate plate in _selectedPlates)
                                plate.MaterialSide = (EnumMaterialSides)value;
                            _undoRedoService.EndUndoTransaction();
                            RaisePropertyChanged("MaterialSide");
                        }

                        if (_selectedPlates.Count > 0)
                            _selectedPlates[0].NotifyStructurePropertiesChanged();

                        PublishModelModified();
                    }
                    catch (System.Exception ex)
                    {
                        _undoRedoService.CancelUndoTransaction();
                        LogService.Error(ex);
                    }
                }
            }
        }

        public int SteelTypeId
        {
            get
            {
                // Follows the same agreement rule as MaterialId. The setter does not send the
                // structure notification that MaterialId and MaterialSide send.
                if (_selectedPlates == null)
                    return -1;
                if (_selectedPlates.Count == 1)
                    return _selectedPlates[0].SteelTypeId;
                if (_selectedPlates.Count > 1 && _selectedPlates.All(s => s.SteelTypeId == _selectedPlates[0].SteelTypeId))
                    return _selectedPlates[0].SteelTypeId;

                return -1;
            }
            set
            {
                if (_selectedPlates != null && value != SteelTypeId)
                {
                    try
                    {
                        using (new SuspendDataFlowServiceScope())
                        {
                            _undoRedoService.BeginUndoTransaction(string.Empty);
                            foreach (Plate plate in _selectedPlates)
                                plate.SteelTypeId = value;
                            _undoRedoService.EndUndoTransaction();
                            RaisePropertyChanged("SteelTypeId");
                        }
                        PublishModelModified();
                    }
                    catch (System.Exception ex)
                    {
                        _undoRedoService.CancelUndoTransaction();
                        LogService.Error(ex);
                    }
                }
            }
        }

        protected ICrossSectionPart _csPart
        {
            get
            {
                // Returns the cross-section part above the first selected plate, or null when
                // nothing is selected or no such ancestor exists. PublishModelModified and the
                // fatigue flags use it.
                var plate = _selectedPlates.FirstOrDefault();
                if (plate == null)
                    return null;
                return plate.GetAncestor<ICrossSectionPart>();
            }
        }

        public bool ShowEfficiency
        {
            get
            {
                // Reads the workspace through PluginWorkspace.CurrentInstance instead of the
                // injected service and hides the efficiency fields when the current item is a
                // transverse bulkhead part.
                var ws = PluginWorkspace.CurrentInstance();
                if (ws?.CurrentItem is ITransverseBulkheadPart)
                    return false;
                return true;
            }
        }

        public double? BendingEffectivenessOverride
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                // Gives the shared override, or null when the selection is empty or the plates
                // differ. A null in the grid can therefore mean either no override or mixed
                // values.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.BendingEffectivenessOverride == _selectedPlates[0].BendingEffectivenessOverride))
                    return _selectedPlates[0].BendingEffectivenessOverride;

                return null;
            }
            set
            {
                // Values outside 0..100 are refused with a message box and change nothing. Both 0
                // and 100 are accepted, and null clears the override on every plate.
                if (value.HasValue)
                {
                    if (value.Value > 100 || value.Value < 0)
                    {
                        MessageBox.Show("A number from 0 to 100 is required. Leave cell empty to use default value.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                if (!_selectedPlates.Any())
                    return;

                // The undo scope comes from the first plate's parent part and covers the writes to
                // every plate; Complete commits it.
                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (Plate plate in _selectedPlates)
                    {
                        if (value.HasValue)
                        {
                            plate.BendingEffectivenessOverride = value.Value;
                        }
                        else
                        {
                            plate.BendingEffectivenessOverride = null;
                        }
                    }
                    tr.Complete();
                }
                PublishModelModified();
                // The fatigue flags depend on the effective value derived from this override, so
                // they are raised again here.
                RaisePropertyChanged(nameof(IsPlateFatigueApplicable));
                RaisePropertyChanged(nameof(IsMELVENIXPlateFatigue_Container_MPV_DryCargo));
                RaisePropertyChanged(nameof(IsMELVENIXPlateFatigue_CG0129_Sec8_5));

            }
        }

        public double? BendingEffectiveness
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                // Compares each plate's parent panel value. It returns null when the panels
                // disagree or when the first plate has no panel path.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.ParentGroup?.ParentPanel?.BendingEfficiency == _selectedPlates[0].ParentGroup?.ParentPanel?.BendingEfficiency))
                    return _selectedPlates[0].ParentGroup?.ParentPanel?.BendingEfficiency;

                return null;
            }
        }

        public double? ShearEffectivenessOverride
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                // Follows the same rules as BendingEffectivenessOverride, except that its setter
                // does not refresh the fatigue flags.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.ShearEffectivenessOverride == _selectedPlates[0].ShearEffectivenessOverride))
                    return _selectedPlates[0].ShearEffectivenessOverride;

                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    if (value.Value > 100 || value.Value < 0)
                    {
                        MessageBox.Show("A number from 0 to 100 is required. Leave cell empty to use default value.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                if (!_selectedPlates.Any())
                    return;

                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (Plate plate in _selectedPlates)
                    {
                        if (value.HasValue)
                        {
                            plate.ShearEffectivenessOverride = value.Value;
                        }
                        else
                        {
                            plate.ShearEffectivenessOverride = null;
                        }
                    }
                    tr.Complete();
                }
                PublishModelModified();
            }
        }

        public double? ShearEffectiveness
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.ParentGroup?.ParentPanel?.ShearEfficiency == _selectedPlates[0].ParentGroup?.ParentPanel?.ShearEfficiency))
                    return _selectedPlates[0].ParentGroup?.ParentPanel?.ShearEfficiency;

                return null;
            }
        }

        public double? Fatigue_WeldWidth_d_buttWeld
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                // Gives the shared weld width, or null when the values are mixed. The setter
                // ignores null, so this value cannot be cleared through this property.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.Fatigue_WeldWidth_d_buttWeld == _selectedPlates[0].Fatigue_WeldWidth_d_buttWeld))
                    return _selectedPlates[0].Fatigue_WeldWidth_d_buttWeld;

                return null;
            }
            set
            {
                if (!_selectedPlates.Any() || !value.HasValue)
                    return;

                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (var plate in _selectedPlates)
                    {
                        plate.Fatigue_WeldWidth_d_buttWeld = value.Value;
                    }
                    tr.Complete();
                }
                RaisePropertyChanged(nameof(Fatigue_WeldWidth_d_buttWeld));
                PublishModelModified();
            }
        }

        public double? Fatigue_WeldWidth_d_transAttCruci
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                // Uses the same pattern as Fatigue_WeldWidth_d_buttWeld for the second weld width.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.Fatigue_WeldWidth_d_transAttCruci == _selectedPlates[0].Fatigue_WeldWidth_d_transAttCruci))
                    return _selectedPlates[0].Fatigue_WeldWidth_d_transAttCruci;

                return null;
            }
            set
            {
                if (!_selectedPlates.Any() || !value.HasValue)
                    return;

                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (var plate in _selectedPlates)
                    {
                        plate.Fatigue_WeldWidth_d_transAttCruci = value.Value;
                    }
                    tr.Complete();
                }
                RaisePropertyChanged(nameof(Fatigue_WeldWidth_d_transAttCruci));
                PublishModelModified();
            }
        }

        public bool? FatigueDisregardMeanStress
        {
            get
            {
                // Returns false for an empty or mixed selection, so a mixed selection looks the
                // same as all plates being false. The setter ignores null.
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return false;
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.FatigueDisregardMeanStress == _selectedPlates[0].FatigueDisregardMeanStress))
                    return _selectedPlates[0].FatigueDisregardMeanStress;

                return false;
            }
            set
            {
                if (!_selectedPlates.Any() || !value.HasValue)
                    return;

                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (var plate in _selectedPlates)
                    {
                        plate.FatigueDisregardMeanStress = value.Value;
                    }
                    tr.Complete();
                }
                RaisePropertyChanged(nameof(FatigueDisregardMeanStress));
                PublishModelModified();
            }
        }

        public string Fatigue_SNCurve
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;

                // Null for an empty or mixed selection.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.Fatigue_SNCurve == _selectedPlates[0].Fatigue_SNCurve))
                    return _selectedPlates[0].Fatigue_SNCurve;
                return null;
            }
            set
            {
                // Only the empty string is rejected. A null value passes this check and is written
                // to every plate.
                if (!_selectedPlates.Any() || value == "")
                    return;

                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (var plate in _selectedPlates)
                    {
                        plate.Fatigue_SNCurve = value;
                    }
                    tr.Complete();
                    // Raised inside the undo scope after Complete and refreshes the whole binding
                    // list, so IsFATXApplicable follows the new curve.
                    RaisePropertyChange();
                }
                PublishModelModified();
            }
        }

        public double? Fatigue_X_ReferenceStress
        {
            get
            {
                if (_selectedPlates == null || _selectedPlates.Count == 0)
                    return null;
                // Uses the same agreement rule and null-ignoring setter as the weld widths.
                if (_selectedPlates.Count >= 1 && _selectedPlates.All(s => s.Fatigue_X_ReferenceStress == _selectedPlates[0].Fatigue_X_ReferenceStress))
                    return _selectedPlates[0].Fatigue_X_ReferenceStress;

                return null;
            }
            set
            {
                if (!_selectedPlates.Any() || !value.HasValue)
                    return;

                using (var tr = (_selectedPlates[0].ParentPart as UndoableObject).BeginUndoScope())
                {
                    foreach (var plate in _selectedPlates)
                    {
                        plate.Fatigue_X_ReferenceStress = value.Value;
                    }
                    tr.Complete();
                }
                RaisePropertyChanged(nameof(Fatigue_X_ReferenceStress));
                PublishModelModified();
            }
        }

        public bool IsPlateFatigueApplicable
        {
            get
            {
                // True when either of the two plate fatigue variants applies.
                return this.IsMELVENIXPlateFatigue_CG0129_Sec8_5 || this.IsMELVENIXPlateFatigue_Container_MPV_DryCargo;
            }
        }

        public bool IsMELVENIXPlateFatigue_CG0129_Sec8_5
        {
            get
            {
                // Returns false under a transverse bulkhead. Otherwise the override wins over the
                // panel value: override null with panel 100 passes, but override 99 fails even
                // with panel 100.
                if (_csPart is ITransverseBulkheadPart)
                    return false;
                double? effectiveness = this.BendingEffectivenessOverride.HasValue ? this.BendingEffectivenessOverride : this.BendingEffectiveness;
                if (!effectiveness.HasValue || effectiveness.Value < 99.5)
                    return false;
                // Only the first ShipData child of the workspace is consulted.
                var shipData = (GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData)workspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                // Comparing with true turns a missing ShipData or workspace into false.
                return shipData?.ApplicableRules.CsisShipData.IsGALRETO() == true || shipData?.ApplicableRules.CsisShipData.IsOBBEBEX_Offshore() == true;
            }
        }

        public bool IsMELVENIXPlateFatigue_Container_MPV_DryCargo
        {
            get
            {
                // Applies the same bulkhead and 99.5 effectiveness gates as
                // IsMELVENIXPlateFatigue_CG0129_Sec8_5.
                if (_csPart is ITransverseBulkheadPart)
                    return false;
                double? effectiveness = this.BendingEffectivenessOverride.HasValue ? this.BendingEffectivenessOverride : this.BendingEffectiveness;
                if (!effectiveness.HasValue || effectiveness.Value < 99.5)
                    return false;

                var shipData = (GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData)workspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                if (shipData != null)
                {
                    // A container ship type alone is not enough; the IsContainerCarrier flag must
                    // also be set.
                    bool isContainerCarrier = (shipData.ApplicableRules.ShipTypeRv5 == ShipTypeRv5.ContainerShip ||
                        shipData.ApplicableRules.ShipTypeRv5 == ShipTypeRv5.ContainerShipWithoutS11A) &&
                        (shipData.ApplicableRules.IsContainerCarrier);

                    bool isDryCargo = shipData.ApplicableRules.ShipTypeRv5 is ShipTypeRv5.ROROShip or ShipTypeRv5.CarCarrier;

                    // IsGALRETO() is required in both cases; either ship type group then makes the
                    // result true.
                    return shipData.ApplicableRules.CsisShipData.IsGALRETO() && (isContainerCarrier || isDryCargo);
                }
                return false;
            }
        }

        public bool IsFATXApplicable
        {
            get
            {
                // Needs the S-N curve text to equal "FAT(X)" exactly. A mixed selection returns
                // null for the curve and never matches.
                return Fatigue_SNCurve == "FAT(X)" && IsMELVENIXPlateFatigue_Container_MPV_DryCargo;
            }
        }

        public List<KeyValuePair<string, string>> FatigueClassList
        {
            get
            {
                return Utilities.FatigueClassList;
            }
        }
        #endregion Visibility and Bindings

        #region Messages Handling
        public void SelectionChanged(SelectionChanged selMessage)
        {
            // Messages are ignored when no workspace selection context exists.
            if (selectionContext == null)
                return;

            this.PropagateChange = false;

            var platesFromSelection = SelectionHelper.GetObjectsOfTypeInSelection<Plate>(selectionContext.SelectedObjects);

            // When nothing is selected directly as a plate, the plates of any selected
            // EppPlateIntersection objects are used instead.
            if (platesFromSelection.Count == 0)
            {
                // Check for EppPlateIntersection
                platesFromSelection = SelectionHelper.GetObjectsOfTypeInSelection<EppPlateIntersection>(selectionContext.SelectedObjects).Select(epp => epp.Plate).ToList();
            }

            // A selection with no plates of either kind keeps the previous plates and leaves
            // PropagateChange false.
            if (platesFromSelection.Count > 0)
            {
                _selectedPlates.Clear();
                _selectedPlates.AddRange(platesFromSelection);
                Update();
            }
        }

        private void Update()
        {
            // Raises all bindings first. Then, for a single plate only, it subscribes to that
            // plate's change events so edits made elsewhere reach the panel; multi-selections get
            // no such subscription.
            this.RaisePropertyChange();
            if (_selectedPlates.Count == 1)
                _selectedPlates[0].PropertyChanged += Plate_PropertyChanged;
            this.PropagateChange = true;
        }

        private void Plate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Maps plate property names to this class's property names. The two effectiveness
            // names are matched as plain strings.
            if (e.PropertyName == nameof(Plate.MaterialId))
            {
                this.RaisePropertyChanged(nameof(MaterialId));
            }
            else if (e.PropertyName == nameof(Plate.MaterialSide))
            {
                this.RaisePropertyChanged(nameof(MaterialSide));
            }
            else if (e.PropertyName == nameof(Plate.SteelTypeId))
            {
                this.RaisePropertyChanged(nameof(SteelTypeId));
            }
            else if (e.PropertyName == nameof(Plate.BendingEffectivenessOverride))
            {
                this.RaisePropertyChanged(nameof(BendingEffectivenessOverride));
            }
            else if (e.PropertyName == nameof(Plate.ShearEffectivenessOverride))
            {
                this.RaisePropertyChanged(nameof(ShearEffectivenessOverride));
            }
            else if (e.PropertyName == "BendingEffectiveness")
            {
                this.RaisePropertyChanged(nameof(BendingEffectiveness));
            }
            else if (e.PropertyName == "ShearEffectiveness")
            {
                this.RaisePropertyChanged(nameof(ShearEffectiveness));
            }
        }
        #endregion Messages Handling

        public void RaisePropertyChange()
        {
            // Raises change notifications by name, so each listed value is read again from the
            // current plates; a property not named here is not refreshed on selection or workspace
            // change.
            this.RaisePropertyChanged("MaterialSideList");
            this.RaisePropertyChanged("ActualThicknessString");
            this.RaisePropertyChanged("PlateName");
            this.RaisePropertyChanged("PlateScriptableName");
            this.RaisePropertyChanged("PlateExternalReference");
            this.RaisePropertyChanged("PanelName");
            this.RaisePropertyChanged("MaterialSelectionList");
            this.RaisePropertyChanged("MaterialId");
            this.RaisePropertyChanged("MaterialSide");
            this.RaisePropertyChanged("SteelTypeId");
            this.RaisePropertyChanged("BendingEffectivenessOverride");
            this.RaisePropertyChanged("ShearEffectivenessOverride");
            this.RaisePropertyChanged("BendingEffectiveness");
            this.RaisePropertyChanged("ShearEffectiveness");
            this.RaisePropertyChanged("ShowEfficiency");
            this.RaisePropertyChanged("IsGlobalModel");
            this.RaisePropertyChanged("IsNotGlobalModel");
            this.RaisePropertyChanged("HasExternalReference");
            this.RaisePropertyChanged("Fatigue_WeldWidth_d_buttWeld");
            this.RaisePropertyChanged("Fatigue_WeldWidth_d_transAttCruci");
            this.RaisePropertyChanged("FatigueDisregardMeanStress");
            this.RaisePropertyChanged("Fatigue_SNCurve");
            this.RaisePropertyChanged("Fatigue_X_ReferenceStress");
            this.RaisePropertyChanged("IsPlateFatigueApplicable");
            this.RaisePropertyChanged("IsFATXApplicable");
            this.RaisePropertyChanged("IsMELVENIXPlateFatigue_Container_MPV_DryCargo");
            this.RaisePropertyChanged("IsMELVENIXPlateFatigue_CG0129_Sec8_5");
        }

        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            // Accepts the selection only when every item is, or lies under, a Plate, with an
            // intersection counting as its plate. An item under a PlateStrakePlate also needs a
            // GlobalModelReference value, and an empty collection is accepted.
            foreach (var item in obj.ToList())
            {
                IRelationalObject val = item;
                var eppPlateIntersection = val as EppPlateIntersection;
                if (eppPlateIntersection != null)
                    val = eppPlateIntersection.Plate;

                PlateStrakePlate plateStrakePlate;
                Plate plate;

                if (!ObjectOrAncestorIsOfType(val, out plate))
                    return false;

                if (ObjectOrAncestorIsOfType(val, out plateStrakePlate))
                    if (!plateStrakePlate.GlobalModelReference.HasValue)
                        return false;
            }

            return true;
        }
    }
}
