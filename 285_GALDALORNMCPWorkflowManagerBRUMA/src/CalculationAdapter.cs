/*
 * Presents a base Calculation as an ICalculation. Simple members forward to the base. Members
 * whose types differ are converted on each read: related objects are wrapped in the other adapters
 * of this namespace, and Status and ToolType are mapped through their enum names.
 * CopyCalculationData copies another calculation into this one; it hands the work to the base when
 * the source is also an adapter, and otherwise copies the fields and attachments itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
	public class CalculationAdapter : Calculation, ICalculation
	{
		public CalculationAdapter(XmlElement xml) : base(xml) { }
    /// <summary>
    /// Passes the other calculation's Task to the base constructor rather than wrapping that
    /// calculation instance.
    /// </summary>
    public CalculationAdapter(Calculation cal) : base(cal.Task) { }

    /// <summary>
    /// Builds a fresh list on every read and wraps each base attachment in a new AttachmentAdapter,
    /// so adding to or removing from the returned list leaves the base attachments unchanged.
    /// </summary>
    IList<IAttachment> ICalculation.Attachments
    { get { var a = new List<IAttachment>(); a.AddRange(base.Attachments.Select(attachment => new AttachmentAdapter(attachment)).Cast<IAttachment>()); return a; } }
    /// <summary>
    /// Makes a new EmployeeAdapter from the base modifier's Signature on every read, so base
    /// ModifiedBy must not be null.
    /// </summary>
    IEmployee ICalculation.ModifiedBy { get { return new EmployeeAdapter(base.ModifiedBy.Signature); } }
    /// <summary>
    /// A missing parent component or function reads as null rather than as an adapter around null.
    /// </summary>
    IComponent ICalculation.ParentComponent { get { return (base.ParentComponent == null) ? null : new ComponentAdapter(base.ParentComponent); } }
    IMachineryFunction ICalculation.ParentFunction { get { return (base.ParentFunction == null) ? null : new MachineryFunctionAdapter(base.ParentFunction);}}
    
    IDesignCode ICalculation.RuleEdition
    {
      get {
        // An edition with a Code is wrapped whole, while one without a Code is rebuilt from
        // Society, Chapter and Version; base RuleEdition itself must not be null.
        return (base.RuleEdition.Code != null)
          ? new DesignCodeAdapter(base.RuleEdition)
          : new DesignCodeAdapter(base.RuleEdition.Society, base.RuleEdition.Chapter, base.RuleEdition.Version);
      }
      // Only Society, Chapter and Version of the given code are kept, and a null value throws.
      set { base.RuleEdition = new DesignCode(value.Society, value.Chapter, value.Version); }
    }
    
    CalculationStatus ICalculation.Status
    {
      get {
        CalculationStatus statusValue;
        // Parsing ignores case, so "draft" maps to Draft. An empty, null or
        // unknown stored status reads as Draft instead of throwing.
        return Enum.TryParse<CalculationStatus>(base.Status, true, out statusValue) ? statusValue : CalculationStatus.Draft; }
      // Stores the enum name, such as "Draft", which the getter parses back.
      set { base.Status = value.ToString(); }
    }

    /// <summary>
    /// Converts between the two ToolType enums by member name, so a value whose name is missing
    /// from the target enum makes Enum.Parse throw ArgumentException.
    /// </summary>
    public GALDALOR.NMCP.WorkflowManager.Models.ToolType ToolType
    {
      get { return (GALDALOR.NMCP.WorkflowManager.Models.ToolType)Enum.Parse(typeof(GALDALOR.NMCP.WorkflowManager.Models.ToolType), base.ToolType.ToString()); }
      set { base.ToolType = (ToolType)Enum.Parse(typeof(ToolType), value.ToString()); }
    }

    public void CopyCalculationData(ICalculation calculation, bool updateHistory = true)
    {
      // Another adapter goes to the base copy, and any other ICalculation is copied field by field
      // below.
      var calc = calculation as CalculationAdapter;
      if (calc != null)
      {base.CopyCalculationData(calc, updateHistory);}
      else
      {
        Comments = calculation.Comments;
        ProductName = calculation.ProductName;
        ProgID = calculation.ProgID;
        // A null source edition keeps this calculation's current edition.
        if (calculation.RuleEdition != null)
          RuleEdition = new DesignCode(calculation.RuleEdition.Society, calculation.RuleEdition.Chapter, calculation.RuleEdition.Version);
        Status = calculation.Status.ToString();
        ToolType = calculation.ToolType;
        ToolVersion = calculation.ToolVersion;
        // History is replaced, not appended, with the current local time and the upper-cased user
        // name.
        if (updateHistory)
          History = DateTime.Now + @" - Copied by " + Environment.UserName.ToUpper();

        // All existing attachments are deleted first, so afterwards the calculation holds only
        // copies of the source's attachments.
        Task.DeleteAttachments();
        foreach (var att in calculation.Attachments)
        {
          var addAttachment = new BRIX.BRUM.Attachment(_bt.UnitOfWork);
          addAttachment.Description = att.Description;
          // Every occurrence of the source's OID text in the file name is replaced by this
          // calculation's OID, so a name built from the source OID points at the copy.
          addAttachment.FileName = att.FileName.Replace(att.OID.ToString(), OID.ToString());
          addAttachment.BLOB = att.Data;
          Task.AddAttachment(addAttachment);
        }
      }
    }

    public void ChangeCalculationActiviate()
    {

    }

    /// <summary>
    /// The members from here on forward directly to the base Calculation.
    /// </summary>
    string ICalculation.AttachmentName
    { get { return base.AttachmentName; } }
    System.Drawing.Icon ICalculation.CalculationIcon
    { get { return base.CalculationIcon; } set { base.CalculationIcon = value; } }
    string ICalculation.CalculationName
    { get { return base.CalculationName; } set { base.CalculationName = value; } }
    string ICalculation.CalculationProgram
    { get { return base.CalculationProgram; } }
    string ICalculation.Comments
    { get { return base.Comments; } set { base.Comments = value; } }
    string ICalculation.Description
    { get { return base.Description; } set { base.Description = value; } }
    string ICalculation.History
    { get { return base.History; } set { base.History = value; } }
    string ICalculation.ImportedBy
    { get { return base.ImportedBy; } set { base.ImportedBy = value; } }
    bool ICalculation.IsActive
    { get { return base.IsActive; } set { base.IsActive = value; } }
    DateTime ICalculation.LastModified
    { get { return base.LastModified; } set { base.LastModified = value; } }
    string ICalculation.LockedBy
    { get { return base.LockedBy; } set { base.LockedBy = value; } }
    int ICalculation.MainVersion
    { get { return base.MainVersion; } }
    int ICalculation.MinVersion
    { get { return base.MinVersion; } }
    string ICalculation.ModifiedBySignature
    { get { return base.ModifiedBySignature; } }
    string ICalculation.OfflineBy
    { get { return base.OfflineBy; } set { base.OfflineBy = value; } }
    Guid ICalculation.OID
    { get { return base.OID; } }
    string ICalculation.OpenedBy
    { get { return base.OpenedBy; } set { base.OpenedBy = value; } }
    string ICalculation.ProductName
    { get { return base.ProductName; } set { base.ProductName = value; } }
    string ICalculation.ProgID
    { get { return base.ProgID; } set { base.ProgID = value; } }
    string ICalculation.ProjectName
    { get { return base.ProjectName; } set { base.ProjectName = value; } }
    bool ICalculation.ReadOnly
    { get { return base.ReadOnly; } set { base.ReadOnly = value; } }
    string ICalculation.StatusShortName
    { get { return base.StatusShortName; } }
    string ICalculation.Tool
    { get { return base.Tool; } }
    string ICalculation.ToolVersion
    { get { return base.ToolVersion; } set { base.ToolVersion = value; } }

    void ICalculation.SetAttachment(string file)
    { base.SetAttachment(file); }
    void ICalculation.Refresh()
    { base.Refresh(); }
    
    System.IO.Stream ICalculation.LoadDataToStream()
    { return base.LoadDataToStream(); }
    void ICalculation.SaveDataFromStream(System.IO.Stream stream)
    { base.SaveDataFromStream(stream); }
    /// <summary>
    /// Returns the base process and passes its three out values through unchanged.
    /// </summary>
    System.Diagnostics.Process ICalculation.Activate(out string[] watchfiles, out string message, out bool embedInWorkflow)
    { return base.Activate(out watchfiles, out message, out embedInWorkflow); }
    /// <summary>
    /// A BRUM calculation writes and opens its files in Activate alone, so it leaves the caller nothing to open.
    /// </summary>
    void ICalculation.PreActivate(out string[] watchfiles, out string message, out bool embedInWorkflow, out string command, out string arguments)
    { watchfiles = null; message = command = arguments = ""; embedInWorkflow = false; }

    void ICalculation.AddAttachment(string file, string name)
    { base.AddAttachment(file, name); }
    void ICalculation.UpdateAttachment(string file)
    { base.UpdateAttachment(file); }
    bool ICalculation.ExportToFolder(string folderName, string fileName, out string message)
    { return base.ExportToFolder(folderName, fileName, out message); }

  }
}
