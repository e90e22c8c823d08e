using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Constraints;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Public utility class for surface constraints to share common logic.
    /// </summary>
    public static partial class SurfaceConstraintUtilities
    {
        /// <summary>
        /// Gets the constraint types supported by the given constraint domain.
        /// </summary>
        /// <param name="domains"></param>
        /// <returns></returns>
        public static IEnumerable<PlanarConstraint> GetConstraintsForDomains(ConstraintDomain domains)
        {
            // The query is deferred, so PlanarConstraintTypes is read each time the result is
            // enumerated, not when this method is called. Results are sorted by Name, so callers
            // always get a stable, alphabetical order.
            var constraints = from type in PlanarConstraintTypes
                              where ((int)domains & (int)type.ApplicableDomains) != 0
                              orderby type.Name
                              select type;
            return constraints;
        }
    }
}
