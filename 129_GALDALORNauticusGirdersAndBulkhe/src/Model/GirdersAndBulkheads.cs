/*
 * Keeps a ship's girder and bulkhead layout as a single workspace item with three lazily created
 * parts: girder positions, Y/Z positions and a Y/Z grid, each held in a RelationalProperty.
 * GetBrowserView shows those parts in the workspace browser, along with ice class and tug contact
 * data taken from the workspace's ship data. Open and Save move the whole item through an XML
 * stream. After loading, Y/Z positions are converted into the Y/Z grid whenever the converter
 * allows it. InitializeSession links the parts to the ship data and the frame table inside one
 * undo transaction, and the grid lines are offered to parameter lists and bounding-box queries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Documents;
using log4net.Util;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Model.GridLines;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Service.Utils;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
 using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    /// <summary>
    /// XmlInclude names the concrete types the XML serializer must recognise when it reads or
    /// writes the polymorphic parts of this item.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(YZPositions))]
    [XmlInclude(typeof(GirderPositions))]
    [XmlInclude(typeof(XZGrid))]
    [XmlInclude(typeof(YPosition))]
    [XmlInclude(typeof(ZPosition))]
    [XmlInclude(typeof(YZGrid))]
    public class GirdersAndBulkheads : CompositeConcept, IConceptCategory, IWorkspaceItem, IHasChanged, IMultiUserItem, IModelParameterContainer, IYZGridInterface, IGirdersAndBulkheadsFacade
    {
        #region Fields

        /// <summary>
        /// The standard icon is used at StorageLevel.Standard; otherwise one of the two lock icons
        /// is used, and those two are also exposed through LockedIcon and UnlockedIcon.
        /// </summary>
        private const string ICON_STD = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bullet32.png";
        private const string ICON_UNLOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_open16.png";
        private const string ICON_LOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_closed16.png";

        /// <summary>
        /// Stays null until GirderPositionsProperty is first read.
        /// </summary>
        private RelationalProperty<GirderPositions> _girderPositionsProperty= null;

        /// <summary>
        /// Set in OnAttached; OnDetached hands it back to unsubscribe from CategoryChanged.
        /// </summary>
        private SubscriptionToken _subscriptionToken;

        private RelationalProperty<YZPositions> _yzPositionsProperty = null;

        /// <summary>
        /// Created either by the YZGridProperty getter or by the YZGrid setter, whichever runs
        /// first.
        /// </summary>
        private RelationalProperty<YZGrid> _yzGrid = null;

        /// <summary>
        /// Both constructors copy this into FileName.
        /// </summary>
        private const string FILENAME = "MainStructuralPos.xml";

        #endregion

        #region Functions

        /// <summary>
        /// Always adds the "Y/Z grid" and "Main structural arrangement" nodes. It adds "Ice class"
        /// and "Tug contact zones" only when the workspace holds ShipData. Every node gets the same
        /// icon rule and the same tooltip.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode)
        {
            var log = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // The "as" cast gives null for any other workspace type, and the checkout check is
            // then skipped.
            PluginWorkspace workspace = log.CurrentWorkspace as global::GALDALOR.Commons.Plugin.Model.PluginWorkspace;
            string checkOutInformation = string.Empty;

            // Without shared ship data no checkout check runs, so non-standard items always show
            // the unlocked icon.
            bool unlocked = true;
            if (workspace !=null && workspace.UseSharedShipDataAndLibraries)
            {
                unlocked = workspace.IsCheckedOutToCurrentUser(this, out checkOutInformation);
                // For an item that is not the latest revision, the tooltip shows the last history
                // entry instead of the checkout text.
                if (!IsLatest)
                {
                    checkOutInformation = workspace.LastHistoryInfo(this);
                }
            }
            

            parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_ShipIconInBrowser32.png";

            BrowserNode node0 = new BrowserNode
            {
                Name = "Y/Z grid",
                HelpContext = "1_5",
                Object = this.YZGrid,
                WorkspaceItem = this,
                IsLatest = this.IsLatest,
                IsStorageItem = true
            };
            if (StorageLevel == StorageLevel.Standard)
            {
                node0.ImageUri = ICON_STD;
            }
            else
            {
                if (unlocked)
                {
                    node0.ImageUri = ICON_UNLOCKED;
                }
                else
                {
                    node0.ImageUri = ICON_LOCKED;
                }
            }
            // Empty or whitespace-only information leaves the node without a tooltip.
            node0.ToolTip = string.IsNullOrWhiteSpace(checkOutInformation) ? null : checkOutInformation;

            parentNode.Children.Add(node0);

            BrowserNode node = new BrowserNode
            {
                Name = "Main structural arrangement",
                HelpContext = "1_6",
                Object = this.GirderPositions,
                WorkspaceItem = this,
                IsLatest = this.IsLatest,
                IsStorageItem = true
            };
            if (StorageLevel == StorageLevel.Standard)
            {
                node.ImageUri = ICON_STD;
            }
            else
            {
                if (unlocked)
                {
                    node.ImageUri = ICON_UNLOCKED;
                }
                else
                {
                    node.ImageUri = ICON_LOCKED;
                }
            }
            node.ToolTip = string.IsNullOrWhiteSpace(checkOutInformation) ? null : checkOutInformation;

            parentNode.Children.Add(node);

            // Unlike the earlier "as" cast, this direct cast requires the current workspace to be
            // a PluginWorkspace.
            var shipData = ((PluginWorkspace)log.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData != null)
            {
                // The ship data's rules build this node, and WorkspaceItem points at the ship
                // data. The icon and lock state still come from this item's StorageLevel and
                // checkout result.
                var node1 = shipData.ApplicableRules.NewBrowserNodeHiddenForHSLC();
                node1.Name = "Ice class";
                node1.HelpContext = "1_7";
                node1.Object = shipData.IceClassData;
                node1.WorkspaceItem = shipData;
                node1.IsLatest = IsLatest;
                node1.IsStorageItem = true;
                if (StorageLevel == StorageLevel.Standard)
                {
                    node1.ImageUri = ICON_STD;
                }
                else
                {
                    if (unlocked)
                    {
                        node1.ImageUri = ICON_UNLOCKED;
                    }
                    else
                    {
                        node1.ImageUri = ICON_LOCKED;
                    }
                }
                node1.ToolTip = string.IsNullOrWhiteSpace(checkOutInformation) ? null : checkOutInformation;

                parentNode.Children.Add(node1);

                var node2 = shipData.ApplicableRules.NewBrowserNodeHiddenForHSLC();
                node2.Name = "Tug contact zones";
                node2.HelpContext = "1_8";
                node2.Object = shipData.TugContactData;
                node2.WorkspaceItem = shipData;
                node2.IsLatest = IsLatest;
                node2.IsStorageItem = true;
                if (StorageLevel == StorageLevel.Standard)
                {
                    node2.ImageUri = ICON_STD;
                }
                else
                {
                    if (unlocked)
                    {
                        node2.ImageUri = ICON_UNLOCKED;
                    }
                    else
                    {
                        node2.ImageUri = ICON_LOCKED;
                    }
                }
                node2.ToolTip = string.IsNullOrWhiteSpace(checkOutInformation) ? null : checkOutInformation;

                parentNode.Children.Add(node2);
            }
        }

        /// <summary>
        /// Load itself from stream.
        /// </summary>
        /// <param name="stream"></param>
        public void Open(Stream stream)
        {
            // The order matters: existing locations and XZ grids are cleared and service
            // registrations removed before deserializing. If deserialization returns null, the
            // method exits with these lists already emptied.
            try
            {
                TimeLoaded = DateTime.Now;
                this.GirderPositions.Locations.Clear();
                this.YZPositions.XZGridList.Clear();
                RemoveItselfAndChildrenFromServices();

                var openedItem = ServiceContainer.Current.Resolve<IConceptCategorySerializationService>().Deserialize(GetType(), stream) as GirdersAndBulkheads;
                if (openedItem == null)
                {
                    return;
                }

                // Removes the loaded item's script variable before its parts are adopted.
                // BindToScriptingService then binds this instance again.
                this.GetScriptingService()?.UnbindVariable(openedItem.GetVariableName());
                this.GirderPositions = openedItem.GirderPositions;
                this.YZPositions = openedItem.YZPositions;
                // When conversion is possible, the grid is rebuilt from the loaded Y/Z positions
                // into the existing YZGrid, and the loaded grid is ignored. Otherwise the loaded
                // grid replaces it.
                if (YZPositionsToYZGridConverter.CanConvertFromYZPositionsToYZGrid(this.YZPositions, openedItem.YZGrid))
                {
                    YZPositionsToYZGridConverter.ConvertFromYZPositionsToYZGrid(this.YZPositions, this.YZGrid);
                }
                else
                {
                    this.YZGrid = openedItem.YZGrid;
                }

                BindToScriptingService(null);
                RegisterInDataFlow();
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the caller never sees an exception from
                // Open.
                LogService.Error(ex, true, false);
            }
        }

        #endregion

		#region IConcept and IModelCategory

		public Guid NpsId { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Category and RelativePath are both "ShipData", so the XML file goes under that folder
		/// name.
		/// </summary>
		public string Category => "ShipData";

		/// <summary>
		/// The relative path used to store the xml
		/// </summary>
		public string RelativePath => "ShipData";

        public StorageLevel StorageLevel { get; set; }

        public string ImageUri { get; set; }

        public string FileName { get; set; }

        public IModelFacade ModelFacade => null;

        /// <summary>
        /// Serialize itself to stream.
        /// </summary>
        /// <param name="stream"></param>
        public void Save(Stream stream)
		{
			// A null stream writes nothing and leaves TimeLoaded unchanged.
			if (stream == null)
				return;
            new DefaultConceptCategorySerializer<GirdersAndBulkheads>().Serialize(stream, this);
        
            // After saving, TimeLoaded is set to two seconds past the current time.
            TimeLoaded = DateTime.Now + TimeSpan.FromSeconds(2.000);
        }

        /// <summary>
        /// Determine whether the object has change or not.
        /// </summary>
        /// <returns></returns>
        public bool HasChanged()
		{
			// Reports a change whatever the item's state.
			return true;
		}

		#endregion

        #region LateLoading
        /// <summary>
        /// XmlIgnore keeps these runtime-only values out of the saved file.
        /// </summary>
        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }

        [XmlIgnore]
        public bool IsSupportingLateLoading { get; set; }
        #endregion

        /// <summary>
        /// Gets the currently loaded instance or Null if there's none loaded.
        /// </summary>
        /// <returns>The currently loaded instance or Null if there's none loaded.</returns>
        public static GirdersAndBulkheads CurrentInstance()
        {
            // Returns null when there is no container, service or current workspace. Otherwise it
            // returns the first matching item in Items.
            var workspaceService = ServiceContainer.Current?.Resolve<IWorkspaceService>();
            if (workspaceService == null) return null;
            var workspace = workspaceService.CurrentWorkspace;
            if (workspace == null) return null;
            return workspace.Items.OfType<GirdersAndBulkheads>().FirstOrDefault();
        }

		/// <summary>
		/// Removes itself from the workspace's Items before the base detach logic runs.
		/// </summary>
		protected override void OnDetaching()
		{
			if (GetWorkspace() != null)
			{
				GetWorkspace().Items.Remove(this);
			}

			base.OnDetaching();
		}

		#region IMultiUserItem

		public string Owner { get; set; }

        /// <summary>
        /// Set by both constructors, by Open and by Save.
        /// </summary>
        [XmlIgnore]
        public DateTime TimeLoaded { get; private set; }

        public string LockedIcon => ICON_LOCKED;

        public string UnlockedIcon => ICON_UNLOCKED;

        public IWorkspaceItem StorageMaster => this;

        [XmlIgnore]
        public bool IsLatest { get; set; } = true;

        public List<HistoryEntry> HistoryLocalCopy { get; } = new List<HistoryEntry>();
		#endregion

		#region Constructors

		/// <summary>
		/// Parameterless constructor required by XML serialization. Unlike the other constructor,
		/// it does not add the instance to the workspace.
		/// </summary>
		public GirdersAndBulkheads()
		{
			this.FileName = FILENAME;
			TimeLoaded = DateTime.Now;
		}

		/// <summary>
		/// Requires a resolvable workspace service with a current workspace, because it adds itself
		/// to that workspace's Items without null checks.
		/// </summary>
		public GirdersAndBulkheads(CompositeConcept parent, string name) 
            : base(parent, name)
        {
            this.FileName = FILENAME;
            ServiceContainer.
				Current.
				Resolve<IWorkspaceService>().
				CurrentWorkspace.Items.Add(this);
            TimeLoaded = DateTime.Now;
        }

        internal void InitializeSession()
        {
            // Called per session, not from IWorkspaceItem.Initialize, which is empty.
            this.SetShipDataInformationInObjects();
        }

        [XmlIgnore]
        public RelationalProperty<GirderPositions> GirderPositionsProperty
        {
            get
            {
                if (_girderPositionsProperty!=null)
                {
                    return _girderPositionsProperty;
                }
                // The factory runs only when no value exists. A new GirderPositions gets a
                // PositionStringModifier attached before it is handed out.
                _girderPositionsProperty = new RelationalProperty<GirderPositions>(this, "GirderPositions", () =>
                {
                    var girderPositions = new GirderPositions();
                    //auto script name:
                    girderPositions.AddModifier(new Utils.GirderPositions.PositionStringModifier(girderPositions));
                    return girderPositions;
                });
                return _girderPositionsProperty;
            }
        }



        /// <summary>
        /// Not XmlIgnore'd, so the serializer reads and writes the girder positions through this
        /// property.
        /// </summary>
        public GirderPositions GirderPositions
        {
            get
            {
                
                return GirderPositionsProperty.Value;
            }
            set { GirderPositionsProperty.Value = value; }
        }

        [XmlIgnore]
        public RelationalProperty<YZPositions> YZPositionsProperty
        {
            get
            {
                if (_yzPositionsProperty != null)
                {
                    return _yzPositionsProperty;
                }

                // No extra setup here: an empty YZPositions is created on first access.
                _yzPositionsProperty = new RelationalProperty<YZPositions>(this, "YZPositions", () =>
                {
                    return new YZPositions();
                });

                return _yzPositionsProperty;
            }
        }



        public YZPositions YZPositions
        {
            get
            {
                return YZPositionsProperty.Value;
            }
            set { YZPositionsProperty.Value = value; }
        }

        /// <summary>
        /// Private, and registered under the relation name "YZGridProperty". After creation its
        /// value is given the ScriptableName "YZGrid".
        /// </summary>
        private RelationalProperty<YZGrid> YZGridProperty
        {
            get
            {
                if (_yzGrid != null)
                {
                    return _yzGrid;
                }

                _yzGrid = new RelationalProperty<YZGrid>(this, "YZGridProperty", () =>
                {
                    return new YZGrid();
                });
                _yzGrid.Value.ScriptableName = "YZGrid";

                return _yzGrid;
            }
        }

        public YZGrid YZGrid
        {
            get
            {
                return YZGridProperty.Value;
            }
            // If no property exists yet, one is created whose factory returns the assigned grid.
            // In that path the "YZGrid" ScriptableName is not applied.
            set
            {
                if (_yzGrid == null)
                {
                    _yzGrid = new RelationalProperty<YZGrid>(this, "YZGridProperty", () =>
                    {
                        return value;
                    });
                    return;
                }

                _yzGrid.Value = value;
            }
        }

        protected override void OnAttached()
		{
            IEventAggregator evntAgg = ServiceContainer.Current.Resolve<IEventAggregator>();
			// Subscribes on attach. The handler OnCategoryChanged currently has an empty body.
			_subscriptionToken = evntAgg.Subscribe<CategoryChanged>(OnCategoryChanged);
        }

        protected override void OnDetached()
		{
			IEventAggregator evntAgg = ServiceContainer.Current.Resolve<IEventAggregator>();
			evntAgg.Unsubscribe(_subscriptionToken);
		}

		/// <summary>
		/// Runs the same conversion check as Open, but both arguments are this instance's own
		/// parts. If no conversion applies, the grid receives its own OnDeserialized call.
		/// </summary>
		protected override void OnDeserialized()
		{
			base.OnDeserialized();
			
			if (YZPositionsToYZGridConverter.CanConvertFromYZPositionsToYZGrid(this.YZPositions, this.YZGrid))
			{
				YZPositionsToYZGridConverter.ConvertFromYZPositionsToYZGrid(this.YZPositions,this.YZGrid);
			}
			else
			{
				((IRelationalObject)this.YZGrid).OnDeserialized();
			}			
		}

		#endregion

		public override void PerformAction(IDataFlowSource[] sourceArray)
		{

		}

		private void OnCategoryChanged(CategoryChanged obj)
		{

		}

		/// <summary>
		/// Returns silently when no workspace service can be resolved. All changes run inside one
		/// undo transaction.
		/// </summary>
		private void SetShipDataInformationInObjects()
		{
			var ws = ServiceContainer.Current.TryResolve<IWorkspaceService>();
			if (ws == null)
				return;
			var undoRedoService = ws.CurrentWorkspace.GetUndoRedoService();
			try
			{
				undoRedoService.BeginUndoTransaction(string.Empty, null);
				var shipData = ws.CurrentWorkspace.Items.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
				if (shipData!=null)
				{
					// Both parts share the ship data's MainDimensions instance.
					this.GirderPositions.MainDimensions = shipData.MainDimensions;
					this.YZPositions.MainDimensions = shipData.MainDimensions;

					var dataLoader = new GirderPositionsDataLoader();
					// Fills the girder positions from the rule set's data. Then the same
					// GirderPositions object is stored on the ship data as DeepestEqWLDamageData.
					dataLoader.LoadData(this.GirderPositions, shipData.ApplicableRules.CsisShipData.DataSet);
					shipData.CsisShipData.DeepestEqWLDamageData = this.GirderPositions;
					
				}

				// The frame table is attached only when the provider returns one, whether or not
				// ship data exists.
				var frameTable = FrameTableProvider.GetFrameTable();
				if (frameTable != null)
				{
					this.GirderPositions.FrameTable = frameTable;
                }
            }
			catch (Exception ex)
			{
				undoRedoService.EndUndoTransaction();
				// Exceptions are written to the console and not rethrown.
				Console.WriteLine(ex.Message);
			}
			finally
			{
				undoRedoService.EndUndoTransaction();
			}
		}

		#region Group: Panels

        public IEnumerable<PanelViewModeEnum> SupportedModes => _supportedModes;

		public PanelViewModeEnum DefaultMode => PanelViewModeEnum.Edit;

		/// <summary>
		/// Edit is the only mode listed, so IsModeSupported is true only for Edit.
		/// </summary>
		private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum> { PanelViewModeEnum.Edit };

		public bool IsModeSupported(PanelViewModeEnum mode)
		{
			return SupportedModes.Contains(mode);
		}
		#endregion

		#region IModelParameterContainer

		public List<IModelParameter> GetGlobalModelParameters()
		{
			List<IModelParameter> result = new List<IModelParameter>();
			// All Y grid lines come first, then all Z grid lines, in the grid's own order.
			result.AddRange(this.YZGrid.GridLinesY);
			result.AddRange(this.YZGrid.GridLinesZ);

			return result;
		}
		#endregion

		#region IYZGridInterface implementation

		public void GetGridLinesCount(out int yCount, out int zCount)
		{
			// Returns the number of Y and Z grid lines.
			yCount = this.YZGrid.GridLinesY.Count;
			zCount = this.YZGrid.GridLinesZ.Count;
		}

		/// <returns>True, if found any gridlines inside bounding box</returns>
		public bool GetGridLinesInsideBox(IBoundingBox boundingBox, out List<IGridLineConcept> gridLineYList, out List<IGridLineConcept> gridLineZList)
		{
			// Lines are kept per axis when their AxisValue lies within the box's extent on that
			// axis, widened by Tolerance.Snap1D. The method returns true if either list ends up
			// non-empty.
			gridLineYList = new List<IGridLineConcept>();
			gridLineZList = new List<IGridLineConcept>();
			// Box coordinates are scaled by 1000 before comparing with AxisValue. For example, a
			// box Y range of 1.2 to 3.4 becomes 1200 to 3400, so a line at 3400 is kept.
			double mpMinY = boundingBox.MinPoint.Y * 1000.000;
			double mpMaxY = boundingBox.MaxPoint.Y * 1000.000;
			// An axis whose box extent is within Snap1D (a flat box) yields no lines for that
			// axis.
			if (Math.Abs(mpMaxY - mpMinY) > Tolerance.Snap1D)
			{
				foreach (var entry in this.YZGrid.GridLinesY.OrderBy(b => b.GetValueInMillimeter(0)).ToArray())
				{
					// Y lines are checked for duplicates: an entry is skipped when an already-kept
					// line's GetValue(0).Value is within Snap1D of its AxisValue. Z lines get no
					// such check.
					List<IGridLineConcept> existingGridLines = gridLineYList.Where(b => Math.Abs(b.GetValue(0).Value - entry.AxisValue) <= Tolerance.Snap1D).ToList();
					if ((entry.AxisValue >= (mpMinY - Tolerance.Snap1D) && entry.AxisValue <= (mpMaxY + Tolerance.Snap1D)) && existingGridLines.Count == 0)
					{
						gridLineYList.Add(entry);
					}
				}
			}

			double mpMinZ = boundingBox.MinPoint.Z * 1000.000;
			double mpMaxZ = boundingBox.MaxPoint.Z * 1000.000;
			if (Math.Abs(mpMaxZ - mpMinZ) > Tolerance.Snap1D)
			{
				foreach (var entry in this.YZGrid.GridLinesZ.OrderBy(b => b.GetValueInMillimeter(0)).ToArray())
				{
					if ((entry.AxisValue >= (mpMinZ - Tolerance.Snap1D) && entry.AxisValue <= (mpMaxZ + Tolerance.Snap1D)))
					{
						gridLineZList.Add(entry);
					}
				}
			}
			return ((gridLineYList.Count > 0) || (gridLineZList.Count > 0));
		}
		#endregion
		/// <summary>
		///  IGirdersAndBulkheadsFacade implement
		/// </summary>
		IEnumerable<IGirderPosition> IGirdersAndBulkheadsFacade.GirderPositions
		{
			// Exposes the Locations list of the girder positions directly through the facade
			// interface.
			get { return this.GirderPositions.Locations; }
		}

		/// <summary>
		/// Explicit accessors for the workspace item interface; they read and write the base scriptable name.
		/// </summary>
		string IWorkspaceItem.ScriptableName { get => base.ScriptableName; set => base.ScriptableName = value; }

		/// <summary>Nothing to prepare here: the plugin's InitializeSession links the parts to the ship data.</summary>
		void IWorkspaceItem.Initialize()
		{
		}
	}
}
