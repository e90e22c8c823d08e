/*
 * Presents a Department through IDepartment, forwarding the historical flag and both names to the
 * base class. It can be built from a long and short name or from an existing department's
 * OrganisationUnit.
 */
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class DepartmentAdapter: Department,IDepartment
    {
        public DepartmentAdapter(string longName, string shortName) : base(longName, shortName)
        {

        }

        public DepartmentAdapter(Department department) : base(department.OrganisationUnit)
        {

        }

        bool IDepartment.IsHistorical { get => base.IsHistorical; set => base.IsHistorical = value; }
        string IDepartment.LongName { get => base.LongName; set => base.LongName = value; }
        string IDepartment.ShortName { get => base.ShortName; set => base.ShortName = value; }
    }
}
