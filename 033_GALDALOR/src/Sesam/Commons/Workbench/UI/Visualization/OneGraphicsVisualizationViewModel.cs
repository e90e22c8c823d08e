/*
 * Drives a 3D graphics view. It renders concepts into models, keeps them in separate opaque and
 * transparent sets under one root model, and offers a ribbon tab and a context menu that switch
 * camera, rotation, view and selection modes. ShowConceptCore renders a concept into a
 * RenderContext, stores that context per concept and adds its models to the two sets.
 * HideConceptCore looks up the stored context to remove those same models and deselect them. Every
 * model lookup casts RootModel to the composite type that CreateConceptContentModel creates.
 * Preference changes re-raise change notifications for the properties whose getters read
 * preferences on each access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.One;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.PresentationCore.Ribbon;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
  [SuppressMessage("Microsoft.Design", "CA1063", Justification = "Dispose plumbing is done in Disposable.")]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class OneGraphicsVisualizationViewModel : VisualizationViewModel
  {
    /// <summary>
    /// Fixed identifier passed to the TabViewModel constructor; the label the user sees comes from
    /// localization instead.
    /// </summary>
    private const string VisualizationControlTab = "VisualizationControlTab";
    /// <summary>
    /// Fixed identifier of the contextual tab group; it is kept apart from the localized label in
    /// the same way as the tab id.
    /// </summary>
    private const string VisualizationControlContextualTabGroup = "VisualizationControlContextualTabGroup";
    /// <summary>
    /// Uses typeof rather than GetType(), so a derived class in another assembly still gets its
    /// ribbon icons from the assembly that declares this class.
    /// </summary>
    private readonly System.Reflection.Assembly iconAssembly = typeof(OneGraphicsVisualizationViewModel).Assembly;

    /// <summary>
    /// Protected, so only derived types can create this view model. The base constructor takes the
    /// same services in a different order than this parameter list, so check the mapping when
    /// adding or reordering parameters.
    /// </summary>
    protected OneGraphicsVisualizationViewModel(
      ILocalizationService localizationService,
      IViewManager viewManager,
      IEventAggregator eventAggregator,
      IWorkspaceService workspaceService,
      ISaveFileDialogService saveFileDialogService,
      IScriptingEnvironment scriptingEnvironment,
      IDispatcherService dispatcherService,
      IPreferencesService preferencesService,
      IApplicationConstants applicationConstants,
      IExceptionService exceptionService)
      : base(localizationService, viewManager, eventAggregator, preferencesService, applicationConstants, workspaceService, saveFileDialogService, dispatcherService, scriptingEnvironment, exceptionService)
    {
      // Unlike the other lookups in this class, this call passes no type argument and uses only
      // the Title key.
      this.Title = this.GetLocalizedString(OneGraphicsVisualizationViewModel.LocalizationKeys.Title);
      // The bindings are built once, and the CommandBindings property only reads them afterwards.
      // Each binding pairs a routed command with an action and, where given, a can-execute
      // predicate that decides whether the command is enabled.
      this.CommandBindings = new CommandBindingCollection()
      {
        new Commons.PresentationCore.DelegateCommandBinding(ApplicationCommands.Cut, new Action(this.Cut), new Func<bool>(this.CanCut)),
        new Commons.PresentationCore.DelegateCommandBinding(ApplicationCommands.Copy, new Action(this.Copy), new Func<bool>(this.CanCopy)),
        new Commons.PresentationCore.DelegateCommandBinding(ApplicationCommands.Delete, new Action(this.Delete), new Func<bool>(this.CanDelete)),
         new Commons.PresentationCore.DelegateCommandBinding(VisibilityCommands.ShowSelectionOnly, () => {  this.ViewSettings.ShowSelectionOnly(this.GetSelectedConcepts()); }, new Func<bool>(this.HasSelection)),
         new Commons.PresentationCore.DelegateCommandBinding(VisibilityCommands.HideSelection, () => {  this.ViewSettings.SetVisibility(this.GetSelectedConcepts(), false); }, new Func<bool>(this.HasSelection)),
         new Commons.PresentationCore.DelegateCommandBinding(SelectionCommands.SelectAll, new Action(this.SelectAll)),
         new Commons.PresentationCore.DelegateCommandBinding(SelectionCommands.SelectNone, new Action(this.SelectNone), new Func<bool>(this.HasSelection)),
         new Commons.PresentationCore.DelegateCommandBinding(SelectionCommands.SelectComplement, new Action(this.SelectComplement)),
         new Commons.PresentationCore.DelegateCommandBinding(ViewCommands.ToggleBlackWhite, new Action(this.ToggleBlackWhite)),
      };
    }

    #region Properties

    /// <summary>
    /// Gets the preference value "RotateAroundMouseDownPoint"
    /// </summary>
    public bool RotateAroundMouseDownPoint
    {
      // Reads the preference on every get and falls back to false when it is unset. Nothing is
      // cached, so HandlePreferencesChanged only has to raise the change for bindings to see the
      // new value.
      get { return this.PreferencesService.Get<bool>(PreferenceKeys.OneGraphicsVisualizationRotateAroundMouseDownPoint, false); }
    }

    /// <summary>
    /// Get-only auto-property, assigned once in the constructor.
    /// </summary>
    public CommandBindingCollection CommandBindings { get; }

    /// <summary>
    /// Each access calls CreateContextMenuItems and builds a new list from the current preferences.
    /// The result is null, not empty, when both menu preferences are off.
    /// </summary>
    public IList<MenuItemViewModel> ContextMenuItems => this.CreateContextMenuItems();

    /// <summary>
    /// Gets the preference value "ZoomAroundMouseDownPoint".
    /// </summary>
    public bool ZoomAroundMouseDownPoint
    {
      // Reads the preference fresh on each get with a default of false, the same way
      // RotateAroundMouseDownPoint does.
      get { return this.PreferencesService.Get<bool>(PreferenceKeys.OneGraphicsVisualizationZoomAroundMouseDownPoint, false); }
    }
    #endregion

    #region CreateTabGroups

    /// <summary>
    /// Builds one active contextual tab group that holds a single tab. The order of the Add calls
    /// below is the order the seven groups take in tab.Groups.
    /// </summary>
    public override ContextualTabGroupViewModel CreateContextualTabs()
    {
      // IsActive is set to true at creation, so the group starts out active.
      ContextualTabGroupViewModel tabGroup = new ContextualTabGroupViewModel(VisualizationControlContextualTabGroup)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ContextualTabGroup),
        IsActive = true
      };

      // KeyTipAccessText "T" is the key tip for this tab.
      var tab = new TabViewModel(VisualizationControlTab) { Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.VisualizationControlTab), KeyTipAccessText = "T" };
      tab.Groups.Add(this.CreateSyncSelectionGroupViewModel());
      tab.Groups.Add(this.CreateCameraModeGroupViewModel());
      tab.Groups.Add(this.CreateRotationModeGroupViewModel());
      tab.Groups.Add(this.CreateViewModeGroupViewModel());
      tab.Groups.Add(this.CreateToggleBlackWhiteGroupViewModel());
      tab.Groups.Add(this.CreateCameraStateGroupViewModel());
      tab.Groups.Add(this.CreateSelectionModeViewModel());


      // The tab is added only after all its groups are filled in, so the returned group is
      // complete.
      tabGroup.Tabs.Add(tab);

      return tabGroup;
    }
    #endregion

    #region VisualizationViewModel overrides

    /// <summary>
    /// The cast requires RootModel to be a SimpleTransparencyCompositeModel. Any other type throws
    /// InvalidCastException here and in GetOpaqueModels.
    /// </summary>
    private CompositeModel GetTransparentModels()
    {
      SimpleTransparencyCompositeModel rootModel = (SimpleTransparencyCompositeModel)RootModel;
      return rootModel.TransparentModels;
    }

    /// <summary>
    /// Counterpart of GetTransparentModels. Every caller that adds or removes opaque models gets
    /// the set through here.
    /// </summary>
    private CompositeModel GetOpaqueModels()
    {
      SimpleTransparencyCompositeModel rootModel = (SimpleTransparencyCompositeModel)RootModel;
      return rootModel.OpaqueModels;
    }

    /// <summary>
    /// Supplies the root model that GetTransparentModels and GetOpaqueModels cast back. Changing
    /// the returned type breaks both casts.
    /// </summary>
    protected override CompositeModel CreateConceptContentModel(IGraphicsFactory factory)
    {
      // A null factory is rejected with ArgumentNullException, so the composite is never built
      // without a factory.
      if (factory == null)
        throw new ArgumentNullException("factory");

      return new SimpleTransparencyCompositeModel(factory);
    }

    /// <summary>
    /// The base handler runs first, then change notifications are raised for properties whose
    /// values follow the preferences.
    /// </summary>
    protected override void HandlePreferencesChanged(PreferencesChangedMessage m)
    {
      base.HandlePreferencesChanged(m);
      this.RaisePropertyChanged(nameof(this.IsInertiaEnabled));
      this.RaisePropertyChanged(nameof(this.RotationMode));
      this.RaisePropertyChanged(nameof(this.ZoomAroundMouseDownPoint));
      this.RaisePropertyChanged(nameof(this.RotateAroundMouseDownPoint));
      // Because the ContextMenuItems getter rebuilds the list on each read, this notification is
      // what makes the menu show newly enabled or disabled command sets.
      this.RaisePropertyChanged(nameof(this.ContextMenuItems));
    }

    /// <summary>
    /// The filter text comes entirely from the localized ExportFilter entry.
    /// </summary>
    protected override string GetExportFilter()
    {
      return this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ExportFilter);
    }

    /// <summary>
    /// Runs the base clearing first, then empties both sets. The root model keeps its two sets;
    /// only their children are removed.
    /// </summary>
    protected override void ClearModelsCore()
    {
      base.ClearModelsCore();
      this.GetTransparentModels().Clear();
      this.GetOpaqueModels().Clear();
    }

    /// <summary>
    /// Lazy iterator that yields all opaque models, then all transparent ones. The children are
    /// read when the sequence is enumerated, not when GetModels is called.
    /// </summary>
    protected override IEnumerable<Model> GetModels()
    {
      foreach (var model in this.GetOpaqueModels().Children)
      {
        yield return model;
      }

      foreach (var model in this.GetTransparentModels().Children)
      {
        yield return model;
      }
    }

    /// <summary>
    /// Returns quietly, adding nothing, when there is no graphics factory or the concept does not
    /// implement IRenderable.
    /// </summary>
    protected override void ShowConceptCore(Concept concept, RenderOptions options = null)
    {
      var graphicsFactory = this.GraphicsFactory;
      if (graphicsFactory == null)
        return;

      var renderable = concept as IRenderable;
      if (renderable == null)
        return;

      // Without caller options, the concept is rendered with the view's current ViewSettings.
      if (options == null)
      {
        options = new RenderOptions(this.ViewSettings);
      }

      // The status message is shown while Render runs and is cleared in finally. It is cleared
      // even when rendering throws, and the exception still reaches the caller.
      try
      {
        this.RenderingStatusMessage = this.FormatLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RenderingStatus, concept.Name);
        var renderContext = new RenderContext();
        renderable.Render(graphicsFactory, renderContext, options);
        // The context is stored before its models are added, because HideConceptCore later looks
        // up this same context to find what to remove.
        this.SetConceptRenderContext(concept, renderContext);

        // Models the renderer left untagged get the concept as their Tag. Models that already have
        // a tag keep it.
        foreach (var model in renderContext.Models)
        {
          if (model.Tag == null)
            model.Tag = concept;
        }

        // The transparent models from the context go into the transparent set and the opaque ones
        // into the opaque set, so GetModels lists them in opaque-then-transparent order.
        CompositeModel transparentModels = this.GetTransparentModels();
        foreach (Model model in renderContext.TransparentModels)
        {
          transparentModels.Add(model);
        }

        CompositeModel opaqueModels = this.GetOpaqueModels();
        foreach (Model model in renderContext.OpaqueModels)
        {
          opaqueModels.Add(model);
        }

      }
      finally
      {
        this.RenderingStatusMessage = null;
      }
    }

    /// <summary>
    /// Undoes ShowConceptCore using the context stored at render time. A concept that was never
    /// shown, or was already hidden, has no context and leaves the scene unchanged.
    /// </summary>
    protected override void HideConceptCore(Concept concept)
    {
      RenderContext renderContext = this.GetConceptRenderContext(concept);
      if (renderContext == null)
        return;

      // Removes exactly the model instances that ShowConceptCore added, taken from the same
      // context lists.
      CompositeModel transparentModels = this.GetTransparentModels();
      foreach (Model model in renderContext.TransparentModels)
      {
        transparentModels.Remove(model);
      }

      CompositeModel opaqueModels = this.GetOpaqueModels();
      foreach (Model model in renderContext.OpaqueModels)
      {
        opaqueModels.Remove(model);
      }

      // Deselects the concept's models so the selection does not keep models that are no longer in
      // the scene.
      this.SelectionManager.DeSelect(renderContext.Models);

      // Must come last: the steps above still need the stored context to find the models.
      this.RemoveConceptRenderContext(concept);
    }
    #endregion

    #region CreateRibbonGroups

    /// <summary>
    /// Builds a group with one toggle. Its state is read and written through the lambdas bound to
    /// SyncSelection.
    /// </summary>
    private GroupViewModel CreateSyncSelectionGroupViewModel()
    {
      var syncSelectionGroup = new GroupViewModel("SyncSelectionGroup")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SyncSelectionGroup)
      };

      // The enum name serves as the item id and as the icon key. Command is NotACommand, so the
      // toggle's state flows only through the getter and setter lambdas.
      var syncSelection = new ToggleButtonViewModel(LocalizationKeys.SyncSelection.ToString(), () => this.SyncSelection, b => this.SyncSelection = b)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SyncSelection),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SyncSelection.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SyncSelection.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SyncSelectionTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SyncSelectionTipDescription)
      };

      syncSelectionGroup.Items.Add(syncSelection);

      return syncSelectionGroup;
    }

    /// <summary>
    /// Builds the camera group: four toggles that pick the right-button mode, a zoom-extents button
    /// and a camera-sync toggle.
    /// </summary>
    private GroupViewModel CreateCameraModeGroupViewModel()
    {
      var cameraModeGroup = new GroupViewModel("CameraMode")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.CameraModeGroup)
      };

      // Each mode toggle's getter compares against its own RightButtonMode value, and its setter
      // ignores b and assigns that value. The four toggles therefore act as one exclusive choice.
      // With Rotate active, clicking Zoom sets Zoom, so Rotate's getter turns false. Clicking
      // Rotate again while it is active assigns Rotate again, so it stays on.
      var rotateRightMouseButton = new ToggleButtonViewModel(LocalizationKeys.Rotate.ToString(), () => this.RightButtonMode == Visualization.RightButtonMode.Rotate, b => this.RightButtonMode = Visualization.RightButtonMode.Rotate)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.Rotate),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Rotate.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Rotate.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotateTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotateTipDescription)
      };
      // Same exclusive pattern as the rotate toggle, tied to RightButtonMode.Zoom.
      var zoomRightMouseButton = new ToggleButtonViewModel(LocalizationKeys.Zoom.ToString(), () => this.RightButtonMode == Visualization.RightButtonMode.Zoom, b => this.RightButtonMode = Visualization.RightButtonMode.Zoom)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.Zoom),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Zoom.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Zoom.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomTipDescription)
      };
      // Same exclusive pattern, tied to RightButtonMode.Pan.
      var panRightMouseButton = new ToggleButtonViewModel(LocalizationKeys.Pan.ToString(), () => this.RightButtonMode == Visualization.RightButtonMode.Pan, b => this.RightButtonMode = Visualization.RightButtonMode.Pan)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.Pan),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Pan.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Pan.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PanTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PanTipDescription)
      };
      // Same exclusive pattern, tied to RightButtonMode.ZoomRectangle.
      var zoomRectangleRightMouseButton = new ToggleButtonViewModel(LocalizationKeys.ZoomRectangle.ToString(), () => this.RightButtonMode == Visualization.RightButtonMode.ZoomRectangle, b => this.RightButtonMode = Visualization.RightButtonMode.ZoomRectangle)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomRectangle),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ZoomRectangle.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ZoomRectangle.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomRectangleTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomRectangleTipDescription)
      };

      // A plain button that runs ZoomExtents through a DelegateCommand. InputGestureText is set by
      // hand, so it must be changed together with the KeyGesture.
      var zoomExtents = new ButtonViewModel(LocalizationKeys.ZoomExtents.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomExtents),
        Command = new DelegateCommand(this.ZoomExtents),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ZoomExtents.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ZoomExtents.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomExtentsTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ZoomExtentsTipDescription),
        InputGesture = (InputGesture)new KeyGesture(Key.F9),
        InputGestureText = "F9"
      };

      // Unlike the mode toggles, this setter passes b through, so clicking turns SynchronizeCamera
      // on and off.
      var synchronizeCamera = new ToggleButtonViewModel(LocalizationKeys.SynchronizeCamera.ToString(), () => this.SynchronizeCamera, b => this.SynchronizeCamera = b)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SynchronizeCamera),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SynchronizeCamera.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SynchronizeCamera.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SynchronizeCameraTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SynchronizeCameraTipDescription),
      };

      // Items are added in this order: the four modes, then zoom extents, then camera sync.
      cameraModeGroup.Items.Add(rotateRightMouseButton);
      cameraModeGroup.Items.Add(zoomRightMouseButton);
      cameraModeGroup.Items.Add(panRightMouseButton);
      cameraModeGroup.Items.Add(zoomRectangleRightMouseButton);
      cameraModeGroup.Items.Add(zoomExtents);
      cameraModeGroup.Items.Add(synchronizeCamera);

      return cameraModeGroup;
    }

    /// <summary>
    /// The trackball and turntable toggles appear only when ApplicationConstants does not hide
    /// rotation modes. The inertia toggle is always added, so the group can hold one item or three.
    /// </summary>
    private GroupViewModel CreateRotationModeGroupViewModel()
    {
      var rotationModeGroup = new GroupViewModel("RotationModeGroup")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeGroup)
      };

      if (!ApplicationConstants.HideVisualizationViewRotationModes)
      {
        // Trackball and turntable use the same exclusive pattern on RotationMode: each setter
        // assigns its own mode whatever b is.
        var rotationTrackball = new ToggleButtonViewModel(LocalizationKeys.RotationModeTrackball.ToString(), () => this.RotationMode == Visualization.RotationMode.Trackball, b => this.RotationMode = Visualization.RotationMode.Trackball)
        {
          Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeTrackball),
          Command = ApplicationCommands.NotACommand,
          ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.RotationModeTrackball.ToString()),
          ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.RotationModeTrackball.ToString()),
          ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeTrackballTipHeader),
          ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeTrackballTipDescription),
        };

        // Turntable counterpart of the trackball toggle. Its getter is true only while
        // RotationMode is Turntable.
        var rotationTurntable = new ToggleButtonViewModel(LocalizationKeys.RotationModeTurntable.ToString(), () => this.RotationMode == Visualization.RotationMode.Turntable, b => this.RotationMode = Visualization.RotationMode.Turntable)
        {
          Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeTurntable),
          Command = ApplicationCommands.NotACommand,
          ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.RotationModeTurntable.ToString()),
          ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.RotationModeTurntable.ToString()),
          ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeTurntableTipHeader),
          ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.RotationModeTurntableTipDescription),
        };

        rotationModeGroup.Items.Add(rotationTrackball);
        rotationModeGroup.Items.Add(rotationTurntable);
      }

      // A plain on/off toggle: the setter copies b into IsInertiaEnabled. HandlePreferencesChanged
      // re-raises this property.
      var useInertia = new ToggleButtonViewModel(LocalizationKeys.IsInertiaEnabled.ToString(), () => this.IsInertiaEnabled, b => this.IsInertiaEnabled = b)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.IsInertiaEnabled),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.IsInertiaEnabled.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.IsInertiaEnabled.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.IsInertiaEnabledTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.IsInertiaEnabledTipDescription),
      };

      rotationModeGroup.Items.Add(useInertia);

      return rotationModeGroup;
    }

    /// <summary>
    /// Builds four buttons that set the camera to fixed views. Side, front and top carry F7, F6 and
    /// F8; reset has no shortcut.
    /// </summary>
    private GroupViewModel CreateViewModeGroupViewModel()
    {
      var viewModeGroup = new GroupViewModel("ViewModeGroup")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ViewModeGroup)
      };

      // The F7 gesture and its "F7" display text are set separately, so change them together.
      var sideView = new ButtonViewModel(LocalizationKeys.SideView.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SideView),
        Command = new DelegateCommand(this.SetSideView),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SideView.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SideView.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SideViewTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SideViewTipDescription),
        InputGesture = (InputGesture)new KeyGesture(Key.F7),
        InputGestureText = "F7"
      };

      var frontView = new ButtonViewModel(LocalizationKeys.FrontView.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.FrontView),
        Command = new DelegateCommand(this.SetFrontView),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.FrontView.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.FrontView.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.FrontViewTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.FrontViewTipDescription),
        InputGesture = (InputGesture)new KeyGesture(Key.F6),
        InputGestureText = "F6"
      };

      var topView = new ButtonViewModel(LocalizationKeys.TopView.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.TopView),
        Command = new DelegateCommand(this.SetTopView),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.TopView.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.TopView.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.TopViewTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.TopViewTipDescription),
        InputGesture = (InputGesture)new KeyGesture(Key.F8),
        InputGestureText = "F8"
      };

      // The only view button without an InputGesture.
      var resetView = new ButtonViewModel(LocalizationKeys.ResetView.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ResetView),
        Command = new DelegateCommand(this.ResetView),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ResetView.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ResetView.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ResetViewTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ResetViewTipDescription),
      };

      viewModeGroup.Items.Add(sideView);
      viewModeGroup.Items.Add(frontView);
      viewModeGroup.Items.Add(topView);
      viewModeGroup.Items.Add(resetView);

      return viewModeGroup;
    }

    /// <summary>
    /// Builds one button with an Alt+B gesture. It runs the same ToggleBlackWhite method as the
    /// ViewCommands.ToggleBlackWhite binding in the constructor.
    /// </summary>
    private GroupViewModel CreateToggleBlackWhiteGroupViewModel()
    {
      var blackWhiteGroup = new GroupViewModel("ToggleBlackWhiteGroup")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ToggleBlackWhiteGroup)
      };

      // The display text "Alt+B" must match the KeyGesture built from Key.B and ModifierKeys.Alt.
      var toggleBlackWhite = new ButtonViewModel(LocalizationKeys.ToggleBlackWhite.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ToggleBlackWhite),
        Command = new DelegateCommand(this.ToggleBlackWhite),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ToggleBlackWhite.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ToggleBlackWhite.ToString())
        , ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ToggleBlackWhiteTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ToggleBlackWhiteTipDescription)
        ,
        InputGesture = (InputGesture)new KeyGesture(Key.B, ModifierKeys.Alt),
        InputGestureText = "Alt+B"
      };

      blackWhiteGroup.Items.Add(toggleBlackWhite);

      return blackWhiteGroup;
    }

    /// <summary>
    /// Builds three buttons that run SetCameraState, Export and SnapShot, in that order.
    /// </summary>
    private GroupViewModel CreateCameraStateGroupViewModel()
    {
      var cameraStateGroup = new GroupViewModel("CameraStateGroup")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.CameraStateGroup)
      };

      var setCameraState = new ButtonViewModel(LocalizationKeys.SetCameraState.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SetCameraState),
        Command = new DelegateCommand(this.SetCameraState),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SetCameraState.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SetCameraState.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SetCameraStateTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SetCameraStateTipDescription)
      };

      var export = new ButtonViewModel(LocalizationKeys.Export.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.Export),
        Command = new DelegateCommand(this.Export),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Export.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.Export.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ExportTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ExportTipDescription),
      };

      var snapShot = new ButtonViewModel(LocalizationKeys.SnapShot.ToString())
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SnapShot),
        Command = new DelegateCommand(this.SnapShot),
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SnapShot.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.SnapShot.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SnapShotTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SnapShotTipDescription),
      };

      cameraStateGroup.Items.Add(setCameraState);
      cameraStateGroup.Items.Add(export);
      cameraStateGroup.Items.Add(snapShot);

      return cameraStateGroup;
    }


    /// <summary>
    /// Builds three toggles that form one exclusive choice over SelectionMode. Each setter ignores
    /// b and assigns its own mode, as the camera mode toggles do.
    /// </summary>
    private GroupViewModel CreateSelectionModeViewModel()
    {
      var selectionModeGroup = new GroupViewModel("SelectionModeGroup")
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.SelectionModeGroup)
      };

      // Active only while SelectionMode is Concept. Clicking it sets Concept even when it is
      // already active.
      var conceptSelection = new ToggleButtonViewModel(LocalizationKeys.ConceptSelection.ToString(), () => this.SelectionMode == Visualization.SelectionMode.Concept, b => this.SelectionMode = Visualization.SelectionMode.Concept)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ConceptSelection),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ConceptSelection.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.ConceptSelection.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ConceptSelectionTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.ConceptSelectionTipDescription),
      };

      // Part-level counterpart of the concept toggle.
      var partSelection = new ToggleButtonViewModel(LocalizationKeys.PartSelection.ToString(), () => this.SelectionMode == Visualization.SelectionMode.Part, b => this.SelectionMode = Visualization.SelectionMode.Part)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PartSelection),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.PartSelection.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.PartSelection.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PartSelectionTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PartSelectionTipDescription),
      };
      // Point-level counterpart. The id and icon key come from PointSelection.ToString(), like the
      // others.
      var pointSelection = new ToggleButtonViewModel(LocalizationKeys.PointSelection.ToString(), () => this.SelectionMode == Visualization.SelectionMode.Point, b => this.SelectionMode = Visualization.SelectionMode.Point)
      {
        Label = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PointSelection),
        Command = ApplicationCommands.NotACommand,
        ImageSourceLarge = IconProvider.GetIcon(iconAssembly, LocalizationKeys.PointSelection.ToString()),
        ImageSourceSmall = IconProvider.GetIcon(iconAssembly, LocalizationKeys.PointSelection.ToString()),
        ScreenTipHeader = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PointSelectionTipHeader),
        ScreenTipDescription = this.GetLocalizedString(typeof(OneGraphicsVisualizationViewModel), LocalizationKeys.PointSelectionTipDescription),
      };


      selectionModeGroup.Items.Add(conceptSelection);
      selectionModeGroup.Items.Add(partSelection);
      selectionModeGroup.Items.Add(pointSelection);

      return selectionModeGroup;
    }

    #endregion

    #region ContextMenuItems

    /// <summary>
    /// Builds the menu from two preferences, both false by default. With both off, no items are
    /// added and the method returns null.
    /// </summary>
    private IList<MenuItemViewModel> CreateContextMenuItems()
    {
      var contextMenu = new MenuItemViewModel(this, this);

      // The visibility group adds five commands: show all, hide all, show complement, show
      // selection only and hide selection.
      if (this.PreferencesService.Get<bool>(PreferenceKeys.OneGraphicsVisualizationShowVisibilityCommands, false))
      {

        contextMenu.Add(LocalizationKeys.ShowAll, VisibilityCommands.ShowAll);
        contextMenu.Add(LocalizationKeys.HideAll, VisibilityCommands.HideAll);
        contextMenu.Add(LocalizationKeys.ShowComplement, VisibilityCommands.ShowComplement);
        contextMenu.Add(LocalizationKeys.ShowSelectionOnly, VisibilityCommands.ShowSelectionOnly);
        contextMenu.Add(LocalizationKeys.HideSelection, VisibilityCommands.HideSelection);
      }

      if (this.PreferencesService.Get<bool>(PreferenceKeys.OneGraphicsVisualizationShowSelectionCommands, false))
      {
        // TryAddSeparator is called before the selection commands so they are set apart from any
        // visibility items above them.
        contextMenu.TryAddSeparator();
        contextMenu.Add(LocalizationKeys.SelectAll, SelectionCommands.SelectAll);
        contextMenu.Add(LocalizationKeys.SelectNone, SelectionCommands.SelectNone);
        contextMenu.Add(LocalizationKeys.SelectComplement, SelectionCommands.SelectComplement);
      }

      // Returns null instead of an empty list. With both preferences false, Count is 0 and the
      // result is null, so callers of ContextMenuItems must handle null.
      return contextMenu.Items.Count > 0 ? contextMenu.Items : null;
    }

    #endregion

    private bool CanCopy()
    {
      return false;
    }

    private bool CanCut()
    {
      return false;
    }

    private void Copy()
    {
    }

    private void Cut()
    {
    }

    /// <summary>
    /// Each member is passed to GetLocalizedString or FormatLocalizedString. For ribbon items, its
    /// ToString() is also the item id and the icon key, so renaming a member changes all three
    /// lookups at once.
    /// </summary>
    private enum LocalizationKeys
    {
      Title,
      ShowAll,
      ShowComplement,
      ShowSelectionOnly,
      HideSelection,
      HideAll,
      /// <summary>
      /// Read only by GetExportFilter.
      /// </summary>
      ExportFilter,
      SelectAll,
      SelectNone,
      SelectComplement,
      /// <summary>
      /// Passed to FormatLocalizedString together with the concept name while ShowConceptCore
      /// renders.
      /// </summary>
      RenderingStatus,
      /// <summary>
      /// Label of the contextual tab group. The group's identifier is the separate
      /// VisualizationControlContextualTabGroup constant.
      /// </summary>
      ContextualTabGroup,
      VisualizationControlTab,
      SyncSelectionGroup,
      SyncSelection,
      SyncSelectionTipHeader,
      SyncSelectionTipDescription,
      CameraModeGroup,
      Rotate,
      RotateTipHeader,
      RotateTipDescription,
      Zoom,
      ZoomTipHeader,
      ZoomTipDescription,
      Pan,
      PanTipHeader,
      PanTipDescription,
      ZoomRectangle,
      ZoomRectangleTipHeader,
      ZoomRectangleTipDescription,
      ZoomExtents,
      ZoomExtentsTipHeader,
      ZoomExtentsTipDescription,
      SynchronizeCamera,
      SynchronizeCameraTipHeader,
      SynchronizeCameraTipDescription,
      RotationModeGroup,
      RotationModeTrackball,
      RotationModeTrackballTipHeader,
      RotationModeTrackballTipDescription,
      RotationModeTurntable,
      RotationModeTurntableTipHeader,
      RotationModeTurntableTipDescription,
      IsInertiaEnabled,
      IsInertiaEnabledTipHeader,
      IsInertiaEnabledTipDescription,
      ViewModeGroup,
      TopView,
      TopViewTipHeader,
      TopViewTipDescription,
      SideView,
      SideViewTipHeader,
      SideViewTipDescription,
      FrontView,
      FrontViewTipHeader,
      FrontViewTipDescription,
      ResetView,
      ResetViewTipHeader,
      ResetViewTipDescription,
      ToggleBlackWhiteGroup,
      ToggleBlackWhite,
      ToggleBlackWhiteTipHeader,
      ToggleBlackWhiteTipDescription,
      CameraStateGroup,
      SetCameraState,
      SetCameraStateTipHeader,
      SetCameraStateTipDescription,
      Export,
      ExportTipHeader,
      ExportTipDescription,
      SnapShot,
      SnapShotTipHeader,
      SnapShotTipDescription,
      ConceptSelection,
      ConceptSelectionTipHeader,
      ConceptSelectionTipDescription,
      PartSelection,
      PartSelectionTipHeader,
      PartSelectionTipDescription,
      PointSelection,
      SelectionModeGroup,
      PointSelectionTipHeader,
      PointSelectionTipDescription,
    }
  }
}
