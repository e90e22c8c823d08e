/*
 * Exposes an attachment entity through the IAttachment interface by forwarding every property and
 * method to one AttachmentEntity held in a private field. Each constructor fills that field
 * through a new AttachmentServices instance: a newly created attachment, one looked up by OID, or
 * one looked up from an existing IAttachment. No member adds logic of its own, so reads, writes
 * and file operations all act directly on that wrapped entity.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
    /// <summary>
    /// Setters write straight to the wrapped entity; the adapter keeps no copy of any value, so two
    /// adapters over the same entity object see each other's changes.
    /// </summary>
    public class AttachmentEntityAdapter : IAttachment
    {
        #region Constructors

        ///<summary>
        ///Creates an entity adapter. 
        ///</summary>
        public AttachmentEntityAdapter()
        {
            _attachmentEntity = new AttachmentServices().CreateAttachment();
        }

        ///<summary>
        ///Creates an entity adapter that is attached to the entity according to given oid. 
        ///</summary>
        public AttachmentEntityAdapter(Guid oid)
        {
            _attachmentEntity = new AttachmentServices().FindAttachment(oid);
        }

        ///<summary>
        ///Creates an entity adapter that is attached to the aatachment. 
        ///</summary>
        public AttachmentEntityAdapter(IAttachment att)
        {
            _attachmentEntity = new AttachmentServices().FindAttachment(att);
        }

        #endregion

        #region Non-public members

        #region (Fields)

        /// <summary>
        /// The only state of the adapter; every member dereferences it, so it must have been set by
        /// a constructor before any property or method is used.
        /// </summary>
        private AttachmentEntity _attachmentEntity;

        #endregion

        #endregion

        #region Public members

        #region (Properties)

        public byte[] Data
        {
            get { return _attachmentEntity.Data; }
            set { _attachmentEntity.Data = value; }
        }

        public string Description
        {
            get { return _attachmentEntity.Description; }
            set { _attachmentEntity.Description = value; }
        }

        public string DisplayName
        {
            get { return _attachmentEntity.DisplayName; }
            set { _attachmentEntity.DisplayName = value; }
        }

        public string FileName
        {
            get { return _attachmentEntity.FileName; }
            set { _attachmentEntity.FileName = value; }
        }

        /// <summary>
        /// Read-only here: the path comes from the entity and the adapter offers no way to change
        /// it.
        /// </summary>
        public string FilePath
        {
            get {return _attachmentEntity.FilePath;}
        }

        public bool IsOpen
        {
            get { return _attachmentEntity.IsOpen; }
            set { _attachmentEntity.IsOpen = value; }
        }

        public DateTime LastModified
        {
            get { return _attachmentEntity.LastModified; }
            set { _attachmentEntity.LastModified = value; }
        }

        public string ModifiedBy
        {
            get { return _attachmentEntity.ModifiedBy; }
            set { _attachmentEntity.ModifiedBy = value; }
        }

        /// <summary>
        /// Read-only, so the identifier used by the OID constructor to locate the entity cannot be
        /// changed through the adapter.
        /// </summary>
        public Guid OID
        {
            get { return _attachmentEntity.OID; }
        }

        public bool ReadOnly
        {
            get { return _attachmentEntity.ReadOnly; }
            set { _attachmentEntity.ReadOnly = value; }
        }

        #endregion
        #region (Methods)

        public FileInfo Download()
        {
            return _attachmentEntity.Download();
        }

        public Process Open(out string watchfile, out string message)
        {
            return _attachmentEntity.Open(out watchfile, out message);
        }

        /// <summary>
        /// Awaiting the entity's task means any exception raised while saving is rethrown to
        /// whoever awaits this method.
        /// </summary>
        public async Task SaveDataAsync(byte[] data)
        {
            await _attachmentEntity.SaveDataAsync(data);
        }

        #endregion

        #endregion
    }
}
