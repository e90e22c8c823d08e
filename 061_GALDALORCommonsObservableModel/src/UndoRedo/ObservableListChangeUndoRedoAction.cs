/*
 * Records one change to an ObservableList and replays it through the list's internal item methods.
 * Undo and Redo switch on the recorded NotifyCollectionChangedAction, and Reset covers both clear
 * and sort, told apart by isSort. Command and description are script statements built by
 * ScriptBuilder against a target expression. EnsureInvocationTargetExpression takes that target
 * from the list's relation to its parent, or otherwise from a changed item. When there is no
 * builder both are null, and when no target is found both are empty.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Text;
using GALDALOR.Commons.ObservableModel.Scripting;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public class ObservableListChangeUndoRedoAction<TItem> : UndoRedoActionBase
    {
        private const string UNKNOWN_ACTION = "Unknown action type";
        private readonly ObservableList<TItem> list;
        private readonly NotifyCollectionChangedAction changedAction;
        /// <summary>
        /// Tells a sort apart from a clear, since both arrive as Reset.
        /// </summary>
        private readonly bool isSort;
        /// <summary>
        /// As used below: for Add this holds the inserted item, for Remove the removed item, for
        /// Replace the item replaced, and for Reset the full contents before the change.
        /// </summary>
        private readonly TItem[] oldItems;
        private readonly TItem[] newItems;
        /// <summary>
        /// For Add, Undo removes at newIndex and Redo inserts at oldIndex, so both must point at
        /// the position involved.
        /// </summary>
        private readonly int oldIndex;
        private readonly int newIndex;
        /// <summary>
        /// Used with newIndex to tell an append from an insert: with count 5, newIndex 4 means Add,
        /// and newIndex 2 means Insert.
        /// </summary>
        private readonly int count;
        /// <summary>
        /// Set by EnsureInvocationTargetExpression on each command or description request, and
        /// stays null when no target is found.
        /// </summary>
        private string invocationTargetStatement;

        public ObservableListChangeUndoRedoAction(ObservableList<TItem> list, bool isSort, NotifyCollectionChangedAction action, TItem[] oldItems, TItem[] newItems, int oldIndex, int newIndex, int count)
        {
            this.list = list;
            this.changedAction = action;
            this.isSort = isSort;
            this.oldItems = oldItems;
            this.newItems = newItems;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
            this.count = count;
        }

        protected override void UndoCore()
        {
            switch (changedAction)
            {
                case NotifyCollectionChangedAction.Add:
                    // Undoing an add removes the item at the position it was inserted.
                    list.RemoveItemInternal(newIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Undoing a remove puts the removed item back at the recorded position.
                    list.InsertItemInternal(newIndex, oldItems[0]);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Undoing a replace restores the previous item at the same index.
                    list.SetItemInternal(oldIndex, oldItems[0]);
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Undoing a move shifts the item back; for example, a move from 1 to 3 is
                    // undone by moving from 3 to 1.
                    list.MoveItemInternal(newIndex, oldIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The old items are inserted again at positions 0 upward, so the list is
                    // assumed to be empty at this point. This also runs for a sort, whose redo
                    // does not empty the list, so the sorted items are cleared first.
                    if (isSort)
                    {
                        list.ClearItemsInternal();
                    }
                    for (int i = 0; i < oldItems.Length; i++)
                    {
                        list.InsertItemInternal(i, oldItems[i]);
                    }
                    break;
                default:
                    // Any other action value throws, here and in RedoCore.
                    throw new InvalidOperationException(UNKNOWN_ACTION);
            }
        }

        protected override void RedoCore()
        {
            switch (changedAction)
            {
                case NotifyCollectionChangedAction.Add:
                    // Redoing an add inserts the recorded item again at oldIndex.
                    list.InsertItemInternal(oldIndex, oldItems[0]);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    list.RemoveItemInternal(oldIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    list.SetItemInternal(oldIndex, newItems[0]);
                    break;
                case NotifyCollectionChangedAction.Move:
                    list.MoveItemInternal(oldIndex, newIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    if(isSort)
                    {
                        // Redoing a sort sorts the current items again; redoing a clear empties
                        // the list, which the Reset branch of UndoCore refills.
                        list.SortItemsInternal();
                    }
                    else
                    {
                        list.ClearItemsInternal();
                    }
                    break;
                default:
                    throw new InvalidOperationException(UNKNOWN_ACTION);
            }
        }

        protected internal override string GetCommand()
        {
            // A null result is not cached by the base Command property, so a later read calls
            // GetCommand again.
            if(ScriptBuilder == null)
            {
                return null;
            }

            EnsureInvocationTargetExpression();
            
            // Without a target no statement can be built. The empty string is cached by Command,
            // and AppendCommand and RemoveCommand skip it.
            if(string.IsNullOrEmpty(invocationTargetStatement))
            {
                return string.Empty;
            }

            switch (changedAction)
            {
                case NotifyCollectionChangedAction.Add:
                    return CreateAddStatement();
                case NotifyCollectionChangedAction.Remove:
                    return CreateRemoveStatement();
                case NotifyCollectionChangedAction.Replace:
                    return CreateReplaceStatement();
                case NotifyCollectionChangedAction.Move:
                    return CreateMoveStatement();
                case NotifyCollectionChangedAction.Reset:
                    return CreateResetStatement();
                default:
                    throw new InvalidOperationException(UNKNOWN_ACTION);
            }
        }

        protected internal override string GetDescription()
        {
            if (ScriptBuilder == null)
            {
                return null;
            }

            EnsureInvocationTargetExpression();

            if (string.IsNullOrEmpty(invocationTargetStatement))
            {
                return string.Empty;
            }

            switch (changedAction)
            {
                case NotifyCollectionChangedAction.Add:
                   
                    // If newIndex is past count - 1, neither branch matches and the method falls
                    // through to return null.
                    if(newIndex == count - 1)
                    {
                        return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Add");
                    }
                    else if(newIndex < count - 1)
                    {
                        return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Insert");
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Remove");
                case NotifyCollectionChangedAction.Replace:
                    return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Replace");
                case NotifyCollectionChangedAction.Move:
                    return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Move");
                case NotifyCollectionChangedAction.Reset:
                    // A Reset is described as Sort or Clear according to isSort, as in
                    // CreateResetStatement.
                    return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, isSort ? "Sort" : "Clear");
                default:
                    throw new InvalidOperationException(UNKNOWN_ACTION);
            }

            return null;
        }

        /// <summary>
        /// Prefers the list's relation: a property on the parent builds a property statement, and
        /// otherwise the parent's scriptable name is used. A parent that is not scriptable leaves
        /// the target unset. With no relation, a changed item's relational statement is used
        /// instead.
        /// </summary>
        private void EnsureInvocationTargetExpression()
        {
            IScriptBuilder actionScriptBuilder = ScriptBuilder;
            
            if (actionScriptBuilder != null)
            {
                IRelationalObject relationalList = list as IRelationalObject;

                if ((relationalList != null) && (relationalList.Relation != null))
                {
                    IRelationalObject parent = relationalList.Relation.Parent;
                    ObservableProperty property = relationalList.Relation.Property;

                    IScriptableObject scriptableObject = parent as IScriptableObject;
                    if (scriptableObject != null)
                    {
                        if (property != null)
                        {
                            invocationTargetStatement = actionScriptBuilder.BuildPropertyStatement(scriptableObject, property.Name);
                        }
                        else
                        {
                            invocationTargetStatement = scriptableObject.ScriptableName;
                        }
                    }
                }
                else
                {
                    IRelationalObject relationalObject = null;
                    if ((oldIndex >= 0) && (oldItems != null) && (oldItems.Length > 0))
                    {
                        // oldItems normally holds only the changed items, so its first element
                        // is used.
                        relationalObject = oldItems[0] as IRelationalObject;
                    }
                    else if ((newIndex >= 0) && (newItems != null) && (newItems.Length > 0))
                    {
                        relationalObject = newItems[newIndex] as IRelationalObject;
                    }

                    if (relationalObject != null)
                    {
                        // When no changed item is relational, the target stays unset and the
                        // callers return an empty string.
                        invocationTargetStatement = actionScriptBuilder.BuildRelationalStatement(relationalObject);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same append test as GetDescription. An append passes only the item, and an
        /// insert passes oldIndex and the item.
        /// </summary>
        private string CreateAddStatement()
        {
            StringBuilder builder = new StringBuilder();
            TItem value = oldItems[0];
            
            if (newIndex == count - 1)
            {
                builder.Append(ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Add", value));
            }
            else
            {
                builder.Append(ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Insert", oldIndex, value));
            }

            return builder.ToString();
        }

        private string CreateRemoveStatement()
        {
            // An item that is relational but not scriptable is removed by index through RemoveAt.
            // Any other item is removed by passing the item itself to Remove.
            RelationalObject owner = oldItems[0] as RelationalObject;
            
            if ((owner != null) && !(owner is IScriptableObject))
            {
                return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "RemoveAt", oldIndex);
            }

            return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Remove", oldItems[0]);
        }

        private string CreateReplaceStatement()
        {
            // Builds an indexer assignment of the new item at oldIndex.
            return ScriptBuilder.BuildIndexerSetterStatement(invocationTargetStatement, new object[] { oldIndex }, newItems[0]);
        }

        private string CreateMoveStatement()
        {
            // The statement moves the item from oldIndex to newIndex, matching RedoCore.
            return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, "Move", oldIndex, newIndex);
        }

        private string CreateResetStatement()
        {
            // Sort or Clear is chosen by isSort, matching the Reset branch of RedoCore.
            return ScriptBuilder.BuildMethodCallStatement(invocationTargetStatement, isSort ? "Sort" : "Clear");
        }
    }
}
