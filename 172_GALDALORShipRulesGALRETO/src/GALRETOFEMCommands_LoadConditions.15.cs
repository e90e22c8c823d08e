using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Commands to calculate target hull girder loads and bending moment and shear force at specified positions due to a load condition (more generally, calculates secondary xml data to hull model)
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
    {
        #region class members and functions
        /// <summary>
        /// Calculates the vertical wave bending moment of the current load case at a longitudinal position.
        /// </summary>
        /// <param name="x">Position on longitudinal axis in meters from AP</param>
        /// <returns>The wave bending moment, or 0 for non-dynamic load cases or on error</returns>
        private double GetVerticalWaveBendingMoment(double x)
        {
            try
            {
                // Non-dynamic load cases have no wave component, so 0 is returned without calling
                // the rule.
                if (!GetCSISLoadConditionIsDynamic(GetLoadCase()))
                {
                    return 0;
                }
                dynamic HSRCommon = GetHSRCommon();
                dynamic rlsdef = Getrlsdef();
                dynamic HSRDesignLoads = GetHSRDesignLoads();
                dynamic assessment = Getassessment();
               
                dynamic MwvLC_OK = RuleClient.Rules.MwvLC_OK;
                MwvLC_OK.shipHM = base.ShipHM;
                MwvLC_OK.HSRCommon = HSRCommon;
                MwvLC_OK.dist_AP = x;
                MwvLC_OK.rlsdef = rlsdef;
                MwvLC_OK.HSRDesignLoads = HSRDesignLoads;
                MwvLC_OK.assessment = assessment;
                // Sag and hog scaling are left at 1.0 here; the caller applies factorWvLc to the
                // result instead.
                MwvLC_OK.scalingFactorSag = 1.0;
                MwvLC_OK.scalingFactorHog = 1.0;
                return (double)MwvLC_OK.MwvLC;
            }
            catch (Exception ex)
            {
                // Errors are logged and a wave moment of 0 is returned. The caller cannot tell
                // this from a real zero, so the target falls back to still water alone.
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetVerticalWaveBendingMoment", 1);
                LogFileText("ERROR", "Error in rule MwvLC_OK: " + ex.Message, "", 2);
                return 0;
            }
        }

        /// <summary>
        /// Calculate the target hull girder loads for a given load condition. Essentially this function is integral to the LC calculation process. If called for a target loading condition - normally should only be performed after mandatory LC calculations prior for asessment.
        /// </summary>
        /// <param name="loadingCondition">Object containing CSIS data</param>
        public void GetTargetHullGirderLoads(CompAndLoadsDS.CLoadCondition loadingCondition)
        {
            // A null condition leaves nothing written.
            if (loadingCondition == null)
            {
                return;
            }

            // Target VBM
            string TargetVBMstr = CalculateTargetVBM(loadingCondition);

            // Target VSF
            double TargetVSFAftPos, TargetVSFAftNeg, TargetVSFFwdPos, TargetVSFFwdNeg;
            CalculateTargetVSF(loadingCondition, out TargetVSFAftPos, out TargetVSFAftNeg, out TargetVSFFwdPos, out TargetVSFFwdNeg);

            // Target HBM
            string TargetHBMstr = CalculateTargetHBM(loadingCondition);

            // Target TM
            string TargetTMstr = CalculateTargetTM(loadingCondition);

            // Each stored target is overwritten only when it is missing or differs, so an
            // unchanged condition is not touched.
            if (loadingCondition.IsmTargetVBMstrNull() || GetCSISLoadConditionTargetVBMstr(loadingCondition) != TargetVBMstr)
            {
                loadingCondition.mTargetVBMstr = TargetVBMstr;
            }

            // Shear forces are compared with a 1e-6 tolerance, so floating-point noise alone does
            // not cause a rewrite.
            if (loadingCondition.IsmTargetVSFAftPosNull() || Math.Abs(GetCSISLoadConditionTargetVSFAftPos(loadingCondition) - TargetVSFAftPos) > 0.000001)
            {
                loadingCondition.mTargetVSFAftPos = TargetVSFAftPos;
            }
            if (loadingCondition.IsmTargetVSFAftNegNull() || Math.Abs(GetCSISLoadConditionTargetVSFAftNeg(loadingCondition) - TargetVSFAftNeg) > 0.000001)
            {
                loadingCondition.mTargetVSFAftNeg = TargetVSFAftNeg;
            }
            if (loadingCondition.IsmTargetVSFFwdPosNull() || Math.Abs(GetCSISLoadConditionTargetVSFFwdPos(loadingCondition) - TargetVSFFwdPos) > 0.000001)
            {
                loadingCondition.mTargetVSFFwdPos = TargetVSFFwdPos;
            }
            if (loadingCondition.IsmTargetVSFFwdNegNull() || Math.Abs(GetCSISLoadConditionTargetVSFFwdNeg(loadingCondition) - TargetVSFFwdNeg) > 0.000001)
            {
                loadingCondition.mTargetVSFFwdNeg = TargetVSFFwdNeg;
            }

            if (loadingCondition.IsmTargetHBMstrNull() || GetCSISLoadConditionTargetHBMstr(loadingCondition) != TargetHBMstr)
            {
                loadingCondition.mTargetHBMstr = TargetHBMstr;
            }

            if (loadingCondition.IsmTargetTMstrNull() || GetCSISLoadConditionTargetTMstr(loadingCondition) != TargetTMstr)
            {
                loadingCondition.mTargetTMstr = TargetTMstr;
            }
      
        }

        /// <summary>
        /// Calculate and return target vertical bending moments from longitudinal weight (Mtrg), sagging hoggin for LC at multiple positions for a particular loading condition.
        /// </summary>
        /// <param name="loadingCondition"></param>
        /// <param name="Mvtarg">List to contain the calculated values</param>
        /// <param name="positions">List containing longitudinal positions</param>
        /// <param name="Msw">List containing weight mommenets per positions at LC condition</param>
        /// <param name="Mwvlc">List containing the wave moments in the LC condition</param>
        /// <remarks>Function heavily modified for Static XX calculations (backtracking for hog sag loading condition calcs).</remarks> 
        public override void CalculateTargetVBM(CompAndLoadsDS.CLoadCondition loadingCondition, List<double> Mvtarg, List<double> positions, List<double> Msw, List<double> Mwvlc)
        {
			if (loadingCondition == null) {return;}
			if (Mvtarg == null) {return;}
			if (positions == null) {return;}
			if (Msw == null) {return;}
			if (Mwvlc == null) {return;}
			
			// All outputs are emptied first, so values from an earlier call are never mixed in,
			// even when the position type adds nothing.
			Mvtarg.Clear();
			positions.Clear();
			Msw.Clear();
			Mwvlc.Clear();

			SetLoadingConditionData(loadingCondition);

			HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(loadingCondition);
			LoadingTypeEnum condition = GetCSISLoadConditionCondition(loadingCondition);
			int loadCase = GetCSISLoadConditionLoadCase(loadingCondition);
			bool isSagging = GetCSISLoadConditionSaggingCondition(loadingCondition);
			
			double factorSum = GetCSISLoadConditionFactorSWVBM(loadingCondition);
			double factorWvLc = GetCSISLoadConditionFactorWVBM(loadingCondition);

            // Positions are measured from AP, with the rule length L starting Lbp - L forward of
            // AP. For example, with Lbp = 200 m and L = 196 m, the 0.4L point lies at 4 + 78.4 =
            // 82.4 m.
            double positionAP40 = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.4 * ShipHM.MainDimensions.L;
            double positionAP30 = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.3 * ShipHM.MainDimensions.L;
            double positionAP65 = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.65 * ShipHM.MainDimensions.L;
            double positionAP70 = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.70 * ShipHM.MainDimensions.L;
            double positionUserDefined = 0;
			
			TargetCalculationPositionEnum targetVBMcalculationPosition = GetCSISLoadConditionTargetCalculationPositionVBM(loadingCondition);
			switch(targetVBMcalculationPosition)
			{
				case TargetCalculationPositionEnum.MaxWithinMidHold:
                    {
						double position1 = 0;
						double position2 = 0;
						GetTargetTransverseBulkheadPositionsForLoadCondition(loadingCondition, out position1, out position2);
				
						// Always include the bulkhead locations
						positions.Add(position1);
						positions.Add(position2);
				
						// For still water moment always include bulkheads at least. 
						List<double> stillWaterBmPositions = new List<double>();
						// Still-water curve points between the two bulkheads are appended to
						// positions as well as collected separately.
						GetStillWaterBendingMomentPointsFromCurve(loadScenario, condition, isSagging, position1, position2, positions, stillWaterBmPositions);
				
						// Calculate wave bending moment at additional location(s)
						if(ShipHM.ApplicableRules.IsMelvenix_IACS)
						{
							// for MELVENIX_IACS it is calculated over the whole length because it is needed for
							// ice checkpoints
							for(int i = 0; i < 81; i++)
							{
								// For i = 0..80 in steps of 0.0125, this covers 0 to 1.0L
								// inclusive (81 points). Only points strictly between the
								// bulkheads are added, because the bulkheads themselves are
								// already in the list.
								positionUserDefined = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + i * 0.0125 * ShipHM.MainDimensions.L;
								if(positionUserDefined > position1 && positionUserDefined < position2)
								{
									positions.Add(positionUserDefined);
								}
							}
						}
						else
						{
							// Strict comparisons mean a 0.4L or 0.65L point that falls exactly on
							// a bulkhead is not added twice.
							if(positionAP40 > position1 && positionAP40 < position2)
							{
								positions.Add(positionAP40);
							}
							if(positionAP65 > position1 && positionAP65 < position2)
							{
								positions.Add(positionAP65);
							}
						}
					}
					break;
				case TargetCalculationPositionEnum.MaxBetween03Land065L:
					{
						// For offshore positions, the span is fixed at 0.3L to 0.7L instead of the
						// bulkhead pair.
						positions.Add(positionAP30);
						positions.Add(positionAP70);

						List<double> stillWaterBmPositions = new List<double>();
						GetStillWaterBendingMomentPointsFromCurve(loadScenario, condition, isSagging, positionAP30, positionAP70, positions, stillWaterBmPositions);
				
						// Calculate wave bending moment at additional location(s)
						if(ShipHM.ApplicableRules.IsMelvenix_IACS)
						{
							// for MELVENIX_IACS it is calculated over the whole length because it is needed for
							// ice checkpoints
							for(int i = 0; i < 81; i++)
							{
								// Same 81-point grid, kept only strictly between 0.3L and 0.7L,
								// since both end points are already added.
								positionUserDefined = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + i * 0.0125 * ShipHM.MainDimensions.L;
								if(positionUserDefined > positionAP30 && positionUserDefined < positionAP70)
								{
									positions.Add(positionUserDefined);
								}
							}
						}
						else
						{
							// These are added without a range check because 0.4L and 0.65L always
							// lie inside 0.3L..0.7L.
							positions.Add(positionAP40);
							positions.Add(positionAP65);
						}
					}
					break;
				case TargetCalculationPositionEnum.AtAllWFandBHDPositions:
					{
						// Get User Defined targets and positions
						string TargetVBMstr = GetCSISLoadConditionTargetVBMstr(loadingCondition);
						ParsePositionsAndTargetsString(TargetVBMstr, positions, Mvtarg);
						// Clear Mvtarg since it will create problems when the list is resized.
						// The positions are cleared at the beginning of the call so no need to clear them again
						Mvtarg.Clear();
					}
					break;
			}
			
			// Sort in ascending order
            DoubleListSort(true, positions);
            // This must run after the sort. Points within 0.01 m of each other collapse to one, so
            // bulkhead, grid and curve points that coincide are evaluated once.
            DoubleListDeleteIdentical(0.01, positions);
			
			foreach(double position1 in positions)
			{
				// gives result in kNm
				double M_sw = Math.Round(GetStillWaterBendingMomentFromCurve(loadingCondition, isSagging, position1), 0, MidpointRounding.AwayFromZero);
				Msw.Add(M_sw);

				// Add wave bending moments
				if(loadCase == 23)
				{
					// still water, wave loads ignored
					Mvtarg.Add(factorSum * M_sw);
					Mwvlc.Add(0);
				}
				else
				{
					//this now includes response amplitude operators i.e. frequency dependency
					//the value is normally equal to Qe*M_w.LC that prevails at fixed position x
					//as defined by eq'n of rule CH4,Ch9,Sec3,[3.2.1]
					double M_wv = factorWvLc * Math.Round(GetVerticalWaveBendingMoment(position1), 0, MidpointRounding.AwayFromZero);

                    //==========XX-specific===============
                    //Seaway model 2 and 4 assume floating without forward speed. 
                    //Need to add dynamic effect due to water at rest representing occasional wave penetration due to steep rolls. Dynamic effect value taken from sagging load case. 
                    double dynamicCorrectionFactor = 1.0;
                    if (loadScenario == HSRLoadScenarioEnum.Offshore)
                    {
                        // The offshore factor depends on position, so it is taken per point rather
                        // than once per condition.
                        dynamicCorrectionFactor = ShipHM.HullGirderLoads.OffshoreDynamicHullLoadsFactorFLS(position1);
                    }

                    //RBM for FLS condition calculated per 2.2.3.1 in XX guideline 
					double targetVbmFLS = Math.Round(factorSum * M_sw + dynamicCorrectionFactor * M_wv, 0, MidpointRounding.AwayFromZero);
					
					Mwvlc.Add(M_wv);
					Mvtarg.Add(targetVbmFLS);
				}
			}
			
			// Keep only the target with the largest magnitude
			if (targetVBMcalculationPosition != TargetCalculationPositionEnum.AtAllWFandBHDPositions)
			{
				// The search starts at 0 and keeps the sign of the winner, and the first of equal
				// magnitudes wins. If there are no positions, or all targets are zero, the single
				// result is 0.
				double max = 0;
				for (int i = 0; i < Mvtarg.Count; i++)
				{
					if (Math.Abs(Mvtarg[i]) > Math.Abs(max))
					{
						max = Mvtarg[i];
					}
				}
				Mvtarg.Clear();
				Mvtarg.Add(max);
			}
		}


        #endregion class members and functions
    }
}
