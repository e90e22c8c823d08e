/*
 * Wraps an EmployeeEntity as an IEmployee and adds a static helper that counts employees. Each
 * constructor gets its entity from an EmployeeServices instance created with a null argument. One
 * constructor creates the entity from a signature; the other finds it by the signature of a given
 * entity. The properties forward to that entity, and SaveEmployee calls the entity's own
 * SaveEmployee.
 */
using System;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class EmployeeEntityAdapter : IEmployee
  {

    private EmployeeEntity _employeeEntity;

    #region Constructors

    public EmployeeEntityAdapter(string signature)
    {
      _employeeEntity = new EmployeeServices(null).CreateEmployee(signature);
    }

    /// <summary>
    /// Does not keep the passed instance: it reads employee.Signature and wraps whatever
    /// FindEmployee returns for it, so a null employee throws NullReferenceException here.
    /// </summary>
    public EmployeeEntityAdapter(EmployeeEntity employee)
    {
      _employeeEntity = new EmployeeServices(null).FindEmployee(employee.Signature);
    }
    #endregion

    #region Properties
    public IDepartment Department
    {
      get { return _employeeEntity.Department; }
    }

    public string FirstName
    {
      get { return _employeeEntity.FirstName; }
      set { _employeeEntity.FirstName = value; }
    }

    public string LastName
    {
      get { return _employeeEntity.LastName; }
      set { _employeeEntity.LastName = value; }
    }

    public string FullName
    {
      get { return _employeeEntity.FullName; }
    }

    /// <summary>
    /// Static, so it needs no adapter instance; it builds its own EmployeeServices just for this
    /// count.
    /// </summary>
    public static int CountEmployees()
    {
      return new EmployeeServices(null).Count();
    }

    public bool IsHistorical
    {
      get { return _employeeEntity.IsHistorical; }
      set { _employeeEntity.IsHistorical = value; }
    }

    public bool IsOrgAdmin
    {
      get { return _employeeEntity.IsOrgAdmin; }
      set { _employeeEntity.IsOrgAdmin = value; }
    }

    public bool IsToolAdmin
    {
      get { return _employeeEntity.IsToolAdmin; }
      set { _employeeEntity.IsToolAdmin = value; }
    }

    public string Signature
    {
      get { return _employeeEntity.Signature; }
      set { _employeeEntity.Signature = value; }
    }
    #endregion

    #region Methods
    public void SaveEmployee()
    {
      _employeeEntity.SaveEmployee();
    }

    /// <summary>
    /// Uses the entity's text when an entity is wrapped; otherwise object.ToString returns the
    /// adapter's full type name.
    /// </summary>
    public override string ToString()
    {
      if(_employeeEntity != null)
        return _employeeEntity.ToString();

      return base.ToString();
    }
    #endregion

  }
}
