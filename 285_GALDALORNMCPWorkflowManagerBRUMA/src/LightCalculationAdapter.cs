/*
 * Presents a base LightCalculation, built from XML, an Attachment or a Calculation, as an
 * ILightCalculation. The full calculation and attachment adapters are created on first use and
 * cached, and IsActive and Reload go through that cached calculation adapter. RuleEdition, Status,
 * ToolType and Scope are converted between the base and interface types on each access. Drawings
 * reach the base only as DrawingAdapter, and the rest forwards to the base.
 */
using GALDALOR.BRIX.BRUM;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Drawing;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
  public class LightCalculationAdapter : LightCalculation, ILightCalculation
  {
    /// <summary>
    /// Cached adapters, null until the first read of Calculation or Attachment and reused
    /// afterwards.
    /// </summary>
    private ICalculation _calculation;
    private IAttachment _attachment;

    public LightCalculationAdapter(XmlElement xml) : base(xml) { }
    public LightCalculationAdapter(Attachment att) : base(att) { }
    public LightCalculationAdapter(Calculation calc) : base(calc) { }
    public LightCalculationAdapter(CalculationAdapter calc) : base(calc) { }

    /// <summary>
    /// The first read or write builds the cached calculation adapter, so IsActive and Reload both
    /// act on the same object.
    /// </summary>
    bool ILightCalculation.IsActive
    { get { return ((ILightCalculation)this).Calculation.IsActive; } set { ((ILightCalculation)this).Calculation.IsActive = value; } }
    void ILightCalculation.Reload()
    { ((ILightCalculation)this).Calculation.Refresh(); }
    /// <summary>
    /// The BRUM store keeps no modification check: the calculation is taken as up to date, opened when it is active.
    /// </summary>
    CalculationState ILightCalculation.CheckCalculationState(out string openedBy, out string lockedBy, out string offlineBy)
    {
      // The out values are always empty: an active calculation returns Up_To_Date | Opened, and an
      // inactive one returns Up_To_Date.
      openedBy = lockedBy = offlineBy = "";
      return ((ILightCalculation)this).IsActive ? CalculationState.Up_To_Date | CalculationState.Opened : CalculationState.Up_To_Date;
    }

    /// <summary>
    /// The null-coalescing assignment creates each adapter once, and later reads return the same
    /// instance.
    /// </summary>
    ICalculation ILightCalculation.Calculation { get { return _calculation ?? (_calculation = new CalculationAdapter(base.Calculation)); } }
    IAttachment ILightCalculation.Attachment { get { return _attachment ?? (_attachment = new AttachmentAdapter(base.Attachment)); } }
    IDesignCode ILightCalculation.RuleEdition
    {
      get {
        // Follows the same rule as CalculationAdapter with the test inverted: an edition with no
        // Code is rebuilt from Society, Chapter and Version.
        return (base.RuleEdition.Code == null)
          ? new DesignCodeAdapter(base.RuleEdition.Society, base.RuleEdition.Chapter, base.RuleEdition.Version)
          : new DesignCodeAdapter(base.RuleEdition);
      }
      // The setter keeps only Society, Chapter and Version of the given code.
      set { base.RuleEdition = new DesignCode(value.Society, value.Chapter, value.Version); }
    }
    CalculationStatus ILightCalculation.Status
    {
      get {
        CalculationStatus statusValue;
        // Parsing ignores case. An unknown or empty status falls back to Draft.
        return System.Enum.TryParse<CalculationStatus>(base.Status, true, out statusValue) ? statusValue : CalculationStatus.Draft; }
      // Stores the enum name, which the getter parses back without regard to case.
      set { base.Status = value.ToString(); }
    }
    /// <summary>
    /// Maps between the two ToolType enums by member name, and Enum.Parse throws when the name is
    /// absent from the target enum.
    /// </summary>
    public GALDALOR.NMCP.WorkflowManager.Models.ToolType ToolType
    {
      get { return (GALDALOR.NMCP.WorkflowManager.Models.ToolType)System.Enum.Parse(typeof(GALDALOR.NMCP.WorkflowManager.Models.ToolType), base.ToolType.ToString()); }
      set { base.ToolType = (ToolType)System.Enum.Parse(typeof(ToolType), value.ToString()); }
    }
    IScope ILightCalculation.Scope
    {
      get { return (base.Scope == null) ? null : new ScopeAdapter(base.Scope); }
      // Setting builds a new Scope from the given OID alone, and null clears the scope.
      set { base.Scope = (value != null) ? new Scope(value.OID) : null; }
    }

    /// <summary>
    /// The as casts pass any IDrawing that is not a DrawingAdapter to the base as null.
    /// </summary>
    public bool IsOwner(IDrawing drawing)
    {return base.IsOwner(drawing as DrawingAdapter);}
    public void Detach(IDrawing drawing)
    {base.Detach(drawing as DrawingAdapter);}
    public void Attach(IDrawing drawing)
    { base.Attach(drawing as DrawingAdapter); }


#region Ported stuff from ILightCalculation
    ///// <summary>
    ///// XmlElement of the calculation excluding attachment
    ///// </summary>
    XmlElement ILightCalculation.XmlCalculation { get { return base.XmlCalculation; } }
    XmlElement ILightCalculation.XmlAttachment { get { return base.XmlAttachment; } }

    bool ILightCalculation.IsCalculation { get { return base.IsCalculation; } }
    bool ILightCalculation.IsAttachment { get { return base.IsAttachment; } }

    /// <summary>
    /// Name of calculation name or attachment name.
    /// </summary>
    string ILightCalculation.Name { get { return base.Name; } set { base.Name = value; } }

    string ILightCalculation.ProductName { get { return base.ProductName; } set { base.ProductName = value; } }

    /// <summary>
    /// Full filename from the file store.
    /// </summary>
    string ILightCalculation.FileName { get { return base.FileName; } set { base.FileName = value; } }

    /// <summary>
    /// Last modifed on attachment
    /// </summary>
    System.DateTime ILightCalculation.LastModified { get { return base.LastModified; } set { base.LastModified = value; } }

    /// <summary>
    /// Last modified by whom
    /// </summary>
    string ILightCalculation.ModifiedBy { get { return base.ModifiedBy; } }

    string ILightCalculation.Comments { get { return base.Comments; } set { base.Comments = value; } }

    string ILightCalculation.Tool { get { return base.Tool; } set { base.Tool = value; } }

    string ILightCalculation.ToolVersion { get { return base.ToolVersion; } set { base.ToolVersion = value; } }

    string ILightCalculation.ProgID { get { return base.ProgID; } set { base.ProgID = value; } }

    string ILightCalculation.Description { get { return base.Description; } set { base.Description = value; } }

    /// <summary>
    /// Icon stored with calculation
    /// </summary>
    Icon ILightCalculation.Icon { get { return base.Icon; } set { base.Icon = value; } }

    /// <summary>
    /// IsOffline is read-only through this interface.
    /// </summary>
    bool ILightCalculation.IsOffline { get { return base.IsOffline; } }
    
    void ILightCalculation.SetAttachment(string file) { base.SetAttachment(file); }
#endregion
  }
}
