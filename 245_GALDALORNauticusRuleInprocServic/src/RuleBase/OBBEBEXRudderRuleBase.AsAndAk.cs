/*
 * Passes rudder inputs to a rule object from the shared rudder client through dynamic properties,
 * then reads back oAs, oAk and an error count; with no client it returns false instead.
 */
using System;
using System.Runtime.CompilerServices;

using GALDALOR.Nauticus.RuleInprocService;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class OBBEBEXRudderRuleBase
	{
		public static Boolean OBBEBEX_Pt3_Ch14_Sec1_6_4_6_a(int iMode, double idt, double idta, double iReHs, double iRms, double idk, double iReH1, double iReH2, double iQF, out double oAs, out double oAk, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
		{
			// Callers receive these 1e99 values and zero errors when the method returns false.
			oAs = 1e99;
			oAk = 1e99;
			oNumErr = 0;
			if ( OBBEBEXTaskModelRunner.RudderClient == null ) return false;
			// Dynamic binding resolves member names at run time, so a misspelled name fails only
			// when this runs.
			dynamic R = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_4_6_a;
			R.iMode = 1;
			R.idt = idt;
			R.idta = idta;
			R.iReHs = iReHs;
			R.iRms = iRms;
			R.idk = idk;
			R.iReH1 = iReH1;
			R.iReH2 = iReH2;
			R.iQF = iQF;
			R.uMessageLog = uMessageLog;
			// Outputs are read only after every input and the log are assigned.
			oAs = R.oAs;
			oAk = R.oAk;
			oNumErr = R.oNumErr;
			return true;
		}
	}
}
