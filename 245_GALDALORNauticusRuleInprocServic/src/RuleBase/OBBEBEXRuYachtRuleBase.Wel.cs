/*
 * Passes seven numeric inputs and a message log to a rule object reached through a shared static
 * client, then reads five results back from it. When no client is set, it returns false with every
 * output left at zero.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuYachtRuleBase
	{
		public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Wel(int iMode, double iM, double iGamma, double iSigL, double iRm, double iRy, double iKsp, out double oWel, out double oSigmaLim, out double oFm, out double oFL, out int oNumErr, MessageLog uMessageLog)
		{
			// Out parameters must be assigned before the early return below.
			oWel = oSigmaLim = oFm = oFL = 0.0;
			oNumErr = 0;
			
			if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
				return false;
			
			// Member names on this dynamic object are resolved only at run time.
			dynamic rules = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Wel;
			rules.iMode = iMode;
			rules.iM = iM;
			rules.iGamma = iGamma;
			rules.iSigL = iSigL;
			rules.iRm = iRm;
			rules.iRy = iRy;
			rules.iKsp = iKsp;
			rules.uMessageLog = uMessageLog;
			
			// Results are read only after every input has been assigned.
			oWel = rules.oWel;
			oSigmaLim = rules.oSigmaLim;
			oFm = rules.oFm;
			oFL = rules.oFL;
			oNumErr = rules.oNumErr;
			return true;
		}
	}
}
