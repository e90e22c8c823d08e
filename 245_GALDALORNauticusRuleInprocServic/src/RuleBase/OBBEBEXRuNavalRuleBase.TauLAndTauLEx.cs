/*
 * Two static wrappers pass stress inputs to a rule object from a shared rule client and read its
 * results back. When no client is set, each returns false with all outputs zeroed. Otherwise it
 * copies inputs onto the rule object by property name and casts the outputs back. The first takes
 * the two stress parts as inputs, while the second returns them, computed from iFshear, iQ_sw and
 * iQ_wv.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauL(int iMode, int iN, double iTauSW, double iTauWV, bool iIsFlooded, bool iUseGamma, out double oTauL, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be set on every return path, so they are zeroed before the early
            // return.
            oTauL = 0.0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            // The binding is dynamic, so a misspelled property name fails only at run time.
            dynamic obj = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauL;
            obj.iMode = iMode;
            obj.iN = iN;
            obj.iTauSW = iTauSW;
            obj.iTauWV = iTauWV;
            // The rule's property is named iFlooded, not iIsFlooded.
            obj.iFlooded = iIsFlooded;
            obj.iUseGamma = iUseGamma;
            obj.uMessageLog = uMessageLog;
            // Outputs are read only after every input is set, and a value that can't be converted
            // fails at run time.
            oTauL = (double)obj.oTauL;
            oNumErr = (int)obj.oNumErr;
            // True only means a client was present, and oNumErr is passed back without being
            // checked here.
            return true;
        }

        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauLEx(int iMode, int iN, double iFshear, double iQ_sw, double iQ_wv, out double oTauSW, out double oTauWV, out double oTauL, out int oNumErr, MessageLog uMessageLog)
        {
            oTauSW = 0.0;
            oTauWV = 0.0;
            oTauL = 0.0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            dynamic obj = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauLEx;
            obj.iMode = iMode;
            obj.iN = iN;
            obj.iFshear = iFshear;
            obj.iQ_sw = iQ_sw;
            obj.iQ_wv = iQ_wv;
            obj.uMessageLog = uMessageLog;
            oTauSW = (double)obj.oTauSW;
            oTauWV = (double)obj.oTauWV;
            oTauL = (double)obj.oTauL;
            oNumErr = (int)obj.oNumErr;
            return true;
        }
    }
}
