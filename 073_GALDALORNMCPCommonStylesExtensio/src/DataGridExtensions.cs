/*
 * Attached properties that link DataGrid selection to outside code. SelectedItems copies the
 * grid's selected items into a bound list on each selection change. ScrollSelectedItemIntoView,
 * when true, scrolls the selected item into view after selection or current-item changes. Its
 * handlers are added and removed as the flag toggles, with the current-item handler kept per grid
 * in a weak table so it can be unsubscribed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GALDALOR.NMCP.Common.Styles.Extensions
{
    public class DataGridExtensions
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached
            (
                "SelectedItems",
                typeof(System.Collections.IList),
                typeof(DataGridExtensions),
                new PropertyMetadata(null, OnSelectedItemsChanged)
            );

        public static void SetSelectedItems(System.Windows.DependencyObject element, System.Collections.IList items)
        {
            element.SetValue(SelectedItemsProperty, items);
        }

        public static System.Collections.IList GetSelectedItems(System.Windows.DependencyObject element)
        {
            return (System.Collections.IList)element.GetValue(SelectedItemsProperty);
        }

        /// <summary>
        /// Each change of this property, including setting a new list, adds another
        /// SelectionChanged handler. The handlers read the list through GetSelectedItems on every
        /// event, so they use whatever list is current.
        /// </summary>
        private static void OnSelectedItemsChanged(System.Windows.DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is DataGrid dg)
            {
                dg.SelectionChanged += (sender, args) =>
                {
                    // The list is cleared and then refilled in order from dg.SelectedItems, so
                    // after three rows are selected it holds exactly those three; a null list is
                    // skipped.
                    GetSelectedItems(dg)?.Clear();
                    foreach (var i in dg.SelectedItems)
                    {
                        GetSelectedItems(dg)?.Add(i);
                    }
                };
            }
        }


        public static readonly DependencyProperty ScrollSelectedItemIntoViewProperty =
            DependencyProperty.RegisterAttached(
                "ScrollSelectedItemIntoView",
                typeof(bool),
                typeof(DataGridExtensions),
                new PropertyMetadata(false, OnScrollSelectedItemIntoViewChanged));

        /// <summary>
        /// Maps each grid to its CurrentChanged delegate without keeping the grid alive, so the
        /// false branch can unsubscribe that same delegate instance.
        /// </summary>
        private static readonly ConditionalWeakTable<DataGrid, EventHandler> _currentChangedHandlers
            = new ConditionalWeakTable<DataGrid, EventHandler>();

        public static void SetScrollSelectedItemIntoView(DependencyObject element, bool value)
        {
            element.SetValue(ScrollSelectedItemIntoViewProperty, value);
        }

        public static bool GetScrollSelectedItemIntoView(DependencyObject element)
        {
            return (bool)element.GetValue(ScrollSelectedItemIntoViewProperty);
        }

        private static void OnScrollSelectedItemIntoViewChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (!(dependencyObject is DataGrid grid)) return;

            if ((bool)e.NewValue)
            {
                grid.SelectionChanged += ScrollSelectedItemIntoViewOnSelectionChanged;

                // mantemos uma WeakReference dentro do handler para permitir GC do DataGrid
                var weakDataGrid = new WeakReference<DataGrid>(grid);

                // The lambda captures only the weak reference, so the Items event source does not
                // hold the grid strongly through this handler.
                EventHandler handler = (sender, args) =>
                {
                    if (!weakDataGrid.TryGetTarget(out var g)) return;
                    ScrollSelectedItemIntoView(g);
                };

                // guarda o handler para poder remover depois
                _currentChangedHandlers.Add(grid, handler);
                grid.Items.CurrentChanged += handler;
            }
            else
            {
                grid.SelectionChanged -= ScrollSelectedItemIntoViewOnSelectionChanged;

                // Only grids that went through the true branch have an entry; for any other grid,
                // only the SelectionChanged handler is removed.
                if (_currentChangedHandlers.TryGetValue(grid, out var handler))
                {
                    grid.Items.CurrentChanged -= handler;
                    _currentChangedHandlers.Remove(grid);
                }
            }
        }

        private static void ScrollSelectedItemIntoViewOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is DataGrid grid)) return;
            ScrollSelectedItemIntoView(grid);
        }

        private static void ScrollSelectedItemIntoView(DataGrid dataGrid)
        {
            if (dataGrid.SelectedItem == null)
                return;

            // Background priority runs after layout and rendering work, letting the selection
            // settle first; SelectedItem is checked again because it may be cleared before the
            // callback runs.
            dataGrid.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (dataGrid.Items != null && dataGrid.SelectedItem != null)
                {
                    dataGrid.ScrollIntoView(dataGrid.SelectedItem);
                }
            }), DispatcherPriority.Background);
        }
    }
}
