/*
 * Creates, copies, looks up, updates and deletes attachment rows through a MachineryDataModel kept
 * in a static field of AttachmentRepoBase, so every instance of a class built on that base works
 * on the same context. The base constructor registers a context only when none exists; the
 * constructor taking a model runs it first and then overwrites the field, and ResetModel swaps the
 * context for all of them. Most writers call SaveChanges themselves. FindAttachment detaches any
 * cached copies of the attachment and its content before attaching a fresh one read from the
 * database.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    using Common.Logger;

    using Models;

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public class AttachmentRepo : AttachmentRepoBase
    {
        private ILogger log = new Logger();

        public AttachmentRepo()
            : base()
        {

        }

        /// <summary>
        /// The base constructor runs first and may register a context, which this assignment then
        /// replaces without unregistering it.
        /// </summary>
        public AttachmentRepo(MachineryDataModel model1)
        {
            AttachmentRepoBase.model = model1;
        }

        public AttachmentEntity CreateAttachment()
        {
            // The blank row is saved right away, so it exists in the database before the caller
            // fills any field.
            AttachmentEntity newAttachment = model.Attachments.Create();
            model.Attachments.Add(newAttachment);
            model.SaveChanges();
            log.Info(typeof(AttachmentRepo), "Created a blank attachment in database.");
            return newAttachment;
        }

        public AttachmentEntity CreateAttachment(string filename, string attachmentname=null)
        {
            AttachmentEntity newAttachment = model.Attachments.Create();
            newAttachment.FileName = filename;
            // An empty or null display name falls back to the file name: ("a.pdf", "") gives
            // DisplayName a.pdf.
            newAttachment.DisplayName = string.IsNullOrEmpty(attachmentname)? filename : attachmentname;
            model.Attachments.Add(newAttachment);
            model.SaveChanges();
            log.Info(typeof(AttachmentRepo), "New attachment "+filename+" is created in database.");
            return newAttachment;
        }

        public void AddAttachment(AttachmentEntity entity)
        {
            AttachmentEntity existedNew = model.Attachments.Find(entity.OID);
            // When the OID already exists the given entity is not added, yet SaveChanges still
            // runs and writes whatever else is pending in the shared context.
            if (existedNew == null)
            {
                model.Attachments.Add(entity);
            }

            model.SaveChanges();
            log.Info(typeof(AttachmentRepo), entity?.ToLog() + " is added in database.");
        }

        public AttachmentEntity DuplicateAttachment(IAttachment entity)
        {
            // The source must already exist in the database, otherwise null is returned; the new
            // row copies its properties from the passed object, not from the stored row.
            AttachmentEntity existed = model.Attachments.Find(entity.OID);
            if (existed == null)
            {
                return null;
            }
            existed =  model.Attachments.Create();
            existed.CopyPropertiesFrom(entity);
            model.Attachments.Add(existed);
            model.SaveChanges();
            log.Info(typeof(AttachmentRepo), existed.ToLog() + string.Format( " is copied in database from {0}.",entity));
            return existed;
        }

        public AttachmentEntity CopyAttachment(Guid existedOID)
        {
            // Unlike DuplicateAttachment, the copy is taken from the stored row looked up by this
            // OID.
            AttachmentEntity existed = model.Attachments.Find(existedOID);
            if (existed == null)
            {
                return null;
            }

            AttachmentEntity newOne = model.Attachments.Create();
            newOne.CopyPropertiesFrom(existed);
            model.Attachments.Add(newOne);
            model.SaveChanges();
            log.Info(typeof(AttachmentRepo), newOne.ToLog() + " is copied in database.");
            return newOne;            
        }

        public AttachmentEntity FindAttachment(Guid oid)
        {
            // Tracked copies of the attachment and of its content with the same OID are detached
            // first, so the query below and later Find calls see database values, and unsaved
            // edits to those copies are discarded.
            AttachmentEntity found = model.Attachments.Local.FirstOrDefault(a => a.OID == oid);
            if (found != null)
            {
                model.Entry(found).State = EntityState.Detached;
            }

            AttachmentContentEntity content = model.AttachmentContents.Local.FirstOrDefault(c => c.OID == oid);
            if (content != null)
            {
                model.Entry(content).State = EntityState.Detached;
            }

            AttachmentEntity entity = model.Attachments.AsNoTracking().FirstOrDefault(a => a.OID == oid);
            if (entity != null)
            {
                // Attaching makes the fresh copy tracked and unchanged, so edits to it are saved
                // by a later SaveChanges; ReloadData then runs on the tracked instance.
                model.Attachments.Attach(entity);
                entity.ReloadData();
            }

            return entity;
        }

        public void DeleteAttachment(AttachmentEntity entity)
        {
            AttachmentEntity existedNew = model.Attachments.Find(entity.OID);
            if (existedNew != null)
            {
                // The display name is read before Remove so it can still be logged after the row
                // is gone.
                string name = existedNew.DisplayName;
                model.Attachments.Remove(existedNew);
                model.SaveChanges();
                log.Info(typeof(AttachmentRepo), "Attachment " + name + " is deleted in database.");
            }
        }

        public void UpdateAttachment(AttachmentEntity entity)
        {
            AttachmentEntity existedNew = model.Attachments.Find(entity.OID);
            // A missing OID makes this a silent no-op; nothing is added.
            if (existedNew != null)
            {
                existedNew.CopyPropertiesFrom(entity);
                model.SaveChanges();

                log.Info(typeof(AttachmentRepo), existedNew.ToLog() + " is updated in database.");
            }
        }

        public void SaveAttachment(AttachmentEntity entity)
        {
            if (entity == null)
            {
                return;
            }

            // existedNew stays null for an insert, and that is checked again after saving to pick
            // the log message.
            AttachmentEntity existedNew = model.Attachments.Find(entity.OID);
            if (existedNew == null)
            {
                model.Attachments.Add(entity);
            }
            else
            {
                existedNew.CopyPropertiesFrom(entity);
            }

            model.SaveChanges();
            if (existedNew == null)
            {
                log.Info(typeof(AttachmentRepo), entity.ToLog() + " is added in database.");
            }
            else
            {
                log.Info(typeof(AttachmentRepo), existedNew.ToLog() + " is saved in database.");
            }
        }

        public IList<AttachmentEntity> FindAttachmentsInScope(Guid scopeId, bool includeDrawings=false)
        {
            // With includeDrawings true, every attachment in the scope is returned; with false,
            // DrawingEntity rows are left out.
            return model.Attachments.Where(a => a.ScopeOID == scopeId && (includeDrawings ||  !(a is DrawingEntity))).ToList();
        }

        public void ResetModel()
        {
            if (model != null)
            {
                MachineryDataModel.Unregister(model);
            }

            model = MachineryDataModel.Register();
        }
    }

    /// <summary>
    /// Holds the context shared by all its subclasses; the internal constructor keeps an existing
    /// context and registers one only when the field is null.
    /// </summary>
    public class AttachmentRepoBase
    {
        protected static MachineryDataModel model;

        internal AttachmentRepoBase()
        {
            if (model == null)
            {
                model = MachineryDataModel.Register();
            }
        }
    }
}
