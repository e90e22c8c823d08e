/*
 * Runs JavaScript against the data model and records each successful run as one undo/redo step.
 * The constructor creates a JavaScriptEngine and binds the DataModel and each of its scriptable
 * objects under their ScriptableName. ReBindVariable repeats that binding after clearing the
 * engine's variables. Execute snapshots the model, runs the script with recording suppressed, and
 * then either records a copy action inside a transaction or calls Undo on it. Script files are
 * saved directly, and played back through Execute, with file errors passed to the exception
 * handler.
 */
using System;
using System.IO;
using System.Linq;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controller
{
    public class ScriptController
    {
        private readonly IDataModelManager _dataModelManager;
        private readonly UndoRedoService _undoRedoService;
        private readonly ISaExceptionHandler _handler;

        public IScriptingService ScriptingService { get; private set; }

        /// <summary>
        /// Holds the text after "Engine type:" from the last successful script; empty until then.
        /// </summary>
        private string _engineType;
        public string EngineType { get { return _engineType; } }

        public ScriptController(IDataModelManager idmm, SaController controller, ISaExceptionHandler handler, UndoRedoService undoRedoService)
        {
            _handler = handler;
            _dataModelManager = idmm;
            _undoRedoService = undoRedoService;
            _engineType = string.Empty;
            ScriptingService = new JavaScriptEngine(idmm, controller, handler);
            if (_dataModelManager != null)
            {
                var dataModel = _dataModelManager.Data;
                // The model gets a reference to the same engine that holds its bindings.
                dataModel.ScriptingService = ScriptingService;
                ScriptingService.BindVariable(dataModel.ScriptableName, dataModel);
                foreach (var obj in dataModel.ScriptableObjects)
                {
                    ScriptingService.BindVariable(obj.ScriptableName, obj);
                }
            }
        }

        public void BindController(string controllerName, object controller)
        {
            // Null or empty names and null controllers are ignored.
            if (!string.IsNullOrEmpty(controllerName) && controller != null)
            {
                ScriptingService.BindVariable(controllerName, controller);
            }
        }

        public void SaveScriptFile(string fileName, string scriptContent)
        {
            try
            {
                File.WriteAllText(fileName, scriptContent);
            }
            catch (Exception ex)
            {
                // Errors are wrapped and passed to the handler, not rethrown.
                _handler.Handle(new Exception("File cannot be saved, please try again", ex));
            }
        }

        public void PlaybackScript(string fileName)
        {
            string script;
            try
            {
                script = File.ReadAllText(fileName);
            }
            catch (Exception ex)
            {
                _handler.Handle(new Exception("File cannot be playbacked, please try again", ex));
                // Playback stops here when the file cannot be read, so Execute is never reached.
                return;
            }
            Execute(script);
        }

        public bool Execute(string script)
        {
            IUndoRedoAction action = null;
            bool ret = false;
            // The clone is taken before the script runs, so it holds the pre-script state; both
            // the clone and the live model go into the copy action.
            var newdataModel = _dataModelManager.Data.Clone();
            var oldDataModel = _dataModelManager.Data;
            // Recording is suppressed so edits made while the script runs are not recorded one by
            // one.
            _undoRedoService.Suppress = true;
            // CRLF is collapsed to LF first and every LF is then expanded to CRLF, so mixed
            // endings become CRLF without doubling the CR.
            script = script.Replace("\r\n", "\n");
            script = script.Replace("\n", "\r\n");
            try
            {
                action = new CopyUndoRedoAction<IDataModelManager, DataModel>(_dataModelManager, newdataModel, oldDataModel,
                                                            script);
                // If Execute throws, ret stays false and the finally block still calls Undo before
                // the exception propagates.
                ret = ScriptingService.Execute(script);
            }
            finally
            {
                if (action != null)
                {
                    _undoRedoService.Suppress = false;
                    if (ret)
                    {
                        // Add undoredo in transaction
                        _undoRedoService.BegineTransaction();
                        // A fresh action is built for the recorded step, inside a transaction.
                        action = new CopyUndoRedoAction<IDataModelManager, DataModel>(_dataModelManager, newdataModel, oldDataModel,
                                                            script);
                        _undoRedoService.AddUndoRedoAction(action);
                        _undoRedoService.EndTransaction();

                        // save the engine type
                        _engineType = GetEngineType(script);
                    }
                    else
                    {
                        // On failure the copy action's Undo is called and nothing is recorded.
                        action.Undo();
                    }
                }
            }
            return ret;
        }

        public void ReBindVariable()
        {
            if (ScriptingService is JavaScriptEngine)
            {
                // ToList snapshots the names first, so unbinding does not change the sequence
                // being walked.
                var variables = ((JavaScriptEngine) ScriptingService).GetVariable.ToList();
                foreach (var key in variables)
                {
                    ScriptingService.UnbindVariable(key);
                }
            }
            // Rebinds against whatever DataModel the manager holds now.
            var dataModel = _dataModelManager.Data;
            ScriptingService.BindVariable(dataModel.ScriptableName, dataModel);
            foreach (var obj in _dataModelManager.Data.ScriptableObjects)
            {
                ScriptingService.BindVariable(obj.ScriptableName, obj);
            }
        }
      
        /// <summary>
        /// Takes the first line containing "Engine type" and returns the text between its first and
        /// second colon, trimmed, which also drops a trailing \r. Example: "Engine type: X" gives
        /// "X". A matching line without a colon gives an empty string.
        /// </summary>
        public string GetEngineType(string script)
        {
            var type = string.Empty;
            var lines = script.Split('\n');
            foreach (var line in lines)
            {
                if (line.Contains("Engine type"))
                {
                    var type_segement = line.Split(':');
                    if (type_segement.Length <= 1) break;
                    type = type_segement[1].Trim();
                    break;
                }
            }
            return type;
        }
    }
}
