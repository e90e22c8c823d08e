/*
 * Builds the list of load combinations for an aft ore hold and chooses, for each combination name
 * and design load, which shear force adjustments apply. The constructor clears the flag for the
 * water ballast tank across the empty hold, then stores the default list. That list holds the
 * standard combinations first, with extra sets appended according to two alternate-condition
 * flags. GetShearForceAdjustments is a fixed lookup by name, refined for some names by bending
 * moment shape and load case.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
  [Serializable]
  public partial class LoadCombinationForAftOreHoldModel : LoadCombinationForOreHoldModel
    {
    public LoadCombinationForAftOreHoldModel(
      bool isEmptyHoldInAlternateCondition,
      bool isLoadedHoldInAlternateCondition,
      double scantlingDraught,
      double normalBallastDraught,
      double heavyBallastDraught,
      double damagedDraught,
      double maximumEmptySeaDraught,
      double maximumEmptyHarbourDraught,
      double minimumFullHarbourDraught,
      double mouldedBreadth)
      {
      // The water ballast tank across the empty hold is taken as not full for this hold's default
      // combinations.
      IsWaterBallastTankAcrossEmptyHoldFull = false;

      LoadCombinations = DefaultLoadCombinations(
        isEmptyHoldInAlternateCondition,
        isLoadedHoldInAlternateCondition,
        scantlingDraught,
        normalBallastDraught,
        heavyBallastDraught,
        damagedDraught,
        maximumEmptySeaDraught,
        maximumEmptyHarbourDraught,
        minimumFullHarbourDraught,
        mouldedBreadth);
      }

    private List<LoadCombinationForOre> DefaultLoadCombinations(
      bool isEmptyHoldInAlternateCondition,
      bool isLoadedHoldInAlternateCondition,
      double scantlingDraught,
      double normalBallastDraught,
      double heavyBallastDraught,
      double damagedDraught,
      double maximumEmptySeaDraught,
      double maximumEmptyHarbourDraught,
      double minimumFullHarbourDraught,
      double mouldedBreadth)
      {

      // Standard combinations come first, so any extras added below are appended after them and
      // never displace them.
      List<LoadCombinationForOre> combinations = StandardLoadCombinations(
        scantlingDraught,
        normalBallastDraught,
        heavyBallastDraught,
        damagedDraught,
        maximumEmptySeaDraught,
        maximumEmptyHarbourDraught,
        minimumFullHarbourDraught,
        mouldedBreadth);

      // Both flags may be true; then the empty-hold extras are added before the full-hold extras.
      if (isEmptyHoldInAlternateCondition)
        {
        combinations.AddRange(AdditionalLoadCombinationsForEmptyHold(mouldedBreadth));
        }

      if (isLoadedHoldInAlternateCondition)
        {
        combinations.AddRange(AdditionalLoadCombinationsForFullHold(mouldedBreadth));
        }

      return combinations;
      }

    /// <summary>
    /// Returns MaxCalculate only for certain shape and load case pairs, otherwise
    /// OnlyIfTargetExceeded, except LC9 and LC10, which get two fixed adjustments.
    /// </summary>
    public override IEnumerable<ShearForceAdjustment> GetShearForceAdjustments(string loadCombinationName, DesignLoad designLoad)
      {
      // Names are matched exactly and case-sensitively, so "lc1a" would reach the default branch.
      switch (loadCombinationName)
        {
        case "LC1a":
        case "LC3a":
        case "LC8a":
        case "LC1b":
        case "LC3b":
        case "LC8b":
        case "LC11":
        case "LC12":
        case "LC13":
        case "LC14":
        case "LC6":
        case "LC16E":
          return new ShearForceAdjustment[]
            {
            ShearForceAdjustment.OnlyIfTargetExceeded
            };

        // For example, LC2a with Sag and Head gives MaxCalculate, while LC2a with Hog gives
        // OnlyIfTargetExceeded.
        case "LC2a":
        case "LC2b":
          if (designLoad.BendingMomentShape == HSRHogSagEnum.Sag)
            {
            //Sagging
            if (designLoad.LoadCase == HSRLoadCaseEnum.FULL_CARGO_HOLD || designLoad.LoadCase == HSRLoadCaseEnum.Head)
              {
              return new ShearForceAdjustment[]
                {
                ShearForceAdjustment.MaxCalculate
                };
              }
            }

          return new ShearForceAdjustment[]
            {
            ShearForceAdjustment.OnlyIfTargetExceeded
            };

        // Hog with Root or EmptyHold, or Sag with FULL_CARGO_HOLD or Head, gives MaxCalculate;
        // every other pair falls through to OnlyIfTargetExceeded.
        case "LC4":
        case "LC5":
        case "LC7":
        case "LC15F":
        case "LC15E":
          if (designLoad.BendingMomentShape == HSRHogSagEnum.Hog)
            {
            //Hogging
            if (designLoad.LoadCase == HSRLoadCaseEnum.Root || designLoad.LoadCase == HSRLoadCaseEnum.EmptyHold)
              {
              return new ShearForceAdjustment[]
                {
                ShearForceAdjustment.MaxCalculate
                };
              }
            }

          if (designLoad.BendingMomentShape == HSRHogSagEnum.Sag)
            {
            //Sagging
            if (designLoad.LoadCase == HSRLoadCaseEnum.FULL_CARGO_HOLD || designLoad.LoadCase == HSRLoadCaseEnum.Head)
              {
              return new ShearForceAdjustment[]
                {
                ShearForceAdjustment.MaxCalculate
                };
              }
            }

          return new ShearForceAdjustment[]
            {
            ShearForceAdjustment.OnlyIfTargetExceeded
            };

        // Two adjustments are returned together, aft first, then forward.
        case "LC10":
        case "LC9":
          return new ShearForceAdjustment[]
            {
            ShearForceAdjustment.MaxAft,
            ShearForceAdjustment.MaxForward
            };


        // Any name not listed above, including null, throws instead of returning an empty
        // sequence.
        default:
          throw new KeyNotFoundException(string.Format("Shear force adjustment for load combination {0} is not defined.", loadCombinationName));
        }
      }

    }
}
