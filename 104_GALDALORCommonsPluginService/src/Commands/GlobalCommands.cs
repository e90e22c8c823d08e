/*
 * Holds one process-wide set of WPF commands that views bind to and that handlers elsewhere attach
 * to, plus a view-mode event, a refresh helper and some static dialog-open flags. Static field
 * initializers create each RoutedUICommand once, and getters return that instance, so every
 * binding and every CommandBinding compares against the same object. RelayCommand properties start
 * null and must be assigned by other code before a bound control can run them. The 2D view-case
 * event lets callers register a handler once and later broadcast a PanelViewModeEnum to every
 * handler. Invalidate asks WPF to re-run CanExecute for all commands, posting to the captured UI
 * context when called from another thread.
 */
using System.Threading;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Commands;

namespace GALDALOR.Commons.Plugin.Service.Commands;

/// <summary>
/// Provides a collection of global commands that can be bound to in the user
/// interface.
/// </summary>
public static class GlobalCommands
{
    #region Update commands

    /// <summary>
    /// The getter returns the instance built by the field initializer below. Static field
    /// initializers finish before any static member of the class is read, so a handler that matches
    /// by reference sees the same object a view bound to.
    /// </summary>
    public static RoutedUICommand Update3DCompartmentsToCsis => _update3DCompartmentsToCsis;

    /// <summary>
    /// The arguments are display text, command name and owner type. GlobalCommands is recorded as
    /// the owner type of the routed command.
    /// </summary>
    private static RoutedUICommand _update3DCompartmentsToCsis = new RoutedUICommand(
        "Update Compartments",
        "Update",
        typeof(GlobalCommands));

    #endregion

    #region Compartment commands

    /// <summary>
    /// Executing a routed command only raises routed events along the element tree. Nothing happens
    /// unless an element on that route has a CommandBinding for this exact instance.
    /// </summary>
    public static RoutedUICommand CreateCompartments => _createCompartments;

    private static RoutedUICommand _createCompartments = new RoutedUICommand(
        "Create Compartments",
        "Create",
        typeof(GlobalCommands));

    public static RoutedUICommand MapCompartments => _mapCompartments;

    private static RoutedUICommand _mapCompartments = new RoutedUICommand(
        "Map Compartments",
        "Map",
        typeof(GlobalCommands));

    public static RoutedUICommand AutoMapCompartments => _autoMapCompartments;

    private static RoutedUICommand _autoMapCompartments = new RoutedUICommand(
        "Auto map Compartments",
        "Auto map",
        typeof(GlobalCommands));

    /// <summary>
    /// The undo variants are separate instances rather than a parameter of the map and join
    /// commands, so each needs its own binding.
    /// </summary>
    public static RoutedUICommand UndoMapCompartments => _undoMapCompartments;

    private static RoutedUICommand _undoMapCompartments = new RoutedUICommand(
        "Undo map Compartments",
        "Undo map",
        typeof(GlobalCommands));

    public static RoutedUICommand JoinCompartments => _joinCompartments;

    private static RoutedUICommand _joinCompartments = new RoutedUICommand(
        "Join Compartments",
        "Join",
        typeof(GlobalCommands));

    public static RoutedUICommand UndoJoinCompartments => _undoJoinCompartments;

    private static RoutedUICommand _undoJoinCompartments = new RoutedUICommand(
        "Undo join Compartments",
        "Undo join",
        typeof(GlobalCommands));

    public static RoutedUICommand EditCompartments => _editCompartments;

    private static RoutedUICommand _editCompartments = new RoutedUICommand(
        "Edit Compartments",
        "Edit",
        typeof(GlobalCommands));

    public static RoutedUICommand DeleteCompartments => _deleteCompartments;

    private static RoutedUICommand _deleteCompartments = new RoutedUICommand(
        "Delete Compartments",
        "Delete",
        typeof(GlobalCommands));

    #endregion

    #region Analysis commands

    /// <summary>
    /// These RelayCommand auto-properties have no initializer, so they read null until other code
    /// assigns them. Assigning one later raises no change notification, because the class declares
    /// no static property-changed event.
    /// </summary>
    public static RelayCommand ShowCrossSectionAnalysesDialog { get; set; }

    public static RelayCommand ShowGlobalModelAnalysesDialog { get; set; }

