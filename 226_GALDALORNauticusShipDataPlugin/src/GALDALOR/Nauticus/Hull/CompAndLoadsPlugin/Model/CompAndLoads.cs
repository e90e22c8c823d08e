/*
 * Holds the compartments-and-loads data for the workspace vessel. It builds a CsisShip from a
 * CsisCompAndLoads data set, filled either with defaults for the vessel or from a stream, and on
 * save writes that data set back out. Each time a new CsisShip is built, a column-change handler
 * moves onto its CVesselShipDataAttr table, so edits there are copied into the workspace's
 * ShipData item. In shared mode the browser icon shows whether the item is checked out to the
 * current user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model
{
    using System.ComponentModel;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using System.Data;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    public class CompAndLoads : Concept, IConceptCategory, IWorkspaceItem, IHasChanged, IMultiUserItem
    {
        private const string ICON_STD      = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_RuleCheckAnalyses32.png";
        private const string ICON_UNLOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_open16.png";
        private const string ICON_LOCKED   = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_closed16.png";

        /// <summary>
        /// Only Default is listed, so IsModeSupported is false for every other mode.
        /// </summary>
        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>
        {
            PanelViewModeEnum.Default
        };

        public bool IsLatest { get; set; } = true;

        public CompAndLoads() { }

        /// <summary>
        /// Sets the file name and default data before adding itself to the workspace items, so the
        /// item is complete once the workspace sees it.
        /// </summary>
        public CompAndLoads(CompositeConcept parent, string name) : base(parent, name)
        {
            var wsService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            FileName = "CompAndLoads.xml";
            LoadDefaultValues();
            wsService.CurrentWorkspace.Items.Add(this);
        }

        public CsisShip CsisShip { get; internal set; }

        public void LoadDefaultValues()
        {
            // The vessel id comes from the workspace, so a workspace must already be available
            // when defaults are loaded.
            var comps = new CsisCompAndLoads(GetWorkspace().VesselId);
            // Goes through MakeClassicShip rather than building the ship directly, so the
            // attribute-change handler is moved onto the new ship's table.
            CsisShip = MakeClassicShip(comps);
        }

        #region IWorkspaceItem & IHasChanged & IMultiUserItem

        // Public properties

        public Guid NpsId { get; set; }

        public string Category => "Compartments and Loads";

        public string FileName { get; set; }

        public string ImageUri { get; set; }

        public string Name
        {
            get
            {
                return "CompAndLoads";
            }
            set
            {
                ; // Nothing to do here
            }
        }

        public string RelativePath => "CompAndLoads";

        public StorageLevel StorageLevel { get; set; }

        // Public methods

        public void GetBrowserView(IBrowserNode parentNode)
        {
            PluginWorkspace curWorkspace = PluginWorkspace.CurrentInstance();
            // The comparison with true treats a null workspace the same as non-shared mode, which
            // gets the standard icon.
            if (curWorkspace?.UseSharedShipDataAndLibraries == true)
            {
                var item = CurrentInstance();
                // The open-lock icon means the item is checked out to the current user; any other
                // case shows the closed lock.
                var mydoc = curWorkspace.IsCheckedOutToCurrentUser(item);
                parentNode.ImageUri = mydoc ? ICON_UNLOCKED : ICON_LOCKED;
                (parentNode as BrowserNode).IsLatest = this.IsLatest;
            }
            else
            {
                parentNode.ImageUri = ICON_STD;
            }
        }

        public void Open(Stream stream)
        {
            TimeLoaded = DateTime.Now;

            // Read Tables
            string vesselID = GetWorkspace().VesselId;
            var ds = new CsisCompAndLoads { VesselID = vesselID };

            try
            {
                // On a read failure the message is printed and loading continues with whatever ds
                // holds at that point, so Open does not throw for an unreadable or empty stream.
                ds.ReadStream(stream);
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to load " + FileName + " file. Continue with new file.");
            }

            // Make Complete List of classes from loaded Database table rows
            CsisShip = MakeClassicShip(ds);
        }

        public void UpdateCsis()
        {
            ClassicHelpers.UpdateCsisShip(CsisShip, null);
        }

        public void Save(Stream stream)
        {
            CsisShip.CompAndLoads.WriteStream(stream);
            // TimeLoaded is set to two seconds after the moment the data set has been written.
            TimeLoaded = DateTime.Now + TimeSpan.FromSeconds(2);
        }

        public bool HasChanged()
        {
            return true;
        }

        public IModelFacade ModelFacade => null;

        #endregion

        public void SetSpecialVesselFolder()
        {
            WorkspaceInfo.InitializeSpecialVesselFolder(CsisShip.VesselID);
        }

        private CsisShip MakeClassicShip(CsisCompAndLoads csisCompAndLoads)
        {
            // Detaches the handler from the ship being replaced, so edits to its old table stop
            // being forwarded and the handler is not attached more than once.
            if (CsisShip != null && CsisShip.ShipData != null)
            {
                CsisShip.ShipData.DataSet.CVesselShipDataAttrTable.ColumnChanged -= table_ColumnChanged;
            }

            CsisShip shipData = ClassicHelpers.MakeCsisShip(csisCompAndLoads);

            if (shipData != null && shipData.ShipData != null)
            {
                shipData.ShipData.DataSet.CVesselShipDataAttrTable.ColumnChanged += table_ColumnChanged;
            }

            return shipData;
        }

        private void table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Row.Table.TableName == "CVesselShipDataAttr")
            {
                // ProposedValue is the value being written into the column during the change
                // event, and it is what gets forwarded.
                UpdateShipDataSource_CVesselShipDataAttr(e.Column.ColumnName, e.ProposedValue);
            }
        }

        private static void UpdateShipDataSource_CVesselShipDataAttr(string colName, object newValue)
        {
            var wsService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (wsService != null)
            {
                // We fetch shipdata and then update its cvessel if it exists
                PluginWorkspace pluginWorkspace = (PluginWorkspace)wsService.CurrentWorkspace;
                // Only the first ShipData child is updated; without one, the change is dropped.
                var shipData = pluginWorkspace?.Children.OfType<ShipData>().FirstOrDefault();
                if (shipData != null && shipData.CsisShipData != null && shipData.CsisShipData.CVesselShipDataAttr != null
                    && !string.IsNullOrEmpty(colName) && newValue != null && shipData.CsisShipData.CVesselShipDataAttr.Table.Columns.Contains(colName))
                {
                    // Types must match exactly: a double column receiving an int value is not
                    // copied, because int and double are different types.
                    if (shipData.CsisShipData.CVesselShipDataAttr.Table.Columns[colName].DataType == newValue.GetType())
                    {
                        // Changes to these three columns are copied without printing a warning.
                        if (colName != "mFractionTimeAtSea" && colName != "mFatDesignlife" && colName != "mTrading")
                            Console.WriteLine($"Warning: ShipData CVesselShipDataAttr {colName} is updated to {newValue}");
                        shipData.CsisShipData.CVesselShipDataAttr[colName] = newValue;
                    }
                }
            }
        }

        /**
         * Returns the current instance of the CompAndLoads, if any
         */
        public static CompAndLoads CurrentInstance()
        {
            var wsService = ServiceContainer.Current?.Resolve<IWorkspaceService>();
            // SingleOrDefault gives null when there is no such child and throws when there is more
            // than one CompAndLoads child.
            var item = ((PluginWorkspace)wsService?.CurrentWorkspace)?.Children.OfType<CompAndLoads>().SingleOrDefault();

            return item != null ? item : null;
        }

        #region IConceptCategory

        public IEnumerable<PanelViewModeEnum> SupportedModes => _supportedModes;

        public PanelViewModeEnum DefaultMode => PanelViewModeEnum.Default;

        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return SupportedModes.Contains(mode);
        }

        #endregion

        #region IMultiUserItem

        public DateTime LastTimeActivated { get; set; }

        public bool IsSupportingLateLoading { get; set; }

        public string Owner { get; set; }

        public DateTime TimeLoaded { get; private set; }

        public List<GALDALOR.Commons.Plugin.Storage.Model.HistoryEntry> HistoryLocalCopy { get; private set; }

        public string LockedIcon => ICON_LOCKED;

        public string UnlockedIcon => ICON_UNLOCKED;

        public IWorkspaceItem StorageMaster => this;

        #endregion

        #region Implementation of IWorkspaceItem

        string IWorkspaceItem.ScriptableName
        {
            get
            {
                return ScriptableName;
            }
            set
            {
                ScriptableName = value;
            }
        }

        /// <summary>
        /// The item is set up by LoadDefaultValues or Open; the plugin interface's Initialize has nothing to add.
        /// </summary>
        void IWorkspaceItem.Initialize()
        {
        }
        #endregion
    }
}
