/*
 * Presents a ProjectEntity through the IProject interface by holding one entity and forwarding its
 * properties and methods to it, so reads and writes land directly on that entity; Project instead
 * returns the adapter itself. The entity comes from one of three constructors: a new one from
 * ProjectServices, one looked up by its OID, or one the caller passes in. The ProjectEntity
 * property hands the wrapped object back to code that needs the entity itself.
 */
using System;
using GALDALOR.NMCP.WorkflowManager.EntityFramework;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  /// <summary>
  /// This is an adapter for use in WorkflowManagerPlugin - tightly coupled for the test harness plugin
  /// </summary>
  public class ProjectEntityAdapter : IProject
  {
    /// <summary>
    /// Set only by a constructor and never replaced, so two adapters built over the same entity see
    /// each other's changes.
    /// </summary>
    private ProjectEntity _projectEntity;

    #region Constructors
    /// <summary>
    /// Create a project => adapt to IProject
    /// </summary>
    public ProjectEntityAdapter()
    {
      // The new entity comes from ProjectServices.CreateProject, with the service constructed with
      // null as its argument.
      _projectEntity = new ProjectServices(null).CreateProject();
    }

    public ProjectEntityAdapter(Guid oid)
    {
      // Whatever FindProject returns is stored as is; no check is made here, so every later member
      // call depends on that result.
      _projectEntity = new ProjectServices(null).FindProject(oid);
    }

    public ProjectEntityAdapter(ProjectEntity project)
    {
      _projectEntity = project;
    }
    #endregion

    
    public ProjectEntity ProjectEntity { get { return _projectEntity; } }

    #region IProject interface implementation

    public string CompletedDate
    {
      get { return _projectEntity.CompletedDate; }
      set { _projectEntity.CompletedDate = value; }
    }

    public string CreatedDate
    {
      get { return _projectEntity.CreatedDate; }
      set { _projectEntity.CreatedDate = value; }
    }

    public Guid OID
    {
      get { return _projectEntity.OID; }
    }

    public string Folder
    {
      get { return _projectEntity.Folder; }
      set { _projectEntity.Folder = value; }
    }

    public string FolderDescription
    {
      get { return _projectEntity.FolderDescription; }
      set { _projectEntity.FolderDescription = value; }
    }

    public bool IsHistoric
    {
      get { return _projectEntity.IsHistoric; }
      set { _projectEntity.IsHistoric = value; }
    }

    public string ProjectNumber
    {
      get { return _projectEntity.ProjectNumber; }
      set { _projectEntity.ProjectNumber = value; }
    }

    public string YardName
    {
      get { return _projectEntity.YardName; }
      set { _projectEntity.YardName = value; }
    }

    public string YardNumber
    {
      get { return _projectEntity.YardNumber; }
      set { _projectEntity.YardNumber = value; }
    }

    //No way to change this to IProject because ProjectEntity Properties are mapped
#pragma warning disable IDE0027 // Use expression body for accessors
    public IProject Project
    {
      // Returns the adapter itself, so callers get the IProject view rather than the mapped
      // ProjectEntity.
      get { return this; }
    }
#pragma warning restore IDE0027 // Use expression body for accessors

    public IScope Scope
    {
      get { return _projectEntity.Scope; }
    }

    public Guid ScopeOID
    {
      get { return _projectEntity.ScopeOID; }
    }

    public Guid LightProjectID
    {
      // Reuses OID, so a project carries one identifier under both names.
      get { return OID; }
    }

    public void Attach(IDrawing drawing)
    {
      _projectEntity.Attach(drawing);
    }

    public void Delete()
    {
      _projectEntity.Delete();
    }

    public void Detach(IDrawing drawing)
    {
      _projectEntity.Detach(drawing);
    }

    public bool IsOwner(IDrawing drawing)
    {
      return _projectEntity.IsOwner(drawing);
    }
    #endregion
  }
}
