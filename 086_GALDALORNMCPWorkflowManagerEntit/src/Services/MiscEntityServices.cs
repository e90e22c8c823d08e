/*
 * Fronts MiscEntityRepo for key-value entries and keeps one repo for the life of the service. That
 * repo is built on the passed context or, when none is given, by the repo's own parameterless
 * constructor. Each key-based method screens out null or empty keys before the repo is reached.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    using GALDALOR.NMCP.WorkflowManager.EntityFramework;
    using System.Collections.Generic;

    using Repository;

    public class MiscEntityServices
    {
        private MiscEntityRepo repo;

        public MiscEntityServices(MachineryDataModel model = null)
        {
            if (model == null)
            {
                repo = new MiscEntityRepo();
            }
            else
            {
                repo = new MiscEntityRepo(model);
            }
        }

        public MiscEntity CreateMiscEntity(string key, string value)
        {
            // No entry is created for a null or empty key; null is returned instead.
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            return repo.CreateMiscEntity(key, value);
        }

        public MiscEntity FindMiscEntity(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            return repo.FindMiscEntity(key);
        }

        public IList<MiscEntity> FindMiscEntities(string keyPattern)
        {
            // An empty pattern yields a new empty list, never null.
            if (string.IsNullOrEmpty(keyPattern))
            {
                return new List<MiscEntity>();
            }

            return repo.FindMiscEntities(keyPattern);
        }

        public void UpdateMiscEntity(string key, string value)
        {
            // Update and delete by key quietly do nothing for a null or empty key.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            repo.UpdateMiscEntity(key, value);
        }

        public void DeleteMiscEntity(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            repo.DeleteMiscEntity(key);
        }

        public void DeleteMiscEntity(MiscEntity entity)
        {
            // The entity overload has no guard; the entity is passed to the repo as given.
            repo.DeleteMiscEntity(entity);
        }

        public void Save()
        {
            repo.Save();
        }
    }
}
