namespace GALDALOR.Sesam.Commons.ApplicationCore.Collections
{
    using System.Collections.Generic;

    /// <summary>
    /// A stack holding at most Capacity items: pushing onto a full stack drops the oldest item.
    /// </summary>
    public class BoundedStack<T>
    {
        private readonly LinkedList<T> items = new LinkedList<T>();

        public BoundedStack(int capacity)
        {
            this.Capacity = capacity;
        }

        public int Capacity { get; private set; }

        public bool IsEmpty
        {
            get { return this.items.Count == 0; }
        }

        public void Push(T item)
        {
            this.items.AddFirst(item);
            if (this.items.Count > this.Capacity)
            {
                this.items.RemoveLast();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the stack is empty.
        /// </summary>
        public T Pop()
        {
            if (this.IsEmpty)
            {
                throw new System.InvalidOperationException("The stack is empty.");
            }

            T item = this.items.First.Value;
            this.items.RemoveFirst();
            return item;
        }

        public void Clear()
        {
            this.items.Clear();
        }
    }
}
