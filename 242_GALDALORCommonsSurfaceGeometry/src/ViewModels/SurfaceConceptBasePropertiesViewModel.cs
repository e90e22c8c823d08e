/*
 * Backs a property grid for the surfaces or panels selected in the plugin workspace, showing
 * shared values and writing edits back to every selected item. SelectionChanged rebuilds a list of
 * surface and panel pairs from the workspace selection, collapsing fully selected sub-surfaces
 * into their combined surface. The getters read only that list and return a joined string, null,
 * false or -1 when the selection is empty or its values differ. Each setter makes its writes
 * inside a workspace undo scope, pushes the value down to sub-surfaces and up to combined targets,
 * then raises change notifications and republishes the parent part's model.
 * FilterPropertiesForPosition decides from the same list which rows the grid hides, and Dispose
 * drops the two event subscriptions made in the constructor.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// Holds no selection of its own until the first SelectionChanged message arrives; until then
    /// the pairs list is empty and every getter takes its empty-selection branch.
    /// </summary>
    public class SurfaceConceptBasePropertiesViewModel : Observable, IDisposable
    {
        /// <summary>
        /// Set from outside; the code here only uses it to refresh the property grid and always
        /// reaches it through View?, so it may stay null.
        /// </summary>
        public UserControls.SurfaceConceptBaseProperties View;
        private readonly IWorkspaceService workspaceService;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Tokens returned by the constructor's subscriptions; they stay null when no event
        /// aggregator was resolved, and Dispose hands them back to unsubscribe.
        /// </summary>
        private readonly SubscriptionToken _selectionChangedToken;
        private readonly SubscriptionToken _workspaceChangedToken;

        /// <summary>
        /// Surfaces in the same order as the pairs list, built anew on each read; an entry is null
        /// when its pair came from a panel with no surface concept on it, which is why several
        /// lambdas test s for null.
        /// </summary>
        protected List<SurfaceConceptBase> SelectedSurfaces
        {
            get => _selectedSurfacesWithPanels.Select(a => a.Item1).ToList();
        }

        /// <summary>
        /// Non-null only when exactly one surface is selected and it is a SurfaceObjectConcept;
        /// Limits reads its definition.
        /// </summary>
        private SurfaceObjectConcept SelectedSurfaceObjectConcept
        {
            get
            {
                return SelectedSurfaces?.Count == 1 ? SelectedSurfaces[0] as SurfaceObjectConcept : null;
            }
        }

        /// <summary>
        /// Non-null only for a single selected surface that reports itself combined and is a
        /// SurfaceConcept; SubSurfaces reads its parts.
        /// </summary>
        private SurfaceConcept SelectedCombinedSurface
        {
            get
            {
                return SelectedSurfaces?.Count == 1 && SelectedSurfaces[0].IsCombined() ? SelectedSurfaces[0] as SurfaceConcept : null;
            }
        }
        /// <summary>
        /// Panels of the selected pairs with pairs lacking a panel skipped, so it can be shorter
        /// than SelectedSurfaces.
        /// </summary>
        private List<IPanel> SelectedPanels
        {
            get => _selectedSurfacesWithPanels.Where(a => a.Item2 != null).Select(a => a.Item2).ToList();
        }

        /// <summary>
        /// Null when the service is missing or the current workspace is not a PluginWorkspace;
        /// SelectionChanged reads it through ?. for that reason.
        /// </summary>
        private PluginWorkspace Workspace => workspaceService?.CurrentWorkspace as PluginWorkspace;
        /// <summary>
        /// Each pair is a surface and the panel returned by GetScantlingsPanelThisOrTarget for it;
        /// either side can be null. SelectionChanged replaces the whole list rather than editing
        /// it.
        /// </summary>
        private List<Tuple<SurfaceConceptBase, IPanel>> _selectedSurfacesWithPanels = new List<Tuple<SurfaceConceptBase, IPanel>>();

        /// <summary>
        /// Subscriptions are made only when ServiceContainer resolves an event aggregator; without
        /// one no selection message arrives and the pairs list stays empty.
        /// </summary>
        public SurfaceConceptBasePropertiesViewModel()
        {
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                _selectionChangedToken = eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                _workspaceChangedToken = eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            }

            workspaceService =
                ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        #region Plugin properties

        [Category("General")]
        [ReadOnly(false)]
        [Description("Name of Surface")]
        public string Name
        {
            get
            {
                // Several pairs: join every name, e.g. surfaces A and B give "A, B", with an empty
                // part for each null surface.
                if (_selectedSurfacesWithPanels.Count > 1)
                {
                    return string.Join(", ", SelectedSurfaces.Select(s => s != null ? s.Name : string.Empty));
                }
                if (_selectedSurfacesWithPanels?.Count != 1)
                    return string.Empty;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return string.Empty;

                return _selectedSurfacesWithPanels[0].Item1.Name;
            }
            set
            {
                // Compared with the current getter value, so entering the same name does nothing;
                // the count check then limits renaming to exactly one pair with a surface.
                if (value == Name) return;
                if (_selectedSurfacesWithPanels?.Count != 1)
                    return;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return;

                var selectedSurface = _selectedSurfacesWithPanels[0].Item1;

                // The surface name, its Surface's DisplayName and its panel name, if any, are set
                // inside one undo scope so they are undone together; Complete is reached only if
                // all three assignments ran.
                using (new SuspendDataFlowServiceScope())
                {
                    using (var scope = Workspace.BeginUndoScope())
                    {
                        selectedSurface.Name = value;
                        selectedSurface.Surface.DisplayName = value;

                        if (_selectedSurfacesWithPanels[0].Item2 != null)
                        {
                            _selectedSurfacesWithPanels[0].Item2.Name = value;
                        }
                        scope.Complete();
                    }

                    // Compartment topology names and the geometry notification are updated after
                    // the undo scope closes but still inside the data-flow suspension.
                    selectedSurface.UpdateCompartmentTopologyNames();
                    selectedSurface.NotifyGeometryChanged();
                }
                // Notification and the graphics update happen after both scopes have been
                // disposed.
                RaisePropertyChanged(nameof(Name));
                UpdateGraphics(selectedSurface.ParentPart);
            }
        }

        [Category("General")]
        [ReadOnly(true)]
        [Description("Script name of Surface")]
        public string ScriptableName
        {
            get
            {
                // Same shape as Name: joined for several pairs, empty when nothing or a null
                // surface is selected; the grid shows it read-only.
                if (_selectedSurfacesWithPanels?.Count > 1)
                {
                    return string.Join(", ", SelectedSurfaces.Select(s => s != null ? s.ScriptableName : string.Empty));
                }
                if (_selectedSurfacesWithPanels?.Count != 1)
                    return string.Empty;
                if (_selectedSurfacesWithPanels.First().Item1 is null)
                    return string.Empty;

                return _selectedSurfacesWithPanels.First().Item1.ScriptableName;
            }
        }

        [Category("General")]
        [ReadOnly(true)]
        [DisplayName("ID used in h5 result file")]
        [Description("ID used in h5 result file")]
        public string HDF5Name
        {
            get
            {
                if (_selectedSurfacesWithPanels?.Count > 1)
                {
                    // For several pairs each ID is built from the surface name with "_panel"
                    // appended and passed through ReplaceInvalidScriptChars; a null surface gives
                    // an empty part.
                    return string.Join(", ", SelectedSurfaces.Select(s => s != null ? PluginWorkspace.ReplaceInvalidScriptChars(string.Concat(s.Name, "_panel")) : string.Empty));
                }
                if (_selectedSurfacesWithPanels?.Count != 1)
                    return string.Empty;
                // With one pair the ID comes from the panel's name, not the surface's, and is
                // empty when the pair has no panel; e.g. panel Deck gives Deck_panel before
                // ReplaceInvalidScriptChars is applied.
                if (_selectedSurfacesWithPanels.First().Item2 is null)
                    return string.Empty;

                return PluginWorkspace.ReplaceInvalidScriptChars(string.Concat(_selectedSurfacesWithPanels.First().Item2.Name,"_panel"));
            }
        }

        [Category("General")]
        [ReadOnly(false)]
        [Description("Outer shell")]
        [DisplayName("Outer shell")]
        public bool OuterShell
        {
            get
            {
                // A bool cannot show a mixed state, so a selection where any surface differs from
                // the first reads as false, as does an empty one.
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count <= 0) return false;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return false;

                var outerShell = _selectedSurfacesWithPanels[0].Item1.OuterShell;
                if (SelectedSurfaces.Any(s => s?.OuterShell != outerShell))
                {
                    return false;
                }
                return outerShell;
            }
            set
            {
                if (value == OuterShell) return;
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count == 0) return;

                using (new SuspendDataFlowServiceScope())
                {
                    using (var scope = Workspace.BeginUndoScope())
                    {
                        // A combined surface first passes the value down to each sub-surface whose
                        // flag differs, then takes the value itself.
                        foreach (var selectedSurfaceConceptBase in SelectedSurfaces)
                        {
                            if (selectedSurfaceConceptBase.IsCombined(out List<SurfaceConceptBase> subs))
                            {
                                foreach (var item in subs.Where(s=>s.OuterShell !=value))
                                {
                                    item.OuterShell = value;
                                }
                                
                            }

                            selectedSurfaceConceptBase.OuterShell = value;

                            // Each combined surface built from this one takes the value only when
                            // all of its sub-surfaces now agree; e.g. a target over A and B, with
                            // B already true, becomes true once A is set true. While they still
                            // disagree the target keeps its old value.
                            var combinedTargets = selectedSurfaceConceptBase.GetCombinedTargets();
                            foreach (var target in combinedTargets)
                            {
                                if (target.IsCombined(out List<SurfaceConceptBase> targetSubs)
                                    && targetSubs.Count > 0
                                    && targetSubs.All(s => s.OuterShell == targetSubs[0].OuterShell)
                                    && target.OuterShell != targetSubs[0].OuterShell)
                                {
                                    target.OuterShell = targetSubs[0].OuterShell;
                                }
                            }
                        }

                        scope.Complete();
                    }

                    // One geometry notification on the first selected surface follows the whole
                    // batch.
                    SelectedSurfaces[0].NotifyGeometryChanged();
                }

                RaisePropertyChanged(nameof(OuterShell));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
                // The grid is refreshed because FilterPropertiesForPosition hides several rows
                // whenever OuterShell reads true.
                View?.RefreshPropertyGrid();
            }
        }

        [Category("General")]
        [ReadOnly(false)]
        [Description("The position code")]
        [TypeConverter(typeof(TrvPositionsEnumConverter))]
        [Editor(typeof(LimitedStringPropertyEditor), typeof(PropertyEditor))]
        public PositionCodes? Position
        {
            get
            {
                // Empty selection reads as Undefined; mixed function types, or a function type
                // with no position code, read as null.
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count <= 0)
                    return PositionCodes.Undefined;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return PositionCodes.Undefined;

                var functionType = _selectedSurfacesWithPanels[0].Item1.FunctionType;
                if (SelectedSurfaces.Any(s => s?.FunctionType != functionType))
                {
                    return null;
                }
                PositionCodes position = default;
                if (FunctionTypeConverters.TryGetPositionCode(functionType, out position))
                {
                    return position;
                }
                return null;

            }
            set
            {
                // A null from the editor is ignored; otherwise the code is written into each
                // sub-surface of a combined selection and into the surface itself.
                if (!value.HasValue || value == Position) return;
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count == 0) return;

                using (new SuspendDataFlowServiceScope())
                {
                    using (var scope = Workspace.BeginUndoScope())
                    {
                        foreach (var selectedSurfaceConceptBase in SelectedSurfaces)
                        {
                            if (selectedSurfaceConceptBase.IsCombined(out List<SurfaceConceptBase> subs))
                            {
                                foreach (var item in subs)
                                {
                                    item.PositionCode = value.Value;
                                }
                            }

                            selectedSurfaceConceptBase.PositionCode = value.Value;

                            // Unlike OuterShell, a combined target whose sub-surfaces disagree is
                            // reset to Undefined instead of keeping its old code; e.g.
                            // sub-surfaces with two different codes leave the target Undefined.
                            var combinedTargets = selectedSurfaceConceptBase.GetCombinedTargets();
                            foreach (var target in combinedTargets)
                            {
                                if (target.IsCombined(out List<SurfaceConceptBase> targetSubs))
                                {
                                    if (targetSubs.Count > 0 && targetSubs.All(s => s.PositionCode == targetSubs[0].PositionCode))
                                    {
                                        target.PositionCode = targetSubs[0].PositionCode;
                                    }
                                    else
                                    {
                                        target.PositionCode = PositionCodes.Undefined;
                                    }
                                }
                            }
                        }
                        scope.Complete();
                    }
                    SelectedSurfaces[0].NotifyGeometryChanged();
                }

                RaisePropertyChanged(nameof(Position));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
                View?.RefreshPropertyGrid();
            }
        }

        [Category("General")]
        [ReadOnly(false)]
        [Description("The girder type")]
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        [Editor(typeof(LimitedStringPropertyEditor), typeof(PropertyEditor))]
        public GirderCodes? Girder
        {
            get
            {
                // Mirrors Position on FunctionTypeLevel2: None when nothing is selected, null when
                // surfaces differ or no girder code maps.
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count <= 0)
                    return GirderCodes.None;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return GirderCodes.None;

                var functionTypeLevel2 = _selectedSurfacesWithPanels[0].Item1.FunctionTypeLevel2;

                if (SelectedSurfaces.Any(s => s?.FunctionTypeLevel2 != functionTypeLevel2))
                {
                    return null;
                }

                GirderCodes girder = default;
                if (FunctionTypeConverters.TryGetGirderCode(functionTypeLevel2, out girder))
                {
                    return girder;
                }

                return null;
            }

            set
            {
                // Same flow as Position: nulls ignored, the code written to sub-surfaces and the
                // surface, then to combined targets.
                if (!value.HasValue || value == Girder) return;
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count == 0) return;

                using (new SuspendDataFlowServiceScope())
                {
                    using (var scope = Workspace.BeginUndoScope())
                    {
                        foreach (var selectedSurfaceConceptBase in SelectedSurfaces)
                        {
                            if (selectedSurfaceConceptBase.IsCombined(out List<SurfaceConceptBase> subs))
                            {
                                foreach (var item in subs)
                                {
                                    item.GirderCode = value.Value;
                                }
                            }

                            selectedSurfaceConceptBase.GirderCode = value.Value;

                            // Combined targets take the shared girder code of their sub-surfaces,
                            // or None when they disagree.
                            var combinedTargets = selectedSurfaceConceptBase.GetCombinedTargets();
                            foreach (var target in combinedTargets)
                            {
                                if (target.IsCombined(out List<SurfaceConceptBase> targetSubs))
                                {
                                    if (targetSubs.Count > 0 && targetSubs.All(s => s.GirderCode == targetSubs[0].GirderCode))
                                    {
                                        target.GirderCode = targetSubs[0].GirderCode;
                                    }
                                    else
                                    {
                                        target.GirderCode = GirderCodes.None;
                                    }
                                }
                            }
                        }
                        scope.Complete();
                    }
                    SelectedSurfaces[0].NotifyGeometryChanged();
                }

                RaisePropertyChanged(nameof(Girder));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
            }
        }

        [Category("General")]
        [ReadOnly(false)]
        [Description("Watertight")]
        public bool? WaterTight
        {
            get
            {
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count <= 0)
                    return false;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return false;

                // Reads IsWaterTight.Value of each surface; null reports a mixed selection.
                var isWaterTight = _selectedSurfacesWithPanels[0].Item1.IsWaterTight.Value;
                if (SelectedSurfaces.Any(s => s?.IsWaterTight.Value != isWaterTight))
                {
                    return null;
                }
                return isWaterTight;
            }

            set
            {
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count == 0) return;

                // The current state is read first so a null value can be turned into the opposite
                // of it.
                var isWaterTight = WaterTight;
                if (value == isWaterTight) return;

                // A null value flips the state: mixed (null) becomes true via GetValueOrDefault,
                // true becomes false, false becomes true.
                value ??= !isWaterTight.GetValueOrDefault();

                // These writes run only in an undo scope, without SuspendDataFlowServiceScope; the
                // geometry notification follows after the scope.
                using (var scope = Workspace.BeginUndoScope())
                {
                    foreach (var selectedSurfaceConceptBase in SelectedSurfaces)
                    {
                        if (selectedSurfaceConceptBase.IsCombined(out List<SurfaceConceptBase> subs))
                        {
                            foreach (var item in subs)
                            {
                                item.IsWaterTight.Value = value.Value;
                            }
                        }

                        selectedSurfaceConceptBase.IsWaterTight.Value = value.Value;

                        // A combined target is watertight only when all of its sub-surfaces are;
                        // e.g. sub-surfaces true and false give false.
                        var combinedTargets = selectedSurfaceConceptBase.GetCombinedTargets();
                        foreach (var target in combinedTargets)
                        {
                            if (target.IsCombined(out List<SurfaceConceptBase> targetSubs))
                            {
                                target.IsWaterTight.Value = targetSubs.All(s => s.IsWaterTight.Value);
                            }
                        }
                    }
                    scope.Complete();
                }
                SelectedSurfaces[0].NotifyGeometryChanged();
                RaisePropertyChanged(nameof(WaterTight));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
            }
        }

        [Category("Rule parameters")]
        [ReadOnly(false)]
        [Description("Is exposed part of machinery casing")]
        [DisplayName("Machinery casing")]
        public bool? MachineryCasing
        {
            get
            {
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count <= 0)
                    return false;

                // A missing RuleParameters counts as false, both for the first surface and in the
                // comparison, so null here means the selection is mixed.
                var isExposed = _selectedSurfacesWithPanels[0].Item1?.RuleParameters?.IsExposedPartOfMachineryCasing ?? false;
                if (SelectedSurfaces.Any(s => (s?.RuleParameters?.IsExposedPartOfMachineryCasing ?? false) != isExposed))
                {
                    return null;
                }
                return isExposed;
            }

            set
            {
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count == 0) return;

                var isExposed = MachineryCasing;
                if (value == isExposed) return;

                // Same flip rule as WaterTight when the editor sends null.
                value ??= !isExposed.GetValueOrDefault();

                using (var scope = Workspace.BeginUndoScope())
                {
                    foreach (var selectedSurfaceConceptBase in SelectedSurfaces)
                    {
                        if (selectedSurfaceConceptBase.IsCombined(out List<SurfaceConceptBase> subs))
                        {
                            foreach (var item in subs)
                            {
                                // RuleParameters is created on demand, on sub-surfaces, on the
                                // surface and on targets, before the flag is written.
                                if (item.RuleParameters == null)
                                {
                                    item.RuleParameters = new RuleParametersConcept();
                                }
                                item.RuleParameters.IsExposedPartOfMachineryCasing = value.Value;
                            }
                        }

                        if (selectedSurfaceConceptBase.RuleParameters == null)
                        {
                            selectedSurfaceConceptBase.RuleParameters = new RuleParametersConcept();
                        }
                        selectedSurfaceConceptBase.RuleParameters.IsExposedPartOfMachineryCasing = value.Value;

                        var combinedTargets = selectedSurfaceConceptBase.GetCombinedTargets();
                        foreach (var target in combinedTargets)
                        {
                            if (target.IsCombined(out List<SurfaceConceptBase> targetSubs))
                            {
                                if (target.RuleParameters == null)
                                {
                                    target.RuleParameters = new RuleParametersConcept();
                                }
                                // Unlike WaterTight, a target is exposed when any sub-surface is;
                                // e.g. sub-surfaces true and false give true.
                                target.RuleParameters.IsExposedPartOfMachineryCasing = targetSubs.Any(s => (s.RuleParameters?.IsExposedPartOfMachineryCasing ?? false));
                            }
                        }
                    }
                    scope.Complete();
                }
                SelectedSurfaces[0].NotifyGeometryChanged();
                RaisePropertyChanged(nameof(MachineryCasing));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
            }
        }

        [Category("Geometry")]
        [ReadOnly(true)]
        [TypeConverter(typeof(CustomStringListConverter))]
        [Description("The surface limits")]
        public ReadOnlyCollection<string> Limits
        {
            get
            {
                List<string> test = new List<string>();
                // Only a single selected SurfaceObjectConcept with an
                // OwnerLimitsSurfaceObjectDefinition yields rows, one ToString per limit; every
                // other selection gives an empty read-only list.
                if (SelectedSurfaceObjectConcept?.Definition is OwnerLimitsSurfaceObjectDefinition limits)
                {
                    foreach (var surfaceLimit in limits.SurfaceLimits)
                    {
                        test.Add(surfaceLimit.ToString());
                    }
                }

                return test.AsReadOnly();
            }
        }

        [Category("Geometry")]
        [ReadOnly(true)]
        [DisplayName("Sub-surfaces")]
        [TypeConverter(typeof(CustomStringListConverter))]
        [Description("The sub surfaces")]
        public ReadOnlyCollection<string> SubSurfaces
        {
            get
            {
                List<string> test = new List<string>();
                // Lists the ToString of each sub-surface of a single combined surface; any other
                // selection gives an empty list.
                if (SelectedCombinedSurface != null && SelectedCombinedSurface.IsCombined(out List<SurfaceConceptBase> subs))
                {
                    foreach (var sub in subs)
                    {
                        test.Add(sub.ToString());
                    }

                }
                return test.AsReadOnly();
            }
        }

        [Category("Effectiveness")]
        [Description("Bending effectiveness in percent")]
        [ReadOnly(false)]
        [DisplayName("Bending [%]")]
        public double BendingEfficiency
        {
            get
            {
                // -1 stands for no panel or for panels whose values differ; any nonzero difference
                // counts, so 50 and 50.0001 read as -1.
                if (SelectedPanels == null || SelectedPanels.Count == 0) return -1;
                var first = SelectedPanels[0].BendingEfficiency;
                if (SelectedPanels.Any(p => Math.Abs(p.BendingEfficiency - first) > 0)) return -1;
                return first;
            }
            set
            {
                // A value equal to the current one is ignored; the range check then rejects
                // anything outside 0 to 100 with a message box, so the -1 marker is never written
                // back.
                if (!(Math.Abs(value - BendingEfficiency) > 0)) return;
                if (SelectedPanels == null || SelectedPanels.Count == 0) return;
                if (value > 100 || value < 0)
                {
                    MessageBox.Show("A number from 0 to 100 is required.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                using (new SuspendDataFlowServiceScope())
                {
                    // The undo scope gets journal text built from the selected surfaces, while the
                    // value itself is written to the selected panels.
                    using (var scope = Workspace.BeginUndoScope(GetBendingJournal(value)))
                    {
                        foreach (var panel in SelectedPanels)
                        {
                            panel.BendingEfficiency = value;
                        }

                        scope.Complete();
                    }
                }

                // Runs after both scopes close; only the Bending row is notified.
                SelectedSurfaces[0].NotifyGeometryChanged();
                RaisePropertyChanged(nameof(BendingEfficiency));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
            }
        }

        [Category("Effectiveness")]
        [Description("Shear effectiveness in percent")]
        [ReadOnly(false)]
        [DisplayName("Shear [%]")]
        public double ShearEfficiency
        {
            get
            {
                // Same -1 rule as BendingEfficiency, applied to ShearEfficiency.
                if (SelectedPanels == null || SelectedPanels.Count == 0) return -1;
                var first = SelectedPanels[0].ShearEfficiency;
                if (SelectedPanels.Any(p => Math.Abs(p.ShearEfficiency - first) > 0)) return -1;
                return first;
            }
            set
            {
                if (!(Math.Abs(value - ShearEfficiency) > 0)) return;
                if (SelectedPanels == null || SelectedPanels.Count == 0) return;
                if (value > 100 || value < 0)
                {
                    MessageBox.Show("A number from 0 to 100 is required.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                using (new SuspendDataFlowServiceScope())
                {
                    // Journal text carries one ShearEffectiveness statement per selected surface.
                    using (var scope = Workspace.BeginUndoScope(GetShearJournal(value)))
                    {
                        foreach (var panel in SelectedPanels)
                        {
                            panel.ShearEfficiency = value;
                        }

                        scope.Complete();
                    }
                }

                SelectedSurfaces[0].NotifyGeometryChanged();
                RaisePropertyChanged(nameof(ShearEfficiency));
                UpdateGraphics(SelectedSurfaces[0].ParentPart);
            }
        }

        /// <summary>
        /// Builds one statement per selected surface, separated by CRLF with none after the last;
        /// e.g. surfaces S1 and S2 with 50 give "S1.BendingEffectiveness = 50;", a line break, then
        /// "S2.BendingEffectiveness = 50;". The number is formatted by double's ToString under the
        /// current culture.
        /// </summary>
        private string GetBendingJournal(double newVal)
        {
            var text = "";
            for (int i = 0; i < SelectedSurfaces.Count; i++)
            {
                var surface = SelectedSurfaces[i];
                text += surface.ScriptableName + ".BendingEffectiveness = " + newVal + ";";
                if (i < SelectedSurfaces.Count - 1)
                {
                    text += "\r\n";
                }
            }
            return text;
        }

        /// <summary>
        /// Same layout as GetBendingJournal with ShearEffectiveness; an empty selection gives an
        /// empty string.
        /// </summary>
        private string GetShearJournal(double newVal)
        {
            var text = "";
            for (int i = 0; i < SelectedSurfaces.Count; i++)
            {
                var surface = SelectedSurfaces[i];
                text += surface.ScriptableName + ".ShearEffectiveness = " + newVal + ";";
                if (i < SelectedSurfaces.Count - 1)
                {
                    text += "\r\n";
                }
            }
            return text;
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Ignores the message content and re-reads the workspace selection; with no workspace the
        /// previous pairs list is kept.
        /// </summary>
        private void SelectionChanged(SelectionChanged selMessage)
        {
            List<SurfaceConceptBase> selectedSurfaceConceptBase = Workspace?.SelectionContext.SelectedObjects.OfType<SurfaceConceptBase>().ToList();
            if (selectedSurfaceConceptBase != null)
            {
                // set collects selected surfaces absorbed into a combined surface; influti
                // collects those combined surfaces, each once thanks to the HashSet.
                HashSet<SurfaceConceptBase> set = new HashSet<SurfaceConceptBase>();
                HashSet<SurfaceConceptBase> influti = new HashSet<SurfaceConceptBase>();
                IList<object> subSurfs = null;
                foreach (var surfaceConceptBase in selectedSurfaceConceptBase)
                {
                    // A surface is absorbed only when every sub-surface of its combined surface is
                    // selected; e.g. with A, B and C selected and A and B forming combined X, A
                    // and B are absorbed and X is recorded.
                    if (surfaceConceptBase.IsPartOfCombined(out subSurfs))
                    {
                        if (subSurfs.All(a => selectedSurfaceConceptBase.Contains(a)))
                        {
                            set.Add(surfaceConceptBase);
                            influti.Add(surfaceConceptBase.GetCombinedSurface());
                        }
                    }
                }
                // Combined surfaces come first, then the selected surfaces that were not absorbed,
                // so that example yields X followed by C.
                if (influti.Any())
                {
                    _selectedSurfacesWithPanels = new List<Tuple<SurfaceConceptBase, IPanel>>();
                    foreach (var surface in influti)
                    {
                        _selectedSurfacesWithPanels.Add(new Tuple<SurfaceConceptBase, IPanel>(surface, surface.GetScantlingsPanelThisOrTarget()));
                    }
                    foreach (var surfaceConceptBase in selectedSurfaceConceptBase)
                    {
                        if (!set.Contains(surfaceConceptBase))
                        {
                            _selectedSurfacesWithPanels.Add(new Tuple<SurfaceConceptBase, IPanel>(surfaceConceptBase, surfaceConceptBase.GetScantlingsPanelThisOrTarget()));
                        }
                    }
                }
                else
                {
                    // No complete combined group selected: one pair per selected surface, in
                    // selection order.
                    _selectedSurfacesWithPanels = selectedSurfaceConceptBase.Select(surface => new Tuple<SurfaceConceptBase, IPanel>(surface, surface.GetScantlingsPanelThisOrTarget())).ToList();
                }

            }

            // With no surfaces selected, fall back to selected panels, pairing each with the first
            // surface concept on it, or null if it has none.
            if (_selectedSurfacesWithPanels?.Count <= 0)
            {
                var selectedPanels = SelectionHelper.GetObjectsOfTypeInSelection<IPanel>(Workspace?.SelectionContext.SelectedObjects);
                _selectedSurfacesWithPanels = selectedPanels?.Select(panel => new Tuple<SurfaceConceptBase, IPanel>(panel.GetSurfaceConceptsOnPanel().FirstOrDefault(), panel)).ToList();
            }

            // An empty result raises no notifications.
            if (_selectedSurfacesWithPanels?.Count <= 0) return;
            RaisePropertyChange();
        }

        /// <summary>
        /// Notifies the listed rows one by one and then asks the view to refresh the whole grid.
        /// </summary>
        private void RaisePropertyChange()
        {
            RaisePropertyChanged(nameof(ScriptableName));
            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(OuterShell));
            RaisePropertyChanged(nameof(Position));
            RaisePropertyChanged(nameof(Girder));
            RaisePropertyChanged(nameof(WaterTight));
            RaisePropertyChanged(nameof(Limits));
            RaisePropertyChanged(nameof(SubSurfaces));
            RaisePropertyChanged(nameof(MachineryCasing));
            View?.RefreshPropertyGrid();
        }

        /// <summary>
        /// Shows the busy cursor, then has the part publish its model changes; callers pass the
        /// first selected surface's ParentPart.
        /// </summary>
        private void UpdateGraphics(GeometryPartConceptModel parentPart)
        {
            MouseCursor.SetBusyState();

            parentPart.PublishMessageOnModelChanges();
        }

        /// <summary>
        /// Only active-part or active-model changes matter here; the pairs list is not rebuilt,
        /// only its rows are re-notified.
        /// </summary>
        public void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.ChangeInfo == ChangeIncidents.ActivePart || workspaceChanged.ChangeInfo == ChangeIncidents.ActiveModel)
            {
                RaisePropertyChange();
            }
        }
        #endregion

        /// <summary>
        /// With no aggregator both calls are skipped through ?.
        /// </summary>
        public void Dispose()
        {
            eventAggregator?.Unsubscribe(_selectionChangedToken);
            eventAggregator?.Unsubscribe(_workspaceChangedToken);
        }

        /// <summary>
        /// Returns true for a row to hide, checked in order: MachineryCasing follows its own
        /// visibility rule, Limits is hidden unless every pair is an owner-limits surface object,
        /// SubSurfaces unless every pair is combined.
        /// </summary>
        public bool FilterPropertiesForPosition(string name)
        {
            if (name == nameof(MachineryCasing))
                return !IsVisible_IsExposedPartOfMachineryCasing;

            if (name == nameof(Limits) && !IsSurfaceObject())
                return true;

            if (name == nameof(SubSurfaces) && !IsCombined())
                return true;

            // An outer-shell selection hides Position, Girder, WaterTight and both efficiencies
            // and returns before the transverse rule, which otherwise hides both efficiencies,
            // OuterShell and Girder; e.g. Girder with OuterShell true gives true.
            if (OuterShell)
                return name == nameof(Position) || name == nameof(Girder) || name == nameof(WaterTight) || name == nameof(BendingEfficiency) || name == nameof(ShearEfficiency);

            return IsTransverse() && (name == nameof(BendingEfficiency) || name == nameof(ShearEfficiency) || name == nameof(OuterShell) || name == nameof(Girder));
        }

        /// <summary>
        /// True when at least one selected surface reports CanUseIsExposedPartOfMachineryCasing.
        /// </summary>
        private bool IsVisible_IsExposedPartOfMachineryCasing
        {
            get
            {
                if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count <= 0) return false;
                if (_selectedSurfacesWithPanels[0].Item1 is null)
                    return false;

                return SelectedSurfaces.Any(s => s?.CanUseIsExposedPartOfMachineryCasing == true);
            }
        }

        /// <summary>
        /// True when the workspace's current item is a transverse bulkhead part and any selected
        /// surface's bounding box is nearly flat in X.
        /// </summary>
        private bool IsTransverse()
        {
            foreach (var surfaceItem in _selectedSurfacesWithPanels)
            {
                if (surfaceItem?.Item1 != null && Workspace.CurrentItem is ITransverseBulkheadPart && IsTransverse(surfaceItem.Item1.Surface.BoundingBox))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsSurfaceObject()
        {
            // All on an empty list is true, so an empty selection counts as surface objects; a
            // null list gives false.
            return _selectedSurfacesWithPanels?.All(s => s.Item1 is SurfaceObjectConcept soc && soc.Definition is OwnerLimitsSurfaceObjectDefinition) ?? false;
        }

        private bool IsCombined()
        {
            if (_selectedSurfacesWithPanels == null || _selectedSurfacesWithPanels.Count == 0) return false;
            if (_selectedSurfacesWithPanels[0].Item1 is null)
                return false;

            // Requires every entry to be combined; an entry without a surface is not combined.
            return _selectedSurfacesWithPanels?.All(s => s.Item1?.IsCombined() == true) ?? false;
        }

        /// <summary>
        /// Nearly flat when the box's X extent is under 0.1; e.g. MinX 10.00 and MaxX 10.05 give
        /// 0.05, which counts as transverse.
        /// </summary>
        private bool IsTransverse(BoundingBox boundingBox)
        {
            return Math.Abs(boundingBox.MinPoint.X - boundingBox.MaxPoint.X) < 0.1;
        }
    }
}
