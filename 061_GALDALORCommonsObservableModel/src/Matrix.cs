using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// ObservableMatrix.
    /// </summary>
    /// <typeparam name="TRow">Row type.</typeparam>
    /// <typeparam name="TColumn">Column type.</typeparam>
    /// <typeparam name="TValue">Value type.</typeparam>
    public class Matrix<TRow, TColumn, TValue> : IMatrix<TRow, TColumn, TValue>
    {
        #region Fields
        private readonly ObservableCollection<MatrixCell<TRow, TColumn, TValue>> cells;
        // The keys should be unique accroding to the rule: IList<TRow> and IList<TColumn> can't have duplicate values.
        // So the hash code is different, plus the hash capacity is rows.Count * columns.Count,
        // suppose the hash code list is evenly distributed, the keys will be spread evenly in the hash table,
        // thus performance is high
        // For example, when you call this[row, column], first the key will created with the row and column value, 
        // then compute the hash code, find the cell whose hash code equals,
        // if hash collision occurs(too much items in hash table), the performance will degrade
        // Otherwise, the performance time complexity is O(1), list is O(n)
        private readonly Dictionary<RowColumnKey<TRow, TColumn>, MatrixCell<TRow, TColumn, TValue>> cellMap;
        /// <summary>
        /// The header lists are kept as passed, not copied. RowCount and ColumnCount follow later
        /// changes to them, but cells exist only for headers present at construction, and the
        /// indexer rejects any others.
        /// </summary>
        private readonly IList<TRow> rows;
        private readonly IList<TColumn> columns;
        private ReadOnlyObservableCollection<MatrixCell<TRow, TColumn, TValue>> readOnlyCells;
        #endregion

        /// <summary>
        /// Constructor to pass rows and columns.
        /// </summary>
        /// <param name="rows">Row headers.</param>
        /// <param name="columns">Column headers.</param>
        public Matrix(IList<TRow> rows, IList<TColumn> columns)
        {
            if (null == rows)
            {
                throw new ArgumentNullException("rows");
            }

            // An empty header list is rejected, so every matrix has at least one cell.
            if (rows.Count == 0)
            {
                throw new ArgumentException("rows cannot be empty");
            }

            if (null == columns)
            {
                throw new ArgumentNullException("columns");
            }

            if (columns.Count == 0)
            {
                throw new ArgumentException("columns cannot be empty");
            }

            this.rows = rows;
            this.columns = columns;

            // Approxiated preadlocate hash capacity
            // The main idea is to suppose the keys are evenly distributed in the hash table
            // so it can assign a relatively reasonable capactiy, instead of using the default capactiy to 0
            // Ref: http://docs.oracle.com/javase/1.5.0/docs/api/java/util/Hashtable.html#rehash()
            // In C# the IList is not bounded, so it doesn't make to use IList.MaxValue
            int capacity = this.rows.Count * this.columns.Count;
            // The capacity is one entry per cell. For example, 3 rows by 4 columns gives 12, so
            // filling the map never rehashes. In the default unchecked context a product above
            // int.MaxValue wraps, and a negative capacity makes the Dictionary constructor throw
            // ArgumentOutOfRangeException.
            cellMap = new Dictionary<RowColumnKey<TRow, TColumn>, MatrixCell<TRow, TColumn, TValue>>(capacity);
            cells = new ObservableCollection<MatrixCell<TRow, TColumn, TValue>>();
            // Here columnIndex walks the rows and rowindex walks the columns. Cells are built row
            // by row, all columns of a row before the next row.
            for (int columnIndex = 0; columnIndex < rows.Count; columnIndex++)
            {
                for (int rowindex = 0; rowindex < columns.Count; rowindex++)
                {
                    // the k is actually the caret position in one dimensional, the caret goes through the column header first
                    int k = rowindex + this.columns.Count * columnIndex;
                    TRow row = rows[columnIndex];
                    TColumn column = columns[rowindex];
                    //linear cells offset 
                    MatrixCell<TRow, TColumn, TValue> cell = new MatrixCell<TRow, TColumn, TValue>(row, column, k);
                    // Dictionary.Add throws ArgumentException when two header pairs are equal by
                    // RowColumnKey equality. A null header throws NullReferenceException from
                    // GetHashCode. Either way construction stops partway.
                    cellMap.Add(new RowColumnKey<TRow, TColumn>(row, column), cell);
                    // The cells collection is only filled here; nothing adds or removes cells
                    // later.
                    cells.Add(cell);
                }
            }
        }

        #region Public methods
        /// <summary>
        /// Get row headers.
        /// Useful for binding header visibility.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TRow> GetRowHeaders()
        {
            return rows;
        }

        /// <summary>
        /// Get column headers.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TColumn> GetColumnHeaders()
        {
            return columns;
        }

        /// <summary>
        /// Indexer.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <returns></returns>
        public TValue this[TRow row, TColumn column]
        {
            get
            {
                // FindCell turns an unknown row/column pair into ArgumentException instead of
                // KeyNotFoundException.
                var key = FindCell(row, column);
                return cellMap[key].Value;
            }

            set
            {
                var key = FindCell(row, column);
                // MatrixCell raises no change notification, so this assignment is not observable
                // through the cells collection.
                cellMap[key].Value = value;
            }
        }

        /// <summary>
        /// Number of rows.
        /// </summary>
        public int RowCount
        {
            get
            {
                return rows.Count;
            }
        }

        /// <summary>
        /// Number of columns.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return columns.Count;
            }
        }

        /// <summary>
        /// Get all cells.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<MatrixCell<TRow, TColumn, TValue>> GetMatrixCells()
        {
            // The wrapper is created once and reused; callers can read the cells but not add or
            // remove them.
            if (readOnlyCells == null)
            {
                readOnlyCells = new ReadOnlyObservableCollection<MatrixCell<TRow, TColumn, TValue>>(cells);
            }

            return readOnlyCells;
        }
        #endregion

        #region Private methods
        private RowColumnKey<TRow, TColumn> FindCell(TRow row, TColumn column)
        {
            RowColumnKey<TRow, TColumn> key = new RowColumnKey<TRow, TColumn>(row, column);
            if (!cellMap.ContainsKey(key))
            {
                throw new ArgumentException("The specified row or column doesn't exist.");
            }

            return key;
        }
        #endregion

        /// <summary>
        /// Key in the hash maps.
        /// Define the equals and hash code method,
        /// :( Note: don't handle the overflow.
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <typeparam name="C"></typeparam>
        private class RowColumnKey<R, C> : IEquatable<RowColumnKey<R, C>>
        {
            private readonly R row;
            private readonly C column;

            /// <summary>
            /// Construtor.
            /// </summary>
            /// <param name="row">Row.</param>
            /// <param name="column">Column.</param>
            public RowColumnKey(R row, C column)
            {
                this.row = row;
                this.column = column;
            }

            #region override equals and hash code

            /// <summary>
            /// Equals.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (object.ReferenceEquals(null, obj))
                {
                    return false;
                }

                if (object.ReferenceEquals(this, obj))
                {
                    return true;
                }

                // An exact type match is required, so a subclass key never equals a base key.
                return obj.GetType() == typeof(RowColumnKey<R, C>) && Equals((RowColumnKey<R, C>)obj);
            }

            /// <summary>
            /// Equals.
            /// </summary>
            /// <param name="other"></param>
            /// <returns></returns>
            public bool Equals(RowColumnKey<R, C> other)
            {
                if (object.ReferenceEquals(null, other))
                {
                    return false;
                }

                if (object.ReferenceEquals(this, other))
                {
                    return true;
                }

                // Headers are compared with their own Equals. A null row or column in the stored
                // key throws NullReferenceException.
                return other.row.Equals(row) && other.column.Equals(column);
            }

            /// <summary>
            /// Hash code.
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                unchecked
                {
                    // unchecked lets the multiplication wrap instead of throwing in a checked
                    // build. For example, row hash 1 and column hash 2 give 397 ^ 2 = 399.
                    return (row.GetHashCode() * 397) ^ column.GetHashCode();
                }
            }
            #endregion
        }
    }

    #region MatrixCell
    /// <summary>
    /// MatrixCell.
    /// </summary>
    /// <typeparam name="TRow">Row type.</typeparam>
    /// <typeparam name="TColumn">Column type.</typeparam>
    /// <typeparam name="TValue">Value type.</typeparam>
    public sealed class MatrixCell<TRow, TColumn, TValue>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="index">Linear index.</param>
        internal MatrixCell(TRow row, TColumn column, int index)
        {
            Row = row;
            Column = column;
            Index = index;
        }

        #region Public properties
        /// <summary>
        /// Row.
        /// </summary>
        public TRow Row { get; private set; }

        /// <summary>
        /// Column.
        /// </summary>
        public TColumn Column { get; private set; }

        /// <summary>
        /// Value.
        /// </summary>
        public TValue Value { get; set; }

        /// <summary>
        /// Holds the offset k computed by the Matrix constructor.
        /// </summary>
        internal int Index { get; private set; }
        #endregion
    }
    #endregion
}
