/*
 * Wraps a LightProjectEntity, built from a ProjectEntity, as an ILightProject. Most properties
 * read or write the entity directly. Project and Scope instead wrap the entity's project and scope
 * in new ProjectEntityAdapter and ScopeEntityAdapter objects on each read. Attach, Detach, IsOwner
 * and Delete forward drawing ownership checks, changes and deletion to the entity.
 */
using System;
using System.ComponentModel;
using System.Xml;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class LightProjectEntityAdapter : ILightProject
  {
    #region private fields
    /// <summary>
    /// Only the constructor taking a ProjectEntity assigns this field; every member reads it.
    /// </summary>
    private LightProjectEntity _lightProjectEntity;
    #endregion

    #region Constructors
    public LightProjectEntityAdapter(ProjectEntity project)
    {
      // Casting null to IScope selects the LightProjectEntity constructor overload whose second
      // parameter is an IScope, so the entity is built with no scope given.
      _lightProjectEntity = new LightProjectEntity(project, (IScope)null);
    }

    public LightProjectEntityAdapter()
    {
    }
    #endregion

    #region Properties
    public IProject Project
    {
      // A new adapter is made on every read, so two reads return different objects and comparing
      // them by reference gives false.
      get { return new ProjectEntityAdapter(_lightProjectEntity.Proj); }
    }

    public IScope Scope
    {
      get { return new ScopeEntityAdapter(_lightProjectEntity.Scope); }
    }

    /// <summary>
    /// Returns the entity's XmlElement directly, without wrapping it.
    /// </summary>
    public XmlElement ScopeElm
    {
      get { return _lightProjectEntity.ScopeElm; }
    }

    public string ProjectName
    {
      get { return _lightProjectEntity.ProjectName; }
      set { _lightProjectEntity.ProjectName = value; }
    }

    public string ProjectReference
    {
      get { return _lightProjectEntity.ProjectReference; }
      set { _lightProjectEntity.ProjectReference = value; }
    }

    public string Manufacturer
    {
      get { return _lightProjectEntity.Manufacturer; }
      set { _lightProjectEntity.Manufacturer = value; }
    }

    public string ProjectCategory
    {
      get { return _lightProjectEntity.ProjectCategory; }
      set { _lightProjectEntity.ProjectCategory = value; }
    }

    public string Responsible
    {
      get { return _lightProjectEntity.Responsible; }
      set { _lightProjectEntity.Responsible = value; }
    }

    /// <summary>
    /// Department, Status, CompletedDate, CreatedDate, OID, ScopeOID and Offline have no setter
    /// here. Completed can be set but CompletedDate cannot, so that date is read-only through this
    /// adapter.
    /// </summary>
    public string Department
    {
      get { return _lightProjectEntity.Department; }
    }

    public string Description
    {
      get { return _lightProjectEntity.Description; }
      set { _lightProjectEntity.Description = value; }
    }

    public bool Completed
    {
      get { return _lightProjectEntity.Completed; }
      set { _lightProjectEntity.Completed = value; }
    }

    public string Status
    {
      get { return _lightProjectEntity.Status; }
    }

    public string CompletedDate
    {
      get { return _lightProjectEntity.CompletedDate; }
    }

    public string CreatedDate
    {
      get { return _lightProjectEntity.CreatedDate; }
    }

    public int NumberOfCalculations
    {
      get { return _lightProjectEntity.NumberOfCalculations; }
      set { _lightProjectEntity.NumberOfCalculations = value; }
    }

    public Guid OID
    {
      get { return _lightProjectEntity.OID; }
    }

    public Guid ScopeOID
    {
      get { return _lightProjectEntity.ScopeOID; }
    }

    public Boolean Offline
    {
      get { return _lightProjectEntity.Offline; }
    }
    #endregion

    #region Methods
    public void Attach(IDrawing drawing)
    {
      _lightProjectEntity.Attach(drawing);
    }

    public void Delete()
    {
      _lightProjectEntity.Delete();
    }

    public void Detach(IDrawing drawing)
    {
      _lightProjectEntity.Detach(drawing);
    }

    public bool IsOwner(IDrawing drawing)
    {
      return _lightProjectEntity.IsOwner(drawing);
    }
    #endregion
  }
}
