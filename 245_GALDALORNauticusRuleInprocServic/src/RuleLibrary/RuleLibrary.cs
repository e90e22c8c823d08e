/*
 * Adapts the plugin rule-library interface to the in-process rule service. Each Calculate method
 * first refreshes the ship from the workspace. It then takes the prescriptive rule client from the
 * task-model runner that matches the ship's rule category and edition. Finally it passes the
 * caller's list to a category-specific calculator, which fills the entries in place. The
 * New...Entry factories supply the concrete entry objects that callers put into those lists.
 * SetupRuleClient must run before each dispatch, because the category test reads the ship state
 * that it refreshes.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    /// <summary>
    /// Routes rule calculations to the calculator for the current ship's rule category. Only
    /// OBBEBEX and CSRH are handled; for any other category every Calculate method returns without
    /// touching the supplied entries.
    /// </summary>
    public class RuleLibrary : GALDALOR.Commons.Plugin.Interfaces.IRuleLibrary
    {
        /// <summary>
        /// Set only by SetupRuleClient. It stays null until a matching runner is found, and it
        /// keeps its last value when a later lookup finds none.
        /// </summary>
        private GALDALOR.ShipRules.Common.RuleInprocClient RuleClient { get; set; }

        /// <summary>
        /// Provides the ship wrapper and the task-model runner provider; every method reaches the
        /// ship through it.
        /// </summary>
        private readonly RuleCalculationsInprocService _ruleInprocService;

        public RuleLibrary(RuleCalculationsInprocService service)
        {
            _ruleInprocService = service;
        }

        private void SetupRuleClient()
        {
            // Refreshing comes first because the rule category and edition read below come from
            // the ship after this update, so a category change in the workspace is seen on the
            // next call.
            _ruleInprocService.ShipWrapper.UpdateFromWorkspace();
            if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.GALRETO)
            {
                // The runner is looked up by category and rule edition and then cast; a runner of
                // another type casts to null and leaves RuleClient unchanged.
                var runner = _ruleInprocService.TaskModelRunnerProvider.GetTaskModelRunner(_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum, _ruleInprocService.ShipWrapper.Ship.ApplicableRules.RuleEdition) as OBBEBEXTaskModelRunner;
                if(null == runner)
                {
                    return;
                }
                RuleClient = runner.PrescriptiveClient;
            }
            else if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.CSR_H)
            {
                // Same lookup for CSR_H, cast to the CSRH runner type instead.
                var runner = _ruleInprocService.TaskModelRunnerProvider.GetTaskModelRunner(_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum, _ruleInprocService.ShipWrapper.Ship.ApplicableRules.RuleEdition) as CSRHTaskModelRunner;
                if (null == runner)
                {
                    return;
                }
                RuleClient = runner.PrescriptiveClient;
            }
        }

        /// <summary>
        /// Fills the supplied points in place. errorMessage is always assigned and stays empty
        /// unless the OBBEBEX full-load check below fails.
        /// </summary>
        public void CalculateBowImpactPressures(List<GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IBowImpactEntry> points, out string errorMessage)
        {
            errorMessage = "";
            // The category is read again after setup, and the RuleClient null check skips the
            // calculation when no client is set.
            SetupRuleClient();
            if( _ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.GALRETO && null != RuleClient)
            {
                var bowCalc = new BowImpactPressuresOBBEBEX(this);
                bowCalc.CalculateBowImpactPressures(RuleClient, _ruleInprocService.ShipWrapper.Ship, points);
                // This check runs after the calculator, so the points have already been passed
                // through it. An empty list of bow-impact loading conditions only sets the message
                // and does not throw.
                if (_ruleInprocService.ShipWrapper.Ship.Loads.DNVRV5Prescriptive.LoadingConditionsBowImpact.Count <= 0)
                {
                    errorMessage = "Bow impact pressures cannot be calculated, no full load loading condition is found.";
                }
            }
            else if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.CSR_H && null != RuleClient)
            {
                // No loading-condition check is made for CSR_H, so errorMessage stays empty on
                // this path.
                var bowCalc = new BowImpactPressuresCSRH(this);
                bowCalc.CalculateBowImpactPressures(RuleClient, _ruleInprocService.ShipWrapper.Ship, points);
            }
        }

        /// <summary>
        /// Returns a new concrete entry on each call, for callers to fill and pass to
        /// CalculateBowImpactPressures.
        /// </summary>
        public GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IBowImpactEntry NewBowImpactEntry()
        {
            return new GALDALOR.Nauticus.RuleInprocService.Model.BowImpactEntry();
        }

        public void CalculateAccelerations(List<GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IAccelerationEntry> points)
        {
            // Same dispatch as for bow impact but with no error output; an unhandled category or a
            // null client leaves the points untouched.
            SetupRuleClient();
            if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.GALRETO && null != RuleClient)
            {
                var accCalc = new AccelerationOBBEBEX(this);
                accCalc.CalculateAccelerations(RuleClient, _ruleInprocService.ShipWrapper.Ship, points);
            }
            else if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.CSR_H && null != RuleClient)
            {
                var accCalc = new AccelerationCSRH(this);
                accCalc.CalculateAccelerations(RuleClient, _ruleInprocService.ShipWrapper.Ship, points);
            }
        }

        public GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IAccelerationEntry NewAccelerationEntry()
        {
            return new GALDALOR.Nauticus.RuleInprocService.Model.AccelerationEntry();
        }


        public void CalculateBEffectiveYielding(List<GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IStiffenerActualPropertiesEntry> stiffenerProps)
        {
            SetupRuleClient();
            if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.GALRETO && null != RuleClient)
            {
                var calc = new StiffenerActualPropertiesOBBEBEX(this);
                calc.CalculateBEffectiveYielding(RuleClient, _ruleInprocService.ShipWrapper.Ship, stiffenerProps);
            }
            else if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.CSR_H && null != RuleClient)
            {
                // Both categories share one stiffener entry type, and the CSR_H path uses
                // StiffenerActualPropertiesCSR.
                var calc = new StiffenerActualPropertiesCSR(this);
                calc.CalculateBEffectiveYielding(RuleClient, _ruleInprocService.ShipWrapper.Ship, stiffenerProps);
            }
        }

        public void CalculateStiffenerActualProperties(List<GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IStiffenerActualPropertiesEntry> stiffenerProps)
        {
            // Uses the same calculator classes as CalculateBEffectiveYielding but calls a
            // different method on them, so both stiffener methods take the same entry lists.
            SetupRuleClient();
            if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.GALRETO && null != RuleClient)
            {
                var calc = new StiffenerActualPropertiesOBBEBEX(this);
                calc.CalculateStiffenerActualProperties(RuleClient, _ruleInprocService.ShipWrapper.Ship, stiffenerProps);
            }
            else if (_ruleInprocService.ShipWrapper.Ship.CsisShip.ShipData.RuleCategoryEnum == RuleCategories.CSR_H && null != RuleClient)
            {
                var calc = new StiffenerActualPropertiesCSR(this);
                calc.CalculateStiffenerActualProperties(RuleClient, _ruleInprocService.ShipWrapper.Ship, stiffenerProps);
            }
        }

        public GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IStiffenerActualPropertiesEntry NewStiffenerActualPropertiesEntry()
        {
            // Entries created here serve both stiffener methods.
            return new GALDALOR.Nauticus.RuleInprocService.Model.StiffenerActualPropertiesEntry();
        }
    }
}
