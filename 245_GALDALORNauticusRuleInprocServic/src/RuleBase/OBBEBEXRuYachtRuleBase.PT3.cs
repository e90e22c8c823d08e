/*
 * Forwards a yacht-rule calculation to a shared rule client: inputs are copied onto a dynamic rule
 * object, then its results are read back into out parameters. The return value shows only whether
 * the client existed.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	/// <summary>
	/// Provides externally available methods for use of rule calculations based on OBBEBEX-RU-Yacht rules
	/// </summary>
	public static partial class OBBEBEXRuYachtRuleBase
	{

		#region Public Methods

		public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_3_PT3 (int iMode, double iL, double iXdL, double iCB, double iV0, double iB, double iH, string iRSA, double iz, int iFQType, int iN, double iH3, double iRhoTank, double iDeltaP, out double oPT3, out double oPT3stat, out double oPT3dyn, out double oAz, out double oH3, out int oNumErr, MessageLog uMessageLog)
		{
			// Outputs are zeroed first, so a false return still leaves every out value defined as
			// zero.
			oPT3 = 0;
			oPT3stat = 0;
			oPT3dyn = 0;
			oAz = 0;
			oH3 = 0;
			oNumErr = 0;



			//Call rule calculation
			if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
				return false;
			dynamic iPT3 = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_3_PT3;
			iPT3.iMode = iMode;
			iPT3.iL = iL;
			iPT3.iXdL = iXdL;
			iPT3.iCB = iCB;
			iPT3.iV0 = iV0;
			iPT3.iB = iB;
			iPT3.iH = iH;
			iPT3.iRSA = iRSA;
			iPT3.iz = iz;
			iPT3.iFQType = iFQType;
			iPT3.iN = iN;
			// The iH3 input is stored under the rule's iH3slash member, while the result comes
			// back from oH3.
			iPT3.iH3slash = iH3;
			iPT3.iRhoTank = iRhoTank;
			iPT3.iDeltaP = iDeltaP;
			iPT3.uMessageLog = uMessageLog;

			//Transfer calculation results
			oPT3 = (double)iPT3.oPT3;
			oPT3stat = (double)iPT3.oPT3stat;
			oPT3dyn = (double)iPT3.oPT3dyn;
			oAz = (double)iPT3.oAz;
			oH3 = (double)iPT3.oH3;
			oNumErr = (int)iPT3.oNumErr;


			// True is returned even when oNumErr is nonzero, so callers must check that count
			// themselves.
			return true;
		}







		#endregion
	}
}
