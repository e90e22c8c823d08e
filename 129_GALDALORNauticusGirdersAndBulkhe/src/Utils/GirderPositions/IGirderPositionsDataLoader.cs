/*
 * Contract for loading data into a girder-position container from a ship data set, with no return
 * value.
 */
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions
{
    public interface IGirderPositionsDataLoader
    {
        void LoadData(IGirderPositions girderPositions, ShipDataDS shipDataSet);
    }
}
