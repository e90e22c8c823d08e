namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Wascity
    /// The two-letter Consurf data codes which represent elliptical type curves are defined below.
    /// Note that there is one set of codes for partial ellipse arcs, and one set for complete ellipses.
    /// [Fws|python]\Splines\Wascity\entity curve must be one specified values
    /// </summary>
    public enum EnumEllipseType
    {
        Undefined = 0,
        /// <summary>
        /// Members with an axis pair in the name describe arcs in that coordinate plane.
        /// </summary>
        EllipseArcXY,      // E1 
        EllipseArcXZ,      // E2
        EllipseArcYZ,      // E3
        CircleArcXY,       // E4
        CircleArcXZ,       // E5
        CircleArcYZ,       // E6
        EllipseArc,        // Es
        CircleArc          // Ec
    }
}
