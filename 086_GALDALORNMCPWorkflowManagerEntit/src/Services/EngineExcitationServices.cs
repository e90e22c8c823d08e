/*
 * Forwards engine excitation saves, deletes, creation and lookups to an EngineExcitationRepo
 * created fresh inside each method. The class keeps no state, so unlike the services taking a
 * MachineryDataModel it cannot share a context with callers. The save, add and delete-by-entity
 * methods skip null entities, while the Guid and file name overloads pass their argument straight
 * through.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using EFRepo = GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    public class EngineExcitationServices
    {
        /// <summary>
        /// Dispatches on savingType with no default branch, so null input or an unmatched value
        /// does nothing.
        /// </summary>
        public void SaveEngineExcitation(EngineExcitationEntity excitationEntity, SavingType savingType)
        {
            if (excitationEntity == null)
            {
                return;
            }
            switch (savingType)
            {
                case SavingType.Add:

                    new EFRepo.EngineExcitationRepo().AddEngineExcitation(excitationEntity);
                    break;
                case SavingType.Delete:

                    new EFRepo.EngineExcitationRepo().DeleteEngineExcitation(excitationEntity);
                    break;
                case SavingType.Edit:

                    new EFRepo.EngineExcitationRepo().UpdateEngineExcitation(excitationEntity);
                    break;
            }
        }

        public void AddEngineExcitation(EngineExcitationEntity entity)
        {
            if (entity != null)
            {
                new EFRepo.EngineExcitationRepo().AddEngineExcitation(entity);
            }
        }

        public void DeleteEngineExcitation(EngineExcitationEntity entity)
        {
            if (entity != null)
            {
                new EFRepo.EngineExcitationRepo().DeleteEngineExcitation(entity);
            }
        }

        /// <summary>
        /// Any ID, including Guid.Empty, goes straight to the repository without a check.
        /// </summary>
        public void DeleteEngineExcitation(Guid excitationID)
        {
            new EFRepo.EngineExcitationRepo().DeleteEngineExcitation(excitationID);
        }

        public EngineExcitationEntity CreateEngineExcitation()
        {
            return new EFRepo.EngineExcitationRepo().CreateEngineExcitation();
        }

        /// <summary>
        /// Passes the given ID to the repository's overload instead of using the parameterless
        /// creation path.
        /// </summary>
        public EngineExcitationEntity CreateEngineExcitation(Guid excitationID)
        {
            return new EFRepo.EngineExcitationRepo().CreateEngineExcitation(excitationID);
        }

        public EngineExcitationEntity FindEngineExcitation(Guid excitationID)
        {
            return new EFRepo.EngineExcitationRepo().FindEngineExcitation(excitationID);
        }

        /// <summary>
        /// Searches by file name, the string counterpart of the lookup by ID.
        /// </summary>
        public EngineExcitationEntity FindEngineExcitation(String excitationFileName)
        {
            return new EFRepo.EngineExcitationRepo().FindEngineExcitation(excitationFileName);
        }

        public IList<EngineExcitationEntity> FindAllEngineExcitations()
        {
            return new EFRepo.EngineExcitationRepo().FindAllEngineExcitations();
        }
    }
}
