/*
 * A WPF view model that shows renderable concepts in a 3D scene and builds the controls around it.
 * The constructor sets up a root composite model with three child containers: opaque, transparent
 * and content. ShowConcept renders a concept into a fresh RenderContext and files its models into
 * the opaque or transparent container; HideModels, ClearModels and GetModels read and change those
 * same two containers. Camera and rotation settings are read from and written to the preferences
 * service, and HandlePreferencesChanged re-raises their change notifications. The rest builds the
 * ribbon contextual tab, the standard command bindings and a context menu whose sections depend on
 * preferences.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Graphics.Wpf;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.PresentationCore.Actipro;
using GALDALOR.Sesam.Commons.Workbench.UI;
using GALDALOR.Sesam.Commons.Workbench.UI.Visualization;
using Model = GALDALOR.Commons.Graphics.Model;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf
{
	public class WpfVisualizationViewModel : VisualizationViewModel
	{
		/// <summary>
		/// Id of the single ribbon tab that CreateContextualTabs adds to the contextual group.
		/// </summary>
		private const string VisualizationControlTab = "VisualizationControlTab";
		/// <summary>
		/// Id of the contextual tab group returned by CreateContextualTabs, which is created
		/// already active.
		/// </summary>
		private const string VisualizationControlContextualTabGroup = "VisualizationControlContextualTabGroup";

		/// <summary>
		/// Container for every opaque model produced by ShowConcept; HideModels removes from it,
		/// ClearModels empties it and GetModels enumerates it first.
		/// </summary>
		private readonly CompositeModel opaqueModel;
		/// <summary>
		/// Container for every transparent model produced by ShowConcept. It is built with true as
		/// its second constructor argument, unlike the other containers, and is added to the root
		/// after the opaque container.
		/// </summary>
		private readonly CompositeModel transparentModel;

		public WpfVisualizationViewModel(
			ILocalizationService localizationService,
			IViewManager viewManager,
			IEventAggregator eventAggregator,
			IWorkspaceService workspaceService,
			ISaveFileDialogService saveFileDialogService,
			IScriptingEnvironment scriptingEnvironment,
			IDispatcherService dispatcherService,
            IPreferencesService preferencesService) :
			base(localizationService, viewManager, eventAggregator, preferencesService, workspaceService, saveFileDialogService, dispatcherService, scriptingEnvironment)
		{
			// The title comes from the same key that GetDefaultTitle returns, so the initial title
			// matches the default one.
			this.Title = this.GetLocalizedString(LocalizationKeys.Title);

			// The factory has to exist before any CompositeModel below, because each container and
			// the selection material is built with it.
			this.GraphicsFactory = new WpfGraphicsFactory();

			// Root model that holds the three containers created next; it is built with false, the
			// same as the opaque and content containers.
			this.Model = new CompositeModel(this.GraphicsFactory, false);

			// Only this container is constructed with true, which marks it as the transparent one.
			this.transparentModel = new CompositeModel(this.GraphicsFactory, true);
			this.opaqueModel = new CompositeModel(this.GraphicsFactory, false);
			this.ContentModel = new CompositeModel(this.GraphicsFactory, false);

			// Order matters: opaque children come before transparent ones in the root, which is
			// the usual requirement in WPF 3D for blending transparent surfaces over geometry
			// already drawn. ContentModel is added last and is not touched by ShowConcept,
			// HideModels or GetModels here.
			this.Model.Add(this.opaqueModel);
			this.Model.Add(this.transparentModel);
			this.Model.Add(this.ContentModel);

			// Setup selection visualization.
			this.SelectionManager.SelectionMaterial = new ColorMaterial(GraphicsFactory, Colors.Yellow);
			// The selection material and the plain selection color are both set to yellow, so
			// selected models look the same whichever of the two a renderer uses.
			this.SelectionManager.SelectionColor = Colors.Yellow;

			// Setup standard command bindings.
			var bindings = new CommandBindingCollection();
			// Cut and Copy pair with CanCut and CanCopy, which always return false, so these two
			// bindings never allow execution.
			bindings.Add(new DelegateCommandBinding(ApplicationCommands.Cut, this.Cut, this.CanCut));
			bindings.Add(new DelegateCommandBinding(ApplicationCommands.Copy, this.Copy, this.CanCopy));
			bindings.Add(new DelegateCommandBinding(ApplicationCommands.Delete, this.Delete, this.CanDelete));
			// Both visibility bindings act on GetSelectedConcepts at the moment the command runs,
			// and are enabled only while HasSelection is true.
			bindings.Add(new DelegateCommandBinding(VisibilityCommands.ShowSelectionOnly, () => this.ViewSettings.ShowSelectionOnly(this.GetSelectedConcepts()), this.HasSelection));
			bindings.Add(new DelegateCommandBinding(VisibilityCommands.HideSelection, () => this.ViewSettings.SetVisibility(this.GetSelectedConcepts(), false), this.HasSelection));
			// SelectAll, SelectComplement and ToggleBlackWhite are bound without a can-execute
			// delegate, unlike SelectNone, which also needs HasSelection.
			bindings.Add(new DelegateCommandBinding(SelectionCommands.SelectAll, this.SelectAll));
			bindings.Add(new DelegateCommandBinding(SelectionCommands.SelectNone, this.SelectNone, this.HasSelection));
			bindings.Add(new DelegateCommandBinding(SelectionCommands.SelectComplement, this.SelectComplement));
			bindings.Add(new DelegateCommandBinding(ViewCommands.ToggleBlackWhite, this.ToggleBlackWhite));
			// Assigned once; the private setter means the collection is replaced only here, so
			// further bindings must be added above.
			this.CommandBindings = bindings;
		}

		/// <summary>
		/// Read straight from preferences on every access, with no cached copy;
		/// HandlePreferencesChanged raises the notification so bindings re-read it.
		/// </summary>
		public bool RotateAroundMouseDownPoint
		{
			get
			{
				return this.PreferencesService.Get<bool>(PreferenceKeys.RotateAroundPoint);
			}
		}

		/// <summary>
		/// Converts between two enums that share this name: the workbench preference enum that is
		/// stored and the graphics enum that is exposed.
		/// </summary>
		public GALDALOR.Commons.Graphics.RotationMode RotationMode
		{
			get
			{
				// Turntable is passed along with the key, and any stored value other than
				// Turntable maps to Trackball. For example, a stored Turntable yields graphics
				// Turntable, and a stored Trackball yields graphics Trackball.
				return this.PreferencesService.Get<GALDALOR.Sesam.Commons.Workbench.UI.RotationMode>(PreferenceKeys.RotationMode, GALDALOR.Sesam.Commons.Workbench.UI.RotationMode.Turntable) != GALDALOR.Sesam.Commons.Workbench.UI.RotationMode.Turntable ? GALDALOR.Commons.Graphics.RotationMode.Trackball : GALDALOR.Commons.Graphics.RotationMode.Turntable;
			}

			set
			{
				// Inverse mapping: graphics Turntable is stored as workbench Turntable and every
				// other value as Trackball, so a round trip through get and set keeps the value.
				var rotationMode = value == GALDALOR.Commons.Graphics.RotationMode.Turntable ? GALDALOR.Sesam.Commons.Workbench.UI.RotationMode.Turntable : GALDALOR.Sesam.Commons.Workbench.UI.RotationMode.Trackball;
				this.PreferencesService.Set(PreferenceKeys.RotationMode, rotationMode);
				// The preference is written before the notification is raised, so a listener that
				// reads RotationMode again gets the new value.
				this.RaisePropertyChanged(() => this.RotationMode);
			}
		}

		public CommandBindingCollection CommandBindings
		{
			get;
			private set;
		}

		public IList<MenuItemViewModel> ContextMenuItems
		{
			get
			{
				// A new menu is built on every read, so the visible menu follows the current
				// preferences once ContextMenuItems is re-raised; it can be null.
				return this.CreateContextMenuItems();
			}
		}

		public bool ZoomAroundMouseDownPoint
		{
			get
			{
				// Like RotateAroundMouseDownPoint, this reads the preference on each access and
				// relies on HandlePreferencesChanged for change notification.
				return this.PreferencesService.Get<bool>(PreferenceKeys.ZoomAroundPoint);
			}
		}

		public override ObservableObject CreateContextualTabs()
		{
			// The group is labeled from the localized ContextualTabGroup key and marked active
			// right away.
			var group = new ContextualTabGroupViewModel(WpfVisualizationViewModel.VisualizationControlContextualTabGroup);
			group.Label = this.GetLocalizedString(LocalizationKeys.ContextualTabGroup);
			group.IsActive = true;

			var tab = new TabViewModel(WpfVisualizationViewModel.VisualizationControlTab);
			tab.Label = this.GetLocalizedString(LocalizationKeys.VisualizationControlTab);
			// KeyTip access text "T" gives the tab a keyboard shortcut in the ribbon.
			tab.KeyTipAccessText = "T";
			// Groups appear on the tab in the order they are added here: sync selection, camera
			// mode, rotation mode, view mode, black and white, then camera state.
			tab.Groups.Add(this.CreateSyncSelectionGroupViewModel());
			tab.Groups.Add(this.CreateCameraModeGroupViewModel());
			tab.Groups.Add(this.CreateRotationModeGroupViewModel());
			tab.Groups.Add(this.CreateViewModeGroupViewModel());
			tab.Groups.Add(this.CreateToggleBlackWhiteGroupViewModel());
			tab.Groups.Add(this.CreateCameraStateGroupViewModel());

			group.Tabs.Add(tab);

			return group;
		}

		protected override string GetDefaultTitle()
		{
			return this.GetLocalizedString(LocalizationKeys.Title);
		}

		/// <summary>
		/// Undoes the container part of ShowConcept for one render context: its transparent and
		/// opaque models leave their containers, and all its models are deselected so the selection
		/// does not keep hidden models.
		/// </summary>
		protected override void HideModels(GALDALOR.Sesam.Commons.ConceptCore.RenderContext rc)
		{
			foreach (var model in rc.TransparentModels)
			{
				this.transparentModel.Remove(model);
			}

			foreach (var model in rc.OpaqueModels)
			{
				this.opaqueModel.Remove(model);
			}

			// Deselection uses rc.Models, the full set, while the removals above go by category.
			this.SelectionManager.DeSelect(rc.Models);
		}

		protected override void HandlePreferencesChanged(PreferencesChangedMessage m)
		{
			// The base handler runs first, then every preference-backed property here raises a
			// notification so bindings read the new values.
			base.HandlePreferencesChanged(m);
			this.RaisePropertyChanged(() => this.IsInertiaEnabled);
			this.RaisePropertyChanged(() => this.RotationMode);
			this.RaisePropertyChanged(() => this.ZoomAroundMouseDownPoint);
			this.RaisePropertyChanged(() => this.RotateAroundMouseDownPoint);
			// Raising ContextMenuItems makes bindings call the getter again, which rebuilds the
			// menu under the new visibility and selection item preferences.
			this.RaisePropertyChanged(() => this.ContextMenuItems);
		}

		protected override string GetExportFilter()
		{
			return this.GetLocalizedString(LocalizationKeys.ExportFilter);
		}

		protected override void ClearModels()
		{
			// The base class clears first, then both containers here are emptied; ContentModel is
			// not cleared in this override.
			base.ClearModels();
			this.opaqueModel.Clear();
			this.transparentModel.Clear();
		}

		/// <summary>
		/// Yields the opaque children first, then the transparent ones, with the same ordering as
		/// in the root model. ContentModel's children are not included.
		/// </summary>
		protected override IEnumerable<Model> GetModels()
		{
			foreach (var m in this.opaqueModel.Children)
			{
				yield return m;
			}

			foreach (var m in this.transparentModel.Children)
			{
				yield return m;
			}
		}

		/// <summary>
		/// Only concepts that implement IRenderable are drawn; anything else returns at once
		/// without changing the status message or the containers.
		/// </summary>
		protected override void ShowConcept(Concept concept, RenderOptions options = null)
		{
			var r = concept as IRenderable;
			if (r == null)
			{
				return;
			}

			if (options == null)
			{
				// With no options given, fresh options are built from the current ViewSettings for
				// each call.
				options = new RenderOptions(this.ViewSettings);
			}

		    try
		    {
		        // The status message names the concept while it renders and is reset in the
		        // finally block, so it is cleared even if Render or an Add throws.
		        this.RenderingStatusMessage = this.FormatLocalizedString(
		            LocalizationKeys.RenderingStatus,
		            concept.Name);

		        // Each call renders into its own new context, which SetConceptRenderContext stores
		        // for the concept; HideModels later takes such a context to remove exactly these
		        // models.
		        var renderContext = new RenderContext();
		        r.Render(this.GraphicsFactory, renderContext, options);
		        this.SetConceptRenderContext(concept, renderContext);

		        // Selection state is read once for the concept and given to each of its selectable
		        // models, so a re-render keeps the concept's highlight.
		        var isConceptSelected = this.IsConceptSelected(concept);
		        foreach (var model in renderContext.Models)
		        {
		            // Only untagged models get the concept as tag; a tag the renderer set itself
		            // is kept.
		            if (model.Tag == null)
		            {
		                model.Tag = concept;
		            }

		            var selectableModel = model as ISelectableModel;
		            if (selectableModel != null)
		            {
		                selectableModel.IsSelected = isConceptSelected;
		            }
		        }
		        // Models are sorted into the containers by the context's TransparentModels and
		        // OpaqueModels lists, not by anything on the model itself.
		        foreach (var transparent in renderContext.TransparentModels)
		        {
		            this.transparentModel.Add(transparent);
		        }
		        foreach (var opaque in renderContext.OpaqueModels)
		        {
		            this.opaqueModel.Add(opaque);
		        }
		    }
		    finally
		    {
		        // Resetting to null ends the rendering status whether or not the block above
		        // succeeded.
		        this.RenderingStatusMessage = null;
		    }
		}

		#region Standard Commands

		/// <summary>
		/// Always false, which keeps the Copy binding disabled; Copy itself does nothing.
		/// </summary>
		private bool CanCopy()
		{
			return false;
		}

		/// <summary>
		/// Always false, which keeps the Cut binding disabled; Cut itself does nothing.
		/// </summary>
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

		#endregion

		/// <summary>
		/// Member names serve both as localization keys and, through ToString, as ribbon control
		/// ids and icon names, so renaming a member changes all three lookups.
		/// </summary>
		private enum LocalizationKeys
		{
			Title,
			ShowAll,
			ShowComplement,
			ShowSelectionOnly,
			HideSelection,
			HideAll,
			ExportFilter,
			SelectAll,
			SelectNone,
			SelectComplement,
			RenderingStatus,

			/*
			 *  Actipro ribbon localization keys
			 */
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
			SetTarget,
			SetTargetTipHeader,
			SetTargetTipDescription,
			ZoomExtents,
			ZoomExtentsTipHeader,
			ZoomExtentsTipDescription,
			Spin,
			SpinTipHeader,
			SpinTipDescription,
			SynchronizeCamera,
			SynchronizeCameraTipHeader,
			SynchronizeCameraTipDescription,
			RotationModeGroup,
			RotationModeTrackball,
			RotationModeTrackballTipHeader,
			RotationModeTrackballTipDescription,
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
		}

        #region Actipro ribbon UI
        private GroupViewModel CreateSyncSelectionGroupViewModel()
        {
            var syncSelectionGroup = new GroupViewModel("SyncSelectionGroup");
            syncSelectionGroup.Label = this.GetLocalizedString(LocalizationKeys.SyncSelectionGroup);
            // The toggle reads and writes SyncSelection directly through the two lambdas; its
            // command is NotACommand, so state changes go only through the setter.
            var syncSelectionControl = new ToggleButtonViewModel(LocalizationKeys.SyncSelection.ToString(),
                () => this.SyncSelection,
                b => this.SyncSelection = b);
            syncSelectionControl.Label = this.GetLocalizedString(LocalizationKeys.SyncSelection);
            syncSelectionControl.Command = ApplicationCommands.NotACommand;
            // The large and small images come from the same icon name, the SyncSelection member's
            // name, looked up in this class's assembly.
            syncSelectionControl.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SyncSelection.ToString());
            syncSelectionControl.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SyncSelection.ToString());
            syncSelectionControl.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SyncSelectionTipHeader);
            syncSelectionControl.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SyncSelectionTipDescription);
            syncSelectionGroup.Items.Add(syncSelectionControl);

            return syncSelectionGroup;
        }

        private GroupViewModel CreateCameraModeGroupViewModel()
        {
			// Camera mode toggles: rotate, zoom, pan, zoom rectangle and set target each stand for
			// one RightButtonMode value.
			var cameraStateGroup = new GroupViewModel("CameraMode");
            cameraStateGroup.Label = this.GetLocalizedString(LocalizationKeys.CameraModeGroup);

            // The getter is true only when RightButtonMode equals this value, and the setter
            // ignores its bool and always sets the value. Clicking an already active toggle
            // therefore keeps the mode, and the five toggles behave like radio buttons.
            var rotate = new ToggleButtonViewModel(LocalizationKeys.Rotate.ToString(),
                () => this.RightButtonMode == RightButtonMode.Rotate,
                b => this.RightButtonMode = RightButtonMode.Rotate);
            rotate.Label = this.GetLocalizedString(LocalizationKeys.Rotate);
            rotate.Command = ApplicationCommands.NotACommand;
            rotate.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Rotate.ToString());
            rotate.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Rotate.ToString());
            rotate.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.RotateTipHeader);
            rotate.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.RotateTipDescription);

            var zoom = new ToggleButtonViewModel(LocalizationKeys.Zoom.ToString(),
                () => this.RightButtonMode == RightButtonMode.Zoom,
                b => this.RightButtonMode = RightButtonMode.Zoom);
            zoom.Label = this.GetLocalizedString(LocalizationKeys.Zoom);
            zoom.Command = ApplicationCommands.NotACommand;
            zoom.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Zoom.ToString());
            zoom.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Zoom.ToString());
            zoom.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ZoomTipHeader);
            zoom.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ZoomTipDescription);

            var pan = new ToggleButtonViewModel(LocalizationKeys.Pan.ToString(),
                () => this.RightButtonMode == RightButtonMode.Pan,
                b => this.RightButtonMode = RightButtonMode.Pan);
            pan.Label = this.GetLocalizedString(LocalizationKeys.Pan);
            pan.Command = ApplicationCommands.NotACommand;
            pan.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Pan.ToString());
            pan.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Pan.ToString());
            pan.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.PanTipHeader);
            pan.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.PanTipDescription);

            var zoomRectangle = new ToggleButtonViewModel(LocalizationKeys.ZoomRectangle.ToString(),
                () => this.RightButtonMode == RightButtonMode.ZoomRectangle,
                b => this.RightButtonMode = RightButtonMode.ZoomRectangle);
            zoomRectangle.Label = this.GetLocalizedString(LocalizationKeys.ZoomRectangle);
            zoomRectangle.Command = ApplicationCommands.NotACommand;
            zoomRectangle.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ZoomRectangle.ToString());
            zoomRectangle.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ZoomRectangle.ToString());
            zoomRectangle.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ZoomRectangleTipHeader);
            zoomRectangle.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ZoomRectangleTipDescription);

            var setTarget = new ToggleButtonViewModel(LocalizationKeys.SetTarget.ToString(),
                () => this.RightButtonMode == RightButtonMode.SetTarget,
                b => this.RightButtonMode = RightButtonMode.SetTarget);
            setTarget.Label = this.GetLocalizedString(LocalizationKeys.SetTarget);
            setTarget.Command = ApplicationCommands.NotACommand;
            setTarget.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SetTarget.ToString());
            setTarget.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SetTarget.ToString());
            setTarget.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SetTargetTipHeader);
            setTarget.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SetTargetTipDescription);

            // Zoom extents is a plain button bound to a DelegateCommand rather than a toggle,
            // since it is an action and not a mode.
            var zoomExtents = new ButtonViewModel(LocalizationKeys.ZoomExtents.ToString());
            zoomExtents.Label = this.GetLocalizedString(LocalizationKeys.ZoomExtents);
            zoomExtents.Command = new DelegateCommand(this.ZoomExtents);
            zoomExtents.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ZoomExtents.ToString());
            zoomExtents.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ZoomExtents.ToString());
            zoomExtents.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ZoomExtentsTipHeader);
            zoomExtents.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ZoomExtentsTipDescription);
            // The key gesture and the text shown for it are set separately, so changing the key
            // means updating both lines.
            zoomExtents.InputGesture = new KeyGesture(Key.F9);
            zoomExtents.InputGestureText = "F9";

            // Spin and camera synchronization are independent on/off toggles that pass their bool
            // straight to the property, unlike the mode toggles above.
            var spin = new ToggleButtonViewModel(LocalizationKeys.Spin.ToString(),
                () => this.Spin,
                b => this.Spin = b);
            spin.Label = this.GetLocalizedString(LocalizationKeys.Spin);
            spin.Command = ApplicationCommands.NotACommand;
            spin.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Spin.ToString());
            spin.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Spin.ToString());
            spin.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SpinTipHeader);
            spin.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SpinTipDescription);
                                               
            var syncCam = new ToggleButtonViewModel(LocalizationKeys.SynchronizeCamera.ToString(),
                () => this.SynchronizeCamera,
                b => this.SynchronizeCamera = b);
            syncCam.Label = this.GetLocalizedString(LocalizationKeys.SynchronizeCamera);
            syncCam.Command = ApplicationCommands.NotACommand;
            syncCam.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SynchronizeCamera.ToString());
            syncCam.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SynchronizeCamera.ToString());
            syncCam.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SynchronizeCameraTipHeader);
            syncCam.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SynchronizeCameraTipDescription);

            // Items appear in the group in this order, which matches the order they are created
            // in.
            cameraStateGroup.Items.Add(rotate);
            cameraStateGroup.Items.Add(zoom);
            cameraStateGroup.Items.Add(pan);
            cameraStateGroup.Items.Add(zoomRectangle);
            cameraStateGroup.Items.Add(setTarget);
            cameraStateGroup.Items.Add(zoomExtents);
            cameraStateGroup.Items.Add(spin);
            cameraStateGroup.Items.Add(syncCam);

            return cameraStateGroup;
        }

        private GroupViewModel CreateRotationModeGroupViewModel()
        {
            var rotationModeGroup = new GroupViewModel("RotationModeGroup");
            rotationModeGroup.Label = this.GetLocalizedString(LocalizationKeys.RotationModeGroup);

            // The trackball toggle reads and writes the RotationMode property, so its setter goes
            // through the preference conversion and stores Trackball.
            var trackball = new ToggleButtonViewModel(LocalizationKeys.RotationModeTrackball.ToString(),
                () => this.RotationMode == GALDALOR.Commons.Graphics.RotationMode.Trackball,
                b => this.RotationMode = GALDALOR.Commons.Graphics.RotationMode.Trackball);
            trackball.Label = this.GetLocalizedString(LocalizationKeys.RotationModeTrackball);
            trackball.Command = ApplicationCommands.NotACommand;
            trackball.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.RotationModeTrackball.ToString());
            trackball.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.RotationModeTrackball.ToString());
            trackball.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.RotationModeTrackballTipHeader);
            trackball.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.RotationModeTrackballTipDescription);

            // Inertia toggles IsInertiaEnabled directly; HandlePreferencesChanged also raises
            // IsInertiaEnabled, so the toggle updates when preferences change elsewhere.
            var inertia = new ToggleButtonViewModel(LocalizationKeys.IsInertiaEnabled.ToString(),
                () => this.IsInertiaEnabled,
                b => this.IsInertiaEnabled = b);
            inertia.Label = this.GetLocalizedString(LocalizationKeys.IsInertiaEnabled);
            inertia.Command = ApplicationCommands.NotACommand;
            inertia.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.IsInertiaEnabled.ToString());
            inertia.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.IsInertiaEnabled.ToString());
            inertia.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.IsInertiaEnabledTipHeader);
            inertia.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.IsInertiaEnabledTipDescription);

            rotationModeGroup.Items.Add(inertia);

            return rotationModeGroup;
        }

        private GroupViewModel CreateViewModeGroupViewModel()
        {
            var viewModeGroup = new GroupViewModel("ViewModeGroup");
            viewModeGroup.Label = this.GetLocalizedString(LocalizationKeys.ViewModeGroup);

            // The three view buttons each call a view method and carry function key shortcuts: F8
            // top, F7 side, F6 front.
            var topView = new ButtonViewModel(LocalizationKeys.TopView.ToString());
            topView.Label = this.GetLocalizedString(LocalizationKeys.TopView);
            topView.Command = new DelegateCommand(this.SetTopView);
            topView.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.TopView.ToString());
            topView.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.TopView.ToString());
            topView.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.TopViewTipHeader);
            topView.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.TopViewTipDescription);
            topView.InputGesture = new KeyGesture(Key.F8);
            topView.InputGestureText = "F8";

            var sideView = new ButtonViewModel(LocalizationKeys.SideView.ToString());
            sideView.Label = this.GetLocalizedString(LocalizationKeys.SideView);
            sideView.Command = new DelegateCommand(this.SetSideView);
            sideView.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SideView.ToString());
            sideView.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SideView.ToString());
            sideView.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SideViewTipHeader);
            sideView.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SideViewTipDescription);
            sideView.InputGesture = new KeyGesture(Key.F7);
            sideView.InputGestureText = "F7";

            var frontView = new ButtonViewModel(LocalizationKeys.FrontView.ToString());
            frontView.Label = this.GetLocalizedString(LocalizationKeys.FrontView);
            frontView.Command = new DelegateCommand(this.SetFrontView);
            frontView.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.FrontView.ToString());
            frontView.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.FrontView.ToString());
            frontView.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.FrontViewTipHeader);
            frontView.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.FrontViewTipDescription);
            frontView.InputGesture = new KeyGesture(Key.F6);
            frontView.InputGestureText = "F6";

            // Reset view has no key gesture, unlike the three fixed views.
            var resetView = new ButtonViewModel(LocalizationKeys.ResetView.ToString());
            resetView.Label = this.GetLocalizedString(LocalizationKeys.ResetView);
            resetView.Command = new DelegateCommand(this.ResetView);
            resetView.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ResetView.ToString());
            resetView.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ResetView.ToString());
            resetView.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ResetViewTipHeader);
            resetView.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ResetViewTipDescription);

            // Display order is side, front, top, reset, which is not the order the buttons are
            // created in.
            viewModeGroup.Items.Add(sideView);
            viewModeGroup.Items.Add(frontView);
            viewModeGroup.Items.Add(topView);
            viewModeGroup.Items.Add(resetView);

            return viewModeGroup;
        }

        private GroupViewModel CreateToggleBlackWhiteGroupViewModel()
        {
            var toggleBlackWhiteGroup = new GroupViewModel("ToggleBlackWhiteGroup");
            toggleBlackWhiteGroup.Label = this.GetLocalizedString(LocalizationKeys.ToggleBlackWhiteGroup);

            // Bound to the same ToggleBlackWhite method as ViewCommands.ToggleBlackWhite in the
            // constructor's command bindings, with Alt+B as its shortcut here.
            var toggleBlackWhite = new ButtonViewModel(LocalizationKeys.ToggleBlackWhite.ToString());
            toggleBlackWhite.Label = this.GetLocalizedString(LocalizationKeys.ToggleBlackWhite);
            toggleBlackWhite.Command = new DelegateCommand(this.ToggleBlackWhite);
            toggleBlackWhite.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ToggleBlackWhite.ToString());
            toggleBlackWhite.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.ToggleBlackWhite.ToString());
            toggleBlackWhite.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ToggleBlackWhiteTipHeader);
            toggleBlackWhite.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ToggleBlackWhiteTipDescription);
            toggleBlackWhite.InputGesture = new KeyGesture(Key.B, ModifierKeys.Alt);
            toggleBlackWhite.InputGestureText = "Alt+B";

            toggleBlackWhiteGroup.Items.Add(toggleBlackWhite);

            return toggleBlackWhiteGroup;
        }

        private GroupViewModel CreateCameraStateGroupViewModel()
        {
            var cameraStateGroup = new GroupViewModel("CameraStateGroup");
            cameraStateGroup.Label = this.GetLocalizedString(LocalizationKeys.CameraStateGroup);

            // Camera state, export and snapshot are plain buttons, each bound to the method of the
            // same name through a DelegateCommand.
            var setCameraState = new ButtonViewModel(LocalizationKeys.SetCameraState.ToString());
            setCameraState.Label = this.GetLocalizedString(LocalizationKeys.SetCameraState);
            setCameraState.Command = new DelegateCommand(this.SetCameraState);
            setCameraState.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SetCameraState.ToString());
            setCameraState.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SetCameraState.ToString());
            setCameraState.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SetCameraStateTipHeader);
            setCameraState.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SetCameraStateTipDescription);

            var exp = new ButtonViewModel(LocalizationKeys.Export.ToString());
            exp.Label = this.GetLocalizedString(LocalizationKeys.Export);
            exp.Command = new DelegateCommand(this.Export);
            exp.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Export.ToString());
            exp.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.Export.ToString());
            exp.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ExportTipHeader);
            exp.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ExportTipDescription);

            var snapShot = new ButtonViewModel(LocalizationKeys.SnapShot.ToString());
            snapShot.Label = this.GetLocalizedString(LocalizationKeys.SnapShot);
            snapShot.Command = new DelegateCommand(this.SnapShot);
            snapShot.ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SnapShot.ToString());
            snapShot.ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, LocalizationKeys.SnapShot.ToString());
            snapShot.ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SnapShotTipHeader);
            snapShot.ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SnapShotTipDescription);

            // Items are shown in this order: set camera state, export, snapshot.
            cameraStateGroup.Items.Add(setCameraState);
            cameraStateGroup.Items.Add(exp);
            cameraStateGroup.Items.Add(snapShot);

            return cameraStateGroup;
        }
        
        private IList<MenuItemViewModel> CreateContextMenuItems()
		{
			// The same instance is passed twice to the menu item constructor.
			var menu = new MenuItemViewModel(this, this);
			// Each of the two sections is controlled by its own preference, so either, both or
			// neither may appear.
			if (this.PreferencesService.Get<bool>(PreferenceKeys.ShowVisualizationContextMenuVisibilityItems))
			{
				// The entries are given a localization key and a routed command; ShowSelectionOnly
				// and HideSelection match bindings in the constructor's CommandBindings.
				menu.Add(LocalizationKeys.ShowAll, VisibilityCommands.ShowAll);
				menu.Add(LocalizationKeys.HideAll, VisibilityCommands.HideAll);
				menu.Add(LocalizationKeys.ShowComplement, VisibilityCommands.ShowComplement);
				menu.Add(LocalizationKeys.ShowSelectionOnly, VisibilityCommands.ShowSelectionOnly);
				menu.Add(LocalizationKeys.HideSelection, VisibilityCommands.HideSelection);
			}
			if (this.PreferencesService.Get<bool>(PreferenceKeys.ShowVisualizationContextMenuSelectionItems))
			{
				// A separator is requested before the selection entries, including when the
				// visibility section was skipped.
				menu.TryAddSeparator();
				menu.Add(LocalizationKeys.SelectAll, SelectionCommands.SelectAll);
				menu.Add(LocalizationKeys.SelectNone, SelectionCommands.SelectNone);
				menu.Add(LocalizationKeys.SelectComplement, SelectionCommands.SelectComplement);
			}
			// With both preferences off the menu has no items, and null is returned instead of an
			// empty list.
			return menu.Items.Count > 0 ? menu.Items : null;
		}
        #endregion

    }
}
