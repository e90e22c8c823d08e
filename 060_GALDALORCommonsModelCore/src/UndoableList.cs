using System;
using System.Linq.Expressions;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
  public class UndoableList<T> : ObservableCollection<T>, IUndoableList
  {
    private readonly IRelationalObject parent;
    /// <summary>
    /// Holds the contents captured just before a clear, because a Reset event carries no old items.
    /// </summary>
    private List<T> clearedItems;

    protected IRelationalObject Parent { get { return parent; } }
    protected List<T> ClearedItems { get { return clearedItems; } }

    public UndoableList()
    {
    }

    public UndoableList(IRelationalObject parent)
    {
      this.parent = parent;
    }

    void IUndoableList.ClearItems()
    {
      ClearItems();
    }

    void IUndoableList.InsertItem(int index, object item)
    {
      InsertItem(index, (T)item);
    }

    void IUndoableList.MoveItem(int oldIndex, int newIndex)
    {
      MoveItem(oldIndex, newIndex);
    }

    void IUndoableList.RemoveItem(int index)
    {
      RemoveItem(index);
    }

    void IUndoableList.SetItem(int index, object item)
    {
      SetItem(index, (T)item);
    }

    protected override void ClearItems()
    {
      // Snapshot taken before base.ClearItems raises Reset, so the undo record can restore the
      // items.
      clearedItems = this.ToList();
      base.ClearItems();
    }

    protected override void MoveItem(int oldIndex, int newIndex)
    {
      // Get the parent
      IUndoableObject parentAsUndoable = Parent as IUndoableObject;
      if (parentAsUndoable != null)
      {
        var undoRedoService = parentAsUndoable.GetUndoRedoService();
        if (undoRedoService != null)
        {
          // Create an undo record for the entire move operation
          using (var scope = new UndoTransactionScope(undoRedoService, () => this.Move(oldIndex, newIndex)))
          {
            MoveItemInternal(oldIndex, newIndex);
            scope.Complete();
          }

          return;
        }
      }

      MoveItemInternal(oldIndex, newIndex);
    }

    /// <summary>
    /// Raises the event first, then records undo and marks the root model modified when Parent is
    /// set.
    /// </summary>
    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      base.OnCollectionChanged(e);

      IUndoableObject parentAsUndo = Parent as IUndoableObject;
      if (parentAsUndo != null)
      {
        IUndoRedoService undoRedoService = parentAsUndo.GetUndoRedoService();

        // Create an undo action if we have an undo service available
        if (undoRedoService != null)
        {
          var collectionChange = GetCollectionChangeUndoRedoAction(e);
          undoRedoService.AddUndoRedoAction(collectionChange);
        }
      }

      // Clear out the cleared items list when we've recorded the info for the undo operation.
      clearedItems = null;

      // Set the root model to modified
      if (Parent != null) Parent.SetRootModified();
    }

    protected virtual CollectionChangeUndoRedoAction GetCollectionChangeUndoRedoAction(NotifyCollectionChangedEventArgs e)
    {
      // After a clear the snapshot stands in for OldItems; otherwise the event's own old items are
      // used.
      return new CollectionChangeUndoRedoAction(this, e.Action, e.NewItems, ClearedItems ?? e.OldItems, e.NewStartingIndex, e.OldStartingIndex);
    }

    /// <summary>
    /// Done as remove then insert, so each raises its own collection event.
    /// </summary>
    private void MoveItemInternal(int oldIndex, int newIndex)
    {
      T item = this[oldIndex];
      RemoveAt(oldIndex);
      Insert(newIndex, item);
    }
  }
}
