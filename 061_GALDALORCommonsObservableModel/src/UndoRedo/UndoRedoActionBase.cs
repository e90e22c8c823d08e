using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ObservableModel.Scripting;
using GALDALOR.Commons.ObservableModel.UndoRedo;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public abstract class UndoRedoActionBase 
    {
        private string command;
        private string description;

        /// <summary>
        /// When implemented in the derived class, undos the change that was applied on an object
        /// </summary>
        protected abstract void UndoCore();

        /// <summary>
        /// When implemented in the derived class, redos  the change on an object
        /// </summary>
        protected abstract void RedoCore();

        /// <summary>
        /// Built once, on first use. A null result is not kept, so the build runs again on the next
        /// read until it returns a value.
        /// </summary>
        public string Command
        {
            get
            {
                if (command == null)
                {
                    command = GetCommand();    
                }

                return command;
            }
        }

        public string Description
        {
            get
            {
                if (description == null)
                {
                    description = GetDescription();
                }

                return description;
            }
        }

        /// <summary>
        /// Set by the owning undo and redo infrastructure. While it is null, the script is not
        /// changed at all.
        /// </summary>
        public IScriptLogger ScriptLogger { get; protected internal set; }

        public IScriptBuilder ScriptBuilder { get; protected internal set; }
      
        /// <summary>
        /// Initialize a new instance of <see cref="UndoRedoActionBase"/>
        /// </summary>
        protected UndoRedoActionBase() { }

        /// <summary>
        /// Initialize a new instance of <see cref="UndoRedoActionBase"/> with explicit command and discription
        /// </summary>
        protected UndoRedoActionBase(string command, string description)
        {
            this.command = command;
            this.description = description;
        }

        /// <summary>
        /// Undos the change
        /// </summary>
        public void Undo()
        {
            // The change is undone before its command is removed, and Redo does the reverse, so
            // the script stays in step with the model.
            UndoCore();
            RemoveCommand();
        }

        /// <summary>
        /// Redos the change
        /// </summary>
        public void Redo()
        {
            RedoCore();
            AppendCommand();
        }

        /// <summary>
        /// Appends the action's command to the script
        /// </summary>
        internal void AppendCommand()
        {
            // A null or empty command means the action does not appear in the script.
            if (!string.IsNullOrEmpty(Command) && (ScriptLogger != null))
            {
                ScriptLogger.Append(Command);
            }
        }

        /// <summary>
        /// removes the action's command from the script
        /// </summary>
        internal void RemoveCommand()
        {
            if (!string.IsNullOrEmpty(Command) && (ScriptLogger != null))
            {
                ScriptLogger.Remove(Command);
            }
        }

        /// <summary>
        /// Builds the command (a script statement) describing the change
        /// </summary>
        protected internal virtual string GetCommand() 
        {
            return command;
        }

        /// <summary>
        /// Builds the description of an action
        /// </summary>
        protected internal virtual string GetDescription()
        {
            return description;
        }
    }
}
