/*
 * Keeps employee rows keyed by signature in a static MachineryDataModel shared by all EmployeeRepo
 * instances. Creating an employee counts the existing rows first, so whoever is added to an empty
 * table becomes both organisation and tool admin. CreateEmployee can fill names and department
 * from PrivanixFunctions, while AddEmployee(string) links the new employee to a department
 * returned by DepartmentServices. Some methods save at once; others only stage the entity for a
 * later SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class EmployeeRepo
    {
        private readonly ILogger log = new Logger();

        public EmployeeRepo()
        {
            if (model == null)
                model = MachineryDataModel.Register();
        }
        public EmployeeRepo(MachineryDataModel model1)
        {
            // Replaces the shared context for every instance of the class, not only this one.
            model = model1;
        }
        private static MachineryDataModel model;

        /// <summary>
        /// Create a new Employee instance.
        /// </summary>
        /// <param name="signature">Employee's signature.</param>
        /// <returns>The employee with the specified signature, saved in database.</returns>
        public EmployeeEntity CreateEmployee(string signature)
        {
            // An existing signature is returned unchanged, so repeated calls never duplicate or
            // re-flag an employee.
            var entity = model.Employees.Find(signature);
            if (entity != null)
                return entity;
            // Counted before the new row is added; the result drives the admin flags below.
            var employeeCount = model.Employees.Count();

            entity = model.Employees.Create();
            entity.Signature = signature;
            // Looked-up details are copied only when IsCaldeLioUser holds and the signature is
            // found; otherwise the three text fields become empty strings.
            if (PrivanixFunctions.IsCaldeLioUser)
            {
                var employee = PrivanixFunctions.GetEmployeeBySignature(signature);

                if (employee != null)
                {
                    entity.FirstName = employee.FirstName;
                    entity.LastName = employee.LastName;
                    entity.DepartmentShortName = employee.DepartmentShortName;
                    log.Info(typeof(EmployeeRepo), $"VERIT user {entity.ToLog()} is added in database.");
                }
                else
                {
                    entity.LastName = String.Empty;
                    entity.FirstName = String.Empty;
                    entity.DepartmentShortName = String.Empty;
                    log.Info(typeof(EmployeeRepo), $"Non-VERIT user {entity.ToLog()} is added in database.");
                }
            }
            else
            {
                entity.LastName = String.Empty;
                entity.FirstName = String.Empty;
                entity.DepartmentShortName = String.Empty;
                log.Info(typeof(EmployeeRepo), $"Add blank employee {entity.ToLog()} in database.");
            }
            entity.IsHistorical = false;
            // With 0 rows the new employee gets both flags; with 3 rows it gets neither. The count
            // is the current one, so once every row is deleted the next employee is an admin
            // again.
            entity.IsOrgAdmin = employeeCount == 0;
            entity.IsToolAdmin = employeeCount == 0;
            model.Employees.Add(entity);
            model.SaveChanges();
            return entity;
        }

        /// <summary>
        /// Add a new employee with the specified signature.
        /// </summary>
        /// <param name="signature">EmployeeEntity signature.</param>
        /// <returns>The newly added employee.</returns>
        public EmployeeEntity AddEmployee(string signature)
        {
            var entity = model.Employees.Find(signature);
            if (entity != null)
                return entity;
            var employeeCount = model.Employees.Count();

            entity = model.Employees.Create();
            entity.Signature = signature;
            entity.LastName = String.Empty;
            entity.FirstName = String.Empty;
            entity.IsHistorical = false;
            // Only the first employee ever created gets both admin flags.
            entity.IsOrgAdmin = employeeCount == 0;
            entity.IsToolAdmin = employeeCount == 0;
            var departmentService = new DepartmentServices();
            // The signature itself is passed to AddDepartment; when a department comes back, the
            // link is set on both sides.
            DepartmentEntity dept = departmentService.AddDepartment(signature);
            if (dept != null)
            {
                entity.DepartmentShortName = dept.ShortName;
                dept.AddEmployee(entity);
            }
            // Added after the department link so the saved row carries DepartmentShortName.
            model.Employees.Add(entity);
            model.SaveChanges();
            log.Info(typeof(EmployeeRepo), $"{entity.ToLog()} is added in database.");
            return entity;
        }
        /// <summary>
        /// Add employee to database.
        /// </summary>
        /// <param name="employee">Employee instance.</param>
        public void AddEmployee(EmployeeEntity employee)
        {
            if (employee == null)
            {
                log.Warn(typeof(EmployeeRepo), "Cannot add employee: employee is null.");
                return;
            }
            var emp = model.Employees.Find(employee.Signature);
            if (emp != null)
            {
                log.Info(typeof(EmployeeRepo), $"{emp.ToLog()} is already in database, no need to add.");
                return;
            }
            // No SaveChanges here; the add stays pending until the context's next save.
            model.Employees.Add(employee);
            log.Info(typeof(EmployeeRepo), $"{employee.ToLog()} is added in database.");
        }

        /// <summary>
        /// Update employee's auxiliary information in database.
        /// </summary>
        /// <param name="employee">Employee to be updated.</param>
        public void UpdateEmployee(EmployeeEntity employee)
        {
            if (employee == null)
            {
                log.Warn(typeof(EmployeeRepo), "Cannot update employee: employee is null.");
                return;
            }
            var emp = model.Employees.Find(employee.Signature);
            if (emp == null)
            {
                // When no row has that signature, a fresh instance is created and filled below.
                emp = model.Employees.Create();
                emp.Signature = employee.Signature;
            }

            // Every stored field is overwritten, both admin flags included, so the argument must
            // carry complete values.
            emp.LastName = employee.LastName;
            emp.FirstName = employee.FirstName;
            emp.DepartmentShortName = employee.DepartmentShortName;
            emp.IsHistorical = employee.IsHistorical;
            emp.IsOrgAdmin = employee.IsOrgAdmin;
            emp.IsToolAdmin = employee.IsToolAdmin;

            model.SaveChanges();
            log.Info(typeof(EmployeeRepo), $"{employee.ToLog()} is updated in database.");
        }

        /// <summary>
        /// Delete the employee with specified details.
        /// </summary>
        /// <param name="employee">Employee instance.</param>
        public void DeleteEmployee(EmployeeEntity employee)
        {
            if (employee == null)
            {
                log.Warn(typeof(EmployeeRepo), "Cannot delete employee: employee is null.");
                return;
            }
            var emp = model.Employees.Find(employee.Signature);
            if (emp != null)
            {
                var name = emp.Signature;
                model.Employees.Remove(emp);
                model.SaveChanges();
                log.Info(typeof(EmployeeRepo), $"Delete employee {name} from database.");
            }
        }

        /// <summary>
        /// Find the employee with the specified signature.
        /// </summary>
        /// <param name="signature">EmployeeEntity signature.</param>
        /// <returns>The specified employee.</returns>
        public EmployeeEntity FindEmployee(string signature)
        {
            return model.Employees.Find(signature);
        }

        /// <summary>
        /// Find the employee with the specified signature.
        /// </summary>
        /// <param name="signature">EmployeeEntity signature.</param>
        /// <returns>The specified employee.</returns>
        public EmployeeEntity FindOrCreateEmployee(string signature)
        {
            var emp = model.Employees.Find(signature);
            if (emp == null)
            {
                // Unlike CreateEmployee, no admin flags are set and nothing is saved; the
                // department short name is the literal "Unknown".
                emp = model.Employees.Create();
                emp.Signature = signature;
                emp.LastName = emp.FirstName = "";
                emp.DepartmentShortName = "Unknown";
                model.Employees.Add(emp);
                log.Info(typeof(EmployeeRepo), $"{emp.ToLog()} is created in database.");
            }
            return emp;
        }

        /// <summary>
        /// Find all the employees existed in database.
        /// </summary>
        /// <returns>All employee instances.</returns>
        public IList<EmployeeEntity> FindAllEmployees()
        {
            // Materialises the whole table.
            return model.Employees.ToList();
        }
    }
}