    public static RelayCommand ShowUpdateScantlingsDialog { get; set; }

    #endregion

    #region Report commands

    public static RelayCommand ShowWordReportDialog { get; set; }
    public static RelayCommand ShowGenericWordReportDialog { get; set; }

    #endregion

    public static RelayCommand GetProposedStiffenerSizeCommand { get; set; }

    #region 2D preprocessing

    /// <summary>
    /// The event is private. Outside code can only join it through SetViewCaseEvent and fire it
    /// through PerformSetViewCase2D.
    /// </summary>
    private static event SetViewCase2DHandler SetViewCase2D;

    public static void SetViewCaseEvent (SetViewCase2DHandler action)
    {
        // Removing first makes registration idempotent. Removing a delegate that is not subscribed
        // does nothing, so registering the same handler twice leaves one subscription and one call
        // per broadcast. Delegates compare by target object and method, so the same method on a
        // different object counts as a separate handler.
        SetViewCase2D -= action; //avoid double registering(if it exists)
        SetViewCase2D += action; 

    }

    public static void PerformSetViewCase2D (PanelViewModeEnum viewCase)
    {
        // The null-conditional call does nothing when there are no subscribers. Otherwise handlers
        // run synchronously on the caller's thread in subscription order, and an exception in one
        // handler stops the handlers after it.
        SetViewCase2D?.Invoke(viewCase);
    }

    /// <summary>
    /// Add a plate to the model
    /// </summary>
    public static RelayCommand AddPlate { get; set; }
    /// <summary>
    /// Add TRV plate to the model
    /// </summary>
    public static RelayCommand AddTrvPlate { get; set; }
    public static RelayCommand CopyStiffener { get; set; }
    public static RelayCommand EditNodeCoordinates { get; set; }

    public static RoutedUICommand SplitScantlings => _splitScantlings;
    private static readonly RoutedUICommand _splitScantlings = new RoutedUICommand(
        "Split scantlings",
        "Scantlings",
        typeof(GlobalCommands));

    /// <summary>
    /// Several commands share a Name: three use "Split", and ImportProfiles and ExportProfiles both
    /// use "Profiles". Handlers must tell these apart by instance, not by Name.
    /// </summary>
    public static RoutedUICommand SplitAtY => _splitAtY;

    private static readonly RoutedUICommand _splitAtY = new RoutedUICommand(
        "Split at Y",
        "Split",
        typeof(GlobalCommands));

    public static RoutedUICommand AlignNodes => _alignNodes;

    private static readonly RoutedUICommand _alignNodes = new RoutedUICommand(
        "Align nodes",
        "Align",
        typeof(GlobalCommands));

    public static RelayCommand MoveEndNodes { get; set; }

    public static RoutedUICommand SplitAtZ => _splitAtZ;

    private static readonly RoutedUICommand _splitAtZ = new RoutedUICommand(
        "Split At Z",
        "Split",
        typeof(GlobalCommands));

    public static RoutedUICommand SplitAtCurveDistance => _splitAtCurveDistance;

    private static readonly RoutedUICommand _splitAtCurveDistance = new RoutedUICommand(
        "Split At Curce Distance",
        "Split",
        typeof(GlobalCommands));

    public static RelayCommand AddPlateSeam { get; set; }
    public static RelayCommand AddPlateSeam3D { get; set; }


    public static RelayCommand AddCutout { get; set; }
    public static RelayCommand AddDetailedCutout { get; set; }

    public static RelayCommand AddLongStiffener { get; set; }

    public static RelayCommand AddTrvStiffener { get; set; }

    public static RelayCommand AddGeneralPathStiffener { get; set; }

    public static RelayCommand AddMainFrame { get; set; }


    public static RoutedUICommand ImportShipData => _importShipData;

    private static RoutedUICommand _importShipData =
        new RoutedUICommand("Import Ship Data", "Import Ship Data", typeof(GlobalCommands));

    public static RoutedUICommand OpenGeniE => _openGeniE;

    private static RoutedUICommand _openGeniE = new RoutedUICommand(
        "Open GeniE",
        "Open GeniE",
        typeof(GlobalCommands));


    public static RoutedUICommand NewFEAnalysis => _newFEAnalysis;

