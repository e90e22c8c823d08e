/*
 * Computes CYR for one loading condition through the shared prescriptive rule client. It fills a
 * load scenario with draught, displacement, waterplane area, roll gyration radius and GM, attaches
 * it to the CYR_OK rule with the ship model and common and design-load data, then returns the
 * rule's CYR output.
 */
using System.Data.SqlTypes;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXPrescriptiveRuleBase
  {
    #region Rule IACS CY R

  /// <summary>
    /// Value of CYR from the CYR_OK (IACS_CYR_OK) rule
    /// </summary>
    public static double IACS_CYR_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
    {
      // With no rule client this returns 0, which callers cannot tell apart from a computed zero.
      if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null) return 0;
      var HSRCommon    = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
      var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);
      var iPrescRules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
      #region initialize input params
      iPrescRules.Tlc = iTLC;
      // The same draught fills both the loading-condition and the midship draught fields.
      iPrescRules.TlcMid = iTLC;
      iPrescRules.r_rollGyr = iKr;
      iPrescRules.GM = iGM;
      iPrescRules.displacement = iDisplLC;
      iPrescRules.waterPlaneArea = iAwLC;
      iPrescRules.loadScenario = 2;
      // In an unchecked context, load case numbers outside the short range wrap silently.
      iPrescRules.dynLoadCaseNo = (short)idynLoadCaseNo;
      #endregion initialize input params

      var iPrescRules_in                = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CYR_OK;
      iPrescRules_in.shipHM         = iShipHM;
      iPrescRules_in.rlsdef         = iPrescRules;
      iPrescRules_in.HSRCommon      = HSRCommon;
      iPrescRules_in.HSRDesignLoads = HSRDesignLoads;
      // True selects strength assessment and false selects fatigue.
      iPrescRules_in.assessment     = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

      return (double)iPrescRules_in.CYR;
    }
    #endregion Rule IACS CY R
  }//end class
}//end namespace
