/*
 * Declares the scriptable, serializable settings of a WadamAnalysis for wave type, sum and
 * difference frequencies, roll damping, second-order forces, control surfaces, forward speed and
 * the solver. Each setting is a plain auto-property. Its behaviour in the host framework comes
 * from attributes: ValidationMethod names a validator, EnableBy and VisibleBy name the member that
 * gates it, and DataMember marks it for data contract serialization. Because those names are given
 * with nameof, renaming a validator or gating member without updating it here fails to compile.
 * Settings with a true initializer start on; the others start at their type's default, such as
 * false, 0 or the first enum member.
 */
namespace GALDALOR.HydroD.Analysis
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using QuantityTypes;
    using System.Runtime.Serialization;
    using GALDALOR.HydroD.Analysis.Wadam;

    public partial class WadamAnalysis : ExecutableConcept,
        IInputOutputFileProvider
    {
        /// <summary>
        /// Enablement and visibility both follow UseMorisonModel; with no initializer it starts at
        /// Wave, the first member.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateWaveType))]
        [EnableBy(nameof(UseMorisonModel)), VisibleBy(nameof(UseMorisonModel))]
        [DataMember]
        public WaveType WaveType { get; set; }

        /// <summary>
        /// Enabled through IsSumFrequenciesChecked rather than SumFrequencies directly; it starts
        /// at SingleSum.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateFrequencySetTypeSum))]
        [EnableBy(nameof(IsSumFrequenciesChecked))]
        [DataMember]
        public CombinationSumType CombiSumType { get; set; }

        /// <summary>
        /// Enabled through IsDiffFrequenciesChecked; it starts at SingleDiff.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateFrequencySetTypeDiff))]
        [EnableBy(nameof(IsDiffFrequenciesChecked))]
        [DataMember]
        public CombinationDiffType CombiDiffType { get; set; }

        /// <summary>
        /// Named by the gates of FlowType, BilgeKeelMethod, VelocityForRollDamping,
        /// UseStochasticLinearization and UseRollGZCurve. It starts false, so all five start
        /// hidden.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateUseRollDamping))]
        [DataMember]
        public bool UseRollDamping { get; set; }

        /// <summary>
        /// Starts at Barotropic, the first member.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(UseRollDamping)), VisibleBy(nameof(UseRollDamping))]
        [DataMember]
        public FlowType FlowType { get; set; }

        /// <summary>
        /// Only visibility follows UseRollDamping; there is no EnableBy gate and no validator. It
        /// starts at None.
        /// </summary>
        [Scriptable]
        [VisibleBy(nameof(UseRollDamping))]
        [DataMember]
        public BilgeKeelMethod BilgeKeelMethod { get; set; }

        /// <summary>
        /// Like BilgeKeelMethod, only its visibility follows UseRollDamping. Its value is checked
        /// by ValidateVelocityForRollDamping.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateVelocityForRollDamping))]
        [VisibleBy(nameof(UseRollDamping))]
        [DataMember]
        public Velocity VelocityForRollDamping { get; set; }

        /// <summary>
        /// Both enablement and visibility follow UseRollDamping; it starts false.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateUseStochasticLinearization))]
        [EnableBy(nameof(UseRollDamping)), VisibleBy(nameof(UseRollDamping))]
        [DataMember]
        public bool UseStochasticLinearization { get; set; }

        /// <summary>
        /// No enable or visibility gate, so it shows whatever the roll damping settings are; only
        /// its validator constrains it.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateUseGlobalQuadraticCoefficients))]
        [DataMember]
        public bool UseGlobalQuadraticCoefficients { get; set; }

        /// <summary>
        /// Enablement follows IsMaximumRollAngleItemsEnabled while visibility follows
        /// UseRollDamping, so it can be shown yet disabled.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateUseRollGZCurve))]
        [EnableBy(nameof(IsMaximumRollAngleItemsEnabled)), VisibleBy(nameof(UseRollDamping))]
        [DataMember]
        public bool UseRollGZCurve { get; set; }

        /// <summary>
        /// An int with no initializer, so it starts at 0 until set;
        /// ValidateLinearizationMaxNoIterations checks it.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateLinearizationMaxNoIterations))]
        [EnableBy(nameof(IsLinearizationParameterEnabled))]
        [DataMember]
        public int MaxLinearizationIterations { get; set; }

        /// <summary>
        /// No validator; only IsParallelizeEnabled governs whether it can be edited.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IsParallelizeEnabled))]
        [DataMember]
        public bool Parallelize { get; set; }

        /// <summary>
        /// Shares its enable gate, IsSumDiffFrequenciesEnabled, with DifferenceFrequencies;
        /// CombiSumType is enabled through IsSumFrequenciesChecked.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateSumFrequencies))]
        [EnableBy(nameof(IsSumDiffFrequenciesEnabled))]
        [DataMember]
        public bool SumFrequencies { get; set; }

        /// <summary>
        /// Directly gates ComputeMeanDisplacement, besides enabling CombiDiffType through
        /// IsDiffFrequenciesChecked.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateDiffFrequencies))]
        [EnableBy(nameof(IsSumDiffFrequenciesEnabled))]
        [DataMember]
        public bool DifferenceFrequencies { get; set; }

        /// <summary>
        /// Enabled through IsSumDiffFrequenciesChecked, a different member from the
        /// IsSumDiffFrequenciesEnabled gate on the two frequency flags.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateIncludeDampingFromMorisonModel))]
        [EnableBy(nameof(IsSumDiffFrequenciesChecked))]
        [DataMember]
        public bool IncludeDampingFromMorisonModel { get; set; }

        /// <summary>
        /// Has both a validator and its own computed enable gate, IsUseFreeSurfaceIntegralEnabled.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateUseFreeSurfaceIntegral))]
        [EnableBy(nameof(IsUseFreeSurfaceIntegralEnabled))]
        [DataMember]
        public bool UseFreeSurfaceIntegral { get; set; }

        /// <summary>
        /// No validator; only IsUseThreeLayerFreeSurfaceEnabled governs editing.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IsUseThreeLayerFreeSurfaceEnabled))]
        [DataMember]
        public bool UseThreeLayerFreeSurface { get; set; }

        /// <summary>
        /// ValidNumber and GreaterThanZero declare value constraints on top of the
        /// IsAnnulusSizeEnabled gate.
        /// </summary>
        [ValidNumber]
        [GreaterThanZero]
        [Scriptable]
        [EnableBy(nameof(IsAnnulusSizeEnabled))]
        [DataMember]
        public Length AnnulusSize { get; set; }

        /// <summary>
        /// This flag and the next three share the IsSecondOrderQuadraticForceEnabled gate, so they
        /// are enabled or disabled together.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IsSecondOrderQuadraticForceEnabled))]
        [DataMember]
        public bool SecondOrderQuadraticForce { get; set; }

        /// <summary>
        /// Unlike the pressure-in-fluid and wave-elevation flags, this one has no validator.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IsSecondOrderQuadraticForceEnabled))]
        [DataMember]
        public bool SecondOrderPressureOnBody { get; set; }

        /// <summary>
        /// Enabled together with the other second-order flags, and checked by
        /// ValidateSecondOrderPressureInFluid.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateSecondOrderPressureInFluid))]
        [EnableBy(nameof(IsSecondOrderQuadraticForceEnabled))]
        [DataMember]
        public bool SecondOrderPressureInFluid { get; set; }

        /// <summary>
        /// The last of the four flags sharing IsSecondOrderQuadraticForceEnabled; it has its own
        /// validator.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateSecondOrderWaveElevation))]
        [EnableBy(nameof(IsSecondOrderQuadraticForceEnabled))]
        [DataMember]
        public bool SecondOrderWaveElevation { get; set; }

        /// <summary>
        /// Gated by the DifferenceFrequencies property itself rather than a computed Is member, so
        /// it is editable exactly when that flag is true.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(DifferenceFrequencies))]
        [DataMember]
        public bool ComputeMeanDisplacement { get; set; }

        /// <summary>
        /// No gate, only a validator; it starts false.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateCalculateDriftForces))]
        [DataMember]
        public bool CalculateDriftForces { get; set; }

        /// <summary>
        /// Calculate pressure integration on body. The pressure forces on broken waterlines and in
        /// the free surface can be included as well.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateIncludePressureIntegration))]
        [EnableBy(nameof(IsPressureIntegrationEnabled))]
        [DataMember]
        public bool PressureOrControlSurfaceIntegration { get; set; } = true;

        /// <summary>
        /// Starts true and gates SecondOrderControlSurfaceType and EvaluationMethodType directly.
        /// </summary>
        [ValidationMethod(nameof(ValidateUseControlSurface))]
        [Scriptable]
        [DataMember]
        public bool UseControlSurface { get; set; } = true;

        /// <summary>
        /// Choice between Salvesen Tuck Faltinsen or Neumann Kelvin.
        /// </summary>
        [EnableBy(nameof(UseControlSurface))]
        [Scriptable]
        [DataMember]
        public WadamAnalysisOptions.SecondOrderControlSurfaceType SecondOrderControlSurfaceType { get; set; } = WadamAnalysisOptions.SecondOrderControlSurfaceType.Circular;

        /// <summary>
        /// No initializer, so it starts at its type's default.
        /// </summary>
        [EnableBy(nameof(UseControlSurface))]
        [Scriptable]
        [DataMember]
        public WadamAnalysisOptions.EvaluationMethodType EvaluationMethodType { get; set; }

        /// <summary>
        /// Calculate the second order vertical drift force on a lid panel.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateControlSurfaceVerticalDrift))]
        [EnableBy(nameof(IsControlSurfaceVerticalDriftEnabled))]
        [DataMember]
        public bool ControlSurfaceVerticalDrift { get; set; } = true;

        /// <summary>
        /// Starts true; IsFarFieldIntegrationEnabled governs whether it can be edited.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IsFarFieldIntegrationEnabled))]
        [DataMember]
        public bool FarFieldIntegration { get; set; } = true;

        /// <summary>
        /// Starts true, with both a computed gate and a validator.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateWaveDriftDamping))]
        [EnableBy(nameof(IsWaveDriftDampingEnabled))]
        [DataMember]
        public bool WaveDriftDamping { get; set; } = true;

        /// <summary>
        /// Starts true, so Vx and Vy, which are enabled directly by this flag, start editable.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy(nameof(IsIncludeForwardSpeedEnabled))]
        [ValidationMethod(nameof(ValidateIncludeForwardSpeed))]
        public bool IncludeForwardSpeed { get; set; } = true;

        /// <summary>
        /// Forward speed of the vessel in x- direction parallel with the calm waterline.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IncludeForwardSpeed))]
        [DataMember]
        public Velocity Vx { get; set; }

        /// <summary>
        /// Forward speed of the vessel in y- direction parallel with the calm waterline.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IncludeForwardSpeed))]
        [DataMember]
        public Velocity Vy { get; set; }

        /// <summary>
        /// Defaults to SolverType.DirectMatrixSolver; the legacy solver switches that follow default to their
        /// first members and true.
        /// </summary>
        [Scriptable]
        [DataMember]
        public SolverType SolverType { get; set; } = SolverType.DirectMatrixSolver;

        /// <summary>
        /// Activate solver for bi-directional waves.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateIncludeBiDirectionalWaves))]
        [EnableBy(nameof(IsBiDirectionalWavesEnabled))]
        [DataMember]
        public bool IncludeBiDirectionalWaves { get; set; } = true;

        /// <summary>
        /// Set maximum matrix dimension solved by the program.
        /// </summary>
        [ValidNumber]
        [GreaterThanZero]
        [Scriptable]
        [DataMember]
        public int MaxMatrixSize { get; set; }

        /// <summary>
        /// Include the dynamic effects like pumping, sloshing and breathing of the water in a moon pool.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateIncludeDynamicsOfInternalFluid))]
        [DataMember]
        public bool IncludeDynamicsOfInternalFluid { get; set; } = true;


        /// <summary>
        /// This setting and the next two carry no validator or gate, and each starts at its stated
        /// initializer.
        /// </summary>
        [Scriptable]
        [DataMember]
        public LogarithmSingularityType LogarithmSingularityType { get; set; } = LogarithmSingularityType.Analytical;

        /// <summary>
        /// Starts at OneNodeGauss.
        /// </summary>
        [Scriptable]
        [DataMember]
        public NumericalIntegrationType NumericalIntegrationType { get; set; } = NumericalIntegrationType.OneNodeGauss;

        /// <summary>
        /// Starts at MaximumDiagonal.
        /// </summary>
        [Scriptable]
        [DataMember]
        public PanelDimensionType PanelDimensionType { get; set; } = PanelDimensionType.MaximumDiagonal;

        /// <summary>
        /// Removes irregular frequencies in potential and diffraction forces/moments by
        /// enclosing fluid domain by panels corresponding to z positive.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod(nameof(ValidateRemoveIrregularFrequencies))]
        public bool RemoveIrregularFrequencies { get; set; } = true;

        /// <summary>
        /// Use of additional panels at shell below and above waterline replacing damping sheets or lid.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod(nameof(ValidateUseDampingSheets))]
        public bool UseDampingSheets { get; set; } = true;

        /// <summary>
        /// Its validator is ValidateLimitingFrequenciesAddedMass, a name that does not follow the
        /// property name.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod(nameof(ValidateLimitingFrequenciesAddedMass))]
        public bool IncludeLimitingFrequencies { get; set; } = true;

        /// <summary>
        /// Calculation of eigenvalues.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool CalculateEigenvalues { get; set; } = true;

        /// <summary>
        /// Generates global response output files.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool GlobalResponseFiles { get; set; } = true;
    }
}
