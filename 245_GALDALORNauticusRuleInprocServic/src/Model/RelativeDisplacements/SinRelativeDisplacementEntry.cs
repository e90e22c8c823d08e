/*
 * Immutable pair of id and display text for one displacement. CsisFileResultsFacade.Displacements
 * builds it from a position row's ScriptID and Name.
 */
namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
    public class SinRelativeDisplacementEntry : IRelativeDisplacementEntry
    {
        private readonly string _id;
        private readonly string _displayMember;

        public SinRelativeDisplacementEntry(string id, string displayMember)
        {
            _id = id;
            _displayMember = displayMember;
        }

        public string Id
        {
            // This is the ScriptID that the facade's lookup methods filter on.
            get { return _id; }
        }

        public string DisplayName
        {
            get { return _displayMember; }
        }
    }
}
