namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;

    /// <summary>
    ///   Represents a first-in, first-out collection of merge-able elements where each element is unique.
    /// </summary>
    /// <typeparam name = "T"></typeparam>
    public class UniqueElementQueue<T> where T : class, IMergeable<T>
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "UniqueElementQueue{T}" /> class.
        /// </summary>
        public UniqueElementQueue()
        {
            this.elementIndex = new Dictionary<T, LinkedListNode<T>>();
            this.elements = new LinkedList<T>();
        }

        #endregion Constructors

        #region Fields

        private readonly LinkedList<T> elements;
        private readonly Dictionary<T, LinkedListNode<T>> elementIndex;

        #endregion Fields

        #region Methods

        /// <summary>
        ///   Adds the specified element.
        /// </summary>
        /// <param name = "element">The element.</param>
        public bool Enqueue(T element)
        {
            var unique = false;
            // A second element equal to a queued one replaces it: the old node is removed, the new
            // element merges the old one in, and the result moves to the back.
            if (elementIndex.TryGetValue(element, out var match))
            {
                elements.Remove(match);
                element.Merge(match.Value);
                // Despite its name, the return is true when an equal element was already queued
                // and merged, and false for a new element.
                unique = true;
            }

            var node = new LinkedListNode<T>(element);
            elements.AddLast(node);
            // Equality and hashing come from T, so they decide which elements count as the same.
            elementIndex[element] = node;
            return unique;
        }

        /// <summary>
        ///   Dequeues this instance.
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            LinkedListNode<T> node = elements.First;
            if (node != null)
            {
                elementIndex.Remove(node.Value);
                elements.RemoveFirst();
                return node.Value;
            }

            // An empty queue gives null, since T is a reference type.
            return default(T);
        }

        #endregion Methods
    }
}
