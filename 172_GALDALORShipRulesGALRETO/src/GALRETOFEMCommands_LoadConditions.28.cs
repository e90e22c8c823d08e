/*
 * Computes the heavy-unit acceleration envelope at one point for a loading condition by giving the
 * same hull model and rule inputs to three rule objects, one per axis, and returning each result
 * through a ref parameter.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.GALRETO {
	public partial class GALRETOFEMCommands_LoadConditions : Common.FEMCommands_LoadConditions {

		#region Heavy unit

		/// <summary>
		/// This method returns the full acceleration envelope
		/// </summary>
		public override void GetAccelerationsHeavyUnitEnvelope(CLoadCondition loadingCondition, double xInMeter, double yInMeter, double zInMeter, ref double axU, ref double ayU, ref double azU) {
			// Called before any rule input or the draught is gathered below.
			SetLoadingConditionData(loadingCondition);

			// Shifts x by Lbp minus L; for example, Lbp 200 m, L 196 m and x 50 m give xAE 46 m.
			double xAE = xInMeter - (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);

			// These inputs are fetched once and shared by all three rule objects.
			var HSRCommon = GetHSRCommon();
			var rlsdef = Getrlsdef(0);
			var HSRDesignLoads = GetHSRDesignLoads(0, 0);
			var assessment = Getassessment();

			var rl = RuleClient.Rules.aX_U_OK;
			rl.shipHM = this.ShipHM;
			rl.HSRCommon = HSRCommon;
			rl.rlsdef = rlsdef;
			rl.HSRDesignLoads = HSRDesignLoads;
			rl.assessment = assessment;
			rl.xAE = xAE;
			rl.y = yInMeter;
			rl.z = zInMeter;
			rl.T_LC = GetDraught();
			// The result is read only after its inputs have been assigned above.
			axU = rl.aX_U;
			var rlY = RuleClient.Rules.aY_U_OK;
			rlY.shipHM = this.ShipHM;
			rlY.HSRCommon = HSRCommon;
			rlY.rlsdef = rlsdef;
			rlY.HSRDesignLoads = HSRDesignLoads;
			rlY.assessment = assessment;
			rlY.xAE = xAE;
			rlY.y = yInMeter;
			rlY.z = zInMeter;
			ayU = rlY.aY_U;
			var rlOK = RuleClient.Rules.aZ_U_OK;
			rlOK.shipHM = this.ShipHM;
			rlOK.HSRCommon = HSRCommon;
			rlOK.rlsdef = rlsdef;
			rlOK.HSRDesignLoads = HSRDesignLoads;
			rlOK.assessment = assessment;
			rlOK.xAE = xAE;
			rlOK.y = yInMeter;
			azU = rlOK.aZ_U;
		}

		#endregion Heavy unit
	}
}
