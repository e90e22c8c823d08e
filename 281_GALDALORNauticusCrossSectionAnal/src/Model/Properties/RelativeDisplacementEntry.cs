/*
 * A plain list entry for relative displacements that pairs an id with its display text; both are
 * fixed at construction and returned unchanged by Id and DisplayName.
 */
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties
{
    public class RelativeDisplacementEntry : IRelativeDisplacementEntry
    {
        private readonly string _id;
        private readonly string _displayMember;

        public RelativeDisplacementEntry(string id, string displayMember)
        {
            _id = id;
            _displayMember = displayMember;
        }

        public string Id
        {
            get => _id;
        }

        public string DisplayName
        {
            get => _displayMember;
        }
    }
}
