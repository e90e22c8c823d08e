#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using Colors = GALDALOR.Commons.Graphics.Colors;
using Element = GALDALOR.Sesam.Commons.ElementModel.Element;

namespace GALDALOR.HydroD.HydroModeling;

/// <summary>
/// Represents where in the panel model the panel model label is shown.
/// </summary>
public enum PanelModelLabelType
{
    /// <summary>
    /// The label for the plate is shown in the center of the plate.
    /// </summary>
    InCenterOfPlate,

    /// <summary>
    /// The external element number is shown.
    /// </summary>
    ExternalElementNumber
}

/// <summary>
/// This concept represents a hydro panel model where an element model from GeniE is used that contains plates and
/// solids. <br/>
/// When using generated panels in HydroD's analyses they must not be overlapping but they must "touch" the same geometry elements.
/// </summary>
[ThreeStateVisibility(false)]
[RequiredParent(typeof(HydroModel))]
[ConceptMultiplicity(0, 1)]
[ConceptIndex(1)]
public class PanelModel : CompositeConcept, ICombinableElementModelBasedConcept, IRenderable
{
    #region Private fields
    /// <summary>
    /// 1e-8 is the coordinate band around a symmetry plane that still counts as lying on the plane.
    /// </summary>
    private const double Tolerance = 1e-8;

    /// <summary>Defines the value that indicates if the SolidShrink should be allowed or not.</summary>
    private bool enableShrinkSolids;

    /// <summary>Defines the value that indicates if the PlateShrink should be allowed or not.</summary>
    private bool enableShrinkPlates;

    /// <summary>This reference can point to an element model to use.</summary>
    private Reference<IElementModelConcept> elementModel;

    /// <summary>The list of pressure panels.</summary>
    private RelationalList<PressurePanel>? pressurePanels;

    /// <summary>The list of dipole elements.</summary>
    private RelationalList<DipoleElement>? dipoleElements;

    /// <summary>Value indicating if the model should be reflected in XZ-plane or not.</summary>
    private bool symmetryXZ;

    /// <summary>Value indicating if the model should be reflected in YZ-plane or not.</summary>
    private bool symmetryYZ;

    /// <summary>Value holding the translation that should be applied to the model.</summary>
    private Direction3D? translation;

    /// <summary>Value indicating if the symmetrical parts of the model should be drawn.</summary>
    private bool showSymmetricParts;

    /// <summary>Value indicating if the plates of the panel model should be drawn.</summary>
    private bool showPlates;

    /// <summary>Value indicating if the plates of the panel model should have the plate spins shrunk.</summary>
    private bool shrinkPlates;

    /// <summary>Value indicating if the plates contours should be drawn.</summary>
    private bool showPlateEdges;

    /// <summary>Value indicating if the plate element labels should be drawn.</summary>
    private bool showPlateLabels;

    /// <summary>Value indicating if the solids of the panel model should be drawn.</summary>
    private bool showSolids;

    /// <summary>Value indicating if the solids of the panel model should have the solid spins shrunk.</summary>
    private bool shrinkSolids;

    /// <summary>Value indicating if the solids contours should be drawn.</summary>
    private bool showSolidEdges;

    /// <summary>Value indicating if the solid element labels should be drawn.</summary>
    private bool showSolidLabels;

    /// <summary>Value indicating if the hydrostatic pressure arrows should be drawn.</summary>
    private bool showHydroPressureArrows;

    /// <summary>Value indicating if the pressure panels should be drawn.</summary>
    private bool showPressurePanels;

    /// <summary>Color of the pressure panels.</summary>
    private Color pressurePanelColor;

    /// <summary>Value indicating if the dipole elements should be drawn.</summary>
    private bool showDipoleElements;

    /// <summary>Color of the dipole elements.</summary>
    private Color dipoleElementColor;

    /// <summary>Value indicating if the dipole element contours should be drawn.</summary>
    private bool showDipoleElementEdges;

    /// <summary>Value indicating if the dipole element labels should be drawn.</summary>
    private bool showDipoleElementLabels;

    /// <summary>Value determining where the panel model label is shown in the model.</summary>
    private PanelModelLabelType panelModelLabelType;

    #endregion

    #region Static constructor

