/*
 * Plugs the C-type tank calculation into a host application. Initialize runs with the container:
 * it creates the entry lists and registers a serializer for CTypeTankPart. InitializeSession then
 * refills those lists, pairing each model type with a fresh edit view and view model, and mapping
 * every model type to one shared rules-info property view. The ribbon getter creates the command
 * object lazily and publishes it as CTypeTankCommands.Current before binding a ribbon to it.
 * InitializeSession needs Initialize to have run first, because it calls Clear on lists that only
 * Initialize creates.
 */
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Commands;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.UserControls;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin
{
    internal class CTypeTankCalculationPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        /// <summary>
        /// Created on the first ribbon request and reused afterwards, so every ribbon built by
        /// RibbonControl binds to the same command instance.
        /// </summary>
        private CTypeTankCommands _cTypeTankCommands;

        public string Name => "CTypeTankCalculationPlugin";
        public string FullTypeName => GetType().FullName;
        public string AssemblyName => GetType().Assembly.Location;

        public void Initialize(IContainerFacade container)
        {
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();
            // Left null, and OptionsControlEntries also returns null, so the shown code supplies
            // no output pane tabs or options controls.
            OutputPaneTabs = null;

            // The serializer is registered against the CTypeTankPart type itself.
            var srv = container.Resolve<IConceptCategorySerializationService>();
            srv.RegisterSerializer(typeof(CTypeTankPart), new CTypeTankPartSerializer());
        }

        public void InitializeSession()
        {
            // Clearing first keeps a repeated session from stacking duplicate entries. Each
            // session gets new view and view-model instances, so no view state carries over from
            // the previous one.
            EditViewEntries.Clear();
            EditViewEntries.Add(new ControlEntry(typeof(DesignModel), new DesignView()
            {
                DataContext = new DesignViewModel()
            }));
            EditViewEntries.Add(new ControlEntry(typeof(ShellScantlingsIntModel), new ShellScantlingsIntView()
            {
                DataContext = new ShellScantlingsIntViewModel()
            }));
            EditViewEntries.Add(new ControlEntry(typeof(ShellScantlingsExtModel), new ShellScantlingsExtView()
            {
                DataContext = new ShellScantlingsExtViewModel()
            }));
            EditViewEntries.Add(new ControlEntry(typeof(ShellAttachmentsModel), new ShellAttachmentsView()
            {
                DataContext = new ShellAttachmentsViewModel()
            }));
            EditViewEntries.Add(new ControlEntry(typeof(OpeningsReinforcementsModel), new OpeningsReinforcementsView()
            {
                DataContext = new OpeningsReinforcementsViewModel()
            }));
            EditViewEntries.Add(new ControlEntry(typeof(SloshingSwashBulkModel), new SloshingSwashBulkView()
            {
                DataContext = new SloshingSwashBulkViewModel()
            }));
            EditViewEntries.Add(new ControlEntry(typeof(GlobalForcesModel), new GlobalForcesView()
            {
                DataContext = new GlobalForcesViewModel()
            }));


            PropertyControlEntries.Clear();
            // One RulesInfoView is created inside the first Add through the assignment expression.
            // That instance is reused for all seven model types, so the property pane shows the
            // same control and view model whichever model is selected.
            RulesInfoView rulesInfoView;
            PropertyControlEntries.Add(new ControlEntry(typeof(DesignModel), rulesInfoView = new RulesInfoView()
            {
                DataContext = new RulesInfoViewModel()
            }));
            PropertyControlEntries.Add(new ControlEntry(typeof(ShellScantlingsIntModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(ShellScantlingsExtModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(ShellAttachmentsModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(OpeningsReinforcementsModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(SloshingSwashBulkModel), rulesInfoView));
            PropertyControlEntries.Add(new ControlEntry(typeof(GlobalForcesModel), rulesInfoView));


            // Replaced with a new control on each session.
            MainView = new CTypeTankControl();

        }
        #region Public Properties

        public IUserControl RibbonControl
        {
            get
            {
                // Define the Ribbon...
                if (_cTypeTankCommands == null)
                {
                    _cTypeTankCommands = new CTypeTankCommands();
                    // Publishing the instance through the static Current property gives other code
                    // access to the commands without a reference to this plugin. The null check
                    // ensures it is assigned only once.
                    CTypeTankCommands.Current = _cTypeTankCommands;
                }

                // Each read of this property yields a different ribbon control, but all of them
                // are bound to the same commands object.
                return new CTypeTankRibbon() {DataContext = _cTypeTankCommands};
            }

        }
        public IList<IControlEntry> PropertyControlEntries { get; private set; }
        /// <summary>
        /// PropertyTabs and EditView are never assigned in this class, so they stay null.
        /// </summary>
        public IList<IUserControl> PropertyTabs { get; private set; }
        public IUserControl MainView { get; private set; }
        public IUserControl EditView { get; private set; }
        public IList<IControlEntry> EditViewEntries { get; private set; }
        public IList<IControlEntry> OptionsControlEntries { get { return null; } }
        public IList<IUserControl> OutputPaneTabs { get; private set; }

        #endregion
    }
}
