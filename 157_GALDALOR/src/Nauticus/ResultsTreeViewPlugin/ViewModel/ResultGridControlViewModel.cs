/*
 * Keeps a results grid in step with the workspace. It holds a main results table and an optional
 * detailed table, maps grid rows to workspace objects in both directions, and drives colour,
 * profile and status plots by publishing messages on the event aggregator. OpenResultsTable is the
 * entry point: it swaps the tables, resyncs the selection, picks a default colour plot column and
 * publishes status plot data, while CloseResultsTable and a CrossSectionAnalysisCalculating
 * message clear things. The detailed table is used only when its metadata has a SpanId or EPPId
 * column and the matching workspace visibility filters are on. The last plot choice is remembered
 * so that ColorPlot can be replayed when such a filter changes.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Algorithms;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Behavior;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel
{
    public class ResultGridControlViewModel : GALDALOR.Commons.Plugin.Model.Observable
    {
        public string ContainerName { get; }
        /// <summary>
        /// Set by the view and called with the grid rows that match the workspace selection. It is
        /// invoked without a null check, so it must be assigned before UpdateSelection runs with a
        /// table open.
        /// </summary>
        public Action<IList<object>> ActOnSelectionChanged;
        /// <summary>
        /// Item1 holds rows of the main table and Item2 holds rows of the detailed table, matched
        /// from the two selection lists passed to UpdateSelectionWithDetails.
        /// </summary>
        public Action<Tuple<IList<object>, IList<object>>> ActOnDetailSelectionChanged;

        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceService _workspaceService; 
        
        private IResultsTable _resultsTable;
        private IResultsTable _detailedresultsTable;
        /// <summary>
        /// Static, so the value is shared by every instance of this view model and carries over
        /// between grids.
        /// </summary>
        private static bool _showHiddenColumns;
        private IColumnMetaData _currentColorPlotColumn;
        /// <summary>
        /// The remembered colour plot column and isResult flag are what OnVisibilityFilterChanged
        /// passes back into ColorPlot. A profile plot sets the column to null and the flag to true.
        /// </summary>
        private IColumnMetaData _restoreCurrentColorPlotColumn;
        private bool _restoreIsResult;
        private IColumnMetaData _currentProfilePlotColumn;
        private IColumnMetaData _restoreCurrentProfilePlotColumn;
        private IColumnMetaData _currentColumn;
        /// <summary>
        /// True when the last colour plot went to the detailed table. OnVisibilityFilterChanged
        /// compares it with a filter's new visibility to decide whether a replay is needed.
        /// </summary>
        private bool _colorplotDetailed;
        private bool _isDetailedResultsAvailable;
        private bool _refreshColumns;

        public ResultGridControlViewModel(string containerName, IEventAggregator eventAggregator,
            IWorkspaceService workspaceService)
        {
            ContainerName = containerName;
            _eventAggregator = eventAggregator;
            _workspaceService = workspaceService;

            // With a null aggregator the null-conditional calls skip all three subscriptions.
            _eventAggregator?.Subscribe<CrossSectionAnalysisCalculating>(OnCrossSectionAnalysisCalculating);
            _eventAggregator?.Subscribe<ColorPlotDataChanged>(OnColorPlotDataChanged);
            _eventAggregator?.Subscribe<VisibilityFilterChanged>(OnVisibilityFilterChanged);
        }

        public IWorkspaceService WorkspaceService 
        { 
            get => _workspaceService; 
        }

        private void OnCrossSectionAnalysisCalculating(CrossSectionAnalysisCalculating obj)
        {
            // A new cross-section analysis invalidates the shown results. Passing null clears both
            // tables and resets the plots; if no table was open, the equality branch in
            // OpenResultsTable still resets all three plots.
            OpenResultsTable(null);
        }

        private void UpdateSelection()
        {
            // A hard cast, so the current workspace must be a PluginWorkspace or an
            // InvalidCastException is thrown.
            var workspace = (PluginWorkspace)_workspaceService.CurrentWorkspace;
            UpdateSelection(workspace.SelectionContext.SelectedObjects.OfType<WorkspaceObject>());
        }


        internal void UpdateSelection(IEnumerable<WorkspaceObject> selectedObjects)
        {
            // With no table open, nothing is done and the callback is not called.
            if (ResultsTable == null)
            {
                return;
            }

            MouseCursor.SetBusyState();
            var rows = selectedObjects == null
                ? new List<object>()
                : ResultsTable.GetSelectedRows(selectedObjects);

            // If the selected objects match no main row, the detailed table is tried instead. The
            // callback then receives rows from whichever table matched.
            if (DetailedResultsTable != null && selectedObjects != null && rows.Count == 0)
                rows = DetailedResultsTable.GetSelectedRows(selectedObjects);

            ActOnSelectionChanged(rows);
        }

        internal bool UpdateSelectionWithDetails(List<List<WorkspaceObject>> selectionListList)
        {
            // Expects exactly two lists: index 0 holds objects for the main table and index 1
            // objects for the detailed table. It returns false without acting if either table is
            // missing or the count differs. A null list inside the pair yields an empty row list
            // for that table.
            if (ResultsTable == null || DetailedResultsTable == null || (selectionListList.Count != 2))
            {
                return false;
            }

            MouseCursor.SetBusyState();
            var rows = selectionListList[0] == null ? new List<object>() : ResultsTable.GetSelectedRows(selectionListList[0]);
            var subRows = selectionListList[1] == null ? new List<object>() : DetailedResultsTable.GetSelectedRows(selectionListList[1]);

            ActOnDetailSelectionChanged(new Tuple<IList<object>, IList<object>>(rows, subRows));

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

        public IColumnMetaData CurrentProfilePlotColumn
        {
            get => _currentProfilePlotColumn;
            set
            {
                _currentProfilePlotColumn = value;
                RaisePropertyChanged(nameof(CurrentProfilePlotColumn));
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

        public void ColorPlot(IColumnMetaData currentColumn, bool isResult, bool forceShowResults = false)
        {
            var wasDetailedShown = false;
            // Colour-plots the detailed table only when one exists and span or EPP items are
            // visible in the workspace; otherwise the main table is used. _colorplotDetailed
            // records which table was used.
            if (IsDetailedResultsAvailable)
            {
                var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                if (SpansVisible(workspace) || EppsVisible(workspace))
                {
                    ColorPlotForResultTable(DetailedResultsTable, currentColumn, isResult, forceShowResults, true);
                    wasDetailedShown = true;
                    _colorplotDetailed = true;
                }
            }

            if (!wasDetailedShown)
            {
                ColorPlotForResultTable(ResultsTable, currentColumn, isResult, forceShowResults, false);
                _colorplotDetailed = false;
            }
        }

        private void ColorPlotForResultTable(IResultsTable resultsTable, IColumnMetaData currentColumn, bool isResult, bool forceShowResults, bool isDetailedResultPlot)
        {
            // A null table gives null data, which the branch below turns into an early return.
            var changedData = resultsTable?.GetColorPlotDataFor(currentColumn, isResult);

            if (changedData == null)
            {
                if (resultsTable == null)
                {
                    return;
                }

                // The table has no plot data for the column, so the colour plot is reset and every
                // concrete ColumnMetaData has its colour plot disabled. Other IColumnMetaData
                // implementations are skipped by the as-cast.
                PlotCommands.ResetResultColorPlot(_eventAggregator);
                CurrentColorPlotColumn = null;

                if (resultsTable.MetaData != null)
                {
                    foreach (var c in resultsTable.MetaData.ColumnsMetaData)
                    {
                        (c as ColumnMetaData)?.DisableColorPlotForTable();
                    }
                }
            }
            else
            {
                if (changedData != null)
                {
                    ColorPlotDataChanged data = changedData;
                    // Marks on the message whether it came from the detailed table, before it is
                    // published.
                    data.IsDetailedResultPlot = isDetailedResultPlot;
                }
                CurrentColorPlotColumn = currentColumn;
                // Remembered for replay. The profile restore column is cleared because a colour
                // plot replaces any profile plot, which is reset just before publishing.
                _restoreCurrentColorPlotColumn = currentColumn;
                _restoreIsResult = isResult;
                _restoreCurrentProfilePlotColumn = null;

                ChangeColorCodeCommand.ResultsAvailable = true;
                PlotCommands.ResetProfilePlot(_eventAggregator);
                _eventAggregator.Publish(changedData);
            }
        }

        public void ProfilePlot(IColumnMetaData currentColumn, bool usePercentColors = false)
        {
            // Profile plots always use the main table, so ResultsTable must be non-null here. Null
            // plot data leaves all state unchanged.
            var changedData = ResultsTable.GetProfilePlotDataFor(currentColumn, usePercentColors);
            if (changedData == null)
            {
                return;
            }

            CurrentProfilePlotColumn = currentColumn;
            // Clearing the colour restore column means a later filter-driven replay passes a null
            // column to ColorPlot.
            _restoreCurrentColorPlotColumn = null;
            _restoreIsResult = true;
            _restoreCurrentProfilePlotColumn = currentColumn;

            ChangeColorCodeCommand.ResultsAvailable = true;
            PlotCommands.ResetResultColorPlot(_eventAggregator);
            _eventAggregator.Publish(changedData);
        }

        public void OpenResultsTable(IResultsTable resultsTable, IResultsTable detailedResultsTable = null)
        {
            // Tables are compared by reference. If it is the same table, nothing is reloaded; when
            // both are null, the three plots are still reset.
            if (ResultsTable == resultsTable)
            {
                if (resultsTable == null)
                {
                    PlotCommands.ResetResultColorPlot(_eventAggregator);
                    PlotCommands.ResetProfilePlot(_eventAggregator);
                    PlotCommands.ResetStatusPlot(_eventAggregator);
                }

                return;
            }

            // The tables are assigned before UpdateSelection and ColorPlot because both read them.
            // ColorPlot also relies on IsDetailedResultsAvailable, which the DetailedResultsTable
            // setter updates.
            ResultsTable = resultsTable;
            DetailedResultsTable = detailedResultsTable;
            ShowHiddenColumns = _showHiddenColumns;
            RefreshColumns = false;
            // The current workspace selection is mapped onto the rows of the new table.
            UpdateSelection();

            PlotCommands.ResetProfilePlot(_eventAggregator);

            // The table chooses its own default column. A null table yields null, which takes the
            // else branch: the restore state is cleared and ChangeColorCodeCommand is told that no
            // results are available.
            var defaultColumn = ResultsTable?.GetDefaultColorPlotColumn();

            if (defaultColumn != null)
            {
                ColorPlot(defaultColumn, true);
            }
            else
            {
                CurrentColorPlotColumn = null;
                _restoreCurrentColorPlotColumn =null;
                _restoreCurrentProfilePlotColumn = null;
                _restoreIsResult = true;
                ChangeColorCodeCommand.ResultsAvailable = false;
                PlotCommands.ResetResultColorPlot(_eventAggregator);
            }

            // Status plot data comes from the new table. With no table, the status plot is reset
            // instead.
            if (ResultsTable != null)
            {            
                _eventAggregator.Publish(ResultsTable.GetStatusPlotData());
            }
            else
            {
                PlotCommands.ResetStatusPlot(_eventAggregator);
            }
        }

        /// <summary>
        /// Unlike OpenResultsTable(null), this leaves CurrentColorPlotColumn, the restore fields
        /// and the selection unchanged.
        /// </summary>
        public void CloseResultsTable()
        {
            ResultsTable = null;
            DetailedResultsTable = null;
            PlotCommands.ResetResultColorPlot(_eventAggregator);
            PlotCommands.ResetProfilePlot(_eventAggregator);
            PlotCommands.ResetStatusPlot(_eventAggregator);
        }

        public IResultsTable ResultsTable
        {
            get => _resultsTable;
            private set
            {
                _resultsTable = value;
                RaisePropertyChanged(nameof(ResultsTable));
            }
        }

        public IResultsTable DetailedResultsTable
        {
            get => _detailedresultsTable;
            internal set
            {
                // Assigning the same reference raises no notification. IsDetailedResultsAvailable
                // then follows whether the table is null.
                if (_detailedresultsTable == value)
                {
                    return;
                }

                _detailedresultsTable = value;
                RaisePropertyChanged(nameof(DetailedResultsTable));
                IsDetailedResultsAvailable = (_detailedresultsTable != null);

            }
        }

        public bool IsDetailedResultsAvailable
        {
            get => _isDetailedResultsAvailable;
            private set
            {
                if (_isDetailedResultsAvailable == value)
                {
                    return;
                }

                _isDetailedResultsAvailable = value;
                RaisePropertyChanged(nameof(IsDetailedResultsAvailable));
            }
        }

        public bool ShowHiddenColumns
        {
            get => _showHiddenColumns;
            set
            {
                if (_showHiddenColumns == value)
                {
                    return;
                }

                _showHiddenColumns = value;
                RaisePropertyChanged(nameof(ShowHiddenColumns));
            }
        }

        public bool RefreshColumns
        {
            get => _refreshColumns;
            set
            {
                if (_refreshColumns == value)
                {
                    return;
                }

                _refreshColumns = value;
                RaisePropertyChanged(nameof(RefreshColumns));
            }
        }

        private bool ResultsVisible(PluginWorkspace workspace)
        {
            // True only if the Result filter entry exists and is visible. A null workspace or a
            // missing entry gives false.
            var entry = workspace?.FilterContext.Get(SelectionFilterEnum.Result);
            if (entry != null && entry.Visible) return true;
            return false;
        }

        private bool EppsVisible(PluginWorkspace workspace)
        {
            // Applies only to a detailed table with an EPPId column. It is true if either the
            // EppStiffener filter or the Epp filter is visible.
            if (IsEPPTable())
            {
                var entry = workspace?.FilterContext.Get(SelectionFilterEnum.EppStiffener);
                if (entry != null && entry.Visible) return true;
                entry = workspace?.FilterContext.Get(SelectionFilterEnum.Epp);
                if (entry != null && entry.Visible) return true;
            }

            return false;
        }

        private bool SpansVisible(PluginWorkspace workspace)
        {
            // Applies only to a detailed table with a SpanId column. It is true if either the
            // Stiffener filter or the Prescriptived filter is visible.
            if (IsSpanTable())
            {
                var entry = workspace?.FilterContext.Get(SelectionFilterEnum.Stiffener);
                if (entry != null && entry.Visible) return true;
                var entry2 = workspace?.FilterContext.Get(SelectionFilterEnum.Prescriptived);
                if (entry2 != null && entry2.Visible) return true;
            }

            return false;
        }

        private bool IsEPPTable()
        {
            // Reads MetaData without a null check, so a set detailed table must carry metadata.
            // The column name match is an exact, case-sensitive string comparison.
            if(DetailedResultsTable != null)
                return DetailedResultsTable.MetaData.ColumnsMetaData.Any(c => c.PropertyName == "EPPId");
            else
                return false;
        }

        private bool IsSpanTable()
        {
            if (DetailedResultsTable != null)
                return DetailedResultsTable.MetaData.ColumnsMetaData.Any(c => c.PropertyName == "SpanId");
            else
                return false;
        }

        public void DataGridSelectionChanged(IEnumerable<object> selectedItems)
        {
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;

            // When span or EPP items are visible, each selected main row is expanded to every
            // detailed row that FilterEppStiffenerSpanRow pairs with it, passing the detailed row
            // first and the main row second. Those detailed rows then drive the workspace
            // selection. The whole detailed DataSet is scanned for each selected row.
            if (SpansVisible(workspace) || EppsVisible(workspace))
            {
                var subSelectedItems = new List<object>();
                foreach (var rowObject in selectedItems.ToList())
                {
                    var subRow = DetailedResultsTable.DataSet.Where(c => GenerateColumnsFromMetaData.FilterEppStiffenerSpanRow(c, rowObject)).ToList();
                    subSelectedItems.AddRange(subRow);
                }
                DataGridSelectionChangedForTable(subSelectedItems, DetailedResultsTable);
            }
            else 
            {
                DataGridSelectionChangedForTable(selectedItems, ResultsTable);
            }
        }

        public void DetailedDataGridSelectionChanged(IEnumerable<object> selectedItems)
        {
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            // This reverses DataGridSelectionChanged. If span or EPP items are hidden, each
            // detailed row is mapped to its main rows. The arguments are swapped so that the
            // detailed row is still passed first.
            if (SpansVisible(workspace) || EppsVisible(workspace))
            {
                DataGridSelectionChangedForTable(selectedItems, DetailedResultsTable);
            }
            else 
            {
                var subSelectedItems = new List<object>();
                foreach (var rowObject in selectedItems.ToList())
                {
                    var subRow = ResultsTable.DataSet.Where(c => GenerateColumnsFromMetaData.FilterEppStiffenerSpanRow(rowObject, c)).ToList();
                    subSelectedItems.AddRange(subRow);
                }
                DataGridSelectionChangedForTable(subSelectedItems, ResultsTable);
            }
        }

        private void DataGridSelectionChangedForTable(IEnumerable<object> selectedItems, IResultsTable resultsTable)
        {
            bool firstSelection = false;
            var workspace = (PluginWorkspace)_workspaceService.CurrentWorkspace;

            // The first non-null referencable replaces the workspace selection and later ones are
            // added to it. For example, [null, A, B] gives SetSelected(A), then AddSelected(B).
            foreach (var referencable in resultsTable.GetReferencables(selectedItems))
            {
                if (referencable != null)
                {
                    if (firstSelection)
                        workspace.SelectionContext.AddSelected(referencable);

                    else
                    {
                        workspace.SelectionContext.SetSelected(referencable);
                        firstSelection = true;
                    }
                }
            }

            // If nothing could be referenced, the workspace selection stays as it was and no
            // SelectionChanged message is published.
            if (!firstSelection)
                return;

            _eventAggregator.Publish(new SelectionChanged
            {
                Item = workspace.CurrentItem,
                Selected = workspace.SelectionContext.SelectedObjects,
                Sender = this
            });
        }

        public void OnColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged)
        {
            // 3D colour plots are ignored. Only ElementColorCase None or Priority clear the
            // current colour and profile columns.
            if (colorPlotDataChanged.Is3d)
                return;

            if (colorPlotDataChanged.ElementColorCase != ElementColorCase.None &&
                colorPlotDataChanged.ElementColorCase != ElementColorCase.Priority)
                return;

            CurrentColorPlotColumn = null;
            CurrentProfilePlotColumn = null;
        }

        private void OnVisibilityFilterChanged(VisibilityFilterChanged visibilityFilter)
        {
            // Reacts only to changes sent by SelectionAndViewViewModel for the Epp, EppStiffener,
            // Prescriptived or Stiffener filters.
            if (!(visibilityFilter.Sender is SelectionAndViewViewModel))
            {
                return;
            }
            if (visibilityFilter.FilterEntry.ItemType != SelectionFilterEnum.Epp && 
                visibilityFilter.FilterEntry.ItemType != SelectionFilterEnum.EppStiffener &&
                visibilityFilter.FilterEntry.ItemType != SelectionFilterEnum.Prescriptived &&
                visibilityFilter.FilterEntry.ItemType != SelectionFilterEnum.Stiffener)
            {
                return;
            }

            // A replay runs when the filter's new visibility differs from where the last colour
            // plot went. For example, if the plot is on the main table (false) and Stiffener
            // becomes visible (true), ColorPlot is rerun with the remembered column and can move
            // to the detailed table. It is skipped while the Result filter is hidden.
            if (visibilityFilter.FilterEntry.Visible != _colorplotDetailed)
            {
                var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                if (!ResultsVisible(workspace))
                    return;

                ColorPlot(_restoreCurrentColorPlotColumn, _restoreIsResult);
            }
        }
    }
}
