using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  /// <summary>
  /// Adapts a department record to IDepartment.
  /// </summary>
  public class DepartmentEntityAdapter : IDepartment
  {
    private DepartmentEntity _departmentEntity;

    #region Constructors
    /// <summary>
    /// Uses a new DepartmentEntity owned by this adapter, with empty names like
    /// DepartmentEntity.Empty, so setters act only on this adapter's value.
    /// </summary>
    public DepartmentEntityAdapter()
    {
      _departmentEntity = new DepartmentEntity(string.Empty, string.Empty);
    }

    /// <summary>
    /// Creates a new department for the short name rather than looking an existing one up.
    /// </summary>
    public DepartmentEntityAdapter(string shortname)
    {
      _departmentEntity = new DepartmentServices(null).CreateDepartment(shortname);
    }
    #endregion

    #region Properties
    public bool IsHistorical
    {
      get { return _departmentEntity.IsHistorical; }
      set { _departmentEntity.IsHistorical = value; }
    }

    public string LongName
    {
      get { return _departmentEntity.LongName; }
      set { _departmentEntity.LongName = value; }
    }

    public string ShortName
    {
      get { return _departmentEntity.ShortName; }
      set { _departmentEntity.ShortName = value; }
    }
    #endregion
  }
}
