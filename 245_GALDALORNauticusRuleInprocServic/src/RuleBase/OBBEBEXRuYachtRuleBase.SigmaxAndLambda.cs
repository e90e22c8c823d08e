/*
 * Forwards two yacht rule calculations to rule objects on a shared client held by the task model
 * runner, using dynamic member access. Each method zeroes its outputs and returns false if there
 * is no client. Otherwise it writes every input onto the rule object and only then reads the
 * outputs back.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Sigmax(int iMode, double iF, double iAeff, out double oSigmax, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            oSigmax = 0; 
            oNumErr = 0;
            // Without a client the caller gets false with all outputs left at zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;
            dynamic service = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Sigmax;
            service.iMode = iMode;
            service.iF = iF;
            service.iAeff = iAeff;
            service.uMessageLog = uMessageLog;
            // Outputs are converted from dynamic at run time, so a non-numeric value throws here.
            oSigmax = service.oSigmax;
            oNumErr = service.oNumErr;
            // True only means the rule object was reached; the rule's own outcome comes back
            // through oNumErr.
            return true;
        }
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Lambda(int iMode, int iType, double iRy, double iIs, double iE, double iKs, double ils, double iAeff, out double oLambda, out double oSigmaKi, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            oLambda = 0;
            oSigmaKi = 0;
            oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;
            dynamic service = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Lambda;
            service.iMode = iMode;
            service.iType = iType;
            service.iRy = iRy;
            service.iIs = iIs;
            service.iE = iE;
            service.iks = iKs;
            service.ils = ils;
            service.iAeff = iAeff;
            service.uMessageLog = uMessageLog;
            oLambda = service.oLambda;
            oSigmaKi = service.oSigKi;
            oNumErr = service.oNumErr;
            return true;
        }
    }
}
