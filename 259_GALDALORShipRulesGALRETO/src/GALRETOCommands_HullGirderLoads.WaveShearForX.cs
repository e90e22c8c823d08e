/*
 * Computes the wave shear force at a position along the hull and decides which rule-curve
 * combinations apply to this ship. GetWaveShearForX passes its inputs on, gathers the common data,
 * the draught-based rule definition and the design loads. It assigns them to a rule object and
 * reads its negative or positive shear value. IsRuleValuesApplicable filters curve combinations by
 * still-water or wave, bending or shear, loading condition and hog or sag.
 */
using System.Runtime.CompilerServices;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;

#region MELVENIX Intermediate namespaces
using Csis = GALDALOR.Nauticus.Hull.CsisModel;
#endregion

#region MELVENIX Imports
using GALDALOR.Nauticus.Hull.CsisModel;
#endregion MELVENIX Imports

namespace GALDALOR.ShipRules.GALRETO
{
	public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
	{
		/// <summary>
		/// Sag0Hog1 equal to 0 gives the negative wave shear; any other value, not only 1, gives
		/// the positive one.
		/// </summary>
		public double GetWaveShearForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
		{
			#region local Variables
			double val = 0;
			#endregion local Variables

			#region LocalVariableReassignment
			// Called before any getter below and before this.Xpos is read.
			this.TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
			#endregion LocalVariableReassignment

			if (Sag0Hog1 == 0)
			{
				dynamic HSRCommon = this.GetHSRCommon();

				double T = this.ShipHM.MainDimensions.T;
				dynamic rlsdef = this.Getrlsdef(T);
				// For IACS common-structure rules, the draught-only definition is replaced by one
				// built from draught, displacement and the waterplane area at the scantling
				// draught.
				if (this.ShipHM.ApplicableRules.IsCsr_IACS)
				{
					double Displacement = ShipHM.MainDimensions.Displacement;
					double AreaOfWaterplaneAtTSC_Aw = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
					rlsdef = this.Getrlsdef(T, Displacement, AreaOfWaterplaneAtTSC_Aw);
				}
				dynamic HSRDesignLoads = this.GetHSRDesignLoads();
				dynamic assessment = this.Getassessment();

				// Every input property is assigned before Qwvneg is read, so the value is computed
				// from this ship and position.
				dynamic ruleCommon = RuleClient.Rules.Qwvneg_OK;

                ruleCommon.shipHM = this.ShipHM;
				ruleCommon.HSRCommon = HSRCommon;
				ruleCommon.dist_AP = this.Xpos;
				ruleCommon.rlsdef = rlsdef;
				ruleCommon.HSRDesignLoads = HSRDesignLoads;
				ruleCommon.assessment = assessment;
				val = ruleCommon.Qwvneg;

            }
			else
			{
				dynamic HSRCommon = this.GetHSRCommon();

				double T = this.ShipHM.MainDimensions.T;
				dynamic rlsdef = this.Getrlsdef(T);
				if (this.ShipHM.ApplicableRules.IsCsr_IACS)
				{
					double Displacement = ShipHM.MainDimensions.Displacement;
					double AreaOfWaterplaneAtTSC_Aw = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
					rlsdef = this.Getrlsdef(T, Displacement, AreaOfWaterplaneAtTSC_Aw);
				}
				dynamic HSRDesignLoads = this.GetHSRDesignLoads();

				dynamic assessment = this.Getassessment();

				// Same inputs as the sagging branch; only the rule object and the result property
				// differ.
				dynamic ruleCommon = RuleClient.Rules.Qwvpos_OK;

				ruleCommon.shipHM = this.ShipHM;
				ruleCommon.HSRCommon = HSRCommon;
				ruleCommon.dist_AP = this.Xpos;
				ruleCommon.rlsdef = rlsdef;
				ruleCommon.HSRDesignLoads = HSRDesignLoads;
				ruleCommon.assessment = assessment;
				val = ruleCommon.Qwvpos;
			}

			return val;
		}

        /// <summary>
        /// Returns true or false by a fixed table of string comparisons and never throws for an
        /// unknown string.
        /// </summary>
        public override bool IsRuleValuesApplicable(string bendingOrShear, string stillOrWave, string seagoingOrHarbour, string hoggOrSagg)
        {
            bool retval = false;
            
            // These two rule sets accept every combination, skipping the checks below.
            if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC || ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
            {
                return true;
            }

            if (stillOrWave == (string)Csis.CSRCurveStillwaterOrWave.Stillwater)
            {
                // hog sag only for BM in harbour - seagoing
                if (bendingOrShear == (string)Csis.CSRCurveBendingOrShear.Bending)
                {
                    // For still-water bending in a seagoing-type condition, only Ballast is
                    // rejected; for example, Seagoing with Ballast returns false and Seagoing with
                    // Hogging returns true.
                    if (seagoingOrHarbour == (string)Csis.CSRCurveCondition.Seagoing ||
                        seagoingOrHarbour == (string)Csis.CSRCurveCondition.Transit ||
                        seagoingOrHarbour == (string)Csis.CSRCurveCondition.SeagoingSurvival ||
                        seagoingOrHarbour == (string)Csis.CSRCurveCondition.SeagoingOperating ||
                        seagoingOrHarbour == (string)Csis.CSRCurveCondition.Fatigue)
                    {
                        // Ballast: only occurs in harbour at SF distribution with hog/sag
                        retval = hoggOrSagg != (string)Csis.CSRCurveHogOrSag.Ballast;
                    }

                    //Harbour == Flooded or BW, need "bendingOrShear == Bending"
                    if (seagoingOrHarbour == (string)Csis.CSRCurveCondition.Harbour)
                    {
                        // A still-water bending condition outside these listed values leaves
                        // retval false.
                        retval = true;
                    }
                }
                else
                {
                    retval = true;
                }
            }
            else if (bendingOrShear != (string)Csis.CSRCurveBendingOrShear.BiMoment)
            {
                retval = true;
            }
            
            return retval;
        }

    }
}
