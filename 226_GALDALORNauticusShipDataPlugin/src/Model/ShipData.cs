/*
 * Holds a vessel's ship data as one workspace item, with a CsisShipData record as the single
 * backing store that sub-models such as dimensions, rules, materials, weldings and curves read
 * from. Creating an instance with a parent and name loads default values and registers it in the
 * current workspace; Open instead reads the record from a stream. Both paths then call
 * InitializePluginModels, which hands the record to each sub-model, fills the moment and shear
 * force curves from the record's data set, and copies the main lengths into FrameTable. Save
 * writes the record back, and GetBrowserView adds three browser nodes whose icons show storage
 * level and check-out state. The relational properties must exist before any of this, so both
 * constructors create them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ProfileEditor.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using System.Data;
using GALDALOR.Commons.Plugin.Storage.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    using Model = OBBEBEX.One.Graphics.Model;
    using FrameTable = GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable;

    [ScriptingVisibleClass]
    public class ShipData : Concept, IModel3DFacade, IConceptCategory, IWorkspaceItem, IHasChanged, IMultiUserItem, IModelParameterContainer
    {
        /// <summary>
        /// Each RelationalProperty field holds one sub-model registered with this concept under a
        /// name, with a factory lambda for a default instance; all are assigned in
        /// InitializeRelationalProperties, and the property getters below dereference them without
        /// a null check.
        /// </summary>
        private RelationalProperty<Curve> _curveProperty;
        private RelationalProperty<Curves> _curvesProperty;
        private RelationalProperty<CurveValue> _curveValueProperty;
        private RelationalProperty<EndConnections> _endConnectionsProperty;
        private RelationalProperty<Materials> _materialsProperty;
        private RelationalProperty<ProfileData> _profileDataProperty;
        private RelationalProperty<Slots> _slotsProperty;
        private RelationalProperty<Weldings> _weldingsProperty;
        private RelationalProperty<WeldingResults> _weldingResultsProperty;
        private RelationalProperty<ApplicableRules> applicableRulesProperty;
        private RelationalProperty<FlareArea> flareAreaProperty;
        private RelationalProperty<GeneralShipData> generalShipDataProperty;
        private RelationalProperty<CombinedShipData> combinedShipDataProperty;
        private RelationalProperty<IceClassData> iceClassProperty;
        private RelationalProperty<TugContactData> tugContactProperty;
        /// <summary>
        /// Created lazily by GetGeometryParts; nothing in this class adds parts to it, so it stays
        /// empty here.
        /// </summary>
        private List<IGeometryPart> geometryParts;
        private RelationalProperty<IdentificationData> _identificationDataProperty;
        private RelationalProperty<MainDimensions> _mainDimensionsProperty;

        public bool IsImported;

        /// <summary>
        /// Open sets this to the time of reading, and Save(Stream) sets it to two seconds after
        /// writing.
        /// </summary>
        public DateTime TimeLoaded { get; private set; }
        /// <summary>
        /// Defaults to true; GetBrowserView copies it onto each node and, under shared storage,
        /// uses history info as the tooltip when it is false.
        /// </summary>
        public bool IsLatest  {
            get; set; } = true;

        #region Constructors
        /// <summary>
        /// Only the relational properties are created here; CsisShipData stays null until Open or
        /// LoadDefaultValues runs, which is why GetBoundingBox checks it for null.
        /// </summary>
        public ShipData()
        {
            InitializeRelationalProperties();
        }

        /// <summary>
        /// Order matters: the relational properties must exist before LoadDefaultValues, because it
        /// ends in InitializePluginModels, which touches every sub-model. Adding to the workspace
        /// items is what lets CurrentInstance find this object and what OnDetaching undoes.
        /// </summary>
        public ShipData(CompositeConcept parent, string name) : base(parent, name)
        {
            InitializeRelationalProperties();
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            FileName = "ShipData.xml";
            LoadDefaultValues();
            workspaceService.CurrentWorkspace.Items.Add(this);
        }
        #endregion Constructors

        [XmlIgnore]
        public Guid NpsId { get; set; }

        #region Relational Properties
        #region ApplicableRules
        /// <summary>
        /// The sub-models are marked XmlIgnore, so XML serialization of this object skips them; the
        /// Save methods write only CsisShipData.
        /// </summary>
        [XmlIgnore]
        [ScriptingVisible]
        public ApplicableRules ApplicableRules
        {
            get { return applicableRulesProperty.Value; }
            private set { applicableRulesProperty.Value = value; }
        }
        #endregion ApplicableRules

        #region IdentificationData
        [XmlIgnore]
        [ScriptingVisible]
        public IdentificationData IdentificationData
        {
            get { return _identificationDataProperty.Value; }
        }
        #endregion IdentificationData

        #region MainDimensions
        [XmlIgnore]
        [ScriptingVisible]
        public MainDimensions MainDimensions
        {
            get { return _mainDimensionsProperty.Value; }
        }
        #endregion MainDimensions


    #region FlareArea
    [XmlIgnore]
    public FlareArea FlareArea
        {
            get { return flareAreaProperty.Value; }
    }
        #endregion FlareArea

    #region General Ship Data
    [XmlIgnore]
    [ScriptingVisible]
    public GeneralShipData GeneralShipData
    {
      get { return generalShipDataProperty.Value; }
    }
    #endregion General Ship Data

    #region Combined Ship Data
    [XmlIgnore]
    public CombinedShipData CombinedShipData
    {
      get { return combinedShipDataProperty.Value; }
    }
    #endregion Combined Ship Data

    #region IceClassData
    [XmlIgnore]
    [ScriptingVisible]
    public IceClassData IceClassData
    {
      get { return iceClassProperty.Value; }
    }
    #endregion IceClassData

    #region TugContactData
    [XmlIgnore]
    [ScriptingVisible]
    public TugContactData TugContactData
    {
      get { return tugContactProperty.Value; }
    }
    #endregion TugContactData

    #region Slots
    [XmlIgnore]
    public Slots Slots
        {
            get { return _slotsProperty.Value; }
        }
        #endregion Slots

        #region Materials
        [XmlIgnore]
        [ScriptingVisible]
        public Materials Materials
        {
            get { return _materialsProperty.Value; }
        }
        #endregion Materials

        #region EndConnections
        [XmlIgnore]
        public EndConnections EndConnections
        {
            get { return _endConnectionsProperty.Value; }
        }
        #endregion EndConnections

        #region BracketTemplates
        /// <summary>
        /// These four templates are plain properties that keep only the Value of a relational
        /// property created once in InitializeRelationalProperties; the RelationalProperty object
        /// itself is not kept.
        /// </summary>
        [XmlIgnore]
        public Brackets BracketTemplates { get; private set; }
        #endregion BracketTemplates

        #region TrippingBracketTemplates
        [XmlIgnore]
        public TrippingBrackets TrippingBracketTemplates { get; private set; }
        #endregion TrippingBracketTemplates

        #region StiffConnDefaults
        [XmlIgnore]
        public StiffConnDefaults StiffConnDefaults { get; private set; }
        #endregion StiffConnDefaults

        #region OpeningTemplates
        [XmlIgnore]
        public Openings OpeningTemplates { get; private set; }
        #endregion OpeningTemplates

        #region Weldings
        [XmlIgnore]
        public Weldings Weldings
        {
            get { return _weldingsProperty.Value; }
        }
        #endregion Weldings

        #region WeldingResults
        [XmlIgnore]
        public WeldingResults WeldingResults
        {
            get { return _weldingResultsProperty.Value; }
        }
        #endregion WeldingResults

        #region ProfileData

        [XmlIgnore]
        public ProfileData ProfileData
        {
            get { return _profileDataProperty.Value; }
        }
        #endregion ProfileData

        #region Curves

        [XmlIgnore]
        public Curves Curves
        {
            get { return _curvesProperty.Value; }
        }
        #endregion Curves

        #region Curve

        [XmlIgnore]
        public Curve Curve
        {
            get { return _curveProperty.Value; }
            private set { _curveProperty.Value = value; }
        }
        #endregion Curve

        #region CurveValue

        [XmlIgnore]
        public CurveValue CurveValue
        {
            get { return _curveValueProperty.Value; }
        }
        #endregion CurveValue


        #endregion Relational Properties

    #region CSIS model
    /// <summary>
    /// LoadDefaultValues and Open replace this record as a whole, and sub-models keep a reference
    /// to the old one until InitializePluginModels runs again.
    /// </summary>
    public CsisShipData CsisShipData { get; internal set; }
    #endregion CSIS model


    #region Temporary connections
    [XmlIgnore]
    public TemporaryCsisConnections TemporaryCsisConnections { get; set; }
    #endregion Temporary connections

    #region XxxInternal() methods

    #region LoadDefaultValues
    /// <summary>
    /// Builds a fresh record for the workspace's vessel and sets rule category 60 and the latest
    /// rule edition before wiring the sub-models. It needs GetWorkspace() to return a workspace,
    /// because VesselId is read from it without a null check.
    /// </summary>
    public void LoadDefaultValues()
        {
            var vesselId = GetWorkspace().VesselId;
            CsisShipData = new CsisShipData( vesselId );
            CsisShipData.CVesselClassNotationsAttr.mRuleCategory = 60;

            CsisShipData.CVesselPrincipleDataAttr.mRuleEdition = (int)RuleEditionsGALRETO.GetLatestRuleEdition();

            // The wiring runs inside an InitializationScope, the same way Open does it.
            using (new InitializationScope(false, false))
                InitializePluginModels();
        }
        #endregion LoadDefaultValues

        #region Save/Open methods

        #region Save
        /// <summary>
        /// Writes only CsisShipData to the path. Unlike Save(Stream), it does not set the
        /// fingerprint flag, does not update TimeLoaded and does not clear the "Ship data" log
        /// messages.
        /// </summary>
        public void Save(string fileNamePath)
        {
            CsisShipData.WriteFile(fileNamePath);
        }
        #endregion


        #endregion Save/Open methods

        #endregion XxxInternal() methods

        #region OpenInternal methods

        /// <summary>
        /// The ship data is set up by LoadDefaultValues or Open; the plugin interface's Initialize has nothing to add.
        /// </summary>
        void IWorkspaceItem.Initialize()
        {
        }

        /// <summary>
        /// Must run after CsisShipData is assigned, since every sub-model receives this reference.
        /// ApplicableRules is wired before FlareArea.InitFlareArea and before
        /// GeneralShipData.ApplicableRules is set, because both receive it.
        /// TrippingBracketTemplates, WeldingResults, ProfileData, Curves and CurveValue are not
        /// given the record here.
        /// </summary>
        public void InitializePluginModels()
        {
            ApplicableRules.CsisShipData = CsisShipData;
            IdentificationData.CsisShipData = CsisShipData;
            MainDimensions.CsisShipData = CsisShipData;
            FlareArea.InitFlareArea(CsisShipData,ApplicableRules);
            GeneralShipData.CsisShipData = CsisShipData;
            GeneralShipData.ApplicableRules = ApplicableRules;
      CombinedShipData.CsisShipData = CsisShipData;
            Materials.CsisShipData = CsisShipData;
            Slots.CsisShipData = CsisShipData;
            EndConnections.CsisShipData = CsisShipData;
            BracketTemplates.CsisShipData = CsisShipData;
            StiffConnDefaults.CsisShipData = CsisShipData;
            OpeningTemplates.CsisShipData = CsisShipData;
            IceClassData.CsisShipData = CsisShipData;
            TugContactData.CsisShipData = CsisShipData;
            Weldings.CsisShipData = CsisShipData;
            Curve.CsisShipData = CsisShipData;

            // Curves is filled from tables in the record's DataSet rather than receiving the
            // record itself.
            var shearForceAndMomentLoader = new MomentAndShearForceLoader();
            shearForceAndMomentLoader.LoadData(Curves, CsisShipData.DataSet);

            // FrameTable receives lengths through ValueInMeter, so it always gets meters whatever
            // unit MainDimensions holds.
            FrameTable.L = MainDimensions.L.ValueInMeter;
            FrameTable.Lll = MainDimensions.Lll.ValueInMeter;
            FrameTable.Lbp = MainDimensions.Lbp.ValueInMeter;
            FrameTable.FwdXofLll = MainDimensions.FwdXofLll.ValueInMeter;
        }

        /// <summary>
        /// Creates every sub-model holder. BracketTemplates must be set before
        /// TrippingBracketTemplates, because the latter is built to point at it.
        /// </summary>
        private void InitializeRelationalProperties()
        {
            _mainDimensionsProperty = new RelationalProperty<MainDimensions>(this, "MainDimensions",
                () => new MainDimensions());
            
            applicableRulesProperty = new RelationalProperty<ApplicableRules>(this, "ApplicableRules",
                () => new ApplicableRules());

            _identificationDataProperty = new RelationalProperty<IdentificationData>(this, "IdentificationData",
              () => new IdentificationData());

            flareAreaProperty = new RelationalProperty<FlareArea>(this, "FlareArea",
              () => new FlareArea());

            generalShipDataProperty = new RelationalProperty<GeneralShipData>(this, "GeneralShipData",
              () => new GeneralShipData());

            combinedShipDataProperty = new RelationalProperty<CombinedShipData>(this, "CombinedShipData",
      () => new CombinedShipData());

            iceClassProperty = new RelationalProperty<IceClassData>(this, "IceClassData",
              () => new IceClassData());

            tugContactProperty = new RelationalProperty<TugContactData>(this, "TugContactData",
              () => new TugContactData());

            _slotsProperty = new RelationalProperty<Slots>(this, "Slots",
                () => new Slots());

            _endConnectionsProperty = new RelationalProperty<EndConnections>(this, "EndConnections",
                () => new EndConnections());

            BracketTemplates = new RelationalProperty<Brackets>(this, "BracketTemplates",
                () => new Brackets()).Value;
            // Not a relational property. It wraps the same Brackets instance as BracketTemplates,
            // so a change to the templates shows in both.
            TrippingBracketTemplates = new TrippingBrackets
            {
                Brackets = BracketTemplates
            };

            StiffConnDefaults = new RelationalProperty<StiffConnDefaults>(this, "StiffConnDefaults",
                () => new StiffConnDefaults()).Value;

            OpeningTemplates = new RelationalProperty<Openings>(this, "OpeningTemplates",
                () => new Openings()).Value;

            _weldingsProperty = new RelationalProperty<Weldings>(this, "Weldings",
                () => new Weldings());

            _weldingResultsProperty = new RelationalProperty<WeldingResults>(this, "WeldingResults",
                () => new WeldingResults());

            _materialsProperty = new RelationalProperty<Materials>(this, "Materials",
                () => new Materials());

            _profileDataProperty = new RelationalProperty<ProfileData>(this, "ProfileData",
                () => new ProfileData());

            _curvesProperty = new RelationalProperty<Curves>(this, "Curves",
                () => new Curves());

            _curveProperty = new RelationalProperty<Curve>(this, "Curve",
                () => new Curve());

            _curveValueProperty = new RelationalProperty<CurveValue>(this, "CurveValue",
                () => new CurveValue());
    }
        #endregion OpenInternal methods

        #region IWorkspaceItem Members

        /// <summary>
        /// Set to "ShipData.xml" only by the constructor that takes a parent and name.
        /// </summary>
        public string FileName { get; set; }

        public IModelFacade ModelFacade
        {
            get { return null; }
        }

        public string RelativePath
        {
            get { return "ShipData"; }
        }

        public StorageLevel StorageLevel { get; set; }

        public string ImageUri { get; set; }

        #endregion

    #region IConceptCategory Members

    /// <summary>
    /// The name is fixed, and the setter discards any value assigned.
    /// </summary>
    public string Name
    {
      get { return "ShipData"; }
      set { }
    }

    public string Category
    {
      get { return "ShipData"; }
    }
    #endregion

    #region Save/Open methods

    #region Open
    /// <summary>
    /// Reads the record from the stream. On a ConstraintException the error is logged with guidance
    /// about a corrupt file, and any other exception is logged with the flag set to true. Either
    /// way loading goes on: the sub-models are wired to whatever was read, and AcceptChanges then
    /// marks every data set row as unchanged, so the load itself does not count as edits.
    /// </summary>
    public void Open(Stream stream)
    {
      TimeLoaded = DateTime.Now;

      // The null-conditional lets Open run without a workspace, which leaves VesselId null.
      var vesselId = GetWorkspace()?.VesselId;
      CsisShipData = new CsisShipData() { VesselId = vesselId };

      try
      {
        CsisShipData.ReadStream(stream);
      }
      catch (ConstraintException ce)
      {
        LogService.ErrorMessage("Ship data", "Fail to open ship data. " + ce.Message + " Double click for more information.", ce, false, 
          "Data file with constraint errors is a corrupted data file that cannot be loaded.\n" +
          "It is recommended to exit without saving and contact software support to check if data can be restored. " +
          "Please include files ‘ShipData.xml’ and ‘ShipData.xml.corrupt’ found under workspace folder in communication with software support.");
      }
      catch (Exception e)
      {
        LogService.ErrorMessage("Ship data", "Fail to open ship data. " + e.Message, e, true, null);
      }

      using (new InitializationScope(false, false))
        InitializePluginModels();

      CsisShipData.DataSet.AcceptChanges();
    }
    #endregion Open

    #region Save
    /// <summary>
    /// SkipWritingFingerprints is set on CsisShip before writing. It is true when the current
    /// plugin workspace has a non-empty NpsId, and also when there is no plugin workspace at all,
    /// because null compared with Guid.Empty is not equal. Clearing the "Ship data" category
    /// removes the errors Open logs under that name.
    /// </summary>
    public void Save(Stream stream)
    {
      CsisShip.SkipWritingFingerprints = PluginWorkspace.CurrentInstance()?.NpsId != Guid.Empty;
      CsisShipData.WriteStream(stream);
      TimeLoaded = DateTime.Now + TimeSpan.FromSeconds(2);     // Need to add time to allow for file save time. When loaded, the file date will be greater than the date added here.
      LogService.ClearMessageCategory("Ship data");
    }
    #endregion


    #endregion Save/Open methods

    #region OnDetaching methods
    /// <summary>
    /// Takes this item out of the workspace list, undoing the add in the named constructor, before
    /// the base detach runs.
    /// </summary>
    protected override void OnDetaching()
        {
            if (GetWorkspace() != null)
                GetWorkspace().Items.Remove(this);
            base.OnDetaching();
        }
        #endregion OnDetaching methods

    #region IHasChanged
    /// <summary>
    /// Always reports a change, so callers cannot use it to skip saving.
    /// </summary>
    public bool HasChanged()
    {
      return true;
    }
    #endregion

    #region ILockableDataItem members

    /// <summary>
    /// In GetBrowserView, the local 'locked' holds whether the item is checked out to the current
    /// user, so true selects ICON_UNLOCKED, not this icon.
    /// </summary>
    public string LockedIcon
    {
      get
      {
        return ICON_LOCKED;
      }
    }

    public string UnlockedIcon
    {
      get
      {
        return ICON_UNLOCKED;
      }
    }
    #endregion

    #region IMultiUserItem

    public IWorkspaceItem StorageMaster
    {
      get { return this; }
    }

    #endregion

    #region GetBrowserView
    const string ICON_STD = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bullet32.png";
    const string ICON_UNLOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_open16.png";
    const string ICON_LOCKED = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/bullet_lock_closed16.png";

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the parent node is expanded when there are items
    /// and the current item is the first one, or when there is no current item. Without shared
    /// storage, 'locked' stays true and lockedBy stays empty, so nodes show the open-lock icon with
    /// no tooltip.
    /// </summary>
    public void GetBrowserView(IBrowserNode parentNode)
    {
      parentNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_ShipIconInBrowser32.png";
      var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
      if (workspaceService.CurrentWorkspace.Items.Count > 0 &&
        ReferenceEquals(workspaceService.CurrentWorkspace.CurrentItem, workspaceService.CurrentWorkspace.Items[0]) ||
        workspaceService.CurrentWorkspace.CurrentItem is null)
      {
        if (parentNode is BrowserNode browserNode)
          browserNode.IsExpanded = true;
      }
      var pluginWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;
      var lockedBy = string.Empty;
      bool locked = true;
      if (pluginWorkspace.UseSharedShipDataAndLibraries)
      {
        locked = pluginWorkspace.IsCheckedOutToCurrentUser(this, out lockedBy);
        if (!IsLatest)
        {
          lockedBy = pluginWorkspace.LastHistoryInfo(this);
        }
      }

      // A Standard storage level shows ICON_STD whatever the check-out state. Otherwise, for
      // example with shared data checked out by someone else, 'locked' is false, so the
      // closed-lock icon is shown with lockedBy as the tooltip.
      var idata = new BrowserNode
      {
        IsLatest = IsLatest,
        IsStorageItem = true,
        Name = "Identification data",
        HelpContext = "1_1",
        ImageUri = StorageLevel == StorageLevel.Standard ? ICON_STD : locked ? ICON_UNLOCKED : ICON_LOCKED,
        Object = IdentificationData,
        WorkspaceItem = this,
        ToolTip = string.IsNullOrWhiteSpace(lockedBy) ? null : lockedBy,
      };
      parentNode.Children.Add(idata);

      var ardata = new BrowserNode
      {
        IsLatest = IsLatest,
        IsStorageItem = true,
        Name = "Applicable rules",
        HelpContext = "1_2",
        ImageUri = StorageLevel == StorageLevel.Standard ? ICON_STD : locked ? ICON_UNLOCKED : ICON_LOCKED,
        Object = ApplicableRules,
        WorkspaceItem = this,
        ToolTip = string.IsNullOrWhiteSpace(lockedBy) ? null : lockedBy,
      };
      parentNode.Children.Add(ardata);

      // This node is labelled "General ship data" but shows the CombinedShipData object, not
      // GeneralShipData.
      var combinedShipData = new BrowserNode
      {
        IsLatest = IsLatest,
        IsStorageItem = true,
        Name = "General ship data",
        HelpContext = "1_3",
        ImageUri = StorageLevel == StorageLevel.Standard ? ICON_STD : locked ? ICON_UNLOCKED : ICON_LOCKED,
        Object = CombinedShipData,
        WorkspaceItem = this,
        ToolTip = string.IsNullOrWhiteSpace(lockedBy) ? null : lockedBy,
      };
      parentNode.Children.Add(combinedShipData);
    }
    #endregion GetBrowserView

    #region IModel3DFacade
    public Model GraphicModel { get; private set; }

    private ViewContext _viewContext = new ViewContext();

    public ViewContext ViewContext
    {
      get
      {
        return _viewContext;
      }
    }

    public void CreateContextMenu(object contextMenu)
    {
    }

    /// <summary>
    /// Each call returns a new, empty CompositeModel and keeps it in GraphicModel until
    /// DestroyGraphicModel clears it; target and viewCases are not used.
    /// </summary>
    public Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory,
      ICollection<IViewCase> viewCases)
    {
      GraphicModel = new CompositeModel(factory);
      return GraphicModel;
    }

    /// <summary>
    /// The minimum corner is the origin and maximum X stays 0, so the box spans only half the
    /// breadth and the depth. For example, mB = 32 and mD = 20 give (0,0,0) to (0,16,20). With no
    /// record, every coordinate is 0.
    /// </summary>
    public IBoundingBox GetBoundingBox()
    {
      double minX = 0, minY = 0, minZ = 0;
      double maxX = 0, maxY = 0, maxZ = 0;

      if (CsisShipData != null)
      {
        maxY = CsisShipData.CVesselPrincipleDataAttr.mB / 2;
        maxZ = CsisShipData.CVesselPrincipleDataAttr.mD;
      }

      var boundingBox = new BoundingBox();
      boundingBox.SetBoundingBox(minX, minY, minZ, maxX, maxY, maxZ);
      return boundingBox;
    }

    public void DestroyGraphicModel()
    {
      GraphicModel = null;
    }

    /// <summary>   
    ///   Add view case that can be selected in view until object is removed from model.
    /// </summary>
    public void AddViewCases(ICollection<IViewCase> viewCases)
    {
    }
    #endregion IModel3DFacade

    #region IDataFlowSource

    /// <summary>
    /// Creates the list on first call and returns that same instance afterwards.
    /// </summary>
    public ICollection<IGeometryPart> GetGeometryParts()
        {
            return geometryParts ??
                   (geometryParts = new List<IGeometryPart>());
        }
        #endregion

        #region IGeometryPartsProvider

        /// <summary>
        /// Returns null rather than an empty collection, so callers must check for it.
        /// </summary>
        public ICollection<IStructuralPart> GetStructuralParts()
        {
            return null;
        }
                
        #endregion

        #region IPanelViewModeSupport

        private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum> { PanelViewModeEnum.Edit };

        public IEnumerable<PanelViewModeEnum> SupportedModes
        {
            get { return _supportedModes; }
        }

        public PanelViewModeEnum DefaultMode
        {
            get { return PanelViewModeEnum.Edit; }
        }

        /// <summary>
        /// Edit is the only supported mode, so this returns true for Edit alone.
        /// </summary>
        public bool IsModeSupported( PanelViewModeEnum mode )
        {
            return SupportedModes.Contains(mode);
        }
        #endregion

        public DateTime LastTimeActivated { get; set; }

        public bool IsSupportingLateLoading { get; set; }

        /// <summary>
        /// Uses only the children of MainDimensions that implement IModelParameter.
        /// </summary>
        public List<IModelParameter> GetGlobalModelParameters()
        {
            return MainDimensions.GetChildren().OfType<IModelParameter>().ToList();
        }

        public string Owner { get; set; }

        public List<HistoryEntry> HistoryLocalCopy { get; private set; }

        /// <summary>
        /// Keeps a reference to the caller's list, so later changes to that list show here.
        /// </summary>
        public void SetLocalHistory(List<HistoryEntry> theList)
        {
            HistoryLocalCopy = theList;
        }

        /// <summary>
        /// Returns the first ShipData among the current workspace's items, which the named
        /// constructor adds. It returns null when there is no service container, no workspace
        /// service, no current workspace or no such item.
        /// </summary>
        public static ShipData CurrentInstance()
        {
            var workspaceService = ServiceContainer.Current?.Resolve<IWorkspaceService>();
            if (workspaceService == null) return null;
            var currentWorkspace = workspaceService.CurrentWorkspace;
            if (currentWorkspace == null) return null;
            return currentWorkspace.Items.OfType<ShipData>().FirstOrDefault();
        }
    }
}
