/*
 * Declares a callback taking a loaded cross-section part and a part to remove.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public delegate void ModelLoadedAndDeserializedCallback(ICrossSectionPart part, ICrossSectionPart partToRemove);
}
