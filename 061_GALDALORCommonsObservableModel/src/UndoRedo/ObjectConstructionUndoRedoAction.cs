/*
 * Records that an object was built, only so the script shows it. Undo and Redo change no state and
 * only remove or append the construction statement, which ScriptBuilder builds from the type and
 * the suggested variable name.
 */
using System;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    public class ObjectConstructionUndoRedoAction : UndoRedoActionBase
    {
        private readonly Type objectType;
        private readonly string suggestedVariableName;
       
        public ObjectConstructionUndoRedoAction(Type objectType, string suggestedVariableName)
        {
            this.objectType = objectType;
            this.suggestedVariableName = suggestedVariableName;
        }

        /// <summary>
        /// There is no state to restore, so the base Undo and Redo only remove or append the
        /// command.
        /// </summary>
        protected override void UndoCore(){}

        protected override void RedoCore(){}

        protected internal override string GetCommand()
        {
            if (ScriptBuilder != null)
            {
                return ScriptBuilder.BuildObjectConstructionStatement(objectType, suggestedVariableName);
            }
            return null;
        }

        protected internal override string GetDescription()
        {
            return GetCommand();
        }

    }
}
