/*
 * Undoable removal of one element from a model. The element is cloned when the action is built.
 * Undo adds the clone back, Redo removes the model's element that has the same script name, and
 * Script writes the matching remove call.
 */
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    public class RemoveElementAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly Element _element;

        public RemoveElementAction(ITvcModel dataModel, Element element)
        {
            _dataModel = dataModel;
            // Keeps a separate copy of the element so that Undo has something to re-add.
            _element = element.Clone() as Element;
        }

        private Element Element => _element;

        private ITvcModel DataModel => _dataModel;

        public override void Undo()
        {
            DataModel.Add(Element);
        }

        public override void Redo()
        {
            // The element is found by script name because on the first Redo the model holds the
            // original instance, not this clone.
            var toRemove = TvcDataModelHelper.FindElementByScriptName(DataModel, Element.ScriptableName);
            DataModel.Remove(toRemove);
        }

        public override string Script()
        {
            string script = string.Empty;
            script += $"{DataModel.ScriptableName}.Remove({Element.ScriptableName});";
            return script;
        }
    }
}
