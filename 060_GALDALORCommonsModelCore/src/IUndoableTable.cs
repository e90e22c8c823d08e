namespace GALDALOR.Commons.ModelCore
{
    using System.Collections;

    /// <summary>
    /// Interface IUndoableTable contains method definitions for table's
    /// undo-able primitive methods that can be used to build compounded
    /// undo-able methods.
    /// </summary>
    public interface IUndoableTable
    {
        #region Methods

        /// <summary>
        /// Clears the table.
        /// </summary>
        void ClearTable();

        /// <summary>
        /// Inserts the column.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="column">The column.</param>
        void InsertColumn(int index, IEnumerable column);

        /// <summary>
        /// Inserts the row.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="row">The row.</param>
        void InsertRow(int index, IEnumerable row);

        /// <summary>
        /// Removes the column.
        /// </summary>
        /// <param name="index">The index.</param>
        void RemoveColumn(int index);

        /// <summary>
        /// Removes the row.
        /// </summary>
        /// <param name="index">The index.</param>
        void RemoveRow(int index);

        /// <summary>
        /// Sets the item.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="item">The item.</param>
        void SetItem(int rowIndex, int columnIndex, object item);

        #endregion Methods
    }
}
