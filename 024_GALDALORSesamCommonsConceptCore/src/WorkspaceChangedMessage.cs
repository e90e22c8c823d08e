/*
 * Carries a workspace change as a pair of the action taken and the affected workspace, both set
 * only in the constructor and read through properties.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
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
