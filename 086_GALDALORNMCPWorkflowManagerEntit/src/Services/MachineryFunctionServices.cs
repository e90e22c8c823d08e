using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Wraps MachineryFunctionRepo; passing a model shares that context, otherwise the repo uses
    /// its own.
    /// </summary>
    public class MachineryFunctionServices
    {
        private MachineryFunctionRepo repo;

        public MachineryFunctionServices(MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new MachineryFunctionRepo() : new MachineryFunctionRepo(model);
        }

        /// <summary>
        /// create a new machinery function
        /// </summary>
        public MachineryFunctionEntity Create(String iconkey, IScope scope, String displayname, String shortname)
        {
            var entity = new MachineryFunctionEntity()
            {
                IconKey = iconkey,
                ParentScope = scope,
                DisplayName = displayname,
                ShortName = shortname,
            };
            this.repo.AddFunction(entity);

            return entity;
        }

        /// <summary>
        /// create a new machinery function.
        /// </summary>
        public MachineryFunctionEntity Create(String iconkey, MachineryFunctionEntity parentFunction, String displayname, String shortname)
        {
            // The child takes its parent's scope, so the parent must not be null.
            var entity = new MachineryFunctionEntity
            {
                IconKey = iconkey,
                ParentScope = parentFunction.ParentScope,
                ParentTreeObject = parentFunction,
                DisplayName = displayname,
                ShortName = shortname
            };
            this.repo.AddFunction(entity);

            return entity;
        }

        /// <summary>
        /// create an empty machinery function.
        /// </summary>
        public MachineryFunctionEntity CreateFunction()
        {
            return repo.CreateFunction();
        }

        /// <summary>
        /// create a machinery function which copying data from a IComponent.
        /// </summary>
        public MachineryFunctionEntity CreateFunction(IComponent com)
        {
            return repo.CreateFunction(com);
        }

        /// <summary>
        /// add a machinery function
        /// </summary>
        public MachineryFunctionEntity AddFunction(MachineryFunctionEntity entity)
        {
            return repo.AddFunction(entity);
        }

        public IList<MachineryFunctionEntity> FindFunctions(IList<Guid> functionOids)
        {
            var res = new List<MachineryFunctionEntity>();
            foreach (var funcOid in functionOids)
            {
                // Looks each OID up twice and skips any that are not found, so the result can be
                // shorter than the input.
                if (FindFunction(funcOid) != null)
                {
                    res.Add(FindFunction(funcOid));
                }
            }

            return res;
        }

        /// <summary>
        /// find a machinery function by the oid.
        /// </summary>
        public MachineryFunctionEntity FindFunction(Guid oid)
        {
            return repo.FindFunction(oid);
        }

        /// <summary>
        /// find a list of machinery functions in the scope
        /// </summary>
        public IList<MachineryFunctionEntity> FindFunctionsInScope(Guid scopeID)
        {
            return repo.FindFunctionsInScope(scopeID);
        }

        /// <summary>
        /// Reset the data in the model for the imagesource.
        /// </summary>
        public void ResetModel()
        {
            this.repo.ResetModel();
        }
    }
}
