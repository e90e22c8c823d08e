#nullable disable
using System;
using System.Collections.Generic;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

/// <summary>
/// Class describing local scantlings for one local panel. View comment for LocalScantling class
/// </summary>
public abstract class PrLocalScantling : MAnalysisObject, IPcLocalScantlings
{
    private double? _distanceFromBLToBulkheadMidHeight;

    #region IPcLocalScantlings members

    /// <summary>
    /// Returns the compartment which the local scantling is located within
    /// </summary>
    public abstract CCompartment GetCurrentCsisCompartment();

    /// <summary>
    /// Returns the first Compartment which the local scantling is adjacent to.
    /// </summary>
    public abstract CCompartment GetAdjacentCsisCompartment();

    /// <summary>
    /// Check if the local struc is part of a compartment boundry or if it is a web plate
    /// </summary>
    public abstract bool IsCompartmentBoundary { get; }

    /// <summary>
    /// Gets structures height above Freeboard deck.
    /// </summary>
    protected abstract double HeightAboveFreeboard { get; }

    /// <summary>
    /// Tells if scantling is above freeboard deck and must not contribute to longitudinal strength calculation.
    /// </summary>
    public abstract bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength { get; }

    #endregion IPcLocalScantlings members

    /// <summary>
    /// Gets or sets the pr panel.
    /// </summary>
    /// <value>The pr panel.</value>
    public PrPanel prPanel { get; protected set; }

    /// <summary>
    /// Gets or sets the load calculation point.
    /// </summary>
    /// <value>The LCP.</value>
    public PrLCP LCP { get; set; }
    
    /// <summary>
    /// Gets the load calculation point.
    /// </summary>
    /// <value>The LCP.</value>
    public IPcLoadCalculationPoint PcLCP => LCP;

    /// <summary>
    /// Gets the start point.
    /// </summary>
    /// <value>The start point.</value>
    public virtual MPoint StartPoint { get; protected set; }

    /// <summary>
    /// Gets the end point.
    /// </summary>
    /// <value>The end point.</value>
    public virtual MPoint EndPoint { get; protected set; }
    
