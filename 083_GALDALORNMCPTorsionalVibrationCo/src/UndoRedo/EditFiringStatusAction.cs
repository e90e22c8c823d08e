using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents changing a cylinder's firing status in one load case; undo restores the status
    /// and firing percent it had.
    /// </summary>
    public class EditFiringStatusAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;
        private readonly LoadCase _lc;
        private readonly Cylinder _cylinder;
        private readonly string _bank;
        private readonly string _firingStatus;
        private readonly double _firingPercent;
        private readonly string _oldFiringStatus;
        private readonly double _oldFiringPercent;

        public EditFiringStatusAction(ITvcModel dataModel, OperatingMode om, LoadCase lc, Cylinder cylinder, string bank, string firingStatus, double firingPercent)
        {
            _dataModel = dataModel;
            _om = om;
            _lc = lc;
            _cylinder = cylinder;
            _bank = bank;
            // The firing-status grid edits the model through its binding and hands over the values it held before the edit.
            _oldFiringStatus = firingStatus;
            _oldFiringPercent = firingPercent;

            var statuses = bank == "Bank B" ? cylinder.FiringStatusB : cylinder.FiringStatusA;
            var edited = statuses[dataModel.Data.OperatingModes.IndexOf(om)].ListCylinderFiringStatus[om.LoadCaseList.IndexOf(lc)];
            _firingStatus = edited.FiringStatus;
            _firingPercent = edited.FiringPercent;
        }

        public override void Undo()
        {
            _dataModel.EditCylinderFiringStatus(_om, _lc, _cylinder, _bank, _oldFiringStatus, _oldFiringPercent);
        }

        public override void Redo()
        {
            _dataModel.EditCylinderFiringStatus(_om, _lc, _cylinder, _bank, _firingStatus, _firingPercent);
        }

        public override string Script()
        {
            return string.Format("{0}.EditCylinderFiringStatus({1}, {2}, {3}, \"{4}\", \"{5}\", {6});", _dataModel.ScriptableName, _om.ScriptableName,
                _lc.ScriptableName, _cylinder.ScriptableName, _bank, _firingStatus, _firingPercent);
        }
    }
}
