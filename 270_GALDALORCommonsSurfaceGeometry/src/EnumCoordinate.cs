namespace GALDALOR.Commons.SurfaceGeometry
{
    public enum EnumCoordinate
    {
        /// <summary>
        /// Undefined is 0, so X, Y and Z are 1, 2 and 3.
        /// </summary>
        Undefined = 0,
        X,
        Y,
        Z,
        XY,
        // names the cross-section plugin (269) uses
        U,
        V,
    }
}
