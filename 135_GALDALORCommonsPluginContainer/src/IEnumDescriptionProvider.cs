namespace GALDALOR.Commons.Plugin.Container
{
    /// <summary>
    /// Provides an interface for retrieving the description of an object value
    /// </summary>
    public interface IEnumDescriptionProvider
    {
        /// <summary>
        /// Returns the display text for a value, such as an enum member.
        /// </summary>
        string GetDescription(object value);
    }
}
