using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.UserControls;

namespace GALDALOR.Nauticus.ShipData.Plugin
{
    /// <summary>
    /// The ship data plugin: the workspace's ship data (identification, applicable rules, main dimensions and the
    /// general ship data), its views and ribbon.
    /// </summary>
    public class ShipDataPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        public string Name => "ShipDataPlugin";

        public string AssemblyName => GetType().Assembly.Location;

        public string FullTypeName => GetType().FullName;

        public IUserControl MainView { get; private set; }

        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs => null;

        public IUserControl RibbonControl => new ShipDataRibbon();

        public IUserControl EditView => null;

        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IList<IControlEntry> OptionsControlEntries => null;

        public IList<IUserControl> OutputPaneTabs => null;

        /// <summary>
        /// Makes the ship data's model classes known to scripts.
        /// </summary>
        public void Initialize(IContainerFacade container)
        {
            PropertyControlEntries = new List<IControlEntry>();
            EditViewEntries = new List<IControlEntry>();

            var scripting = container.Resolve<IScriptingService>();
            scripting.AddKnownType(typeof(Model.ShipData));
            scripting.AddKnownType(typeof(ApplicableRules));
            scripting.AddKnownType(typeof(MainDimensions));
            scripting.AddKnownType(typeof(GeneralShipData));
        }

        /// <summary>
        /// Finds the workspace's ship data, or creates it with default values (in the vessel's shared "ShipData" group
        /// when the workspace shares ship data), then builds the views of its parts.
        /// </summary>
        public void InitializeSession()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            var shipData = workspace?.Children.OfType<Model.ShipData>().FirstOrDefault();
            if (shipData == null && workspace != null)
            {
                shipData = workspaceService.CreateConcept<Model.ShipData>(workspace);
                if (workspace.UseSharedShipDataAndLibraries)
                {
                    shipData.StorageLevel = StorageLevel.Shared;
                    workspace.AddToSharedStorageGroup("ShipData", shipData.FileName, shipData);
                }
                else
                {
                    shipData.StorageLevel = StorageLevel.WorkspaceDefined;
                }
            }

            EditViewEntries.Clear();
            EditViewEntries.Add(new ControlEntry(typeof(IdentificationData), new IdentificationDataControl()));
            EditViewEntries.Add(new ControlEntry(typeof(ApplicableRules), new ApplicableRulesControl()));
            EditViewEntries.Add(new ControlEntry(typeof(CombinedShipData), new GeneralShipDataUserControl()));
            MainView = new ShipDataControl();
        }

        /// <summary>
        /// Shows the tables of a data set in a window (used to look into the temporary CSIS connections).
        /// </summary>
        public static void Debug_ViewDataset(DataSet dataSet)
        {
            new DataSetSpyer(dataSet).Show();
        }
    }
}
