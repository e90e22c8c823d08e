/*
 * Holds the settings of a Wasim setup step for a hydro model at one loading condition, makes the
 * step's panel mesh with the HydroMesh tools run as processes, and supplies the context the setup
 * executes with. Meshing starts from the section model reached through the hydro model. Mesh
 * settings are read from its patches, a pln file and a defaults file are written into the
 * analysis's folder, and HydroMesh or HydroMeshSetup is started through HydroMeshHelper.
 * HandleHydroMeshCompletion takes the exit code, either at once or from the process-exit callback,
 * and stores a created flag for the meshing kind plus a hash of the inputs, which IsMeshUpToDate
 * later recomputes and compares. Execution builds a WasimSetupContext from the same properties and
 * hashes it, so a changed setting makes earlier results out of date.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.WasimSetup;
using GALDALOR.Sesam.Commons.Quantities;
using MELVENIX.One.Workflow.CommandModel.ExecutableCommands;
using QuantityTypes;
using Version = System.Version;
using GALDALOR.HydroD.Analysis.Wasim;
using SectionModel = GALDALOR.HydroD.HydroModeling.SectionModel;
using PanelModel = GALDALOR.HydroD.HydroModeling.PanelModel;

#endregion

namespace GALDALOR.HydroD.Analysis
{
    [ExecutionRequiresLicenceAttribute(new[] { "HydroD", "WIND" }, false)]
    [RequiredParent(new[] { typeof(AnalysesFolder), typeof(CompositeActivity) })]
    public partial class WasimSetupAnalysis : ExecutableConcept, IExecutableByCommand, IInputOutputFileProvider, IRenderable
    {
        // The setup reads its input in its folder.
        public string WasimSetupInputFileName
        {
            get
            {
                // The same name is used as both Arguments and FileName in GetWasimSetupContext, so
                // the engine gets the input file's name as its only argument.
                return WasimFileNames.InputFile;
            }
        }

        // ExecuteCommand, CreateMesh and ImportMeshSettings are the keys under which the static
        // constructor registers the three user actions.
        private enum LocalizationKeys
        {
            ExecuteCommand,
            ImportMeshSettings,
            MeshSettingsAreMissing,
            NoValidSectionModelDefined,
            CreateMesh,
            WaterlineExtensionShouldBeBetweenZeroAndTwo,
            FileNameFilter,
            NoSymmetryXzWithNonZeroHeelAngle,
            WrongFileNameFormatHydroMeshDatabase,
            DatabaseNameAlreadyExists,
            WaterlineIsChanged,
            SecondOrderDampingMatricesNotUsedByWasim,
            DirectoryDoesNotExist,
            TooFewElementsInMesh,
            RadialMeshSizeTooSmall,
            WasimSetupDataPreparationAndExecuteAnalysisBothOff,
            WasimSetupNoMeshAndExecuteAnalysisOn,
            WasimSetupNoInputFilesDataPreparationOffAndExecuteAnalysisOn,
            DistanceFromHullMustBeLessThanTwoAndLargerThanOne,
            WaterlineElementSpacingFactorMutBeBetweenZeroAndFive,
            VerticalGrowthFactorMustBeLessThanOnePointTwoAndLargerThanOne,
            MeshRefinementRegionCannotBeSmallerThanOneEMinusFour,
            GenerateMeshFailed,
            GenerateMeshWithWarning,
            GenerateMeshPathError,
            SpecifyingReferencePointForHeaveCorrectionWhenUsingWaveElevationPointsNotAllowed,
        }

        static WasimSetupAnalysis()
        {
            // Three user actions are registered once per type. The execute action starts the analysis
            // in the background (behind its licence check) and is always enabled.
            ConceptAction.Register<WasimSetupAnalysis>(LocalizationKeys.ExecuteCommand, x => x.ExecuteAsync(), x => true, true, null, true);
            // Registered in its selection form: the action receives every selected concept, and it
            // is enabled only when CanCreateMesh(concepts) holds for each WasimSetupAnalysis in
            // the selection. Other concept types are skipped by OfType.
            ConceptAction.Register<WasimSetupAnalysis>(LocalizationKeys.CreateMesh, (a, c) => { CreateMesh(c); }, (x, c) => x.CanCreateMesh(c), true, null, true, false);
            // Enabled only while a section model can be reached through the hydro model, because
            // the import has nothing to read without one.
            ConceptAction.Register<WasimSetupAnalysis>(LocalizationKeys.ImportMeshSettings, x => ImportMeshSettings(x), x => x.CanImportMeshSettings(), true, null, false);
        }

        private SuperElementModel modelAll;
        private SuperElementModel modelHull;
        private SuperElementModel modelControlSurface;
        private SuperElementModel modelFsm;

        private long? currentMeshHashCode;
        private long? currentMeshHashCodeWaterline;

        private bool isMeshGenerationProgressFromUi;

        private string hydroMeshDatabaseFileName;
        private Reference<HydroModel> hydroModel;
        private Reference<LoadingCondition> loadingCondition;
        private bool isUserDefinedMeshCreated;
        private bool isParametricMeshCreated;
        // Backs MeshHashCode. HandleHydroMeshCompletion sets it to the input hash after a run that
        // made a mesh and to null after one that did not.
        private long? meshHashCode;
        private long? meshHashCodeWaterline;
        // Created on first read by the MeshSettings getter. It is not allocated here.
        private RelationalList<MeshSetting> meshSettings;
        // Fields with an initializer, such as this flag and the others set to true, start a new
        // analysis with that value. The rest start at their type's zero value or null until set.
        private bool executeWasimSetup = true;
        private bool dataPreparation = true;
        private bool patchContinuity = true;
        private WasimAnalysisOptions.DepthType depthType;
        private bool createControlSurface = true;
        private double distanceFromHull;
        private double waterlineElementSpacingFactor;
        private double circumferentialMeshMethod;
        private double zLengthFactor;
        private double verticalGrowthFactor;
        private int circumferentialElementNumber;
        private int verticalElementNumber;
        private double minimumAspectRatio;
        private Length addHeave;
        private Angle addPitch;
        private Position3D referencePointHeaveCorrection;
        private WasimAnalysisOptions.GlobalOriginType globalOriginType;
        private WasimAnalysisOptions.FreeSurfaceMeshGenerationType freeSurfaceMeshGenerationType;
        private bool applyKuttaConditions = true;
        private double? extensionOfWaterline;
        private double aspectRatioRadialGrid;
        private double totalMeshRadius;
        private int? numberOfElementsAlongWaterline;
        private int minimumNumberOfPanelsAcrossWakeSheet;
        private bool enforceWakeSheet = true;
        private int minimumNumberOfPanelsBetweenHulls;
        private bool meshRefinementRegionNearHull = true;
        private double sizeOfRefinedRegion;
        private int? numberOfElementsInRefinedRegion;
        private bool enableExtraParameters = true;
        private string extraParameters;
        private bool showSymmetricParts = true;
        private bool showHull = true;
        private bool showFreeSurface = true;
        private bool showControlSurface = true;
        private bool showEdges = true;
        private bool showHydroPressureArrows = true;
        private double xLengthFactor;
        private double yLengthFactor;
        private double verticalGrowthRatio;
        private WasimAnalysisOptions.ModelToRender modelToRender = WasimAnalysisOptions.ModelToRender.None;
        private bool calculateWaveAddedResistance = true;
        private int radialElementNumber = 1;

        public WasimSetupAnalysis()
        {
        }

        public WasimSetupAnalysis(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        protected override void Initialize()
        {
        }

		public override bool CanExecute()
        {
            return true;
        }

        // GetSectionModel is null when the hydro model reference, its geometry model or its
        // section model is missing, because each step of that chain uses ?.
        internal bool CanImportMeshSettings()
        {
            return GetSectionModel() != null;
        }

        // The mesh settings are imported from the section model's patches.
        private static void ImportMeshSettings(WasimSetupAnalysis analysis) => analysis.ReadMeshSettingsFromSectionModel();

        public bool CanStartHydroMeshWithOldDatabase()
        {
            return true;
        }

        public bool CanStartHydroMeshWithNewDatabase()
        {
            return true;
        }

        public bool CanCreateParametricMesh()
        {
            return true;
        }

        // One mesh setting per patch of the section model, read as the element model reads its own.
        public void ReadMeshSettingsFromSectionModel()
        {
            // The undo scope and the transaction are opened together and completed only when
            // ElementModel.ReadMeshSettingsFromSectionModel returns true. On false, the using
            // declarations dispose both without Complete, the transaction first and then the
            // scope.
            using var undoScope = BeginInvokeMethodUndoScope(null, this, nameof(ReadMeshSettingsFromSectionModel));
            using var transaction = BeginTransaction();
            if (ElementModel.ReadMeshSettingsFromSectionModel(GetSectionModel(), MeshSettings))
            {
                transaction.Complete();
                undoScope.Complete();
            }
        }

        // This and the old-database variant share one signature. By default they block until the
        // mesher exits. With runSynchronously false, the result arrives through
        // processExitCallback instead. HydroMeshSetup runs in the analysis's folder on the pln and defaults written there;
        // a new database first removes the old one of the prefix's name.
        public HydroMeshExitCode StartHydroMeshSetupWithNewDatabase(bool silent, bool runSynchronously = true, HydroMeshHelper.ProcessExitCallback processExitCallback = null)
        {
            // The two variants differ only in the fourth argument, true here and false for the old
            // database. Both pass an empty argument string. The process service is null when the
            // analysis has no workspace and is passed on as it is.
            return HydroMeshHelper.StartHydroMeshForSectionModel(GetWorkspace()?.GetProcessService(), GetPhysicalPath(), true, true, "", GetPrefixForDefaults(), runSynchronously, processExitCallback);
        }

        public HydroMeshExitCode StartHydroMeshSetupWithOldDatabase(bool silent, bool runSynchronously = true, HydroMeshHelper.ProcessExitCallback processExitCallback = null)
        {
            return HydroMeshHelper.StartHydroMeshForSectionModel(GetWorkspace()?.GetProcessService(), GetPhysicalPath(), true, false, "", GetPrefixForDefaults(), runSynchronously, processExitCallback);
        }

        // A mesh is made of the section model's patches by their mesh settings, at the loading condition's floating position.
        public bool CanCreateMesh()
        {
            // The == true turns a missing section model into false. For example, a set loading
            // condition and a section model with three patches still give false while MeshSettings
            // is empty, until settings are imported or added.
            return GetLoadingCondition() != null && GetSectionModel()?.Patches.Any() == true && MeshSettings.Any();
        }

        public bool IsGenerateMeshExportable => true;

        public bool CreateParametricMesh()
        {
            return true;
        }

        // The attribute names IsGenerateMeshExportable by string, so that property's name and this
        // string have to stay in step.
        [ExportableMethod("IsGenerateMeshExportable")]
        public void GenerateMesh()
        {
        }

        private static WasimSetupAnalysis FindRunningUserDefinedMeshGeneration(Folder folder)
        {
return default(WasimSetupAnalysis);        }

        // Each setup meshes in its folder; a user-defined free surface goes on in the database there when there is one.
        private static void CreateMesh(IEnumerable<Concept> concepts)
        {
            foreach (var analysis in concepts.OfType<WasimSetupAnalysis>())
            {
                // A new database is chosen only when no <prefix>_fs.xml file lies in the
                // analysis's folder. For example, an analysis named Setup1 with no database file
                // name looks for Setup1_fs.xml and reuses it if it is there. The flag only matters
                // for user-defined meshing.
                analysis.GenerateMeshFromGui(!analysis.DoesOldDatabaseExists());
            }
        }

        // The defaults' prefix names HydroMesh's database <prefix>_fs.xml: the chosen database's, else the analysis's name.
        private string GetPrefixForDefaults()
        {
            // Path.GetFileName drops any folder, and a null name becomes an empty string, which
            // lacks the suffix and so yields Name. For example, db/Barge_fs.xml gives Barge_fs.xml
            // and then Barge. Barge_FS.XML also gives Barge because the test ignores case.
            // Barge.xml gives the analysis's name.
            var database = Path.GetFileName(HydroMeshDatabaseFileName ?? "");
            return database.EndsWith("_fs.xml", StringComparison.OrdinalIgnoreCase) ? database.Substring(0, database.Length - "_fs.xml".Length) : Name;
        }

        private string GenerateHydroMeshDatabaseNamePrefix()
        {
return default(string);        }

        private bool CanCreateMesh(IEnumerable<Concept> concepts)
        {
            // All is true for a selection with no setup analyses in it, so only the setups present
            // can block the action.
            return concepts.OfType<WasimSetupAnalysis>().All(a => a.CanCreateMesh());
        }

        private void OnGenerateMeshFromGuiComplete(bool parametricMeshCreated, bool userDefinedMeshCreated)
        {
        }

        private void DeleteJouFiles()
        {
        }

        private void DeleteJouFilesAndResetAnalysisResults()
        {
        }

        // The section model's pln and the defaults HydroMesh reads go into the analysis's folder; HydroMesh (a parametric free
        // surface) or HydroMeshSetup (a user-defined one) then runs there in the background.
        private bool GenerateMeshFromGui(bool isNewDatabase)
        {
            // The order matters. The folder must exist before the pln and defaults are written
            // into it, and both files must be there before the mesher is started in that folder.
            CreateDirectory();
            // GetSectionModel() is dereferenced here without a check. This relies on CanCreateMesh
            // having found a section model with patches before the Create mesh action was enabled.
            CreatePlnFile(GetPhysicalPath());
            CreateDefaults(GetPhysicalPath(), GetSectionModel().Name + ".pln", GetPrefixForDefaults());
            // isNewDatabase only affects the user-defined branch, because the parametric branch
            // always starts HydroMesh with -defaults. True means the run is still pending or has
            // made a mesh.
            return IsUsingParametricFreeSurfaceMeshing ? CreateParametricMeshAsync() : CreateUserDefinedMeshAsync(isNewDatabase, false);
        }

        private void ExecuteWasimSetupControlSurface()
        {
        }

        private void SetDefaultDatabaseNameIfEmpty()
        {
        }

        private bool PrepareAndValidateHydroMeshInput()
        {
            return true;
        }

        // The run is reported as the element model's mesh runs are; a mesh made marks the mesh of its kind created, with the
        // hash of what it was made from.
        private bool HandleHydroMeshCompletion(HydroMeshExitCode hydroMeshExitCode)
        {
            TraceFailedMeshResults(hydroMeshExitCode, IsUsingUserDefinedFreeSurfaceMeshing);
            // Both a clean run and a mesh made with warnings count as created. Any other exit code
            // clears the flag of the current kind.
            var created = hydroMeshExitCode is HydroMeshExitCode.Success or HydroMeshExitCode.MeshSuccessWithWarning;
            // Only the flag of the kind now selected changes. The other kind's flag keeps its
            // value, so switching FreeSurfaceMeshGenerationType back shows the earlier state again
            // through IsMeshCreated.
            if (IsUsingParametricFreeSurfaceMeshing)
                IsParametricMeshCreated = created;
            else
                IsUserDefinedMeshCreated = created;
            // The hash is taken from the inputs as they are when the run ends, not when it
            // started. A null stored after a failure never equals the computed long, so
            // IsMeshUpToDate reads false.
            MeshHashCode = created ? ComputeGeneratedMeshHash() : null;
            // Both properties are computed and have no setter of their own, so their change is
            // raised by name here for bindings to read them again.
            RaisePropertyChanged(nameof(IsMeshCreatedAndExists));
            RaisePropertyChanged(nameof(IsMeshUpToDate));
            return created;
        }

        // HydroMesh meshes the hull and the free surface by the defaults; a run that could not start is handled at once.
        private bool CreateParametricMeshAsync()
        {
            // The named arguments leave the helper's other parameters at their defaults. The
            // callback hands the later exit code to HandleHydroMeshCompletion.
            var exitCode = HydroMeshHelper.StartHydroMeshForSectionModel(GetWorkspace()?.GetProcessService(), GetPhysicalPath(), arguments: "-defaults", processExitCallback: code => HandleHydroMeshCompletion(code));
            // Pending is treated as a run still going and left to the callback, so true is
            // returned without waiting. Any other code is handled here. For example, a Success
            // returned at once gives true and sets IsParametricMeshCreated.
            return exitCode == HydroMeshExitCode.Pending || HandleHydroMeshCompletion(exitCode);
        }

        private void TraceFailedMeshResults(HydroMeshExitCode meshResult, bool isHydroMeshSetup = false)
        {
            // The tool name in the trace is HydroMeshSetup when the flag is set and HydroMesh
            // otherwise. HandleHydroMeshCompletion passes IsUsingUserDefinedFreeSurfaceMeshing as
            // that flag.
            ElementModel.TraceMeshExitCode(this, meshResult, isHydroMeshSetup ? "HydroMeshSetup" : "HydroMesh");
        }

        private bool TryCreatePlnAndDefaultsForHydroMesh(bool isNewDatabase)
        {
            return true;
        }

        private bool SyncHydroMeshDatabase(bool isNewDatabase, out FileInfo newDatabaseFileInfo)
        {
            newDatabaseFileInfo = null;
            return true;
        }

        private bool VerifyDatabaseFileExists(bool isNewDatabase)
        {
            return true;
        }

        private void DeleteWorkspaceDatabaseIfExternalReference(FileInfo databaseFileInfo)
        {
        }

        private void FinalizeMeshGenerationAndRender()
        {
        }

        private bool CreateUserDefinedMesh(bool isNewDatabase, bool silent)
        {
            return true;
        }

        private bool CreateUserDefinedMeshAsync(bool isNewDatabase, bool silent)
        {
            // runSynchronously is false, so the outcome normally arrives through the callback
            // rather than in the returned code.
            return CreateUserDefinedMeshCore(isNewDatabase, silent, false, code => HandleHydroMeshCompletion(code));
        }

        private bool CreateUserDefinedMeshCore(bool isNewDatabase, bool silent, bool runSynchronously, HydroMeshHelper.ProcessExitCallback processExitCallback)
        {
            // The existence check made in CreateMesh picks the variant: true starts HydroMeshSetup
            // with a new database, and false continues with the one already in the folder.
            var exitCode = isNewDatabase ? StartHydroMeshSetupWithNewDatabase(silent, runSynchronously, processExitCallback) : StartHydroMeshSetupWithOldDatabase(silent, runSynchronously, processExitCallback);
            // This follows the same rule as the parametric path. Pending returns true at once, and
            // any other code is handled now, and its result is returned.
            return exitCode == HydroMeshExitCode.Pending || HandleHydroMeshCompletion(exitCode);
        }

        private void OnHydroMeshingFinished(bool isNewDatabase, HydroMeshExitCode hydroMeshExitCode)
        {
        }

        private bool IsMeshGenerationFailed(HydroMeshExitCode exitCode, bool isHydroMeshSetup)
        {
            return true;
        }

        private bool CreatePlnAndDefaults(bool createPln, string prefixForDefaults = null)
        {
            return true;
        }

        private bool HydroMeshDatabaseWithSameNameExists => true;

        private bool IsModelCrossingWaterline => true;

        private void MoveResultFilesToWorkDir()
        {
        }

        // The defaults: the floating position, the patches' mesh settings, the symmetry planes and, for a parametric free
        // surface, its settings (a and c as HydroMesh's defaults for a loading condition give them).
        private void CreateDefaults(string path, string namePath, string prefix = null)
        {
            // Only z, trim and heel get values from the loading condition. zCorrection, dx and dy
            // stay 0, so the waterline written is the loading condition's z in metres.
            PrepareInputForHydroMesh(GetLoadingCondition(), out var z, out var zCorrection, out var trim, out var heel, out var dx, out var dy);
            // Switched-off or unset options are written as zeros. The refined-region size becomes
            // 0 when refinement near the hull is off, and unset nullable counts and waterline
            // extension become 0. The Kutta flag is written as 1 or 0. For example,
            // MeshRefinementRegionNearHull false with SizeOfRefinedRegion 3 writes 0.
            HydroMeshHelper.CreateDefaultsFile(path, namePath, trim, heel, z + zCorrection, MinimumAspectRatio, MeshSettings, prefix, dx, dy, IsUsingParametricFreeSurfaceMeshing,
                TotalMeshRadius, MinimumNumberOfPanelsAcrossWakeSheet, MinimumNumberOfPanelsBetweenHulls, MeshRefinementRegionNearHull ? SizeOfRefinedRegion : 0,
                NumberOfElementsInRefinedRegion ?? 0, ExtensionOfWaterline ?? 0, AspectRatioRadialGrid, 100, 0.5, NumberOfElementsAlongWaterline ?? 0,
                ApplyKuttaConditions ? 1 : 0, HasSectionModelXzSymmetry, HasSectionModelYzSymmetry);
        }

        private void LoadFemFilesHydroMesh()
        {
        }

        private void LoadControlSurfaceFemFile()
        {
        }

        private bool IsAllMeshFilesGenerated => true;

        private string PathToFullModel => default(string);

        private string PathToHullModel => default(string);

        private string PathToDryHullModel => default(string);

        private string PathToWetHullModel => default(string);

        private string PathToFsmModel => default(string);

        private string PathToControlSurfaceModel => default(string);

        // All six outputs are zeroed at entry so they are assigned on every path, as C# requires
        // of out parameters. The waterline (metres), trim and heel (degrees) are the loading condition's, as HydroMesh takes
        // them for a loading condition.
        public void PrepareInputForHydroMesh(LoadingCondition lc, out double z, out double zCorrection, out double trim, out double heel, out double dx, out double dy)
        {
            z = 0;
            zCorrection = 0;
            trim = 0;
            heel = 0;
            dx = 0;
            dy = 0;
            // With no loading condition every output stays 0. CreateDefaults and
            // ComputeGeneratedMeshHash then use a waterline at 0 with no trim or heel.
            if (lc == null)
                return;
            // ConvertTo gives plain doubles in fixed units, metres for the waterline and degrees
            // for trim and heel. For example, a heel held as 0.1 rad is passed as about 5.73.
            z = lc.WaterLineZ.ConvertTo(Length.Metre);
            trim = lc.TrimAngle.ConvertTo(Angle.Degree);
            heel = lc.HeelAngle.ConvertTo(Angle.Degree);
        }

        // The section model of the hydro model's geometry model.
        public SectionModel GetSectionModel()
        {
            return GetHydroModel()?.GetGeometryModel()?.GetSectionModel();
        }

        // A section model of one side (read as symmetric, or sliced keeping one half) is mirrored by HydroMesh.
        public bool HasSectionModelXzSymmetry => GetSectionModel() is { } sectionModel && (sectionModel.IsSymmetric || sectionModel.EnforceSymmetryAboutXZ);

        // True only when a section model exists and enforces the YZ plane. A missing one gives
        // null, which == true turns into false.
        public bool HasSectionModelYzSymmetry => GetSectionModel()?.EnforceSymmetryAboutYZ == true;

        // The patches whose mesh setting is excluded are left out of the pln, as the element model leaves them out.
        private void CreatePlnFile(string path)
        {
            // The list holds the names of excluded patches only, so a patch with no mesh setting
            // at all stays in the pln. For example, settings for A (included) and B (excluded)
            // pass a list holding just B.
            GetSectionModel().CreatePlnFile(path, MeshSettings.Where(ms => !ms.Include).Select(ms => ms.PatchName).ToList());
        }

        private bool DoesOldDatabaseExists()
        {
            // Only the analysis's folder is searched, under the prefix from GetPrefixForDefaults.
            // A database chosen elsewhere is therefore looked for by its file name in this folder,
            // not at its own path.
            return File.Exists(Path.Combine(GetPhysicalPath(), GetPrefixForDefaults() + "_fs.xml"));
        }

        // The property is shown only when meshing is not parametric, since VisibleBy is keyed on
        // IsUsingParametricFreeSurfaceMeshing being false. Its file name sets the defaults' prefix
        // through GetPrefixForDefaults.
        [ValidationMethod(nameof(ValidateHydroMeshDatabaseFileName))]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing), false)]
        [Scriptable(true)]
        [DataMember]
        [InputFilePath]
        [FilterProperty(nameof(FileNameFilter))]
        public string HydroMeshDatabaseFileName
        {
            get => hydroMeshDatabaseFileName;
            set => SetValue(ref hydroMeshDatabaseFileName, value, false);
        }

        private string AbsolutePathHydroMeshDatabaseFile
        {
            get
            {
return default(string);            }
        }

         // GetHydroModel, GetSectionModel and LoadingConditionList all read through this
         // reference.
         [ValidationMethod(nameof(ValidateHydroModel))]
        [DataMember]
        [Scriptable(true)]
        [RequiredReference]
        public Reference<HydroModel> HydroModel
        {
            get => hydroModel;
            set => SetReference(ref hydroModel, value, false);
        }

        // Shares the hydroModel field with HydroModel, so both always return the same reference.
        // It carries XmlIgnore and no DataMember, so only HydroModel is stored.
        [RequiredReference]
        [XmlIgnore]
        [Scriptable(false)]
        [ValidationMethod(nameof(ValidateHydroModel))]
        public Reference<HydroModel> HydroModelWithMeshSettings
        {
            get => hydroModel;
            set
            {
                // Picking the model here also reads the mesh settings of its section model.
                HydroModel = value;
                // The model is assigned first, so the read that follows finds the new section
                // model. The read opens its own undo scope and transaction.
                ReadMeshSettingsFromSectionModel();
                // The change is raised under this property's name as well, because the field
                // itself was set through HydroModel.
                RaisePropertyChanged(nameof(HydroModelWithMeshSettings));
            }
        }

        // The choices are the loading conditions found under the chosen hydro model through
        // LoadingConditionList.
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateLoadingCondition))]
        [RequiredReference]
        [ItemsSourceProperty(nameof(LoadingConditionList))]
        [DependsOn(nameof(HydroModel))]
        [DataMember]
        public Reference<LoadingCondition> LoadingCondition
        {
            get => loadingCondition;
            set => SetReference(ref loadingCondition, value, false);
        }

        // Persisted, with one flag per meshing kind. HandleHydroMeshCompletion sets the flag after
        // each run of its kind.
        [Scriptable(false)]
        [DataMember]
        public bool IsUserDefinedMeshCreated
        {
            get
            {
                return isUserDefinedMeshCreated;
            }
            set
            {
                SetValue(ref isUserDefinedMeshCreated, value, false);
            }
        }

        [Scriptable(false)]
        [DataMember]
        public bool IsParametricMeshCreated
        {
            get
            {
                return isParametricMeshCreated;
            }
            set
            {
                SetValue(ref isParametricMeshCreated, value, false);
            }
        }

        public bool IsMeshCreated
        {
            get
            {
                // Reads the flag of the kind now selected. Any kind other than parametric reads
                // the user-defined flag.
                return IsUsingParametricFreeSurfaceMeshing ? IsParametricMeshCreated : IsUserDefinedMeshCreated;
            }
        }

        // The mesh files HydroMesh writes are FEM files in the analysis's folder.
        [XmlIgnore]
        [Scriptable(false)]
        public bool IsMeshCreatedAndExists
        {
            get
            {
                // The flag can outlive the files, so this also requires the folder and at least
                // one *.FEM file directly in it. Directory.Exists is tested first because
                // Directory.GetFiles throws on a missing folder.
                return IsMeshCreated && Directory.Exists(GetPhysicalPath()) && Directory.GetFiles(GetPhysicalPath(), "*.FEM").Any();
            }
        }

        public bool IsMeshUpToDate
        {
            get
            {
                // The hash is recomputed from the current inputs on every read. For example,
                // changing TotalMeshRadius after meshing changes the settings string, so the two
                // hashes differ unless they happen to collide.
                return MeshHashCode == ComputeGeneratedMeshHash();
            }
        }

        public bool IsWaterlineUpToDate
        {
            get
            {
                return true;
            }
        }

        private long ComputeMeshSettingsHash()
        {
return default(long);        }

        private long ComputeHullMeshHash(bool onlyWaterline)
        {
return default(long);        }

        private long ComputeFreeSurfaceMeshHash()
        {
return default(long);        }

        // What the mesh is made from: the section model, the patches' mesh settings and the defaults' settings.
        public long ComputeGeneratedMeshHash()
        {
            // Only z, trim and heel are needed here. The discards drop the corrections and
            // offsets, which PrepareInputForHydroMesh leaves at 0.
            PrepareInputForHydroMesh(GetLoadingCondition(), out var z, out _, out var trim, out var heel, out _, out _);
            // FormattableString.Invariant writes numbers with the invariant culture, so 2.5 stays
            // 2.5 on a machine that uses a decimal comma, and the hash does not vary with locale.
            // An unset nullable prints as an empty slot: an unset NumberOfElementsAlongWaterline
            // gives || where 0 gives |0|.
            var settings = FormattableString.Invariant($"{FreeSurfaceMeshGenerationType}|{z}|{trim}|{heel}|{MinimumAspectRatio}|{TotalMeshRadius}|{MinimumNumberOfPanelsAcrossWakeSheet}|{MinimumNumberOfPanelsBetweenHulls}|{MeshRefinementRegionNearHull}|{SizeOfRefinedRegion}|{NumberOfElementsInRefinedRegion}|{ExtensionOfWaterline}|{AspectRatioRadialGrid}|{NumberOfElementsAlongWaterline}|{ApplyKuttaConditions}|{HasSectionModelXzSymmetry}|{HasSectionModelYzSymmetry}");
            // Three longs are combined: the section model's context hash (0 when there is none),
            // the mesh settings' hash and the settings string's hash. The bool overload of
            // GetHashCode is not string's own method, so it comes from an extension in the
            // imported namespaces.
            return HashCodeBuilder.GetHashCode(new List<long> { GetSectionModel()?.ComputeSectionModelContextHash() ?? 0, ElementModel.ComputeMeshSettingsHash(MeshSettings), settings.GetHashCode(true).Long });
        }

        public long ComputeGeneratedMeshHash_OnlyWaterlineChange()
        {
return default(long);        }

        [Scriptable(false, true)]
        public long? MeshHashCode
        {
            get
            {
                return meshHashCode;
            }
            set
            {
                SetValue(ref meshHashCode, value, false);
            }
        }

        [Scriptable(false, true)]
        public long? MeshHashCodeWaterline
        {
            get
            {
return default(long?);            }
            set
            {
            }
        }

        [Scriptable(false)]
        [XmlIgnore]
        public string ReferencedSectionModel
        {
            get
            {
return default(string);            }
        }

        private bool isCheckedInWorkflow = true;

        [ValidationMethod(nameof(ValidateMeshSettings))]
        [Scriptable(true)]
        [DataMember]
        public RelationalList<MeshSetting> MeshSettings
        {
            get
            {
                // ??= assigns only while the field is null, so each analysis keeps a single list,
                // owned by this analysis under the property's name.
                return meshSettings ??= new RelationalList<MeshSetting>(this, nameof(MeshSettings));
            }
        }

        private void OnHydroModelChanged(Reference<HydroModel> oldValue, Reference<HydroModel> newValue)
        {
        }

        [Browsable(false)]
        public IEnumerable<LoadingCondition> LoadingConditionList => HydroModel.Value?.GetDescendants<LoadingCondition>() ?? [];
      
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
        }

        public HydroModel GetHydroModel()
        {
            return HydroModel.Value;
        }

        public PanelModel GetPanelModel()
        {
return default(PanelModel);        }

        // This is the single source of the floating position. ZWaterline, HeelAngle, TrimAngle,
        // GetLocation, CreateDefaults and ComputeGeneratedMeshHash all read through it.
        public LoadingCondition GetLoadingCondition() => LoadingCondition.Value;

        [XmlIgnore]
        public bool IsDepthVisible => DepthType == WasimAnalysisOptions.DepthType.SpecifiedInLocation;

        // With no loading condition or location, Depth is default(Length). GetWasimSetupContext
        // passes that on, and the context hash prints it through Depth.Value.
        [XmlIgnore]
        [VisibleBy(nameof(IsDepthVisible))]
        public Length Depth
        {
            // The water depth of the loading condition's location.
            get { return GetLocation()?.WaterDepth ?? default(Length); }
        }

        // The floating position (waterline, heel and trim) is the loading condition's.
        [XmlIgnore]
        public Length? ZWaterline
        {
            // Null when no loading condition is set. The context and its hash then carry that null
            // as an empty slot.
            get { return GetLoadingCondition()?.WaterLineZ; }
        }

        [ValidationMethod(nameof(ValidateHeelAngle))]
        [XmlIgnore]
        public Angle? HeelAngle
        {
            get
            {
                return GetLoadingCondition()?.HeelAngle;
            }
        }

        [XmlIgnore]
        public Angle? TrimAngle
        {
            get { return GetLoadingCondition()?.TrimAngle; }
        }

        [XmlIgnore]
        public bool IsGlobalOriginMidship
        {
            get { return GlobalOriginType == WasimAnalysisOptions.GlobalOriginType.Midship; }
        }

        // The midship origin lies between the hydro model's perpendiculars.
        [XmlIgnore]
        [VisibleBy(nameof(IsGlobalOriginMidship))]
        public Length? GlobalOriginAp
        {
            get { return GetHydroModel()?.APx; }
        }

        [VisibleBy(nameof(IsGlobalOriginMidship))]
        [XmlIgnore]
        public Length? GlobalOriginFp
        {
            get { return GetHydroModel()?.FPx; }
        }

        public Location GetLocation() => GetLoadingCondition()?.GetLocation();

        [XmlIgnore]
        [Scriptable(false)]
        private string DatabasePrefixPath
        {
            get
            {
return default(string);            }
        }

        [XmlIgnore]
        [Scriptable(false)]
        private string DefaultHydroMeshDatabaseName
        {
            get
            {
                return default(string);
            }
        }

        [Scriptable(false)]
        [XmlIgnore]
        private string RelativePathDatabaseFolder => default(string);

        [XmlIgnore]
        [Scriptable(false)]
        private string WorkspaceFolderPath
        {
            get
            {
return default(string);            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string FileNameFilter
        {
            get
            {
return default(string);            }
        }

        public bool IsUsingParametricFreeSurfaceMeshing => FreeSurfaceMeshGenerationType == WasimAnalysisOptions.FreeSurfaceMeshGenerationType.ParametricFreeSurfaceMesh;

        // The two properties are separate equality tests, so a kind that matches neither makes
        // both false.
        public bool IsUsingUserDefinedFreeSurfaceMeshing => FreeSurfaceMeshGenerationType == WasimAnalysisOptions.FreeSurfaceMeshGenerationType.InteractiveFreeSurfaceMesh;

        private bool MeshParametersHaveErrors => true;

        private bool FreeSurfaceMeshSettingsHaveErrors => true;

        private bool ControlSurfaceSettingsHaveErrors => true;

        private bool HullMeshSettingsHaveErrors => true;

        private bool CheckListOfPropertiesForErrors(IEnumerable<string> properties)
        {
            return true;
        }

        public HullMeshContext GetHullMeshContext(bool onlyWaterlineChange)
        {
return default(HullMeshContext);        }

        public FreeSurfaceMeshContext GetFreeSurfaceMeshContext()
        {
return default(FreeSurfaceMeshContext);        }

        // The setup runs in the analysis's folder from its input there, with the mesh settings the analysis holds; its
        // input's card layout stands in no file, so none is written.
        public WasimSetupContext GetWasimSetupContext(bool creatingControlSurfaceOnly = false)
        {
            // Each call builds a fresh context from the current properties. The enum casts keep
            // the numeric value, so each WasimAnalysisOptions enum must match its WasimSetup
            // counterpart member by member in value. GenerateFreeSurfaceMesh is true only for
            // parametric meshing.
            return new WasimSetupContext
            {
                Name = Name, WorkingDirectory = GetPhysicalPath(), Arguments = WasimSetupInputFileName, FileName = WasimSetupInputFileName,
                GenerateInputFile = DataPreparation, ExecuteWasimSetup = ExecuteWasimSetup, PatchContinuity = PatchContinuity,
                DepthType = (WasimSetupDepthType)DepthType, Depth = Depth, MinimumAspectRatio = MinimumAspectRatio,
                WasimSetupGlobalOrigin = (WasimSetupGlobalOriginType)GlobalOriginType, Ap = GlobalOriginAp, Fp = GlobalOriginFp,
                WaterlineZ = ZWaterline, HeelAngle = HeelAngle, TrimAngle = TrimAngle, GenerateFreeSurfaceMesh = IsUsingParametricFreeSurfaceMeshing,
                ExtensionOfWaterline = ExtensionOfWaterline, AspectRatioRadialGrid = AspectRatioRadialGrid, TotalMeshRadius = TotalMeshRadius,
                MinimumNumberOfPanelsAcrossWakeSheet = MinimumNumberOfPanelsAcrossWakeSheet, EnforceWakeSheet = EnforceWakeSheet,
                ApplyKuttaConditionsForWakeSheet = ApplyKuttaConditions, MinimumNumberOfPanelsBetweenHulls = MinimumNumberOfPanelsBetweenHulls
            };
        }

        public bool HasSpecifiedOffbodyPoints => true;

        public bool HasSpecifiedWaveElevationPoints => true;

        public OffBodyPoints GetOffBodyPoints()
        {
return default(OffBodyPoints);        }

        public BodyMotionPoints GetBodyMotionPoints()
        {
return default(BodyMotionPoints);        }

        public string LengthUnit { get { return default(string); } }

        protected override bool IsDeleteFilesBeforeExecution()
        {
            return false;
        }

        protected override void UpdateCore(System.Threading.CancellationToken ct)
        {
        }

        // The setup is one Wasim step on its context; without Execute Wasim setup the engine is not started.
        protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true)
        {
            context = GetWasimSetupContext();
            // The context is built in both branches, so its hash still follows the settings when
            // ExecuteWasimSetup is off. In that case an empty composite task stands in for the
            // Wasim step.
            task = ExecuteWasimSetup ? new WasimOperationTask(new WasimCommandSetup(x => { })) : new CompositeExecutableTask();
        }

        protected override void ExecutionCompleted(object context)
        {
        }

        protected long ComputeInputHashCode()
        {
return default(long);        }

        protected override long ComputeContextHashCode(object context)
        {
            // The context hash used by the base class is the one computed by
            // ComputeWasimSetupContextHashCode below.
            return ComputeWasimSetupContextHashCode(context);
        }

        // The settings the setup runs with, so its results go out of date when one changes.
        public long ComputeWasimSetupContextHashCode(object context)
        {
            // The direct cast throws InvalidCastException for any context that is not a
            // WasimSetupContext.
            var c = (WasimSetupContext)context;
            // Depth.Value is read directly because Depth is not nullable. Ap, Fp, waterline, heel
            // and trim use ?.Value and print as empty slots when null; with no loading condition,
            // for example, the waterline, heel and trim slots are all empty. The int hash is
            // widened to long.
            return $"{c.GenerateInputFile}|{c.ExecuteWasimSetup}|{c.PatchContinuity}|{c.DepthType}|{c.Depth.Value}|{c.MinimumAspectRatio}|{c.WasimSetupGlobalOrigin}|{c.Ap?.Value}|{c.Fp?.Value}|{c.WaterlineZ?.Value}|{c.HeelAngle?.Value}|{c.TrimAngle?.Value}|{c.GenerateFreeSurfaceMesh}|{c.ExtensionOfWaterline}|{c.AspectRatioRadialGrid}|{c.TotalMeshRadius}|{c.MinimumNumberOfPanelsAcrossWakeSheet}|{c.EnforceWakeSheet}|{c.ApplyKuttaConditionsForWakeSheet}|{c.MinimumNumberOfPanelsBetweenHulls}".GetHashCode();
        }

        public IEnumerable<string> GetInputFiles()
        {
return default(IEnumerable<string>);        }

        public IEnumerable<string> GetOutputFiles()
        {
return default(IEnumerable<string>);        }

        public bool ResultFilesExists => true;

        public bool SsgFileExists => true;

        public void Render(GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
        }

        public Vector3D CalculateDxDyDz()
        {
return default(Vector3D);        }

        public double CalculateZWaterlineCorrectionDueToAddedHeaveAndPitch()
        {
return default(double);        }

        private void HandleMeshExitCode(HydroMeshExitCode exitCode)
        {
        }

        public CompartmentContents GetCompartmentContents()
        {
return default(CompartmentContents);        }

        public DamageCases GetDamageCases()
        {
return default(DamageCases);        }

        private bool HasDamagedCompartments => true;

        private bool MeshFileExists(string mp)
        {
            return true;
        }

        public Matrix3D GetGlobalToInputTransform()
        {
return default(Matrix3D);        }

        public Matrix3D GetInputToGlobalTransform()
        {
return default(Matrix3D);        }

        protected override bool Ignore(object upstreamDependency, string propertyName)
        {
            return true;
        }

        protected IEnumerable<object> GetDependencies()
        {
return default(IEnumerable<object>);        }

        private ValidationResult ValidateHeelAngle(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateMeshSettings(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateHydroModel(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateExtensionOfWaterline(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateHydroMeshDatabaseFileName(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateLoadingCondition(string propertyName, object value)
        {           
return default(ValidationResult);        }

        private ValidationResult ValidateSizeOfRefinedRegion(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateDistanceFromHull(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateWaterlineElementSpacingFactor(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateReferencePointForHeaveCorrection(string propertyName, object value)
        {
            return default(ValidationResult);
        }

        private ValidationResult ValidateVerticalGrowthFactor(string propertyName, object value)
        {
return default(ValidationResult);        }

        private ValidationResult ValidateExecuteWasimSetupAnalysis(string propertyName, object value)
        {
return default(ValidationResult);        }

        public double XLengthFactor { get => xLengthFactor; set => SetValue(ref xLengthFactor, value, false); }

        public double YLengthFactor { get => yLengthFactor; set => SetValue(ref yLengthFactor, value, false); }

        public double VerticalGrowthRatio { get => verticalGrowthRatio; set => SetValue(ref verticalGrowthRatio, value, false); }

        // ModelToRender and the Show settings pass true as SetValue's last argument, while the
        // other settings pass false.
        public WasimAnalysisOptions.ModelToRender ModelToRender { get => modelToRender; set => SetValue(ref modelToRender, value, true); }

        public bool CalculateWaveAddedResistance { get => calculateWaveAddedResistance; set => SetValue(ref calculateWaveAddedResistance, value, false); }

        public int RadialElementNumber { get => radialElementNumber; set => SetValue(ref radialElementNumber, value, false); }

        public IExecutableCommand GetCommand()
        {
return default(IExecutableCommand);        }

        public object GetCommandInput()
        {
return default(object);        }
        

 #region Properties
        // When off, GetExecutionModel uses an empty composite task instead of the Wasim step.
        [DataMember]
        [ValidationMethod(nameof(ValidateExecuteWasimSetupAnalysis))]
        [Scriptable(true)]
        public bool ExecuteWasimSetup { get => executeWasimSetup; set => SetValue(ref executeWasimSetup, value, false); }
    // Passed to the context as GenerateInputFile.
    [DataMember]
        [Scriptable(true)]
        public bool DataPreparation { get => dataPreparation; set => SetValue(ref dataPreparation, value, false); }
    [DataMember]
        [Scriptable(true)]
        public bool PatchContinuity { get => patchContinuity; set => SetValue(ref patchContinuity, value, false); }

// SpecifiedInLocation makes Depth visible, read from the loading condition's location. The value
// is cast to WasimSetupDepthType in the context.
[DataMember]
        [Scriptable(true)]
        public WasimAnalysisOptions.DepthType DepthType { get => depthType; set => SetValue(ref depthType, value, false); }
// The control-surface settings below are shown only while this is on.
[DataMember]
        [Scriptable(true)]
        public bool CreateControlSurface { get => createControlSurface; set => SetValue(ref createControlSurface, value, false); }
    [DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(CreateControlSurface))]
        [ValidationMethod(nameof(ValidateDistanceFromHull))]

        public double DistanceFromHull { get => distanceFromHull; set => SetValue(ref distanceFromHull, value, false); }
[DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateWaterlineElementSpacingFactor))]
        [VisibleBy(nameof(CreateControlSurface))]
        public double WaterlineElementSpacingFactor { get => waterlineElementSpacingFactor; set => SetValue(ref waterlineElementSpacingFactor, value, false); }
[DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(CreateControlSurface))]
        public double CircumferentialMeshMethod { get => circumferentialMeshMethod; set => SetValue(ref circumferentialMeshMethod, value, false); }
// The lower bound of 1.0 is tied to CreateControlSurface by name in the attribute.
[DataMember]
        [GreaterThanOrEqualTo(1.0, nameof(CreateControlSurface))]
        [Scriptable(true)]
        [VisibleBy(nameof(CreateControlSurface))]
        public double ZLengthFactor { get => zLengthFactor; set => SetValue(ref zLengthFactor, value, false); }
[DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(CreateControlSurface))]
        [ValidationMethod(nameof(ValidateVerticalGrowthFactor))]
        public double VerticalGrowthFactor { get => verticalGrowthFactor; set => SetValue(ref verticalGrowthFactor, value, false); }
[DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(CreateControlSurface))]
        [GreaterThanOrEqualTo(0.0, nameof(CreateControlSurface))]
        public int CircumferentialElementNumber { get => circumferentialElementNumber; set => SetValue(ref circumferentialElementNumber, value, false); }
[DataMember]
        [GreaterThanOrEqualTo(0.0, nameof(CreateControlSurface))]
        [Scriptable(true)]
        [VisibleBy(nameof(CreateControlSurface))]
        public int VerticalElementNumber { get => verticalElementNumber; set => SetValue(ref verticalElementNumber, value, false); }
// Written to the defaults, included in the mesh hash and passed in the setup context. Its
// greater-than-zero rule is tied to parametric meshing.
[DataMember]
        [Scriptable(true)]
        [EnabledAndGreaterThanZero(nameof(IsUsingParametricFreeSurfaceMeshing))]
        public double MinimumAspectRatio { get => minimumAspectRatio; set => SetValue(ref minimumAspectRatio, value, false); }
[DataMember]
        [Scriptable(true)]
        public Length AddHeave { get => addHeave; set => SetValue(ref addHeave, value, false); }
[DataMember]
        [Scriptable(true)]
        public Angle AddPitch { get => addPitch; set => SetValue(ref addPitch, value, false); }
[DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateReferencePointForHeaveCorrection))]
        public Position3D ReferencePointHeaveCorrection { get => referencePointHeaveCorrection; set => SetValue(ref referencePointHeaveCorrection, value, false); }
[DataMember]
        [Scriptable(true)]
        public WasimAnalysisOptions.GlobalOriginType GlobalOriginType { get => globalOriginType; set => SetValue(ref globalOriginType, value, false); }
// Picks HydroMesh or HydroMeshSetup in GenerateMeshFromGui, the created flag that IsMeshCreated
// reads, and GenerateFreeSurfaceMesh in the context. It is part of the mesh hash, so switching
// kinds makes IsMeshUpToDate false until a new mesh is made.
[DataMember]
        [Scriptable(true)]
        public WasimAnalysisOptions.FreeSurfaceMeshGenerationType FreeSurfaceMeshGenerationType { get => freeSurfaceMeshGenerationType; set => SetValue(ref freeSurfaceMeshGenerationType, value, false); }
// Written to the defaults as 1 or 0 and passed to the context as ApplyKuttaConditionsForWakeSheet.
[DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        public bool ApplyKuttaConditions { get => applyKuttaConditions; set => SetValue(ref applyKuttaConditions, value, false); }
        // Optional. When unset, the defaults receive 0, while both hashes get an empty slot.
        [DataMember]
        [Optional]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateExtensionOfWaterline))]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        public double? ExtensionOfWaterline { get => extensionOfWaterline; set => SetValue(ref extensionOfWaterline, value, false); }
        [DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [EnabledAndGreaterThanZero(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        public double AspectRatioRadialGrid { get => aspectRatioRadialGrid; set => SetValue(ref aspectRatioRadialGrid, value, false); }
        [DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        [EnabledAndGreaterThanZero(nameof(IsUsingParametricFreeSurfaceMeshing))]
        public double TotalMeshRadius { get => totalMeshRadius; set => SetValue(ref totalMeshRadius, value, false); }
        // Optional. When unset, the defaults receive 0, and a value below 0 is rejected only under
        // parametric meshing.
        [DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        [Optional]
        [GreaterThanOrEqualTo(0.0, nameof(IsUsingParametricFreeSurfaceMeshing))]
        public int? NumberOfElementsAlongWaterline { get => numberOfElementsAlongWaterline; set => SetValue(ref numberOfElementsAlongWaterline, value, false); }
        [DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [EnabledAndGreaterThanZero(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        public int MinimumNumberOfPanelsAcrossWakeSheet { get => minimumNumberOfPanelsAcrossWakeSheet; set => SetValue(ref minimumNumberOfPanelsAcrossWakeSheet, value, false); }
// Goes only into the setup context and its hash, not into the defaults or the mesh hash, so
// changing it leaves the mesh up to date.
[DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        public bool EnforceWakeSheet { get => enforceWakeSheet; set => SetValue(ref enforceWakeSheet, value, false); }
[DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [EnabledAndGreaterThanZero(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        public int MinimumNumberOfPanelsBetweenHulls { get => minimumNumberOfPanelsBetweenHulls; set => SetValue(ref minimumNumberOfPanelsBetweenHulls, value, false); }
// When off, the defaults receive 0 as the refined-region size. The flag itself is part of the mesh
// hash.
[DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        public bool MeshRefinementRegionNearHull { get => meshRefinementRegionNearHull; set => SetValue(ref meshRefinementRegionNearHull, value, false); }
[DataMember]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [EnableBy(nameof(MeshRefinementRegionNearHull))]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateSizeOfRefinedRegion))]
        public double SizeOfRefinedRegion { get => sizeOfRefinedRegion; set => SetValue(ref sizeOfRefinedRegion, value, false); }
// Must be at least 1 while refinement near the hull is on. When unset, the defaults receive 0.
[DataMember]
        [Optional]
        [VisibleBy(nameof(IsUsingParametricFreeSurfaceMeshing))]
        [Scriptable(true)]
        [EnableBy(nameof(MeshRefinementRegionNearHull))]
        [GreaterThanOrEqualTo(1, nameof(MeshRefinementRegionNearHull))]
        public int? NumberOfElementsInRefinedRegion { get => numberOfElementsInRefinedRegion; set => SetValue(ref numberOfElementsInRefinedRegion, value, false); }
[DataMember]
        [Scriptable(true)]
        public bool EnableExtraParameters { get => enableExtraParameters; set => SetValue(ref enableExtraParameters, value, false); }
[DataMember]
        [VisibleBy(nameof(EnableExtraParameters))]
        [Scriptable(true)]
        public string ExtraParameters { get => extraParameters; set => SetValue(ref extraParameters, value, false); }
[DataMember]
        [Scriptable(true)]
        public bool ShowSymmetricParts { get => showSymmetricParts; set => SetValue(ref showSymmetricParts, value, true); }
[DataMember]
        [Scriptable(true)]
        public bool ShowHull { get => showHull; set => SetValue(ref showHull, value, true); }
[DataMember]
        [Scriptable(true)]
        public bool ShowFreeSurface { get => showFreeSurface; set => SetValue(ref showFreeSurface, value, true); }
[DataMember]
        [Scriptable(true)]
        public bool ShowControlSurface { get => showControlSurface; set => SetValue(ref showControlSurface, value, true); }
[DataMember]
        [Scriptable(true)]
        public bool ShowEdges { get => showEdges; set => SetValue(ref showEdges, value, true); }
[DataMember]
        [Scriptable(true)]
        public bool ShowHydroPressureArrows { get => showHydroPressureArrows; set => SetValue(ref showHydroPressureArrows, value, true); }
[DataMember]
        [Scriptable(true)]
        public bool IsCheckedInWorkflow { get => isCheckedInWorkflow; set => SetValue(ref isCheckedInWorkflow, value, false); }

        private PanelStyle GetHullPanelStyle(HydroViewSetting v)
        {
            return default(PanelStyle);
        }

        private PanelStyle GetFreeSurfacePanelStyle(HydroViewSetting v)
        {
            return default(PanelStyle);
        }

        private PanelStyle GetControlSurfacePanelStyle(HydroViewSetting v)
        {
            return default(PanelStyle);
        }
        #endregion
    }
}
