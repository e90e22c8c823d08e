/*
 * Wraps one value with a check flag for WPF binding and raises change notifications for both. Each
 * flag change first makes the owning collection refresh its filtered view of checked items, then
 * notifies listeners, so the selection view is already current when IsChecked handlers run.
 */
using GALDALOR.Nauticus.Hull.FEAPlugin.Annotations;
using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class CheckWrapper<T> : INotifyPropertyChanged
    {
        readonly CheckableObservableCollection<T> _parent;

        /// <summary>
        /// The parent must not be null, because every IsChecked assignment calls Refresh on it.
        /// </summary>
        public CheckWrapper(CheckableObservableCollection<T> parent)
        {
            _parent = parent;
        }

        T _value;
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            // There is no equality check, so assigning the same value still refreshes the parent
            // view and raises the event.
            set
            {
                _isChecked = value;
                CheckChanged();
                OnPropertyChanged("IsChecked");
            }
        }

        void CheckChanged()
        {
            _parent.Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
