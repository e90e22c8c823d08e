using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// This class is used for logging unity checks of prescriptive buckling and plate core.
    /// </summary>
    public class PrRequirements : IPcRequirements
    {
        #region Ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public PrRequirements()
        {
            // Governing stays empty until a ratio above zero is added, so a set of only zero or
            // negative ratios reports no governing requirement.
            Governing = string.Empty;
            MaxRatio = 0d;
        }

        #endregion

        #region IPcRequirements implementation

        /// <summary>
        /// Governing requirement, i.e. maximum unity check.
        /// </summary>
        public string Governing { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the maximum ratio.
        /// </summary>
        private double MaxRatio { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Adds minimum requirement.
        /// </summary>
        /// <param name="requirement">The requirement.</param>
        /// <param name="value">The value.</param>
        /// <param name="target">The target.</param>
        public void AddMinimumRequirement(string requirement, double value, double target)
        {
            // For a minimum requirement the ratio is target over value, so a value of 0 with a
            // positive target gives positive infinity and becomes governing.
            AddRequirement(requirement, target/value);
        }

        /// <summary>
        /// Adds maximum requirement.
        /// </summary>
        /// <param name="requirement">The requirement.</param>
        /// <param name="value">The value.</param>
        /// <param name="target">The target.</param>
        public void AddMaximumRequirement(string requirement, double value, double target)
        {
            // For a maximum requirement the ratio is value over target, so 150 against a target of
            // 100 gives 1.5.
            AddRequirement(requirement, value/target);
        }

        /// <summary>
        /// Adds a think log requirement.
        /// </summary>
        /// <param name="requirement">The requirement.</param>
        /// <param name="ratio">The ratio.</param>
        private void AddRequirement(string requirement, double ratio)
        {
            // Zero over zero gives NaN; it is dropped here, because every comparison with NaN is
            // false and it could never be recorded anyway.
            if (double.IsNaN(ratio))
            {
                return;
            }
            // Strictly greater, so when two requirements share the highest ratio the one added
            // first stays governing.
            if (ratio > MaxRatio)
            {
                MaxRatio = ratio;
                Governing = requirement;
            }
        }

        #endregion
    }
}
