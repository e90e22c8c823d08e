/*
 * Presents longitudinal strength as a workspace item whose storage, locking and history follow the
 * first ShipData found in the current workspace. GetBrowserView adds one "Hull girder loads" node
 * bound to that ship data's curves and picks its icon from the ship data's storage level and
 * check-out state. The constructor that takes a parent registers the instance in the workspace
 * item list. OnAttached and OnDetached subscribe and unsubscribe a CategoryChanged handler,
 * sharing one subscription token.
 */
using System;
using System.Collections.Generic;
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
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Model
{
    using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

    [Serializable]
    public class Longitudinals : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IMultiUserItem
    {
        /// <summary>
        /// Resolved once, when the instance is created; GetBrowserView returns early if no service
        /// was resolved.
        /// </summary>
        readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        const string ICON_STD = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bullet32.png";
        const string ICON_UNLOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_open16.png";
        const string ICON_LOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_closed16.png";

        /// <summary>
        /// IsModeSupported checks membership in this list, so Data is the only supported mode
        /// unless another is added here.
        /// </summary>
        readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>
                                                                  {
                                                                      PanelViewModeEnum.Data
                                                                  };
        /// <summary>
        /// OnAttached sets this token and OnDetached passes it to Unsubscribe, so OnAttached must
        /// run before OnDetached.
        /// </summary>
        private SubscriptionToken _subscriptionToken;

        /// <summary>
        /// Does nothing without a workspace service or a ShipData. Otherwise it sets the parent's
        /// image and, only when the parent is a BrowserNode, expands it and may add the child node.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            if (_workspaceService == null) return;

            // The direct cast needs the current workspace to be a PluginWorkspace, or it throws
            // InvalidCastException; only the first ShipData child is used.
            ShipData shipData = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<ShipData>().FirstOrDefault();

            if (shipData == null) return;

            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/OpenPlotView32.png";

            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;

            string comments;
            // Fills comments with check-out text for the ship data; the returned flag later
            // chooses between the unlocked and locked icons.
            bool checkedOutToCurrentUser = workspace.IsCheckedOutToCurrentUser(shipData, out comments);

            // When this item is not the latest, the tooltip shows the last history information
            // instead of the check-out comments.
            if (!IsLatest)
            {
                comments = workspace.LastHistoryInfo(this);
            }

            var folderNode = parentNode as BrowserNode;

            if (folderNode != null)
            {
                folderNode.IsExpanded = true;

                // Adds a node only to an empty parent, so calling this method again does not
                // create a second "Hull girder loads" node.
                if (folderNode.Children.Count == 0)
                {
                    var rootChildNode = new BrowserNode
                    {
                        Name = "Hull girder loads", HelpContext = "2_1",
                        Object = shipData.Curves,
                        WorkspaceItem = this
                    };

                    rootChildNode.IsLatest = IsLatest;
                    rootChildNode.IsStorageItem = true;

                    // Standard storage takes precedence over check-out state: a Standard ship data
                    // that is checked out to this user still gets ICON_STD.
                    if (shipData.StorageLevel == StorageLevel.Standard)
                    {
                        rootChildNode.ImageUri = ICON_STD;
                    }
                    else if (checkedOutToCurrentUser)
                    {
                        rootChildNode.ImageUri = ICON_UNLOCKED;
                    }
                    else
                    {
                        rootChildNode.ImageUri = ICON_LOCKED;
                    }

                    // Null, empty or whitespace-only comments leave the node without a tooltip.
                    rootChildNode.ToolTip = string.IsNullOrWhiteSpace(comments) ? null : comments;

                    parentNode.Children.Add(rootChildNode);
                }
            }
        }

        public void UpdateIcon(object browserNode)
        {
        }

        public Guid NpsId { get; set; }

        #region ConceptCategory_Meta

        string IConceptCategory.Name { get; set; }

        public void Open(Stream stream)
        {
        }

        public void Save(Stream stream)
        {
        }

        /// <summary>
        /// Always returns true, whatever the object's state.
        /// </summary>
        public bool HasChanged()
        {
            return true;
        }

        public string RelativePath
        {
            get { return "LongitudinalStrength"; }
        }

        #endregion

        #region IWorkspaceItem

        public StorageLevel StorageLevel { get; set; }

        public string Name
        {
            get { return "Longitudinal Strength"; }
            set
            {
            }
        }

        public IModelFacade ModelFacade
        {
            get { return null; }
        }

        public string Category
        {
            get { return "LongitudinalStrength"; }
        }

        public string FileName
        {
            get { return string.Empty; }
            set
            {
            }
        }

        /// <summary>
        /// Starts as true, so a new instance counts as the latest until this is set otherwise.
        /// </summary>
        public bool IsLatest { get; set; } = true;

        public List<HistoryEntry> HistoryLocalCopy { get; } = new List<HistoryEntry>();

        /// <summary>
        /// The explicit interface member reads and writes the class's own ScriptableName.
        /// </summary>
        string IWorkspaceItem.ScriptableName
        {
            get { return ScriptableName; }
            set
            {
                ScriptableName = value;
            }
        }

        public string ImageUri { get; set; }

        public IEnumerable<PanelViewModeEnum> SupportedModes
        {
            get { return _supportedModes; }
        }

        public PanelViewModeEnum DefaultMode
        {
            get { return PanelViewModeEnum.Data; }
        }

        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            return SupportedModes.Contains(mode);
        }

        /// <summary>
        /// XmlIgnore keeps this property and IsSupportingLateLoading out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }

        [XmlIgnore]
        public bool IsSupportingLateLoading { get; set; }

        public string Owner { get; set; }

        public DateTime TimeLoaded { get; private set; }

        public string LockedIcon
        {
            get { return ICON_LOCKED; }
        }

        public string UnlockedIcon
        {
            get { return ICON_UNLOCKED; }
        }
        
        /// <summary>
        /// The storage master for this strength object is the shipData, (i.e.  the alias of the ZIP or Folder file structure)
        /// </summary>
        public IWorkspaceItem StorageMaster
        {
            get
            {
                // Returns null when there is no current workspace, and also when the workspace
                // holds no ShipData.
                var workspace = PluginWorkspace.CurrentInstance();
                if (workspace == null) return null;
                return workspace.Children.OfType<ShipData>().FirstOrDefault();
            }
        }

        #endregion IWorkspaceItem

        public Longitudinals()
        {
            InitializeRelationalProperties();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one also adds the instance to the current
        /// workspace's items.
        /// </summary>
        public Longitudinals(CompositeConcept parent, string name)
            : base(parent, name)
        {
            InitializeRelationalProperties();

            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // The Contains check keeps the same instance from being registered twice.
            if (!workspaceService.CurrentWorkspace.Items.Contains(this))
            {
                workspaceService.CurrentWorkspace.Items.Add(this);
            }
        }

        public void InitializePluginModels()
        {
        }

        /// <summary>The plugin's InitializeSession calls InitializePluginModels; the plugin interface's Initialize has nothing to add.</summary>
        void IWorkspaceItem.Initialize()
        {
        }

        /// <summary>
        /// Delegates to InitializePluginModels.
        /// </summary>
        public void LoadDefaultValues()
        {
            InitializePluginModels();
        }

        private void InitializeRelationalProperties()
        {
        }

        private void OnCategoryChanged(CategoryChanged obj)
        {
            // Ignores events for any category other than "LongitudinalStrength".
            if (obj.CategoryName != "LongitudinalStrength")
            {
                return;
            }
        }

        protected override void OnAttached()
        {
            // Resolves the event aggregator each time the item is attached.
            IEventAggregator ea = ServiceContainer.Current.Resolve<IEventAggregator>();

            _subscriptionToken = ea.Subscribe<CategoryChanged>(OnCategoryChanged);
        }

        protected override void OnDetached()
        {
            IEventAggregator ea = ServiceContainer.Current.Resolve<IEventAggregator>();

            // Removes the subscription made in OnAttached, so OnCategoryChanged no longer receives
            // events after detaching.
            ea.Unsubscribe(_subscriptionToken);
        }
    }
}
