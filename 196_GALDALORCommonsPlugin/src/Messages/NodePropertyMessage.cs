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
    All = 3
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
    IsOffline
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
    /// Event can be sent to any expertise
    /// </summary>
    Any = 0xFF
  }

  public enum GridPickerMode
  {
    EnabledY,
    EnabledZ,
    EnabledYZ,
    Disabled,
    EnabledWithSelection,
    EnabledWithObject,
  }

  /// <summary>
  /// All equals Geometry | Structure (1 | 2 = 3); keep new values as distinct powers of two.
  /// </summary>
  public enum ModelChangeMode
  {
    Geometry = 1,
    Structure = 2,
    All = 3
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
    ObjectFirst
  }

  public enum PointPickerMode
  {
    GirderEnabled,
    GirderDisabled,
    NodeEnabled,
    NodeDisabled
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
    Open
  }
}
