/*
 * Picks the governing requirement as the one with the highest utilisation ratio. A minimum
 * requirement gives target/value and a maximum requirement gives value/target. Governing stays
 * empty until some ratio is above zero.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

using System.Diagnostics.CodeAnalysis;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels {

    [ExcludeFromCodeCoverage]
    public class TrvBhdPcRequirements : IPcRequirements {

        public TrvBhdPcRequirements() {
            Governing = string.Empty;
            MaxRatio = 0.0d;
        }

        public string Governing { get; private set; }

        private double MaxRatio { get; set; }

        public void AddMinimumRequirement(string requirement, double value, double target) {
            AddRequirement(requirement, target / value);
        }

        public void AddMaximumRequirement(string requirement, double value, double target) {
            AddRequirement(requirement, value / target);
        }

        private void AddRequirement(string requirement, double ratio) {
            if (double.IsNaN(ratio)) {
                return;
            }

            // The comparison is strict, so on a tie the earlier requirement keeps governing. For
            // example, a value of 10 against a minimum target of 12 gives 1.2, which replaces an
            // earlier 1.1.
            if (ratio > MaxRatio) {
                MaxRatio = ratio;
                Governing = requirement;
            }
        }
    }
}
