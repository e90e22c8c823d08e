using System.Linq;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents add new load case to an operating mode action
    /// </summary>
    public class AddLoadCaseAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;
        private readonly LoadCase _lc;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddLoadCaseAction"/> class.
        /// </summary>
        /// <param name="dataModel">The data model</param>
        /// <param name="om">The operating mode to add the load case to</param>
        /// <param name="lc">The load case to add</param>
        public AddLoadCaseAction(ITvcModel dataModel, OperatingMode om, LoadCase lc)
        {
            _dataModel = dataModel;
            _om = om;
            _lc = lc;
        }

        /// <summary>
        /// Undo last change.
        /// </summary>
        public override void Undo()
        {
            // The operating mode and load case are found again by Oid because the live objects may
            // have been replaced, for example by a whole-data restore.
            OperatingMode om = _dataModel.Data.OperatingModes.FirstOrDefault(omInter => omInter.Oid == _om.Oid);
            // An operating mode missing from the model gives null here, and reading its load case
            // list throws.
            LoadCase lc = om.LoadCaseList.FirstOrDefault(loadcase => loadcase.Oid == _lc.Oid);
            _dataModel.DeleteLoadCase(om, lc);
        }

        /// <summary>
        /// Redo last change.
        /// </summary>
        public override void Redo()
        {
            OperatingMode om = _dataModel.Data.OperatingModes.FirstOrDefault(omInter => omInter.Oid == _om.Oid);
            _dataModel.AddLoadCase(om, _lc);
        }

        /// <summary>
        /// Generated mql script of the action
        /// </summary>
        /// <returns>Returns the mql script</returns>
        public override string Script()
        {
            var script = string.Empty;
            if (_lc != null)
            {
                // The placeholder order is deliberate: {3} is MinSpeed and {4} is MaxSpeed, so the
                // arguments stay in constructor-like order while the text lists MaxSpeed first.
                script += string.Format(
                    "{0} = new {1}() {{ Name=\"{2}\"; MaxSpeed={4}; MinSpeed={3}; StepSpeed={5}; Type=\"{6}\"}};\r\n",
                    _lc.ScriptableName,
                    _lc.GetType().Name,
                    _lc.Name,
                    _lc.MinSpeed,
                    _lc.MaxSpeed,
                    _lc.StepSpeed,
                    _lc.Type);
                // The load case is added through the model with the operating mode's script name,
                // mirroring what Redo does.
                script += string.Format("{0}.AddLoadCase({1},{2});", this._dataModel.ScriptableName, _om.ScriptableName, _lc.ScriptableName);
            }

            return script;
        }
    }
}
