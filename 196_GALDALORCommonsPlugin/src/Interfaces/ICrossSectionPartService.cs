/*
 * Gives access to the cross-section part currently in use.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ICrossSectionPartService
    {
        ICrossSectionPart CurrentCrossSectionPart { get; }
    }
}
