using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	public enum Side
	{
		Center,
		Port,
		Starboard
	}

	/// <summary>A position in the three-hold model: aft of, at and forward of the middle hold.</summary>
	public enum LongitudinalPosition
	{
		Aft,
		Middle,
		Forward
	}

	/// <summary>Where a value of a pattern sits: the compartment kind, its side and its position along the three holds.</summary>
	public struct PatternPosition
	{
		public CSRCompartmentTypeEnum CompartmentType;
		public Side Side;
		public LongitudinalPosition LongitudinalPosition;

		public override string ToString() => CompartmentType + " " + Side + " " + LongitudinalPosition;
	}

	/// <summary>Values (compartments, or the load each gets) by compartment kind, side and longitudinal position.</summary>
	public class Pattern<T>
	{
		public Dictionary<PatternPosition, T> Positions { get; set; } = new Dictionary<PatternPosition, T>();

		/// <summary>The values at aft, middle and forward, in that order.</summary>
		public Pattern<T> AddPatternFor(CSRCompartmentTypeEnum compartmentType, Side side, params T[] aftMiddleForward)
		{
			for (var i = 0; i < aftMiddleForward.Length && i < 3; i++)
				AddPosition(compartmentType, side, (LongitudinalPosition)i, aftMiddleForward[i]);
			return this;
		}

		public Pattern<T> AddPosition(CSRCompartmentTypeEnum compartmentType, Side side, LongitudinalPosition longitudinalPosition, T value)
		{
			Positions[new PatternPosition { CompartmentType = compartmentType, Side = side, LongitudinalPosition = longitudinalPosition }] = value;
			return this;
		}

		public T GetPosition(Side side, LongitudinalPosition longitudinalPosition, CSRCompartmentTypeEnum compartmentType)
		{
			T value;
			Positions.TryGetValue(new PatternPosition { CompartmentType = compartmentType, Side = side, LongitudinalPosition = longitudinalPosition }, out value);
			return value;
		}
	}

	public interface ILoadCombinationForOreHoldView
	{
		LoadCombinationForOreHoldPresenter Presenter { get; }
		Dictionary<string, IDecimalExpressionControl> DraughtControl { get; }
		Dictionary<string, IDecimalExpressionControl> MetacentricHeightControl { get; }
		Dictionary<string, IDecimalExpressionControl> RollRadiusOfGyrationControl { get; }
		Dictionary<string, ILoadCaseControl> LoadCaseControl { get; }
		List<ImageControl> ImageControls { get; }
		ITargetPositionsControl TargetPositionsControl { get; }
		ICheckBoxControl IsWaterBallastAcrossEmptyHoldFullControl { get; }
		DecimalExpressionControl BcLiqCat1DensityControl { get; }
		DecimalExpressionControl BcLiqCat2DensityControl { get; }
		void ShowAdditionalLoadCombinationsForEmptyHold();
		void ShowAdditionalLoadCombinationsForLoadedHold();
		void ShowBcLiqCategoryDensity(bool isCategory2, double density);
		bool DialogIsConfirmed(IWin32Window parentWindow);
	}
}
