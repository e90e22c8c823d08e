/*
 * Gathers the conditions a Wadam analysis runs under and turns them into an execution. The hydro
 * model reference leads to the loading condition, whose location supplies water depth, gravity and
 * the sea states and environment conditions offered as choices; an environment condition that is a
 * frequency-domain condition supplies the direction and frequency sets. GetExecutionModel builds
 * the card content with WadamCardBlockBuilder, wraps it in a WadamAnalysisContext through
 * BuildContext and picks the task. ComputeContextHashCode then fingerprints that context together
 * with the analysis settings. Many of the flags and queries here return fixed values rather than
 * reading the model.
 */
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ConceptCore;
using MassMatrix = GALDALOR.Sesam.Commons.ElementModel.MassMatrix;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;

namespace GALDALOR.HydroD.Analysis;

public partial class WadamAnalysis : ExecutableConcept, IInputOutputFileProvider
{
    #region Public properties

    #region Condition settings

    /// <summary>
    /// The root of the other condition references: the loading condition must be picked beneath it,
    /// and the multibody check, the loading condition list and the body count all read its Value.
    /// </summary>
    [ValidationMethod(nameof(ValidateHydroModel))]
    [RequiredReference]
    [ScriptableAttribute]
    [DataMember]
    public Reference<IHydroModel> HydroModel { get; set; }

    /// <summary>
    /// A multibody model gives each body its own loading condition (see GetMassMatrix), so the
    /// single LoadingCondition below is only enabled and required when this is false.
    /// </summary>
    public bool IsMultiBodyModel => HydroModel.Value is MultiBodyModel;

    public bool IsNotMultiBodyModel => !IsMultiBodyModel;

    /// <summary>
    /// Its location drives GetLocation, and through it water depth, gravity and the sea state and
    /// environment condition lists; it is re-evaluated when HydroModel changes.
    /// </summary>
    [EnableBy(nameof(IsNotMultiBodyModel))]
    [RequiredReference(nameof(IsNotMultiBodyModel))]
    [ValidParent(nameof(HydroModel))]
    [ValidationMethod(nameof(ValidateLoadingCondition))]
    [DependsOn(nameof(HydroModel))]
    [ScriptableAttribute]
    [DataMember]
    [LoadingConditionValidation]
    [ItemsSourceProperty(nameof(LoadingConditionList))]
    public Reference<LoadingCondition> LoadingCondition { get; set; }

    /// <summary>
    /// Must lie under the loading condition's location and is re-evaluated when the loading
    /// condition changes; only a FrequencyDomainCondition value yields direction and frequency
    /// sets.
    /// </summary>
    [ValidationMethod(nameof(ValidateEnvironmentCondition))]
    [ValidParent(nameof(Location))]
    [RequiredReference]
    [DependsOn(nameof(LoadingCondition))]
    [ScriptableAttribute]
    [DataMember]
    [ItemsSourceProperty(nameof(EnvironmentConditionList))]
    public Reference<IEnvironmentCondition> EnvironmentCondition { get; set; }

    /// <summary>
    /// Enable shrink plate properties
    /// </summary>
    [DataMember]
    [ScriptableAttribute(false)]
    public bool EnableShrinkPlates
    {
        get
        {
            return enableShrinkPlates;
        }
        set
        {
            // A plain store into the backing field, with no validation or change notification on
            // set.
            enableShrinkPlates = value;
        }
    }

    #endregion


    #region Include directional spectra

    /// <summary>
    /// A constant, so the sea-state options stay on whatever condition is chosen.
    /// </summary>
    public bool IncludeSeaState => true;

    #endregion


    #region Include time domain

    public bool IsTimeDomainCondition => true;

    #endregion


    #region Have compartment loads

    public bool HasCompartmentLoads => true;

    #endregion

    /// <summary>
    /// Like the other fixed flags in this file, these domain checks return constants, so anything
    /// bound to them sees every domain as present.
    /// </summary>
    public bool IsFrequencyDomainCondition => true;

    public bool IsDeterministicDomainCondition => true;

