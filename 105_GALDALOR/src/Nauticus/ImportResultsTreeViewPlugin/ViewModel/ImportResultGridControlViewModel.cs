/*
 * Holds the state behind an import-results grid: which main, detailed and to-hide result tables
 * are open, and which column drives the colour plot. Opening a table clears the column toggles,
 * syncs the grid with the workspace selection, then colour-plots the table's default column, or
 * resets the plot if it has none. A colour plot merges the main table's values with those of the
 * detailed and to-hide tables into one ColorPlotDataChanged event, which is published on the event
 * aggregator. Grid selections flow the other way, into the workspace selection context, followed
 * by a SelectionChanged message. Subscribed colour-plot and visibility-filter messages either
 * clear the current plot column or replay the last successful plot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Algorithms;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel
{
    public class ImportResultGridControlViewModel : GALDALOR.Commons.Plugin.Model.Observable
    {
        /// <summary>
        /// Static, so it is shared by every instance, and it is written into each published plot as
        /// ViewCaseIndexToOverrideVisibility.
        /// </summary>
        public static int ImportResultViewCaseIndex { get; set; } = 5;

        /// <summary>
        /// Receives the rows that UpdateSelection matched. It is invoked directly, so it must be
        /// assigned before any selection update runs while a table is open.
        /// </summary>
        public Action<IList<object>> ActOnSelectionChanged;
        /// <summary>
        /// Receives the pair of main-table rows and detailed-table rows that
        /// UpdateSelectionWithDetails matched.
        /// </summary>
        public Action<Tuple<IList<object>, IList<object>>> ActOnDetailSelectionChanged;

        readonly Sesam.Commons.ApplicationCore.IEventAggregator _eventAggregator;
        readonly IWorkspaceService _workspaceService;

        public string ContainerName { get; }

        private IImportResultsTable _resultsTable;
        private IImportResultsTable _detailedresultsTable;
        private IImportResultsTable _resultsToHideTable;

        private bool _showHiddenColumns;
        private IColumnMetaData _currentColorPlotColumn;
        /// <summary>
        /// This field and _restoreIsResult hold the column and the isResult flag of the last plot
        /// that got past every reset branch. OnVisibilityFilterChanged replays them.
        /// </summary>
        private IColumnMetaData _restoreCurrentColorPlotColumn;
        private bool _restoreIsResult;
        private IColumnMetaData _currentColumn;
        /// <summary>
        /// ColorPlot sets this to false. OnVisibilityFilterChanged replays the plot only when a
        /// filter entry's Visible flag differs from this value.
        /// </summary>
        private bool _colorplotDetailed;

        private bool _isResultsToHideAvailable;
        private bool _isDetailedResultsAvailable;
        private bool _refreshColumns;

        public ImportResultGridControlViewModel(string containerName, Sesam.Commons.ApplicationCore.IEventAggregator eventAggregator, IWorkspaceService workspaceService)
        {
            ContainerName = containerName;
            _eventAggregator = eventAggregator;
            _workspaceService = workspaceService;
            _eventAggregator?.Subscribe<ColorPlotDataChanged>(OnColorPlotDataChanged);
            _eventAggregator?.Subscribe<VisibilityFilterChanged>(OnVisibilityFilterChanged);
        }

        public IWorkspaceService WorkspaceService => _workspaceService;

        private void UpdateSelection()
        {
            // The cast requires the current workspace to be a PluginWorkspace. Only
            // ScantlingsObjectBase objects from the selection are passed on.
            var ws = (PluginWorkspace)_workspaceService.CurrentWorkspace;
            UpdateSelection(ws.SelectionContext.SelectedObjects.OfType<ScantlingsObjectBase>());
        }

        internal void UpdateSelection(IEnumerable<object> selectionList)
        {
            // When no table is open, the selection callback is not invoked at all.
            if (ResultsTable == null)
                return;

            MouseCursor.SetBusyState();

            // Only items implementing IReferencable<Guid> can be matched to rows; all other items
            // are dropped without notice.
            var selectionReferencedList = new List<IReferencable<Guid>>();
            foreach (var item in selectionList)
            {
                var referencable = item as IReferencable<Guid>;
                if (referencable != null)
                {
                    selectionReferencedList.Add(referencable);
                }
            }

            var selection = ResultsTable.GetSelectedRows(selectionReferencedList);

            if (DetailedResultsTable != null)
            {
                // This is a fallback: the detailed table is searched only when the main table
                // matched nothing. As a result, the callback receives rows from just one of the
                // two tables.
                if (selection.Count == 0)
                {
                    selection = DetailedResultsTable.GetSelectedRows(selectionReferencedList);
                }
            }

            ActOnSelectionChanged(selection);

        }

        internal bool UpdateSelectionWithDetails(List<object> selectionList)
        {
            // Returns false without invoking the callback when either table is missing or the list
            // is empty. Otherwise it returns true, even if no row matched.
            if (ResultsTable == null || DetailedResultsTable == null || selectionList.Count <= 0)
                return false;

            MouseCursor.SetBusyState();

            var selectionReferencedList = new List<IReferencable<Guid>>();
            foreach (var item in selectionList)
            {
                var referencable = item as IReferencable<Guid>;
                if (referencable != null)
                {
                    selectionReferencedList.Add(referencable);
                }
            }

            var resultSelection = ResultsTable.GetSelectedRows(selectionReferencedList);
            // Unlike UpdateSelection, both tables are always queried here, with no fallback
            // between them.
            var detailResultSelection = DetailedResultsTable.GetSelectedRows(selectionReferencedList);

            ActOnDetailSelectionChanged(new Tuple<IList<object>, IList<object>>(resultSelection, detailResultSelection));
            return true;
        }

        public IColumnMetaData CurrentColorPlotColumn
        {
            get => _currentColorPlotColumn;
            set
            {
                _currentColorPlotColumn = value;
                RaisePropertyChanged(nameof(CurrentColorPlotColumn));
            }
        }
        public IColumnMetaData CurrentColumn
        {
            get => _currentColumn;
            set
            {
                _currentColumn = value;
                RaisePropertyChanged(nameof(CurrentColumn));
            }
        }

        /// <summary>
        /// Plots the whole tables: no allowed parents or children are passed, the legend is marked
        /// as updated, and the plot is flagged as not detailed.
        /// </summary>
        public void ColorPlot(IColumnMetaData currentColumn, bool isResult, bool forceShowResults = false)
        {
            ColorPlotForCombinedResultTables(ResultsTable, DetailedResultsTable, ResultsToHideTable, currentColumn, isResult, forceShowResults, false, null, null, true);
            _colorplotDetailed = false;
        }

        private void ColorPlotForCombinedResultTables(IImportResultsTable resultsTable, IImportResultsTable detailedResultsTable, 
            IImportResultsTable resultsToHideTable, IColumnMetaData currentColumn, bool isResult, bool forceShowResults,
            bool isDetailedResultPlot, List<object> allowedParents, List<object> allowedChildren, bool legendUpdated)
        {
            // The main table supplies the base plot data, restricted to allowedParents when these
            // are given. If it returns null while a table is open, the plot is reset and the
            // current column cleared. If no table is open, the method returns without resetting.
            var colorPlotDataChanged = resultsTable?.GetColorPlotDataFor(currentColumn, isResult, allowedParents);
            if (colorPlotDataChanged == null)
            {
                if (resultsTable == null)
                    return;

                PlotImportCommands.ResetResultColorPlot(_eventAggregator);
                CurrentColorPlotColumn = null;
                return;
            }

            // Detail data is fetched only when allowedChildren is given. So ColorPlot and
            // DataGridSelectionChanged, which pass null here, plot the main and to-hide data only.
            var colorPlotDetailedResultsDataChanged = allowedChildren == null ? null :
                   detailedResultsTable?.GetColorPlotDataFor(currentColumn, isResult, allowedChildren);
            if (detailedResultsTable != null && allowedChildren != null && colorPlotDetailedResultsDataChanged == null)
            {
                PlotImportCommands.ResetResultColorPlot(_eventAggregator);
                CurrentColorPlotColumn = null;
                return;
            }

            // The to-hide table is always plotted on its own default column, not on currentColumn,
            // and with no row restriction.
            var resultsToHideCurrentColumn = ResultsToHideTable?.GetDefaultColorPlotColumn();
            var colorPlotDataChangedToHide = resultsToHideTable?.GetColorPlotToHideDataFor(resultsToHideCurrentColumn, isResult, null);
            if (resultsToHideTable != null && colorPlotDataChangedToHide == null)
            {
                PlotImportCommands.ResetResultColorPlot(_eventAggregator);
                CurrentColorPlotColumn = null;
                return;
            }

            //Copy values in combined Result and Details table
            if (colorPlotDataChanged != null)
            {
                var colorPlotChangedData = colorPlotDataChanged;
                // The object returned by the main table is changed in place, and this same
                // instance is the one that gets published.
                colorPlotChangedData.IsDetailedResultPlot = isDetailedResultPlot;
                colorPlotChangedData.ViewCaseIndexToOverrideVisibility = ImportResultViewCaseIndex;
                colorPlotChangedData.LegendUpdated = legendUpdated;

                // ParentResultValueMap starts as a copy of the main data. Any key that later shows
                // up in the detail or to-hide data is removed from it, so it ends up holding only
                // the keys unique to the main table.
                colorPlotChangedData.ParentResultValueMap = colorPlotChangedData.Data.ToDictionary(c => c.Key, c => c.Value);

                if (colorPlotDetailedResultsDataChanged != null && colorPlotDetailedResultsDataChanged != null)
                {
                    var colorPlotDetailedResultsData = colorPlotDetailedResultsDataChanged;
                    // Merge rule: when a key clashes, the main value stays in Data and the key
                    // leaves ParentResultValueMap; new keys are added to Data only. For example,
                    // main {A,B} merged with detail {B,C} gives Data {A,B,C}, with B keeping its
                    // main value, and ParentResultValueMap {A}.
                    foreach (var keyValuePair in colorPlotDetailedResultsData.Data)
                    {
                        if(colorPlotChangedData.Data.ContainsKey(keyValuePair.Key))
                            colorPlotChangedData.ParentResultValueMap.Remove(keyValuePair.Key);
                        else
                            colorPlotChangedData.Data.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                // The same rule applies to the to-hide data. Because the detail data is merged
                // first, a key missing from the main table takes its value from the detail data
                // before the to-hide data is considered.
                if (colorPlotDataChangedToHide != null && colorPlotDataChangedToHide != null)
                {
                    var colorPlotDataToHide = colorPlotDataChangedToHide;
                    foreach (var keyValuePair in colorPlotDataToHide.Data)
                    {
                        if (colorPlotChangedData.Data.ContainsKey(keyValuePair.Key))
                            colorPlotChangedData.ParentResultValueMap.Remove(keyValuePair.Key);
                        else
                            colorPlotChangedData.Data.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }

            // These lines are reached only when no branch above reset the plot, so the restore
            // fields always describe a plot that was actually published.
            CurrentColorPlotColumn = currentColumn;
            _restoreCurrentColorPlotColumn = currentColumn;
            _restoreIsResult = isResult;

            ChangeColorCodeCommand.ResultsAvailable = true;
            _eventAggregator.Publish(colorPlotDataChanged);
        }

        public void OpenResultsTable(IImportResultsTable resultsTable, IImportResultsTable resultsToHideTable = null, IImportResultsTable detailedResultsTable = null)
        {
            // Reopening the table that is already open does nothing, and the detailed and to-hide
            // arguments are ignored. The only exception is when both are null, in which case the
            // plot is reset again.
            if (ResultsTable == resultsTable)
            {
                if (resultsTable == null)
                    PlotImportCommands.ResetResultColorPlot(_eventAggregator);
                return;
            } 

            ResultsTable = resultsTable;
            DetailedResultsTable = detailedResultsTable;
            ResultsToHideTable = resultsToHideTable;
            // The column toggles start cleared for each newly opened table.
            ShowHiddenColumns = false;
            RefreshColumns = false;
            // The grid selection is synced with the workspace before plotting, so
            // ActOnSelectionChanged must already be assigned.
            UpdateSelection();
            var currentColumn = ResultsTable?.GetDefaultColorPlotColumn();
            // If the table offers a default column, it is plotted. Otherwise the restore state is
            // cleared, ChangeColorCodeCommand is told that no results are available, and the plot
            // is reset.
            if (currentColumn != null)
            {
                ColorPlot(currentColumn, true);
                return;
            }

            CurrentColorPlotColumn = null;
            _restoreCurrentColorPlotColumn = null;
            _restoreIsResult = true;
            ChangeColorCodeCommand.ResultsAvailable = false;
            PlotImportCommands.ResetResultColorPlot(_eventAggregator);
        }

        public void CloseResultsTable()
        {
            // Setting DetailedResultsTable to null also drops IsDetailedResultsAvailable to false
            // through its setter.
            ResultsTable = null;
            DetailedResultsTable = null;
            PlotImportCommands.ResetResultColorPlot(_eventAggregator);
        }

        public IImportResultsTable ResultsTable
        {
            get => _resultsTable;
            // This setter raises PropertyChanged even when the value is unchanged. Only
            // OpenResultsTable and CloseResultsTable assign it.
            private set
            {
                _resultsTable = value;
                RaisePropertyChanged(nameof(ResultsTable));
            }
        }

        public IImportResultsTable ResultsToHideTable
        {
            get => _resultsToHideTable;
            internal set
            {
                // The equality guard avoids repeated notifications. IsResultsToHideAvailable is
                // derived from the table here and is never set on its own.
                if (_resultsToHideTable == value)
                    return;

                _resultsToHideTable = value;
                RaisePropertyChanged(nameof(ResultsToHideTable));
                IsResultsToHideAvailable = _resultsToHideTable != null;
            }
        }
        public bool IsResultsToHideAvailable
        {
            get => _isResultsToHideAvailable;
            private set
            {
                if (_isResultsToHideAvailable == value) return;
                _isResultsToHideAvailable = value;
                RaisePropertyChanged(nameof(IsResultsToHideAvailable));
            }
        }
        public IImportResultsTable DetailedResultsTable
        {
            get => _detailedresultsTable;
            internal set
            {
                // This follows the same pattern as ResultsToHideTable: the availability flag
                // mirrors whether a table is set.
                if (_detailedresultsTable == value)
                    return;

                _detailedresultsTable = value;
                RaisePropertyChanged(nameof(DetailedResultsTable));
                IsDetailedResultsAvailable = _detailedresultsTable != null;
            }
        }
        public bool IsDetailedResultsAvailable
        {
            get => _isDetailedResultsAvailable;
            private set
            {
                if (_isDetailedResultsAvailable == value) return;
                _isDetailedResultsAvailable = value;
                RaisePropertyChanged(nameof(IsDetailedResultsAvailable));
            }
        }

        public bool ShowHiddenColumns
        {
            get => _showHiddenColumns;
            set
            {
                if (_showHiddenColumns == value) return;
                _showHiddenColumns = value;
                RaisePropertyChanged(nameof(ShowHiddenColumns));
            }
        }

        public bool RefreshColumns
        {
            get => _refreshColumns;
            set
            {
                if (_refreshColumns == value) return;
                _refreshColumns = value;
                RaisePropertyChanged(nameof(RefreshColumns));
            }
        }

        private bool ResultsVisible(PluginWorkspace workspace)
        {
            // Returns false when the workspace is null, no Result filter exists, or that filter is
            // hidden.
            var filter = workspace?.FilterContext.Get(SelectionFilterEnum.Result);
            if (filter != null && filter.Visible)
                return true;

            return false;
        }

        private bool LimitsVisible(PluginWorkspace workspace)
        {
            if (IsLimitsTable())
            {
                var filter = workspace?.FilterContext.Get(SelectionFilterEnum.Limits);
                if (filter != null && filter.Visible)
                    return true;
            }
            return false;
        }

        private bool IsLimitsTable()
        {
            // A detailed table counts as a limits table when its column metadata contains a
            // property named "LimitID". Without a detailed table, this is false.
            if (DetailedResultsTable != null)
                return DetailedResultsTable.MetaData.ColumnsMetaData.Any(c=>c.PropertyName == "LimitID");
            return false;
        }

        public void DataGridSelectionChanged(IEnumerable<object> selectedItems)
        {
            // Re-plots the current column over the whole tables without marking the legend as
            // updated, then pushes the selected rows into the workspace selection.
            ColorPlotForCombinedResultTables(ResultsTable, DetailedResultsTable, ResultsToHideTable, CurrentColorPlotColumn, true, true, false, null, null, false);
            DataGridSelectionChangedForTable(selectedItems, ResultsTable);
        }

        public object DetailedDataGridSelectionChanged(IEnumerable<object> selectedItems)
        {
            // With no column plotted, a detail selection changes neither the plot nor the
            // workspace selection, and the method returns null.
            if (CurrentColorPlotColumn == null)
            {
                return null;
            }

            List<object> allowedObjects = new List<object>();
            foreach (var detail in selectedItems.ToList())
            {
                // First pass: collects every main-table row that spans each selected detail row. A
                // parent shared by several selected details is added once per detail.
                var parents = ResultsTable.DataSet.Where(c => GenerateColumnsFromImportMetaData.FilterChildrenObjectsSpanRow(detail, c)).ToList();
                allowedObjects.AddRange(parents);
            }
            var firstParent = allowedObjects.FirstOrDefault();
            List<object> allowedDetailedResultObjects = new List<object>();

            // Second pass: collects all children of those parents. This widens the plot to the
            // siblings of the selected detail rows.
            foreach (var parent in allowedObjects.ToList())
            {
                var childrens = DetailedResultsTable.DataSet.Where(c => GenerateColumnsFromImportMetaData.FilterChildrenObjectsSpanRow(c, parent)).ToList();
                allowedDetailedResultObjects.AddRange(childrens);
            }

            // The plot is restricted to these parents and children and flagged as detailed, so
            // only those rows are coloured. The method then returns the first parent found, or
            // null if there is none.
            ColorPlotForCombinedResultTables(ResultsTable, DetailedResultsTable, ResultsToHideTable, CurrentColorPlotColumn, true, true, true, allowedObjects, allowedDetailedResultObjects, false);
            DataGridSelectionChangedForTable(selectedItems, DetailedResultsTable);

            return firstParent;
        }

        private void DataGridSelectionChangedForTable(IEnumerable<object> selectedItems, IImportResultsTable resultsTable)
        {
            // The first non-null referencable replaces the workspace selection, and later ones are
            // added to it. For example, items A and B give SetSelected(A) followed by
            // AddSelected(B).
            bool first = false;

            var ws = (PluginWorkspace)_workspaceService.CurrentWorkspace;
            foreach (var referencable in resultsTable.GetReferencables(selectedItems))
                if (referencable != null)
                {

                    if (first)
                    {
                        ws.SelectionContext.AddSelected(referencable);
                    }
                    else
                    {
                        ws.SelectionContext.SetSelected(referencable);
                        first = true;
                    }
                }
            // If no referencable was found, the workspace selection is left untouched and no
            // message is published.
            if (!first)
                return;

            // The message carries this instance as Sender, so receivers can tell where the
            // selection came from.
            _eventAggregator.Publish(new SelectionChanged() { Item = ws.CurrentItem, Selected = ws.SelectionContext.SelectedObjects, Sender = this });
        }

        public void OnColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged)
        {
            // Messages about 3D plots never clear the current column.
            if (colorPlotDataChanged.Is3d)
                return;

            //Only reset CurrentColumn if Deform or Color code has chanedg, NOT VisiblitiyMesh or DeletedElement
            if (!(colorPlotDataChanged.ElementColorCase == ElementColorCase.Deform ||
                  colorPlotDataChanged.ElementColorCase == ElementColorCase.VerificationPlot))
                return;

            CurrentColorPlotColumn = null;
        }
        private void OnVisibilityFilterChanged(VisibilityFilterChanged visibilityFilter)
        {
            //Check visibility of Results, check if Deform or colorcode plot
            if (!(visibilityFilter.Sender is SelectionAndViewViewModel))
                return;

            if (!(visibilityFilter.FilterEntry.ItemType == SelectionFilterEnum.Imprta_ResultsTable ||
                visibilityFilter.FilterEntry.ItemType == SelectionFilterEnum.Imprta_ResultsTable_Columns_Plot_Result ||
                visibilityFilter.FilterEntry.ItemType == SelectionFilterEnum.Scantlings_Results_All ||
                visibilityFilter.FilterEntry.ItemType == SelectionFilterEnum.Scantlings_Results_All))
                return;

            // _colorplotDetailed is false whenever ColorPlot has run, so the replay happens when a
            // matching entry becomes visible, provided the Result filter is visible too. The
            // replay uses the stored column and flag, which are null and true after opening a
            // table that had no default column.
            if (visibilityFilter.FilterEntry.Visible != _colorplotDetailed)
            {
                var ws = (_workspaceService.CurrentWorkspace as PluginWorkspace);
                if (!ResultsVisible(ws))
                    return;
                //Only when plot activated, update plot
                ColorPlot(_restoreCurrentColorPlotColumn, _restoreIsResult, false);
            }
        }
    }
}
