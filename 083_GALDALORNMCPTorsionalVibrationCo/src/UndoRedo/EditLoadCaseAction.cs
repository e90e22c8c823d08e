using System.Collections.Generic;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo
{
    /// <summary>
    /// Represents editing a load case; undo writes the values it had before back.
    /// The worst-misfiring flag has no field in this model and is not stored.
    /// </summary>
    public class EditLoadCaseAction : BaseUndoRedoAction
    {
        private readonly ITvcModel _dataModel;
        private readonly OperatingMode _om;
        private readonly LoadCase _lc;
        private readonly LoadCase _old;
        private readonly LoadCase _new;

        public EditLoadCaseAction(ITvcModel dataModel, OperatingMode om, LoadCase lc, string name, double minSpeed, double maxSpeed, double stepSpeed,
            string type, bool findWorsMisfiring, bool enable, double minPercent, double maxPercent, double stepValue, double constSpeed,
            List<DieselEngineParameters> listDieselEngineParameters)
        {
            _dataModel = dataModel;
            _om = om;
            _lc = lc;
            _old = new LoadCase
            {
                Name = lc.Name, MinSpeed = lc.MinSpeed, MaxSpeed = lc.MaxSpeed, StepSpeed = lc.StepSpeed, Type = lc.Type, Enable = lc.Enable,
                MinPercent = lc.MinPercent, MaxPercent = lc.MaxPercent, StepValue = lc.StepValue, ConstSpeed = lc.ConstSpeed,
                ListDieselEngineParameters = lc.ListDieselEngineParameters
            };
            _new = new LoadCase
            {
                Name = name, MinSpeed = minSpeed, MaxSpeed = maxSpeed, StepSpeed = stepSpeed, Type = type, Enable = enable,
                MinPercent = minPercent, MaxPercent = maxPercent, StepValue = stepValue, ConstSpeed = constSpeed,
                ListDieselEngineParameters = listDieselEngineParameters
            };
        }

        public override void Undo()
        {
            Apply(_old);
        }

        public override void Redo()
        {
            Apply(_new);
        }

        private void Apply(LoadCase v)
        {
            _dataModel.EditLoadCase(_lc, v.Name, v.MinSpeed, v.MaxSpeed, v.StepSpeed, v.Type, v.Enable, v.MinPercent, v.MaxPercent, v.StepValue,
                v.ConstSpeed, v.ListDieselEngineParameters);
        }

        public override string Script()
        {
            return string.Format("{0}.EditLoadCase({1}, \"{2}\", {3}, {4}, {5}, \"{6}\", {7});", _dataModel.ScriptableName, _lc.ScriptableName,
                _new.Name, _new.MinSpeed, _new.MaxSpeed, _new.StepSpeed, _new.Type, _new.Enable.ToString().ToLower());
        }
    }
}