    /// <summary>
    /// Registers the context menu action. CanCreate decides whether it is enabled.
    /// </summary>
    static PanelModel()
    {
        // Context menu 'create' commands.
        ConceptAction.Register<PanelModel>(LocalizationKeys.CreatePressurePanelsFromSelection,
            x => x.CreatePressurePanelsFromSelection(),
            x => x.CanCreatePressurePanelsFromSelection(), 
            true);
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor for serialization.
    /// </summary>
    public PanelModel()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PanelModel"/> class.
    /// </summary>
    /// <param name="parent">The composite concept to serve as parent of this instance.</param>
    /// <param name="name">The name of this panel model.</param>
    public PanelModel(CompositeConcept parent, string name) :
        base(parent, name)
    {
        // Plates, solids and symmetry copies are visible by default, and shrink is allowed for
        // both.
        showSymmetricParts = true;
        showPlates = true;
        showSolids = true;

        enableShrinkPlates = true;
        enableShrinkSolids = true;

        pressurePanelColor = (Color)Colors.Blue;
        dipoleElementColor = (Color)Colors.Green;

        panelModelLabelType = PanelModelLabelType.ExternalElementNumber;
    }
    #endregion

    #region Actions

    /// <summary>
    /// Creates a pressure panel for each selected element.
    /// </summary>
    private void CreatePressurePanelsFromSelection()
    {
        // The check is repeated here because the action can run after the selection has changed.
        if (!CanCreatePressurePanelsFromSelection())
            return;

        var selectedParts = this.GetWorkspaceService().GetSelectedParts();
        using (var transaction = BeginTransaction())
        {
            foreach (var (elementNumber, assemblyIndex, _) in selectedParts)
            {
                // The panel is added to the list before its element number is set, so it already
                // has a parent when the number is assigned.
                PressurePanel panel = new PressurePanel { AssemblyIndex = assemblyIndex };
                PressurePanels.Add(panel);
                panel.SetElementNumber(elementNumber);
            }

            // All panels are committed together, and without Complete none of them is kept.
            transaction.Complete();
        }
    }

    /// <summary>
    /// Gets a value indicating whether pressure panels can be created from the current selection.
    /// </summary>
    private bool CanCreatePressurePanelsFromSelection()
    {
        var workspaceService = this.GetWorkspaceService();
        if (workspaceService == null)
            return false;

        // Only a non-empty selection enables the action.
        return workspaceService.GetSelectedParts().Count != 0;
    }
    #endregion

    #region Public Properties

    /// <summary>Gets or sets the element model to use for this panel model.</summary>
    [DataMember]
    [ItemsSourceProperty("ElementModelList")]
    [RequiredReference]
    [Scriptable(true)]
    [ValidElementModel(RequireLoadCase1 = true)]
    public Reference<IElementModelConcept> ElementModel
    {
        get
        {
            ResolveReference(ref elementModel);
            return elementModel;
        }

        set
        {
            // The dependent properties are refreshed only when the reference actually changed.
            if (SetReference(ref elementModel, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(ElementModel)))
            {
                RaisePropertyChanged(nameof(DipoleElements));
                RaisePropertyChanged(nameof(ReferencedSectionModel));
                RaisePropertyChanged(nameof(IsSectionModelVisible));
            }
        }
    }

    /// <summary>
    /// Gets reference to section model if one is selected and the element model is a superelement.
    /// </summary>
    [XmlIgnore]
    [Scriptable(false)]
    [VisibleBy(nameof(IsSectionModelVisible))]
    public string ReferencedSectionModel
    {
        get
        {
            if (GetElementModel() is ElementModel elementModel &&
                elementModel.IsSectionModelSourceSelected &&
                elementModel.SectionModel.HasValue)
            {
                return elementModel.SectionModel.Value.Name;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// If the element model is a section model and the reference is not empty then return true
    /// </summary>
    public bool IsSectionModelVisible
    {
        get
        {
            return GetElementModel() is ElementModel elementModel &&
                   elementModel.IsSectionModelSourceSelected &&
                   elementModel.SectionModel.HasValue;
        }
    }
    /// <summary>
    /// Gets the list of element models to select from.
    /// </summary>
    [Browsable(false)]
    public IEnumerable<IElementModelConcept> ElementModelList
    {
        get
        {
            return ElementModelHelper.GetCandidateComposableElementModels(this, _ => false);
        }
    }

    /// <summary>
    /// Gets the element model.
    /// </summary>
    /// <returns>An <see cref="IElementModelConcept"/>.</returns>
    public IElementModelConcept? GetElementModel()
    {
        return ElementModel.Value;
    }

    /// <summary>
    /// Gets the hydro model for this panel model.
    /// </summary>
    /// <returns>A <see cref="HydroModel"/> instance or <c>null</c>.</returns>
    public HydroModel? GetHydroModel()
    {
        return FindParent<HydroModel>();
    }

    /// <inheritdoc />
    public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
    {
        // This concept cannot have children of type folder.
        return !(FolderType.IsAssignableFrom(childType)) && base.CanAdd(childType, throwException, includeMultiplicityCheck);
    }

    /// <inheritdoc />
    public override void OnReferenceStateChanged(WorkspaceObject source)
    {
        base.OnReferenceStateChanged(source);

        if (source is IElementModelConcept)
        {
            // A state change of any element model concept makes this panel model point to that
            // source.
            ElementModel = Reference<IElementModelConcept>.Parse(source.Id);
        }
    }

    /// <summary>Render the HydroModel using the GraphicsFactory given.</summary>
    /// <param name="factory">GraphicsFactory to use when building the model graphics.</param>
    /// <param name="context">RenderContext that correspond to the whole scene this HydroModel is part of.</param>
    /// <param name="options">RenderOptions to apply.</param>
    /// <param name="inputToGlobal">The transform from input box coordinate system to global coordinate system, if involved in a multibody.</param>
    /// <param name="key">The key used for identification purposes of rendered data.</param>
    /// <param name="showSymmetricPartsMultiBody">Value indicating if the symmetric parts of the shape should be shown when render in a multibody.</param>
    /// <param name="renderAsPartOfMultiBody">Value indicating if the model should be rendered as part of a multibody.</param>
    public void RenderModel(IGraphicsFactory factory, RenderContext context, RenderOptions options, Matrix3D? inputToGlobal = null, int key = 1,
        bool showSymmetricPartsMultiBody = false, bool renderAsPartOfMultiBody = false)
    {
        if (!ElementModel.HasValue)
            return;

        SuperElementModel? model = ElementModel.Value.GetModel();
        if (model == null)
            return;

        // With neither pressure panels nor dipoles shown, one renderer with no element filter is
        // enough. Otherwise the model is split into separately colored passes.
        if (!ShowPressurePanels && !ShowDipoleElements)
        {
            // Use combined rendering if there are no pressure panels
            ElementModelRenderer em = CreateBaseElementModel(factory, context, options, inputToGlobal, key + "_normal",
                ShowPlates || ShowPlateEdges, ShowSolids || ShowSolidEdges, showSymmetricPartsMultiBody, renderAsPartOfMultiBody);
            SetupStyles(em, options, ShowPlates, ShowSolids, ShowPlateEdges, ShowSolidEdges);
            SetupLabels(em, options, ShowPlateLabels, ShowSolidLabels);
            em.Model = model;

            // The face colors passed here are the ones the context registers for this renderer, so
            // each pass lists the color it paints with.
            context.AddModel(em, [em.PlateStyle.FaceColor]);
            return;
        }

        RenderModelWithPressurePanelsOrDipoles(factory, context, options, inputToGlobal, key, showSymmetricPartsMultiBody, renderAsPartOfMultiBody, model);
    }

    #endregion

    #region Rendering methods

    /// <summary>Render the model using a pressure panel specific rendering.</summary>
    /// <param name="factory">GraphicsFactory to use when building the model graphics.</param>
    /// <param name="context">RenderContext that correspond to the whole scene this HydroModel is part of.</param>
    /// <param name="options">RenderOptions to apply.</param>
    /// <param name="inputToGlobal">The transform from input box coordinate system to global coordinate system, if involved in a multibody.</param>
    /// <param name="key">The key used for identification purposes of rendered data.</param>
    /// <param name="showSymmetricPartsMultiBody">Value indicating if the symmetric parts of the shape should be shown when render in a multibody.</param>
    /// <param name="renderAsPartOfMultiBody">Value indicating if the model should be rendered as part of a multibody.</param>
    /// <param name="model">The super element model to render.</param>
    private void RenderModelWithPressurePanelsOrDipoles(IGraphicsFactory factory, RenderContext context, RenderOptions options,
        Matrix3D? inputToGlobal, int key, bool showSymmetricPartsMultiBody, bool renderAsPartOfMultiBody, SuperElementModel model)
    {
        var highlightedObjects = options.State?.HighlightedWorkspaceObjects != null ? new HashSet<object>(options.State.HighlightedWorkspaceObjects) : null;

        List<ElementIdentifier> allPressurePanelIds = ShowPressurePanels ? GetPressurePanelElements(model) : [];
        List<ElementIdentifier> dipoleIds = ShowDipoleElements ? GetDipoleElements(model) : [];

        HashSet<ElementIdentifier> pressurePanelSet = new HashSet<ElementIdentifier>(allPressurePanelIds);
        HashSet<ElementIdentifier> dipoleElementSet = new HashSet<ElementIdentifier>(dipoleIds);

        // Highlighted pressure panels are left out of the second pass so they are drawn only once,
        // by the yellow highlight pass in RenderHighlightedPressurePanels. If nothing is
        // highlighted, the full pressure panel set is reused as is.
        var highlightedPressurePanelSet = highlightedObjects is { Count: > 0 } && ShowPressurePanels
            ? new HashSet<ElementIdentifier>(GetPressurePanelElements(PressurePanels.Where(p => highlightedObjects.Contains(p)).ToList(), model))
            : [];
        var normalPressurePanelSet = highlightedPressurePanelSet.Count > 0
            ? pressurePanelSet.Where(id => !highlightedPressurePanelSet.Contains(id)).ToHashSet()
            : pressurePanelSet;

        ElementModelRenderer em = CreateBaseElementModel(factory, context, options, inputToGlobal, key + "_normal",
            ShowPlates || ShowPlateEdges, ShowSolids || ShowSolidEdges, showSymmetricPartsMultiBody, renderAsPartOfMultiBody);
        // The base pass hides every pressure panel and dipole element, including the highlighted
        // ones, so no element is drawn twice with different colors.
        SetupNormalElementFilter(em, pressurePanelSet, dipoleElementSet);
        SetupStyles(em, options, ShowPlates, ShowSolids, ShowPlateEdges, ShowSolidEdges);
        SetupLabels(em, options, ShowPlateLabels, ShowSolidLabels);
        em.Model = model;
        context.AddModel(em, [em.PlateStyle.FaceColor]);

        // Second pass for pressure panels only
        if (ShowPressurePanels && normalPressurePanelSet.Count > 0)
        {
            ElementModelRenderer pressurePanelEm = CreateBaseElementModel(factory, context, options, inputToGlobal, key + "_pressure",
                true, true, showSymmetricPartsMultiBody, renderAsPartOfMultiBody);
            SetupPressurePanelFilter(pressurePanelEm, normalPressurePanelSet);
            SetupStyles(pressurePanelEm, options, ShowPressurePanels, ShowPressurePanels, ShowPlateEdges, ShowSolidEdges);
            SetupLabels(pressurePanelEm, options, ShowPlateLabels, ShowSolidLabels);
            pressurePanelEm.PlateStyle.FaceColor = PressurePanelColor;
            pressurePanelEm.PlateStyle.FaceBackColor = PressurePanelColor;
            pressurePanelEm.Model = model;
            context.AddModel(pressurePanelEm, [PressurePanelColor]);
        }

        // Third pass for dipoles only
        if (ShowDipoleElements && dipoleElementSet.Count != 0)
        {
            ElementModelRenderer dipoleEm = CreateBaseElementModel(factory, context, options, inputToGlobal, key + "_dipoles",
                true, true, showSymmetricPartsMultiBody, renderAsPartOfMultiBody);
            // An element that is both a pressure panel and a dipole member is drawn only as a
            // pressure panel, because the pressure panels are removed from the dipole pass.
            SetupDipoleElementFilter(dipoleEm, dipoleElementSet, pressurePanelSet);
            SetupStyles(dipoleEm, options, ShowDipoleElements, ShowDipoleElements, ShowDipoleElementEdges, ShowDipoleElementEdges);
            SetupLabels(dipoleEm, options, ShowDipoleElementLabels, ShowDipoleElementLabels);
            dipoleEm.PlateStyle.FaceColor = DipoleElementColor;
            dipoleEm.PlateStyle.FaceBackColor = DipoleElementColor;
            dipoleEm.Model = model;
            context.AddModel(dipoleEm, [DipoleElementColor]);
        }
    }

    private ElementModelRenderer CreateBaseElementModel(IGraphicsFactory factory, RenderContext context, RenderOptions options,
        Matrix3D? inputToGlobal, string key, bool visiblePanels, bool visibleSolids,
        bool showSymmetricPartsMultiBody, bool renderAsPartOfMultiBody)
    {
        ElementModelRenderer em = context.Create<ElementModelRenderer>(factory, key);

        em.ShowBeams = false;
        em.ShowPointMasses = false;
        em.ShowPlates = visiblePanels;
        em.ShowSolids = visibleSolids;
        em.ShowHydroPressureArrows = ShowHydroPressureArrows;
        em.HydroPressureArrowStyle = options.GetHydroViewSetting(x => x.GetHydroPressureArrowStyle(), HydroViewSetting.GetDefaultHydroPressureArrowStyle(options.ViewSettings));
        // Load case 1 is the reference case throughout this class. The element filters, the
        // validation and the set lookup only consider elements contained in load case 1, which
        // matches RequireLoadCase1 on ElementModel.
        em.SetLoadCase(1);

        // The translation is applied before the input-to-global transform, standalone or in a
        // multibody, so it acts in the input box frame before the body placement. Swapping the
        // two changes where the model lands whenever both are non-identity.
        em.Transform = Direction3DExtensions.ToTranslationMatrix3D(Translation, Length.Metre) * (inputToGlobal ?? Matrix3D.Identity);

        // In a multibody, symmetry copies follow the multibody flag, not this model's
        // ShowSymmetricParts.
        if (!renderAsPartOfMultiBody)
        {
            if (ShowSymmetricParts == true)
                em.AddSymmetryTransforms(SymmetryYZ, SymmetryXZ);
        }
        else
        {
            if (showSymmetricPartsMultiBody)
                em.AddSymmetryTransforms(SymmetryYZ, SymmetryXZ);
        }

        return em;
    }

    private static void SetupNormalElementFilter(ElementModelRenderer em, HashSet<ElementIdentifier> pressurePanelSet, HashSet<ElementIdentifier> dipoleElementSet)
    {
        em.ElementFilter = (hn, se, element) =>
        {
            if (!element.IsContainedInLoadCase(1))
                return false;
            ElementIdentifier elementId = new ElementIdentifier(element.ElementNumber, se.SuperElementTypeNumber, hn.HierarchyReferenceNumber);
            return !pressurePanelSet.Contains(elementId) && !dipoleElementSet.Contains(elementId);
        };
    }

    private static void SetupPressurePanelFilter(ElementModelRenderer em, HashSet<ElementIdentifier> pressurePanelSet)
    {
        em.ElementFilter = (hn, se, element) =>
        {
            if (!element.IsContainedInLoadCase(1))
                return false;
            ElementIdentifier elementId = new ElementIdentifier(element.ElementNumber, se.SuperElementTypeNumber, hn.HierarchyReferenceNumber);
            return pressurePanelSet.Contains(elementId);
        };
    }

    private static void SetupDipoleElementFilter(ElementModelRenderer em, HashSet<ElementIdentifier> dipoleElementSet, HashSet<ElementIdentifier> pressurePanelSet)
    {
        em.ElementFilter = (hn, se, element) =>
        {
            if (!element.IsContainedInLoadCase(1))
                return false;
            ElementIdentifier elementId = new ElementIdentifier(element.ElementNumber, se.SuperElementTypeNumber, hn.HierarchyReferenceNumber);
            return dipoleElementSet.Contains(elementId) && !pressurePanelSet.Contains(elementId);
        };
    }

    private void SetupLabels(ElementModelRenderer em, RenderOptions options, bool plateLabelsOn, bool solidLabelsOn)
    {
        var elementLabelFunc = GetLabelFunction();

        if (plateLabelsOn)
        {
            em.PlateStyle.LabelStyle = options.ViewSettings.GetLabelStyle(false);
            em.PlateStyle.LabelFunction = elementLabelFunc;
        }

        if (solidLabelsOn)
        {
            em.SolidStyle.LabelStyle = options.ViewSettings.GetLabelStyle(false);
            em.SolidStyle.LabelFunction = elementLabelFunc;
        }
    }

    private void SetupStyles(ElementModelRenderer em, RenderOptions options,
        bool showPlatesOn, bool showSolidsOn, bool plateEdgesOn, bool solidEdgesOn)
    {
        em.PlateStyle = options.GetHydroViewSetting(x => x.GetPlateStyle(showPlatesOn, plateEdgesOn, ShrinkPlates),
            HydroViewSetting.GetDefaultPlateStyle(options.ViewSettings, showPlatesOn, plateEdgesOn, ShrinkPlates));
        em.SolidStyle = options.GetHydroViewSetting(x => x.GetSolidStyle(showSolidsOn, solidEdgesOn, ShrinkSolids),
            HydroViewSetting.GetDefaultSolidStyle(options.ViewSettings, showSolidsOn, solidEdgesOn, ShrinkSolids));
    }

    /// <summary>Gets the function returning the label to write for each element.</summary>
    /// <returns>An ElementLabelFunc or null.</returns>
    private ElementStyle.ElementLabelFunc? GetLabelFunction()
    {
        // Any other enum value returns null, which leaves labels without a function.
        return PanelModelLabelType switch
        {
            PanelModelLabelType.InCenterOfPlate =>
                (_, _, e, _) => e.ElementNumber.ToString(CultureInfo.InvariantCulture),
            PanelModelLabelType.ExternalElementNumber =>
                (_, _, e, _) => e.ExternalElementNumber.ToString(CultureInfo.InvariantCulture),
            _ => null
        };
    }
    #endregion

    #region Overridden methods
    /// <inheritdoc />
    protected override IEnumerable<object> GetDependencies()
    {
        // Add dependencies here to make the model be updated properly.
        yield return ElementModel.Value;

        // Dipole elements are listed as dependencies so that changes to them cause this model to
        // update.
        foreach (var dipoleElement in DipoleElements)
            yield return dipoleElement;
    }

    /// <inheritdoc />
    void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
        RenderModel(factory, context, options);
        RenderHighlightedPressurePanels(factory, context, options);
    }

    private void RenderHighlightedPressurePanels(IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
        var highlightedObjects = options.State?.HighlightedWorkspaceObjects != null ? new HashSet<object>(options.State.HighlightedWorkspaceObjects) : null;

        if (highlightedObjects is not { Count: > 0 } || !ShowPressurePanels || !ElementModel.HasValue)
            return;

        SuperElementModel? model = ElementModel.Value.GetModel();
        if (model == null)
            return;

        // ToList takes a snapshot of the panel list before filtering.
        var highlightedPanels = PressurePanels.ToList().Where(p => highlightedObjects.Contains(p)).ToList();
        if (highlightedPanels.Count == 0)
            return;

        HashSet<ElementIdentifier> highlightedElementIds = new(GetPressurePanelElements(highlightedPanels, model));
        if (highlightedElementIds.Count == 0)
            return;

        // The fixed key and null transform mean this highlight pass ignores inputToGlobal and
        // symmetry copies, even when the model is also rendered in a multibody. The translation is
        // still applied.
        ElementModelRenderer em = CreateBaseElementModel(factory, context, options, null, "1_highlight", true, false, false, false);
        em.ElementFilter = (hn, se, element) =>
        {
            if (!element.IsContainedInLoadCase(1))
                return false;
            ElementIdentifier elementId = new(element.ElementNumber, se.SuperElementTypeNumber, hn.HierarchyReferenceNumber);
            return highlightedElementIds.Contains(elementId);
        };

        SetupStyles(em, options, showPlatesOn: true, showSolidsOn: false, ShowPlateEdges, solidEdgesOn: false);
        em.PlateStyle.FaceColor = Colors.Yellow;
        em.PlateStyle.FaceBackColor = Colors.Yellow;
        em.Model = model;
        context.AddModel(em, [Colors.Yellow]);
    }

    /// <summary>
    /// Called when the ShowSolids property is set.
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    private void OnShowSolidsChanged(bool oldValue, bool newValue)
    {
        // Since newValue already equals ShowSolids after SetValue, shrink is enabled exactly when
        // solids are shown.
        EnableShrinkSolids = newValue || ShowSolids;
    }

    /// <summary>
    /// Called when the ShowPlates property is set.
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    private void OnShowPlatesChanged(bool oldValue, bool newValue)
    {
        EnableShrinkPlates = newValue || ShowPlates;

        // Hiding plates also clears ShrinkPlates. Hiding solids leaves ShrinkSolids unchanged.
        if (!newValue)
            ShrinkPlates = false;
    }

    /// <summary>
    /// Updates element numbers on pressure panels using inverse transformation.
    /// </summary>
    private void UpdateElementNumbersOnPressurePanels()
    {
        // Recalculate element numbers only if there are pressure panels
        if (PressurePanels.Count != 0)
        {
            foreach (var panel in PressurePanels)
            {
                // Panels already in the middle of a calculation are skipped, which avoids starting
                // the same recalculation again from inside it.
                if (panel.IsInProcessOfCalculatingCoordinatesOrElementNumbers)
                    continue;
                panel.CalculateElementNumberAndAssemblyIndex();
            }
        }
    }

    /// <summary>
    /// Updates this concept and the element numbers of its pressure panels.
    /// </summary>
    protected override void Update(CancellationToken cancellationToken)
    {
        base.Update(cancellationToken);
        // The base update runs first so element numbers are recalculated against the refreshed
        // model.
        UpdateElementNumbersOnPressurePanels();
    }

    #endregion

    #region UI properties

    /// <summary>Gets or sets the value defining if the solids should be allowed to be drawn with the shrink property or not.</summary>
    [DataMember]
    [Scriptable(false)]
    public bool EnableShrinkSolids
    {
        get
        {
            return enableShrinkSolids;
        }

        set
        {
            SetValue(ref enableShrinkSolids, value, PropertyChangedFlags.AffectsRender, nameof(EnableShrinkSolids));
        }
    }

    /// <summary>Gets or sets the value defining if the plates should be allowed to be drawn with the shrink property or not.</summary>
    [DataMember]
    [Scriptable(false)]
    public bool EnableShrinkPlates
    {
        get
        {
            return enableShrinkPlates;
        }

        set
        {
            SetValue(ref enableShrinkPlates, value, PropertyChangedFlags.AffectsRender, nameof(EnableShrinkPlates));
        }
    }

    /// <summary>
    /// Gets id of all sets in plate model
    /// </summary>
    /// <returns>A list of sets.</returns>
    public IEnumerable<Set> GetAvailableSetsInElementModel()
    {
        // Dipole sets must be used within one super element
        List<Set> setNumbers = new List<Set>();
        SuperElementModel? em = GetElementModel()?.GetModel();

        // Dipole sets must lie within one super element, so a model with several super elements
        // offers no sets. A set qualifies if at least one member is a plate in load case 1.
        if (em is { SuperElements.Count: 1 })
        {
            var dipoleSets = em.Sets
                .Where(s => s.ElementSetGroups.SelectMany(esg => esg.Members).Any(m => em.TopLevelSuperElement.GetElement<Plate>(m) is { } e && e.IsContainedInLoadCase(1)));
            setNumbers.AddRange(dipoleSets);
        }

        return setNumbers;
    }

    /// <summary>
    /// Gets the pressure panel.
    /// </summary>
    [DataMember]
    [Scriptable(true)]
    [CoordinateSelection]
    [ValidationMethod(nameof(ValidatePressurePanels))]
    public RelationalList<PressurePanel> PressurePanels
    {
        get
        {
            if (pressurePanels == null)
            {
                // The list is created lazily, and the change handler is attached only once,
                // together with it.
                pressurePanels = new RelationalList<PressurePanel>(this, nameof(PressurePanels), true);
                pressurePanels.CollectionChanged += OnPressurePanelsCollectionChanged;
            }

            return pressurePanels;
        }
    }

    /// <summary>
    /// Gets the dipole elements.
    /// </summary>
    [DataMember]
    [Scriptable(true)]
    [ValidationMethod(nameof(ValidateDipoleElements))]
    public RelationalList<DipoleElement> DipoleElements
    {
        get => dipoleElements ??= new RelationalList<DipoleElement>(this, nameof(DipoleElements), true);
    }

    internal IEnumerable<SetInfo> GetSetInfoList()
    {
        return GetAvailableSetsInElementModel().ToList().Select(s => new SetInfo(s.Name, s.SetNumber)).ToList();
    }

    /// <summary>
    /// Handles collection changed events for pressure panels collection.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Collection changed event arguments.</param>
    private void OnPressurePanelsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Adding or removing panels only triggers a redraw. The panels' own property changes are
        // not observed here.
        RaiseRenderRequest(false);
    }

    /// <summary>
    /// Gets a value indicating whether this panel model has a section model.
    /// </summary>
    public bool HasSectionModel()
    {
        return GetElementModel() is ElementModel elementModel &&
               elementModel.IsSectionModelSourceSelected &&
               elementModel.SectionModel.HasValue;
    }

    /// <summary>
    /// Gets a value indicating whether this panel model has a translation.
    /// </summary>
    public bool HasTranslation()
    {
        if (Translation == null)
            return false;

        // Components are compared exactly with zero, without using Tolerance.
        return Translation.Value.X.Value != 0 || 
               Translation.Value.Y.Value != 0 ||
               Translation.Value.Z.Value != 0;
    }
    #endregion
    #region Localization Keys
    private enum LocalizationKeys
    {
        InvalidElementNumber,
        AllSetsMustBeUnique,
        XzAppliedWithPositiveNegativeY,
        YzAppliedWithPositiveNegativeX,
        UnknownSetsSelected,
        DuplicateElementNumber,
        DipoleSetIsEmpty,
        InvalidAssemblyIndices,
        InvalidCoordinates,
        CreatePressurePanelsFromSelection,
    }
    #endregion

    #region validation
    /// <summary>
    /// Validates pressure panels.
    /// </summary>
    /// <param name="propertyName">Name of validated property.</param>
    /// <param name="value">Property value being validated.</param>
    private ValidationResult? ValidatePressurePanels(string propertyName, object? value)
    {
        if (!PressurePanels.Any())
            return ValidationResult.Success;

        ValidationResult? res = null;
        var basePanelModel = this.GetModel();
        var currentModel = ElementModel.Value?.GetModel();
        var invalidElementNumbers = new List<int>();
        var incorrectAssemblyIndex = new List<int>();

        if (currentModel == null)
            return ValidationResult.Success;

        // In a multi-level hierarchy each panel is checked against the plates of the super element
        // whose hierarchy reference number equals its assembly index. Assembly indices that are 0
        // or larger than the number of traversed super elements are reported separately. For
        // example, with 3 super elements, an index of 4 is reported.
        if (IsElementModelSuperElementHierarchy)
        {
            // Invalid Assembly Index
            var largestAssemblyIndex = 0;
            currentModel.TraverseSuperElements((shn, se, _) =>
            {
                // This counts traversed super elements, which assumes hierarchy reference numbers
                // run from 1 to the count without gaps.
                largestAssemblyIndex++;
                PressurePanels.Where(p => p.AssemblyIndex == shn.HierarchyReferenceNumber).
                    ForEach(pp =>
                    {
                        if (pp.ElementNumber == null)
                            return;
                        if (se.Plates.ToList().Where(p => p.IsContainedInLoadCase(1)).Any(e => e.ExternalElementNumber == pp.GetElementNumber()))
                            return;
                        invalidElementNumbers.Add(pp.GetElementNumber());
                    });
            });
            incorrectAssemblyIndex.AddRange(PressurePanels.Where(pp => pp.AssemblyIndex > largestAssemblyIndex || pp.AssemblyIndex == 0).Select(pp => pp.AssemblyIndex));
        }
        else
        {
            var superElement = basePanelModel?.TopLevelSuperElement;
            if (superElement == null)
                return ValidationResult.Success;

            // Invalid element number (single)
            var ppIds = PressurePanels.Where(pp => pp.ElementNumber != null).Select(p => p.GetElementNumber()).ToList();
            var panelModelPlates = superElement.Plates.Where(p => p.IsContainedInLoadCase(1)).Select(pp => pp.ExternalElementNumber).ToList();
            invalidElementNumbers = ppIds.Where(pp => !panelModelPlates.Contains(pp)).ToList();
        }

        // Report errors
        if (invalidElementNumbers.Any())
        {
            var invalidElementNumbersString = string.Join(", ", invalidElementNumbers.Distinct());
            res = this.AppendLocalizedValidationResult(LocalizationKeys.InvalidElementNumber, null, Severity.Error, invalidElementNumbersString);
        }

        else if (PressurePanels.Any(p => QuantityTypes.Length.IsNaN(p.X) || QuantityTypes.Length.IsNaN(p.Y) || QuantityTypes.Length.IsNaN(p.Z)))
            res = this.AppendLocalizedValidationResult(LocalizationKeys.InvalidCoordinates, null, Severity.Error);

        if (incorrectAssemblyIndex.Any())
        {
            var incorrectAssemblyIndexInString = string.Join(", ", incorrectAssemblyIndex.Distinct());
            res = this.AppendLocalizedValidationResult(LocalizationKeys.InvalidAssemblyIndices, res, Severity.Error, incorrectAssemblyIndexInString);
        }

        return res ?? ValidationResult.Success;
    }

    /// <summary>
    /// Validates dipole elements.
    /// </summary>
    /// <param name="propertyName">Name of validated property.</param>
    /// <param name="value">Property value being validated.</param>
    private ValidationResult? ValidateDipoleElements(string propertyName, object? value)
    {
        if (DipoleElements.Count == 0)
            return ValidationResult.Success;

        // The dipole's own "SetIsInvalid" error code on Set is translated into the empty-set
        // message and stops all further checks.
        if (DipoleElements.Any(de => de.HasAnyErrors && de.GetFirstErrorMessage(nameof(DipoleElement.Set)) == "SetIsInvalid"))
            return this.CreateLocalizedValidationResult(LocalizationKeys.DipoleSetIsEmpty);

        var setNames = DipoleElements.Where(de => de.Set?.Name != null).Select(de => de.Set.Name).ToList();
        // Only the first duplicated set name is reported. For example, the names A, B, A, B report
        // A.
        if (setNames.Count != setNames.Distinct().Count())
        {
            var duplicates = setNames.GroupBy(s => s).Where(g => g.Count() > 1).Select(gg => gg.Key).ToList();
            return this.CreateLocalizedValidationResult(LocalizationKeys.AllSetsMustBeUnique, duplicates.First());
        }

        var setsInElementModelFile = GetAvailableSetsInElementModel().ToList();
        var setInfoList = DipoleElements.Where(de => de.Set != null).Select(de => de.Set).ToList();
        if (setInfoList.Count != 0)
        {
            // A selected set is known only if some available set matches both its name and its
            // number.
            var unknownSets = setInfoList.Where(ss => setsInElementModelFile.All(s => s.Name != ss.Name || s.SetNumber != ss.Number)).ToList();
            if (unknownSets.Count != 0)
            {
                var setNamesString = string.Join(", ", unknownSets);
                return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownSetsSelected, setNamesString);
            }
        }

        // Overlapping members are only an error when the dipoles differ. If every dipole has
        // identical properties, shared elements are allowed.
        if (!AllDipolePropertiesEqual)
        {
            var membersInDipoleElements = DipoleElements.Select(de => de.ElementNumbers).ToList();
            List<string[]> setInfoListWithProblem = [];
            // Every pair (i, j) with i < j is compared once. The cost grows quadratically with the
            // dipole count.
            for (var i = 0; i < membersInDipoleElements.Count - 1; i++)
            {
                for (var j = i + 1; j < membersInDipoleElements.Count; j++)
                {
                    if (membersInDipoleElements[i].Any(e => membersInDipoleElements[j].Contains(e)))
                    {
                        string[] sets = [DipoleElements[i].Set.Name, DipoleElements[j].Set.Name];
                        setInfoListWithProblem.Add(sets);
                    }
                }
            }

            if (setInfoListWithProblem.Count > 0)
            {
                foreach (var sn in setInfoListWithProblem)
                {
                    // Set names are unique at this point because of the duplicate check above, so
                    // First finds the pair's own dipoles.
                    var de1 = DipoleElements.First(s => s.Set.Name == sn[0]);
                    var de2 = DipoleElements.First(s => s.Set.Name == sn[1]);
                    if (!de1.HasSameProperties(de2))
                    {
                        return this.CreateLocalizedValidationResult(LocalizationKeys.DuplicateElementNumber, de1.Set.Name, de2.Set.Name);
                    }
                }
            }
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// Checks if all dipoles have the same properties.
    /// </summary>
    private bool AllDipolePropertiesEqual
    {
        get
        {
            var firstDe = DipoleElements.FirstOrDefault();
            return firstDe == null || DipoleElements.Skip(1).All(de => de.HasSameProperties(firstDe));
        }
    }

    /// <summary>
    /// Gets a value indicating whether the element model is a multi-level super element hierarchy.
    /// </summary>
    public bool IsElementModelSuperElementHierarchy
    {
        get
        {
            IElementModel? elementModel = GetElementModel();
            // When no element model is set, it is treated as a hierarchy.
            if (elementModel is null)
                return true;
            // A null model still counts as a hierarchy here, because null compared with 0 is not
            // equal. Only a model whose root has no children counts as single level.
            return elementModel.GetModel()?.Root.Children.Count != 0;
        }
    }

    /// <summary>
    /// Validates XZ symmetry.
    /// </summary>
    /// <param name="propertyName">Name of validated property.</param>
    /// <param name="value">Property value being validated.</param>
    private ValidationResult? ValidateXzSymmetry(string propertyName, object? value)
    {
        var points = this.GetModel()?.GetAllPoints();
        if (points is null)
            return ValidationResult.Success;

        // The warning fires only when the points lie on both sides of the plane, beyond the 1e-8
        // tolerance. Points within the tolerance of Y = 0 count as lying on the plane.
        if (SymmetryXZ && points.Any(p => p.Y < -Tolerance) && points.Any(p => p.Y > Tolerance))
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.XzAppliedWithPositiveNegativeY, severity: Severity.Warning);
        }
       return ValidationResult.Success;
    }

    /// <summary>
    /// Validates YZ symmetry.
    /// </summary>
    /// <param name="propertyName">Name of validated property.</param>
    /// <param name="value">Property value being validated.</param>
    private ValidationResult? ValidateYzSymmetry(string propertyName, object? value)
    {
        var points = this.GetModel()?.GetAllPoints();
        if (points is null)
            return ValidationResult.Success;

        // The same rule as for XZ, applied to X and the YZ plane.
        if (SymmetryYZ && points.Any(p => p.X < -Tolerance) && points.Any(p => p.X > Tolerance))
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.YzAppliedWithPositiveNegativeX, severity: Severity.Warning);
        }
       return ValidationResult.Success;
    }

    /// <summary>
    /// Gets the midpoint coordinates of the specified element.
    /// </summary>
    /// <param name="elementNumber">Element number.</param>
    /// <param name="assemblyIndex">Assembly index.</param>
    /// <returns>Midpoint coordinates.</returns>
    public Point3D GetMidPointCoordinateOfElement(int elementNumber, int assemblyIndex = 1)
    {
        if (ElementModel is not { HasValue: true })
            return Point3D.Origin;

        var superElementModel = ElementModel.Value.GetModel();
        if (superElementModel == null)
            return Point3D.Origin;

        // Without an element model, Origin is returned. Without a matching plate, Undefined is
        // returned, so callers can tell the two apart.
        return !IsElementModelSuperElementHierarchy
            ? GetMidPointCoordinateOfElementInSingleLevelHierarchy(superElementModel, elementNumber)
            : GetMidPointCoordinateOfElementInMultiLevelHierarchy(superElementModel, elementNumber, assemblyIndex);
    }

    /// <summary>
    /// Gets the midpoint coordinates of the specified element for single-level hierarchy.
    /// </summary>
    /// <param name="superElementModel">Super element model.</param>
    /// <param name="elementNumber">Element number.</param>
    /// <returns>Midpoint coordinates.</returns>
    private Point3D GetMidPointCoordinateOfElementInSingleLevelHierarchy(SuperElementModel superElementModel, int elementNumber)
    {
        var typeNumber = superElementModel.TopLevelSuperElement.SuperElementTypeNumber;

        var plateList = superElementModel.SuperElements[typeNumber].Plates.ToList();
        var nodes = superElementModel.SuperElements[typeNumber].Nodes.ToList();
        var translationMatrix = Direction3DExtensions.ToTranslationMatrix3D(Translation, Length.Metre);
        // The plate is looked up by external element number among load case 1 plates. Undefined is
        // returned if it is missing, and SingleOrDefault throws on duplicates.
        var plate = plateList.ToList().Where(p => p.IsContainedInLoadCase(1)).SingleOrDefault(e => e.ExternalElementNumber == elementNumber);

        // Single-level midpoints get only the model translation, with no assembly transform.
        return plate != null ? PressurePanelHelper.GetMidPoint(plate, nodes, translationMatrix) : Point3D.Undefined;
    }

    /// <summary>
    /// Gets the midpoint coordinates of the specified element for multi-level hierarchy.
    /// </summary>
    /// <param name="superElementModel">Super element model.</param>
    /// <param name="elementNumber">Element number.</param>
    /// <param name="assemblyIndex">Assembly index.</param>
    /// <returns>Midpoint coordinates.</returns>
    private Point3D GetMidPointCoordinateOfElementInMultiLevelHierarchy(SuperElementModel superElementModel, int elementNumber, int assemblyIndex)
    {
        var translationMatrix = Direction3DExtensions.ToTranslationMatrix3D(Translation, Length.Metre);
        (_, SuperElement? se, Matrix3D? transform) = superElementModel.GetSuperElementAndTransform(assemblyIndex);
        // If no super element exists for the assembly index, type 0 is used, and the lookup below
        // normally fails and returns Undefined.
        var type = se?.SuperElementTypeNumber ?? 0;

        if (!superElementModel.SuperElements.TryGetValue(type, out SuperElement? superElement))
            return Point3D.Undefined;

        var plateList = superElement.Plates.ToList();
        var nodes = superElement.Nodes.ToList();
        
        var plate = plateList.ToList().Where(p => p.IsContainedInLoadCase(1)).SingleOrDefault(e => e.ExternalElementNumber == elementNumber);
        if (plate == null)
            return Point3D.Undefined;

        // The assembly transform is applied first, then the model translation. This matches the
        // non-multibody render order.
        Matrix3D effectiveTransform = transform!.Value * translationMatrix;
        return PressurePanelHelper.GetMidPoint(plate, nodes, effectiveTransform);
    }

    /// <summary>
    /// Gets the list of element identifiers for the pressure panels.
    /// </summary>
    /// <param name="model">Super element model.</param>
    /// <returns>List of element identifiers.</returns>
    private List<ElementIdentifier> GetPressurePanelElements(SuperElementModel model)
    {
        return GetPressurePanelElements(PressurePanels.ToList(), model);
    }

    /// <summary>
    /// Gets the list of element identifiers for the given pressure panels.
    /// </summary>
    /// <param name="panels">Pressure panels.</param>
    /// <param name="model">Super element model.</param>
    /// <returns>List of element identifiers.</returns>
    private List<ElementIdentifier> GetPressurePanelElements(IReadOnlyList<PressurePanel> panels, SuperElementModel model)
    {
        List<ElementIdentifier> ids = [];

        foreach (PressurePanel panel in panels)
        {
            // Panels with no element number or element number 0 are skipped, so they never show up
            // in any render pass.
            if (panel?.ElementNumber == null || panel.GetElementNumber() == 0)
                continue;

            Element? element = null;
            int type;

            if (IsElementModelSuperElementHierarchy)
            {
                SuperElement? se = model.GetSuperElementAndTransform(panel.AssemblyIndex).Item2;
                if (se == null)
                    continue;
                type = se.SuperElementTypeNumber;
                if (model.SuperElements.TryGetValue(type, out var se1))
                    element = se1.Elements.SingleOrDefault(e => e.ExternalElementNumber == panel.ElementNumber.ElementNumber);
            }
            else
            {
                type = model.TopLevelSuperElement.SuperElementTypeNumber;
                element = model.TopLevelSuperElement.Elements.SingleOrDefault(e => e.ExternalElementNumber == panel.ElementNumber.ElementNumber);
            }

            if (element != null)
                ids.Add(new ElementIdentifier(element.ElementNumber, type, panel.AssemblyIndex));
        }

        return ids;
    }

    /// <summary>
    /// Gets the list of element identifiers for the dipole elements.
    /// </summary>
    /// <param name="model">Super element model.</param>
    /// <returns>List of element identifiers.</returns>
    private List<ElementIdentifier> GetDipoleElements(SuperElementModel model)
    {
        List<ElementIdentifier> ids = [];
        if (!ShowDipoleElements)
            return ids;

        List<DipoleElement> dipoleElements = DipoleElements.Where(de => de.Visible).ToList();
        var type = model.TopLevelSuperElement.SuperElementTypeNumber;
        // Dipole identifiers always use the top-level super element type and hierarchy reference
        // 1. This only matches elements in a single super element model, which is what
        // GetAvailableSetsInElementModel offers as dipole sets.
        ids.AddRange(dipoleElements.SelectMany(de => de.ElementNumbers.Select(en => new ElementIdentifier(en, type, 1))));

        return ids;
    }
    #endregion

    #region Properties

    /// <summary>Gets or sets a value indicating whether the model should be reflected in the XZ plane.</summary>
    [Scriptable(true)]
    [DataMember]
    [ValidationMethod(nameof(ValidateXzSymmetry))]
    public bool SymmetryXZ
    {
        get
        {
            return symmetryXZ;
        }

        set
        {
            SetValue(ref symmetryXZ, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(SymmetryXZ));
        }
    }

    /// <summary>Gets or sets a value indicating whether the model should be reflected in the YZ plane.</summary>
    [Scriptable(true)]
    [DataMember]
    [ValidationMethod(nameof(ValidateYzSymmetry))]
    public bool SymmetryYZ
    {
        get
        {
            return symmetryYZ;
        }

        set
        {
            SetValue(ref symmetryYZ, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(SymmetryYZ));
        }
    }

    /// <summary>Gets or sets the translation that should be applied on the model.</summary>
    [Scriptable(true)]
    [DataMember]
    [Optional]
    public Direction3D? Translation
    {
        get
        {
            return translation;
        }

        set
        {
            SetValue(ref translation, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(Translation));
        }
    }

    /// <summary>Gets or sets a value indicating if the symmetrical parts should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowSymmetricParts
    {
        get
        {
            return showSymmetricParts;
        }

        set
        {
            SetValue(ref showSymmetricParts, value, PropertyChangedFlags.AffectsRender, nameof(ShowSymmetricParts));
        }
    }

    /// <summary>Gets or sets a value indicating if the plates should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowPlates
    {
        get
        {
            return showPlates;
        }

        set
        {
            bool oldValue = showPlates;
            if (SetValue(ref showPlates, value, PropertyChangedFlags.AffectsRender, nameof(ShowPlates)))
            {
                OnShowPlatesChanged(oldValue, value);
            }
        }
    }

    /// <summary>Gets or sets a value indicating if the plate shrink should be applied or not.</summary>
    [DataMember]
    [EnableBy(nameof(EnableShrinkPlates))]
    [Scriptable(true)]
    public bool ShrinkPlates
    {
        get
        {
            return shrinkPlates;
        }

        set
        {
            SetValue(ref shrinkPlates, value, PropertyChangedFlags.AffectsRender, nameof(ShrinkPlates));
        }
    }

    /// <summary>Gets or sets a value indicating if the plate contour lines should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowPlateEdges
    {
        get
        {
            return showPlateEdges;
        }

        set
        {
            SetValue(ref showPlateEdges, value, PropertyChangedFlags.AffectsRender, nameof(ShowPlateEdges));
        }
    }

    /// <summary>Gets or sets a value indicating if the plate labels should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowPlateLabels
    {
        get
        {
            return showPlateLabels;
        }

        set
        {
            SetValue(ref showPlateLabels, value, PropertyChangedFlags.AffectsRender, nameof(ShowPlateLabels));
        }
    }

    /// <summary>Gets or sets a value indicating if the solids should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowSolids
    {
        get
        {
            return showSolids;
        }

        set
        {
            bool oldValue = showSolids;
            if (SetValue(ref showSolids, value, PropertyChangedFlags.AffectsRender, nameof(ShowSolids)))
            {
                OnShowSolidsChanged(oldValue, value);
            }
        }
    }

    /// <summary>Gets or sets a value indicating if the solid shrink should be applied or not.</summary>
    [DataMember]
    [EnableBy(nameof(EnableShrinkSolids))]
    [Scriptable(true)]
    public bool ShrinkSolids
    {
        get
        {
            return shrinkSolids;
        }

        set
        {
            SetValue(ref shrinkSolids, value, PropertyChangedFlags.AffectsRender, nameof(ShrinkSolids));
        }
    }

    /// <summary>Gets or sets a value indicating if the solid contour lines should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowSolidEdges
    {
        get
        {
            return showSolidEdges;
        }

        set
        {
            SetValue(ref showSolidEdges, value, PropertyChangedFlags.AffectsRender, nameof(ShowSolidEdges));
        }
    }

    /// <summary>Gets or sets a value indicating if the solid model labels should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowSolidLabels
    {
        get
        {
            return showSolidLabels;
        }

        set
        {
            SetValue(ref showSolidLabels, value, PropertyChangedFlags.AffectsRender, nameof(ShowSolidLabels));
        }
    }

    /// <summary>Gets or sets a value indicating if hydrostatic pressure arrows should be shown for the panel model or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowHydroPressureArrows
    {
        get
        {
            return showHydroPressureArrows;
        }

        set
        {
            SetValue(ref showHydroPressureArrows, value, PropertyChangedFlags.AffectsRender, nameof(ShowHydroPressureArrows));
        }
    }

    /// <summary>Gets or sets a value indicating if pressure panels should be shown for the panel model or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowPressurePanels
    {
        get
        {
            return showPressurePanels;
        }

        set
        {
            SetValue(ref showPressurePanels, value, PropertyChangedFlags.AffectsRender, nameof(ShowPressurePanels));
        }
    }

    /// <summary>Gets or sets the color of the pressure panels.</summary>
    [DataMember]
    [Scriptable(true)]
    public Color PressurePanelColor
    {
        get
        {
            return pressurePanelColor;
        }

        set
        {
            SetValue(ref pressurePanelColor, value, PropertyChangedFlags.AffectsRender, nameof(PressurePanelColor));
        }
    }

    /// <summary>Gets or sets a value indicating if dipole elements should be shown for the panel model or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowDipoleElements
    {
        get
        {
            return showDipoleElements;
        }

        set
        {
            SetValue(ref showDipoleElements, value, PropertyChangedFlags.AffectsRender, nameof(ShowDipoleElements));
        }
    }

    /// <summary>Gets or sets the color of the dipole elements.</summary>
    [DataMember]
    [Scriptable(true)]
    public Color DipoleElementColor
    {
        get
        {
            return dipoleElementColor;
        }

        set
        {
            SetValue(ref dipoleElementColor, value, PropertyChangedFlags.AffectsRender, nameof(DipoleElementColor));
        }
    }

    /// <summary>Gets or sets a value indicating if the dipole element contour lines should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowDipoleElementEdges
    {
        get
        {
            return showDipoleElementEdges;
        }

        set
        {
            SetValue(ref showDipoleElementEdges, value, PropertyChangedFlags.AffectsRender, nameof(ShowDipoleElementEdges));
        }
    }

    /// <summary>Gets or sets a value indicating if the dipole element labels should be drawn or not.</summary>
    [DataMember]
    [Scriptable(true)]
    public bool ShowDipoleElementLabels
    {
        get
        {
            return showDipoleElementLabels;
        }

        set
        {
            SetValue(ref showDipoleElementLabels, value, PropertyChangedFlags.AffectsRender, nameof(ShowDipoleElementLabels));
        }
    }

    /// <summary>Gets or sets where the panel model label is shown in the model.</summary>
    [DataMember]
    [Scriptable(true)]
    public PanelModelLabelType PanelModelLabelType
    {
        get
        {
            return panelModelLabelType;
        }

        set
        {
            SetValue(ref panelModelLabelType, value, PropertyChangedFlags.AffectsRender, nameof(PanelModelLabelType));
        }
    }
    #endregion
}
