/*
 * Creates, copies, edits and deletes load cases under an operating mode without changing the model
 * itself. Each public method packs its arguments into an action object built with the shared Model
 * and passes it to the inherited undo/redo service. The Add overloads differ only in how the new
 * load case gets its values: fixed defaults, defaults with a speed step scaled to a given maximum
 * speed, or values copied from an existing load case.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    public class LoadCaseController : BaseController
    {
        #region [ Constructor(s) ]

        public LoadCaseController(TorsionalVibration.Model.ITvcModel tvcDataModel,
          TorsionalVibration.Model.ITvcView view, Common.Core.Interface.IUndoRedoService undoRedoService, INmcpExceptionHandler exceptionHandler) : base(tvcDataModel, view, undoRedoService, exceptionHandler)
        {

        }
        #endregion

        public void Add(OperatingMode om)
        {
            // The defaults are a speed range of 1 to 1 with step 1, the first entry of
            // Utility.LoadCaseSettings as the type, and a percent range of 0.25 to 1.25 in steps
            // of 0.06.
            LoadCase l = new LoadCase()
            {
                Name = "New load case",
                MaxSpeed = 1,
                MinSpeed = 1,
                StepSpeed = 1,
                Type = Utility.LoadCaseSettings[0],
                MaxPercent = 1.25,
                MinPercent = 0.25,
                StepValue = 0.06
            };
            _undoRedoService.TakeAction(new AddLoadCaseAction(Model, om, l));
        }

        public void Add(OperatingMode om, double maxSpeed)
            
        {
            LoadCase l = new LoadCase()
            {
                Name = "New load case",
                MaxSpeed = maxSpeed,
                MinSpeed = 1,
                StepSpeed = 1,
                Type = Utility.LoadCaseSettings[0],
                MaxPercent = 1.25,
                MinPercent = 0.25,
                StepValue = 0.06
            };

            // When pitch ratio is used for the axis, speed runs from 0 in steps of 0.1, and the
            // given maxSpeed is kept. Otherwise the step grows with maxSpeed.
            if (TvcDataModelHelper.IsUsePitchRatioForAxis())
            {
                l.StepSpeed = 0.1;
                l.MinSpeed = 0;
            }
            else
            {

                // Speeds up to 200 step by 1, speeds above 200 up to 2000 step by 10, and higher
                // speeds step by 20. For example, a maxSpeed of 1500 gives a step of 10, and 2500
                // gives 20.
                if (l.MaxSpeed <= 200)
                {
                    l.StepSpeed = 1;
                }
                else if (l.MaxSpeed > 200 && l.MaxSpeed <= 2000)
                {
                    l.StepSpeed = 10;
                }
                else
                {
                    l.StepSpeed = 20;
                }
            }
           

            _undoRedoService.TakeAction(new AddLoadCaseAction(Model, om, l));
        }

        public void Add(OperatingMode om, LoadCase oldLoadCase)
        {
            // Only the listed fields are copied into a new instance, so the added load case is a
            // separate object from oldLoadCase.
            LoadCase newLoadCase = new LoadCase()
            {
                Name = oldLoadCase.Name,
                MaxSpeed = oldLoadCase.MaxSpeed,
                MinSpeed = oldLoadCase.MinSpeed,
                StepSpeed = oldLoadCase.StepSpeed,
                Type = oldLoadCase.Type,
                MinPercent = oldLoadCase.MinPercent,
                MaxPercent = oldLoadCase.MaxPercent,
                StepValue = oldLoadCase.StepValue
            };
            _undoRedoService.TakeAction(new AddLoadCaseAction(Model, om, newLoadCase));
        }
        public void Edit(OperatingMode om, LoadCase lc, string name, double minSpeed, double maxSpeed, double stepSpeed, string type, bool findWorsMisfiring, bool enable, double minPercent, double maxPercent, double stepValue, double constSpeed, List<DieselEngineParameters> listDieselEngineParameters)
        {
            // All edited values travel together in one EditLoadCaseAction rather than being set on
            // lc here.
            _undoRedoService.TakeAction(new EditLoadCaseAction(Model, om, lc, name, minSpeed, maxSpeed, stepSpeed, type, findWorsMisfiring, enable, minPercent, maxPercent, stepValue, constSpeed, listDieselEngineParameters));
        }
        public void EditFiringStatus(OperatingMode om, LoadCase lc, Cylinder cylinder, string bank, string firingStatus, double firingPercent)
        {
            // Changes the firing status and percent of one cylinder on the named bank, as an
            // action of its own.
            _undoRedoService.TakeAction(new EditFiringStatusAction(Model, om, lc, cylinder, bank, firingStatus, firingPercent));
        }
        public void Delete(OperatingMode om, LoadCase lc)
        {
            // Deletion also goes through an action instead of removing lc from om directly.
            _undoRedoService.TakeAction(new DeleteLoadCaseAction(Model, om, lc));
        }
    }
}
