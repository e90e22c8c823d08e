/*
 * Represents one design load as a load case with a bending moment shape and two scale factors, and
 * expands a set of load cases into design loads that all share one shape and one pair of factors.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
	public class DesignLoad
	{
		public GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum LoadCase { get; set; }

		public double BendingMomentFactor { get; set; }

		public GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRHogSagEnum BendingMomentShape { get; set; }

		public double ShearForceFactor { get; set; }

		public DesignLoad()
		{
			// Both factors start at 1.0, the same values GetMany uses when no factors are passed.
			BendingMomentFactor = (ShearForceFactor = 1.0);
		}

		public static IEnumerable<DesignLoad> GetMany(IEnumerable<GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum> loadCases, GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRHogSagEnum bendingMomentShape, double bendingMomentFactor = 1.0, double sherForceFactor = 1.0)
		{
			// The query is deferred, so each enumeration creates a new DesignLoad per load case,
			// and an empty loadCases gives an empty sequence.
			return from loadCase in loadCases
				select new DesignLoad
				{
					LoadCase = loadCase,
					BendingMomentShape = bendingMomentShape,
					BendingMomentFactor = bendingMomentFactor,
					ShearForceFactor = sherForceFactor
				};
		}
	}
}
