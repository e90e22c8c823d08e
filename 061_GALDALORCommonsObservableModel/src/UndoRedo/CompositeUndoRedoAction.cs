/*
 * Groups child undo/redo actions so they act as one. Redo replays the children in the order they
 * were added, and Undo runs them in reverse. Each child's own Redo and Undo still appends or
 * removes its command. The composite's own command is either a fixed string or a method-call
 * statement built from an expression, and it is produced only when a ScriptBuilder is set and a
 * command source was given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GALDALOR.Commons.ObservableModel.Utilities;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public class CompositeUndoRedoAction : UndoRedoActionBase, IEnumerable<UndoRedoActionBase>
    {
        private readonly Collection<UndoRedoActionBase> actions;
        private readonly string command;
        private readonly Expression<Action> methodCallExpression;
        
        /// <summary>
        /// With no command, OverrideCommand is false, so GetCommand yields null and only the
        /// description "Batch Update" is set.
        /// </summary>
        public CompositeUndoRedoAction() : this(null, "Batch Update") { }

        public CompositeUndoRedoAction(string command, string description) :
            base(command, description)
        {
            this.command = command;
            actions = new Collection<UndoRedoActionBase>();
            // OverrideCommand is true only when a non-empty command text is given.
            OverrideCommand = !string.IsNullOrEmpty(command); 

        }

        /// <summary>
        /// This constructor stores no command or description in the base class, so both come from
        /// GetCommand and GetDescription.
        /// </summary>
        public CompositeUndoRedoAction(Expression<Action> methodCallExpression)
        {
            actions = new Collection<UndoRedoActionBase>();
            this.methodCallExpression = methodCallExpression;
            OverrideCommand = methodCallExpression != null;
        }

        public int Count
        {
            get { return actions.Count; }
        }

        public bool OverrideCommand { get; private set; }

        public void AddAction(UndoRedoActionBase undoRedoAction)
        {
            actions.Add(undoRedoAction);
        }

        public void Clear()
        {
            actions.Clear();
        }

        public IEnumerator<UndoRedoActionBase> GetEnumerator()
        {
            return actions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return actions.GetEnumerator();
        }

        protected internal override string GetCommand()
        {
            // Returns null unless a script builder is present and a command source was supplied.
            // The fixed command text wins over the expression.
            if((ScriptBuilder != null) && OverrideCommand)
            {
                if(!string.IsNullOrEmpty(command))
                {
                    return command;
                }
                else if(methodCallExpression != null )
                {
                    return ScriptBuilder.BuildMethodCallStatement(methodCallExpression);
                }
                
            }

            return null;

        }

        protected internal override string GetDescription()
        {
            if ((ScriptBuilder != null) && (methodCallExpression != null))
            {
                // When an expression exists, the description is "call " followed by the name
                // ReflectionHelper takes from it.
                return string.Format("call {0}", ReflectionHelper.GetName(() => methodCallExpression));
            }
            
            // Otherwise the first child's description stands for the whole group, and an empty
            // group has none.
            if (actions.Count > 0)
            {
                UndoRedoActionBase action = actions[0];

                if (action != null)
                {
                    return action.Description;
                }
            }

            return null;
        }

        protected override void RedoCore()
        {
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].Redo();
            }
        }

        protected override void UndoCore()
        {
            // Reverse order undoes later changes first. For example, for an item that was added
            // and then moved, the move is undone before the add.
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                actions[i].Undo();
            }
        }

    }
}
