namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties
{
    using System.Collections.Generic;
    using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
    using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

    /// <summary>
    /// Provides relative displacements options based on CSR-H applicable rules.
    /// Only tankers have a stress factors option.
    /// </summary>
    public class CSRHRelativeDisplacementsProvider : IRelativeDisplacementsProvider
    {
        private readonly IApplicableRulesProvider _applicableRulesProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSRHRelativeDisplacementsProvider"/> class.
        /// </summary>
        /// <param name="applicableRulesProvider">
        /// The applicable rules provider.
        /// </param>
        public CSRHRelativeDisplacementsProvider(IApplicableRulesProvider applicableRulesProvider)
        {
            _applicableRulesProvider = applicableRulesProvider;
        }

        /// <inheritdoc />
        public IEnumerable<IRelativeDisplacementEntry> GetAvailableRelativeDisplacements()
        {
            // The empty entry comes first.
            yield return new RelativeDisplacementEntry(
                string.Empty, string.Empty);
            // The rules are dereferenced unguarded, so a null ApplicableRules throws here when
            // enumerating.
            if (!(_applicableRulesProvider.ApplicableRules.Tanker == TankerType.None))
            {
                yield return new RelativeDisplacementEntry(
                    "StressFactors", "Stress factors");
            }

            // Import is always offered last.
            yield return new ImportNewRelativeDisplacement();
        }
    }
}
