/*
 * Holds a rectangular grid of T as a list of ObservableCollection<T> rows plus a tracked column
 * count, and turns edits into TableChanged events and undo entries. Row and column inserts and
 * removals, Clear, and in-place cell replacements all follow one path. First the table validates
 * through the parent if it is a ValidatableObject, then it records a TableChangedUndoRedoAction
 * with the parent's undo service if there is one, and then it raises TableChanged. Each row is
 * subscribed to OnElementChanged, which keeps ColumnCount in step with row Adds and reports
 * Replace edits as ReplaceElement changes. The IUndoableTable members replay stored changes. Row
 * and column reinsertion go through private overloads that put given values back without an undo
 * entry or TableChanged event, while removals, clearing and SetItem reuse the public paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

namespace GALDALOR.Commons.ModelCore
{
    public partial class ObservableTable<T>
        : IList<ObservableCollection<T>>, IList, IRelationalContainer, IUndoableTable
        where T : new()
    {
        /// <summary>
        /// Every NotifyTableChangedEventArgs this table builds carries AffectsResults. The constant
        /// shares its name with the enum type, so the enum is reached through the ModelCore prefix.
        /// </summary>
        private const PropertyChangedFlags PropertyChangedFlags =
            ModelCore.PropertyChangedFlags.AffectsResults;

        private readonly IRelationalObject parent;

        private readonly string propertyName;

        /// <summary>
        /// Not readonly because Clear swaps in a fresh list and hands the old one over as the
        /// cleared content.
        /// </summary>
        private ObservableCollection<ObservableCollection<T>> rowsList;

        /// <summary>
        /// Backing delegate for TableChanged, changed only through the compare-and-swap loops in
        /// the event accessors.
        /// </summary>
        private EventHandler<NotifyTableChangedEventArgs> tableChangedEventHandlers;

        public ObservableTable(
            int rowNumber,
            int columnNumber,
            IRelationalObject parent,
            Expression<Func<ObservableTable<T>>> memberAccessExpression)
        {
            if (columnNumber < 0)
            {
                throw new ArgumentException(
                    "columnNumber should not be negative.", "columnNumber");
            }

            if (rowNumber < 0)
            {
                throw new ArgumentException(
                    "rowNumber should not be negative.", "rowNumber");
            }

            // ColumnCount must be set before the rows are built, since CreateRow reads it to size
            // each row. Zero rows or zero columns are allowed.
            this.ColumnCount = columnNumber;

            this.rowsList = new ObservableCollection<ObservableCollection<T>>();
            for (var i = 0; i < rowNumber; i++)
            {
                this.rowsList.Add(this.CreateRow());
            }

            this.parent = parent;
            // The name taken from the member-access expression labels every event and validation
            // call this table makes.
            this.propertyName = ExpressionUtilities.GetName(memberAccessExpression);

            this.IsReadOnly = false;
        }

        public event EventHandler<NotifyTableChangedEventArgs> TableChanged
        {
            add
            {
                // Lock-free subscribe: combine with the value just read and publish only if the
                // field still holds that value. If another thread changed it meanwhile,
                // CompareExchange returns the newer delegate and the loop retries with it.
                var oldValue = this.tableChangedEventHandlers;
                EventHandler<NotifyTableChangedEventArgs> newValue;
                do
                {
                    newValue = oldValue;
                    var combined = (EventHandler<NotifyTableChangedEventArgs>)Delegate.Combine(newValue, value);
                    oldValue = Interlocked.CompareExchange(ref this.tableChangedEventHandlers, combined, newValue);
                }
                while (!ReferenceEquals(oldValue, newValue));
            }

            remove
            {
                // Same retry loop as add, removing the handler instead.
                var oldValue = this.tableChangedEventHandlers;
                EventHandler<NotifyTableChangedEventArgs> newValue;
                do
                {
                    newValue = oldValue;
                    var reduced = (EventHandler<NotifyTableChangedEventArgs>)Delegate.Remove(newValue, value);
                    oldValue = Interlocked.CompareExchange(ref this.tableChangedEventHandlers, reduced, newValue);
                }
                while (!ReferenceEquals(oldValue, newValue));
            }
        }

        /// <summary>
        /// When rows exist, OnElementChanged sets this from the length of a row receiving an Add.
        /// With no rows, InsertColumnAt and RemoveColumnAt adjust it directly.
        /// </summary>
        public int ColumnCount { get; private set; }

        public bool IsFixedSize
        {
            get
            {
                return ((IList)this.rowsList).IsFixedSize;
            }
        }

        public bool IsReadOnly { get; private set; }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public int RowCount
        {
            get
            {
                return this.rowsList.Count;
            }
        }

        public object SyncRoot
        {
            get
            {
                return ((ICollection)this.rowsList).SyncRoot;
            }
        }

        int ICollection.Count
        {
            get
            {
                return this.RowCount;
            }
        }

        int ICollection<ObservableCollection<T>>.Count
        {
            get
            {
                return this.RowCount;
            }
        }

        public ObservableCollection<T> this[int index]
        {
            get
            {
                return this.rowsList[index];
            }

            // Whole rows cannot be swapped through either indexer. Cell edits go through the row
            // itself and reach OnElementChanged.
            set
            {
                throw new NotSupportedException();
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this.rowsList[index];
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Appends a caller-built row with no validation, undo entry or TableChanged event, and no
        /// check of its length against ColumnCount. Removing the handler before adding it keeps an
        /// already subscribed row from getting a second handler.
        /// </summary>
        public void Add(ObservableCollection<T> row)
        {
            row.CollectionChanged -= this.OnElementChanged;
            row.CollectionChanged += this.OnElementChanged;

            this.rowsList.Add(row);
        }

        public void AddColumn()
        {
            this.InsertColumnAt(this.ColumnCount);
        }

        public void AddRow()
        {
            this.InsertRowAt(this.RowCount);
        }

        public void Clear()
        {
            // The list is replaced rather than cleared so the old rows survive as the Reset's
            // OldItem. ColumnCount is kept, so rows added later by AddRow have the previous width.
            IEnumerable<ObservableCollection<T>> clearedTable = this.rowsList;
            this.rowsList = new ObservableCollection<ObservableCollection<T>>();

            this.OnRowsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), clearedTable);
        }

        public bool Contains(ObservableCollection<T> row)
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            return ((IList)this.rowsList).Contains(value);
        }

        public void CopyTo(ObservableCollection<T>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)this.rowsList).GetEnumerator();
        }

        public IRelationalObject GetParent()
        {
            return this.parent;
        }

        public string GetPropertyName()
        {
            return this.propertyName;
        }

        public int IndexOf(object value)
        {
            return ((IList)this.rowsList).IndexOf(value);
        }

        public int IndexOf(ObservableCollection<T> row)
        {
            return this.rowsList.IndexOf(row);
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, ObservableCollection<T> item)
        {
            throw new NotSupportedException();
        }

        public void InsertColumnAt(int index)
        {
            // index == ColumnCount is allowed and appends. Unlike RemoveColumnAt, an out-of-range
            // index throws here.
            if (index > this.ColumnCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // Validation runs before the column is changed here, whereas the row operations
            // validate after rowsList has changed.
            this.Validate();

            // Undo/redo changed item
            var newItems = new List<T>();

            // Insert column to each row
            if (this.RowCount > 0)
            {
                foreach (var row in this.rowsList)
                {
                    // Value types get default(T). Reference types, whose default is null, get a
                    // separate new T() for each row, so no two cells share an instance.
                    T newItem = default(T) != null ? default(T) : new T();
                    newItems.Add(newItem);
                    // Each Insert raises an Add on the row, and OnElementChanged sets ColumnCount
                    // to that row's new length. For example, in a table of 3 rows and 2 columns,
                    // ColumnCount reads 3 once the first row has its new cell.
                    row.Insert(index, newItem);
                }
            }
            else
            {
                // With no rows there is no row event to update ColumnCount, so it is incremented
                // here.
                this.ColumnCount++;
            }

            // Undo/redo changed item
            var args = new NotifyTableChangedEventArgs(
                this.GetPropertyName(), NotifyTableChangedAction.AddColumn, new List<List<T>> { newItems }, null, -1, index, PropertyChangedFlags);

            // NewItem wraps the column's new cells, one per row in row order, in an outer list,
            // and RowIndex -1 marks a whole-column change. The undo action also receives
            // expressions for inserting and removing a column at a given index.
            Expression<Action<int>> insertColumnOperation = x => this.InsertColumnAt(x);
            Expression<Action<int>> removeColumnOperation = x => this.RemoveColumnAt(x);
            // The undo entry is recorded before TableChanged handlers run.
            this.NotifyUndo(args, insertColumnOperation, removeColumnOperation);
            this.NotifyTableChange(args);
        }

        public void InsertRowAt(int index)
        {
            if (index > this.RowCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // The new row has ColumnCount default cells and is already subscribed to
            // OnElementChanged. It is reported as AddRow with RowIndex equal to index.
            var newRow = this.CreateRow();
            this.rowsList.Insert(index, newRow);

            this.OnRowsChanged(
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new ObservableCollection<ObservableCollection<T>> { newRow }, index));
        }

        public bool Remove(ObservableCollection<T> item)
        {
            throw new NotSupportedException();
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void RemoveColumnAt(int index)
        {
            // An out-of-range index returns with no change, event or undo entry. This includes
            // every index when ColumnCount is 0.
            if (index >= this.ColumnCount || index < 0)
            {
                return;
            }

            this.Validate();

            var removedItems = new List<T>();

            // Delete column in each row
            if (this.RowCount > 0)
            {
                foreach (var row in this.rowsList)
                {
                    // Cells are gathered in row order before removal so the change can carry them
                    // as OldItem.
                    removedItems.Add(row[index]);
                    row.RemoveAt(index);
                }
            }

            // Decremented directly because OnElementChanged ignores the Remove events the rows
            // raise. This also covers a table with no rows.
            this.ColumnCount--;

            var args = new NotifyTableChangedEventArgs(
                this.GetPropertyName(), NotifyTableChangedAction.RemoveColumn, null, new List<List<T>> { removedItems }, -1, index, PropertyChangedFlags);

            Expression<Action<int>> insertColumnOperation = x => this.InsertColumnAt(x);
            Expression<Action<int>> removeColumnOperation = x => this.RemoveColumnAt(x);
            this.NotifyUndo(args, insertColumnOperation, removeColumnOperation);
            this.NotifyTableChange(args);
        }

        public void RemoveRowAt(int index)
        {
            // Out-of-range indices are ignored without an exception. Otherwise the removed row
            // becomes OldItem and RowIndex equals index.
            if (index >= this.RowCount || index < 0)
            {
                return;
            }

            var removedRow = this.rowsList[index];
            this.rowsList.RemoveAt(index);

            this.OnRowsChanged(
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<ObservableCollection<T>> { removedRow }, index));
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        IEnumerator<ObservableCollection<T>> IEnumerable<ObservableCollection<T>>.GetEnumerator()
        {
            return this.rowsList.GetEnumerator();
        }

        void IUndoableTable.ClearTable()
        {
            this.Clear();
        }

        void IUndoableTable.InsertColumn(int index, IEnumerable column)
        {
            // The column is copied to a list so the private overload can check its count against
            // RowCount and index into it. Each value is cast to T there.
            var columnList = column.Cast<object>().ToList();

            this.InsertColumnAt(index, columnList);
        }

        void IUndoableTable.InsertRow(int index, IEnumerable row)
        {
            var observableCollection = new ObservableCollection<T>();

            // Each item is cast to T before anything is inserted, so an item of another type
            // throws InvalidCastException and leaves the table unchanged. The built row must then
            // match ColumnCount.
            foreach (var item in row)
            {
                observableCollection.Add((T)item);
            }

            this.InsertRowAt(index, observableCollection);
        }

        void IUndoableTable.RemoveColumn(int index)
        {
            this.RemoveColumnAt(index);
        }

        void IUndoableTable.RemoveRow(int index)
        {
            this.RemoveRowAt(index);
        }

        void IUndoableTable.SetItem(int rowIndex, int columnIndex, object item)
        {
            // Assigning through the row raises Replace, so this goes through OnElementChanged and
            // records a new undo entry and event like any other cell edit.
            this[rowIndex][columnIndex] = (T)item;
        }

        protected virtual void OnElementChanged(
            object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // An Add sets ColumnCount from the sending row's length. Remove, Move and Reset are
            // ignored, and only Replace becomes a table change.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                this.ColumnCount = ((ObservableCollection<T>)sender).Count;
                return;
            }

            if (e.Action != NotifyCollectionChangedAction.Replace)
            {
                return;
            }

            this.Validate();

            // The row position comes from looking up the sender, and the column from where the
            // replacement started. For example, setting table[2][1] gives RowIndex 2 and
            // ColumnIndex 1, with the previous and new values in OldItem and NewItem.
            var rowIndex = this.rowsList.IndexOf((ObservableCollection<T>)sender);
            var columnIndex = e.NewStartingIndex;
            var oldItems = e.Action == NotifyCollectionChangedAction.Add ? null : e.OldItems;
            var newItems = e.NewItems;

            var args = new NotifyTableChangedEventArgs(
                this.GetPropertyName(),
                NotifyTableChangedAction.ReplaceElement,
                newItems,
                oldItems,
                rowIndex,
                columnIndex,
                PropertyChangedFlags);

            // No column expressions are passed, so a cell replacement's undo entry carries only
            // the args.
            this.NotifyUndo(args);
            this.NotifyTableChange(args);
        }

        /// <summary>
        /// Maps a row-level collection change to table change args. Add becomes AddRow, Remove
        /// becomes RemoveRow and Reset becomes Reset, while Replace, Move and any other action
        /// throw.
        /// </summary>
        private NotifyTableChangedEventArgs CreateNotifyTableChangedEventArgs(
            NotifyCollectionChangedEventArgs e,
            IEnumerable clearedTable)
        {
            // Converting collection changed events to table changed events
            var actionMappings =
                new Dictionary<NotifyCollectionChangedAction, NotifyTableChangedAction>
                {
                    { NotifyCollectionChangedAction.Add, NotifyTableChangedAction.AddRow },
                    { NotifyCollectionChangedAction.Remove, NotifyTableChangedAction.RemoveRow },
                    { NotifyCollectionChangedAction.Reset, NotifyTableChangedAction.Reset }
                };

            if (!actionMappings.ContainsKey(e.Action))
            {
                throw new InvalidOperationException("Invalid NotifyCollectionChangedEventArgs for table row change.");
            }

            var action = actionMappings[e.Action];

            // A Reset carries no items of its own, so the caller must supply the old rows, which
            // become OldItem.
            if (action == NotifyTableChangedAction.Reset && clearedTable == null)
            {
                throw new ArgumentException("clearedTable should not be null when action is NotifyTableChangedAction.Reset.");
            }

            // AddRow reports where the row went in, and the others report where it came out. A
            // Reset built without items has OldStartingIndex -1.
            var index = action == NotifyTableChangedAction.AddRow ? 
                e.NewStartingIndex : e.OldStartingIndex;

            return new NotifyTableChangedEventArgs(
                this.GetPropertyName(),
                action,
                e.NewItems,
                action == NotifyTableChangedAction.Reset ? clearedTable : e.OldItems,
                index,
                -1, /* Column index */
                PropertyChangedFlags);
        }

        private ObservableCollection<T> CreateRow()
        {
            var row = new ObservableCollection<T>();
            for (var j = 0; j < this.ColumnCount; j++)
            {
                row.Add(default(T) != null ? default(T) : new T());
            }
            // Subscribing after the fill keeps the initial Adds from reaching OnElementChanged.
            row.CollectionChanged += this.OnElementChanged;
            return row;
        }

        /// <summary>
        /// Puts given values back as a column for undo and redo, with no validation, undo entry or
        /// TableChanged event. The row inserts still raise Add, which updates ColumnCount through
        /// OnElementChanged. With no rows the column must be empty and the count is incremented
        /// here instead.
        /// </summary>
        private void InsertColumnAt(int index, IList column)
        {
            if (index > this.ColumnCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            if (column.Count != this.RowCount)
            {
                throw new ArgumentException("Incorrect element number in the column", "column");
            }

            for (var i = 0; i < this.RowCount; i++)
            {
                this.rowsList[i].Insert(index, (T)column[i]);
            }

            if (this.RowCount == 0)
            {
                this.ColumnCount++;
            }
        }

        /// <summary>
        /// Reinserts a stored row as is; no undo entry or event is produced, and the row is
        /// subscribed to OnElementChanged.
        /// </summary>
        private void InsertRowAt(int index, ObservableCollection<T> row)
        {
            if (index > this.RowCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (row.Count != this.ColumnCount)
            {
                throw new ArgumentException(
                    "Incorrect element number in the row.", "row");
            }

            // Removing the handler first avoids a second one when the row still holds its
            // subscription, as a row taken out by RemoveRowAt does.
            row.CollectionChanged -= this.OnElementChanged;
            row.CollectionChanged += this.OnElementChanged;
            this.rowsList.Insert(index, row);
        }

        private void Validate()
        {
            // Nothing happens unless the parent is a ValidatableObject, in which case the whole
            // table is passed for this property's validation.
            var validatableRelationalObject = this.GetParent() as ValidatableObject;
            if (validatableRelationalObject != null)
            {
                validatableRelationalObject.ValidateProperty(
                    this.GetPropertyName(), this);
            }
        }

        private void OnRowsChanged(
            NotifyCollectionChangedEventArgs e,
            IEnumerable<ObservableCollection<T>> clearedTable = null)
        {
            // Called after rowsList has already changed, so validation sees the new rows.
            // clearedTable is needed only for Reset.
            this.Validate();
            var args = this.CreateNotifyTableChangedEventArgs(e, clearedTable);

            this.NotifyUndo(args);
            this.NotifyTableChange(args);
        }

        private void NotifyTableChange(NotifyTableChangedEventArgs eventArgs)
        {
            // Copying the field first means a handler removed on another thread after the null
            // check cannot leave a null delegate to call.
            var handlers = this.tableChangedEventHandlers;
            if (handlers != null)
            {
                handlers(this, eventArgs);
            }
        }

        private void NotifyUndo(
            NotifyTableChangedEventArgs eventArgs,
            Expression<Action<int>> insertColumnOperation = null,
            Expression<Action<int>> removeColumnOperation = null)
        {
            // Nothing is recorded unless the parent is an IUndoableObject with a non-null undo
            // service. The column expressions stay null for row and cell changes.
            var relationalObject = this.GetParent() as IUndoableObject;
            if (relationalObject != null)
            {
                var undoRedoService = relationalObject.GetUndoRedoService();
                if (undoRedoService != null)
                {
                    undoRedoService.AddUndoRedoAction(new TableChangedUndoRedoAction<T>(this, eventArgs, insertColumnOperation, removeColumnOperation));
                }
            }
        }
    }
}
