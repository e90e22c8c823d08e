using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Messages
{
  /// <summary>
  /// Values act as bit flags: All is Geometry | Structure, so a new mode needs the next power of
  /// two.
  /// </summary>
  public enum CrossSectionChangeMode
  {
    Geometry = 1,
    Structure = 2,
    All = 3,
    ExistingEditingMode = 4,
    BulkheadEditingMode = 5,
    // names the cross-section plugin (269) uses
    Other,
    Property,
    ValueChanged,
    // a special point was added (cross-section part panel, 269)
    AddingSpecialPoint,
    // a general cross section was imported and is shown (general cross-section plugin, 276)
    View,
    // names the transverse bulkhead plugin (206) uses
    AllPanels,
    FromUndoRedo,
    NameChanged,
    Update,
    // names the hull geometry figures (176) use
    Dimension,
    Model,
    UpdateCrossSectionOnly,
    UpdateWaterLineAndUpdateCrossSection,
    // the scantlings 2D editor (189): a part loaded again asks the views to run their selection change
    CallSelectionChanged,
    // the scantlings 2D editor (189): a calculation, a child of a cross-section part, a panel split, a group change
    Calculate, CrossSectionPartChild, PanelSplit, GroupChange,
    // the scantlings plugin's general plate properties (189): a property edit that toggles no view mode
    IgnoreToggle,
  }

  public enum EnumMultiUserAction
  {
    CheckedOut,
    CheckedIn,
    ClientUpdated,
    BeforeCheckedIn,
    Locked,
    Releases,
    REVERTCHANGES,
    Subscribe,
    UnSubscribe,
    ActivateMultiUser,
    DeactivateMultiUser,
    Checkout,
    CheckIn,
    ForceCheckIn,
    CheckedOutCompleted,
    NotCheckedOut,
    IsOnline,
    IsOffline,
    // another user forced the check-out (girders and bulkheads plugin, 129)
    ForceCheckout,
    // the workspace locked, unlocked or unlocked by force, an item modified or not, checked out read-only or
    // editable (libraries plugin, 207)
    WorkspaceLocked,
    WorkspaceUnlocked,
    WorkspaceForceUnlocked,
    Modified,
    Unmodified,
    CheckOutReadOnly,
    CheckOutEditable,
    // the application menu (180): the local copies of shared items are deleted, locked, unlocked or read again
    DeletingLocal,
    LockingLocal,
    UnlockingLocal,
    Refreshing
  }

  /// <summary>
  /// Values are bit masks; Any sets every bit of the low byte, so it also covers ProjectBrowser.
  /// </summary>
  public enum EventTargets
  {
    /// <summary>
    /// Event should be sent to the project browser only
    /// </summary>
    ProjectBrowser = 0x01,

    /// <summary>
    /// Event should be sent to the tree views
    /// </summary>
    TreeView = 0x02,

    /// <summary>
    /// Event should be sent to the frame table
    /// </summary>
    FrameTable = 0x04,

    /// <summary>
    /// Event should be sent to the frame spacing views (the application menu, 180)
    /// </summary>
    FrameSpacing = 0x08,

    /// <summary>
    /// Event can be sent to any expertise
    /// </summary>
    Any = 0xFF,

    /// <summary>
    /// Event should be sent to the cross-section design plot view (the rule service, 245)
    /// </summary>
    CrossSectionDesign_PlotView = 0x10,
  }

  public enum GridPickerMode
  {
    EnabledY,
    EnabledZ,
    EnabledYZ,
    Disabled,
    EnabledWithSelection,
    EnabledWithObject,
    // names the cross-section plugin (269) uses
    Coordinate,
    CreateNew,
    PickCoordinateString,
    ProjectToPlaneY,
    ProjectToPlaneZ,
    ReturnToView,
    Selected,
    XCoordinate,
    XCoordinate_YCoordinate_ZCoordinate,
    YCoordinate,
    // names the hull geometry figures (176) use
    CoordinatesOnly,
    GridSnap,
    ObjectSnap,
    PanelPointSnap,
    SnapBoth,
    // the scantlings 2D editor (189): the offsets of a lower left corner
    OffsetsForLowerLeftCorner,
    // the scantlings editor (189): picking a distance along a curve and a U or V coordinate
    CurveDistance,
    U,
    V
  }

  /// <summary>
  /// All equals Geometry | Structure (1 | 2 = 3); keep new values as distinct powers of two.
  /// </summary>
  public enum ModelChangeMode
  {
    Geometry = 1,
    Structure = 2,
    All = 3,
    // names the cross-section plugin (269) uses
    Property,
    UVNodeEdit,
    // names the hull geometry figures (176) use
    AddItem,
    // the scantlings 2D editor (189): modelling and selecting in the model
    Modelling, ModelSelecting,
  }

  public enum NodeMarkMode
  {
    Mark = 0,
    Unmark = 1
  }

  public enum ObjectPickerMode
  {
    Disabled,
    GridFirst,
    ObjectFirst,
    // names the hull geometry figures (176) use
    SnapToObject,
    SnapWithObject,
    // the scantlings 2D editor (189): an object selected by a click
    SelectObjectByClick,
  }

  public enum PointPickerMode
  {
    GirderEnabled,
    GirderDisabled,
    NodeEnabled,
    NodeDisabled,
    // names the cross-section plugin (269) uses
    None,
    Normal,
    // the scantlings 2D editor (189): points tracked by hand
    TrackPointsManually,
  }

  public enum WorkspaceChangeAction
  {
    Opened,
    Closing,
    Closed,
    Saved,
    Modified,
    Created,
    RuleBaseLoaded,
    New,
    Save,
    Close,
    CloseComplete,
    Checkout,
    Activated,
    ModelTransformed,
    Clear,
    ChildrenRemoved,
    SwitchedWorkspace,
    UpdatingNameOrVesselName,
    INVALIDATE,
    Changed,
    Removed,
    ProjectCreated,
    ProjectOpened,
    General,
    UpdateSelected,
    Open,
    // an item was added to the workspace (girders and bulkheads plugin, 129)
    ItemInserted,
    // an item of the workspace was replaced (generic data control, 282)
    WorkspaceItemReplaced,
    // items were added to the workspace from dropped files (the Nauticus Hull main window, 016)
    AddNew,
    // names the cross-section plugin (269) uses
    Unload,
    // a group of items was deleted (PULS calculations plugin, 156)
    GroupDeleted,
    // a new part is announced like imported content (PULS calculations plugin, 156)
    AfterImport,
    // a part was renamed (cross-section plugin's reference surface properties, 269)
    PartRenamed,
    // a workspace change began and ended (cross-section plugin's panel properties, 269)
    Began, Ended,
    // a change not tied to one workspace action (the application menu's general settings, 180)
    Unknown,
    // the compartments-and-loads model (291): the intersections of all parts were loaded
    GraphicsLoaded,
    // the application menu (180): a workspace opened from the depot, a new workspace added, the view models refreshed
    // after an import
    OpenedFromDepot,
    Add,
    RefreshedViewModel,
    // names the transverse bulkhead plugin (206) uses
    CurrentItemChanged,
    // the rule service (245): its rule results were written, its workspace is to be refreshed, its save finished
    RuleResultsUpdated, RefreshWorkspace, SaveCompleted,
    // the classic import (180's import control): the workspace made from a classic vessel is loaded
    WorkspaceLoaded,
    // the rules calculations plugin (106): a rules part was added or renamed
    ChildrenChanged,
    // the scantlings plugin (189): the selection changed (its global commands reset it after making stiffener connections)
    SelectionChanged,
  }
}
