/*
 * Backs a properties panel for one or more selected pillars and writes user edits back to them.
 * Selection and workspace messages from the event aggregator decide which pillars sit in
 * `_selectedPillars`, and each change of that list detaches and reattaches property-changed
 * handlers. Getters merge values across the selection, showing a blank or sentinel when the
 * pillars differ. Edits to profile, web direction and material run inside a data-flow suspension
 * scope and an undo scope or transaction, then notify the first pillar and publish a
 * model-modified workspace change. This instance also receives that change and refreshes every
 * binding.
 */
extern alias SurfaceGeometryGraphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Visibility = System.Windows.Visibility;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using SurfaceGeometryGraphics::GALDALOR.Commons.SurfaceGeometry.Graphics;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Observable supplies `RaisePropertyChanged`; the property names raised as strings below must
    /// match the public property names for bindings to refresh.
    /// </summary>
    public class PillarPropertiesViewModel : GALDALOR.Commons.Plugin.Model.Observable
    {
        private readonly IUndoRedoService _undoRedoService;
        private readonly IWorkspaceService _workspaceService;
        /// <summary>
        /// The constructor subscribes only when this resolves to non-null, so without it no
        /// selection or workspace messages reach this instance.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Holds the value `_selectedProfile` had before the latest `SelectedProfile` assignment,
        /// so `ChangeProfile` can put it back when the profile helper rejects the new name.
        /// </summary>
        private string _previousProfile;

        /// <summary>
        /// Also passed by ref to the profile helper in `ChangeProfile`, which may rewrite it;
        /// `UpdateProfiles` and `WorkspaceChanged` set it directly to avoid running
        /// `ChangeProfile`.
        /// </summary>
        private string _selectedProfile;

        /// <summary>
        /// Lazily built cache behind `MaterialSelectionListWithNull`; null until that property is
        /// first read.
        /// </summary>
        private List<KeyValuePair<int?, string>> _materialSelectionListWithNull;

        /// <summary>
        /// Never null: every reset assigns a new empty list. The list is replaced rather than
        /// edited, and handlers must be detached from the old pillars before replacement.
        /// </summary>
        private List<Pillar> _selectedPillars = new List<Pillar>();

        /// <summary>
        /// Null when the current workspace is not a `PluginWorkspace`; `SelectionChanged` returns
        /// early in that case.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get { return _workspaceService.CurrentWorkspace as PluginWorkspace; }
        }

        /// <summary>
        /// Passed by ref to the profile helpers, which may replace the instance; the property
        /// setter raises no change, so callers raise `ProfileShortList` themselves.
        /// </summary>
        private ObservableCollection<string> _profileShortList = new ObservableCollection<string>();
        /// <summary>
        /// Cleared while `UpdatePillarsProfiles` writes to the pillars so
        /// `ProfileProperties_PropertyChanged` does not reload the profile list in the middle of
        /// the batch.
        /// </summary>
        private bool _updateProfilePropertyChanged = true;

        public PillarPropertiesViewModel()
        {
            _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            if (_eventAggregator != null)
            {
                _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            }

            OpenFilteredProfilesWindowCommand = new RelayCommand(OpenFilteredProfilesWindow, CanOpenFilteredProfilesWindow);
        }

        /// <summary>
        /// The published change carries `GlobalModelModified`, which this instance's own
        /// `WorkspaceChanged` turns into a full `RaisePropertyChange`. Setters that only publish
        /// therefore still refresh their bindings.
        /// </summary>
        public void PublishModelModified()
        {
            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, Workspace) { ChangeInfo = ChangeIncidents.GlobalModelModified });
        }

        /// <summary>
        /// Looks only at the first selected pillar. An empty selection yields false.
        /// </summary>
        public bool IsGlobalModel
        {
            get { return _selectedPillars?.FirstOrDefault()?.ParentPart.IsGlobalModel ?? false; }
        }
        /// <summary>
        /// The nullable comparison makes an empty selection yield false as well, so with nothing
        /// selected both this and `IsGlobalModel` are false.
        /// </summary>
        public bool IsNotGlobalModel
        {
            get { return _selectedPillars?.FirstOrDefault()?.ParentPart.IsGlobalModel == false; }
        }

        /// <summary>
        /// With several pillars the names are concatenated, each followed by a space, so pillars
        /// "P1" and "P2" read "P1 P2 ".
        /// </summary>
        public string Name
        {
            get
            {
                if (_selectedPillars.Count == 0)
                {
                    return string.Empty;
                }
                if (_selectedPillars.Count > 1)
                {
                    var sb = new StringBuilder();
                    foreach (var p in _selectedPillars)
                    {
                        sb.Append(p.Name + " ");
                    }
                    return sb.ToString();
                }
                return _selectedPillars.Count == 1 ? _selectedPillars[0].Name : string.Empty;
            }
            // Only a single selection can be renamed. A rename raises `Name` and publishes a model
            // modification.
            set
            {
                if (_selectedPillars.Count == 0)
                {
                    return;
                }
                if (_selectedPillars.Count > 1)
                {
                    // Multiple selection not possible to set name 
                    return;
                }
                if (_selectedPillars[0].Name == null && _selectedPillars[0].Name == value)
                {
                    return;
                }
                _selectedPillars[0].Name = value;
                RaisePropertyChanged("Name");
                PublishModelModified();
            }
        }

        /// <summary>
        /// Same merging rule as `Name` (for example "A B "), but read-only.
        /// </summary>
        public string ScriptableName
        {
            get
            {
                if (_selectedPillars.Count == 0)
                {
                    return string.Empty;
                }
                if (_selectedPillars.Count > 1)
                {
                    var sb = new StringBuilder();
                    foreach (var p in _selectedPillars)
                    {
                        sb.Append(p.ScriptableName + " ");
                    }
                    return sb.ToString();
                }
                return _selectedPillars.Count == 1 ? _selectedPillars[0].ScriptableName : string.Empty;
            }
        }

        /// <summary>
        /// A pillar without an external reference adds only a space to the merged text, and a
        /// single such pillar returns null rather than an empty string.
        /// </summary>
        public string ExternalReference
        {
            get
            {
                if (_selectedPillars.Count == 0)
                {
                    return string.Empty;
                }
                if (_selectedPillars.Count > 1)
                {
                    var sb = new StringBuilder();
                    foreach (var p in _selectedPillars)
                    {
                        sb.Append(p.ExternalReference?.Name + " ");
                    }
                    return sb.ToString();
                }
                return _selectedPillars.Count == 1 ? _selectedPillars[0].ExternalReference?.Name : string.Empty;
            }
        }

        /// <summary>
        /// Always false outside the global model or with no selection. Otherwise true only when
        /// every selected pillar has a non-empty reference name.
        /// </summary>
        public bool HasExternalReference
        {
            get
            {
                if (IsNotGlobalModel)
                {
                    return false;
                }
                if (_selectedPillars == null || _selectedPillars.Count == 0)
                {
                    return false;
                }
                return _selectedPillars.All(p => !string.IsNullOrEmpty(p.ExternalReference?.Name));
            }
        }

        /// <summary>
        /// Returns -1 when nothing is selected and also when several pillars are selected, so the
        /// panel shows no single type.
        /// </summary>
        public int Type
        {
            get
            {
                if (_selectedPillars.Count == 0)
                {
                    return -1;
                }
                if (_selectedPillars.Count > 1)
                {
                    return -1;
                }
                return _selectedPillars[0].PillarProperties.Properties.ProfileType;
            }
            // Writes only for a single selection and raises no `Type` change directly; the
            // published model modification refreshes it through `WorkspaceChanged`.
            set
            {
                if (_selectedPillars.Count == 0)
                {
                    return;
                }
                if (_selectedPillars.Count > 1)
                {
                    return;
                }
                _selectedPillars[0].PillarProperties.Properties.ProfileType = value;
                PublishModelModified();
            }
        }

        /// <summary>
        /// Several pillars give their start points joined with ", ". Each point already has three
        /// comma-separated parts, so two pillars produce six values in one string.
        /// </summary>
        public string End1
        {
            get
            {
                if (_selectedPillars.Count > 0)
                {
                    if (_selectedPillars.Count > 1)
                    {
                        return String.Join(", ", _selectedPillars.Select(s => GetPointString(s.Path.StartPoint)));
                    }
                    return GetPointString(_selectedPillars[0].Path.StartPoint);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Same layout as `End1`, built from each path's end point.
        /// </summary>
        public string End2
        {
            get
            {
                if (_selectedPillars.Count > 0)
                {
                    if (_selectedPillars.Count > 1)
                    {
                        return String.Join(", ", _selectedPillars.Select(s => GetPointString(s.Path.EndPoint)));
                    }
                    return GetPointString(_selectedPillars[0].Path.EndPoint);
                }
                return string.Empty;
            }
        }

        public string SelectedProfile
        {
            get { return _selectedProfile; }

            // There is no equality check: every assignment, including the same name again, records
            // the previous value and runs `ChangeProfile`.
            set
            {
                _previousProfile = _selectedProfile;
                _selectedProfile = value;
                ChangeProfile();
            }
        }

        /// <summary>
        /// Assigning a new collection raises no notification. `ChangeProfile` and `UpdateProfiles`
        /// raise `ProfileShortList` after the helpers may have replaced it.
        /// </summary>
        public ObservableCollection<string> ProfileShortList
        {
            get { return _profileShortList; }
            set { _profileShortList = value; }
        }

        #region Undo/Redo script helpers

        /// <summary>
        /// Builds the script text that labels the undo scope: each pillar appends its own profile
        /// statement to one builder. An empty list gives an empty string.
        /// </summary>
        private string UpdatePillarProfileCommandString(List<Pillar> pillars, string profile)
        {
            if (!pillars.Any())
            {
                return "";
            }

            var sb = new StringBuilder();
            foreach (var pillar in pillars)
            {
                pillar.AddProfilePropertyToScript(sb, profile);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same as `UpdatePillarProfileCommandString`, but each pillar appends a web-direction
        /// statement.
        /// </summary>
        private string UpdatePillarWebDirectionCommandString(List<Pillar> pillars, string direction)
        {
            if (!pillars.Any())
            {
                return "";
            }
            var sb = new StringBuilder();
            foreach (var pillar in pillars)
            {
                pillar.AddWebDirectionPropertyToScript(sb, direction);
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Does nothing when the name is empty or no pillar is selected. The helper checks the name
        /// against the first pillar's properties and may rewrite the short list and the name by
        /// ref. On success every selected pillar receives the resolved profile inside one undo
        /// scope. On failure the `SelectedProfile` setter restores the previous name, which runs
        /// this method again with that name.
        /// </summary>
        public async void ChangeProfile()
        {
            if (string.IsNullOrEmpty(_selectedProfile))
            {
                return;
            }

            if (!_selectedPillars.Any())
            {
                return;
            }

            using (new SuspendDataFlowServiceScope(false, false))
            {
                StiffenerProfile selProfile;
                if (Helpers.StiffenerProfileUtils.ChangeProfile(_selectedPillars[0].PillarProperties,
                    ref _profileShortList, ref _selectedProfile, out selProfile))
                {
                    // The undo scope is labelled with the script built from the name as the helper
                    // left it. `Complete` runs only after all pillars are updated.
                    using (var scope = Workspace.BeginUndoScope(UpdatePillarProfileCommandString(_selectedPillars, _selectedProfile)))
                    {
                        UpdatePillarsProfiles(selProfile, _selectedProfile);
                        scope.Complete();
                    }
                }
                else
                {
                    // Re-enters through the setter, so `_previousProfile` becomes the rejected
                    // name and the restore goes through the same checks.
                    SelectedProfile = _previousProfile;
                }

            }

            // Raised after the suspension scope is disposed, so bindings read the updated pillars
            // and list.
            RaisePropertyChanged("ProfileShortList");
            RaisePropertyChanged("SelectedProfile");
            if (_selectedPillars.Count > 0)
            {
                // Only the first pillar raises its structure-properties notification, even when
                // several were changed.
                _selectedPillars[0].NotifyStructurePropertiesChanged();
            }
            // Publishing depends on the resulting profile name; when the restore leaves it null,
            // no model modification is sent.
            if (SelectedProfile != null)
            {
                PublishModelModified();
            }
        }

        /// <summary>
        /// Parses the text into x, y and z first. Unparseable text or an empty selection returns
        /// before any change, undo scope or notification. Otherwise every selected pillar's web
        /// orientation is updated under one undo scope. Publishing depends on `SelectedProfile`
        /// being non-null, as in `ChangeProfile`.
        /// </summary>
        public async void ChangeWebDirection(string value)
        {
            if (!_selectedPillars.Any())
            {
                return;
            }
            double x = 0, y = 0, z = 0;
            if (!WebDirectionUtilities.GetPillarWebDirectionFromString(value, out x, out y, out z))
            {
                return;
            }
            using (new SuspendDataFlowServiceScope(false, false))
            {
                using (var scope = Workspace.BeginUndoScope(UpdatePillarWebDirectionCommandString(_selectedPillars, value)))
                {
                    UpdatePillarsWebDirection(x, y, z);
                    scope.Complete();
                }
            }
            RaisePropertyChanged("WebDirection");
            if (_selectedPillars.Count > 0)
            {
                _selectedPillars[0].NotifyStructurePropertiesChanged();
            }
            if (SelectedProfile != null)
            {
                PublishModelModified();
            }
        }

        /// <summary>
        /// Each pillar's properties get the same profile object and name. The flag suppresses the
        /// profile-properties handler for the duration of the loop.
        /// </summary>
        private void UpdatePillarsProfiles(StiffenerProfile xSelProfile, string xProfileName)
        {
            _updateProfilePropertyChanged = false;
            foreach (var pillar in _selectedPillars)
            {
                StiffenerProfileUtilities.UpdateStiffenerProfile(pillar.PillarProperties, xSelProfile, xProfileName);
            }
            _updateProfilePropertyChanged = true;
        }

        private void UpdatePillarsWebDirection(double xValue, double yValue, double zValue)
        {
            foreach (var pillar in _selectedPillars)
            {
                WebDirectionUtilities.UpdatePillarWebOrientation(pillar, xValue, yValue, zValue);
            }
        }

        public List<KeyValuePair<int, string>> MaterialSelectionList
        {
            get { return Materials.MaterialSelectionList; }
        }

        /// <summary>
        /// Built on the first read and reused afterwards. Entry 0 has a null key and empty text for
        /// "no material", followed by a copy of each material pair in source order.
        /// </summary>
        public List<KeyValuePair<int?, string>> MaterialSelectionListWithNull
        {
            get
            {
                if (_materialSelectionListWithNull == null)
                {
                    _materialSelectionListWithNull = new List<KeyValuePair<int?, string>>();
                    _materialSelectionListWithNull.Add(new KeyValuePair<int?, string>(null, string.Empty));
                    foreach (var kv in Materials.MaterialSelectionList)
                    {
                        _materialSelectionListWithNull.Add(new KeyValuePair<int?, string>(kv.Key, kv.Value));
                    }
                }
                return _materialSelectionListWithNull;
            }
        }

        /// <summary>
        /// Returns 0 when nothing is selected or when the pillars disagree. For example, ids 3 and
        /// 3 show 3, while ids 3 and 5 show 0 (empty).
        /// </summary>
        public int MaterialId
        {
            get
            {
                if (_selectedPillars.Count < 1)
                {
                    return 0;
                }
                return _selectedPillars.All(s => s.MaterialId == _selectedPillars[0].MaterialId)
                        ? _selectedPillars[0].MaterialId : 0; // show empty if not all have the same id
            }
            set
            {
                // Compares against the merged getter, so setting 0 while the materials differ is a
                // no-op.
                if (value == MaterialId)
                {
                    return;
                }
                try
                {
                    // All pillars get the new id inside one undo transaction, so a single undo
                    // step reverts the whole selection.
                    using (new SuspendDataFlowServiceScope(true, false))
                    {
                        _undoRedoService.BeginUndoTransaction(string.Empty);
                        foreach (var p in _selectedPillars)
                        {
                            p.MaterialId = value;
                        }
                        _undoRedoService.EndUndoTransaction();
                        RaisePropertyChanged("MaterialId");
                    }
                    if (_selectedPillars.Count > 0)
                    {
                        _selectedPillars[0].NotifyStructurePropertiesChanged();
                    }
                    PublishModelModified();
                }
                catch (Exception)
                {
                    // The exception is not rethrown; the transaction is cancelled and no
                    // notification or publish happens.
                    _undoRedoService.CancelUndoTransaction();
                }
            }
        }

        /// <summary>
        /// The squared distance of each orientation to the first pillar's orientation is compared
        /// with `Tolerance.SnapSquared`. The field is visible only when every pillar is within it,
        /// and collapsed for an empty selection.
        /// </summary>
        public Visibility WebDirectionVisible
        {
            get
            {
                if (_selectedPillars.Count == 0)
                {
                    return Visibility.Collapsed;
                }
                return _selectedPillars.All(s => s.WebOrientation.DistanceToSquared(_selectedPillars[0].WebOrientation) < Tolerance.SnapSquared)
                        ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Uses the same tolerance test as `WebDirectionVisible` and formats the first pillar's
        /// orientation with `GetVectorString`. Mixed orientations read as an empty string.
        /// </summary>
        public string WebDirection
        {
            get
            {
                if ((_selectedPillars.Count >= 1) && (_selectedPillars.All(s => s.WebOrientation.DistanceToSquared(_selectedPillars[0].WebOrientation) < Tolerance.SnapSquared)))
                {
                    return GetVectorString(_selectedPillars[0].WebOrientation.Point.Point3D);
                }
                return string.Empty;
            }
            set
            {
                // Compares text with text, so re-entering the displayed value, or an empty string
                // while orientations differ, does not call `ChangeWebDirection`.
                if (value == WebDirection)
                {
                    return;
                }
                ChangeWebDirection(value);
            }
        }

        public ICommand OpenFilteredProfilesWindowCommand { get; }

        /// <summary>
        /// Only checks that the workspace service resolved; the remaining preconditions are checked
        /// when the dialog is opened.
        /// </summary>
        private bool CanOpenFilteredProfilesWindow(object parameter)
        {
            return _workspaceService != null;
        }

        /// <summary>
        /// Returns quietly unless the workspace is a `PluginWorkspace` with children, a ship-data
        /// child with end connections, and a main window. With an override entry as parameter, the
        /// chosen name goes into that entry's user expression. Otherwise it is assigned to
        /// `SelectedProfile`, which runs `ChangeProfile`.
        /// </summary>
        public void OpenFilteredProfilesWindow(object parameter)
        {
            if (_workspaceService?.CurrentWorkspace is not PluginWorkspace plugin || plugin.Children == null)
                return;

            if (plugin.Children.OfType<ShipData.Plugin.Model.ShipData>()
                    .FirstOrDefault() is not ShipData.Plugin.Model.ShipData shipData || shipData.EndConnections == null || Application.Current?.MainWindow == null)
            {
                return;
            }

            var checkedOut = true;

            // With shared ship data and libraries, ship data not checked out to the current user
            // hides the dialog's "more" button.
            if ((_workspaceService.CurrentWorkspace is PluginWorkspace workspace) &&
                workspace.UseSharedShipDataAndLibraries &&
                !workspace.IsCheckedOutToCurrentUser(shipData, out _))
            {
                checkedOut = false;
            }

            // Places the 300×300 dialog left of the mouse pointer in screen coordinates, then
            // moves it back inside the screen bounds if needed.
            var mousePosition = Mouse.GetPosition(Application.Current.MainWindow);
            var screenPoint = Application.Current.MainWindow.PointToScreen(mousePosition);
            screenPoint.X -= 300;
            new WpfScreens().MovePositionInside(ref screenPoint, new System.Windows.Size(300, 300), true);

            var loadProfile = new FileredProfileListDialog
            {
                Owner = Application.Current.MainWindow,
                Background = Application.Current.MainWindow.Background,
                WindowStartupLocation = System.Windows.WindowStartupLocation.Manual,
                Top = screenPoint.Y,
                Left = screenPoint.X,
                List = ProfileShortList,
                SelectedItem = SelectedProfile
            };

            // Holding Ctrl when the dialog opens overrides the manual placement and centres it on
            // the main window.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                loadProfile.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }

            if (!checkedOut)
            {
                loadProfile.btnMore.Visibility = Visibility.Collapsed;
            }

            if (loadProfile.ShowDialog() == true)
            {
                if (parameter is RuleAndOverrideValueEntry<StiffenerConnectionConcept.Overrideables> entry)
                {
                    var selectedProfile = loadProfile.SelectedItem;

                    // This item opens the stiffener library preselected with the profile parsed
                    // from the entry's current expression. The name created from the library's
                    // selection then replaces the item text.
                    if (selectedProfile == "Get more profiles...")
                    {
                        var stiffenerLibrary = new StiffenerLibrary
                        {
                            SelectedStiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(entry.UserValueExpression)
                        };

                        stiffenerLibrary.SelectNewStiffenerFromLibrary();
                        selectedProfile = StiffenerProfileUtilities.CreateProfileName(stiffenerLibrary.SelectedStiffenerProfile);
                    }
                    entry.UserValueExpression = selectedProfile;
                }
                else
                {
                    SelectedProfile = loadProfile.SelectedItem;
                }
            }
        }

        /// <summary>
        /// Removals are always checked first, so a deleted selected pillar is dropped whatever the
        /// action. Selection changes are left to the `SelectionChanged` handler.
        /// </summary>
        public void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            ModelChanged(workspaceChanged.ItemsRemoved);

            if (workspaceChanged.Action != WorkspaceChangeAction.SelectionChanged)
            {
                // A new workspace resets selection, profile name and short list without raising
                // notifications here.
                if (workspaceChanged.Action == WorkspaceChangeAction.New)
                {
                    ClearSelection();
                    _selectedProfile = string.Empty;
                    ProfileShortList.Clear();
                }
                else if (workspaceChanged.ChangeInfo == ChangeIncidents.GlobalModelModified || workspaceChanged.ChangeInfo == ChangeIncidents.Styling)
                {
                    RaisePropertyChange();
                }
            }
        }

        /// <summary>
        /// Does nothing when nothing is selected or `itemsRemoved` is null. Selected pillars whose
        /// `ParentPart` is null count as removed too. If any removed pillar is in the selection,
        /// the pillar handlers are detached, the selection is emptied and all properties are
        /// raised.
        /// </summary>
        private void ModelChanged(IEnumerable<object> itemsRemoved)
        {
            if (_selectedPillars.Any())
            {
                var removedItems = itemsRemoved != null ? itemsRemoved.Concat(_selectedPillars.Where(s => s.ParentPart == null)) : null;
                if (removedItems != null && removedItems.OfType<Pillar>().Any(pillar => _selectedPillars.Contains(pillar)))
                {
                    foreach (var pillar in _selectedPillars)
                    {
                        pillar.PropertyChanged -= pillar_PropertyChanged;
                    }
                    _selectedPillars = new List<Pillar>();
                    RaisePropertyChange();
                }
            }
        }

        /// <summary>
        /// Reads the current selection from the workspace's selection context rather than the
        /// message. No pillars, or pillars with different profile types, clear the panel. The same
        /// set of pillars returns without any notification. Otherwise handlers are moved to the new
        /// list and the profile list is reloaded before all properties are raised.
        /// </summary>
        public void SelectionChanged(SelectionChanged selMessage)
        {
            if (Workspace == null)
            {
                return;
            }

            var selectedObjects = Workspace.SelectionContext.SelectedObjects;

            var selectedPillars = selectedObjects.OfType<Pillar>().ToList();

            if (!selectedPillars.Any())
            {
                ClearSelection();// No Pillars
            }
            else if (AreCollectionsEqual(_selectedPillars, selectedPillars))
            {
                return;// Same selection
            }
            else if (selectedPillars.Any(s => s.PillarProperties.Properties.ProfileType !=
                                             selectedPillars[0].PillarProperties.Properties.ProfileType))
            {
                ClearSelection();
            }
            else
            {
                // Must run before the assignment, because it detaches from the pillars still held
                // in `_selectedPillars`.
                ClearPropertyChangedEvents();
                _selectedPillars = selectedPillars;
                AddPropertyChangedEvents();

                UpdateProfiles();
            }

            RaisePropertyChange();
        }

        /// <summary>
        /// Ignores order: equal counts plus a reference match in `list2` for each element of
        /// `list1`, so [A, B] equals [B, A]. Duplicates are not counted separately.
        /// </summary>
        private bool AreCollectionsEqual(List<Pillar> list1, List<Pillar> list2)
        {
            if ((list1 == null) || (list2 == null))
            {
                return false;
            }
            if (list1.Count != list2.Count)
            {
                return false;
            }
            return list1.Select(element => list2.FirstOrDefault(s => ReferenceEquals(s, element))).
                All(found => found != null);
        }

        /// <summary>
        /// X goes through the frame-number label helper, while Y and Z use three decimals with the
        /// invariant culture. For example, Y = 12.5 gives "12.500".
        /// </summary>
        private string GetPointString(Point3D point)
        {
            var x = Primitive3D.GetFrameNoLabeltext(point.X);
            var y = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", point.Y);
            var z = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", point.Z);
            return x + ", " + y + ", " + z;
        }

        /// <summary>
        /// All three components use three decimals with the invariant culture, so (0, 1, 0) gives
        /// "0.000, 1.000, 0.000". `WebDirection` compares its setter input with this text.
        /// </summary>
        private string GetVectorString(Point3D point)
        {
            var x = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", point.X);
            var y = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", point.Y);
            var z = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000}", point.Z);
            return x + ", " + y + ", " + z;
        }

        /// <summary>
        /// Raises no notifications itself; callers such as `SelectionChanged` raise afterwards.
        /// </summary>
        private void ClearSelection()
        {
            ClearPropertyChangedEvents();
            //Empty collection
            _selectedPillars = new List<Pillar>();
        }

        /// <summary>
        /// The profile-properties handler is detached from the first pillar only, matching
        /// `AddPropertyChangedEvents`; every pillar loses its property handler.
        /// </summary>
        private void ClearPropertyChangedEvents()
        {
            if (_selectedPillars.Count > 0)
            {
                if (_selectedPillars[0].PillarProperties.Properties != null)
                {
                    _selectedPillars[0].PillarProperties.Properties.PropertyChanged -=
                        ProfileProperties_PropertyChanged;
                }
                foreach (var pillar in _selectedPillars)
                {
                    pillar.PropertyChanged -= pillar_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Subscribes to the first pillar's profile properties only, because the selection is
        /// limited to pillars sharing that profile type.
        /// </summary>
        private void AddPropertyChangedEvents()
        {
            if (_selectedPillars.Count <= 0)
            {
                return;
            }
            if (_selectedPillars[0].PillarProperties.Properties != null)
            {
                _selectedPillars[0].PillarProperties.Properties.PropertyChanged += ProfileProperties_PropertyChanged;
            }
            foreach (var pillar in _selectedPillars)
            {
                pillar.PropertyChanged += pillar_PropertyChanged;
            }
        }

        /// <summary>
        /// One pillar, or several with the same profile name, loads that profile's short list and
        /// takes its name. Several with different names blank the selected profile and keep the old
        /// list. An empty selection loads the list without properties. The field is set directly so
        /// `ChangeProfile` is not triggered.
        /// </summary>
        private void UpdateProfiles()
        {
            if (_selectedPillars.Count == 1)
            {
                Helpers.StiffenerProfileUtils.LoadProfiles(_selectedPillars[0].PillarProperties, null, ref _profileShortList);
                _selectedProfile = _selectedPillars[0].PillarProperties.Properties.ProfileName;
            }

            if (_selectedPillars.Count > 1)
            {
                if (_selectedPillars.All(s => s.PillarProperties.Properties.ProfileName ==
                        _selectedPillars[0].PillarProperties.Properties.ProfileName))
                {
                    Helpers.StiffenerProfileUtils.LoadProfiles(_selectedPillars[0].PillarProperties, null, ref _profileShortList);
                    _selectedProfile = _selectedPillars[0].PillarProperties.Properties.ProfileName;
                }
                else
                {
                    _selectedProfile = string.Empty;
                }
            }

            if (_selectedPillars.Count == 0)
            {
                Helpers.StiffenerProfileUtils.LoadProfiles(null, null, ref _profileShortList);
                _selectedProfile = string.Empty;
            }

            RaisePropertyChanged("ProfileShortList");
            RaisePropertyChanged("SelectedProfile");
        }

        /// <summary>
        /// Skipped while `UpdatePillarsProfiles` runs, so the list is reloaded once afterwards
        /// through `ChangeProfile` rather than once per pillar.
        /// </summary>
        private void ProfileProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_updateProfilePropertyChanged)
            {
                UpdateProfiles();
            }
        }

        /// <summary>
        /// Raises only the properties a pillar edit can change; end points, visibility and
        /// global-model flags wait for `RaisePropertyChange`.
        /// </summary>
        private void pillar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("Name");
            RaisePropertyChanged("ScriptableName");
            RaisePropertyChanged("ExternalReference");
            RaisePropertyChanged("Type");
            RaisePropertyChanged("MaterialId");
            RaisePropertyChanged("WebDirection");
        }

        /// <summary>
        /// Raises every bound property of the panel; called after any selection replacement and on
        /// model-modified or styling workspace changes.
        /// </summary>
        public void RaisePropertyChange()
        {
            RaisePropertyChanged("ScriptableName");
            RaisePropertyChanged("ExternalReference");
            RaisePropertyChanged("IsGlobalModel");
            RaisePropertyChanged("IsNotGlobalModel");
            RaisePropertyChanged("HasExternalReference");
            RaisePropertyChanged("WebDirectionVisible");

            RaisePropertyChanged("Name");
            RaisePropertyChanged("Type");
            RaisePropertyChanged("WebDirection");
            RaisePropertyChanged("MaterialSelectionListWithNull");
            RaisePropertyChanged("MaterialId");
            RaisePropertyChanged("ProfileShortList");
            RaisePropertyChanged("SelectedProfile");
            RaisePropertyChanged("End1");
            RaisePropertyChanged("End2");
        }
    }
}
