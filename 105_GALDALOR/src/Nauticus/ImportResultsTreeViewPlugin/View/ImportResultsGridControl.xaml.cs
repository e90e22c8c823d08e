using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.DataGrid;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.View
{
    /// <summary>
    /// Interaction logic for ImportResultsGridControl.xaml
    /// </summary>
    public partial class ImportResultsGridControl : UserControl, IUserControl
    {
        private readonly ImportResultGridControlViewModel _viewModel;
        private bool _isSuspendedSelectionChanged = false;
        private IList<object> SelectedObjects { get; set; } = new List<object>();
        public ImportResultsGridControl(ImportResultGridControlViewModel resultGridControlViewModel)
        {
            InitializeComponent();
            _viewModel = resultGridControlViewModel;
            // The view model pushes selection into this control through these callbacks.
            _viewModel.ActOnSelectionChanged = ActOnSelectionChanged;
            _viewModel.ActOnDetailSelectionChanged = ActOnDetailSelectionChanged;

            DataContext = _viewModel;

            ContextMenuCopyCommand = new DelegateCommand(ContextMenuCopy_Execute, ContextMenuCopy_CanExecute);
            ContextMenuCopy.Command = ContextMenuCopyCommand;

            ImportGridContextMenuCommands.BindCommands(this, _viewModel);

            // Selection that arrives before Loaded is stored in SelectedObjects and applied here.
            Loaded += HandleScrolling;

            PreviewMouseRightButtonUp += SelectColumnWhenHeaderClicked;

            Name = _viewModel.ContainerName;
        }

        private void SelectColumnWhenHeaderClicked(object sender, MouseButtonEventArgs e)
        {
            // A right click on header text can come from a Run, which is not a FrameworkElement,
            // so its DataContext is checked separately.
            var clickedHeader = (e.OriginalSource as FrameworkElement)?.DataContext;
            if (clickedHeader == null)
            {
                clickedHeader = (e.OriginalSource as Run)?.DataContext;
            }
            if(clickedHeader == null)
                return;

            // Columns are matched by header reference; if none matches, CurrentColumn becomes
            // null.
            ImportResultsDataGrid.CurrentColumn = ImportResultsDataGrid.Columns.FirstOrDefault(c => c.Header == clickedHeader);
        }

        private void HandleScrolling(object sender, RoutedEventArgs e)
        {
            ActOnSelectionChangedCore(SelectedObjects, ImportResultsDataGrid);
        }

        private object LastParentSelected { get; set; }

        /// <summary>
        /// This invokes when tree node is selected. Only one tree node can be selected
        /// at time. This can also be source if grid detail item is expand and it source
        /// is track back to original parent.
        /// </summary>
        /// <param name="selectedObjects"></param>
        private void ActOnSelectionChanged(IList<object> selectedObjects)
        {
            // if this is first for new model, skip it since its done by View.Loaded event.
            if (ImportResultsDataGrid.Items == null)
                return;

            // The newest selection is kept for HandleScrolling, which applies it on the next load.
            SelectedObjects = selectedObjects;
            if (IsLoaded)
            {
                ActOnSelectionChangedCore(selectedObjects, ImportResultsDataGrid);
            }
        }

        /// <summary>
        /// Finds the lowest and highest grid index of the selection on the UI thread, then sets
        /// the selected items.
        /// </summary>
        private void ActOnSelectionChangedCore(IList<object> selectedObjects, DataGrid resultDataGrid)
        {
            // Center selected items.
            Tuple<object, object> scrollIntoView = null;
            if (selectedObjects.Count > 0)
            {
                var items = selectedObjects.Select(item => new
                {
                    Item = item,
                    Index = resultDataGrid.Items.IndexOf(item)
                }).OrderBy(c => c.Index).ToArray();

                scrollIntoView = new Tuple<object, object>(items.First().Item, items.Last().Item);
            }

            // suspend do not let selection changed event to call sender
            using (var ignoreNextSelectionChanged = new SuspendedSelectionChanged(this))
            {
                // The suspension stops this programmatic selection from being sent back to the
                // view model as a user change.
                resultDataGrid.SelectedItems.Clear();
                foreach (var item in selectedObjects)
                {
                    resultDataGrid.SelectedItems.Add(item);
                }
            }

            if (scrollIntoView == null) return;

            // For more than one item the last item is scrolled in first, then the first item, so
            // the view tries to show the whole range with the first item visible.
            if (selectedObjects.Count > 1)
            {
                resultDataGrid.ScrollIntoView(scrollIntoView.Item2);
                resultDataGrid.UpdateLayout();
            }

            resultDataGrid.ScrollIntoView(scrollIntoView.Item1);
        }

        /// <summary>
        /// Item1 holds the parent rows and Item2 holds the detail rows. Both lists are changed in
        /// place before the parent selection is applied.
        /// </summary>
        private void ActOnDetailSelectionChanged(Tuple<IList<object>, IList<object>> selectedObjects)
        {
            // if this is first for new model, skip it since its done by View.Loaded event.
            if (ImportResultsDataGrid.Items == null)
                return;

            //we need to track this one as User Control inside DataGrid do not maintain this one.
            var calledWithParentSelection = LastParentSelected;
            // LastParentSelected is null when there is no tracked parent, so detail rows and their
            // parents are dropped.
            if (LastParentSelected == null)
            {
                //if no parent is selected, it means user has deselected parent row.
                foreach (var item2 in selectedObjects.Item2)
                {
                    foreach (var item in selectedObjects.Item1.Where(i => GenerateColumnsFromImportMetaData.FilterChildrenObjectsSpanRow(item2, i)).ToList())
                    {
                        selectedObjects.Item1.Remove(item);
                    }
                }

                selectedObjects.Item2.Clear();
            }
            else
            {
                //if there is also parent selected, child selection will be removed if it doesn't match
                foreach (var item2 in selectedObjects.Item2.ToList())
                {
                    var related = selectedObjects.Item1.Where(i => GenerateColumnsFromImportMetaData.FilterChildrenObjectsSpanRow(item2, i)).ToList();
                    // A detail row is kept only if it has no related parent, or if one of its
                    // related parents is the tracked parent.
                    if (related.Count > 0 && related.All(c=>c != LastParentSelected))
                    {
                        selectedObjects.Item2.Remove(item2);
                    }
                }

                selectedObjects.Item1.Clear();
                selectedObjects.Item1.Add(LastParentSelected);
            }
            ActOnSelectionChanged(selectedObjects.Item1);
            // ActOnSelectionChanged sets off grid selection events that reset LastParentSelected,
            // so the earlier value is put back here.
            LastParentSelected = calledWithParentSelection;
            {
                // if something is still selected ensure its shown properly.
                foreach (var item in ImportResultsDataGrid.SelectedItems)
                {
                    var index = ImportResultsDataGrid.Items.IndexOf(item);
                    var row = (DataGridRow)ImportResultsDataGrid.ItemContainerGenerator.ContainerFromIndex(index);

                    // Rows are virtualized, so a row that is off screen has no container until it
                    // is scrolled into view.
                    if (row == null)
                    {
                        ImportResultsDataGrid.ScrollIntoView(ImportResultsDataGrid.Items[index]);
                        row = (DataGridRow)ImportResultsDataGrid.ItemContainerGenerator.ContainerFromIndex(index);
                    }

                    if (row == null) continue;

                    row.DetailsVisibility = Visibility.Visible;
                    // The layout update creates the details template so that the nested grid can
                    // be found in the visual tree.
                    ImportResultsDataGrid.UpdateLayout();

                    var childGrid = FindVisualChild<DataGrid>(row);

                    if (childGrid == null) continue;

                    var selectedChild = selectedObjects.Item2.Where(item2 => GenerateColumnsFromImportMetaData.FilterChildrenObjectsSpanRow(item2, item)).ToList();
                    if (selectedChild.Count > 0)
                    {
                        ActOnSelectionChangedCore(selectedChild, childGrid);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T, or null when there is
        /// none.
        /// </summary>
        static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    return (T)child;
                }

                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        public static DelegateCommand ContextMenuCopyCommand { get; set; }
        
        private void ContextMenuCopy_Execute()
        {
            // Copies cell values without column headers.
            ImportResultsDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
            ApplicationCommands.Copy.Execute(null, ImportResultsDataGrid);
        }

        private bool ContextMenuCopy_CanExecute()
        {
            return ImportResultsDataGrid.SelectedCells.Any();
        }

        /// <summary>
        /// Selection change can be only triggered by changing selected tree node
        /// which can only be done from outside this class. Also deselection of parent row
        /// in data grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While suspended, the change comes from code, so only the parent tracking is reset.
            if (_isSuspendedSelectionChanged)
            {
                //ignore parent state changes caused by selection made from within
                //it's expanded grids (aka details)

                LastParentSelected = null;
                return;
            }

            // This ignores the single parent-grid event caused by a click inside a detail grid.
            if (_ignoreNextSelectionChangedForDetail)
            {
                _ignoreNextSelectionChangedForDetail = false;
                return;
            }

            // A change that still includes the tracked parent row is not sent on to the view
            // model.
            if (LastParentSelected != null && ((DataGrid)sender).SelectedItems.Contains(LastParentSelected))
            {
                return;
            }

            LastParentSelected = null;

            _viewModel.DataGridSelectionChanged(((DataGrid)sender).SelectedItems.OfType<object>());
        }

        /// <summary>
        /// This is very important to remove all selection.
        /// </summary>
        private void DeselectAllCellsOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImportResultsDataGrid.SelectedItems.Clear();
        }

        private class SuspendedSelectionChanged : IDisposable
        {
            private readonly ImportResultsGridControl _control;

            public SuspendedSelectionChanged(ImportResultsGridControl control)
            {
                _control = control;
                _control._isSuspendedSelectionChanged = true;
            }

            public void Dispose()
            {
                _control._isSuspendedSelectionChanged = false;
            }
        }

        private void DetailedDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marked handled so the detail grid's SelectionChanged does not bubble up to the outer
            // grid's handler.
            e.Handled = true;

            if (_isSuspendedSelectionChanged)
                return;

            LastParentSelected = _viewModel.DetailedDataGridSelectionChanged(((DataGrid)sender).SelectedItems.OfType<object>());

            // The next outer-grid change comes from this detail click and must be skipped.
            _ignoreNextSelectionChangedForDetail = true;
        }

        private bool _ignoreNextSelectionChangedForDetail;

        private void DetailedDataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears the skip flag when focus leaves, so a later real outer selection is not lost.
            _ignoreNextSelectionChangedForDetail = false;
        }

        object IUserControl.Tag => base.Tag;
    }
}
