namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    /// <summary>
    /// Decides which enum values EnumerationExtension lists.
    /// </summary>
    public interface IEnumValueFilter
    {
        bool CanAccept(object value);
    }

    /// <summary>
    /// Gives EnumerationExtension the display text for a value, such as an enum member.
    /// </summary>
    public interface IEnumDescriptionProvider
    {
        string GetDescription(object value);
    }
}
