namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// The stability of a rules input at one of its named angles (VariableNameStatics): the angle in degrees and the initial
    /// metacentric height in metres.
    /// </summary>
    public class StabilityResult
    {
        public double StabilityAngle { get; set; }

        public double InitialMetacentricHeight { get; set; }
    }

    /// <summary>
    /// The names of the angles a rules input gives its stability at.
    /// </summary>
    public static class VariableNameStatics
    {
        /// <summary>Floating freely, at rest.</summary>
        public const string Float = nameof(Float);
        /// <summary>The heel of the equilibrium condition.</summary>
        public const string EquilibriumAngle = nameof(EquilibriumAngle);
        /// <summary>The first intercept of the righting and heeling arms.</summary>
        public const string FirstInterceptAngle = nameof(FirstInterceptAngle);
        /// <summary>The second intercept of the righting and heeling arms.</summary>
        public const string SecondInterceptAngle = nameof(SecondInterceptAngle);
        /// <summary>The heel at which the deck edge goes under water.</summary>
        public const string NamedAngleDeckImmersion = nameof(NamedAngleDeckImmersion);
    }
}
