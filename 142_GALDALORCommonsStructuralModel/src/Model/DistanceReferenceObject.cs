using System;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// This enum is only used for backwards compatibilitey and is repalced by EndReference;
    /// </summary>
    public enum DistanceReferenceObject
    {
        /// <summary>
        /// Kept only to read older data; new code maps it to EndReference.
        /// </summary>
        Stiffener,
        Panel,
        StartOfPanel,
        Node,
        // names the cross-section plugin (269) uses
        Point,
        XAEnd,
        XFFrameLine,
    }

    /// <summary>
    /// Axis-suffixed members restrict the reference to that global coordinate; Object and
    /// PanelBoundary are unrestricted.
    /// </summary>
    public enum EndReference
    {
        PanelBoundary,
        PanelBoundaryX,
        PanelBoundaryY,
        PanelBoundaryZ,
        ObjectX,
        ObjectY,
        ObjectZ,
        X,
        Y, 
        Z,
        Object,
        // no path end: the scantlings plugin's picking (189) passes it for a pick that belongs to no end
        NA
        // what a path end of the scantlings editor's path dialogs (189) refers to: an object kind, a node or UV point of a
        // three-point path, or the end chosen relative to the path
        , Stiffener, Girder, DeckScantlings, ModelCurve, SurfaceCurve, AnyCoordinate, ObjectStiffener, ObjectSeam, Start, End,
        BeforeStart, AfterEnd, Better, VlMiddle, Node1, Node2, Node3, UV1, UV2, UV3
    }
}
