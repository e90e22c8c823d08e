/*
 * Declares three enumerations nested in the partial WadamAnalysis class: a private list of message
 * keys, an internal list of plot-related keys and an internal list of four plot kinds. No member
 * has an explicit value, so each member's number is its position counting from zero. The enums
 * hold identifiers only and carry no text. The private enum can be named from any part of
 * WadamAnalysis, while the two internal ones are visible to the whole assembly.
 */
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis;

/// <summary>
///     Represents the Wadam analysis concept.
/// </summary>
public partial class WadamAnalysis : ExecutableConcept, IInputOutputFileProvider {

    /// <summary>
    /// Because this enum is private, only code inside WadamAnalysis's partial parts can name these
    /// keys. Members take implicit sequential values, so inserting one in the middle renumbers
    /// everything after it. For example, ExecuteCommand is 1 and ValueShouldGreaterThanZero is 2,
    /// and a member placed between them would turn the latter into 3. Renaming a member also
    /// changes the string that ToString returns for it.
    /// </summary>
    private enum LocalizationKeys {
        /// <summary>
        /// Empty is listed first, so its value is 0, which is also default(LocalizationKeys) and
        /// the value of any unassigned field of this type.
        /// </summary>
        Empty,
        ExecuteCommand,
        ValueShouldGreaterThanZero,
        ValueShouldNoLessThanOne,
        ValueShouldNotBeNegative,
        FractionShouldLessThan1,
        InvalidMaxRollAngles,
        DuplicatedRows,
        XminGreaterOrEqualToXmax,
        IncompatibleModelForGravityLoad,
        CompositeNonFixedModelForWaveStretching,
        InertiaAlwaysOnIfBeamOrCompositeModel,
        FreeSurfaceModelNotExisting,
        FreeSurfaceIntegralNotIncluded,
        WadamOffbodyPointsUndefined,
        PanelModelUndefined,
        FrequencySetUndefined,
        LocationUndefined,
        AtLeastTwoFrequencies,
        UseSaveRestartNotUsedWithWdd,
        UseSaveRestartNotUsedWithForwardSpeed,
        RemoveIrrFreqNotUsedWithWdd,
        RemoveIrrFreqNotUsedWithForwardSpeed,
        InternalFluidDynamicsRequiresAllIntactCompartmentsHaveFreeSurfaceEffect,
        MissingRollDampingModel,
        SeaStateNotSpecified,
        QuadraticDampingMatrixNotSpecified,
        StartPostrespNewDatabase,
        StartPostrespOldDatabase,
        StartXtractDatabase,
        StartSestra,
        FrequencySetTypeWaveLengthUnsupported,
        DirectionDifferenceMoreThan180Deg,
        TimeDomainConditionNotAllowedForSecondOrder,
        MinFreqSumLargerThanTwiceMaximumFreq,
        MissingElementModel,
        InvalidElementModel,
        DragMethod_FrequencyDomain_Nonlinear_NotAllowed,
        SeaStateNoSpectrumItem,
        SeaStateCannotUseSpreading,
        SeaStateCannotUseWaveHeightSurface,
        DragMethod_FrequencyDomain_StochasticMethod_SeastateCannotUseWaveHeightSurface,
        DragMethod_FrequencyDomain_LinearizingWaveHeights_SeastateMustUseWaveHeightSurface,
        DragMethod_FrequencyDomain_LinearizingWaveHeights_FrequencySetExceedWadamLimits,
        DragMethod_FrequencyDomain_LinearizingWaveHeights_DirectionSetExceedWaveHeightSurfaceLimits,
        DragMethod_TimeDomain_StochasticMethod_NotRelevant,
        DragMethod_TimeDomain_LinearizingWaveHeights_NotRelevant,
        BoundaryType_Floating_NotAllowedForTimeDomainMorison,
        ErrorDragLinearizationPlusQuadraticDamping,
        ErrorDragLinearizationPlusRollDampingWithStochasticLinearization,
        ErrorRollDampingWithStochasticLinearizationPlusQuadraticDamping,
        ErrorMissingMorisonModel,
        ErrorRollGzCurveNotSpecified,
        ErrorMissingDampingSheets,
        AddedMassForLimitingFrequenciesNotPossibleForDeterministic,
        ShortCrestedSeaMustHaveEquallySpacedWaveDirections,
        InputCoordinateAsMRPNotAllowedForSecondOrder,
        SeaStateInvalid,
        EnvironmentConditionInvalid,
        SpreadingNotAllowedWithQuadraticDamping,
        WaveHeightSurfaceNotAllowedWithQuadraticDamping,
        SeaStateNotSpecifiedForQuadraticDamping,
        DuplicateSuperelementNumber,
        AdditionalMatricesOverwriteNotAllowed,
        IncludeDampingFromMorisonModelRequiresModel,
        InvalidMaxValueInDirectionSet,
        IncludeDynamicsOfInternalFluidRequiresCompartmentModel,
        NotUsedMassModelWithFixedBoundryType,
        BeamAndCompositeLoadTransferRequiresMorisonModel,
        RollDampingNotAllowedWithFixedBoundaryType,
        TranslateXOrYOnPanelModelNotAllowedWhenDoubleSymmetry,
        TranslateYOnPanelModelNotAllowedWhenXZSymmetry,
        TranslateXOnPanelModelNotAllowedWhenYZSymmetry,
        MorisonModelDoesNotHaveDragCoefficients,
        SeaStateIsNotInUse,
        TorsethaugenSpectrumNeedsSIUnits,
        RollDampingNotAllowedWithFixedRollMode,
        WaveStretchingRequiresDeterministicAnalysis,
        SecondOrderWaveElevationNeedsOffBodyPointsSpecified,
        DriftForceCalculationRequiresIntegration,
        WddWithForwardSpeedNotSupported,
        NoSymmetryXzWithNonZeroHeelAngle,
        NoSymmetryYzWithNonZeroTrimAngle,
        MultiBodyCantHaveMorisonModel,
        NoMorisonModelToDiscard,
        MorisonModelIsDiscarded,
        DragFromMorisonModelCantBeUsedWithMultiBody,
        RollDampingModelCantBeUsedWithMultiBody,
        QuadraticDampingCantBeUsedWithMultiBody,
        WaveDriftDampingCantBeUsedWithMultiBody,
        ForwardSpeedCantBeUsedWithMultiBody,
        IncludeDynamicsOfInternalFluidsCantBeUsedWithMultiBody,
        WadamLiteNotDoesNotAllowLoadCrossSection,
        WadamLiteNotDoesNotAllowOffbodyPoints,
        WadamLiteNotDoesNotAllowMorisonModel,
        WadamLiteNotDoesNotAllowSecondOrderCalculation,
        WadamLiteNotDoesNotAllowBidirectionalWaves,
        WadamLiteNotDoesNotAllowPressureIntegration,
        WadamLiteNotDoesNotAllowWaveDriftDamping,
        WadamLiteNotDoesNotAllowIncludeForwardSpeed,
        WadamLiteNotDoesNotAllowLoadTransfer,
        PressureIntegrationWithWddOrForwardSpeedNotSupported,
        NoDampingFromMorisonModelInMultibodyAnalysis,
        WadamLiteNotDoesNotAllowPressurePanels,
        CantHaveSameElementNumberOnSuperElementWithTranslationAndCombinedElementModel,
        UseSaveRestartNotUsedWithTankDynamics,
        UseSaveRestartNotUsedWithRemoveIrregularFrequencies,
        AllFloatingBodiesNeedAMassModel,
        MorisonModelWithHierarchyNotAllowed,
        UseSaveRestartNotUsedWithUseDampingSheets,
        UseSaveRestartNotUsedWithWamitOptions,
        ElementModelCantBeUsedWithDifferentTranslationOnDifferentConcepts,
        MultiBodyAndSecondOrderAnalysisCanOnlyUseFirstAndSecondOrderDampingMatrices,
        MultiBodyAndSecondOrderAnalysisCanOnlyUseFirstOrderCriticalDampingMatricesOnBodiesNotFirstBody,
        DipoleElementsCantBeUsedWithSecondOrder,
        DipoleElementsCantBeUsedWithForwardSpeed,
        DipoleElementsCantBeUsedWithWaveDriftDamping,
        DipoleElementsCantBeUsedWithSaveRestart,
        FixedLidsCantBeUsedWithInternalTankDynamicsIncluded,
        DampingSheetsCantBeUsedWithInternalTankDynamicsIncluded,
        UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections,
        SplitElementsShouldBeSmallerThanTotalElements,
        ControlSurfaceRequiresFreeSurfaceIntegralForDifferenceFrequencies,
        VerticalDriftNeedsSecondOrderFreeSurfaceModel,
        InputCoordinateAsMRPNotAllowedWithDampingSheets,
        InputCoordinateAsMRPNotAllowedWithFixedLids,
        PathMustBeAbsolute,
        ErrorRollGzCurveSpecifiedEmpty,
        ErrorRollGzCurveSpecifiedOnlyOneZeroHeel,
        CompartmentsInFemModelButNotInCompartmentModel,
        LimitingFrequenciesCanNotBeUsedWithSecondOrderAnalysis,
        OnlyTranslationOfSingleElementModel,
        DummyLoadCrossSectionsAreCreated,
        WadamDataPreparationAndExecuteAnalysisBothOff,
        WadamNoInputFilesDataPreparationOffAndExecuteAnalysisOn,
        FirstOrderAndUseControlSurfaceMustUsePressureOrControlSurface,
        ControlSurfaceOnlyUsedIfSecondOrderOrDriftForcesSelected,
        TooManyOffbodyPoints,
        LoadingConditionNotSpecifiedForMultibodyModel,
        MeshRefinementNearSurfaceCannotBeUsedWithMultibody,
        WhenForwardSpeedAlwaysIncludeWaveDriftDamping,
        /// <summary>
        /// This is the last member and its value is 141, because the enum has 142 members numbered
        /// from 0. Adding new keys after it leaves every existing value unchanged.
        /// </summary>
        DynamicsOfInternalFluidCannotBeUsedWithDetailedPressureComponents
    }

