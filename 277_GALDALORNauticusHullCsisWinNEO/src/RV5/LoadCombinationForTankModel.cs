/*
 * Gives the FE editor a read-only, 1-based view of a tank dialog's loading patterns through
 * ILoadCombinationTankModel. Every per-pattern query goes through GetLoadingPattern. Per-load-case
 * queries first turn the case number into an HSRLoadCaseEnum by taking the pattern's distinct load
 * cases in order, then find the matching DesignLoad for the hog or sag shape. Missing contents and
 * unticked combinations fall back to neutral values: empty hold, factor 1.0. Answers that depend
 * on the tank kind are left abstract or virtual for subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>How the shear force of a load combination is adjusted: the two maxima at the aft/forward bulkhead, the calculated maximum, or only where the target is exceeded.</summary>
	public enum ShearForceAdjustment
	{
		None = 0,
		MaxAft = 1,
		MaxForward = 2,
		MaxCalculate = 3,
		OnlyIfTargetExceeded = 4
	}

	/// <summary>What the FE editor reads from a tank load combination dialog's model (patterns and load cases are 1-based).</summary>
	public interface ILoadCombinationTankModel
	{
		double GetCargoDensity();
		double GetBallastDensity();
		double GetPressureValveSettingCargoTanks();
		double GetPressurePoNormalOperationTanks();
		double GetPressureValveSettingBallastTanks();
		string GetTargetPositions();
		int GetLoadingPatternCount();
		double GetDraught(int lp);
		double GetGM(int lp);
		double Getkr(int lp);
		double GetWaveVerticalBendingMomentFactor(int lp);
		double GetHeelAngle(int lp);
		AdditionalLoad GetAdditionalLoad(int lp);
		HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp);
		int GetLoadCaseCount(int lp);
		bool IsLoadCombinationSelected(int lp, int lc, HSRHogSagEnum hogsag);
		HSRLoadCaseEnum GetLoadCase(int lp, int lc);
		HSRLoadScenarioEnum GetLoadScenario(int lp, int lc);
		LoadingTypeEnum GetCondition(int lp);
		HSRShearForceCorrectionEnum GetShearForceCorrectionType(int lp, int lc, HSRHogSagEnum hogsag);
		HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int lc);
		HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc);
		double GetBendingMomentFactor(int lp, int lc, HSRHogSagEnum hogsag);
		double GetShearForceFactor(int lp, int lc, HSRHogSagEnum hogsag);
		int GetMaxSFLC(int lp, int lc, HSRHogSagEnum hogsag, out List<bool> maxSFLC, out List<TargetSFBulkheadEnum> targetSFBhd);
		string GetLoadCombinationName(int lp, int lc, HSRHogSagEnum hogsag, int namePrefixNumber, int loadCombinationCount, TargetSFBulkheadEnum targetSFBhd);
		int GetTransversePositionCount();
		CompLoadTypeEnum GetCargoTankContent(int lp, int longitudinalPosition, int transversePosition);
		CompLoadTypeEnum GetBallastTankContent(int lp, int position);
		CompLoadTypeEnum GetFuelOilTankContent(int lp, int position);
		CompLoadTypeEnum GetSpaceAroundIndependentTankContent(int lp, int position);
	}

	/// <summary>
	/// The loading patterns of a tank dialog (LoadingPattern, one LoadCombinationForTank each) with the densities and pressures; the
	/// rule answers per pattern (scenario, condition, corrections, shear force targets) come from the tank kind.
	/// </summary>
	public abstract class LoadCombinationForTankModel : LoadCombinationModel, ILoadCombinationTankModel
	{
		public List<LoadCombinationForTank> LoadingPattern { get; set; } = new List<LoadCombinationForTank>();
		public double Density { get; set; }
		public double BallastDensity { get; set; }
		public double PressureValveSettingCargoTank { get; set; }
		public double PressurePoNormalOperationTank { get; set; }
		public double PressureValveSettingBallastTank { get; set; }

		/// <summary>
		/// lp is 1-based, so pattern 1 is LoadingPattern[0]. A value of 0 or one above Count throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public LoadCombinationForTank GetLoadingPattern(int lp) => LoadingPattern[lp - 1];

		/// <summary>Patterns named LC1, LC2 ... with no load cases and no contents (every tank empty).</summary>
		protected static List<LoadCombinationForTank> EmptyLoadingPatterns(int count) =>
			Enumerable.Range(1, count).Select(i => new LoadCombinationForTank { Name = "LC" + i }).ToList();
		public int GetLoadingPatternCount() => LoadingPattern.Count;

		public double GetCargoDensity() => Density;
		public double GetBallastDensity() => BallastDensity;
		public double GetPressureValveSettingCargoTanks() => PressureValveSettingCargoTank;
		public double GetPressurePoNormalOperationTanks() => PressurePoNormalOperationTank;
		public double GetPressureValveSettingBallastTanks() => PressureValveSettingBallastTank;
		/// <summary>
		/// TargetPositions comes from LoadCombinationModel and is the ';'-joined positions string.
		/// </summary>
		public string GetTargetPositions() => TargetPositions;
		public double GetDraught(int lp) => GetLoadingPattern(lp).Draught;
		public double GetGM(int lp) => GetLoadingPattern(lp).MetacentricHeight;
		public double Getkr(int lp) => GetLoadingPattern(lp).RollRadiusOfGyration;

		/// <summary>The pattern's load cases, each once, in the order of its design loads.</summary>
		private List<HSRLoadCaseEnum> LoadCases(int lp) => GetLoadingPattern(lp).DesignLoads.Select(d => d.LoadCase).Distinct().ToList();
		/// <summary>
		/// Looks up the lc-th distinct case of the pattern with the given shape. The result is null
		/// when that case is ticked only for the other shape.
		/// </summary>
		private DesignLoad GetDesignLoad(int lp, int lc, HSRHogSagEnum hogsag) =>
			GetLoadingPattern(lp).DesignLoads.FirstOrDefault(d => d.LoadCase == GetLoadCase(lp, lc) && d.BendingMomentShape == hogsag);

		public int GetLoadCaseCount(int lp) => LoadCases(lp).Count;
		/// <summary>
		/// lc is 1-based over the distinct cases, in order of first appearance. With design loads
		/// [A hog, B hog, A sag], lc 1 is A and lc 2 is B, and the count is 2.
		/// </summary>
		public HSRLoadCaseEnum GetLoadCase(int lp, int lc) => LoadCases(lp)[lc - 1];
		public bool IsLoadCombinationSelected(int lp, int lc, HSRHogSagEnum hogsag) => GetDesignLoad(lp, lc, hogsag) != null;
		/// <summary>
		/// An unticked combination reports factor 1.0 instead of failing. IsLoadCombinationSelected
		/// tells the two apart.
		/// </summary>
		public double GetBendingMomentFactor(int lp, int lc, HSRHogSagEnum hogsag) => GetDesignLoad(lp, lc, hogsag)?.BendingMomentFactor ?? 1.0;
		public double GetShearForceFactor(int lp, int lc, HSRHogSagEnum hogsag) => GetDesignLoad(lp, lc, hogsag)?.ShearForceFactor ?? 1.0;

		/// <summary>Where a load case gives more than one shear force target, the name tells them apart by "_Aft"/"_Fwd".</summary>
		public string GetLoadCombinationName(int lp, int lc, HSRHogSagEnum hogsag, int namePrefixNumber, int loadCombinationCount, TargetSFBulkheadEnum targetSFBhd)
		{
			// Only when a load case yields two or more combinations does the bulkhead pick the
			// adjustment: Aft gives MaxAft, Forward gives MaxForward, anything else gives None. A
			// single combination always gets None.
			var adjustment = loadCombinationCount < 2 ? ShearForceAdjustment.None
				: targetSFBhd == TargetSFBulkheadEnum.Aft ? ShearForceAdjustment.MaxAft
				: targetSFBhd == TargetSFBulkheadEnum.Forward ? ShearForceAdjustment.MaxForward : ShearForceAdjustment.None;
			// The naming itself is done by LoadCombinationModel's overload, which receives the
			// pattern's name and the chosen adjustment.
			return GetLoadCombinationName(GetLoadingPattern(lp).Name, GetLoadCase(lp, lc), hogsag, namePrefixNumber, adjustment);
		}

		/// <summary>
		/// A null pattern or a position outside 1..Length reads as EmptyHold. With a three-entry
		/// pattern, position 4 gives EmptyHold.
		/// </summary>
		private static CompLoadTypeEnum At(CompLoadTypeEnum[] pattern, int position) =>
			pattern != null && position >= 1 && position <= pattern.Length ? pattern[position - 1] : CompLoadTypeEnum.EmptyHold;

		public CompLoadTypeEnum GetCargoTankContent(int lp, int longitudinalPosition, int transversePosition)
		{
			var cargo = GetLoadingPattern(lp).CargoPattern;
			// The cargo pattern is indexed longitudinal first, then transverse. Either index out
			// of range, or a missing row, gives EmptyHold.
			return cargo != null && longitudinalPosition >= 1 && longitudinalPosition <= cargo.Length ? At(cargo[longitudinalPosition - 1], transversePosition) : CompLoadTypeEnum.EmptyHold;
		}
		public CompLoadTypeEnum GetBallastTankContent(int lp, int position) => At(GetLoadingPattern(lp).BallastPattern, position);
		public CompLoadTypeEnum GetFuelOilTankContent(int lp, int position) => At(GetLoadingPattern(lp).FuelOilPattern, position);
		public CompLoadTypeEnum GetSpaceAroundIndependentTankContent(int lp, int position) => At(GetLoadingPattern(lp).SpaceAroundPattern, position);

		/// <summary>
		/// Defaults for tank kinds that do not override them: wave bending factor 1.0, no heel, and
		/// shear force correction always applied.
		/// </summary>
		public virtual double GetWaveVerticalBendingMomentFactor(int lp) => 1.0;
		public virtual double GetHeelAngle(int lp) => 0.0;
		public virtual HSRShearForceCorrectionEnum GetShearForceCorrectionType(int lp, int lc, HSRHogSagEnum hogsag) => HSRShearForceCorrectionEnum.Yes;

		/// <summary>
		/// These are the rule answers that differ by tank kind and are supplied by each subclass.
		/// </summary>
		public abstract int GetMaxSFLC(int lp, int lc, HSRHogSagEnum hogsag, out List<bool> maxSFLC, out List<TargetSFBulkheadEnum> targetSFBhd);
		public abstract LoadingTypeEnum GetCondition(int lp);
		public abstract HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp);
		public abstract HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int lc);
		public abstract HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int lc);
		public abstract bool IsDynamicCondition(int lp);
		public abstract int GetLongitudinalPositionCount();
		public abstract int GetTransversePositionCount();
		public abstract AdditionalLoad GetAdditionalLoad(int lp);
		public abstract HSRLoadScenarioEnum GetLoadScenario(int lp, int lc);
	}
}
