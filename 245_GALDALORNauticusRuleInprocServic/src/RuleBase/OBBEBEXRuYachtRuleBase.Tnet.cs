/*
 * Forwards one rule calculation to a shared rule client through a dynamic rule object. Inputs are
 * copied onto that object, outputs are read back into the out parameters, and the Boolean result
 * reports whether a client was available.
 */
using System;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{

    public static partial class OBBEBEXRuYachtRuleBase
    {
        /// <summary>
        ///     Wrapper for rule procedure OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_4_tnet.
        /// </summary>
        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_4_tnet( int iMode,  Double ia,  Double ib,  Double i_f,  Double iFE,  Double iRm,  Double iRy,  Double iGamma ,  out Double ot,  out Double ofm,  out Double ocf,  out Double oF,  out Int32 oNumErr,  GALDALOR.Common.MessageLog uMessageLog)
        {
            // Out parameters must be assigned on every path, so each output starts at zero and
            // stays zero when no client exists.
            ot = 0;
            ofm = 0;
            ocf = 0;
            oF = 0;
            oNumErr = 0;
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient != null)
            {
                // Because the object is dynamic, its members are resolved at run time, so a wrong
                // member name fails only when this line runs.
                dynamic man = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_4_tnet;
                                man.iMode = iMode;
                                man.ia = ia;
                                man.ib = ib;
                                man.i_f = i_f;
                                man.iFE = iFE;
                                man.iRm = iRm;
                                man.iRy = iRy;
                                man.iGamma = iGamma ;
                                man.uMessageLog = uMessageLog;
                // The rule's otnet output is returned through ot. Every input is set before any
                // output is read.
                ot = man.otnet;
                ofm = man.ofm;
                ocf = man.ocf;
                oF = man.oF;
                oNumErr = man.oNumErr;
                return true;
            }
            // False means nothing was computed and every output is still zero.
            return false;
        }

    }
}
