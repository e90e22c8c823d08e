/*
 * Declares a table keyed by row and column header values. Each cell is read or written through the
 * two-key indexer, and the cells can also be enumerated.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel
{
    public interface IMatrix<TRow, TColumn, TValue>
    {
        IEnumerable<TRow> GetRowHeaders();
        IEnumerable<TColumn> GetColumnHeaders();
        TValue this[TRow row, TColumn column] { get; set; }
        Int32 RowCount { get; }
        Int32 ColumnCount { get; }
        IEnumerable<MatrixCell<TRow, TColumn, TValue>> GetMatrixCells();
    }
}
