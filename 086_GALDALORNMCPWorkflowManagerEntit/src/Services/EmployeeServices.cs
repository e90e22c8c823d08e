using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Wraps EmployeeRepo; passing a model shares that context, otherwise the repo uses its own.
    /// </summary>
    public class EmployeeServices
    {
        private EmployeeRepo repo = null;

        public EmployeeServices(MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new EmployeeRepo() : new EmployeeRepo(model);
        }

        /// <summary>
        /// create a new employee.
        /// </summary>
        public EmployeeEntity CreateEmployee(string signature)
        {
            return this.repo.CreateEmployee(signature);
        }

        public void UpdateEmployee(EmployeeEntity employee)
        {
            this.repo.UpdateEmployee(employee);
        }

        /// <summary>
        /// insert a new employee based on a model, but it doesn't verify whether the signature conflict to other row.
        /// should be used after employee's signature is checked.
        /// </summary>
        /// <param name="employee">employee entity</param>
        public void AddEmployee(EmployeeEntity employee)
        {
            this.repo.AddEmployee(employee);
        }

        /// <summary>
        /// find an employee by the signature.
        /// </summary>
        public EmployeeEntity FindEmployee(string signature)
        {
            return this.repo.FindEmployee(signature);
        }

        /// <summary>
        /// find or create an employee by the signature.
        /// </summary>
        public EmployeeEntity FindOrCreateEmployee(string signature)
        {
            return this.repo.FindOrCreateEmployee(signature);
        }

        /// <summary>
        /// find all employees.
        /// </summary>
        public IList<EmployeeEntity> FindAllEmployees()
        {
            return this.repo.FindAllEmployees();
        }

        /// <summary>
        /// count all employees.
        /// </summary>
        public int Count()
        {
            // Loads the full employee list into memory just to count it.
            return this.FindAllEmployees().Count();
        }
    }
}
