/*
 * Records one change to an undoable list. When run, it applies the inverse of that change and
 * returns a new action that undoes the inverse, so undo and redo can alternate. Variable bindings
 * saved with the command are bound before the list is changed, and the bindings they replace
 * travel with the returned action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    public class _CollectionChangeUndoRedoAction: UndoRedoActionBase
    {
        public NotifyCollectionChangedAction Action { get; }

        public IList ClearedItems { get; set; }

        public IList NewItems { get;}

        public int NewStartingIndex { get; }

        public IList OldItems { get; }

        public int OldStartingIndex { get; }

        public IUndoableList Target { get; }


        #region Methods

        public _CollectionChangeUndoRedoAction(IUndoableList target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex, string command, Dictionary<string, object> oldVariableBindings)
            : base(command, oldVariableBindings)
        {
            Target = target;
            Action = action;
            OldItems = oldItems;
            NewItems = newItems;
            OldStartingIndex = oldStartingIndex;
            NewStartingIndex = newStartingIndex;
        }

        /// <summary>
        /// Resolves the scripting service from the current container, which yields null when there
        /// is no current container, and delegates to the overload below.
        /// </summary>
        public override UndoRedoActionBase Do()
        {
            return Do(ServiceContainer.Current?.TryResolve<IScriptingService>());
        }

        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            var oldBindings = scriptingService.BindVariables(OldVariableBindings);

            switch (Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    if (OldItems != null)
                    {
                        int i = 0;
                        // Cleared items are reinserted from index 0 in their recorded order. With
                        // no recorded items nothing is inserted, and the inverse carries an empty
                        // list.
                        foreach (object item in OldItems)
                        {
                            Target.InsertItem(i++, item);
                        }
                    }
                    return new CollectionChangeUndoRedoAction(Target, NotifyCollectionChangedAction.Add, OldItems ?? new ArrayList(), null, 0, -1, Command, oldBindings);

                case NotifyCollectionChangedAction.Add:
                    // Added items are removed by value, so their recorded index is kept only for
                    // the inverse Remove.
                    foreach (object item in NewItems)
                        Target.Remove(item);

                    return new CollectionChangeUndoRedoAction(Target, NotifyCollectionChangedAction.Remove, null, NewItems, -1, NewStartingIndex, Command, oldBindings);

                case NotifyCollectionChangedAction.Remove:
                {
                    // Removed items go back at consecutive indices: OldStartingIndex 2 with items
                    // a and b puts a at 2 and b at 3.
                    int i = OldStartingIndex;
                    foreach (object item in OldItems)
                        Target.InsertItem(i++, item);

                    return new CollectionChangeUndoRedoAction(Target, NotifyCollectionChangedAction.Add, OldItems, null,
                        OldStartingIndex, -1, Command, oldBindings);
                }

                case NotifyCollectionChangedAction.Replace:
                {
                    int i = OldStartingIndex;
                    // Old items overwrite the slots from OldStartingIndex. The returned Replace
                    // swaps the item lists, so its next run writes the new items back over the
                    // same slots.
                    foreach (object item in OldItems)
                        Target.SetItem(i++, item);

                    return new CollectionChangeUndoRedoAction(Target, NotifyCollectionChangedAction.Replace, OldItems, NewItems,
                        NewStartingIndex, OldStartingIndex, Command, oldBindings);
                }

                // Move and any other action throw.
                default:
                    throw new InvalidOperationException();
            }
        }

   #endregion
    }
}
