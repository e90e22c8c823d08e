using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// A list of references.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="GALDALOR.Commons.ModelCore.ScriptableList{GALDALOR.Commons.ModelCore.Reference{T}}" />
    public class ReferentialList<T> : ScriptableList<Reference<T>>, IList
        where T : ScriptableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReferentialList{T}" /> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="memberAccessExpression">The member access expression.</param>
        public ReferentialList(IRelationalObject owner, Expression<Func<ReferentialList<T>>> memberAccessExpression)
            : this(owner, ExpressionUtilities.GetName(memberAccessExpression))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferentialList{T}" /> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="propertyName">Name of the property.</param>
        public ReferentialList(IRelationalObject owner, string propertyName)
            : base(owner, propertyName)
        {
        }

        /// <summary>
        /// Values that are not an IReference are ignored, yet the index of the last item is still
        /// returned.
        /// </summary>
        int IList.Add(object value)
        {
            var reference = value as IReference;
            if (reference != null)
            {
                // The cast throws if the reference holds a value that is not a T.
                Add((T) reference.Value);
            }
            return Count - 1;
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            var reference = new Reference<T>(item);
            // Goes through Insert, so the insert is raised and recorded like any other list
            // change.
            Insert(Count, reference);
            // Registers the owner as referrer of every resolved target, including the one just
            // added.
            ResolveAll();
        }

        /// <summary>
        /// Adds the specified string wrapper.
        /// </summary>
        /// <param name="stringWrapper">The string wrapper.</param>
        public void Add(StringWrapper stringWrapper)
        {
            var reference = new Reference<T>(stringWrapper);
            // The string form may not resolve yet; ResolveAll retries every entry, so it is linked
            // once its target can be found.
            InsertItem(Count, reference);
            ResolveAll();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public new IEnumerator<Reference<T>> GetEnumerator()
        {
            // Each enumeration first resolves pending references, so reading the list can replace
            // items and add referrers.
            ResolveAll();
            return base.GetEnumerator();
        }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void Insert(int index, T item)
        {
            var reference = new Reference<T>(item);
            InsertItem(index, reference);
            ResolveAll();
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(T item)
        {
            // Resolves first so the lookup below compares against resolved references.
            ResolveAll();
            var reference = new Reference<T>(item);
            int index = IndexOf(reference);
            // If the item is absent IndexOf gives -1 and RemoveItem throws.
            RemoveItem(index);
            if (reference.HasValue)
            {
                ((IRelationalObject) reference.Value).RemoveReferrer(Parent);
            }
        }

        /// <summary>
        /// Resolves all.
        /// </summary>
        public void ResolveAll()
        {
            // Resolving can replace an item in place but never changes Count, so indexing stays
            // valid.
            for (int index = 0; index < Count; index++)
            {
                Resolve(index);
                var reference = this[index];
                if (reference.HasValue)
                {
                    var referentialTarget = (IRelationalObject) (object) reference.Value;
                    // Adds the owner only when it is not yet a referrer, so repeated resolution
                    // does not duplicate it.
                    if (referentialTarget.GetReferrers().All(r => r != Parent))
                        referentialTarget.AddReferrer(Parent);
                }
            }
        }

        /// <summary>
        /// Creates a script to record a change to the collection.
        /// </summary>
        /// <param name="scriptBuilder">The script builder.</param>
        /// <param name="e">The <see cref="T:System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> that contains the event data.</param>
        /// <returns>
        /// Returns the script to record the change.
        /// </returns>
        protected override string BuildCollectionChangeScript(IScriptBuilder scriptBuilder, NotifyCollectionChangedEventArgs e)
        {
            return scriptBuilder.ChangeReferentialList(this, e);
        }

        /// <summary>
        /// Moves the item.
        /// </summary>
        /// <param name="oldIndex">The old index.</param>
        /// <param name="newIndex">The new index.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            // Moving is refused for reference lists; items can only be inserted, replaced or
            // removed.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the collection change undo redo action.
        /// </summary>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        /// <returns></returns>
        protected override CollectionChangeUndoRedoAction GetCollectionChangeUndoRedoAction(NotifyCollectionChangedEventArgs e)
        {
            // After a clear the removed items come from ClearedItems, because the event for a
            // reset carries no old items.
            return new ReferentialListChangeUndoRedoAction<T>(this, e.Action, e.NewItems, ClearedItems ?? e.OldItems, e.NewStartingIndex, e.OldStartingIndex);
        }

        private void Resolve(int index)
        {
            Reference<T> item = this[index];
            // Writes back only when Resolve reports a change, since the reference is copied out,
            // changed and must be stored again.
            if (item.Resolve(Parent))
            {
                this[index] = item;
            }
        }
    }
}
