/*
 * Two static wrappers forward their inputs to a rule object looked up by name on the shared rule
 * client and read its results back. Each zeroes its outputs first and returns false when no client
 * is set. Otherwise it assigns every input, then reads the outputs, and returns true.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using System;

    using GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// Pt3 Ch4 Sec1. 1.6
        /// </summary>
        public static Boolean MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_cv(Int32 iMode,
                                                            Double iL,
                                                            Double iV0,
                                                            out Double oCv,
                                                            out Int32 oNumErr,
                                                            GALDALOR.Common.MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so callers get zeros when no
            // client exists.
            oCv = 0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                // False means no rule ran, which is separate from oNumErr, a value the rule itself
                // reports.
                return false;
            }
            // The dynamic binding resolves the rule and property names only at run time, so a
            // misspelled name fails during execution, not at compile time.
            dynamic rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_cv;
            rules.iMode = iMode;
            rules.iL = iL;
            rules.iV0 = iV0;
            rules.uMessageLog = uMessageLog;

            // Results are read only after every input, including the log, has been assigned.
            oCv = rules.ocv;
            oNumErr = rules.oNumErr;
            return true;
        }
        /// <summary>
        /// Pt3 Ch4 Sec1. 1.6
        /// </summary>
        public static Boolean MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_c0(Int32 iMode,
                                                            Double iL,
                                                            string iRSA,
                                                            out Double oC0,
                                                            out Int32 oNumErr,
                                                            GALDALOR.Common.MessageLog uMessageLog)
        {
            oC0 = 0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            // The pattern matches the cv wrapper, except that a string iRSA is passed where that
            // one passes iV0.
            dynamic rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.MELVENIX_RUNAV_Pt3_Ch4_Sec1_1_6_c0;
            rules.iMode = iMode;
            rules.iL = iL;
            rules.iRSA = iRSA;
            rules.uMessageLog = uMessageLog;

            oC0 = rules.oC0;
            oNumErr = rules.oNumErr;
            return true;
        }
    }
}
