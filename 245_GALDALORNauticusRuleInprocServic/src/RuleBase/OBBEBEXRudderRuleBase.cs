/*
 * Forwards rudder rule calculations to a rule client held by OBBEBEXTaskModelRunner. Each method
 * copies its inputs onto that client's rule object, then reads the results back into out
 * parameters. Both methods share the same static client and return false, with outputs at zero,
 * when it is absent.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase {
	//====================================================================================================
	public static partial class OBBEBEXRudderRuleBase {
		//-----------------------------------
		public static bool OBBEBEX_Pt6_Ch6_Sec2_14_2_1(int iMode, GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.IceType iIceClass, bool iIsAhead, double iV,
			out double oK2, out double oK3, out double oVMaxIce, out int oNumErr, MessageLog uMessageLog) {
			// Outputs are zeroed first so they hold defined values even on the early false return.
			oK2 = 0.0; oK3 = 0.0; oVMaxIce = 0.0; oNumErr = 0;

			if (OBBEBEXTaskModelRunner.RudderClient == null) { return false; }

			var rule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt6_Ch6_Sec2_14_2_1;
			// All inputs and the message log are set before any output is read, because the
			// outputs come from the same rule object.
			rule.iMode         = iMode;
			rule.iIceClass     = iIceClass;
			rule.iIsAhead      = iIsAhead;
			rule.iV            = iV;
			rule.uMessageLog   = uMessageLog;

			oK2       = rule.oK2;
			oK3       = rule.oK3;
			oVMaxIce  = rule.oVMaxIce;
			oNumErr   = rule.oNumErr;

			return true;
		}

		//-----------------------------------
		public static bool OBBEBEX_Pt3_Ch14_Sec1_1_6_2_k(int iMode, double iReH, out double ok, out int oNumErr, MessageLog uMessageLog) {
			ok = 0.0; oNumErr = 0;

			if (OBBEBEXTaskModelRunner.RudderClient == null) { return false; }

			var rule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_1_6_2_k;
			rule.iMode         = iMode;
			rule.iReH          = iReH;
			rule.uMessageLog   = uMessageLog;

			// Read only after iMode, iReH and the log are set on the rule.
			ok       = rule.ok;
			oNumErr  = rule.oNumErr;

			return true;
		}
	}

	//====================================================================================================
}
