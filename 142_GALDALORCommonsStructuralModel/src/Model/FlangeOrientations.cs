namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum FlangeOrientations
    {
        /// <summary>
        /// Undefined is the default, meaning no flange side is set.
        /// </summary>
        Undefined,
        Left,
        Right,
        Forward,
        Aft,
        // names the cross-section plugin (269) uses
        PORT,
    }
}