    private static RoutedUICommand _newFEAnalysis = new RoutedUICommand(
        "New GeniE export",
        "New GeniE export",
        typeof(GlobalCommands));

    public static RoutedUICommand NewBDFAnalysis => _newBDFAnalysis;

    private static RoutedUICommand _newBDFAnalysis = new RoutedUICommand(
        "New FE Analysis",
        "New FE Analysis",
        typeof(GlobalCommands));

    public static RoutedUICommand OpenBDFLoads => _openBDFLoads;

    private static RoutedUICommand _openBDFLoads = new RoutedUICommand(
        "Open FE Load Combinations",
        "Open FE Load Combinations",
        typeof(GlobalCommands));
    
    public static RoutedUICommand RunBDFActivityMonitor => _runBDFActivityMonitor;

    private static RoutedUICommand _runBDFActivityMonitor = new RoutedUICommand(
        "Run FE Activity Monitor",
        "Run FE Activity Monitor",
        typeof(GlobalCommands));
    

    /// <summary>
    /// This is a getter-only auto-property with an initializer. It is created once during static
    /// initialization and cannot be replaced afterwards.
    /// </summary>
    public static RoutedUICommand ShowIterateEPPDialog { get; } = new RoutedUICommand(
        "Iterate element",
        "IterateEPPDialog",
        typeof(GlobalCommands));

    /// <summary>
    /// This one is exposed as a public readonly field rather than a property, but it still refers
    /// to a single instance created at type initialization.
    /// </summary>
    public static readonly RoutedUICommand ImportData = new RoutedUICommand(
        "Import data",
        "ImportData",
        typeof(GlobalCommands));

    /// <summary>
    /// Here the private field comes before its getter. The order does not matter, because a getter
    /// can only run after all static initializers have completed.
    /// </summary>
    private static readonly RoutedUICommand _createCrossSection = new RoutedUICommand(
        "Create Cross Section",
        "Create Cross Section",
        typeof(GlobalCommands));

    public static RoutedUICommand CreateCrossSection => _createCrossSection;

    private static readonly RoutedUICommand _createTransverseBulkhead = new RoutedUICommand(
        "Create Transverse Bulkhead",
        "Create Transverse Bulkhead",
        typeof(GlobalCommands));

    public static RoutedUICommand CreateTransverseBulkhead => _createTransverseBulkhead;

    private static readonly RoutedUICommand _createStiffenerConnections = new RoutedUICommand(
        "Create stiffener connections",
        "Create stiffener connections",
        typeof(GlobalCommands));

    public static RoutedUICommand CreateStiffenerConnections => _createStiffenerConnections;

    public static RoutedUICommand ImportFrameTable => _importFrameTable;

    private static RoutedUICommand _importFrameTable = new RoutedUICommand(
        "Import Frame Table",
        "Import Frame Table",
        typeof(GlobalCommands));

    public static RoutedUICommand ImportMainStructPos => _importMainStructPos;
    private static RoutedUICommand _importMainStructPos = new RoutedUICommand(
        "Import Main Struct Pos",
        "Import Main Struct Pos",
        typeof(GlobalCommands));
    
    private static RoutedUICommand _createYZPositions = new RoutedUICommand(
        "Create YZ Positions",
        "Create YZ Positions",
        typeof(GlobalCommands));

    public static RoutedUICommand ImportSlots => _importSlots;

    private static RoutedUICommand _importSlots = new RoutedUICommand(
        "Import slots",
        "Import slots",
        typeof(GlobalCommands));

    public static RoutedUICommand ImportProfiles => _importProfiles;

    private static RoutedUICommand _importProfiles = new RoutedUICommand(
        "Import profiles",
        "Profiles",
        typeof(GlobalCommands));

    public static RoutedUICommand ExportProfiles => _exportProfiles;

    private static RoutedUICommand _exportProfiles = new RoutedUICommand(
        "Export profiles",
        "Profiles",
        typeof(GlobalCommands));

    public static RoutedUICommand ImportCsPart => _importCsPart;

    private static RoutedUICommand _importCsPart =
        new RoutedUICommand("Import model", "Import model", typeof(GlobalCommands));


    /// <summary>
    /// This is an untyped slot that stays null until assigned, and nothing in this class reads it.
    /// </summary>
    public static object Import2DLXInputElement { get; set; }

