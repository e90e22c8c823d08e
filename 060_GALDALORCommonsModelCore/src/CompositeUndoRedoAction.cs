namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// The Compostie action. 
    /// </summary>
    public class CompositeUndoRedoAction : UndoRedoActionBase, IEnumerable<UndoRedoActionBase>
    {
        /// <summary>
        /// The sub operation collection.
        /// </summary>
        private readonly Collection<UndoRedoActionBase> actions = new Collection<UndoRedoActionBase>();

        /// <summary>
        /// The command to be executed or undone.
        /// </summary>
        private readonly string command;

        /// <summary>
        /// The method invoke operation.
        /// </summary>
        private readonly Expression<Action> methodCallExpression;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeUndoRedoAction"/> class.
        /// </summary>
        public CompositeUndoRedoAction()
            : this(null, "Batch Update")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeUndoRedoAction"/> class
        /// with a specified script instead of combine from the sub actions.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="description">The description.</param>
        public CompositeUndoRedoAction(string command, string description)
            : base(command, description)
        {
            this.command = command;
            // A non-empty command replaces the scripts of the sub-actions in the journal; an empty
            // or null command leaves the sub-actions' own scripts in effect.
            this.OverrideCommand = !string.IsNullOrEmpty(command);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeUndoRedoAction"/> class.
        /// </summary>
        /// <param name="methodCallExpression">The MethodCall expression.</param>
        public CompositeUndoRedoAction(Expression<Action> methodCallExpression)
        {
            this.methodCallExpression = methodCallExpression;
            // The expression constructor also sets OverrideCommand, but GetCommand returns null
            // for it, so only a string command is ever journaled as the override.
            this.OverrideCommand = methodCallExpression != null;
        }

        /// <summary>
        /// Gets a value indicating whether a specified script should override the default script.
        /// </summary>
        public bool OverrideCommand { get; private set; }

        /// <summary>
        /// Adds a action to the action sub collection.
        /// </summary>
        /// <param name="action">Adds a specified action into action collection.</param>
        public void AddAction(UndoRedoActionBase action)
        {
            this.actions.Add(action);
        }

        /// <summary>
        /// Clears the composited action collection.
        /// </summary>
        public void Clear()
        {
            this.actions.Clear();
        }

        #region Overrides of Operation

        /// <summary>
        /// Perform the sub operations instead of the method invoke.
        /// </summary>
        /// <returns>The inverse operation of the sub operation.</returns>
        public override UndoRedoActionBase Do()
        {
            // The inverse composite keeps this command and description, and holds the inverse of
            // each sub-action, in reverse order.
            var reversedOperation = new CompositeUndoRedoAction(this.Command, this.Description);
            // Sub-actions are undone in reverse order, last first, so later edits are reverted
            // before the edits they depend on.
            foreach (var operation in this.actions.Reverse())
            {
                if (operation.JournalService == null)
                {
                    // Services are copied down to sub-actions only when they have none, so a
                    // service a child already has is never replaced.
                    operation.JournalService = this.JournalService;
                }

                if (operation.ScriptBuilder == null)
                {
                    operation.ScriptBuilder = this.ScriptBuilder;
                }

                reversedOperation.AddAction(operation.Do());
            }

            return reversedOperation;
        }

        /// <summary>
        /// Remove the commands associated with the operation from the script.
        /// </summary>
        public override void RemoveCommand()
        {
            // With an override command the single combined script is removed; otherwise each
            // child's script is removed, last first.
            if (this.OverrideCommand && this.JournalService != null)
            {
                this.JournalService.Remove(this.Command);
            }
            else
            {
                foreach (var operation in this.actions.Reverse())
                {
                    if (operation.JournalService == null)
                    {
                        operation.JournalService = this.JournalService;
                    }

                    if (operation.ScriptBuilder == null)
                    {
                        operation.ScriptBuilder = this.ScriptBuilder;
                    }

                    operation.RemoveCommand();
                }
            }
        }

        #endregion Overrides of UndoRedoActionBase

        #region IEnumerable Members
        
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<UndoRedoActionBase> GetEnumerator()
        {
            return this.actions.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.actions.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Appends the command to the script.
        /// </summary>
        protected internal override void AppendCommand()
        {
            if (this.OverrideCommand && this.JournalService != null)
            {
                base.AppendCommand();
            }
            else
            {
                // Appending runs in forward order, the reverse of Do and RemoveCommand, so the
                // journal lists the edits in the order they were made.
                foreach (var operation in this.actions)
                {
                    if (operation.JournalService == null)
                    {
                        operation.JournalService = this.JournalService;
                    }

                    if (operation.ScriptBuilder == null)
                    {
                        operation.ScriptBuilder = this.ScriptBuilder;
                    }

                    operation.AppendCommand();
                }
            }
        }

        /// <summary>
        /// Gets the command of the operation.
        /// </summary>
        /// <returns>The command of the operation.</returns>
        protected internal override string GetCommand()
        {
            if (this.ScriptBuilder != null && this.OverrideCommand)
            {
                if (!string.IsNullOrEmpty(this.command))
                {
                    return this.command;
                }

                if (this.methodCallExpression != null)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the description of the undo redo operation.
        /// </summary>
        /// <returns>The description.</returns>
        protected internal override string GetDescription()
        {
            // The description comes from the call expression when there is one, otherwise from the
            // first sub-action, otherwise it is null.
            if (this.ScriptBuilder != null && this.methodCallExpression != null)
            {
                return string.Format("call {0}", ExpressionUtilities.GetName(() => this.methodCallExpression));
            }

            if (this.actions.Count > 0)
            {
                var action = this.actions[0];
                if (action != null)
                {
                    return action.Description;
                }
            }

            return null;
        }
    }
}
