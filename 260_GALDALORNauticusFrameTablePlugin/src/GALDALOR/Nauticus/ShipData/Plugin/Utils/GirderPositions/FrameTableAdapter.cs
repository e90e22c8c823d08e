/*
 * Wraps an IFrameTableModel behind IFrameTableAdapter, passing frame sections and position lookups
 * straight through to the model.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.GirderPositions
{
    public class FrameTableAdapter : IFrameTableAdapter
    {
        private readonly IFrameTableModel _frameTable;

        public FrameTableAdapter(IFrameTableModel frameTable)
        {
            _frameTable = frameTable;
        }

        public IEnumerable<FrameSectionEntryBase> FrameSections => _frameTable.FrameSections;

        public double GetPosition(string frameNo)
        {
            return _frameTable.GetPosition(frameNo);
        }

        /// <summary>
        /// True only for the AftFp and FwdFp relative positions; any other PosType counts as
        /// increasing.
        /// </summary>
        public bool IsDecreasing => _frameTable.RelativePosition == PosType.AftFp ||
                                    _frameTable.RelativePosition == PosType.FwdFp;
    }
}
