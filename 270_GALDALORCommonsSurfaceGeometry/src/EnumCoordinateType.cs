namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// GLOBAL --- Default
    /// </summary>
    public enum EnumCoordinateType
    {
        /// <summary>
        /// Global is 0, so it is the value a default-initialized field takes.
        /// </summary>
        Global = 0,
        FromPrevious,
        FromNext,
        // names the cross-section plugin (269) uses
        Expression,
        FrameAndDistance,
        RelativeGlobal,
        RelativeLocal,
        Unspecified,
        XYZ,
    }
}
