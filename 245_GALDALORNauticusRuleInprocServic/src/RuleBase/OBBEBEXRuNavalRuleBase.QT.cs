/*
 * Passes eight inputs to a rule object fetched at run time from a shared client, then copies back
 * two results and an error count; returns false with zeroed outputs when no client exists.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase {
	public static partial class OBBEBEXRuNavalRuleBase {
		public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_3_QT(int iMode, bool iIsDamaged, int iN, double iQSWposMN, double iQSWnegMN, double iQWVpos, double iQWVneg, out double oQTpos, out double oQTneg, out int oNumErr, MessageLog uMessageLog) {
			// Out parameters must be set on every path, including the early false return.
			oQTpos = 0;
			oQTneg = 0;
			oNumErr = 0;
			if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) return false;
			// Bound through dynamic, so a wrong member name fails only when run.
			dynamic ruleService = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_3_QT;
			ruleService.iMode = iMode;
			ruleService.iIsDamaged = iIsDamaged;
			ruleService.iN = iN;
			ruleService.iQSWpos = iQSWposMN;
			ruleService.iQSWneg = iQSWnegMN;
			ruleService.iQWVpos = iQWVpos;
			ruleService.iQWVneg = iQWVneg;
			ruleService.uMessageLog = uMessageLog;
			// Read only after every input is assigned.
			oQTpos = ruleService.oQTpos;
			oQTneg = ruleService.oQTneg;
			oNumErr = ruleService.oNumErr;
			return true;
		}
	}
}
