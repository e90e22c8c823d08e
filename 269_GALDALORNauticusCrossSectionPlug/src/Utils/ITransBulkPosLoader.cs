using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
    /// <summary>
    /// interface for loading transverse bulkhead positions from CSIS and AH files
    /// </summary>
    public interface ITransBulkPosLoader
    {
        /// <summary>
        /// Load transverse bulkhead positions into CrossPosNTransBulkPos
        /// </summary>
        /// <param name="transBulkPositions"></param>
        /// <param name="shipDataDs"></param>
        void LoadFromCTransBulkPositionsDataTable(CrossPosNTransBulkPos transBulkPositions, ShipDataDS shipDataDs);

        /// <summary>
        /// Load tranverse bulkhead positon data into CrossPosNTransBulkpos model
        /// </summary>
        /// <param name="transBulkPositions"></param>
        /// <param name="shipDataSet"></param>
        void LoadData(CrossPosNTransBulkPos transBulkPositions, ShipDataDS shipDataSet);
    }
}
