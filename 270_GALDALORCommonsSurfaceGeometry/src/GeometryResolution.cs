namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// How many internal points each face gets when a surface is intersected (the nInternalPoints of the
    /// intersections); Fine is the count the intersection helpers use by default.
    /// </summary>
    public enum GeometryResolution
    {
        Fine = 16
    }
}
