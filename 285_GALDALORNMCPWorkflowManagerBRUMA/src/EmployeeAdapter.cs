/*
 * Presents an Employee, looked up by signature, through IEmployee by forwarding names, flags and
 * the signature to the base class.
 */
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class EmployeeAdapter : Employee, IEmployee
    {
        public EmployeeAdapter(string signature) : base(signature)
        {
        }

        /// <summary>
        /// Each read builds a new DepartmentAdapter from the department's long and short names
        /// only, so the result is a fresh object, not the employee's department instance.
        /// </summary>
        IDepartment IEmployee.Department => new DepartmentAdapter(base.Department.LongName, base.Department.ShortName);
        public void SaveEmployee(){}
        string IEmployee.FirstName { get => base.FirstName; set => base.FirstName = value; }
        string IEmployee.LastName { get => base.LastName; set => base.LastName = value; }
        string IEmployee.FullName => base.FullName;
        bool IEmployee.IsHistorical { get => base.IsHistorical; set => base.IsHistorical = value; }
        bool IEmployee.IsOrgAdmin { get => base.IsOrgAdmin; set => base.IsOrgAdmin = value; }
        bool IEmployee.IsToolAdmin { get => base.IsToolAdmin; set => base.IsToolAdmin = value; }
        string IEmployee.Signature { get => base.Signature; set => base.Signature = value; }
    }
}
