/*
 * Describes an employee with first and last name, a read-only FullName, a signature, a read-only
 * department, a historical flag and two admin flags; SaveEmployee is its one operation.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IEmployee
    {
        IDepartment Department { get; }
        string FirstName { get; set; }
        string FullName { get; }
        bool IsHistorical { get; set; }
        bool IsOrgAdmin { get; set; }
        bool IsToolAdmin { get; set; }
        string LastName { get; set; }
        string Signature { get; set; }

        string ToString();
        void SaveEmployee();
    }
}
