/*
 * Routes project operations to one ProjectRepo built once per service, on the given
 * MachineryDataModel or, for null, by the repo's parameterless constructor. SaveProject picks add,
 * delete or update from the SavingType, and CreateProject prepares the new project's scope before
 * handing it back.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

    using System;
    using System.Collections.Generic;

    using Repository;

    public class ProjectServices
    {
        private readonly ProjectRepo repo;

        public ProjectServices(MachineryDataModel model = null)
        {
            if (model == null)
            {
                this.repo = new ProjectRepo();
            }
            else
            {
                this.repo = new ProjectRepo(model);
            }
        }

        public void SaveProject(ProjectEntity project, SavingType savingType)
        {
            // A null project returns first; a SavingType other than Add, Delete or Edit falls
            // through all branches and does nothing.
            if (project == null)
            {
                return;
            }
            else if (savingType == SavingType.Add)
            {
                this.repo.AddProject(project);
            }
            else if (savingType == SavingType.Delete)
            {
                this.repo.DeleteProject(project);
            }
            else if (savingType == SavingType.Edit)
            {
                this.repo.UpdateProject(project);
            }
        }

        public void DeleteProject(ProjectEntity entity)
        {
            this.repo.DeleteProject(entity);
        }

        public ProjectEntity FindProject(Guid projectOID)
        {
            return this.repo.FindProject(projectOID);
        }

        public IList<ProjectEntity> FindAllProjectsNoMapping()
        {
            return this.repo.FindAllProjectsNoMapping();
        }

        public IList<ProjectEntity> FindAllProjects()
        {
            return this.repo.FindAllProjects();
        }

        public ProjectEntity CreateProject()
        {
            ProjectEntity pro = this.repo.CreateProject();
            // InitScope(true) runs on every new project before the caller sees it.
            pro.InitScope(true);
            return pro;
        }

        public void ResetModel()
        {
            // Only the repo's context is reset; this service keeps the same repo instance.
            this.repo.ResetModel();
        }
    }
}
