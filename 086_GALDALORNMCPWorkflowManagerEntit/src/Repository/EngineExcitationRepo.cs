/*
 * Persists engine excitation entities through a static MachineryDataModel that all
 * EngineExcitationRepo instances share, registered by the first constructor call. Writes end with
 * SaveChanges, while the finders read the whole set and filter in memory. Deleting by entity and
 * updating both go through the stored row found by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class EngineExcitationRepo
    {
        private readonly ILogger log = new Logger();

        public EngineExcitationRepo()
        {
            if (model == null)
                model = MachineryDataModel.Register();
        }

        private static MachineryDataModel model;

        public void AddEngineExcitation(EngineExcitationEntity entity)
        {
            if (entity == null)
                return;

            // No check for an existing ID is made before adding.
            model.EngineExcitations.Add(entity);
            model.SaveChanges();
            log.Info(typeof(EngineExcitationRepo), $"{entity.ToLog()} is added in database.");
        }

        public void DeleteEngineExcitation(EngineExcitationEntity entity)
        {
            if (entity == null)
                return;
            // Only the ID is used; the ID overload reloads the tracked row.
            DeleteEngineExcitation(entity.ID);
        }

        public void DeleteEngineExcitation(Guid excitationID)
        {
            var entity = model.EngineExcitations.Find(excitationID);
            if (entity == null)
                return;
            // Captured before Remove so the log line can still name the file.
            var name = entity.FileName;
            model.EngineExcitations.Remove(entity);
            model.SaveChanges();
            log.Info(typeof(EngineExcitationRepo), $"Delete Engine Excitation {name} from database.");
        }

        public void UpdateEngineExcitation(EngineExcitationEntity entity)
        {
            if (entity == null)
                return;
            var ent = model.EngineExcitations.Find(entity.ID);

            // A missing row means the argument is added; a different instance has its properties
            // copied onto the tracked row; the same tracked instance already holds its edits in
            // the context, so only the save remains.
            if (ent == null)
            {
                model.EngineExcitations.Add(entity);
            }
            else if (ent != entity)
                ent.CopyPropertiesFrom(entity);

            model.SaveChanges();
            // The argument is logged in all three cases, the add case included.
            log.Info(typeof(EngineExcitationRepo), $"{entity.ToLog()} is updated in database.");
        }

        public EngineExcitationEntity FindEngineExcitation(Guid excitationID)
        {
            // Reads every row; returns null when no ID matches.
            return model.EngineExcitations.ToList().FirstOrDefault(e => e.ID == excitationID);
        }

        public EngineExcitationEntity FindEngineExcitation(string excitationFileName)
        {
            var entities = model.EngineExcitations.ToList();

            // First match by file name; if several rows share a name, whichever the list yields
            // first is returned.
            return entities.FirstOrDefault(e => e.FileName == excitationFileName);
        }

        public IList<EngineExcitationEntity> FindAllEngineExcitations()
        {
            var entities = model.EngineExcitations.ToList();

            return entities;
        }

        /// <summary>
        /// Create a new EngineExcitation entity in database.
        /// </summary>
        /// <returns>Returns a new EngineExcitation entity.</returns>
        public EngineExcitationEntity CreateEngineExcitation()
        {
            var entity = model.EngineExcitations.Create();
            model.EngineExcitations.Add(entity);
            model.SaveChanges();
            log.Info(typeof(EngineExcitationRepo), $"Empty Engine excitation entity {entity.ID} is created in database.");
            return entity;
        }

        /// <summary>
        /// Create a new Engine excitation entity in database.
        /// </summary>
        /// <param name="excitationID">Excitation entity's ID,</param>
        /// <returns>Returns a new Engine excitation entity.</returns>
        public EngineExcitationEntity CreateEngineExcitation(Guid excitationID)
        {
            // Constructed directly with the given ID instead of through the set's Create.
            var entity = new EngineExcitationEntity(excitationID);
            model.EngineExcitations.Add(entity);
            model.SaveChanges();
            log.Info(typeof(EngineExcitationRepo), $"New Engine excitation entity {entity.ID} is created in database.");
            return entity;
        }
    }
}
