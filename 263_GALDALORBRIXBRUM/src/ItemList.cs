using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace GALDALOR.BRIX.BRUM {
    /// <summary>
    /// This class is a generic implementation of the IBindingList. The normal
    /// generic List class does not implement this and therefore collections
    /// with this class can be databound with the normal .NET databind controls.
    /// </summary>
    public class ItemList<T> : List<T>, IBindingList {
        private ListChangedEventHandler onListChanged;
        private PropertyDescriptor property;
        private bool isSorted;
        private ListSortDirection sortDirection;
        /// <summary>
        /// Cached descriptors for T; the setter can replace them, which changes what every name
        /// lookup below finds.
        /// </summary>
        private PropertyDescriptorCollection itemProperties;

        /// <summary>
        /// Gets the collections of properties of the methods of the class.
        /// </summary>
        public PropertyDescriptorCollection ItemProperties {
            get {
                if (itemProperties == null)
                    //get the properties once only
                     itemProperties = TypeDescriptor.GetProperties(typeof(T));
                return itemProperties; 
            }
            set { itemProperties = value; }
        }

        #region Constructors

        public ItemList() : base() {}

        /// <summary>
        /// A null array gives an empty list.
        /// </summary>
        public ItemList(object[] items) : base() {
            int i = 0;
            try {
                if (items != null) {
                    foreach(T item in items) {
                        Add(item);
                        i++;
                    }
                }
            } catch (ArgumentException ex) {
                // i counts only items already added, so it is the index of the item that failed.
                throw new ArgumentException("The item at position " + i.ToString() + " is not of the correct type.", ex);
            }
        }

        #endregion

        #region Public Methods & Properties

        /// <summary>
        /// Gets instance of sorted list, if possible. The list sorts by the 
        /// listed property ascending. If the list is already sorted by that property
        /// the list is sorted by the listed property in descending order.
        /// </summary>
        /// <param name="sortByProperty">The property to sort by.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string sortByProperty) {
            // Toggles the sort. The same property as the current sort flips the direction, and any
            // other property sorts ascending. A null, empty or unknown name leaves the list
            // untouched. The list itself is sorted and returned, not a copy.
            if (sortByProperty == null)
                return this;

            if (sortByProperty.Length == 0)
                return this;

            PropertyDescriptor pd = FindPropertyDescriptor(sortByProperty);

            if (pd == null)
                return this;

            ListSortDirection sortDir;
            // This is a reference comparison. Toggling therefore relies on the lookup returning
            // the same descriptor instance as the previous sort.
            if (pd == SortProperty) {
                if (SortDirection == ListSortDirection.Ascending) {
                    sortDir = ListSortDirection.Descending;
                } else {
                    sortDir = ListSortDirection.Ascending;
                }
            } else
                sortDir = ListSortDirection.Ascending;

            ApplySort(pd, sortDir);
            return this;
        }

        /// <summary>
        /// Finds the property descriptor for the given property name.
        /// </summary>
        /// <param name="sortByProperty">The name of the property to find.</param>
        /// <returns>The property descriptor.</returns>
        private PropertyDescriptor FindPropertyDescriptor(string sortByProperty) {
            // Looks first in T's declared properties, ignoring case. It then falls back to the
            // runtime properties of each item, so a property that exists only on a subclass of T
            // can still be found. The first item that has it wins.
            if (sortByProperty == null)
                return null;

            if (sortByProperty.Length == 0)
                return null;

            PropertyDescriptor pd = ItemProperties.Find(sortByProperty, true);

            if (pd != null)
                return pd;

            // The fallback needs items to inspect, so an unknown name on an empty list yields
            // null.
            if (this.Count == 0)
                return null;

            // Fallback for descendant properties (such as when trying to sort by a property on an included BO)
            foreach (object item in this) {
                pd = TypeDescriptor.GetProperties(item).Find(sortByProperty, true);
                if (pd != null)
                    return pd;
            }
      
            return null;

        }

        /// <summary>
        /// Sorts this list by the two listed sortByProperties.
        /// The list is sorted by sortByProperty1 and then sortByProperty2
        /// </summary>
        /// <param name="sortByProperty1">The first property to sort by.</param>
        /// <param name="sortByProperty2">The second property to sort by.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string sortByProperty1, string sortByProperty2) {
            Sort(new string[] { sortByProperty1, sortByProperty2 });
            return this;
        }

        /// <summary>
        /// Sorts this list by the provided list of properties.
        /// </summary>
        /// <param name="sortByProperties">The properties to use in the sorting.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string[] sortByProperties) {
            // Every key is sorted in one direction, and only the first key decides the toggle.
            PropertyDescriptor[] pds = new PropertyDescriptor[sortByProperties.Length];
            for(int i = 0; i < sortByProperties.Length; i++){
                pds[i] = FindPropertyDescriptor(sortByProperties[i]);
            }
            
             // ApplySort reads properties[0], so an empty name array must return before reaching
             // it.
             if (pds.Length ==0)
                
                return this;
            ListSortDirection sortDir;
             if (pds[0] == SortProperty) {
                if (SortDirection == ListSortDirection.Ascending) {
                    sortDir = ListSortDirection.Descending;
                } else {
                    sortDir = ListSortDirection.Ascending;
                }
            } else
                sortDir = ListSortDirection.Ascending;


            ApplySort(pds, sortDir);
            return this;
        }

        /// <summary>
        /// Sorts the list by the given the sortByProperty in the given direction.
        /// </summary>
        /// <param name="sortByProperty">The property to sort by.</param>
        /// <param name="direction">The direction to sort the list by.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string sortByProperty, ListSortDirection direction) {
            // Uses a fixed direction and never toggles.
            PropertyDescriptor pd = FindPropertyDescriptor(sortByProperty);
            if (pd == null)
                return this;

            ApplySort(pd, direction);
            return this;
        }

        /// <summary>
        /// Sorts the list by the given sortByProperty1 and sortByProperty2 in the given direction.
        /// </summary>
        /// <param name="sortByProperty1">The first property to sort by.</param>
        /// <param name="sortByProperty2">The second property to sort by.</param>
        /// <param name="direction">The direction to sort the list by.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string sortByProperty1, string sortByProperty2, ListSortDirection direction) {
            Sort(new string[] { sortByProperty1, sortByProperty2 }, direction);
            return this;
        }

        /// <summary>
        /// Sorts the list by the given sortByProperty1 and sortByProperty2 in the given direction.
        /// </summary>
        /// <param name="sortByProperty1">The first property to sort by.</param>
        /// <param name="sortByProperty2">The second property to sort by.</param>
        /// <param name="direction1">The direction to sort the first property by.</param>
        /// <param name="direction2">The direction to sort the second property by.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string sortByProperty1, string sortByProperty2, ListSortDirection direction1, ListSortDirection direction2) {
            Sort(new string[] { sortByProperty1, sortByProperty2 }, new ListSortDirection[] { direction1, direction2 });
            return this;
        }

        /// <summary>
        /// Sorts the list by the list of properties.
        /// </summary>
        /// <param name="sortByProperties">The properties to sort by.</param>
        /// <param name="direction">The directions to use in the sorting.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Sort(string[] sortByProperties, ListSortDirection direction) {
            // Unlike the toggling overloads, this looks only at T's declared properties and has no
            // per-item fallback.
            PropertyDescriptor[] pds = new PropertyDescriptor[sortByProperties.Length];
            for (int i = 0; i < sortByProperties.Length; i++) {
                pds[i] = ItemProperties.Find(sortByProperties[i], true);
            }

            ApplySort(pds, direction);
            return this;   
        }

        /// <summary>
        /// Sorts the list by the given properties in the given sort directions.
        /// </summary>
        /// <param name="sortByProperties">The properties to sort by.</param>
        /// <param name="directions">The sorted directions.</param>
        public ItemList<T> Sort(string[] sortByProperties, ListSortDirection[] directions) {
            // directions needs at least one entry per property, because the comparer indexes both
            // arrays by the same position.
            PropertyDescriptor[] pds = new PropertyDescriptor[sortByProperties.Length];
            for (int i = 0; i < sortByProperties.Length; i++) {
                pds[i] = ItemProperties.Find(sortByProperties[i], true);
            }

            ApplySort(pds, directions);
            return this;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="property"></param>
        public void AddIndex(PropertyDescriptor property) {
            throw new NotSupportedException("This method is not supported.");
        }

        /// <summary>
        /// Gets a value indicating whether the list allows new items to be added.
        /// It is not possible to add new items.
        /// </summary>
        public bool AllowNew {
            // Reported to bound controls only. Add and Remove inherited from List<T> still work.
            get { return false; }
        }

        /// <summary>
        /// Applies the given sort to this list.
        /// </summary>
        /// <param name="property">The property to sort by.</param>
        /// <param name="direction">The direction to sort the list by.</param>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction) {
            // SortProperty and SortDirection are recorded here so that the next Sort(string) call
            // can toggle against them. List<T>.Sort is unstable, so items that compare equal may
            // change order.
            this.property = property;
            sortDirection = direction;
            DomainObjectComparer<T> cmp = new DomainObjectComparer<T>(property, direction);
            base.Sort(cmp);
            isSorted = true;
            RaiseListReset();
        }

        /// <summary>
        /// Applies the given sort directions to this list.
        /// </summary>
        /// <param name="properties">The properties to sort by.</param>
        /// <param name="direction">The direction to sort the list by.</param>
        public void ApplySort(PropertyDescriptor[] properties, ListSortDirection direction) {
            // Expands the single direction to one entry per property, as the comparer expects.
            ListSortDirection[] directions = new ListSortDirection[properties.Length];
            for ( int i = 0; i < directions.Length; i++ )
                directions[i] = direction;
            // Only the first key is recorded as SortProperty.
            property = properties[0];
            sortDirection = direction;
            DomainObjectComparer<T> cmp = new DomainObjectComparer<T>(properties, directions);
            base.Sort(cmp);
            isSorted = true;
            RaiseListReset();
        }

        /// <summary>
        /// Applies the given sort directions to this list.
        /// </summary>
        /// <param name="properties">The properties to sort by.</param>
        /// <param name="directions">The sort directions.</param>
        public void ApplySort(PropertyDescriptor[] properties, ListSortDirection[] directions) {
            property = properties[0];
            sortDirection = directions[0];
            DomainObjectComparer<T> cmp = new DomainObjectComparer<T>(properties, directions);
            base.Sort(cmp);
            isSorted = true;
            RaiseListReset();
        }

        /// <summary>
        /// Gets the property this list is sorted by.
        /// </summary>
        public PropertyDescriptor SortProperty {
            get { return property; }
        }

        /// <summary>
        /// Generates a list of object that fit the filter.
        /// </summary>
        /// <param name="filter">The filter to search the strings properties by.</param>
        /// <param name="property">The property in the objectlist.</param>
        /// <returns>The sorted list.</returns>
        public ItemList<T> Find(string filter, string property) {
            // Keeps items whose string value starts with the trimmed filter, ignoring case. A null
            // or blank filter, or an unknown property, returns this same list; otherwise a new
            // list is returned.
            if (filter == null)
                return this;
            
            filter = filter.Trim();
            if ( filter.Length == 0 )
                return this;

            // Find the property descriptor, so the list can retreive the filter-properties
            PropertyDescriptor pd = FindPropertyDescriptor(property);

            if (pd == null) 
                return this;

            // New genric list, should be kept just as the current. Just one that isn't readonly
            ItemList<T> list = new ItemList<T>();
            foreach (T domainObject in this) {
                // Compares only the first filter.Length characters, so filter "ab" matches "Abc".
                // The property value must be a string, because of the cast.
                if (string.Compare((string)pd.GetValue(domainObject), 0, filter, 0, filter.Length,true) == 0)
                    list.Add(domainObject);
            }
            return list;

        }

        /// <summary>
        /// Finds item by searching values for the key and returning the corresponding index.
        /// </summary>
        /// <param name="property">The property to search in.</param>
        /// <param name="key">The key to search for.</param>
        public int Find(PropertyDescriptor property, object key) {
            // Linear scan that returns the first matching index, or -1. object.Equals lets a null
            // key match a null value.
            for (int i = 0; i < this.Count; i++) {
                if (object.Equals(key, property.GetValue(this[i]))) {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// key is an object of the item type, not a raw ID. The named property is read from key and
        /// compared with the same property on each item. The name is matched case-sensitively.
        /// Returns -1 when the name is unknown or nothing matches.
        /// </summary>
        public int FindByID(string IDproperty, object key)
        {
            PropertyDescriptor property = ItemProperties.Find(IDproperty, false);
            if (property == null)
                return -1;

            for (int i = 0; i < this.Count; i++)
            {
                if (object.Equals(property.GetValue(key), property.GetValue(this[i])))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets a value indicating whether the list supports sorting.
        /// </summary>
        public bool SupportsSorting {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the list has been sorted.
        /// </summary>
        public bool IsSorted {
            get { return isSorted; }
        }

        /// <summary>
        /// Gets a value indicating whether the list has the ability to remove items.
        /// </summary>
        public bool AllowRemove {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports searching.
        /// </summary>
        public bool SupportsSearching {
            get { return true; }
        }

        /// <summary>
        /// Gets the direction the list is sorted by.
        /// </summary>
        public ListSortDirection SortDirection {
            get { return sortDirection; }
        }

        /// <summary>
        /// Handles the list changed event.
        /// </summary>
        public event ListChangedEventHandler ListChanged {
            add { onListChanged += value; }
            remove { onListChanged -= value; }
        }

        /// <summary>
        /// Gets a reference to the list changed event handler.
        /// </summary>
        public ListChangedEventHandler OnListChanged {
            get { return onListChanged; }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports change notification.
        /// </summary>
        public bool SupportsChangeNotification {
            get { return true; }
        }

        /// <summary>
        /// Removes sorting of the list.
        /// </summary>
        public void RemoveSort() {
            // Once any sort has been applied, IsSorted stays true.
            throw new NotSupportedException("It is not possible to remove sorting on an ItemList.");
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object AddNew() {
            // Consistent with AllowNew returning false.
            throw new NotSupportedException("Do not add items to the list in this way. Do it in the business layer instead.");
        }

        /// <summary>
        /// Gets a value indicatingwheter the list allows editing.
        /// It is not possible to edit the list.
        /// </summary>
        public bool AllowEdit {
            get { return false; }
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="property"></param>
        public void RemoveIndex(PropertyDescriptor property) {
            throw new NotSupportedException("It is not possible to remove indexes from an ItemList.");
        }

        /// <summary>
        /// Adds the item to the list, but only if it is not already in the list.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void AddUnique(T item) {
            // Contains uses T's default equality and scans the whole list, so each call is linear.
            if (!this.Contains(item)) {
                this.Add(item);
                RaiseListReset();
            }
        }

        /// <summary>
        /// Gets the name of the property this list is sorted by.
        /// </summary>
        public string SortPropertyName {
            // Returns an empty string, never null, when no sort has been applied.
            get { if (SortProperty != null)
                    return SortProperty.Name;
                    else
                        return string.Empty;
                        }
        }

        /// <summary>
        /// Returns default(T) when nothing matches, which cannot be told apart from a stored
        /// default value.
        /// </summary>
        public T FindItem(PropertyDescriptor property, object key)
        {
            int i = Find(property, key);
            return i == -1 ? default(T) : this[i];
        }

        /// <summary>
        /// The name is matched case-sensitively here, unlike in Sort and Find(string, string).
        /// </summary>
        public T FindItem(string propertyName, object key)
        {
            PropertyDescriptor property = ItemProperties.Find(propertyName, false);
            return property == null ? default(T) : FindItem(property, key);
        }

        /// <summary>
        /// Always returns a new list, which is empty when the name is unknown.
        /// </summary>
        public ItemList<T> FindItems(string propertyName, object key)
        {
            PropertyDescriptor property = ItemProperties.Find(propertyName, false);
            ItemList<T> matchingItems = new ItemList<T>();
            if (property != null)
            {
                foreach (T listItem in this)
                {
                    if (object.Equals(key, property.GetValue(listItem)))
                    {
                        matchingItems.Add(listItem);
                    }
                }
            }
            return matchingItems;
        }

        public ItemList<T> FindItemsFromMethod(string method, object key)
        {
            ItemList<T> matchingItems = new ItemList<T>();
            foreach (T listItem in this)
            {
                // Calls the named parameterless instance method, public or not, on each item.
                // InvokeMember throws if no such method exists.
                if (object.Equals(key, typeof(T).InvokeMember(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, listItem, null)))
                {
                    matchingItems.Add(listItem);
                }
            }
            return matchingItems;
        }

        /// <summary>
        /// Builds a new list and leaves both operands unchanged. Duplicates are kept, and no sort
        /// state is carried over.
        /// </summary>
        public static ItemList<T> operator +(ItemList<T> list1, ItemList<T> list2)
        {
            ItemList<T> newList = new ItemList<T>();
            newList.AddRange(list1);
            newList.AddRange(list2);
            return newList;
        }

        public void AddList(ItemList<T> addList)
        {
            // Appended items are not sorted into place.
            base.AddRange(addList);
            RaiseListReset();
        }

        private void RaiseListReset()
        {
            ListChangedEventHandler handler = onListChanged;
            if (handler != null)
                handler(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion
    }
}
