using GALDALOR.Commons.ObservableModel.Scripting;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Represents a undo\redo action for changing an observable property value.
    /// </summary>
    public class ObservablePropertyChangeUndoRedoAction : UndoRedoActionBase
    {
        private readonly ObservableObject target;
        private readonly ObservableProperty property;
        private readonly object oldValue;
        private readonly object newValue;
        private readonly string scriptableName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservablePropertyChangeUndoRedoAction"/> class.
        /// </summary>
        /// <param name="scriptableName">The scriptable name of the target.</param>
        /// <param name="target">The target to change.</param>
        /// <param name="property">The property to change.</param>
        /// <param name="oldValue">The old value of the given property.</param>
        /// <param name="newValue">The new value of the given property.</param>
        public ObservablePropertyChangeUndoRedoAction(string scriptableName, ObservableObject target, ObservableProperty property, object oldValue, object newValue)
        {
            this.scriptableName = scriptableName;
            this.target = target;
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// The concrete undo logic code.
        /// </summary>
        protected override void UndoCore()
        {
            // Writes the old value through the undo/redo path before raising the undone
            // notification, so handlers of that notification already see the restored value.
            this.target.SetValueFromUndoRedo(this.property, this.oldValue);

            this.target.OnPropertyUndone(this.property, this.oldValue);
        }

        /// <summary>
        /// The concrete redo logic code.
        /// </summary>
        protected override void RedoCore()
        {
            // Mirror of UndoCore: the new value is written first, then the redone notification is
            // raised with that same value.
            this.target.SetValueFromUndoRedo(this.property, this.newValue);

            this.target.OnPropertyRedone(this.property, this.newValue);
        }

        /// <summary>
        /// Returns the concrete scripting code.
        /// </summary>
        /// <returns>The concrete scripting code.</returns>
        protected internal override string GetCommand()
        {
            // A coerce callback, when present, takes priority over the default setter script; its
            // command is used only if it is non-null and not whitespace, otherwise this falls
            // through to the default.
            if (this.property.DefaultMetadata.CoerceCommandCallback != null)
            {
                var undoDescription = (UndoDescription)this.property.DefaultMetadata.CoerceCommandCallback.DynamicInvoke(this.target, this.oldValue, this.newValue);

                if (undoDescription != null && !string.IsNullOrWhiteSpace(undoDescription.Command))
                {
                    return undoDescription.Command;
                }
            }

            // Properties not marked scriptable produce no command unless the coerce callback
            // supplied one above.
            if (!this.property.DefaultMetadata.IsScriptable)
            {
                return null;
            }

            return this.BuildPropertyStatement();
        }

        /// <summary>
        /// Returns the concrete action description for the command.
        /// </summary>
        /// <returns>The concrete action description for the command.</returns>
        protected internal override string GetDescription()
        {
            // Same priority as GetCommand: a non-blank description from the coerce callback wins
            // over the generated "Set ..." text.
            if (this.property.DefaultMetadata.CoerceCommandCallback != null)
            {
                var undoDescription = (UndoDescription)this.property.DefaultMetadata.CoerceCommandCallback.DynamicInvoke(this.target, this.oldValue, this.newValue);

                if (undoDescription != null && !string.IsNullOrWhiteSpace(undoDescription.Description))
                {
                    return undoDescription.Description;
                }
            }

            // With no script builder there is nothing to describe, so the description is null and
            // the undo/redo event text ends with a trailing space.
            if (this.ScriptBuilder != null)
            {
                if (!string.IsNullOrWhiteSpace(this.scriptableName))
                {
                    return string.Format("Set {0}", this.ScriptBuilder.BuildPropertyStatement(this.scriptableName, this.property.Name));
                }

                return string.Format("Set {0}", this.ScriptBuilder.BuildPropertyStatement(this.target, this.property.Name));
            }

            return null;
        }

        /// <summary>
        /// Prefers the scriptable name over the target object when addressing the property; returns
        /// null without a script builder.
        /// </summary>
        private string BuildPropertyStatement()
        {
            if (this.ScriptBuilder != null)
            {
                if (!string.IsNullOrWhiteSpace(this.scriptableName))
                {
                    return this.ScriptBuilder.BuildPropertySetterStatement(this.scriptableName, this.property.Name, this.newValue);
                }

                return this.ScriptBuilder.BuildPropertySetterStatement(this.target, this.property.Name, this.newValue);
            }

            return null;
        }
    }
}
