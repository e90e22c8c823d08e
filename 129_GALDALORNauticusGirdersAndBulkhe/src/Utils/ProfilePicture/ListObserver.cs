/*
 * Merges several observable collections into one flat ElementList and re-publishes their changes.
 * It hooks CollectionChanged on each collection and PropertyChanged on each element. A collection
 * change hooks added elements, unhooks removed ones, rebuilds the list and raises
 * ElementListChanged. An element change is forwarded as ElementChanged only for AxisValue or
 * Label. Between BeginSuspend and EndSuspend both handlers do nothing, and changes made in the
 * meantime are not replayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    /// <summary>
    /// Each observed collection must enumerate T items, or the casts in the constructor and in the
    /// list rebuild throw InvalidCastException.
    /// </summary>
    public class ListObserver<T> : Observable, IListObserver<T>, IDisposable where T : INotifyPropertyChanged
    {
        private readonly List<INotifyCollectionChanged> _listsToObserve;

        private bool _disposed;
        private IList<T> _elementList;
        private bool _suspended;

        public ListObserver(params INotifyCollectionChanged[] lists)
        {
            _listsToObserve = new List<INotifyCollectionChanged>();
            _listsToObserve.AddRange(lists);

            foreach (var listToObserve in _listsToObserve)
            {
                listToObserve.CollectionChanged += NotifyParentObservableList_CollectionChanged;
            }

            // Set up model change observers for objects in all the lists
            foreach (var listToObserve in _listsToObserve)
            {
                ((IEnumerable)listToObserve).Cast<T>().ForEach(AttachElementChanged);
            }

            // Builds the first snapshot; this raises only a PropertyChanged for ElementList, not
            // ElementListChanged.
            Refresh();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IList<T> ElementList
        {
            get { return _elementList; }
        }

        public event EventHandler ElementListChanged;

        public event PropertyChangedEventHandler ElementChanged;

        public void Refresh()
        {
            // ToList copies the references, so ElementList is a snapshot in collection order that
            // does not follow later changes until it is rebuilt.
            _elementList = _listsToObserve.SelectMany(x => (IEnumerable<T>)x).ToList();
            this.RaisePropertyChanged("ElementList");
        }

        private void NotifyParentObservableList_CollectionChanged(object sender,
                                                                  NotifyCollectionChangedEventArgs e)
        {
            // While suspended, added elements are not hooked, removed ones stay hooked and
            // ElementList is not rebuilt. Refresh rebuilds the list but does not hook elements.
            if (_suspended)
            {
                return;
            }

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                e.NewItems.Cast<T>().ForEach(AttachElementChanged);
            }

            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                e.OldItems.Cast<T>().ForEach(DetachElementChanged);
            }

            _elementList = _listsToObserve.SelectMany(x => (IEnumerable<T>)x).ToList();
            this.RaisePropertyChanged("ElementList");
            this.OnElementListChanged();
        }

        private void DetachElementChanged(T element)
        {
            element.PropertyChanged -= pluginModelBase_PropertyChanged;
        }

        private void AttachElementChanged(T element)
        {
            // Avoid double subscription
            element.PropertyChanged -= pluginModelBase_PropertyChanged;
            // Removing an absent handler does nothing, so -= followed by += leaves a single
            // subscription however often an element is attached.
            element.PropertyChanged += pluginModelBase_PropertyChanged;
        }

        private void pluginModelBase_PropertyChanged(object sender,
                                                     PropertyChangedEventArgs e)
        {
            if (_suspended)
            {
                return;
            }

            if (e.PropertyName != "AxisValue" && e.PropertyName != "Label")
                return;

            // ElementList is not rebuilt here because the set of elements has not changed; the
            // notification only tells listeners that element data changed.
            this.RaisePropertyChanged("ElementList");
            this.OnElementChanged(sender, e);
        }

        protected virtual void OnElementListChanged()
        {
            // Copying the delegate first means a subscriber leaving between the check and the call
            // cannot cause a null invocation.
            EventHandler tmp = ElementListChanged;
            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        protected virtual void OnElementChanged(object element, PropertyChangedEventArgs eventArgs)
        {
            PropertyChangedEventHandler tmp = ElementChanged;
            if (tmp != null)
            {
                tmp(element, eventArgs);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the collection handlers are removed; element PropertyChanged handlers stay
                // attached.
                foreach (var listToObserve in _listsToObserve)
                {
                    listToObserve.CollectionChanged -= NotifyParentObservableList_CollectionChanged;
                }
            }

            _disposed = true;
        }

        public void BeginSuspend()
        {
            _suspended = true;
        }

        public void EndSuspend()
        {
            _suspended = false;
        }
    }
}
