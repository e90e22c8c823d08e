using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	// The rule tables of the tank dialogs' default loading patterns stand in no file: each dialog's patterns start empty (named as
	// their buttons LC1, LC2 ..., no load cases, tanks empty) and the user enters draughts and load cases in the dialog.
	public partial class LoadCombinationForAftMembraneTankModel
	{
		private List<LoadCombinationForTank> DefaultLoadingPattern() => EmptyLoadingPatterns(7);
	}

	public partial class LoadCombinationForForwardMembraneTankModel
	{
		private List<LoadCombinationForTank> DefaultLoadingPattern() => EmptyLoadingPatterns((int)OperationTypeEnum.ApproSeaStateHCheckPCompPartHTankFull + 1);
	}

	public partial class LoadCombinationForMidshipMembraneTankModel
	{
		private List<LoadCombinationForTank> DefaultLoadingPattern(double mouldedBreadth, double scantlingDraught, double minimumSeagoingDraught, double minimumHarbourDraught) =>
			EmptyLoadingPatterns(5);
	}

	public partial class LoadCombinationForLngIndependentCylindricalTankModel
	{
		private List<LoadCombinationForTank> DefaultLoadingPatternMidship(double mouldedBreadth, double scantlingDraught, double maximumTa3, double damagedDraught) =>
			EmptyLoadingPatterns(12);
	}

	public partial class LoadCombinationForMidshipIndependentTankModel
	{
		private List<LoadCombinationForTank> DefaultLoadingPatternAft202009(double mouldedBreadth, double scantlingDraught, double maximumTa3, double damagedDraught) =>
			EmptyLoadingPatterns(13);
		private List<LoadCombinationForTank> DefaultLoadingPatternFwd202009(double mouldedBreadth, double scantlingDraught, double maximumTa3, double damagedDraught) =>
			EmptyLoadingPatterns(13);
		private List<LoadCombinationForTank> DefaultLoadingPatternMid202009(double mouldedBreadth, double scantlingDraught, double maximumTa3, double damagedDraught) =>
			EmptyLoadingPatterns(13);
	}

	/// <summary>The forward membrane tank dialog's loading patterns, by their index in the dialog (pattern number - 1).</summary>
	public enum OperationTypeEnum
	{
		Full = 0,
		VoyageFullPartPVTFull = 1,
		HullCheckPCompPartHTankFullCargo = 2,
		HullCheckPCompPartHTankFullSea = 3,
		ApproSeaStateFull = 5,
		ApproSeaStateHCheckPCompPartHTankFull = 7
	}
}
