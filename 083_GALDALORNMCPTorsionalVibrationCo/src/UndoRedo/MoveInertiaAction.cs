using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents moving an inertia on the drawing; undo puts it back where it was.
    /// </summary>
    public class MoveInertiaAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly Inertia _inertia;
        private readonly int _oldX;
        private readonly int _oldY;
        private readonly int _x;
        private readonly int _y;

        public MoveInertiaAction(ITvcModel dataModel, Inertia inertia, int x, int y)
        {
            _dataModel = dataModel;
            _inertia = inertia;
            _oldX = inertia.X;
            _oldY = inertia.Y;
            _x = x;
            _y = y;
        }

        public override void Undo()
        {
            _dataModel.MoveInertia(Current(), _oldX, _oldY);
        }

        public override void Redo()
        {
            _dataModel.MoveInertia(Current(), _x, _y);
        }

        public override string Script()
        {
            return string.Format("{0}.MoveInertia({1}, {2}, {3});", _dataModel.ScriptableName, _inertia.ScriptableName, _x, _y);
        }

        // Found again by script name, since the model may hold a restored instance.
        private Inertia Current()
        {
            return TvcDataModelHelper.FindElementByScriptName(_dataModel, _inertia.ScriptableName) as Inertia ?? _inertia;
        }
    }
}
