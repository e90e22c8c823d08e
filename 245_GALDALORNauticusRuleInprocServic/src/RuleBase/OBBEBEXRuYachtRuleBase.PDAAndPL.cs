/*
 * Passes two rule calculations to a shared rule client through dynamic property access. Each
 * method writes its inputs and the message log onto a rule object taken from the client, then
 * reads the outputs back and casts them to typed out parameters.
 */
using System;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuYachtRuleBase
	{
		public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_5_PDA(Int32 iMode, Double iH, Double iTH, Double iz, Double iPD, out Double oPDA, out Double oPDAmin, out Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
		{
			oPDA = 0;
			oPDAmin = 0;
			oNumErr = 0;
			// With no client, every output stays zero and the method returns false, so callers
			// must check the result before using the outputs.
			if (Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
				return false;

			dynamic cppRules = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_5_PDA;
			cppRules.iMode = iMode;
			cppRules.iH = iH;
			cppRules.iTH = iTH;
			cppRules.iz = iz;
			cppRules.iPD = iPD;
			cppRules.uMessageLog = uMessageLog;
			// Outputs are read only after all inputs are assigned; a value that cannot convert
			// fails at runtime.
			oPDA = (Double)cppRules.oPDA;  // cast from dynamic type
			oPDAmin = (Double)cppRules.oPDAmin;  // cast from dynamic type
			oNumErr = (Int32)cppRules.oNumErr;  // cast from dynamic type

			return true;
		}

		public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_5_PL(Int32 iMode, Double iXbL, Double iPC, out Double oPL, out Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
		{
			oPL = 0;
			oNumErr = 0;
			if (Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
				return false;

			// Follows the same pattern as the method above, with fewer inputs and one computed
			// value.
			dynamic cppRules = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_5_PL;
			cppRules.iMode = iMode;
			cppRules.iXbL = iXbL;
			cppRules.iPC = iPC;
			cppRules.uMessageLog = uMessageLog;
			oPL = (Double)cppRules.oPL;  // cast from dynamic type
			oNumErr = (Int32)cppRules.oNumErr;  // cast from dynamic type

			return true;
		}

	}
}
