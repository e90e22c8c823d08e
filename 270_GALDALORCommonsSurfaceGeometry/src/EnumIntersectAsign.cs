namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// if only one intersection found, assignment to lower or higher index is ignored
    /// </summary>
    public enum EnumIntersectAsign
    {
        /// <summary>
        /// The member names are used exactly as written.
        /// </summary>
        Eqal,
        Nearest,
        LessThan,
        GreaterThan
    }
}
