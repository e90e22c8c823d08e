namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum EnumStrakeDirection
    {
        /// <summary>
        /// Undefined is the default value.
        /// </summary>
        Undefined,
        Vertical,
        Longitudinal,
        Transverse,
        // names the cross-section plugin (269) uses
        TBD,
    }
}
