/*
 * Combines the element models of its ModelTransformation children into one superelement model
 * under a chosen top-level superelement number. It exposes that model for rendering, validation
 * and FEM file export. GetModel builds the model lazily through BuildModel, which validates each
 * child, copies units from the first child and adds each transformed model that the subclass
 * returns from GetChildModels; Update rebuilds the model and requests a redraw. GetFiles and
 * ExportToFEM write the top-level hierarchy as T{n}.FEM into the concept's physical folder under a
 * shared lock, and then collect or copy the children's archive files. The remaining properties are
 * display settings whose changes affect rendering only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

using OBBEBEX.One.Geometry;

using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.IO;

using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(ModelsFolder))]
public abstract class CombinedElementModelBase
    : CompositeConcept
    , IVisualElementModel
{
    /// <summary>
    /// Pairs a child model with the transform that BuildModel passes to SuperElementModel.AddModel;
    /// subclasses yield these from GetChildModels.
    /// </summary>
    public class ModelAndTransformation
    {
        public SuperElementModel Model { get; set; }
        public Matrix3D Transformation { get; set; }
    }

    /// <summary>
    /// Keys passed to CreateLocalizedValidationResult to select validation messages.
    /// </summary>
    public enum LocalizationKeys
    {
        NoModelTransformations,
        InvalidTopLevelSuperElementNumber,
        DifferentUnitsFormatString,
        ExportToFEM,
    }

    /// <summary>
    /// Cached bounding box of the built model; null means it has not been computed yet or
    /// BuildModel has cleared it.
    /// </summary>
    private Rect3D? bounds;
    /// <summary>
    /// Combined model, null until BuildModel succeeds; GetModel builds it on demand.
    /// </summary>
    private SuperElementModel model;
    private int topLevelSuperElementNumber;
    /// <summary>
    /// Serializes creating and writing the top-level FEM file between GetFiles and ExportToFEM on
    /// this instance.
    /// </summary>
    private readonly object fileWriteLock = new();
    private HashSet<string> files;
    /// <summary>
    /// Assigned by GetFiles or ExportToFEM; null before either has run.
    /// </summary>
    private string filename;
    private Length lengthUnit;
    private Mass massUnit;

    private ElementColorCoding elementColorCoding;

    private PanelLabelType panelLabelType;

    private bool showPlates;
    private bool showSolids;
    private bool showBeams;
    private bool showPointMasses;
    private bool shrinkPlates;
    private bool showPlateEdges;
    private bool shrinkSolids;
    private bool showSolidEdges;
    private bool showPlatesInSets;

    protected CombinedElementModelBase()
    {

    }

    /// <summary>
    /// Defaults to superelement 1 and to metre and kilogram units, and shows plates, solids, beams
    /// and point masses; the other display flags start false.
    /// </summary>
    protected CombinedElementModelBase(CompositeConcept parent, string name)
        : base(parent, name)
    {
        topLevelSuperElementNumber = 1;
        lengthUnit = Length.Metre;
        massUnit = Mass.Kilogram;
        showPlates = true;
        showSolids = true;
        showBeams = true;
        showPointMasses = true;
    }

    public int ChildCount
    {
        get
        {
            // Cast throws if any child is not a ModelTransformation, so every child must be of
            // that type.
            return GetChildren().Cast<ModelTransformation>().ToList().Count;
        }
    }

    public string FileName
    {
        get
        {
            return this.filename;
        }
    }

    /// <summary>
    /// Number of the combined superelement, used in the T{n}.FEM file name; changes affect both
    /// results and rendering, and validation rejects zero or negative values.
    /// </summary>
    [DataMember]
    [Scriptable]
    [ValidationMethod(nameof(ValidateChildCountAndTopLevelSuperElementNumber))]
    public int TopLevelSuperElementNumber
    {
        get
        {
            return topLevelSuperElementNumber;
        }

        set
        {
            SetValue(ref topLevelSuperElementNumber, value, nameof(TopLevelSuperElementNumber),
                PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsRender);
        }
    }

    [DataMember]
    [Scriptable]
    public ElementColorCoding ElementColorCoding
    {
        get { return elementColorCoding; }

        set
        {
            // Quality-metric codings are logged and replaced with None, so this setter never
            // stores any of these seven values.
            if (value == ElementColorCoding.ValidationError ||
                value == ElementColorCoding.AspectRatio ||
                value == ElementColorCoding.MinimumEdgeLength ||
                value == ElementColorCoding.MaximumAngle ||
                value == ElementColorCoding.MinimumAngle ||
                value == ElementColorCoding.RelativeJacobi ||
                value == ElementColorCoding.FreeRelativeChordHeight)
            {
                Trace.WriteLine("Obsolete features: ElementColorCoding." + value + " is only supported in HydroD 5.0");

                value = ElementColorCoding.None;
            }

            SetValue(ref elementColorCoding, value, nameof(ElementColorCoding),
                PropertyChangedFlags.AffectsRender);
        }
    }

    [DataMember]
    [Scriptable]
    public PanelLabelType PanelLabelType
    {
        get { return panelLabelType; }

        set
        {
            // Same coercion as ElementColorCoding: the seven quality-metric label types become
            // None before they are stored.
            if (value == PanelLabelType.ValidationError ||
                value == PanelLabelType.AspectRatio ||
                value == PanelLabelType.MinimumEdgeLength ||
                value == PanelLabelType.MaximumAngle ||
                value == PanelLabelType.MinimumAngle ||
                value == PanelLabelType.RelativeJacobi ||
                value == PanelLabelType.FreeRelativeChordHeight)
            {
                Trace.WriteLine("Obsolete features: PanelLabelType." + value + " is only supported in HydroD 5.0");

                value = PanelLabelType.None;
            }

            SetValue(ref panelLabelType, value, nameof(PanelLabelType),
                PropertyChangedFlags.AffectsRender);
        }
    }

    [Browsable(false)]
    [XmlIgnore]
    public Rect3D Bounds
    {
        get
        {
            // The box is computed once and then cached until the next model build clears it.
            if (!this.bounds.HasValue && this.GetModel() is not null)
            {
                this.bounds = GetModel()!.GetBoundingBox();
            }

            // Returns Rect3D.Empty when no model can be built, and GetModel may trigger a build
            // here.
            return this.bounds ?? Rect3D.Empty;
        }
    }

    public Length GetLengthUnit()
    {
        return lengthUnit;
    }

    public Mass GetMassUnit()
    {
        return massUnit;
    }

    /// <summary>
    /// Returns null when the concept has no physical path; otherwise resolves FileName against that
    /// path.
    /// </summary>
    public string? GetFullFileName()
    {
        var path = GetPhysicalPath();

        if (string.IsNullOrEmpty(path))
            return null;

        return PathUtilities.GetAbsolutePath(path, FileName);
    }

    /// <summary>
    /// Collects the FEM files that make up the combined model; unless excludeTopLevel is set, it
    /// first writes the top-level hierarchy to disk. With no model the result is empty and nothing
    /// is written.
    /// </summary>
    public IEnumerable<string> GetFiles(bool excludeTopLevel = false)
    {
        var model = GetModel();

        var result = new HashSet<string>();

        if (model is null)
            return result;

        if (!excludeTopLevel)
        {
            CreateDirectory();

            // For superelement 10 this gives T10.FEM.
            string fileName = $"{"T"}{topLevelSuperElementNumber}{".FEM"}";

            string path = GetPhysicalPath();

            if (string.IsNullOrEmpty(path))
                throw new InvalidOperationException("Invalid physical path detected: path is null or empty");

            lock (fileWriteLock)
            {
                filename = Path.Combine(path, fileName);

                // FileMode.Create overwrites an existing file, and FileShare.None blocks other
                // access while the hierarchy is written.
                using var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                model.Root.SaveHierarchy(fileStream);

                result.Add(filename);
            }
        }

        // Each child must have an element model set; the HashSet drops files shared by several
        // children, so each path appears once.
        foreach (var mt in GetChildren().Cast<ModelTransformation>().ToList())
        {
            foreach (var file in mt.ElementModel.Value!.GetArchiveFiles())
            {
                result.Add(file);
            }
        }

        return result;
    }

    public int GetTopLevelSuperElementNumber()
    {
        return TopLevelSuperElementNumber;
    }

    /// <summary>
    /// Yields load cases above 1 for which at least one superelement has a dummy hydro pressure;
    /// for cases {1, 2, 3} with a dummy pressure only on 3, the result is {3}. The result is empty
    /// when there are no load cases or no model.
    /// </summary>
    public IEnumerable<int> GetCompartmentLoadCases()
    {
        IEnumerable<int>? loadCases = this.GetLoadCases();

        if (loadCases is null)
            return [];

        var superElements = this.GetModel()?.SuperElements.Values;

        if (superElements is null)
            return [];

        // The filter is lazy, so it runs against the captured superelements each time the result
        // is enumerated.
        return loadCases.Where(lc => lc > 1 && superElements.Any(x => x.HasDummyHydroPressure(lc)));
    }

    /// <summary>
    /// Builds on first access; because BuildModel can leave the model null, every call retries the
    /// build while the model stays null.
    /// </summary>
    public SuperElementModel? GetModel()
    {
        if (this.model == null)
            BuildModel();

        return this.model;
    }

    /// <summary>
    /// Does nothing unless a model is already built, and does not itself trigger a build. Writes
    /// T{n}.FEM to the physical folder, then copies each child archive file there, renamed by its
    /// superelement number.
    /// </summary>
    public void ExportToFEM()
    {
        if (!CanExportToFEM())
            return;

        CreateDirectory();

        lock (fileWriteLock)
        {
            this.filename = string.Concat("T", this.topLevelSuperElementNumber.ToString(), ".FEM");

            using var fileStream = new FileStream(Path.Combine(GetPhysicalPath()!, this.filename), FileMode.Create, FileAccess.Write, FileShare.None);
            this.GetModel()!.Root.SaveHierarchy(fileStream);
        }

        HashSet<string> emFiles = [];

        this.files = [];

        foreach (var mt in this.GetChildren().Cast<ModelTransformation>().ToList())
        {
            foreach (var file in mt.ElementModel.Value!.GetArchiveFiles())
            {
                emFiles.Add(file);
            }
        }

        // For an archive file whose parsed superelement number is 2 and whose extension is .FEM,
        // the copy is named T2.FEM; existing files are overwritten.
        foreach (var path in emFiles)
        {
            FemHelper.SplitFemPath(path, out _, out var name, out var superElementNumber);
            string extension = Path.GetExtension(path);
            string destinationPath = GetPhysicalPath() + "\\" + "T" + superElementNumber + extension;

            File.Copy(path, destinationPath, true);
        }
    }

    /// <summary>
    /// Produces the top-level number and a semicolon, for example "10;", followed by each child's
    /// info string in child order.
    /// </summary>
    public string GetModelInfo()
    {
        string modelInfo = TopLevelSuperElementNumber + ";";

        foreach (var mt in GetChildren().Cast<ModelTransformation>().ToList())
        {
            modelInfo += mt.GetModelInfo();
        }

        return modelInfo;
    }

    /// <summary>
    /// Takes the length and mass units from the first ModelTransformation that has an element
    /// model; validation requires all children to share units, so the first child's units stand for
    /// all of them.
    /// </summary>
    private void SetUnits()
    {
        var modelTransformations = base.Children.OfType<ModelTransformation>();
        if (modelTransformations.Any()
            && modelTransformations.First().ElementModel.HasValue)
        {
            this.massUnit = modelTransformations.First().ElementModel.Value!.GetMassUnit();
            this.lengthUnit = modelTransformations.First().ElementModel.Value!.GetLengthUnit();
        }
    }

    /// <summary>
    /// Draws nothing when no model can be built.
    /// </summary>
    void IRenderable.Render(GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
        var model = GetModel();

        if (model == null)
            return;

        this.RenderModel(model, factory, context, options);
    }

    /// <summary>
    /// Replaces the constructor default of 1 with 10.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();

        TopLevelSuperElementNumber = 10;
    }

    /// <summary>
    /// Checks the cached field rather than calling GetModel, so no build happens here.
    /// </summary>
    protected bool CanExportToFEM()
    {
        return this.model is not null;
    }

    /// <summary>
    /// Reports both each child transformation and the element model it references; Value! assumes
    /// every child has an element model set.
    /// </summary>
    protected override IEnumerable<object> GetDependencies()
    {
        foreach (var mt in this.Children.OfType<ModelTransformation>())
        {
            yield return mt;
            yield return mt.ElementModel.Value!;
        }
    }

    /// <summary>
    /// Rebuilds the combined model after the base update, then requests a redraw.
    /// </summary>
    protected override void Update(CancellationToken cancellationToken)
    {
        base.Update(cancellationToken);

        BuildModel();

        RaiseRenderRequest(false);
    }

    /// <summary>
    /// Visible only while ShowPlatesInSets is true.
    /// </summary>
    [DataMember]
    [VisibleBy(nameof(ShowPlatesInSets))]
    public RelationalList<SetInfo> Sets
    {
        get
        {
            sets = new RelationalList<SetInfo>(this, nameof(Sets), true);
            return sets;
        }
    }

    /// <summary>
    /// Supplies the child models and their transforms in the order they are added to the combined
    /// model.
    /// </summary>
    protected abstract IEnumerable<ModelAndTransformation> GetChildModels();

    /// <summary>
    /// Rejects a non-positive top-level number, no children, or children whose element models use
    /// different length and mass units. Units are keyed as "LengthUnit;MassUnit": if A and B use
    /// metre;kilogram and C uses millimetre;kilogram, the error raised at C names A and C. Children
    /// without an element model are skipped. Neither parameter is used.
    /// </summary>
    protected ValidationResult? ValidateChildCountAndTopLevelSuperElementNumber(string stringDummy, object objectDummy)
    {
        if (TopLevelSuperElementNumber <= 0)
            return CreateLocalizedValidationResult(LocalizationKeys.InvalidTopLevelSuperElementNumber);

        if (ChildCount <= 0)
            return CreateLocalizedValidationResult(LocalizationKeys.NoModelTransformations);

        var units = new Dictionary<string, ModelTransformation>();
        foreach (var mt in GetChildren().Cast<ModelTransformation>().ToList())
        {
            var elModel = mt.ElementModel.Value;

            if (elModel is not null)
            {
                var newKey = elModel.LengthUnit + ";" + elModel.MassUnit;

                if (!units.ContainsKey(newKey) && units.Count > 0)
                {
                    var first = units.Values.First();
                    return CreateLocalizedValidationResult(LocalizationKeys.DifferentUnitsFormatString,
                        first.Name + "(" + first.ElementModel.Value!.Name + ")",
                        mt.Name + "(" + mt.ElementModel.Value!.Name + ")");
                }

                units[newKey] = mt;
            }
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// True for a ModelTransformation that is detached, parented by this concept, or among its
    /// children; false for any other object.
    /// </summary>
    private bool IsRelatedChild(IRelationalObject changedObject)
    {
        if (changedObject is not ModelTransformation modelTransformation)
            return false;

        if (modelTransformation.IsDetached())
            return true;

        if (this == modelTransformation.GetParent())
            return true;

        return GetChildren().Any(c => changedObject == c);
    }

    /// <summary>
    /// Clears output files, then rebuilds the combined model. It returns before resetting model and
    /// bounds when the top-level number is below 1, and it leaves the model null when there are no
    /// child models or any child fails validation.
    /// </summary>
    private void BuildModel()
    {
        DeleteFiles("*.*");

        if (TopLevelSuperElementNumber < 1)
            return;

        this.model = null;
        this.bounds = null;

        var models = GetChildModels().ToList();

        if (models.Count == 0)
            return;

        var hasErrors = false;
        // Validate runs on every child, so each child's error state is refreshed; once an error is
        // found, short-circuiting skips the remaining HasErrors calls.
        foreach (var mt in base.Children.OfType<ModelTransformation>())
        {
            mt.Validate();
            hasErrors = hasErrors || mt.HasErrors();
        }

        if (hasErrors)
            return;

        SetUnits();

        var model = SuperElementModel.Create(topLevelSuperElementNumber);

        foreach (var transformedModel in models)
        {
            model.AddModel(transformedModel.Model, transformedModel.Transformation);
        }

        // Assigned only after all models are added, so GetModel never returns a partly built
        // model.
        this.model = model;

        // Records hashes of all files referenced by the children's element models.
        FemFileHashes = ElementModelHelper.GetFemFileHashes(GetFilesOfAllChildren);
    }

    /// <summary>
    /// Lists the files of every child's element model; every child must be a ModelTransformation
    /// with an element model set.
    /// </summary>
    private List<string> GetFilesOfAllChildren
    {
        get
        {
            var emFiles = new List<string>();

            GetChildren().Select(c => c as ModelTransformation).ToList().ForEach(mt => emFiles.AddRange(mt!.ElementModel.Value!.GetFiles()));

            return emFiles;
        }
    }

    public List<(int fileNameBase, int hash)> FemFileHashes { get; set; }

    private void OnLengthUnitChanged(string oldValue, string value)
    {
        UpdateLengthOutput();
        ScaleModel();
    }

    private void OnMassUnitChanged(string oldValue, string value)
    {
        UpdateMassOutput();
        ScaleModel();
    }

    private void UpdateLengthOutput()
    {

    }

    private void UpdateMassOutput()
    {

    }

    private void ScaleModel()
    {
    }

    private ColorScheme elementColorScheme;
    private LabelOrientation panelLabelOrientation;
    private RelationalList<SetInfo> sets;
    private BeamLabelType beamLabelType;
    private NodeLabelType nodeLabelType;

    /// <summary>
    /// The display settings below affect rendering only; ShrinkPlates and ShrinkSolids are enabled
    /// only while plates or solids are shown.
    /// </summary>
    [DataMember]
    [Scriptable]
    public bool ShowPlates
    {
        get => this.showPlates;
        set => SetValue(ref this.showPlates, value, PropertyChangedFlags.AffectsRender, nameof(ShowPlates));
    }

    [DataMember]
    [Scriptable]
    public bool ShowSolids
    {
        get => this.showSolids;
        set => SetValue(ref this.showSolids, value, PropertyChangedFlags.AffectsRender, nameof(ShowSolids));
    }

    [DataMember]
    [Scriptable]
    public bool ShowBeams
    {
        get => this.showBeams;
        set => SetValue(ref this.showBeams, value, PropertyChangedFlags.AffectsRender, nameof(ShowBeams));
    }

    [DataMember]
    [Scriptable]
    public bool ShowPointMasses
    {
        get => this.showPointMasses;
        set => SetValue(ref this.showPointMasses, value, PropertyChangedFlags.AffectsRender, nameof(ShowPointMasses));
    }

    [DataMember]
    [EnableBy(nameof(ShowPlates))]
    [Scriptable]
    public bool ShrinkPlates
    {
        get => this.shrinkPlates;
        set => SetValue(ref this.shrinkPlates, value, PropertyChangedFlags.AffectsRender, nameof(ShrinkPlates));
    }

    [DataMember]
    [Scriptable]
    public bool ShowPlateEdges
    {
        get => this.showPlateEdges;
        set => SetValue(ref this.showPlateEdges, value, PropertyChangedFlags.AffectsRender, nameof(ShowPlateEdges));
    }

    [DataMember]
    [EnableBy(nameof(ShowSolids))]
    [Scriptable]
    public bool ShrinkSolids
    {
        get => this.shrinkSolids;
        set => SetValue(ref this.shrinkSolids, value, PropertyChangedFlags.AffectsRender, nameof(ShrinkSolids));
    }

    [DataMember]
    [Scriptable]
    public bool ShowSolidEdges
    {
        get => this.showSolidEdges;
        set => SetValue(ref this.showSolidEdges, value, PropertyChangedFlags.AffectsRender, nameof(ShowSolidEdges));
    }

    [DataMember]
    [Scriptable]
    public bool ShowPlatesInSets
    {
        get => this.showPlatesInSets;
        set => SetValue(ref this.showPlatesInSets, value, PropertyChangedFlags.AffectsRender, nameof(ShowPlatesInSets));
    }

    [DataMember]
    [Scriptable]
    public ColorScheme ElementColorScheme
    {
        get => this.elementColorScheme;
        set => SetValue(ref this.elementColorScheme, value, PropertyChangedFlags.AffectsRender, nameof(ElementColorScheme));
    }

    [DataMember]
    [Scriptable]
    public LabelOrientation PanelLabelOrientation
    {
        get => this.panelLabelOrientation;
        set => SetValue(ref this.panelLabelOrientation, value, PropertyChangedFlags.AffectsRender, nameof(PanelLabelOrientation));
    }

    [DataMember]
    [Scriptable]
    public BeamLabelType BeamLabelType
    {
        get => this.beamLabelType;
        set => SetValue(ref this.beamLabelType, value, PropertyChangedFlags.AffectsRender, nameof(BeamLabelType));
    }

    [DataMember]
    [Scriptable]
    public NodeLabelType NodeLabelType
    {
        get => this.nodeLabelType;
        set => SetValue(ref this.nodeLabelType, value, PropertyChangedFlags.AffectsRender, nameof(NodeLabelType));
    }
}
