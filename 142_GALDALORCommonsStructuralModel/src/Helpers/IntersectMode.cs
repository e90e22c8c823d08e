namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Intersection method when intersecting panels/surfaces
    /// </summary>
    public enum IntersectMode
    {
        /// <summary>
        /// Only a hole is created if on main panel and outside panel border for imported panels
        /// </summary>
        Normal,

        /// <summary>
        /// creates a 2D longitudinal intersection
        /// </summary>
        Create2DL,
        /// <summary>
        /// creates a 2D cross section intersectin
        /// </summary>
        CreateCrossSection,

        /// <summary>
        /// First time, when created it will create a cros section otherwise do the normal mode
        /// </summary>
        CreateCrossSectionOn3DModel,

        /// <summary>
        /// Pure cross section and making sure there are two ends, otherwise cancel the operation
        /// </summary>
        CreateCrossSectionForTransverseBulkhead,
        // names the cross-section plugin (269) uses
        FromPoint,
        Panel,
        UseCsEx,
        // intersections through the surface pipeline (the application menu's cross-section export, 180)
        UseSurfacePipeline,
    }
}
