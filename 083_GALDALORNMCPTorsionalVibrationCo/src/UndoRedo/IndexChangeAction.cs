using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Records an index change the model has already made, so it can be undone and replayed.
    /// </summary>
    public class IndexChangeAction : BaseUndoRedoAction
    {
        private readonly TvcObject _object;
        private readonly string _oldScriptName;
        private readonly string _newScriptName;
        private readonly int _oldIndex;
        private readonly int _index;

        public IndexChangeAction(TvcObject obj, string oldScriptName, string newScriptName, int oldIndex, int index)
        {
            _object = obj;
            _oldScriptName = oldScriptName;
            _newScriptName = newScriptName;
            _oldIndex = oldIndex;
            _index = index;
        }

        public override void Undo()
        {
            TvcDataModel.Current.SetObjectIndex(_object, _oldIndex);
        }

        public override void Redo()
        {
            TvcDataModel.Current.SetObjectIndex(_object, _index);
        }

        public override string Script()
        {
            return string.Format("{0}.SetObjectIndex({1}, {2});", TvcDataModel.Current.ScriptableName, _oldScriptName == _newScriptName ? _newScriptName : _oldScriptName, _index);
        }
    }
}
