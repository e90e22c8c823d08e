/*
 * Extension methods on observable lists of selectable items for reading, clearing and removing the
 * selection.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace SyteLio.Interfaces
{
    /// <summary>
    /// Selection helpers for lists of selectable view models.
    /// </summary>
    public static class SelectableExtensions
    {
        public static ObservableCollection<T> GetSelected<T>(this ObservableCollection<T> items) where T : ISelectable
        {
            // Returns a new collection, so adding to or removing from it leaves the source list
            // unchanged, though the items are shared.
            return new ObservableCollection<T>(items.Where(i => i.Selected));
        }

        public static void DeselectAll<T>(this ObservableCollection<T> items) where T : ISelectable
        {
            foreach (T item in items)
                item.Selected = false;
        }

        public static void RemoveSelected<T>(this ObservableCollection<T> items) where T : ISelectable
        {
            // ToList takes a snapshot, because removing from the live collection while enumerating
            // it throws InvalidOperationException.
            foreach (T item in items.Where(i => i.Selected).ToList())
                items.Remove(item);
        }
    }
}
