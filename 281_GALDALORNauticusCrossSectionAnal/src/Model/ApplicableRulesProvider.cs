/*
 * Finds the applicable rules for the ship in the current workspace. It looks the workspace up
 * again on each read of ApplicableRules rather than caching it, so a workspace switch is seen on
 * the next access.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model
{
    public class ApplicableRulesProvider : IApplicableRulesProvider
    {
        private readonly IWorkspaceService _workspaceService;

        public ApplicableRulesProvider(IWorkspaceService workspaceService)
        {
            if (workspaceService == null)
            {
                throw new ArgumentNullException(nameof(workspaceService));
            }

            _workspaceService = workspaceService;
        }

        public IApplicableRules ApplicableRules
        {
            get
            {

                IWorkspace ws = _workspaceService.CurrentWorkspace;

                if (ws == null)
                {
                    return null;
                }

                // Only the first ShipData item is used. With no workspace, or no such item, the
                // property yields null instead of throwing.
                var shipData = ws.Items.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                return shipData?.ApplicableRules;
            }
        }
    }
}
