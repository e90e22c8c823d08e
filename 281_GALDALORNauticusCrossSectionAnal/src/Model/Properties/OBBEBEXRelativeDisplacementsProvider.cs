namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties
{
    using System.Collections.Generic;
    using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

    /// <summary>
    /// Provides relative displacements options, including the prescriptive estimate for double hull structures.
    /// </summary>
    public class OBBEBEXRelativeDisplacementsProvider : IRelativeDisplacementsProvider
    {
        /// <inheritdoc />
        public IEnumerable<IRelativeDisplacementEntry> GetAvailableRelativeDisplacements()
        {
            // Ordered as empty entry, then estimate, then import. The estimate id must equal the
            // one checked in the OBBEBEX deflection view model.
            yield return new RelativeDisplacementEntry(
                string.Empty, string.Empty);
            yield return new RelativeDisplacementEntry(
                "PrescriptiveEstimate", "Prescriptive estimate for double hull structure");
            yield return new ImportNewRelativeDisplacement();
        }
    }
}
