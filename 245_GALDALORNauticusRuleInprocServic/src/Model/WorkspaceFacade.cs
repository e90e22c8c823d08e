/*
 * Gives typed access to parts of the current plugin workspace. The workspace is looked up from the
 * service container on every property read, and nothing is cached, so each read reflects the
 * workspace at that moment. Each typed getter returns the first workspace child of its type and
 * throws NullReferenceException when there is none.
 */
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public class WorkspaceFacade : IWorkspaceFacade
    {
        /// <summary>
        /// This throws when there is no current workspace, and also when the current workspace is
        /// not a PluginWorkspace.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get
            {
                var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                if (pluginWorkspace == null) throw new System.NullReferenceException("Workspace not found.");
                return pluginWorkspace;
            }
        }

        /// <summary>
        /// Unlike the other members, this returns null when there is no workspace instead of
        /// throwing, and it does not require a PluginWorkspace.
        /// </summary>
        public IWorkspaceItem CurrentItem => ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace?.CurrentItem;

        public GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData ShipData
        {
            get
            {
                // If several children have this type, only the first in child order is returned.
                var res = Workspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                if (res == null) throw new System.NullReferenceException("Ship Data not found in Workspace");
                return res;
            }
        }

        public GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable FrameTable
        {
            get
            {
                var res = Workspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                if (res == null) throw new System.NullReferenceException("Frame Table not found in Workspace");
                return res;
            }
        }

        public CompAndLoads CompartmentsAndLoads
        {
            get
            {
                var res = Workspace.Children.OfType<CompAndLoads>().FirstOrDefault();
                if (res == null) throw new System.NullReferenceException("Compartment and Loads not found in Workspace");
                return res;
            }
        }

        public GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads GirdersAndBulkheads
        {
            get
            {
                var res = Workspace.Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                if (res == null) throw new System.NullReferenceException("Girders and Bulkheads not found in Workspace.");
                return res;
            }
        }

        public DirectoryInfo WorkspaceDirectory
        {
            // A new DirectoryInfo is built on each read, and the directory is not checked for
            // existence. Path.Combine returns RelativePath alone when RelativePath is rooted.
            get { return new DirectoryInfo(Path.Combine(Workspace.WorkspaceRoot, Workspace.RelativePath)); }
        }
    }
}
