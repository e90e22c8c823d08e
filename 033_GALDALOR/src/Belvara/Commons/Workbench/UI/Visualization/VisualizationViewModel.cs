/*
 * Drives a 3D view of workspace concepts. It owns a scene with two children: one built by the
 * subclass for concepts, and one holding the grid and the input coordinate system. Camera,
 * projection, background and title are kept in step with the ViewSetting that is the document's
 * concept, and concept redraws are queued through a notification worker that runs RefreshConcept,
 * which hides and reshows a concept through the subclass's Core methods on the dispatcher. Model
 * selection in SelectionManager is mapped back to concepts by walking model tags, kept in a
 * concept set and exchanged with other views through the event aggregator, with handlers detached
 * while selection is set in code so it isn't echoed back. Camera moves are published to and
 * applied from other views when SynchronizeCamera is on, and gesture handlers are rebuilt whenever
 * the selection, rotation or right-button setting changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Belvara.Commons.ApplicationCore;
using GALDALOR.Belvara.Commons.ConceptCore;
using GALDALOR.Belvara.Commons.PresentationCore;
using GALDALOR.Belvara.Commons.Workbench.UI.Visualization;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using QuantityTypes;
using Color = OBBEBEX.One.Graphics.Color;
using Colors = OBBEBEX.One.Graphics.Colors;

namespace GALDALOR.Belvara.Commons.Workbench.UI.Visualization
{
	public abstract partial class VisualizationViewModel : DocumentViewModel, IViewSettingsProvider
	{
		#region Members

		/// <summary>
		/// Container for mapping Concepts to models.
		/// </summary>
		private readonly Dictionary<Concept, RenderContext> conceptToRenderContextMap = new Dictionary<Concept, RenderContext>();

		/// <summary>
		/// Queues concepts for RefreshConcept; InvalidateConcept feeds it and HandleDocumentClosed
		/// stops it.
		/// </summary>
		private readonly NotificationWorker<Concept> conceptUpdateWorker;
		private readonly IDispatcherService dispatcherService;
		private readonly ISaveFileDialogService saveFileDialogService;
		private readonly IScriptingEnvironment scriptingEnvironment;
		private readonly IExceptionService exceptionService;
		private readonly IWorkspaceService workspaceService;

		/// <summary>
		/// Queues selection messages from other views for ProcessSelectionChanged;
		/// HandleSelectionChanged only feeds it while SyncSelection is on.
		/// </summary>
		private readonly NotificationWorker<SelectionChangedMessage> selectionChangedNotificationWorker;

		/// <summary>
		/// Container for selected concepts.
		/// </summary>
		private readonly HashSet<Concept> selectedConcepts = new HashSet<Concept>();
		private readonly IEventAggregator eventAggregator;

		/// <summary>
		/// Added to the gesture manager once in the constructor; its handler is set only in Point
		/// selection mode and cleared in the others.
		/// </summary>
		private readonly MouseHoverGestureRecognizer hoverRecognizer = new MouseHoverGestureRecognizer();

		private Cursor cursor;
		private string renderingStatusMessage;
		private RightButtonMode rightButtonMode;
		private bool spin;
		private bool syncSelection;
		private bool synchronizeCamera;
		private CompositeModel model;
		private CompositeModel conceptsContentModel;
		private CompositeModel viewSettingsContentModel;
		private Camera camera;
		/// <summary>
		/// Cleared while another view's camera is being applied, so the camera's own change events
		/// don't publish that pose again.
		/// </summary>
		private bool isCameraSynchronizationEnabled = true;
		/// <summary>
		/// Cleared by SetCameraState while it writes the camera into ViewSettings, so
		/// ConceptPropertyChanged ignores those writes instead of pushing them back into the
		/// control mid-copy.
		/// </summary>
		private bool isViewsettingsSynchronizationEnabled = true;

		#endregion Members

		#region Properties

		/// <summary>
		/// Direct cast of the service's current workspace, so a workspace of another type throws
		/// InvalidCastException.
		/// </summary>
		public WorkspaceBase Workspace
		{
			get
			{
				return (WorkspaceBase)this.workspaceService.GetCurrentWorkspace();
			}
		}

		public SelectionManager SelectionManager { get; }

		public DefaultGestureManager GestureManager { get; }

		/// <summary>
		/// Created on first read by CreateCamera, which stores it and hooks its change events;
		/// later reads return the same instance.
		/// </summary>
		public Camera Camera
		{
			get
			{
				return this.camera ?? this.CreateCamera();
			}
		}

		/// <summary>
		/// Label color follows the brightness of the bottom (or single) background color: an HSV
		/// value above 0.5, such as white at 1.0, gives black labels, while black at 0 gives white.
		/// </summary>
		public Color CoordinateSystemLabelColor
		{
			get
			{
				return this.GetBackgroundBottomColor().ToHsv().Value > 0.5
					? Colors.Black : Colors.White;
			}
		}

		/// <summary>
		/// True when there are no ViewSettings, so a view without settings still shows the axes.
		/// </summary>
		public bool ShowCoordinateSystem
		{
			get
			{
				return this.ViewSettings == null || this.ViewSettings.ShowCoordinateSystem;
			}
		}

		/// <summary>
		/// Stored as a preference defaulting to false; the setter rebuilds the gesture options so
		/// the change takes effect at once.
		/// </summary>
		public bool IsInertiaEnabled
		{
			get
			{
				return this.PreferencesService.Get<bool>(PreferenceKeys.IsInertiaEnabled, false);
			}

			set
			{
				this.PreferencesService.Set<bool>(PreferenceKeys.IsInertiaEnabled, value);
				this.RaisePropertyChanged(nameof(this.IsInertiaEnabled));
				this.UpdateGestureManager();
			}
		}

		/// <summary>
		/// When the application hides rotation modes the getter reports Trackball whatever
		/// preference is stored.
		/// </summary>
		public RotationMode RotationMode
		{
			get
			{
				if (this.ApplicationConstants.HideVisualizationViewRotationModes)
				{
					return RotationMode.Trackball;
				}

				return this.PreferencesService.Get<RotationMode>(PreferenceKeys.RotationMode, RotationMode.Turntable);
			}

			set
			{
				// Compares with the getter, so while rotation modes are hidden, setting Trackball
				// does nothing.
				if (this.RotationMode == value)
				{
					return;
				}

				this.PreferencesService.Set<RotationMode>(PreferenceKeys.RotationMode, value);
				this.RaisePropertyChanged(nameof(this.RotationMode));
				this.UpdateGestureManager();

				// Turntable rotates about the Z axis (see UpdateGestureManager), so the camera's
				// up vector is snapped to Z to match.
				if (value == RotationMode.Turntable)
				{
					this.MakeSureUpVectorIsZ();
				}
			}
		}

		public SelectionMode SelectionMode
		{
			get
			{
				return this.PreferencesService.Get<SelectionMode>(PreferenceKeys.SelectionMode, SelectionMode.Object);
			}

			set
			{
				if (this.SelectionMode == value)
				{
					return;
				}

				// Selection is cleared before the preference changes, so nothing picked under the
				// old mode stays selected once the click handlers are swapped.
				this.SelectNone();
				this.PreferencesService.Set<SelectionMode>(PreferenceKeys.SelectionMode, value);
				this.RaisePropertyChanged(nameof(this.SelectionMode));
				this.UpdateGestureManager();
			}
		}

		public IVisualizationView VisualizationControl { get; set; }

		/// <summary>
		/// Black with no ViewSettings, the top gradient color when a gradient is on, else the
		/// single background color; GetBackgroundTopColor differs by giving Undefined with no
		/// settings.
		/// </summary>
		public Color BackgroundTopColor
		{
			get
			{
				if (this.ViewSettings == null)
				{
					return Colors.Black;
				}

				if (this.ViewSettings.BackgroundGradient)
				{
					return this.ViewSettings.BackgroundTopColor;
				}

				return this.ViewSettings.BackgroundColor;
			}
		}

		/// <summary>
		/// Same rules as BackgroundTopColor, using the bottom gradient color.
		/// </summary>
		public Color BackgroundBottomColor
		{
			get
			{
				if (this.ViewSettings == null)
				{
					return Colors.Black;
				}

				if (this.ViewSettings.BackgroundGradient)
				{
					return this.ViewSettings.BackgroundBottomColor;
				}

				return this.ViewSettings.BackgroundColor;
			}
		}

		public Cursor Cursor
		{
			get
			{
				return this.cursor;
			}

			set
			{
				this.SetValue(ref this.cursor, value, nameof(this.Cursor));
			}
		}

		/// <summary>
		/// Until this is set, Model returns null and UpdateModel and UpdateViewSettingsContentCore
		/// do nothing.
		/// </summary>
		public IGraphicsFactory GraphicsFactory { protected get; set; }

		/// <summary>
		/// Builds the scene tree on the first read after GraphicsFactory is set: a root holding the
		/// subclass's concept model and a model for view-settings content, plus the yellow
		/// selection material. Every read, not only the first, also runs UpdateModel and
		/// UpdateView, which clear and requeue all concepts and push the camera from ViewSettings.
		/// </summary>
		public CompositeModel Model
		{
			get
			{
				var factory = this.GraphicsFactory;
				if (factory == null)
				{
					return null;
				}

				if (this.model == null)
				{
					this.model = new CompositeModel(factory);
					this.conceptsContentModel = this.CreateConceptContentModel(factory);
					this.viewSettingsContentModel = new CompositeModel(factory);
					this.model.Add(this.conceptsContentModel);
					this.model.Add(this.viewSettingsContentModel);
					this.ConfigureSelectionManager(factory);
				}

				this.UpdateModel();
				this.UpdateView();
				return this.model;
			}
		}

		public string RenderingStatusMessage
		{
			get
			{
				return this.renderingStatusMessage;
			}

			set
			{
				this.SetValue(ref this.renderingStatusMessage, value, nameof(this.RenderingStatusMessage));
			}
		}

		/// <summary>
		/// Changing it rebuilds gestures; a completed zoom-rectangle gesture sets it back to Rotate
		/// through the handler hooked in the constructor.
		/// </summary>
		public RightButtonMode RightButtonMode
		{
			get
			{
				return this.rightButtonMode;
			}

			set
			{
				this.SetValue(ref this.rightButtonMode, value, nameof(this.RightButtonMode));
				this.UpdateGestureManager();
			}
		}

		public bool Spin
		{
			get
			{
				return this.spin;
			}

			set
			{
				this.SetValue(ref this.spin, value, nameof(this.Spin));
			}
		}

		public bool SyncSelection
		{
			get
			{
				return this.syncSelection;
			}

			set
			{
				this.SetValue(ref this.syncSelection, value, nameof(this.SyncSelection));
			}
		}

		public bool SynchronizeCamera
		{
			get
			{
				return this.synchronizeCamera;
			}

			set
			{
				this.SetValue(ref this.synchronizeCamera, value, nameof(this.SynchronizeCamera));
			}
		}

		public string ViewSubtitle
		{
			get
			{
				return this.ViewSettings?.ViewSubtitle;
			}
		}

		public string ViewTitle
		{
			get
			{
				return this.ViewSettings?.ViewTitle;
			}
		}

		/// <summary>
		/// Automatic is resolved to the ViewSettings background contrast color; Black when there
		/// are no settings.
		/// </summary>
		public Color ViewTitleColor
		{
			get
			{
				if (this.ViewSettings == null)
				{
					return Colors.Black;
				}

				if (this.ViewSettings.ViewTitleColor == Colors.Automatic)
				{
					return this.ViewSettings.GetBackgroundContrastColor();
				}

				return this.ViewSettings.ViewTitleColor;
			}
		}

		/// <summary>
		/// Exposes only the concept content child, not the grid and axes; null until Model has been
		/// read with a factory set.
		/// </summary>
		protected CompositeModel RootModel
		{
			get
			{
				return this.conceptsContentModel;
			}
		}

		protected IPreferencesService PreferencesService { get; }

		protected IApplicationConstants ApplicationConstants { get; }

		#endregion Properties

		#region Constructors

		protected VisualizationViewModel(
			ILocalizationService localizationService,
			IViewManager viewManager,
			IEventAggregator eventAggregator,
			IPreferencesService preferencesService,
			IApplicationConstants applicationConstants,
			IWorkspaceService workspaceService,
			ISaveFileDialogService saveFileDialogService,
			IDispatcherService dispatcherService,
			IScriptingEnvironment scriptingEnvironment,
			IExceptionService exceptionService)
			: base(localizationService, viewManager, eventAggregator)
		{
			this.PreferencesService = preferencesService;
			this.ApplicationConstants = applicationConstants;
			this.workspaceService = workspaceService;
			this.saveFileDialogService = saveFileDialogService;
			this.dispatcherService = dispatcherService;
			this.scriptingEnvironment = scriptingEnvironment;
			this.exceptionService = exceptionService;
			this.eventAggregator = eventAggregator;

			// Both workers call back for the items they queue: selection messages go to
			// ProcessSelectionChanged and concepts to RefreshConcept.
			this.selectionChangedNotificationWorker = new NotificationWorker<SelectionChangedMessage>(
				(m, ct) => this.ProcessSelectionChanged(m), null, null, 100);
			this.conceptUpdateWorker = new NotificationWorker<Concept>(this.RefreshConcept, null, null, 100);
			this.Spin = false;
			// The setter calls UpdateGestureManager, which returns early here because
			// GestureManager is still null.
			this.RightButtonMode = RightButtonMode.Rotate;
			this.SelectionManager = new SelectionManager();
			// SelectionManager raises SelectionChanged to two handlers: this one only calls
			// Invalidate, while the one added next maps models to concepts and is the one detached
			// whenever selection is set in code.
			this.SelectionManager.SelectionChanged += this.HandleSelectionChanged;
			this.SubscribeToSelectedModelsChanged();
			this.GestureManager = new DefaultGestureManager(true);
			// A finished zoom-rectangle drag returns the right button to rotation.
			this.GestureManager.ZoomRectangleGestureHandler.GestureCompleted += (sender, args) => { this.RightButtonMode = RightButtonMode.Rotate; };
			this.GestureManager.Recognizers.Add(this.hoverRecognizer);
			// First real gesture setup, since the earlier RightButtonMode assignment ran before
			// the manager existed.
			this.UpdateGestureManager();
			this.Subscribe<PreferencesChangedMessage>(this.HandlePreferencesChanged);
			this.Subscribe<CameraChangedMessage>(this.HandleCameraChanged);
			this.Subscribe<SelectionChangedMessage>(this.HandleSelectionChanged);
			this.Subscribe<RenderRequestMessage>(this.HandleRenderRequest);
			this.Subscribe<Invalidate3DViewMessage>(this.HandleInvalidate3DView);
			this.Subscribe<ConceptVisibilityChangedMessage>(this.HandleConceptVisibilityChanged);
			this.Subscribe<DocumentClosedMessage>(this.HandleDocumentClosed);
			this.Subscribe<GetSelectedItemsMessage>(this.HandleGetSelectedItemsMessage);
			this.Subscribe<SetSelectedModelsMessage>(this.HandleSetSelectedModelsMessage);
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Name is the current local time as year-month-day_hourminutesecond_millisecond with no
		/// zero padding, then a fixed suffix ending in .png; each part reads DateTime.Now
		/// separately.
		/// </summary>
		public static string GetUniqueFileNameForSnapShot()
		{
			return DateTime.Now.Year.ToString(CultureInfo.InvariantCulture) +
				   '-' + DateTime.Now.Month.ToString(CultureInfo.InvariantCulture) +
				   '-' + DateTime.Now.Day.ToString(CultureInfo.InvariantCulture) + '_' +
				   DateTime.Now.Hour.ToString(CultureInfo.InvariantCulture) +
				   DateTime.Now.Minute.ToString(CultureInfo.InvariantCulture) +
				   DateTime.Now.Second.ToString(CultureInfo.InvariantCulture) + '_' +
				   DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture) + "_HydroDSnapShot.png";
		}

		/// <summary>
		/// Returns quietly when no control is attached yet.
		/// </summary>
		protected void ZoomExtents()
		{
			var visualizationControl = this.VisualizationControl;

			if (visualizationControl == null)
			{
				return;
			}

			visualizationControl.FitModelToView(200);
		}

		/// <summary>
		/// Looks along negative Y with Z up, then fits the model.
		/// </summary>
		protected void SetSideView()
		{
			this.VisualizationControl.FitModelToView(new Vector3D(0, -1, 0), new Vector3D(0, 0, 1), 200);
		}

		/// <summary>
		/// Looks along negative X with Z up, then fits the model.
		/// </summary>
		protected void SetFrontView()
		{
			this.VisualizationControl.FitModelToView(new Vector3D(-1, 0, 0), new Vector3D(0, 0, 1), 200);
		}

		/// <summary>
		/// Looks straight down negative Z with Y as up, then fits the model.
		/// </summary>
		protected void SetTopView()
		{
			this.VisualizationControl.FitModelToView(new Vector3D(0, 0, -1), new Vector3D(0, 1, 0), 200);
		}

		/// <summary>
		/// Restores the default position, directions and field of view with near plane 0.0001 and
		/// far plane 1e6, then fits the model into that camera.
		/// </summary>
		protected void ResetView()
		{
			this.VisualizationControl.SetView(
				PreferenceDefaults.DefaultCameraPosition,
				PreferenceDefaults.DefaultLookDirection,
				PreferenceDefaults.DefaultUpDirection,
				200);

			this.VisualizationControl.SetPerspectiveProjection(
				PreferenceDefaults.DefaultFieldOfView,
				0.0001,
				1e6,
				200);

			this.ZoomExtents();
		}

		/// <summary>
		/// Turns off any gradient and flips the single color: black becomes white and anything else
		/// becomes black. The title color is reset to Automatic so ViewTitleColor follows the new
		/// background.
		/// </summary>
		protected void ToggleBlackWhite()
		{
			if (this.ViewSettings == null)
			{
				return;
			}

			if (this.ViewSettings.BackgroundGradient)
			{
				this.ViewSettings.BackgroundGradient = false;
			}

			if (this.ViewSettings.BackgroundColor == Colors.Black)
			{
				this.ViewSettings.BackgroundColor = Colors.White;
				this.ViewSettings.ViewTitleColor = Colors.Automatic;
			}
			else
			{
				this.ViewSettings.BackgroundColor = Colors.Black;
				this.ViewSettings.ViewTitleColor = Colors.Automatic;
			}
		}

		/// <summary>
		/// Copies the live camera into ViewSettings as unit-bearing values: position and look
		/// direction via ViewSettings.Convert, field of view tagged as degrees, and width and clip
		/// distances multiplied by LengthUnit; a field of view of 45 becomes 45 degrees.
		/// </summary>
		protected void SetCameraState()
		{
			if (this.ViewSettings == null)
			{
				return;
			}

			// Without this flag each assignment below would reach ConceptPropertyChanged and
			// reapply the camera or projection to the control halfway through the copy.
			this.isViewsettingsSynchronizationEnabled = false;
			this.ViewSettings.CameraPosition = this.ViewSettings.Convert(this.Camera.Position);
			this.ViewSettings.LookDirection = this.ViewSettings.Convert(this.Camera.LookDirection);
			this.ViewSettings.UpDirection = this.Camera.UpDirection;
			this.ViewSettings.FieldOfView = (this.Camera.FieldOfView * Angle.Degree);

			this.ViewSettings.OrthographicWidth = this.Camera.Width * this.ViewSettings.LengthUnit;
			this.ViewSettings.FarPlaneDistance = this.Camera.FarPlaneDistance * this.ViewSettings.LengthUnit;
			this.ViewSettings.NearPlaneDistance = this.Camera.NearPlaneDistance * this.ViewSettings.LengthUnit;
			this.isViewsettingsSynchronizationEnabled = true;
		}

		/// <summary>
		/// Uses the subclass's filter with .png as the default extension; nothing is written when
		/// the dialog returns null or false.
		/// </summary>
		protected void Export()
		{
			var filter = this.GetExportFilter();
			this.saveFileDialogService.Filter = filter;
			this.saveFileDialogService.DefaultExtension = ".png";
			var result = this.saveFileDialogService.ShowDialog();

			if (result != null && result.Value)
			{
				this.Export(this.saveFileDialogService.FileName);
			}
		}

		/// <summary>
		/// Exports the current image into a Snapshots folder under the workspace startup directory
		/// and records it as a Picture concept inside the workspace's pictures folder, all in one
		/// undo transaction.
		/// </summary>
		protected void SnapShot()
		{
			try
			{
				using (var undoTransactionScope = new UndoTransactionScope(this.workspaceService.GetCurrentWorkspace().GetUndoRedoService()))
				{
					var picturesFolderCompositeConcept =
						this.GetPicturesFolderCompositeConcept();
					// Without a pictures folder nothing is exported, yet the empty transaction is
					// still completed.
					if (picturesFolderCompositeConcept != null)
					{
						// Null when creation throws; the image is still exported and
						// UpdatePictureConcept then returns without recording it.
						Picture pictureConcept =
							this.CreateNewPictureConcept(picturesFolderCompositeConcept);
						var snapShotDirectoryPath = Path.Combine(
							this.Workspace.StartupDirectory,
							"Snapshots");
						var directoryInfo = new DirectoryInfo(snapShotDirectoryPath);
						if (!directoryInfo.Exists)
						{
							directoryInfo.Create();
						}

						var snapShotPictureFileFullPath = Path.Combine(
							snapShotDirectoryPath,
							GetUniqueFileNameForSnapShot());

						this.VisualizationControl.Export(
							snapShotPictureFileFullPath);

						this.UpdatePictureConcept(
							pictureConcept,
							snapShotPictureFileFullPath);
					}

					undoTransactionScope.Complete();
				}
			}
			catch (Exception e)
			{
				// Any failure is traced and swallowed, and Complete is not reached in that case.
				this.exceptionService.Trace(e);
			}
		}

		/// <summary>
		/// Returns the live set, not a copy; callers that select, deselect or delete while
		/// iterating take ToList first, as Delete and HideSelection do.
		/// </summary>
		protected IEnumerable<Concept> GetSelectedConcepts()
		{
			return this.selectedConcepts;
		}

		protected virtual void HandlePreferencesChanged(PreferencesChangedMessage m)
		{
		}

		protected bool HasSelection()
		{
			return this.GetSelectedConcepts().Any();
		}

		/// <summary>
		/// Marshals ShowConceptCore through dispatcherService.Invoke, so the subclass edits models
		/// on the dispatcher whichever thread calls, including RefreshConcept from the worker.
		/// </summary>
		protected void ShowConcept(Concept concept, RenderOptions options = null)
		{
			this.dispatcherService.Invoke(() => this.ShowConceptCore(concept, options));
		}

		protected void HideConcept(Concept concept)
		{
			this.dispatcherService.Invoke(() => this.HideConceptCore(concept));
		}

		/// <summary>
		/// Deletes from a snapshot of the selection, since each deletion may change the set during
		/// the loop.
		/// </summary>
		protected void Delete()
		{
			foreach (var concept in this.GetSelectedConcepts().ToList())
			{
				this.scriptingEnvironment.Delete(concept);
			}
		}
		/// <summary>
		/// Routes ViewSetting property changes to the narrowest update: rebuilding the grid and
		/// axes, the root transform, the camera pose or projection, re-raising bound properties, or
		/// requeuing every visible concept. The base handler always runs first; the rest is skipped
		/// while SetCameraState is writing.
		/// </summary>
		protected override void ConceptPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.ConceptPropertyChanged(sender, e);

			if (!this.isViewsettingsSynchronizationEnabled)
			{
				return;
			}

			switch (e.PropertyName)
			{
				// The loading condition changes the input-to-global transform, so both the grid
				// and axes and the root transform are rebuilt.
				case "LoadingCondition":
					this.UpdateViewSettingsContent();
					this.UpdateTransform();
					break;
				case "ViewTitle":
					this.RaisePropertyChanged("ViewTitle");
					break;
				case "ViewSubtitle":
					this.RaisePropertyChanged("ViewSubtitle");
					break;
				case "ViewTitleColor":
					this.RaisePropertyChanged("ViewTitleColor");
					break;
				// Background changes alter automatic contrast colors, so the bound colors are
				// re-raised, the grid and axes rebuilt, and every visible concept requeued.
				case "BackgroundGradient":
				case "BackgroundColor":
				case "BackgroundTopColor":
				case "BackgroundBottomColor":
					this.RaisePropertyChanged("BackgroundTopColor");
					this.RaisePropertyChanged("BackgroundBottomColor");
					this.RaisePropertyChanged("ViewTitleColor");
					this.RaisePropertyChanged("CoordinateSystemLabelColor");
					this.UpdateViewSettingsContent();
					this.InvalidateAll();
					break;
				// These affect only the grid and input coordinate system held in the view-settings
				// child.
				case "ShowInputCoordinateSystem":
				case "InputCoordinateSystemLabel":
				case "InputCoordinateSystemSize":
				case "InputCoordinateSystemDiameter":
				case "ShowGrid":
				case "GridColor":
				case "GridWidth":
				case "GridLength":
				case "GridMajorInterval":
				case "GridMinorInterval":
				case "GridThickness":
					this.UpdateViewSettingsContent();
					break;
				case "CoordinateSystemLabelColor":
				case "CoordinateSystemLabelBackground":
					this.UpdateViewSettingsContent();
					this.InvalidateAll();
					break;
				// These only requeue concepts; the view-settings child is left as is.
				case "GlobalCoordinateSystemSize":
				case "GlobalCoordinateSystemDiameter":
					this.InvalidateAll();
					break;
				case "ShowCoordinateSystem":
					this.RaisePropertyChanged(nameof(this.ShowCoordinateSystem));
					break;

				// Pose edits in the settings are pushed to the control immediately.
				case "CameraPosition":
				case "LookDirection":
				case "UpDirection":
					this.UpdateViewFromViewSettings();
					break;
				// Projection edits reapply the whole projection for the current CameraType.
				case "CameraType":
				case "FieldOfView":
				case "OrthographicWidth":
				case "NearPlaneDistance":
				case "FarPlaneDistance":
					this.UpdateProjectionFromViewSettings();
					break;


				default:
					if ((e as PropertyChangedEventArgsEx).AffectsRender())
					{
						this.InvalidateAll();
					}
					break;
			}
		}

		/// <summary>
		/// A new concept means new ViewSettings, so the scene, camera, bound properties and title
		/// are all refreshed.
		/// </summary>
		protected override void OnConceptChanged(IConcept oldValue, IConcept newValue)
		{
			base.OnConceptChanged(oldValue, newValue);

			// Set model source
			this.UpdateModel();

			// Update title
			this.UpdateView();
			this.UpdateTitle();
		}

		// Sets up model
		private void UpdateModel()
		{
			if (this.GraphicsFactory == null)
			{
				return;
			}

			// Clearing runs before the ViewSettings check, so a document whose concept isn't a
			// ViewSetting ends with empty view content and no selection.
			this.ClearModels();

			if (this.ViewSettings == null)
			{
				return;
			}

			// Grid, axes and transform are rebuilt in this call, while concepts are only queued
			// and get redrawn later by the worker.
			using (new WaitCursorScope(this))
			{
				// Populate model
				this.UpdateViewSettingsContent();
				this.UpdateTransform();
				this.InvalidateAll();
			}
		}

		// Applies settings to various camera and viewer properties
		private void UpdateView()
		{
			// Pushes pose and projection from ViewSettings and re-raises every bound property,
			// since all of them derive from the settings.
			this.UpdateViewFromViewSettings();
			this.UpdateProjectionFromViewSettings();

			this.RaisePropertyChanged(nameof(this.IsInertiaEnabled));
			this.RaisePropertyChanged(nameof(this.Spin));
			this.RaisePropertyChanged(nameof(this.ShowCoordinateSystem));
			this.RaisePropertyChanged(nameof(this.ViewSubtitle));
			this.RaisePropertyChanged(nameof(this.ViewTitle));
			this.RaisePropertyChanged(nameof(this.ViewTitleColor));
			this.RaisePropertyChanged(nameof(this.CoordinateSystemLabelColor));
			this.RaisePropertyChanged(nameof(this.BackgroundTopColor));
			this.RaisePropertyChanged(nameof(this.BackgroundBottomColor));
		}

		/// <summary>
		/// Should clear models in current visualization
		/// </summary>
		protected virtual void ClearModelsCore()
		{
			// Clears the view-settings child, the selection and the render-context map; the
			// concept content child is left to overrides.
			this.viewSettingsContentModel?.Clear();
			this.SelectionManager.ClearSelection();
			this.conceptToRenderContextMap.Clear();
		}

		protected bool CanDelete()
		{
			// True for an empty selection, since All over no items is true.
			return this.GetSelectedConcepts().All(c => c.CanDelete());
		}

		protected override void HandleWorkspaceChanged(WorkspaceChangedMessage message)
		{
			base.HandleWorkspaceChanged(message);

			switch (message.Action)
			{
				case WorkspaceChangeAction.None:
					break;
				case WorkspaceChangeAction.Selected:
					break;
				// Only unloading acts: render contexts and selection are dropped and the concept
				// is detached.
				case WorkspaceChangeAction.Unloaded:
					this.Cleanup();
					break;
			}
		}

		/// <summary>
		/// Selects the models of each visible concept; concepts without a render context are
		/// skipped by Select.
		/// </summary>
		protected void SelectAll()
		{
			var visibleConcepts = this.GetVisibleConcepts().ToList();
			foreach (var concept in visibleConcepts)
			{
				this.Select(concept);
			}
		}

		protected void SelectComplement()
		{
			// Snapshot taken first because each Select fires the model-selection handler, which
			// edits selectedConcepts during the loop.
			var selected = new HashSet<IConcept>(this.GetSelectedConcepts());
			var visibleConcepts = this.GetVisibleConcepts().ToList();

			foreach (var concept in visibleConcepts)
			{
				this.Select(concept, !selected.Contains(concept));
			}
		}

		/// <summary>
		/// Clears the shared SelectionManager and also the own selection of each model that
		/// implements ISelectionHost.
		/// </summary>
		protected void SelectNone()
		{
			this.SelectionManager.ClearSelection();

			foreach (var model in this.GetModels())
			{
				(model as ISelectionHost)?.ClearSelection();
			}
		}

		/// <summary>
		/// Hides through ViewSettings visibility rather than removing models, so the choice is
		/// stored in the settings.
		/// </summary>
		protected void HideSelection()
		{
			if (this.ViewSettings == null || this.Workspace == null)
			{
				return;
			}

			var selectedConcepts = this.GetSelectedConcepts().ToList();

			foreach (var concept in selectedConcepts)
			{
				this.ViewSettings.SetVisibility(concept, false);
			}
		}

		/// <summary>
		/// Prevent synchronization of camera
		/// </summary>
		protected void DisableCameraSynchronization()
		{
			this.isCameraSynchronizationEnabled = false;
		}

		/// <summary>
		/// Enable synchronization of camera
		/// </summary>
		protected void EnableCameraSynchronization()
		{
			this.isCameraSynchronizationEnabled = true;
		}

		protected bool IsConceptSelected(Concept concept)
		{
			return this.selectedConcepts.Contains(concept);
		}

		/// <summary>
		/// Dictionary.Add throws on a concept already mapped, so a concept must be removed before
		/// it is mapped again; ClearModelsCore and Cleanup empty the whole map.
		/// </summary>
		protected void SetConceptRenderContext(Concept concept, RenderContext rc)
		{
			this.conceptToRenderContextMap.Add(concept, rc);
		}

		/// <summary>
		/// Null when the concept has no render context here.
		/// </summary>
		protected RenderContext GetConceptRenderContext(Concept concept)
		{
			RenderContext renderContext;
			return this.conceptToRenderContextMap.TryGetValue(concept, out renderContext) ? renderContext : null;
		}

		protected void RemoveConceptRenderContext(Concept concept)
		{
			this.conceptToRenderContextMap.Remove(concept);
		}

		/// <summary>
		/// Should make sure that the model is updated (in the render thread) at some point in the future.
		/// </summary>
		protected virtual void Invalidate()
		{
		}

		/// <summary>
		/// Undefined when there are no ViewSettings, unlike the BackgroundBottomColor property,
		/// which gives Black.
		/// </summary>
		protected Color GetBackgroundBottomColor()
		{
			if (this.ViewSettings == null)
			{
				return Colors.Undefined;
			}

			return this.ViewSettings.BackgroundGradient ? this.ViewSettings.BackgroundBottomColor : this.ViewSettings.BackgroundColor;
		}

		protected Color GetBackgroundTopColor()
		{
			if (this.ViewSettings == null)
			{
				return Colors.Undefined;
			}

			return this.ViewSettings.BackgroundGradient ? this.ViewSettings.BackgroundTopColor : this.ViewSettings.BackgroundColor;
		}

		/// <summary>
		/// Walks from the model up its Parent chain and returns the nearest Tag of type T, so an
		/// untagged child model takes its parent's tag; null when none is found.
		/// </summary>
		private static T GetTag<T>(Model model)
			where T : class
		{
			for (var m = model; m != null; m = m.Parent)
			{
				var tag = m.Tag as T;
				if (tag != null)
				{
					return tag;
				}
			}

			return null;
		}

		/// <summary>
		/// Maps a model to its concept: the nearest WorkspaceObject tag, then
		/// GetAncestor&lt;Concept&gt;(true) on it.
		/// </summary>
		private static Concept GetConcept(Model model)
		{
			var obj = GetTag<WorkspaceObject>(model);
			return obj?.GetAncestor<Concept>(true);
		}

		/// <summary>
		/// Skips entries without a value; ViewSettings must be set before calling.
		/// </summary>
		private IEnumerable<Concept> GetVisibleConcepts()
		{
			return this.ViewSettings.VisibleConcepts
				.Where(c => c.HasValue)
				.Select(c => c.Value);
		}

		/// <summary>
		/// Applies another view's published pose when this view syncs; messages from this view are
		/// ignored. DisableCameraSynchronization around SetView keeps the resulting ViewChanged
		/// from being published back and bouncing between views.
		/// </summary>
		private void HandleCameraChanged(CameraChangedMessage msg)
		{
			if (msg.Source != this && this.SynchronizeCamera && this.VisualizationControl.Camera != null)
			{
				this.DisableCameraSynchronization();
				this.VisualizationControl.SetView(msg.CameraPosition, msg.LookDirection, msg.UpDirection, 0);
				this.EnableCameraSynchronization();
			}
		}

		/// <summary>
		/// Turns model selection deltas into concept selection. Added models are applied before
		/// removed ones, so a concept in both lists ends up unselected, and a concept leaves the
		/// set as soon as any one of its models is reported removed.
		/// </summary>
		private void HandleSelectedModelsCollectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.RemovedFromSelection.IsNullOrEmpty() && e.AddedToSelection.IsNullOrEmpty())
			{
				return;
			}

			// Snapshot taken before any edit; it goes into SelectedModelsChangedMessage as the
			// previous selection.
			var oldSelectedConcepts = new List<Concept>(this.selectedConcepts);

			if (!e.AddedToSelection.IsNullOrEmpty())
			{
				foreach (var model in e.AddedToSelection)
				{
					var concept = GetConcept(model);
					if (concept != null)
					{
						this.selectedConcepts.Add(concept);
					}
				}
			}

			if (!e.RemovedFromSelection.IsNullOrEmpty())
			{
				foreach (var model in e.RemovedFromSelection)
				{
					var concept = GetConcept(model);
					if (concept != null)
					{
						this.selectedConcepts.Remove(concept);
					}
				}
			}

			// With SyncSelection on, the workspace selection is replaced by this view's concepts.
			if (this.SyncSelection)
			{
				this.SetWorkspaceSelection(this.selectedConcepts);
			}

			// Published with the WorkspaceObject tags of all currently selected models; models
			// with no such tag up their chain are dropped.
			var selectedModels = this.SelectionManager.GetSelectedModels();
			this.eventAggregator.Publish(
				new SelectedModelsChangedMessage(
					oldSelectedConcepts,
				selectedModels.Select(GetTag<WorkspaceObject>).Where(x => x != null)));
		}

		/// <summary>
		/// Localized Title string formatted with the concept's name, or with null when there is no
		/// concept.
		/// </summary>
		private void UpdateTitle()
		{
			this.Title = this.FormatLocalizedString(LocalizationKeys.Title, this.Concept?.Name);
		}

		private void ClearModels()
		{
			this.dispatcherService.Invoke(this.ClearModelsCore);
		}

		/// <summary>
		/// Only queues each visible concept; the worker does the redraws after this call returns.
		/// </summary>
		private void InvalidateAll()
		{
			foreach (var concept in this.GetVisibleConcepts())
			{
				this.InvalidateConcept(concept);
			}
		}

		private void InvalidateConcept(Concept concept)
		{
			this.conceptUpdateWorker.RequestNotification(concept);
		}

		/// <summary>
		/// Only messages for this view's settings count; a shown concept is queued for a redraw,
		/// and a hidden one is removed at once.
		/// </summary>
		private void HandleConceptVisibilityChanged(ConceptVisibilityChangedMessage message)
		{
			if (message.Sender != this.ViewSettings)
			{
				return;
			}

			if (message.IsVisible)
			{
				this.InvalidateConcept(message.Concept);
			}
			else
			{
				this.HideConcept(message.Concept);
			}
		}

		/// <summary>
		/// Stops both workers only when the closed document is this one.
		/// </summary>
		private void HandleDocumentClosed(DocumentClosedMessage message)
		{
			if (message.Document == this)
			{
				this.conceptUpdateWorker.Stop();
				this.selectionChangedNotificationWorker.Stop();
			}
		}

		/// <summary>
		/// Ignored for concepts not visible here. With ReservePreviousSelection the selection is
		/// captured grouped by concept, the concept is redrawn in this call with the
		/// model-selection handler detached so dropping old models isn't taken as deselection, and
		/// the parts are then reselected; otherwise the concept is only queued.
		/// </summary>
		private void HandleRenderRequest(RenderRequestMessage message)
		{
			if (this.ViewSettings == null)
			{
				return;
			}

			if (!this.ViewSettings.IsConceptVisible(message.Concept))
			{
				return;
			}

			if (message.ReservePreviousSelection)
			{
				var selection = this.GetSelectedConceptsAndParts();
				this.UnsubscribeToSelectedModelsChanged();
				this.RefreshConcept(message.Concept, CancellationToken.None);
				this.SubscribeToSelectedModelsChanged();
				foreach (var concept in selection)
				{
					this.SelectPartsOfConcept(concept.Key, concept.ToList());
				}
			}
			else
			{
				this.InvalidateConcept(message.Concept);
			}
		}

		/// <summary>
		/// Ignores this view's own messages and everything while SyncSelection is off; the rest are
		/// queued.
		/// </summary>
		private void HandleSelectionChanged(SelectionChangedMessage message)
		{
			if (!this.SyncSelection || message.Sender == this)
			{
				return;
			}

			this.selectionChangedNotificationWorker.RequestNotification(message);
		}

		/// <summary>
		/// Builds the concept set on the calling thread, then on the dispatcher selects or
		/// deselects each model whose concept is known, with the handler detached so applying
		/// another view's selection doesn't publish it again.
		/// </summary>
		private void ProcessSelectionChanged(SelectionChangedMessage message)
		{
			var selectedConcepts = new HashSet<IConcept>(message.GetSelectedConcepts());
			this.dispatcherService.Invoke(() =>
			{
				this.UnsubscribeToSelectedModelsChanged();

				// Iterate over submodels and set IsSelected if id is in selection			
				foreach (var model in this.GetModels())
				{
					var concept = GetConcept(model);
					if (concept != null)
					{
						this.Select(model, selectedConcepts.Contains(concept));
					}
				}

				this.SubscribeToSelectedModelsChanged();
			});
		}

		/// <summary>
		/// Does nothing until both settings and a control exist; position and look direction pass
		/// through ViewSettings.Convert, while the up direction is used as stored.
		/// </summary>
		private void UpdateViewFromViewSettings()
		{
			if (this.ViewSettings == null || this.VisualizationControl == null)
			{
				return;
			}

			var position = this.ViewSettings.Convert(this.ViewSettings.CameraPosition);
			var lookDirection = this.ViewSettings.Convert(this.ViewSettings.LookDirection);
			var upDirection = this.ViewSettings.UpDirection;

			this.VisualizationControl.SetView(position, lookDirection, upDirection, 0);
		}

		/// <summary>
		/// Clip distances are converted for both camera types; perspective also takes the field of
		/// view in degrees and orthographic a converted width. Any other CameraType leaves the
		/// projection unchanged.
		/// </summary>
		private void UpdateProjectionFromViewSettings()
		{
			if (this.ViewSettings == null || this.VisualizationControl == null)
			{
				return;
			}

			var farPlaneDistance = this.ViewSettings.Convert(this.ViewSettings.FarPlaneDistance);
			var nearPlaneDistance = this.ViewSettings.Convert(this.ViewSettings.NearPlaneDistance);

			switch (this.ViewSettings.CameraType)
			{
				case CameraType.Perspective:
					var fieldOfView = this.ViewSettings.FieldOfView.ConvertTo(Angle.Degree);
					this.VisualizationControl.SetPerspectiveProjection(fieldOfView, nearPlaneDistance, farPlaneDistance, 0);
					break;
				case CameraType.Orthographic:
					var orthographicWidth = this.ViewSettings.Convert(this.ViewSettings.OrthographicWidth);
					this.VisualizationControl.SetOrthographicProjection(orthographicWidth, nearPlaneDistance, farPlaneDistance, 0);
					break;
			}
		}

		/// <summary>
		/// Redraws one concept: hide, reshow if still visible, reapply the root transform, then
		/// Invalidate. Exceptions are traced with the concept name and not rethrown to the caller.
		/// </summary>
		private void RefreshConcept(Concept concept, CancellationToken cancellationToken)
		{
			try
			{
				this.UpdateConceptModel(concept);
				this.UpdateTransform();
				this.Invalidate();
			}
			catch (Exception e)
			{
				this.TraceLocalizedLine<VisualizationViewModel>(LocalizationKeys.RenderingException, concept.Name);
				this.exceptionService.Trace(e);
			}
		}

		// Marks a model as selected or deselected in the selection manager
		private void Select(Model m, bool isSelected = true)
		{
			if (isSelected)
			{
				this.SelectionManager.Select(m);
			}
			else
			{
				this.SelectionManager.DeSelect(m);
			}
		}

		/// <summary>
		/// Marks all models created for concept as selected / deselected.
		/// </summary>
		private void Select(Concept concept, bool isSelected = true)
		{
			RenderContext renderContext;
			// Concepts never rendered here have no context and are ignored.
			if (!this.conceptToRenderContextMap.TryGetValue(concept, out renderContext))
			{
				return;
			}

			foreach (var model in renderContext.Models)
			{
				this.Select(model, isSelected);
			}
		}

		private void SetWorkspaceSelection(IEnumerable<IConcept> concepts)
		{
			if (concepts == null)
			{
				throw new ArgumentNullException(nameof(concepts));
			}

			this.workspaceService.SetSelectedConcepts(this, concepts);
		}

		/// <summary>
		/// Because Loading conditions transform to global.
		/// So all the objects that not limited under Concepts should be moved.
		/// </summary>
		private void UpdateViewSettingsContent()
		{
			// Marshals the rebuild through dispatcherService.Invoke since it edits the scene.
			this.dispatcherService.Invoke(this.UpdateViewSettingsContentCore);
		}

		/// <summary>
		/// Resolves Undefined or Automatic to black or white from the top background's HSV value,
		/// where above 0.5 gives black; any other color passes through unchanged.
		/// </summary>
		private Color GetBackgroundContrastColor(Color c)
		{
			if (c == Colors.Undefined || c == Colors.Automatic)
			{
				return this.GetBackgroundTopColor().ToHsv().Value > 0.5
					? Colors.Black : Colors.White;
			}

			return c;
		}

		private void UpdateViewSettingsContentCore()
		{
			var factory = this.GraphicsFactory;
			var composite = this.viewSettingsContentModel;
			if (factory == null || composite == null)
			{
				return;
			}

			// Content is rebuilt from scratch each time, so a setting that is now off simply
			// leaves nothing behind.
			composite.Clear();

			if (this.ViewSettings.ShowInputCoordinateSystem)
			{
				// Axis length and diameter go through ViewSettings.Convert; an Automatic label
				// color becomes the background contrast color.
				var model = new CoordinateSystemModel(factory)
				{
					Length = this.ViewSettings.Convert(this.ViewSettings.InputCoordinateSystemSize),
					Diameter = this.ViewSettings.Convert(this.ViewSettings.InputCoordinateSystemDiameter),
					TextColor = this.ViewSettings.CoordinateSystemLabelColor == Colors.Automatic ? this.ViewSettings.GetBackgroundContrastColor() : this.ViewSettings.CoordinateSystemLabelColor,
					Background = this.ViewSettings.CoordinateSystemLabelBackground,
					TextSize = 10,
					TextX = "X",
					TextY = "Y",
					TextZ = "Z",
					Title = this.ViewSettings.InputCoordinateSystemLabel
				};
				composite.Add(model);
			}

			if (this.ViewSettings.ShowGrid)
			{
				// Automatic is resolved from ViewSettings, and the helper below turns a remaining
				// Undefined into black or white from the top background; Undefined on a white top
				// gives Black.
				var gridColor = this.ViewSettings.GridColor;
				if (gridColor == Colors.Automatic)
				{
					gridColor = this.ViewSettings.GetBackgroundContrastColor();
				}

				var gridMaterial = new ColorMaterial(factory, this.GetBackgroundContrastColor(gridColor));

				// The grid lies in the XY plane, with its length along X and Z as up.
				var gridModel = new GridModel(factory)
				{
					Material = gridMaterial,
					BackMaterial = gridMaterial,
					Width = this.ViewSettings.Convert(this.ViewSettings.GridWidth),
					Length = this.ViewSettings.Convert(this.ViewSettings.GridLength),
					LengthDirection = new Vector3D(1, 0, 0),
					UpDirection = new Vector3D(0, 0, 1),
					Thickness = this.ViewSettings.Convert(this.ViewSettings.GridThickness),
					MajorDistance = this.ViewSettings.Convert(this.ViewSettings.GridMajorInterval),
					MinorDistance = this.ViewSettings.Convert(this.ViewSettings.GridMinorInterval),
				};
				composite.Add(gridModel);
			}
		}

		private void UpdateTransform()
		{
			this.dispatcherService.Invoke(this.UpdateTransformCore);
		}

		/// <summary>
		/// Assigns the root transform only when it differs, so an unchanged loading condition
		/// leaves the model untouched.
		/// </summary>
		private void UpdateTransformCore()
		{
			var model = this.model;
			if (model == null)
			{
				return;
			}

			var transform = this.GetLoadingConditionInputToGlobalTransform();
			if (!model.Transform.Equals(transform))
			{
				model.Transform = transform;
			}
		}

		/// <summary>
		/// Always hides first, then shows only while still visible, so the same call both redraws a
		/// concept and removes one that turned invisible.
		/// </summary>
		private void UpdateConceptModel(Concept concept)
		{
			if (this.ViewSettings == null)
			{
				return;
			}

			using (new WaitCursorScope(this))
			{
				this.HideConcept(concept);

				if (this.ViewSettings.IsConceptVisible(concept))
				{
					this.ShowConcept(concept);
				}
			}
		}

		/// <summary>
		/// Identity when there is no transform provider or it can't give a transform for the
		/// current LengthUnit.
		/// </summary>
		private Matrix3D GetLoadingConditionInputToGlobalTransform()
		{
			if (this.ViewSettings?.GetGlobalTransformProvider() == null)
			{
				return Matrix3D.Identity;
			}

			if (this.ViewSettings.GetGlobalTransformProvider().TryGetVisualInputToGlobalTransform(this.ViewSettings.LengthUnit, out var transform))
			{
				return transform;
			}

			return Matrix3D.Identity;
		}

		/// <summary>
		/// Sends only position and directions; projection changes also trigger it, but their values
		/// aren't carried.
		/// </summary>
		private void PublishCameraChange()
		{
			this.eventAggregator.Publish(new CameraChangedMessage
			{
				Source = this,
				CameraPosition = this.Camera.Position,
				LookDirection = this.Camera.LookDirection,
				UpDirection = this.Camera.UpDirection
			});
		}

		/// <summary>
		/// Each subscribe here is paired with an earlier unsubscribe; an extra += would call the
		/// handler twice per change.
		/// </summary>
		private void SubscribeToSelectedModelsChanged()
		{
			this.SelectionManager.SelectionChanged += this.HandleSelectedModelsCollectionChanged;
		}

		private void UnsubscribeToSelectedModelsChanged()
		{
			this.SelectionManager.SelectionChanged -= this.HandleSelectedModelsCollectionChanged;
		}

		/// <summary>
		/// Empties the render-context map and the selection, then detaches the concept.
		/// </summary>
		private void Cleanup()
		{
			this.conceptToRenderContextMap.Clear();
			this.selectedConcepts.Clear();
			this.Concept = null;
		}

		/// <summary>
		/// Answers only when this is the active document and selection sync is off, filling the
		/// message with one entry per concept holding its selected parts.
		/// </summary>
		private void HandleGetSelectedItemsMessage(GetSelectedItemsMessage message)
		{
			if (this.ViewManager.ActiveDocument != this || this.syncSelection)
			{
				return;
			}

			var selected = this.GetSelectedConceptsAndParts();
			var result = new List<SelectedItem>();
			foreach (var concept in selected)
			{
				result.Add(new SelectedWorkspaceObjects
				{
					Concept = concept.Key,
					Parts = concept.ToList()
				});
			}

			message.SelectedItems = result;
		}

		/// <summary>
		/// Acts only for the active document, and only when nothing is selected or
		/// ExactlyOneOrDefault of the selected set is message.Concept; otherwise the message is
		/// ignored.
		/// </summary>
		private void HandleSetSelectedModelsMessage(
			SetSelectedModelsMessage message)
		{
			if (this.ViewManager.ActiveDocument != this)
			{
				return;
			}

			/* If there are no selected concepts or the selected concepts are equals, do not set the selected models */
			if (this.selectedConcepts.IsNullOrEmpty() ||
				this.selectedConcepts.ExactlyOneOrDefault() == message.Concept)
			{
				this.SelectPartsOfConcept(message.Concept, message.Parts.ToList());
			}
		}

		/// <summary>
		/// Every SelectionManager change calls Invalidate, whose base version does nothing.
		/// </summary>
		private void HandleSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// Distinct WorkspaceObject tags of the selected models, grouped by their concept; ToArray
		/// fixes the list before grouping, so later selection changes don't alter the result.
		/// </summary>
		private IEnumerable<IGrouping<Concept, WorkspaceObject>> GetSelectedConceptsAndParts()
		{
			var selectedObjects =
				this.SelectionManager.GetSelectedModels().Select(GetTag<WorkspaceObject>).Where(x => x != null).Distinct().
					ToArray();
			return selectedObjects.GroupBy(
				x => x.GetAncestor<Concept>(true));

		}

		private void SelectPartsOfConcept(Concept concept, IList<WorkspaceObject> parts)
		{
			this.dispatcherService.Invoke(() => this.SelectPartsOfConceptCore(concept, parts));
		}

		/// <summary>
		/// Each model of the concept is selected exactly when its tag is in parts and deselected
		/// otherwise. Because the handler is detached, selectedConcepts is updated here: the
		/// concept is added when parts has items and removed when parts is empty.
		/// </summary>
		private void SelectPartsOfConceptCore(Concept concept, IList<WorkspaceObject> parts)
		{
			RenderContext renderContext;
			if (!this.conceptToRenderContextMap.TryGetValue(concept, out renderContext))
			{
				return;
			}

			this.UnsubscribeToSelectedModelsChanged();

			foreach (var model in renderContext.Models)
			{
				var part = GetTag<WorkspaceObject>(model);
				var isSelected = parts.Contains(part);
				this.Select(model, isSelected);
			}

			if (parts.Count > 0)
			{
				this.selectedConcepts.Add(concept);
			}
			else
			{
				this.selectedConcepts.Remove(concept);
			}

			this.SubscribeToSelectedModelsChanged();
		}

		/// <summary>
		/// Requeues all visible concepts on the dispatcher when the message targets this view's
		/// settings.
		/// </summary>
		private void HandleInvalidate3DView(Invalidate3DViewMessage msg)
		{
			if (msg.TargetView != this.ViewSettings)
			{
				return;
			}

			this.dispatcherService.Invoke(this.InvalidateAll);
		}

		/// <summary>
		/// Null when creation throws or the created concept isn't a Picture.
		/// </summary>
		private Picture CreateNewPictureConcept(IConcept conceptToStoreUnder)
		{
			try
			{
				var pictureConcept = 
					this.workspaceService.CreateConcept(typeof(Picture), conceptToStoreUnder) as Picture;
				return pictureConcept;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Marks the picture as file-based, with a fixed caption and the snapshot path; failures
		/// are traced.
		/// </summary>
		private void UpdatePictureConcept(IConcept concept, string pictureFileFullPath)
		{
			try
			{
				var pictureConcept = concept as Picture;
				if (pictureConcept == null)
				{
					return;
				}

				pictureConcept.PictureSource =
					PictureSource.File;

				pictureConcept.Caption = "HydroDSnapShot";
				pictureConcept.FileName = pictureFileFullPath;
			}
			catch (Exception e)
			{
				this.exceptionService.Trace(e);
			}
		}

		/// <summary>
		/// Stops at the first descendant whose runtime type is exactly PicturesFolder, so a derived
		/// folder type doesn't match; null without a workspace.
		/// </summary>
		private CompositeConcept GetPicturesFolderCompositeConcept()
		{
			CompositeConcept picturesFolderConcept = null;

			var workspace = this.Workspace;
			if (workspace != null)
			{
				foreach (var descendant in workspace.GetDescendants(false))
				{
					if (descendant == null || descendant.GetType() == typeof(PicturesFolder))
					{
						picturesFolderConcept = descendant as CompositeConcept;
						break;
					}
				}
			}

			return picturesFolderConcept;
		}

		/// <summary>
		/// Camera moves are published only when SynchronizeCamera is on and no received pose is
		/// being applied.
		/// </summary>
		private void HandleCameraViewChanged(object sender, CameraViewChangedEventArgs args)
		{
			if (this.SynchronizeCamera && this.isCameraSynchronizationEnabled)
			{
				this.PublishCameraChange();
			}
		}

		private void HandleCameraProjectionChanged(object sender, CameraProjectionChangedEventArgs args)
		{
			if (this.SynchronizeCamera && this.isCameraSynchronizationEnabled)
			{
				this.PublishCameraChange();
			}
		}

		/// <summary>
		/// Returns early during construction, before GestureManager exists. The plain, Shift,
		/// Control and Alt click recognizers all get the same handler; Object mode reuses the
		/// manager's own click handler, while Part and Point modes create new handlers on each
		/// call.
		/// </summary>
		private void UpdateGestureManager()
		{
			if (this.GestureManager == null)
			{
				return;
			}

			// Update click handler
			switch (this.SelectionMode)
			{
				case Visualization.SelectionMode.Object:
					this.GestureManager.MouseClickRecognizer.Handler = this.GestureManager.ClickSelectionHandler;
					this.GestureManager.ShiftMouseClickRecognizer.Handler = this.GestureManager.ClickSelectionHandler;
					this.GestureManager.ControlMouseClickRecognizer.Handler = this.GestureManager.ClickSelectionHandler;
					this.GestureManager.AltMouseClickRecognizer.Handler =
						this.GestureManager.ClickSelectionHandler;
					this.hoverRecognizer.Handler = null;
					break;

				case Visualization.SelectionMode.Part:
					PartSelectionHandler partHandler = new PartSelectionHandler(this.eventAggregator);
					this.GestureManager.MouseClickRecognizer.Handler = partHandler;
					this.GestureManager.ShiftMouseClickRecognizer.Handler = partHandler;
					this.GestureManager.ControlMouseClickRecognizer.Handler = partHandler;
					this.GestureManager.AltMouseClickRecognizer.Handler =
						partHandler;
					this.hoverRecognizer.Handler = null;
					break;

				case Visualization.SelectionMode.Point:
					PointSelectionHandler pointHandler = new PointSelectionHandler(this.eventAggregator, this);
					this.GestureManager.MouseClickRecognizer.Handler = pointHandler;
					this.GestureManager.ShiftMouseClickRecognizer.Handler = pointHandler;
					this.GestureManager.ControlMouseClickRecognizer.Handler = pointHandler;
					this.GestureManager.AltMouseClickRecognizer.Handler =
						pointHandler;
					this.hoverRecognizer.Handler = new PointPreviewHandler();
					break;
			}

			// Turntable pins rotation to Z; Undefined leaves the axis free, as trackball rotation
			// needs.
			var rotationAxis = this.RotationMode == RotationMode.Turntable ? Vector3D.UnitZ : Vector3D.Undefined;
			var updateOptions = new DefaultGestureManager.UpdateOptions
			{
				IsInertiaEnabled = this.IsInertiaEnabled,
				RotationAxis = rotationAxis
			};

			// Maps the right-button mode to the primary manipulation; an unmatched value leaves
			// the options' default.
			switch (this.RightButtonMode)
			{
				case RightButtonMode.Pan:
					updateOptions.PrimaryCameraManipulationMode = CameraManipulationMode.Pan;
					break;
				case RightButtonMode.Rotate:
					updateOptions.PrimaryCameraManipulationMode = CameraManipulationMode.Rotate;
					break;
				case RightButtonMode.Zoom:
					updateOptions.PrimaryCameraManipulationMode = CameraManipulationMode.Zoom;
					break;
				case RightButtonMode.ZoomRectangle:
					updateOptions.PrimaryCameraManipulationMode = CameraManipulationMode.ZoomRectangle;
					break;
				case RightButtonMode.SetTarget:
					updateOptions.PrimaryCameraManipulationMode = CameraManipulationMode.SetTarget;
					break;
			}

			this.GestureManager.Update(updateOptions);
		}

		/// <summary>
		/// Keeps position and look direction and only replaces the up vector with Z.
		/// </summary>
		private void MakeSureUpVectorIsZ()
		{
			this.VisualizationControl.SetView(this.Camera.Position, this.Camera.LookDirection, new Vector3D(0, 0, 1), 200);
		}

		/// <summary>
		/// The extension is lowercased, so .PNG matches; .json writes the ExportToJson text, and
		/// any other extension writes nothing.
		/// </summary>
		private void Export(string filePath)
		{
			var ext = (Path.GetExtension(filePath) ?? string.Empty).ToLower();

			switch (ext)
			{
				case ".png":
					this.VisualizationControl.Export(filePath);
					break;
				case ".json":
					File.WriteAllText(filePath, this.ExportToJson());
					break;
			}
		}

		/// <summary>
		/// Starts at (10,-10,10) looking along (-10,10,-10), which points at the origin, with Z up.
		/// </summary>
		private Camera CreateCamera()
		{
			this.camera = new Camera(this.GraphicsFactory);
			this.camera.ViewChanged += this.HandleCameraViewChanged;
			this.camera.ProjectionChanged += this.HandleCameraProjectionChanged;
			this.camera.SetView(new Point3D(10, -10, 10), new Vector3D(-10, 10, -10), Vector3D.UnitZ);
			return this.camera;
		}

		private void ConfigureSelectionManager(IGraphicsFactory factory)
		{
			this.SelectionManager.SelectionMaterial = new ColorMaterial(factory, Colors.Yellow);
			this.SelectionManager.SelectionColor = Colors.Yellow;
		}

		#endregion Methods

		#region Protected Methods

		/// <summary>
		/// Subclass hooks: the concept content model, showing and hiding one concept, listing
		/// models for selection sync, and the export dialog filter.
		/// </summary>
		protected abstract CompositeModel CreateConceptContentModel(IGraphicsFactory factory);
		protected abstract void HideConceptCore(Concept concept);
		protected abstract void ShowConceptCore(Concept concept, RenderOptions options = null);
		protected abstract IEnumerable<Model> GetModels();
		protected abstract string GetExportFilter();

		#endregion Protected Methods

		#region IViewSettingsProvider

		/// <summary>
		/// Null when the document's concept isn't a ViewSetting; most members check for that before
		/// use.
		/// </summary>
		public ViewSetting ViewSettings => this.Concept as ViewSetting;

		#endregion IViewSettingsProvider

		/// <summary>
		/// Keys for the rendering error trace and the window title.
		/// </summary>
		private enum LocalizationKeys
		{
			RenderingException,
			Title
		}
	}
}
