namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    /// <summary>
    /// An observable collection whose whole content can be replaced with a single reset notification.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Replaces all items with the given ones and raises one Reset change.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            Items.Clear();
            foreach (T item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Sorts the items by the comparison and raises one Reset change.
        /// </summary>
        public void Sort(System.Comparison<T> comparison)
        {
            var items = new List<T>(Items);
            items.Sort(comparison);
            ReplaceRange(items);
        }
    }
}
