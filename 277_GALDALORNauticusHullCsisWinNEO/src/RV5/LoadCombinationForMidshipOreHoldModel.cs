using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// The midship ore hold's load combinations: LC1..LC14, with LC15E/LC16E where the hold may be empty in the alternate condition
	/// and LC15F where the holds beside it may be; they start empty (the rule tables stand in no file) and the user enters them.
	/// The shear force is adjusted only where a target is exceeded.
	/// </summary>
	[Serializable]
	public class LoadCombinationForMidshipOreHoldModel : LoadCombinationForOreHoldModel
	{
		public LoadCombinationForMidshipOreHoldModel()
		{
		}

		public LoadCombinationForMidshipOreHoldModel(bool isMidshipWithinMiddleCargoHold, bool isEmptyHoldInAlternateCondition, bool isLoadedHoldInAlternateCondition,
			bool hasVoidSpace, double scantlingDraught, double normalBallastDraught, double heavyBallastDraught, double damagedDraught,
			double maximumEmptySeaDraught, double maximumEmptyHarbourDraught, double minimumFullHarbourDraught, double mouldedBreadth)
		{
			IsWaterBallastTankAcrossEmptyHoldFull = false;
			LoadCombinations = LoadCombinationForOreDefaults.Empty(Enumerable.Range(1, 14).Select(i => "LC" + i));
			if (isEmptyHoldInAlternateCondition)
				LoadCombinations.AddRange(LoadCombinationForOreDefaults.Empty("LC15E", "LC16E"));
			if (isLoadedHoldInAlternateCondition)
				LoadCombinations.AddRange(LoadCombinationForOreDefaults.Empty("LC15F"));
		}

		public override IEnumerable<ShearForceAdjustment> GetShearForceAdjustments(string loadCombinationName, DesignLoad designLoad)
		{
			return new[] { ShearForceAdjustment.OnlyIfTargetExceeded };
		}
	}
}
