/*
 * Supplies the current frame table model and builds adapters exposing its sections, direction and
 * positions.
 */
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.GirderPositions;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Utils;

public interface IFrameTableProvider
{
    IFrameTableModel FrameTable { get; }

    IFrameTableAdapter CreateFrameTableAdapter();
}
