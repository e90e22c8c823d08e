namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Carries the change kind together with the affected workspace.
    /// </summary>
    public class WorkspaceChangedMessage
    {
        public WorkspaceChangedMessage(WorkspaceChangeAction action, IWorkspace workspace)
        {
            Action = action;
            Workspace = workspace;
        }

        public WorkspaceChangeAction Action { get; private set; }

        public IWorkspace Workspace { get; private set; }
    }
}
