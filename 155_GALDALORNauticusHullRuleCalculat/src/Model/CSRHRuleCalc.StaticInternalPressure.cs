/*
 * Computes the static internal pressure at one point of a compartment for one loading condition,
 * load case and scenario. It fills a dynamically typed rule object from the rule client with the
 * ship, compartment, cross-section, position and design-load inputs, then reads its pI result into
 * the out parameter.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
  public partial class CSRHRuleCalc : CommonRuleCalc
  {
    private void StaticInternalPressureForLoadCase(Ship theShip,
				   CSRHLoadingCondition loadingCondition,
				   CSRHLoadCaseEnum loadCase,
				   CSRHLoadScenarioEnum loadScenario,
				   CSRHCompartmentData csrhCompartment,
				   CSRHCompartmentLoadFatigue compLoad,
				   string frameNo,
				   double y,
				   double z,
				   double zInnerBottom_CL,
				   MEnumLevel1 position,
				   MEnumLevel2 girder,
				   double slope,
				   bool isWatertight,
				   double yDeckCorner,
				   double zDeckCorner,
				   double draught,
				   out double pressure)
    {
      // The rule object is dynamic, so its property names are bound only at runtime and a misspelt
      // name fails only when called.
      dynamic csrh = _ruleClient.Rules.pInternalPressureStatic_OK;

      csrh.assessment = _ruleClient.Enums.AssessmentType.Strength;

      csrh.shipHM = theShip;
      csrh.compartment = csrhCompartment;
      csrh.compLoad = compLoad;
      csrh.prCSDimensions = GetCrossSectionDimensions(theShip, zInnerBottom_CL);
      // The frame position is divided by 1000, so a frame at 12500 gives x = 12.5.
      csrh.x = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000d;
      csrh.yl = y;
      csrh.zl = z;
      csrh.isWaterTight = isWatertight;
      csrh.level1Pos = position;
      csrh.slope = slope;
      csrh.level2Pos = girder;
      csrh.HSRCommon = GetHSRCommon();
      csrh.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
      csrh.HSRDesignLoads = getHSRDesignLoads(false, yDeckCorner, zDeckCorner);

      // The dynamic result is cast to double, which throws at runtime if pI cannot convert.
      pressure = (double)(csrh.pI);
    }

  }
}
