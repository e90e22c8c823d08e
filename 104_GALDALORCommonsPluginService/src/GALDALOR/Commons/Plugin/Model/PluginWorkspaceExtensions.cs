using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;


namespace GALDALOR.Commons.Plugin.Model
{
    public static class PluginWorkspaceExtensions
    {
        /// <summary>
        /// True when the workspace's current item is a cross-section part; part is that item, or
        /// null.
        /// </summary>
        public static bool CurrentItemIsCrossSectionCalculation(this PluginWorkspace workspace, out ICrossSectionPart part)
        {
            part = workspace?.CurrentItem as ICrossSectionPart;
            return part != null;
        }

        /// <summary>
        /// True when the current item is the workspace's 3D model (the global model of the ship).
        /// </summary>
        public static bool CurrentItemIsGlobalModel(this PluginWorkspace workspace)
        {
            return workspace?.CurrentItem != null && workspace.CurrentItem == workspace.Current3DModel;
        }

        /// <summary>
        /// Sets the 3D filters to the preset of a view mode (scantlings, results, compartments, finite elements, else
        /// geometry).
        /// </summary>
        public static void UpdateFilterContext3D(this PluginWorkspace workspace, PanelViewModeEnum mode, bool transverseBulkhead)
        {
            var filters = workspace.FilterContext3D;
            switch (mode)
            {
                case PanelViewModeEnum.Scantlings:
                    filters.SetPredefinedScantlingsFilter(transverseBulkhead, true);
                    break;
                case PanelViewModeEnum.Results:
                    filters.SetPredefinedResultsFilter(transverseBulkhead, true);
                    break;
                case PanelViewModeEnum.Compartments:
                    filters.SetPredefinedCompartmentFilter(transverseBulkhead, true);
                    break;
                case PanelViewModeEnum.FiniteElementMesh:
                    filters.SetPredefinedFiniteElementsFilter();
                    break;
                default:
                    filters.SetPredefinedGeometryFilter(transverseBulkhead, true);
                    break;
            }
        }

        /// <summary>
        /// Yields only the facades; workspace items with no 3D facade are dropped by the pairing
        /// below.
        /// </summary>
        public static IEnumerable<IModel3DFacade> GetModel3DFacades(this PluginWorkspace source) => source.GetWorkspaceItemAndModel3DFacades().Select(x => x.Item2);

        public static IEnumerable<Tuple<IWorkspaceItem, IModel3DFacade>> GetWorkspaceItemAndModel3DFacades(this PluginWorkspace source) => source.Items
            .Select(x =>
            {
                IModel3DFacade facade = null;

                // An item that is itself a 3D facade takes precedence over its ModelFacade
                // property.
                if (x is IModel3DFacade xi3df)
                {
                    facade = xi3df;
                }
                else if (x.ModelFacade is IModel3DFacade facade1)
                {
                    facade = facade1;
                }

                // Items with neither source pair with null here and are filtered out by the Where
                // clause.
                return Tuple.Create(x, facade);
            })
            .Where(t => t.Item2 != null);

        /// <summary>
        /// The descendants of the given type; no item of the workspace is excluded from the search.
        /// </summary>
        public static IEnumerable<T> GetDescendants<T>(this PluginWorkspace source, bool ignoreExcludedItems) where T : IRelationalObject
        {
            return source.GetDescendants<T>();
        }

    }

}
