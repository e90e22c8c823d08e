/*
 * Carries the design options and bow angles that steer polar class rule branches, and tells
 * whether an ice belt region lies in the bottom structure.
 */
namespace GALDALOR.ShipRules.Common
{
	public class PolarClassSpecialOptions
	{
		public bool HasEffectiveProtection;
		public bool HasTrusterOrPoddedPropulsion;
		public bool IsIntendedForAsternOperation;
		public bool IsTransverselyFramed;
		public bool FrameHasEndBracket;
		public bool FramingHasNoSimpleSupports;
		public bool FrameHasLoadDistributingStringers;
		public double WlAngleAlfaAtUiwlInDegrees;
		public double NormalFrameAngleAtUiwlInDegrees;
		public bool HasBulbousBow;
		public bool IsIceBreaker;

		/// <summary>
		/// Bow, bow intermediate, midbody, stern and stern intermediate bottom count as bottom; any
		/// other region returns false.
		/// </summary>
		public bool IsInBottomStructure(IceBeltRegion region)
		{
			return (region == IceBeltRegion.BowBottom ||
				region == IceBeltRegion.BowIntermediateBottom ||
				region == IceBeltRegion.MidbodyBottom ||
				region == IceBeltRegion.SternBottom ||
				region == IceBeltRegion.SternIntermediateBottom);
		}
	}
}
