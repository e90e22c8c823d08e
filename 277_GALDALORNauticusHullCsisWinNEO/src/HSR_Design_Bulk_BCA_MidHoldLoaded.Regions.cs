using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class HSR_Design_Bulk_BCA_MidHoldLoaded
	{
		/// <summary>The maximum shear force conditions of the aft and forward regions; the midship region has none.</summary>
		public override int GetMaxSFLC(int loadingPattern, int loadCase, HSRHogSagEnum hogsag, List<bool> maxSFLC, List<TargetSFBulkheadEnum> targetSFBhd)
		{
			switch (_cargoRegion)
			{
				case CargoRegionEnum.AftRegion: return GetMaxSFLCAftCargoRegion(loadingPattern, loadCase, hogsag, maxSFLC, targetSFBhd);
				case CargoRegionEnum.ForwardRegion: return GetMaxSFLCForwardCargoRegion(loadingPattern, loadCase, hogsag, maxSFLC, targetSFBhd);
				default: return base.GetMaxSFLC(loadingPattern, loadCase, hogsag, maxSFLC, targetSFBhd);
			}
		}
	}
}
