/*
 * Adds, finds, updates and deletes tree object entities through the context "model" provided by
 * FunctionTreeRepoBase, logging each change. Every write calls SaveChanges at once. Adding rejects
 * a null entity with a warning and an OID already in use with a logged exception; updating copies
 * properties onto the tracked row, while updating or deleting an unknown OID does nothing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class TreeObjectRepo
        : FunctionTreeRepoBase
    {
        #region Constructors

        /// <summary>
        ///     Default constructor - Initializes store with default database context instance.
        /// </summary>
        public TreeObjectRepo()
        {
        }

        /// <summary>
        ///     Constructor with an existing context.
        /// </summary>
        /// <param name="model1">Entity framework context.</param>
        public TreeObjectRepo(MachineryDataModel model1)
        {
            // Sets the context inherited from the base class; the default constructor leaves it as
            // the base provides it.
            model = model1;
        }

        #endregion

        #region Non-public members

        #region (Fields)

        private readonly ILogger log = new Logger();

        #endregion


        #endregion

        #region Public members

        /// <summary>
        /// By default Find returns a tracked entity whose later edits are saved by SaveChanges;
        /// with notrack the entity is detached and edits to it are not persisted.
        /// </summary>
        public TreeObjectEntity FindTreeObject(Guid treeobjectOid, bool notrack = false)
        {
            if (notrack == false)
                return model.TreeObjects.Find(treeobjectOid);
            else
                return model.TreeObjects.AsNoTracking().FirstOrDefault(obj => obj.OID == treeobjectOid);
        }

        /// <summary>
        /// Add a treeobject
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public TreeObjectEntity AddTreeObject(TreeObjectEntity entity)
        {
            // Args            
            if (entity == null)
            {
                log.Warn(typeof(TreeObjectRepo), "Cannot add tree object: entity is null.");
                return null;
            }

            // Add new Object
            var existing = model.TreeObjects.Find(entity.OID);
            // An existing row with this OID makes the add fail: the exception is logged and then
            // thrown.
            if (existing != null)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "TreeObject with OID '{0}' already exists. Respective node should have been created before.",
                            existing.OID));
                log.Error(typeof(TreeObjectRepo), exception.Message, exception);
                throw exception;
            }

            model.TreeObjects.Add(entity);
            model.SaveChanges();

            log.Info(
                typeof(TreeObjectRepo),
                string.Format(
                    "{0} is added in database.",
                    entity.ToLog()));

            return entity;
        }

        public void DeleteTreeObject(Guid treeobjectOid)
        {
            var entity = model.TreeObjects.Find(treeobjectOid);
            // An unknown OID is ignored without logging.
            if (entity == null)
                return;

            model.TreeObjects.Remove(entity);
            model.SaveChanges();

            log.Debug(
                typeof(TreeObjectRepo),
                string.Format(
                    "Delete treeobject with OID = '{0}' from database.",
                    treeobjectOid));
        }

        public void DeleteTreeObject(TreeObjectEntity entity)
        {
            // The entity must not be null, since its OID is read directly.
            DeleteTreeObject(entity.OID);
        }

        public void UpdateTreeObject(TreeObjectEntity entity)
        {
            if (entity == null)
            {
                log.Warn(typeof(TreeObjectRepo), "Cannot update tree object: entity is null.");
                return;
            }

            var exisitng = model.TreeObjects.Find(entity.OID);
            // An unknown OID is ignored without logging.
            if (exisitng == null)
                return;

            // Values are copied onto the tracked instance, so the passed entity itself need not be
            // tracked by this context.
            exisitng.CopyPropertiesFrom(entity);
            model.SaveChanges();

            log.Info(
                typeof(TreeObjectRepo),
                string.Format(
                    "{0} is updated in database.",
                    exisitng.ToLog()));

        }

        #endregion
    }
}
