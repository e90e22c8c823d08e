using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Collections;
using System.ComponentModel;

namespace GALDALOR.BRIX.BRUM
{
    #region BusinessObjectList<T> Class

    /// <summary>
    /// BusinessObjectList class is the base class for all business object collections. A collection class should inherit from this 
    /// generic type. It extends from a dictionary so that objects can be easily obtained by a named GUID key. 
    /// </summary>
    public class BusinessObjectList<T> : Dictionary<Guid, T> where T : IBusinessObject
    {
        protected BusinessObject reference;
        protected bool markDirty;

        private ItemList<T> items = null;
        private ItemList<IBusinessObject> list = null;

        private bool loadFromDB = true;
        /// <summary>
        /// This property needs to be overwritten by subclasses that can load their own collections
        /// </summary>
        public bool LoadFromDB
        {
            get { return loadFromDB; }
            set { loadFromDB = value; }
        }

        private bool isThreadSafe = false;
        public bool IsThreadSafe
        {
            get { return isThreadSafe; }
            set { isThreadSafe = value; }
        }

        private bool forceLoad = false;
        public bool ForceLoad
        {
            get { return forceLoad; }
            set { forceLoad = value; }
        }

        #region constructors

        public BusinessObjectList()
        {
            this.items = new ItemList<T>();
            (this.list) = new ItemList<IBusinessObject>();
        }
        public BusinessObjectList(BusinessObject reference)
            : this()
        {
            this.reference = reference;
        }

        public BusinessObjectList(BusinessObjectList<T> list)
            : this()
        {
            foreach (T item in list.Values)
            {
                this.Add(item);
            }
        }

        public BusinessObjectList(ItemList<IBusinessObject> list)
            : this()
        {
            foreach (IBusinessObject item in list)
            {
                if (item is T)
                    this.Add((T)item);
            }
        }

        #endregion
        #region handy properties

        public BusinessObject Reference
        {
            get
            {
                return this.reference;
            }
        }

        #endregion

        #region overwritten methods

        /// <summary>
        /// internally adds an object to the collection based on key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="aValue"></param>
        internal new void Add(Guid key, T aValue)
        {
            // Duplicate keys and records already flagged as deleted are skipped silently, with no
            // notification and no dirty marking, so adding the same record twice is harmless.
            if (ContainsKey(key)) return; // duplicate don't add
            if (aValue.IsDeleted) return; // object has been deleted don't add
            // The owner's cache is invalidated before the dictionary changes, so anything it had
            // derived from the old contents is dropped first.
            if (this.reference != null) this.reference.InvalidateCache();
            base.Add(key, aValue);
            // The dictionary, Items and List must stay in step. Every path that adds a record goes
            // through this method so that all three receive it together.
            items.Add(aValue);
            list.Add(aValue);
            // The owner is only marked changed when the last call to Add(T, bool) asked for it.
            // Loading code can pass false to fill the collection without dirtying the owner.
            if (this.markDirty && this.reference != null) this.reference.markDirty();

            // Both events report the new Count of Items minus one as the position. Because the two lists
            // grow together, that value matches the position in List.
            if (this.items.OnListChanged != null)
                this.items.OnListChanged(this.items, new ListChangedEventArgs(ListChangedType.ItemAdded, this.items.Count - 1));
            if (this.list.OnListChanged != null)
                this.list.OnListChanged(this.list, new ListChangedEventArgs(ListChangedType.ItemAdded, this.items.Count - 1));
        }

        internal void AddCollection(BusinessObjectList<T> list)
        {
            foreach (T bizObject in list.Values)
            {
                this.Add(bizObject);
            }

        }

        /// <summary>
        /// internally adds an object to the collection based on the object's key
        /// </summary>
        /// <param name="aBizObject"></param>
        internal void Add(T aBizObject, bool markDirty)
        {
            if (aBizObject != null)
            {
                this.markDirty = markDirty;
                // The record's own Oid becomes the dictionary key. A null record adds nothing, but
                // it still updates the stored flag.
                IBusinessObject item = aBizObject;
                this.Add(item.Oid, aBizObject);
            }
            this.markDirty = markDirty;
        }

        /// <summary>
        /// Adds an object to the collection
        /// </summary>
        /// <param name="aBizObject"></param>
        public virtual void Add(T aBizObject)
        {
            // Public adds always mark the owning record as changed.
            this.Add(aBizObject, true);
        }


        /// <summary>
        /// internally adds a collection of IBusinessObject to this collection
        /// </summary>
        /// <param name="aCollection"></param>
        internal void Add(IEnumerable<T> aCollection)
        {
            foreach (T aBizObject in aCollection)
                this.Add(aBizObject, true);
        }

