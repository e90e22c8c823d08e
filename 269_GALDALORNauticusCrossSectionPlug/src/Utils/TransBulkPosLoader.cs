/*
 * Fills the container's TransBulkPositionsList from the LocationList of the girder positions of
 * the workspace's first GirdersAndBulkheads child. This happens only when the workspace also holds
 * ShipData.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
  public class TransBulkPosLoader : ITransBulkPosLoader
  {
      private IWorkspaceService _workspaceService;

      public void LoadFromCTransBulkPositionsDataTable(CrossPosNTransBulkPos transBulkPositions, ShipDataDS shipDataSet)
      {
          try
          {
              // HasShipData must run first, because it resolves and stores the workspace service
              // that the next line uses.
              if (!HasShipData()) return;
              var girdersAndBulkheadsObj = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
              if (girdersAndBulkheadsObj is null) return;
              // Locations are appended as they are, with no duplicate check. An exception stops
              // the copy and is only written to the console.
              foreach (var transBulkPosition in girdersAndBulkheadsObj.GirderPositions.LocationList)
              {
                  transBulkPositions.TransBulkPositionsList.Add(transBulkPosition);
              }
          }
          catch (Exception e)
          {
              Console.Write(e.Message);
          }
      }

      public void LoadData(CrossPosNTransBulkPos transBulkPositions, ShipDataDS shipDataSet)
      {
          LoadFromCTransBulkPositionsDataTable(transBulkPositions, shipDataSet);
      }

      private bool HasShipData()
      {
          _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
          return ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().Any();
      }
  }
}
