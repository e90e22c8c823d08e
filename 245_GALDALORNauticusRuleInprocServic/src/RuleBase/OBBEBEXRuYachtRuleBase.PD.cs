/*
 * Forwards one rule calculation to a shared client: arguments are copied onto its rule object,
 * then that object's outputs are copied back.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	using GALDALOR.Common;
	using GALDALOR.Nauticus.RuleInprocService.Clients;
	
	#region Public Methods
public static partial class OBBEBEXRuYachtRuleBase {
		public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_2_PD(int iMode, double iL, double iXdL, double iCB, 
			double iV0, string iRSA, double iz, int iFQType, int iN, double iPDstat, out double oPD, 
			out double oPDdyn, out double oAz, out int oNumErr, MessageLog uMessageLog) {
			// Zeroed first so callers get defined outputs even when false is returned.
			oPD = 0;
	        oPDdyn = 0;
	        oAz = 0;
	        oNumErr = 0;
			// With no client, false is returned and all outputs stay zero.
			if(DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;
			var rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_2_PD;
			rule.iMode = iMode;
			rule.iL = iL;
			rule.iXdL = iXdL;
			rule.iCB = iCB;
			rule.iV0 = iV0;
			rule.iRSA = iRSA;
			rule.iz = iz;
			rule.iFQType = iFQType;
			rule.iN = iN;
			rule.iPDstat = iPDstat;
			rule.uMessageLog = uMessageLog; 
			// Read only after every input, including the log, is assigned.
			oPD = rule.oPD;
			oPDdyn = rule.oPDdyn;
			oAz = rule.oAz;
			oNumErr = rule.oNumErr;
			return true;
		}
	}
	#endregion Public Methods
	
}
