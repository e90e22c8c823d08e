/*
 * Adds no members to RuleCheckAnalyses, so AsEnumerable returns null here.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public  class PanelAnalyses : RuleCheckAnalyses
    {
        public PanelAnalyses()
        {
        }
	}
}
