/*
 * Wraps an existing rule service so that a run gets its own empty error list, while every other
 * member of the rule service interface is passed straight through to the wrapped instance. Callers
 * read ErrorList afterwards to see only the messages produced while the wrapper was in use.
 */
using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Assemblies;

namespace GALDALOR.Nauticus.RuleInprocService.Services
{
    /// <summary>
    ///     Wrapper for RuleService.
    /// </summary>
    public class RuleServiceWithNewErrorList : IRuleService
    {
        private readonly IRuleService _ruleService;
        private readonly RuleErrorList _errorList = new RuleErrorList();

        public RuleServiceWithNewErrorList(IRuleService ruleService)
        {
            // A null inner service is rejected here because every forwarding member dereferences
            // it.
            if (ruleService == null)
                throw new ArgumentNullException("ruleService");

            _ruleService = ruleService;
        }

        #region Interface methods

        /// <summary>
        /// Never forwarded: each wrapper owns a separate list created with the instance, so its
        /// errors do not mix with the wrapped service's list.
        /// </summary>
        public RuleErrorList ErrorList
        {
            get { return _errorList; }
        }
        public List<string> GetExecutedRules()
        {
            return _ruleService.GetExecutedRules();
        }

        public List<string> GetFilteredSources()
        {
            return _ruleService.GetFilteredSources();
        }

        public void GenerateExecutedRulesReport(string reportDir, string vesselId, string frameNumber)
        {
            _ruleService.GenerateExecutedRulesReport(reportDir, vesselId, frameNumber);
        }

        public bool CheckRuleExecutions
        {
            get { return _ruleService.CheckRuleExecutions;}
            // Writes through, so changing the flag on the wrapper also changes it on the wrapped
            // service.
            set { _ruleService.CheckRuleExecutions = value; }
        }

        public IAssemblyWrapper RuleInterfacesAssembly
        {
            get { return _ruleService.RuleInterfacesAssembly; }
        }

        public int CurrentRuleEdition
        {
            get { return _ruleService.CurrentRuleEdition; }
        }
        public IExecutionContext TaskExecutionContext
        {
            get { return _ruleService.TaskExecutionContext; }
        }
        #endregion Interface methods
    }
}
