/*
 * Describes the loading patterns for an aft membrane tank. Patterns 1 to 3 are dynamic seagoing
 * cases, 4 to 6 are static seagoing cases, and 7 is a flooding case with a collision load. The
 * parameterised constructor derives the minimum seagoing and harbour draughts from the hull
 * dimensions before it sets the loading pattern. The overrides answer per-pattern queries from
 * fixed switches and a small table. GetMaxSFLC fills two parallel lists and returns their length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	public partial class LoadCombinationForAftMembraneTankModel : LoadCombinationForTankModel
	{
		private double MouldedBreadth { get; set; }

		private double ScantlingDraught { get; set; }

		private double MinimumSeagoingDraught { get; set; }

		private double MinimumHarbourDraught { get; set; }

		/// <summary>
		/// Keyed by loading pattern. Only pattern 7 carries an extra load: a collision with a
		/// longitudinal acceleration factor of 0.5.
		/// </summary>
		private readonly Dictionary<int, AdditionalLoad> _additionalLoads = new()
		{
			{7, new AdditionalLoad {LoadType = AdditionalDesignLoadTypeEnum.Collision, CollisionLongitudinalAccelerationFactor = 0.5}},
		};

		public LoadCombinationForAftMembraneTankModel()
		{
		}

		public LoadCombinationForAftMembraneTankModel(double ruleLength, double mouldedDepth, double mouldedBreadth, double scantlingDraught, double minimumBallastDraught)
		{
			MouldedBreadth = mouldedBreadth;
			ScantlingDraught = scantlingDraught;
			MinimumSeagoingDraught = CalculateMinimumSeagoingDraught(mouldedDepth);
			MinimumHarbourDraught = CalculateMinimumHarbourDraught(ruleLength, mouldedDepth, minimumBallastDraught);
			LoadingPattern = DefaultLoadingPattern();
		}

		private double CalculateMinimumSeagoingDraught(double mouldedDepth)
		{
			return 0.35 * mouldedDepth;
		}

		private double CalculateMinimumHarbourDraught(double ruleLength, double mouldedDepth, double minimumBallastDraught)
		{
			// Takes the smaller of the seagoing minimum and 2 + 0.02 × rule length. A ballast
			// draught of zero or less is ignored. For example, rule length 200 and depth 20 give
			// min(7.0, 6.0) = 6.0, and a ballast draught of 5.5 then lowers this to 5.5.
			var minimumHarbourDraught = Math.Min(CalculateMinimumSeagoingDraught(mouldedDepth), 2.0 + 0.02 * ruleLength);
			if (minimumBallastDraught > 0)
				minimumHarbourDraught = Math.Min(minimumHarbourDraught, minimumBallastDraught);
			return minimumHarbourDraught;
		}

		/// <summary>
		/// Each flag in maxSFLC has the bulkhead target at the same index in targetSFBhd. Patterns
		/// 5 and 6 in sagging yield two entries, aft and forward. Patterns outside 1 to 7 leave
		/// both lists empty and return 0.
		/// </summary>
		public override int GetMaxSFLC(int lp, int lc, HSRHogSagEnum hogsag, out List<bool> maxSFLC, out List<TargetSFBulkheadEnum> targetSFBhd)
		{
			maxSFLC = new List<bool>();
			targetSFBhd = new List<TargetSFBulkheadEnum>();
			// The load case is only used by patterns 1 to 3.
			var loadCase = GetLoadCase(lp, lc);

			switch (lp)
			{
				case 1:
					if (hogsag == HSRHogSagEnum.Hog && (loadCase == HSRLoadCaseEnum.HDT || loadCase == HSRLoadCaseEnum.SBT))
					{
						maxSFLC.Add(true);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					else
					{
						maxSFLC.Add(false);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					break;
				case 2:
				case 3:
					if (hogsag == HSRHogSagEnum.Sag && (loadCase == HSRLoadCaseEnum.HDA || loadCase == HSRLoadCaseEnum.SBA))
					{
						maxSFLC.Add(true);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					else if (hogsag == HSRHogSagEnum.Hog && (loadCase == HSRLoadCaseEnum.HDT || loadCase == HSRLoadCaseEnum.SBT))
					{
						maxSFLC.Add(true);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					else
					{
						maxSFLC.Add(false);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					break;
				case 4:
					if (hogsag == HSRHogSagEnum.Hog)
					{
						maxSFLC.Add(true);
						targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
					}
					else
					{
						maxSFLC.Add(false);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					break;
				case 5:
				case 6:
					if (hogsag == HSRHogSagEnum.Sag)
					{
						maxSFLC.Add(true);
						targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
						maxSFLC.Add(true);
						targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSFLC.Add(false);
						targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					}
					break;
				case 7:
					maxSFLC.Add(false);
					targetSFBhd.Add(TargetSFBulkheadEnum.Middle);
					break;
			}

			return maxSFLC.Count;
		}

		public override LoadingTypeEnum GetCondition(int lp)
		{
			return LoadingTypeEnum.Design;
		}
		
		public override HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp)
		{
			return HSRMomentCorrectionEnum.Yes;
		}

		public override HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int lc)
		{
			return HSRMomentCorrectionEnum.Yes;
		}

		public override HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc)
		{
			return HSRMomentCorrectionEnum.Yes;
		}

		public override bool IsDynamicCondition(int lp)
		{
			// Patterns 1 to 3 are dynamic. Pattern 4 and above, including flooding pattern 7, are
			// not.
			return (lp < 4);
		}

		public override int GetLongitudinalPositionCount()
		{
			return 3;
		}

		public override int GetTransversePositionCount()
		{
			return 1;
		}

		public override AdditionalLoad GetAdditionalLoad(int lp)
		{
			// A missing pattern gets a fresh Undefined load on each call. A present key returns
			// the shared dictionary instance, so changing it affects later calls.
			if (!_additionalLoads.ContainsKey(lp))
				return new AdditionalLoad { LoadType = AdditionalDesignLoadTypeEnum.Undefined };
			return _additionalLoads[lp];
		}

		public override HSRLoadScenarioEnum GetLoadScenario(int lp, int lc)
		{
			// The lc argument is not used. Patterns outside 1 to 7 stay Undefined.
			var rtn = HSRLoadScenarioEnum.Undefined;
			switch (lp)
			{
				case 1:
				case 2:
				case 3:
					rtn = HSRLoadScenarioEnum.Seagoing_Ex;
					break;
				case 4:
				case 5:
				case 6:
					rtn = HSRLoadScenarioEnum.Seagoing_Ex;
					break;
				case 7:
					rtn = HSRLoadScenarioEnum.Flooding_S;
					break;
			}
			return rtn;
		}
	}
}
