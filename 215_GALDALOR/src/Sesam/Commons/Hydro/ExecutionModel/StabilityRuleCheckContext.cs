/*
 * Serves as the rule context that a stability rule fills while it is evaluated. It keeps the
 * criteria the rule creates, keyed by criterion id, and the named values it records. It also
 * exposes the stability analysis and the equilibrium load case it was built with. Log calls are
 * discarded, and StabilityCriteriaFulfilled sums up the stored criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    public class StabilityRuleCheckContext : IStabilityRuleContext
    {
        private readonly Dictionary<string, StabilityCriterion> criteriaTable;
        private readonly Dictionary<Type, double> variableValues;
        private readonly Dictionary<string, ValueRecord> recordedValues;

        public IStabilityLoadCaseInfo EquilibriumLoadCaseInfo { get; private set; }

        public CriterionParameterValues CriterionParameterValues { get; set; }

        IParameterEvaluationContext IStabilityRuleContext.CriterionParameterValues
        {
            get { return CriterionParameterValues; }
        }

        public StabilityRulesInputParameters Parameters { get; private set; }

        public IStabilityRulesInput StabilityAnalysis { get; private set; }

        public bool StabilityCriteriaFulfilled
        {
            get
            {
                var collection = this.GetCriteria();
                // This is false when any relevant criterion has a result other than Good, not only
                // Bad. It is true when there are no criteria or only irrelevant ones.
                return collection.Where(c => c.CriterionResult != ComparisonResult.Good && c.IsRelevant).ToList().Count == 0;
                
            }
        }


        public StabilityRuleCheckContext(IStabilityRulesInput stabilityAnalysis, IStabilityLoadCaseInfo equilibriumLoadCaseInfo)
        {
            criteriaTable = new Dictionary<string, StabilityCriterion>();
            variableValues = new Dictionary<Type, double>();
            recordedValues = new Dictionary<string, ValueRecord>();
            StabilityAnalysis = stabilityAnalysis;
            EquilibriumLoadCaseInfo = equilibriumLoadCaseInfo;
        }

        public double GetVariableValue(Type t)
        {
            double v;
            // Any type without a stored value reads as 0.
            return variableValues.TryGetValue(t, out v) ? v : 0;
        }

        public IStabilityCriterion CreateCriterion(IStabilityCriterionDefinition criterionDefinition)
        {
            var criterion = new StabilityCriterion(criterionDefinition);
            // Indexer assignment overwrites, so a second criterion with the same id replaces the
            // first, and GetCriteria then returns only the last one.
            criteriaTable[criterionDefinition.CriterionId] = criterion;
            return criterion;
        }

        public IEnumerable<StabilityCriterion> GetCriteria()
        {
            // Returns the dictionary's live value view, so criteria created afterwards also appear
            // in it.
            return criteriaTable.Values;
        }

        public IEnumerable<ValueRecord> GetRecordedValues()
        {
            return recordedValues.Values;
        }

        /// <summary>
        /// Errors and messages from the rule are dropped; neither log method stores anything.
        /// </summary>
        void IStabilityRuleContext.LogError(string ruleId, string message)
        {
            // ignore
        }

        void IStabilityRuleContext.LogMessage(string ruleId, string message, SeverityLevels severity)
        {
            // ignore
        }

        public void RecordValue(string variable, double value, string quantityType)
        {
            // A repeated variable name overwrites its earlier record, so only the last value for
            // each name is kept.
            recordedValues[variable] = new ValueRecord { Name = variable, Value = value, QuantityType = quantityType };
        }
    }

}
