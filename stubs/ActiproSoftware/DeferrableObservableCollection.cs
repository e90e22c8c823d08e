// Stand-in for ActiproSoftware's shared WPF library (not served by a registry): the observable collection whose
// change notifications can be deferred. Between BeginUpdate and the matching EndUpdate changes are made
// silently; EndUpdate then announces one reset.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ActiproSoftware.Windows
{
    /// <summary>An observable collection of T with deferred notifications.</summary>
    public class DeferrableObservableCollection<T> : ObservableCollection<T>
    {
        private int updateLevel;

        public void BeginUpdate()
        {
            updateLevel++;
        }

        public void EndUpdate()
        {
            if (--updateLevel == 0)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (updateLevel == 0)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (updateLevel == 0)
            {
                base.OnPropertyChanged(e);
            }
        }
    }
}
