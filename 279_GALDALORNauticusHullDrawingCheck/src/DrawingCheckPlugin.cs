/*
 * Registers the drawing-check plugin with the host and builds its views. Initialize resolves the
 * view-model factory and creates the command object. Unless the service runs silently, it builds
 * an edit view and a properties view, both keyed to RuleCalcEntry, and passes the edit view's
 * DrawingHost to the commands. The workspace handler then clears that host when the workspace is
 * cleared. It also clears it when the current item becomes a DrawingCheck while no current
 * DrawingCheck instance exists. Initialize must run before RibbonControl is read, since the ribbon
 * binds to _commands.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using System;
using System.Reflection;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.UserControls;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Commands;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin
{
  public class DrawingCheckPlugin : IPluginComponent, IWinMDIGuiProvider
  {
    public string AssemblyName => this.GetType().Assembly.Location;

    public string FullTypeName => this.GetType().FullName;

    public string Name => "DrawingCheckPlugin";

    /// <summary>
    /// Created in Initialize and shared by the ribbon, the view model and the workspace handler,
    /// which all reach the drawing host through it.
    /// </summary>
    DrawCheck_Commands _commands;
    IViewModelFactory viewModelFactory;

    public void Initialize(IContainerFacade container)
    {
      viewModelFactory = container.Resolve<IViewModelFactory>();

      EditViewEntries = new List<IControlEntry>();
      PropertyControlEntries = new List<IControlEntry>();

      _commands = new DrawCheck_Commands();

      // In silent mode no views are built: the entry lists stay empty, MainView stays null and
      // _commands.DrawingHost stays null, which WorkspaceChanged checks before clearing.
      if (!PluginServiceConfig.RunSilent)
      {
        DrawingVM drawingVM = viewModelFactory.CreateViewModel<DrawingVM>();
        drawingVM.Commands = _commands;

        var view = new DrawCheckView() { DataContext = drawingVM };
        EditViewEntries.Add(new ControlEntry(typeof(RuleCalcEntry), view));
        _commands.DrawingHost = view.DrawingHost;

        var proprtiesView = new Properties();
        view.PropertyView = proprtiesView;

        PropertyControlEntries.Add(new ControlEntry(typeof(RuleCalcEntry), proprtiesView));

        MainView = new dummy();
      }

      var eventAggregator = container.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();

      eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
    }

    public void InitializeSession()
    {
    }

    public IUserControl EditView => null;

    public IList<IControlEntry> EditViewEntries { get; private set; }

    public IUserControl MainView { get; private set; }

    public IList<IControlEntry> OptionsControlEntries => null;

    public IList<IUserControl> OutputPaneTabs => null;

    public IList<IControlEntry> PropertyControlEntries { get; private set; }

    public IList<IUserControl> PropertyTabs => null;

    /// <summary>
    /// Each read builds a new ribbon bound to _commands; read before Initialize, its DataContext is
    /// null.
    /// </summary>
    public IUserControl RibbonControl => new DrawCheck_Ribbon() { DataContext = _commands };

    private void WorkspaceChanged(WorkspaceChanged e)
    {
      if (e.Action == WorkspaceChangeAction.Clear)
      {
        if (_commands != null && _commands.DrawingHost != null)
        {
          _commands.DrawingHost.Clear();
        }
      }
      else if (e.Action == WorkspaceChangeAction.CurrentItemChanged)
      {
        // Clears only when no current DrawingCheck instance is set, a drawing host exists and the
        // new current item is a DrawingCheck.
        if(DrawingCheck.GetCurrentInstance() == null &&
            _commands != null && _commands.DrawingHost != null &&
        e.Workspace.CurrentItem is GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model.DrawingCheck )
        {
          _commands.DrawingHost.Clear();
        }
      }
    }
  }
}
