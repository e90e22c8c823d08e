using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// Observes a property collection, keeping the <see cref="ObservableTable{T}"/> synchronized.
  /// </summary>
  /// <typeparam name="T">The type of objects in the collection.</typeparam>
  /// <typeparam name="T2">The type of objects in the table itself.</typeparam>
  public class ObservableTableDimension<T, T2> : IDisposable
    where T2 : new()
  {
    private readonly ObservableCollection<T> list;
    private readonly ObservableTable<T2> table;
    private readonly DimensionType dimension;
    private readonly IRelationalObject parent;

    /// <summary>
    /// Subscribes before Initialize so the table is first brought up to the list's length and then
    /// kept in step.
    /// </summary>
    public ObservableTableDimension(ObservableCollection<T> list, ObservableTable<T2> table, DimensionType dimension, IRelationalObject parent)
    {
      this.list = list;
      this.list.CollectionChanged += ListOnCollectionChanged;
      this.table = table;
      this.dimension = dimension;
      this.parent = parent;
      Initialize();
    }

    public void Dispose()
    {
      list.CollectionChanged -= ListOnCollectionChanged;
    }

    private void Initialize()
    {
      // Only a list longer than the table triggers a catch-up; a shorter list leaves the table
      // untouched.
      int existingCount = dimension == DimensionType.Columns ? table.ColumnCount : table.RowCount;
      if (list.Count > existingCount)
      {
        // Replays the items beyond the table's length as one Add at the end; AddRowOrColumn's count
        // guard keeps this from adding more rows or columns than are missing.
        ListOnCollectionChanged(table, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list.Skip(existingCount).ToList(), existingCount));
      }
    }

    /// <summary>
    /// Only Add and Remove are mirrored; Move, Replace and Reset leave the table unchanged.
    /// </summary>
    private void ListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          {
            int i = e.NewStartingIndex;
            foreach (var item in e.NewItems)
            {
              AddRowOrColumn(i);
              i++;
            }
          }
          break;

        case NotifyCollectionChangedAction.Remove:
          {
            // The index is incremented per removed item, so for several old items later removals
            // hit shifted positions.
            int i = e.OldStartingIndex;
            foreach (var item in e.OldItems)
            {
              RemoveRowOrColumn(i);
              i++;
            }
          }
          break;
      }
    }

    private void AddRowOrColumn(int i)
    {
      // Structural inserts are neither journalled nor recorded for undo, since the list change
      // itself carries the undo step.
      using (new JournalSuspensionScope(((IScriptableObject) this.parent).GetJournalService()))
      using (new UndoSuspensionScope(((IUndoableObject) this.parent).GetUndoRedoService()))
      {
        if (dimension == DimensionType.Columns)
        {
          // Only do it if the model hasn't already changed (e.g. a RestoreTableValueAction executed during Undo)
          if (table.ColumnCount < list.Count)
          {
            table.InsertColumnAt(i);
          }
        }
        else
        {
          // Only do it if the model hasn't already changed (e.g. a RestoreTableValueAction executed during Undo)
          if (table.RowCount < list.Count)
          {
            table.InsertRowAt(i);
          }
        }
      }      
    }

    /// <summary>
    /// Cell values are recorded as undo actions before the removal, because the removal itself is
    /// done with undo suspended and would otherwise lose the data.
    /// </summary>
    private void RemoveRowOrColumn(int i)
    {
      var undoRedoService = ((IUndoableObject)this.parent).GetUndoRedoService();
      var journalService = ((IScriptableObject)this.parent).GetJournalService();
      using (new JournalSuspensionScope(journalService))
      {
        if (dimension == DimensionType.Columns)
        {
          for (int row = 0; row < table.RowCount; row++)
          {
            BackupTableValue(row, i, undoRedoService);
          }

          using (new UndoSuspensionScope(undoRedoService))
          {
            table.RemoveColumnAt(i);
          }
        }
        else
        {
          for (int column = 0; column < table.ColumnCount; column++)
          {
            BackupTableValue(i, column, undoRedoService);
          }

          using (new UndoSuspensionScope(undoRedoService))
          {
            table.RemoveRowAt(i);
          }
        }
      }
    }

    /// <summary>
    /// Records the current value of one cell so undo can write it back.
    /// </summary>
    private void BackupTableValue(int row, int column, IUndoRedoService undoRedoService)
    {
      var value = table[row][column];
      var restoreTableValueUndoRedoEntry = new RestoreTableValueAction<T2>(row, column, value, table);
      undoRedoService.AddUndoRedoAction(restoreTableValueUndoRedoEntry);
    }
  }
}
