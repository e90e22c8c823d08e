using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.ObservableModel.Scripting;
using GALDALOR.Commons.ObservableModel.UndoRedo;
using GALDALOR.Commons.ObservableModel.Utilities;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// ObservableList like T[]
    /// TItem doesn't have to be relational object
    /// </summary>
    /// 
    /// <typeparam name="TItem"></typeparam>
    [Serializable]
    public class ObservableList<TItem>: ScriptableObservableCollection<TItem>, IScriptableList<TItem>, IList<TItem>, IRelationalObject
    {
        /// <summary>
        /// Indicate whether to notify property changed and collection changed
        /// </summary>
        private int suspendNotification;

        /// <summary>
        /// The relation with outter to prevent cross reference. 
        /// </summary>
        private Relation relation = null;

        /// <summary>
        /// Sort items.
        /// </summary>
        public void Sort()
        {
            // Snapshot the order before sorting so the undo action can restore it.
            TItem[] oldItems = new TItem[this.Count];
            this.CopyTo(oldItems, 0);
            this.SortItemsInternal();
            // Sort is recorded as one Reset with isSort set, so undo can tell it apart from a
            // Clear, which is also a Reset.
            this.AddUndoAction(true, NotifyCollectionChangedAction.Reset, oldItems, null, 0, 0);
        }

        /// <summary>
        /// These Internal variants change the collection through the base class and record no undo
        /// action. The protected overrides below call them and then record.
        /// </summary>
        internal virtual void InsertItemInternal(int index, TItem item)
        {
            base.InsertItem(index, item);
        }

        internal virtual void MoveItemInternal(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
        }

        internal virtual void RemoveItemInternal(int index)
        {
            base.RemoveItem(index);
        }

        internal virtual void SetItemInternal(int index, TItem item)
        {
            base.SetItem(index, item);
        }

        internal virtual void ClearItemsInternal()
        {
            base.ClearItems();
        }

        /// <summary>
        /// List.Sort uses the default comparer, so TItem must implement IComparable&lt;T&gt; or
        /// IComparable, or InvalidOperationException is thrown. Only the copy has been sorted at
        /// that point, so the collection is unchanged.
        /// </summary>
        internal virtual void SortItemsInternal()
        {
            // Get a copy of the items in the collection.
            List<TItem> itemsList = new List<TItem>(this);
            // Sort the list of items.
            itemsList.Sort();
            // Throws if a CollectionChanged handler is modifying the collection during its own
            // notification.
            CheckReentrancy();
            try
            {
                // Suppress the notifications of the single item replacements.
                suspendNotification++;

                // Put the sorted items back into the collection.
                for (int newIndex = 0; newIndex < itemsList.Count; newIndex++)
                {
                    // SetItemInternal keeps each replacement out of the undo history; Sort records
                    // the whole change once.
                    this.SetItemInternal(newIndex, itemsList[newIndex]);
                }
            }
            finally
            {
                // Done in finally so that an exception during the copy-back cannot leave
                // notifications suppressed for good.
                suspendNotification--;
            }

            // When we are finished sorting the list, notify any listeners
            // that the collection has been modified.
            this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // One Reset replaces the per-item Replace events that were suppressed above.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #region Provide UndoRedo action for ObservableList

        /// <summary>
        /// Insert the specified item to the specified index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void InsertItem(int index, TItem item)
        {
            this.InsertItemInternal(index, item);
            // Recorded after the change, so the count passed to the undo action is the count after
            // the insert.
            this.AddUndoAction(false, NotifyCollectionChangedAction.Add, new TItem[] { item }, null, index, index);
        }

        /// <summary>
        /// Move the item at the specifed old index to the new index
        /// </summary>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            this.MoveItemInternal(oldIndex, newIndex);
            this.AddUndoAction(false, NotifyCollectionChangedAction.Move, null, null, oldIndex, newIndex);
        }

        /// <summary>
        /// Remove item at specified index
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            // Capture the item before removal so undo can put it back.
            TItem item = this[index];
            this.RemoveItemInternal(index);
            this.AddUndoAction(false, NotifyCollectionChangedAction.Remove, new TItem[] { item }, null, index, index);
        }

        /// <summary>
        /// Set item at specifed index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void SetItem(int index, TItem item)
        {
            // Keep the replaced item so undo can restore it.
            TItem oldItem = this[index];
            this.SetItemInternal(index, item);
            this.AddUndoAction(false, NotifyCollectionChangedAction.Replace, new TItem[] { oldItem }, new TItem[] { item }, index, index);
        }

        /// <summary>
        /// Clear all items
        /// </summary>
        protected override void ClearItems()
        {
            // Copy the contents before clearing, or undo would have nothing to restore.
            TItem[] oldItems = new TItem[this.Count];
            this.CopyTo(oldItems, 0);
            this.ClearItemsInternal();
            this.AddUndoAction(false, NotifyCollectionChangedAction.Reset, oldItems, null, 0, 0);
        }
        #endregion

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // This is a counter rather than a flag, so nested suppression works; events pass only
            // at zero.
            if (suspendNotification == 0)
            {
                base.OnPropertyChanged(e);
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (suspendNotification == 0)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Records the change at the undo/redo service of the parent object, if any.
        /// </summary>
        private void AddUndoAction(bool isSort, NotifyCollectionChangedAction action, TItem[] oldItems, TItem[] newItems, int oldIndex, int newIndex)
        {
            // The field is read directly, so a list whose relation was never requested records
            // nothing and no relation is created here.
            if (this.relation != null)
            {
                ObservableObject parent = this.relation.Parent as ObservableObject;
                // Undo is recorded only when the parent is an ObservableObject with an undo/redo
                // service and CanUndo is set.
                if (parent != null && parent.UndoRedoService != null && parent.CanUndo)
                {
                    parent.UndoRedoService.AddUndoRedoAction(new ObservableListChangeUndoRedoAction<TItem>(this, isSort, action, oldItems, newItems, oldIndex, newIndex, this.Count));
                }
            }
        }

        #region IRelationalObject Members

        /// <summary>
        /// Relation with outter.
        /// </summary>
        Relation IRelationalObject.Relation
        {
            get
            {
                // Created on first access through the interface, so this property never returns
                // null.
                return this.relation ?? (this.relation = new Relation());
            }
        }

        /// <summary>
        /// Gets the reference to a model parent element that is not part of this partitioning.
        /// </summary>
        ReferentialRelation IRelationalObject.ReferentialRelation
        {
            get
            {
                // A list has no referential parent.
                return ReferentialRelation.Empty;
            }
        }

        #endregion
    }

    /// <summary>
    /// Int
    /// </summary>
    public class Int32Collection : ObservableList<int>
    {
    }

    /// <summary>
    /// Double
    /// </summary>
    public class DoubleCollection : ObservableList<double>
    {
    }

    /// <summary>
    /// Float
    /// </summary>
    public class FloatCollection : ObservableList<float>
    {
    }

    /// <summary>
    /// Long
    /// </summary>
    public class Int64Collection : ObservableList<long>
    {
    }
}
