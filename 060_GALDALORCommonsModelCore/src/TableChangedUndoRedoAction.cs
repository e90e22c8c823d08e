/*
 * Reverses a recorded change on an IUndoableTable and returns a new action describing the opposite
 * change. Do switches on the recorded change kind and calls the table's insert, remove or set
 * methods. For the row and column kinds it builds a result whose kind is inverted and whose old
 * and new item lists are swapped, so that calling Do on the result changes the table back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALDALOR.Commons.ModelCore
{
	/// <summary>
	/// Implements undo-redo action for IUndoableTable
	/// </summary>
	public class TableChangedUndoRedoAction : UndoRedoActionBase
	{
		#region Modifiers

		public TableChangedUndoRedoAction(IUndoableTable target, NotifyTableChangedAction action, IList newItems, IList oldItems, int rowIndex, int columnIndex)
		{
			Target = target;

			Action = action;
			OldItems = oldItems;
			NewItems = newItems;
			RowIndex = rowIndex;
			ColumnIndex = columnIndex;
		}

		#endregion

		#region Properties

		public NotifyTableChangedAction Action { get; private set; }
		public int ColumnIndex { get; private set; }
		public IList NewItems { get; private set; }
		public IList OldItems { get; private set; }
		public int RowIndex { get; private set; }
		public IUndoableTable Target { get; set; }

		#endregion

		public override UndoRedoActionBase Do()
		{
			switch (Action)
			{
				case NotifyTableChangedAction.Reset:
					{
						var index = 0;
						foreach (var newItem in OldItems)
						{
							Target.InsertRow(index++, (IList)newItem);
						}

						return new TableChangedUndoRedoAction(Target, NotifyTableChangedAction.AddRow, OldItems, null, 0, -1);
					}

				case NotifyTableChangedAction.AddRow:
					{
						// Every removal uses the same RowIndex because each one shifts the rows
						// below it up; e.g. three rows added at index 2 are taken out by three
						// removals at index 2.
						for (var i = 0; i < NewItems.Count; i++)
							Target.RemoveRow(RowIndex);
						return new TableChangedUndoRedoAction(Target, NotifyTableChangedAction.RemoveRow, null, NewItems, RowIndex, -1);
					}

				case NotifyTableChangedAction.RemoveRow:
					{
						var index = RowIndex;
						foreach (var oldItem in OldItems)
						{
							// Each saved row's cells are copied into a fresh collection, and rows
							// go to consecutive indexes from RowIndex, so their recorded order is
							// restored.
							var row = new ObservableCollection<object>();
							foreach (var cell in (IList)oldItem)
							{
								row.Add(cell);
							}
							Target.InsertRow(index++, row);
						}
						return new TableChangedUndoRedoAction(Target, NotifyTableChangedAction.AddRow, OldItems, null, RowIndex, -1);
					}
				case NotifyTableChangedAction.AddColumn:
					{
						// One column is removed at ColumnIndex, whatever NewItems holds.
						Target.RemoveColumn(ColumnIndex);
						return new TableChangedUndoRedoAction(Target, NotifyTableChangedAction.RemoveColumn, null, NewItems, -1, ColumnIndex);
					}
				case NotifyTableChangedAction.RemoveColumn:
					{
						var index = ColumnIndex;
						foreach (var oldItem in OldItems)
						{
							var column = new ObservableCollection<object>();
							foreach (var cell in (IList)oldItem)
							{
								column.Add(cell);
							}
							Target.InsertColumn(index++, column);
						}
						return new TableChangedUndoRedoAction(Target, NotifyTableChangedAction.AddColumn, OldItems, null, -1, ColumnIndex);
					}
				case NotifyTableChangedAction.ReplaceElement:
					// Writes the first old item back into the single cell at RowIndex and
					// ColumnIndex.
					Target.SetItem(RowIndex, ColumnIndex, OldItems[0]);
					return new TableChangedUndoRedoAction(Target, NotifyTableChangedAction.ReplaceElement, OldItems, NewItems, RowIndex, ColumnIndex);

				default:
					// Change kinds without a case here throw.
					throw new InvalidOperationException();
			}
		}
	}
}
