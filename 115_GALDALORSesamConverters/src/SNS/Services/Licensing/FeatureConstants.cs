/*
 * Holds two string constants, named for the two conversion directions, for use as licensing
 * feature keys.
 */
namespace GALDALOR.Sesam.Converters.SNS.Services.Licensing
{
    public sealed class FeatureConstants
    {
        public const string ConvertToFemFeature = "NAS_SES";

        public const string ConvertToBdfFeature = "SES_NAS";
    }
}
