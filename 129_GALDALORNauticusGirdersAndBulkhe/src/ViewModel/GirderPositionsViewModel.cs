/*
 * Backs a WPF editor for a list of girder positions, the frame stations along the ship where
 * transverse bulkheads, web frames and their stringers sit. When a girder-positions model is
 * selected, SelectionChanged binds it, attaches the frame table and ship data, fills the
 * populate-dialog defaults and routes the model's location list into a sorted, optionally filtered
 * collection view. The Show* toggles drive a live filter on that view. The commands then edit the
 * same location list in single undo transactions, and each edit ends by asking the model to update
 * its plot lines. A FrameTableChanged subscription made in the constructor marks locations dirty
 * until Dispose removes it.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.ViewModel {
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Commands;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// View model for the girder-position grid; the concrete GirderPositions model, the collection
    /// view and the populate sub-view-model are shared by the commands below.
    /// </summary>
    public class GirderPositionsViewModel : ViewModelBase, IEditSelectedViewModel, IDisposable {
        /// <summary>
        /// Single view source reused for every selected model; only its Source is swapped, so sort
        /// and filter settings survive a change of selection.
        /// </summary>
        private readonly CollectionViewSource _girderPositionsViewSource = new CollectionViewSource();
        /// <summary>
        /// Kept so Dispose can remove the FrameTableChanged handler; left at its default by the
        /// design-time constructor.
        /// </summary>
        private readonly SubscriptionToken _frameTableRefreshSubscriptionToken;
        private ShipData _shipData;
        private object _currentItem;
        /// <summary>
        /// These services are resolved by field initializers, so they are resolved under both
        /// constructors, the design-time one included.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
        private readonly IJournalService _journalService = ServiceContainer.Current.Resolve<IJournalService>();
        private bool _isFrameTableValid;
        private readonly IFrameTableProvider _frameTableProvider;
        private IGirderPositions _girderPositions;
        private bool _hideBhd;
        private bool _hideWeb;
        private bool _hideUndefined;
        private bool _disposed;

        /// <summary>
        /// Subscribes to frame-table changes and sets up sorting once; the same check is repeated
        /// in SetPositionsTableDatasource so the sort is present whichever path runs first.
        /// </summary>
        public GirderPositionsViewModel(IFrameTableProvider frameTableProvider) {
            this._frameTableProvider = frameTableProvider;
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            this._frameTableRefreshSubscriptionToken = eventAggregator.Subscribe<FrameTableChanged>(this.HandleRequestRefreshFrameSectionsMessage);

            // Rows are ordered by SortPosValue ascending, while live sorting watches the Index
            // property.
            if (!this._girderPositionsViewSource.IsLiveSortingRequested || this._girderPositionsViewSource.SortDescriptions.Count == 0) {
                this._girderPositionsViewSource.IsLiveSortingRequested = true;
                this._girderPositionsViewSource.LiveSortingProperties.Add("Index");
                this._girderPositionsViewSource.SortDescriptions.Clear();
                this._girderPositionsViewSource.SortDescriptions.Add(new SortDescription("SortPosValue", ListSortDirection.Ascending));
            }
        }

        public object CurrentItem {
            get {
                return this._currentItem;
            }
            // The change notification fires only on a reference change, so setting the same item
            // again raises nothing.
            set {
                if (this._currentItem != value) {
                    this._currentItem = value;
                    this.RaisePropertyChanged("CurrentItem");
                }
            }
        }

        /// <summary>
        /// Constructor needed for design-time usage 
        /// </summary>
        public GirderPositionsViewModel() {
        }

        public bool IsFrameTableValid {
            get {
                return this._isFrameTableValid;
            }
            // Raises its notification on every set, even when the value is unchanged.
            private set {
                this._isFrameTableValid = value;
                this.RaisePropertyChanged("IsFrameTableValid");
            }
        }

        public IFrameTableProvider FrameTableProvider => this._frameTableProvider;

        public IGirderPositions GirderPositions {
            get {
                return this._girderPositions;
            }
            // Detaches from the old model before swapping and attaches to the new one afterwards,
            // so at most one model's PropertyChanged is hooked. Only the concrete GirderPositions
            // type is observed; other IGirderPositions implementations get no forwarding.
            set {

                if (this._girderPositions is GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPositions observableModel1) {
                    observableModel1.PropertyChanged -= this.Gp_PropertyChanged;
                }

                this._girderPositions = value;
                this.RaisePropertyChanged("GirderPositions");
                this.RaisePropertyChanged("BulkheadPositionsView");

                if (this._girderPositions is GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPositions observableModel2) {
                    observableModel2.PropertyChanged += this.Gp_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any property change on the model, whatever its name, makes BulkheadPositionsView be
        /// re-read, since that list is rebuilt on every get.
        /// </summary>
        private void Gp_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.RaisePropertyChanged("BulkheadPositionsView");
        }

        /// <summary>
        /// Each Show* flag is stored inverted as a hide flag, so the default of false for the
        /// fields means everything is shown.
        /// </summary>
        public bool ShowBhd
        {
            get {
                return !this._hideBhd;
            }
            set {
                this._hideBhd = !value;
                this.RaisePropertyChanged("ShowBhd");

                // The filter is detached only when all three categories are shown and attached as
                // soon as any one is hidden; Refresh then re-runs it over the current rows.
                if (!this._hideBhd && !this._hideWeb && !this._hideUndefined) {
                    this.FilterOff();
                } else {
                    this.FilterOn();
                }

                this._girderPositionsViewSource.View.Refresh();
            }
        }

        public bool ShowWeb {
            get {
                return !this._hideWeb;
            }
            set {
                this._hideWeb = !value;
                this.RaisePropertyChanged("ShowWeb");

                if (!this._hideBhd && !this._hideWeb && !this._hideUndefined) {
                    this.FilterOff();
                } else {
                    this.FilterOn();
                }

                this._girderPositionsViewSource.View.Refresh();
            }
        }

        public bool ShowUndefined {
            get {
                return !this._hideUndefined;
            }
            set {
                this._hideUndefined = !value;
                this.RaisePropertyChanged("ShowUndefined");

                if (!this._hideBhd && !this._hideWeb && !this._hideUndefined) {
                    this.FilterOff();
                } else {
                    this.FilterOn();
                }

                this._girderPositionsViewSource.View.Refresh();
            }
        }

        /// <summary>
        /// Attaches the filter handler only while live filtering is off and can be changed, so
        /// repeated calls never add the handler twice.
        /// </summary>
        private void FilterOn() {
            if (this._girderPositionsViewSource.IsLiveFiltering != true && this._girderPositionsViewSource.CanChangeLiveFiltering) {
                this._girderPositionsViewSource.IsLiveFilteringRequested = true;
                this._girderPositionsViewSource.Filter += this._girderPositionsViewSource_Filter;
            }
        }

        /// <summary>
        /// Mirror of FilterOn: detaches only when live filtering is on, keeping one attach matched
        /// with one detach.
        /// </summary>
        private void FilterOff() {
            if (this._girderPositionsViewSource.IsLiveFiltering == true && this._girderPositionsViewSource.CanChangeLiveFiltering) {
                this._girderPositionsViewSource.IsLiveFilteringRequested = false;
                this._girderPositionsViewSource.Filter -= this._girderPositionsViewSource_Filter;
            }
        }

        /// <summary>
        /// A row passes if it has a bulkhead and bulkheads are shown, or a web frame and web frames
        /// are shown, or neither and undefined rows are shown. For example, a row with both a
        /// bulkhead and a web frame stays visible when only bulkheads are hidden. Items that are
        /// not GirderPosition, such as a new-item placeholder, are always accepted.
        /// </summary>
        private void _girderPositionsViewSource_Filter(object sender, FilterEventArgs e) {
            if (e.Item is GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPosition) {
                e.Accepted = (((GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPosition)e.Item).HasBulkhead && !this._hideBhd) || (((GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPosition)e.Item).HasWebframe && !this._hideWeb) || (!((GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPosition)e.Item).HasBulkhead && !((GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirderPosition)e.Item).HasWebframe && !this._hideUndefined);
            } else {
                e.Accepted = true;
            }
        }

        /// <summary>
        /// Frame-table changes invalidate stored frame-derived data, so every location of every
        /// girders-and-bulkheads item in the current workspace is flagged dirty, not only the
        /// selected model's rows. After Dispose the handler does nothing.
        /// </summary>
        private void HandleRequestRefreshFrameSectionsMessage(FrameTableChanged obj) {
            if (this._disposed) {
                return;
            }

            foreach (var gab in this._workspaceService.CurrentWorkspace.Items.OfType<GirdersAndBulkheads>()) {
                foreach (GirderPosition location in gab.GirderPositions.LocationList) {
                    location.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Suspends undo recording, journaling and then model validation, so bulk edits are neither
        /// recorded nor validated row by row. EndSuspend must follow. GirderPositions must hold a
        /// concrete GirderPositions instance, or the cast throws.
        /// </summary>
        public void BeginSuspend() {
            if (this._undoRedoService != null) {
                this._undoRedoService.BeginSuspend();
            }

            if (this._journalService != null) {
                this._journalService.BeginSuspend();
            }

            ((GirderPositions)this.GirderPositions).BeginSuspendValidation();
        }

        /// <summary>
        /// Undoes BeginSuspend in reverse order: validation resumes first, while undo and journal
        /// recording are still suspended.
        /// </summary>
        public void EndSuspend() {
            ((GirderPositions)this.GirderPositions).EndSuspendValidation();

            if (this._undoRedoService != null) {
                this._undoRedoService.EndSuspend();
            }

            if (this._journalService != null) {
                this._journalService.EndSuspend();
            }
        }

        public void Collapase(IGirderPositions girderPositions) {
        }

        public ICollectionView GirderPositionsView => this._girderPositionsViewSource.View;

        /// <summary>
        /// Rebuilt as a new sorted array on every get; it holds only bulkhead rows ordered by
        /// SortPosValue, and is null when no concrete model is set.
        /// </summary>
        public IEnumerable<GirderPosition> BulkheadPositionsView {
            get {
                if (!(this._girderPositions is GirderPositions bulkheadPositions)) {
                    return null;
                }

                return bulkheadPositions.LocationList.Where(s => s.HasBulkhead).OrderBy(p => p.SortPosValue).ToArray();
            }
        }

        /// <summary>
        /// Binds a newly selected model to the screen; selections of any other type are ignored and
        /// leave the current binding unchanged.
        /// </summary>
        public void SelectionChanged(SelectionChanged selectionChanged) {
            if (!(selectionChanged.Selected is GirderPositions girderPositions)) {
                return;
            }

            girderPositions.FrameTable = this._frameTableProvider.FrameTable;

            // Ship data is looked up from the workspace's children each time; when none exists,
            // the stringer, main-dimension, populate-dialog and deep-equation settings below are
            // left untouched.
            this._shipData = ((PluginWorkspace)this._workspaceService.CurrentWorkspace).Children.OfType<ShipData>().FirstOrDefault();
            if (this._shipData != null)
            {
                // Static setting shared by every converter user: stringers show for CSR tankers,
                // or for offshore units whose unit type is production and storage.
                StringerVisibilityConverter.ShowStringers =
                    (this._shipData.ApplicableRules.IsCsrH && this._shipData.CsisShipData.IsTanker())
                    || (this._shipData.ApplicableRules.IsObbeBexOffshore && this._shipData.ApplicableRules.ObbeBexOffshoreUnitType == (int)GALDALOR.Nauticus.Hull.CsisModel.Enums.ObbeBexOffshoreUnitTypeEnum.ProductionAndStorageUnit);

                if (this._girderPositionsViewSource.View != null)
                {
                    // Moving to the last item and then to the first leaves the current position on
                    // the first row and changes it even if the first row was already current.
                    this._girderPositionsViewSource.View.MoveCurrentToLast();
                    this._girderPositionsViewSource.View.MoveCurrentToFirst();
                }

                girderPositions.MainDimensions = this._shipData.MainDimensions;

                // Set populate girder positions viewmodel
                this.PopulateVM.FrameTable = this._frameTableProvider.FrameTable;
                this.PopulateVM.FromFrame = "#0";
                // The to-frame default is the frame at the length between perpendiculars with any
                // offset removed. For example, "#120+300" is cut at the '+' to "#120". With no
                // frame table, lbp is null, ToFrame becomes null, and CanPopulatePositions then
                // returns false.
                var lbp = this._frameTableProvider.FrameTable?.GetFrameNoAtPos(this._shipData.MainDimensions.Lbp.ValueInMillimeter);
                var plusIndex = lbp?.IndexOf('+') ?? -1;
                if (plusIndex > 0) {
                    lbp = lbp.Substring(0, plusIndex);
                }
                this.PopulateVM.ToFrame = lbp;
                // The grid is shown for offshore, GalreTo or RUNAV rules. The notification is
                // raised only when this check passes, and the assignment always ends on the OR of
                // the three flags.
                if (this.ShowDeepEqGrid != this._shipData.ApplicableRules.IsObbeBexOffshore
                    || this._shipData.ApplicableRules.IsGalreTo
                    || this._shipData.ApplicableRules.IsObbeBexRUNAV) {
                    this.ShowDeepEqGrid = this._shipData.ApplicableRules.IsObbeBexOffshore
                        || this._shipData.ApplicableRules.IsGalreTo 
                        || this._shipData.ApplicableRules.IsObbeBexRUNAV;
                    this.RaisePropertyChanged("ShowDeepEqGrid");
                }
            }

            // Frame-table validity is computed before the model is published, so bindings on
            // IsFrameTableValid update first.
            this.IsFrameTableValid = girderPositions.FrameTable != null && girderPositions.FrameTable.IsValid();
            girderPositions.UpdatePlotLines();
            this.GirderPositions = girderPositions;
            
            // A failure while binding the grid is logged with the row XPositions joined by commas
            // and is not rethrown, so selection still completes.
            try {
                this.InitGirderPositionsDatasource(girderPositions);
            } catch (Exception ex) {
                string data = string.Join(",", girderPositions.LocationList.Select(x => x.XPosition).ToArray());
                LogService.Error("Exception refreshing the girder position screen data. List of positions: " + data + " (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Auto-property without its own notification; SelectionChanged raises the change by hand.
        /// </summary>
        public bool ShowDeepEqGrid { get; set; }
        /// <summary>
        /// The new-item placeholder is set after the source is attached, because the editable view
        /// exists only once a source is bound.
        /// </summary>
        private void InitGirderPositionsDatasource(IGirderPositions girderPositions) {
            this.SetPositionsTableDatasource(girderPositions);

            if (this._girderPositionsViewSource.View is IEditableCollectionView editableCollectionView) {
                editableCollectionView.NewItemPlaceholderPosition = NewItemPlaceholderPosition.AtEnd;
            }
        }

        public void SetPositionsTableDatasource(IGirderPositions girderPositions) {
            // Reassigns Source only when the list object differs, so re-selecting the same model
            // keeps the existing view and its current item.
            if (this._girderPositionsViewSource.Source != girderPositions.LocationList) {
                this._girderPositionsViewSource.Source = girderPositions.LocationList;
            }

            if (!this._girderPositionsViewSource.IsLiveSortingRequested || this._girderPositionsViewSource.SortDescriptions.Count == 0) {
                this._girderPositionsViewSource.IsLiveSortingRequested = true;
                this._girderPositionsViewSource.LiveSortingProperties.Add("Index");
                this._girderPositionsViewSource.SortDescriptions.Clear();
                this._girderPositionsViewSource.SortDescriptions.Add(new SortDescription("SortPosValue", ListSortDirection.Ascending));
            }

            this.RaisePropertyChanged(ExpressionUtilities.GetName(() => this.GirderPositionsView));
            this.RaisePropertyChanged(ExpressionUtilities.GetName(() => this.GirderPositions));
        }

        /// <summary>
        /// New rows get a "Trv"-prefixed name from SuggestNewElementName over the existing rows,
        /// and the next free frame after currentFrameNo, or an empty position when no frame is
        /// given. lastPossibleFrameNumber is not read.
        /// </summary>
        public GirderPosition CreateGirderPosition(string currentFrameNo, string lastPossibleFrameNumber = "") {
            GirderPosition returnItem;

            if (!string.IsNullOrEmpty(currentFrameNo)) {
                var nextFreeFrameNo = SuggestNextFreeFrameNo(currentFrameNo, this.GirderPositions.LocationList);
                returnItem = new(
                    DynamicObject.SuggestNewElementName("Trv", this.GirderPositions.LocationList),
                    nextFreeFrameNo);
            } else {
                returnItem = new(
                    DynamicObject.SuggestNewElementName("Trv", this.GirderPositions.LocationList),
                    string.Empty);
            }

            return returnItem;
        }

        /// <summary>
        /// Walks up to 100 candidate frames after the given one and returns the first number with
        /// no row whose XPosition equals "#" plus that number. The result is the bare number,
        /// without '#'. For example, with "#12" and rows "#13" and "#14", 13 and 14 are found and
        /// "15" is returned. If all 100 are taken, the input comes back unchanged. With an empty
        /// list the inner loop never assigns result, so the first pass returns an empty string.
        /// </summary>
        private static string SuggestNextFreeFrameNo(string currentFrameNo, RelationalList<GirderPosition> locationList) {
            var result = "";
            // The frame number is read by turning each '#' into a space, so "#12" gives 12 and the
            // search starts at 13; an offset after '+' is dropped first, and other text makes
            // int.Parse throw.
            var offsetIndex = currentFrameNo.IndexOf('+');
            var framePart = offsetIndex > 0 ? currentFrameNo.Substring(0, offsetIndex) : currentFrameNo;
            var startFrameNo = int.Parse(framePart.Replace('#', ' ')) + 1;
            for (var frameNo = startFrameNo; frameNo < startFrameNo + 100; frameNo++) {
                var freeFrame = false;
                foreach (var frPos in locationList) {
                    result = $"{frameNo}";
                    // In this loop freeFrame being true means the candidate is already used by a
                    // row.
                    if (frPos.XPosition == "#" + result) {
                        freeFrame = true;
                        break;
                    }
                }

                if (!freeFrame) {
                    return result;
                }
            }

            return currentFrameNo;
        }

        /// <summary>
        /// Replaces every row. The view is detached first and reattached in the finally block even
        /// if the model's SetLocations throws, which also restores sort settings and notifications.
        /// </summary>
        public void SetLocations(IList<GirderPosition> girderPositions) {
            this._girderPositionsViewSource.Source = null;
            try {
                this.GirderPositions.SetLocations(girderPositions);
            } finally {
                this.SetPositionsTableDatasource(this.GirderPositions);
            }
        }

        /// <summary>
        /// Adds each generated row whose XPosition is not present yet. On a match, the existing row
        /// is kept unless overwriteExisting is true, in which case it is removed and the new row is
        /// appended.
        /// </summary>
        public void MergeLocations(IList<GirderPosition> girderPositions, bool overwriteExisting) {
            // The cast keeps a reference to the live list, so lookups also see rows added earlier
            // in this loop: a later input row that repeats an XPosition counts as existing.
            IList<GirderPosition> currentGirderPositionList = (IList<GirderPosition>)this.GirderPositions.LocationList ?? this.GirderPositions.LocationList.ToList();
            foreach (GirderPosition row in girderPositions) {
                GirderPosition existingPosition = currentGirderPositionList.FirstOrDefault(elm => string.Equals(elm.XPosition, row.XPosition, StringComparison.InvariantCulture));
                if (existingPosition == null) {
                    this.GirderPositions.LocationList.Add(row);
                } else if (overwriteExisting) {
                    this.GirderPositions.LocationList.Remove(existingPosition);
                    this.GirderPositions.LocationList.Add(row);
                }
            }
        }

        #region IDisposable Members
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern; only the managed event subscription is released, and the flag
        /// makes repeated calls and late FrameTableChanged messages no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (this._disposed) {
                return;
            }

            if (disposing) {
                ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe(this._frameTableRefreshSubscriptionToken);
            }

            this._disposed = true;
        }
        #endregion IDisposable Members
        #region Delete empty rows
        /// <summary>
        /// Created lazily by the getter below and cached, so bindings always get the same command
        /// instance.
        /// </summary>
        protected RelayCommand _deleteEmptyRowsCommand;

        /// <summary>
        /// Gets the delete empty rows command.
        /// </summary>
        public ICommand DeleteEmptyRowsCommand {
            get {
                return this._deleteEmptyRowsCommand ?? (this._deleteEmptyRowsCommand = new RelayCommand(param => this.DeleteEmptyRows(param), param => this.CanDeleteEmptyRows(param)));
            }
        }

        /// <summary>
        /// Enables the command only when at least one row has neither a web frame nor a bulkhead.
        /// </summary>
        public bool CanDeleteEmptyRows(object parameter) {
            if (this.GirderPositions != null) {
                return this.GirderPositions.LocationList.Any(p => !p.HasWebframe && !p.HasBulkhead);
            }
            return false;
        }

        /// <summary>
        /// Deletes every row with neither a web frame nor a bulkhead inside one undo transaction,
        /// so a single undo restores them all. Errors are logged; the transaction is still closed
        /// and the wait cursor cleared.
        /// </summary>
        public void DeleteEmptyRows(object parameter)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                undoRedoService.BeginUndoTransaction(string.Empty);
                // Matches are copied to an array before removal, so the list is not changed while
                // it is being enumerated.
                var unusedLocations = this.GirderPositions.LocationList.Where(p => !p.HasWebframe && !p.HasBulkhead).ToArray();
                foreach (GirderPosition unusedLocation in unusedLocations)
                {
                    this.GirderPositions.LocationList.Remove(unusedLocation);
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
            finally
            {
                undoRedoService.EndUndoTransaction();
                System.Windows.Input.Mouse.OverrideCursor = null;
            }

            // Plot lines are refreshed after the transaction, whether or not the deletion
            // succeeded.
            if(this.GirderPositions is GirderPositions gp) {
                gp.UpdatePlotLines();
            }
        }
        #endregion Delete empty rows

        #region Copy all stringers to row
        protected RelayCommand _copyAllStringers;

        /// <summary>
        /// Gets the copy all stringers command.
        /// </summary>
        public ICommand CopyAllStringersCommand {
            get {
                return this._copyAllStringers ?? (this._copyAllStringers = new RelayCommand(param => this.CopyAllStringers(param), param => this.CanCopyAllStringers(param)));
            }
        }

        /// <summary>
        /// Needs a row as the command parameter; that row supplies the stringers.
        /// </summary>
        public bool CanCopyAllStringers(object parameter) {
            return this.GirderPositions != null && parameter is GirderPosition;
        }

        /// <summary>
        /// Replaces the stringer list of every other bulkhead row with copies of the parameter
        /// row's stringers, in one undo transaction. The source row is skipped by reference and
        /// does not itself need a bulkhead. Each copy is a new StringerPosition, so rows do not
        /// share stringer objects.
        /// </summary>
        public void CopyAllStringers(object parameter) {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            try {
                if (parameter is GirderPosition location) {
                    var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                    undoRedoService.BeginUndoTransaction(string.Empty);
                    var bulkheadLocations = this.GirderPositions.LocationList.Where(p => p.HasBulkhead);
                    foreach (GirderPosition bulkHeadLocation in bulkheadLocations) {
                        if (bulkHeadLocation != location) {
                            bulkHeadLocation.Stringers.Clear();

                            foreach (StringerPosition stringer in location.Stringers) {
                                bulkHeadLocation.Stringers.Add(new StringerPosition(stringer.DynamicName, stringer.ZPosition, stringer.IsAftOfBulkhead, stringer.ConnectionLength, stringer.LoadBreadth));
                            }
                        }
                    }

                    // Reached only when the copy loop completes; an exception skips this call and
                    // goes straight to logging.
                    undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex) {
                LogService.Error(ex);
            }
            
            if (this.GirderPositions is GirderPositions gp) {
                gp.UpdatePlotLines();
            }

            System.Windows.Input.Mouse.OverrideCursor = null;
        }
        #endregion Copy all stringers to row

        #region Populate Girder Positions
        /// <summary>
        /// Created on first access and reused, so the defaults written in SelectionChanged persist
        /// until the user runs the populate command.
        /// </summary>
        private PopulateGirderPositionsVM _populateVM;
        public PopulateGirderPositionsVM PopulateVM
        {
            get
            {
                return _populateVM ?? (_populateVM = new PopulateGirderPositionsVM());
            }
        }

        private RelayCommand _populatePositionsCommand;
        public ICommand PopulatePositionsCommand {
            get {
                return this._populatePositionsCommand ?? (this._populatePositionsCommand = new RelayCommand(param => this.PopulatePositions(param), param => this.CanPopulatePositions(param)));
            }
        }

        /// <summary>
        /// Requires a bound model, ship data from a prior selection, a frame table provider, and
        /// non-blank from and to frames.
        /// </summary>
        public bool CanPopulatePositions(object parameter) {
            return this.GirderPositions != null && this._shipData != null && this._frameTableProvider != null
                && !String.IsNullOrWhiteSpace(this.PopulateVM.FromFrame) && !String.IsNullOrWhiteSpace(this.PopulateVM.ToFrame);
        }

        /// <summary>
        /// Generates rows between the chosen frames from the frame table, then applies them in one
        /// undo transaction. MergeMode keeps existing rows, MergeModeOverwrite replaces rows with
        /// the same XPosition, and otherwise the whole list is replaced. The inner finally closes
        /// the transaction and clears the cursor; the outer catch logs generator or merge errors
        /// without rethrowing.
        /// </summary>
        public void PopulatePositions(object parameter) {
            try {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                var gen = new PositionTableGenerator(this._frameTableProvider);
                var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                try {
                    undoRedoService.BeginUndoTransaction(string.Empty);
                    IList<GirderPosition> girderList = gen.Generate(this._populateVM.FromFrame, this._populateVM.ToFrame, this._populateVM.Step, this._populateVM.DoWebFr, this._populateVM.DoTrBhd, this._populateVM.MaxNum);
                    if (this._populateVM.MergeMode) {
                        this.MergeLocations(girderList, false);
                    } else if (this._populateVM.MergeModeOverwrite) {
                        this.MergeLocations(girderList, true);
                    } else {
                        this.SetLocations(girderList);
                    }
                } finally {
                    undoRedoService.EndUndoTransaction();
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            } catch (Exception ex) {
                LogService.Error(ex);
            }
          
            if (this.GirderPositions is GirderPositions gp) {
                gp.UpdatePlotLines();
            }
        }

        /// <summary>
        /// Fixed help text shown with the populate options; it describes which calculations use
        /// bulkhead, web-frame and stringer positions.
        /// </summary>
        private const string _info = "Info: \n" +
                        " - Transverse bulkhead positions are used for\n" +
                        "   generation of compartments\n" +
                        " - Position of first web frames aft and forward of the transverse\n" +
                        "   bulkhead is required for sloshing calculations\n" +
                        "\n" +
                        "For CSR BC & OT tanker for oil:\n" +
                        " - Position of first and second web frames aft and forward of the\n" +
                        "   transverse bulkhead is required for calculation of stringer\n" +
                        "   corrections\n" +
                        " - Stringer positions on transverse bulkheads is required for\n" +
                        "   calculation of reduced effective net thickness for longitudinal\n" +
                        "   bulkheads between cargo tanks due to loads from transverse bulkhead\n" +
                        "   stringers in cargo tanks.\n";

        public string Info
        {
            get
            {
                return _info;
            }
        }
        #endregion Populate Girder Positions
    }
}
