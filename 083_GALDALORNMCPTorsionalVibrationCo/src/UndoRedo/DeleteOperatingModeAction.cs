using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents delete operating mode action; undo adds the same mode, with its load cases, back.
    /// </summary>
    public class DeleteOperatingModeAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;

        public DeleteOperatingModeAction(ITvcModel dataModel, OperatingMode om)
        {
            _dataModel = dataModel;
            _om = om;
        }

        public override void Undo()
        {
            _dataModel.AddOperatingMode(_om);
        }

        public override void Redo()
        {
            _dataModel.DeleteOperatingMode(_om);
        }

        public override string Script()
        {
            return string.Format("{0}.DeleteOperatingMode({1});", _dataModel.ScriptableName, _om.ScriptableName);
        }
    }
}
