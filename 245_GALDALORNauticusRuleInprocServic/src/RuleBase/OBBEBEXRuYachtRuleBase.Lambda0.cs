/*
 * Passes iMode, iType and the message log to a rule object on the shared yacht rule client through
 * a dynamic object, then copies oLambda0, oEtaP and oNumErr back to the caller.
 */
using System.Diagnostics.CodeAnalysis;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;

using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Lambda0(int iMode, int iType, out double oLambda0, out double oEtaP, out int oNumErr, MessageLog uMessageLog)
        {
            // All outputs are set to zero first, so the early false return still hands back
            // defined values.
            oLambda0 = 0;
            oEtaP = 0.0;
            oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            // Members are bound by name at run time, so a mismatched name fails only when this
            // runs.
            dynamic dynamicclass = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Lambda0;
            dynamicclass.iMode = iMode;
            dynamicclass.iType = iType;
            dynamicclass.uMessageLog = uMessageLog;

            oLambda0 = dynamicclass.oLambda0;
            oEtaP = dynamicclass.oEtaP;
            oNumErr = dynamicclass.oNumErr;

            // True means only that a client existed; callers must check oNumErr for errors.
            return true;
        }
    }

}
