/*
 * Read-only view of a frame table for girder position code: its frame sections, direction flag and
 * position lookup by frame number.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.GirderPositions;

public interface IFrameTableAdapter
{
    IEnumerable<FrameSectionEntryBase> FrameSections { get; }

    bool IsDecreasing { get; }

    double GetPosition(string frameNo);
}
