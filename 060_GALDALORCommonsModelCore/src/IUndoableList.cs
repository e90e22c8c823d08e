namespace GALDALOR.Commons.ModelCore
{
    using System.Collections;

    /// <summary>
    /// An interface that describes how an IList implementation should support the IUndoRedoService provided methods.
    /// </summary>
    public interface IUndoableList : IList
    {
        /// <summary>
        /// Inserts a new item into the collection.
        /// </summary>
        /// <param name="index">Specifies the index to insert the new item after.</param>
        /// <param name="item">The item to insert into the collection.</param>
        void InsertItem(int index, object item);

        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="index">Specifies the index to remove.</param>
        void RemoveItem(int index);

        /// <summary>
        /// Sets the value of an item in the collection.
        /// </summary>
        /// <param name="index">Specifies the index of the item to change.</param>
        /// <param name="item">The new value of the item at the specified index.</param>
        void SetItem(int index, object item);

        /// <summary>
        /// Moves an item from the old index to the new index.
        /// </summary>
        /// <param name="oldIndex">The current index of the item.</param>
        /// <param name="newIndex">The new index of the item.</param>
        void MoveItem(int oldIndex, int newIndex);

        /// <summary>
        /// Clears the items from the collection.
        /// </summary>
        void ClearItems();
    }
}
