using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Ice class of the vessel. The solver takes (int)IceClass + 1 as the 1-based ice class index of
    /// the SolverUtility tables, so members keep their order.
    /// </summary>
    public enum IceClassEnum
    {
        [ParameterDescription(DisplayName = "No ice class")] NotIceClass,
        [ParameterDescription(DisplayName = "Ice C")] IceC,
        [ParameterDescription(DisplayName = "Ice 1C")] Ice1C,
        [ParameterDescription(DisplayName = "Ice 1B")] Ice1B,
        [ParameterDescription(DisplayName = "Ice 1A")] Ice1A,
        [ParameterDescription(DisplayName = "Ice 1A*")] Ice1AStar,
        [ParameterDescription(DisplayName = "PC7")] PC7,
        [ParameterDescription(DisplayName = "PC6")] PC6,
        [ParameterDescription(DisplayName = "PC5")] PC5,
        [ParameterDescription(DisplayName = "PC4")] PC4,
        [ParameterDescription(DisplayName = "PC3")] PC3,
        [ParameterDescription(DisplayName = "PC2")] PC2,
        [ParameterDescription(DisplayName = "PC1")] PC1
    }

    public enum AzimuthingtypeEnum
    {
        [ParameterDescription(DisplayName = "Azimuthing")] Azimuthing,
        [ParameterDescription(DisplayName = "Not azimuthing")] NotAzimuthingPropeller
    }

    /// <summary>
    /// Where the mean blade stress of the ice fatigue sections comes from.
    /// </summary>
    public enum EstimateMeanStressMethodEnum
    {
        [ParameterDescription(DisplayName = "User specify")] UserSpecify,
        [ParameterDescription(DisplayName = "Estimate from ice load")] FromIceLoad,
        [ParameterDescription(DisplayName = "Estimate from hydrodynamic load")] FromHydrodynamicLoad
    }

    /// <summary>
    /// Ice rule years, compared by number with RuleVersionEnum: the July 2019 edition counts as the
    /// 1996 ice rules, July 2021 as the 2010 rules and July 2025 as the 2017 working rules.
    /// </summary>
    public enum IceRuleYearVersionEnum
    {
        FSICR_1996 = 0,
        FSICR_2010 = 1,
        WORKING_FSICR_2017 = 2
    }
}
