/*
 * Wraps either an object array or an IList behind one enumerator, count and add interface. Any
 * other value, including null, leaves it empty with a Count of 0. The two modes behave
 * differently: array mode tracks its own index for both reading and Add, while list mode delegates
 * to the list's enumerator and to IList.Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    public class ObjectEnumerator : IEnumerator, IEnumerable<Object>
    {
        private IList _list;
        private IEnumerator _iteratorList;
        private object[] _array;
        private int _indexArray;

        public ObjectEnumerator(Object list)
        {
            if (list != null)
            {
                IList iList = list as IList;

                // Arrays are tested first, so an object[], which is also an IList, uses the index
                // mode.
                if (list is object[])
                {
                    _array = (object[]) list;
                    return;
                }
                if (iList != null)
                {
                    _list = (IList) list;
                    _iteratorList = _list.GetEnumerator();
                    // The list enumerator is advanced once here, so Current is the first element
                    // before any MoveNext call, matching array mode where the index starts at 0.
                    _iteratorList.MoveNext();
                }
            }

        }

        public bool IsValidCollection()
        {
            return _array != null || _list != null;
        }

        public Object Collection
        {
            get
            {
                IList resultList = _array;
                return resultList ?? _list;
            }
        }

        #region IEnumerator Members

        public object Current
        {
            get
            {
                if (_list != null)
                {
                    return _iteratorList.Current;
                }
                if (_array != null)
                {
                    return _array[_indexArray];
                }
                return null;
            }
        }

        public bool MoveNext()
        {
            if (_list != null)
            {
                return (_iteratorList.MoveNext());
            }
            if (_array != null)
            {
                // Returns true only while a next slot exists. For three elements, the index goes
                // from 0 to 1 (true), then 1 to 2 (true), then returns false with the index left
                // at 2.
                if (_indexArray < _array.Length-1)
                {
                    _indexArray++;
                    return true;
                }
                return false;
            }
            return false;
        }

        public void Reset()
        {
            if (_list != null)
            {
                _iteratorList.Reset();
                return;
            }
            if (_array != null)
            {
                _indexArray = 0;
            }
        }

        #endregion

        public int Count
        {
            get
            {
                if (_list != null)
                {
                    return _list.Count;
                }
                if (_array != null)
                {
                    return _array.Length;
                }
                return 0;
            }
        }

        public void CreateArray(int count)
        {
            Reset();

            _array = new object[count];
        }
        /// <summary>
        /// With nothing wrapped, this creates an array as CreateArray does. A wrapped list is
        /// emptied in place, and a wrapped array is replaced by a new one with count slots.
        /// </summary>
        public void ClearCollection(int count)
        {
            if (_list == null && _array == null)
            {
                Reset();
                _array = new object[count];
            }
            else if (_list != null)
            {
                _list.Clear();
            }
            else if (_array != null)
            {
                _array = new object[count];
            }
        }

        /// <summary>
        /// In array mode, writes at the current index and advances it, so after CreateArray(3)
        /// three calls fill slots 0, 1 and 2, and slots 0 to count-1 are the valid range. When
        /// neither mode is active, the value is ignored.
        /// </summary>
        public void Add(Object entry)
        {
            if (_array != null)
            {
                _array[_indexArray] = entry;
                _indexArray++;
            }
            else if (_list != null)
            {
                _list.Add(entry);
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Separate from Current and MoveNext: each call starts a fresh pass over the collection,
        /// and OfType drops null elements.
        /// </summary>
        public IEnumerator<Object> GetEnumerator()
        {
            if (_list != null)
            {
                return _list.OfType<Object>().GetEnumerator();
            }
            if (_array != null)
            {
                return _array.OfType<Object>().GetEnumerator();
            }
            return new List<Object>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
