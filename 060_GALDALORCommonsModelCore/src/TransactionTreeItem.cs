/*
 * Node of the transaction tree holding its parent, its composite action and its child nodes;
 * IsCompleted starts false and is set by the tree when the scope ends or is cancelled.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.ModelCore
{
	public class TransactionTreeItem
	{
		public TransactionTreeItem(TransactionTreeItem parent, CompositeUndoRedoAction action)
		{
			Parent = parent;
			Action = action;
			Children = new List<TransactionTreeItem>();
			IsCompleted = false;
		}

		public CompositeUndoRedoAction Action { get; private set; }

		public List<TransactionTreeItem> Children { get; private set; }

		public bool IsCompleted { get; set; }

		public TransactionTreeItem Parent { get; private set; }

	}
}
