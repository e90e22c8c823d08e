/*
 * Computes one prescriptive rule value through the shared rule client held by
 * OBBEBEXTaskModelRunner, using late-bound dynamic calls. IACS_CZP_OK builds a load-scenario
 * object from the loading-condition inputs and attaches it, with the common and design-load
 * objects, to the client's CZP_OK rule before reading CZP. IACS_LCF_OK maps an integer type code
 * to one of thirteen such rule methods and passes each the subset of inputs it takes.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CZP_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client configured the method returns 0 and no rule is evaluated.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;
            dynamic ClassesHSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            // The two zero arguments are passed as given to the design-load helper.
            dynamic HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);
            dynamic classes = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            // The same draught is set as both Tlc and TlcMid.
            classes.Tlc = iTLC;
            classes.TlcMid = iTLC;
            classes.displacement = iDisplLC;
            classes.waterPlaneArea = iAwLC;
            // The scenario number is fixed at 2 for every call, whatever the caller passes.
            classes.loadScenario = 2;
            // The rule object stores the load case number as a short, so the int is narrowed here.
            classes.dynLoadCaseNo = (short)idynLoadCaseNo;



            // Because the rule is reached through dynamic, a misspelled member name fails only
            // when this line runs.
            dynamic CSRSectionRuleChecks = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CZP_OK;

            // All inputs are set before CZP is read below, since that read is where the result is
            // produced.
            CSRSectionRuleChecks.shipHM = iShipHM;

            CSRSectionRuleChecks.rlsdef = classes;
            CSRSectionRuleChecks.HSRCommon = ClassesHSRCommon;
            CSRSectionRuleChecks.HSRDesignLoads = HSRDesignLoads;



            dynamic assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                    : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            CSRSectionRuleChecks.assessment = assessment;
            
            
            // The dynamic CZP value is cast to double as the return value.
            return (double)CSRSectionRuleChecks.CZP;
        }

        /// <summary>
        /// Codes 0 to 12 each select one rule; the inputs a rule does not take are dropped.
        /// </summary>
        public static double IACS_LCF_OK(int iType, Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo, CSRHSagHogEnum sagHog)
        {
            // Only codes 0 and 3 pass sagHog on to their rule.
            if (iType == 0)
            {
                return IACS_CWV_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo, sagHog);
            }
            if (iType == 1)
                return IACS_CWH_OK(iShipHM, idist_AP, iTLC, iDisplLC, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 2)
                return IACS_CWT_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 3)
            {
                return IACS_CQW_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo, sagHog);
            }
            if (iType == 4)
            {
                return IACS_CXS_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
            }
            if (iType == 5)
            {
                return IACS_CXP_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
            }
            // Codes 6 to 11 are the only ones that also pass iKr and iGM.
            if (iType == 6)
                return IACS_CXG_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 7)
                return IACS_CYS_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 8)
                return IACS_CYR_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 9)
                return IACS_CYG_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 10)
                return IACS_CZH_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
            if (iType == 11)
                return IACS_CZR_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
            // Code 12 routes to IACS_CZP_OK defined above.
            if (iType == 12)
                return IACS_CZP_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
            // Any other code, negative ones included, returns 1e66 instead of throwing.
            return 1e66;
        }

    }
}
