/*
 * Computes load combination factors for one dynamic load case by driving an external prescriptive
 * rule client through late-bound dynamic calls. IACS_LCF_OK maps an integer type code to one of
 * thirteen factor calculations. IACS_CZP_OK builds a load scenario from draught, displacement and
 * waterplane area, attaches it with common and design-load data to the CZP rule, and reads the
 * result. It depends on the static CSRHTaskModelRunner.PrescritiveRuleClient being set beforehand.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  using Clients;
  using GALDALOR.Nauticus.Hull.Model;
  using RuleLibrary;
  using RuleLibrary.Helpers;


  /// <summary> Using IACS rules, hard wireed CSRH rule calculations </summary>
  public static partial class CSRHPrescriptiveRuleBase
  {
    public static double IACS_CZP_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
    {
      double value;
      // With no rule client set, the factor comes back as 0.0 instead of raising an error, so
      // callers cannot tell a missing client from a real zero factor.
      if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
      {
        value = 0.0;
      }
      else
      {
        var hSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
        // Design loads come from the same client as the common data, requested with both numeric
        // arguments at 0.0.
        var hSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);
        // Members of this object are resolved at runtime, so a misspelt property fails only when
        // the line runs; Tlc and TlcMid both receive the same draught.
        dynamic classes = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
        classes.Tlc = iTLC;
        classes.TlcMid = iTLC;
        classes.displacement = iDisplLC;
        classes.waterPlaneArea = iAwLC;
        classes.loadScenario = 2;
        // The int case number is narrowed to short; outside the short range it wraps silently in
        // the default unchecked context.
        classes.dynLoadCaseNo = (short)idynLoadCaseNo;
        dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CZP_OK;
        rules.shipHM = iShipHM;
        rules.rlsdef = classes;
        rules.HSRCommon = hSRCommon;
        rules.HSRDesignLoads = hSRDesignLoads;
        // A false flag selects Fatigue and a true flag selects Strength.
        rules.assessment = (!iIsStrengthAssessment
          ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue
          : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength);
        // The result is read only after every input is assigned, and a null or non-numeric CZP
        // throws on the double cast.
        value = (double)rules.CZP;
      }
      return value;
    }

    /// <summary>
    /// Selects the calculation by iType, for example 12 calls IACS_CZP_OK; sagHog reaches only
    /// types 0 and 3, and iKr and iGM only types 6 to 11.
    /// </summary>
    public static double IACS_LCF_OK(int iType, Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo, CSRHSagHogEnum sagHog)
    {
      double value;
      if (iType == 0)
        value = IACS_CWV_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo, sagHog);
      else if (iType == 1)
        value = IACS_CWH_OK(iShipHM, idist_AP, iTLC, iDisplLC, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 2)
        value = IACS_CWT_OK(iShipHM, idist_AP, iTLC, iDisplLC, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 3)
        value = IACS_CQW_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo, sagHog);
      else if (iType == 4)
        value = IACS_CXS_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 5)
        value = IACS_CXP_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 6)
        value = IACS_CXG_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 7)
        value = IACS_CYS_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 8)
        value = IACS_CYR_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 9)
        value = IACS_CYG_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 10)
        value = IACS_CZH_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 11)
        value = IACS_CZR_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iKr, iGM, iIsStrengthAssessment, idynLoadCaseNo);
      else if (iType == 12)
        value = IACS_CZP_OK(iShipHM, idist_AP, iTLC, iDisplLC, iAwLC, iIsStrengthAssessment, idynLoadCaseNo);
      else
        value = 1E+66;
      // Any iType outside 0 to 12 yields 1E+66 rather than an exception.
      return value;
    }
  }
}
