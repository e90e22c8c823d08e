namespace GALDALOR.Commons.ModelCore
{
    using System.Collections;

    /// <summary>
    /// An interface describes a method for batch updating elements in an IList implementation.
    /// </summary>
    public interface IBulkEditableList : IList
    {
        /// <summary>
        /// Adds a sequence of elements to the end of the collection.
        /// </summary>
        /// <param name="newElements">A enumerable containing new elements to add to the list.</param>
        void AddRange(IEnumerable newElements);

        /// <summary>
        /// Inserts a sequence of elements into the collection at the specified index.
        /// </summary>
        /// <param name="index">Specified the index to insert the new elements into.</param>
        /// <param name="newElements">A enumerable containing new elements to insert into the list.</param>
        void InsertRange(int index, IEnumerable newElements);

        /// <summary>
        /// Removes a sequence of elements from the collection.
        /// </summary>
        /// <param name="elements">A enumerable containing the elements to remove from the list.</param>
        void RemoveRange(IEnumerable elements);
    }
}
