/*
 * Represents a department keyed by ShortName that keeps its employees in memory. AddEmployee and
 * RemoveEmployee update both the employee's back reference and the department's list, and mirror
 * the members' signatures in employeelist joined by "&&". Empty and Unknown return shared static
 * placeholder departments created on first access. UpdateFrom copies the editable fields from
 * another instance without touching the key.
 */
using GALDALOR.NMCP.Common.Logger;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class DepartmentEntity : IDepartment
    {
        [NotMapped]
        [XmlIgnore]
        private ILogger log = new Logger();

        /// <summary>
        /// Starts with an empty employee list so AddEmployee can add without a null check.
        /// </summary>
        public DepartmentEntity()
        {
            employees = new List<EmployeeEntity>();
        }

        public DepartmentEntity(string longname, string shortname) : this()
        {
            LongName = longname;
            ShortName = shortname;
        }

        /// <summary>
        /// Copies only the two names; IsHistorical and AdditionalData keep their defaults.
        /// </summary>
        internal DepartmentEntity(IDepartment dep) : this()
        {
            LongName = dep.LongName;
            ShortName = dep.ShortName;
        }

        [Key]
        public string ShortName { get; set; }

       
        public bool IsHistorical { get; set; }
        public string LongName { get; set; }
        public string AdditionalData { get; set; }

        /// <summary>
        /// Signatures of the added employees joined by "&amp;&amp;"; adding "AB" and then "CD"
        /// gives "AB&amp;&amp;CD".
        /// </summary>
        [NotMapped]
        public string employeelist { get; set; }

        [NotMapped]
        private IList<EmployeeEntity> employees { get; set; }

        /// <summary>
        /// Recreates the list if it has been set to null, so callers always get a list.
        /// </summary>
        [NotMapped]
        internal IList<EmployeeEntity> Employees
        {
            get
            {
                if (employees == null)
                {
                    employees = new List<EmployeeEntity>();
                }
                return employees;
            }
        }

        private static DepartmentEntity _empty;

        /// <summary>
        /// Created once and then returned on every call, so all callers share one instance and a
        /// change to it is seen everywhere.
        /// </summary>
        public static DepartmentEntity Empty
        {
            get
            {
                if (_empty == null)
                {
                    _empty = new DepartmentEntity
                    {
                        ShortName = "",
                        LongName = "",
                        IsHistorical = false
                    };
                }
                return _empty;
            }
        }

        private static DepartmentEntity _unknown;

        /// <summary>
        /// Like Empty, a single shared instance, but named "Unknown" and marked historical.
        /// </summary>
        public static DepartmentEntity Unknown
        {
            get
            {
                if (_unknown == null)
                {
                    _unknown = new DepartmentEntity
                    {
                        ShortName = "Unknown",
                        LongName = "Unknown",
                        IsHistorical = true
                    };
                }
                return _unknown;
            }
        }
       
        /// <summary>
        /// Sets the employee's department before adding it; the same employee added twice appears
        /// twice in both the list and employeelist.
        /// </summary>
        public void AddEmployee(EmployeeEntity employee)
        {
            employee.department = this;
            employees.Add(employee);
            if (string.IsNullOrEmpty(employeelist))
            {
                employeelist = employee.Signature;
            }
            else
            {
                employeelist = employeelist + "&&" + employee.Signature;
            }

            log.Debug(typeof(DepartmentEntity),
               $"{employee} is added to department {ShortName}.");
        }

        public void RemoveEmployee(EmployeeEntity employee)
        {
            employee.department = null;
            employee.DepartmentShortName = string.Empty;
            employees.Remove(employee);
            // Removes every listed entry equal to the signature and rejoins the rest with the
            // separator. Removing "CD" from "AB&&CD&&EF" gives "AB&&EF".
            employeelist = employeelist == null ? null : string.Join("&&", employeelist.Split(new[] { "&&" }, StringSplitOptions.None).Where(s => s != employee.Signature));

            log.Debug(typeof(DepartmentEntity),
                $"{employee} is removed from department {ShortName}.");
        }

        public string ToLog()
        {
            return "Department ShortName=" + ShortName +
                   ", LongName=" + LongName + 
                   $", IsHistorical={IsHistorical}";
        }

        public string ToShortLog()
        {
            return "Department ShortName=" + ShortName;
        }

        /// <summary>
        /// Copies IsHistorical and LongName only; ShortName is the key and stays as it is.
        /// </summary>
        internal void UpdateFrom(DepartmentEntity department)
        {
            IsHistorical = department.IsHistorical;
            LongName = department.LongName;

            log.Debug(typeof(DepartmentEntity), $"Department properties updated: IsHistorical={IsHistorical},LongName={LongName}");
        }
    }
}
