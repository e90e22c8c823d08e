/*
 * Carries one flag reporting whether a cross-section part was recreated.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public class TryUpdateCrossSection
    {
        public bool PartWasRecreated { get; set; } = false;
    }
}
