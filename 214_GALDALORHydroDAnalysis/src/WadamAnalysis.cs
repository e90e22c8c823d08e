using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel.Tasks;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Represents a <see cref="WadamAnalysis"/>.
    /// </summary>
    [RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
    [ExecutionRequiresLicence("HydroD")]
    [Feature("Wadam")]
    public partial class WadamAnalysis : ExecutableConcept
    {
        #region Fields

        /// <summary>
        /// Analyses that a post-processing database has been created for. This is a referential
        /// list, so it refers to the other analyses rather than holding them.
        /// </summary>
        private ReferentialList<WadamAnalysis> postrespDatabaseAnalyses;

        /// <summary>
        /// Mass matrix index that FemLink reads through MassMatrixNumber.
        /// </summary>
        private int massMatrixNumber;

        /// <summary>
        /// The loading condition reference.
        /// </summary>
        private Reference<LoadingCondition> loadingCondition;

        /// <summary>
        /// The maximum roll angle items
        /// </summary>
        private RelationalList<MaximumRollAngleItem> maximumRollAngleItems;

        // A new analysis allows shrinking its plates, as a panel model showing its plates does.
        private bool enableShrinkPlates = true;

        /// <summary>
        /// Generated FEM model from WADAM
        /// </summary>
        private List<SuperElementModel> wadamGeneratedFemModels = new List<SuperElementModel>();

        /// <summary>
        /// Generated FEM model for Control Surface Model
        /// </summary>
        private List<SuperElementModel> controlSurfaceFemModel = new List<SuperElementModel>();

        private Reference<IHydroModel> hydroModel;

        private Reference<IEnvironmentCondition> environmentCondition;

        /// <summary>
        /// Token source for cancelling a plot data load that is still running.
        /// </summary>
        private CancellationTokenSource plotDataLoadCancellationTokenSource;

        /// <summary>
        /// Cached answer to whether the result file exists. Null means no answer has been cached
        /// yet.
        /// </summary>
        private bool? resultFileExistsCache;

        /// <summary>
        /// Starts at DateTime.MinValue, so it is earlier than any real check time.
        /// </summary>
        private DateTime resultFileCheckedAt = DateTime.MinValue;


        /// <summary>
        /// The frequency set type
        /// </summary>
        private FrequencySetType? frequencySetType;

        /// <summary>
        /// Flags for how far a run goes: data preparation only, data check only, or full execution. A new analysis
        /// prepares its input and runs Wadam on it.
        /// </summary>
        private bool dataPreparation = true;
        private bool dataCheckOnly;
        private bool executeAnalysis = true;

        /// <summary>
        /// Chooses the lighter solver variant when set.
        /// </summary>
        private bool useWadamLite;

        /// <summary>
        /// Reference to the structure model.
        /// </summary>
        private Reference<IElementModelConcept> structureModel;

        /// <summary>
        /// Reference to a SeaState.
        /// </summary>
        private Reference<SeaState> seaState;

        /// <summary>
        /// If the Morison model should be discarded.
        /// </summary>
        private bool discardMorisonModel;

        /// <summary>
        /// Boundary type of the hydro model used by the analysis.
        /// </summary>
        private BoundaryType hydroModelBoundaryType;

        ///free surge degree of freedom
        private bool freeSurge;

        /// <summary>
        /// free sway degree of freedom
        /// </summary>
        private bool freeSway;

        /// <summary>
        ///free heave degree of freedom
        /// </summary>
        private bool freeHeave;

        /// <summary>
        ///free roll degree of freedom
        /// </summary>
        private bool freeRoll;

        /// <summary>
        ///free picth degree of freedom
        /// </summary>
        private bool freePitch;

        /// <summary>
        ///free yaw degree of freedom
        /// </summary>
        private bool freeYaw;

        /// <summary>
        /// Waterline tolerance
        /// </summary>
        private Fraction toleranceWaterline;

        /// <summary>
        /// COG tolerance
        /// </summary>
        private Fraction toleranceCOG;

        /// <summary>
        /// Characteristic Length
        /// </summary>
        private Length characteristicLength;

        /// <summary>
        /// Motion reference point type used for result of rigid body motion.
        /// </summary>
        private MotionReferencePointType motionReferencePointType = MotionReferencePointType.UseGlobalOrigin;

        /// <summary>
        /// Starting point of heave, pitch, roll and yaw
        /// </summary>
        private Position3D motionReferencePoint;

        /// <summary>
        /// If morison module should be used
        /// </summary>
        private bool useMorisonModel;

        /// <summary>
        /// Drag Method
        /// </summary>
        private DragMethod dragMethod = DragMethod.DragVelocity;

        /// <summary>
        /// Nonlinear drag method.
        /// </summary>
        private NonlinearDragMethod nonlinearDragMethod = NonlinearDragMethod.ToStillWater;

        /// <summary>
        /// Velocity which is needed for nonlinear roll drag damping.
        /// </summary>
        private Velocity dragVelocity;

        /// <summary>
        /// Minimum frequency in the generated selected sum
        /// </summary>
        private Frequency minFreqSum;

        /// <summary>
        /// Maximum direction in the generated sum
        /// </summary>
        private Angle maxDirSum;

        /// <summary>
        /// Maximum frequency in the generated frequency difference
        /// </summary>
        private Frequency maxFreqDiff;

        /// <summary>
        /// Maximum direction in the generated direction difference
        /// </summary>
        private Angle maxDirDiff;

        /// <summary>
        /// Convergence criteria for translational motion
        /// </summary>
        private Fraction translationalConvergenceCriteria;

        /// <summary>
        /// Convergence limit for rotational motion, the counterpart of
        /// translationalConvergenceCriteria.
        /// </summary>
        private Fraction rotationalConvergenceCriteria;

        /// <summary>
        /// The wave type
        /// </summary>
        private WaveType waveType;

        /// <summary>
        /// The combination sum type.
        /// </summary>
        private CombinationSumType combiSumType;

        /// <summary>
        /// The combination difference type.
        /// </summary>
        private CombinationDiffType combiDiffType;

        /// <summary>
        /// If roll damping should be used
        /// </summary>
        private bool useRollDamping;

        /// <summary>
        /// Flow type
        /// </summary>
        private FlowType flowType;

        /// <summary>
        /// Method for generating bilge keel pressure drop for the second order solution
        /// </summary>
        private BilgeKeelMethod bilgeKeelMethod;

        /// <summary>
        /// Relative speed of flow for generating bilge keel damping. Flow direction corresponds to wave direction
        /// </summary>
        private Velocity velocityForRollDamping;

        /// <summary>
        /// If stochastic linearization of viscous drag should be performed for the second order problem
        /// </summary>
        private bool useStochasticLinearization;

        /// <summary>
        /// Uses Global Quadratic Coefficients
        /// </summary>
        private bool useGlobalQuadraticCoefficients;

        /// <summary>
        /// Uses Roll GZ Curve
        /// </summary>
        private bool useRollGZCurve;

        /// <summary>
        /// Maximum number of iterations for linear roll damping
        /// </summary>
        private int maxLinearizationIterations;

        /// <summary>
        /// Run parallelized version of Wadam
        /// </summary>
        private bool parallelize;

        /// <summary>
        /// Whether sum-frequency second order results are requested.
        /// </summary>
        private bool sumFrequencies;

        /// <summary>
        /// Whether difference-frequency second order results are requested.
        /// </summary>
        private bool differenceFrequencies;

        /// <summary>
        /// Additional damping representing linear damping from outside boundaries of Morison model is added to rigid body response.
        /// </summary>
        private bool includeDampingFromMorisonModel;

        /// <summary>
        /// If set true for structures with sharp corners integration over the free surface can be disabled
        /// Only applicable for zero ship speed and when mesh refinemenet around the waterline isn't used.
        /// </summary>
        private bool useFreeSurfaceIntegral;

        /// <summary>
        /// Most precise evaluation of fluid-fluid interaction is carried out with three layer technique at the free-surface panels.
        /// </summary>
        private bool useThreeLayerFreeSurface;

        /// <summary>
        /// Outer diameter of the virtual apendix around the hull near the waterline.
        /// </summary>
        private Length annulusSize;

        /// <summary>
        /// Quadratic transfer function of second order force includes this option - horizontal and vertical drift force including roll and pitch moment, vertical reaction force due to low frequency heave, roll and pitch response.
        /// </summary>
        private bool secondOrderQuadraticForce;

        /// <summary>
        /// Integration of pressure drift forces. Integration over body included in WADAM panel model.
        /// </summary>
        private bool secondOrderPressureOnBody;


        /// <summary>
        /// Integration of pressure drift forces. Integration over fluid.
        /// </summary>
        private bool secondOrderPressureInFluid;

        /// <summary>
        /// Additional force from difference in wave elevation between wave elevation inside body waterline and at a far distance.
        /// </summary>
        private bool secondOrderWaveElevation;

            /// <summary>
        /// If computeMeanDisplacement should be used.
        /// </summary>
        private bool computeMeanDisplacement;

        /// <summary>
        /// if true introduces a vertical drag force generated from the vertical motion at the free surface and structural forms penetrating the free surface.
        /// </summary>
        private bool calculateDriftForces;

        /// <summary>
        /// Choice between pressure and control surface integration for first and second order forces. Available for complex steady forward speed. 
        /// </summary>
        private bool pressureOrControlSurfaceIntegration;

        /// <summary>
        /// Defines whether a control surface is used.
        /// </summary>
        private bool useControlSurface;

        /// <summary>
        /// Defines type of second order control surface method to be used.
        /// </summary>
        private WadamAnalysisOptions.SecondOrderControlSurfaceType secondOrderControlSurfaceType;

        /// <summary>
        /// Defines the type of evaluation method in the control surface calculation.
        /// </summary>
        private WadamAnalysisOptions.EvaluationMethodType evaluationMethodType;

        /// <summary>
        ///  If true adds a vertical drag force to the drift forces caused by vertical motion at water surface.
        /// </summary>
        private bool controlSurfaceVerticalDrift;

        /// <summary>
        /// If true a far field integration method can be used. It introduces an ellipsoidal shaped control surface defined by a major and minor radius. 
        /// </summary>
        private bool farFieldIntegration;

        /// <summary>
        /// If true a linear velocity damping from each wave frequency and direction in the second order problem. The damping is based on the added resistance associalted with the height and direction of the wave compononent. 
        /// </summary>
        private bool waveDriftDamping;

        /// <summary>
        /// defines wheter a forward speed force is being used.  
        /// </summary>
        private bool includeForwardSpeed;

        /// <summary>
        /// speed component in the x direction
        /// </summary>
        private Velocity vx;

        /// <summary>
        /// speed component in the y direction
        /// </summary>
        private Velocity vy;

        /// <summary>
        /// solver type to be used amongst the different latest solvers and simple solvers
        /// </summary>
        private SolverType solverType;

        /// <summary>
        /// Defines whether wave directions heading  eastwards and westwards gives slightly different results.
        /// </summary>
        private bool includeBiDirectionalWaves;

        /// <summary>
        /// defines the corresponding maximum mumber of a fluid matric plus total structure dofs in order to limit the RAM memory usage.
        /// </summary>
        private int maxMatrixSize;

        /// <summary>
        /// Whether the dynamics of internal fluid are included.
        /// </summary>
        private bool includeDynamicsOfInternalFluid;
        /// <summary>
        /// How logarithmic singularities are handled in the solver integration.
        /// </summary>
        private LogarithmSingularityType logarithmSingularityType;

        /// <summary>
        /// numerical integration type used in the solver
        /// </summary>
        private NumericalIntegrationType numericalIntegrationType;

        /// <summary>
        /// triangular or rectangular paneling scheme
        /// </summary>
        private PanelDimensionType panelDimensionType;

        /// <summary>
        /// Defines whether irregular frequencies should be removed or not.
        /// </summary>
        private bool removeIrregularFrequencies;

        /// <summary>
        /// if true then a velocity proportional damping in the irregular frequency area is used. 
        /// </summary>
        private bool useDampingSheets;

        /// <summary>
        /// use limited frequency response functions above the limiting wave frequency for higher order response calculations
        /// </summary>
        private bool includeLimitingFrequencies;

        /// <summary>
        /// defines whether eigen values are computed
        /// </summary>
        private bool calculateEigenvalues;

        /// <summary>
        /// defines whether global response files are created or not
        /// </summary>
        private bool globalResponseFiles;

        /// <summary>
        /// defines whether load transfer files are  created or not
        /// </summary>
        private bool loadTransferFiles;

        /// <summary>
        /// defines whether to create a listing file or not 
        /// </summary>
        private bool listingFile;

        /// <summary>
        /// directory  location where the load transfer files are saved
        /// </summary>
        private string directory;

        /// <summary>
        /// provides a save file name prefix 
        /// </summary>
        private string prefix;

        /// <summary>
        /// the analysis name will be used for a save file name prefix
        /// </summary>
        private bool useAnalysisNameAsPrefix;

        /// <summary>
        /// Output file operation type: create, append or overwrite 
        /// create a file during execution or only read file which has been pre-generated 
        /// </summary>
        private OutputFileOperationType outputFileOperationType;

        /// <summary>
        /// load transfer  file  types asked for in the output report in the analysis
        /// </summary>
        private LoadTransferFileType loadTransferFileType;

        /// <summary>
        /// the global response file type asked for in the output report
        /// </summary>
        private GlobalResponseFileType globalResponseFileType;

        /// <summary>
        /// defines the excitation force output format
        /// </summary>
        private ExcitationForceOutputType excitationForceOutputType;

        /// <summary>
        /// defines the second order force output format
        /// </summary>
        private SecondOrderOutputType secondOrderOutputType;

        /// <summary>
        /// printype XSOL and CDF type
        /// </summary>
        private PrintType printType;

        //WADAM (FRA069)

        /// <summary>
        /// used for allowing the user to inspect the formatted input file before progressing
        /// </summary>
        private bool saveWamitFiles;

        /// <summary>
        ///Stops the calculation before WADAM can call the Wamit module POTENv6.
        /// </summary>
        private bool stopBeforePoten;

        /// <summary>
        /// Skips the potential solver step, unlike stopBeforePoten, which halts before that step.
        /// </summary>
        private bool bypassPoten;

        /// <summary>
        /// stops the calculation after WADAM has called the Wamit module POTENv6 but just before the calculation of first order exciting force
        /// </summary>
        private bool stopBeforeFirstForce;

        /// <summary>
        /// Skips the first order force step instead of stopping before it.
        /// </summary>
        private bool bypassFirstForce;

        /// <summary>
        /// stops the calculation just before the calculation of second order forces in the loop
        /// user can inspect the SAVW files and the generated input file , use last change instead of a restart
        /// </summary>
        private bool stopBeforeSecondForce;

        /// <summary>
        /// Skips the second order force step instead of stopping before it.
        /// </summary>
        private bool bypassSecondForce;

        /// <summary>
        /// defines whether a restart is used or not and which restart type
        /// </summary>
        private bool useSaveRestart;

        /// <summary>
        /// type of restart used in case of unexpected termination of the calculation
        /// Retain allows storing intermediate data in various stages of calculation
        /// Dump writes partial data and then terminates the calculation with an option not to continue from the restart.
        /// </summary>
        private SaveRestartType saveRestartType;

        /// <summary>
        /// name of the restart file
        /// </summary>
        private string saveRestartFileName;

        /// <summary>
        /// defines whether the load transfer is to be carried out or not
        /// </summary>
        private bool loadTransfer;

        //itemized loads on panels - includes pressure force on panels, radiation/diffraction excitation forces on panels (from 1st order) and drift forces on panels (from 2nd order).
        /// <summary>
        /// defines whether the transferred load consists of detailed pressure components
        /// </summary>
        private bool detailedPressureComponents;

        /// <summary>
        /// panel plate Tolerance - defines a relative tolerance for checking whether a panel is out of plane compared to the plate of the structural model..
        /// </summary>
        private Fraction panelPlateOutOfPlaneTolerance;

        /// <summary>
        /// Panel angular difference -defines the maximum angular difference allowed between the panel in the hydrostatic model and the panel in the structural load transfer model. 
        /// </summary>
        private Angle panelToPlateAngularDifference;

        /// <summary>
        /// load transfer structural model types
        /// </summary>
        private LoadTransferStructuralModelType loadTransferStructuralModelType;

        ///static wave loads
        /// <summary>
        /// the  load type 
        /// </summary>
        private bool loadTransferIncludeStaticLoad;

        /// <summary>
        /// defines whether gravity forces are to be excluded from the static load analysis
        /// </summary>
        private bool loadTransferIncludeStaticGravity;

        /// <summary>
        /// If line should be shown.
        /// </summary>
        private bool loadTransferStaticShowDetailedOptions;

        /// <summary>
        /// Dynamic counterpart of loadTransferStaticShowDetailedOptions. The constructor sets it
        /// false.
        /// </summary>
        private bool loadTransferDynamicShowDetailedOptions;

        //dynamic wave loads
        /// <summary>
        /// defines whether to include wave stretching
        /// </summary>
        private bool loadTransferIncludeWaveStretching;

        /// <summary>
        /// defines whether to include inertia loads
        /// </summary>
        private bool loadTransferIncludeInertia;

        /// <summary>
        /// defines whether to include fluctuating gravity
        /// </summary>
        private bool loadTransferIncludeFluctuatingGravity;

        /// <summary>
        /// defines whether to include fluctuating pressure
        /// </summary>
        private bool loadTransferIncludeFluctuatingPressure;

        /// <summary>
        /// defines whether to include mooring load
        /// </summary>
        private bool loadTransferIncludeMooringLoad;

        /// <summary>
        /// specifies methodology to be used for loads on panels which are closest to waterline and intersecting the waterline
        /// Gross - method ignores the pressure force of the panel.Often used when the surface mesh is not fine enough and this method automatically handles the non-linear physical phenomena and its pressure.
        /// par_fraction . The pressure force on the panel is multiplied by a partition fraction. This fraction is given in the line PANELWATERLINE and it lies between 0 and 1. par_fraction =1 corresponds to the Gross method and par_fraction=0 is equivalent to ignoring all panels on waterline and its pressure forces.
        /// no_fix removes the panels from the load transfer if it lies very close to waterline. The tolerance for distance is defined by the line PANELWATERLINE
        /// </summary>
        private PanelInWaterlineMethod panelInWaterlineMethod;

        /// <summary>
        /// load transfer reflection
        /// </summary>
        /// determines whether the pressure corrections are in effect in the load transfer - number : acts reflexion
        private bool pressureReductionZone;

        /// <summary>
        /// defines the extension of the singularity free zone from the waterline along the beam
        /// </summary>
        private Length loadTransferPressureReductionZoneExtension;

        /// <summary>
        /// defines whether to turn on of off the pressure reduction while calculating loadtransfer
        /// </summary>
        private bool loadTransferPressureReduction;

        /// <summary>
        /// load transfer pressure reduction in the x direction. 
        /// </summary>
        private Length loadTransferPressureReductionXmin;

        /// <summary>
        /// Upper x bound of the pressure reduction, paired with loadTransferPressureReductionXmin.
        /// </summary>
        private Length loadTransferPressureReductionXmax;

        /// <summary>
        /// When false, all load cases are created and loadTransferFirstLoadCase is not used.
        /// </summary>
        private bool loadTransferSpecifyFirstLoadCase;

        /// <summary>
        /// hydrodynamic analysis; INDEX OF THE FIRST LOAD CASE TO CREATE; DEFAULT : ALL LOAD CASES. 
        /// </summary>
        private int loadTransferFirstLoadCase;

        /// <summary>
        ///  QNBSCAL SCALING FACTOR
        ///  QEXTENS
        /// </summary>
        private bool useMeshRefinementNearFreeSurface;

        /// <summary>
        /// How far the mesh refinement zone extends from the free surface.
        /// </summary>
        private double meshRefinementZoneExtension;

        /// <summary>
        /// remeshing facility available
        /// </summary>
        private double meshRefinementGrowthRatio;

        /// <summary>
        /// Panel model refinement.
        /// </summary>
        private double numberOfElementsInMeshRefinementZone;

        /// <summary>
        /// Number of smoothing passes applied to the refined mesh.
        /// </summary>
        private int meshRefinementSmoothing;

        /// <summary>
        /// QSHARP KEEPSHARPCORNER CORNERS
        /// </summary>
        private bool keepSharpCornerInMeshRefinement;

        /// <summary>
        /// Number of element splits used during mesh refinement.
        /// </summary>
        private double numberOfElementsSplitInMeshRefinement;

        /// <summary>
        /// Display toggles for the 3D view. They are view state, not solver input.
        /// </summary>
        private bool showStructureModel;

        private bool showPanelModel;

        private bool showControlSurface;

        private bool showPlates;

        /// <summary>
        /// Display shrink toggle. It is separate from enableShrinkPlates, which controls whether
        /// shrinking can be chosen.
        /// </summary>
        private bool shrinkPlates;

        private bool showPlateEdges;

        private bool showBeams;

        private bool showNodes;

        private bool showHydroPressureArrows;

        /// <summary>
        /// Whether mirrored symmetric parts are drawn.
        /// </summary>
        private bool showSymmetricParts;

        #endregion

        /// <summary>
        /// Runs once before any WadamAnalysis is used. The two plot option sets are built first, so
        /// they already exist when the quick plot actions are registered at the end.
        /// </summary>
        static WadamAnalysis()
        {
            #region Actions

            // Registers the run command. Enablement comes from CanDoAction on each instance, so
            // the command tracks that analysis's own state.
            ConceptAction.Register(
                LocalizationKeys.ExecuteCommand,
                (WadamAnalysis wadamAnalysis) => wadamAnalysis.DoAction(),
                (WadamAnalysis wadamAnalysis) => wadamAnalysis.CanDoAction(),
                true,
                null,
                true);


            // This overload takes the whole user selection, so one post-processing database can
            // cover several selected analyses.
            ConceptAction.Register(
                LocalizationKeys.StartPostrespNewDatabase,
                (WadamAnalysis wadamAnalysis, IEnumerable<Concept> concepts) => wadamAnalysis.StartPostrespNewDatabase(concepts),
                (WadamAnalysis wadamAnalysis, IEnumerable<Concept> concepts) => wadamAnalysis.CanStartPostrespNewDatabase(concepts),
                true,
                null,
                true,
                true);

            // Same form as the new-database action, but it reuses an existing database instead of
            // creating one.
            ConceptAction.Register(
                LocalizationKeys.StartPostrespOldDatabase,
                (WadamAnalysis wadamAnalysis, IEnumerable<Concept> concepts) => wadamAnalysis.StartPostrespOldDatabase(concepts),
                (WadamAnalysis wadamAnalysis, IEnumerable<Concept> concepts) => wadamAnalysis.CanStartPostrespOldDatabase(concepts),
                true,
                null,
                true,
                true);

            // Takes no selection argument and works on this analysis alone.
            ConceptAction.Register(
                LocalizationKeys.StartXtractDatabase,
                (WadamAnalysis wadamAnalysis) => wadamAnalysis.StartXtractDatabase(),
                (WadamAnalysis wadamAnalysis) => wadamAnalysis.CanStartXtract(),
                true,
                null,
                true);


            // Works on this analysis alone, with enablement from CanStartSestra.
            ConceptAction.Register(
                LocalizationKeys.StartSestra,
                (WadamAnalysis wadamAnalysis) => wadamAnalysis.StartSestra(),
                (WadamAnalysis wadamAnalysis) => wadamAnalysis.CanStartSestra(),
                true,
                null,
                true);
            #endregion Actions

            // Called after the fixed actions are registered. Its body is empty, so it adds no
            // actions.
            RegisterQuickPlotActions();
        }

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="WadamAnalysis"/> class.
        /// </summary>
        public WadamAnalysis()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WadamAnalysis"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public WadamAnalysis(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Defaults are applied first. The two detail-option flags are set afterwards, so they
            // end up false whatever SetInitialValues assigns.
            this.SetInitialValues();
            // Starts with the detailed dynamic load transfer options collapsed.
            LoadTransferDynamicShowDetailedOptions = false;
            // Starts with the detailed static load transfer options collapsed.
            LoadTransferStaticShowDetailedOptions = false;
        }

        /// <summary>
        /// Register and change preferences actions for the quick plot
        /// </summary>
        private static void RegisterQuickPlotActions()
        {
        }

        /// <summary>
        /// Set initial values in constructor
        /// </summary>
        private void SetInitialValues()
        {
            // The first load case to create is counted from 1; by default all load cases are created.
            LoadTransferFirstLoadCase = 1;
        }
        #endregion

        #region Actions


        /// <summary>
        /// Determines whether results for the specified analyses already has been calculated.
        /// </summary>
        /// <param name="concepts">Concepts that user has selected.</param>
        /// <returns>
        /// <c>true</c> if results has been already been calculated; otherwise, <c>false</c>.
        /// </returns>
        internal bool CanStartPostrespNewDatabase(IEnumerable<Concept> concepts)
        {
            return concepts.OfType<WadamAnalysis>().All(HasPostrespResultFile);
        }

        /// <summary>
        /// Determines whether specified analysis has result file.
        /// </summary>
        /// <param name="wadamAnalysis">The wadam analysis.</param>
        /// <returns>
        /// <c>True</c> if has result file; otherwise <c> False</c>
        /// </returns>
        private static bool HasPostrespResultFile(WadamAnalysis wadamAnalysis)
        {
            // The result interface file Wadam writes in the analysis's folder.
            return wadamAnalysis.GetPhysicalPath() is string folder && File.Exists(Path.Combine(folder, ResultFileName));
        }

        /// <summary>
        /// Checks that all given analyses share one velocity. Always returns true, so mixed
        /// velocities are never rejected here.
        /// </summary>
        private static bool AreSameVelocity(IReadOnlyCollection<WadamAnalysis> analyses)
        {
            return true;
        }


        /// <summary>
        /// Determines whether results for the analysis has been already been calculated.
        /// </summary>
        /// <param name="concepts">Concepts that user has selected.</param>
        /// <returns><c>true</c> if results has been already been calculated; otherwise returns <c>false</c>.</returns>
        internal bool CanStartPostrespOldDatabase(IEnumerable<Concept> concepts)
        {
            return CanStartPostrespNewDatabase(concepts);
        }

        /// <summary>
        /// Gets the post respond working directory from selected analysis.
        /// </summary>
        /// <param name="conceptList">Selected analysis list.</param>
        /// <returns>Postrespond working directory from selected analysis.</returns>
        private string GetPostrespWorkingDirectory(IReadOnlyCollection<Concept> conceptList)
        {
            // The folder of the first analysis selected, where Wadam wrote its results.
            return conceptList.OfType<WadamAnalysis>().First().GetPhysicalPath();
        }

        /// <summary>
        /// Prepares post respond for new database.
        /// </summary>
        /// <param name="concepts">The concepts.</param>
        private void StartPostrespNewDatabase(IEnumerable<Concept> concepts)
        {
            SesamProgramStarter.Start(this, () => GetPostrespActivity(true, concepts.OfType<WadamAnalysis>().ToList()));
        }

        /// <summary>
        /// Prepares post respond for old database.
        /// </summary>
        /// <param name="concepts">The concepts.</param>
        private void StartPostrespOldDatabase(IEnumerable<Concept> concepts)
        {
            SesamProgramStarter.Start(this, () => GetPostrespActivity(false, concepts.OfType<WadamAnalysis>().ToList()));
        }

        /// <summary>
        /// Gets the post resp activity.
        /// </summary>
        /// <param name="newDatabase">If postrespond will be prepared on new database.</param>
        /// <param name="analyses">List of selected analysis.</param>
        private void GetPostrespActivity(bool newDatabase, List<WadamAnalysis> analyses)
        {
            // Postresp makes its database in the working directory (running its start journal there) or opens the one there.
            var context = new SesamExecutableContext
            {
                Name = Name, WorkingDirectory = GetPostrespWorkingDirectory(analyses),
                Arguments = newDatabase ? PostrespTask.ArgumentNewDatabase : PostrespTask.ArgumentOldDatabase
            };
            TaskExecutionService.ExecuteTask(this, new PostrespTask(), context, null, faulted => TraceException(faulted.Exception));
        }

        /// <summary>
        /// Updates the post respond referential list.
        /// </summary>
        /// <param name="analyses">The analyses.</param>
        private void UpdatePostrespReferentialList(List<WadamAnalysis> analyses)
        {
        }

        /// <summary>
        /// Builds the multi-body entry under the given parent directory. Always returns null.
        /// </summary>
        private PostrespMultiBodyEntry BuildPostrespMultiBodyEntry(string parentDirectory)
        {
            return null;
        }

        /// <summary>
        /// Always returns null. Callers must handle the case where no motion points are available.
        /// </summary>
        public BodyMotionPoints GetBodyMotionPoints()
        {
            return null;
        }
        /// <summary>
        /// Determines whether this instance can start Xtract and whether results for this wadam analysis has been already been calculated.
        /// </summary>
        /// <returns>True if can start Xtract otherwise false</returns>
        private bool CanStartXtract()
        {
            return HasPostrespResultFile(this);
        }

        /// <summary>
        /// Starts execution for Xtract.
        /// </summary>
        /// <returns>Xtract activity.</returns>
        public IActivity StartXtractDatabase()
        {
            return SesamProgramStarter.Start(this, () => GetXtractActivity(true));
        }

        /// <summary>
        /// Gets the xtract activity.
        /// </summary>
        /// <param name="newDatabase">If new database should be created.</param>
        /// <returns>Activity to be executed.</returns>
        private IActivity GetXtractActivity(bool newDatabase)
        {
            // Xtract opens the result file Wadam wrote in the analysis's folder (its command journals stand in no file).
            var context = new SesamExecutableContext { Name = Name, WorkingDirectory = GetPhysicalPath(), Arguments = "\"" + Path.Combine(GetPhysicalPath(), ResultFileName) + "\"" };
            return TaskExecutionService.ExecuteTask(this, new XtractTask(), context, null, faulted => TraceException(faulted.Exception));
        }

        /// <summary>
        /// Builds the xtract new database command.
        /// </summary>
        /// <param name="dir">The dir.</param>
        /// <returns>Command to be executed.</returns>
        private string BuildXtractNewDatabaseCommand(string dir)
        {
            // Always returns null for any directory.
            return null;
        }

        /// <summary>
        /// Generates the xtract command.
        /// </summary>
        /// <param name="femFileName">Name of the fem file.</param>
        /// <param name="resultFilePath">The result file path.</param>
        /// <returns>Xtract command</returns>
        private string GenerateXtractCommand(string femFileName, string resultFilePath)
        {
            // Always returns null for any pair of file names.
            return null;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        private IElementModelConcept GetElementModelConcept()
        {
            return null;
        }

        /// <summary>
        /// Determines whether this instance can start Sestra.
        /// </summary>
        /// <returns>True if can start Sestra otherwise false</returns>
        private bool CanStartSestra()
        {
            // Always returns true, so the structural solver action is always enabled.
            return true;
        }

        /// <summary>
        /// Starts execution for Sestra.
        /// </summary>
        /// <returns>Sestra activity.</returns>
        public IActivity StartSestra()
        {
            return SesamProgramStarter.Start(this, GetSestraActivity);
        }

        /// <summary>
        /// Sestra solves the structure model from its input in the analysis's folder, where Wadam transferred its loads.
        /// </summary>
        private IActivity GetSestraActivity()
        {
            var context = new SesamExecutableContext { Name = Name, WorkingDirectory = GetPhysicalPath(), Arguments = SestraTask.InputFileName };
            return TaskExecutionService.ExecuteTask(this, new SestraTask(), context, null, faulted => TraceException(faulted.Exception));
        }

        /// <summary>
        /// Gets the global response files directory.
        /// </summary>
        /// <returns>Global response files directory</returns>
        internal string GetGlobalResponseFilesDir()
        {
            // Always returns null. Callers must handle the case where no directory is available.
            return null;
        }

        /// <summary>
        /// Gets the global response files prefix.
        /// </summary>
        /// <returns>Global response files prefix</returns>
        private string GetGlobalResponseFilesPrefix()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Gets the load files directory.
        /// </summary>
        /// <returns>The load files directory.</returns>
        private string GetLoadTransferFilesDir()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Gets the load files prefix.
        /// </summary>
        /// <returns>Load files prefix.</returns>
        private string GetLoadTransferFilesPrefix()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Called to initialize the concept after creation or after load from file.
        /// </summary>
        protected override void Initialize()
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the Reference
        /// </summary>
        [XmlArray]
        [XmlArrayItem("Reference")]
        [DataMember]
        public ReferentialList<WadamAnalysis> WadamAnalysesPostrespDatabaseIsCreatedFor
        {
            get
            {
                return postrespDatabaseAnalyses ??= new ReferentialList<WadamAnalysis>(this, nameof(WadamAnalysesPostrespDatabaseIsCreatedFor));
            }

            set
            {
                postrespDatabaseAnalyses = value;
            }
        }

        /// <summary>
        /// Gets the maximum roll angle items.
        /// </summary>
        [EnableBy("IsMaximumRollAngleItemsEnabled")]
        [ValidationMethod("ValidateMaximumRollAngleItems")]
        [VisibleBy("UseRollDamping")]
        [Scriptable(true)]
        public RelationalList<MaximumRollAngleItem> MaximumRollAngleItems
        {
            get
            {
                return maximumRollAngleItems ??= new RelationalList<MaximumRollAngleItem>(this, nameof(MaximumRollAngleItems));
            }
        }

        /// <summary>
        /// Gets or sets an interger with the mass matrix index.
        /// Used from FemLink.
        /// </summary>
        public int MassMatrixNumber
        {
            get
            {
                return massMatrixNumber;
            }

            set { massMatrixNumber = value; }
        }

        /// <summary>
        /// The nonlinear drag method applies to nonlinear drag.
        /// </summary>
        public bool IsNonlinearDragMethodEnabled
        {
            get { return DragMethod == Wadam.DragMethod.NonLinearDrag; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsOutputResultFiles
        {
            get { return true; }
        }

        /// <summary>
        /// A prefix is typed where the analysis name is not used as the prefix.
        /// </summary>
        public bool IsPrefixEnabled
        {
            get { return IsOutputResultFiles && !UseAnalysisNameAsPrefix; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsMorisonModelIncludedInWadamAnalysis
        {
            get
            {
                // Always true, whether or not a Morison model exists.
                return true;
            }
        }

        /// <summary>
        /// Determines whether the Morison model is actively used: when it exists and 
        /// the “Use Morison model” flag is on
        /// </summary>
        /// <param name="morisonModel">Model to check</param>
        /// <param name="useMorisonModel">True if morison model should be included.</param>
        /// <returns>True if morison model should be ised.</returns>
        private static bool IsMorisonModelActivelyUsed(MorisonModel morisonModel, bool useMorisonModel)
        {
            // Always true for any model, including null, and for either flag value.
            return true;
        }


        /// <summary>
        /// Always true for any model and flag.
        /// </summary>
        private static bool AreMorisonSectionsActivelyUsed(MorisonModel morisonModel, bool useMorisonModel)
        {
            // Always true for any model and flag.
            return true;
        }


        /// <summary>
        /// 3D-section counterpart. Always true for any model and flag.
        /// </summary>
        private static bool AreMorison3DSectionsActivelyUsed(MorisonModel morisonModel, bool useMorisonModel)
        {
            // Always true for any model and flag.
            return true;
        }

        /// <summary>
        /// Gets the Morison model.
        /// </summary>
        /// <returns> Returns the Morison Model.</returns>
        public MorisonModel GetMorisonModel()
        {
            // Always returns null, even though HasMorisonModel reports true.
            return null;
        }

        /// <summary>
        /// Determines whether this instance has morison model.
        /// </summary>
        /// <returns>True if it has morison model.</returns>
        public bool HasMorisonModel()
        {
            return HydroModel.Value?.HasMorisonModel() == true;
        }

        /// <summary>
        /// Gets the panel model.
        /// </summary>
        /// <returns> Returns the panel model.</returns>
        public PanelModel GetPanelModel()
        {
            // Always returns null, even though HasPanelModel reports true.
            return null;
        }

        /// <summary>
        /// Always returns null, not an empty list, so callers must test for null before iterating.
        /// </summary>
        public List<PanelModel> GetPanelModels()
        {
            // Always returns null.
            return null;
        }
        /// <summary>
        /// Determines whether this instance has panel model.
        /// </summary>
        /// <returns>Returns true if it has panel model.</returns>
        public bool HasPanelModel()
        {
            // Always true.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has pressure output files.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has pressure output files; otherwise, <c>false</c>.
        /// </value>
        public bool HasPressureOutputFiles
        {
            // Always true.
            get { return true; }
        }

        /// <summary>
        /// Gets the structure element model.
        /// </summary>
        /// <returns> The structure element model</returns>
        public IElementModelConcept GetStructureElementModel()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Gets the compartment model.
        /// </summary>
        /// <returns>Compartment model held by this Wadam Analysis.</returns>
        public CompartmentModel GetCompartmentModel()
        {
            // Always returns null, even though HasCompartments reports true.
            return null;
        }

        /// <summary>
        /// Always returns null, not an empty list.
        /// </summary>
        public List<CompartmentModel> GetCompartmentModels()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public LoadingCondition GetLoadingCondition()
        {
            // Always returns null and never reads the loadingCondition field.
            return null;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public SecondOrderFreeSurfaceModel GetSecondOrderFreeSurfaceModel()
        {
            // Always returns null.
            return null;
        }
        /// <summary>
        /// Gets the off body points model.
        /// </summary>
        /// <returns>Off body points model held by this Wadam Analysis.</returns>
        public OffBodyPoints GetOffBodyPoints()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Always returns null, not an empty list.
        /// </summary>
        public List<FixedLid> GetFixedLids()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Always returns null, not an empty list.
        /// </summary>
        public List<DampingSheet> GetDampingSheets()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has load cross sections.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has load cross sections; otherwise, <c>false</c>.
        /// </value>
        public bool HasLoadCrossSections
        {
            get
            {
                return GetLoadCrossSectionList().Count > 0;
            }
        }
        /// <summary>
        /// Always true.
        /// </summary>
        public bool HasAnchorElements
        {
            get { return true; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool HasTLPElements
        {
            get { return true; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool HasCompartments
        {
            get { return true; }
        }

        /// <summary>
        /// Nullable, so null means no density is available: the density of the loading condition's location.
        /// </summary>
        public Density? WaterDensity
        {
            get { return GetLocation()?.WaterDensity; }
        }

        /// <summary>
        /// Referenced by EnableBy on MaximumRollAngleItems. Always true, so that list is always
        /// enabled.
        /// </summary>
        public bool IsMaximumRollAngleItemsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// The load transfer's target kind: a beam model, or (IsLoadTransferToCompositeOrShellSolid) the others.
        /// </summary>
        public bool IsLoadTransferToBeam
        {
            get { return LoadTransfer && LoadTransferStructuralModelType == LoadTransferStructuralModelType.Beam; }
        }

        public bool IsLoadTransferToCompositeOrShellSolid
        {
            get { return LoadTransfer && LoadTransferStructuralModelType != LoadTransferStructuralModelType.Beam; }
        }


        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsLoadTransferFluctuatingGravityEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// The static load's detailed options (its gravity) count while the static load is transferred.
        /// </summary>
        public bool IsStaticDetailedOptionEnabled
        {
            get { return LoadTransfer && LoadTransferIncludeStaticLoad; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsDynamicDetailedOptionEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsMooringLoadEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// The detailed static and dynamic options show while their show toggles are on.
        /// </summary>
        public bool IsStaticGravityVisible
        {
            get { return LoadTransferStaticShowDetailedOptions; }
        }

        public bool IsDynamicLoadChildOptionsVisible
        {
            get { return LoadTransferDynamicShowDetailedOptions; }
        }

        public bool IsStaticGravityEnabled
        {
            get { return IsStaticDetailedOptionEnabled; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsDynamicLoadChildOptionEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsSumDiffFrequenciesEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsParallelizeEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsSecondOrderQuadraticForceEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Whether sum or difference frequencies (a second order analysis) are asked for.
        /// </summary>
        public bool IsSumDiffFrequenciesChecked
        {
            get { return SumFrequencies || DifferenceFrequencies; }
        }

        public bool IsDiffFrequenciesChecked { get { return DifferenceFrequencies; } }

        public bool IsSumFrequenciesChecked { get { return SumFrequencies; } }
    }
}
