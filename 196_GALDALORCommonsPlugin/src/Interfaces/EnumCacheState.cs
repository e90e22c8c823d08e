namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary> Enumarate all possible local cache load sates </summary>
    public enum EnumCacheState
    {
        /// <summary> May not be loaded and OK.</summary>
        NotLoaded,

        /// <summary> May not be loaded and OK.</summary>
        CacheLoaded,

        /// <summary> May not be loaded and OK.</summary>
        ModelLoaded,

        /// <summary> ModelLoading not OK.</summary>
        ModelLoading,

        /// <summary> GeometryBuilt not OK.</summary>
        GeometryBuilt,

        /// <summary>ErrorLoading not OK.</summary>
        ErrorLoading,

        Updating,

        Pending,

        Local,

        LoadedFromFile,

        /// <summary>Released by this user: no longer checked out.</summary>
        Released,

        /// <summary>Unloaded, and its local cache removed.</summary>
        UnloadedRemoveCache,
        // names the cross-section plugin (269) uses
        All,
        NoCache,
        InCache,
        OnlyInCache,
        OriginalInCache,
        Updated,
        // the classic 3D model import and the compartments-and-loads model (291) use these
        UpdateByPriority,
        NeedsRegen,
        SkippedStored,
        // names the transverse bulkhead plugin (206) uses
        Cached,
        ConceptRelationsHasBeenUpdated,
        FullyInitialized,
        New,
        // the FE analysis plugin (162): a part whose state is not known yet
        Unknown,
        // the scantlings 2D editor (189): a part being unloaded
        Unloading,
        // the scantlings 2D drawing helper (189): a locally cached part whose intersections were made again
        ReIntersected,
    }
}
