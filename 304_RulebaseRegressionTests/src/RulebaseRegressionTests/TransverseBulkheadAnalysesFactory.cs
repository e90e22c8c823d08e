/*
 * Turns rule calculations into transverse bulkhead analysis records, one per distinct XPos value.
 * Calculations are grouped by XPos, and each group becomes a TransverseBulkheadAnalyses. Its
 * selected cross-section analysis carries a calculation's execution parameters as key/value
 * properties. Results are yielded lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.Calculations;

namespace RulebaseRegressionTests
{
    public static class TransverseBulkheadAnalysesFactory
    {
        public static IEnumerable<TransverseBulkheadAnalyses> Build(
            params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            // Because the method is an iterator, this exception is raised on the first MoveNext,
            // not at the call itself.
            if (calculations == null)
            {
                throw new ArgumentNullException(nameof(calculations));
            }

            // GroupBy keeps keys in first-appearance order, so XPos values A, B, A give two
            // analyses: A, then B.
            var grouped = calculations.GroupBy(c => c.XPos);
            foreach (var calculationsByTransverseBulkhead in grouped)
            {
                var analysis = new TransverseBulkheadAnalyses { PositionString = calculationsByTransverseBulkhead.Key };
                foreach (var calculation in calculationsByTransverseBulkhead)
                {
                    var analysisType = CrossSectionAnalysisType.TransverseBulkhead;
                    analysis.TransverseBulkheadAnalysis = new CrossSectionAnalysis(analysisType)
                    {
                        IsSelected = true,
                        Properties = new AnalysisProperties(analysisType)
                        {
                            Properties = calculation.ExecutionParameters.Select(c => new AnalysisProperty { Key = c.Key, Value = c.Value })
                                .ToArray()
                        }
                    };
                }

                yield return analysis;
            }
        }
    }
}
