/*
 * Persists crankshaft entities through one MachineryDataModel context kept in a static field, so
 * every CrankShaftRepo instance shares it and only the first constructor call registers it. Add,
 * delete, update and both create methods finish with SaveChanges, while the finders only read.
 * Deleting by entity and updating both resolve the stored row by its ID first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class CrankShaftRepo
    {
        private readonly ILogger log = new Logger();

        public CrankShaftRepo()
        {
            if (model == null)
                model = MachineryDataModel.Register();
        }

        /// <summary>
        /// Shared by all instances; the constructor fills it only while it is still null.
        /// </summary>
        private static MachineryDataModel model;

        public void AddCrankShaft(CrankShaftEntity entity)
        {
            if (entity == null)
                return;

            // No lookup for an existing ID comes before the add, unlike UpdateCrankShaft.
            model.CrankShafts.Add(entity);
            model.SaveChanges();
            log.Info(typeof(CrankShaftRepo), $"{entity.ToLog()} is added in database.");
        }

        public void DeleteCrankShaft(CrankShaftEntity entity)
        {
            if (entity == null)
                return;
            // Only the ID is used, and the ID overload reloads the tracked row, so a detached copy
            // with the right ID is enough.
            DeleteCrankShaft(entity.ID);
        }
        public void DeleteCrankShaft(Guid entityID)
        {
            var entity = model.CrankShafts.Find(entityID);
            if (entity == null)
                return;
            // Read before Remove so the log line can still name the file.
            var name = entity.FileName;
            model.CrankShafts.Remove(entity);
            model.SaveChanges();
            log.Info(typeof(CrankShaftRepo), $"Delete Crankshaft {name} from database.");
        }

        public void UpdateCrankShaft(CrankShaftEntity entity)
        {
            if (entity == null)
                return;
            var ent = model.CrankShafts.Find(entity.ID);
            // Three cases: with no stored row the argument is added; with a different instance its
            // properties are copied onto the tracked row; with the same tracked instance nothing
            // is copied, since its edits are already in the context and only the save remains.
            if (ent == null)
            {
                model.CrankShafts.Add(entity);
            }
            else if (ent != entity)
                ent.CopyPropertiesFrom(entity);

            model.SaveChanges();
            // ent is still null only in the add case, which picks the message.
            if (ent == null)
                log.Info(typeof(CrankShaftRepo), $"{entity.ToLog()} is added in database.");
            else
                log.Info(typeof(CrankShaftRepo), $"{ent.ToLog()} is updated in database.");
        }

        public CrankShaftEntity FindCrankShaft(Guid entityID)
        {
            // Loads every crankshaft row and filters in memory; returns null when no ID matches.
            return model.CrankShafts.ToList().FirstOrDefault(e => e.ID == entityID);
        }

        public CrankShaftEntity FindCrankShaft(string fileName)
        {
            var entities = model.CrankShafts.ToList();

            return entities.FirstOrDefault(e => e.FileName == fileName);
        }

        public IList<CrankShaftEntity> FindAllCrankShafts()
        {
            var entities = model.CrankShafts.ToList();

            return entities;
        }

        /// <summary>
        /// Create a new Crankshaft entity in database.
        /// </summary>
        /// <returns>Returns a new Crankshaft entity.</returns>
        public CrankShaftEntity CreateCrankShaft()
        {
            var entity = model.CrankShafts.Create();
            model.CrankShafts.Add(entity);
            model.SaveChanges();
            log.Info(typeof(CrankShaftRepo), $"Empty Crankshaft entity {entity.ID} is created in database.");
            return entity;
        }

        /// <summary>
        /// Create a new Crankshaft entity in database.
        /// </summary>
        /// <param name="entityID">Crankshaft entity GUID.</param>
        /// <returns>Returns a new Crankshaft entity.</returns>
        public CrankShaftEntity CreateCrankShaft(Guid entityID)
        {
            // Built with its constructor from the given ID rather than through the set's Create.
            var entity = new CrankShaftEntity(entityID);
            model.CrankShafts.Add(entity);
            model.SaveChanges();
            log.Info(typeof(CrankShaftRepo), $"New Crankshaft entity {entity.ID} is created in database.");
            return entity;
        }
    }
}
