namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    /// <summary>
    /// The mode of right button.
    /// </summary>
    public enum RightButtonMode
    {
        /// <summary>
        /// The rotate.
        /// </summary>
        Rotate,

        /// <summary>
        /// The zoom.
        /// </summary>
        Zoom,

        /// <summary>
        /// The pan.
        /// </summary>
        Pan,

        /// <summary>
        /// The zoom rectangle.
        /// </summary>
        ZoomRectangle,

        /// <summary>
        /// The set target.
        /// </summary>
        SetTarget
    }

    /// <summary>
    /// The mode of selection or what type of selectable objects.
    /// </summary>
    public enum SelectMode
    {
        /// <summary>
        /// Select concepts/profiles.
        /// </summary>
        Concept,

        /// <summary>
        /// Select nodes.
        /// </summary>
        Node,

        /// <summary>
        /// Select panels/mesh.
        /// </summary>
        Panel,

        /// <summary>
        /// Select sets.
        /// </summary>
        Set
    }

    /// <summary>
    /// Which selection tool is active; the choice does not depend on SelectMode.
    /// </summary>
    public enum Tool
    {
        /// <summary>
        /// Selects the object under a single clicked point.
        /// </summary>
        SelectPoint,
        /// <summary>
        /// Selects the objects inside a drawn polygon.
        /// </summary>
        SelectPolygon
    }
}
