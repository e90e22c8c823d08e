namespace GALDALOR.Sesam.Converters.Services.Licensing
{
    /// <summary>
    /// Provides access to information about available licences with units that can be checked out for Converters
    /// </summary>
    public sealed class FeatureConstants
    {
        /// <summary>
        /// Provides a license string to use for converting a nastran model to the sesam file format
        /// </summary>
        public const string ConvertToFemFeature = "NAS_SES";
        
        /// <summary>
        /// Provides a license string to use for converting a sesam model to the nastran file format
        /// </summary>
        public const string ConvertToBdfFeature = "SES_NAS";
    }
}
