/*
 * Computes limit-surface results for the selected stability analyses. UpdateCore checks that every
 * referenced analysis is up to date and that the first load case of the first analysis has
 * results. It keeps only the criteria that every other selected analysis also has, then runs a
 * limit-plane search for each surface constraint under each load case. Results for one load case
 * are gathered in a concurrent bag and appended to LimitSurfaceResults by ExportResults, then the
 * bag is cleared. Parameters is kept in step with the constraints by UpdateParameters. The
 * attribute at the end rejects constraint lists that repeat a name.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis;

[RequiredParent(typeof(AnalysesFolder))]
[ConceptIndex(24)]
public partial class LimitSurface : ResultsCompositeConcept, IRenderable {
    /// <summary>
    /// Entries may be null references; every reader filters out nulls before calling Dereference.
    /// </summary>
    private ReferentialList<StabilityAnalysis> stabilityAnalyses;
    private RelationalList<SurfaceConstraint> surfaceConstraints;
    private RelationalList<StabilityCriterionParameter> parameters;
    /// <summary>
    /// Results build up here through ExportResults, and SetResultStatus reports UpToDate as soon as
    /// this list has any entry.
    /// </summary>
    private List<LimitSurfaceResult> limitSurfaceResults;
    private TriangularMesh3D limitSurfaceMesh;
    /// <summary>
    /// Set back to null after each load case, before the mesh is requested again.
    /// </summary>
    private Point3D[,]? points;
    /// <summary>
    /// Passed to both nested loops in UpdateCore, for criteria and for constraints.
    /// </summary>
    private bool parallelize = true;
    private Color? color = null;

    private enum LocalizationKeys {
        InvalidInputData,
        StabilityAnalysisNotExecuted,
        NoLoadCasesInStabilityAnalysis,
        LimitSurfaceCalculationStarted,
        LimitSurfaceCalculationFaulted,
        LimitSurfaceCalculationCompleted,
        StabilityAnalysesWithDifferentHydroModel
    }

    /// <summary>
    /// Both constructors subscribe OnSurfaceConstraintsChanged, so any change to the constraint
    /// list reruns UpdateParameters; a new constructor must subscribe the same way.
    /// </summary>
    public LimitSurface() {
        this.stabilityAnalyses = new ReferentialList<StabilityAnalysis>(this);
        this.surfaceConstraints = new RelationalList<SurfaceConstraint>(this);
        surfaceConstraints.CollectionChanged += OnSurfaceConstraintsChanged;
        this.parameters = new RelationalList<StabilityCriterionParameter>(this);
        this.limitSurfaceResults = [];
        this.limitSurfaceMesh = new TriangularMesh3D();
        this.points = null;
    }

    public LimitSurface(CompositeConcept parent, string name) : base(parent, name) {
        this.stabilityAnalyses = new ReferentialList<StabilityAnalysis>(this);
        this.surfaceConstraints = new RelationalList<SurfaceConstraint>(this);
        surfaceConstraints.CollectionChanged += OnSurfaceConstraintsChanged;
        this.parameters = new RelationalList<StabilityCriterionParameter>(this);
        this.limitSurfaceResults = [];
        this.limitSurfaceMesh = new TriangularMesh3D();
        this.points = null;
    }

    /// <summary>
    /// Offers every stability analysis in the model as a selectable reference and serves as the
    /// item source of StabilityAnalyses.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public IEnumerable<Reference<StabilityAnalysis>> StabilityAnalysisList => Model.StabilityAnalyses.Select(sa => new Reference<StabilityAnalysis>(sa));

    /// <summary>
    /// ValidateStabilityAnalyses rejects the list unless it holds at least one non-null reference.
    /// </summary>
    [ItemsSourceProperty(nameof(StabilityAnalysisList))]
    [ValidationMethod(nameof(ValidateStabilityAnalyses))]
    [MultipleSelection]
    [Scriptable]
    [NotEmptyList]
    [DataMember]
    [XmlArray]
    [XmlArrayItem("Reference")]
    public ReferentialList<StabilityAnalysis> StabilityAnalyses { get => this.stabilityAnalyses; set => this.stabilityAnalyses = value; }

    /// <summary>
    /// The duplicate check compares constraint names, so two constraints may not share a name.
    /// </summary>
    [Scriptable]
    [NotEmptyList]
    [NoDuplicateSurfaceConstraint]
    [DataMember]
    public RelationalList<SurfaceConstraint> SurfaceConstraints => this.surfaceConstraints;

    /// <summary>
    /// Depends on the constraints because UpdateParameters removes every entry whose name no
    /// constraint's criterion uses.
    /// </summary>
    [DependsOn(nameof(SurfaceConstraints))]
    [Scriptable]
    public RelationalList<StabilityCriterionParameter> Parameters => this.parameters;

    [Browsable(false)]
    [XmlIgnore]
    public List<LimitSurfaceResult> LimitSurfaceResults { get => this.limitSurfaceResults; set => this.limitSurfaceResults = value; }

    [Browsable(false)]
    [XmlIgnore]
    public TriangularMesh3D LimitSurfaceMesh { get => this.limitSurfaceMesh; private set => this.limitSurfaceMesh = value; }

    [Browsable(false)]
    [XmlIgnore]
    private Point3D[,]? Points { get => this.points; set => this.points = value; }

    [Scriptable]
    [DataMember]
    public bool Parallelize { get => this.parallelize; set => this.parallelize = value; }

    [Scriptable]
    [DataMember]
    public Color? Color { get => this.color; set => this.color = value; }

    void IRenderable.Render(OBBEBEX.One.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options) {
    }

    protected override void UpdateCore(System.Threading.CancellationToken cancellationToken) {
        // Iterating over a copy means a constraint-list change during the run does not alter the
        // loop being executed.
        var mutableSurfaceConstraints = this.surfaceConstraints.ToList();

        var stabilityAnalyses =
            this.stabilityAnalyses
                .Where(sa => sa != null)
                .Select(sa => sa.Dereference())
                .ToArray();

        // One stale analysis aborts the whole run, and the status is then derived from whatever
        // results are already held.
        if (stabilityAnalyses.Any(sa => sa.ResultsState != ResultsState.UpToDate)) {
            Trace.TaskEvent(TaskLevel.Error, this.Localize(LocalizationKeys.StabilityAnalysisNotExecuted));
            SetResultStatus();
            return;
        }
        // First() needs at least one non-null reference, which the validation requires. Only the
        // first analysis supplies the load cases used for the checks and the progress count.
        var loadCases = stabilityAnalyses.First().LoadCases.Dereference();

        // Only the first load case's results are checked here; later load cases without results
        // are filtered out per analysis further down.
        if (!loadCases.Any() || loadCases.First().Results == null) {
            Trace.TaskEvent(TaskLevel.Error, this.Localize(LocalizationKeys.NoLoadCasesInStabilityAnalysis));
            SetResultStatus();
            return;
        }
        var criteria = loadCases.First().Results!.Criteria;

        // This list holds only the criteria that applies to all selected stability analyses.
        var matchingCriteria = stabilityAnalyses.Count() == 1
            ? criteria.ToList()
            : criteria
                .Where(iCrit =>
                {
                    // A criterion survives when every other analysis has at least one load case
                    // with results holding an equal criterion (CompareTo returns 0). For example,
                    // if the first load case has C1 and C2 and the second analysis only ever
                    // reports C1, only C1 is evaluated.
                    return stabilityAnalyses.Skip(1).All(
                        sa => sa.LoadCases.Dereference().Any(
                            lc =>
                            {
                                if (lc.Results == null)
                                    return false;
                                return lc.Results.Criteria.Any(
                                    cCrit => cCrit.CompareTo(iCrit) == 0);
                            }));
                }).ToList();

        // Parameter values are resolved once per run; each load case then layers its own global
        // values onto this context through WithGlobalValues.
        var context = new StabilityRuleContext() { ParameterValues = GetCriterionParameterValues() };

        // A concurrent bag accepts Add calls from several threads, which matters when the loops
        // below run in parallel.
        var results = new ConcurrentBag<LimitSurfaceResult>();

        // - for each selected stability analysis
        Trace.TaskEvent(TaskLevel.Info, this.Localize(LocalizationKeys.LimitSurfaceCalculationStarted, nameof(LimitSurface), this.Name, DateTime.Now.ToLongTimeString()));
        // The scope name matches the PopTo calls used on cancellation, so the trace unwinds back
        // to this scope.
        using (Trace.Push($"{nameof(LimitSurface)}-Analysis_{this.Name}")) {
            // Uses the first analysis's load-case count for every analysis. For example, 2
            // analyses × 3 load cases × 2 criteria × 4 constraints gives 48, so progress advances
            // by 1/48 per item.
            var iterationCount = stabilityAnalyses.Count() * loadCases.Count() * matchingCriteria.Count() * SurfaceConstraints.Count();
            int i = 0;
            foreach (var stabilityAnalysis in stabilityAnalyses) {
                // Load cases without results are skipped here, so they never reach the evaluation
                // below.
                var mutableLoadCases = stabilityAnalysis.LoadCases.Dereference().Where(l => l.Results != null).ToList();

                // - for each load case
                LimitSurfaceExport.ClearResultList(this);

                foreach (var loadCase in mutableLoadCases) {
                    var loadCaseResults = loadCase.Results!;
                    var mutableMatchingCriterion = matchingCriteria.ToList();

                    // - for each criterion
                    UnparallelFor(mutableMatchingCriterion, criterion => {
                        // - for each rotation axis configuration
                        UnparallelFor(mutableSurfaceConstraints, constraint => {
                            // Cancellation ends only the current item. The outer loop keeps going
                            // and checks the token again after the export.
                            if (cancellationToken.IsCancellationRequested) {
                                Trace.Flush();
                                Trace.PopTo($"{nameof(LimitSurface)}-Analysis_{this.Name}");
                                return;
                            }
                            try {
                                // The counter runs across all analyses and load cases, so progress
                                // keeps growing through the whole run.
                                ++i;
                                Progress.Value = (double)i / iterationCount;
                                Progress.Message = $"Stability Analysis: {stabilityAnalysis.Name} Load Case: {loadCase.Name} Criterion: {criterion.Specification.Name}";
                                Trace.TaskEvent(TaskLevel.Info,
                                    this.Localize(LocalizationKeys.LimitSurfaceCalculationStarted, nameof(LimitSurface), this.Name,
                                        DateTime.Now.ToLongTimeString()));
                                {
                                    // The load case's global values are added to the shared
                                    // context. The informational name joins analysis, criterion
                                    // and load case, for example "SA1_Heel_LC2".
                                    var result = EvaluateLoadCase(context.WithGlobalValues(loadCaseResults.GlobalValues), constraint);
                                    results.Add(new LimitSurfaceResult(
                                        stabilityAnalysis.Name,
                                        $"{stabilityAnalysis.Name}_{criterion.Specification.Name}_{loadCase.Name}",
                                        constraint.RotationAxisAzimuthAngleDeg,
                                        constraint.Name,
                                        result
                                    ));
                                }
                                Trace.TaskEvent(TaskLevel.Info,
                                    this.Localize(LocalizationKeys.LimitSurfaceCalculationCompleted, nameof(LimitSurface), this.Name,
                                        DateTime.Now.ToLongTimeString()));
                            }
                            catch (OperationCanceledException) {
                                Trace.TaskEvent(TaskLevel.Info,
                                    this.Localize(LocalizationKeys.LimitSurfaceCalculationFaulted, nameof(LimitSurface), this.Name,
                                        DateTime.Now.ToLongTimeString()));
                                // Throws only if the token really is cancelled; otherwise the
                                // fault is just logged and the loop continues.
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                            catch (Exception ex) {
                                // Other failures are logged and only this constraint is skipped;
                                // the remaining items still run.
                                Trace.Error(this.Localize(LocalizationKeys.LimitSurfaceCalculationFaulted, nameof(LimitSurface), this.Name,
                                    DateTime.Now.ToLongTimeString()));
                                Trace.Exception(ex);
                                return;
                            }
                        }, parallelize);
                    }, parallelize);

                    // Write result to Results-folder.
                    this.ExportResults(results);
                    // ExportResults has already copied the bag into LimitSurfaceResults, so
                    // clearing it keeps the next load case from exporting the same entries again.
                    results.Clear();

                    this.Points = null;

                    if (!cancellationToken.IsCancellationRequested) {
                        this.TryGetLimitSurfaceMesh(out var _);
                    }
                    else {
                        Trace.Flush();
                        Trace.PopTo($"{nameof(LimitSurface)}-Analysis_{this.Name}");
                    }

                    // Progress is set to 1 after each load case, even while later load cases are
                    // still pending.
                    Progress.Value = 1;
                }
                Progress.Message = "Stability Analysis completed";
            }
            // Runs once after all analyses, so the final state depends only on whether any result
            // was collected.
            this.SetResultStatus();
        }
    }

    /// <summary>
    /// Deletes the previous result file and appends the new results. It writes a file only when a
    /// mesh can be obtained; any error is logged rather than thrown, so UpdateCore continues.
    /// </summary>
    private void ExportResults(IEnumerable<LimitSurfaceResult> results) {
        try {
            LimitSurfaceExport.DeleteResultFile(this);
            results.ForEach(result => this.LimitSurfaceResults.Add(result));

            if (!TryGetLimitSurfaceMesh(out _))
                return;
            LimitSurfaceExport.CreateResultFile(this);
            Trace.Comment($"LimitSurfaceResult for stability analysis {this.Name}-{DateTime.Now} saved to {LimitSurfaceExport.GetResultsPath(this)}");
        }
        catch (Exception exception) {
            Trace.Error($"Error writing to Results-folder for stabaility analysis, LimitSurface {this.Name}");
            Trace.Exception(exception);
        }
    }

    /// <summary>
    /// When a referenced object changes, unused parameters are pruned and the parameter list is
    /// refreshed. Existing results are then marked as no longer present.
    /// </summary>
    public override void OnReferenceStateChanged(WorkspaceObject source) {
        base.OnReferenceStateChanged(source);
        this.UpdateParameters();
        ((ISimulationAttributesHolder)this).SimulationStatus = ((ISimulationAttributesHolder)this).SimulationStatus.WithoutResults().WithResults(false);
    }

    /// <summary>
    /// Yields the dereferenced non-null analyses, every surface constraint, and only those
    /// parameters whose source is Analysis; other parameter sources are left out.
    /// </summary>
    protected override IEnumerable<object> GetDependencies() {
        foreach (var stabilityAnalysis in this.stabilityAnalyses) {
            if (stabilityAnalysis == null)
                continue;
            yield return stabilityAnalysis.Dereference();
        }

        foreach (var surfaceConstraint in this.surfaceConstraints) {
            yield return surfaceConstraint;
        }

        foreach (var stabilityCriterionParameter in this.parameters) {
            if (stabilityCriterionParameter.Source != CriterionParameterSource.Analysis)
                continue;

            yield return stabilityCriterionParameter;
        }
    }

    /// <summary>
    /// A new binary-search object is made for each call, so parallel items do not share search
    /// state.
    /// </summary>
    private static PlanarConstraint.LimitPlane EvaluateLoadCase(IStabilityRuleContext context, PlanarConstraint constraint) {
        var limitPlaneSearch = new PlanarConstraint.LimitPlaneBinarySearch();
        var limitPlaneSearchResult = limitPlaneSearch.Evaluate(context, constraint);

        return limitPlaneSearchResult;
    }

    /// <summary>
    /// UpToDate only when at least one result is held, otherwise NotInitialized.
    /// </summary>
    private void SetResultStatus() {
        var relevantResultFiles = this.LimitSurfaceResults.Any();
        this.ResultsState = relevantResultFiles ? ResultsState.UpToDate : ResultsState.NotInitialized;
    }

    public void UpdateParameters() {
        // Pruning comes first, so parameters that no constraint still uses are gone before the
        // hydro models add or refresh entries.
        this.parameters.Retain(this.IsParameterUsed);

        // Uses the active hydro model of each non-null analysis, and the null-forgiving operator
        // assumes every analysis has one.
        var hydroModels = this.stabilityAnalyses
            .Where(sa => sa != null)
            .Select(sa => sa.Dereference().ActiveHydroModel!.Dereference());

        ModelCoreUtils.UpdateParameters(this.parameters, hydroModels);
    }

    /// <summary>
    /// For each Analysis-sourced parameter of every constraint's criterion, the first Parameters
    /// entry with the same name is looked up. If its selected value dereferences, that value is
    /// evaluated as a quantity in its default unit with argument 1; otherwise the criterion's own
    /// value is used.
    /// </summary>
    private CriterionParameterValues GetCriterionParameterValues() {
        return this.SurfaceConstraints
            .SelectMany(s => s.ParameterizedCriterion.Parameters)
            .Where(p => p.Source == CriterionParameterSource.Analysis)
            .Select(p =>
            {
                var criterionParameter = this.parameters.Where(cp => cp.Name == p.Name).FirstOrDefault();
                var systemProperty = criterionParameter?.SelectedValue?.Dereference();
                return new CriterionParameterValue(
                    p,
                    systemProperty == null
                        ?  p.Value
                        :  systemProperty.EvaluateAsQuantity(systemProperty.DefaultUnit, 1));
            })
            .ToCriterionParameterValues();
    }

    private ValidationResult? ValidateStabilityAnalyses(string propertyName, IEnumerable<Reference<StabilityAnalysis>> analyses) {
        // An empty list and a list of only null references both fail.
        if (analyses.Any(s => s != null) is false)
            return new MessageValidationResult(
                Localization.GetString(typeof(StabilityAnalysis), nameof(LocalizationKeys.InvalidInputData)),
                propertyName);

        return ValidationResult.Success;
    }

    private void OnSurfaceConstraintsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
        UpdateParameters();
    }

    private void OnStabilityAnalysesChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }

    /// <summary>
    /// Matches by name only, so a parameter stays if any constraint's criterion has a parameter
    /// with that name.
    /// </summary>
    private bool IsParameterUsed(StabilityCriterionParameter criterionParameter) {
        return this.SurfaceConstraints.Any(s => s.ParameterizedCriterion.Parameters.Any(p => p.Name == criterionParameter.Name));
    }
}

/// <summary>
/// One evaluated limit plane for one analysis, load case and constraint; the three plane values are
/// read once, in the constructor.
/// </summary>
public class LimitSurfaceResult {
    private string stabilityAnalysisName;
    private string informationalName;
    private Angle rotationAxisAzimuthAngle;
    private string planarConstraintName;
    private Angle limitAngle;
    private Angle limitPlaneAzimuth;
    private Matrix3D limitPlaneTransform;

    public LimitSurfaceResult(string stabilityAnalysisName, string informationalName, Angle rotationAxisAzimuthAngle, string planarConstraintName, PlanarConstraint.LimitPlane limitPlane) {
        this.stabilityAnalysisName = stabilityAnalysisName;
        this.informationalName = informationalName;
        this.rotationAxisAzimuthAngle = rotationAxisAzimuthAngle;
        this.planarConstraintName = planarConstraintName;
        this.limitAngle = limitPlane.LimitAngle;
        this.limitPlaneAzimuth = limitPlane.LimitPlaneAzimuth;
        this.limitPlaneTransform = limitPlane.LimitPlaneTransform;
    }

    public string StabilityAnalysisName { get => stabilityAnalysisName; set => stabilityAnalysisName = value; }

    public string InformationalName { get => informationalName; set => informationalName = value; }

    public Angle RotationAxisAzimuthAngle { get => rotationAxisAzimuthAngle; set => rotationAxisAzimuthAngle = value; }

    public string PlanarConstraintName { get => planarConstraintName; set => planarConstraintName = value; }

    public Angle LimitAngle { get => limitAngle; set => limitAngle = value; }

    public Angle LimitPlaneAzimuth { get => limitPlaneAzimuth; set => limitPlaneAzimuth = value; }

    /// <summary>
    /// The transform is left out of XML serialization and hidden from property browsing; the other
    /// values are public read-write properties.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public Matrix3D LimitPlaneTransform { get => limitPlaneTransform; set => limitPlaneTransform = value; }
}

/// <summary>
/// Validates a surface-constraint list by name. It returns null (valid) for any value that is not
/// such a list.
/// </summary>
public class NoDuplicateSurfaceConstraintAttribute : LocalizedValidationAttribute {
    private enum LocalizationKeys {
        Duplicated,
    }

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext) {
        if (value is not RelationalList<SurfaceConstraint> list)
            return null;

        // Null entries are ignored, and each duplicated name is reported once. For example, names
        // A, B, A give the single entry A.
        IEnumerable<SurfaceConstraint> duplicates =
            from c in list
            where c != null
            group c by c.Name
            into g
            where g.Count() > 1
            select g.First();

        // The message lists all duplicated names joined together and is tied to the validated
        // member's name.
        if (duplicates.Any())
            return new ValidationResult(Localize(
                    LocalizationKeys.Duplicated,
                    duplicates.Select(d => d.Name).Join()),
                new List<string> { validationContext.MemberName! });
        return null;
    }
}
