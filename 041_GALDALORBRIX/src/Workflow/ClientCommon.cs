/*
 * Picks or builds the IWorkflow client facade that workflow calls go through, based on a desktop
 * controller's connection type and a requested offline mode. ResolveClientFacade fills a
 * caller-held reference only while it is null. It first reuses the controller itself when it
 * implements IWorkflow and its connection suits the mode, then falls back to CreateClientFacade.
 * CreateClientFacade maps the mode to a connection type, or returns null when the mode cannot be
 * met.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow
{
  public class ClientCommon
  {
    public static BFConnectionType GetExplorerConnectionType(IDesktopController desktopController)
    {
      BFConnectionType connectionType = desktopController.ConnectionType;
      // An offline workflow desktop controller can carry an inherited connection type, which
      // replaces Offline here; for example, an inherited Direct is returned instead of Offline.
      if (connectionType == BFConnectionType.Offline && desktopController is IWorkflowDesktopController)
        connectionType = ((IWorkflowDesktopController)desktopController).InheritedConnectionType;
      return connectionType;
    }


    public static IWorkflow CreateClientFacade(IDesktopController desktopController, OfflineModeEnum offlineMode)
    {
      BxAssert.ArgNotNull(desktopController, "desktopController");
      // Direct is only a starting value, since every case that keeps res true overwrites it.
      BFConnectionType connectionType = BFConnectionType.Direct;
      bool res = true;
      switch (offlineMode)
      {
        case OfflineModeEnum.Unknown: res = false; break;
        case OfflineModeEnum.Inherit:
          connectionType = desktopController.ConnectionType;
          break;
        case OfflineModeEnum.ForceOnline:
          connectionType = GetExplorerConnectionType(desktopController);
          // ForceOnline cannot be met when even the inherited type is Offline, so the method
          // returns null.
          if (connectionType == BFConnectionType.Offline)
            res = false; 
          break;
        case OfflineModeEnum.ForceOffline:
          connectionType = BFConnectionType.Offline;
          break;
        default: res = false; break;
      }

      if (!res)
        return null;

      return new WorkflowCF(connectionType, desktopController.UserInfo, String.Empty);
    }

    public static IWorkflow ResolveClientFacade(ref IWorkflow clientFacade, IDesktopController desktopController)
    {
      return ResolveClientFacade(ref clientFacade, desktopController, true, OfflineModeEnum.Inherit);
    }

    public static IWorkflow ResolveClientFacade(ref IWorkflow clientFacade, IDesktopController desktopController, bool useDesktopController, OfflineModeEnum offlineMode)
    {
      if (desktopController == null)
      {
        // Without a controller, an existing facade is kept; otherwise a Direct facade with the
        // default user info is created.
        if (clientFacade == null)
          clientFacade = new WorkflowCF(BFConnectionType.Direct, BasisCommon.DefaultUserInfo, null);
        return clientFacade;
      }

      BxAssert.ArgNotNull(desktopController, "desktopController");
      if (clientFacade == null)
      {
        if (useDesktopController)
        {
          switch(offlineMode)
          {
            case OfflineModeEnum.Inherit: 
              clientFacade = desktopController as IWorkflow; 
              break;
            case OfflineModeEnum.ForceOnline: 
              if(desktopController.ConnectionType != BFConnectionType.Offline)
                clientFacade = desktopController as IWorkflow; 
              break;
            case OfflineModeEnum.ForceOffline: 
              if (desktopController.ConnectionType == BFConnectionType.Offline)
                clientFacade = desktopController as IWorkflow; 
              break;
          }
        }

        // This is reached when the controller is not an IWorkflow, its connection does not suit
        // the mode, or useDesktopController is false; an Unknown mode ends up null here too.
        if (clientFacade == null)
          clientFacade = CreateClientFacade(desktopController, offlineMode);
      }
      return clientFacade;
    }


  }
}
