using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// A cross-section panel that can be ordered by the objects it depends on.
    /// </summary>
    public interface ISortableCrossSectionPanel : ICrossSectionPanel, ISortableObject
    {
    }
}
