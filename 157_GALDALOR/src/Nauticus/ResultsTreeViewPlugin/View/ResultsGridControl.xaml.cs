/*
 * Keeps the WPF DataGrid selection and the grid view model in step in both directions. The view
 * model calls the ActOnSelectionChanged and ActOnDetailSelectionChanged delegates installed in the
 * constructor; the control then replaces the grid selection, expands detail rows and scrolls the
 * selection into view. User selections flow back through DataGridSelectionChanged and
 * DetailedDataGridSelectionChanged. The _isSuspendedSelectionChanged and
 * _ignoreNextSelectionChangedForDetail flags stop programmatic or detail-driven changes from
 * echoing back. A selection pushed before the control is loaded is stored and applied on Loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Behavior;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.View
{
    public partial class ResultsGridControl : IUserControl
    {
        private readonly ResultGridControlViewModel _viewModel;

        /// <summary>
        /// Holds a selection that arrived before the control was loaded; starts empty so the Loaded
        /// handler always has a list to apply.
        /// </summary>
        private IList<object> SelectedObjects { get; set; } = new List<object>();

        public ResultsGridControl(ResultGridControlViewModel resultGridControlViewModel)
        {
            InitializeComponent();
            _viewModel = resultGridControlViewModel;
            // From here on, selection changes made in the view model reach this control through
            // these two delegates.
            _viewModel.ActOnSelectionChanged = ActOnSelectionChanged;
            _viewModel.ActOnDetailSelectionChanged = ActOnDetailSelectionChanged;
            DataContext = _viewModel;

            ContextMenuCopyCommand = new DelegateCommand(ContextMenuCopy_Execute, ContextMenuCopy_CanExecute);
            ContextMenuCopy.Command = ContextMenuCopyCommand;

            GridContextMenuCommands.BindCommands(this, _viewModel);
            // Applies any selection stored in SelectedObjects once the control is loaded and can
            // scroll.
            Loaded += HandleScrolling;
            PreviewMouseRightButtonUp += SelectColumnWhenHeaderClicked;
            Name = _viewModel.ContainerName;
        }

        private void SelectColumnWhenHeaderClicked(object sender, MouseButtonEventArgs e)
        {
            // A Run is a FrameworkContentElement, not a FrameworkElement, so header text clicked
            // inside a Run needs the second lookup.
            var clickedHeader = (e.OriginalSource as FrameworkElement)?.DataContext;
            if (clickedHeader == null)
                clickedHeader = (e.OriginalSource as Run)?.DataContext;
            if (clickedHeader == null)
                return;
            // Columns are matched by reference on their Header object; if none matches,
            // CurrentColumn is set to null.
            ResultsDataGrid.SetValue(DataGrid.CurrentColumnProperty, ResultsDataGrid.Columns.FirstOrDefault(c => c.Header == clickedHeader));
        }

        private void HandleScrolling(object sender, RoutedEventArgs e)
        {
            ActOnSelectionChangedCore(SelectedObjects, ResultsDataGrid);
        }

        private void ActOnSelectionChanged(IList<object> selectedObjects)
        {
            //Exit if no items
            if (ResultsDataGrid.Items == null) return;

            // Before load there is nothing to scroll, so the selection is only stored for
            // HandleScrolling; once loaded it is applied at once.
            if (IsLoaded)
                ActOnSelectionChangedCore(selectedObjects, ResultsDataGrid);
            else
                SelectedObjects = selectedObjects;
        }

        private async void ActOnSelectionChangedCore(IList<object> selectedObjects, DataGrid resultDataGrid)
        {
            // Finds the first and last selected items in view order: for items at indexes 40, 12
            // and 25 it returns the items at 12 and 40; an empty selection gives null and no
            // scrolling.
            var getItemsToScrollIntoView = Task.Run(() =>
            {
                if (selectedObjects.Count == 0)
                    return null;
                var sortings = selectedObjects.Select(item => new {Item = item, Index = ((CollectionView)resultDataGrid.Items).IndexOf(item)}).OrderBy(c => c.Index).ToArray();
                return new Tuple<object,object>(sortings.First().Item,sortings.Last().Item);
            });

            // The selection is rebuilt under the suspend flag so the SelectionChanged events
            // raised by Clear and Add are not reported back to the view model.
            using (new SuspendedSelectionChanged(this))
            {
                resultDataGrid.SelectedItems.Clear();
                foreach (var item in selectedObjects)
                {
                    resultDataGrid.SelectedItems.Add(item);
                }
            }

            // Scrolling waits for the index lookup that was started before the selection was
            // rebuilt.
            await getItemsToScrollIntoView;
            {
                var scrollTargets = getItemsToScrollIntoView.Result;
                if (scrollTargets == null)//Nothing to scroll into view
                    return;
                //In WPF 4.5 scrolling does not work well with virtualization (and virtualization is turned ON by default)
                //Scroll into view, brings into view only partially visible rows
                //ScrollIntoView() is not functioning well, so following approach is used

                //Scroll first to the bottom - making sure top selected item is before selected items
                if (selectedObjects.Count > 1)
                {
                    // With a single item both targets are the same, so this first pass is skipped.
                    resultDataGrid.ScrollIntoView(scrollTargets.Item2);
                    resultDataGrid.UpdateLayout();
                }
                //Now scroll and bring on top the group of selected items
                resultDataGrid.ScrollIntoView(scrollTargets.Item1);
            }
        }

        /// <summary>
        /// Scope used with using: it sets _isSuspendedSelectionChanged on creation and clears it on
        /// Dispose, so the flag is reset even if adding items throws.
        /// </summary>
        private class SuspendedSelectionChanged : IDisposable
        {
            private readonly ResultsGridControl _control;

            public SuspendedSelectionChanged(ResultsGridControl control)
            {
                _control = control;
                _control._isSuspendedSelectionChanged = true;
            }

            public void Dispose()
            {
                _control._isSuspendedSelectionChanged = false;
            }
        }

        private bool _isSuspendedSelectionChanged;
        /// <summary>
        /// Set once a detail grid selection has been reported, so the next outer SelectionChanged
        /// is skipped instead of overwriting it.
        /// </summary>
        private bool _ignoreNextSelectionChangedForDetail;

        /// <summary>
        /// Item1 holds the outer rows to select and Item2 the detail rows; after the outer
        /// selection is applied, each selected row's details are opened and the Item2 entries that
        /// FilterEppStiffenerSpanRow matches to that row are selected in its inner grid.
        /// </summary>
        private void ActOnDetailSelectionChanged(Tuple<IList<object>, IList<object>> selectedObjects)
        {
            if (ResultsDataGrid.Items == null)
                return;
            ActOnSelectionChanged(selectedObjects.Item1);
            foreach (var item in ResultsDataGrid.SelectedItems)
            {
                var row = (DataGridRow)ResultsDataGrid.ItemContainerGenerator.ContainerFromIndex(ResultsDataGrid.Items.IndexOf(item));
                // With virtualization an off-screen row has no container yet, so it is scrolled
                // into view and looked up again; if still null the row is skipped.
                if (row == null)
                {
                    //Ensure visibility of the row before fetching it from ItemContainerGenerator
                    ResultsDataGrid.ScrollIntoView(ResultsDataGrid.Items[ResultsDataGrid.Items.IndexOf(item)]);
                    row = (DataGridRow)ResultsDataGrid.ItemContainerGenerator.ContainerFromIndex(ResultsDataGrid.Items.IndexOf(item));
                }

                if (row != null)
                {
                    row.DetailsVisibility = Visibility.Visible;
                    // Layout is updated after showing the details so the inner DataGrid exists in
                    // the visual tree for FindVisualChild.
                    ResultsDataGrid.UpdateLayout();
                    var innerDataGrid = FindVisualChild<DataGrid>(row);

                    if (innerDataGrid != null)
                    {
                        var innerDataGridItem = selectedObjects.Item2.Where(item2 =>
                            GenerateColumnsFromMetaData.FilterEppStiffenerSpanRow(item2, item)).ToList();
                        if (innerDataGridItem.Count > 0)
                            ActOnSelectionChangedCore(innerDataGridItem, innerDataGrid);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search below obj: each child is tested and then searched before its next
        /// sibling, and the first T found is returned, or null if there is none.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                    return (T)child;
                var childItem = FindVisualChild<T>(child);
                if (childItem != null) return childItem;
            }
            return null;
        }

        public static DelegateCommand ContextMenuCopyCommand { get; set; }

        private void ContextMenuCopy_Execute()
        {
            // Headers are left out, so only the selected cell values reach the clipboard.
            ResultsDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
            ApplicationCommands.Copy.Execute(null, ResultsDataGrid);
        }

        private bool ContextMenuCopy_CanExecute()
        {
            // The copy menu item is enabled only while at least one cell is selected.
            return ResultsDataGrid.SelectedCells.Any();
        }

        /// <summary>
        /// Reports the user's outer row selection to the view model, except during a programmatic
        /// rebuild or once right after a detail grid selection.
        /// </summary>
        private void DataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isSuspendedSelectionChanged)
                return;
            if (_ignoreNextSelectionChangedForDetail)
            {
                _ignoreNextSelectionChangedForDetail = false;
                return;
            }

            _viewModel.DataGridSelectionChanged(((DataGrid)sender).SelectedItems.OfType<object>());
        }

        private void DeselectAllCellsOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing raises SelectionChanged, so the view model is told the selection is empty
            // unless a suspension or the detail flag is active.
            ResultsDataGrid.SelectedItems.Clear();
        }

        private void DetailedDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the routed event handled stops it bubbling to the outer grid's
            // SelectionChanged handler.
            e.Handled = true;
            if (!_isSuspendedSelectionChanged)
            {
                _viewModel.DetailedDataGridSelectionChanged(((DataGrid) sender).SelectedItems.OfType<object>());
                _ignoreNextSelectionChangedForDetail = true;
            }
        }

        private void DetailedDataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            ((DataGrid)sender).SelectedItems.Clear();
            // Resetting the flag keeps the next outer SelectionChanged from being skipped once
            // focus has left the detail grid.
            _ignoreNextSelectionChangedForDetail = false;
        }
    }
}
