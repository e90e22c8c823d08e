/*
 * Plugs the results views into the host. Unless PluginServiceConfig.RunSilent is set, Initialize
 * resolves the selection filter, dock dialog, event aggregator and workspace services. It then
 * builds one grid view model and a tree view model that is handed the same instance, and publishes
 * their controls as the output pane tab and the property tab. Dock window changes are then
 * watched: showing the results tree, the relative displacements tree or the grid turns result
 * visibility on and brings the paired window forward. LastActiveTreeName records which tree the
 * grid should raise. The scripting command object is registered in both modes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Common;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.View;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Commands;
using PluginWorkspace = GALDALOR.Commons.Plugin.Model.PluginWorkspace;
using GALDALOR.Commons.ModelCore;


namespace GALDALOR.Nauticus.ResultsTreeViewPlugin

{
  /// <summary>
  /// Parameterless notification raised when LastActiveTreeName takes a new value.
  /// </summary>
  public delegate void LastActiveTreeChangedDelegate();

  public class ResultsTreeViewPlugin : IPluginComponent, IWinMDIGuiProvider
  {
    /// <summary>
    /// Window names compared with WindowChangedEventArgs names and passed to ActivateWindowByName;
    /// the first two are also given to the grid and tree view models as their names.
    /// </summary>
    public static string ResultsGridName = "Results";
    public static string ResultsTreeName = "ResultsTree";
    public static string RelativeDisplacementsTreeName = "RelativeDisplacements";

    private ISelectionAndVisibilityFilters _selectionAndVisibilityFilters;
    private IDockDialogService _dockDialogService;
    private ResultsTreeViewModel _resultsTreeViewModel;
    /// <summary>
    /// Starts at the results tree so the grid has a tree to raise before any tree window has been
    /// shown.
    /// </summary>
    private string _lastActiveTreeName = ResultsTreeName;

    /// <summary>
    /// Initialised to an empty delegate so the setter can call Invoke with no subscribers and no
    /// null check.
    /// </summary>
    public event LastActiveTreeChangedDelegate LastActiveTreeChanged = delegate { };

    /// <summary>
    /// Must run before any window change is handled; in silent mode no services are resolved and
    /// the handler is never subscribed, so only the null UI slots and the scripting object are set.
    /// </summary>
    public void Initialize(IContainerFacade container)
    {
      
      if (!PluginServiceConfig.RunSilent)
      {
        _selectionAndVisibilityFilters = ServiceContainer.Current.Resolve<ISelectionAndVisibilityFiltersService>();
        _dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
        _dockDialogService.WindowChanged += DockDialogServiceOnWindowChanged;
        var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
        var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        if (!PluginServiceConfig.RunSilent)
        {
          // Static, so other code reaches this single grid view model through GridViewModel; the
          // tree view model below receives the same instance.
          GridViewModel = new ResultGridControlViewModel(ResultsGridName,  eventAggregator, workspaceService);
          OutputPaneTabs = new List<IUserControl> { new ResultsGridControl(GridViewModel) };
          _resultsTreeViewModel = new ResultsTreeViewModel(this,
            ResultsTreeName,
            GridViewModel,
            eventAggregator,
            workspaceService,
            _dockDialogService,
            _selectionAndVisibilityFilters,
            new CrossSectionResultsProvider(),
            new TransverseBulkheadResultsProvider());

          PropertyTabs = new List<IUserControl> {
            new ResultsTreeControl(_resultsTreeViewModel)
          };
        }
      }

      PropertyControlEntries = null;
      RibbonControl = null;
      MainView = null;
      EditView = null;
      EditViewEntries = null;
      OptionsControlEntries = null;
      ServiceContainer.Current.Resolve<IScriptingService>().AddGlobalObject(new ResultsScriptCommands());
    }

    public static ResultGridControlViewModel GridViewModel { get; private set; }

    public string LastActiveTreeName
    {
      get { return _lastActiveTreeName; }
      // Raises LastActiveTreeChanged only on a real change; assigning the current name again does
      // nothing.
      private set
      {
        if(_lastActiveTreeName == value)
          return;
        _lastActiveTreeName = value;
        LastActiveTreeChanged.Invoke();
      }
    }

    /// <summary>
    /// Make results visible if Results Tree is showing in dialog window
    /// </summary>
    /// <param name="windowChanged">where window change happened</param>
    void DockDialogServiceOnWindowChanged(object sender, WindowChangedEventArgs windowChanged)
    {
      // Only the three results windows are handled here; changes to any other window leave the
      // filters and the last tree untouched.
      if(windowChanged.NewName == ResultsTreeName || windowChanged.NewName == RelativeDisplacementsTreeName || windowChanged.NewName == ResultsGridName)
      {
        // Selection is re-enabled only when it was off, and only then is UpdateSelection(null)
        // called on the tree view model; visibility is set on every matching change.
        if(_selectionAndVisibilityFilters.ResultsSelectable == false)
        {
          _selectionAndVisibilityFilters.ResultsSelectable = true;
          _resultsTreeViewModel.UpdateSelection(null);
        }
        _selectionAndVisibilityFilters.ResultsVisible = true;
        //When highlighting Results Tree, bring Result Grid to front only if there is no error
        if((windowChanged.NewName == ResultsTreeName || windowChanged.NewName == RelativeDisplacementsTreeName) && windowChanged.OldName != ResultsGridName)
        {
          // The grid is raised only when the current workspace message log holds no Error entry,
          // so after an error the tree stays in front.
          var loggedMessages = (ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace).MessageLog;
          if (!loggedMessages.Exists(x => x.Type == MessageType.Error)) _dockDialogService.ActivateWindowByName(ResultsGridName, false);
        }
        //When highlighting Result Grid, bring associated Results Tree to the front
        else if(windowChanged.NewName == ResultsGridName && windowChanged.OldName != LastActiveTreeName)
        {
          // Works with the OldName check on the tree branch above: when the grid raises a tree
          // here, that tree change arrives with the grid as OldName, so the tree does not raise
          // the grid again.
          _dockDialogService.ActivateWindowByName(LastActiveTreeName, false);
        }
      }

      // Recorded after the activation logic, so during this call LastActiveTreeName still names
      // the tree shown before this change.
      if (windowChanged.NewName == ResultsTreeName || windowChanged.NewName == RelativeDisplacementsTreeName)
        LastActiveTreeName = windowChanged.NewName;
    }

    /// <summary>
    /// No per-session work; all setup happens in Initialize.
    /// </summary>
    public void InitializeSession()
    {}

    public string Name
    {
      get { return "ResultsView"; }
    }

    public string AssemblyName
    {
      get { return GetType().Assembly.Location; }
    }

    public string FullTypeName
    {
      get { return GetType().FullName; }
    }

    /// <summary>
    /// Of the UI slots, only PropertyTabs and OutputPaneTabs get values, and only in non-silent
    /// mode; Initialize sets the others to null.
    /// </summary>
    public IUserControl RibbonControl { get; private set; }

    public IUserControl MainView { get; private set; }

    public IList<IUserControl> PropertyTabs { get; private set; }

    public IList<IControlEntry> PropertyControlEntries { get; private set; }

    public IUserControl EditView { get; private set; }

    public IList<IControlEntry> EditViewEntries { get; private set; }

    public IList<IUserControl> OutputPaneTabs { get; private set; }

    public IList<IControlEntry> OptionsControlEntries { get; private set; }
  }
}
