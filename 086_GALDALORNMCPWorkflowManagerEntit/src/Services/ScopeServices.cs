/*
 * Wraps ScopeRepo for creating, finding, saving and deleting scopes, with one repo built per
 * service on the given context or by the repo's default constructor. New scopes always get a fresh
 * Guid and are returned as AddScope returns them. The IScope overload also calls Initialize with
 * the repo's model before adding. Several lookups differ only in signature and end in the same
 * repo call.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    using Models;

    using System;
    using System.Collections.Generic;

    using Repository;


    public class ScopeServices
    {
        private ScopeRepo repo;

        public ScopeServices(MachineryDataModel model = null)
        {
            if (model == null)
            {
                repo = new ScopeRepo();
            }
            else
            {
                repo = new ScopeRepo(model);
            }
        }

        public ScopeEntity InitScope(ProjectEntity project)
        {
            // Looks up the scope already linked by the project's ScopeOID, passed in string form;
            // nothing is created here.
            return this.repo.FindScope(project.ScopeOID.ToString());
        }

        public ScopeEntity CreateScope(ProjectEntity project, string jobTitle, string jobInformation)
        {
            ScopeEntity scope = new ScopeEntity(Guid.NewGuid(), project) { JobTitle = jobTitle, JobInformation = jobInformation};
            // The value returned by AddScope replaces the local one, so callers get what the repo
            // stored.
            scope = this.repo.AddScope(scope);
            return scope;
        }

        public ScopeEntity CreateScope(ProjectEntity project, GALDALOR.NMCP.WorkflowManager.Models.IScope scope)
        {
            ScopeEntity scopeEntity = new ScopeEntity(Guid.NewGuid(), project) { JobTitle = scope.JobTitle, JobInformation = scope.JobInformation };
            // Initialize runs before AddScope, so the copied data goes in with the same add.
            scopeEntity.Initialize(scope, repo.Model);
            scopeEntity = this.repo.AddScope(scopeEntity);
            return scopeEntity;
        }

        public ScopeEntity AddScope(ScopeEntity entity)
        {
            ScopeEntity scopeEntity = this.repo.AddScope(entity);
            return scopeEntity;
        }

        public ScopeEntity GetScope(ProjectEntity project, string jobTitle, string jobInformation, Guid scopeId)
        {
            // Only scopeId is used; an empty one returns null without a query, and the project,
            // title and information arguments are ignored.
            if (scopeId == Guid.Empty)
            {
                return null;
            }

            ScopeEntity scopeEntity = this.repo.FindScope(scopeId.ToString());
            return scopeEntity;
        }

        public ScopeEntity GetScope(Guid scopeID)
        {
            // GetScope(Guid) and FindScope(Guid) make the same repo call.
            ScopeEntity scopeEntity = this.repo.FindScope(scopeID);
            return scopeEntity;
        }
        public ScopeEntity FindScope(Guid oid)
        {
            ScopeEntity scopeEntity = this.repo.FindScope(oid);
            return scopeEntity;
        }
        public IList<ScopeEntity> FindAllScopes()
        {
            IList<ScopeEntity> scopeEntities = this.repo.FindAllScopes();
            return scopeEntities;
        }

        public IList<ScopeEntity> FindAllScopesNoMapping()
        {
            IList<ScopeEntity> scopeEntities = this.repo.FindAllScopesNoMapping();
            return scopeEntities;
        }

        public ScopeEntity CreateScope()
        {
            return repo.CreateScope();
        }

        public ScopeEntity SaveScope(ScopeEntity entity)
        {
            // Returns the same instance that was passed in, not a reloaded one.
            this.repo.UpdateScope(entity);
            return entity;
        }

        public void DeleteScope(ScopeEntity entity)
        {
            this.repo.DeleteScope(entity);
        }

        public void ResetModel()
        {
            this.repo.ResetModel();
        }

        public ScopeEntity Reload(ScopeEntity scope)
        {
            // Returns whatever the repo produces, which may be a different instance from the one
            // passed.
            return this.repo.Reload(scope);
        }
    }
}
