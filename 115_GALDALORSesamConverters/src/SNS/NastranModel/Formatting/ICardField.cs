/*
 * A card field that renders itself in a given format and exposes its raw value.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting
{
    public interface ICardField
    {
        FormattingOptions FormattingOption { get; }
        string ToString(FormattingOptions format);

        object GetValue();
    }
}
