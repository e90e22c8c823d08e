/*
 * Part of the Wadam analysis: it names the files shared with the Wadam run, assembles a
 * block-diagonal mass matrix, writes the input file when execution starts, and holds the
 * validators behind the analysis settings. Each validator returns, as a localized message, the
 * first rule its settings break, or success otherwise. Most rules apply only while the feature
 * they guard is switched on, so turning a feature off clears its errors. Several rules are checked
 * from both properties involved, so the same message shows at each one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.HydroD.Analysis.Wadam;

namespace GALDALOR.HydroD.Analysis
{
    public partial class WadamAnalysis
    {
        /// <summary>
        /// The input file the analysis writes into its run folder, and the listing Wadam writes beside it.
        /// </summary>
        internal const string InputFileName = "WADAM1.FEM";
        /// <summary>
        /// GetInputFiles and GetOutputFiles resolve both names against the analysis's physical
        /// path.
        /// </summary>
        internal const string ListingFileName = "WADAM1.LIS";

        /// <summary>
        /// The bodies' 6x6 mass blocks on the diagonal: the loading condition's mass matrix, or each body's of a
        /// multibody model (none when a body has no mass).
        /// </summary>
        public Matrix GetGlobalMassMatrix()
        {
            // Without a multibody model, the loading condition's matrix is returned as it is.
            var bodies = GetMultiBodyModel()?.Bodies;
            if (bodies == null)
                return GetMassMatrix();
            // Body b's 6x6 block sits at rows and columns 6b to 6b+5. For example, with two bodies
            // the matrix is 12 by 12 and the second body fills rows and columns 6 to 11. Entries
            // outside these blocks are not written.
            var global = new Matrix(6 * bodies.Count, 6 * bodies.Count);
            for (int b = 0; b < bodies.Count; b++)
            {
                var mass = GetMassMatrix(bodies[b]);
                // A single body without mass makes the whole result null rather than a partial
                // matrix.
                if (mass == null)
                    return null;
                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 6; j++)
                        global[6 * b + i, 6 * b + j] = mass[i, j];
            }
            return global;
        }

        public int BodyCount => NumberOfBodies;

        /// <summary>
        /// Writes the input file into the run folder before Wadam (if asked) is started on it.
        /// </summary>
        protected override void ExecutionStarting(object context)
        {
            base.ExecutionStarting(context);
            // The cast throws if the context is of another type.
            var wadamContext = (WadamAnalysisContext)context;
            if (!wadamContext.GenerateInputFile)
                return;
            // The folder must exist before writing. CreateDirectory does nothing when it already
            // exists, and WriteAllText replaces an earlier input file.
            System.IO.Directory.CreateDirectory(wadamContext.WorkingDirectory);
            File.WriteAllText(Path.Combine(wadamContext.WorkingDirectory, InputFileName), wadamContext.Wadam1FemContentAll);
        }

        public IEnumerable<string> GetInputFiles()
        {
            // The iterator runs lazily: the path and the file are checked each time it is
            // enumerated, not when it is called.
            if (GetPhysicalPath() == null)
                yield break;
            var file = Path.Combine(GetPhysicalPath(), InputFileName);
            // Yields at most one path, and only for a file already on disk.
            if (File.Exists(file))
                yield return file;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            if (GetPhysicalPath() == null)
                yield break;
            var file = Path.Combine(GetPhysicalPath(), ListingFileName);
            if (File.Exists(file))
                yield return file;
        }

        /// <summary>
        /// When the output file operation was last changed.
        /// </summary>
        public DateTime LastTimeOutputFileOperationTypeChanged { get; private set; }

        private void OnChanged(string propertyName) => RaisePropertyChanged(propertyName);

        /// <summary>
        /// The run command: executes the analysis in the background when it can be executed.
        /// </summary>
        private void DoAction() => ExecuteAsync();

        private bool CanDoAction() => CanExecute();

        /// <summary>
        /// A run must prepare the input file or run Wadam, and Wadam alone needs an input file prepared before.
        /// </summary>
        private ValidationResult ValidateExecuteWadamAnalysis(string propertyName, object value)
        {
            // Order matters: with both switches off, this message is given first. A missing input
            // file is reported only after that, and with data preparation on no file is needed.
            if (!DataPreparation && !ExecuteAnalysis)
                return new ValidationResult(this.GetLocalizedString<WadamAnalysis>(LocalizationKeys.WadamDataPreparationAndExecuteAnalysisBothOff));
            // At this point ExecuteAnalysis is on, so Wadam would run on an input file already
            // found by GetInputFiles.
            if (!DataPreparation && !GetInputFiles().Any())
                return new ValidationResult(this.GetLocalizedString<WadamAnalysis>(LocalizationKeys.WadamNoInputFilesDataPreparationOffAndExecuteAnalysisOn));
            return ValidationResult.Success;
        }

        private ValidationResult Error(LocalizationKeys key) => new ValidationResult(this.GetLocalizedString<WadamAnalysis>(key));

        private ValidationResult ValidateHydroModel(string propertyName, object value)
        {
            // An unset hydro model passes; the is pattern tests only a chosen model.
            if (HydroModel.Value is { } model && !model.HasPanelModel())
                return Error(LocalizationKeys.PanelModelUndefined);
            if (IsMultiBodyModel && HasMorisonModel())
                return Error(LocalizationKeys.MultiBodyCantHaveMorisonModel);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateLoadingCondition(string propertyName, object value)
        {
            // An unset loading condition passes; a chosen one must have a location.
            if (LoadingCondition.Value is { } lc && lc.GetLocation() == null)
                return Error(LocalizationKeys.LocationUndefined);
            return ValidationResult.Success;
        }

        /// <summary>
        /// The structure model the loads are transferred to is optional; one chosen must hold its (loaded) element model.
        /// </summary>
        private ValidationResult ValidateStructureModel(string propertyName, object value)
        {
            if (LoadTransfer && StructureModel.Value is { } model && model.GetModel() == null)
                return Error(LocalizationKeys.InvalidElementModel);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateDiscardMorisonModel(string propertyName, object value)
        {
            // This is an error only once a hydro model is chosen, so discarding is not flagged
            // while the model is still unset.
            if (DiscardMorisonModel && HydroModel.HasValue && !HasMorisonModel())
                return Error(LocalizationKeys.NoMorisonModelToDiscard);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateHydroModelBoundaryType(string propertyName, object value)
        {
            // ValidateUseRollDamping checks the same rule, so the message appears on both the
            // boundary type and the roll damping switch.
            if (HydroModelBoundaryType == BoundaryType.Fixed && UseRollDamping)
                return Error(LocalizationKeys.RollDampingNotAllowedWithFixedBoundaryType);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateUseMorisonModel(string propertyName, object value)
        {
            // Checks stop at the first failure; for example, a multibody model without a Morison
            // model reports the multibody message.
            if (!UseMorisonModel)
                return ValidationResult.Success;
            if (IsMultiBodyModel)
                return Error(LocalizationKeys.MultiBodyCantHaveMorisonModel);
            if (!HasMorisonModel())
                return Error(LocalizationKeys.ErrorMissingMorisonModel);
            if (DiscardMorisonModel)
                return Error(LocalizationKeys.MorisonModelIsDiscarded);
            return ValidationResult.Success;
        }

        /// <summary>
        /// Wadam Lite runs first-order panel analyses only.
        /// </summary>
        private ValidationResult ValidateWadamLite(string propertyName, object value)
        {
            if (!UseWadamLite)
                return ValidationResult.Success;
            // The first forbidden option found is reported, and fixing it may reveal the next one.
            if (UseMorisonModel)
                return Error(LocalizationKeys.WadamLiteNotDoesNotAllowMorisonModel);
            if (SumFrequencies || DifferenceFrequencies)
                return Error(LocalizationKeys.WadamLiteNotDoesNotAllowSecondOrderCalculation);
            if (IncludeBiDirectionalWaves)
                return Error(LocalizationKeys.WadamLiteNotDoesNotAllowBidirectionalWaves);
            if (WaveDriftDamping)
                return Error(LocalizationKeys.WadamLiteNotDoesNotAllowWaveDriftDamping);
            if (IncludeForwardSpeed)
                return Error(LocalizationKeys.WadamLiteNotDoesNotAllowIncludeForwardSpeed);
            if (LoadTransfer)
                return Error(LocalizationKeys.WadamLiteNotDoesNotAllowLoadTransfer);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateIncludeDampingFromMorisonModel(string propertyName, object value)
        {
            if (!IncludeDampingFromMorisonModel)
                return ValidationResult.Success;
            if (IsMultiBodyModel)
                return Error(LocalizationKeys.NoDampingFromMorisonModelInMultibodyAnalysis);
            if (!HasMorisonModel())
                return Error(LocalizationKeys.IncludeDampingFromMorisonModelRequiresModel);
            return ValidationResult.Success;
        }

        /// <summary>
        /// The Morison model's wave kinematics: diffracted waves come from the panel model.
        /// </summary>
        private ValidationResult ValidateWaveType(string propertyName, object value)
        {
            if (WaveType == Wadam.WaveType.DiffractedWave && HydroModel.Value is { } model && !model.HasPanelModel())
                return Error(LocalizationKeys.PanelModelUndefined);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateCalculateDriftForces(string propertyName, object value)
        {
            // Drift forces need at least one of the two integration methods switched on.
            if (CalculateDriftForces && !PressureOrControlSurfaceIntegration && !FarFieldIntegration)
                return Error(LocalizationKeys.DriftForceCalculationRequiresIntegration);
            return ValidationResult.Success;
        }

        private ValidationResult ValidateUseRollDamping(string propertyName, object value)
        {
            if (!UseRollDamping)
                return ValidationResult.Success;
            // Multibody is tested before the boundary type, so a multibody model with a fixed
            // boundary reports only the multibody message. With specified free modes, roll must be
            // one of the free modes.
            if (IsMultiBodyModel)
                return Error(LocalizationKeys.RollDampingModelCantBeUsedWithMultiBody);
            if (HydroModelBoundaryType == BoundaryType.Fixed)
                return Error(LocalizationKeys.RollDampingNotAllowedWithFixedBoundaryType);
            if (HydroModelBoundaryType == BoundaryType.SpecifyFreeModes && !FreeRoll)
                return Error(LocalizationKeys.RollDampingNotAllowedWithFixedRollMode);
            return ValidationResult.Success;
        }

        /// <summary>
        /// Stochastic linearisation of the roll damping takes the sea state's spectrum, and adds no global quadratic damping.
        /// </summary>
        private ValidationResult ValidateUseStochasticLinearization(string propertyName, object value)
        {
            // Applies only when roll damping and stochastic linearisation are both on.
            if (!UseRollDamping || !UseStochasticLinearization)
                return ValidationResult.Success;
            if (UseGlobalQuadraticCoefficients)
                return Error(LocalizationKeys.ErrorRollDampingWithStochasticLinearizationPlusQuadraticDamping);
            if (!SeaState.HasValue)
                return Error(LocalizationKeys.SeaStateNotSpecified);
            return ValidationResult.Success;
        }

        /// <summary>
        /// Maps a rule to its message: a broken rule (true) gives the error, and false gives
        /// success.
        /// </summary>
        private ValidationResult Check(bool refused, LocalizationKeys key) => refused ? Error(key) : ValidationResult.Success;

        // The drag linearisation (stochastic or by wave heights) iterates until its motions change less than these.
        private bool IsDragLinearized => UseMorisonModel && (DragMethod == Wadam.DragMethod.Stochastic || DragMethod == Wadam.DragMethod.WaveHeight);

        /// <summary>
        /// Zero counts as invalid, but only while the drag is linearised.
        /// </summary>
        private ValidationResult ValidateTranslationalConvergenceCriteria(string propertyName, object value) =>
            Check(IsDragLinearized && TranslationalConvergenceCriteria.Value <= 0, LocalizationKeys.ValueShouldGreaterThanZero);

        private ValidationResult ValidateRotationalConvergenceCriteria(string propertyName, object value) =>
            Check(IsDragLinearized && RotationalConvergenceCriteria.Value <= 0, LocalizationKeys.ValueShouldGreaterThanZero);

        // The load transfer's settings count only while the loads are transferred.
        private ValidationResult ValidateLoadTransferPanelPlateValues(string propertyName, object value) =>
            Check(LoadTransfer && (PanelPlateOutOfPlaneTolerance.Value < 0 || PanelToPlateAngularDifference.Value < 0), LocalizationKeys.ValueShouldNotBeNegative);

        // Beam and composite models take the loads of the Morison model's beams.
        private ValidationResult ValidateLoadTransferStructuralModelType(string propertyName, object value) =>
            Check(LoadTransfer && LoadTransferStructuralModelType != LoadTransferStructuralModelType.ShellSolid && !HasMorisonModel(), LocalizationKeys.BeamAndCompositeLoadTransferRequiresMorisonModel);

        // Which model types take the static gravity load is not told by the code: nothing to check here.
        private ValidationResult ValidateStaticGravityWithModelTypes(string propertyName, object value) => ValidationResult.Success;

        // The detailed options' show toggles only show or hide their rows.
        private ValidationResult ValidateShowDetailStaticLoad(string propertyName, object value) => ValidationResult.Success;

        /// <summary>
        /// Always succeeds, like the show toggles above.
        /// </summary>
        private ValidationResult ValidateLoadTransferDynamicShowDetailedOptions(string propertyName, object value) => ValidationResult.Success;

        /// <summary>
        /// Refuses wave stretching for a composite model unless the boundary is fixed. Shell, solid
        /// and beam models pass, as does a fixed composite model.
        /// </summary>
        private ValidationResult ValidateWaveStretchingWithModelTypes(string propertyName, object value) =>
            Check(LoadTransfer && LoadTransferIncludeWaveStretching && LoadTransferStructuralModelType == LoadTransferStructuralModelType.Composite && HydroModelBoundaryType != BoundaryType.Fixed,
                LocalizationKeys.CompositeNonFixedModelForWaveStretching);

        /// <summary>
        /// For beam and composite models inertia must stay on; only a shell-solid model may leave
        /// it off.
        /// </summary>
        private ValidationResult ValidateIncludeInertiaWithModelTypes(string propertyName, object value) =>
            Check(LoadTransfer && !LoadTransferIncludeInertia && LoadTransferStructuralModelType != LoadTransferStructuralModelType.ShellSolid, LocalizationKeys.InertiaAlwaysOnIfBeamOrCompositeModel);

        /// <summary>
        /// A zero extension is allowed. Only negative values fail, and only while the reduction
        /// zone is on.
        /// </summary>
        private ValidationResult ValidateLoadTransferPressureReductionZoneExtension(string propertyName, object value) =>
            Check(LoadTransfer && PressureReductionZone && LoadTransferPressureReductionZoneExtension.Value < 0, LocalizationKeys.ValueShouldNotBeNegative);

        // The pressure is tapered from Xmin to Xmax.
        private ValidationResult ValidateLoadTransferPressureReductionXmin(string propertyName, object value) =>
            Check(LoadTransfer && PressureReductionZone && LoadTransferPressureReduction && LoadTransferPressureReductionXmin.Value >= LoadTransferPressureReductionXmax.Value, LocalizationKeys.XminGreaterOrEqualToXmax);

        /// <summary>
        /// Xmax reuses the Xmin rule so the error shows on both fields. Equal values fail too; for
        /// example, Xmin 10 and Xmax 10.
        /// </summary>
        private ValidationResult ValidateLoadTransferPressureReductionXmax(string propertyName, object value) => ValidateLoadTransferPressureReductionXmin(propertyName, value);

        // The index of the first load case to create, counted from 1.
        private ValidationResult ValidateLoadTransferFirstLoadCase(string propertyName, object value) =>
            Check(LoadTransfer && LoadTransferSpecifyFirstLoadCase && LoadTransferFirstLoadCase < 1, LocalizationKeys.ValueShouldNoLessThanOne);

        // The refinement of the mesh near the free surface is made for one body's panel model.
        private ValidationResult ValidateUseMeshRefinementNearFreeSurface(string propertyName, object value) =>
            Check(UseMeshRefinementNearFreeSurface && IsMultiBodyModel, LocalizationKeys.MeshRefinementNearSurfaceCannotBeUsedWithMultibody);

        /// <summary>
        /// A zero or negative extension fails, but only while refinement is on.
        /// </summary>
        private ValidationResult ValidateMeshRefinementZoneExtension(string propertyName, object value) =>
            Check(UseMeshRefinementNearFreeSurface && MeshRefinementZoneExtension <= 0, LocalizationKeys.ValueShouldGreaterThanZero);

        /// <summary>
        /// Only a positive ratio passes while refinement is on.
        /// </summary>
        private ValidationResult ValidateMeshRefinementGrowthRatio(string propertyName, object value) =>
            Check(UseMeshRefinementNearFreeSurface && MeshRefinementGrowthRatio <= 0, LocalizationKeys.ValueShouldGreaterThanZero);

        /// <summary>
        /// The zone needs at least one element.
        /// </summary>
        private ValidationResult ValidateNumberOfElementsInMeshRefinementZone(string propertyName, object value) =>
            Check(UseMeshRefinementNearFreeSurface && NumberOfElementsInMeshRefinementZone < 1, LocalizationKeys.ValueShouldNoLessThanOne);

        /// <summary>
        /// Zero smoothing is allowed.
        /// </summary>
        private ValidationResult ValidateMeshSmoothing(string propertyName, object value) =>
            Check(UseMeshRefinementNearFreeSurface && MeshRefinementSmoothing < 0, LocalizationKeys.ValueShouldNotBeNegative);

        /// <summary>
        /// The split count must be strictly below the zone's element count; for example, 4 elements
        /// with 4 split fails, and 3 split passes.
        /// </summary>
        private ValidationResult ValidateMeshSplitNumber(string propertyName, object value) =>
            Check(UseMeshRefinementNearFreeSurface && NumberOfElementsSplitInMeshRefinement >= NumberOfElementsInMeshRefinementZone, LocalizationKeys.SplitElementsShouldBeSmallerThanTotalElements);
    }
}
