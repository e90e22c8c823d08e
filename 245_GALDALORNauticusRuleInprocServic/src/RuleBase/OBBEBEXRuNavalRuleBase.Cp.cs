/*
 * Passes three inputs and a message log to a rule object held by a shared client, then reads two
 * outputs back; returns false when no client is set.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuNavalRuleBase
	{
		public static Boolean OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_Cp(Int32 iMode, Int32 iCPType, Double iL, out Double ocP, out Int32 oNumErr, MessageLog uMessageLog)
		{
			// Outputs are zeroed first so they stay defined when the method returns false.
			ocP = 0;
			oNumErr = 0;

			if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
				return false;
			dynamic ruleInstance = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_Cp;

			ruleInstance.iMode = iMode;
			ruleInstance.iCPType = iCPType;
			ruleInstance.iL = iL;
			ruleInstance.uMessageLog = uMessageLog;

			ocP = ruleInstance.ocP;
			oNumErr = ruleInstance.oNumErr;

			return true;
		}
	}
}
