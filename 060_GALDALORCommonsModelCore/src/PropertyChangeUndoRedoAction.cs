namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Undoes a property change by setting the old value back through the property. The journal
    /// command is the script assignment of the new value, unless a command is given (an empty one writes nothing).
    /// </summary>
    public class PropertyChangeUndoRedoAction : UndoRedoActionBase
    {
        private readonly object target;
        private readonly string propertyName;
        private readonly object oldValue;
        private readonly object newValue;
        private readonly string givenCommand;
        private readonly string givenDescription;

        public PropertyChangeUndoRedoAction(object target, string propertyName, object oldValue, object newValue, string command = null, string description = null)
            : base(command, description)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            this.target = target;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
            this.newValue = newValue;
            givenCommand = command;
            givenDescription = description;
        }

        public override UndoRedoActionBase Do()
        {
            var property = target.GetType().GetRuntimeProperty(propertyName);
            property.SetValue(target, oldValue, null);
            // The inverse sets the new value again; a given command text fits only this direction,
            // so only an empty one (no script) is passed on.
            return new PropertyChangeUndoRedoAction(target, propertyName, newValue, oldValue,
                givenCommand == string.Empty ? string.Empty : null, givenDescription);
        }

        protected internal override string GetCommand()
        {
            var script = target as IScriptableObject;
            if (script == null || ScriptBuilder == null || !script.IsPropertyScriptable(propertyName))
            {
                return null;
            }

            return ScriptBuilder.ChangeProperty(script, propertyName, newValue);
        }

        protected internal override string GetDescription()
        {
            return string.Format("Set {0}", propertyName);
        }
    }
}
