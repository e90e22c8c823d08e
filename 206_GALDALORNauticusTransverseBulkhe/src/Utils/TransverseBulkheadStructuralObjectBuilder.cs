/*
 * Creates a structural object named "Structure" on a transverse bulkhead part, marks it
 * Longitudinal, and attaches one TransverseBulkheadAnalyses whose position string and name come
 * from the part's position expression.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Utils
{
    public static class TransverseBulkheadStructuralObjectBuilder
    {
        public static void BuildAndAddTo(TransverseBulkheadPart part)
        {
            var so = part.CreateStructuralObject("Structure");
            so.Type = StructuralType.Longitudinal;
            so.Analyses.Add(new TransverseBulkheadAnalyses().WithUpdatedPosition(part.Position));
        }

        /// <summary>
        /// Changes and returns the same instance so it can be chained; for a position expression
        /// "Fr10" the name becomes "TrvBhd_Fr10".
        /// </summary>
        public static TransverseBulkheadAnalyses WithUpdatedPosition(this TransverseBulkheadAnalyses trvBhdAnalyses, LengthParameter position)
        {
            trvBhdAnalyses.PositionString = position.Expression;
            trvBhdAnalyses.Name = "TrvBhd_" + position.Expression;
            return trvBhdAnalyses;
        }
    }
}
