// Stand-in for OBBEBEX.ShipRules.PanelCalcComponent (the maker's panel calculation rule library, which no
// part holds): the interfaces its callers implement and call, with the members they use.
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace OBBEBEX.ShipRules.PanelCalcComponent
{
    public interface IPcStructurePart
    {
        List<IPcStiffener> PcStiffeners { get; }
        List<IPcPlate> PcPlates { get; }
        IPcResultsContainer ResultsContainer { get; }
        IPcRuleCalculatorSettings RuleCalculatorSettings { get; }
        bool IsIteration { get; }
        GALDALOR.Nauticus.Hull.Model.Ship HullModelShip { get; }
        bool IsTranverseBulkHead { get; }
        bool IsHullExtendedAboveFreeboardDeck { get; }
        double GetFreeboardDeckHeightAtSide();
        // the rule service's single-member iteration (245)
        string Name { get; }
        IterateSingleMember IterateSingleMember { get; }
        List<IPcPanel> PcPanels { get; }
    }

    public interface IPcPoint
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }
    public interface IPcLoadCalculationPoint
    {
        IPcPoint pcPosition { get; }
        double PCurrentS { get; set; }
        double PCurrentD { get; set; }
        double PCurrentTot { get; set; }
    }
    public interface IPcResultsContainer { }

    public interface IPcPlate
    {
        IPcResultsContainer ResultsContainer { get; }
        IPcPanel PcPanel { get; }
        double MaxZ { get; }
        double MinZ { get; }
        GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1 Level1Position { get; }
        double MaxY { get; }
        double MinY { get; }
        IPcPoint PointWithMaxZ { get; }
        double BendingEfficiency { get; }
        double CorrosionAddition { get; }
        double GrossThickness { get; }
        double Yield { get; }
        int MaterialId { get; }
        string MaterialName { get; }
        void ClearResults();
        bool CalculateThisPlate { get; set; }
        List<IPcRectPanel> RectPanels { get; }
        string ScriptId { get; }
        string Name { get; }
    }

    public interface IPcRectPanel
    {
        List<IPcLoadCalculationPoint> LoadCalculationPoints { get; }
        IPcResultsContainer ResultsContainer { get; }
        bool IsLowestStrakeOfCLBhdConnectedToKeelPlate { get; }
        bool IsBottomCLGirderBelowLBHD();
        bool IsWatertight { get; }
        double RequiredThicknessYielding { get; set; }
        GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1 Level1Position { get; }
        GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2 Level2Position { get; }
        double GetSpacing();
        CompAndLoadsDS.CCompartment GetCurrentCsisCompartment();
        CompAndLoadsDS.CCompartment GetAdjacentCsisCompartment();
        void ClearResults();
        string Id { get; }
        double IterateYield { get; set; }
        double IterateShortSideLength { get; set; }
        double IterateLongSideLength { get; set; }
        bool CalculateThisEPP { get; set; }
        // the single-member iteration dialog (281)
        IPcPlate PcPlate { get; }
        double Yield { get; }
        double ShortSideLength { get; }
        double LongSideLength { get; }
    }

    public interface IPcRuleCalculatorSettings
    {
        bool UseRuleCalculatorSettings { get; }
        bool UseAllLoadScenarios { get; }
    }

    public interface IPcLocalScantlings { }
    public interface IPcPanel
    {
        IPcStructurePart PcStructurePart { get; }
        List<IPcPlate> PcPlates { get; }
        string ScriptId { get; }
        List<IPcStiffener> PcStiffeners { get; }
        string Name { get; }
    }

    public interface IPcStiffenerSpan
    {
        IPcResultsContainer ResultsContainer { get; }
        GALDALOR.Nauticus.Hull.CrossSection.MPoint GetPointAtMiddleLength();
        double ActualNetSectionModulusYielding { get; set; }
        double ActualGrossSectionModulusYielding { get; set; }
        double ActualTresSectionModulusYielding { get; set; }
        bool IsOnTankBoundary { get; }
        bool IsOnDryBulkCargoHoldBoundary { get; }
        CompAndLoadsDS.CCompartment GetCurrentCsisCompartment();
        CompAndLoadsDS.CCompartment GetAdjacentCsisCompartment();
        string ScriptId { get; }
        IPcPanel PcPanel { get; }
        bool CalculateThisStiffener { get; set; }
        double IterateYield { get; set; }
        double IterateSpacing { get; set; }
        double IterateSpan { get; set; }
        double IterateEffectiveBendingSpan { get; set; }
        double IterateEffectiveShearSpan { get; set; }
        void SetStiffenerProperties(GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType stType, double h, double bf, double tw, double tf, string russianCode);
        // the single-member iteration dialog (281)
        string Name { get; }
        double Yield { get; }
        double Spacing { get; }
        double Span { get; }
        double EffectiveBendingSpan { get; }
        double EffectiveShearSpan { get; }
        string ProfileTypeName { get; }
        string ProfileDimensionString { get; }
        GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.StiffenerProfile GetStiffenerProfile(bool forcePerpendicular);
    }

    public interface IPcStiffener
    {
        IPcPanel PcPanel { get; }
        List<IPcStiffenerSpan> StiffenerSpans { get; }
        double Weight { get; }
        int MaterialId { get; }
        string MaterialName { get; }
        void ClearResults();
        bool CalculateThisStiffener { get; set; }
        string ScriptId { get; }
        List<IPcStiffenerConnection> PcStiffenerConnections { get; }
    }

    /// <summary>A longitudinal stiffener of a panel (the transverse bulkhead keeps an empty list of them).</summary>
    public interface IPcLongStiffener { }
    public interface IPcRequirements { }

    public interface IPcWeightSummary
    {
        int MaterialId { get; }
        double PlateWeight { get; set; }
        double StiffenerWeight { get; set; }
    }

    public interface IPcConnectionStrengthData
    {
        double Pressure { get; }
        bool IsCurrentCompartment { get; set; }
        string DesignLoadSet { get; set; }
    }

    public interface IPcStiffenerConnection
    {
        void ClearResults();
    }

    /// <summary>
    /// The weld of a connection: type (2 plate to plate, 1 plate to profile), force F [N], weld length Lw [m],
    /// gap, distance and leg lengths [mm].
    /// </summary>
    public interface IPcWelding
    {
        int WeldingType { get; set; }
        double F { get; set; }
        double Lw { get; set; }
        double T_gap { get; set; }
        double S_ctr { get; set; }
        double L_weld { get; set; }
        double L_leg_act_Direct { get; set; }
        double L_leg_act_Shear { get; set; }
    }

    /// <summary>Results by container name, each a sequence of result objects.</summary>
    public interface IResultsEnumerable : IEnumerable<KeyValuePair<string, IEnumerable<object>>> { }

    public class ListIPcPlate : List<IPcPlate> { }

    public class ListIPcLoadCalculationPoint : List<IPcLoadCalculationPoint> { }

    /// <summary>The member a single-member iteration of the rule calculation is run for.</summary>
    public class IterateSingleMember
    {
        /// <summary>Whether an elementary plate panel (ElementId) or a stiffener (ElementScriptId in PanelScriptId) is iterated.</summary>
        public bool IterateEPP { get; set; }
        public bool IterateStiffener { get; set; }
        public string ElementId { get; set; }
        public string ElementScriptId { get; set; }
        public string PanelScriptId { get; set; }
        /// <summary>The values tried for the member: yield stress [N/mm2], short and long side or spacing and span, the
        /// effective bending and shear spans, and the stiffener profile (profile string).</summary>
        public double YieldStress { get; set; }
        public double ShortSide { get; set; }
        public double LongSide { get; set; }
        public double EffectiveBendingSpan { get; set; }
        public double EffectiveShearSpan { get; set; }
        public string Profile { get; set; }
        /// <summary>The panel and plate names of the member, and whether the stiffener is a transverse one.</summary>
        public string Panel { get; set; }
        public string Plate { get; set; }
        public bool IterateTrvStiffener { get; set; }
    }
}
