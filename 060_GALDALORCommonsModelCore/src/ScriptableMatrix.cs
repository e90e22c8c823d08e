/*
 * Stores a fixed rows-by-columns grid of T in one row-major list and exposes it as an IList that
 * cannot change size; the only change it allows is replacing a cell. Every cell replacement goes
 * through the single-index setter. That setter raises CollectionChanged, pushes an undo action to
 * the parent's undo service, marks the root modified, validates the owning property and raises a
 * property change. The owning parent and property name feed all of these steps and also name the
 * cell in generated scripts. XML serialization writes cells as text with ';' between rows and
 * reads them back through the same setter.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    ///   Represents a bidimensional matrix.
    /// </summary>
    public abstract class ScriptableMatrix<T> : IList, IEnumerable<T>, IScriptableList, IXmlSerializable, IUndoableList, INotifyCollectionChanged
    {
        /// <summary>
        /// Cells are kept in row-major order, so cell (i, j) sits at i * columns + j; in a 3 by 4
        /// matrix, cell (1, 2) is element 6. The list stays empty until Initialize fills it.
        /// </summary>
        private readonly List<T> list;
        private readonly int rows;
        private readonly int columns;

        /// <summary>
        /// This owner is notified on every cell change. It may be null, and then the undo,
        /// modification, validation and property-change steps are skipped.
        /// </summary>
        private IRelationalObject parent;
        /// <summary>
        /// Name of the parent's property that holds this matrix; it is used for validation, for
        /// property-change events and for property names in scripts.
        /// </summary>
        private string propertyName;

        /// <summary>
        /// Invoked when a value of the matrix changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        ///   Creates a new instance of a bidimensional matrix.
        /// </summary>
        /// <param name = "parent"></param>
        /// <param name = "m">Number of rows of this matrix</param>
        /// <param name = "n">Number of columns of this matrix</param>
        protected ScriptableMatrix(IRelationalObject parent, string propertyName, int m, int n)
        {
            // Both dimensions must be positive. Only capacity is reserved here, so the matrix
            // holds no cells and the indexers fail until a subclass calls Initialize.
            if (m <= 0) throw new ArgumentOutOfRangeException(nameof(m));
            if (n <= 0) throw new ArgumentOutOfRangeException(nameof(n));

            this.list = new List<T>(m * n);
            this.parent = parent;
            this.propertyName = propertyName;
            this.rows = m;
            this.columns = n;
        }

        /// <summary>
        /// Moves the matrix to a new owner, so later cell changes report to newParent under
        /// newPropertyName. No events are raised by the move itself.
        /// </summary>
        public void Attach(IRelationalObject newParent, string newPropertyName)
        {
            parent = newParent;
            propertyName = newPropertyName;
        }

        /// <summary>
        /// Appends defaultValues row by row, so after one call on a new matrix Count equals Rows *
        /// Columns. defaultValues must be at least Rows by Columns, or the array access throws.
        /// </summary>
        protected void Initialize(T[,] defaultValues)
        {
            for (int i = 0; i < this.rows; i++)
            {
                for (int j = 0; j < this.columns; j++)
                {
                    this.list.Add(defaultValues[i, j]);
                }
            }
        }

        /// <inheritdoc />
        public int Count
        {
            get { return this.list.Count; }
        }

        /// <summary>
        /// Returns the internal list used in the matrix.
        /// </summary>
        public object SyncRoot
        {
            get { return this.list; }
        }

        /// <inheritdoc />
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        ///   Number of rows of the matrix.
        /// </summary>
        public int Rows
        {
            get { return this.rows; }
        }

        /// <summary>
        ///   Number of columns of the matrix.
        /// </summary>
        public int Columns
        {
            get { return this.columns; }
        }

        /// <summary>
        ///   Gets or sets the element at position <paramref name = "index" /> of the row-major element list.
        /// </summary>
        public object this[int index]
        {
            get { return this.list[index]; }
            set
            {
                // Null is refused for every cell.
                if (value == null)
                    throw new InvalidOperationException("Matrix elements cannot be set to null.");

                T oldValue = this.list[index];
                // An equal value ends the call here, so a no-op assignment raises no event and
                // causes no undo action, modification mark or validation.
                if (object.Equals(oldValue, value))
                    return;

                // The cast throws InvalidCastException when value is not a T, so nothing is stored
                // in that case.
                this.list[index] = (T)value;

                // Trigger collection changed event
                if (this.CollectionChanged != null)
                    this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new[] { value }, new[] { oldValue }, index));

                // Push and undo-redo action
                var undoRedoService = (parent as IUndoableObject)?.GetUndoRedoService();
                if (undoRedoService != null)
                {
                    // Records the replacement with its new and old values, using the same index as
                    // both the new and the old starting index.
                    var undoRedoAction = new CollectionChangeUndoRedoAction(
                                                    this, NotifyCollectionChangedAction.Replace, new[] { value }, new[] { oldValue }, index, index);
                    undoRedoService.AddUndoRedoAction(undoRedoAction);
                }

                // These steps run after the value is stored and the undo action is pushed, so
                // validation and listeners see the new value.
                this.parent?.SetRootModified();

                (this.parent as ValidatableObject)?.ValidateProperty(this.propertyName);

                (this.parent as Observable)?.RaisePropertyChanged(new PropertyChangedEventArgsEx(propertyName, this, this, PropertyChangedFlags.AffectsResults));
            }
        }

        /// <summary>
        ///   Gets the element at the <paramref name = "i" />th row and <paramref name = "j" />th column.
        /// </summary>
        public T this[int i, int j]
        {
            // Only the combined index i * columns + j is bounds-checked, and that check is done by
            // the list.
            get { return this.list[i * this.columns + j]; }
            set
            {
                if (value == null)
                    throw new InvalidOperationException("Cannot reset element.");
                // The replacement must have exactly the runtime type of the current cell; with T
                // as object, a cell holding a double cannot take an int.
                if (this.list[i*this.columns + j].GetType() != value.GetType())
                    throw new InvalidOperationException("Cannot change type of element.");

                // Delegates to the single-index setter, so notifications and undo run the same way
                // for both indexers.
                this[i*this.columns + j] = value;
            }
        }

        /// <summary>
        ///   Calculates the string representation of this matrix, using the <paramref name = "format" /> to format each number and the <paramref name = "formatProvider" /> to get the decimal and separator symbols.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Cells in a row are joined by a culture-dependent separator and rows by ';'. For a 2
            // by 2 matrix of 1, 2, 3, 4 under the invariant culture with format R, the result is
            // "1,2;3,4".
            var numberSeparator = GetNumericListSeparator(formatProvider);
            var builder = new StringBuilder();
            for (int i = 0; i < this.Rows; i++)
            {
                for (int j = 0; j < this.Columns; j++)
                {
                    // Each cell must implement IFormattable, or this cast throws.
                    var formattable = (IFormattable)this[i, j];
                    builder.Append(formattable.ToString(format, formatProvider));
                    if (j < this.Columns - 1)
                        builder.Append(numberSeparator);
                }

                if (i < this.Rows - 1)
                    builder.Append(";");
            }
            return builder.ToString().Trim(); // Issue in XML restore issue on local double data type
        }

        /// <summary>
        /// Called when a change to the inner list occurred in order to build the corresponding script.
        /// </summary>
        /// <remarks>
        /// Needed for hosting side script building.
        /// </remarks>
        string IScriptableList.BuildCollectionChangeScript(IScriptBuilder scriptBuilder, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
        {
            // The parent is passed to the script builder as the element to change; it is null when
            // the parent is not an IScriptableObject.
            var scriptableElement = ((IRelationalContainer)this).GetParent() as IScriptableObject;

            // Only the new starting index and the first new item are used, which matches the
            // single-cell replacements this matrix raises. With 4 columns, index 6 gives row 1 and
            // column 2, so a property named Values yields "Values[1,2]".
            int index = newStartingIndex;
            int element = index / this.columns;
            int item = index % this.columns;

            var propertyName = String.Format(CultureInfo.InvariantCulture, "{0}[{1},{2}]", this.propertyName, element, item);

            return scriptBuilder.ChangeProperty(scriptableElement, propertyName, newItems[0]);
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Reads the whole element text and parses it with the invariant culture, which matches
            // WriteXml.
            var content = reader.ReadElementContentAsString();
            this.SetValue(content, CultureInfo.InvariantCulture);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // The R format writes doubles and singles so that they parse back to the same value.
            // The invariant culture keeps ',' as the cell separator.
            writer.WriteString(this.ToString("R", CultureInfo.InvariantCulture));
        }

        internal static char GetNumericListSeparator(IFormatProvider provider)
        {
            // The separator defaults to ','. When the culture's decimal separator begins with ',',
            // the cell separator becomes ';' instead. Under the invariant culture the decimal
            // separator is '.', so ',' is kept.
            char numericSeparator = ',';
            var numberFormatInfo = NumberFormatInfo.GetInstance(provider);
            if (numberFormatInfo.NumberDecimalSeparator.Length > 0 && numericSeparator == numberFormatInfo.NumberDecimalSeparator[0])
            {
                numericSeparator = ';';
            }
            return numericSeparator;
        }

        /// <inheritdoc />
        IRelationalObject IRelationalContainer.GetParent()
        {
            return this.parent;
        }

        /// <inheritdoc />
        string IRelationalContainer.GetPropertyName()
        {
            return this.propertyName;
        }

        /// <inheritdoc />
        int IList.Add(object value)
        {
            // The matrix has a fixed size, so every operation that would change the element count
            // throws.
            throw new InvalidOperationException("Items cannot be added to the matrix.");
        }

        /// <inheritdoc />
        bool IList.Contains(object value)
        {
            // The type check makes a value of another type return false instead of failing on the
            // cast.
            return value is T && this.list.Contains((T)value);
        }

        /// <inheritdoc />
        public void Clear()
        {
            throw new InvalidOperationException("The matrix cannot be cleared.");
        }

        /// <inheritdoc />
        int IList.IndexOf(object value)
        {
            return this.list.IndexOf((T)value);
        }

        /// <inheritdoc />
        void IList.Insert(int index, object value)
        {
            throw new InvalidOperationException("Items cannot be inserted in the matrix.");
        }

        /// <inheritdoc />
        void IList.Remove(object value)
        {
            throw new InvalidOperationException("Items cannot be removed from the matrix.");
        }

        /// <inheritdoc />
        void IList.RemoveAt(int index)
        {
            throw new InvalidOperationException("Items cannot be removed from the matrix.");
        }

        /// <inheritdoc />
        public bool IsReadOnly
        {
            // Reports false because cells can still be replaced; the fixed shape is reported by
            // IsFixedSize.
            get { return false; }
        }

        /// <inheritdoc />
        public bool IsFixedSize
        {
            get { return true; }
        }

        /// <inheritdoc />
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        /// <inheritdoc />
        void ICollection.CopyTo(Array array, int index)
        {
            throw new InvalidOperationException("Items cannot be copied to the matrix.");
        }

        void IUndoableList.InsertItem(int index, object item)
        {
            throw new InvalidOperationException("Items cannot be inserted in the matrix.");
        }

        void IUndoableList.RemoveItem(int index)
        {
             throw new InvalidOperationException("Items cannot be removed from the matrix.");
        }

        void IUndoableList.SetItem(int index, object item)
        {
            // Undo and redo of a cell change pass through the full setter. An equal value is
            // therefore a no-op, and any other value raises the usual events.
            this[index] = item;
        }

        void IUndoableList.MoveItem(int oldIndex, int newIndex)
        {
            throw new InvalidOperationException("Items cannot be moved.");
        }

        void IUndoableList.ClearItems()
        {
            throw new InvalidOperationException("The matrix cannot be cleared.");
        }

        private void SetValue(string content, IFormatProvider formatProvider)
        {
            // Rows are split on ';' and cells on the culture's separator. Each parsed cell is
            // assigned through the two-index setter, so it must have the current cell's runtime
            // type. Cells missing from the text keep their values.
            char numberSeparator = GetNumericListSeparator(formatProvider);
            var rows = content.Split(';');
            for (int i = 0; i < rows.Length; i++)
            {
                var items = rows[i].Split(numberSeparator);
                for (int j = 0; j < items.Length; j++)
                {
                    this[i, j] = Parse(items[j], i, j, formatProvider);
                }
            }
        }

        /// <summary>
        /// Converts one cell's text to T, and receives the cell position so an implementation can
        /// parse differently by row or column.
        /// </summary>
        protected abstract T Parse(string value, int i, int j, IFormatProvider formatProvider);

        /// <summary>
        /// Sets one cell from a value of the cell type, or from text read with the invariant culture.
        /// </summary>
        protected virtual void SetMatrixValue(int i, int j, object value)
        {
            // Strings are parsed with the invariant culture whatever culture the caller uses. Any
            // other value is cast to T, and the cast throws if the value is not a T.
            this[i, j] = value is string text ? Parse(text, i, j, System.Globalization.CultureInfo.InvariantCulture) : (T)value;
        }
    }
}
