/*
 * Evaluates a rule through the external prescriptive rule client and returns its numeric result,
 * or 0 when no client is available. The method reads shared hull data and design loads from the
 * client, then fills a load scenario from the caller's draught, displacement and waterplane area.
 * It assigns these inputs to the client's rule object and reads the result back.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
using System.Dynamic;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.Hull.Model;
    /// <summary>
    /// Provides access rule services.
    /// </summary>
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Evaluates the MwtLC_OK rule for the given loading condition.
        /// </summary>
        public static double MwtLC_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client set, 0 is returned without evaluating anything.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }
            
            object HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            object r_load = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);
            
            dynamic rlsdef = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            rlsdef.Tlc = iTLC;
            rlsdef.TlcMid = iTLC;
            rlsdef.displacement = iDisplLC;
            rlsdef.loadScenario = 2;
            // The unchecked int-to-short cast wraps large case numbers, e.g. 40000 becomes -25536.
            rlsdef.dynLoadCaseNo = (short) idynLoadCaseNo;
            rlsdef.waterPlaneArea = iAwLC;
            // Members are bound at run time, so a misspelt input name throws rather than failing
            // compilation.
            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.MwtLC_OK;
            rules.shipHM = iShipHM;
            rules.HSRCommon = HSRCommon;
            rules.dist_AP = idist_AP;
            rules.rlsdef = rlsdef;
            rules.HSRDesignLoads = r_load;
            rules.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // The dynamic result is converted to double at run time.
            double econdition = rules.MwtLC;
            
            return econdition;
        }
    }
   
}
