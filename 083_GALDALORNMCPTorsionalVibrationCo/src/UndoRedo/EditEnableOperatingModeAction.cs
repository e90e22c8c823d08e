using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents switching an operating mode on or off
    /// </summary>
    public class EditEnableOperatingModeAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;
        private readonly bool _oldEnable;
        private readonly bool _enable;

        public EditEnableOperatingModeAction(ITvcModel dataModel, OperatingMode om, bool enable)
        {
            _dataModel = dataModel;
            _om = om;
            _oldEnable = om.Enable;
            _enable = enable;
        }

        public override void Undo()
        {
            _dataModel.EnableOperatingMode(_om, _oldEnable);
        }

        public override void Redo()
        {
            _dataModel.EnableOperatingMode(_om, _enable);
        }

        public override string Script()
        {
            return string.Format("{0}.EnableOperatingMode({1}, {2});", _dataModel.ScriptableName, _om.ScriptableName, _enable.ToString().ToLower());
        }
    }
}
