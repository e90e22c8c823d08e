/*
 * Evaluates positive and negative vertical wave shear force at position x through dynamically
 * bound rule objects from RuleClient.Rules. Each method gathers the same inputs, assigns them with
 * x as dist_AP, reads the result, and on any exception logs it and returns 0.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {

        /// <summary>
        /// x is passed unchanged as dist_AP, with no range check.
        /// </summary>
        protected double GetVerticalWaveShearForcePositive( double x)
        {
            try
            {
                dynamic HSRCommon = GetHSRCommon();
                dynamic rlsdef = Getrlsdef(0);
                dynamic HSRDesignLoads = GetHSRDesignLoads(0, 0);
                dynamic assessment = Getassessment();
                var rules = RuleClient.Rules.Qwvpos_OK;
                // Members below bind by name at run time, so a wrong member name fails only when
                // executed and is caught below.
                dynamic RuleList = rules;
                RuleList.shipHM = ShipHM;
                RuleList.HSRCommon = HSRCommon;
                RuleList.dist_AP = x;
                RuleList.rlsdef = rlsdef;
                RuleList.HSRDesignLoads = HSRDesignLoads;
                RuleList.assessment = assessment;
                // Read only after every input is set.
                return RuleList.Qwvpos;
            }
            catch (Exception ex)
            {
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetVerticalWaveShearForcePositive", 1);
                LogFileText("ERROR", "Error in rule Qwvpos_OK: " + ex.Message, "", 2);
                // Zero also covers failures, so only the log tells a failure apart from a real
                // zero.
                return 0;
            }
        }
        /// <summary>
        /// Same steps as the positive method, using rule Qwvneg_OK and result Qwvneg.
        /// </summary>
        protected double GetVerticalWaveShearForceNegative(double x)
        {
            try
            {
                dynamic HSRCommon = GetHSRCommon();
                dynamic rlsdef = Getrlsdef(0);
                dynamic HSRDesignLoads = GetHSRDesignLoads(0, 0);
                dynamic assessment = Getassessment();
                var rules = RuleClient.Rules.Qwvneg_OK;
                dynamic RuleList = rules;
                RuleList.shipHM = ShipHM;
                RuleList.HSRCommon = HSRCommon;
                RuleList.dist_AP = x;
                RuleList.rlsdef = rlsdef;
                RuleList.HSRDesignLoads = HSRDesignLoads;
                RuleList.assessment = assessment;
                return RuleList.Qwvneg;
            }
            catch (Exception ex)
            {
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetVerticalWaveShearForceNegative", 1);
                LogFileText("ERROR", "Error in rule Qwvneg_OK: " + ex.Message, "", 2);
                return 0;
            }
        }
    }
}
