using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Wraps DrawingRepo; passing a model shares that context, otherwise the repo uses its own.
    /// </summary>
    public class DrawingServices
    {
        private DrawingRepo repo;

        public DrawingServices(MachineryDataModel model = null)
        {
            this.repo = (model == null) ? new DrawingRepo() : new DrawingRepo(model);
        }

        /// <summary>
        /// create a new DrawingEntity.
        /// </summary>
        /// <returns>DrawingEntity</returns>
        public DrawingEntity CreateDrawing()
        {
            return this.repo.CreateDrawing();
        }

        /// <summary>
        /// add a drawing to database.
        /// </summary>
        /// <param name="drawing">DrawingEntity</param>
        /// <returns>DrawingEntity</returns>
        public DrawingEntity AddDrawing(DrawingEntity drawing)
        {
            return this.repo.AddDrawing(drawing);
        }

        /// <summary>
        /// find drawing based on Oid
        /// </summary>
        /// <param name="drawingOid">oid</param>
        /// <returns>DrawingEntity</returns>
        public DrawingEntity FindDrawing(Guid drawingOid, bool notrack = false)
        {
            return this.repo.Find(drawingOid, notrack);
        }

        /// <summary>
        /// find drawings based on a list of Oids
        /// </summary>
        /// <param name="list">a list of Oids</param>
        /// <returns>a list of DrawingEntity</returns>
        public IList<DrawingEntity> FindDrawings(IList<Guid> list)
        {
            // One lookup per OID with tracking left on, in input order; OIDs that are not found
            // are still added as whatever FindDrawing returns.
            var res = new List<DrawingEntity>();
            foreach (var drawingOid in list)
            {
                res.Add(FindDrawing(drawingOid));
            }

            return res;

        }

        /// <summary>
        /// delete drawing from database
        /// </summary>
        /// <param name="entity">drawing entity to delete, this method will find and delete the drawing based on the oid.</param>
        public void DeleteDrawing(DrawingEntity entity)
        {
            this.repo.DeleteDrawing(entity);
        }

        /// <summary>
        /// delete a drawing from db based on the oid.
        /// </summary>
        /// <param name="drawingOid">drawing oid to delete.</param>
        public void DeleteDrawing(Guid drawingOid)
        {
            this.repo.DeleteDrawing(drawingOid);
        }

        /// <summary>
        /// The method is to find all the drawings in the scope.
        /// </summary>
        /// <param name="scopeId">The scope ID</param>
        /// <returns>A list of drawings which are in the scope.</returns>
        public IList<DrawingEntity> FindDrawingsInScope(Guid scopeId)
        {
            return this.repo.FindDrawingsInScope(scopeId);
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