    /// <summary>
    /// Unlike LocalizationKeys, this enum is internal, so any code in the assembly can use it. Some
    /// of its members share stems with WadamPlotType, but their numbers differ: AddedMass is 3 here
    /// and 2 in WadamPlotType. Casting an integer from one enum to the other would therefore pick
    /// the wrong member. Matching by name also fails for ResponseMotion and MotionResponse, which
    /// are spelled differently.
    /// </summary>
    internal enum PlotLocalizationKeys {
        Plot,
        ResponseMotion,
        ResponseForce,
        AddedMass,
        PotentialDamping,
        AllSeries,
        Translational,
        Rotational,
        DiagonalTranslational,
        DiagonalRotational,
        Rows,
        IndividualCoefficients,
        /// <summary>
        /// Row1 through Row6 hold the consecutive values 12 to 17. A one-based row n therefore
        /// corresponds to the value 11 + n, and inserting any member above them would shift that
        /// offset.
        /// </summary>
        Row1,
        Row2,
        Row3,
        Row4,
        Row5,
        Row6,
        /// <summary>
        /// These last three members come after the row entries, with values 18, 19 and 20.
        /// Appending here keeps the values of all earlier members stable.
        /// </summary>
        LoadingHydroFile,
        FrequencySetTypeMismatch,
        FrequencySetItemsMismatch
    }

    /// <summary>
    /// The four plot kinds are numbered 0 to 3. MotionResponse is 0, so it is also the value an
    /// unset WadamPlotType variable holds by default.
    /// </summary>
    internal enum WadamPlotType {
        MotionResponse,
        ForceResponse,
        AddedMass,
        PotentialDamping
    }
}
