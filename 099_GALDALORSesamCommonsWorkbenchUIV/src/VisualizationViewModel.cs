/*
 * Drives a 3D document view that shows the view-setting concept open in it. It mirrors the
 * concept's camera, background, title and grid settings into bindable properties, keeps a map from
 * each drawn concept to the render context holding its models, and turns picked models into a set
 * of selected concepts. The constructor subscribes to workspace and view messages. Re-renders are
 * queued on a notification worker whose callback is RefreshConcept, and scene changes are
 * marshalled through the dispatcher service. Camera moves are broadcast to peer views as
 * CameraChangedMessage, and incoming ones are applied with publishing suspended. Derived classes
 * draw through ShowConcept, HideModels and GetModels, and hiding and selection only reach concepts
 * registered with SetConceptRenderContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using OBBEBEX.One.Geometry;

using QuantityTypes;




namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    using Color = GALDALOR.Commons.Graphics.Color;
    using Colors = GALDALOR.Commons.Graphics.Colors;
    using RenderOptions = GALDALOR.Sesam.Commons.ConceptCore.RenderOptions;
    using Point = System.Windows.Point;

    /// <summary>
    /// The document's Concept is read as a ViewSetting. When it is not one, ViewSettings is null
    /// and most members fall back to defaults or do nothing: a black background, the coordinate
    /// system and view cube shown, and null titles.
    /// </summary>
    public abstract class VisualizationViewModel : DocumentViewModel,
       IViewSettingsProvider
    {
        #region Fields
        /// <summary>
        /// Maps each concept to the RenderContext of the models drawn for it. HideConcept,
        /// Select(Concept), SelectPartsOfConcept and UpdateVisualModel look concepts up here, so a
        /// concept missing from the map cannot be hidden or selected in this view. ClearModels and
        /// Cleanup empty it.
        /// </summary>
        private readonly Dictionary<Concept, RenderContext> conceptToRenderContextMap = new Dictionary<Concept, RenderContext>();

        /// <summary>
        /// Receives concepts from InvalidateConcept and calls RefreshConcept for them. It is
        /// stopped when this document is closed.
        /// </summary>
        private readonly NotificationWorker<Concept> conceptUpdateWorker;

        private readonly IDispatcherService dispatcherService;

        private readonly ISaveFileDialogService saveFileDialogService;

        private readonly IScriptingEnvironment scriptingEnvironment;

        /// <summary>
        /// Receives SelectionChangedMessage from other views while SyncSelection is on. Its
        /// callback, ProcessSelectionChanged, applies that foreign selection to the models shown
        /// here.
        /// </summary>
        private readonly NotificationWorker<SelectionChangedMessage> selectionChangedNotificationWorker;

        private readonly IEventAggregator eventAggregator;

        private readonly IWorkspaceService workspaceService;

        private Point3D cameraPosition;

        private Tool currentTool;

        private Cursor cursor;

        private double farPlaneDistance;

        private double fieldOfView;

        private Vector3D lookDirection;

        private CompositeModel model;

        private double nearPlaneDistance;

        private double orthographicWidth;

        private string renderingStatusMessage;

        private RightButtonMode rightButtonMode;

        private SelectMode selectMode;

        private bool spin;

        private bool syncSelection;

        private bool synchronizeCamera;

        private Vector3D upDirection;

        /// <summary>
        /// Guard read by the camera property setters. HandleCameraChanged turns it off while it
        /// copies another view's camera, so those assignments do not publish a CameraChangedMessage
        /// back out. It starts true, so local camera moves publish as soon as SynchronizeCamera is
        /// set.
        /// </summary>
        private bool isCameraSynchronizationEnabled = true;

        /// <summary>
        /// Concepts that own at least one selected model. HandleSelectedModelsCollectionChanged
        /// keeps this set in step with SelectionManager while that handler is attached.
        /// SelectPartsOfConcept adds to it directly because it works with the handler detached.
        /// </summary>
        private readonly HashSet<Concept> selectedConcepts = new HashSet<Concept>();
        #endregion Fields

        #region Constructors

        protected VisualizationViewModel(ILocalizationService localizationService, IViewManager viewManager, IEventAggregator eventAggregator, IPreferencesService preferencesService, IWorkspaceService workspaceService, ISaveFileDialogService saveFileDialogService, IDispatcherService dispatcherService, IScriptingEnvironment scriptingEnvironment)
            : base(localizationService, viewManager, eventAggregator)
        {
            PreferencesService = preferencesService;
            this.workspaceService = workspaceService;
            this.saveFileDialogService = saveFileDialogService;
            this.dispatcherService = dispatcherService;
            this.scriptingEnvironment = scriptingEnvironment;
            this.eventAggregator = eventAggregator;

            // The worker callback also receives a cancellation token, which
            // ProcessSelectionChanged does not use, so the lambda drops it.
            selectionChangedNotificationWorker = new NotificationWorker<SelectionChangedMessage>(
               (m, ct) => ProcessSelectionChanged(m), null, null, 100);
            conceptUpdateWorker = new NotificationWorker<Concept>(RefreshConcept, null, null, 100);

            Spin = false;

            // Right mouse button do nothing by default
            RightButtonMode = RightButtonMode.None;

            // SelectionManager must exist before SubscribeToSelectedModelsChanged attaches to its
            // SelectionChanged event, otherwise that call would dereference null.
            SelectionManager = new DefaultSelectionManager();

            SubscribeToSelectedModelsChanged();

            // Several of these handlers first compare the message's sender, source, target or
            // document with this view and return when it belongs elsewhere.
            Subscribe<PreferencesChangedMessage>(HandlePreferencesChanged);
            Subscribe<CameraChangedMessage>(HandleCameraChanged);
            Subscribe<SelectionChangedMessage>(HandleSelectionChanged);
            Subscribe<RenderRequestMessage>(HandleRenderRequest);
            Subscribe<Invalidate3DViewMessage>(HandleInvalidate3DView);
            Subscribe<ConceptVisibilityChangedMessage>(HandleConceptVisibilityChanged);
            Subscribe<DocumentClosedMessage>(HandleDocumentClosed);
            Subscribe<GetSelectedItemsMessage>(HandleGetSelectedItemsMessage);
            Subscribe<SetSelectedModelsMessage>(HandleSetSelectedModelsMessage);
        }

        #endregion Constructors

        #region Abstract Members
        /// <summary>
        /// Removes from the scene the models held by one render context. HideConcept and
        /// UpdateVisualModel call it through the dispatcher.
        /// </summary>
        protected abstract void HideModels(RenderContext rc);

        /// <summary>
        /// Title fallback used by OnConceptChanged when no concept is set.
        /// </summary>
        protected abstract string GetDefaultTitle();

        /// <summary>
        /// Draws one concept. UpdateVisualModel calls it through the dispatcher, with no options,
        /// and only for concepts the view settings mark visible.
        /// </summary>
        protected abstract void ShowConcept(Concept concept, RenderOptions options = null);

        /// <summary>
        /// Models scanned by ProcessSelectionChanged when it applies another view's selection. Each
        /// model is mapped to its concept through its Tag chain.
        /// </summary>
        protected abstract IEnumerable<Model> GetModels();

        /// <summary>
        /// Filter string for the Export save dialog. The default extension is set to .png
        /// separately.
        /// </summary>
        protected abstract string GetExportFilter();
        #endregion Abstract Members

        #region Properties
        /// <summary>
        /// Returns the workspace containing the concept.
        /// </summary>
        public WorkspaceBase Workspace
        {
            // A null current workspace passes through the cast as null. Any other IWorkspace type
            // that is not a WorkspaceBase throws InvalidCastException.
            get { return (WorkspaceBase)workspaceService.GetCurrentWorkspace(); }
        }

        /// <summary>
        /// Selection Manager
        /// </summary>
        public DefaultSelectionManager SelectionManager {get; private set;}

        /// <summary>
        /// Coordinate system label brush. Used by the graphics view. DO NOT RENAME.
        /// </summary>
        public Brush CoordinateSystemLabelBrush
        {
            // Picks label contrast from the bottom background color: an HSV value above 0.5 gives
            // black, otherwise white. For example, a light grey with value 0.8 gives black and a
            // dark blue with 0.3 gives white. Without view settings the color is Colors.Undefined,
            // and its value decides in the same way.
            get
            {
                var color = GetBackgroundBottomColor();
                var brightness = color.ToHsv().Value;

                return (0.5 < brightness) ? Brushes.Black : Brushes.White;
            }
        }

        /// <summary>
        /// Show or hide coordinate system
        /// </summary>
        public bool ShowCoordinateSystem
        {
            // Shown by default when there are no view settings, and likewise for ShowViewCube
            // below.
            get { return ViewSettings == null || ViewSettings.ShowCoordinateSystem; }
        }

        /// <summary>
        /// Show or hide view cube
        /// </summary>
        public bool ShowViewCube
        {
            get { return ViewSettings == null || ViewSettings.ShowViewCube; }
        }

        /// <summary>
        /// Stored in the preferences service rather than in the view-setting concept, so it is not
        /// saved per view. The false passed to Get is the value used when nothing is stored.
        /// </summary>
        public bool IsInertiaEnabled
        {
            get { return PreferencesService.Get(PreferenceKeys.IsInertiaEnabled, false); }
            set
            {
                PreferencesService.Set(PreferenceKeys.IsInertiaEnabled, value);
                RaisePropertyChanged(() => IsInertiaEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the 3D control that is shown in the view.
        /// </summary>
        public IVisualizationControl VisualizationControl { get; set; }
        #endregion Properties

        #region View Settings
        /// <summary>
        /// Backgroud
        /// </summary>
        public Brush Background
        {
            // Builds a new brush on every read. ConceptPropertyChanged raises Background for each
            // background property, so bindings re-read it.
            get
            {
                if (ViewSettings == null)
                    return Brushes.Black;

                if (ViewSettings.BackgroundGradient)
                {
                    // In WPF's default relative mapping, points (0,0) to (0,1) run the gradient
                    // vertically: the top color at the upper edge and the bottom color at the
                    // lower edge.
                    var brush = new LinearGradientBrush
                    {
                        StartPoint = new Point(0, 0),
                        EndPoint = new Point(0, 1)
                    };
                    brush.GradientStops.Add(new GradientStop(Convert(ViewSettings.BackgroundTopColor), 0.0));
                    brush.GradientStops.Add(new GradientStop(Convert(ViewSettings.BackgroundBottomColor), 1.0));

                    return brush;
                }
                else
                {
                    return new SolidColorBrush(Convert(ViewSettings.BackgroundColor));
                }
            }
        }

        /// <summary>
        /// Gets or sets the display cursor.
        /// </summary>
        public Cursor Cursor
        {
            get { return cursor; }
            set { SetValue(ref cursor, value, () => cursor); }
        }

        /// <summary>
        /// Camara position
        /// </summary>
        public Point3D CameraPosition
        {
            get
            {
                return cameraPosition;
            }
            // Publishes only when three things hold: SetValue reports an actual change,
            // SynchronizeCamera is on, and HandleCameraChanged has not suspended synchronization.
            // The message carries this instance, so receivers read the camera values from it.
            set
            {
                // No FOV synch between views.
                if (SetValue(ref cameraPosition, value, () => cameraPosition) && SynchronizeCamera && isCameraSynchronizationEnabled)
                    PublishCameraChange();
            }
        }

        /// <summary>
        /// Far plane distance
        /// </summary>
        public double FarPlaneDistance
        {
            get { return farPlaneDistance; }
            set { SetValue(ref farPlaneDistance, value, () => farPlaneDistance); }
        }

        /// <summary>
        /// Field of view
        /// </summary>
        public double FieldOfView
        {
            get { return fieldOfView; }
            set { SetValue(ref fieldOfView, value, () => fieldOfView); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a projection type.
        /// </summary>
        public bool IsOrthographic
        {
            // Derived from CameraType and false without view settings. The setter writes the
            // camera type back to the concept and does nothing when there are no settings.
            get { return ViewSettings != null && ViewSettings.CameraType == CameraType.Orthographic; }
            set
            {
                if (ViewSettings != null)
                {
                    ViewSettings.CameraType = value ? CameraType.Orthographic : CameraType.Perspective;
                    RaisePropertyChanged(() => IsOrthographic);
                }
            }
        }

        /// <summary>
        /// Look direction
        /// </summary>
        public Vector3D LookDirection
        {
            get { return lookDirection; }
            set
            {
                // No FOV synch between views.
                if (SetValue(ref lookDirection, value, () => lookDirection) && SynchronizeCamera && isCameraSynchronizationEnabled)
                    PublishCameraChange();
            }
        }

        /// <summary>
        /// Gets or sets visual model.
        /// </summary>
        public CompositeModel Model
        {
            // Root visual model. UpdateTransformCore places the loading-condition transform on it.
            get { return model; }
            set { SetValue(ref model, value, () => model); }
        }

        /// <summary>
        /// Near plane distance 
        /// </summary>
        public double NearPlaneDistance
        {
            get { return nearPlaneDistance; }
            set { SetValue(ref nearPlaneDistance, value, () => nearPlaneDistance); }
        }

        /// <summary>
        /// Orthographic width
        /// </summary>
        public double OrthographicWidth
        {
            get { return orthographicWidth; }
            set { SetValue(ref orthographicWidth, value, () => orthographicWidth); }
        }

        /// <summary>
        /// Gets the rendering status message.
        /// </summary>
        /// <value>
        /// The rendering status message.
        /// </value>
        public string RenderingStatusMessage
        {
            get { return renderingStatusMessage; }
            set { SetValue(ref renderingStatusMessage, value, () => renderingStatusMessage); }
        }

        /// <summary>
        /// Gets or sets the right button mode.
        /// </summary>
        /// <value>
        /// Right button mode
        /// </value>
        public RightButtonMode RightButtonMode
        {
            get { return rightButtonMode; }
            set { SetValue(ref rightButtonMode, value, () => rightButtonMode); }
        }

        /// <summary>
        /// Gets or sets the select mode.
        /// </summary>
        /// <value>
        /// Select mode
        /// </value>
        public SelectMode SelectMode
        {
            get { return selectMode; }
            set { SetValue(ref selectMode, value, () => SelectMode); }
        }

        /// <summary>
        /// Gets or sets the current tool.
        /// </summary>
        /// <value>
        /// The current tool.
        /// </value>
        public Tool CurrentTool
        {
            get { return currentTool; }
            set { SetValue(ref currentTool, value, () => CurrentTool); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view should be spinning.
        /// </summary>
        /// <value>
        /// Spin?
        /// </value>
        public bool Spin
        {
            get { return spin; }
            set { SetValue(ref spin, value, () => Spin); }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync selection enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is sync selection enabled; otherwise, <c>false</c>.
        /// </value>
        public bool SyncSelection
        {
            get { return syncSelection; }
            set { SetValue(ref syncSelection, value, () => SyncSelection); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [synchronize camera].
        /// </summary>
        /// <value>
        /// <c>true</c> if [synchronize camera]; otherwise, <c>false</c>.
        /// </value>
        public bool SynchronizeCamera
        {
            get
            {
                return synchronizeCamera;
            }
            // Turning synchronization on publishes at once, so other synchronized views take this
            // camera. This path does not check isCameraSynchronizationEnabled. Turning it off
            // publishes nothing.
            set
            {
                // No FOV synch between views.
                if (SetValue(ref synchronizeCamera, value, () => SynchronizeCamera) && value)
                {
                    PublishCameraChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the up direction.
        /// </summary>
        /// <value>
        ///    The up direction.
        /// </value>
        public Vector3D UpDirection
        {
            get { return upDirection; }
            set
            {
                // No FOV synch between views.
                if (SetValue(ref upDirection, value, () => upDirection) && SynchronizeCamera && isCameraSynchronizationEnabled)
                    PublishCameraChange();
            }
        }

        /// <summary>
        /// View sub title
        /// </summary>
        public string ViewSubtitle
        {
            get
            {
                if (ViewSettings == null)
                    return null;

                return ViewSettings.ViewSubtitle;
            }
        }

        /// <summary>
        /// View title
        /// </summary>
        public string ViewTitle
        {
            get
            {
                if (ViewSettings == null)
                    return null;

                return ViewSettings.ViewTitle;
            }
        }

        public Brush ViewTitleBrush
        {
            // An Automatic title color is replaced by the settings' background contrast color; any
            // other color is used as it is.
            get
            {
                if (ViewSettings == null)
                    return Brushes.Black;

                if (ViewSettings.ViewTitleColor == Colors.Automatic)
                    return new SolidColorBrush(Convert(ViewSettings.GetBackgroundContrastColor()));
                else
                    return new SolidColorBrush(Convert(ViewSettings.ViewTitleColor));
            }
        }

        /// <summary>
        /// Gets the view settings.
        /// </summary>
        /// <value>
        /// The view settings.
        /// </value>
        public ViewSetting ViewSettings
        {
            // Null whenever Concept is not a ViewSetting. Many of the fallbacks in this class test
            // this null.
            get { return Concept as ViewSetting; }
        }

        public PerspectiveCamera DefaultCamera
        {
            // Builds a new camera from PreferenceDefaults on every read, so a caller can change
            // the result without affecting later reads.
            get
            {
                var camera = new PerspectiveCamera
                {
                    Position = PreferenceDefaults.DefaultCameraPosition,
                    UpDirection = PreferenceDefaults.DefaultUpDirection,
                    LookDirection = PreferenceDefaults.DefaultLookDirection,
                    FieldOfView = PreferenceDefaults.DefaultFieldOfView
                };

                return camera;
            }
        }

        #endregion View Settings

        protected IPreferencesService PreferencesService { get; private set; }

        /// <summary>
        /// Holds the input coordinate system and grid that UpdateContentCore rebuilds. While it is
        /// null, that content is skipped.
        /// </summary>
        protected CompositeModel ContentModel { get; set; }

        /// <summary>
        /// Factory passed to CoordinateSystemModel, ColorMaterial and GridModel in
        /// UpdateContentCore.
        /// </summary>
        protected IGraphicsFactory GraphicsFactory { get; set; }

        #region Commands
        /// <summary>
        /// Returns quietly when no control is attached. The view commands that follow dereference
        /// VisualizationControl without a check, so they require it to be set.
        /// </summary>
        public void ZoomExtents()
        {
            if (VisualizationControl != null)
                VisualizationControl.ZoomExtents(200);
        }

        /// <summary>
        /// Keeps the current camera distance by scaling a unit direction by the length of the
        /// present look direction. For example, a look direction of length 50 becomes (0,-50,0),
        /// looking along negative Y with Z up. The point argument is the origin, and 200 is the
        /// same value ZoomExtents passes.
        /// </summary>
        public void SetSideView()
        {
            var distance = VisualizationControl.LookDirection.Length;

            VisualizationControl.SetView(
               new Vector3D(0, -1, 0) * distance,
               new Point3D(0, 0, 0),
               new Vector3D(0, 0, 1),
               200);
        }

        /// <summary>
        /// Same distance rule, but looking along negative X with Z up. A look length of 50 gives
        /// (-50,0,0).
        /// </summary>
        public void SetFrontView()
        {
            var distance = VisualizationControl.LookDirection.Length;

            VisualizationControl.SetView(
               new Vector3D(-1, 0, 0) * distance,
               new Point3D(0, 0, 0),
               new Vector3D(0, 0, 1),
               200);
        }

        /// <summary>
        /// Same distance rule, looking straight down negative Z. Up is +Y here, since Z cannot be
        /// up while looking along it.
        /// </summary>
        public void SetTopView()
        {
            var distance = VisualizationControl.LookDirection.Length;

            VisualizationControl.SetView(
               new Vector3D(0, 0, -1) * distance,
               new Point3D(0, 0, 0),
               new Vector3D(0, 1, 0),
               200);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void ResetView()
        {
            VisualizationControl.ResetCamera();
        }

        /// <summary>
        /// Toggles background between White and Black.
        /// </summary>
        public void ToggleBlackWhite()
        {
            // Does nothing without view settings. The gradient is switched off first so the solid
            // color is what shows.
            if (ViewSettings == null)
            {
                return;
            }
            if (ViewSettings.BackgroundGradient)
            {
              ViewSettings.BackgroundGradient = false;
            }
            // Only black switches to white; any other color, grey included, switches to black.
            // Both branches reset the title color to Automatic so it contrasts with the new
            // background.
            if (ViewSettings.BackgroundColor == Colors.Black)
            {
               ViewSettings.BackgroundColor = Colors.White;
               ViewSettings.ViewTitleColor = Colors.Automatic;
            }
            else
            {
               ViewSettings.BackgroundColor = Colors.Black;
               ViewSettings.ViewTitleColor = Colors.Automatic;
            }
        }

        /// <summary>
        /// Sets the state of the camera.
        /// </summary>
        public void SetCameraState()
        {
            // Inverse of GetCameraState, turning raw doubles into quantities. FieldOfView is taken
            // as degrees, so 45 becomes 45°. Distances are multiplied by LengthUnit, so a width of
            // 10 in a metre unit becomes 10 m. The up direction is copied unchanged.
            if (ViewSettings != null)
            {
                ViewSettings.CameraPosition = ViewSettings.Convert(CameraPosition);
                ViewSettings.LookDirection = ViewSettings.Convert(LookDirection);
                ViewSettings.UpDirection = UpDirection;
                ViewSettings.FieldOfView = FieldOfView * QuantityTypes.Angle.Degree;
                ViewSettings.OrthographicWidth = OrthographicWidth * ViewSettings.LengthUnit;
                ViewSettings.FarPlaneDistance = FarPlaneDistance * ViewSettings.LengthUnit;
                ViewSettings.NearPlaneDistance = NearPlaneDistance * ViewSettings.LengthUnit;
            }
        }

        /// <summary>
        /// Exports this instance.
        /// </summary>
        public void Export()
        {
            saveFileDialogService.Filter = GetExportFilter();
            saveFileDialogService.DefaultExtension = ".png";

            var result = saveFileDialogService.ShowDialog();
            // Exports only on a true dialog result; a false or null result does nothing.
            if (result.GetValueOrDefault() && result.HasValue)
                VisualizationControl.Export(saveFileDialogService.FileName);
        }

        /// <summary>
        /// Takes the snap shot.
        /// </summary>
        public void SnapShot()
        {
            // Runs inside one undo transaction. It finds the pictures folder, creates a Picture
            // under it, ensures a Snapshots directory under the workspace startup directory,
            // exports to a timestamped file and points the picture at that file. Complete is still
            // reached when no pictures folder exists. An exception ends the method without
            // Complete and without any report.
            try
            {
                IWorkspace workspace = workspaceService.GetCurrentWorkspace();
                using (var undoTransactionScope = new UndoTransactionScope(workspace.GetUndoRedoService()))
                {
                    var picturesFolderConcept = GetPicturesFolderCompositeConcept();
                    if (picturesFolderConcept != null)
                    {
                        // Null when creation throws. UpdatePictureConcept then returns without
                        // changes, but the image file is still exported.
                        var pictureConcept = CreateNewPictureConcept(picturesFolderConcept);

                        // get and create destination directory
                        string picturesDirPath = Path.Combine(Workspace.StartupDirectory, "Snapshots");

                        // DirectoryInfo.Create also creates any missing parent directories.
                        DirectoryInfo directoryInfo = new DirectoryInfo(picturesDirPath);

                        // directory does not exist
                        if (!directoryInfo.Exists)
                        {
                            directoryInfo.Create();
                        }

                        // get snapshot file full path
                        string pictureFileFullPath = Path.Combine(picturesDirPath, GetUniqueFileNameForSnapShot());

                        // If Export throws, the picture concept created above keeps its default
                        // values and the transaction is left uncompleted.
                        VisualizationControl.Export(pictureFileFullPath);

                        UpdatePictureConcept(pictureConcept, pictureFileFullPath);
                    }
                    undoTransactionScope.Complete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates new picture concept
        /// </summary>
        /// <param name="conceptToStoreUnder">parent concept</param>
        /// <returns></returns>
        private IConcept CreateNewPictureConcept(IConcept conceptToStoreUnder)
        {
            try
            {
                // A failed creation is turned into a null result instead of an exception.
                return workspaceService.CreateConcept(typeof(Picture), conceptToStoreUnder, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Update picture concept value
        /// </summary>
        /// <param name="concept">picture concept</param>
        /// <param name="pictureFileFullPath">picture file full path</param>
        private void UpdatePictureConcept(IConcept concept, string pictureFileFullPath)
        {
            try
            {
                // set value on picture concept
                var picture = concept as Picture;
                // Also covers a null concept from CreateNewPictureConcept, since the as operator
                // on null yields null.
                if (picture == null)
                    return;

                picture.PictureSource = PictureSource.UserSpecified;
                // The caption is a fixed string, not derived from the file name.
                picture.Caption = "HydroDSnapShot";
                picture.FileName = pictureFileFullPath;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the first workspace descendant whose runtime type is exactly PicturesFolder,
        /// cast to CompositeConcept. Type.Equals does not match subclasses. Returns null when there
        /// is no workspace or no match.
        /// </summary>
        private CompositeConcept GetPicturesFolderCompositeConcept()
        {
            CompositeConcept parentConcept = null;
            WorkspaceBase workspace = Workspace;
            if (workspace != null)
            {
                // Only process containment tree
                foreach (IRelationalObject workspaceContent in workspace.GetDescendants())
                {
                    if (workspaceContent == null || workspaceContent.GetType().Equals(typeof(PicturesFolder)))
                    {
                        parentConcept = workspaceContent as CompositeConcept;
                        break;
                    }
                }
            }

            return parentConcept;
        }

        /// <summary>
        /// Get unique file name for snapshot picture
        /// </summary>
        /// <returns></returns>
        public static string GetUniqueFileNameForSnapShot()
        {
            // Reads DateTime.Now separately for each component, with no zero padding, in the form
            // year-month-day_HourMinuteSecond_Millisecond. For example, a time of 9:05:03.007
            // gives 953 and 7 for the last two groups.
            var preFix = String.Concat(
                 DateTime.Now.Year.ToString(CultureInfo.InvariantCulture), "-",
                 DateTime.Now.Month.ToString(CultureInfo.InvariantCulture), "-",
                 DateTime.Now.Day.ToString(CultureInfo.InvariantCulture), "_",
                 DateTime.Now.Hour.ToString(CultureInfo.InvariantCulture),
                 DateTime.Now.Minute.ToString(CultureInfo.InvariantCulture),
                 DateTime.Now.Second.ToString(CultureInfo.InvariantCulture), "_",
                 DateTime.Now.Millisecond.ToString(CultureInfo.InvariantCulture));

            // The fixed suffix names every snapshot .png, whatever filter Export uses.
            return preFix + "_HydroDSnapShot.png";
        }
        #endregion Commands

        protected static System.Windows.Media.Color Convert(Color c)
        {
            // Copies the alpha, red, green and blue channels unchanged into a WPF color.
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        protected IEnumerable<Concept> GetSelectedConcepts()
        {
            // Returns the live set, not a copy. Callers that change the selection while iterating
            // copy it first: Delete, SelectComplement and HideSelection use ToList or a new
            // HashSet.
            return selectedConcepts;
        }

        /// <summary>
        /// Empty hook for derived views. The constructor subscribes it to
        /// PreferencesChangedMessage.
        /// </summary>
        protected virtual void HandlePreferencesChanged(PreferencesChangedMessage m)
        {
        }

        protected bool HasSelection()
        {
            return GetSelectedConcepts().Any();
        }

        protected void HideConcept(Concept concept)
        {
            // Does nothing for concepts without a render context. Otherwise the models are removed
            // through the dispatcher first, and then the map entry is dropped.
            RenderContext renderContext;

            if (!conceptToRenderContextMap.TryGetValue(concept, out renderContext))
                return;

            dispatcherService.Invoke(() => HideModels(renderContext));

            conceptToRenderContextMap.Remove(concept);
        }

        protected void Delete()
        {
            // Iterates a copy, so any change to the selected set during deletion does not break
            // the enumeration.
            foreach (var c in GetSelectedConcepts().ToList())
                scriptingEnvironment.Delete(c);
        }

        /// <summary>
        /// Reacts to property changes on the view-setting concept, by name. Title and visibility
        /// flags only raise the matching bindable property. Grid and input coordinate system
        /// properties rebuild ContentModel. Background colors do both and also queue every visible
        /// concept for re-render. Camera properties are converted into the local camera fields.
        /// </summary>
        protected override void ConceptPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ConceptPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // A new loading condition changes both the helper content and the transform placed
                // on Model.
                case "LoadingCondition":
                    {
                        UpdateContent();
                        UpdateTransform();
                        break;
                    }
                case "ViewTitle":
                    RaisePropertyChanged(() => ViewTitle);
                    break;
                case "ViewSubtitle":
                    RaisePropertyChanged(() => ViewSubtitle);
                    break;
                case "ViewTitleColor":
                    RaisePropertyChanged(() => ViewTitleBrush);
                    break;
                case "BackgroundGradient":
                case "BackgroundColor":
                case "BackgroundTopColor":
                case "BackgroundBottomColor":
                    RaisePropertyChanged(() => Background);
                    RaisePropertyChanged(() => ViewTitleBrush);
                    RaisePropertyChanged(() => CoordinateSystemLabelBrush);
                    UpdateContent();
                    InvalidateAll();
                    break;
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
                    UpdateContent();
                    break;
                case "CoordinateSystemLabelColor":
                case "CoordinateSystemLabelBackground":
                    UpdateContent();
                    InvalidateAll();
                    break;
                case "GlobalCoordinateSystemSize":
                case "GlobalCoordinateSystemDiameter":
                    InvalidateAll();
                    break;
                case "ShowCoordinateSystem":
                    RaisePropertyChanged(() => ShowCoordinateSystem);
                    break;
                case "ShowViewCube":
                    RaisePropertyChanged(() => ShowViewCube);
                    break;
                // These assignments go through the camera setters, so with SynchronizeCamera on, a
                // camera edit in the settings is also published to other views.
                case "CameraPosition":
                    CameraPosition = ViewSettings.Convert(ViewSettings.CameraPosition);
                    break;
                case "LookDirection":
                    LookDirection = ViewSettings.Convert(ViewSettings.LookDirection);
                    break;
                case "UpDirection":
                    UpDirection = ViewSettings.UpDirection;
                    break;
                case "CameraType":
                    RaisePropertyChanged(() => IsOrthographic);
                    break;
                case "FieldOfView":
                    FieldOfView = ViewSettings.Convert(ViewSettings.FieldOfView);
                    break;
                case "OrthographicWidth":
                    OrthographicWidth = ViewSettings.Convert(ViewSettings.OrthographicWidth);
                    break;
                case "NearPlaneDistance":
                    NearPlaneDistance = ViewSettings.Convert(ViewSettings.NearPlaneDistance);
                    break;
                case "FarPlaneDistance":
                    FarPlaneDistance = ViewSettings.Convert(ViewSettings.FarPlaneDistance);
                    break;
                // Any other property re-renders all visible concepts only when the event is a
                // PropertyChangedEventArgsEx whose AffectsRender returns true. Plain
                // PropertyChangedEventArgs are ignored here.
                default:
                    // Not Part of View Settings
                    var pe = e as PropertyChangedEventArgsEx;

                    if ((pe != null) && (pe.AffectsRender()))
                    {
                        InvalidateAll();
                    }
                    break;
            }
        }
         
        protected override void OnConceptChanged(IConcept oldValue, IConcept newValue)
        {
            // The old models are cleared through the dispatcher before anything else, even when
            // the new concept is not a view setting. After that, the camera is loaded from the
            // settings, every bindable view property is re-raised, content and transform are
            // rebuilt under a wait cursor, and all visible concepts are queued for rendering.
            base.OnConceptChanged(oldValue, newValue);

            dispatcherService.Invoke(ClearModels);

            if (ViewSettings == null)
                return;

            Title = (Concept != null) ? Concept.Name : GetDefaultTitle();

            // Loading the camera goes through the synchronizing setters, so a synchronized view
            // publishes the camera it just loaded.
            GetCameraState();

            RaisePropertyChanged(() => IsOrthographic);
            RaisePropertyChanged(() => IsInertiaEnabled);

            RaisePropertyChanged(() => Spin);

            RaisePropertyChanged(() => ShowCoordinateSystem);
            RaisePropertyChanged(() => ShowViewCube);

            RaisePropertyChanged(() => ViewSubtitle);
            RaisePropertyChanged(() => ViewTitle);
            RaisePropertyChanged(() => ViewTitleBrush);
            RaisePropertyChanged(() => CoordinateSystemLabelBrush);
            RaisePropertyChanged(() => Background);

            // Visualization
            using (new WaitCursorScope(this))
            {
                UpdateContent();
                UpdateTransform();
            }

            InvalidateAll();
        }

        /// <summary>
        /// Also clears the model selection and the render-context map along with ContentModel.
        /// Overrides that skip the base call would leave stale entries in the map.
        /// </summary>
        protected virtual void ClearModels()
        {
            // All models will be cleared. Upon ClearModels, we also need to clear ContentModel
            // that contains the main graphics.
            if (ContentModel != null)
            {
                ContentModel.Clear();
            }
            SelectionManager.ClearSelection();
            conceptToRenderContextMap.Clear();
        }

        protected bool CanDelete()
        {
            // All() returns true on an empty sequence, so CanDelete is true when nothing is
            // selected.
            return GetSelectedConcepts().All(c => c.CanDelete());
        }

        protected override void HandleWorkspaceChanged(WorkspaceChangedMessage message)
        {
            base.HandleWorkspaceChanged(message);

            // Only Closed is acted on. Cleanup then drops the map, the selection and the concept.
            switch (message.Action)
            {
                case WorkspaceChangeAction.Closed:
                    Cleanup();
                    break;
            }
        }

        protected void SelectAll()
        {
            // Goes through Select(Concept), so visible concepts that have no render context are
            // skipped.
            foreach (var concept in GetVisibleConcepts().ToList())
                this.Select(concept);
        }

        protected void SelectComplement()
        {
            // The snapshot is taken first because the Select calls below can change
            // selectedConcepts through the SelectionChanged handler. For example, with visible A
            // and B and only A selected, A is deselected and B is selected.
            var selectedConceptsSet = new HashSet<IConcept>(GetSelectedConcepts());

            foreach (var concept in GetVisibleConcepts().ToList())
                Select(concept, !selectedConceptsSet.Contains(concept));
        }

        protected void SelectNone()
        {
            // Acts on the model selection only; selectedConcepts follows only through what
            // SelectionChanged reports.
            SelectionManager.ClearSelection();
        }

        protected void HideSelection()
        {
            // Hides by setting visibility to false in the view settings rather than removing
            // models here.
            if (ViewSettings == null || Workspace == null)
                return;

            foreach (var concept in GetSelectedConcepts().ToList())
                ViewSettings.SetVisibility(concept, false);
        }

        protected void DisableCameraSynchronization()
        {
            isCameraSynchronizationEnabled = false;
        }

        protected void EnableCameraSynchronization()
        {
            isCameraSynchronizationEnabled = true;
        }

        protected bool IsConceptSelected(Concept concept)
        {
            return selectedConcepts.Contains(concept);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the concept is already registered.
        /// UpdateVisualModel removes the old entry before calling ShowConcept, which lets a concept
        /// register again.
        /// </summary>
        protected void SetConceptRenderContext(Concept concept, RenderContext rc)
        {
            conceptToRenderContextMap.Add(concept, rc);
        }

        protected Color GetBackgroundBottomColor()
        {
            // With the gradient off, both top and bottom give the solid background color. Without
            // settings, both give Undefined.
            if (ViewSettings == null)
                return Colors.Undefined;

            return (ViewSettings.BackgroundGradient == false) ?
                (ViewSettings.BackgroundColor) :
                (ViewSettings.BackgroundBottomColor);
        }

        protected Color GetBackgroundTopColor()
        {
            if (ViewSettings == null)
                return Colors.Undefined;

            return (ViewSettings.BackgroundGradient == false) ?
                (ViewSettings.BackgroundColor) :
                (ViewSettings.BackgroundTopColor);
        }

        private static T GetTag<T>(Model m) where T : class
        {
            // Walks from the model up its Parent chain, and the nearest tag of type T wins. For
            // example, an untagged mesh whose parent carries a WorkspaceObject yields the parent's
            // tag. Returns null when no model in the chain has one.
            for (var model = m; model != null; model = model.Parent)
            {
                var tag = model.Tag as T;
                if (tag != null)
                {
                    return tag;
                }
            }

            return null;
        }

        private static Concept GetConcept(Model m)
        {
            // Maps a model to its owning concept: first the nearest WorkspaceObject tag, then that
            // object's Concept ancestor, passing true to GetAncestor. Returns null when no tag is
            // found.
            var workspaceObject = GetTag<WorkspaceObject>(m);

            return (workspaceObject != null) ?
               workspaceObject.GetAncestor<Concept>(true) :
               null;
        }

        private IEnumerable<Concept> GetVisibleConcepts()
        {
            // Dereferences ViewSettings without a check, so callers need a view-setting concept.
            // Entries without a value are skipped.
            return ViewSettings.VisibleConcepts.Where(c => c.HasValue).Select(c => c.Value);
        }

        private void HandleCameraChanged(CameraChangedMessage msg)
        {
            // Ignores its own messages and does nothing unless SynchronizeCamera is on.
            // Synchronization is suspended around the three assignments so they are not
            // re-published. Field of view is not copied.
            if (msg.Source != this && SynchronizeCamera)
            {
                DisableCameraSynchronization();
                CameraPosition = msg.Source.CameraPosition;
                LookDirection = msg.Source.LookDirection;
                UpDirection = msg.Source.UpDirection;

                // No FOV synch
                EnableCameraSynchronization();
            }
        }

        private void HandleSelectedModelsCollectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early when the event has neither additions nor removals.
            if (EnumerableExtensions.IsNullOrEmpty(e.RemovedFromSelection) &&
                EnumerableExtensions.IsNullOrEmpty(e.AddedToSelection))
                return;

            // Snapshot of the concepts before this change, sent later as the old side of the
            // published message.
            var oldSelection = selectedConcepts.ToList();

            if (!EnumerableExtensions.IsNullOrEmpty(e.AddedToSelection))
            {
                foreach (var m in e.AddedToSelection)
                {
                    var concept = GetConcept(m);
                    if (concept != null)
                        selectedConcepts.Add(concept);
                }
            }

            // Removals run after additions, so a concept whose models appear in both lists ends up
            // removed. Removing any one model of a concept drops the whole concept from the set.
            if (!EnumerableExtensions.IsNullOrEmpty(e.RemovedFromSelection))
            {
                foreach (var m in e.RemovedFromSelection)
                {
                    var concept = GetConcept(m);
                    if (concept != null)
                        selectedConcepts.Remove(concept);
                }
            }

            if (SyncSelection)
                SetWorkspaceSelection(selectedConcepts);

            var selectedModels = SelectionManager.GetSelectedModels();
            // The new side holds the WorkspaceObject tags of the selected models (parts), while
            // the old side holds concepts. Models without a tag are left out.
            eventAggregator.Publish(new SelectedModelsChangedMessage(oldSelection, selectedModels.Select(GetTag<WorkspaceObject>).Where(x => x != null)));
        }

        private void InvalidateAll()
        {
            foreach (var cpt in GetVisibleConcepts())
                InvalidateConcept(cpt);
        }

        private void InvalidateConcept(Concept concept)
        {
            // Queues the concept with the worker instead of rendering inline; RefreshConcept runs
            // later as its callback.
            conceptUpdateWorker.RequestNotification(concept);
        }

        private void HandleConceptVisibilityChanged(ConceptVisibilityChangedMessage message)
        {
            // Only acts on messages sent by this view's own settings. A concept becoming visible
            // is queued for rendering; one becoming hidden has its models removed through
            // HideConcept.
            if (message.Sender != ViewSettings)
                return;

            if (message.IsVisible)
                InvalidateConcept(message.Concept);
            else
                HideConcept(message.Concept);
        }

        private void HandleDocumentClosed(DocumentClosedMessage message)
        {
            // Stops the workers only when this document is the one closed, since every open view
            // receives the message.
            if (message.Document == this)
            {
                conceptUpdateWorker.Stop();
                selectionChangedNotificationWorker.Stop();
            }
        }

        private void HandleRenderRequest(RenderRequestMessage message)
        {
            // Ignored without settings or when the concept is hidden in this view.
            if (ViewSettings == null)
                return;

            if (!ViewSettings.IsConceptVisible(message.Concept))
                return;

            // The concept is refreshed inline rather than through the worker, so its selection can
            // be restored right after. The selected parts are captured, and the handler is
            // detached so the teardown of old models does not change selectedConcepts or the
            // workspace selection. Each concept's parts are then reselected on the new models.
            if (message.ReservePreviousSelection)
            {
                // The grouping is evaluated lazily, but over an array captured here, so it still
                // reflects the selection from before the refresh.
                var selectedConceptsAndParts = GetSelectedConceptsAndParts();
                UnsubscribeToSelectedModelsChanged();
                RefreshConcept(message.Concept, CancellationToken.None);
                SubscribeToSelectedModelsChanged();
                foreach (var conceptAndParts in selectedConceptsAndParts)
                {
                    SelectPartsOfConcept(conceptAndParts.Key, conceptAndParts.ToList());
                }
            }
            else
            {
                InvalidateConcept(message.Concept);
            }
        }

        private void HandleSelectionChanged(SelectionChangedMessage message)
        {
            // Drops messages this view sent itself, and all messages while SyncSelection is off.
            if (!SyncSelection || message.Sender == this)
                return;

            selectionChangedNotificationWorker.RequestNotification(message);
        }

        private void ProcessSelectionChanged(SelectionChangedMessage message)
        {
            // This local set shadows the field. The models of each concept in it are selected, and
            // all other models that map to a concept are deselected.
            var selectedConcepts = new HashSet<IConcept>(message.GetSelectedConcepts());

            dispatcherService.Invoke(() =>
            {
                // Detached so that applying another view's selection neither updates the field set
                // nor publishes a selection back to the workspace. Models without a concept are
                // left as they are.
                UnsubscribeToSelectedModelsChanged();

                foreach (var m in GetModels())
                {
                    var c = GetConcept(m);

                    if (c != null)
                        Select(m, selectedConcepts.Contains(c));
                }

                SubscribeToSelectedModelsChanged();
            });
        }

        /// <summary>
        /// Converts settings quantities to raw doubles. FieldOfView becomes degrees, so 45° gives
        /// 45, and positions and lengths go through ViewSettings.Convert.
        /// </summary>
        private void GetCameraState()
        {
            if (ViewSettings != null)
            {
                CameraPosition = ViewSettings.Convert(ViewSettings.CameraPosition);
                LookDirection = ViewSettings.Convert(ViewSettings.LookDirection);
                UpDirection = ViewSettings.UpDirection;
                FieldOfView = ViewSettings.FieldOfView.ConvertTo(QuantityTypes.Angle.Degree);
                OrthographicWidth = ViewSettings.Convert(ViewSettings.OrthographicWidth);
                FarPlaneDistance = ViewSettings.Convert(ViewSettings.FarPlaneDistance);
                NearPlaneDistance = ViewSettings.Convert(ViewSettings.NearPlaneDistance);
            }
        }

        private void RefreshConcept(Concept concept, CancellationToken cancellationToken)
        {
            // A failure is traced with the concept name and the exception instead of being thrown,
            // so the exception does not leave this callback.
            try
            {
                UpdateVisualModel(concept);
                UpdateTransform();
            }
            catch (Exception exception)
            {
                this.TraceLocalizedLine<VisualizationViewModel>(LocalizationKeys.RenderingException, concept.Name);
                this.TraceException(exception);
            }
        }

        private void Select(Model m, bool isSelected = true)
        {
            // Calls the manager only when the state would change, so repeated requests for the
            // same state are skipped.
            if (isSelected)
            {
                if (!SelectionManager.IsSelected(m))
                    this.SelectionManager.Select(m);
            }
            else
            {
                if (SelectionManager.IsSelected(m))
                    this.SelectionManager.DeSelect(m);
            }
        }

        private void Select(Concept concept, bool isSelected = true)
        {
            RenderContext rc;

            // Does nothing for unregistered concepts. Otherwise every model in the concept's
            // render context gets the same state.
            if (!conceptToRenderContextMap.TryGetValue(concept, out rc))
                return;

            foreach (var m in rc.Models)
                Select(m, isSelected);
        }

        private void SetWorkspaceSelection(IEnumerable<IConcept> concepts)
        {
            if (concepts == null) throw new ArgumentNullException("concepts");

            workspaceService.SetSelectedConcepts(this, concepts);
        }

        private void UpdateContent()
        {
            // Marshals the rebuild through the dispatcher, so callers on other threads, such as
            // the worker callback, can request it.
            dispatcherService.Invoke(UpdateContentCore);
        }

        private Color GetBackgroundContrastColor(Color c)
        {
            // Only Undefined and Automatic are replaced, based on the top background color.
            // CoordinateSystemLabelBrush uses the bottom color instead. For example, a black top
            // with value 0 gives white.
            if (c == Colors.Undefined ||
                c == Colors.Automatic)
            {
                var bg = GetBackgroundTopColor();
                var brightness = bg.ToHsv().Value;

                return (0.5 < brightness) ? (Colors.Black) : (Colors.White);
            }

            return c;
        }

        private void UpdateContentCore()
        {
            // Rebuilds the content from scratch on each call. Once ContentModel is set,
            // ViewSettings is dereferenced without a check.
            if (ContentModel == null)
                return;

            ContentModel.Clear();

            if (ViewSettings.ShowInputCoordinateSystem)
            {
                var cs = new CoordinateSystemModel(GraphicsFactory)
                {
                    Length = ViewSettings.Convert(ViewSettings.InputCoordinateSystemSize),
                    Diameter = ViewSettings.Convert(ViewSettings.InputCoordinateSystemDiameter),
                    TextColor = ViewSettings.CoordinateSystemLabelColor,
                    Background = ViewSettings.CoordinateSystemLabelBackground,
                    TextSize = 10,
                    TextX = "X",
                    TextY = "Y",
                    TextZ = "Z",
                    Title = ViewSettings.InputCoordinateSystemLabel
                };

                ContentModel.Add(cs);
            }

            if (ViewSettings.ShowGrid)
            {
                var gridColor = ViewSettings.GridColor;
                // Automatic is resolved in two stages: first from the settings' contrast color,
                // then through GetBackgroundContrastColor, which replaces it only if it is still
                // Undefined or Automatic.
                if (gridColor == Colors.Automatic)
                {
                    gridColor = ViewSettings.GetBackgroundContrastColor();
                }

                var gridMaterial = new ColorMaterial(GraphicsFactory, GetBackgroundContrastColor(gridColor));

                var gridModel = new GridModel(GraphicsFactory)
                {
                    Material = gridMaterial,
                    BackMaterial = gridMaterial,
                    Width = ViewSettings.Convert(ViewSettings.GridWidth),
                    Length = ViewSettings.Convert(ViewSettings.GridLength),
                    LengthDirection = new Vector3D(1, 0, 0),
                    UpDirection = new Vector3D(0, 0, 1),
                    Thickness = ViewSettings.Convert(ViewSettings.GridThickness),
                    MajorDistance = ViewSettings.Convert(ViewSettings.GridMajorInterval),
                    MinorDistance = ViewSettings.Convert(ViewSettings.GridMinorInterval)
                };

                ContentModel.Add(gridModel);
            }
        }

        private void UpdateTransform()
        {
            dispatcherService.Invoke(UpdateTransformCore);
        }

        private void UpdateTransformCore()
        {
            var t = GetLoadingConditionInputToGlobalTransform();

            // Assigns only when the matrix differs from the current transform, so an unchanged
            // transform triggers no update on Model.
            if (Model != null && Model.Transform != t)
            {
                Model.Transform = t;
            }
        }

        private void UpdateVisualModel(Concept concept)
        {
            // Nothing is drawn without settings.
            if (ViewSettings == null)
                return;

            using (new WaitCursorScope(this))
            {
                RenderContext rc;
                // The old render context is taken out of the map before ShowConcept runs, so a new
                // registration does not collide with it. The new models are drawn before the old
                // ones are hidden. A concept that is now invisible only loses its old models.
                conceptToRenderContextMap.TryGetValue(concept, out rc);

                if (rc != null)
                    conceptToRenderContextMap.Remove(concept);

                if (ViewSettings.IsConceptVisible(concept))
                    dispatcherService.Invoke(() => ShowConcept(concept));

                if (rc != null)
                    dispatcherService.Invoke(() => HideModels(rc));
            }
        }

        private Matrix3D GetLoadingConditionInputToGlobalTransform()
        {
            // Identity when there are no settings or no transform provider. Otherwise the result
            // is the matrix the provider writes for the current LengthUnit; the returned flag is
            // not read.
            if (ViewSettings == null || ViewSettings.GetGlobalTransformProvider() == null)
                return Matrix3D.Identity;
            else
            {
                var globalTransformProvider = ViewSettings.GetGlobalTransformProvider();
                Matrix3D t;

                globalTransformProvider.TryGetVisualInputToGlobalTransform(ViewSettings.LengthUnit, out t);
                return t;
            }
        }

        private void PublishCameraChange()
        {
            // Receivers read the camera from the Source instance, so only the reference is sent.
            eventAggregator.Publish(new CameraChangedMessage { Source = this });
        }

        private void SubscribeToSelectedModelsChanged()
        {
           // Attached and detached in pairs around programmatic selection. Attaching twice would
           // make a C# event call the handler twice per change.
           SelectionManager.SelectionChanged += HandleSelectedModelsCollectionChanged;
        }

        private void UnsubscribeToSelectedModelsChanged()
        {
            SelectionManager.SelectionChanged -= HandleSelectedModelsCollectionChanged;
        }

        private void Cleanup()
        {
            // The map and the selected set are emptied before the concept is released.
            conceptToRenderContextMap.Clear();
            selectedConcepts.Clear();
            Concept = null;
        }

        private void HandleGetSelectedItemsMessage(GetSelectedItemsMessage message)
        {
            // Answers only when this is the active document and selection sync is off. The answer
            // is written into the message itself, as a list of concepts each with its selected
            // parts.
            if (ViewManager.ActiveDocument != this || syncSelection)
                return;
            var selectedConceptsAndParts = GetSelectedConceptsAndParts();
            var output = new List<SelectedItem>();
            foreach (var conceptAndParts in selectedConceptsAndParts)
            {
                output.Add(new SelectedWorkspaceObjects()
                {
                    Concept = conceptAndParts.Key,
                    Parts = conceptAndParts.ToList()
                });
            }
            message.SelectedItems = output;
        }

        private void HandleSetSelectedModelsMessage(SetSelectedModelsMessage message)
        {
            if (ViewManager.ActiveDocument != this)
                return;
            // Applies only when nothing is selected, or when ExactlyOneOrDefault of the selection
            // equals the message's concept.
            if (!selectedConcepts.Any() || selectedConcepts.ExactlyOneOrDefault() == message.Concept)
            {
                SelectPartsOfConcept(message.Concept, message.Parts.ToList());
            }
        }

        private IEnumerable<IGrouping<Concept, WorkspaceObject>> GetSelectedConceptsAndParts()
        {
            // This approach of processing the workspace objects up-front and then finding only the
            // distinct concepts is somewhat more efficient than finding the selected concepts with
            // distinct and then iterating over each concept to find the workspace object on it.
            var selectedModels = SelectionManager.GetSelectedModels();
            // Models whose parent chain has no WorkspaceObject tag give null here and are left out.
            var selectedParts = selectedModels.Select(GetTag<WorkspaceObject>).Where(x => x != null).Distinct().ToArray();
            // Groups the distinct selected parts by their owning concept, passing true to
            // GetAncestor.
            var selectedConceptsAndParts = selectedParts.GroupBy(x => x.GetAncestor<Concept>(true));
            return selectedConceptsAndParts;
        }

        private void SelectPartsOfConcept(Concept concept, IList<WorkspaceObject> parts)
        {
            RenderContext rc;
            // Does nothing for concepts without a render context. Otherwise each of the concept's
            // models is selected when its part is in the list and deselected when not, with the
            // handler detached. Because the handler is detached, the concept is added to
            // selectedConcepts by hand.
            if (!conceptToRenderContextMap.TryGetValue(concept, out rc))
                return;
            dispatcherService.Invoke(() =>
            {
                UnsubscribeToSelectedModelsChanged();
                foreach (var m in rc.Models)
                {
                    var part = GetTag<WorkspaceObject>(m);
                    // List membership uses Equals. A model with no tag yields a null part, which
                    // is selected only if the list contains null.
                    var isSelected = parts.Contains(part);
                    Select(m, isSelected);
                }
                selectedConcepts.Add(concept);
                SubscribeToSelectedModelsChanged();
            });
        }

        private void HandleInvalidate3DView(Invalidate3DViewMessage msg)
        {
            // Only messages aimed at this view's settings cause a re-render, and InvalidateAll
            // runs through the dispatcher.
            if (msg.TargetView != ViewSettings)
                return;

            dispatcherService.Invoke(InvalidateAll);
        }

        #region Localization
        /// <summary>
        /// Keys for localized trace lines. The attribute supplies the fallback text.
        /// </summary>
        private enum LocalizationKeys
        {
            [LocalizationDefaultString("An exception was triggered")]
            RenderingException,          
        }
        #endregion
    }

}
