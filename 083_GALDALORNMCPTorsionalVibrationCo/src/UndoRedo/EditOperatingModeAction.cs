using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents renaming an operating mode
    /// </summary>
    public class EditOperatingModeAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;
        private readonly string _oldName;
        private readonly string _name;

        public EditOperatingModeAction(ITvcModel dataModel, OperatingMode om, string oldName, string name)
        {
            _dataModel = dataModel;
            _om = om;
            _oldName = oldName;
            _name = name;
        }

        public override void Undo()
        {
            _dataModel.EditOperatingMode(_om, _oldName);
        }

        public override void Redo()
        {
            _dataModel.EditOperatingMode(_om, _name);
        }

        public override string Script()
        {
            return string.Format("{0}.EditOperatingMode({1}, \"{2}\");", _dataModel.ScriptableName, _om.ScriptableName, _name);
        }
    }
}
