/*
 * Passes its inputs to a rule object held by a shared static client and copies that object's
 * results into the out parameters, returning false when no client is set.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuYachtRuleBase
	{
		public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_2_PT2(int iMode, double iz, double iH2, double iRhoTank, double iDeltaP, out double oPT2, out double oPT2stat, out double oPT2dyn, out double oH2, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
		{
			// The outputs are zeroed first, so a false return leaves every result at 0.
			oPT2 = 0;
			oPT2stat = 0;
			oPT2dyn = 0;
			oH2 = 0;
			oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            var rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_2_PT2;
            rules.iMode = iMode;
            rules.iz = iz;
            rules.iH2slash = iH2;
            rules.iRhoTank = iRhoTank;
            rules.iDeltaP = iDeltaP;
            rules.uMessageLog = uMessageLog;
            // The results are read only after every input, including the message log, has been
            // assigned.
            oPT2 = rules.oPT2;
            oPT2stat = rules.oPT2stat;
            oPT2dyn = rules.oPT2dyn;
            oH2 = rules.oH2;
            oNumErr = rules.oNumErr;

            return true;
        }
	}
}
