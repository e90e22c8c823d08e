using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties
{
    /// <summary>
    /// A special lis entry in the relative displacements view model used to trigger lauching an import dialog
    /// </summary>
    public class ImportNewRelativeDisplacement : IRelativeDisplacementEntry
    {
        /// <summary>
        /// Id shared by every instance, so the entry can be recognised by comparing against this
        /// value rather than by type.
        /// </summary>
        public static string StaticId = "ImportNewRelativeDisplacement";

        public string Id { get; } = StaticId;

        public string DisplayName => "Import FE result file";
    }
}
