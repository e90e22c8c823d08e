namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Specify the type of item that has changed in the workspace.
    /// </summary>
    public enum EnumWorkspaceChangedItem
    {
        /// <summary>Current item used to select item that has changed.</summary>
        CurrentItem,

        /// <summary>Plates on current item used to select plate changes.</summary>
        PlatesOnCurrentItem,

        /// <summary>Stiffeners on Current item used to select stiffener changes.</summary>
        StiffenersOnCurrentItem,

        /// <summary>Use to select all geometry.</summary>
        AllGeometry,

        /// <summary>Indicates that the browser tree was changed and needs a calculation update.</summary>
        BrowserTree,

        /// <summary>No particular item.</summary>
        None,
        SurfaceConceptModel,
        EntireModel,
        SeaSurface,
        /// <summary>The whole workspace (the application menu's general settings, 180).</summary>
        All,
        /// <summary>The ship data (the application menu's shared ship data refresh, 180).</summary>
        ShipData,
        // the scantlings 2D editor (189): the workspace itself (its filters saved)
        Workspace,
    }
}
