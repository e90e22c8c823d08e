using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Aggregates inner analysis results from all contexts.
    /// </summary>
    public class MaximumKgAnalysisAggregationTask : ExecutableTaskBase<MaximumKgAnalysisAggregationTask.Context>
    {
        #region Constructors =====================================================

        /// <summary>
        /// Initializes a new task instance.
        /// </summary>
        public MaximumKgAnalysisAggregationTask()
        {
        }

        #endregion

        /// <summary>
        /// This flag alone does not force parallel execution; the parallel configuration must also
        /// allow it.
        /// </summary>
        private bool _executeInParallel;

        #region Public properties ================================================

        /// <summary>
        /// Gets or sets whether or not the task should be run in parallel
        /// </summary>
        /// <remarks>Task will only be run in parallel if this is true AND n ParallelConfiguration indicates that it may be</remarks>
        public bool ExecuteInParallel
        {
            get { return _executeInParallel; }
            set { _executeInParallel = value; }
        }

        #endregion

        #region Protected methods ================================================

        /// <summary>
        /// This is a good place to store global context parameters.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="executionContext"></param>
        protected override void ExecuteTask(IScope scope, Context executionContext)
        {
            executionContext.CriterionResults = executionContext.Rule.StabilityCriteria
                .Select(criterion => FindMinimumCriterionResult(executionContext, criterion)).Where(r => r != null).ToList();
        }

        /// <summary>
        /// Finds the minimum criterion result for a single criterion across all analysis contexts
        /// </summary>
        /// <param name="executionContext">The execution context containing all analysis results.</param>
        /// <param name="criterion">The criterion to find minimum result for.</param>
        private static MaximumKgAnalysisResults.CriterionResult FindMinimumCriterionResult(Context executionContext, IStabilityCriterionDefinition criterion)
        {
            // The lowest maximum KG the criterion allows in any context that was run.
            return executionContext.AnalysisContexts.Where(c => c.Results?.CriterionResults != null)
                .SelectMany(c => c.Results.CriterionResults).Where(r => r.CriterionId == criterion.CriterionId)
                .OrderBy(r => r.MaximumKg.ConvertTo(Length.Metre)).FirstOrDefault();
        }

        #endregion

        /// <summary>
        /// Defines serializable context.
        /// </summary>
        public class Context
        {
            #region Private fields =================================================

            /// <summary>
            /// This id links the aggregated results back to their result metadata.
            /// </summary>
            private string _resultId;
            private StabilityRule _rule;
            /// <summary>
            /// Rule is not serialised, so this hash is what identifies the rule after the context
            /// has been written to XML and read back.
            /// </summary>
            private long _ruleHashCode;
            /// <summary>
            /// This is an absolute z level relative to the structure model, not a draught measured
            /// from the keel.
            /// </summary>
            private Length _waterlineZ;
            /// <summary>
            /// There is one context per draught; the aggregation takes the minimum result per
            /// criterion across these contexts.
            /// </summary>
            private List<MaximumKgAnalysisContext> _analysisContexts;
            /// <summary>
            /// This list is not serialised and must be rebuilt after deserialisation.
            /// </summary>
            private List<MaximumKgAnalysisResults.CriterionResult> _criterionResults;

            #endregion

            #region Public properties ===============================================
            /// <summary>
            /// Gets or sets the result id.
            /// </summary>
            /// <remarks>Used to match analysis results with result meta data</remarks>
            public string ResultId
            {
                get { return _resultId; }
                set { _resultId = value; }
            }

            /// <summary>
            /// Gets the rule.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public StabilityRule Rule
            {
                get { return _rule; }
                set { _rule = value; }
            }


            /// <summary>
            /// This must be recomputed through ComputeRuleHashCode whenever Rule or its criterion
            /// parameters change.
            /// </summary>
            public long RuleHashCode
            {
                get { return _ruleHashCode; }
                set { _ruleHashCode = value; }
            }

            /// <summary>
            /// Gets the water level wrt structure model (absolute in z-direction).
            /// </summary>
            public Length WaterlineZ
            {
                get { return _waterlineZ; }
                set { _waterlineZ = value; }
            }

            /// <summary>
            /// Gets the analysis contexts for each draught to consider.
            /// </summary>
            public List<MaximumKgAnalysisContext> AnalysisContexts
            {
                get { return _analysisContexts; }
                set { _analysisContexts = value; }
            }

            /// <summary>
            /// Gets or sets the criterion results.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public List<MaximumKgAnalysisResults.CriterionResult> CriterionResults
            {
                get { return _criterionResults; }
                set { _criterionResults = value; }
            }

            #endregion

            #region Public methods ==================================================

            /// <summary>
            /// Appends criterion parameter hash code for rule context identification.
            /// </summary>
            /// <param name="hash">Hash code to append to.</param>
            /// <param name="dicParameters">Dictionary of criterion parameters.</param>
            /// <returns>Updated hash code with appended criterion parameter hash.</returns>
            public static int AppendCriterionParameterHashCode(int hash, Dictionary<string, double> dicParameters)
            {
                // The incoming hash is passed through so that calls can be chained over several
                // parameter dictionaries.
                unchecked
                {
                    foreach (var parameter in dicParameters.OrderBy(p => p.Key, System.StringComparer.Ordinal))
                        hash = (hash * 31 + StableHash(parameter.Key)) * 31 + parameter.Value.GetHashCode();
                }
                return hash;
            }

            /// <summary>
            /// A hash of the text that is the same in every run (string.GetHashCode may differ between runs).
            /// </summary>
            private static int StableHash(string text)
            {
                unchecked
                {
                    var hash = 17;
                    foreach (var c in text ?? string.Empty)
                        hash = hash * 31 + c;
                    return hash;
                }
            }

            /// <summary>
            /// Computes a hash code for rule identification.
            /// </summary>
            public void ComputeRuleHashCode()
            {
                // The rule and its criteria, with the parameter values of the first analysis context (else their defaults).
                unchecked
                {
                    var hash = StableHash(Rule?.RuleId);
                    foreach (var criterion in Rule?.StabilityCriteria ?? Enumerable.Empty<StabilityCriterionDefinition>())
                        hash = AppendCriterionParameterHashCode(hash * 31 + StableHash(criterion.CriterionId),
                            criterion.Parameters.GroupBy(p => p.Name).Select(g => g.First()).ToDictionary(p => p.Name, p => AnalysisContexts?.FirstOrDefault()?.CriterionParameterValues?.GetParameterValue(p) ?? p.DefaultValue));
                    RuleHashCode = hash;
                }
            }

            #endregion
        }
    }
}
