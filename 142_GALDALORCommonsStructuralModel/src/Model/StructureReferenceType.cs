namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Undefined is the default; the Start and End pairs mirror each other.
    /// </summary>
    public enum StructureReferenceType
    {
        Undefined,
        /// <summary>
        /// Location/Scantling Position
        /// </summary>
        Position,
        /// <summary>
        /// Transverse element / longitudinal frame
        /// </summary>
        Stiffener,
        /// <summary>
        /// Colum/riser etc
        /// </summary>
        Surface,
        /// <summary>
        /// Projection on start panel
        /// </summary>
        StartPanel,
        /// <summary>
        /// Projection on end panel
        /// </summary>
        EndPanel,
        /// <summary>
        /// intersection on start panel
        /// </summary>
        StartPanelPanelIntersection,
        /// <summary>
        /// Intersection on end panel
        /// </summary>
        EndPanelPanelIntersection,
        /// <summary>
        /// Start node of start panel
        /// </summary>
        StartPanelNode,
        /// <summary>
        /// End node of end panel
        /// </summary>
        EndPanelNode,
        /// <summary>
        /// A node within a segment which is based on a panel
        /// </summary>
        Node,
        // names the cross-section plugin (269) uses
        AnyPositionOnThePanel,
        EndPosition,
        GirderWeb,
        LSTIF,
        Point,
        REF_SOLID_POINT,
        REF_STRUCT_NODE,
        RelativeSurface,
        StartPosition,
        TrvStiffenerAtXAftEnd,
        TrvStiffenerAtXFfEnd,
        // the references the scantlings editor's path and 2D stiffener dialogs (189) give a position
        StructureReference, PanelReference, CoordinateReference, AtReferenceObject, AtPanelStiffenerDirection,
        AtReferenceObjectBulkheadDirection, AtReferenceObjectStiffenerDirection, DistanceFromUVNodeBulkheadDirection,
        DistanceFromUVNodeStiffenerDirection,
    }
}
