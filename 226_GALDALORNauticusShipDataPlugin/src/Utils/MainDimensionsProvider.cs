/*
 * Resolves the workspace service from the global service container and returns the main dimensions
 * of the first ShipData item in the current workspace, or null when the service is not registered
 * or no such item exists.
 */
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Interfaces;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class MainDimensionsProvider : IMainDimensionsProvider
    {
        public IMainDimensions GetMainDimensions()
        {
            var workspaceService = ServiceContainer.Current.TryResolve<IWorkspaceService>();
            if (workspaceService == null)
            {
                return null;
            }

            // OfType skips items of other types, and when there are several ShipData items only
            // the first is used.
            var shipData = workspaceService.CurrentWorkspace.Items.OfType<Model.ShipData>().FirstOrDefault();
            if (shipData == null)
            {
                return null;
            }
            return shipData.MainDimensions;
        }
    }
}
