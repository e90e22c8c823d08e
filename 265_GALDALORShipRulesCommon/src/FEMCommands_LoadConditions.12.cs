/*
 * Computes a wave torsional moment at position x by filling a dynamic rule object from the rule
 * client with scenario, load and assessment objects, then reading its MwtLC result. Getrlsdef
 * builds the scenario object from the current draught, GM, displacement and load case, and copies
 * loadScenario from the shared _rlsdef field, so that field must be set first.
 */
using System;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.Model;





namespace GALDALOR.ShipRules.Common {
	public partial class FEMCommands_LoadConditions : FEMCommands_Parent {


		protected double GetWaveTorsionalMoment(double x) {
			try {
				// Non-dynamic load conditions return zero before any rule objects are built.
				if (!GetCSISLoadConditionIsDynamic(GetLoadCase())) {
					return 0d;
				}
				object HSRCommon = GetHSRCommon();
				object rlsdef = Getrlsdef(0d);
				object HSRDesignLoads = GetHSRDesignLoads(0d, 0d);
				object assessment = Getassessment();

				dynamic rule = RuleClient.Rules.MwtLC_OK;
				rule.shipHM = ShipHM;
				rule.HSRCommon = HSRCommon;
				rule.dist_AP = x;
				rule.rlsdef = rlsdef;
				rule.HSRDesignLoads = HSRDesignLoads;
				rule.assessment = assessment;
				return (double)rule.MwtLC;
			} catch (Exception err) {
				// Any failure is logged and returns 0, so callers cannot tell an error from a zero
				// moment.
				LogFileNewLine(2);
				LogFileHeader1("Error in rule-call: GetWaveTorsionalMoment", 1);
				LogFileText("ERROR", "Error in rule MwtLC_OK: " + err.Message, "", 2);
				return 0d;
			}
		}

		protected object Getrlsdef(double wlBreadth = 0) {
			dynamic rlsdef = RuleClient.Classes.RLOAD_SCENARIO();
			rlsdef.TlcMid = GetDraught();
			rlsdef.Tlc = GetDraught();
			rlsdef.probLevel = GetProbLevel();
			rlsdef.dynLoadCaseNo = GetLoadCase();
			rlsdef.GM = GetGM();
			rlsdef.r_rollGyr = Getkr();
			rlsdef.displacement = GetDisplacement();
			rlsdef.waterPlaneArea = GetWaterPlaneArea();

			// Hogging gives bending state 20; any other condition gives 10.
			if (GetIsHoggingCondition()) {
				rlsdef.swBendingState = 20;
			}
			else {
				rlsdef.swBendingState = 10;
			}

			// loadScenario is the only value taken from existing state rather than from a getter.
			rlsdef.loadScenario = _rlsdef.loadScenario;
			rlsdef.probLevel = GetProbLevel();
			rlsdef.wlBreadth_Tlc = wlBreadth;

			return rlsdef;
		}
	}
}
