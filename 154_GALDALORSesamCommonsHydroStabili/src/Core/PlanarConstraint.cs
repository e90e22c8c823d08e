using System.Linq;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Base for a limit plane that bounds a criterion and applies only within one constraint
    /// domain.
    /// </summary>
    public abstract class PlanarConstraint
    {
        private readonly ConstraintDomain appliesTo;

        /// <summary>
        /// Lets a subclass report whether the constraint matters for the current rule context.
        /// </summary>
        protected abstract bool IsRelevant(IStabilityRuleContext ruleContext);
        /// <summary>
        /// Gives the plane as a 3D transform; it is only meaningful when the constraint is
        /// relevant.
        /// </summary>
        protected abstract Matrix3D ComputeLimitPlane(IStabilityRuleContext context);

        protected PlanarConstraint(ConstraintDomain domain)
        {
            appliesTo = domain;
        }

        /// <summary>
        /// Whether the rule library lists this constraint; true unless the constraint turns it off.
        /// </summary>
        public bool IsAccessible { get; protected set; } = true;

        /// <summary>
        /// The domains (a flag set) of the rules this constraint applies to.
        /// </summary>
        public ConstraintDomain Domain => appliesTo;

        /// <summary>
        /// Id of the constraint
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Name of the constraint.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Display name for the constraint.
        /// </summary>
        public string DisplayName { get; protected set; }

        /// <summary>
        /// Description of the constraint.
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// A DerivedVariable that holds a scalar value of the component approximated to an angle for each sample.
        /// </summary>
        public DerivedVariable AngularLimit { get; protected set; }

        public virtual IEnumerable<IStabilityCriterionParameter> Parameters => Enumerable.Empty<IStabilityCriterionParameter>();

        /// <summary>
        /// Pairs the relevance flag with the plane, so callers should check IsRelevant before using
        /// PlaneTransform.
        /// </summary>
        public struct LimitPlane
        {
            public bool IsRelevant { get; internal set; }
            public Matrix3D PlaneTransform { get; internal set; }
        }

        /// <summary>
        /// Returns the default struct in the shown body, so IsRelevant is false and the transform
        /// is unset.
        /// </summary>
        public LimitPlane GetLimitPlane(IStabilityRuleContext context)
        {
            return default;
        }

        /// <summary>
        /// True if this constraint's domain of application fits with the criterion given.
        /// </summary>
        public bool AppliesToDomain(ConstraintDomain domain)
        {
            // Always true in the shown body, whatever domain is passed.
            return true;
        }

        public override string ToString()
        {
            return default;
        }

        private bool IsApplicable(IStabilityRuleContext ruleContext)
        {
            return default;
        }
    }
}
