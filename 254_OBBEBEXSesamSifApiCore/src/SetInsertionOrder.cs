/*
 * Keeps a set of distinct items that enumerates in the order they were first added. A dictionary
 * maps each item to its node in a linked list: the dictionary answers Contains and finds nodes for
 * Remove, the list holds the order, and every change updates both so their counts stay equal.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public class SetInsertionOrder<T> : ICollection<T>
    {
        private readonly IDictionary<T, LinkedListNode<T>> _mDictionary;
        private readonly LinkedList<T> _mLinkedList;

        public SetInsertionOrder() : this(EqualityComparer<T>.Default)
        {
        }

        public SetInsertionOrder(IEqualityComparer<T> comparer)
        {
            _mDictionary = new Dictionary<T, LinkedListNode<T>>(comparer);
            _mLinkedList = new LinkedList<T>();
        }

        public int Count => _mDictionary.Count;

        public virtual bool IsReadOnly => _mDictionary.IsReadOnly;

        /// <summary>
        /// The ICollection form drops the result, so a duplicate is ignored without notice.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        public bool Add(T item)
        {
            // A duplicate returns false and keeps its old place: adding 5, 3, 5 enumerates 5, 3.
            if( _mDictionary.ContainsKey( item ) ) return false;
            LinkedListNode<T> node = _mLinkedList.AddLast( item );
            _mDictionary.Add( item, node );
         
            return true;
        }
        
        public void Clear()
        {
            _mLinkedList.Clear();
            _mDictionary.Clear();
        }

        public bool Remove( T item )
        {
            // Null returns false before the dictionary is asked, since a dictionary lookup with a
            // null key throws.
            if( item != null )
            {
                LinkedListNode<T> node;
                bool found = _mDictionary.TryGetValue( item, out node );
                if( !found ) return false;
                _mDictionary.Remove( item );
                _mLinkedList.Remove( node );
                return true;
            }
            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _mLinkedList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(T item)
        {
            if (item != null)
            {
                return _mDictionary.ContainsKey(item);
            }

            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _mLinkedList.CopyTo(array, arrayIndex);
        }
    }
}
