/*
 * Forwards tree object lookups, updates, deletes and context resets to one TreeObjectRepo built
 * per service on the given context or by the repo's default constructor.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    using System;

    using Repository;

    public class TreeObjectServices
    {
        private TreeObjectRepo repo;

        public TreeObjectServices(MachineryDataModel model = null)
        {
            if (model == null)
            {
                repo = new TreeObjectRepo();
            }
            else
            {
                repo = new TreeObjectRepo(model);
            }
        }

        public TreeObjectEntity FindTreeObject(Guid treeobjectOid, bool noTrack=false)
        {
            // An empty OID returns the shared NullTreeObject value without asking the repo, so
            // callers get a non-null object; otherwise noTrack is passed on unchanged.
            if (treeobjectOid == Guid.Empty)
            {
                return TreeObjectEntity.NullTreeObject;
            }

            return repo.FindTreeObject(treeobjectOid, noTrack);
        }

        public void UpdateTreeObject(TreeObjectEntity entity)
        {
            repo.UpdateTreeObject(entity);
        }

        public void DeleteTreeObject(TreeObjectEntity entity)
        {
            repo.DeleteTreeObject(entity);
        }

        public void DeleteTreeObject(Guid treeobjectOid)
        {
            repo.DeleteTreeObject(treeobjectOid);
        }

        public void ResetModel()
        {
            this.repo.ResetModel();
        }
    }
}
