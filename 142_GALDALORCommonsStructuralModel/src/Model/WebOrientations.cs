namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum WebOrientations
    {
        /// <summary>
        /// Normal is the default; UserDefined implies an orientation given elsewhere.
        /// </summary>
        Normal,
        Vertical,
        Horizontal,
        GlobalX,
        GlobalY,
        GlobalZ,
        InPlaneX,
        InPlaneY,
        InPlaneZ,
        UserDefined
    }
}
