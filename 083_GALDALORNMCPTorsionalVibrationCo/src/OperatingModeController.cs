/*
 * Turns operating-mode edits into actions that go through the undo/redo service held by the base
 * controller, while selection goes straight to the model. ChangePowerPercent compares the current
 * powered elements with an earlier snapshot of the model data. It writes each difference as a
 * script line and records the old data, the current data and that script as one copy action.
 * Nothing is recorded when no difference is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;

namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    public class OperatingModeController : BaseController
    {
        public OperatingModeController(ITvcModel tvcDataModel, ITvcView view, IUndoRedoService undoRedoService, INmcpExceptionHandler exceptionHandler) : base(tvcDataModel, view, undoRedoService, exceptionHandler) { }
        /// <summary>
        /// Before the add action is taken, each Cylinder element gets one new firing status entry
        /// in FiringStatusA and one in FiringStatusB. These lists are changed directly on the
        /// cylinders, not through the action.
        /// </summary>
        public void Add()
        {
            var om = new OperatingMode() { Name = "New operating mode" };
            foreach (var e in Model.Data.Elements)
            {
                if (e is Cylinder)
                {
                    var c = e as Cylinder;
                    var lsA = new LoadCaseCylinderFiringStatus();
                    var lsB = new LoadCaseCylinderFiringStatus();
                    c.FiringStatusA.Add(lsA);
                    c.FiringStatusB.Add(lsB);
                }
            }

            _undoRedoService.TakeAction(new AddOperatingModeAction(Model, om));
        }

        public void Edit(OperatingMode om, string oldName, string name)
        {
            _undoRedoService.TakeAction(new EditOperatingModeAction(Model, om, oldName, name));
        }

        /// <summary>
        /// Enable or disable operating mode
        /// </summary>
        /// <param name="om">The OperatingMode</param>
        /// <param name="enable">state enable or disable</param>
        public void EditEnable(OperatingMode om, bool enable)
        {
            _undoRedoService.TakeAction(new EditEnableOperatingModeAction(Model ,om, enable));
        }

        /// <summary>
        /// Delete operating mode
        /// </summary>
        /// <param name="om">Operating Mode object</param>
        public void Delete(OperatingMode om)
        {
            // A single delete action is wrapped in its own transaction.
            _undoRedoService.BegineTransaction();
            _undoRedoService.TakeAction(new DeleteOperatingModeAction(Model, om));           
            _undoRedoService.EndTransaction();
        }

        /// <summary>
        /// Each mode goes through the single Delete, so every mode opens and closes its own
        /// transaction and the list is not grouped into one.
        /// </summary>
        public void Delete(IList<OperatingMode> listOm)
        {
            foreach (var om in listOm)
            {
                Delete(om);
            }      
        }

        public void Select(OperatingMode om)
        {
            // Selection is not passed to the undo/redo service.
            Model.SelectOperatingMode(om);            
        }

        /// <summary>
        /// oldDataModel is the earlier snapshot. Each current IPowered element is paired with the
        /// first snapshot element that has the same ScriptableName. If none is found, oel stays
        /// null and the pattern checks below skip that element.
        /// </summary>
        public void ChangePowerPercent(TvcDataModelData oldDataModel)
        {
            var changes = new StringBuilder();
            var modeSelectionWritten = false;

            var cEls = Model.GetElements<IPowered>();
            foreach (Element e in cEls)
            {
                Element oel = null;
                foreach (var o in oldDataModel.Elements)
                {
                    if (e.ScriptableName == o.ScriptableName)
                    {
                        oel = o;
                        break;
                    }
                }
                if (e is IPowered po && oel is IPowered pn)
                {
                    // Power settings count as different only when they differ by more than
                    // 0.000001, so 75.0 against 75.0000005 writes nothing.
                    if (Math.Abs(po.PowerSetting - pn.PowerSetting) > 0.000001 ||
                        po.IsCustomLoad != pn.IsCustomLoad ||
                        po.PowerSpeedCurvePath != pn.PowerSpeedCurvePath)
                    {
                        if (!modeSelectionWritten)
                        {
                            // The operating mode selection is inserted at position 0 and written
                            // at most once. It comes before every other line, including tuning
                            // lines already appended for earlier diesel engines, which do not set
                            // this flag.
                            changes.Insert(0, $"{Model.ScriptableName}.SelectOperatingMode({Model.CurrentOperatingMode.ScriptableName});{Environment.NewLine}");
                            modeSelectionWritten = true;
                        }
                    }
                    if (Math.Abs(po.PowerSetting - pn.PowerSetting) > 0.000001)
                    {
                        changes.AppendLine($"{e.ScriptableName}.PowerSetting = {po.PowerSetting};");
                    }
                    if (po.IsCustomLoad != pn.IsCustomLoad)
                    {
                        changes.AppendLine($"{e.ScriptableName}.IsCustomLoad = {po.IsCustomLoad};");
                    }
                    if (po.PowerSpeedCurvePath != pn.PowerSpeedCurvePath)
                    {
                        //Save custom powerspeed curve to temp file
                        if (!File.Exists(po.PowerSpeedCurvePath) && po.PowerSpeedCurveData.Length > 0)
                        {
                            TvcDataModelHelper.SaveCustomLoadDataToTempFile(po);
                        }
                        // The path line is written only if a file exists at the path after that
                        // step. Otherwise a changed path leaves no line.
                        if (File.Exists(po.PowerSpeedCurvePath))
                        {
                            changes.AppendLine($"{e.ScriptableName}.PowerSpeedCurvePath = {po.PowerSpeedCurvePath};");
                        }
                    }
                }

                // dieselEngine is the current element and dieselengineNew is its snapshot match.
                if (e is DieselEngine dieselEngine)
                {
                    if (oel is DieselEngine dieselengineNew)
                    {
                        if (Utility.IsDualFuelExcitationForMisfiring(dieselEngine))
                        {
                            // Both lookups use the current model's operating mode, so the
                            // snapshot's own selected mode is not consulted.
                            var propertiesSelected = OperatingModeDependentProperties.GetProperties(dieselEngine.OperatingModeDependentPropertieses,
                            Model.CurrentOperatingMode);
                            var propertiesSelectedNew = OperatingModeDependentProperties.GetProperties(dieselengineNew.OperatingModeDependentPropertieses,
                            Model.CurrentOperatingMode);

                            if (propertiesSelected != null && propertiesSelectedNew != null
                                && propertiesSelected.TuningModeSetting != null && propertiesSelectedNew.TuningModeSetting != null
                                && propertiesSelected.TuningModeSetting != propertiesSelectedNew.TuningModeSetting)
                            {
                                // Each tuning field is compared separately, and only a differing
                                // field gets a line, with the current value.
                                if (propertiesSelected.TuningModeSetting.FrequencyDomain.TuningMode
                                    != propertiesSelectedNew.TuningModeSetting.FrequencyDomain.TuningMode)
                                {
                                    changes.AppendLine(string.Format("{0}.TuningModeSetting.FrequencyDomain.TuningMode = {1};", e.ScriptableName, propertiesSelected.TuningModeSetting.FrequencyDomain.TuningMode));
                                }
                                if (propertiesSelected.TuningModeSetting.FrequencyDomain.ExcludeMisfiring
                                    != propertiesSelectedNew.TuningModeSetting.FrequencyDomain.ExcludeMisfiring)
                                {
                                    changes.AppendLine(string.Format("{0}.TuningModeSetting.FrequencyDomain.ExcludeMisfiring = {1};", e.ScriptableName, propertiesSelected.TuningModeSetting.FrequencyDomain.ExcludeMisfiring));
                                }
                            }
                        }
                    }
                }
            }

            // An empty builder means no difference was found, and no transaction is opened.
            if (!String.IsNullOrEmpty(changes.ToString()))
            {
                _undoRedoService.BegineTransaction();
                // The action keeps the old snapshot, the current data and the generated script
                // text.
                var act = new CopyUndoRedoAction<ITvcModel, TvcDataModelData>(Model, oldDataModel, Model.Data,
                changes.ToString());
                _undoRedoService.TakeAction(act);
                _undoRedoService.EndTransaction();
            }
        }
    }
}
