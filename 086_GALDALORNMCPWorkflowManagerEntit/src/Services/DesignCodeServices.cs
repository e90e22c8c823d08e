using System;
using System.Collections.Generic;
using System.Data.Entity;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Annotations;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Wraps DesignCodeRepo; passing a model shares that context, otherwise the repo uses its own.
    /// </summary>
    public class DesignCodeServices
    {
        private DesignCodeRepo repo;

        public DesignCodeServices(MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new DesignCodeRepo() : new DesignCodeRepo(model);
        }

        /// <summary>
        /// create a new DesignCodeEntity.
        /// </summary>
        /// <param name="society">society of design code</param>
        /// <param name="chapter">chapter of design code</param>
        /// <param name="version">version</param>
        /// <returns>DesignCodeEntity</returns>
        public DesignCodeEntity CreateDesignCode(string society, string chapter, [CanBeNull]string version)
        {
            return this.repo.CreateDesignCode(society, chapter, version);
        }

        /// <summary>
        /// create a new DesignCodeEntity based on a exited designCodeInterface.
        /// </summary>
        /// <param name="dc">designCodeInterface</param>
        /// <returns>DesignCodeEntity</returns>
        public DesignCodeEntity CreateDesignCode(IDesignCode dc)
        {
            // The design code argument must not be null, since its fields are read directly.
            return this.repo.CreateDesignCode(dc.Society, dc.Chapter, dc.Version);
        }

        /// <summary>
        /// find design code based on the oid.
        /// </summary>
        /// <param name="oid">oid</param>
        /// <returns>DesignCodeEntity</returns>
        public DesignCodeEntity FindDesignCode(Guid oid)
        {
            return this.repo.FindDesignCode(oid);
        }

        /// <summary>
        /// find all design codes in database.
        /// </summary>
        /// <returns>a list of design code</returns>
        public IList<DesignCodeEntity> FindAllDesignCodes()
        {
            return this.repo.FindAllDesignCodes();
        }

        /// <summary>
        /// add design code to db if it's not existed.
        /// </summary>
        public void SaveDesignCodeIfMissing(DesignCodeEntity designCode)
        {
            this.repo.SaveDesignCodeIfMissing(designCode);
        }

        /// <summary>
        /// find a list of design code based on the filter.
        /// </summary>
        /// <param name="predicate">func as filter.</param>
        /// <returns>a list of design code</returns>
        public IList<DesignCodeEntity> Where(Predicate<DesignCodeEntity> predicate)
        {
            // The filter is a Predicate, not an expression, so it cannot be translated into a
            // database query.
            return this.repo.Where(predicate);
        }

        /// <summary>
        /// delete design code from db.
        /// </summary>
        public void DeleteDesignCode(DesignCodeEntity designcode)
        {
            this.repo.DeleteDesignCode(designcode);
        }

        /// <summary>
        /// update design code in db.
        /// </summary>
        public void UpdateDesignCode(DesignCodeEntity designcode)
        {
            this.repo.UpdateDesignCode(designcode);
        }
    }
}
