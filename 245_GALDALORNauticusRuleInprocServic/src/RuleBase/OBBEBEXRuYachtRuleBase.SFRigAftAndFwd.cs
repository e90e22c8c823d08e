/*
 * Passes rig inputs to a rule object held by a shared static client and reads back the oSFRigAft
 * or oSFRigFwd value and an error count. Each method sets every input property on the dynamic rule
 * object before reading its outputs. Each returns false, with zeroed outputs, when no client is
 * present.
 */
using System;
using OBBEBEX.ShipRules.PanelCalcComponent ;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent ;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_SFRigAft(Int32 iMode, Double iL, Double iX, Double iAPMast, Double iFzBackstay, out Double oSFRigAft, out Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
          // Outputs are zeroed first so the early false return still leaves them assigned, as out
          // parameters require.
          oSFRigAft = default(Double);
          oNumErr = default(Int32);

          // False means no rule was run; true says nothing about oNumErr, which callers must
          // check.
          if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;

          dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_SFRigAft;

          rules.iMode = iMode;

          rules.iL = iL;

          // The parameter iX is stored under the property name iXPos.
          rules.iXPos = iX;

          rules.iApmast = iAPMast;

          rules.iFzBackstay = (Double)iFzBackstay;

          rules.uMessageLog = uMessageLog;

          // Outputs are read only after all inputs are set.
          oSFRigAft = rules.oSFRigAft;

          oNumErr = rules.oNumErr;

          return true;
        }

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_SFRigFwd(Int32 iMode, Double iL, Double iX, Double iAPMast, Double iFPtoForestay, Double iFzForestay, out Double oSFRigFwd, out Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
          oSFRigFwd = default(Double);
          oNumErr = default(Int32);

          if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;

          dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_SFRigFwd;

          rules.iMode = iMode;

          rules.iL = iL;

          rules.iXPos = iX;

          rules.iApmast = iAPMast;

          // This differs from the aft method only in taking forestay inputs in place of the
          // backstay input.
          rules.iFzForestay = (Double)iFzForestay;

          rules.iFPtoForestay = (Double)iFPtoForestay;

          rules.uMessageLog = uMessageLog;

          oSFRigFwd = rules.oSFRigFwd;

          oNumErr = rules.oNumErr;

          return true;
        }
    }
}
