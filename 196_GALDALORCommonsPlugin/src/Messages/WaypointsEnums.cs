namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Kinds of change reported in messages.
    /// </summary>
    public enum ChangeIncidents
    {
        Unknown, FrameTableImport, CrossSectionAdded, CrossSectionRemoved, UndoRedo,
        GlobalModelResourceAdded, GlobalModelCleared, GlobalModelModified,
        ScriptChangedDefault, ScriptChangedRegenTree,
        CrossSectionOnGlobalModelRemoved, None, RegenTree,
        FromUndoRedoUndo, ModelCleared, WorkspaceViewResetAndExpandSelected, Other,
        OpenWorkspaceX, OpenWorkspaceY, OpenWorkspaceZ, WorkspaceIsDirty,
        ShipDataChanged, ClearRedoStack, ClearUndoStack, ClearWorkspaceAndItems, ItemRemoved,
        // the girders and bulkheads plugin (129): a parametric change, a change of the structure
        Parametric, StructureChange,
        CreateShip,
        GirdersGenerated,
        Discarded,
        // the surface property grid (242): another part or model became the active one
        ActivePart, ActiveModel,
        // names the cross-section plugin (269) uses
        ConceptTree,
        // a custom change of a workspace item: the longitudinal strength plugin (159) tells the values of the selected curve
        Custom,
        // objects were deleted (cross-section plugin's reference surface properties, 269)
        Deleted,
        // an item was selected (cross-section part panel, 269)
        Selected,
        // the general cross-section plugin (276): a full change (other general sections removed), a general section changed
        All, GeneralCrossSectionChanged,
        // the General Cross Section program (014): the workspace's file name changed
        FileName,
        // names the transverse bulkhead plugin (206) uses
        ResetGraphics,
        Transactions,
        // the application menu (180): a model was imported into the workspace
        ImportedModel,
        // the scantlings 2D editor (189): the ship data's units, part, area class, range or lower hull girder changed
        Unit, Part, AreaClass, Range, LowerHullGirder,
        // the scantlings plugin's pillar properties (189): only the display style of the model changed
        Styling,
        // the scantlings plugin's general plate properties (189): the rule flavour changed; a plate's properties were edited
        FlavorChanged, PropertiesChanged,
    }

    /// <summary>
    /// Kinds of change to a cross section.
    /// </summary>
    public enum CrossSectionChangeAction
    {
        Moved, Modified, GeometryChanged, StructureChanged, OuterShellChanged, CrossectionLoaded, AutoGenerating, Changed,
        Delete,
        Create,
        BulkheadCommand,
        // names the transverse bulkhead plugin (206) uses
        PartChanged,
        Updated,
        WorkspaceChanged,
        // names the hull geometry figures (176) use
        StiffenerChanged,
        // the scantlings 2D editor (189): before a move, and a redraw on demand
        BeforeMove, Demand,
    }

    /// <summary>
    /// Whether adding nodes is turned on.
    /// </summary>
    public enum AddNodeMode
    {
        Enabled, Disabled,
        // names the cross-section plugin (269) uses
        AddSegments,
        EditNode,
        // adding nodes turned off, and the node mode (cross-section plugin's panel properties, 269; scantlings plugin, 189)
        Off, Node,
        // adding nodes started and stopped (cross-section plugin's plate seam properties, 269)
        Started, Stopped,
        // names the transverse bulkhead plugin (206) uses
        OnMouseDown,
        // names the hull geometry figures (176) use
        SingleSegment,
        // the scantlings editor (189): picking the nodes of a path
        PathNodes
    }

    /// <summary>
    /// Kind of node to add.
    /// </summary>
    public enum AddNodeType
    {
        Geometry,
        PlateSeam,
        Stiffener,
        Cutout,
        // names the hull geometry figures (176) use
        GirdersBulkheads,
        GridCuts,
        TransversePlateBulkhead,
        TransverseTTBulkhead,
        // the scantlings editor (189): nodes of a general path stiffener and of a general load
        GeneralPath,
        GeneralLoad
    }
}
