/*
 * Declares the localization keys used by WasimSolveAnalysis as a nested enum in a partial part of
 * that class. Each member names one localized text: command labels, validation messages for
 * invalid setting combinations, file dialog filters, plot labels and workflow messages. Members
 * have implicit values, so inserting or reordering members changes the numbers of those that
 * follow.
 */
using MELVENIX.One.Workflow.CommandModel.ExecutableCommands;
using GALDALOR.Sesam.Commons.ConceptCore;


namespace GALDALOR.HydroD.Analysis
{
    public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand
    {
        /// <summary>
        /// All the keys which will be defined for Localization
        /// </summary>
        internal enum LocalizationKeys
        {
            /// <summary>
            /// These keys are command and launch labels for running, restarting and opening result
            /// databases.
            /// </summary>
            ExecuteCommand,
            RestartCommand,
            StartXtractDatabase,
            /// <summary>
            /// These keys are validation messages for the wave component count and for the wave
            /// theory combinations that stream function and Stokes waves need.
            /// </summary>
            TooManyComponents,
            OnlyOneComponentCanBeUsedWithStreamFunctionAndStokes,
            StokesWaveNeedNeumannLinearizationMethod,
            StokesWaveNeedNonLinearAnalysisType,

            StokesWaveIsNotAllowedWhenUseComponentFromFile,
            StreamFunctionIsNotAllowedWhenUseComponentFromFile,
            StreamFunctionCantBeUsedWithInfiniteDepth,
            StreamFunctionNeedNeumannLinearizationMethod,
            StreamFunctionNeedNonLinearAnalysisType,
            /// <summary>
            /// These are messages for rudder and motion control spring selections that are not
            /// valid.
            /// </summary>
            InvalidRudderSelection,
            InvalidMotionControlSpringsSelection,
            /// <summary>
            /// This is a file dialog filter key; the Bladed, motion and pressure reconstruction
            /// filters below are separate keys.
            /// </summary>
            FileNameFilter,

            /// <summary>
            /// These are checks on the motions and time range: free motions must exist, and values
            /// must be non-negative and must fit the total duration and end time step.
            /// </summary>
            NoFreeMotionsSpecified,
            ValueMustBeGreaterThanOrEqualToZero,
            ValueShouldNotBeGreaterThanTotalDuration,
            StartShouldNotBeGreaterThanEndTimeStep,
            /// <summary>
            /// These keys reject double body and parametric meshes when combined with non-linear
            /// analysis or free surface damping.
            /// </summary>
            DoubleBodyShouldNotBeUsedWithNonLinear,
            ParametricMeshNotBeUsedWithFreeSurfaceDamping,
            FreeSurfaceDampingNotDefined,
            FreeSurfaceDampingEmptyTable,
            /// <summary>
            /// These are plot labels and an open action for the motion and wave elevation plots.
            /// </summary>
            PlotHorizontalMotion,
            PlotVerticalMotion,
            PlotWaveElevation,
            Open,
            PlotGroup,
            BladedForceLocationFileWillBeDiscarded,
            BladedForceFileNameFilter,
            BladedMotionFileNameFilter,
            WasimMotionFileNameFilter,
            NoMorisonModelToDiscard,
            SameActivityRunningMessage,
            /// <summary>
            /// The key name states the range check it reports: a stream function order from three
            /// to fifteen.
            /// </summary>
            NumberOfOrderStreamFunctionShouldBeBetweenThreeAndFifteen,
            MotionAndForceFileNeedToBeSameFormat,
            MorisonModelWith3DIsNotSupported,
            FrequencyDomainConditionShouldNotBeUsedWithNonLinearAnalysis,
            PrescribedMotionsCanNotBeUsedTogetherWithFrequencyDomainCondition,
            /// <summary>
            /// These are messages about creating runs and about existing runs that conflict with
            /// the current mode or analysis type.
            /// </summary>
            CreateRuns,
            RunsWillBeOverwritten,
            WasimRunConceptsPresentWhenNotFrequencyDomainAnalysis,
            AddedResistanceNotSupported,
            AddedResistanceRequiresFrequencyDomainCondition,
            StartPostrespNewDatabase,
            StartPostrespOldDatabase,
            PathMustBeAbsolute,
            PrefixMustBeUnique,
            RunsExistWithoutForcedOscillationMode,
            RunsExistsWithForcedOscillationMode,
            ForcedOscillationsCantBeUsedWithLoadTransfer,
            AdditionalPeriodsListIsEmpty,
            /// <summary>
            /// These keys report combinations of the data preparation and execute analysis switches
            /// that would do nothing or lack the input they need.
            /// </summary>
            WasimSolveTimeDomainDataPreparationAndExecuteAnalysisBothOff,
            WasimSolveFrequencyDomainDataPreparationAndExecuteAnalysisBothOff,
            WasimSolveNoRunsAndExecuteAnalysisOn,
            WasimSolveNoRunsDataPreparationOnAndExecuteAnalysisOff,
            WasimSolveForcedOscillationsDataPreparationAndExecuteAnalysisBothOff,
            WasimSolveNoInputFilesDataPreparationOffAndExecuteAnalysisOn,
            WasimSolveDataPreparationOnAndExecuteAnalysisOffNoLoadTransferData,
            AddedResistanceOnWithoutCalmSeaRunGenerated,
            /// <summary>
            /// These report existing runs whose settings differ from the current analysis, from
            /// frequency domain condition to frequency set.
            /// </summary>
            CurrentWasimRunsHaveWrongFrequencyDomainCondition,
            CurrentWasimRunsHaveWrongSimulationVelocity,
            CurrentWasimRunsHaveWrongWaterDepth,
            CurrentWasimRunsHaveWrongLengthOfTransient,
            CurrentWasimRunsHaveWrongFrequencySet,
            /// <summary>
            /// These are additional period rules: at most ten, no duplicates, no zero period and no
            /// empty list.
            /// </summary>
            MaximumTenAdditionalPeriods,
            /// <summary>
            /// These report the state of the setup analysis: not executed, missing result files,
            /// old result files or runs from a different algorithm.
            /// </summary>
            WasimSetupAnalysisIsExecutedButNoResultFiles,
            WasimSetupAnalysisHasOldResultFiles,
            WasimSetupAnalysisIsNotExecuted,
            WasimRunsGeneratedWithDifferentAlgorithm,
            NoDuplicateAdditionalPeriods,
            AdditionalPeriodShouldNotBeZero,
            InvalidFrequencyDomainCondition,
            NoResultFilesUseExtraParameters,
            WasimSetupIsNotExecutedUseExtraParameters,
            ExecuteCommandWasimFourier,
            
            
            /// <summary>
            /// These are limits on added resistance, wave elevation points and offbody points.
            /// </summary>
            QuadraticTermsCannotBeUsedWithAddedResistanceAndCalmSea,
            TooManyWaveElevationPoints,
            TooManyOffbodyPoints,
            AddedResistanceWaveAmplitudeRecommendation,
            ExecutionFailedMessageInWorkflow,
            /// <summary>
            /// These keys cover pressure reconstruction and Morison-only runs, with the files and
            /// models each one needs.
            /// </summary>
            PressureReconstructionFileNameFilter,
            ReferencingHydroModelIsOnlyAllowedWithPrescribedMotion,
            MorisonOnlyNeedsMorisonModel,
            CannotDiscardMorisonModelWhenUsingMorisonOnly,
            NoAnimationWhenMorisonOnlyOrPressureRecon,
            PressureReconstructionDoesNotSupportNonLinear,
            PressureReconstructionNeedITCFromFileOrRWSFromFile,
            WadamNeedsDetailedPressureOutput,
            NoPressureOutputFilesInWadam,
            NoPressureReconstructionComponents,

            /// <summary>
            /// This reports a setup analysis without its SSG file, and the following key reports
            /// when neither a setup nor a hydro model is given.
            /// </summary>
            WasimSetupAnalysisHasNoSsgFile,
            EitherSetupOrHydroModelIsNeeded
        }
    }
}
