/*
 * Computes two rule values for a position x by filling a rule object from RuleClient.Rules with
 * the hull model, the rlsdef and assessment objects and x, then reading its result. Both methods
 * return 0.0 for a non-dynamic load case, and both log a failed rule call and return 0.0 instead
 * of throwing.
 */
using System;
using System.Runtime.CompilerServices;
using MELVENIX;
using GALDALOR.Nauticus.Hull;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.Common;

public partial class FEMCommands_LoadConditions : FEMCommands_Parent
{
  protected virtual RuleInprocClient RuleClient { get; }

  protected double GetLoadFactorCqw(double x)
  {
    // Static load cases get no CQW factor, so the rule is never evaluated for them.
    if(!GetCSISLoadConditionIsDynamic(GetLoadCase()))
        return 0.0;

    dynamic r = Getrlsdef();
    dynamic a = Getassessment();
    CSRHSagHogEnum sagHog = GetIsHoggingCondition()?CSRHSagHogEnum.Hogging:CSRHSagHogEnum.Sagging;

    // Getrlsdef, Getassessment and the load-case check above run outside this try, so their
    // exceptions reach the caller unlogged.
    try
    {
      dynamic rules = RuleClient.Rules;
      dynamic HullGirder = rules.CQW_OK;

      HullGirder.shipHM = ShipHM;
      // IACS rules take the position as dist_AP, others as x_dist.
      if (ShipHM.ApplicableRules.IsMelvenix_IACS)
      {
        HullGirder.dist_AP = x;
      }
      else
      {
        HullGirder.x_dist = x;
      }
      HullGirder.rlsdef = r;
      HullGirder.assessment = a;

      HullGirder.sagHog = sagHog;

      return HullGirder.CQW;
    }
    catch (Exception ex)
    {
      LogFileNewLine();
      LogFileHeader1("Error in rule-call: GetLoadFactorCqw");
      LogFileText("ERROR", "Error in rule CQW_OK: " + ex.Message, "", 2);
      return 0.0;
    }
      
  }

  protected virtual double GetHorizontalWaveBendingMoment(double x)
  {
    try
    {
      // Because this check is inside the try, a failing load-case lookup is logged and yields 0.0.
      if (!GetCSISLoadConditionIsDynamic(GetLoadCase()))
        return 0.0;

      dynamic HSRCommon = GetHSRCommon();
      dynamic r = Getrlsdef();
      dynamic designLoad = GetHSRDesignLoads();
      dynamic a = Getassessment();

      dynamic rules = RuleClient.Rules;
      dynamic MwhLC = rules.MwhLC_OK;

      MwhLC.shipHM = ShipHM;
      MwhLC.HSRCommon = HSRCommon;
      MwhLC.dist_AP = x;
      MwhLC.rlsdef = r;
      MwhLC.HSRDesignLoads = designLoad;
      MwhLC.assessment = a;

      return MwhLC.MwhLC;
    }
    catch (Exception ex)
    {
      LogFileNewLine();
      LogFileHeader1("Error in rule-call: GetHorisontalWaveBendingMoment");
      LogFileText("ERROR", "Error in rule MwhLC_OK: " + ex.Message, "", 2);
      return 0.0;
    }
  }
}