    public static RoutedUICommand Import2DLX => _import2DLX;

    private static RoutedUICommand _import2DLX =
        new RoutedUICommand("Import 2DLX", "Import 2DLX", typeof(GlobalCommands));


    public static RoutedUICommand Export2DLX => _export2DLX;

    private static RoutedUICommand _export2DLX =
        new RoutedUICommand("Export 2DLX", "Export 2DLX", typeof(GlobalCommands));

    public static RoutedUICommand ExportCellTrianglesToCSVCommand => _exportCellTrianglesToCSVCommand;

    private static RoutedUICommand _exportCellTrianglesToCSVCommand = new RoutedUICommand(
        "Export cell triangles to CSV",
        "Export cell triangles to CSV",
        typeof(GlobalCommands));

    public static RoutedUICommand UpdateFromHullForm => _updateFromHullForm;

    private static readonly RoutedUICommand _updateFromHullForm = new RoutedUICommand(
        "Update from hullform",
        "Update from hullform",
        typeof(GlobalCommands));


    public static RelayCommand ImportOcx { get; set; }

    public static RelayCommand ExportOcx { get; set; }

    #endregion

    #region Calculation

    public static RelayCommand NewWorkspace { get; set; }

    /// <summary>
    /// This command is a getter-only property with an initializer, so no separate backing field is
    /// declared.
    /// </summary>
    public static RoutedUICommand ChangeBackgroundColor { get; } = new RoutedUICommand(
        "Change background color",
        "Background color",
        typeof(GlobalCommands));

    public static RoutedUICommand OpenFrameConverter => _openFrameConverter;

    private static RoutedUICommand _openFrameConverter =
        new RoutedUICommand("OpenFrameConverter", "OpenFrameConverter", typeof(GlobalCommands));

    public static RoutedUICommand OpenAnglePressuresDialog => _openAnglePressuresDialog;

    private static RoutedUICommand _openAnglePressuresDialog =
        new RoutedUICommand("OpenAnglePressuresDialog", "OpenAnglePressuresDialog", typeof(GlobalCommands));

    /// <summary>
    /// Lock and Unlock are two independent commands. Nothing in this class tracks the lock state,
    /// so any rule about when each is allowed lives in the CommandBinding that handles it.
    /// </summary>
    public static RoutedUICommand LockSharedShipData => _lockSharedShipData;

    private static RoutedUICommand _lockSharedShipData = new RoutedUICommand(
        "Lock",
        "Lock",
        typeof(GlobalCommands));

    public static RoutedUICommand UnlockSharedShipData => _unlockSharedShipData;

    private static RoutedUICommand _unlockSharedShipData = new RoutedUICommand(
        "Unlock",
        "Unlock",
        typeof(GlobalCommands));

    public static RoutedUICommand RefreshSharedShipData => _refreshSharedShipData;

    private static RoutedUICommand _refreshSharedShipData = new RoutedUICommand(
        "Refresh",
        "Refresh",
        typeof(GlobalCommands));

    /// <summary>
    /// This forces WPF to raise RequerySuggested so every bound command re-evaluates CanExecute.
    /// From the thread whose context was captured, it runs at once. From any other thread, it is
    /// queued, so the re-query happens after this method returns.
    /// </summary>
    public static void Invalidate()
    {
        // This is a reference comparison. The direct call is taken only when the current context
        // is the very object captured. Any other context, including a different instance on the
        // same thread, takes the Post path.
        if(UIContext == SynchronizationContext.Current)
        {
            CommandManager.InvalidateRequerySuggested();
        }
        else
        {
            // Post queues the call and returns without waiting, and the null state argument is
            // ignored by the lambda.
            UIContext.Post((_) =>CommandManager.InvalidateRequerySuggested(), null);
        }
    }

    /// <summary>
    /// The context is captured once, during static initialization, from whichever thread first
    /// touches GlobalCommands. For Invalidate to reach the UI thread, that first touch has to
    /// happen on the UI thread. The field is declared after the command fields and initialized
    /// after them, but none of them reads it.
    /// </summary>
    private static readonly SynchronizationContext UIContext = SynchronizationContext.Current;

    public static RoutedUICommand OpenPanelIn2D => _openPanelIn2D;

