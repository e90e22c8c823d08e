/*
 * Passes ship-rule inputs to a dynamic rule object on a shared client and copies its results to
 * out parameters, returning false with zeroed outputs when no client is set.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	using GALDALOR.Nauticus.RuleInprocService.Clients;
	using GALDALOR.Common;

	public static partial class OBBEBEXRuNavalRuleBase
	{
		public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_n1_n2_n3(int iMode, double iL, double iXdL, double iT, double iz, int iSurfType, string iRSA, double ibprime, double iBprime, out double on1, out double on2, out double on3, out double on4, out int oNumErr, MessageLog uMessageLog)
		{
			// Outputs are zeroed first so they are assigned on both return paths.
			on1 = 0;
			on2 = 0;
			on3 = 0;
			on4 = 0;
			oNumErr = 0;
			if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
			{
				return false;
			}
			// Member names are resolved only at runtime, so a misspelled name fails when run.
			dynamic rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_n1_n2_n3;
			rules.iMode = iMode;
			rules.iL = iL;
			rules.iXdL = iXdL;
			rules.iT = iT;
			rules.iz = iz;
			rules.iSurfType = iSurfType;
			rules.iRSA = iRSA;
			rules.ibprime = ibprime;
			rules.iBprime = iBprime;
			rules.uMessageLog = uMessageLog;
			// Outputs are read only after every input, including the log, has been set.
			on1 = rules.on1;
			on2 = rules.on2;
			on3 = rules.on3;
			on4 = rules.on4;
			oNumErr = rules.oNumErr;
			return true;
		}
	}
}
