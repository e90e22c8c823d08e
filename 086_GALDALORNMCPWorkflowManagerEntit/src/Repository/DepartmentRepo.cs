/*
 * Manages department rows keyed by short name in a static MachineryDataModel shared by all
 * DepartmentRepo instances. The constructor that takes a model replaces that shared context for
 * every instance. Add and create only stage the entity in the set, so it reaches the database on a
 * later SaveChanges of the same context, while update and delete save at once. Every lookup uses
 * Find with the short name as the key.
 */
using System;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class DepartmentRepo
    {
        private readonly ILogger log = new Logger();
        public DepartmentRepo()
        {
            if (model == null)
                model = MachineryDataModel.Register();
        }
        public DepartmentRepo(MachineryDataModel model1)
        {
            // Overwrites the static field, so repos created earlier switch to this context too.
            model = model1;
        }
        private static MachineryDataModel model;
        /// <summary>
        /// Add Department to database.
        /// </summary>
        /// <param name="department">Department to be added.</param>
        public void AddDepartment(DepartmentEntity department)
        {
            if (department == null)
            {
                log.Warn(typeof(DepartmentRepo), "Cannot add department: department is null.");
                return;
            }
            // A short name already present is skipped, which keeps the key unique; the stored row
            // is left unchanged.
            var dept = model.Departments.Find(department.ShortName);
            if (dept == null)
            {
                // No SaveChanges here; the add stays pending in the context.
                model.Departments.Add(department);
                log.Info(typeof(DepartmentRepo), $"{department.ToLog()} is added in database.");
            }
            else
                log.Info(typeof(DepartmentRepo), $"{department.ToLog()} is already in database, no need to add.");
        }

        /// <summary>
        /// Create Department with ShortName, Add this newly create Department to database.
        /// </summary>
        /// <param name="shortname"> the ShortName of the department to be created.</param>
        /// <returns>The newly created department.</returns>
        public DepartmentEntity CreateDepartment(string shortname, string longName = null, bool historical = false)
        {
            DepartmentEntity dept;
            // The lookup runs only for a non-empty name, so a null or empty name always leads to a
            // new department.
            if (!string.IsNullOrEmpty(shortname))
            {
                dept = model.Departments.Find(shortname);
                if (dept != null)
                {
                    log.Info(typeof(DepartmentRepo), $"{dept.ToLog()} is already in database, no need to create.");
                    return dept;
                }
            }
            dept = model.Departments.Create();
            // Null becomes an empty string, e.g. CreateDepartment(null) yields ShortName "".
            dept.ShortName = shortname ?? String.Empty;
            dept.IsHistorical = historical;
            dept.LongName = longName;
            model.Departments.Add(dept);
            log.Info(typeof(DepartmentRepo), $"{dept.ToLog()} is created in database.");
            return dept;
        }

        /// <summary>
        /// Delete the specified department from database.
        /// </summary>
        /// <param name="department">Department to be deleted</param>
        public void DeleteDepartment(DepartmentEntity department)
        {
            var dept = model.Departments.Find(department.ShortName);
            if (dept != null)
            {
                var name = dept.ShortName;
                model.Departments.Remove(dept);
                model.SaveChanges();
                log.Info(typeof(DepartmentRepo), $"Delete department {name} from database.");
            }
        }

        public void UpdateDepartment(DepartmentEntity department)
        {
            if (department == null)
            {
                log.Warn(typeof(DepartmentRepo), "Cannot update department: department is null.");
                return;
            }
            var dept = model.Departments.Find(department.ShortName);
            if (dept != null)
            {
                // Missing departments are ignored; new values reach the tracked row through
                // UpdateFrom.
                dept.UpdateFrom(department);
                model.SaveChanges();
                log.Debug(typeof(DepartmentRepo), $"{dept.ToLog()} is updated in database.");
            }
        }

        internal DepartmentEntity FindDepartment(string shortName)
        {
            var dept = model.Departments.Find(shortName);
            if (dept != null)
                return dept;
            // Callers get the shared Unknown entity instead of null when the key is absent.
            return DepartmentEntity.Unknown;
        }

    }
}
