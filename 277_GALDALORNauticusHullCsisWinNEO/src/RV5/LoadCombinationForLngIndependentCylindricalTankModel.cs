/*
 * Supplies the per-loading-pattern rules for one tank load combination. The parameterised
 * constructor works out whether the tank spans midship and a capped ballast draught, then builds
 * the default loading-pattern list. The other members answer queries keyed by loading pattern
 * number lp and load case lc from fixed tables: wave bending factors, moment correction flags,
 * dynamic flags, heel angles, collision loads and load scenarios. GetMaxSFLC picks one of three
 * region routines by CargoRegion, and each routine fills two parallel out lists. CargoRegion and
 * IsAtMidship are shared state read by those routines, so they must be set before GetMaxSFLC is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using Enums = GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	public partial class LoadCombinationForLngIndependentCylindricalTankModel : LoadCombinationForTankModel
	{
		/// <summary>
		/// Set by the parameterised constructor when the aft bulkhead lies strictly aft of midship
		/// and the forward bulkhead strictly forward of it. GetMaxSfLcMid reads it to choose
		/// between two bulkhead targets and a single middle target.
		/// </summary>
		public bool IsAtMidship { get; set; }
		/// <summary>
		/// Read by GetMaxSFLC to pick the aft, forward or midship shear-force routine.
		/// </summary>
		public Enums.CargoRegionEnum CargoRegion { get; set; }

		/// <summary>
		/// Collision loads keyed by loading pattern number. Patterns 9 and 10 also carry
		/// longitudinal acceleration factors of opposite sign. Patterns not listed get an Undefined
		/// load from GetAdditionalLoad.
		/// </summary>
		private readonly Dictionary<int, AdditionalLoad> _additionalLoads = new Dictionary<int, AdditionalLoad>()
		{
			{ 7, new AdditionalLoad() { LoadType = Enums.AdditionalDesignLoadTypeEnum.Collision } },
			{ 8, new AdditionalLoad() { LoadType = Enums.AdditionalDesignLoadTypeEnum.Collision } },
			{ 9, new AdditionalLoad() { LoadType = Enums.AdditionalDesignLoadTypeEnum.Collision, CollisionLongitudinalAccelerationFactor = 0.5} },
			{ 10, new AdditionalLoad() { LoadType = Enums.AdditionalDesignLoadTypeEnum.Collision, CollisionLongitudinalAccelerationFactor = -0.25 } },
			{ 12, new AdditionalLoad() { LoadType = Enums.AdditionalDesignLoadTypeEnum.Collision } },
		};

		/// <summary>
		/// Heel angles keyed by loading pattern. GetHeelAngle returns 0.0 for any pattern not
		/// listed, so only patterns 7, 8 and 12 are heeled.
		/// </summary>
		private readonly Dictionary<int, double> _heelAngle = new Dictionary<int, double>()
		{
			{ 7, 30 },
			{ 8, 30 },
			{ 12, 30 }
		};

		/// <summary>
		/// Sets none of the values the parameterised constructor derives.
		/// </summary>
		public LoadCombinationForLngIndependentCylindricalTankModel()
		{
		}

		public LoadCombinationForLngIndependentCylindricalTankModel(double ruleLength, double mouldedDepth, double mouldedBreadth, double scantlingDraught, double minimumBallastDraught,
			double damagedDraught, double midshipPosition, double aftBulkheadPosition, double forwardBulkheadPosition, Enums.CargoRegionEnum cargoRegion)
		{
			// The comparisons are strict. With midship at 120, aft bulkhead at 100 and forward
			// bulkhead at 140 this is true; a bulkhead exactly at 120 makes it false.
			IsAtMidship = aftBulkheadPosition < midshipPosition && forwardBulkheadPosition > midshipPosition;
			CargoRegion = cargoRegion;
			double maxNote3Draft = CalcMaxNote3Draft(ruleLength, minimumBallastDraught);

			// Depends on maxNote3Draft, so the draught cap must be computed first.
			LoadingPattern = DefaultLoadingPattern(mouldedBreadth, scantlingDraught, maxNote3Draft, damagedDraught);
		}

		private double CalcMaxNote3Draft(double ruleLength, double minimumBallastDraught)
		{
			// For ruleLength 250 this is 2.0 + 5.0 = 7.0. With a given minimum ballast draught of
			// 6.5, the method returns 6.5, the smaller of the two.
			double ruleMinBallastDraught = 2.0 + 0.02 * ruleLength;
			return Math.Min(ruleMinBallastDraught, minimumBallastDraught);
		}

		private List<LoadCombinationForTank> DefaultLoadingPattern(double mouldedBreadth, double scantlingDraught, double maximumTa3, double damagedDraught)
		{
			// Always builds the midship pattern set, whatever CargoRegion is. Region differences
			// are applied later through GetMaxSFLC.
			return DefaultLoadingPatternMidship(mouldedBreadth, scantlingDraught, maximumTa3, damagedDraught);
		}

		public override Enums.LoadingTypeEnum GetCondition(int lp)
		{
			// Every loading pattern reports Design; lp is not consulted.
			var condition = Enums.LoadingTypeEnum.Design;
			return condition;
		}

		public override double GetWaveVerticalBendingMomentFactor(int lc)
		{
			// The table is rebuilt on each call. Listed keys map to 0.0, and any other lc, for
			// example 4, 5 or 6, falls through to 1.0.
			var lcWaveVerticalBendingMomentFactor = new Dictionary<int, double>
			{
				{1, 0.0},
				{2, 0.0},
				{3, 0.0},
				{7, 0.0},
				{8, 0.0},
				{9, 0.0},
				{10, 0.0},
				{11, 0.0},
				{12, 0.0}
			};
			if (!lcWaveVerticalBendingMomentFactor.ContainsKey(lc))
			{
				return 1.0;
			}
			return lcWaveVerticalBendingMomentFactor[lc];
		}

		public override Enums.HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp)
		{
			// Patterns 7 to 12 take no correction; all others, including 1 to 6, do.
			if (lp == 7 || lp == 8 || lp == 9 || lp == 10 || lp == 11 || lp == 12)
				return Enums.HSRMomentCorrectionEnum.No;
			return Enums.HSRMomentCorrectionEnum.Yes;
		}

		public override Enums.HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int lc)
		{
			// Patterns 1 to 3 and 7 to 12 are excluded from correction. lc does not affect the
			// result, so 4, 5, 6 and any higher number get Yes.
			if ((new int[] {1, 2, 3, 7, 8, 9, 10, 11, 12}).Contains(lp))
				return Enums.HSRMomentCorrectionEnum.No;
			return Enums.HSRMomentCorrectionEnum.Yes;
		}

		public override Enums.HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc)
		{
			// Only pattern 13 is exempt from torsional correction.
			if (lp == 13)
				return Enums.HSRMomentCorrectionEnum.No;
			return Enums.HSRMomentCorrectionEnum.Yes;
		}

		public override bool IsDynamicCondition(int lp)
		{
			// Only patterns 4, 5 and 6 are dynamic.
			return (new[] { 4, 5, 6 }).Contains(lp);
		}

		public override int GetLongitudinalPositionCount()
		{
			return 3;
		}

		public override int GetTransversePositionCount()
		{
			return 2;
		}

		/// <summary>
		/// Both out lists are created here and filled in step, so entry i of maxSfLc pairs with
		/// entry i of targetSfBhd. The return value is that shared length, either 1 or 2.
		/// </summary>
		public override int GetMaxSFLC(int lp, int lc, Enums.HSRHogSagEnum hogsag, out List<bool> maxSfLc,
			out List<Enums.TargetSFBulkheadEnum> targetSfBhd)
		{
			maxSfLc = new List<bool>();
			targetSfBhd = new List<Enums.TargetSFBulkheadEnum>();
			
			if (CargoRegion == Enums.CargoRegionEnum.AftRegion)
				GetMaxSfLcAft(lp, lc, hogsag, maxSfLc, targetSfBhd);
			else if (CargoRegion == Enums.CargoRegionEnum.ForwardRegion)
				GetMaxSfLcFwd(lp, lc, hogsag, maxSfLc, targetSfBhd);
			else // Midship or not specified
				GetMaxSfLcMid(lp, lc, hogsag, maxSfLc, targetSfBhd);

			return maxSfLc.Count;
		}


		/// <summary>
		/// For HO and TF, hogging gives two true entries for the Aft and Forward bulkheads. For NOR
		/// WC and DAM WC, four listed load cases give those two entries. Every other combination
		/// gives one false Middle entry.
		/// </summary>
		private void GetMaxSfLcAft(int lp, int lc, Enums.HSRHogSagEnum hogsag, List<bool> maxSfLc, List<Enums.TargetSFBulkheadEnum> targetSfBhd)
		{
			// The load case is resolved once from lp and lc; only the WC branches use it.
			var loadCase = GetLoadCase(lp, lc);
			switch (lp)
			{
				case 2: // HO
					if (hogsag == Enums.HSRHogSagEnum.Hog)
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 3: // TF
					if (hogsag == Enums.HSRHogSagEnum.Hog)
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 5: // NOR WC
					if ((loadCase == Enums.HSRLoadCaseEnum.MIN_HOGSAG || loadCase == Enums.HSRLoadCaseEnum.LIGHT_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.FULL_CARGO_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.HALF_HOLD_FULL_HEEL))
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 6: // DAM WC
					if ((loadCase == Enums.HSRLoadCaseEnum.MIN_HOGSAG || loadCase == Enums.HSRLoadCaseEnum.LIGHT_HOLD || loadCase == Enums.HSRLoadCaseEnum.FULL_CARGO_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.HALF_HOLD_FULL_HEEL))
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				default:
					maxSfLc.Add(false); 
					targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					break;
			}
		}

		/// <summary>
		/// Unlike the aft routine, TF is selected under Sag, NOR WC only under Hog and DAM WC only
		/// under Sag. Each WC case also narrows to two load cases.
		/// </summary>
		private void GetMaxSfLcMid(int lp, int lc, Enums.HSRHogSagEnum hogsag, List<bool> maxSfLc, List<Enums.TargetSFBulkheadEnum> targetSfBhd)
		{
			var loadCase = GetLoadCase(lp, lc);
			switch (lp)
			{
				case 2: // HO
					if (hogsag == Enums.HSRHogSagEnum.Hog)
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 3: // TF
					if (hogsag == Enums.HSRHogSagEnum.Sag)
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 5: // NOR WC
					if (hogsag == Enums.HSRHogSagEnum.Hog)
					{
						if ((loadCase == Enums.HSRLoadCaseEnum.LIGHT_HOLD || loadCase == Enums.HSRLoadCaseEnum.HALF_HOLD_FULL_HEEL))
						{
							// A tank spanning midship targets both bulkheads. Otherwise a single
							// true entry targets the middle, so the returned count drops from 2 to
							// 1 while the entry is still flagged.
							if (IsAtMidship)
							{
								maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
								maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
							}
							else
							{
								maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
							}
						}
						else
						{
							maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
						}
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 6: // DAM WC
					if (hogsag == Enums.HSRHogSagEnum.Sag)
					{
						if ((loadCase == Enums.HSRLoadCaseEnum.MIN_HOGSAG || loadCase == Enums.HSRLoadCaseEnum.FULL_CARGO_HOLD))
						{
							if (IsAtMidship)
							{
								maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
								maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
							}
							else
							{
								maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
							}
						}
						else
						{
							maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
						}
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				default:
					maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					break;
			}
		}

		/// <summary>
		/// Matches the aft routine except that HO is selected under Sag instead of Hog.
		/// </summary>
		private void GetMaxSfLcFwd(int lp, int lc, Enums.HSRHogSagEnum hogsag, List<bool> maxSfLc, List<Enums.TargetSFBulkheadEnum> targetSfBhd)
		{
			var loadCase = GetLoadCase(lp, lc);
			switch (lp)
			{
				case 2: // HO
					if (hogsag == Enums.HSRHogSagEnum.Sag)
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 3: // TF
					if (hogsag == Enums.HSRHogSagEnum.Hog)
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 5: // NOR WC
					if ((loadCase == Enums.HSRLoadCaseEnum.MIN_HOGSAG || loadCase == Enums.HSRLoadCaseEnum.LIGHT_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.FULL_CARGO_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.HALF_HOLD_FULL_HEEL))
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				case 6: // DAM WC
					if ((loadCase == Enums.HSRLoadCaseEnum.MIN_HOGSAG || loadCase == Enums.HSRLoadCaseEnum.LIGHT_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.FULL_CARGO_HOLD ||
						 loadCase == Enums.HSRLoadCaseEnum.HALF_HOLD_FULL_HEEL))
					{
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Aft);
						maxSfLc.Add(true); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Forward);
					}
					else
					{
						maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					}

					break;
				default:
					maxSfLc.Add(false); targetSfBhd.Add(Enums.TargetSFBulkheadEnum.Middle);
					break;
			}
		}

		public override AdditionalLoad GetAdditionalLoad(int lp)
		{
			AdditionalLoad additionalLoad;
			// Unlisted patterns get a fresh Undefined load rather than null, so callers can always
			// read LoadType.
			if (_additionalLoads.TryGetValue(lp, out additionalLoad))
			{
				return additionalLoad;
			}
			return new AdditionalLoad() {LoadType = Enums.AdditionalDesignLoadTypeEnum.Undefined};
		}

		public override double GetHeelAngle(int lp)
		{
			return !_heelAngle.ContainsKey(lp) ? 0.0 : _heelAngle[lp];
		}

		public override Enums.HSRLoadScenarioEnum GetLoadScenario(int lp, int lc)
		{
			// Harbour_S is kept only for patterns outside 1 to 12, such as 13. Every listed
			// pattern maps to Seagoing_Ex regardless of lc.
			var loadScenario = Enums.HSRLoadScenarioEnum.Harbour_S;
			switch (lp)
			{
				case 1: // HA
				case 2: // HO
				case 3: // TF
					loadScenario = Enums.HSRLoadScenarioEnum.Seagoing_Ex;
					break;
				case 4: // SO WC
				case 5: // NOR WC
				case 6: // DAM WC
					loadScenario = Enums.HSRLoadScenarioEnum.Seagoing_Ex;
					break;
				case 7: // SO ST
				case 8: // HO ST
				case 9: // TF 
				case 10: // TA
				case 11: // PS
				case 12: // SB
					loadScenario = Enums.HSRLoadScenarioEnum.Seagoing_Ex;
					break;
			} // end switch

			return loadScenario;
		}
	}
}
