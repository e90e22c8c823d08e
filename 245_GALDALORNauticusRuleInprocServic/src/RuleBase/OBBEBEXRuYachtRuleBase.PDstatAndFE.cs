/*
 * Two static wrappers pass their arguments to rule objects held by the shared RuYacht rule client
 * and copy the results back into out parameters. Each method checks that the client exists, looks
 * up a rule object by its fixed name through a dynamic member, assigns every input and the message
 * log, and only then reads the outputs. No state is kept between calls apart from the shared
 * client.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        #region Rule Methods

        #region PDstat

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_2_PDstat(int iMode,
                                                                   int iDeckType,
                                                                   out double oPDstat,
                                                                   out int oNumErr,
                                                                   MessageLog uMessageLog)
        {
            // Outputs are zeroed first so that callers get 0 values whenever the method returns
            // false.
            oPDstat = 0;
            oNumErr = 0;

            // False here means the rule was never reached; a true result says nothing about the
            // rule's own errors, which come back in oNumErr.
            if (null == DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient) return false;

            // The rule is reached through a dynamic member, so the compiler does not check this
            // name or the member names below; they are bound at run time.
            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_2_PDstat;

            rules.iMode = iMode;
            // The caller's deck type goes into the rule's iPDStatType member, so the parameter and
            // member names differ.
            rules.iPDStatType = iDeckType;
            rules.uMessageLog = uMessageLog;

            oPDstat = rules.oPDstat;
            oNumErr = rules.oNumErr;

            return true;
        }
        #endregion PDstat

        #region FE

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FE(int iMode,
                                                               double iL,
                                                               double iXdL,
                                                               double iCB,
                                                               double iV0,
                                                               string iRSA,
                                                               double iz,
                                                               int iFQType,
                                                               int iN,
                                                               double iFEstat,
                                                               out double oFE,
                                                               out double oFEdyn,
                                                               out int oNumErr,
                                                               MessageLog uMessageLog)
        {
            oFE = 0;
            oFEdyn = 0;
            oNumErr = 0;

            // Same guard as in PDstat: oFE, oFEdyn and oNumErr all stay 0 and false is returned
            // when no client is set.
            if (null == DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient) return false;

            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FE;

            rules.iMode = iMode;

            rules.iL = iL;
            rules.iXdL = iXdL;
            rules.iCB = iCB;
            rules.iV0 = iV0;
            // iRSA is the only text input and is handed on unchanged.
            rules.iRSA = iRSA;
            rules.iz = iz;
            rules.iFQType = iFQType;
            rules.iFEstat = iFEstat;
            rules.iN = iN;

            rules.uMessageLog = uMessageLog;

            // The results are read only after all nine inputs and the log have been assigned.
            oFE = rules.oFE;
            oFEdyn = rules.oFEdyn;
            oNumErr = rules.oNumErr;

            return true;
        }   //OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FE

        #endregion FE
        #endregion Rule Methods
    }
}
