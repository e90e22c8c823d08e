namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Internal points per face when surfaces are cut: High as the structural model's section cut uses (12), Hull as the
    /// fine geometry resolution (16).
    /// </summary>
    public static class Resolution
    {
        public const int High = 12;
        public const int Hull = (int)GALDALOR.Commons.SurfaceGeometry.GeometryResolution.Fine;
    }
}
