/*
 * Forwards crank shaft saves, deletes, creation and lookups to a CrankShaftRepo created anew
 * inside every method. The class holds no fields, so no repository instance is kept between calls
 * and the caller cannot supply a context. The save, add and delete-by-entity methods ignore null
 * entities.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    public class CrankShaftServices
    {
        /// <summary>
        /// Picks add, delete or update from savingType. Null input, or a value outside these three
        /// cases, makes no repository call.
        /// </summary>
        public void SaveCrankShaft(CrankShaftEntity crankShaftEntity, SavingType savingType)
        {
            if (crankShaftEntity == null)
            {
                return;
            }
            switch (savingType)
            {
                case SavingType.Add:

                    new CrankShaftRepo().AddCrankShaft(crankShaftEntity);
                    break;
                case SavingType.Delete:

                    new CrankShaftRepo().DeleteCrankShaft(crankShaftEntity);
                    break;
                case SavingType.Edit:

                    new CrankShaftRepo().UpdateCrankShaft(crankShaftEntity);
                    break;
            }
        }

        public void AddCrankShaft(CrankShaftEntity entity)
        {
            if (entity != null)
            {
                new CrankShaftRepo().AddCrankShaft(entity);
            }

        }

        public void DeleteCrankShaft(CrankShaftEntity entity)
        {
            if (entity != null)
            {
                new CrankShaftRepo().DeleteCrankShaft(entity);
            }
        }

        /// <summary>
        /// This overload passes any Guid, including Guid.Empty, straight to the repository without
        /// a check.
        /// </summary>
        public void DeleteCrankShaft(Guid entityID)
        {
            new CrankShaftRepo().DeleteCrankShaft(entityID);
        }

        public CrankShaftEntity CreateCrankShaft()
        {
            return new CrankShaftRepo().CreateCrankShaft();
        }

        public CrankShaftEntity CreateCrankShaft(Guid entityID)
        {
            return new CrankShaftRepo().CreateCrankShaft(entityID);
        }

        public CrankShaftEntity FindCrankShaft(Guid entityID)
        {
            return new CrankShaftRepo().FindCrankShaft(entityID);
        }

        /// <summary>
        /// Looks up by file name rather than by OID, through the repository's string overload.
        /// </summary>
        public CrankShaftEntity FindCrankShaft(string entityFileName)
        {
            return new CrankShaftRepo().FindCrankShaft(entityFileName);
        }

        public IList<CrankShaftEntity> FindAllCrankShafts()
        {
            return new CrankShaftRepo().FindAllCrankShafts();
        }
    }
}
