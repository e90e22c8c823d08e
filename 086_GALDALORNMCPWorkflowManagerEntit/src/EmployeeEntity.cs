/*
 * Represents an employee keyed by Signature, with name fields, flags and a department link held as
 * DepartmentShortName. Department resolves that name through DepartmentServices on first read and
 * caches the result in department. FullName and ToString build display text from the names, and
 * the static and instance helpers count and update employees through EmployeeServices.
 */
using GALDALOR.NMCP.Common.Logger;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class EmployeeEntity : IEmployee
    {
        public EmployeeEntity(string signature)
        {
            Signature = signature;
        }

        internal EmployeeEntity()
        {
        }

        /// <summary>
        /// The cast requires the source's Department to be a DepartmentEntity or null; any other
        /// IDepartment throws InvalidCastException.
        /// </summary>
        internal EmployeeEntity(IEmployee emp)
        {
            Signature = emp.Signature;
            FirstName = emp.FirstName;
            LastName = emp.LastName;
            IsOrgAdmin = emp.IsOrgAdmin;
            IsHistorical = emp.IsHistorical;
            IsToolAdmin = emp.IsToolAdmin;
            department = (DepartmentEntity)emp.Department;
            if (emp.Department != null)
            {
                DepartmentShortName = emp.Department.ShortName;
            }
        }

        [Key]
        public string Signature { get; set; }
      

        public string DepartmentShortName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsHistorical { get; set; }
        public bool IsOrgAdmin { get; set; }
        public bool IsToolAdmin { get; set; }
        public string AdditionalData { get; set; }

        [NotMapped]
        public string FullName
        {
            get
            {
                // When both names are present the result is "Last,First", e.g. "Smith,Jo";
                // otherwise it is the first non-null of LastName and FirstName, so an empty but
                // non-null LastName yields an empty string.
                if (!string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName))
                {
                    return LastName + "," + FirstName;
                }
                return LastName ?? FirstName ?? "";
            }
        }

        /// <summary>
        /// Cache for Department, also set directly by DepartmentEntity when it adds or removes this
        /// employee.
        /// </summary>
        [NotMapped]
        internal DepartmentEntity department { get; set; }

        [NotMapped]
        public IDepartment Department
        {
            get
            {
                // Looks the department up only while the cache is null; a result from the lookup
                // is kept for later reads.
                if (department == null)
                {
                    department = new DepartmentServices(null).FindDepartment(DepartmentShortName);
                }

                return department;
            }
        }

        public static int CountEmployees()
        {
            return new EmployeeServices(null).Count();
        }

        public void SaveEmployee()
        {
            new EmployeeServices(null).UpdateEmployee(this);
        }
    
        public override string ToString()
        {
            // With a FullName of at least two characters the result looks like "Smith,Jo (JS)";
            // otherwise it is only the signature.
            if (!string.IsNullOrEmpty(FullName) && FullName.Length >= 2)
            {
                return this.FullName + " (" + this.Signature + ")";
            }
            return this.Signature;
        }

        public string ToLog()
        {
            return "EmployeeEntity: Signature=" + Signature +
                   ", FullName=" + FullName +
                   ", FirstName=" + FirstName +
                   ", LastName=" + LastName +
                   $", IsHistorical={IsHistorical}, " +
                   $"IsOrgAdmin={IsOrgAdmin}, " +
                   $"IsToolAdmin={IsToolAdmin}, " +
                   "DepartmentShortName=" + DepartmentShortName;
        }

        public string ToShortLog()
        {
            return "EmployeeEntity: Signature=" + Signature +
                   ", FullName=" + FullName;
        }
    }
}
