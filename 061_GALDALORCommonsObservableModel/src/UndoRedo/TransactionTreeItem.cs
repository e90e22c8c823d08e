/*
 * One level of the transaction tree, holding a link to the enclosing level, the levels opened
 * inside it, and the composite action that collects its changes; TransactionTree sets IsCompleted
 * when it closes the level.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public class TransactionTreeItem
    {
        public bool IsCompleted { get; set; }
        public TransactionTreeItem Parent { get; private set; }
        public CompositeUndoRedoAction Action { get; private set; }
        public List<TransactionTreeItem> Children { get; private set; }

        public TransactionTreeItem(TransactionTreeItem parent, CompositeUndoRedoAction action)
        {
            Parent = parent;
            Action = action;
            Children = new List<TransactionTreeItem>();
            IsCompleted = false;
        }
    }
}
