using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Represents a <see cref="System.Collections.ObjectModel.Collection{T}"/> that is part of a GALDALOR relational hierarchy.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="GALDALOR.Commons.ModelCore.ScriptableList{T}" />
    public partial class RelationalList<T> : ScriptableList<T> where T : IRelationalObject
    {
        readonly bool propagatePropertyChangesToParent;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationalList{T}"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="memberAccessExpression">The member access expression.</param>
        /// <param name="propagatePropertyChangesToParent">if set to <c>true</c> [propagate property changes to parent].</param>
        public RelationalList(IRelationalObject parent, Expression<Func<RelationalList<T>>> memberAccessExpression, bool propagatePropertyChangesToParent = true)
            : base(parent, ExpressionUtilities.GetName(memberAccessExpression))
        {
            this.propagatePropertyChangesToParent = propagatePropertyChangesToParent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationalList{T}"/> class with the member name given as text.
        /// </summary>
        public RelationalList(IRelationalObject parent, string name, bool propagatePropertyChangesToParent = true)
            : base(parent, name)
        {
            this.propagatePropertyChangesToParent = propagatePropertyChangesToParent;
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        protected override void ClearItems()
        {
            // Items are detached and unsubscribed before the list is emptied, while they can still
            // be enumerated.
            foreach (T item in this)
            {
                SetParentRelation(item, null);
            }

            base.ClearItems();
        }

        /// <summary>
        /// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, T item)
        {
            // The parent relation is set before insertion so the item already knows its index when
            // the insert is raised.
            SetParentRelation(item, new ItemRelation(this, index));
            base.InsertItem(index, item);
            // Items after the insert point move up by one, so their relations are rebuilt with new
            // indexes; inserting at 2 in a list of 5 renumbers indexes 3 to 5.
            UpdateItemRelations(index + 1);
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="T:System.Collections.ObjectModel.Collection`1" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            T item = this[index];
            SetParentRelation(item, null);
            base.RemoveItem(index);
            // Items after the removed one move down, so relations from that index on are rebuilt.
            UpdateItemRelations(index);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, T item)
        {
            T currItem = this[index];
            SetParentRelation(currItem, null);
            base.SetItem(index, item);
            // Only the replaced slot changes; other indexes stay valid.
            SetParentRelation(item, new ItemRelation(this, index));
        }

        /// <summary>
        /// Updates the item relations.
        /// </summary>
        /// <param name="fromIndex">From index.</param>
        private void UpdateItemRelations(int fromIndex)
        {
            for (int index = fromIndex; index < Items.Count; index++)
            {
                T item = Items[index];
                SetParentRelation(item, new ItemRelation(this, index));
            }
        }

        /// <summary>
        /// Sets the parent relation.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="relation">The relation.</param>
        private void SetParentRelation(T item, Relation relation)
        {
            item.SetParentRelation(relation);
            var notifyPropertyChanged = item as INotifyPropertyChanged;
            if (notifyPropertyChanged != null && propagatePropertyChangesToParent)
            {
                // Always unsubscribes first so repeated calls never attach the handler twice.
                notifyPropertyChanged.PropertyChanged -= HandleItemPropertyChanged;
                if (relation != null)
                {
                    notifyPropertyChanged.PropertyChanged += HandleItemPropertyChanged;
                }
            }
        }

        ///<summary>
        ///Should a change in sub items be reported as a change to this collection? If the underlying items are properties on a class, this should not happen
        ///</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Owners that are not validatable get no notice of item changes.
            var validatableOwner = Parent as ValidatableObject;
            if (validatableOwner != null)
            {
                // An item change revalidates the whole list property and raises it as changed on
                // the owner.
                validatableOwner.ValidateProperty(PropertyName, this);
                validatableOwner.RaisePropertyChanged(PropertyName);
            }
        }
    }
}
