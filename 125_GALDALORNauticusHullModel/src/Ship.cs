using System;
using System.Linq;
using System.Text;
using System.IO;

using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Model
{
[RuleInterfaceVisible("Ship", "object", false, "The interface to ship objects")]
public class Ship
{
  public Ship()
  {
    // Tank plan use defaults to on and is copied into the cross-section component when it is first
    // built.
    UseTankPlan = true;
    CsisShip = null;
  }

  public Ship(string vesselId)
  {
    UseTankPlan = true;
    CsisShip = null;
    // Loads the vessel at once, which runs Init.
    Load(vesselId);
  }

  public bool UseTankPlan { get; set; }

  /// <summary>
  /// Gets or sets CsisShip.
  /// </summary>
  public CsisShip CsisShip { get; set; }

  private CrossSection.CrossSectionComponent _csc;
  /// <summary>
  /// Gets or sets CrossSectionComponent.
  /// </summary>
  public CrossSection.CrossSectionComponent CrossSectionComponent
  {
    get
    {
      // Built lazily from the current CsisShip and UseTankPlan; later changes to either do not
      // reach an already built component.
      if (_csc == null)
      {
        _csc = new CrossSection.CrossSectionComponent()
        {
          Ship = this.CsisShip,
          UseTankPlan = this.UseTankPlan
        };
        _csc.LoadCrossectionExtents();
      }
      return _csc;
    }
    set
    {
      if (value == null)
      {
        // Null is refused here; Load and CreateNew clear the component so the lazy getter rebuilds from the new ship.
        throw new System.ArgumentNullException();
      }
      _csc = value;
    }
  }

  [RuleInterfaceVisible("CrossSections", "CrossSections", false, "CrossSections")]
  public CrossSectionCollection CrossSections { get; set; }

  /// <summary>
  /// Gets or sets ApplicableRules.
  /// </summary>
  [RuleInterfaceVisible("ApplicableRules", "ApplicableRules", false, "ApplicableRules")]
  public ApplicableRules ApplicableRules { get; set; }

  /// <summary>
  /// Gets or sets IDData.
  /// </summary>
  public IdData IdData { get; set; }

  [RuleInterfaceVisible("BowImpactData", "BowImpactData", false, "Bow impact data")]
  public BowImpactData BowImpactData { get; set; }

  [RuleInterfaceVisible("TugContactData", "TugContactData", false, "Tug contact data")]
  public TugContactData TugContactData { get; set; }

  /// <summary>
  /// Gets or sets FlareArea.
  /// </summary>
  [RuleInterfaceVisible("FlareArea", "FlareArea", false, "Information about flare area.")]
  public FlareArea FlareArea { get; set; }
  /// <summary>
  /// Gets or sets MainDimensions.
  /// </summary>
  [RuleInterfaceVisible("MainDimensions", "MainDimensions", false, "Main dimensions")]
  public MainDimensions MainDimensions { get; set; }

  /// <summary>
  /// Gets or sets GeneralShipData.
  /// </summary>
  [RuleInterfaceVisible("GeneralShipData", "GeneralShipData", false, "GeneralShipData")]
  public GeneralShipData GeneralShipData { get; set; }

  /// <summary>
  /// Gets or sets MaterialData.
  /// </summary>
  [RuleInterfaceVisible("MaterialData", "MaterialData", false, "MaterialData")]
  public MaterialData MaterialData { get; set; }

  /// <summary>
  /// Gets or sets FrameTable.
  /// </summary>
  [RuleInterfaceVisible("FrameTable", "FrameTable", false, "FrameTable")]
  public FrameTable FrameTable { get; set; }

  /// <summary>
  /// Gets or sets Loads.
  /// </summary>
  [RuleInterfaceVisible("Loads", "Loads", false, "Loads")]
  public Loads Loads { get; set; }

  [RuleInterfaceVisible("HullGirderLoads", "HullGirderLoads", false, "Hull girder loads curves")]
  public HullGirderLoads.HullGirderLoads HullGirderLoads { get; set; }

  /// <summary>
  /// Gets or sets Compartments.
  /// </summary>
  [RuleInterfaceVisible("Compartments", "CompartmentsCollection", false, "Compartments")]
  public CompartmentsCollection Compartments { get; set; }

  /// <summary>
  /// Gets or sets Bulkheads.
  /// </summary>
  [RuleInterfaceVisible("Bulkheads", "Bulkheads", false, "Bulkheads")]
  public Bulkheads Bulkheads{ get; set; }
  /// <summary>
  /// Gets or sets calculations.
  /// </summary>
  [RuleInterfaceVisible("Calculations", "Calculations", false, "Calculations")]
  public Calculations Calculations { get; set; }

  /// <summary>
  /// Direct calculated loads, e.g. from WASIM
  /// </summary>
  [RuleInterfaceVisible("DirectCalculatedLoads", "DirectCalculatedLoads", false, "Direct calculated loads, e.g. from WASIM")]
  public DirectCalculatedLoads DirectCalculatedLoads { get; set; }

  /// <summary>
  /// Gets or sets Slots.
  /// </summary>
  [RuleInterfaceVisible("Slots", "Slots", false, "Slots and Lugs")]
  public Slots Slots { get; set; }

  /// <summary>
  /// Gets or sets End connections.
  /// </summary>
  [RuleInterfaceVisible("EndConnections", "EndConnections", false, "End connections")]
  public EndConnections EndConnections { get; set; }

  /// <summary>
  /// Gets or sets Weldings.
  /// </summary>
  [RuleInterfaceVisible("Weldings", "Weldings", false, "Weldings")]
  public Weldings Weldings { get; set; }

  private Materials _materials;
  /// <summary>
  /// Gets Materials from V20 library.
  /// </summary>
  [RuleInterfaceVisible("Materials", "Materials", false, "Materials from V20 library")]
  public Materials Materials
  {
    get
    {
      if (_materials == null)
      {
        _materials = new Materials(this);
      }
      return _materials;
    }
  }

  private readonly object _csisShipLock = new object();

  /// <summary>
  /// Loads data from database.
  /// </summary>
  public void Load(string vesselId)
  {
    // The lock covers only the replacement of CsisShip and Init; CreateNew replaces the same state
    // without it.
    lock (_csisShipLock)
    {
      CsisShip = new CsisShip();
      CsisShip.LoadData(vesselId);
      _csc = null;

      // Init must follow loading because every wrapper reads from the new CsisShip.
      Init();
    }
  }

  public void CreateNew(string vesselId)
  {
    CsisShip = new CsisShip(vesselId);
    CsisShip.ShipData.CVessel.mName = vesselId;

    _csc = null;
    Init();
  }

  public void Init()
  {
    // MainDimensions is created first because the last step copies its Lbp into the static frame
    // table setting.
    this.MainDimensions = new MainDimensions(this);
    this.ApplicableRules = new ApplicableRules(this);
    this.MaterialData = new MaterialData(this);
    this.IdData = new IdData(this);
    this.GeneralShipData = new GeneralShipData(this);
    this.FrameTable = new FrameTable(this);
    this.CrossSections = new CrossSectionCollection(this);
    this.Loads = new Loads(this);
    this.BowImpactData = new BowImpactData();
    this.TugContactData = new TugContactData(this);
    this.HullGirderLoads = new HullGirderLoads.HullGirderLoads(this);
    this.Compartments = new CompartmentsCollection(this);
    this.Bulkheads = new Bulkheads(this);
    this.Calculations = new Calculations(this);
    this.DirectCalculatedLoads = new DirectCalculatedLoads(this);
    this.Slots = new Slots(this);
    this.EndConnections = new EndConnections(this);
    this.Weldings = new Weldings(this);
    this.FlareArea = new FlareArea(this);
    // A static shared by every ship; the last ship initialised sets it.
    GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.ShipLbp = this.MainDimensions.Lbp;
  }

  /// <summary>
  /// Returns directory of the folder <code>VESSEL_DIR/VesselId</code>, where VESSEL_DIR is defined
  /// in Hull.config. It does not create the folder <code>VesselId</code> if it does not exist.
  /// </summary>
  /// <returns>Path relative to HOME directory</returns>
  [RuleInterfaceVisible("VesselFolder", "String", false, "Vessel directory")]
  public string VesselFolder()
  {
    return HullPath.VesselDir(this.CsisShip.VesselID);
  }

  /// <summary>
  /// Returns directory of the folder <code>VESSEL_DIR/VesselId/REPORT_DIR</code>, where VESSEL_DIR
  /// and REPORT_DIR is defined in Hull.config. It returns the newly
  /// created directory only if the parent folder exists, otherwise it return the unchanged directory path.
  /// </summary>
  /// <returns>Report folder path relative to HOME directory</returns>
  [RuleInterfaceVisible("ReportFolder", "String", false, "Absolute path to report directory")]
  public string ReportFolder()
  {
    string reportDir = HullPath.ReportDir(this.CsisShip.VesselID);
    try
    {
      System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(reportDir);
      // Only one level is created; with a missing parent the path is returned unchanged. Parent is
      // null at a root, and that exception and any I/O error are swallowed.
      if (!info.Exists && info.Parent.Exists)
      {
        info.Create();
      }
    }
    catch
    {
      // ignore, but return back the origin directory
    }
    return reportDir;
  }

  /// <summary>
  /// Returns a default path/filename for this vessel for a HDF5 report file.
  /// </summary>
  /// <returns>Report file in default format for this vessel</returns>
  [RuleInterfaceVisible("DefaultH5ReportFile", "String", false, "Absolute path of the default HDF5 report file")]
  public string DefaultH5ReportFile()
  {
    return HullPath.DefaultH5ReportFile(this.CsisShip.VesselID);
  }

  /// <summary>
  /// Returns the template directory for task model generated reports.
  /// </summary>
  /// <returns>Template directory path</returns>
  [RuleInterfaceVisible("ReportTemplateFolder", "String", false, "Absolute path to template directory for task model generated reports")]
  public string ReportTemplateFolder()
  {
    return GALDALOR.Nauticus.Hull.Basis.HullPath.ReportTemplateDir();
  }

  /// <summary>
  /// Returns true if there are any changes in the ship data. It is used to trigger the save changes dialog.
  /// </summary>
  public bool HasChanges()
  {
    return CsisShip.HasChanges();
  }

  public String GetChanges()
  {
    StringBuilder changes = new StringBuilder();
    // Ship data and frame table changes are both reported as "Ship Data"; one line per group,
    // empty when nothing changed.
    if (CsisShip.ShipData.DataSet.HasChanges() || CsisShip.FrameTable.DataSet.HasChanges())
    {
      changes.AppendLine("Ship Data");
    }
    if (CsisShip.CompAndLoads.DataSet.HasChanges())
    {
      changes.AppendLine("Compartments and Loads");
    }
    return changes.ToString();
  }
}
}
