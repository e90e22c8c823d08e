using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Annotations;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Wraps DepartmentRepo; passing a model shares that context, otherwise the repo uses its own.
    /// </summary>
    public class DepartmentServices
    {
        private DepartmentRepo repo;

        public DepartmentServices([CanBeNull]MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new DepartmentRepo() : new DepartmentRepo(model);
        }

        /// <summary>
        /// The method is to create and add a department to the MachineryDataModel database.
        /// the department will be added to the database after this method return.
        /// </summary>
        /// <param name="veritUserSignature">The user signature.</param>
        public DepartmentEntity AddDepartment(string veritUserSignature)
        {
            DepartmentEntity department;
            // An unknown signature returns DepartmentEntity.Empty and nothing is added to the
            // repo.
            DNVemployee user = PrivanixFunctions.GetEmployeeBySignature(veritUserSignature);

            if (user != null)
            {
                department = new DepartmentEntity(user.DepartmentLongName, user.DepartmentShortName);
                repo.AddDepartment(department);
            }
            else
            {
                department = DepartmentEntity.Empty;
            }

            return department;
        }

        /// <summary>
        /// Create a new DepartmentEntity
        /// </summary>
        /// <param name="shortname">short name for department</param>
        /// <returns>DepartmentEntity.Empty if shortname is null or empty, otherwise the created department</returns>
        /// <remarks>the new department hasn't added to database, you should add it then use it.</remarks>
        /// <example>
        /// var department = this.CreateDepartment("department short name");
        /// this.Add(department);
        /// sample code.(the method can't use in services, reuse it in other project.)
        /// </example>
        public DepartmentEntity CreateDepartment(string shortname)
        {
            if (string.IsNullOrEmpty(shortname))
            {
                return DepartmentEntity.Empty;
            }

            // A department made from only a short name has a null long name and is not historical.
            return this.repo.CreateDepartment(shortname, null, false);
        }

        /// <summary>
        /// Null input returns null, while an empty short name returns DepartmentEntity.Empty, so
        /// callers must handle both results.
        /// </summary>
        public DepartmentEntity CreateDepartment(IDepartment department)
        {
            if (department == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(department.ShortName))
            {
                return DepartmentEntity.Empty;
            }

            return this.repo.CreateDepartment(department.ShortName, department.LongName, department.IsHistorical);
        }

        /// <summary>
        /// Find a department from the MachineryDataModel database and return it to the user.
        /// </summary>
        /// <param name="shortName">The department Id</param>
        public DepartmentEntity FindDepartment(string shortName)
        {
            // A null or empty short name returns null without querying the repo.
            if (string.IsNullOrEmpty(shortName))
            {
                return null;
            }

            return this.repo.FindDepartment(shortName);
        }
    }
}
