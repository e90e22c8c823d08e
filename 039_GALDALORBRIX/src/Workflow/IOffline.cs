/*
 * Declares offline support for a process. Initialise takes the user and the connection type.
 * CanCheckOut and GetActivitiesToCheckOut work out what can be taken offline, CheckOut takes it
 * under a session id, and CanCheckIn, CheckIn or Discard finish that session. Every step after
 * Initialise reports problems through an errorMessage out string, and the three long-running steps
 * report through an IOfflineProgress.
 */
using System;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public interface IOffline
    {
        void Initialise(IUserInfo userInfo, BFConnectionType connectionType);
        bool CanCheckOut(DSWorkflow ds, Guid processId, ContextPropertyCollection context, out string errorMessage);
        Guid[] GetActivitiesToCheckOut(DSWorkflow ds, Guid processId, ContextPropertyCollection context, out string errorMessage);
        bool CheckOut(string sessionId, DSWorkflow ds, Guid processId, ContextPropertyCollection context, IOfflineProgress progress, out string errorMessage);
        bool CanCheckIn(string sessionId, DSWorkflow ds, Guid processId, ContextPropertyCollection context, out string errorMessage);
        bool CheckIn(string sessionId, DSWorkflow ds, Guid processId, ContextPropertyCollection context, IOfflineProgress progress, out string errorMessage);
        bool Discard(string sessionId, DSWorkflow ds, Guid processId, ContextPropertyCollection context, IOfflineProgress progress, out string errorMessage);
    }
}
