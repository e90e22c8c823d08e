using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Extensions;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Moments;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library
{
    /// <summary>
    /// Base for constraints expressed as a plane that depends on an angular variable T.
    /// </summary>
    public abstract class AngularConstraint<T> : PlanarConstraint where T : DerivedVariable, new()
    {
        /// <summary>
        /// Every case is treated as relevant.
        /// </summary>
        protected override bool IsRelevant(IStabilityRuleContext ruleContext)
        {
            // Test for relevance
            return true;
        }

        protected override Matrix3D ComputeLimitPlane(IStabilityRuleContext context)
        {
            return null;
        }

        /// <summary>
        ///     The base plane should be a rotated plane 
        ///     where Y is offset by  offset and angle offset lateraly
        ///     if the vessel has angle theta the rotation of the plane should move theta with us
        ///     rotate the base plane back angle theta to find the offset point, offset the basePlane and rotate the region of interest back again.
        /// </summary>
        protected Matrix3D ComputeOffsetLimitPlane(IStabilityRuleContext context,
            double offset, double angleOffset)
        {
            return null;
        }
    }
}
