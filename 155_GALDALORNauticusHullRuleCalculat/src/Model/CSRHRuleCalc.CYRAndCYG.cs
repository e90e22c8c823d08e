/*
 * Two methods each take a dynamic rule object from the rule client, give it the ship, rlsdef,
 * common inputs, design loads and an assessment type, then read one result from it. Any exception
 * is logged under the method's name and returned as NaN rather than thrown, so callers must check
 * for NaN.
 */
using System.Runtime.ConstrainedExecution;
using System.Reflection;
using System;
using GALDALOR.Nauticus.Hull.Model;
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
      public partial class CSRHRuleCalc : CommonRuleCalc
      {

        /// <summary>
        /// The result comes from the rule object's CYR property, read only after every input has
        /// been assigned.
        /// </summary>
        internal void CYR_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, object rlsdef, bool isFatigue, out double CYR)
        {
          try
          {
            dynamic csrHS = _ruleClient.Rules.CYR_OK;
            csrHS.shipHM = theShip;
            csrHS.rlsdef = rlsdef;
            csrHS.HSRCommon = GetHSRCommon();
            // These are the same fixed design-load arguments that CYG_OK passes, so both results
            // use matching load settings.
            csrHS.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
            // A true flag selects the fatigue assessment, and false selects strength.
            if (isFatigue) csrHS.assessment = _ruleClient.Enums.AssessmentType.Fatigue; else csrHS.assessment = _ruleClient.Enums.AssessmentType.Strength;
            CYR = csrHS.CYR; 
          }
          catch (Exception ex)
          {
            Log.Error(MethodBase.GetCurrentMethod().Name, ex);
            // NaN marks a failed calculation.
            CYR = double.NaN;
          }  
        }

           /// <summary>
           /// This mirrors CYR_OK step for step, but reads the CYG property instead.
           /// </summary>
           internal void CYG_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, object rlsdef, bool isFatigue, out double CYG)
           {
            try
            {
              dynamic csrHS = _ruleClient.Rules.CYG_OK;
              csrHS.shipHM = theShip;
              csrHS.rlsdef = rlsdef;
              csrHS.HSRCommon = GetHSRCommon();
              csrHS.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
              if (isFatigue) csrHS.assessment = _ruleClient.Enums.AssessmentType.Fatigue; else csrHS.assessment = _ruleClient.Enums.AssessmentType.Strength;
              CYG = csrHS.CYG; 
            }
            catch (Exception ex)
            {
              Log.Error(MethodBase.GetCurrentMethod().Name, ex);
              CYG = double.NaN;
            }  
          }

      }
}
