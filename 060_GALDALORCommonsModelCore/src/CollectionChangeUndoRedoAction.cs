/*
 * Records one change to an undoable list and reverses it: Do applies the inverse of the stored
 * change and returns a new action for that reversal, so calling Do on the result redoes it.
 * UndoableList builds these from CollectionChanged, passing the items saved by a clear as
 * OldItems. GetCommand turns the change into a script statement for scriptable properties.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
  public class CollectionChangeUndoRedoAction : UndoRedoActionBase
  {
    public NotifyCollectionChangedAction Action { get; set; }

    public IList ClearedItems { get; set; }

    public IList NewItems { get; set; }

    public int NewStartingIndex { get; set; }

    public IList OldItems { get; set; }

    public int OldStartingIndex { get; set; }

    public IUndoableList Target { get; set; }

    public CollectionChangeUndoRedoAction(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
    {
      this.Target = target;
      this.Action = action;
      this.OldItems = oldItems;
      this.NewItems = newItems;
      this.OldStartingIndex = oldStartingIndex;
      this.NewStartingIndex = newStartingIndex;
    }

    public CollectionChangeUndoRedoAction(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex = -1, string command = null, System.Collections.Generic.Dictionary<string, object> oldVariableBindings = null)
      : base(command, oldVariableBindings)
    {
      this.Target = target;
      this.Action = action;
      this.OldItems = oldItems;
      this.NewItems = newItems;
      this.OldStartingIndex = oldStartingIndex;
      this.NewStartingIndex = newStartingIndex;
    }

    public override UndoRedoActionBase Do()
    {
      switch (this.Action)
      {
        // A Reset comes from a clear: the saved items go back from index 0 in their old order,
        // e.g. cleared [a, b] returns a at 0 and b at 1.
        case NotifyCollectionChangedAction.Reset:
          if (this.OldItems != null)
          {
            int index1 = 0;
            foreach (object oldItem in (IEnumerable)this.OldItems)
              this.Target.InsertItem(index1++, oldItem);
          }
          // When OldItems is null nothing is inserted but the inverse is still returned with an
          // empty item list.
          return this.GetCollectionChangeUndoRedoAction(this.Target, NotifyCollectionChangedAction.Add, this.OldItems ?? (IList) new ArrayList(), (IList) null, 0, -1);

        case NotifyCollectionChangedAction.Add:
          // Undoing an add removes each item by value, not by index, so among duplicates
          // IList.Remove takes the first equal one.
          foreach (object newItem in (IEnumerable)this.NewItems)
            ((IList)this.Target).Remove(newItem);
          return this.GetCollectionChangeUndoRedoAction(this.Target, NotifyCollectionChangedAction.Remove, (IList) null, this.NewItems, -1, this.NewStartingIndex);

        case NotifyCollectionChangedAction.Remove:
          // Items return at consecutive indices from OldStartingIndex, e.g. two items removed at
          // index 2 go back to 2 and 3; the inverse Add starts there too.
          int index2 = this.OldStartingIndex;
          foreach (object oldItem in (IEnumerable) this.OldItems)
            this.Target.InsertItem(index2++, oldItem);
          return this.GetCollectionChangeUndoRedoAction(this.Target, NotifyCollectionChangedAction.Add, this.OldItems, (IList) null, this.OldStartingIndex, -1);

        case NotifyCollectionChangedAction.Replace:
          // The old items are written over the slots from OldStartingIndex; the inverse swaps new
          // and old items so its Do writes the replacement back.
          int index3 = this.OldStartingIndex;
          foreach (object oldItem in (IEnumerable) this.OldItems)
            this.Target.SetItem(index3++, oldItem);
          return this.GetCollectionChangeUndoRedoAction(this.Target, NotifyCollectionChangedAction.Replace, this.OldItems, this.NewItems, this.NewStartingIndex, this.OldStartingIndex);

        default:
          // Move and any other action throw.
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Builds the inverse for Do; subclasses override it so the inverse keeps their own type.
    /// </summary>
    protected internal virtual CollectionChangeUndoRedoAction GetCollectionChangeUndoRedoAction(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
    {
      return new CollectionChangeUndoRedoAction(target, action, newItems, oldItems, newStartingIndex, oldStartingIndex);
    }

    protected internal override string GetCommand()
    {
      var parentCollection = Target as IRelationalContainer;

      // A statement is built only for a list that knows its owning property, once ScriptBuilder is
      // set and the owner marks that property scriptable; otherwise the step has no command.
      if (Target is IRelationalContainer && ScriptBuilder != null)
      {
        var relationship = parentCollection.GetPropertyName();
        var owner = parentCollection.GetParent() as IScriptableObject;

        if (owner == null || !owner.IsPropertyScriptable(relationship))
          return null;

        // The owner is scriptable and this collection is scriptable.  Generate a statement.
        return ScriptBuilder.ChangeCollection(parentCollection, Action, NewItems, OldItems, NewStartingIndex, OldStartingIndex);
      }

      return null;
    }

    protected internal override string GetDescription()
    {
      return null;
    }
  }
}
