using System;
using System.Data;

using Weldetec.TaskExecution;

using GALDALOR.BRIX.Rules.Tasks;
using CsisComp = GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
	public static partial class CSRHPrescriptiveRuleBase {    	

		#region Rule Calculations

		public static Double IACS_Cb_LC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double iTLC, double iDisplLC)
		{
			if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
				return 0.0;

			dynamic scenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
			scenario.Tlc = iTLC;
			scenario.TlcMid = iTLC;
			scenario.displacement = iDisplLC;

			dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Cb_LC_OK;

			rules.shipHM = iShipHM;
			rules.rlsdef = scenario;

			return rules.Cb;

		}

		public static Double IACS_Cwp_LC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double iAwLC)
		{
			if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
				return 0.0;

			dynamic scenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
			scenario.waterPlaneArea = iAwLC;

			dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Cwp_LC_OK;

			rules.shipHM = iShipHM;
			rules.rlsdef = scenario;

			return rules.Cwp;

		}

		public static Double IACS_fBL_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM)
		{
			if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
				return 0.0;

			dynamic crit = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.fBL_OK;
			crit.shipHM = iShipHM;
			return crit.fBL;
		}
		public static Double IACS_fTL_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double iTLC)
		{
			if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
				return 0.0;

			dynamic crit = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.fTL_OK;
			crit.shipHM = iShipHM;
			return crit.fTL;
		}
		#endregion
	}

}
