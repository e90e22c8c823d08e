using System;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Properties;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using PluginWorkspace = GALDALOR.Commons.Plugin.Model.PluginWorkspace;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    /// <summary>
    /// This is a helper class to solve issues with serializing problems.
    /// </summary>
    class CrossSectionSerializingHelper
    {
        private readonly IWorkspaceService _workspaceService;
        private readonly PluginWorkspace _workspace;
        private ModelLoadedAndDeserializedCallback _callersCallBack;
        private CrossSectionPart _csPart = null;

        public CrossSectionSerializingHelper(ModelLoadedAndDeserializedCallback callersCallBack)
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _callersCallBack = callersCallBack;
            _workspace = (PluginWorkspace) _workspaceService.CurrentWorkspace;
        }

        /// <summary>
        /// This method is not deserializing correctly as there are still some references (to cs part) from other plugins. 
        /// We have replaced the full concept anyway. Inside the callback the CS parts will be cross linked anyway. 
        /// This is getting the cs part from the workspace to be sure that all child plugin callbacks are executed.
        ///
        /// As the performance is an issue, we implemented background loading concept for CS parts.
        /// </summary>
        public void GetCsPartFromWorkSpace(CrossSectionPart csPart)
        {
            // we load this explicitly from the cs plugins workspace being sure that all callbacks are executed.

            if (csPart is ISupportLocalCache cache)
            {
                // A part already being loaded in the background goes through LoadConcept again
                // here, because ModelLoading is listed in this first check. The later
                // ModelLoading branch therefore never runs.
                if (cache.EnumCacheState == EnumCacheState.NotLoaded ||
                    cache.EnumCacheState == EnumCacheState.ModelLoading ||
                    cache.EnumCacheState == EnumCacheState.Unknown)
                {
                    // The state is marked before the load starts, so the part counts as busy while
                    // the concept loads and ResetCsConceptCallBack runs later.
                    cache.EnumCacheState = EnumCacheState.ModelLoading;
                    _workspace.LoadConcept(cache, ResetCsConceptCallBack);
                    return;
                }

                if (cache.EnumCacheState == EnumCacheState.ModelLoading)
                {
                    return;
                }

                // A part that is already cached skips the load. The memory limit is still checked,
                // so the number of cross-sections held stays near the configured count.
                _workspace.CheckUnloadAsync(WorkspaceSettings.Default.CountCrossSectionsLoadedInMemory, false);
                // The cached part is passed as both the loaded and the replaced part. It is first
                // removed from the workspace and then added back, so the caller's callback still
                // runs exactly once.
                ResetCsConceptCallBack(csPart, csPart);
            }
        }

        /// <summary>
        /// Since we have to add the _csPart loaded to the workspace explicitly we have to add it here.
        /// </summary>
        private void ResetCsConceptCallBack(ICrossSectionPart partLoaded, ICrossSectionPart partToDelete)
        {
            // remove as boundary concept like it done for other loaders (gir, lib)
            _csPart = partLoaded as CrossSectionPart;
            var csWorkspace = _workspace;

            // A null partToDelete skips removal and only adds partLoaded.
            if (partToDelete != null)
            {
                var deleteConcept = partToDelete as Concept;
                if (deleteConcept != null)
                {
                    // The Contains checks keep the removal and the later Add from failing or
                    // adding a duplicate when a part is already absent or already present.
                    if (csWorkspace.Children.Contains(deleteConcept))
                    {
                        csWorkspace.Children.Remove(deleteConcept);
                    }
                }

                var item = partToDelete as IWorkspaceItem;
                if (item != null && _workspace.Items.Contains(item))
                {
                    _workspace.Items.Remove(item);
                }
            }

            var partLoadedConcept = partLoaded as Concept;
            if (partLoadedConcept != null)
            {
                if (!csWorkspace.Children.Contains(partLoadedConcept))
                {
                    csWorkspace.Children.Add(partLoadedConcept);
                }
            }

            // The caller's callback runs after the workspace has been relinked, so the caller sees
            // the loaded part as a child.
            _callersCallBack?.Invoke(partLoaded, partToDelete);
        }

        [Obsolete("use GetCsPartFromWorkSpace (async loading) instead")]
        public CrossSectionPart LoadCsPartSync(CrossSectionPart csPart)
        {
            // special FE case, load it before using using sync load
            _workspace.LoadConceptSync(csPart, ResetCsConceptCallBack);
            // _csPart is set by the callback during the synchronous load. It stays null if the
            // callback never runs or partLoaded is not a CrossSectionPart.
            return _csPart;
        }
    }
}
