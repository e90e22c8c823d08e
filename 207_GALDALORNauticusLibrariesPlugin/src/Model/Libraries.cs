/*
 * Workspace item that presents the ship's libraries in the browser tree and gives access to the
 * stiffener profile library. GetBrowserView finds the first ShipData in the current workspace and
 * builds nodes for materials, profiles, connections, slots, brackets, tripping bracket profiles,
 * welding and openings. Most of these nodes point at the ship's own collections and carry an icon
 * reflecting its storage level and check-out state. The profile methods and Save obtain the
 * profile grid view model on first use through TryToRetrieveProfileData. While attached, the item
 * subscribes to CategoryChanged messages, and it unsubscribes on detach.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.ProfileEditor.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Utils;

namespace GALDALOR.Nauticus.Libraries.Plugin.Model
{
    [Serializable]
    public partial class Libraries : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IMultiUserItem
    {
        /// <summary>
        /// Stays null until TryToRetrieveProfileData succeeds. Each profile method retries that
        /// lookup while the field is still null.
        /// </summary>
        public ProfileDataViewModel _profileGridData;

        /// <summary>
        /// ICON_STD marks standard-level items. The open and closed lock icons mark storage nodes
        /// that the current user does or does not hold.
        /// </summary>
        private const string ICON_STD = @"pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bullet32.png";
        private const string ICON_UNLOCKED = @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_open16.png";
        private const string ICON_LOCKED = @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_closed16.png";


        /// <summary>
        /// Resolved once when the instance is created. GetBrowserView returns without adding
        /// anything when it is null.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Edit is the only supported mode; SupportedModes and IsModeSupported both read this list.
        /// </summary>
        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum> { PanelViewModeEnum.Edit };
        #region UpdateIcon
        public void GetBrowserView(IBrowserNode parentNode)
        {
            if (_workspaceService == null) return;

            // The direct cast throws if the current workspace is not a PluginWorkspace. With no
            // ShipData present, no nodes are added at all.
            GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData ship = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (ship == null) return;
            parentNode.ImageUri = @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/UserManualBrowser32.png";
            if (parentNode is BrowserNode)
            {
                ((BrowserNode)parentNode).IsExpanded = false;
            }

            // Same workspace as the direct cast above. It is not null-checked here because that
            // cast has already succeeded.
            PluginWorkspace ws = _workspaceService.CurrentWorkspace as PluginWorkspace;

            // Handle access attributes in new way.
            string ownerInfo = string.Empty;
            // Without shared ship data, every storage node counts as owned by the current user and
            // gets no tooltip.
            bool ownedByCurrentUser = true;
            if (ws.UseSharedShipDataAndLibraries)
            {
                // ownerInfo receives the check-out owner text shown as the tooltip. For a
                // non-latest item, it is replaced by the last history entry.
                ownedByCurrentUser = ws.IsCheckedOutToCurrentUser(ship, out ownerInfo);
                if (!IsLatest) ownerInfo = ws.LastHistoryInfo(ship);
            }
            BrowserNode materialsNode = new BrowserNode
            {
                Name = "Materials",
                HelpContext = "3_1",
                IsLatest = IsLatest,
                IsStorageItem = true,
                Object = ship.Materials,
                WorkspaceItem = this,
                ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo
            };
            // This icon rule is repeated for each storage node below. The Standard storage level
            // always gives the plain bullet; otherwise the open lock means the current user holds
            // the check-out and the closed lock means someone else does. Example: a non-standard
            // ship checked out to another user gives ICON_LOCKED, with that user's info as the
            // tooltip.
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                materialsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                materialsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                materialsNode.ImageUri = ICON_LOCKED;
            }
            parentNode.Children.Add(materialsNode);

            // The profiles node is not a storage item. Its object is a fresh StiffenerProfile, it
            // always uses the standard icon, and it has no tooltip.
            BrowserNode profilesNode = new BrowserNode
            {
                Name = "Profiles",
                HelpContext = "3_2",
                Object = new StiffenerProfile(),
                ImageUri = ICON_STD,
                WorkspaceItem = this,
                IsExpanded = false
            };

            parentNode.Children.Add(profilesNode);

            // End connections
            // Always present because they are mandatory objects
            BrowserNode endConnectionsAndScantlingsParent = ship.ApplicableRules.NewBrowserNodeHiddenForHSLC();
            endConnectionsAndScantlingsParent.Name = "Connections to PSM (Sections Scantlings)";
            endConnectionsAndScantlingsParent.HelpContext = "3_20";
            endConnectionsAndScantlingsParent.Object = null;
            endConnectionsAndScantlingsParent.ImageUri = ICON_STD;
            endConnectionsAndScantlingsParent.WorkspaceItem = this;
            endConnectionsAndScantlingsParent.IsExpanded = true;
            parentNode.Children.Add(endConnectionsAndScantlingsParent);

            BrowserNode endConnectionsNode = ship.ApplicableRules.NewBrowserNodeHiddenForHSLC();
            endConnectionsNode.Name = "End connections";
            endConnectionsNode.HelpContext = "3_3";
            endConnectionsNode.IsLatest = IsLatest;
            endConnectionsNode.IsStorageItem = true;
            endConnectionsNode.Object = ship.EndConnections;
            endConnectionsNode.WorkspaceItem = this;
            endConnectionsNode.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                endConnectionsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                endConnectionsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                endConnectionsNode.ImageUri = ICON_LOCKED;
            }
            endConnectionsAndScantlingsParent.Children.Add(endConnectionsNode);

            BrowserNode shearConnectionsNode = ship.ApplicableRules.NewBrowserNodeHiddenForHSLC();
            shearConnectionsNode.Name = "Shear connections"; 
            shearConnectionsNode.HelpContext = "3_4";
            shearConnectionsNode.IsLatest = IsLatest;
            shearConnectionsNode.IsStorageItem = true;
            // Points at ship.Slots, the same collection as the Slots node under the connections
            // group.
            shearConnectionsNode.Object = ship.Slots;
            shearConnectionsNode.WorkspaceItem = this;
            shearConnectionsNode.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                shearConnectionsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                shearConnectionsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                shearConnectionsNode.ImageUri = ICON_LOCKED;
            }
            endConnectionsAndScantlingsParent.Children.Add(shearConnectionsNode);

            // Connections
            BrowserNode connectionsNode = ship.ApplicableRules.NewBrowserNodeHiddenForHSLC();
            connectionsNode.Name = "Connections (3D model and transverse bulkheads)";
            connectionsNode.HelpContext = "3_30";
            connectionsNode.Object = null;
            connectionsNode.ImageUri = ICON_STD;
            connectionsNode.WorkspaceItem = this;
            connectionsNode.IsExpanded = true;
            parentNode.Children.Add(connectionsNode);

            // Slots, brackets and tripping bracket profiles are plain BrowserNode instances, not
            // nodes obtained from ApplicableRules.
            BrowserNode slotsNode = new BrowserNode();
            slotsNode.Name = "Slots";
            slotsNode.HelpContext = "3_34";
            slotsNode.IsLatest = IsLatest;
            slotsNode.IsStorageItem = true;
            slotsNode.Object = ship.Slots;
            slotsNode.WorkspaceItem = this;
            slotsNode.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                slotsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                slotsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                slotsNode.ImageUri = ICON_LOCKED;
            }
            connectionsNode.Children.Add(slotsNode);


            BrowserNode bracketsNode = new BrowserNode();
            bracketsNode.Name = "Brackets";
            bracketsNode.HelpContext = "3_33";
            bracketsNode.IsLatest = IsLatest;
            bracketsNode.IsStorageItem = true;
            bracketsNode.Object = ship.BracketTemplates;
            bracketsNode.WorkspaceItem = this;
            bracketsNode.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                bracketsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                bracketsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                bracketsNode.ImageUri = ICON_LOCKED;
            }
            connectionsNode.Children.Add(bracketsNode);

            BrowserNode tripBracketProfiles = new BrowserNode();
            tripBracketProfiles.Name = "Tripping bracket profiles";
            tripBracketProfiles.HelpContext = "3_333";
            tripBracketProfiles.IsLatest = IsLatest;
            tripBracketProfiles.IsStorageItem = true;
            tripBracketProfiles.Object = ship.TrippingBracketTemplates;
            tripBracketProfiles.WorkspaceItem = this;
            tripBracketProfiles.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                tripBracketProfiles.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                tripBracketProfiles.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                tripBracketProfiles.ImageUri = ICON_LOCKED;
            }
            connectionsNode.Children.Add(tripBracketProfiles);


            // Weldings
            BrowserNode weldingsNode = ship.ApplicableRules.NewBrowserNodeHiddenForHSLC();
            weldingsNode.Name = "Welding";
            weldingsNode.HelpContext = "3_5";
            weldingsNode.IsLatest = IsLatest;
            weldingsNode.IsStorageItem = true;
            weldingsNode.Object = ship.Weldings;
            weldingsNode.WorkspaceItem = this;
            weldingsNode.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                weldingsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                weldingsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                weldingsNode.ImageUri = ICON_LOCKED;
            }
            parentNode.Children.Add(weldingsNode);

            // Openings
            BrowserNode openingsNode = ship.ApplicableRules.NewBrowserNodeHiddenForHSLC();
            openingsNode.Name = "Openings";
            openingsNode.HelpContext = "3_6";
            openingsNode.IsLatest = IsLatest;
            openingsNode.IsStorageItem = true;
            openingsNode.Object = ship.OpeningTemplates;
            openingsNode.WorkspaceItem = this;
            openingsNode.ToolTip = (String.IsNullOrWhiteSpace(ownerInfo)) ? null : ownerInfo;
            if (ship.StorageLevel == StorageLevel.Standard)
            {
                openingsNode.ImageUri = ICON_STD;
            }
            else if (ownedByCurrentUser)
            {
                openingsNode.ImageUri = ICON_UNLOCKED;
            }
            else
            {
                openingsNode.ImageUri = ICON_LOCKED;
            }
            parentNode.Children.Add(openingsNode);

        }
        #endregion
        /// <summary>
        /// Does nothing, because node icons are set only while GetBrowserView builds the nodes.
        /// </summary>
        public void UpdateIcon(object browserNode)
        {

        }

        /// <summary>
        /// Returns null rather than an empty collection when the profile data cannot be obtained.
        /// The collection returned is the view model's own instance, so changes made by callers
        /// reach the library directly.
        /// </summary>
        public ObservableCollection<StiffenerProfile> GetAllProfiles()
        {
            if (_profileGridData == null) { TryToRetrieveProfileData(); }
            if (_profileGridData == null) return null;
            return _profileGridData.AllProfiles;
        }

        /// <summary>
        /// On failure, the profile is flagged isNeo and an error is logged instead of throwing.
        /// Unlike AddNewProfileIfMissing, this method does not check for duplicates.
        /// </summary>
        public void AddNewProfile(StiffenerProfile newProfile)
        {
            if (_profileGridData == null) { TryToRetrieveProfileData(); }
            if (_profileGridData == null)
            {
                newProfile.isNeo = true;
                LogService.Error("Failed to add new profile: " + newProfile, true);
                return;
            }
            _profileGridData.AllProfiles.Add(newProfile);
        }

        public Dictionary<string, StiffenerProfile> ExtraProfilesForInitializeSession { get; set; }
        public Guid NpsId { get; set; }

        /// <summary>
        /// The profile is added only if the library does not already contain it. A load failure
        /// is logged only at debug level.
        /// </summary>
        public void AddNewProfileIfMissing(StiffenerProfile newProfile)
        {
            if (_profileGridData == null) TryToRetrieveProfileData();
            if (_profileGridData == null)
            {
                newProfile.isNeo = true;
                LogService.Debug("Failed to add new profile to library: " + newProfile);
                return;
            }

            // Contains relies on StiffenerProfile's Equals, so what counts as already present
            // depends on that type's equality.
            if (!_profileGridData.AllProfiles.Contains(newProfile)) _profileGridData.AllProfiles.Add(newProfile);
        }

        #region IConceptCategory
        string IConceptCategory.Name { set; get; }
        /// <summary>
        /// Does nothing; the stream's content is ignored.
        /// </summary>
        public void Open(Stream stream)
        {

        }

        /// <summary>
        /// Ignores the stream and writes the selection profiles file through the profile view model
        /// instead. Nothing is written if that model cannot be obtained.
        /// </summary>
        public void Save(Stream stream)
        {
            // Ugly hack to save profiles into new selection library file 
            if (_profileGridData == null) TryToRetrieveProfileData();
            if (_profileGridData != null)
            {
                _profileGridData.WriteSelectionProfilesFile();
            }

        }

        public bool HasChanged()
        {
            // Always true, so this item never reports itself as unchanged.
            return true;
        }
        #endregion

        #region Implementation of IWorkspaceItem


        /// <summary>
        /// Name, relative path and category are fixed to "Libraries". The setters of Name and
        /// FileName discard their value, and there is no model facade.
        /// </summary>
        public string RelativePath { get { return "Libraries"; } }
        public StorageLevel StorageLevel { get; set; }
        public string Name { get { return "Libraries"; } set { } }
        public IModelFacade ModelFacade { get { return null; } }
        public string Category { get { return "Libraries"; } }
        public string FileName { get { return string.Empty; } set { } }
        public string ImageUri { get; set; } = null;
        public bool IsLatest { get; set; } = true;

        public IEnumerable<PanelViewModeEnum> SupportedModes { get { return _supportedModes; } }
        public PanelViewModeEnum DefaultMode { get { return PanelViewModeEnum.Edit; } }
        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return SupportedModes.Contains(mode);
        }

        public List<HistoryEntry> HistoryLocalCopy { get; } = new List<HistoryEntry>();

        /// <summary>
        /// Excluded from XML serialization, so these two values are not written with the item.
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }
        [XmlIgnore]
        public bool IsSupportingLateLoading { get; set; } = false;
        public string Owner { set; get; }

        public DateTime TimeLoaded { get; private set; }
        #endregion

        public string LockedIcon { get { return ICON_LOCKED; } }
        public string UnlockedIcon { get { return ICON_UNLOCKED; } }

        /// <summary>
        /// Resolves to the first ShipData in the current workspace, or null when there is no
        /// workspace or no ship.
        /// </summary>
        public IWorkspaceItem StorageMaster
        {
            get
            {
                var workspace = PluginWorkspace.CurrentInstance();
                if (workspace == null) return null;
                var ships = workspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>();
                if (ships == null) return null;
                return ships.FirstOrDefault();
            }
        }


        #region Relational properties

        /// <summary>
        /// Unlike the named constructor, this one does not register the item in the workspace.
        /// </summary>
        public Libraries()
            : base()
        {
            InitializeRelationalProperties();
        }

        public Libraries(CompositeConcept parent, string name)
            : base(parent, name)
        {
            InitializeRelationalProperties();
            IWorkspaceService ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Adds this instance to the current workspace's items unless it is already listed
            // there.
            if (!ws.CurrentWorkspace.Items.Contains(this)) ws.CurrentWorkspace.Items.Add(this);
        }

        private void InitializeRelationalProperties()
        {
        }
        #endregion
        #region injected methods
        /// <summary>
        /// Passes straight through to the base concept's ScriptableName.
        /// </summary>
        string IWorkspaceItem.ScriptableName { get => base.ScriptableName; set => base.ScriptableName = value; }

        /// <summary>Nothing to prepare: the libraries' contents belong to the ship data and the profile library.</summary>
        void IWorkspaceItem.Initialize()
        {
        }
        #endregion
        #region｜ messages ｜
        /// <summary>
        /// The check on the category name has an empty body, so receiving the message changes
        /// nothing.
        /// </summary>
        void OnCategoryChanged(CategoryChanged obj)
        {
            if (obj.CategoryName != "Libraries")
            {
            }
        }

        #endregion
        #region Attaching/Detaching
        /// <summary>
        /// Set in OnAttached; OnDetached uses it to remove exactly that subscription.
        /// </summary>
        private GALDALOR.Sesam.Commons.ApplicationCore.SubscriptionToken _subscriptionToken;
        protected override void OnAttached()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
            // Each attach stores a new token; the detach below unsubscribes only the token stored
            // last.
            _subscriptionToken = eventAggregator.Subscribe<CategoryChanged>(OnCategoryChanged);
        }

        protected override void OnDetached()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
            eventAggregator.Unsubscribe(_subscriptionToken);
        }
        #endregion


    }
}
