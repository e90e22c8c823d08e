namespace GALDALOR.Commons.ModelCore
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    /// <summary>
    /// A collection change that writes no script line of its own: the step that made it journals
    /// the command; its inverse step is of the same kind.
    /// </summary>
    public class CollectionChangeUndoRedoActionNoCommand : CollectionChangeUndoRedoAction
    {
        public CollectionChangeUndoRedoActionNoCommand(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems,
            int index, int oldIndex = -1, string command = null, Dictionary<string, object> oldVariableBindings = null)
            : base(target, action, newItems, oldItems, index, oldIndex)
        {
        }

        protected internal override CollectionChangeUndoRedoAction GetCollectionChangeUndoRedoAction(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
        {
            return new CollectionChangeUndoRedoActionNoCommand(target, action, newItems, oldItems, newStartingIndex, oldStartingIndex);
        }

        protected internal override string GetCommand()
        {
            return null;
        }
    }
}
