/*
 * Presents a library CalculationTool as an ICalculationTool. The constructors reach the base ones:
 * one fills the ref flag isExist that CalculationToolLibraryAdapter.AddTool checks, and another
 * rebuilds a tool from just its OID. RevisionAction is mapped between the base string and the
 * ActionType enum, and the other members forward to the base.
 */
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
  public class CalculationToolAdapter : CalculationTool, ICalculationTool
  {
    public CalculationToolAdapter(File f, IFileHandler fhf) : base(f, fhf) { }
    /// <summary>
    /// Used by the library's AddTool, which reads isExist after construction and discards the tool
    /// when the flag is true.
    /// </summary>
    public CalculationToolAdapter(string f, IFileHandler fhf, string newName, string revisionDescription, ref bool isExist) : base(f, fhf, newName, revisionDescription, ref isExist) { }
    /// <summary>
    /// Builds a tool from five descriptive strings only; CalculationToolLibraryAdapter uses this to
    /// wrap tools from Nauticus.
    /// </summary>
    public CalculationToolAdapter(string name, string ruleReference, string version, string toolType, string description) : base(name, ruleReference, version, toolType, description) { }
    /// <summary>
    /// Builds a tool by OID alone, and the copy constructor below uses the same base constructor.
    /// </summary>
    public CalculationToolAdapter(Guid oid) : base(oid) { }
    /// <summary>
    /// Only the other tool's OID is passed on before InitProperties runs, so the given instance
    /// itself is not kept.
    /// </summary>
    public CalculationToolAdapter(CalculationTool calc) : base(calc.OID) { InitProperties(); }

    // The library tool writes its file data in each setter, so nothing is left to write here.
    public void ForceUpdate() { }

    /// <summary>
    /// Inside this explicit property, the bare name RevisionAction refers to the base string
    /// property, which the getter compares and the setter writes.
    /// </summary>
    Models.ActionType ICalculationTool.RevisionAction
    {
      get
      {
        // Matching ignores case. Any text other than the four known actions, including "Unknown",
        // reads as Unknown. RevisionAction must not be null.
        if (RevisionAction.Equals("Add", StringComparison.OrdinalIgnoreCase))
          return Models.ActionType.Add;
        if (RevisionAction.Equals("Delete", StringComparison.OrdinalIgnoreCase))
          return Models.ActionType.Delete;
        // Both "EDIT FILE" and "edit file" read as EditFile, but "EditFile" without the space
        // reads as Unknown.
        if (RevisionAction.Equals("Edit file", StringComparison.OrdinalIgnoreCase))
          return Models.ActionType.EditFile;
        if (RevisionAction.Equals("Edit information", StringComparison.OrdinalIgnoreCase))
          return Models.ActionType.EditInformation;
        return Models.ActionType.Unknown;
      }
      set
      {
        // Only Add is stored as a recognised action. Every other value is written as "Unknown",
        // which reads back as Unknown.
        if (value == Models.ActionType.Add)
          RevisionAction = "Add";
        else
          RevisionAction = "Unknown";
      }
    }

    public void SetProperties(string name, string ruleReference, string version, string tooltype, string description, string responsibleUnit, string ruleEdition)
    {
    }

    /// <summary>
    /// The remaining members forward to the base tool, and several of them are read-only through
    /// this interface.
    /// </summary>
    string ICalculationTool.Description
    { get { return base.Description; } set { base.Description = value; } }
    string ICalculationTool.Name
    { get { return base.Name; } set { base.Name = value; } }
    string ICalculationTool.FullName
    { get { return base.FullName; } set { base.FullName = value; } }
    bool ICalculationTool.CheckOutStatus
    { get { return base.CheckOutStatus; } }
    string ICalculationTool.CheckedOutResponsible
    { get { return base.CheckedOutResponsible; } }
    Guid ICalculationTool.OID
    { get { return base.OID; } }
    string ICalculationTool.VersionNauticusToolLocal
    { get { return base.VersionNauticusToolLocal; } }
    int ICalculationTool.Version
    { get { return base.Version; } }
    int ICalculationTool.VersionLatest
    { get { return base.VersionLatest; } }
    string ICalculationTool.ToolTypeDescription
    { get { return base.ToolTypeDescription; } set { base.ToolTypeDescription = value; } }
    string ICalculationTool.ActivateIdentifier
    { get { return base.ActivateIdentifier; } }
    string ICalculationTool.RuleReference
    { get { return base.RuleReference; } set { base.RuleReference = value; } }
    byte[] ICalculationTool.ByteArray
    { get { return base.ByteArray; } }
    string ICalculationTool.RevisionDescription
    { get { return base.RevisionDescription; } set { base.RevisionDescription = value; } }
    string ICalculationTool.OriginalPath
    { get { return base.OriginalPath; } set { base.OriginalPath = value; } }
    DateTime ICalculationTool.RevisionDateSort
    { get { return base.RevisionDateSort; } set { base.RevisionDateSort = value; } }
    string ICalculationTool.RevisionResponsible
    { get { return base.RevisionResponsible; } set { base.RevisionResponsible = value; } }
    string ICalculationTool.RevisionDate
    { get { return base.RevisionDate; } }
    /// <summary>
    /// CheckIn and CheckOut return the base result and message unchanged.
    /// </summary>
    bool ICalculationTool.CheckIn(string filename, out string message)
    { return base.CheckIn(filename, out message); }
    bool ICalculationTool.CheckOut(out string message)
    { return base.CheckOut(out message); }
    string ICalculationTool.ResponsibleUnit
    { get { return base.ResponsibleUnit; } set { base.ResponsibleUnit = value; } }
    string ICalculationTool.RuleEdition
    { get { return base.RuleEdition; } set { base.RuleEdition = value; } }
    void ICalculationTool.InitialMissingAttributes()
    { base.InitialMissingAttributes(); }
  }
}
