/*
 * Computes a wind heeling moment and heeling arm for one loading condition, using shape
 * coefficients per element set and bands of height coefficients, and draws the structure, the
 * rotation axis and a wind arrow in the 3D view. UpdateCore checks the loading condition and
 * builds a load case from it. It then finds the still-water balance at RotationAngle and stores
 * that pose in CalculatorCaseTransform, which Render reads. Next it builds a calculation context
 * through CreateContext, runs it and writes the outputs, or clears them and reports the error in
 * CalculatorStatus. The shape-coefficient list is matched to the element model's sets by
 * UpdateShapeCoefficientsList, which runs from Initialize and from the registered
 * UpdateShapeCoefficients action. Height bands come either from the fixed standard table or from a
 * custom list that ValidateItems checks for continuity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using ElementModel = GALDALOR.Sesam.Commons.ElementModel;
using Quantities = GALDALOR.Sesam.Commons.Quantities;
using Set = GALDALOR.Sesam.Commons.ElementModel.Set;
using HydroExecution = GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;

namespace GALDALOR.HydroD.HydroModeling;

/// <summary>
/// Needs a HeelingForceModel parent, and the multiplicity attribute allows at most one such child
/// there. ElementModel and Translation are both read from that parent.
/// </summary>
[RequiredParent(typeof(HeelingForceModel))]
[ConceptMultiplicity(0, 1)]
public class ShapeCoefficientWindHeelingMoments : ResultsCompositeConcept, IWindHeelingMoments, IRenderable, IColorable, IDataSourceProvider, ITabDataSourcesMap
{
    /// <summary>
    /// Enumeration defining the tabs used for presenting data from the ShapeCoefficientWindHeelingMoments concept
    /// </summary>
    public enum Tabs
    {
        /// <summary>
        /// Calculator is the only tab. GetDataSourcesByTab maps it to the Results data source.
        /// </summary>
        Calculator
    }

    /// <summary>
    /// These keys name the exception messages, validation results, status texts and the registered
    /// action used in this class.
    /// </summary>
    public enum LocalizationKeys
    {
        MissingElementModel,
        InvalidLoadingCondition,
        LoadingConditionNotInSameHydroModel,
        MissingPanelModelOrMorisonModel,
        MissingLoadingCondition,
        MissingLocation,
        SuccessfulCalculation,
        FaultedCalculation,
        WindVelocityNotDefined,
        Results,
        DiscontinuousHeightInput,
        DuplicatedHeight,
        InconsistentHeightCoefficientItem,
        InvalidHeightCoefficientItem,
        UpdateShapeCoefficients,
        UnknownShapeCoefficients,
        MissingShapeCoefficients
    }

    /// <summary>
    /// Each member keys one object made through context.Create in Render: the element model, the
    /// wind arrow and the axis pipe.
    /// </summary>
    private enum RenderParts
    {
        StructureModel,
        WindDirection,
        RotationAxis
    }

    private RelationalList<ShapeCoefficientItem> shapeCoefficients;
    private RelationalList<CustomHeightCoefficientItem> customHeightCoefficients;
    /// <summary>
    /// These outputs are filled by a successful UpdateCore and set to null by ResetResults after a
    /// failed one. Their properties carry XmlIgnore, so the values are not written out.
    /// </summary>
    private QuantityTypes.Length? calculatorCenterOfAreaBelowZ;
    private QuantityTypes.Mass? calculatorDisplacement;
    private QuantityTypes.Acceleration? calculatorGravity;
    private string calculatorStatus;
    private QuantityTypes.Length? windHeelingArm;
    private QuantityTypes.Torque? windHeelingMoment;
    /// <summary>
    /// GridResolution enables the Resolution editor. CreateContext turns SurfaceIntegration into
    /// UseSurfaceIntegrationMethod.
    /// </summary>
    private ShapeCoefficientMethod method;
    private int resolution;
    private QuantityTypes.Velocity windVelocity;
    private HeightCoefficientDefinition heightCoefficientDefinition;
    private Reference<LoadingCondition> loadingCondition;
    private QuantityTypes.Angle rotationAngle;
    private QuantityTypes.Angle rotationAxisAzimuthAngle;
    /// <summary>
    /// One colour is used for the element model, the rotation axis and the wind arrow.
    /// </summary>
    private Color color;
    private bool showStructureModel;
    private bool showRotationAxis;
    private bool showWindDirection;
    /// <summary>
    /// These are the default coefficients for beams, plates and solids. CreateContext passes them
    /// next to the per-set values taken from ShapeCoefficients.
    /// </summary>
    private double beamShapeCoefficient;
    private double plateShapeCoefficient;
    private double solidShapeCoefficient;

    /// <summary>
    /// Registers the update action once for the type. The action is offered only while
    /// CanUpdateShapeCoefficients returns true.
    /// </summary>
    static ShapeCoefficientWindHeelingMoments()
    {
        ConceptAction.Register<ShapeCoefficientWindHeelingMoments>(LocalizationKeys.UpdateShapeCoefficients, x => x.UpdateShapeCoefficients(), x => x.CanUpdateShapeCoefficients());
    }

    /// <summary>
    /// Fills only the read-only standard height list. Every other field keeps its type default, so
    /// for example resolution is 0 and the shape coefficients are 0.
    /// </summary>
    public ShapeCoefficientWindHeelingMoments()
    {
        InitializeHeightCoefficients();
    }

    /// <summary>
    /// Defaults for a new concept: the standard height table, 36 m/s wind, zero rotation angle and
    /// azimuth, grid resolution 100, shape coefficients of 1, and the structure model shown. The
    /// axis and the wind arrow stay hidden because their flags default to false.
    /// </summary>
    public ShapeCoefficientWindHeelingMoments(CompositeConcept parent, string name) : base(parent, name)
    {
        heightCoefficientDefinition = HeightCoefficientDefinition.Standard;
        windVelocity = 36 * QuantityTypes.Velocity.MetrePerSecond;
        rotationAxisAzimuthAngle = 0 * QuantityTypes.Angle.Degree;
        rotationAngle = 0 * QuantityTypes.Angle.Degree;
        resolution = 100;
        color = Colors.Honeydew;
        showStructureModel = true;
        beamShapeCoefficient = 1;
        plateShapeCoefficient = 1;
        solidShapeCoefficient = 1;

        InitializeHeightCoefficients();
    }

    /// <summary>
    /// First matches the shape-coefficient list to the element model's sets, adding new items
    /// before their values are written. It then copies the standard height table into the editable
    /// custom list one row per band, so that switching to Custom starts from the standard values.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        UpdateShapeCoefficientsList(true);

        // count follows the index of the row just added, because the loop walks the standard table
        // and not the list.
        int count = 0;
        foreach (HeightCoefficient heightCoefficient in HydroExecution.HeightCoefficients.Standard)
        {
            CustomHeightCoefficients.Add(new CustomHeightCoefficientItem());
            CustomHeightCoefficients[count].Over = heightCoefficient.FromHeight;
            // A standard band with no upper limit (ToHeight is positive infinity) gets a
            // NotExceeding of 1e16 metres in the custom row instead, so the editable value stays a
            // finite number.
            if (heightCoefficient.ToHeight.Value == double.PositiveInfinity)
            {
                CustomHeightCoefficients[count].NotExceeding = 1e16 * QuantityTypes.Length.Metre;
            }
            else
            {
                CustomHeightCoefficients[count].NotExceeding = heightCoefficient.ToHeight;
            }
            CustomHeightCoefficients[count].Value = heightCoefficient.Value;
            count++;
        }
    }

    /// <summary>
    /// True only when the parent HeelingForceModel gives an element model whose GetModel returns a
    /// model.
    /// </summary>
    private bool CanUpdateShapeCoefficients()
    {
        return ElementModel.HasValue && ElementModel.Value.GetModel() != null;
    }

    /// <summary>
    /// Waits for any pending result update before changing the list. The whole sync then runs
    /// inside one undo scope named after this method, and Complete is reached only if the sync
    /// returns without throwing.
    /// </summary>
    public void UpdateShapeCoefficients()
    {
        WaitForResultsToUpdate();
        using (var scope = BeginInvokeMethodUndoScope(null, this, "UpdateShapeCoefficients"))
        {
            UpdateShapeCoefficientsList();
            scope.Complete();
        }
    }

    /// <summary>
    /// The list of height coefficients to be used in the calculations, cannot be edited.
    /// </summary>
    [XmlIgnore]
    [VisibleBy("IsHeightCoefficientsVisible", true)]
    public List<HeightCoefficientItem> HeightCoefficients
    {
        // Assigned only by InitializeHeightCoefficients, which both constructors call, so it
        // mirrors the standard table. XmlIgnore keeps it out of saved data.
        get;
        private set;
    }

    /// <summary>
    /// The list of height coefficients to be used in the calculations, if custom height coefficients have been defined.
    /// </summary>
    [Scriptable(true)]
    [ValidationMethod("ValidateItems")]
    [VisibleBy("IsCustomHeightCoefficientsVisible", true)]
    public RelationalList<CustomHeightCoefficientItem> CustomHeightCoefficients
    {
        // Created lazily on first access, and the change handler is attached at that moment.
        // Because the field is set only once, the handler is subscribed only once.
        get
        {
            if (customHeightCoefficients != null) return customHeightCoefficients;
            customHeightCoefficients = new RelationalList<CustomHeightCoefficientItem>(this, "CustomHeightCoefficients");
            customHeightCoefficients.CollectionChanged += OnCustomHeightCoefficientsCollectionChanged;
            return customHeightCoefficients;
        }
    }

    /// <summary>
    /// Edits to the custom list are ignored while the standard table is selected, because
    /// CreateContext then does not read the custom list. Otherwise they request a recalculation and
    /// a redraw.
    /// </summary>
    private void OnCustomHeightCoefficientsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (!IsCustomHeightCoefficientsVisible) return;
        RequestUpdate();
        RaiseRenderRequest(false);
    }

    /// <returns><code>true</code> if heights coefficients are visible, otherwise false</returns>
    public bool IsHeightCoefficientsVisible => HeightCoefficientDefinition == HeightCoefficientDefinition.Standard;

    /// <summary>
    /// When true, CreateContext takes its height bands from CustomHeightCoefficients instead of the
    /// standard table.
    /// </summary>
    public bool IsCustomHeightCoefficientsVisible => HeightCoefficientDefinition == HeightCoefficientDefinition.Custom;

    /// <summary>
    /// The elements sets for which shape coefficients are defined.
    /// </summary>
    [DataMember]
    [Scriptable(true)]
    [ValidationMethod("ValidateShapeCoefficients")]
    public RelationalList<ShapeCoefficientItem> ShapeCoefficients => shapeCoefficients ??= new RelationalList<ShapeCoefficientItem>(this, "ShapeCoefficients");

    /// <inheritdoc cref="IWindHeelingMoments.ElementModel"/>
    [XmlIgnore]
    [Browsable(false)]
    public Reference<IElementModelConcept> ElementModel => GetHeelingForceModel()?.ElementModel ?? default;

    /// <inheritdoc cref="IWindHeelingMoments.Translation"/>
    [XmlIgnore]
    [Browsable(false)]
    public Quantities.Direction3D? Translation => GetHeelingForceModel()?.Translation;

    /// <inheritdoc cref="IWindHeelingMoments.LoadingConditionList"/>
    [Browsable(false)]
    public IEnumerable<LoadingCondition> LoadingConditionList
    {
        // Lists every LoadingCondition under the enclosing HydroModel and then adds a null entry,
        // so the picker also offers an empty choice. With no HydroModel the list holds only that
        // null.
        get
        {
            var result = new List<LoadingCondition>();

            var hydroModel = GetHydroModel();
            if (hydroModel != null)
            {
                result.AddRange(hydroModel.GetDescendants<LoadingCondition>(false));
            }

            result.Add(null);
            return result;
        }
    } 

    // CREATE CONTEXT
    /// <summary>
    /// Creates a <see cref="WindHeelingMomentsContext"/> from this data concept with the given parameters.
    /// </summary>
    /// <param name="airDensity">The air density.</param>
    /// <param name="throwExceptions">Whether or not to throw an exception if something goes wrong when creating the context.</param>
    /// <returns>A <see cref="WindHeelingMomentsContext"/> on success, null on failure and <c>throwException</c> is false.</returns>
    /// <exception cref="ConceptException">Throws exceptions when input is bad and <c>throwException</c> is true.</exception>
    public WindHeelingMomentsContext CreateContext(QuantityTypes.Density airDensity, bool throwExceptions = true)
    {
        // When throwExceptions is false a missing element model returns null; otherwise it throws.
        // UpdateCore relies on the throwing form so the error reaches its catch block.
        if (!ElementModel.HasValue || ElementModel.Value.GetModel() == null)
        {
            if (throwExceptions) throw new ConceptException(this, LocalizationKeys.MissingElementModel);
            return null;
        }

        var setNames = new List<string>();
        var setShapeCoefficients = new List<double>();

        // Only active items are passed, and for a repeated set name the first active item wins.
        // For example, A active 2.0, A active 3.0 and B inactive give SetNames [A] and
        // coefficients [2.0].
        foreach (var sc in shapeCoefficients)
        {
            if (sc.Active && !setNames.Contains(sc.Set))
            {
                setNames.Add(sc.Set);
                setShapeCoefficients.Add(sc.Value);
            }
        }

        // The standard table is copied into new HeightCoefficient objects, so changes made through
        // the context never reach the shared table. UseSurfaceIntegrationMethod is true only for
        // the SurfaceIntegration method.
        var context = new ShapeCoefficientWindHeelingMomentsContext
        {
            WindVelocity = WindVelocity,
            AirDensity = airDensity,
            DefaultBeamShapeCoefficient = BeamShapeCoefficient,
            DefaultPlateShapeCoefficient = PlateShapeCoefficient,
            DefaultSolidShapeCoefficient = SolidShapeCoefficient,
            SetNames = setNames,
            SetShapeCoefficients = setShapeCoefficients,
            HeightCoefficients = HydroExecution.HeightCoefficients.Standard.Select(hc => new HeightCoefficient() { FromHeight = hc.FromHeight, ToHeight = hc.ToHeight, Value = hc.Value }).ToList(),
            Resolution = Resolution,
            UseSurfaceIntegrationMethod = (Method == ShapeCoefficientMethod.SurfaceIntegration)
        };

        // Custom bands replace the standard copy as they are. This includes the 1e16-metre upper
        // bound that Initialize writes for the open top band.
        if (HeightCoefficientDefinition == HeightCoefficientDefinition.Custom)
        {
            context.HeightCoefficients = CustomHeightCoefficients.Select(hc => new HeightCoefficient() { FromHeight = hc.Over, ToHeight = hc.NotExceeding, Value = hc.Value }).ToList();
        }

        return context;
    }

    /// <inheritdoc cref="IDataSourceProvider.GetDataSources"/>
    public IEnumerable<DataSource> GetDataSources()
    {
        // Yields a single source named Results that wraps this concept in one results item.
        // Because this is an iterator, each enumeration builds a new item.
        yield return new DataSource
        {
            Name = LocalizationKeys.Results.ToString(),
            Title = this.GetLocalizedString(LocalizationKeys.Results),
            Items = new List<ShapeCoefficientWindHeelingMomentsResults>
            {
                new(this)
            }
        };
    }

    /// <summary>
    /// Gets whether the 'Grid Resolution' method is used.
    /// </summary>
    [XmlIgnore]
    public bool IsGridResolutionMethod => Method == ShapeCoefficientMethod.GridResolution;

    // GET DATA SOURCES BY TAB
    /// <inheritdoc cref="ITabDataSourcesMap.GetDataSourcesByTab"/>
    public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
    {
        // The tab id must match a Tabs name exactly, since Enum.TryParse here is case-sensitive.
        // Unknown ids return null, and so does a source that is not found.
        if (!Enum.TryParse(tabId, out Tabs tabEnum)) return null;
        var ds = GetDataSources();
        switch (tabEnum)
        {
            case Tabs.Calculator:
                {
                    return ds.FirstOrDefault(s => s.Name == LocalizationKeys.Results.ToString());
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// Folder children are refused before the base rules are asked.
    /// </summary>
    public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
    {
        return !CompositeConcept.FolderType.IsAssignableFrom(childType) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
    }

    // RENDER
    public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
        // With no loading condition nothing is drawn, because every part is placed with that
        // condition's transform.
        if (LoadingCondition.Value == null) return;

        var loadingConditionTransform = LoadingCondition.Value!.GetGlobalToInputTransform();
        // This is the balance pose from the last UpdateCore. Until one has stored it, the identity
        // matrix is used and the structure is drawn unrotated.
        var calculatedTransform = CalculatorCaseTransform ?? Matrix3D.Identity;

        // These fallback bounds and the metre unit are used only when there is no element model.
        // In either case bounds.SizeZ times the unit sizes the axis and the arrow further down.
        var bounds = new Rect3D(0, -50, 0, 100, 100, 40);
        QuantityTypes.Length unit = QuantityTypes.Length.Metre;
        if (ElementModel.HasValue)
        {
            bounds = ElementModel.Value.Bounds;
            unit = ElementModel.Value.GetLengthUnit();
        }

        // ELEMENT MODEL
        if (ShowStructureModel)
        {
            if (ElementModel.HasValue)
            {
                var esRenderer = context.Create<ElementModelRenderer>(factory, RenderParts.StructureModel);
                esRenderer.ShowBeams = true;
                esRenderer.ShowBeamsAsWireframe = false;
                esRenderer.ShowSolids = true;
                esRenderer.ShowPlates = true;
                esRenderer.ShowPointMasses = false;
                esRenderer.LineThicknessScaling = options.Convert(options.ViewSettings.LineThicknessScale);
                esRenderer.BeamStyle = options.GetHydroViewSetting(v => v.GetBeamStyle(), HydroViewSetting.GetDefaultBeamStyle());
                esRenderer.PlateStyle = options.GetHydroViewSetting(v => v.GetPlateStyle(), HydroViewSetting.GetDefaultPlateStyle(options.ViewSettings));
                esRenderer.SolidStyle = options.GetHydroViewSetting(v => v.GetPlateStyle(), HydroViewSetting.GetDefaultPlateStyle(options.ViewSettings));

                esRenderer.SetLoadCase(0);

                // The structure is drawn with the parent's translation, then the balance pose,
                // then the loading condition's global-to-input transform, in that matrix order.
                var view = Translation.ToTranslationMatrix3D() * calculatedTransform * loadingConditionTransform;
                esRenderer.Transform = view;

                esRenderer.Model = ElementModel.Value.GetModel();
                context.AddModel(esRenderer, Color);
            }
        }

        // Example: with bounds of SizeZ 40 in metres, the axis pipe runs from -20 to +20 along the
        // azimuth with diameter 0.4. The wind arrow has a half-length of 2.
        var modelLength = bounds.SizeZ * unit;

        // ROTATION AXIS
        if (ShowRotationAxis)
        {
            var axisLength = modelLength;
            var axisRadius = modelLength * 0.01;
            var axisLengthMetres = 0.5 * options.Convert(axisLength);
            var axisRadiusMetres = options.Convert(axisRadius);

            // The axis passes through the origin, centred on it and pointing along the azimuth. It
            // gets only the loading condition's transform, not the balance pose, so it stays
            // level.
            var axis = RotationAxisAzimuthAngle.ToAzimuthVector3D();
            var origo = new Point3D(0, 0, 0);
            var pipeStart = origo - axis * axisLengthMetres;
            var pipeEnd = origo + axis * axisLengthMetres;

            var rotationAxisMaterial = new ColorMaterial(factory, Color);
            var rotationAxis = context.Create<PipeModel>(factory, RenderParts.RotationAxis);
            rotationAxis.BeginInit();
            rotationAxis.Material = rotationAxisMaterial;
            rotationAxis.InnerDiameter = 0;
            rotationAxis.OuterDiameter = axisRadiusMetres;
            rotationAxis.Start = pipeStart;
            rotationAxis.End = pipeEnd;
            rotationAxis.Transform = loadingConditionTransform;
            rotationAxis.EndInit();
            context.AddModel(rotationAxis, Color);
        }

        // WIND DIRECTION
        if (ShowWindDirection)
        {
            // The wind azimuth is derived from the rotation-axis azimuth by the sampler's static
            // helper, taking and giving degrees. The arrow is then laid in the horizontal plane.
            var dAzimuthAngle = HeelingForceSampler<GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.ShapeCoefficientWindHeelingMomentResult>.GetWindAzimuthAngle(RotationAxisAzimuthAngle.ConvertTo(QuantityTypes.Angle.Degree)) * QuantityTypes.Angle.Degree;
            var arrowLength = 0.1 * modelLength;
            var arrowRadius = modelLength * 0.01;
            var arrowLengthMetres = 0.5 * options.Convert(arrowLength);
            var arrowRadiusMetres = options.Convert(arrowRadius);
            // The arrow aims at a point 10 m above the origin, converted to scene units.
            var startHeight = options.Convert(10 * QuantityTypes.Length.Metre);

            var arrowVector = new Vector3D(dAzimuthAngle.Cos(), dAzimuthAngle.Sin(), 0);
            var toOrigo = new Point3D(0, 0, startHeight);
            // With half-length h, the arrow starts 3h upwind of that point and ends h upwind, so
            // it has length 2h and stops short of the model. For SizeZ 40 m that is from 6 m to 2
            // m upwind.
            var fromPoint = toOrigo + -arrowVector * arrowLengthMetres * 3;
            var toPoint = toOrigo + -arrowVector * arrowLengthMetres;

            var arrowMaterial = new ColorMaterial(factory, Color);
            var arrow = context.Create<ArrowModel>(factory, RenderParts.WindDirection);
            arrow.BeginInit();
            arrow.Start = fromPoint;
            arrow.End = toPoint;
            arrow.Diameter = arrowRadiusMetres;
            arrow.Material = arrowMaterial;
            arrow.Transform = loadingConditionTransform;
            arrow.EndInit();
            context.AddModel(arrow, Color);
        }
    }

    /// <inheritdoc cref="Relational.OnReferenceStateChanged"/>
    public override void OnReferenceStateChanged(WorkspaceObject source)
    {
        // When the referenced LoadingCondition reports a state change, the reference is rebuilt
        // from the source's Id and assigned through the setter. That setter flags both results and
        // render.
        base.OnReferenceStateChanged(source);

        if (source is LoadingCondition)
        {
            LoadingCondition = Reference<LoadingCondition>.Parse(source.Id);
        }
    }

    /// <summary>
    /// Every failure in the calculation is caught here, including missing input and errors from the
    /// solver. Results are then cleared and the status holds the formatted message. A render
    /// request is raised whether the run succeeds or fails.
    /// </summary>
    protected override void UpdateCore(CancellationToken ct)
    {
        try
        {
            var loadingCondition = GetLoadingCondition();
            if (loadingCondition == null)
            {
                throw new ConceptException(this, LocalizationKeys.MissingLoadingCondition);
            }

            // The condition must belong to the same hydro model as this concept.
            // ValidateLoadingCondition applies the same test when the user edits.
            if (!IWindHeelingMomentsHelper.IsInSameHydroModelOfLoadingCondition(this, loadingCondition))
            {
                throw new ConceptException(this, LocalizationKeys.LoadingConditionNotInSameHydroModel);
            }

            if (!loadingCondition.Location.HasValue)
            {
                throw new ConceptException(this, LocalizationKeys.MissingLocation);
            }

            // A condition that cannot produce a load case is reported as invalid instead of being
            // passed on as null.
            var lCase = loadingCondition.CreateLoadCase();
            if (lCase == null)
            {
                throw new ConceptException(this, LocalizationKeys.InvalidLoadingCondition);
            }

            var axis = RotationAxisAzimuthAngle.ToAzimuthVector3D();

            // Find initial trim, heel and vertical position In still water
            var stillWaterSampler = new GzSampler();
            stillWaterSampler.Parallelize = true;
            stillWaterSampler.RotationAxis = axis;
            stillWaterSampler.FindBalanceAroundPerpendicularAxis = false;
            stillWaterSampler.UseFixedInitialValue = false;
            // The load case is initialised and given the rotation axis before
            // AnalysisLoadCase.Update. The buoyancy check below needs that updated state.
            lCase.Initialize(null);
            lCase.RotationAxis = axis;

            lCase.AnalysisLoadCase.Update();
            if (!lCase.AnalysisLoadCase.HasBuoyancyBody())
            {
                throw new ConceptException(this, LocalizationKeys.MissingPanelModelOrMorisonModel);
            }

            // Only one angle is sampled: RotationAngle in degrees. The balance step for it gives
            // the heel, trim, yaw and waterline that build the pose Render uses.
            var values = new List<double> { RotationAngle.ToDegrees() };
            var balanceResult = stillWaterSampler.Sample(lCase.AnalysisLoadCase, values, false);
            var step = balanceResult.Results.First();
            var calculatedTransform = TransformationHelper.CreateInputToGlobalTransform(step.Heel, step.Trim, step.Yaw, step.Zwl);
            CalculatorCaseTransform = calculatedTransform;

            var lengthUnit = lCase.LengthUnit;
            var torqueUnit = lCase.TorqueUnit;

            // CALCULATE VALUES
            var ctx = (ShapeCoefficientWindHeelingMomentsContext)CreateContext(lCase.AirDensity);

            // One angle goes in, so index 0 of the result array is the only result.
            var rotationAngles = new[] { RotationAngle };
            var heelForce = GetHeelingForceModel();
            if (heelForce == null)
            {
                // Throws the plain InvalidOperationException when no HeelingForceModel parent is
                // found. Like the other errors it is caught and shown in the status.
                throw new InvalidOperationException("Fail to get HeelingForceModel. It should not happen.");
            }
            if (!ElementModel.HasValue || ElementModel.Value.GetModel() == null)
            {
                throw new ConceptException(this, LocalizationKeys.MissingElementModel);
            }

            // Geometry, structure info and translation all come from the parent heeling force
            // model. The calculation also gets the balance result, so it uses the same pose.
            var structureModel = new StructureModel(heelForce.GetModel()) { StructureModelInfo = heelForce.GetStructureModelInfo(), Translation = heelForce.GetTranslation() };
            var result = (HydroExecution.ShapeCoefficientWindHeelingMomentResult)ctx.Calculate(rotationAngles, RotationAxisAzimuthAngle, structureModel, balanceResult, lengthUnit, torqueUnit)[0];

            WindHeelingMoment = result.HeelingMoment;
            WindHeelingArm = result.HeelingArm;

            // Besides the moment and arm, the calculator tab shows the Z of the centre of area
            // below, plus the gravity and displacement of the load case.
            CalculatorCenterOfAreaBelowZ = result.CenterOfAreaBelow.Z;
            CalculatorGravity = lCase.Gravity;
            CalculatorDisplacement = lCase.Displacement;

            CalculatorStatus = this.GetLocalizedString(LocalizationKeys.SuccessfulCalculation);
        }
        catch (Exception ex)
        {
            ResetResults();
            CalculatorStatus = this.FormatLocalizedString(LocalizationKeys.FaultedCalculation, ex.Message);
        }

        RaiseRenderRequest(false);
    }

    /// <summary>
    /// The items of both lists are yielded even when the standard table is selected. The referenced
    /// objects may be null when a parent or reference is missing.
    /// </summary>
    protected override IEnumerable<object> GetDependencies()
    {
        foreach (var shapeCoefficients in ShapeCoefficients)
        {
            yield return shapeCoefficients;
        }

        foreach (var customHeightCoefficients in CustomHeightCoefficients)
        {
            yield return customHeightCoefficients;
        }

        yield return GetLoadingCondition();
        yield return GetHeelingForceModel();
        yield return HydroModel.Value;
        yield return ElementModel.Value;
    }

    /// <summary>
    /// After the concept is attached, the parent HeelingForceModel is validated again, except while
    /// a workspace is being opened.
    /// </summary>
    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();
        if (GetWorkspaceService().IsOpeningWorkspace) return;
        var model = GetHeelingForceModel();
        model?.Validate();
    }

    protected override void OnDetachedOverride(IWorkspaceObject oldParent)
    {
        // The old parent is validated before the base detach logic runs.
        if (oldParent is HeelingForceModel model) model.Validate();
        base.OnDetachedOverride(oldParent);
    }

    /// <summary>
    /// Returns null when the reference is empty, so callers test for null instead of HasValue.
    /// </summary>
    public LoadingCondition GetLoadingCondition()
    {
        if (!LoadingCondition.HasValue) return null;
        return LoadingCondition.Value;
    }

    /// <summary>
    /// Each setter raises PropertyChanged, so bound views clear at once. CalculatorCaseTransform is
    /// not touched here.
    /// </summary>
    private void ResetResults()
    {
        WindHeelingMoment = null;
        WindHeelingArm = null;
        CalculatorCenterOfAreaBelowZ = null;
        CalculatorGravity = null;
        CalculatorDisplacement = null;
    }

    /// <summary>
    /// Copies the standard bands as they are, keeping an infinite ToHeight. Initialize instead
    /// writes 1e16 metres into the custom rows.
    /// </summary>
    private void InitializeHeightCoefficients()
    {
        HeightCoefficients = new List<HeightCoefficientItem>();
        foreach (HeightCoefficient standardHeightCoefficient in HydroExecution.HeightCoefficients.Standard)
        {
            HeightCoefficients.Add(new HeightCoefficientItem
            {
                Over = standardHeightCoefficient.FromHeight,
                NotExceeding = standardHeightCoefficient.ToHeight,
                Value = standardHeightCoefficient.Value
            });
        }
    }

    /// <summary>
    /// Rules for the custom list: an empty list passes, and any row with its own errors fails. Each
    /// row must have Over less than NotExceeding. Each Over must equal the previous NotExceeding
    /// within 1e-6, and no Over or NotExceeding value may repeat. The first broken rule is
    /// returned.
    /// </summary>
    private ValidationResult ValidateItems(string propertyName, object value)
    {
        if (CustomHeightCoefficients.IsNullOrEmpty()) return ValidationResult.Success;
        if (CustomHeightCoefficients.Any(x => x.HasErrors()))
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidHeightCoefficientItem);
        }

        var overValues = new Dictionary<double, object>();
        var uptoValues = new Dictionary<double, object>();
        var currentOver = CustomHeightCoefficients[0].Over.Value;
        var currentUpTo = CustomHeightCoefficients[0].NotExceeding.Value;
        // Example: bands [0,10], [10,20], [20,1e16] pass. [0,10] then [12,20] fails as
        // discontinuous, and [0,10] then [10,10] fails as inconsistent.
        if (currentOver < currentUpTo)
        {
            overValues.Add(currentOver, CustomHeightCoefficients[0]);
            uptoValues.Add(currentUpTo, CustomHeightCoefficients[0]);
        }
        else
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.InconsistentHeightCoefficientItem);
        }

        for (int ii = 1; ii < CustomHeightCoefficients.Count; ii++)
        {
            currentOver = CustomHeightCoefficients[ii].Over.Value;
            // Continuity is tested before duplicates, so a gap is reported even when values also
            // repeat.
            if (Math.Abs(currentOver - currentUpTo) > 1e-6)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.DiscontinuousHeightInput);
            }
            if (!overValues.ContainsKey(currentOver))
            {
                overValues.Add(currentOver, CustomHeightCoefficients[ii]);
            }
            else
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.DuplicatedHeight);
            }

            currentUpTo = CustomHeightCoefficients[ii].NotExceeding.Value;
            if (!uptoValues.ContainsKey(currentUpTo))
            {
                uptoValues.Add(currentUpTo, CustomHeightCoefficients[ii]);
            }
            else
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.DuplicatedHeight);
            }

            if (currentOver >= currentUpTo)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InconsistentHeightCoefficientItem);
            }
        }
        return ValidationResult.Success;
    }

    private ValidationResult ValidateLoadingCondition(string propertyName, object value)
    {
        // An empty reference is valid here. UpdateCore reports a missing loading condition
        // separately when it runs.
        if (!LoadingCondition.HasValue) return ValidationResult.Success;

        var loadingCondition = LoadingCondition.Value;
        if (!IWindHeelingMomentsHelper.IsInSameHydroModelOfLoadingCondition(this, loadingCondition))
        {
            return new ValidationResult(this.GetLocalizedString(LocalizationKeys.LoadingConditionNotInSameHydroModel));
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// Reads ElementModel.Value without checking it, so callers must have checked HasValue first.
    /// Sets are grouped by name and the first set number seen is kept. For example, (1,Deck),
    /// (2,Deck), (3,Hull) gives (1,Deck) and (3,Hull).
    /// </summary>
    private IEnumerable<(int setNumber, string name)> GetAllDistinctSetAndSetNumber()
    {
        var d = new Dictionary<string, int>();
        var model = ElementModel.Value.GetModel();
        if (model == null) yield break;

        foreach (Set set in model.Sets)
        {
            if (!d.ContainsKey(set.Name))
            {
                d.Add(set.Name, set.SetNumber);
            }
        }

        foreach ((int setNumber, string name) in d.Select(kvp => (setNumber: kvp.Value, name: kvp.Key)))
        {
            yield return (setNumber, name);
        }
    }

    /// <summary>
    /// Compares the two lists with IsSameSet in both directions and ignores values. It is true only
    /// when no desired set is missing and no existing item is stale.
    /// </summary>
    private bool AreShapeCoefficientsUpToDate(List<ShapeCoefficientItem> coefficientList)
    {
        var itemsToAdd = ShapeCoefficients.Where(c => coefficientList.All(a => !a.IsSameSet(c))).ToList();
        var itemsToDelete = coefficientList.Where(c => ShapeCoefficients.All(a => !a.IsSameSet(c))).ToList();

        return !itemsToAdd.Any() && !itemsToDelete.Any();
    }

    /// <summary>
    /// Updates <see cref="ShapeCoefficients"/> using <see cref="GetDesiredShapeCoefficients"/>.
    /// Removes any shape coefficients that exist but are no longer defined in <see cref="ElementModel"/>
    /// and resets ShapeCoefficients to 1 for any existing set
    /// </summary>
    /// <param name="scriptValues">Whether or not to assign the values of the added shape coefficients after adding them to the list</param>
    private void UpdateShapeCoefficientsList(bool scriptValues = false)
    {
        // Every change below happens inside one transaction, which completes only at the end.
        using (var transaction = BeginTransaction())
        {
            var coefficientList = GetDesiredShapeCoefficients().ToList();

            // No changes needed, return
            if (AreShapeCoefficientsUpToDate(coefficientList)) return;

            // This copy is the list of items still to add. Desired entries that match an existing
            // item are taken out of it below.
            var existingShapeCoefficients = coefficientList.ToList();

            // Set default coefficient values for known items
            foreach (var sc in ShapeCoefficients)
            {
                // Single expects exactly one desired entry with the same set and number. Example:
                // current [A#1 at 2.5, C#3] and desired [A#1, B#2] gives A reset to 1, C removed
                // and B added with 1.
                if (coefficientList.Any(a => a.IsSameSetAndNumber(sc)))
                {
                    var removed = existingShapeCoefficients.Single(a => a.IsSameSetAndNumber(sc));

                    existingShapeCoefficients.Remove(removed);
                    sc.Value = 1;
                    sc.Description = string.Empty;
                    sc.Active = true;
                }
            }

            // Remove stale items
            var itemsToRemove = ShapeCoefficients.Where(item => coefficientList.All(a => !a.IsSameSetAndNumber(item))).ToArray();
            foreach (var item in itemsToRemove)
            {
                ShapeCoefficients.Remove(item);
            }

            // Add remaining items
            foreach (var shapeCoefficient in existingShapeCoefficients)
            {
                // With scriptValues the new item is added to the list first and its properties are
                // set afterwards. Otherwise the desired item itself is inserted.
                if (scriptValues)
                {
                    var newShapeCoefficient = new ShapeCoefficientItem();
                    ShapeCoefficients.Add(newShapeCoefficient);
                    newShapeCoefficient.Set = shapeCoefficient.Set;
                    newShapeCoefficient.SetNumber = shapeCoefficient.SetNumber;
                    newShapeCoefficient.Value = shapeCoefficient.Value;
                    newShapeCoefficient.Description = shapeCoefficient.Description;
                    newShapeCoefficient.Active = shapeCoefficient.Active;
                }
                else
                {
                    ShapeCoefficients.Add(shapeCoefficient);
                }
            }

            transaction.Complete();
        }
    }

    /// <summary>
    /// Gets the list of desired shape coefficients based on the ElementModel of the WindHeelingMoments object
    /// Will return all distinct combinations of Set and SetNumber in cases of duplicate sets
    /// </summary>
    private IEnumerable<ShapeCoefficientItem> GetDesiredShapeCoefficients()
    {
        // Yields nothing when there is no element model or no loaded model.
        if (!ElementModel.HasValue) yield break;

        var model = ElementModel.Value.GetModel();
        if (model == null) yield break;
        var sectionsInElementModel = model.Sets.ToArray();
        // When every set number is unique, all sets are kept, even ones that share a name. When
        // any number repeats, the list falls back to one entry per name.
        var distinctSetNumberCount = sectionsInElementModel.Select(x => x.SetNumber).Distinct().ToArray().Length;
        var setNumberAndName = sectionsInElementModel.Length == distinctSetNumberCount
            ? sectionsInElementModel.Select(set => (set.SetNumber, set.Name)).ToList()
            : GetAllDistinctSetAndSetNumber().ToList();

        foreach ((int setNumber, string name) in setNumberAndName)
        {
            yield return new ShapeCoefficientItem
            {
                SetNumber = setNumber,
                Set = name,
                Description = string.Empty,
                Value = 1,
                Active = true,
            };
        }
    }

    private ValidationResult ValidateShapeCoefficients(string propertyName, object value)
    {
        // This sequence is lazy, so each Any call below reads the element model's sets again.
        var sectionsInElementModel = GetDesiredShapeCoefficients();
        var sections = ShapeCoefficients.ToArray();

        // Existing items that match no set in the model are reported first, joined into one
        // message. Missing ones are checked only when there are none.
        var superfluousShapeCoefficients = sections.Where(c => !sectionsInElementModel.Any(s => s.IsSameSet(c))).ToArray();
        if (superfluousShapeCoefficients.Any())
        {
            var coefficientsString = string.Join(", ", superfluousShapeCoefficients.Select(c => c.ToString()));
            return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownShapeCoefficients, coefficientsString);
        }

        var missingShapeCoefficients = sectionsInElementModel.Where(section => !sections.Any(a => a.IsSameSet(section))).ToArray();
        if (missingShapeCoefficients.Any())
        {
            var missingString = string.Join(", ", missingShapeCoefficients.Select(a => a.ToString()));
            return this.CreateLocalizedValidationResult(LocalizationKeys.MissingShapeCoefficients, missingString);
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// Both lookups climb the parent chain each time they are called, and return null when no such
    /// parent is found.
    /// </summary>
    private HydroModel GetHydroModel() => FindParent<HydroModel>();

    private HeelingForceModel GetHeelingForceModel() => FindParent<HeelingForceModel>();

    [XmlIgnore]
    public QuantityTypes.Length? CalculatorCenterOfAreaBelowZ
    {
        get => calculatorCenterOfAreaBelowZ;
        protected set
        {
            calculatorCenterOfAreaBelowZ = value;
            RaisePropertyChanged(nameof(CalculatorCenterOfAreaBelowZ));
        }
    }

    [Scriptable(false)]
    public Reference<HydroModel> HydroModel => new Reference<HydroModel>(FindParent<HydroModel>());

    [XmlIgnore]
    public QuantityTypes.Mass? CalculatorDisplacement
    {
        get => calculatorDisplacement;
        protected set
        {
            calculatorDisplacement = value;
            RaisePropertyChanged(nameof(CalculatorDisplacement));
        }
    }

    [XmlIgnore]
    public QuantityTypes.Acceleration? CalculatorGravity
    {
        get => calculatorGravity;
        protected set
        {
            calculatorGravity = value;
            RaisePropertyChanged(nameof(CalculatorGravity));
        }
    }

    [XmlIgnore]
    public string CalculatorStatus
    {
        get => calculatorStatus;
        protected set
        {
            calculatorStatus = value;
            RaisePropertyChanged(nameof(CalculatorStatus));
        }
    }

    [XmlIgnore]
    public QuantityTypes.Length? WindHeelingArm
    {
        get => windHeelingArm;
        protected set
        {
            windHeelingArm = value;
            RaisePropertyChanged(nameof(WindHeelingArm));
        }
    }

    [XmlIgnore]
    public QuantityTypes.Torque? WindHeelingMoment
    {
        get => windHeelingMoment;
        protected set
        {
            windHeelingMoment = value;
            RaisePropertyChanged(nameof(WindHeelingMoment));
        }
    }

    [XmlIgnore]
    [Browsable(false)]
    public Matrix3D? CalculatorCaseTransform
    {
        // Set by UpdateCore once still-water balance has been found. Render treats null as
        // identity.
        get;
        set;
    }

    [DataMember]
    [Scriptable(true)]
    public ShapeCoefficientMethod Method
    {
        get => method;
        set
        {
            // When SetValue returns true, IsGridResolutionMethod is also announced, so the
            // Resolution editor's enabled state follows.
            if (SetValue(ref method, value, PropertyChangedFlags.AffectsResults, nameof(Method)))
            {
                RaisePropertyChanged(nameof(IsGridResolutionMethod));
            }
        }
    }

    [DataMember]
    [EnableBy("IsGridResolutionMethod")]
    [GreaterThanZero]
    [ValidNumber]
    [Scriptable(true)]
    public int Resolution
    {
        get => resolution;
        // Must be greater than zero. A change affects both results and rendering.
        set => SetValue(ref resolution, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsRender, nameof(Resolution));
    }

    [DataMember]
    [Scriptable(true)]
    [ValidNumber]
    public QuantityTypes.Velocity WindVelocity
    {
        get => windVelocity;
        // Passed straight into the calculation context. The default from the named constructor is
        // 36 m/s.
        set => SetValue(ref windVelocity, value, PropertyChangedFlags.AffectsResults, nameof(WindVelocity));
    }

    [DataMember]
    [Scriptable(true)]
    public HeightCoefficientDefinition HeightCoefficientDefinition
    {
        get => heightCoefficientDefinition;
        set
        {
            // When the value changes, both visibility flags and both lists are announced, so the
            // view swaps the read-only standard grid for the custom editor.
            if (SetValue(ref heightCoefficientDefinition, value, PropertyChangedFlags.AffectsResults, nameof(HeightCoefficientDefinition)))
            {
                RaisePropertyChanged(nameof(IsHeightCoefficientsVisible));
                RaisePropertyChanged(nameof(IsCustomHeightCoefficientsVisible));
                RaisePropertyChanged(nameof(HeightCoefficients));
                RaisePropertyChanged(nameof(CustomHeightCoefficients));
            }
        }
    }

    [DataMember]
    [DependsOn("HydroModel")]
    [ItemsSourceProperty("LoadingConditionList")]
    [Scriptable(true)]
    [ValidationMethod("ValidateLoadingCondition")]
    [ValidParent("HydroModel")]
    public Reference<LoadingCondition> LoadingCondition
    {
        get
        {
            // The stored reference is resolved on each read before it is returned.
            ResolveReference(ref loadingCondition);
            return loadingCondition;
        }
        set => SetReference(ref loadingCondition, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsRender, nameof(LoadingCondition));
    }

    [DataMember]
    [Scriptable(true)]
    public QuantityTypes.Angle RotationAngle
    {
        get => rotationAngle;
        // Used as the single sampled angle, in degrees, for still-water balance and for the moment
        // calculation.
        set => SetValue(ref rotationAngle, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsRender, nameof(RotationAngle));
    }

    [DataMember]
    [Scriptable(true)]
    public QuantityTypes.Angle RotationAxisAzimuthAngle
    {
        get => rotationAxisAzimuthAngle;
        // Sets the rotation axis for the sampler and the load case, the direction of the axis
        // pipe, and the wind azimuth used for the arrow.
        set => SetValue(ref rotationAxisAzimuthAngle, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsRender, nameof(RotationAxisAzimuthAngle));
    }

    [DataMember]
    [Scriptable(true)]
    GALDALOR.Commons.Graphics.Color IColorable.Color => Color;

    public Color Color
    {
        get => color;
        set => SetValue(ref color, value, PropertyChangedFlags.AffectsRender, nameof(Color));
    }

    [DataMember]
    [Scriptable(true)]
    public bool ShowStructureModel
    {
        get => showStructureModel;
        // These Show flags only change what Render draws. They are flagged for render alone and
        // never start a recalculation.
        set => SetValue(ref showStructureModel, value, PropertyChangedFlags.AffectsRender, nameof(ShowStructureModel));
    }

    [DataMember]
    [Scriptable(true)]
    public bool ShowRotationAxis
    {
        get => showRotationAxis;
        set => SetValue(ref showRotationAxis, value, PropertyChangedFlags.AffectsRender, nameof(ShowRotationAxis));
    }

    [DataMember]
    [Scriptable(true)]
    public bool ShowWindDirection
    {
        get => showWindDirection;
        set => SetValue(ref showWindDirection, value, PropertyChangedFlags.AffectsRender, nameof(ShowWindDirection));
    }

    [DataMember]
    [GreaterThanOrEqualTo(0d)]
    [Scriptable(true)]
    [ValidNumber]
    public double BeamShapeCoefficient
    {
        get => beamShapeCoefficient;
        // Must be zero or more. The value goes into the context as DefaultBeamShapeCoefficient.
        set => SetValue(ref beamShapeCoefficient, value, PropertyChangedFlags.AffectsResults, nameof(BeamShapeCoefficient));
    }

    [DataMember]
    [GreaterThanOrEqualTo(0d)]
    [Scriptable(true)]
    [ValidNumber]
    public double PlateShapeCoefficient
    {
        get => plateShapeCoefficient;
        // Must be zero or more. The value goes into the context as DefaultPlateShapeCoefficient.
        set => SetValue(ref plateShapeCoefficient, value, PropertyChangedFlags.AffectsResults, nameof(PlateShapeCoefficient));
    }

    [DataMember]
    [GreaterThanOrEqualTo(0d)]
    [Scriptable(true)]
    [ValidNumber]
    public double SolidShapeCoefficient
    {
        get => solidShapeCoefficient;
        // Must be zero or more. The value goes into the context as DefaultSolidShapeCoefficient.
        set => SetValue(ref solidShapeCoefficient, value, PropertyChangedFlags.AffectsResults, nameof(SolidShapeCoefficient));
    }
}