    private static RoutedUICommand _openPanelIn2D =
        new RoutedUICommand("OpePanelIn2D", "OpePanelIn2D", typeof(GlobalCommands));

    #endregion

    #region Rudder commands

    /// <summary>
    /// The rudder commands are new, report, print and rename, each its own readonly instance
    /// created once.
    /// </summary>
    public static RoutedUICommand NewRudderCalculation => _newRudderCalculation;

    private static readonly RoutedUICommand _newRudderCalculation = new RoutedUICommand(
        "New rudder calculation",
        "New rudder calculation",
        typeof(GlobalCommands));

    public static RoutedUICommand RudderReport => _rudderReport;
    private static readonly RoutedUICommand _rudderReport = new RoutedUICommand(
        "Rudder report",
        "Rudder report",
        typeof(GlobalCommands));

    public static RoutedUICommand RudderPrint => _rudderPrint;
    private static readonly RoutedUICommand _rudderPrint = new RoutedUICommand(
        "Rudder print",
        "Rudder print",
        typeof(GlobalCommands));

    public static RoutedUICommand RudderRename => _rudderRename;
    private static readonly RoutedUICommand _rudderRename = new RoutedUICommand(
        "Rudder rename",
        "Rudder rename",
        typeof(GlobalCommands));

    #endregion

    #region Rules commands

    /// <summary>
    /// The rules commands follow the same pattern of new, report, print and rename as readonly
    /// instances.
    /// </summary>
    public static RoutedUICommand NewRulesCalculation => _newRulesCalculation;

    private static readonly RoutedUICommand _newRulesCalculation = new RoutedUICommand(
        "New rules calculation",
        "New rules calculation",
        typeof(GlobalCommands));

    public static RoutedUICommand RulesReport => _rulesReport;
    private static readonly RoutedUICommand _rulesReport = new RoutedUICommand(
        "Rules report",
        "Rules report",
        typeof(GlobalCommands));

    public static RoutedUICommand RulesPrint => _rulesPrint;
    private static readonly RoutedUICommand _rulesPrint = new RoutedUICommand(
        "Rules print",
        "Rules print",
        typeof(GlobalCommands));

    public static RoutedUICommand RulesRename => _rulesRename;
    private static readonly RoutedUICommand _rulesRename = new RoutedUICommand(
        "Rules rename",
        "Rules rename",
        typeof(GlobalCommands));

    #endregion

    #region Bulk carrier commands

    /// <summary>
    /// The bulk carrier region holds a single command for a new C-type tank calculation.
    /// </summary>
    public static RoutedUICommand NewCTypeTankCalculation => _newCTypeTankCalculation;

    private static readonly RoutedUICommand _newCTypeTankCalculation = new RoutedUICommand(
        "New C-type tank calculation",
        "New C-type tank calculation",
        typeof(GlobalCommands));

    #endregion


    #region Window commands

    public static RoutedUICommand NewWindowCalculation => _newWindowCalculation;

    private static readonly RoutedUICommand _newWindowCalculation = new RoutedUICommand(
        "New window calculation",
        "New window calculation",
        typeof(GlobalCommands));

    public static RoutedUICommand WindowReport => _rulesReport;

    private static readonly RoutedUICommand _windowReport = new RoutedUICommand(
        "Window report",
        "Window report",
        typeof(GlobalCommands));

    public static RoutedUICommand NewTableRow => _newTableRow;

    private static readonly RoutedUICommand _newTableRow = new RoutedUICommand(
        "New table row",
        "New table row",
        typeof(GlobalCommands));




    public static RoutedUICommand CopyTranslate3D => _copyTranslate3D;

    private static readonly RoutedUICommand _copyTranslate3D = new RoutedUICommand(
        "Copy translate 3D",
        "Copy translate 3D",
        typeof(GlobalCommands));





    public static RoutedUICommand WindowPrint => _rulesPrint;
    private static readonly RoutedUICommand _windowPrint = new RoutedUICommand(
        "Window print",
        "Window print",
        typeof(GlobalCommands));

    public static RoutedUICommand WindowRename => _rulesRename;
    private static readonly RoutedUICommand _windowRename = new RoutedUICommand(
        "Window rename",
        "Window rename",
        typeof(GlobalCommands));

    #endregion

    #region Stowage factor commands

