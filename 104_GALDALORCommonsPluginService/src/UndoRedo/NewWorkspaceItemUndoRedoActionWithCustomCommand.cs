using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Service.UndoRedo
{
    /// <summary>
    /// Undoes the creation of a workspace child; the journal gets the given command instead of a
    /// generic create statement.
    /// </summary>
    public class NewWorkspaceItemUndoRedoActionWithCustomCommand : NewInstanceUndoRedoAction
    {
        private readonly string _command;

        public NewWorkspaceItemUndoRedoActionWithCustomCommand(PluginWorkspace workspace, object target, int index, string instanceName, string command)
            : base(workspace, workspace.Children, target, index, instanceName)
        {
            _command = command;
        }

        protected override string GetCommand()
        {
            return _command;
        }
    }
}
