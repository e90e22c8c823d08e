using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase {
	public static partial class OBBEBEXRudderRuleBase {
		//-----------------------------------
		// The material factor k from the yield and tensile strengths, as the rudder plugin (249) asks the rule engine for it.
		public static bool OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k(int iMode, double iReH, double iRm, out double ok, out int oNumErr, MessageLog uMessageLog) {
			ok = 0.0; oNumErr = 0;

			// Returns false with zeroed outputs when no rule engine is loaded.
			if (OBBEBEXTaskModelRunner.RudderClient == null) { return false; }

			var rule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k;
			rule.iMode         = 1;
			rule.iReH          = iReH;
			rule.iRm           = iRm;
			rule.uMessageLog   = uMessageLog;

			ok       = rule.ok;
			oNumErr  = rule.oNumErr;

			return true;
		}
	}
}
