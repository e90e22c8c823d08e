/*
 * Marks objects that expose the localization service they use.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface ILocalizable
    {
        ILocalizationService LocalizationService { get; }
    }
}
