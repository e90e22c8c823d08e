/*
 * Connects the torsional vibration model to a JavaScriptEngine and records script runs for undo.
 * The constructor binds the model, a ResultTypes proxy and every element under their script names,
 * then subscribes to model events so bindings follow objects as they enter or leave the model.
 * Execute runs a script with undo recording suppressed. On success it records the whole change as
 * one copy action; on failure it reverts through an action prepared from a snapshot taken before
 * the run. PlaybackScript and SaveScriptFile read and write script text in files.
 */
using System;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Controller.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using System.IO;

namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
    public class ScriptController : BaseController
    {
        public ScriptController(ITvcModel tvcDataModel, ITvcView view, IUndoRedoService undoRedoService, INmcpExceptionHandler handler)
            : this(tvcDataModel, null, view, undoRedoService, handler)
        {
        }

        public ScriptController(ITvcModel tvcDataModel, 
            ViewController controller, 
            ITvcView view, IUndoRedoService undoRedoService, 
            INmcpExceptionHandler handler)
            : base(tvcDataModel, view, undoRedoService, handler)
        {
            // The engine receives the model and the optional controller; its assignment hook and
            // post-run refresh depend on them.
            ScriptingService = new JavaScriptEngine(tvcDataModel, controller, handler);

            if (Model != null)
            {
                tvcDataModel.ScriptingService = ScriptingService;

                ScriptingService.BindVariable(Model.ScriptableName, Model);

                ScriptingService.BindVariable("ResultTypes", new ResultTypesScriptProxy());

                foreach (var elem in Model.Data.Elements)
                {
                    ScriptingService.BindVariable(elem.ScriptableName, elem);

                }
                // Subscribed only when a model exists, like the initial bindings.
                Model.DataModelChanged += Model_DataModelChanged;
                Model.IndexChanged += Model_IndexChanged;
            }
        }

        public void BindController(string controllerName, object controller)
        {
            if (!string.IsNullOrEmpty(controllerName) && controller != null)
            {
                ScriptingService.BindVariable(controllerName, controller);
            }
        }

        /// <summary>
        /// Takes effect only when the service is a JavaScriptEngine, and AddGlobalType changes a
        /// static list shared by every engine instance.
        /// </summary>
        public void RegisterGlobalType(Type type)
        {
            var engine = ScriptingService as JavaScriptEngine;
            if (engine != null)
            {
                engine.AddGlobalType(type);
            }
        }

        public IScriptingService ScriptingService { get; private set; }

        /// <summary>
        /// WriteAllText creates or overwrites the file; I/O errors are reported through
        /// HandlerException instead of being thrown.
        /// </summary>
        public void SaveScriptFile(string fileName, string scriptContent)
        {
            try
            {
                System.IO.File.WriteAllText(fileName, scriptContent);
            }
            catch (System.Exception e)
            {
                HandlerException(new NmcpException("File cannot be saved, please try again", e));
            }
        }

        public void PlaybackScript(string fileName)
        {
            string scriptContent;
            try
            {
                 scriptContent = System.IO.File.ReadAllText(fileName);
            }
            catch (System.Exception e)
            {
                HandlerException(new NmcpException("File cannot be playbacked, please try again", e));
                return;
            }
            // Binds the model again under its current ScriptableName so the script can reach it by
            // that name.
            ScriptingService.BindVariable(Model.ScriptableName, Model);
            Execute(scriptContent);
        }

        /// <summary>
        /// oldData is a clone taken before the run, while newData is the live data the script
        /// changes; the copy action is given both. Returns the engine's result, false when the
        /// script failed.
        /// </summary>
        public bool Execute(string script)
        {
            IUndoRedoAction action = null;
            bool successful = false;
            TvcDataModelData oldData = Model.Data.Clone();
            TvcDataModelData newData = Model.Data;
            // Suppressed so changes made while the script runs are not recorded as separate undo
            // steps.
            _undoRedoService.Suppress = true;

            // Normalize it in current line endings so that the exception messages need not compensate for this difference
            script = script.Replace("\r\n", "\n");
            // Together with the previous replace, this turns any mix of endings into CRLF without
            // doubling: "a\nb\r\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc".
            script = script.Replace("\n", "\r\n");
            try
            {

                action = new CopyUndoRedoAction<ITvcModel, TvcDataModelData>(Model, oldData, newData, script);
                successful = ScriptingService.Execute(script);

            }
            finally
            {
                if (action != null)
                {
                    _undoRedoService.Suppress = false;
                    if (successful)
                    {
                        _undoRedoService.BegineTransaction();
                        // A fresh action is added inside an undo transaction so the whole script
                        // becomes one undo step.
                        action = new CopyUndoRedoAction<ITvcModel, TvcDataModelData>(Model, oldData, newData, script);
                        _undoRedoService.AddUndoRedoAction(action);
                        _undoRedoService.EndTransaction();
                    }
                    else
                    {
                        // A failed run is reverted through Undo on the action prepared before the
                        // script ran.
                        action.Undo();
                    }
                    
                }
            }
            return successful;
        }

        /// <summary>
        /// Objects still in the model are bound, forced when ForceReferesh is set so the update
        /// applies even during a run. Removed objects are unbound. A forced removal drops the name
        /// only if it still refers to that object, while an unforced one drops it by name and is
        /// ignored during a run.
        /// </summary>
        void Model_DataModelChanged(object sender, DataModelChangedEventArgs e)
        {
            foreach (var changedObj in e.ChangedObjects)
            {
                if (Model.Data.AllObjects.Contains(changedObj))
                {
                    ScriptingService.BindVariable(changedObj.ScriptableName, changedObj, e.ForceReferesh);
                }
                else
                {
                    if (e.ForceReferesh)
                    {
                        ScriptingService.UnbindVariable(changedObj.ScriptableName, changedObj, e.ForceReferesh);
                    }
                    else
                    {
                        ScriptingService.UnbindVariable(changedObj.ScriptableName);
                    }
                }
            }
        }

        /// <summary>
        /// Index changes are recorded only outside script runs; a script's changes are recorded as
        /// a whole by Execute.
        /// </summary>
        private void Model_IndexChanged(object sender, ObjectIndexChangedEventArgs e)
        {
            if (!ScriptingService.IsExcuting)
            {
                var action = new IndexChangeAction(e.Object, e.OldScriptName, e.NewScriptName, e.OldIndex, e.Index);
                _undoRedoService.AddUndoRedoAction(action);
            }
        }
    }
}
