using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Resolves the workflow client facade for a desktop: the caller's facade when set, else the
    /// desktop itself when it is a workflow facade, else a new facade on the desktop's connection.
    /// </summary>
    internal static class ClientCommon
    {
        public static IWorkflow ResolveClientFacade(ref IWorkflow clientFacade, IDesktopController desktopController)
        {
            if (clientFacade == null)
            {
                if (desktopController == null)
                    clientFacade = new WorkflowCF(BFConnectionType.Direct, BasisCommon.DefaultUserInfo, null);
                else
                    clientFacade = desktopController as IWorkflow
                        ?? new WorkflowCF(desktopController.ConnectionType, desktopController.UserInfo, string.Empty);
            }
            return clientFacade;
        }
    }
}
