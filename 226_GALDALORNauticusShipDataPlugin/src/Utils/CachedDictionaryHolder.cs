/*
 * Keeps an observable list of key/label pairs filled from a supplied dictionary factory, so
 * bindings see the collection emptied and reloaded whenever Refresh is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class CachedDictionaryHolder<T> : ObservableCollection<KeyValuePair<T, string>>, IEnumerable<KeyValuePair<T, string>>
    {
        private readonly Func<IDictionary<T, string>> _refreshDictionaryAction;

        /// <summary>
        /// Refresh runs here, so the factory is invoked during construction and must already be
        /// usable.
        /// </summary>
        public CachedDictionaryHolder(Func<IDictionary<T, string>> refreshDictionaryAction)
        {
            _refreshDictionaryAction = refreshDictionaryAction;
            Refresh();
        }

        IEnumerator<KeyValuePair<T, string>> IEnumerable<KeyValuePair<T, string>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Refresh()
        {
            Clear();
            this.AddRange(_refreshDictionaryAction());
            // After the reload, raises a property-change notification under the Items name.
            OnPropertyChanged(new PropertyChangedEventArgs(ExpressionUtilities.GetName(() => Items)));   
        }

        public static IEnumerable ToIEnumerable(CachedDictionaryHolder<T> value)
        {
            return value.Items;
        }

    }
}
