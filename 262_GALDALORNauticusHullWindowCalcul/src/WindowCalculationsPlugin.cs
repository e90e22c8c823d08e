/*
 * Plugs the window calculation views and commands into the host application. Initialize creates
 * the entry lists and registers the WindowPart serializer. InitializeSession must follow it, since
 * it clears and refills those lists, pairing model types with views that each get a fresh view
 * model, and creates a new main view. The ribbon's command object is created once and then shared.
 */
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Commands;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin
{
    public class WindowCalculationsPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        private WindowCommands _windowCommands;

        public string Name
        {
            get { return "WindowCalculationsPlugin"; }
        }

        public string FullTypeName
        {
            get
            {
                return GetType().FullName;
            }
        }

        public string AssemblyName
        {
            get
            {
                // The file path of the loaded assembly, not its display name.
                return GetType().Assembly.Location;
            }
        }

        public void Initialize(IContainerFacade container)
        {
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();
            OutputPaneTabs = null;

            // Registers how WindowPart concepts are serialized, once per plugin initialization.
            container.Resolve<IConceptCategorySerializationService>()
            .RegisterSerializer(typeof(WindowPart), new WindowPartSerializer());
            
        }

        public void InitializeSession()
        {
            // Cleared first so repeated sessions do not add duplicate entries.
            EditViewEntries.Clear();
            EditViewEntries.Add(new ControlEntry(typeof(CalcModel),
                new CalcView { DataContext = new CalcViewModel() }));
            EditViewEntries.Add(new ControlEntry(typeof(ExampleModel),
                new ExampleView { DataContext = new ExampleViewModel() }));

            PropertyControlEntries.Clear();
            var rulesView = new RulesInfoView();
            rulesView.DataContext = new RulesInfoViewModel();

            MainView = new WindowControl();
            
        }

        public IUserControl RibbonControl
        {
            get
            {
                // The first read creates the commands and publishes them as
                // WindowCommands.Current; later reads reuse them but return a new ribbon each
                // time.
                if (_windowCommands == null)
                {
                    _windowCommands = new WindowCommands();
                    WindowCommands.Current = _windowCommands;
                }

                return new WindowRibbon { DataContext = _windowCommands };
            }
        }

        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs { get; private set; }

        public IUserControl MainView { get; private set; }

        public IUserControl EditView { get; private set; }

        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IList<IControlEntry> OptionsControlEntries
        {
            // This plugin supplies no options entries.
            get { return null; }
        }
        public IList<IUserControl> OutputPaneTabs { get; private set; }
    }
}
