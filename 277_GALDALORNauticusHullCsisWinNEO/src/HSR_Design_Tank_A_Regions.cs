using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>The A-series tank design dialog for the aftmost cargo tanks: the aft region's defaults.</summary>
	public class HSR_Design_Tank_A_AftMost : HSR_Design_Tank_A
	{
		public HSR_Design_Tank_A_AftMost() { CargoRegion = CargoRegionEnum.AftRegion; }
	}

	/// <summary>The A-series tank design dialog for the foremost cargo tanks: the forward region's defaults.</summary>
	public class HSR_Design_Tank_A_ForeMost : HSR_Design_Tank_A
	{
		public HSR_Design_Tank_A_ForeMost() { CargoRegion = CargoRegionEnum.ForwardRegion; }
	}
}
