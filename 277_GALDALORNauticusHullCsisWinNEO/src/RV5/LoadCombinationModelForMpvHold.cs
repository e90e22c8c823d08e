/*
 * Holds the settings for the MpvHold load combinations: the combination list, hatch cover reaction
 * forces, densities, and crane and block load values. It maps combination names "LC1" to "LC15"
 * onto the data each one needs. Per combination name, callers ask for its shear force adjustments,
 * hold contents, block load factors and crane direction factor, then turn each adjustment into a
 * correction flag and a target bulkhead. Name lookups are exact, case-sensitive string matches.
 * GetShearForceAdjustments throws on an unknown name, while the other lookups fall back to no
 * load, zero factors or +1.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;

[Serializable]
public partial class LoadCombinationModelForMpvHold : LoadCombinationModel
{
    /// <summary>
    /// Leaves both lists null and both densities at 0, so an instance built this way needs its
    /// properties set before LoadCombinations or HatchCoverReactionForces are enumerated.
    /// </summary>
    public LoadCombinationModelForMpvHold()
    {
    }

    /// <summary>
    /// Starts with an empty reaction force list, cargo density 1.0 and ballast density 1.025, then
    /// builds the standard combination list from the three ship dimensions given.
    /// </summary>
    public LoadCombinationModelForMpvHold(double scantlingDraught, double deepestBallastDraught, double moldedBreadth)
    {
        this.HatchCoverReactionForces = new List<HatchCoverReactionForce>();
        this.CargoDensity = 1.0;
        this.BallastDensity = 1.025;
        this.LoadCombinations = DefaultLoadCombinations(scantlingDraught, deepestBallastDraught, moldedBreadth);
    }

    public List<LoadCombinationForMpv> LoadCombinations { get; set; }
    public List<HatchCoverReactionForce> HatchCoverReactionForces { get; set; }
    public double CargoDensity { get; set; }
    public double BallastDensity { get; set; }
    
    public double DefaultCraneForce { get; set; }
    public double DefaultCraneMoment { get; set; }
    public double DefaultCrane1X { get; set; }
    public double DefaultCrane2X { get; set; }
    public double DefaultCrane1Y { get; set; }
    public double DefaultCrane2Y { get; set; }
    public double DefaultCrane1Z { get; set; }
    public double DefaultCrane2Z { get; set; }
    public double BlockLoadDeckMass { get; set; }
    public double BlockLoadTweenMass { get; set; }
    public double BlockLoadInnerMass { get; set; }
    public double BlockLoadDeckPressure { get; set; }
    public double BlockLoadTweenPressure { get; set; }
    public double BlockLoadInnerPressure { get; set; }
    public double BlockLoadHeightDeck { get; set; }
    public double BlockLoadHeightTween { get; set; }
    public double BlockLoadHeightInner { get; set; }
    public string BlockLoadingAreaInnerB { get; set; }

    /// <summary>
    /// None and any unlisted value map to No. The three Max adjustments all map to Yes, and
    /// OnlyIfTargetExceeded passes through as the conditional correction.
    /// </summary>
    public HSRShearForceCorrectionEnum ShearForceCorrection(ShearForceAdjustment shearForceAdjustment)
    {
        return shearForceAdjustment switch
        {
            ShearForceAdjustment.None => HSRShearForceCorrectionEnum.No,
            ShearForceAdjustment.MaxAft or ShearForceAdjustment.MaxForward or ShearForceAdjustment.MaxCalculate => HSRShearForceCorrectionEnum.Yes,
            ShearForceAdjustment.OnlyIfTargetExceeded => HSRShearForceCorrectionEnum.OnlyIfTargetExceeded,
            _ => HSRShearForceCorrectionEnum.No
        };
    }

    /// <summary>
    /// Only the three Max adjustments name a target bulkhead. None and OnlyIfTargetExceeded give
    /// Undefined, which pairs with the No or conditional result from ShearForceCorrection.
    /// </summary>
    public TargetSFBulkheadEnum TargetShearForceCorrectionBulkhead(ShearForceAdjustment shearForceAdjustment)
    {
        return shearForceAdjustment switch
        {
            ShearForceAdjustment.MaxAft => TargetSFBulkheadEnum.Aft,
            ShearForceAdjustment.MaxForward => TargetSFBulkheadEnum.Forward,
            ShearForceAdjustment.MaxCalculate => TargetSFBulkheadEnum.Calculate,
            _ => TargetSFBulkheadEnum.Undefined
        };
    }
    
    private List<LoadCombinationForMpv> DefaultLoadCombinations(double scantlingDraught, double deepestBallastDraught,
        double moldedBreadth)
    {
        return StandardLoadCombinations(scantlingDraught, deepestBallastDraught, moldedBreadth);
    }

    /// <summary>
    /// For LC1 and LC2 the result depends on the design load case. The four engine speed cases
    /// return two adjustments, MaxAft then MaxForward, so a caller looping over the result handles
    /// both ends. The two draught cases return only OnlyIfTargetExceeded, and any other case throws
    /// ArgumentException. LC3 to LC15 return OnlyIfTargetExceeded without reading designLoad, and
    /// any other name, including lowercase "lc1", throws KeyNotFoundException.
    /// </summary>
    public IEnumerable<ShearForceAdjustment> GetShearForceAdjustments(string loadCombinationName, DesignLoad designLoad)
    {
        return loadCombinationName switch
        {
            "LC1" 
            or 
            "LC2" => designLoad.LoadCase switch
            {
                HSRLoadCaseEnum.ALLENGINES_FULL_SPEED_AHEAD
                or 
                HSRLoadCaseEnum.ALLENGINES_HALF_SPEED_AHEAD
                or 
                HSRLoadCaseEnum.ONE_ENGINE_FULL_SPEED_START_ASTERN
                or
                HSRLoadCaseEnum.ONE_ENGINE_HALF_SPEED_START_ASTERN => new ShearForceAdjustment[]
                {
                    ShearForceAdjustment.MaxAft,
                    ShearForceAdjustment.MaxForward
                },
                HSRLoadCaseEnum.FULL_SCANTLING_DRAUGHTS
                or 
                HSRLoadCaseEnum.BALLAST_WATER_DRAUGHTS => new ShearForceAdjustment[]
                {
                    ShearForceAdjustment.OnlyIfTargetExceeded
                },
                _ => throw new ArgumentException("Load case is not covered by the rule")
            },
            "LC3"
            or 
            "LC4"
            or
            "LC5"
            or
            "LC6" 
            or 
            "LC7" 
            or 
            "LC8" 
            or 
            "LC9" 
            or 
            "LC10" 
            or 
            "LC11" 
            or 
            "LC12" 
            or 
            "LC13"
            or 
            "LC14" 
            or 
            "LC15" => new ShearForceAdjustment[]
            {
                ShearForceAdjustment.OnlyIfTargetExceeded
            },
            _ => throw new KeyNotFoundException("Shear force adjustment for load combination " + loadCombinationName + " is not defined.")
        };
    }

    /// <summary>
    /// Returns the same mapping as TargetShearForceCorrectionBulkhead.
    /// </summary>
    public TargetSFBulkheadEnum TargeShearForceCorrectionBulkhead(ShearForceAdjustment shearForceAdjustment)
    {
        return shearForceAdjustment switch
        {
            ShearForceAdjustment.MaxAft => TargetSFBulkheadEnum.Aft,
            ShearForceAdjustment.MaxForward => TargetSFBulkheadEnum.Forward,
            ShearForceAdjustment.MaxCalculate => TargetSFBulkheadEnum.Calculate,
            _ => TargetSFBulkheadEnum.Undefined
        };
    }

    /// <summary>
    /// LC5 loads the hold as a filled bulk hold and LC7 with water ballast. LC1 to LC4, LC6, LC8
    /// and LC9 leave it empty. LC10 to LC15 and unknown names give ctNoLoad instead of throwing.
    /// </summary>
    public CompLoadTypeEnum GetHoldContents(string loadCombinationName)
    {
        return loadCombinationName switch
        {
            "LC1" => CompLoadTypeEnum.EmptyHold,
            "LC2" => CompLoadTypeEnum.EmptyHold,
            "LC3" => CompLoadTypeEnum.EmptyHold,
            "LC4" => CompLoadTypeEnum.EmptyHold,
            "LC5" => CompLoadTypeEnum.FilledBulkHold,
            "LC6" => CompLoadTypeEnum.EmptyHold,
            "LC7" => CompLoadTypeEnum.WB,
            "LC8" => CompLoadTypeEnum.EmptyHold,
            "LC9" => CompLoadTypeEnum.EmptyHold,
            "LC10" => CompLoadTypeEnum.ctNoLoad,
            "LC11" => CompLoadTypeEnum.ctNoLoad,
            "LC12" => CompLoadTypeEnum.ctNoLoad,
            "LC13" => CompLoadTypeEnum.ctNoLoad,
            "LC14" => CompLoadTypeEnum.ctNoLoad,
            "LC15" => CompLoadTypeEnum.ctNoLoad,
            _ => CompLoadTypeEnum.ctNoLoad,
        };
    }
    
    public void GetBlockLoadFactors(string loadCombinationName, out double ibAftFore, out double ibMiddle,
        out double tweenAftFore, out double tweenMiddle, out double deckAftFore, out double deckMiddle)

    {
        // All six factors start at zero, so LC5, LC7, LC10, LC11 and unknown names return all
        // zeros, and each case below sets only its non-zero factors.
        tweenAftFore = 0.0;
        tweenMiddle = 0.0;
        deckAftFore = 0.0;
        deckMiddle = 0.0;
        ibAftFore = 0.0;
        ibMiddle = 0.0;

        switch (loadCombinationName)
        {
            case "LC1":
                ibMiddle = 1.0;
                break;
            case "LC2":
                ibAftFore = 1.0;
                break;
            case "LC3":
                // Deck factors appear only in LC3 and LC4, at 0.8 alongside a full inner bottom
                // factor in the same region.
                deckMiddle = 0.8;
                ibMiddle = 1.0;
                break;
            case "LC4":
                deckAftFore = 0.8;
                ibAftFore = 1.0;
                break;
            // LC6 is the only case that loads the tween deck, and it splits the inner bottom
            // evenly: tweenMiddle 1.0, ibAftFore 0.5, ibMiddle 0.5.
            case "LC6":
                tweenMiddle = 1.0;
                ibAftFore = 0.5;
                ibMiddle = 0.5;
                break;
            case "LC8":
                ibMiddle = 1.0;
                break;
            case "LC9":
                ibAftFore = 1.0;
                break;
            // LC12 to LC15 use a reduced 0.8 inner bottom factor, aft/fore for LC12 and LC13 and
            // middle for LC14 and LC15.
            case "LC12":
                ibAftFore = 0.8;
                break;
            case "LC13":
                ibAftFore = 0.8;
                break;
            case "LC14":
                ibMiddle = 0.8;
                break;
            case "LC15":
                ibMiddle = 0.8;
                break;
        }
    }

    /// <summary>
    /// Returns -1.0 for LC11, LC13 and LC15, and +1.0 for every other name, including unknown ones.
    /// </summary>
    public double GetCraneOutboardOrInboardFactor(string loadCombinationName)
    {
        var outboardOrInboardFactor = 1.0;
        if ((loadCombinationName == "LC11") || (loadCombinationName == "LC13") || (loadCombinationName == "LC15"))
        {
            outboardOrInboardFactor = -1.0;
        }

        return outboardOrInboardFactor;
    }

    /// <summary>
    /// True for any factor of zero or more, so combined with the crane factor above it is false
    /// only for LC11, LC13 and LC15.
    /// </summary>
    public bool AntiHeelTanksFilled(double outboardOrInboardFactor)
    {
        return outboardOrInboardFactor >= 0.0;
    }
}