    public bool HasSpecifiedHydroModel => true;

    /// <summary>
    /// Both symmetry flags are false, so the structure model is treated as having no symmetry
    /// plane.
    /// </summary>
    public bool IsStructureModelSymmetryYz => false;

    public bool IsStructureModelSymmetryXz => false;

    /// <summary>
    /// Loading conditions at any depth under the hydro model, not only direct children; empty when
    /// the reference holds a multibody model, because GetHydroModel then yields null.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<LoadingCondition> LoadingConditionList => GetHydroModel()?.GetDescendants<LoadingCondition>() ?? [];

    /// <summary>
    /// The sea states and environment conditions of the loading condition's location.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<SeaState> SeaStateList => GetLocation()?.GetChildren().OfType<SeaState>() ?? [];

    /// <summary>
    /// Feeds the EnvironmentCondition picker; empty when no loading condition or location is set.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<IEnvironmentCondition> EnvironmentConditionList => GetLocation()?.GetChildren().OfType<IEnvironmentCondition>() ?? [];

    #endregion

    #region Property check

    /// <summary>
    /// These enable flags are constants, so the matching options are never disabled by other
    /// settings.
    /// </summary>
    public bool IsUseFreeSurfaceIntegralEnabled => true;

    public bool IsUseThreeLayerFreeSurfaceEnabled => true;

    /// <summary>
    /// The one free-mode check that depends on input: true only for the SpecifyFreeModes boundary
    /// type.
    /// </summary>
    public bool IsSpecifyFreeModes => HydroModelBoundaryType == BoundaryType.SpecifyFreeModes;

    public bool IsControlSurfaceVerticalDriftEnabled => true;

    public bool IsAnnulusSizeEnabled => true;

    public bool IsWaveDriftDampingEnabled => true;

    public bool IsIncludeForwardSpeedEnabled => true;

    public bool IsPressureIntegrationEnabled => true;

    public bool IsControlSurfaceTypeEnabled => true;

    public bool IsBiDirectionalWavesEnabled => true;

    public bool IsCalculateDriftForcesEnabled => true;

    public bool IsFarFieldIntegrationEnabled => true;

    /// <summary>
    /// The two pressure-reduction checks chain: when IsLoadTransferToCompositeOrShellSolid is false
    /// both read false, even with PressureReductionZone and LoadTransferPressureReduction set.
    /// </summary>
    public bool IsPressureReductionZoneChecked => IsLoadTransferToCompositeOrShellSolid && PressureReductionZone;

    public bool IsLoadTransferPressureReductionChecked => IsPressureReductionZoneChecked && LoadTransferPressureReduction;
    /// <summary>
    /// Gated by the same load-transfer target as the pressure-reduction checks.
    /// </summary>
    public bool IsLoadTransferSpecifyFirstLoadCaseChecked => IsLoadTransferToCompositeOrShellSolid && LoadTransferSpecifyFirstLoadCase;
    // The drag linearisation iterates to the translational and rotational criteria, the linear roll damping to the
    // rotational ones; both up to the most linearisation iterations.
    public bool IsTranslationalConvergenceCriteriaEnabled => IsDragLinearized;

    /// <summary>
    /// Enabled while either linearisation runs: drag linearisation or roll damping.
    /// </summary>
    public bool IsLinearizationParameterEnabled => IsDragLinearized || UseRollDamping;

    /// <summary>
    /// The drag velocity input applies only to the DragVelocity drag method.
    /// </summary>
    public bool IsDragVelocityEnabled => DragMethod == Wadam.DragMethod.DragVelocity;


    public bool IsSelectedSumChecked => CombiSumType == CombinationSumType.Selected;

    public bool IsSelectedDiffChecked => CombiDiffType == CombinationDiffType.Selected;


    /// <summary>
    /// A selection list is editable only when its frequency kind is on and its combination type is
    /// Selected; with sum frequencies on but CombiSumType not Selected, it stays disabled.
    /// </summary>
    public bool IsSelectedSumEnabled => IsSumFrequenciesChecked && IsSelectedSumChecked;

