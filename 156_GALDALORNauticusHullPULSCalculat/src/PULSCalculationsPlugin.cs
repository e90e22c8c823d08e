/*
 * Plugin entry point that registers the PULS part serializer and supplies the GUI pieces a host
 * window asks for. Initialize must run before InitializeSession, because it creates the entry
 * lists that InitializeSession clears and refills; otherwise Clear would throw on null.
 * InitializeSession maps each PULS model type to a view holding a fresh view model, and creates
 * the main view. The ribbon lazily creates a single PULSCommands and publishes it through
 * PULSCommands.Current. PropertyTabs, EditView and OptionsControlEntries are never given a value
 * here and stay null.
 */
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Commands;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin
{
  public class PULSCalculationsPlugin : IPluginComponent, IWinMDIGuiProvider
  {
    #region IPluginComponent Members
    /// <summary>
    /// Static, so its value is shared by every plugin instance and all other code.
    /// </summary>
    public static bool SkipDebugTableData { get; set; } = false;
    public string Name => "PULSCalculationsPlugin";

    public string FullTypeName => GetType().FullName;

    public string AssemblyName => GetType().Assembly.Location;

    public void Initialize(IContainerFacade container)
    {
      EditViewEntries = new List<IControlEntry>();
      PropertyControlEntries = new List<IControlEntry>();
      OutputPaneTabs = null;

      var service = container.Resolve<GALDALOR.Commons.Plugin.Service.IConceptCategorySerializationService>();
      // Without this registration, the serialization service has no serializer for PULSPart.
      service.RegisterSerializer(typeof(PULSPart), new PULSPartSerializer());
    }

    PULSCommands _rulesCommands;

    public void InitializeSession()
    {
      // Clearing first keeps a repeated session start from adding duplicate entries.
      EditViewEntries.Clear();
      EditViewEntries.Add(new ControlEntry(typeof(PULSImplementationHistoryModel), new ImplementationHistoryView() { DataContext = new ImplementationHistoryViewModel() }));
      EditViewEntries.Add(new ControlEntry(typeof(PULSUnstiffenedPanelModel), new PULSUnstiffenedPanelView() { DataContext = new PULSUnstiffenedPanelViewModel()}));
      EditViewEntries.Add(new ControlEntry(typeof(PULSStiffenedPanelModel), new PULSStiffenedPanelView() { DataContext = new PULSStiffenedPanelViewModel()}));
      EditViewEntries.Add(new ControlEntry(typeof(PULS3DResultModel), new PULS3DResultView() { DataContext = new PULS3DResultViewModel() }));
      EditViewEntries.Add(new ControlEntry(typeof(PULSStiffened3DResultModel), new PULSStiffened3DResultView() { DataContext = new PULSStiffened3DResultViewModel() }));
      EditViewEntries.Add(new ControlEntry(typeof(PULSCapacityCurvesModel), new PULSCapacityCurvesView() { DataContext = new PULSCapacityCurvesViewModel()}));
      PropertyControlEntries.Clear();

      // One info view instance is shared by both panel model types, so they also share its view
      // model.
      RulesInfoView infoView = new RulesInfoView() { DataContext = new RulesInfoViewModel() };

      PropertyControlEntries.Add(new ControlEntry(typeof(PULSUnstiffenedPanelModel), infoView));
      PropertyControlEntries.Add(new ControlEntry(typeof(PULSStiffenedPanelModel), infoView));

      MainView = new PULSControl();
    }
    #endregion

    /// <summary>
    /// Stays null until RibbonControl has been read at least once.
    /// </summary>
    public PULSCommands PULSCommands
    {
      get { return _rulesCommands; }
    }

    #region IWinMDIGuiProvider Members

    public IUserControl RibbonControl
    {
      get
      {
        // The commands are created on first access only, so every ribbon built later binds to the
        // same object as PULSCommands.Current.
        if (_rulesCommands == null)
        {
          _rulesCommands = new PULSCommands();
          PULSCommands.Current = _rulesCommands;
        }

        // Each read returns a new ribbon control, but all of them share the same command object.
        PULSRibbon ribbon = new PULSRibbon() { DataContext = _rulesCommands };
        return ribbon;
      }
    }

    public IList<IControlEntry> PropertyControlEntries { get; private set; }

    public IList<IUserControl> PropertyTabs { get; private set; }

    public IUserControl MainView { get; private set; }

    public IUserControl EditView { get; private set; }

    public IList<IControlEntry> EditViewEntries { get; private set; }

    public IList<IControlEntry> OptionsControlEntries
    {
      get
      {
        return null;
      }
    }

    public IList<IUserControl> OutputPaneTabs { get; private set; }

    #endregion
  }
}
