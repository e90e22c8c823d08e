/*
 * Builds text-script fragments for sea pressure loads: the offshore-factor override adds nothing,
 * while the L_ref step feeds the ship model and shared load settings to a dynamic rule object and
 * emits its Lref as an assignment.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System.Globalization;
using System.Windows.Forms;


namespace GALDALOR.ShipRules.HSR
{
	partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
	{
		#region Overrides
		public override string AddOffshoreFactor(double yCenterLineInGeniE, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, bool isForFatigue, string offShoreFactorName)
		{
			string script = string.Empty;

			// The string stays empty, so no offshore-factor lines are added to the script.
			return script;
		}
		#endregion Overrides
		#region IACS Loads Pressure (all see 7.6 IACS Binary)

		public override string GetScriptForLrefCoefficient(Ship shipHM, out double lRef)
		{
			string script = "// get Lref\n";
			lRef = 0;
			dynamic lrefRules = this.ruleClient.Rules.Lref_OK;
			// The inputs are assigned on the rule object before its Lref value is read.
			lrefRules.shipHM = shipHM;
			lrefRules.rlsdef = this.rlsdef;
			lrefRules.HSRCommon = this.HSRCommon;
			lrefRules.HSRDesignLoads = this.HSRDesignLoads;

			lRef = lrefRules.Lref;
			// Invariant culture keeps a dot decimal separator in any locale; the format keeps at
			// least one decimal, so 150 gives "L_ref = 150.0;".
			script += "L_ref = " + lRef.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

			return script;
		}
		#endregion
	}
}
