/*
 * Collection change step for a ReferentialList<T>: it undoes and redoes through the base class but
 * keeps its own type for every inverse, and scripts the change with ChangeReferentialList instead
 * of ChangeCollection.
 */
using System.Collections;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
  public class ReferentialListChangeUndoRedoAction<T> : CollectionChangeUndoRedoAction
    where T : ScriptableObject
  {
    public ReferentialListChangeUndoRedoAction(ReferentialList<T> target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
      : base(target, action, newItems, oldItems, newStartingIndex, oldStartingIndex)
    {
    }

    protected internal override CollectionChangeUndoRedoAction GetCollectionChangeUndoRedoAction(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
    {
      // The base Do passes its own Target here, which is a ReferentialList<T> when the step was
      // built through this class's constructor.
      return new ReferentialListChangeUndoRedoAction<T>(target as ReferentialList<T>, action, newItems, oldItems, newStartingIndex, oldStartingIndex);
    }

    protected internal override string GetCommand()
    {
      if (Target is ReferentialList<T> && ScriptBuilder != null)
      {
        // Get the owner
        var parent = Target as IRelationalContainer;
        var relationship = parent.GetPropertyName();
        var owner = parent.GetParent() as IScriptableObject;

        if (owner == null || !owner.IsPropertyScriptable(relationship))
          return null;

        return ScriptBuilder.ChangeReferentialList((ReferentialList<T>)Target, Action, NewItems, OldItems, NewStartingIndex, OldStartingIndex);
      }

      // Falls back to the base when Target is not a ReferentialList<T> or no script builder is
      // set.
      return base.GetCommand();
    }
  }
}
