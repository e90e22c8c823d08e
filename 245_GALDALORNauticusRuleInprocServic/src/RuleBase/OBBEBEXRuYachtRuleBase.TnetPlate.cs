/*
 * Passes one rule calculation to a rule client held in a static property. Inputs are written to a
 * dynamic rule object and outputs are read back from it. The method returns false with zeroed
 * outputs when no client is set.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System.Dynamic;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRuYachtRuleBase
	{
		public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_3_tnetplate(int iMode, double ia, double ib, double ir, double ip, double iRm, double iRy, double iSigmaL, double iTauL, double iGamma, bool iIsLongitudinalStiffened, bool iIsShellOrStrengthDeck, out double ot, out double ofL, out double ofm, out double oAlpha, out double oCa, out int oNumErr, MessageLog uMessageLog)
		{
			// Out parameters must be assigned before any return, so these zeros are also what
			// callers get on the false path.
			ot = 0.0;
			ofL = 0.0;
			ofm = 0.0;
			oAlpha = 0.0;
			oCa = 0.0;
			oNumErr = 0;
			bool result;
			if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
			{
				result = false;
			}
			else
			{
				dynamic dynamic = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_5_3_tnetplate;
				dynamic.iMode = iMode;
				dynamic.ia = ia;
				dynamic.ib = ib;
				dynamic.ir = ir;
				dynamic.ip = ip;
				dynamic.iRm = iRm;
				dynamic.iRy = iRy;
				dynamic.iSigmaL = iSigmaL;
				dynamic.iTauL = iTauL;
				dynamic.iGamma = iGamma;
				dynamic.iIsLongitudinalStiffened = iIsLongitudinalStiffened;
				dynamic.iIsShellOrStrengthDeck = iIsShellOrStrengthDeck;
				dynamic.uMessageLog = uMessageLog;
				// Outputs are read only after every input, including the message log, has been
				// assigned.
				ot = dynamic.ot;
				ofL = dynamic.ofL;
				ofm = dynamic.ofm;
				oAlpha = dynamic.oAlpha;
				oCa = dynamic.oCa;
				oNumErr = dynamic.oNumErr;
				result = true;
			}
			return result;
		}
	}
}
