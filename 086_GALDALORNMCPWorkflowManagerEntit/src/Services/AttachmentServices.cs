using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    /// <summary>
    /// Thin wrapper over AttachmentRepo; passing a model shares that context, otherwise the repo
    /// uses its own.
    /// </summary>
    public class AttachmentServices
    {
        private AttachmentRepo repo;

        public AttachmentServices(MachineryDataModel model = null)
        {
            this.repo = model == null ? new AttachmentRepo() : new AttachmentRepo(model);
        }

        /// <summary>
        /// find attachment from database.
        /// </summary>
        /// <param name="attachmentOID">attachment ID</param>
        /// <returns>attachmentEntity</returns>
        public AttachmentEntity FindAttachment(Guid attachmentOID)
        {
            return this.repo.FindAttachment(attachmentOID);
        }

        /// <summary>
        /// find attachment from database.
        /// </summary>
        /// <param name="att">attachment</param>
        /// <returns>attachmentEntity</returns>
        public AttachmentEntity FindAttachment(IAttachment att)
        {
            // The attachment must not be null, since its OID is read directly.
            return FindAttachment(att.OID);
        }

        public AttachmentEntity DuplicateAttachment(IAttachment att)
        {
            return this.repo.DuplicateAttachment(att);
        }

        /// <summary>
        /// find attachments from database.
        /// </summary>
        /// <param name="attachmentOIDs">a list of Guid.</param>
        /// <returns>a list of AttachmentEntity</returns>
        public IList<AttachmentEntity> FindAttachments(IEnumerable<Guid> attachmentOIDs)
        {
            // One lookup per OID, in input order; entries that are not found are added as whatever
            // FindAttachment returns.
            var result = new List<AttachmentEntity>();
            foreach (var oid in attachmentOIDs)
            {
                result.Add(FindAttachment(oid));
            }

            return result;
        }

        /// <summary>
        /// save attachment to DB.
        /// </summary>
        /// <param name="attachment">attachment to save</param>
        public void UpdateAttachment(AttachmentEntity attachment)
        {
            this.repo.UpdateAttachment(attachment);
        }

        /// <summary>
        /// delete attachment from DB.
        /// </summary>
        /// <param name="attachment">attachment to delete</param>
        public void DeleteAttachment(AttachmentEntity attachment)
        {
            this.repo.DeleteAttachment(attachment);
        }

        /// <summary>
        /// create an AttachmentEntity based on existed file.
        /// </summary>
        /// <param name="filename">existed file.</param>
        /// <returns>AttachmentEntity</returns>
        public AttachmentEntity CreateAttachment(string filename, string attachmentname = null)
        {
            return repo.CreateAttachment(filename, attachmentname);
        }

        /// <summary>
        /// create an empty attachmentEntity
        /// </summary>
        /// <returns>a new AttachmentEntity</returns>
        public AttachmentEntity CreateAttachment()
        {
            return repo.CreateAttachment();
        }

        /// <summary>
        /// add attachmentEntity to db.
        /// </summary>
        /// <param name="attachment">AttachmentEntity</param>
        public void AddAttachment(AttachmentEntity attachment)
        {
            repo.AddAttachment(attachment);
        }

        /// <summary>
        /// copy an existed attachment to a new attachment and insert it to DB.
        /// </summary>
        /// <param name="existedOID">attachmentOID</param>
        /// <returns>AttachmentEntity</returns>
        public AttachmentEntity CopyAttachment(Guid existedOID)
        {
            return repo.CopyAttachment(existedOID);
        }

        /// <summary>
        /// The method is to find all the Attachments with the given scope ID.
        /// </summary>
        /// <param name="scopeId">the Scope ID</param>
        /// <returns>return a list of attachments which is in the given scope.</returns>
        public IList<AttachmentEntity> FindAttachmentsInScope(Guid scopeId)
        {
            // Passes false as the second repo argument for every scope query made through this
            // service.
            return this.repo.FindAttachmentsInScope(scopeId, false);
        }

        public void SaveAttachment(AttachmentEntity attachment)
        {
            this.repo.SaveAttachment(attachment);
        }
    }
}
