/*
 * Passes two prescriptive rule calculations to the shared PrescritiveRuleClient, which hands back
 * each rule as a dynamic object found on its Rules under the method's own name. Each method first
 * sets its outputs to 1e99 and zero errors, and returns false with those values when no client is
 * set. Otherwise it writes its inputs and the message log onto the rule object, reads the outputs
 * back from it, and returns true.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System.Diagnostics.Contracts;
using System.Dynamic;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXPrescriptiveRuleBase
	{
		public static bool OBBEBEX_Pt5_Ch2_Sec4_2_4_2_perm (int iMode, int iType, bool iRSD, double iXdL, 
            double iReH, double ik, double iSigX, double iTau, out double oSigTauEq, out double oSigTauPerm, 
            out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
		{
			// Output parameters.
			oSigTauEq = 1e99;
			// A caller gets these values back whenever the method returns false.
			oSigTauPerm = 1e99;
			oNumErr = 0;

			// if running outside of SOLDEMEX.
			if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
			{
				return false;
			}

			// Member names on this dynamic object are bound at run time, not checked when
			// compiling.
			dynamic preInput = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.OBBEBEX_Pt5_Ch2_Sec4_2_4_2_perm;

			preInput.iMode = iMode;
			preInput.iType = iType;
			preInput.iRSD = iRSD;
			preInput.iXbL = iXdL;
			preInput.iReH = iReH;
			preInput.ik = ik;
			preInput.iSigX = iSigX;
			preInput.iTau = iTau;
			preInput.uMessageLog = uMessageLog;

			// The outputs are read from the same object only after every input has been assigned.
			oSigTauEq = preInput.oSigTauEq;
			oSigTauPerm = preInput.oSigTauPerm;
			oNumErr = preInput.oNumErr;
			return true;
		}

		public static bool OBBEBEX_Pt5_Ch2_Sec4_2_4_1(int iMode, double iL, double iMSW, double iMWV,
            out double oIy, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
		{
			// Output parameters.
			oIy = 1e99;
			oNumErr = 0;

			// if running outside of SOLDEMEX.
			if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
			{
				return false;
			}

			// Same run-time binding as above, on the rule with this method's name.
			dynamic preInput = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.OBBEBEX_Pt5_Ch2_Sec4_2_4_1;

			preInput.iMode = iMode;
			preInput.iL = iL;
			preInput.iMSW = iMSW;
			preInput.iMWV = iMWV;
			preInput.uMessageLog = uMessageLog;

			oIy = preInput.oIy;
			oNumErr = preInput.oNumErr;
			return true;
		}
	}
}
