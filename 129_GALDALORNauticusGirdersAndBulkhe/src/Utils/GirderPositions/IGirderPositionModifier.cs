/*
 * Contract for an operation applied to one girder position, returning nothing.
 */
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions
{
    public interface IGirderPositionModifier
    {
        void Modify(IGirderPosition position);
    }
}
