using GALDALOR.Common;

using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// Forwards the pillar slenderness check to the loaded rule engine. Returns false without
        /// calling anything when no rule client is loaded; the outputs are then left at zero.
        /// </summary>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda(int iMode, int iType, double iRy,
            double iIs, double iE, double iKs, double ils, double iAeff, out double oLambda,
            out double oSigmaKi, out int oNumErr, MessageLog uMessageLog)
        {
            oLambda = 0.0;
            oSigmaKi = 0.0;
            oNumErr = 0;

            if (null == DNVGLRUNAVTaskModelRunner.RuNavalRuleClient)
            {
                return false;
            }

            dynamic _Iface_ = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda;
            _Iface_.iMode = iMode;
            _Iface_.iType = iType;
            _Iface_.iRy = iRy;
            _Iface_.iIs = iIs;
            _Iface_.iE = iE;
            // the engine spells this input in lower case
            _Iface_.iks = iKs;
            _Iface_.ils = ils;
            _Iface_.iAeff = iAeff;
            _Iface_.uMessageLog = uMessageLog;
            oLambda = _Iface_.oLambda;
            oSigmaKi = _Iface_.oSigmaKi;
            oNumErr = _Iface_.oNumErr;
            return true;
        }

        /// <summary>
        /// The pillar's reference slenderness and its factor for the pillar type, forwarded like the slenderness check.
        /// </summary>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda0(int iMode, int iType, out double oLambda0,
            out double oEtaP, out int oNumErr, MessageLog uMessageLog)
        {
            oLambda0 = 0.0;
            oEtaP = 0.0;
            oNumErr = 0;

            if (null == DNVGLRUNAVTaskModelRunner.RuNavalRuleClient)
            {
                return false;
            }

            dynamic _Iface_ = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Lambda0;
            _Iface_.iMode = iMode;
            _Iface_.iType = iType;
            _Iface_.uMessageLog = uMessageLog;
            oLambda0 = _Iface_.oLambda0;
            oEtaP = _Iface_.oEtaP;
            oNumErr = _Iface_.oNumErr;
            return true;
        }
    }
}
