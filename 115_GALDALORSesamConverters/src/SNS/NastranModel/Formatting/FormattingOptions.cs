/*
 * Two field formats, F8 and F16, whose underlying values are 8 and 16.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting
{
    public enum FormattingOptions
    {
        F8 = 8,
        F16 = 16
    }
}
