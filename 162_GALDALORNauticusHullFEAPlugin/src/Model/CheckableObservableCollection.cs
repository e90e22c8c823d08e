/*
 * Observable collection of CheckWrapper items that also exposes a view filtered to the checked
 * ones. The view does not re-filter by itself, so wrappers call Refresh whenever their flag
 * changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class CheckableObservableCollection<T> : ObservableCollection<CheckWrapper<T>>
    {
        private readonly ListCollectionView _selected;

        public CheckableObservableCollection()
        {
            _selected = new ListCollectionView(this);
            _selected.Filter = checkObject => ((CheckWrapper<T>)checkObject).IsChecked;
        }

        public void Add(T item)
        {
            // The new wrapper starts unchecked and is linked back to this collection, so its flag
            // changes refresh SelectedItems.
            var e = new CheckWrapper<T>(this);
            e.Value = item;
            Add(e);
        }

        public ICollectionView SelectedItems
        {
            get { return _selected; }
        }

        public void Refresh()
        {
            _selected.Refresh();
        }
    }
}
