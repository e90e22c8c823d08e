/*
 * Holds one transverse bulkhead analysis as a rule-check analyses collection. The property setter
 * tags whatever analysis is assigned, and the constructor goes through that setter.
 */
using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class TransverseBulkheadAnalyses : RuleCheckAnalyses, ITransverseBulkheadAnalyses
    {
        private CrossSectionAnalysis _transverseBulkheadAnalysis;

        public CrossSectionAnalysis TransverseBulkheadAnalysis
        {
            get => _transverseBulkheadAnalysis;
            // The type and selection flag are forced here so that any assigned analysis is tagged
            // as TransverseBulkhead and selected, not just the one the constructor creates.
            set
            {
                _transverseBulkheadAnalysis = value;
                _transverseBulkheadAnalysis.AnalysisType = CrossSectionAnalysisType.TransverseBulkhead;
                _transverseBulkheadAnalysis.IsSelected = true;
            }
        }

        /// <summary>
        /// Starts uncalculated with an empty position string and a fresh analysis set through the
        /// property.
        /// </summary>
        public TransverseBulkheadAnalyses()
            : base()
        {
            PositionString = string.Empty;
            TransverseBulkheadAnalysis = new CrossSectionAnalysis(CrossSectionAnalysisType.TransverseBulkhead);
            Calculated = false;
        }

        public bool CanCalculate()
        {
            return true;
        }

        /// <summary>
        /// Gets analyses as enumerable
        /// </summary>
        public override IEnumerable<CrossSectionAnalysis> AsEnumerable()
        {
            // Yields exactly one item, the current analysis.
            yield return _transverseBulkheadAnalysis;
        }

        public override void CopyPropertiesFrom(RuleCheckAnalyses fromAnalyses)
        {

        }
    }
}
