/*
 * Computes the Qwvpos and Qwvneg values through the dynamic prescriptive rule client, and returns
 * zero for both when no client is set. One load scenario object is filled with the draft,
 * displacement and waterplane area, then shared by two rule objects. Each rule object gets the
 * same inputs before its result is read.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static void Qwv_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAw, bool iIsStrengthAssessment, out double oQWVpos,
            out double oQWVneg)
        {
            // Out parameters must be assigned on every path, so these zeros are the result when
            // the client is null.
            oQWVpos = 0;
            oQWVneg = 0;

            if (CSRHTaskModelRunner.PrescritiveRuleClient != null)
            {
                var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
                var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0d, 0d);

                // Members on this dynamic object are bound at runtime, so a misspelled member name
                // throws RuntimeBinderException only when this line runs.
                dynamic LoadPlugin = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

                LoadPlugin.Tlc = iTLC;
                // TlcMid takes the same draft as Tlc.
                LoadPlugin.TlcMid = iTLC;
                LoadPlugin.displacement = iDisplLC;
                LoadPlugin.waterPlaneArea = iAw;
                LoadPlugin.loadScenario = 2;
                LoadPlugin.dynLoadCaseNo = 0;

                dynamic QwvOK = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Qwvpos_OK;
                QwvOK.shipHM = iShipHM;
                QwvOK.HSRCommon = HSRCommon;
                QwvOK.dist_AP = idist_AP;
                QwvOK.rlsdef = LoadPlugin;
                QwvOK.HSRDesignLoads = HSRDesignLoads;

                QwvOK.assessment = iIsStrengthAssessment
                    ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                    : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

                // The result is read only after all six inputs above are assigned.
                oQWVpos = QwvOK.Qwvpos;

                // The negative rule reuses the same variable, HSR objects and load scenario
                // instance, with identical inputs.
                QwvOK = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Qwvneg_OK;
                QwvOK.shipHM = iShipHM;
                QwvOK.HSRCommon = HSRCommon;
                QwvOK.dist_AP = idist_AP;
                QwvOK.rlsdef = LoadPlugin;
                QwvOK.HSRDesignLoads = HSRDesignLoads;

                QwvOK.assessment = iIsStrengthAssessment
                    ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                    : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

                oQWVneg = QwvOK.Qwvneg;
            }
        }
    }
}
