/*
 * Passes MANMassElastic requests straight to MANMassElasticRepo, building a new repo for every
 * call and holding no state of its own. SaveMANMassElastic routes one entity to add, delete or
 * update according to the SavingType. The other methods map one to one onto repo calls for
 * creating, finding and deleting.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
    using System;
    using System.Collections.Generic;

    using Repository;

    public class MANMassElasticServices
    {
        public void SaveMANMassElastic(MANMassElasticEntity manMassElasticEntity, SavingType savingType)
        {
            // A null entity returns before any repo is built.
            if (manMassElasticEntity == null)
            {
                return;
            }

            switch (savingType)
            {
                case SavingType.Add:
                    MANMassElasticRepo repo1 = new MANMassElasticRepo();
                    repo1.AddMANMassElastic(manMassElasticEntity);
                    break;
                case SavingType.Delete:
                    MANMassElasticRepo repo2 = new MANMassElasticRepo();
                    repo2.DeleteMANMassElastic(manMassElasticEntity);
                    break;
                case SavingType.Edit:
                    MANMassElasticRepo repo3 = new MANMassElasticRepo();
                    repo3.UpdateMANMassElastic(manMassElasticEntity);
                    break;
                // Any other SavingType value does nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// Same as SaveMANMassElastic with SavingType.Add; null is ignored.
        /// </summary>
        public void AddMANMassElastic(MANMassElasticEntity entity)
        {
            if (entity != null)
            {
                MANMassElasticRepo repo = new MANMassElasticRepo();
                repo.AddMANMassElastic(entity);
            }
        }

        /// <summary>
        /// Null is ignored here, as in the add method; the Guid overload below passes any value,
        /// including an empty one, on to the repo.
        /// </summary>
        public void DeleteMANMassElastic(MANMassElasticEntity entity)
        {
            if (entity != null)
            {
                MANMassElasticRepo repo = new MANMassElasticRepo();
                repo.DeleteMANMassElastic(entity);
            }
        }

        public void DeleteMANMassElastic(Guid entityID)
        {
            MANMassElasticRepo repo = new MANMassElasticRepo();
            repo.DeleteMANMassElastic(entityID);
        }
        public MANMassElasticEntity CreateMANMassElastic()
        {
            MANMassElasticRepo repo = new MANMassElasticRepo();
            return repo.CreateMANMassElastic();
        }

        /// <summary>
        /// Unlike the parameterless overload, the given ID is passed on to the repo for the new
        /// entity.
        /// </summary>
        public MANMassElasticEntity CreateMANMassElastic(Guid entityID)
        {
            MANMassElasticRepo repo = new MANMassElasticRepo();
            return repo.CreateMANMassElastic(entityID);
        }

        public MANMassElasticEntity FindMANMassElastic(Guid entityID)
        {
            MANMassElasticRepo repo = new MANMassElasticRepo();
            return repo.FindMANMassElastic(entityID);
        }

        /// <summary>
        /// Looks up by file name rather than by ID, forwarded unchanged.
        /// </summary>
        public MANMassElasticEntity FindMANMassElastic(string entityFileName)
        {
            MANMassElasticRepo repo = new MANMassElasticRepo();
            return repo.FindMANMassElastic(entityFileName);
        }

        public IList<MANMassElasticEntity> FindAllMANMassElastics()
        {
            MANMassElasticRepo repo = new MANMassElasticRepo();
            return repo.FindAllMANMassElastics();
        }
    }
}
