/*
 * Wraps one ToolRevisionEntity so it can be handed out as an ICalculationTool. A constructor
 * either creates a new revision or loads the latest revision stored for an OID. In both cases it
 * uses a ToolRevisionServices instance that is built with a null argument, used for that one call
 * and not kept. After construction every property and method reads, writes or calls straight
 * through to that entity. The adapter keeps no other state, so any change made through it lands on
 * the entity.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class CalculationToolEntityAdapter : ICalculationTool
  {
    /// <summary>
    /// Set once by a constructor and never replaced; every member dereferences it, so a null result
    /// from the service call makes each later member throw NullReferenceException.
    /// </summary>
    private ToolRevisionEntity _entity;

    #region Constructor
    public CalculationToolEntityAdapter()
    {
      _entity = new ToolRevisionServices(null).CreateRevision();
    }

    /// <summary>
    /// Wraps the latest revision found for oid, not an earlier revision of the same tool.
    /// </summary>
    public CalculationToolEntityAdapter(Guid oid)
    {
      _entity = new ToolRevisionServices(null).FindLatestRevision(oid);
    }
    #endregion

    #region Properties
    public string Description
    {
      get { return _entity.Description; }
      set { _entity.Description = value; }
    }

    public string Name
    {
      get { return _entity.Name; }
      set { _entity.Name = value; }
    }

    public string FullName
    {
      get { return _entity.FullName; }
      set { _entity.FullName = value; }
    }

    /// <summary>
    /// CheckOutStatus, CheckedOutResponsible, OID, the version properties, ActivateIdentifier,
    /// ByteArray and RevisionDate have no setter here, so they are read-only through this adapter.
    /// </summary>
    public bool CheckOutStatus
    {
      get { return _entity.CheckOutStatus; }
    }

    public string CheckedOutResponsible
    {
      get { return _entity.CheckedOutResponsible; }
    }

    public Guid OID
    {
      get { return _entity.OID; }
    }

    public string VersionNauticusToolLocal
    {
      get { return _entity.VersionNauticusToolLocal; }
    }

    public int Version
    {
      get { return _entity.Version; }
    }

    public int VersionLatest
    {
      get { return _entity.VersionLatest; }
    }

    public string ToolTypeDescription
    {
      get { return _entity.ToolTypeDescription; }
      set { _entity.ToolTypeDescription = value; }
    }

    public string ActivateIdentifier
    {
      get { return _entity.ActivateIdentifier; }
    }

    public string RuleReference
    {
      get { return _entity.RuleReference; }
      set { _entity.RuleReference = value; }
    }

    public byte[] ByteArray
    {
      get { return _entity.ByteArray; }
    }

    public ActionType RevisionAction
    {
      get { return _entity.RevisionAction; }
      set { _entity.RevisionAction = value; }
    }

    public string RevisionDescription
    {
      get { return _entity.RevisionDescription; }
      set { _entity.RevisionDescription = value; }
    }

    public string OriginalPath
    {
      get { return _entity.OriginalPath; }
      set { _entity.OriginalPath = value; }
    }

    public DateTime RevisionDateSort
    {
      get { return _entity.RevisionDateSort; }
      set { _entity.RevisionDateSort = value; }
    }

    public string RevisionResponsible
    {
      get { return _entity.RevisionResponsible; }
      set { _entity.RevisionResponsible = value; }
    }

    public string RevisionDate
    {
      get { return _entity.RevisionDate; }
    }

    public string ResponsibleUnit
    {
      get { return _entity.ResponsibleUnit; }
      set { _entity.ResponsibleUnit = value; }
    }

    public string RuleEdition
    {
      get { return _entity.RuleEdition; }
      set { _entity.RuleEdition = value; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns the entity's success flag and its message unchanged; the adapter adds no checks of
    /// its own on filename.
    /// </summary>
    public bool CheckIn(string filename, out string message)
    {
      return _entity.CheckIn(filename, out message);
    }

    public bool CheckOut(out string message)
    {
      return _entity.CheckOut(out message);
    }

    public void ForceUpdate()
    {
      _entity.ForceUpdate();
    }

    public void InitialMissingAttributes()
    {
      _entity.InitialMissingAttributes();
    }

    /// <summary>
    /// The version argument is a string even though the Version property is an int; any conversion
    /// happens inside the entity, not in this adapter.
    /// </summary>
    public void SetProperties(string name, string ruleReference, string version, string tooltype, string description, string responsibleUnit, string ruleEdition)
    {
      _entity.SetProperties(name, ruleReference, version, tooltype, description, responsibleUnit, ruleEdition);
    }
    #endregion
  }
}
