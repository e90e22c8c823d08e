/*
 * Keeps a panel of selection and visibility toggles in step with the workspace filter context,
 * with one bool property for each flag of each model element kind. Each setter stores its backing
 * field and changes the matching ViewFilterEntry from _workspace.FilterContext. Setters for
 * visibility and labels also pass the entry to Update, which publishes a VisibilityFilterChanged
 * message on the event aggregator. Some toggles exclude each other, so setting one to true clears
 * its partner, usually through the partner's own setter. SetPropertiesFromFilters works the other
 * way: it copies the entries back into the fields and raises change notifications. A
 * SelectionChanged subscription rebuilds the list of view modes when the selected item supports a
 * different set, and the Load overloads reset modes, default filters and the selection-mode radio
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using System;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	/// <summary>
	/// Registers itself with the filters service in the constructor so other code can reach it
	/// through ISelectionAndVisibilityFilters; Dispose only drops the SelectionChanged
	/// subscription.
	/// </summary>
	public class SelectionAndViewViewModel : Observable, IDisposable, ISelectionAndVisibilityFilters
    {
        /// <summary>
        /// Starts at 2, the index that SelectedIndex maps to automatic selection mode.
        /// </summary>
        private int _selectedIndex = 2;
        /// <summary>
        /// Maps a radio index to a selection mode: 0 is touching, 1 is enclosed and 2 is automatic.
        /// The matching Active setter acts only when that mode is not already active, so setting
        /// the current index again changes nothing in the workspace. Any other value is stored and
        /// announced without changing a mode.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                switch (_selectedIndex)
                {
                    case 0:
                        SelectTouchingActive = true;
                        break;
                    case 1:
                        SelectEnclosedActive = true;
                        break;
                    case 2:
                        SelectAutomaticActive = true;
                        break;
                }
                RaisePropertyChanged(nameof(SelectedIndex));
            }
        }

        /// <summary>
        /// May be null; the constructor then returns before subscribing and before registering with
        /// the filters service, and Update and Dispose dereference it.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Replaced by UpdateWorkspace. Most filter setters dereference it without a null check, so
        /// it has to be set before the view writes any toggle.
        /// </summary>
        private PluginWorkspace _workspace;
        private readonly EditorViewViewModel _editorViewModel;
        /// <summary>
        /// Holds the token from Subscribe so that Dispose can unsubscribe the same handler.
        /// </summary>
        private SubscriptionToken _selectionChangedToken;
        /// <summary>
        /// Cleared by SelectionChanged while it rebuilds the combo box. Changing SelectedPanelEnum
        /// during the rebuild then does not make ComboBoxSelectionChanged apply selectable modes
        /// and notify the editor; SelectionChanged does that once itself.
        /// </summary>
        private bool _actOnRefreshComboBox = true;

        /// <summary>
        /// Returns null when there is no workspace; callers such as ComboBoxSelectionChanged and
        /// IsModeDifferentFromWorkspaceDefault check for that.
        /// </summary>
        private IWorkspaceItem GetCurrentItem()
        {
            return _workspace?.GetCurrentItem2d();
        }

        #region filterProperties

        #region default

        /// <summary>
        /// These fields only mirror the filter entries. SetPropertiesFromFilters overwrites all of
        /// them whenever filters are reloaded, so a value written only here does not survive a
        /// reload.
        /// </summary>
        private bool _geometrySelectable;
        private bool _geometryVisible;

        private bool _nodesSelectable;
        private bool _nodesVisible;
        private bool _nodesLabelVisible;

        private bool _platesSelectable;
        private bool _platesVisible;
        private bool _platesLabelVisible;

        private bool _longStiffSelectable;
        private bool _longStiffVisible;
        private bool _longStiffLabelVisible;
        private bool _longStiffLabelNamesVisible;

        private bool _trvStiffSelectable;
        private bool _trvStiffVisible;
        private bool _trvStiffLabelVisible;
        private bool _trvStiffLabelNamesVisible;

        private bool _girdersSelectable;
        private bool _girdersVisible;

        private bool _openingsSelectable;
        private bool _openingsVisible;

        private bool _compartmentsSelectable;
        private bool _compartmentsVisible;

        private bool _loadsSelectable;
        private bool _loadsVisible;

        private bool _resultsSelectable;
        private bool _resultsVisible;

        private bool _eppSelectable;
        private bool _eppVisible;
        private bool _eppLabelVisible;


        /// <summary>
        /// Only a change to true does anything; writing false is ignored, so the view cannot turn a
        /// mode off directly, only pick another one. After the workspace mode is set,
        /// LoadSelectionModes reads all three statuses back, so whatever the context turned off is
        /// shown as well.
        /// </summary>
        public bool SelectTouchingActive 
        {
            get => _selectTouchingActive;
            set
            {
                if (value && !_selectTouchingActive)
                {
                    _workspace.SelectionModeContext.SetSelectionMode(SelectionModeEnum.SelectTouching, true);
                    LoadSelectionModes();
                }
            }
        }
        private bool _selectTouchingActive;

        public bool SelectEnclosedActive
        {
            get => _selectEnclosedActive;
            set
            {
                if (value && !_selectEnclosedActive)
                {
                    _workspace.SelectionModeContext.SetSelectionMode(SelectionModeEnum.SelectEnclosed, true);
                    LoadSelectionModes();
                }
            }
        }
        private bool _selectEnclosedActive;

        public bool SelectAutomaticActive
        {
            get => _selectAutomaticActive;
            set
            {
                if (value && !_selectAutomaticActive)
                {
                    _workspace.SelectionModeContext.SetSelectionMode(SelectionModeEnum.SelectAutomatic, true);
                    LoadSelectionModes();
                }
            }
        }
        private bool _selectAutomaticActive;

        /// <summary>
        /// Reads the three mode statuses into the fields, not through the setters, so no mode is
        /// set again; it then notifies all three bindings.
        /// </summary>
        private void LoadSelectionModes()
        {
            if (_workspace?.SelectionModeContext != null)
            {
                this._selectTouchingActive = _workspace.SelectionModeContext.GetSelectionModeStatus(SelectionModeEnum.SelectTouching);
                this._selectEnclosedActive = _workspace.SelectionModeContext.GetSelectionModeStatus(SelectionModeEnum.SelectEnclosed);
                this._selectAutomaticActive = _workspace.SelectionModeContext.GetSelectionModeStatus(SelectionModeEnum.SelectAutomatic);
                RaisePropertyChangeSelectionMode();
            }
        }

        /// <summary>
        /// The three selection-mode properties are refreshed together because selecting one mode
        /// can change the status of the others.
        /// </summary>
        private void RaisePropertyChangeSelectionMode()
        {
            RaisePropertyChanged(nameof(SelectTouchingActive));
            RaisePropertyChanged(nameof(SelectEnclosedActive));
            RaisePropertyChanged(nameof(SelectAutomaticActive));
        }

        /// <summary>
        /// Selectable setters change only the entry's Selectable flag. They neither publish a
        /// message through Update nor raise a notification, so the view's own binding is the only
        /// thing that shows the change.
        /// </summary>
        public bool GeometrySelectable
        {
            get => _geometrySelectable;
            set
            {
                _geometrySelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Segment).Selectable = value;
            }
        }
        /// <summary>
        /// Visible setters change the entry and then publish it, so listeners redraw with the new
        /// visibility.
        /// </summary>
        public bool GeometryVisible
        {
            get => _geometryVisible;
            set
            {
                _geometryVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Segment);
                entry.Visible = value;
                Update(entry);
            }
        }

        public bool NodesSelectable
        {
            get => _nodesSelectable;
            set
            {
                _nodesSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Node).Selectable = value;
            }
        }
        public bool NodesVisible
        {
            get => _nodesVisible;
            set
            {
                _nodesVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Node);
                entry.Visible = value;
                Update(entry);
                RaisePropertyChanged(nameof(NodesVisible));
                
            }
        }
        /// <summary>
        /// The label flag is turned into a LabelVisisbilityMode by the helper;
        /// SetPropertiesFromFilters uses the helper's IsVisible to turn it back.
        /// </summary>
        public bool NodesLabelVisible
        {
            get => _nodesLabelVisible;
            set
            {
                _nodesLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Node);
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
            }
        }

        public bool PlatesSelectable
        {
            get => _platesSelectable;
            set
            {
                _platesSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Plate).Selectable = value;
            }
        }

        /// <summary>
        /// Plates and Epp exclude each other. Setting this to true calls the EppVisible setter with
        /// false, which publishes the Epp entry too. Because that call passes false, EppVisible
        /// does not call back into PlatesVisible, so there is no loop.
        /// </summary>
        public bool PlatesVisible
        {
            get => _platesVisible;
            set
            {
                _platesVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Plate);
                entry.Visible = value;
                Update(entry);
                if (value)
                {
                    EppVisible = false;                    
                }
                RaisePropertyChanged(nameof(PlatesVisible));
            }
        }
        /// <summary>
        /// Same label pattern as nodes: only shown or hidden, with no name mode.
        /// </summary>
        public bool PlatesLabelVisible
        {
            get => _platesLabelVisible;
            set
            {
                _platesLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Plate);
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
            }
        }

        public bool LongStiffSelectable
        {
            get => _longStiffSelectable;
            set
            {
                _longStiffSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Stiffener).Selectable = value;
            }
        }
        /// <summary>
        /// Publishes the Stiffener entry; its label state is handled by the two label properties
        /// below.
        /// </summary>
        public bool LongStiffVisible
        {
            get => _longStiffVisible;
            set
            {
                _longStiffVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Stiffener);
                entry.Visible = value;
                Update(entry);
            }
        }
        /// <summary>
        /// This and LongStiffLabelNamesVisible share the Stiffener entry's single
        /// LabelVisisbilityMode: Default for this flag, Name for the other, and Invisible when
        /// either is turned off. Turning one off writes Invisible whatever the other field holds.
        /// </summary>
        public bool LongStiffLabelVisible
        {
            get => _longStiffLabelVisible;
            set
            {
                _longStiffLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Stiffener);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Default : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _longStiffLabelNamesVisible = false;
                    RaisePropertyChanged(nameof(LongStiffLabelNamesVisible));
                }
                Update(entry);
            }
        }

        /// <summary>
        /// Mirror of LongStiffLabelVisible. For example, turning names on writes Name to the entry,
        /// sets _longStiffLabelVisible to false and notifies it, then publishes the entry once.
        /// </summary>
        public bool LongStiffLabelNamesVisible
        {
            get => _longStiffLabelNamesVisible;
            set
            {
                _longStiffLabelNamesVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Stiffener);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Name : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _longStiffLabelVisible = false;
                    RaisePropertyChanged(nameof(LongStiffLabelVisible));
                }
                Update(entry);
            }
        }

        /// <summary>
        /// Sets the TrvStiffener entry's Selectable flag without publishing.
        /// </summary>
        public bool TrvStiffSelectable
        {
            get => _trvStiffSelectable;
            set
            {
                _trvStiffSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffener).Selectable = value;
            }
        }
        /// <summary>
        /// Excludes TrvStiffenerSpanResultsVisible. Setting this to true calls that setter with
        /// false, which publishes its own entry and does not call back here.
        /// </summary>
        public bool TrvStiffVisible
        {
            get => _trvStiffVisible;
            set
            {
                _trvStiffVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffener);
                entry.Visible = value;
                Update(entry);
                if (value)
                {
                    TrvStiffenerSpanResultsVisible = false;
                }
                RaisePropertyChanged(nameof(TrvStiffVisible));
            }
        }
        /// <summary>
        /// Shares the TrvStiffener label mode with TrvStiffLabelNamesVisible in the same way as the
        /// longitudinal pair. Turning it on also turns off the span-result labels through their
        /// setter. That setter, given false, does not call back into this property.
        /// </summary>
        public bool TrvStiffLabelVisible
        {
            get => _trvStiffLabelVisible;
            set
            {
                _trvStiffLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffener);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Default : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _trvStiffLabelNamesVisible = false;
                    RaisePropertyChanged(nameof(TrvStiffLabelNamesVisible));
                    // Runs before Update(entry), so the span-results entry is published before
                    // this property's own entry.
                    TrvStiffenerSpanResultsLabelVisible = false;
                }
               Update(entry);
            }
        }

        /// <summary>
        /// Writes Name to the TrvStiffener label mode; turning it on clears the Default flag
        /// directly so the shared mode is not reset to Invisible.
        /// </summary>
        public bool TrvStiffLabelNamesVisible
        {
            get => _trvStiffLabelNamesVisible;
            set
            {
                _trvStiffLabelNamesVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffener);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Name : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _trvStiffLabelVisible = false;
                    RaisePropertyChanged(nameof(TrvStiffLabelVisible));

                }
                Update(entry);
            }
        }

        #endregion

        #region Trv span

        private bool _trvBulkPlateSelectable;
        private bool _trvBulkPlateLabelVisible;
        private bool _trvBulkPlateLabelNameVisible;
        private bool _trvBulkPlateVisible;

        private bool _trvBulkPlateStiffenerSelectable;
        private bool _trvBulkPlateStiffenerLabelVisible;
        private bool _trvBulkPlateStiffenerLabelNamesVisible;
        private bool _trvBulkPlateStiffenerVisible;

        private bool _connectionsSelectable;
        private bool _connectionsVisible;

        private bool _trvBulkEppSelectable;
        private bool _trvBulkEppLabelVisible;
        private bool _trvBulkEppVisible;

        private bool _trvBulkSpanResultsLabelVisible;
        private bool _trvBulkSpanResultsVisible;
        private bool _trvStiffenerSpanResultsLabelVisible;
        private bool _trvStiffenerSpanResultsVisible;
        
        private bool _trvBulkSurfaceSelectable;
        private bool _trvBulkSurfaceVisible;
        private bool _trvBulkSurfaceLabelVisible;


        /// <summary>
        /// Sets the TrvBulkPlate entry's Selectable flag without publishing.
        /// </summary>
        public bool TrvBulkPlateSelectable
        {
            get => _trvBulkPlateSelectable;
            set
            {
                _trvBulkPlateSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlate).Selectable = value;
            }
        }
        /// <summary>
        /// Default/Name pair on the TrvBulkPlate entry; the partner field is cleared directly so
        /// the shared label mode keeps the value just written.
        /// </summary>
        public bool TrvBulkPlateLabelVisible
        {
            get => _trvBulkPlateLabelVisible;
            set
            {
                _trvBulkPlateLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlate);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Default : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _trvBulkPlateLabelNameVisible = false;
                    RaisePropertyChanged(nameof(TrvBulkPlateLabelNameVisible));
                }
                Update(entry);
            }
        }
        /// <summary>
        /// Writes Name to the TrvBulkPlate label mode; turning it on clears the Default flag
        /// directly and notifies it.
        /// </summary>
        public bool TrvBulkPlateLabelNameVisible
        {
            get => _trvBulkPlateLabelNameVisible;
            set
            {
                _trvBulkPlateLabelNameVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlate);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Name : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _trvBulkPlateLabelVisible = false;
                    RaisePropertyChanged(nameof(TrvBulkPlateLabelVisible));

                }
                Update(entry);
            }
        }
        /// <summary>
        /// Excludes TrvBulkEppVisible: setting this to true calls that setter with false, which
        /// publishes the TrvBulkEpp entry as well.
        /// </summary>
        public bool TrvBulkPlateVisible
        {
            get => _trvBulkPlateVisible;
            set
            {
                _trvBulkPlateVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlate);
                entry.Visible = value;
                Update(entry);
                if (value)
                {
                    TrvBulkEppVisible = false;
                }
                RaisePropertyChanged(nameof(TrvBulkPlateVisible));
            }
        }

        /// <summary>
        /// Sets the TrvBulkPlateStiffener entry's Selectable flag without publishing.
        /// </summary>
        public bool TrvBulkPlateStiffenerSelectable
        {
            get => _trvBulkPlateStiffenerSelectable;
            set
            {
                _trvBulkPlateStiffenerSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateStiffener).Selectable = value;
            }
        }

        /// <summary>
        /// Default/Name label pair for TrvBulkPlateStiffener, kept the same way as the other pairs.
        /// </summary>
        public bool TrvBulkPlateStiffenerLabelVisible
        {
            get => _trvBulkPlateStiffenerLabelVisible;
            set
            {
                _trvBulkPlateStiffenerLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateStiffener);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Default : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _trvBulkPlateStiffenerLabelNamesVisible = false;
                    RaisePropertyChanged(nameof(TrvBulkPlateStiffenerLabelNamesVisible));
                }
                Update(entry);
            }
        }
        /// <summary>
        /// Writes Name to the TrvBulkPlateStiffener label mode; turning it on clears the Default
        /// flag directly and notifies it.
        /// </summary>
        public bool TrvBulkPlateStiffenerLabelNamesVisible
        {
            get => _trvBulkPlateStiffenerLabelNamesVisible;
            set
            {
                _trvBulkPlateStiffenerLabelNamesVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateStiffener);
                entry.LabelVisisbilityMode = value ? LabelVisisbilityMode.Name : LabelVisisbilityMode.Invisible;
                if (value)
                {
                    _trvBulkPlateStiffenerLabelVisible = false;
                    RaisePropertyChanged(nameof(TrvBulkPlateStiffenerLabelVisible));
                }
                Update(entry);
            }
        }
        /// <summary>
        /// Excludes TrvBulkSpanResultsVisible. Unlike the other visible setters, the partner is
        /// cleared before this entry is published, so the span-results message goes out first.
        /// </summary>
        public bool TrvBulkPlateStiffenerVisible
        {
            get => _trvBulkPlateStiffenerVisible;
            set
            {
                _trvBulkPlateStiffenerVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateStiffener);
                entry.Visible = value;
                 if (value)
                {
                    TrvBulkSpanResultsVisible = false;
                }
                Update(entry);
                RaisePropertyChanged(nameof(TrvBulkPlateStiffenerVisible));
            }
        }

        /// <summary>
        /// Sets the Connections entry's Selectable flag. A Ctrl click adds a shortcut on top of
        /// that.
        /// </summary>
        public bool ConnectionsSelectable
        {
            get => _connectionsSelectable;
            set
            {
                _connectionsSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Connections).Selectable = value;
                // quick access if ctrl is pressed
                if (value && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (!this.ConnectionsVisible)
                    {
                        this.ConnectionsVisible = true;
                    }
                    if (this.LongStiffSelectable)
                    {
                        this.LongStiffSelectable = false;
                    }
                    if (this.TrvStiffSelectable)
                    {
                        this.TrvStiffSelectable = false;
                    }
                    if (this.LongStiffSelectable)
                    {
                        this.LongStiffSelectable = false;
                    }
                    if (this.TrvBulkPlateStiffenerSelectable)
                    {
                        this.TrvBulkPlateStiffenerSelectable = false;
                    }
                    if (this.TrvBulkPlateSelectable)
                    {
                        this.TrvBulkPlateSelectable = false;
                    }
                    // Selectable setters raise no notifications, so every binding is refreshed
                    // here to show the flags switched off above.
                    this.RaisePropertyChange();
                }
            }
        }
        /// <summary>
        /// Publishes the Connections entry and notifies the view, which the Ctrl shortcut above
        /// relies on to show the change.
        /// </summary>
        public bool ConnectionsVisible
        {
            get => _connectionsVisible;
            set
            {
                _connectionsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Connections);
                entry.Visible = value;
                Update(entry);
                RaisePropertyChanged(nameof(ConnectionsVisible));
            }
        }
        /// <summary>
        /// This property and the Visibility properties below are computed from the current item on
        /// each read and have no backing field. The view only sees them change when
        /// RaisePropertyChangeVisibility or RaisePropertyChange notifies it.
        /// </summary>
        public bool ConnectionsButtonVisible => CurrentItemSupportsTrv();

        /// <summary>
        /// Shown only when the workspace reports that the current item supports Trv; collapsed when
        /// there is no workspace.
        /// </summary>
        public Visibility TrvBulkPlateVisibility
        {
            get
            {
                return CurrentItemSupportsTrv() ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility TrvBulkPlateStiffenerVisibility
        {
            get
            {
                return CurrentItemSupportsTrv() ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        public bool TrvBulkEppSelectable
        {
            get => _trvBulkEppSelectable;
            set
            {
                _trvBulkEppSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkEpp).Selectable = value;
            }
        }
        public bool TrvBulkEppLabelVisible
        {
            get => _trvBulkEppLabelVisible;
            set
            {
                _trvBulkEppLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkEpp);
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
            }
        }

        /// <summary>
        /// Mirror of TrvBulkPlateVisible: setting this to true hides bulkhead plates through their
        /// setter, which publishes that entry.
        /// </summary>
        public bool TrvBulkEppVisible
        {
            get => _trvBulkEppVisible;
            set
            {
                _trvBulkEppVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkEpp);
                entry.Visible = value;
                Update(entry);
                if (value) TrvBulkPlateVisible = false;
                RaisePropertyChanged(nameof(TrvBulkEppVisible));
            }
        }
        /// <summary>
        /// Depends on the item type rather than on Trv support: shown only when the current item is
        /// an ITransverseBulkheadPart.
        /// </summary>
        public Visibility TrvBulkEppVisibility => CurrentItemIsTrvBhd() ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Has no backing field: it reads and writes the TrvBulkSpanResults entry directly, and the
        /// getter returns false when no workspace is loaded.
        /// </summary>
        public bool TrvBulkSpanResultsSelectable
        {
            get => _workspace != null ? _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkSpanResults).Selectable : false;
            set => _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkSpanResults).Selectable = value;
        }

        public bool TrvBulkSpanResultsLabelVisible
        {
            get => _trvBulkSpanResultsLabelVisible;
            set
            {
                _trvBulkSpanResultsLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkSpanResults);
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
            }
        }
        /// <summary>
        /// Excludes TrvBulkPlateStiffenerVisible. Setting this to true calls that setter with
        /// false, which neither clears this flag nor publishes this entry again.
        /// </summary>
        public bool TrvBulkSpanResultsVisible
        {
            get => _trvBulkSpanResultsVisible;
            set
            {
                _trvBulkSpanResultsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkSpanResults);
                entry.Visible = value;
                Update(entry);
                if (value) TrvBulkPlateStiffenerVisible = false;
                RaisePropertyChanged(nameof(TrvBulkSpanResultsVisible));
            }
        }
        public Visibility TrvBulkSpanResultsVisibility => CurrentItemIsTrvBhd() ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Reads and writes the TrvStiffenerSpanResults entry directly; false without a workspace.
        /// </summary>
        public bool TrvStiffenerSpanResultsSelectable
        {
            get => _workspace != null ? _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffenerSpanResults).Selectable : false;
            set => _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffenerSpanResults).Selectable = value;
        }

        /// <summary>
        /// Turning these labels on turns off the plain transverse stiffener labels through that
        /// setter. It writes Invisible to the TrvStiffener entry and publishes it.
        /// </summary>
        public bool TrvStiffenerSpanResultsLabelVisible
        {
            get => _trvStiffenerSpanResultsLabelVisible;
            set
            {
                _trvStiffenerSpanResultsLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffenerSpanResults);
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
                if (value) this.TrvStiffLabelVisible = false;
            }
        }
        /// <summary>
        /// Excludes TrvStiffVisible, which is cleared through its setter after this entry is
        /// published.
        /// </summary>
        public bool TrvStiffenerSpanResultsVisible
        {
            get => _trvStiffenerSpanResultsVisible;
            set
            {
                _trvStiffenerSpanResultsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvStiffenerSpanResults);
                entry.Visible = value;
                Update(entry);
                if (value) TrvStiffVisible = false;
                RaisePropertyChanged(nameof(TrvStiffenerSpanResultsVisible));
            }
        }
        /// <summary>
        /// Works the other way from the bulkhead visibilities: it is collapsed when the current
        /// item supports Trv and shown otherwise. It is also collapsed for a cross-section part
        /// flagged as a general cross section, whatever its Trv support.
        /// </summary>
        public Visibility TrvStiffenerSpanResultsVisibility
        {
            get
            {
                if ((this._workspace?.CurrentItem is ICrossSectionPart item) && item.IsGeneralCrossSection)
                {
                    return Visibility.Collapsed;
                }
                return CurrentItemSupportsTrv() ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        
        /// <summary>
        /// Both branches return TrvBulkSpanResults, so the TrvBulkSurface properties edit the same
        /// entry as the TrvBulkSpanResults properties while keeping their own backing fields.
        /// </summary>
        private SelectionFilterEnum GetTrvBulkSurfaceSelectionFilterEnum()
        {
            return SelectedPanelEnum != PanelViewModeEnum.Standard3D
                ? SelectionFilterEnum.TrvBulkSpanResults
                : SelectionFilterEnum.TrvBulkSpanResults;
        }

        /// <summary>
        /// Uses the shared span-results entry chosen above. The field is reloaded from that entry
        /// in SetPropertiesFromFilters.
        /// </summary>
        public bool TrvBulkSurfaceSelectable
        {
            get => _trvBulkSurfaceSelectable;
            set
            {
                _trvBulkSurfaceSelectable = value;
                _workspace.FilterContext.Get(GetTrvBulkSurfaceSelectionFilterEnum()).Selectable = value;
            }
        }
        public bool TrvBulkSurfaceVisible
        {
            get => _trvBulkSurfaceVisible;
            set
            {
                _trvBulkSurfaceVisible = value;
                var entry = _workspace.FilterContext.Get(GetTrvBulkSurfaceSelectionFilterEnum());
                entry.Visible = value;
                Update(entry);
            }
        }
        public Visibility TrvBulkSurfaceVisibility
        {
            get
            {
                return CurrentItemSupportsTrv() ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Written through the helper but read back in SetPropertiesFromFilters as mode == Default.
        /// </summary>
        public bool TrvBulkSurfaceLabelVisible
        {
            get => _trvBulkSurfaceLabelVisible;
            set
            {
                this._trvBulkSurfaceLabelVisible = value;
                var entry = _workspace.FilterContext.Get(GetTrvBulkSurfaceSelectionFilterEnum());
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
            }
        }

        #region TrvBulkPlateSeam

        private bool _trvBulkPlateSeamSelectable;
        /// <summary>
        /// Sets the TrvBulkPlateSeam entry's Selectable flag without publishing.
        /// </summary>
        public bool TrvBulkPlateSeamSelectable
        {
            get => _trvBulkPlateSeamSelectable;
            set
            {
                _trvBulkPlateSeamSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateSeam).Selectable = value;
            }
        }

        private bool _trvBulkPlateSeamVisible;
        /// <summary>
        /// Publishes the seam entry and notifies the view directly.
        /// </summary>
        public bool TrvBulkPlateSeamVisible
        {
            get => _trvBulkPlateSeamVisible;
            set
            {
                _trvBulkPlateSeamVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateSeam);
                entry.Visible = value;
                Update(entry);
                RaisePropertyChanged(nameof(TrvBulkPlateSeamVisible));
            }
        }

        /// <summary>
        /// Same Trv-support test as the other bulkhead visibilities.
        /// </summary>
        public Visibility TrvBulkPlateSeamVisibility
        {
            get
            {
                return CurrentItemSupportsTrv() ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion TrvBulkPlateSeam
        


        /// <summary>
        /// Girders, openings, compartments and loads follow the plain pattern: Selectable only
        /// changes the entry, and Visible also publishes it.
        /// </summary>
        public bool GirdersSelectable
        {
            get => _girdersSelectable;
            set
            {
                _girdersSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Girder).Selectable = value;
            }
        }
        public bool GirdersVisible
        {
            get => _girdersVisible;
            set
            {
                _girdersVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Girder);
                entry.Visible = value;
                Update(entry);
            }
        }

        public bool OpeningsSelectable
        {
            get => _openingsSelectable;
            set
            {
                _openingsSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Opening).Selectable = value;
            }
        }
        public bool OpeningsVisible
        {
            get => _openingsVisible;
            set
            {
                _openingsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Opening);
                entry.Visible = value;
                Update(entry);
            }
        }

        public bool CompartmentsSelectable
        {
            get => _compartmentsSelectable;
            set
            {
                _compartmentsSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Compartment).Selectable = value;
            }
        }
        public bool CompartmentsVisible
        {
            get => _compartmentsVisible;
            set
            {
                _compartmentsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Compartment);
                entry.Visible = value;
                Update(entry);
            }
        }

        public bool LoadsSelectable
        {
            get => _loadsSelectable;
            set
            {
                _loadsSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Load).Selectable = value;
            }
        }
        public bool LoadsVisible
        {
            get => _loadsVisible;
            set
            {
                _loadsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Load);
                entry.Visible = value;
                Update(entry);
            }
        }

        /// <summary>
        /// Returns early when the value is unchanged, so no entry change or notification happens
        /// for a repeated write. Unlike most Selectable setters, it notifies the view.
        /// </summary>
        public bool ResultsSelectable
        {
            get => _resultsSelectable;
            set
            {
                if (_resultsSelectable == value)
                    return;
                _resultsSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Result).Selectable = value;
                RaisePropertyChanged(nameof(ResultsSelectable));
            }
        }
        /// <summary>
        /// Same guard through ResultsVisibleChanged: only a real change publishes the Result entry
        /// and notifies the view.
        /// </summary>
        public bool ResultsVisible
        {
            get => _resultsVisible;
            set
            {
                if (!ResultsVisibleChanged(_resultsVisible, value))
                    return;
                _resultsVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Result);
                entry.Visible = value;
                Update(entry);
                RaisePropertyChanged(nameof(ResultsVisible));
            }
        }

        /// <summary>
        /// Has no backing field: the VerifyModel entry is the only state, the getter dereferences
        /// _workspace, and a repeated value publishes nothing.
        /// </summary>
        public bool VerifyModelVisible // keep it simple, no selection allowed
        {
            get => _workspace.FilterContext.Get(SelectionFilterEnum.VerifyModel).Visible;
            set
            {
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.VerifyModel);
                if (entry.Visible == value) return;
                entry.Visible = value;
                Update(entry);
                RaisePropertyChanged(nameof(VerifyModelVisible));
            }
        }

        /// <summary>
        /// True when the two values differ, for example false and true; equal values give false,
        /// which makes ResultsVisible return early.
        /// </summary>
        private bool ResultsVisibleChanged(bool oldResultsVisible, bool newResultsVisible)
        {
            return !oldResultsVisible.Equals(newResultsVisible);
        }

        public bool EppSelectable
        {
            get => _eppSelectable;
            set
            {
                _eppSelectable = value;
                _workspace.FilterContext.Get(SelectionFilterEnum.Epp).Selectable = value;
            }
        } 
        /// <summary>
        /// Mirror of PlatesVisible: setting this to true hides plates through the plates setter,
        /// which calls back here only with false.
        /// </summary>
        public bool EppVisible 
        {
            get => _eppVisible;
            set
            {
                _eppVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Epp);
                entry.Visible = value;
                Update(entry);
                if (value) this.PlatesVisible = false;
                RaisePropertyChanged(nameof(EppVisible));
            }
        } 
        public bool EppLabelVisible 
        {
            get => _eppLabelVisible;
            set
            {
                _eppLabelVisible = value;
                var entry = _workspace.FilterContext.Get(SelectionFilterEnum.Epp);
                entry.LabelVisisbilityMode = LabelVisisbilityHelper.SetVisible(value);
                Update(entry);
            }
        }
        #endregion

        #region panelcontextproperties

        /// <summary>
        /// Built from the selected item's SupportedModes by SetViewCasesFromSupportedModes and
        /// bound to the mode combo box; null until the first load.
        /// </summary>
        public List<PanelViewModeEnum> PanelViewList { get; set; }

        private PanelViewModeEnum _selectedPanelEnum;
        /// <summary>
        /// Ignores a value that equals the current one, a null list or a value missing from the
        /// list. For example, with a list of Standard3D and Results, setting SectionModel leaves
        /// the field unchanged and raises nothing. An accepted value goes to
        /// ComboBoxSelectionChanged, which may return early without notifying the view.
        /// </summary>
        public PanelViewModeEnum SelectedPanelEnum
        {
            get => _selectedPanelEnum;
            set
            {
                if (_selectedPanelEnum == value || PanelViewList == null || !PanelViewList.Contains(value)) return;
                _selectedPanelEnum = value;
                ComboBoxSelectionChanged();
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The workspace and editor are stored before the null check, so a view model built without
        /// an aggregator still holds them but is neither subscribed nor registered with the filters
        /// service.
        /// </summary>
        public SelectionAndViewViewModel(PluginWorkspace workspace, EditorViewViewModel editorViewModel, IEventAggregator eventAggregator, ISelectionAndVisibilityFiltersService selectionAndVisibilityFiltersService)
        {
            this._eventAggregator = eventAggregator;
            
            this._workspace = workspace;
            this._editorViewModel = editorViewModel;
            if (this._eventAggregator == null)
            {
                return;
            }
            Subscribe();
            selectionAndVisibilityFiltersService.SelectionAndVisibilityFilters = this;
        }

        /// <summary>
        /// Keeps the token so a later Dispose or UpdateWorkspace removes exactly this handler.
        /// </summary>
        private void Subscribe()
        {
            this._selectionChangedToken = _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
        }

        /// <summary>
        /// The workspace is swapped first; Dispose then drops the old subscription and Subscribe
        /// adds a new one, so the handler is registered once rather than twice.
        /// </summary>
        public void UpdateWorkspace(PluginWorkspace workspace)
        {
            this._workspace = workspace;
            Dispose();
            Subscribe();
        }

        /// <summary>
        /// Handles a selection from the event aggregator. It does nothing on an empty selection or
        /// an unloaded workspace, and rebuilds the mode combo only when the item's supported modes
        /// differ from the list.
        /// </summary>
        public void SelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected == null) return; // Empty
            if (this._workspace?.SelectionContext == null) return; // Workspace not loaded or not set
            var selectedItem = GetItem(selMessage);
            if (SelectableModesChanged(selectedItem))
            {
                // The guard flag is cleared around the rebuild, so the SelectedPanelEnum change
                // made by RefreshComboBox does not also trigger ComboBoxSelectionChanged's work;
                // the editor is then told about the mode once, here.
                this._actOnRefreshComboBox = false;
                RefreshComboBox(selectedItem);
                SetPropertiesFromFilters(); // Load properties from the entries of the filterentries
                PublishModeChanged();
                this._actOnRefreshComboBox = true;
            }
        }

        /// <summary>
        /// For a container of cross-section calculation parts, the current part is used when it is
        /// an IWorkspaceItem; otherwise the message's own item is used.
        /// </summary>
        private static IWorkspaceItem GetItem(SelectionChanged message)
        {
            // General cross section: Get the current cross section plate
            if (message.Item is ICrossSectionCalculationPartContainer crossSectionItem)
            {
                return (crossSectionItem.GetCurrentCalculationPart() as IWorkspaceItem) ?? message.Item;
            }
            return message.Item;
        }

        /// <summary>
        /// Decides whether the combo list must be rebuilt. SequenceEqual is order-sensitive, so the
        /// same modes in another order count as a change. A null SupportedModes or an unloaded list
        /// counts as no change.
        /// </summary>
        private bool SelectableModesChanged(IWorkspaceItem selectedItem)
        {
            if (selectedItem?.SupportedModes == null)
            {
                return false;
            }
            if (PanelViewList == null)
                return false; // Not loaded yet

            // For the current 3D model the list is expected to lack StructureModel, because
            // SetViewCasesFromSupportedModes removes it when no part is selected. So its presence
            // means a change; otherwise the supported modes minus StructureModel are compared. For
            // example, supported Standard3D, StructureModel and Results against a list of
            // Standard3D and Results gives no change.
            if (selectedItem == PluginWorkspace.CurrentInstance().Current3DModel)
            {                
                if (PanelViewList.Contains(PanelViewModeEnum.StructureModel)) return true;
                return !selectedItem.SupportedModes.Where(p => p != PanelViewModeEnum.StructureModel)
                    .SequenceEqual(PanelViewList);
            }
            
            // A calculation part keeps StructureModel in its list, so a list without it always
            // counts as changed.
            if (selectedItem is ICrossSectionCalculationPart)
            {
                if (!PanelViewList.Contains(PanelViewModeEnum.StructureModel)) return true;
                return !selectedItem.SupportedModes.SequenceEqual(PanelViewList);
            }

            return !selectedItem.SupportedModes.SequenceEqual(PanelViewList);
        }

        /// <summary>
        /// Rebuilds the list from the item. A View2D selection is moved to the item's DefaultMode,
        /// which the SelectedPanelEnum setter accepts only if that mode is in the new list.
        /// </summary>
        public void RefreshComboBox(IWorkspaceItem selectedItem)
        {
            if (_workspace != null)
            {
                if (selectedItem.SupportedModes != null)
                {
                    SetViewCasesFromSupportedModes(selectedItem);
                    if (_selectedPanelEnum == PanelViewModeEnum.View2D)
                    {
                        SelectedPanelEnum = selectedItem.DefaultMode;
                    }
                }
            }
            else
            {
                PanelViewList = null;
                SelectedPanelEnum = PanelViewModeEnum.Default;
            }
            RaisePropertyChangeForCombo();
        }

        /// <summary>
        /// The list is a copy of SupportedModes, so removing StructureModel below does not change
        /// the item's own collection.
        /// </summary>
        private void SetViewCasesFromSupportedModes(IWorkspaceItem selectedItem)
        {
            if (selectedItem?.SupportedModes == null)
            {
                return;
            }
            PanelViewList = new List<PanelViewModeEnum>(selectedItem.SupportedModes);
            // StructureModel is dropped only for the current 3D model when it is not a part
            // container or no calculation part is selected; the Contains check keeps Remove from
            // running on a list without it.
            if (selectedItem == PluginWorkspace.CurrentInstance().Current3DModel)
            {
                if (!(selectedItem is ICrossSectionCalculationPartContainer container) || container.GetCurrentCalculationPart() == null)
                {
                    // General cross section, no part selected
                    if (PanelViewList.Contains(PanelViewModeEnum.StructureModel))
                    {
                        PanelViewList.Remove(PanelViewModeEnum.StructureModel);
                    }
                }

            }

        }

        /// <summary>
        /// Runs after the combo box changes. It does nothing without a current item or during
        /// SelectionChanged's rebuild. Otherwise it hands the item's supported modes to the
        /// selection context, refreshes the combo and tells the editor about the view case.
        /// </summary>
        public void ComboBoxSelectionChanged()
        {
            if (GetCurrentItem() == null)
            {
                return;
            }

            if (!_actOnRefreshComboBox)
            {
                return;
            }

            _workspace.SelectionContext.SetSelectableModes(GetCurrentItem().SupportedModes);
            RaisePropertyChangeForCombo();
            PublishModeChanged();
        }

        /// <summary>
        /// The editor view model is the consumer of the chosen view case; it receives the value
        /// SelectedPanelEnum holds at this point.
        /// </summary>
        private void PublishModeChanged()
        {
            _editorViewModel.SetNewViewCase(SelectedPanelEnum);
        }

        /// <summary>
        /// View2D and SectionModel both load the SectionModel defaults; every other mode loads the
        /// defaults for itself.
        /// </summary>
        private void SetDefaultFilterContext()
        {
            switch (SelectedPanelEnum)
            {
                case PanelViewModeEnum.View2D:
                case PanelViewModeEnum.SectionModel:
                    _workspace.UpdateFilterContextCurrentItem(PanelViewModeEnum.SectionModel);
                    break;
                default:
                    _workspace.UpdateFilterContextCurrentItem(SelectedPanelEnum);
                    break;
            }
        }

        /// <summary>
        /// False when no workspace is set, so the Trv visibilities collapse before loading.
        /// </summary>
        private bool CurrentItemSupportsTrv()
        {
            return _workspace != null && _workspace.CurrentItemSupportsTrv();
        }

        private bool CurrentItemIsTrvBhd()
        {
            return GetCurrentItem() is ITransverseBulkheadPart;
        }

        /// <param name="forceLoad">
        /// True if we want to force the reload, even if the current mode is the same as the currently 
        /// selected mode in the document. False if we only want to reload the PluginWorkspace if mode is different.
        /// </param>
        public void Load(bool forceLoad)
        {
            // The non-short-circuit | evaluates both operands. LoadModes runs first so
            // SelectedPanelEnum is set before SetDefaultFilterContext reads it, and the defaults
            // are written before SetPropertiesFromFilters copies them to the view.
            if (IsModeDifferentFromWorkspaceDefault() | forceLoad)
            {
                LoadModes(GetCurrentItem().DefaultMode);
                SetDefaultFilterContext(); // reset filters to default based on current mode
                SetPropertiesFromFilters();// filters to view
            }

            // Ensures the selection modes are correctly loaded, even if mode is not sufficient to reload them from document 
            SetSelectionModeIndex();
        }

        /// <summary>
        /// False without a current item, so a missing item never causes a reload on its own.
        /// </summary>
        private bool IsModeDifferentFromWorkspaceDefault()
        {
            if (GetCurrentItem() == null)
            {
                return false;
            }
            return !_selectedPanelEnum.Equals(GetCurrentItem().DefaultMode);
        }

        /// <summary>
        /// Load according to the mode the user selects using the combobox
        /// </summary>
        /// <param name="newMode"></param>
        /// <param name="applyDefaultFilters">True if defaults filters should be applied on current item.
        /// False if we want to retain the filterEntries</param>
        public void Load(PanelViewModeEnum newMode, bool applyDefaultFilters)
        {
            // Sets the user's mode first, then optionally resets the entries to that mode's
            // defaults. It always reloads the fields, so the view shows either the defaults or the
            // entries kept from before.
            LoadModes(newMode);
            if (applyDefaultFilters)
            {
                SetDefaultFilterContext();
            }
            SetPropertiesFromFilters();
            SetSelectionModeIndex();
        }

        /// <summary>
        /// This function sets the ModeComboBox to a certain mode and
        /// initializes the ui controls to this mode.
        /// </summary>
        public void Load(bool modeForced, bool forceLoad)
        {
            // Takes one of three paths. A forced load or an empty list does a full load from the
            // item's DefaultMode. A forced mode with a loaded list only refreshes the
            // selection-mode radios. Anything else only refreshes the computed Visibility
            // bindings.
            if (forceLoad || PanelViewList == null || PanelViewList.Count <= 0)
            {
                // Load View modes
                LoadModes(GetCurrentItem().DefaultMode);
                SetDefaultFilterContext();
                SetPropertiesFromFilters();
                SetSelectionModeIndex();
                return;                
            }

            // View mode already set. Only selection-mode should be loaded
            if (modeForced)
            {
                SetSelectionModeIndex();
                return;
            }
            UpdateVisibility();
        }

        /// <summary>
        /// The fields are written before SelectedIndex, so the Active setter it calls sees the mode
        /// as already active and does not write back to the context. Priority is automatic, then
        /// enclosed, then touching. With none active the index keeps its old value.
        /// </summary>
        private void SetSelectionModeIndex()
        {
            if (_workspace?.SelectionModeContext != null)
            {
                this._selectTouchingActive = _workspace.SelectionModeContext.GetSelectionModeStatus(SelectionModeEnum.SelectTouching);
                this._selectEnclosedActive = _workspace.SelectionModeContext.GetSelectionModeStatus(SelectionModeEnum.SelectEnclosed);
                this._selectAutomaticActive = _workspace.SelectionModeContext.GetSelectionModeStatus(SelectionModeEnum.SelectAutomatic);
                if (this._selectAutomaticActive)
                {
                    SelectedIndex = 2;
                }
                else if (this._selectEnclosedActive)
                {
                    SelectedIndex = 1;
                }
                else if (this._selectTouchingActive)
                {
                    SelectedIndex = 0;
                }
                RaisePropertyChangeSelectionMode();
            }
        }

        /// <summary>
        /// Writes backing fields directly rather than through the setters, so no
        /// VisibilityFilterChanged messages are published and no exclusion rules run while loading.
        /// One RaisePropertyChange at the end refreshes every binding.
        /// </summary>
        private void SetPropertiesFromFilters()
        {
            var filterContext = _workspace.FilterContext;

            var geometryEntry = filterContext.Get(SelectionFilterEnum.Segment);
            var nodeEntry = filterContext.Get(SelectionFilterEnum.Node);
            var plateEntry = filterContext.Get(SelectionFilterEnum.Plate);
            var surfaceStiffEntry = filterContext.Get(SelectionFilterEnum.Stiffener);
            var trvStiffEntry = filterContext.Get(SelectionFilterEnum.TrvStiffener);
            var girderEntry = filterContext.Get(SelectionFilterEnum.Girder);
            var openingEntry = filterContext.Get(SelectionFilterEnum.Opening);
            var compartmentEntry = filterContext.Get(SelectionFilterEnum.Compartment);
            var loadEntry = filterContext.Get(SelectionFilterEnum.Load);
            var resultsEntry = filterContext.Get(SelectionFilterEnum.Result);
            var eppEntry = filterContext.Get(SelectionFilterEnum.Epp);
            var trvBulkPlateEntry = filterContext.Get(SelectionFilterEnum.TrvBulkPlate);
            var trvBulkPlateStiffenerEntry = filterContext.Get(SelectionFilterEnum.TrvBulkPlateStiffener);
            var connectionsentry = filterContext.Get(SelectionFilterEnum.Connections);
            var trvBulkEppEntry = filterContext.Get(SelectionFilterEnum.TrvBulkEpp);
            // Both branches fetch the TrvBulkSpanResults entry; its values fill the TrvBulkSurface
            // fields below.
            var trvBulkSpanResultsEntry = SelectedPanelEnum == PanelViewModeEnum.Standard3D || SelectedPanelEnum == PanelViewModeEnum.Results
                                        ? filterContext.Get(SelectionFilterEnum.TrvBulkSpanResults)
                                        : filterContext.Get(SelectionFilterEnum.TrvBulkSpanResults);
            var trvBulkSeamEntry = filterContext.Get(SelectionFilterEnum.TrvBulkPlateSeam);

            _geometrySelectable = geometryEntry.Selectable;
            _nodesSelectable = nodeEntry.Selectable;
            _platesSelectable = plateEntry.Selectable;
            _longStiffSelectable = surfaceStiffEntry.Selectable;
            _trvStiffSelectable = trvStiffEntry.Selectable;
            _girdersSelectable = girderEntry.Selectable;
            _openingsSelectable = openingEntry.Selectable;
            _compartmentsSelectable = compartmentEntry.Selectable;
            _loadsSelectable = loadEntry.Selectable;
            _resultsSelectable = resultsEntry.Selectable;

            _geometryVisible = geometryEntry.Visible;
            _nodesVisible = nodeEntry.Visible;
            _nodesLabelVisible = LabelVisisbilityHelper.IsVisible(nodeEntry.LabelVisisbilityMode);
            _platesVisible = plateEntry.Visible;
            _platesLabelVisible = LabelVisisbilityHelper.IsVisible(plateEntry.LabelVisisbilityMode);
            _longStiffVisible = surfaceStiffEntry.Visible;
            // One label mode becomes two flags: Default sets the label flag, Name sets the names
            // flag, and Invisible leaves both false, so at most one is true after loading.
            _longStiffLabelVisible = (surfaceStiffEntry.LabelVisisbilityMode == LabelVisisbilityMode.Default);
            _longStiffLabelNamesVisible = (surfaceStiffEntry.LabelVisisbilityMode == LabelVisisbilityMode.Name);
            _trvStiffVisible = trvStiffEntry.Visible;
            _trvStiffLabelVisible = (trvStiffEntry.LabelVisisbilityMode == LabelVisisbilityMode.Default);
            _trvStiffLabelNamesVisible = (trvStiffEntry.LabelVisisbilityMode == LabelVisisbilityMode.Name);
            _girdersVisible = girderEntry.Visible;
            _openingsVisible = openingEntry.Visible;
            _compartmentsVisible = compartmentEntry.Visible;
            _loadsVisible = loadEntry.Visible;
            _resultsVisible = resultsEntry.Visible;
            _eppVisible = eppEntry.Visible;
            _eppLabelVisible = LabelVisisbilityHelper.IsVisible(eppEntry.LabelVisisbilityMode);

            _trvBulkPlateSelectable = trvBulkPlateEntry.Selectable;
            _trvBulkPlateVisible = trvBulkPlateEntry.Visible;
            _trvBulkPlateLabelVisible = trvBulkPlateEntry.LabelVisisbilityMode == LabelVisisbilityMode.Default;
            _trvBulkPlateLabelNameVisible = trvBulkPlateEntry.LabelVisisbilityMode == LabelVisisbilityMode.Name;
            
            _trvBulkPlateSeamSelectable = trvBulkSeamEntry.Selectable;
            _trvBulkPlateSeamVisible = trvBulkSeamEntry.Visible;
            
            _trvBulkPlateStiffenerSelectable = trvBulkPlateStiffenerEntry.Selectable;
            _trvBulkPlateStiffenerVisible = trvBulkPlateStiffenerEntry.Visible;
            _trvBulkPlateStiffenerLabelVisible = trvBulkPlateStiffenerEntry.LabelVisisbilityMode == LabelVisisbilityMode.Default;
            _trvBulkPlateStiffenerLabelNamesVisible = trvBulkPlateStiffenerEntry.LabelVisisbilityMode == LabelVisisbilityMode.Name;

            _trvBulkEppSelectable = trvBulkEppEntry.Selectable;
            _trvBulkEppVisible = trvBulkEppEntry.Visible;
            _trvBulkEppLabelVisible = LabelVisisbilityHelper.IsVisible(trvBulkEppEntry.LabelVisisbilityMode);

            // The TrvBulkSurface fields come from the same entry that the TrvBulkSurface setters
            // write through GetTrvBulkSurfaceSelectionFilterEnum.
            _trvBulkSurfaceSelectable = trvBulkSpanResultsEntry.Selectable;
            _trvBulkSurfaceVisible = trvBulkSpanResultsEntry.Visible;
            _trvBulkSurfaceLabelVisible = trvBulkSpanResultsEntry.LabelVisisbilityMode == LabelVisisbilityMode.Default; 

            _connectionsSelectable = connectionsentry.Selectable;
            _connectionsVisible = connectionsentry.Visible;
            
            RaisePropertyChange();
        }

        /// <summary>
        /// The list is rebuilt before SelectedPanelEnum is set, because the setter rejects any mode
        /// not in the list.
        /// </summary>
        private void LoadModes(PanelViewModeEnum newMode)
        {
            SetViewCasesFromSupportedModes(GetCurrentItem());
            
            SelectedPanelEnum = newMode;

            RaisePropertyChangeForCombo();
        }

        /// <summary>
        /// Publishes one entry at a time with this view model as Sender. It dereferences
        /// _eventAggregator, so it needs the aggregator passed to the constructor.
        /// </summary>
        public void Update(ViewFilterEntry entry)
        {
            _eventAggregator.Publish(new VisibilityFilterChanged { Sender = this, FilterEntry = entry });
        }

        /// <summary>
        /// Includes the computed Visibility properties and VerifyModelVisible, which have no
        /// backing fields and change only when the current item or entries change.
        /// </summary>
        private void RaisePropertyChange()
        {
            RaisePropertyChanged(nameof(GeometrySelectable));
            RaisePropertyChanged(nameof(GeometryVisible));
            RaisePropertyChanged(nameof(NodesSelectable));
            RaisePropertyChanged(nameof(NodesVisible));
            RaisePropertyChanged(nameof(NodesLabelVisible));
            RaisePropertyChanged(nameof(PlatesSelectable));
            RaisePropertyChanged(nameof(PlatesVisible));
            RaisePropertyChanged(nameof(PlatesLabelVisible));
            RaisePropertyChanged(nameof(LongStiffSelectable));
            RaisePropertyChanged(nameof(LongStiffVisible));
            RaisePropertyChanged(nameof(LongStiffLabelVisible));
            RaisePropertyChanged(nameof(LongStiffLabelNamesVisible));
            RaisePropertyChanged(nameof(TrvStiffSelectable));
            RaisePropertyChanged(nameof(TrvStiffVisible));
            RaisePropertyChanged(nameof(TrvStiffLabelVisible));
            RaisePropertyChanged(nameof(TrvStiffLabelNamesVisible));
            RaisePropertyChanged(nameof(GirdersSelectable));
            RaisePropertyChanged(nameof(GirdersVisible));
            RaisePropertyChanged(nameof(OpeningsSelectable));
            RaisePropertyChanged(nameof(OpeningsVisible));
            RaisePropertyChanged(nameof(CompartmentsSelectable));
            RaisePropertyChanged(nameof(CompartmentsVisible));
            RaisePropertyChanged(nameof(LoadsSelectable));
            RaisePropertyChanged(nameof(LoadsVisible));
            RaisePropertyChanged(nameof(ResultsSelectable));
            RaisePropertyChanged(nameof(ResultsVisible));
            RaisePropertyChanged(nameof(VerifyModelVisible));

            RaisePropertyChanged(nameof(EppSelectable));
            RaisePropertyChanged(nameof(EppVisible));
            RaisePropertyChanged(nameof(EppLabelVisible));

            RaisePropertyChanged(nameof(TrvBulkPlateSelectable));
            RaisePropertyChanged(nameof(TrvBulkPlateVisible));
            RaisePropertyChanged(nameof(TrvBulkPlateLabelVisible));
            RaisePropertyChanged(nameof(TrvBulkPlateVisibility));

            RaisePropertyChanged(nameof(ConnectionsSelectable));
            RaisePropertyChanged(nameof(ConnectionsVisible));
            RaisePropertyChanged(nameof(ConnectionsButtonVisible));

            RaisePropertyChanged(nameof(TrvBulkPlateSeamSelectable));
            RaisePropertyChanged(nameof(TrvBulkPlateSeamVisible));
            RaisePropertyChanged(nameof(TrvBulkPlateSeamVisibility));

            RaisePropertyChanged(nameof(TrvBulkSurfaceSelectable));
            RaisePropertyChanged(nameof(TrvBulkSurfaceVisible));
            RaisePropertyChanged(nameof(TrvBulkSurfaceVisibility));
            RaisePropertyChanged(nameof(TrvBulkSurfaceLabelVisible));

            RaisePropertyChanged(nameof(TrvBulkPlateStiffenerSelectable));
            RaisePropertyChanged(nameof(TrvBulkPlateStiffenerVisible));
            RaisePropertyChanged(nameof(TrvBulkPlateStiffenerLabelVisible));
            RaisePropertyChanged(nameof(TrvBulkPlateStiffenerLabelNamesVisible));
            RaisePropertyChanged(nameof(TrvBulkPlateStiffenerVisibility));

            RaisePropertyChanged(nameof(TrvBulkEppSelectable));
            RaisePropertyChanged(nameof(TrvBulkEppVisible));
            RaisePropertyChanged(nameof(TrvBulkEppLabelVisible));
            RaisePropertyChanged(nameof(TrvBulkEppVisibility));

            RaisePropertyChanged(nameof(TrvBulkSpanResultsSelectable));
            RaisePropertyChanged(nameof(TrvBulkSpanResultsVisible));
            RaisePropertyChanged(nameof(TrvBulkSpanResultsLabelVisible));
            RaisePropertyChanged(nameof(TrvBulkSpanResultsVisibility));

            RaisePropertyChanged(nameof(TrvStiffenerSpanResultsSelectable));
            RaisePropertyChanged(nameof(TrvStiffenerSpanResultsVisible));
            RaisePropertyChanged(nameof(TrvStiffenerSpanResultsLabelVisible));
            RaisePropertyChanged(nameof(TrvStiffenerSpanResultsVisibility));
            RaisePropertyChangeVisibility();
        }

        /// <summary>
        /// Both are raised together because a rebuilt list can make the current selection appear or
        /// disappear in the combo.
        /// </summary>
        private void RaisePropertyChangeForCombo()
        {
            RaisePropertyChanged(nameof(PanelViewList));
            RaisePropertyChanged(nameof(SelectedPanelEnum));
        }

        /// <summary>
        /// Only unsubscribes the SelectionChanged handler. UpdateWorkspace calls it before
        /// subscribing again, so the object stays usable after Dispose.
        /// </summary>
        public void Dispose()
        {
            this._eventAggregator.Unsubscribe(this._selectionChangedToken);
        }

        /// <summary>
        /// Forces an update to visibility. Useful to fix panel visibility bug on mode switch
        /// </summary>
        public void UpdateVisibility()
        {
            RaisePropertyChangeVisibility();
        }

        /// <summary>
        /// Raises only the six computed Visibility properties; the bool toggles keep their current
        /// bindings.
        /// </summary>
        private void RaisePropertyChangeVisibility()
        {
            RaisePropertyChanged(nameof(TrvBulkPlateVisibility));
            RaisePropertyChanged(nameof(TrvBulkPlateStiffenerVisibility));
            RaisePropertyChanged(nameof(TrvBulkEppVisibility));
            RaisePropertyChanged(nameof(TrvBulkSurfaceVisibility));
            RaisePropertyChanged(nameof(TrvBulkSpanResultsVisibility));
            RaisePropertyChanged(nameof(TrvStiffenerSpanResultsVisibility));
        }
        #endregion
        #endregion filterProperties
    }
}
