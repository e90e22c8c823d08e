/*
 * Forwards a fibre-property lookup to a dynamically bound rule object on a shared rule client. It
 * sets the mode, fibre index and message log on that object, then reads back density, moduli,
 * shear modulus, Poisson ratio and error count.
 */
using System;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_RuleFibres(Int32 iMode, Int32 iFibre, out Double oRhof, out Double oEfL,
            out Double oEfT, out Double oGf12, out Double oNuef, out Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so they are all assigned even on the early false return.
            oRhof = 0;
            oEfL = 0;
            oEfT = 0;
            oGf12 = 0;
            oNuef = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) { return false; }
            // Member names on this dynamic object are resolved only at runtime.
            dynamic uRules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_RuleFibres;
            uRules.iMode = iMode;
            uRules.iFibre = iFibre;
            uRules.uMessageLog = uMessageLog;

            oRhof = uRules.oRhof;
            oEfL = uRules.oEfL;
            oEfT = uRules.oEfT;
            oGf12 = uRules.oGf12;
            oNuef = uRules.oNuef;
            oNumErr = uRules.oNumErr;

            // True only means a client existed; rule errors come back through oNumErr.
            return true;
        }
    }
}
