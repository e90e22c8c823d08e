/*
 * Collects undo actions made inside nested transactions and releases them only when the outermost
 * level closes. A dummy root item marks the state outside any transaction; BeginUndoTransaction
 * pushes a level, and EndUndoTransaction and CancelUndoTransaction each pop one. Every action and
 * composite header is also flattened into one pending list. On the final End this list gets its
 * script commands appended and is wrapped in a new composite for the caller; on the final Cancel
 * it is undone, and Reset then returns to the root.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public class TransactionTree
    {
        /// <summary>
        /// Root with no parent and no action; while it is current, no transaction is open and
        /// AddUndoRedoAction throws.
        /// </summary>
        private readonly TransactionTreeItem _dummyRootTransaction = new TransactionTreeItem(null, null);
        private TransactionTreeItem _currentTransaction;
        /// <summary>
        /// Flat, ordered list of everything added across all nesting levels; End and Cancel act on
        /// this list rather than on the tree's composites.
        /// </summary>
        private readonly List<UndoRedoActionBase> _pendingTransactionalActions = new List<UndoRedoActionBase>();

        public TransactionTree()
        {
            Reset();
        }

        public bool IsInUndoTransactionScope
        {
            get { return _currentTransaction != _dummyRootTransaction; }
        }

        public void Reset()
        {
            _dummyRootTransaction.Children.Clear();
            _currentTransaction = _dummyRootTransaction;
            _pendingTransactionalActions.Clear();
        }

        public void AddUndoRedoAction(UndoRedoActionBase action)
        {
            if (!IsInUndoTransactionScope)
            {
                throw new InvalidOperationException("Not in a transaction scope.");
            }

            // Flattened before the scripting settings are cleared, so the header copies made by
            // Flatten are cleared as well in the loop below.
            var flattenedActions = new List<UndoRedoActionBase>(Flatten(action));
            if (IsParentOverrideCommand())
            {
                action.ScriptBuilder = null;
                action.ScriptLogger = null;
                foreach (var flattenedAction in flattenedActions)
                {
                    flattenedAction.ScriptBuilder = null;
                    flattenedAction.ScriptLogger = null;
                }
            }

            _currentTransaction.Action.AddAction(action);
            _pendingTransactionalActions.AddRange(flattenedActions);
        }

        public void BeginUndoTransaction(CompositeUndoRedoAction action)
        {
            if (IsParentOverrideCommand())
            {
                action.ScriptBuilder = null;
                action.ScriptLogger = null;
            }

            // The new level becomes current, so later adds and IsParentOverrideCommand start from
            // it.
            var newLevelItem = new TransactionTreeItem(_currentTransaction, action);
            _currentTransaction.Children.Add(newLevelItem);
            _currentTransaction = newLevelItem;

            // The composite is still empty here, so this adds only its header copy, keeping its
            // command ahead of its children's commands.
            _pendingTransactionalActions.AddRange(Flatten(action));
        }

        public void EndUndoTransaction(Action<UndoRedoActionBase> completeAction)
        {
            if (!IsInUndoTransactionScope)
            {
                return;
            }

            _currentTransaction.IsCompleted = true;
            // Closing a nested level only steps up; its actions stay pending until the outermost
            // level ends or is cancelled.
            _currentTransaction = _currentTransaction.Parent;

            // the nested transactions are completely closed
            if (_currentTransaction == _dummyRootTransaction)
            {
                // Commands are appended in pending order, with each composite's header before the
                // actions made inside it.
                foreach (var action in _pendingTransactionalActions)
                {
                    action.AppendCommand();
                }

                // move this transaction to the undo stack
                if (completeAction != null)
                {
                    // With a null callback the commands are still appended, but no composite is
                    // kept.
                    CompositeUndoRedoAction transactionCompositeeAction = new CompositeUndoRedoAction();
                    foreach (var action in _pendingTransactionalActions)
                    {
                        transactionCompositeeAction.AddAction(action);
                    }
                    completeAction(transactionCompositeeAction);
                }

                Reset();
            }
        }

        public void CancelUndoTransaction()
        {
            if (!IsInUndoTransactionScope)
            {
                return;
            }

            _currentTransaction.IsCompleted = true;
            // A cancelled nested level only steps up, so its actions share the outcome of the
            // outermost level.
            _currentTransaction = _currentTransaction.Parent;

            if (_currentTransaction == _dummyRootTransaction)
            {
                var compositeAction = new CompositeUndoRedoAction();

                foreach (var action in _pendingTransactionalActions)
                {
                    // Commands were never appended, so nothing must be removed from the script log.
                    action.ScriptLogger = null;
                    compositeAction.AddAction(action);
                }

                // need to undo the changes manually
                compositeAction.Undo();

                Reset();
            }
        }

        private IEnumerable<UndoRedoActionBase> Flatten(UndoRedoActionBase action)
        {
            CompositeUndoRedoAction compositeUndoRedoAction = action as CompositeUndoRedoAction;

            if (compositeUndoRedoAction == null)
            {
                yield return action;
                yield break;
            }

            // copy the actions of the composite actions
            var list = new List<UndoRedoActionBase>();
            // A childless copy that keeps the composite's command, description and script
            // settings; its children follow it as separate items. Example: composite C holding
            // action A and composite D holding B yields the C copy, A, the D copy, B.
            var eventAction = new CompositeUndoRedoAction(compositeUndoRedoAction.Command, compositeUndoRedoAction.Description);
            eventAction.ScriptBuilder = compositeUndoRedoAction.ScriptBuilder;
            eventAction.ScriptLogger = compositeUndoRedoAction.ScriptLogger;
            list.Add(eventAction);
            
            foreach (var actionInList in compositeUndoRedoAction)
            {
                list.AddRange(Flatten(actionInList));
            }

            foreach (var actionInList in list)
            {
                yield return actionInList;
            }
        }

        private bool IsParentOverrideCommand()
        {
            if (!IsInUndoTransactionScope)
            {
                return false;
            }
          
            var current = _currentTransaction;
            if (current.Action.OverrideCommand)
            {
                return true;
            }

            // Stops below the dummy root, whose action is null; OverrideCommand set on any level
            // up the chain counts.
            while (current.Parent != _dummyRootTransaction)
            {
                current = current.Parent;

                if (current.Action.OverrideCommand)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
