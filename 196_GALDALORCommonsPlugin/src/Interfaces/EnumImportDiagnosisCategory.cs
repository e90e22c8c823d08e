/*
 * Defines the numbered categories that import diagnostics and warnings are grouped under: a
 * top-level diagnosis kind, a warning category covering summaries, per-entity warnings and errors
 * and converter conditions, and a finer second-level category. Some values are pinned and the rest
 * count on from the last pinned one.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public enum EnumImportDiganosisCategory
    {
        OcxImportDiagnosis = 1,
        OcxCompartmentImportDiagnosis,
        ResourceImportDiagnosis
    }

    public enum EnumImportWarningCategory
    {
        ImportOcxStatistics = 1,
        ImportResourceStatistics,
        /// <summary>
        /// The pinned values 3 and 17 equal what implicit counting already gives, so adding a
        /// member in between, say after GeometryWarningsSummary, would make
        /// VesselDataWarningsSummary 17 as well and give two names one value.
        /// </summary>
        OcxConverterSummary = 3,
        GeometryWarningsSummary,
        LimitWarningsSummary,
        PlateWarningsSummary,
        StiffenerWarningsSummary,
        CutOutWarningsSummary,
        BracketWarningsSummary,
        PillarWarningsSummary,
        EdgeReinforcementsSummary,
        EndConnectionsSummary,
        PanelWarningsSummary,
        GraphicsMeshWarningsSummary,
        CompartmentWarningsSummary,
        VesselDataWarningsSummary,
        OcxConverterError = 17,
        OcxConverterWarning,
        SurfaceWarning = 19,
        SurfaceError,
        SurfaceErrorTwoLevels,
        /// <summary>
        /// SurfaceErrorTwoLevels counts to 21 and this member is pinned at 23, so no member has 22.
        /// </summary>
        EdgeLoopWarning = 23,
        EdgeLoopError,
        CurveWarning = 25,
        CurveError,
        LimitWarning = 27,
        LimitError,
        LimitFallBackPanelWarning = 29,
        PanelWarning,
        PanelError,
        GraphicsMeshWarning,
        GraphicsMeshError,
        EndConnectionWarning,
        EndConnectionError,
        CompartmentWarning,
        CompartmentError,
        PillarWarning,
        PillarError,
        BracketWarning,
        BracketError,
        EdgeReinforcementWarning,
        EdgeReinforcementError,
        CutOutWarning,
        CutOutError,
        StiffenerWarning,
        StiffenerError,
        PlateWarning,
        PlateError,
        VesselDataWarning,
        VesselDataError,
        
        LimitFallBackPanelWarning30,
        PlateLimitWarning,
        PlateLimitError,
        UnsupportedTypeWarning,
        ImportResourceWarningsSummary,
        /// <summary>
        /// Members after this one count on from 999, so SchemaVersionIncorrect is 1000 and
        /// PanelRegionConversion is 1010.
        /// </summary>
        GeneralWarning = 999,
        // categories the OCX import's converters report under
        SchemaVersionIncorrect,
        UnhandledOcxError,
        StiffenerOutOfPanel,
        PillarConversionError,
        Geo_InvalidLimitedByForPanel,
        PlatesConversion,
        StiffenersConversion,
        Geo_BoundingBoxForPanelCannotBeFound,
        Geo_LimitingByCurvedStiffenersIsNotSupportedForPanelsWithMultiplePlates,
        ModelInconsistency,
        PanelRegionConversion,
    }

    public enum EnumImportWarningCategoryLevel2
    {
        None = 0,

        /// <summary>
        /// Counts on from 1001 to SurfaceErrorLevel2 at 1007; these numbers overlap those of
        /// EnumImportWarningCategory, so only the enum type separates them.
        /// </summary>
        LimitFallBackLimitWarning = 1001,
        LimitFallBackPlateToHide,

        LimitFallBackLimitWarning30,
        LimitFallBackPlateToHide30,

        EdgeLoopWarningLevel2,
        EdgeLoopErrorLevel2,

        SurfaceErrorLevel2
    };
}
