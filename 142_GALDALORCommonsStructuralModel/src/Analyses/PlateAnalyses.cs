/*
 * Inherits RuleCheckAnalyses unchanged; AsEnumerable and CopyPropertiesFrom keep their base
 * behavior.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class PlateAnalyses : RuleCheckAnalyses
    {
        public PlateAnalyses()
        {
        }
    }
}
