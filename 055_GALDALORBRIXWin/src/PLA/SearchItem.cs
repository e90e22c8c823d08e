/*
 * Holds a Guid plus three strings that describe one search result. Clear resets every field to
 * Guid.Empty and empty strings, which is exactly the state IsEmpty tests for. Instances are built
 * empty, from explicit values, or copied from another item via CopyTo.
 */
using System;

namespace GALDALOR.BRIX.Win.PLA
{
    public class SearchItem
    {
        private Guid _oid;
        private string _name;
        private string _id;
        private string _id2;

        public SearchItem()
        {
            Clear();
        }

        public SearchItem(Guid oid, string name, string id, string id2)
        {
            this._oid = oid;
            this._name = name;
            this._id = id;
            this._id2 = id2;
        }

        /// <summary>
        /// Copying is delegated to the source item's virtual CopyTo, so a subclass override of the
        /// source decides what is copied. A null source yields a cleared item.
        /// </summary>
        public SearchItem(SearchItem item)
        {
            if (item != null)
                item.CopyTo(this);
            else
                Clear();
        }

        public Guid OID { get { return this._oid; } set { this._oid = value; } }
        public string Name { get { return this._name; } set { this._name = value; } }
        public string ID { get { return this._id; } set { this._id = value; } }
        public string ID2 { get { return this._id2; } set { this._id2 = value; } }
        /// <summary>
        /// This reads each string's Length, so all three strings must be non-null. Values passed to
        /// the constructor or setters are stored unchecked.
        /// </summary>
        public bool IsEmpty { get { return (this._oid == Guid.Empty &&
                                        this._name.Length == 0 &&
                                        this._id.Length == 0 &&
                                        this._id2.Length == 0);
                           }
        }

        #region Manage SCH_ITEM
        public virtual void Clear()
        {
            this._oid = Guid.Empty;
            this._name = String.Empty;
            this._id = String.Empty;
            this._id2 = String.Empty;
        }

        /// <summary>
        /// A null target is ignored. Values go through the target's property setters, not its
        /// fields.
        /// </summary>
        public virtual void CopyTo(SearchItem item)
        {
            if (item != null)
            {
                item.OID = this._oid;
                item.Name = this._name;
                item.ID = this._id;
                item.ID2 = this._id2;
            }
        }
        #endregion
    }
}
