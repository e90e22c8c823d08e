namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Enum types for validation when user reference geometry object in scantling plugin
    /// </summary>
    public enum EnumValidation
    {
        /// <summary>
        /// Validation results for referencing geometry objects.
        /// </summary>
        Valid,

        OutOfBounds,

        CloseToGeometryObject,

        CloseToScantlingsObject,

        UnderConstruction,

        Warning,

        Error,
        // names the hull geometry figures (176) use
        Invalid,
        Success,
        Unavailable,
    }
}
