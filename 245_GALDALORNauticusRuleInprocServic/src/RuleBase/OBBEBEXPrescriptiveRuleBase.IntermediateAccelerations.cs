/*
 * Computes four intermediate acceleration components (pitch X, roll Y, roll Z, pitch Z) for a ship
 * by querying a prescriptive rule client through dynamic rule objects. One load scenario is built
 * from the loading-condition inputs. It is shared, with the common and design-load setups, across
 * four rules evaluated in turn, and each rule takes one coordinate and yields one output.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  using Clients;
  using GALDALOR.Nauticus.Hull.Model;
  using Microsoft.CSharp.RuntimeBinder;
  using RuleLibrary.Helpers;

  public static partial class OBBEBEXPrescriptiveRuleBase
  {
    public static bool GetIntermediateAccelerations(Ship iShipHM, double idist_AP, double iy, double iz, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, out double oaPitchX, out double oaRollY, out double oaRollZ, out double oaPitchZ)
    {
      // Every output gets 1e+99 first, so the early return when no client exists still leaves all
      // four assigned.
      oaPitchX = 1e+99;
      oaRollY = 1e+99;
      oaRollZ = 1e+99;
      oaPitchZ = 1e+99;
      var prescritiveRuleClient = OBBEBEXTaskModelRunner.PrescritiveRuleClient;
      if (prescritiveRuleClient == null)
        return false;
      object hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(prescritiveRuleClient);
      object rsetup = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(prescritiveRuleClient, 0.0, 0.0);
      dynamic loadScenario = prescritiveRuleClient.Classes.RLOAD_SCENARIO();
      loadScenario.Tlc = iTLC;
      // TlcMid receives the same draught as Tlc.
      loadScenario.TlcMid = iTLC;
      loadScenario.displacement = iDisplLC;
      loadScenario.waterPlaneArea = iAwLC;
      loadScenario.r_rollGyr = iKr;
      loadScenario.GM = iGM;
      loadScenario.loadScenario = 2;

      // The value is cast to double only after all inputs are set; a result that cannot convert
      // throws a RuntimeBinderException.
      dynamic rule = prescritiveRuleClient.Rules.aPitchX_OK;
      rule.shipHM = iShipHM;
      rule.HSRCommon = hsrCommon;
      rule.rlsdef = loadScenario;
      rule.HSRDesignLoads = rsetup;
      // False selects Fatigue and true selects Strength; each of the four rules repeats this
      // choice.
      if (!iIsStrengthAssessment)
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Fatigue;
      else
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Strength;
      rule.z = iz;
      oaPitchX = (double) rule.aPitchX;

      // The same shared inputs are assigned again on this new rule object.
      rule = prescritiveRuleClient.Rules.aRollY_OK;
      rule.shipHM = iShipHM;
      rule.HSRCommon = hsrCommon;
      rule.rlsdef = loadScenario;
      rule.HSRDesignLoads = rsetup;
      if (!iIsStrengthAssessment)
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Fatigue;
      else
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Strength;
      rule.z = iz;
      oaRollY = (double) rule.aRollY;

      rule = prescritiveRuleClient.Rules.aRollZ_OK;
      rule.shipHM = iShipHM;
      rule.HSRCommon = hsrCommon;
      rule.rlsdef = loadScenario;
      rule.HSRDesignLoads = rsetup;
      if (!iIsStrengthAssessment)
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Fatigue;
      else
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Strength;
      // Roll Z takes the transverse coordinate y, while pitch X and roll Y take z.
      rule.y = iy;
      oaRollZ = (double) rule.aRollZ;

      rule = prescritiveRuleClient.Rules.aPitchZ_OK;
      rule.shipHM = iShipHM;
      rule.HSRCommon = hsrCommon;
      rule.rlsdef = loadScenario;
      rule.HSRDesignLoads = rsetup;
      if (!iIsStrengthAssessment)
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Fatigue;
      else
        rule.assessment = prescritiveRuleClient.Enums.AssessmentType.Strength;
      // Pitch Z takes the distance from AP as x.
      rule.x = idist_AP;
      oaPitchZ = (double) rule.aPitchZ;
      // True is returned only after all four values have been read.
      return true;
    }
  }
}