    /// <summary>
    /// Each stowage getter sits next to its readonly backing field, which is set once and never
    /// reassigned.
    /// </summary>
    public static RoutedUICommand StowageReport => _stowageReport;
    private static readonly RoutedUICommand _stowageReport = new RoutedUICommand(
        "Stowage report",
        "Stowage report",
        typeof(GlobalCommands));

    public static RoutedUICommand StowagePrint => _stowagePrint;
    private static readonly RoutedUICommand _stowagePrint = new RoutedUICommand(
        "Stowage print",
        "Stowage print",
        typeof(GlobalCommands));

    public static RoutedUICommand StowageRename => _stowageRename;
    private static readonly RoutedUICommand _stowageRename = new RoutedUICommand(
        "Stowage rename",
        "Stowage rename",
        typeof(GlobalCommands));

    public static RoutedUICommand NewStowageCalculation => _newStowageCalculation;

    private static readonly RoutedUICommand _newStowageCalculation = new RoutedUICommand(
        "New stowage calculation",
        "New stowage calculation",
        typeof(GlobalCommands));


    #endregion

    /// <summary>
    /// These dialog-open flags are plain static booleans that start false and are shared across the
    /// whole process, with no thread synchronization. Writing one raises no notification and does
    /// not call Invalidate. A caller that gates CanExecute on a flag must call Invalidate itself
    /// for controls to refresh.
    /// </summary>
    private static bool _isNewPlateDialogOpen;

    /// <summary>
    /// The property only wraps the field, with no validation or side effects. The same holds for
    /// every flag below.
    /// </summary>
    public static bool IsNewPlateDialogOpen
    {
        get => _isNewPlateDialogOpen;
        set => _isNewPlateDialogOpen = value;
    }

    private static bool _isNewPlateSeamDialogOpen;

    public static bool IsNewPlateSeamDialogOpen
    {
        get => _isNewPlateSeamDialogOpen;
        set => _isNewPlateSeamDialogOpen = value;
    }


    /// <summary>
    /// Each dialog kind has its own flag, so these flags alone never stop a transverse plate dialog
    /// and a plate dialog from being open together.
    /// </summary>
    private static bool _isNewTrvPlateDialogOpen;

    public static bool IsNewTrvPlateDialogOpen
    {
        get => _isNewTrvPlateDialogOpen;
        set => _isNewTrvPlateDialogOpen = value;
    }

    

    private static bool _isNewLongStiffenerDialogOpen;

    public static bool IsNewLongStiffenerDialogOpen
    {
        get => _isNewLongStiffenerDialogOpen;
        set => _isNewLongStiffenerDialogOpen = value;
    }

    /// <summary>
    /// The transverse stiffener flag is independent of the longitudinal and general-path stiffener
    /// flags.
    /// </summary>
    private static bool _isNewTrvStiffenerDialogOpen;

    public static bool IsNewTrvStiffenerDialogOpen
    {
        get => _isNewTrvStiffenerDialogOpen;
        set => _isNewTrvStiffenerDialogOpen = value;
    }

    private static bool _isNewGeneralPathStiffenerDialogOpen;

    public static bool IsNewGeneralPathStiffenerDialogOpen
    {
        get => _isNewGeneralPathStiffenerDialogOpen;
        set => _isNewGeneralPathStiffenerDialogOpen = value;
    }

    private static bool _isNewCutOutDialogOpen;

    public static bool IsNewCutOutDialogOpen
    {
        get => _isNewCutOutDialogOpen;
        set => _isNewCutOutDialogOpen = value;
    }

    /// <summary>
    /// The detailed cutout flag is separate from the plain cutout flag.
    /// </summary>
    private static bool _isNewDetailedCutOutDialogOpen;

    public static bool IsNewDetailedCutOutDialogOpen
    {
        get => _isNewDetailedCutOutDialogOpen;
        set => _isNewDetailedCutOutDialogOpen = value;
    }

    /// <summary>
    /// Like the others, this flag returns to false only when a caller sets it back. Nothing in this
    /// class resets it.
    /// </summary>
    private static bool _isNewMainFrameDialogOpen;

    public static bool IsNewMainFrameDialogOpen
    {
        get => _isNewMainFrameDialogOpen;
        set => _isNewMainFrameDialogOpen = value;
    }
}
