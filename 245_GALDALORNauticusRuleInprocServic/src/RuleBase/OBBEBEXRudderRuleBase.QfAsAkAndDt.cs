/*
 * Passes rudder rule inputs to a rule object on the static rudder client and copies that object's
 * result values into the out parameters. When no client is set, it returns false and leaves every
 * output at 1e+99 and the error count at 0.
 */
using System.Diagnostics.CodeAnalysis;



namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	/// <summary>
	/// Facade to Rules Functions in Service
	/// </summary>
	public static partial class OBBEBEXRudderRuleBase
	{
		public static bool OBBEBEX_Pt3_Ch14_Sec1_6_4_6(
			int iMode,
			double idt,
			double idta,
			double iReHs,
			double iRms,
			double idk,
			double iReH1,
			double iReH2,
			out double oQf,
			out double oAs,
			out double oAk,
			out double odt,
			out int oNumErr,
			GALDALOR.Common.MessageLog uMessageLog)
		{
			oQf = 1e+99;
			oAs = 1e+99;
			oAk = 1e+99;
			odt = 1e+99;
			oNumErr = 0;

			if (Clients.OBBEBEXTaskModelRunner.RudderClient == null)
				return false;			

			var resObj = Clients.OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_4_6;
			resObj.iMode = 1;
			resObj.idt = idt;
			resObj.idta = idta;
			resObj.iReHs = iReHs;
			resObj.iRms = iRms;
			resObj.idk = idk;
			resObj.iReH1 = iReH1;
			resObj.iReH2 = iReH2;
			resObj.uMessageLog = uMessageLog;

			// Outputs are read only after all inputs and the message log are assigned on the rule
			// object.
			oQf = (double)resObj.oQf;
			oAs = (double)resObj.oAs;
			oAk = (double)resObj.oAk;
			odt = (double)resObj.odt;
			oNumErr = (int)resObj.oNumErr;

			return true;
		}
	}
}
