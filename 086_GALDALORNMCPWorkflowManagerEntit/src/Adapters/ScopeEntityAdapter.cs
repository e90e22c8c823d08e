using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  /// <summary>
  /// This is an adapter for use in WorkflowManagerPlugin - tightly coupled for the test harness plugin
  /// </summary>
  public class ScopeEntityAdapter : IScope
  {
    #region CTOR
    /// <summary>
    /// Every member forwards to this entity; nothing is cached, so reads always reflect the current
    /// entity state.
    /// </summary>
    private ScopeEntity _scopeEntity;

    public ScopeEntityAdapter()
    {
      // Each constructor creates its own ScopeServices with a null argument.
      _scopeEntity = new ScopeServices(null).CreateScope();
    }

    public ScopeEntityAdapter(Guid oid)
    {
      // The result of FindScope is stored without a check; for an unknown oid later member calls
      // depend on what was returned.
      _scopeEntity = new ScopeServices(null).FindScope(oid); 
    }

    public ScopeEntityAdapter(IScope scope)
    {
      // Only the OID of the given scope is used; the scope is looked up again, so the adapter
      // wraps the stored entity, not the passed object, and unsaved changes on that object are not
      // picked up.
      _scopeEntity = new ScopeServices(null).FindScope(scope.OID);
    }

    #endregion

    #region interface IScope Implementation
    /// <summary>
    /// Part of the task within the project - with an optional title
    /// </summary>
    public string JobTitle
    {
      get { return _scopeEntity.JobTitle; }
      set { _scopeEntity.JobTitle = value; }
    }

    public string JobInformation
    {
      get { return _scopeEntity.JobInformation; }
      set { _scopeEntity.JobInformation = value; }
    }

    /// <summary>
    /// Eg the parent task for the following tasks
    /// </summary>
    public IProject ParentProject
    {
      get { return _scopeEntity.ParentProject; }
    }

    /// <summary>
    /// ID of the scope - used by Nauticus drawings - these id must be
    /// unique, but are user defined. First thing the should be done
    /// is providing such an id.
    /// </summary>
    public string ScopeID
    {
      // Read-only here; the identifier cannot be set through this adapter.
      get { return _scopeEntity.ScopeID; }
    }

    public Guid OID
    {
      get { return _scopeEntity.OID; }
    }

    /// <summary>
    /// All files/attachments attached to this workflow entity
    /// </summary>
    public IList<IAttachment> Attachments
    {
      // The returned list is the entity's own collection, so edits made through it act on the
      // entity.
      get { return _scopeEntity.Attachments; }
    }

    /// <summary>
    /// Nauticus Calculations - all calculations does not have to be Nauticus calculations
    /// </summary>
    public IList<ICalculation> Calculations
    {
      get { return _scopeEntity.Calculations; }
    }

    /// <summary>
    /// Nauticus machineries Drawings
    /// </summary>
    public IList<IDrawing> Drawings
    {
      get { return _scopeEntity.Drawings; }
    }

    /// <summary>
    /// All Machineryfunctions - for the Nauticus Machinery plugin - to store the Machinery class model
    /// </summary>
    public IList<IMachineryFunction> Functions
    {
      get { return _scopeEntity.Functions; }
    }

    /// <summary>
    /// Like Calculations, but with less detailed information - used to reducelinks with common info
    /// with detailed information. Only used for reporting purposes - to list I.e calculation
    /// references.
    /// </summary>
    public IList<ILightCalculation> LightCalculations
    {
      // Reads the entity's own list, like the other collection properties.
      get { return _scopeEntity.LightCalculations; }
    }

    /// <summary>
    /// This is the scope for a freehand function in Calc Manager
    /// </summary>
    public bool IsFreehandFunction
    {
      get { return _scopeEntity.IsFreehandFunction; }
    }

    /// <summary>
    /// This is a template function (not a placeholder)
    /// </summary>
    public bool IsTemplateFunction
    {
      get { return _scopeEntity.IsTemplateFunction; }
    }

    /// <summary>
    /// This is a component function (appears in component tree, but not on function tree)
    /// </summary>
    public bool IsComponent
    {
      get { return _scopeEntity.IsComponent; }
    }
    /// <summary>
    /// Add an Attachment to the Workflow entity
    /// </summary>
    public IAttachment AddAttachment(IAttachment attachment)
    {
      // Returns what the entity returns, which may be a different object from the argument passed
      // in.
      return _scopeEntity.AddAttachment(attachment);
    }

    /// <summary>
    /// Add an existing (or new) file as an Attachment to the workflow entity
    /// </summary>
    public IAttachment AddAttachment(string file)
    {
      return _scopeEntity.AddAttachment(file);
    }

    /// <summary>
    /// Add a new empty calculationmrelation to the scope.
    /// </summary>
    public ICalculation AddCalculation(string calculation)
    {
      return _scopeEntity.AddCalculation(calculation);
    }

    public ICalculation AddCalculation(ICalculation calculation)
    {
      return _scopeEntity.AddCalculation(calculation);
    }
    /// <summary>
    /// Add a Component to the scope (and it's underlying workflow entities)
    /// </summary>
    public void AddComponent(ITreeObject obj)
    {
      _scopeEntity.AddComponent(obj);
    }

    /// <summary>
    /// Add a new empty drawing entity to the scope
    /// </summary>
    public IDrawing AddDrawing(string name)
    {
      return _scopeEntity.AddDrawing(name);
    }

    /// <summary>
    /// Add a new Machinery function to the scope
    /// </summary>
    [Obsolete]
    public IMachineryFunction AddFunction(string longname, string shortname, string iconkey)
    {
      return _scopeEntity.AddFunction(longname, shortname, iconkey);
    }

    /// <summary>
    /// Delete a component, ie remove it's scope and navigate down in the workflow entities
    /// </summary>
    public void DeleteComponent(Guid oid)
    {
      // Unlike RemoveComponent, this removes the underlying workflow entities too.
      _scopeEntity.DeleteComponent(oid);
    }

    /// <summary>
    /// Delete a drawing in the scope
    /// </summary>
    [Obsolete]
    public void DeleteDrawing(IDrawing drawing)
    {
      _scopeEntity.DeleteDrawing(drawing);
    }

    /// <summary>
    /// Create a copy of a function...
    /// </summary>
    [Obsolete]
    public IMachineryFunction DuplicateFunction(IMachineryFunction functions)
    {
      return _scopeEntity.DuplicateFunction(functions);
    }

    /// <summary>
    /// Check if the scope of the oid given is the scope (world) or below - used by move methods
    /// </summary>
    public bool IsParent(Guid oid)
    {
      return _scopeEntity.IsParent(oid);
    }
    /// <summary>
    /// Remove a component link - without removing underlying workflow entities
    /// </summary>
    public void RemoveComponent(Guid oid)
    {
      // Unlike DeleteComponent, the underlying workflow entities are kept.
      _scopeEntity.RemoveComponent(oid);
    }

    /// <summary>
    /// Deprecated - do not use...
    /// </summary>
    public void RemoveMeFromJobOpenList()
    {
      _scopeEntity.RemoveMeFromJobOpenList();
    }

    public ITreeObject AddTreeObject(string longname, string shortname, string iconkey)
    {
      return _scopeEntity.AddTreeObject(longname, shortname, iconkey);
    }

    public void DeleteTreeObject()
    {
      _scopeEntity.DeleteTreeObject();
    }

    public IMachineryFunction[] GetFunctions(bool refresh = true)
    {
      // refresh defaults to true, so callers that pass no argument get a refreshed read.
      return _scopeEntity.GetFunctions(refresh);
    }
    /// <summary>
    /// Enumeration tool for Nauticus calculations
    /// </summary>
    public ICalculation AddCalculation(NauticusTool tool, string calcName, string calcRef, CalculationStatus status, string description, IDesignCode designCode)
    {
      // The three AddCalculation overloads with six parameters differ only in the type of the
      // first argument (tool enum, tool interface or file path); all forward unchanged.
      return _scopeEntity.AddCalculation(tool, calcName, calcRef, status, description, designCode);
    }

    /// <summary>
    /// Interface tool for future plugins and other calculation types that are not free sources (eg files).
    /// </summary>
    public ICalculation AddCalculation(ICalculationTool tool, string calcName, string calcRef, CalculationStatus status, string description, IDesignCode designCode)
    {
      return _scopeEntity.AddCalculation(tool, calcName, calcRef, status, description,designCode);
    }

    /// <summary>
    /// File tool for all kinds of calculationsfiles.
    /// </summary>
    public ICalculation AddCalculation(string calcFile, string calcName, string calcRef, CalculationStatus status, string description, IDesignCode designCode)
    {
      return _scopeEntity.AddCalculation(calcFile, calcName, calcRef, status, description, designCode);
    }

    /// <summary>
    /// TreeObject methods - for Tree navigation
    /// </summary>
    public void MoveTreeObject(ITreeObject oldParent, ITreeObject newParent)
    {
      _scopeEntity.MoveTreeObject(oldParent, newParent);
    }

    public void EditTreeObject(string newLongName, string newShortName, string newIconKey)
    {
      _scopeEntity.EditTreeObject(newLongName, newShortName, newIconKey);
    }

    /// <summary>
    /// Import calculations into the scope I.e copy the file...
    /// </summary>
    public ICalculation ImportCalculation(string calcFile, string calcName = null)
    {
      return _scopeEntity.ImportCalculation(calcFile, calcName);
    }

    /// <summary>
    /// Create a copy of a calculationobject in the parent scope - without importing the file.
    /// </summary>
    public async Task<ICalculation> CopyCalculationAsync(ITreeObject parent, string calcName, ICalculation refCalc)
    {
      // Awaits the entity task; exceptions thrown by the entity surface from this await.
      return await _scopeEntity.CopyCalculationAsync(parent, calcName, refCalc);
    }

    public bool MoveCalculationTo(Guid calculationOid, ITreeObject targetTreeObject)
    {
      // Returns the entity's result unchanged; the caller must check it, since no exception is
      // implied for a move that did not happen.
      return _scopeEntity.MoveCalculationTo(calculationOid, targetTreeObject);
    }
    #endregion
  }
}
