/*
 * Passes a fibre selection and fibre list to the shared rule client's workspace, then copies five
 * double outputs and an integer count back through out parameters.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuYachtRuleBase
	{
		public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_Fibres(int iMode, string iFibre, CompositeConstituentMaterials iFibreList, out double oRhof, out double oEfL, out double oEfT, out double oGf12, out double oNuef, out int oNumErr, MessageLog uMessageLog)
		{
			// Outputs are zeroed first so every out parameter is defined even when the method
			// returns false.
			oRhof = 0.0;
			oEfL = 0.0;
			oEfT = 0.0;
			oGf12 = 0.0;
			oNuef = 0.0;
			oNumErr = 0;
			// Without a rule client no values are read and the method returns false.
			if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
			{
				return false;
			}

			var ws = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_Fibres;
			// All four inputs are assigned before any output is read.
			ws.iMode = iMode;
			ws.iFibre = iFibre;
			ws.iFibreList = iFibreList;
			ws.uMessageLog = uMessageLog;
			oRhof = (double)(ws.oRhof);
			oEfL = (double)(ws.oEfL);
			oEfT = (double)(ws.oEfT);
			oGf12 = (double)(ws.oGf12);
			oNuef = (double)(ws.oNuef);
			oNumErr = (int)(ws.oNumErr);

			// True only means a client was present; oNumErr is not checked here.
			return true;
		} // End of OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_Fibres
	} // End of OBBEBEXRuYachtRuleBase
} // End of namespace
