/*
 * Undoes one table change held in NotifyTableChangedEventArgs: Do applies the opposite change to
 * Target and returns an action for the reverse step, so calling Do on that result redoes the
 * change. Inserted rows and columns are removed, removed ones are inserted again from OldItem, and
 * a replaced element gets its old value back. GetCommand writes a script line only for an
 * ObservableTable<T> target with a ScriptBuilder. Only the actions returned for column changes
 * carry on the column expressions given at construction, which GetCommand needs for column lines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;

namespace GALDALOR.Commons.ModelCore
{
	public class TableChangedUndoRedoAction<T> : UndoRedoActionBase where T : new()
	{
		public NotifyTableChangedEventArgs TableChangedEventArgs { get; private set; }

		public Expression<System.Action<int>> InsertColumnOperation { get; private set; }

		public Expression<System.Action<int>> RemoveColumnOperation { get; private set; }

		public IUndoableTable Target { get; set; }

		public TableChangedUndoRedoAction(IUndoableTable target, NotifyTableChangedEventArgs tableChangedEventArgs, Expression<System.Action<int>> insertColumnOperation = null, Expression<System.Action<int>> removeColumnOperation = null)
		{
			this.InsertColumnOperation = insertColumnOperation;
			this.RemoveColumnOperation = removeColumnOperation;
			this.TableChangedEventArgs = tableChangedEventArgs;
			this.Target = target;
		}

		public override UndoRedoActionBase Do()
		{
			var action = this.TableChangedEventArgs.Action;
			switch (action)
			{
				case NotifyTableChangedAction.Reset:
					// The rows of OldItem go back in from row 0 in their old order. The returned
					// AddRow at row 0 removes them again.
					int row1 = 0;
					var reset1oldList = this.TableChangedEventArgs.OldItem as IList;
					if (reset1oldList != null)
						foreach (var item in reset1oldList)
						{
							this.Target.InsertRow(row1++, (IList)item);
						}
					NotifyTableChangedEventArgs eventArg1 = new NotifyTableChangedEventArgs(this.TableChangedEventArgs.PropertyName, NotifyTableChangedAction.AddRow, this.TableChangedEventArgs.OldItem, null, 0, -1, this.TableChangedEventArgs.Flags);
					return new TableChangedUndoRedoAction<T>(this.Target, eventArg1);

				case NotifyTableChangedAction.AddRow:
					// Undoing added rows removes each of them at their index; the returned RemoveRow keeps
					// the row in NewItem.
					var addedRows = this.TableChangedEventArgs.NewItem as IList;
					// A NewItem that is not a list counts as one row.
					int addedCount = addedRows != null ? addedRows.Count : 1;
					// Each removal at RowIndex shifts the next added row down to that index. For
					// example, three rows added at index 2 are undone by removing row 2 three
					// times.
					for (int i = 0; i < addedCount; i++)
						this.Target.RemoveRow(this.TableChangedEventArgs.RowIndex);
					NotifyTableChangedEventArgs eventArg2 = new NotifyTableChangedEventArgs(this.TableChangedEventArgs.PropertyName, NotifyTableChangedAction.RemoveRow, null, this.TableChangedEventArgs.NewItem, this.TableChangedEventArgs.RowIndex, -1, this.TableChangedEventArgs.Flags);
					return new TableChangedUndoRedoAction<T>(this.Target, eventArg2);

				case NotifyTableChangedAction.RemoveRow:
					// Removed rows go back at consecutive indices from RowIndex: rows A and B
					// removed at index 4 return as A at 4 and B at 5.
					int row = this.TableChangedEventArgs.RowIndex;
					// OldItem should be a list of items, not just a data row;

					foreach (var dataRow in (IList)this.TableChangedEventArgs.OldItem)
					{
						// make a copy of table, but not reference;
						var removeCopy = new ObservableCollection<object>();
						foreach (var item in (IList)dataRow)
							removeCopy.Add(item);

						this.Target.InsertRow(row++, removeCopy);
					}
					NotifyTableChangedEventArgs eventArg3 = new NotifyTableChangedEventArgs(this.TableChangedEventArgs.PropertyName, NotifyTableChangedAction.AddRow, this.TableChangedEventArgs.OldItem, null, this.TableChangedEventArgs.RowIndex, -1, this.TableChangedEventArgs.Flags);
					return new TableChangedUndoRedoAction<T>(this.Target, eventArg3);

				case NotifyTableChangedAction.AddColumn:
					// The returned RemoveColumn keeps the insert and remove expressions, so its
					// journal line can still be written.
					this.Target.RemoveColumn(this.TableChangedEventArgs.ColumnIndex);
					NotifyTableChangedEventArgs eventArgs2 = new NotifyTableChangedEventArgs(this.TableChangedEventArgs.PropertyName, NotifyTableChangedAction.RemoveColumn, null, this.TableChangedEventArgs.NewItem, -1, this.TableChangedEventArgs.ColumnIndex, this.TableChangedEventArgs.Flags);
					return new TableChangedUndoRedoAction<T>(this.Target, eventArgs2, this.InsertColumnOperation, this.RemoveColumnOperation);

				case NotifyTableChangedAction.RemoveColumn:
					// Removed columns go back at consecutive indices from ColumnIndex, in their
					// old order, each copied into a new collection.
					int column = this.TableChangedEventArgs.ColumnIndex;
					// OldItem should be a list of items, not just a data column;
					foreach (var dataColumn in (IList)this.TableChangedEventArgs.OldItem)
					{
						var removeCopy = new ObservableCollection<object>();
						foreach (var item in (IList)dataColumn)
							removeCopy.Add(item);
						this.Target.InsertColumn(column++, removeCopy);
					}
					NotifyTableChangedEventArgs eventArgs3 = new NotifyTableChangedEventArgs(this.TableChangedEventArgs.PropertyName, NotifyTableChangedAction.AddColumn, this.TableChangedEventArgs.OldItem, null, -1, this.TableChangedEventArgs.ColumnIndex, this.TableChangedEventArgs.Flags);
					return new TableChangedUndoRedoAction<T>(this.Target, eventArgs3, this.InsertColumnOperation, this.RemoveColumnOperation);

				case NotifyTableChangedAction.ReplaceElement:
					// OldItem holds the old value as its first entry. The returned action has old
					// and new values swapped, so doing it writes the new value back.
					this.Target.SetItem(this.TableChangedEventArgs.RowIndex, this.TableChangedEventArgs.ColumnIndex, ((IList)this.TableChangedEventArgs.OldItem)[0]);
					NotifyTableChangedEventArgs eventArgs4 = new NotifyTableChangedEventArgs(this.TableChangedEventArgs.PropertyName, NotifyTableChangedAction.ReplaceElement, this.TableChangedEventArgs.OldItem, this.TableChangedEventArgs.NewItem, this.TableChangedEventArgs.RowIndex, this.TableChangedEventArgs.ColumnIndex, this.TableChangedEventArgs.Flags);
					return new TableChangedUndoRedoAction<T>(this.Target, eventArgs4);
			}
			// Any action not handled above cannot be undone and throws.
			throw new System.InvalidOperationException();
		}

		protected internal override string GetCommand()
		{
			// With another kind of target or no ScriptBuilder, the change writes no script line
			// and null is returned.
			if (this.Target is ObservableTable<T> && this.ScriptBuilder != null)
			{
				// Row actions are mapped to collection change actions so that one ScriptBuilder
				// call serves added rows, removed rows and a reset.
				var notifyTableChangedActionToNotifyCollectionChangedActionMap =
					new Dictionary<NotifyTableChangedAction, NotifyCollectionChangedAction>
					{
						{NotifyTableChangedAction.AddRow, NotifyCollectionChangedAction.Add},
						{NotifyTableChangedAction.RemoveRow, NotifyCollectionChangedAction.Remove},
						{NotifyTableChangedAction.Reset, NotifyCollectionChangedAction.Reset},
					};

				var table = this.Target as ObservableTable<T>;
				switch (this.TableChangedEventArgs.Action)
				{
					case NotifyTableChangedAction.AddRow:
					case NotifyTableChangedAction.RemoveRow:
					case NotifyTableChangedAction.Reset:
						return this.ScriptBuilder.ChangeObservableTableRow<T>(
							table,
							notifyTableChangedActionToNotifyCollectionChangedActionMap[this.TableChangedEventArgs.Action],
							this.TableChangedEventArgs.RowIndex);

					case NotifyTableChangedAction.AddColumn:
						// An added column is scripted with the insert expression and a removed one
						// with the remove expression. Either may be null when the action was built
						// without them.
						return this.ScriptBuilder.ChangeObservableTableColumn<T>(table, this.InsertColumnOperation,
							this.TableChangedEventArgs.ColumnIndex);

					case NotifyTableChangedAction.RemoveColumn:
						return this.ScriptBuilder.ChangeObservableTableColumn<T>(table, this.RemoveColumnOperation,
							this.TableChangedEventArgs.ColumnIndex);

					case NotifyTableChangedAction.ReplaceElement:
						// A replaced element passes the whole event data, so the line can use its
						// row, column and values.
						return this.ScriptBuilder.ChangeObservableTableElement(table, this.TableChangedEventArgs);
				}
			}
			return null;
		}

		protected internal override string GetDescription()
		{
			// No description is given for table changes.
			return null;
		}
	}
}
