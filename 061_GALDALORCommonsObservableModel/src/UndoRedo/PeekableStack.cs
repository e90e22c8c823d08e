/*
 * Array-backed last-in-first-out stack whose lastIndex marks the top slot, with -1 meaning empty,
 * so Count is always lastIndex + 1. Push, Pop and Peek work at the top, PeekBottom reads slot 0
 * (the oldest surviving item), and enumeration runs from top to bottom. Pop, Peek and PeekBottom
 * throw InvalidOperationException on an empty stack, and the buffer only grows, by doubling.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    internal class PeekableStack<T> : IEnumerable<T>, IEnumerable
    {
        private T[] internalBuffer;
        private int lastIndex;

        public PeekableStack()
            : this(24)
        {
        }

        public PeekableStack(int size)
        {
            this.internalBuffer = new T[size];
            this.lastIndex = -1;
        }

        #region Properties

        public int Count
        {
            get { return this.lastIndex + 1; }
        }

        #endregion

        #region Methods

        public void Clear()
        {
            this.ClearItems();
        }

        public void Push(T value)
        {
            this.PushItem(value);
        }

        public T Peek()
        {
            return this.PeekItem(this.lastIndex);
        }

        public T PeekBottom()
        {
            return this.PeekItem(0);
        }

        public T Pop()
        {
            return this.PopItem();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.Count == 0 ? GetEmptyEnumerator() : this.GetEnumeratorInternal();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Internal Aspects

        protected virtual void ClearItems()
        {
            // Only the index is reset; Count, Peek and enumeration read no slot above lastIndex,
            // so the stack appears empty at once.
            this.lastIndex = -1;
        }

        protected virtual void PushItem(T value)
        {
            this.lastIndex++;

            // Example with the default 24 slots: the 25th push makes lastIndex 24, equal to
            // Length, so the items are copied into a 48-slot array before the value is stored at
            // index 24.
            if (this.lastIndex == this.internalBuffer.Length)
            {
                var source = this.internalBuffer;
                this.internalBuffer = new T[2 * source.Length];
                source.CopyTo(this.internalBuffer, 0);
            }

            this.internalBuffer[this.lastIndex] = value;
        }

        protected virtual T PopItem()
        {
            this.CheckEmptiness();

            // The item is read before lastIndex drops, so it comes from the current top slot.
            var item = this.internalBuffer[this.lastIndex];
            this.lastIndex--;
            return item;
        }

        protected virtual T PeekItem(int index)
        {
            this.CheckEmptiness();

            if (index >= this.Count)
            {
                throw new System.IndexOutOfRangeException("index");
            }

            return this.internalBuffer[index];
        }

        private static IEnumerator<T> GetEmptyEnumerator()
        {
            yield break;
        }

        private IEnumerator<T> GetEnumeratorInternal()
        {
            // Starts at the newest item, matching the order in which Pop would return them.
            for (var index = this.lastIndex; index >= 0; index--)
            {
                yield return this.internalBuffer[index];
            }
        }

        private void CheckEmptiness()
        {
            if (this.Count == 0)
            {
                throw new System.InvalidOperationException("The stack is empty.");
            }
        }

        #endregion
    }
}
