/*
 * Tracks nested undo transactions as a tree below a root placeholder, with one node marked as
 * current. Begin adds a child node for a composite action and makes it current, Add appends
 * actions to the current node, and End or Cancel move back to the parent. Every action is also
 * flattened into a pending list. When the outermost scope closes, End calls AppendCommand on each
 * pending action and passes them to the caller as one composite, while Cancel runs them as one
 * composite; either way the tree is then reset.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ModelCore
{
	public class TransactionTree
	{
		public TransactionTree()
		{
			this.Reset();
		}

		/// <summary>
		/// Root with no parent or action; while it is current, no scope is open.
		/// </summary>
		private readonly TransactionTreeItem dummyRootTransaction = new TransactionTreeItem(null, null);

		private TransactionTreeItem currentTransaction;

		private readonly List<UndoRedoActionBase> pendingTransactionalActions = new List<UndoRedoActionBase>();

		public void Reset()
		{
			this.dummyRootTransaction.Children.Clear();
			this.currentTransaction = this.dummyRootTransaction;

			this.pendingTransactionalActions.Clear();
		}

		/// <summary>
		/// 加入一個命名的Transaction Scope.
		/// 這個scope屬於dummy root的當次batch group
		/// </summary>
		public void BeginUndoTransaction(CompositeUndoRedoAction action)
		{
			// If the current scope or any enclosing one overrides the command, the new action's
			// script builder and journal service are cleared.
			if (this.IsParentOverrideCommand())			
			{
				action.ScriptBuilder = null;
				action.JournalService = null;
			}
			
			var newTransaction = new TransactionTreeItem(this.currentTransaction, action);
			this.currentTransaction.Children.Add(newTransaction);
			this.currentTransaction = newTransaction;

			// Queued at begin time, so a nested scope's actions join the outermost scope's pending
			// list.
			this.pendingTransactionalActions.AddRange(Flatten(action));
		}

		/// <summary>
		/// 結束Transaction Scope
		/// </summary>
		public void EndUndoTransaction(Action<UndoRedoActionBase> completeAction)
		{
			if (!this.IsInUndoTransactionScope) return;

			this.currentTransaction.IsCompleted = true;
			this.currentTransaction = this.currentTransaction.Parent;
			// Only the End that returns to the root appends commands, raises completeAction and
			// resets; inner Ends just move up one level.
			if (this.currentTransaction == this.dummyRootTransaction)
			{
				// no parent existed, it's a standalone new transaction, so write it to journal after command
				foreach (var action in pendingTransactionalActions)				
				{
					action.AppendCommand();
				}

				if (completeAction != null)
				{
					var composite = new CompositeUndoRedoAction();
					foreach (var action in this.pendingTransactionalActions) composite.AddAction(action);

					completeAction(composite);					
				}

				this.Reset();
			}
		}

		/// <summary>
		/// 在 scope 中被放棄
		/// </summary>
		public void CancelUndoTransaction()
		{
			if (!this.IsInUndoTransactionScope) return;

			this.currentTransaction.IsCompleted = true;
			this.currentTransaction = this.currentTransaction.Parent;
			if (this.currentTransaction == this.dummyRootTransaction)
			{
				// no parent existed, it's a standalone new transaction, will be cancelled.
				var rollbackTransaction = new CompositeUndoRedoAction();
				foreach (var action in this.pendingTransactionalActions)
				{
					rollbackTransaction.AddAction(action);
				}
				// Runs every pending action, including those from nested scopes that already
				// ended, as one composite.
				rollbackTransaction.Do();

				this.Reset();
			}
		}

		/// <summary>
		/// 加入一個 action 參與當次 transaction
		/// </summary>
		public void AddUndoRedoAction(UndoRedoActionBase action)
		{
			if (!this.IsInUndoTransactionScope) throw new System.InvalidOperationException("Not in a transaction scope.");

			// Flattened first, so the nested actions of a composite lose their script builder and
			// journal service too.
			var flattenedActions = new List<UndoRedoActionBase>(Flatten(action));
			if (this.IsParentOverrideCommand())
			{
				action.ScriptBuilder = null;
				action.JournalService = null;
				foreach (var flattenedAction in flattenedActions)
				{
					flattenedAction.ScriptBuilder = null;
					flattenedAction.JournalService = null;
				}
			}

			// The action is added unflattened to the current scope's composite, while the pending
			// list receives the flattened actions.
			this.currentTransaction.Action.AddAction(action);

			this.pendingTransactionalActions.AddRange(flattenedActions);
		}

		public bool IsInUndoTransactionScope { get { return !ReferenceEquals(this.currentTransaction, this.dummyRootTransaction); } }

		private bool IsParentOverrideCommand()
		{
			if (!this.IsInUndoTransactionScope) return false;
			
			var parentTransaction = currentTransaction;
			if (parentTransaction.Action.OverrideCommand) return true;
			// Walks from the current node up to the outermost scope below the root, returning true
			// at the first action marked OverrideCommand.
			while (parentTransaction.Parent != this.dummyRootTransaction)
			{
				parentTransaction = parentTransaction.Parent;
				if (parentTransaction.Action.OverrideCommand) return true;
			}

			return false;
		}

		private IEnumerable<UndoRedoActionBase> Flatten(UndoRedoActionBase action)
		{
			var composite = action as CompositeUndoRedoAction;
			if (composite == null)
			{
				yield return action;
				yield break;
			}

			var list = new List<UndoRedoActionBase>();
			// A composite becomes a new empty composite carrying the same command, description,
			// script builder and journal service, followed by its flattened children depth-first;
			// e.g. a composite holding A and a composite of B yields a copy, A, a second copy,
			// then B.
			var compositeAction1 = new CompositeUndoRedoAction(composite.Command, composite.Description);
			compositeAction1.ScriptBuilder = composite.ScriptBuilder;
			compositeAction1.JournalService = composite.JournalService;
			var compositeAction = compositeAction1;
			list.Add(compositeAction);
			foreach (var undoRedoActionBase in composite)
			{
				list.AddRange(this.Flatten(undoRedoActionBase));
			}
			foreach (var current in list)
				yield return current;
		}

	}
}
