/*
 * Supplies a bitmap plugin's ribbon and property panels to a host application. Initialize creates
 * one Commands object and shares it three ways: the ribbon binds to it, the single-bitmap
 * properties view model holds it, and InitializeSession hands it to the current bitmap workspace
 * item. Initialize must run before RibbonControl or InitializeSession is used, or they get a null
 * CommandsVM. When PluginServiceConfig.RunSilent is set, no property views are built and
 * PropertyControlEntries stays null.
 */
namespace GALDALOR.Commons.BitmapPlugin
{
    using System.Collections.Generic;
    using global::OBBEBEX.Sigma.ApplicationCore;
    using global::GALDALOR.Commons.BitmapPlugin.Model;
    using global::GALDALOR.Commons.BitmapPlugin.ViewModel;
    using global::GALDALOR.Commons.BitmapPlugin.Views;
    using global::GALDALOR.Commons.Plugin.Interfaces;
    using global::GALDALOR.Commons.Plugin.Model;
    using global::GALDALOR.Commons.Plugin.Service;

    public class BitmapPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        public string AssemblyName => this.GetType().Assembly.Location;
        public string FullTypeName => this.GetType().FullName;
        public string Name => nameof(BitmapPlugin);

        public IUserControl EditView => null;

        public IUserControl MainView => null;

        public IList<IControlEntry> EditViewEntries => null;
        public IList<IControlEntry> OptionsControlEntries => null;

        public IList<IUserControl> OutputPaneTabs => null;
        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs => null;

        /// <summary>
        /// A new Ribbon is built on every read, and each one binds to the same Commands instance.
        /// </summary>
        public IUserControl RibbonControl => new Ribbon { DataContext = this.CommandsVM };


        private Commands CommandsVM;
        public void Initialize(IContainerFacade container)
        {
            this.CommandsVM = new Commands();
            if (!PluginServiceConfig.RunSilent)
            {
                var vm = new BitmapPropertiesViewModel(this.CommandsVM);
                var bmpPropView = new BitmapPropertiesView { DataContext = vm };

                var plgPropView = new BitmapCollectionPropertiesView();

                // Maps a selected model type to the panel that shows it: a BitmapWorkspaceItem
                // gets the collection view and a MappedBitmap gets the single-bitmap view.
                this.PropertyControlEntries = new List<IControlEntry>()
                {
                    new ControlEntry(typeof(BitmapWorkspaceItem), plgPropView),
                    new ControlEntry(typeof(MappedBitmap), bmpPropView)
                };
            }
        }

        public void InitializeSession()
        {
            // Only a workspace item that is found is wired to the shared commands; a null result
            // is skipped.
            BitmapWorkspaceItem witem = Commands.GetImageWorkspaceItem();
            if (witem != null)
            {
                witem.Commands = this.CommandsVM;
            }
        }

    }

}
