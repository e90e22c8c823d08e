using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    /// <summary>
    /// Repository for drawings; the context field comes from AttachmentRepoBase.
    /// </summary>
    public class DrawingRepo : AttachmentRepoBase
    {
        private readonly ILogger log = new Logger();

        public DrawingRepo() : base() { }

        public DrawingRepo(MachineryDataModel model1) : base()
        {
            // Overwrites the context inherited from the base after its constructor has run.
            model = model1;
        }

        /// <summary>
        /// Find a Drawing with its OID.
        /// </summary>
        /// <param name="drawingOid">OID of the specified Drawing.</param>
        /// <returns>The Drawing found in database. Returns null if no Drawing found.</returns>
        public DrawingEntity Find(Guid drawingOid, bool notrack = false)
        {
            // The untracked path always queries the store and returns a detached copy that
            // SaveChanges will not persist.
            if (notrack)
                return model.Drawings.AsNoTracking().FirstOrDefault(d => d.OID == drawingOid);
            else
                return model.Drawings.Find(drawingOid);
        }

        /// <summary>
        /// Create a drawing object.
        /// </summary>
        /// <returns>A new drawing object.</returns>
        public DrawingEntity CreateDrawing()
        {
            // The new drawing is not added to the context; callers must pass it to AddDrawing.
            return model.Drawings.Create();
        }

        /// <summary>
        /// Add drawing instance to data set. Compared AssessmentDrawings with drawings in Data Set, each parameter should match the object's properties.
        /// </summary>
        /// <param name="entity">Drawing instance.</param>
        public DrawingEntity AddDrawing(DrawingEntity entity)
        {
            if (entity == null)
            {
                log.Warn(typeof(DrawingRepo), "Cannot add drawing: entity is null.");
                return null;
            }
            var drw = model.Drawings.Find(entity.OID);
            if (drw != null)
            {
                log.Info(typeof(DrawingRepo), $"{drw.ToLog()} is already in database, no need to add.");
                return drw;
            }
            // Only added to the context; the insert happens on a later SaveChanges.
            model.Drawings.Add(entity);
            log.Info(typeof(DrawingRepo), $"{entity.ToLog()} is added in database.");
            return entity;
        }

        /// <summary>
        /// Remove drawing instance from data set with drawing's oid.
        /// </summary>
        /// <param name="drawingOid">OID of the drawing.</param>
        public void DeleteDrawing(Guid drawingOid)
        {
            var drawing = model.Drawings.Find(drawingOid);
            if (drawing == null)
                return;

            // The name is read before Remove so it can still be logged afterwards.
            var drawingName = drawing.DisplayName;
            model.Drawings.Remove(drawing);
            model.SaveChanges();
            log.Info(typeof(DrawingRepo), $"Delete drawing {drawingName} from database.");
        }

        /// <summary>
        /// Remove drawing instance from data set with drawing instance.
        /// </summary>
        /// <param name="entity">Drawing instance.</param>
        public void DeleteDrawing(DrawingEntity entity)
        {
            if (entity == null)
            {
                log.Warn(typeof(DrawingRepo), "Cannot delete drawing: entity is null.");
                return;
            }
            DeleteDrawing(entity.OID);
        }

        /// <summary>
        /// Update an already-saved drawing.
        /// </summary>
        /// <param name="entity">Drawing instance which need to be updated. The parameter's OID matches the OID in database.</param>
        public void UpdateDrawing(DrawingEntity entity)
        {
            if (entity == null)
            {
                log.Warn(typeof(DrawingRepo), "Cannot update drawing: entity is null.");
                return;
            }

            var drawing = model.Drawings.Find(entity.OID);
            if (drawing == null)
            {
                // Unlike the other repositories, a missing drawing is an error here, so update
                // never inserts.
                var ex = new Exception("Cannot update a drawing that does not exist.");
                log.Error(ex.Message, ex);
                throw ex;
            }

            drawing.CopyPropertiesFrom(entity);
            model.SaveChanges();
            log.Info(typeof(DrawingRepo), $"{drawing.ToLog()} is updated in database.");
        }
        /// <summary>
        /// Find all drawings where drawing.ScopeOID == scopeId
        /// </summary>
        /// <param name="scopeId">OID of the scope.</param>
        /// <returns>List of drawings</returns>
        public IList<DrawingEntity> FindDrawingsInScope(Guid scopeId)
        {
            return model.Drawings.Where(d => d.ScopeOID == scopeId).ToList();
        }

        /// <summary>
        /// Discard the changes within the MachineryDataModel before this.
        /// </summary>
        public void ResetModel()
        {
            // Unregisters the old context first, dropping its unsaved changes, then starts a fresh
            // one.
            if (model != null)
                MachineryDataModel.Unregister(model);
            model = MachineryDataModel.Register();
        }

    }
}
