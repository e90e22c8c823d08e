using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    /// <summary>
    /// Base of the scantlings actions that group several child steps under one script command;
    /// the kinds override Do(scriptingService) to replay their children and refresh the model once.
    /// </summary>
    public abstract class CustomCompositeUndoRedoAction : UndoRedoActionBase
    {
        protected readonly List<UndoRedoActionBase> actions = new List<UndoRedoActionBase>();

        protected CustomCompositeUndoRedoAction(string command) : base(command, (Dictionary<string, object>)null)
        {
        }

        public void AddAction(UndoRedoActionBase action)
        {
            actions.Add(action);
        }

        /// <summary>
        /// Records this action as one step in the current undo/redo service.
        /// </summary>
        public void AddToService()
        {
            ServiceContainer.Current?.TryResolve<IUndoRedoService>()?.AddUndoRedoAction(this);
        }

        public override UndoRedoActionBase Do()
        {
            return Do(ServiceContainer.Current?.TryResolve<IScriptingService>());
        }

        public abstract override UndoRedoActionBase Do(IScriptingService scriptingService);
    }
}
