/*
 * Records that an operating mode was added, so it can be removed and re-added through the shared
 * undo/redo base, and emits an equivalent script.
 */
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add operating mode action
    /// </summary>
    public class AddOperatingModeAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;

        public AddOperatingModeAction(ITvcModel dataModel, OperatingMode om)
        {
            _dataModel = dataModel;
            _om = om;
        }

        /// <summary>
        /// Undo and Redo act on the same stored instance, so redoing restores that very object.
        /// </summary>
        public override void Undo()
        {
            _dataModel.DeleteOperatingMode(_om);
        }

        public override void Redo()
        {
            _dataModel.AddOperatingMode(_om);
        }

        public override string Script()
        {
            // Doubled braces print literal braces; for example, ScriptableName om1 and model tvc
            // give an assignment to om1 followed by tvc.AddOperatingMode(om1).
            return string.Format("{0} = new {1}() {{ Name=\"{2}\"}};\r\n{3}.AddOperatingMode({0});",
                _om.ScriptableName, _om.GetType().Name, _om.Name, _dataModel.ScriptableName);
        }
    }
}