    public bool IsSelectedDiffEnabled => IsDiffFrequenciesChecked && IsSelectedDiffChecked;

    #endregion

    #region Private Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal bool IsAnyFreeModeChecked()
    {
        // Returns true whatever free-mode flags are set.
        return true;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Get water depth from the WaterDepth associated with the Location
    /// </summary>
    /// <returns>Water depth</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Length? GetWaterDepth()
    {
        // Null when there is no loading condition or location; otherwise the location's water
        // depth unchanged.
        var location = GetLocation();
        return location?.WaterDepth;
    }

    /// <summary>
    /// Get gravitational acceleration from the Gravity associated with the Location, which is associated with the EnvironmentCondition
    /// </summary>
    /// <returns>Gravitational acceleration</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Acceleration? GetGravity()
    {
        // Read from the loading condition's location, the same one GetWaterDepth uses, not from
        // the environment condition.
        var location = GetLocation();
        return location?.Gravity;
    }

    /// <summary>
    /// Each of the six loading-condition offsets returns its type's default value, whatever the
    /// loading condition holds.
    /// </summary>
    public Length LoadingConditionTranslationX
    {
        get
        {
            return default;
        }
    }

    public Length LoadingConditionTranslationY
    {
        get
        {
            return default;
        }
    }

    public Length LoadingConditionTranslationZ
    {
        get
        {
            return default;
        }
    }

    public Angle LoadingConditionRotationX
    {
        get
        {
            return default;
        }
    }

    public Angle LoadingConditionRotationY
    {
        get
        {
            return default;
        }
    }

    public Angle LoadingConditionRotationZ
    {
        get
        {
            return default;
        }
    }

    /// <summary>
    /// Returns the default position rather than a point read from the model.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Position3D GetMotionReferencePointGlobal()
    {
        return default;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DirectionSet GetDirectionSet()
    {
        // Null when the environment condition is missing or not a frequency-domain condition;
        // otherwise whatever its DirectionSet reference holds.
        return GetFrequencyDomainCondition()?.DirectionSet.Value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Spectrum GetSeaStateDirectionalSpectrum(Angle heading)
    {
        // Returns null for every heading.
        return null;
    }

    public bool IsWaveStretchingEnabled => true;

    public bool HasWaveHeightSurface => true;

    public bool HasWaveHeightFunction => true;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public FrequencySet GetFrequencySet()
    {
        // Follows the same cast as GetDirectionSet, so both are null together.
        return GetFrequencyDomainCondition()?.FrequencySet.Value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Time GetDistinctFrequencySetPeriod(int index)
    {
        // Returns the default period for any index, with no range check.
        return default;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasNonEmptyCompartments()
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HydroModel GetHydroModel()
    {
        // Null when the reference holds a multibody model or is empty; LoadingConditionList,
        // GetLoadCrossSectionList and DatabaseUnits each fall back on that null.
        return HydroModel.Value as HydroModel;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MultiBodyModel GetMultiBodyModel()
    {
        // The counterpart cast: non-null exactly when GetHydroModel's cast fails on a multibody
        // model.
        return HydroModel.Value as MultiBodyModel;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public AdditionalMatrices GetAdditionalMatrices()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public FrequencyDomainCondition GetFrequencyDomainCondition()
    {
        // Null for any other environment condition kind; GetDirectionSet and GetFrequencySet both
        // depend on this cast.
        return EnvironmentCondition.Value as FrequencyDomainCondition;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DeterministicCondition GetDeterministicDomainCondition()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]

    public Matrix GetMassMatrix(Body body = null)
    {
        // The dry mass of the loading condition (the body's, given one) in its location's gravity; none without either.
        var lc = body != null ? body.LoadingCondition.Value : LoadingCondition.Value;
        // Example: for a body of a multibody model its own loading condition is used, and if that
        // condition has no location or the location no gravity the result is null, not a matrix in
        // some default gravity.
        var gravity = lc?.GetLocation()?.Gravity;
        return gravity == null ? null : lc.GetDryMassMatrixIncludingMooringForce(gravity.Value).ToMatrix();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetPathToDetailedPressureOutputFile()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public WadamAnalysisContext GetWadamAnalysisContext()
    {
        return null;
    }

    #endregion

    #region Protected methods

    protected override void OnNameChanged(string oldName, string newName)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void ExecutionCompleted(object context)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true)
    {
        // The builder returns the full card content and a separate context part; only the full
        // content is stored in the context, and so only it enters the hash, while the FEM model,
        // concept and file lists start empty.
        var (full, contextContent) = WadamCardBlockBuilder.Build(this);
        context = BuildContext(full, contextContent, new List<FemModel>(), new List<string>(), new List<string>());
        // Without running Wadam the run only prepares the input file (written as the execution starts).
        task = ExecuteAnalysis ? new GALDALOR.Sesam.Commons.ExecutionModel.WadamTask() : new CompositeExecutableTask();
    }
    #endregion

    #region Internal/Private methods
    private static void AddCompartmentMassContributions(MassMatrix massMatrix, LoadingCondition lc)
    {
    }

    /// <summary>
    /// Both unit properties return their type's default; DatabaseUnits reads the units from the
    /// panel model instead.
    /// </summary>
    Length LengthUnit => default;

    Mass MassUnit => default;

    /// <summary>
    /// The bodies of a multibody model, else one: the loading condition's hull.
    /// </summary>
    private int NumberOfBodies => GetMultiBodyModel()?.Bodies.Count ?? 1;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MoveOrCopyFiles(string newDir, string newPrefix, List<Tuple<string, string>> sesamPrefixExtensionList, List<string> extraFileList = null)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void TransferFile(FileInfo source, FileInfo target, bool sameDir, OutputFileOperationType operationType)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RenameLoadTransferFiles()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MoveLoadTransferFiles(WadamAnalysisContext context)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MoveGlobalResponseFiles()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void TransferListingFile()
    {
    }

    /// <summary>
    /// Returns null, so no listing file prefix is derived here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal string GetListingFilePrefix()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadWadamGeneratedGdfFiles()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConvertAndLoadControlSurface(int bodyNumber)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadWadamGeneratedFemFiles()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetPathToControlSurfaceFemFile(int bodyNumber)
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetPathToWadamGeneratedControlSurfaceGdfFile(int bodyNumber)
    {
        return null;
    }

    /// <summary>
    /// Returns null for every index.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetPathToWadamGeneratedFemFile(int i)
    {
        return null;
    }

    /// <summary>
    /// These three inclusion flags are fixed true.
    /// </summary>
    internal bool DampingSheetsIncluded
    {
        get
        {
            return true;
        }
    }

    internal bool FixedLidsIncluded
    {
        get
        {
            return true;
        }
    }

    internal bool HasDipoleElements
    {
        get
        {
            return true;
        }
    }

    public PhaseSet PhaseSet => null;

    public WaveHeightFunction WaveHeightFunction => null;

    public CurrentProfile CurrentProfile => null;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Location GetLocation()
    {
        // Null when no loading condition is chosen, which makes water depth and gravity null and
        // both location lists empty.
        return LoadingCondition.Value?.GetLocation();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<LoadCrossSections> GetLoadCrossSectionList()
    {
        // The load cross sections of the analysed hydro model; none without one.
        return GetHydroModel()?.FindAll<LoadCrossSections>().ToList() ?? new List<LoadCrossSections>();
    }

    /// <summary>
    /// Each of these presence checks returns true without inspecting the model.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasWadamOffbodyPoints()
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasRollDampingModel()
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasBilgeKeel()
    {
        return true;
    }

    public bool IsBilgeKeelPresent => true;
    public bool IsStripModelPresent => true;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasStripModel()
    {
        return true;
    }

    public bool IsEnvironmentConditionDefined => true;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetStructureModelSuperElementNumber()
    {
        // Returns zero as the super-element number.
        return 0;
    }

    public bool IsUsingCombinedElementModel => true;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetMorisonModelSuperElementNumber()
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasSecondOrderFreeSurfaceModel()
    {
        return true;
    }

    public bool IsSecondOrderFreeSurfaceModelUsedByWadamAnalysis => true;

    public DatabaseUnits DatabaseUnits
    {
        get
        {
            // The units the hydro model's panel model is stored in; metre and kilogram without one.
            var panelModel = GetHydroModel()?.GetPanelModel();
            // Example: with no hydro model both fall back, giving metre and kilogram; when the
            // panel model's element model is not the HydroModeling ElementModel, the length unit
            // comes from the panel model but the mass unit falls back to kilogram.
            return new DatabaseUnits(panelModel?.GetLengthUnit() ?? Length.Metre, (panelModel?.GetElementModel() as GALDALOR.HydroD.HydroModeling.ElementModel)?.GetMassUnit() ?? Mass.Kilogram);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ValidateFemModelUnits(HashSet<Length> lengthUnitSet, Dictionary<Mass, List<Concept>> massUnitDict)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private WadamAnalysisContext BuildContext(string fullContent, string contextContent, List<FemModel> femModels, List<string> femConcepts, List<string> femFiles)
    {
        // The name is the input file name without its extension; GenerateInputFile and
        // ExecuteWadam mirror DataPreparation and ExecuteAnalysis, the same flag GetExecutionModel
        // uses to choose the task.
        return new WadamAnalysisContext
        {
            Name = Path.GetFileNameWithoutExtension(InputFileName),
            WorkingDirectory = GetPhysicalPath(),
            Wadam1FemContentData = fullContent,
            GenerateInputFile = DataPreparation,
            ExecuteWadam = ExecuteAnalysis,
            FemModels = femModels,
            FemConcepts = femConcepts,
            FemFiles = femFiles,
        };
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyOutputFileSettings(WadamAnalysisContext context)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetBodyMotionPointsContentForPostresp()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetOffbodyFemContent()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SectionModel GetSectionModel()
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ElementModel GetElementModelCreatedFromSectionModel()
    {
        return null;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override long ComputeContextHashCode(object context)
    {
        // The input the run writes and whether it prepares and runs it, with the settings Wadam takes beside its cards:
        // one changed puts the results out of date.
        var wadam = (WadamAnalysisContext)context;
        // The values are joined with a bar in a fixed order and the string's hash is widened to
        // long; each value counts through its text form, so two settings differ only when their
        // strings differ.
        return string.Join("|", wadam.WorkingDirectory, wadam.Wadam1FemContentData, wadam.GenerateInputFile, wadam.ExecuteWadam, UseWadamLite,
            StructureModel.Id, SeaState.Id, DiscardMorisonModel, HydroModelBoundaryType, FreeSurge, FreeSway, FreeHeave, FreeRoll, FreePitch, FreeYaw,
            ToleranceWaterline, ToleranceCOG, CharacteristicLength, MotionReferencePointType, MotionReferencePoint, UseMorisonModel, DragMethod,
            NonlinearDragMethod, DragVelocity, MinFreqSum, MaxDirSum, MaxFreqDiff, MaxDirDiff, TranslationalConvergenceCriteria,
            RotationalConvergenceCriteria).GetHashCode();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static long ComputeWadamContextHashCode(object context)
	{
		// Returns zero for any context.
		return 0;
	}

    #endregion

    protected override void UpdateCore(CancellationToken ct)
    {
    }

    /// <summary>
    /// Delete the files before running the Execution
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override bool IsDeleteFilesBeforeExecution()
    {
        // Returns false, so the base class is told not to delete files before the run starts.
        return false;
    }

    /// <summary>
    /// Implements the rule if analysis can be executed
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool CanExecute()
    {
        // Returns true, so no model state blocks execution.
        return true;
    }

    /// <summary>
    /// Overriding the interface function
    /// </summary>
    /// <param name="source"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnReferenceStateChanged(WorkspaceObject source)
    {
    }
}
