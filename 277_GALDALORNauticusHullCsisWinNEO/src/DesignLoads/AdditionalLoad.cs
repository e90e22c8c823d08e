using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
	/// <summary>The additional design load a loading pattern is run with (none, collision with its longitudinal acceleration factor, heeled ...).</summary>
	public class AdditionalLoad
	{
		public AdditionalDesignLoadTypeEnum LoadType { get; set; }
		public double CollisionLongitudinalAccelerationFactor { get; set; }
	}
}
