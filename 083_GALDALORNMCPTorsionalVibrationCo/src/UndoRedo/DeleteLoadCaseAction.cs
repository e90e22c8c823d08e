using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents delete load case action; undo adds the same load case back to its mode.
    /// </summary>
    public class DeleteLoadCaseAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;
        private readonly LoadCase _lc;

        public DeleteLoadCaseAction(ITvcModel dataModel, OperatingMode om, LoadCase lc)
        {
            _dataModel = dataModel;
            _om = om;
            _lc = lc;
        }

        public override void Undo()
        {
            _dataModel.AddLoadCase(_om, _lc);
        }

        public override void Redo()
        {
            _dataModel.DeleteLoadCase(_om, _lc);
        }

        public override string Script()
        {
            return string.Format("{0}.DeleteLoadCase({1},{2});", _dataModel.ScriptableName, _om.ScriptableName, _lc.ScriptableName);
        }
    }
}
