using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    /// <summary>
    /// Repository for design codes, keyed by OID on a shared static context.
    /// </summary>
    public class DesignCodeRepo
    {
        private readonly ILogger log = new Logger();

        public DesignCodeRepo()
        {
            if (model == null)
                model = MachineryDataModel.Register();
        }
        public DesignCodeRepo(MachineryDataModel model1)
        {
            // Replaces the shared context for every DesignCodeRepo instance.
            model = model1;
        }
        private static MachineryDataModel model;

        /// <summary>
        /// Creates new <see cref="DesignCodeEntity"/> instance by searching in database.
        /// </summary>
        /// <param name="society">Design code society.</param>
        /// <param name="chapter">Design code chapter.</param>
        /// <param name="version">Design code version.</param>
        /// <returns>Design code entity with the specified properties.</returns>
        public DesignCodeEntity CreateDesignCode(string society, string chapter, string version)
        {
            // Society, chapter and version together identify a code; the table is loaded and
            // compared in memory with ordinal equality.
            var dc = model.DesignCodes.Local.FirstOrDefault(dc1 => (dc1.Society == society && dc1.Chapter == chapter && dc1.Version == version))
                ?? model.DesignCodes.ToList().FirstOrDefault(dc1 => (dc1.Society == society && dc1.Chapter == chapter && dc1.Version == version));
            if (dc == null)
            {
                dc = model.DesignCodes.Create();
                dc.Society = society;
                dc.Chapter = chapter;
                dc.Version = version;
                // Added without SaveChanges; the new code persists only when the shared context is
                // next saved.
                model.DesignCodes.Add(dc);
                log.Info(typeof(DesignCodeRepo), $"{dc.ToLog()} is created in database.");
            }
            else
                log.Info(typeof(DesignCodeRepo), $"{dc.ToLog()} is already in database, no need to create.");
            return dc;
        }

        /// <summary>
        /// Find Design Code with OID as its key.
        /// </summary>
        /// <param name="oid">OID</param>
        /// <returns>Design Code Instance</returns>
        public DesignCodeEntity FindDesignCode(Guid oid)
        {
            return model.DesignCodes.Find(oid);
        }

        /// <summary>
        /// Get all the DesignCodes persisted in database.
        /// </summary>
        /// <returns>A list with all elements of the set as its items.</returns>
        public IList<DesignCodeEntity> FindAllDesignCodes()
        {
            return model.DesignCodes.ToList();
        }

        /// <summary>
        /// Add DesignCode to database.
        /// </summary>
        /// <param name="designCode">Design code to be saved.</param>
        public void SaveDesignCodeIfMissing(DesignCodeEntity designCode)
        {
            if (designCode == null)
            {
                log.Warn(typeof(DesignCodeRepo), "Cannot save design code: design code is null.");
                return;
            }
            // Existence is judged by OID, so an equal society, chapter and version under another
            // OID is still inserted.
            var entity = model.DesignCodes.Find(designCode.OID);
            if (entity == null)
            {
                model.DesignCodes.Add(designCode);
                model.SaveChanges();
                log.Info(typeof(DesignCodeRepo), $"{designCode.ToLog()} is saved in database.");
            }
        }

        /// <summary>
        /// Search the DesignCode by the specified criteria in database.
        /// </summary>
        /// <param name="predicate">Criteria to find the specified design codes.</param>
        /// <returns>A list with all elements meet the criteria of the adding as its items.</returns>
        public IList<DesignCodeEntity> Where(Predicate<DesignCodeEntity> predicate)
        {
            // The predicate is a delegate, not an expression, so every row is loaded and filtered
            // in memory.
            var list = model.DesignCodes.ToList();
            var designCodes = new List<DesignCodeEntity>();
            foreach (var dc in list)
            {
                if (predicate(dc))
                    designCodes.Add(dc);
            }
            return designCodes;
        }

        /// <summary>
        /// Update Design Code in database.
        /// </summary>
        /// <param name="entity">Design code holding the new values.</param>
        public void UpdateDesignCode(DesignCodeEntity entity)
        {
            if (entity == null)
                return;
            // An unknown OID is ignored rather than inserted, unlike the crankshaft and excitation
            // updates.
            var dc = model.DesignCodes.Find(entity.OID);
            if (dc == null)
                return;
            
            dc.CopyFrom(entity);
            model.SaveChanges();
            log.Info(typeof(DesignCodeRepo), $"{dc.ToLog()} is updated in database.");
        }

        public void DeleteDesignCode(DesignCodeEntity entity)
        {
            if (entity == null)
                return;
            var dc = model.DesignCodes.Find(entity.OID);
            if (dc == null)
                return;
            // The log text is captured before Remove, while the entity still holds its values.
            var name = dc.ToLog();
            model.DesignCodes.Remove(dc);
            model.SaveChanges();
            log.Info(typeof(DesignCodeRepo), $"Delete design code {name} from database.");
        }
    }
}
