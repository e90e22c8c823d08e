namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    ///   Defines a discriminator used on processing the effects of a serializable loadcase property setter.
    /// </summary>
    [Flags]
    public enum PropertyChangedFlags
    {
        /// <summary>
        ///   No effects.
        /// </summary>
        None = 0,

        /// <summary>
        ///   The rendering of the loadcase should be invalidated.
        /// </summary>
        AffectsRender = 1,

        /// <summary>
        ///   The results of the loadcase are considered dirty and should be marked as such.
        /// </summary>
        AffectsResults = 1 << 1,

        /// <summary>
        /// The model's validation shouldn't happen.
        /// </summary>
        NoValidation = 1 << 3,

        /// <summary>
        /// The property is saved with the model.
        /// </summary>
        Serializable = 1 << 4,

        /// <summary>
        /// Documents (reports) showing the model are affected.
        /// </summary>
        Docs = 1 << 5,

        /// <summary>
        /// Diagrams (plots) showing the model are affected.
        /// </summary>
        Diagram = 1 << 6,

        /// <summary>
        /// The change reaches the children too.
        /// </summary>
        Recursive = 1 << 7,

        /// <summary>
        /// Views showing the model should refresh.
        /// </summary>
        Refresh = 1 << 8,

        /// <summary>
        /// Information only.
        /// </summary>
        Info = 1 << 9,

        // The change changes what is drawn: names of AffectsRender.
        AffectsSceneRender = AffectsRender,
        Graphics = AffectsRender,
        GraphicsChanged = AffectsRender,
        RaiseRenderRequest = AffectsRender,
        Redraw = AffectsRender,
        Render = AffectsRender,
        RenderChanged = AffectsRender,
        RenderModel = AffectsRender,
        Rendering = AffectsRender,
        RequestRender = AffectsRender,
        SceneChanged = AffectsRender,
        View = AffectsRender,
        Visual = AffectsRender,

        // The change changes the data others are computed from: names of AffectsResults.
        AffectsDerivedValues = AffectsResults,
        Calculation = AffectsResults,
        Compilation = AffectsResults,
        Data = AffectsResults,
        FullChange = AffectsResults,
        Geometry = AffectsResults,
        Inputs = AffectsResults,
        Invalidate = AffectsResults,
        Material = AffectsResults,
        Model = AffectsResults,
        ModelChanged = AffectsResults,
        ModelData = AffectsResults,
        ModelInvalid = AffectsResults,
        ModelState = AffectsResults,
        ModelUpdateOnly = AffectsResults,
        ModelValidRestartRequired = AffectsResults,
        NotifyDependencies = AffectsResults,
        OutputChanged = AffectsResults,
        Properties = AffectsResults,
        RaiseDataChanged = AffectsResults,
        RecalculateElement = AffectsResults,
        RecalculateFluidPressuresAndLoads = AffectsResults,
        Relation = AffectsResults,
        RequestUpdate = AffectsResults,
        Result = AffectsResults,
        RunChange = AffectsResults,
        SufficientData = AffectsResults,
        Topology = AffectsResults,
        Update = AffectsResults,
        UpdateModel = AffectsResults,
        Updateable = AffectsResults,
        Value = AffectsResults,

        // The change changes what is saved with the model: names of Serializable.
        AffectsWorkspaceState = Serializable,
        BitmapModified = Serializable,
        Dirty = Serializable,
        MetaBitmapModified = Serializable,
        Modified = Serializable,
        Persist = Serializable,
        SaveRequired = Serializable,
        SetModified = Serializable,

        // The change asks the views to refresh: names of Refresh.
        ExternalRefresh = Refresh,
        ListView = Refresh,
        RefreshView = Refresh,
        UpdateItemIfExists = Refresh,

        // The change reaches the children too: a name of Recursive.
        Branch = Recursive,

        // The change is made while loading, so not validated: a name of NoValidation.
        Loading = NoValidation,

        // The change has no further effect (a change is validated unless NoValidation is given): names of None.
        CausesValidation = None,
        FlushAndValidate = None,
        Normal = None,
        Transient = None,
        Validate = None,
        Validation = None,

        /// <summary>
        ///   No effects (as None).
        /// </summary>
        Default = None,

        /// <summary>
        ///   The change is not recorded for undo.
        /// </summary>
        NoUndo = 1 << 10,

        /// <summary>
        ///   The change is not written to the script journal.
        /// </summary>
        NonScriptable = 1 << 11
    }
}