        /// <summary>
        /// internally adds a collection of IBusinessObject to this collection
        /// </summary>
        /// <param name="aCollection"></param>
        internal void Add(BusinessObjectList<T> aCollection)
        {
            foreach (T aBizObject in aCollection.Values)
                this.Add(aBizObject, true);
        }

        /// <summary>
        /// May not work for removing dirty objects as the GUID is not yet assigned
        /// </summary>
        /// <param name="obj"></param>
        internal virtual bool Remove(IBusinessObject obj)
        {
            // Records of another type are never members, so false is returned without touching the
            // cache or raising events.
            if (!(obj is T)) return false;
            Guid key = obj.Oid;
            bool success = false;


            if (this.reference != null)
                this.reference.InvalidateCache();

            success = base.Remove(key);

            // Positions are read before removal so the deleted events can report where each record
            // sat. IndexOf gives -1 if the record was absent.
            int itemsIndex = items.IndexOf((T)obj);
            items.Remove((T)obj);
            int listIndex = list.IndexOf(obj);
            list.Remove(obj);
            // If the Oid lookup misses, for example because the key changed after insertion, the
            // record is found by equality and the last matching key is removed.
            if (!success)
            {
                foreach (KeyValuePair<Guid, T> value in this)
                {
                    if (obj.Equals(value.Value))
                        key = value.Key;
                }

                success = base.Remove(key);
            }
            // The owner is marked changed only when a key was actually removed, whatever the
            // markDirty flag holds.
            if (success && this.reference != null)
                this.reference.markDirty();



            if (this.items.OnListChanged != null)
                this.items.OnListChanged(this.list, new ListChangedEventArgs(ListChangedType.ItemDeleted, itemsIndex));
            if (this.list.OnListChanged != null)
                this.list.OnListChanged(this.list, new ListChangedEventArgs(ListChangedType.ItemDeleted, listIndex));

            return success;
        }

        /// <summary>
        /// Deletes all the objects in this collection
        /// </summary>
        public void Delete()
        {
            // The owning record's Delete runs once per contained record, and then the dictionary,
            // Items and List are cleared.
            foreach (KeyValuePair<Guid, T> value in this)
            {
                if (this.reference != null)
                    this.reference.Delete();
            }
            this.Clear();
            items.Clear();
            list.Clear();
        }

        #endregion


        #region utility methods

        /// <summary>
        /// Returns true if the value is already in this collection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public new bool ContainsValue(IBusinessObject value)
        {
            // Membership is decided by Oid alone, not by reference or equality, so a different
            // instance with the same Oid counts as contained.
            return ContainsKey(value.Oid);
        }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Object obj in this.Values)
            {
                IBusinessObject bizObject = (IBusinessObject)obj;

                if (bizObject is INamedObject)
                {
                    sb.Append((bizObject as INamedObject).Name);
                    sb.Append(", ");
                }
            }
            // This strips the trailing ", ". With no named records the result is the empty string;
            // for example, "A, B, " becomes "A, B".
            return sb.Length > 2 ? sb.ToString().Substring(0, sb.Length - 2) : "";
        }

        #endregion

        #region Sortable List
        /// <summary>
        /// Returns an ilist based on the default sort order
        /// </summary>
        public ItemList<T> Items { get { return items; } }
        public ItemList<IBusinessObject> List { get { return list; } }
        #endregion

        /// <summary>
        /// Sorts the collection based on a sort string, and returns a sortable list
        /// containing the collection objects
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public List<IBusinessObject> GetList(String sort)
        {
            List<IBusinessObject> list = new List<IBusinessObject>();
            foreach (IBusinessObject obj in Items.Sort(sort))
                list.Add(obj);
            return list;
        }

        public List<IBusinessObject> GetList(String sort, Type type)
        {
            List<IBusinessObject> list = new List<IBusinessObject>();
            // The type must match exactly, so subclasses of the given type are left out.
            foreach (IBusinessObject obj in Items.Sort(sort))
                if (obj.GetType() == type)
                    list.Add(obj);
            return list;
        }
        /// <summary>
        /// Filter the collection based on some predicate
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IEnumerable<T> Filter(Predicate<T> condition)
        {
            // Evaluation is deferred. The predicate runs while the result is enumerated, and
            // changing the collection during that enumeration throws.
            foreach (T value in this.Values)
            {
                if (condition(value))
                    yield return value;
            }
        }
        /// <summary>
        /// Override this method to return all objects limited by the users access rights, otherwise just perform a findall on the underlying data provider.
        /// </summary>
        /// <param name="unitOfWork"></param>
        /// <returns></returns>
        public virtual BusinessObjectList<T> FindAll(IUnitOfWork unitOfWork)
        {
            // The base collection cannot load itself. Derived collections that can load must
            // override this method.
            throw new NotSupportedException("FindAll method not supported for this collection");
        }
    }
    #endregion
}
