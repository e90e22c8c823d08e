using System;
using System.Threading.Tasks;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Thin wrapper over AttachmentContentRepo; passing a model shares that context, otherwise the
    /// repo uses its own.
    /// </summary>
    public class AttachmentContentServices
    {
        private AttachmentContentRepo repo;

        public AttachmentContentServices(MachineryDataModel model = null)
        {
            repo = model == null ? new AttachmentContentRepo() : new AttachmentContentRepo(model);
        }

        /// <summary>
        /// find data from database.
        /// </summary>
        /// <param name="oid">attachmentContenId</param>
        /// <returns>data</returns>
        public AttachmentContentEntity FindData(Guid oid)
        {
            return repo.FindData(oid);
        }

        /// <summary>
        /// save data to database.
        /// </summary>
        /// <param name="oid">attachmentContenId</param>
        /// <param name="bytes">data to save</param>
        public void SaveData(Guid oid, byte[] bytes)
        {
            repo.SaveData(oid, bytes);
        }

        /// <summary>
        /// save data to database.
        /// </summary>
        /// <param name="oid">attachmentContenId</param>
        /// <param name="bytes">data to save</param>
        public async Task SaveDataAsync(Guid oid, byte[] bytes)
        {
            await repo.SaveDataAsync(oid, bytes);
        }
        
        /// <summary>
        /// delete data from database.
        /// </summary>
        /// <param name="oid">attachmentContenId</param>
        public void DeleteData(Guid oid)
        {
            repo.DeleteData(oid);
        }
    }
}
