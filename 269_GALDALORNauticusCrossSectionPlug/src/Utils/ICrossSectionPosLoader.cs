using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
    /// <summary>
    /// interface for loading cross section positions from CSIS and AH files
    /// </summary>
    public interface ICrossSectionPosLoader
    {
        /// <summary>
        /// Load cross section positions into CrossPosNTransBulkPos
        /// </summary>
        /// <param name="crossSectPositions"></param>
        /// <param name="shipDataDs"></param>
        void LoadFromCCrossSectPositionsDataTable(CrossPosNTransBulkPos crossSectPositions, ShipDataDS shipDataDs);

        /// <summary>
        /// Load cross section positon data into CrossPosNTransBulkpos model
        /// </summary>
        /// <param name="crossSectPositions"></param>
        /// <param name="shipDataSet"></param>
        void LoadData(CrossPosNTransBulkPos crossSectPositions, ShipDataDS shipDataSet);
    }
}