    /// <summary>
    /// Gets or sets the results container.
    /// PrResultsContainer object stores all border and long stiffener results for analysis with Panel-theory.
    /// </summary>
    /// <value>The results container.</value>
    public IPcResultsContainer ResultsContainer { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this is a collision bulkhead.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is a collision bulkhead; otherwise, <c>false</c>.
    /// </value>
    public bool IsCollisionBulkhead { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this is a protected front bulkhead.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is a protected front bulkhead ; otherwise, <c>false</c>.
    /// </value>
    public bool IsProtectedFrontBulkhead { get; set; }

    /// <summary>
    /// Gets the load to be taken into account when calculating wheel load
    /// </summary>
    /// <value>The deck load.</value>
    public MDeckLoad DeckLoad { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this is a recessed upper deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a recessed upper deck; otherwise, <c>false</c>.</value>
    public bool IsRecessUppDeck { get; set; }

    /// <summary>
    /// Gets or sets the upper recess deck offset.
    /// </summary>
    /// <value>A positive number positive number the offset in X-coordinate towards Stb. if the deck is recessed.</value> 
    public double YRecessUppDeck { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether this is a recessed lower deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a recessed lower deck; otherwise, <c>false</c>.</value>
    public bool IsRecessLowDeck { get; set; }

    /// <summary>
    /// List of PrWheelLoad objects for the scantling
    /// </summary>
    public ListPrWheelLoad WheelLoads { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PrLocalScantling" /> class.
    /// </summary>
    protected PrLocalScantling()
    {
        // Both collections exist from construction on, so derived classes and callers can use them
        // without null checks.
        ResultsContainer = new PrResultsContainer();
        WheelLoads = new ListPrWheelLoad();
    }

    /// <summary>
    /// Clear results for the scantling
    /// </summary>
    public virtual void ClearResults()
    {
        // A new container replaces the old one rather than being emptied in place. Any reference
        // taken earlier keeps the old results.
        ResultsContainer = new PrResultsContainer();
    }

    /// <summary>
    /// Check if current compartment is an CSR un-mapped compartment.
    /// Factor fc for compartments L and U is set to 1.0.
    /// </summary>
    /// <returns>true, if current compartment is CSR un-mapped compartment otherwise false is returned</returns>
    public virtual bool IsCurrentCompartmentUnMapped()
    {
        // The base class never reports an un-mapped compartment. Derived classes override this to
        // apply the fc = 1.0 rule.
        return false;
    }

    /// <summary>
    /// Check if adjacent compartment is an CSR un-mapped compartment.
    /// Factor fc for compartments L and U is set to 1.0.
    /// </summary>
    /// <returns>true, if adjacent compartment is CSR un-mapped compartment otherwise false is returned</returns>
    public virtual bool IsAdjacentCompartmentUnMapped()
    {
        return false;
    }

    /// <summary>
    /// Finds the compartment which the structure is adjacent to.
    /// </summary>
    /// <returns></returns>
    public virtual CCompartment GetCsisCompartmentAbove()
    {
        // prPanel and LCP must both be set before this is called.
        MSegment seg = prPanel.GetSegment(LCP.Position);

        // The panel segment at the load calculation point decides which side counts as "above". If
        // Y rises from the start to the end, the right-hand compartment is returned. If Y falls,
        // the left-hand one is returned. Which of the current and adjacent compartments is on the
        // right is given by IsCurrentCompartmentRightCompartment.
        if (seg.StartPoint.Y < seg.EndPoint.Y)
            return IsCurrentCompartmentRightCompartment ? GetCurrentCsisCompartment() : GetAdjacentCsisCompartment();

        if (seg.StartPoint.Y > seg.EndPoint.Y)
            return IsCurrentCompartmentRightCompartment ? GetAdjacentCsisCompartment() : GetCurrentCsisCompartment();

        // A segment with equal start and end Y has no side above, so null is returned. Callers
        // must handle a null compartment.
        return null;
    }


    private static CSRCompartmentTypeEnum CompartmentType(CCompartment compartment)
    {
        // A missing compartment maps to the zero value of the enum instead of being passed on to
        // the lookup.
        if (compartment == null)
            return 0;
        return (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(compartment);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is compartment on right side.
    /// True if the compartment is on the right side.
    /// </summary>
    /// <value><c>true</c> if this instance is compartment on right side; otherwise, <c>false</c>.</value>
    protected virtual bool IsCurrentCompartmentRightCompartment => true;

    /// <summary>
    /// Gets or sets the level1 position.
    /// </summary>
    /// <value>The level1 position.</value>
    public MEnumLevel1 Level1Position { get; set; }

    /// <summary>
    /// Gets the short.
    /// </summary>
    /// <value>The level1 position short.</value>
    public short Level1PositionShort => (short)Level1Position;

    /// <summary>
    /// Gets the int.
    /// </summary>
    /// <value>The level1 position int.</value>
    public int Level1PositionInt => (int)Level1Position;

    /// <summary>
    /// Gets or sets the level2 position.
    /// </summary>
    /// <value>The level2 position.</value>
    public MEnumLevel2 Level2Position { get; protected set; }

    /// <summary>
    /// Gets the short.
    /// </summary>
    /// <value>The level2 position short.</value>
    public short Level2PositionShort => (short)Level2Position;

    /// <summary>
    /// Gets the int.
    /// </summary>
    /// <value>The level2 position int.</value>
    public int Level2PositionInt => (int)Level2Position;

    /// <summary>
    /// Gets a value indicating whether this instance is IndependentTank (method=Scantling)
    /// </summary>
    /// <value><c>true</c> if this instance is IndependentTank scantling; otherwise, <c>false</c>.</value>
    public bool IsIndependentTankScantling
    {
        get { return PcCompartmentHelper.IsIndependentTankScantling(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment()); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is IndependentTank boundary.
    /// </summary>
    /// <value><c>true</c> if this instance is IndependentTank boundary; otherwise, <c>false</c>.</value>
    public bool IsIndependentTankBoundary
    {
        get { return PcCompartmentHelper.IsIndependentTankBoundary(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment()); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is IndependentTank bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is IndependentTank bulkhead; otherwise, <c>false</c>.</value>
    public bool IsIndependentTankBulkhead
    {
        get { return PcCompartmentHelper.IsIndependentTankBulkhead(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment()); }
    }

    /// <summary>
    /// Check if it is a stringer on a longitudinal bulkhead
    /// </summary>
    /// <param name="ySb">distance ti starboard coordinate element</param>
    /// <param name="yPo">distance ti port coordinate element</param>
    /// <returns>true, if ls is stringer on longitudinal bulkhead otherwise false is returned</returns>
    public bool IsStringerOnLongitudinalBulkhead(out double ySb, out double yPo)
    {
        // The out values are set to zero first, so every early false return leaves them at 0.0.
        // They only hold coordinates when the panel check runs.
        ySb = 0.0;
        yPo = 0.0;

        if (prPanel == null) return false;

        if (Level2Position != MEnumLevel2.STRINGERORFLOORONREGULARLONGBHD) return false;

        // Level2 alone is not enough. The Level1 position must also be primary supporting,
        // default, or a (inner) longitudinal bulkhead before the panel is asked.
        if ((Level1Position != MEnumLevel1.PRIMARYSUPPORTING && Level1Position != MEnumLevel1.Undefined &&
            Level1Position != MEnumLevel1.LONGBHD && Level1Position != MEnumLevel1.INNERLONGBHD))
            return false;

        return prPanel.IsStringerOnLongitudinalBulkhead(out ySb, out yPo);
    }

    /// <summary>
    /// Check if it is a longitudinal deck girder
    /// </summary>
    /// <param name="zMin">minimim distance in attachment</param>
    /// <param name="zMax">maximim distance in attachment</param>
    /// <returns>true, if ls is a longitudinal deck girder otherwise false is returned</returns>
    public bool IsLongitudinalDeckGirder(out double zMin, out double zMax)
    {
        // The out values stay at 0.0 on every early return. Only the panel call can change them.
        zMin = 0.0;
        zMax = 0.0;

        // A scantling with no panel is never classed as a deck girder, and no exception is thrown.
        if (prPanel == null) return false;

        if (Level2Position != MEnumLevel2.GIRDERONTRANSVERSEELEMENTSOVERWEATHERDECK) return false;

        return prPanel.IsLongitudinalDeckGirder(out zMin, out zMax);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a bottom floor.
    /// </summary>
    /// <value><c>true</c> if this instance is a bottom floor; otherwise, <c>false</c>.</value>
    public bool IsBottomFloor
    {
        get { return PcUtils.IsBottomFloor(Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a longitudinal bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a longitudinal bulkhead; otherwise, <c>false</c>.</value>
    public bool IsLongitudinalBulkhead
    {
        get { return Level1Position == MEnumLevel1.LONGBHD && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a longitudinal bulkhead lower HSLC.
    /// </summary>
    /// <value><c>true</c> if this instance is a longitudinal bulkhead lower HSLC; otherwise, <c>false</c>.</value>
    public bool IsLongitudinalBulkheadBottomHSLC
    {
        get { return Level1Position == MEnumLevel1.BOTTOM_AND_TRIPPING && Level2Position == MEnumLevel2.GIRDERONTRANSVERSEELEMENTSOVERWEATHERDECK; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a longitudinal bulkhead lower RU/NAV.
    /// </summary>
    /// <value><c>true</c> if this instance is a longitudinal bulkhead lower RU/NAV; otherwise, <c>false</c>.</value>
    public bool IsLongitudinalBulkheadBottomRUNAV
    {
        get { return Level1Position == MEnumLevel1.BOTTOM_AND_TRIPPING && Level2Position == MEnumLevel2.GIRDERONTRANSVERSEELEMENTSOVERWEATHERDECK; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a longitudinal wash bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a longitudinal wash bulkhead; otherwise, <c>false</c>.</value>
    public bool IsLongitudinalWashBulkhead
    {
        get { return PcUtils.IsLongitudinalWashBulkhead(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is top of side tank side.
    /// </summary>
    /// <value><c>true</c> if this instance is top of side tank side; otherwise, <c>false</c>.</value>
    public bool IsTopSideTankBottom
    {
        get { return Level1Position == MEnumLevel1.HOPPERTANKTOP && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance hopper tank top.
    /// </summary>
    /// <value><c>true</c> if this instance is hopper tank top; otherwise, <c>false</c>.</value>
    public bool IsHopperTankTop
    {
        get { return Level1Position == MEnumLevel1.DOUBLESIDE_AND_DOUBLEBOTTOM && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is inner bottom.
    /// </summary>
    /// <value><c>true</c> if this instance is inner bottom; otherwise, <c>false</c>.</value>
    public bool IsInnerBottom
    {
        get { return Level1Position == MEnumLevel1.INNERBOTT && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is inner side.
    /// </summary>
    /// <value><c>true</c> if this instance is inner side; otherwise, <c>false</c>.</value>
    public bool IsInnerSide
    {
        get { return PrUtils.IsInnerSide(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a transverse bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a transverse bulkhead; otherwise, <c>false</c>.</value>
    public bool IsTransverseBulkhead
    {
        get { return Level1Position == MEnumLevel1.TRANSVBHD && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a transverse wash bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a transverse wash bulkhead; otherwise, <c>false</c>.</value>
    public bool IsTransverseWashBulkhead
    {
        get { return Level1Position == MEnumLevel1.TWASHBHD && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is bottom.
    /// </summary>
    /// <value><c>true</c> if this instance is bottom; otherwise, <c>false</c>.</value>
    public bool IsBottom
    {
        get { return PcUtils.IsBottom(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is bilge.
    /// </summary>
    /// <value><c>true</c> if this instance is bilge; otherwise, <c>false</c>.</value>
    public bool IsBilge
    {
        get { return PcUtils.IsBilge(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is wet deck.
    /// </summary>
    /// <value><c>true</c> if this instance is wet deck; otherwise, <c>false</c>.</value>
    public bool IsWetDeck
    {
        get { return PcUtils.IsWetDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a side.
    /// </summary>
    /// <value><c>true</c> if this instance is a side; otherwise, <c>false</c>.</value>
    public bool IsSide
    {
        get { return PcUtils.IsSide(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is transom.
    /// </summary>
    /// <value><c>true</c> if this instance is transom; otherwise, <c>false</c>.</value>
    public bool IsTransom
    {
        get { return PcUtils.IsTransom(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is sheer strake.
    /// </summary>
    /// <value><c>true</c> if this instance is sheer strake; otherwise, <c>false</c>.</value>
    public bool IsSheerStrake
    {
        get { return PcUtils.IsSheerStrake(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is main deck.
    /// </summary>
    /// <value><c>true</c> if this instance is main deck; otherwise, <c>false</c>.</value>
    public bool IsStrengthDeck
    {
        get { return PcUtils.IsStrengthDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a weather deck.
    /// </summary>
    /// <value><c>true</c> if this instance is weather deck; otherwise, <c>false</c>.</value>
    public bool IsWeatherDeck
    {
        get { return PcUtils.IsWeatherDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a poop deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a poop deck; otherwise, <c>false</c>.</value>
    public bool IsPoopDeck
    {
        get { return PcUtils.IsPoopDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a HSLC stringer deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a HSLC stringer deck; otherwise, <c>false</c>.</value>
    public bool IsStringerDeckHSLC
    {
        get { return PcUtils.IsStringerDeckHSLC(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a HSLC trunk deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a trunk deck; otherwise, <c>false</c>.</value>
    public bool IsTrunkDeckHSLC
    {
        get { return PcUtils.IsTrunkDeckHSLC(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a RU/NAV stringer deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a RU/NAV stringer deck; otherwise, <c>false</c>.</value>
    public bool IsStringerDeckRUNAV
    {
        get { return PcUtils.IsStringerDeckRUNAV(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a RU/NAV Trunk deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a RU/NAV Trunk deck; otherwise, <c>false</c>.</value>
    public bool IsTrunkDeckRUNAV
    {
        get { return PcUtils.IsTrunkDeckRUNAV(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is forcastle deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a forcastle deck; otherwise, <c>false</c>.</value>
    public bool IsForcastleDeck
    {
        get { return PcUtils.IsForcastleDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a deck between hatches.
    /// </summary>
    /// <value><c>true</c> if this instance is a deck between hatches; otherwise, <c>false</c>.</value>
    public bool IsDeckBetweenHatches
    {
        get { return Level1Position == MEnumLevel1.HATCHGIRDEROPENING && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is an exposed deck.
    /// </summary>
    /// <value><c>true</c> if this instance is an exposed deck; otherwise, <c>false</c>.</value>
    public bool IsExposedDeck
    {
        get { return PrUtils.IsExposedDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is superstructure side.
    /// </summary>
    /// <value><c>true</c> if this instance is superstructure side; otherwise, <c>false</c>.</value>
    public bool IsSuperstructureSide
    {
        get { return PrUtils.IsSuperstructureSide(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is superstructure deck.
    /// </summary>
    /// <value><c>true</c> if this instance is superstructure deck; otherwise, <c>false</c>.</value>
    public bool IsSuperstructureDeck
    {
        get { return PrUtils.IsSuperstructureDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is superstructure top.
    /// </summary>
    /// <value><c>true</c> if this instance is superstructure top; otherwise, <c>false</c>.</value>
    public bool IsSuperstructureTop
    {
        get { return PrUtils.IsSuperstructureTop(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is superstructure end bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is superstructure end bulkhead; otherwise, <c>false</c>.</value>
    public bool IsSuperstructureEndBulkhead
    {
        get { return PrUtils.IsSuperstructureEndBulkhead(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is superstructure front bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is superstructure front bulkhead; otherwise, <c>false</c>.</value>
    public bool IsSuperstructureFrontBulkhead
    {
        get { return PrUtils.IsSuperstructureFrontBulkhead(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a Deckhouse front bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a Deckhouse front bulkhead; otherwise, <c>false</c>.</value>
    public bool IsDeckhouseFrontBulkhead
    {
        get { return PrUtils.IsDeckhouseFrontBulkhead(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a Deckhouse side.
    /// </summary>
    /// <value><c>true</c> if this instance is a Deckhouse side; otherwise, <c>false</c>.</value>
    public bool IsDeckhouseSide
    {
        get { return PrUtils.IsDeckhouseSide(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a Deckhouse deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a Deckhouse deck; otherwise, <c>false</c>.</value>
    public bool IsDeckhouseDeck
    {
        get { return PrUtils.IsDeckhouseDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a Deckhouse Top.
    /// </summary>
    /// <value><c>true</c> if this instance is a Deckhouse Top; otherwise, <c>false</c>.</value>
    public bool IsDeckhouseTop
    {
        get { return PrUtils.IsDeckhouseTop(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is deckhouse end bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a deckhouse end bulkhead; otherwise, <c>false</c>.</value>
    public bool IsDeckhouseEndBulkhead
    {
        get { return PrUtils.IsDeckhouseEndBulkhead(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is platform deck.
    /// </summary>
    /// <value><c>true</c> if this instance is platform; otherwise, <c>false</c>.</value>
    public bool IsPlattformDeck
    {
        get
        {
            // Both engine room and regular platform decks count, and only with the default Level2
            // position.
            return (Level1Position == MEnumLevel1.PLATFORM_ENG && Level2Position == MEnumLevel2.Undefined) ||
                   (Level1Position == MEnumLevel1.PLATFORM && Level2Position == MEnumLevel2.Undefined);
        }
    }

    /// <summary>
    /// Check if it is a platform deck in engine room
    /// </summary>
    public bool IsPlattformDeckInEngineRoom
    {
        get { return PcUtils.IsPlattformDeckInEngineRoom(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is an inner deck.
    /// </summary>
    /// <value><c>true</c> if this instance is an inner deck; otherwise, <c>false</c>.</value>
    public bool IsInnerDeck
    {
        get { return Level1Position == MEnumLevel1.INNERDECK && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a tween deck.
    /// </summary>
    /// <value><c>true</c> if this instance is a tween deck; otherwise, <c>false</c>.</value>
    public bool IsTweenDeck
    {
        get { return Level1Position == MEnumLevel1.TWEENDECK && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a deck for cargo.
    /// </summary>
    /// <value><c>true</c> if this instance is a deck for cargo; otherwise, <c>false</c>.</value>
    public bool IsDeckForCargo
    {
        get { return Level1Position == MEnumLevel1.INNERBOTT && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is an accommodation deck.
    /// </summary>
    /// <value><c>true</c> if this instance is an accommodation deck; otherwise, <c>false</c>.</value>
    public bool IsAccommodationDeck
    {
        get { return Level1Position == MEnumLevel1.ACCOM_DECK && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Check if scantling is part of a deck in general
    /// </summary>
    /// <returns>true, if structure, otherwise false is returned</returns>
    public bool IsDeck
    {
        get { return PrUtils.IsDeck(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Check if scantling is part of a HSLC deck
    /// </summary>
    /// <returns>true, if structure, otherwise false is returned</returns>
    public bool IsDeckHSLC
    {
        get { return PrUtils.IsDeckHSLC(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Check if scantling is part of a RU/NAV deck
    /// </summary>
    /// <returns>true, if structure, otherwise false is returned</returns>
    public bool IsDeckRUNAV
    {
        get { return PrUtils.IsDeckRUNAV(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is lower stool long bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is lower stool long bhd; otherwise, <c>false</c>.</value>
    public bool IsLowerStoolLongitudinalBhd
    {
        get { return PcUtils.IsLowerStoolLongitudinalBhd(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is lower stool top long bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is lower stool top long bhd; otherwise, <c>false</c>.</value>
    public bool IsLowerStoolTopLongitudinalBhd
    {
        get { return Level1Position == MEnumLevel1.LOWERSTOOL_INNERBHDANDINNERSIDE && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is lower stool transverse bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is lower stool transverse bhd; otherwise, <c>false</c>.</value>
    public bool IsLowerStoolTransverseBhd
    {
        get { return Level1Position == MEnumLevel1.LSTOOL_TBHD && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is lower stool top transverse bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is lower stool top transverse bhd; otherwise, <c>false</c>.</value>
    public bool IsLowerStoolTopTransverseBhd
    {
        get { return Level1Position == MEnumLevel1.LOWERSTOOL && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is upper stool long bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is upper stool long bhd; otherwise, <c>false</c>.</value>
    public bool IsUpperStoolLongitudinalBhd
    {
        get { return PcUtils.IsUpperStoolLongitudinalBhd(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is upper stool bottom long bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is upper stool bottom long bhd; otherwise, <c>false</c>.</value>
    public bool IsUpperStoolBottomLongitudinalBhd
    {
        get { return Level1Position == MEnumLevel1.UPPERSTOOLLONGBHD && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is upper stool transverse bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is upper stool transverse bhd; otherwise, <c>false</c>.</value>
    public bool IsUpperStoolTransverseBhd
    {
        get { return Level1Position == MEnumLevel1.UPPERSTOOL && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is upper stool bottom transverse bhd.
    /// </summary>
    /// <value><c>true</c> if this instance is upper stool bottom transverse bhd; otherwise, <c>false</c>.</value>
    public bool IsUpperStoolBottomTransverseBhd
    {
        get { return Level1Position == MEnumLevel1.USTOOL_TBHD && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is hatch coaming.
    /// </summary>
    /// <value><c>true</c> if this instance is hatch coaming; otherwise, <c>false</c>.</value>
    public bool IsHatchCoaming
    {
        // Side and end coamings are both accepted. A non-default Level2 position, such as a
        // stiffener on the coaming, excludes it.
        get { return (Level1Position == MEnumLevel1.HSIDECOAMING || Level1Position == MEnumLevel1.HENDCOAMING) && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a casing.
    /// </summary>
    /// <value><c>true</c> if this instance is a casing; otherwise, <c>false</c>.</value>
    public bool IsCasing
    {
        get { return Level1Position == MEnumLevel1.CASING && Level2Position == MEnumLevel2.Undefined; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a stringer on transverse bulkhead.
    /// </summary>
    /// <value><c>true</c> if this instance is a stringer on a transverse bulkhead; otherwise, <c>false</c>.</value>
    public bool IsStringerOnTransverseBulkhead
    {
        get { return PcUtils.IsStringerOnTransverseBulkhead(Level1Position, Level2Position); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a transverse web frame.
    /// </summary>
    /// <value><c>true</c> if this instance is a transverse web frame; otherwise, <c>false</c>.</value>
    public bool IsTransverseWebFrame
    {
        get { return PcUtils.IsTransverseWebFrame(Level2Position); }
    }

    /// <summary>
    /// Check if this element is a deck AND any part of this element is within "distance" from an longitudinal bulkhead.
    /// </summary>
    /// <param name="distance">Distance in [m]</param>
    /// <returns>true, if this structure is deck AND it is within "distance" from any longitudinal bulkhead otherwise false is returned</returns>
    public bool IsDeckWithinDistanceFromLongBhd(double distance)
    {
        if (prPanel == null) return false;

        // Only strength, weather, poop, forecastle and between-hatch decks are tested. Every other
        // structure, including other deck kinds, returns false without measuring.
        if (!IsStrengthDeck && !IsWeatherDeck &&
            !IsPoopDeck && !IsForcastleDeck &&
            !IsDeckBetweenHatches) return false;

        List<MEnumLevel1> enumLevels1 = new List<MEnumLevel1>();
        List<MEnumLevel2> enumLevels2 = new List<MEnumLevel2>();

        // The two lists are parallel. Entry i of enumLevels1 pairs with entry i of enumLevels2, so
        // both lists must always be added to together and kept the same length.
        enumLevels1.Add(MEnumLevel1.DBOTTOM);
        enumLevels2.Add(MEnumLevel2.Undefined);

        enumLevels1.Add(MEnumLevel1.HOPPERTANKTOP);
        enumLevels2.Add(MEnumLevel2.Undefined);

        enumLevels1.Add(MEnumLevel1.LONGBHD);
        enumLevels2.Add(MEnumLevel2.Undefined);

        enumLevels1.Add(MEnumLevel1.INNERLONGBHD);
        enumLevels2.Add(MEnumLevel2.Undefined);

        enumLevels1.Add(MEnumLevel1.TOPSIDE);
        enumLevels2.Add(MEnumLevel2.Undefined);

        double dist1, dummy1;
        // Both end points are measured and the nearer one decides, so a deck counts as close to a
        // bulkhead if either end is within range. The dummy outputs are not used.
        prPanel.MinDistanceToIntersectingStrucure(StartPoint, enumLevels1, enumLevels2, out dist1, out dummy1);

        double dist2, dummy2;
        prPanel.MinDistanceToIntersectingStrucure(EndPoint, enumLevels1, enumLevels2, out dist2, out dummy2);

        // The distances from MinDistanceToIntersectingStrucure are divided by 1000 before
        // comparing, while the distance argument is in metres. A closest end of 2500 tested
        // against 3.0 gives 2.5 < 3.0, so the result is true.
        return Math.Min(dist1, dist2) / 1000 < distance;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is structure above freeboard deck.
    /// Tells if scantling is above freeboard deck and must not contribute to longitudinal strength calculation.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is structure above freeboard deck; otherwise, <c>false</c>.
    /// </value>
    public bool IsStructureAboveFreeboardDeck
    {
        get
        {
            // A non-deck structure counts as above the freeboard deck when it lies at or just
            // below that deck, within MConst.TOLERANCE. A deck must lie strictly above it, so a
            // deck lying exactly on the freeboard deck is excluded. If the hull does not extend
            // above the freeboard deck, the result is always false. prPanel and its cross-section
            // must be set before this is read.
            return prPanel.prCrossSection.IsHullExtendedAboveFreeboardDeck &&
                   (HeightAboveFreeboard > 0 || (!IsDeck && HeightAboveFreeboard >= 0 - MConst.TOLERANCE));
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is on center line stringerHull longitudinal girder
    /// </summary>
    public bool IsOnCentreLineStrucure { get; set; }

    /// <summary>
    /// Validates this instance.
    /// </summary>
    /// <param name="messageLog">The message log.</param>
    public virtual bool IsValid(MessageLog messageLog)
    {
        return true;
    }

    /// <summary>
    /// Distance from bottom line to Bulkhead mid-height
    /// Find using Level1/Level2 combination
    /// Need to set att values in Panel before use
    /// </summary>
    public double DistanceFromBLToBulkheadMidHeight
    {
        get
        {
            // A null cache means the value has not been computed yet. Zero is a valid cached
            // result, which is why a nullable is used instead of a zero sentinel.
            if (_distanceFromBLToBulkheadMidHeight == null)
            {
                _distanceFromBLToBulkheadMidHeight = prPanel.DistanceFromBLToBulkheadMidHeight;

                // Only superstructure end bulkheads, deckhouse end bulkheads and deckhouse sides
                // get the geometric fallback below. For every other structure, the panel value is
                // cached as it is, even when it is zero.
                if (IsSuperstructureEndBulkhead || IsDeckhouseEndBulkhead || IsDeckhouseSide)
                {
                    // A panel value below 1e-6 is taken as "not set". For these structures, the
                    // mid-height is then derived from the extent of the segments that match this
                    // Level1/Level2 combination.
                    if (prPanel.DistanceFromBLToBulkheadMidHeight < 0.000001)
                    {
                        List<MSegment> segList = new List<MSegment>();
                        double pr1, pr2;

                        prPanel.GetSequenceOfSegments(Level1Position, Level2Position, segList, out pr1, out pr2);
                        // If no matching segments are found, the near-zero panel value stays
                        // cached and is returned.
                        if (segList.Count > 0)
                        {
                            MPoint point1 = new MPoint(), point2 = new MPoint();

                            prPanel.Panel.curNewPoint(pr1, ref point1);
                            prPanel.Panel.curNewPoint(pr2, ref point2);

                            // The mid-height is the mean Z of the two points at the parameters pr1
                            // and pr2 returned for the segment run. For example, Z values of 12.0
                            // and 15.0 give 13.5.
                            _distanceFromBLToBulkheadMidHeight = (point1.Z + point2.Z) / 2.0;
                        }
                    }
                }
            }

            // The cache is filled on the first read and kept until the object is discarded. Later
            // changes to the panel's values or to the Level1/Level2 positions are not picked up,
            // so the panel must be set up before this property is first read.
            return (double)_distanceFromBLToBulkheadMidHeight;
        }
    }

    /// <summary>
    /// A new point is built on every read and carries only Y and Z. StartPoint must be set before
    /// this is read.
    /// </summary>
    public IPcPoint pcStartPoint => new PanelPointClass() {Y = this.StartPoint.Y, Z = this.StartPoint.Z};
    public IPcPoint pcEndPoint => new PanelPointClass() {Y = this.EndPoint.Y, Z = this.EndPoint.Z};
}
