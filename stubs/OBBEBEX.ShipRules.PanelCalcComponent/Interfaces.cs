// Stand-in for OBBEBEX.ShipRules.PanelCalcComponent (the maker's panel calculation rule library, which no
// part holds): the interfaces its callers implement and call, with the members they use.
using System.Collections.Generic;

namespace OBBEBEX.ShipRules.PanelCalcComponent
{
    public interface IPcStructurePart
    {
        List<IPcStiffener> PcStiffeners { get; }
        List<IPcPlate> PcPlates { get; }
        IPcResultsContainer ResultsContainer { get; }
        IPcRuleCalculatorSettings RuleCalculatorSettings { get; }
    }

    public interface IPcPoint
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }
    public interface IPcLoadCalculationPoint { }
    public interface IPcResultsContainer { }

    public interface IPcPlate
    {
        IPcResultsContainer ResultsContainer { get; }
        IPcPanel PcPanel { get; }
        double MaxZ { get; }
    }

    public interface IPcRectPanel
    {
        List<IPcLoadCalculationPoint> LoadCalculationPoints { get; }
        IPcResultsContainer ResultsContainer { get; }
        bool IsLowestStrakeOfCLBhdConnectedToKeelPlate { get; }
        bool IsBottomCLGirderBelowLBHD();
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
    }

    public interface IPcStiffenerSpan
    {
        IPcResultsContainer ResultsContainer { get; }
        GALDALOR.Nauticus.Hull.CrossSection.MPoint GetPointAtMiddleLength();
    }

    public interface IPcStiffener { }
    public interface IPcRequirements { }
    public interface IPcWeightSummary { }
    public interface IPcConnectionStrengthData { }
    public interface IPcStiffenerConnection { }

    /// <summary>Results by container name, each a sequence of result objects.</summary>
    public interface IResultsEnumerable : IEnumerable<KeyValuePair<string, IEnumerable<object>>> { }

    public class ListIPcPlate : List<IPcPlate> { }

    public class ListIPcLoadCalculationPoint : List<IPcLoadCalculationPoint> { }

    /// <summary>The member a single-member iteration of the rule calculation is run for.</summary>
    public class IterateSingleMember { }
}
