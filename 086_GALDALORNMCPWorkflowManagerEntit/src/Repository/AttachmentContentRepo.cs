/*
 * Stores and reads the binary content of attachments, keyed by the attachment OID, through one
 * MachineryDataModel context held in a static field and so shared by every instance of this class.
 * The parameterless constructor registers that context only when none exists yet, while the other
 * constructor and ResetModel replace it for all instances at once. SaveData, SaveDataAsync and
 * AddData each insert a row when the OID is not found and otherwise overwrite its contents, then
 * save. FindData returns a copy read from the database that the context does not track.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    using Common.Logger;

    using System;
    using System.Linq;
    using System.Threading.Tasks;

    public class AttachmentContentRepo
    {
        /// <summary>
        /// Every method assumes this is non-null; it is set by either constructor or by ResetModel.
        /// </summary>
        private static MachineryDataModel model;

        private ILogger log = new Logger();

        public AttachmentContentRepo()
        {
            if (model == null)
            {
                model = MachineryDataModel.Register();
            }            
        }

        /// <summary>
        /// Overwrites the shared context even when one is already registered; the earlier context
        /// is not unregistered here.
        /// </summary>
        public AttachmentContentRepo(MachineryDataModel model1)
        {
            model = model1;
        }

        public void SaveData(Guid oid, byte[] content)
        {
            string mes = null;
            // Find returns an instance the context already tracks before querying the database, so
            // an instance detached by FindData is loaded again here.
            AttachmentContentEntity existed = model.AttachmentContents.Find(oid);
            if (existed != null)
            {
                existed.Contents = content;
                mes = "Attachment [" + existed.ToLog() + "] is updated.";
            }
            else
            {
                existed = model.AttachmentContents.Create();
                existed.OID = oid;
                existed.Contents = content;
                model.AttachmentContents.Add(existed);
                mes = "Attachment [" + existed.ToLog() + "] is added.";
            }

            model.SaveChanges();

            log.Info(typeof(AttachmentContentRepo), mes);
        }

        /// <summary>
        /// Save attachment data asynchronously to database.
        /// </summary>
        /// <param name="oid">The attachment OID.</param>
        /// <param name="content">The binary content.</param>
        /// <returns>An async task.</returns>
        public async Task SaveDataAsync(Guid oid, byte[] content)
        {
            // Failures from the lookup or the save are logged and then rethrown unchanged, so
            // callers still see the exception; only the save itself is awaited.
            try
            {
                string mes = null;
                AttachmentContentEntity existed = model.AttachmentContents.Find(oid);
                if (existed != null)
                {
                    existed.Contents = content;
                    mes = "Attachment [" + existed.ToLog() + "] is updated asynchronously.";
                }
                else
                {
                    existed = model.AttachmentContents.Create();
                    existed.OID = oid;
                    existed.Contents = content;
                    model.AttachmentContents.Add(existed);
                    mes = "Attachment [" + existed.ToLog() + "] is added asynchronously.";
                }

                await model.SaveChangesAsync();

                log.Info(typeof(AttachmentContentRepo), mes);
            }
            catch (Exception ex)
            {
                log.Error(typeof(AttachmentContentRepo), "Error saving attachment data asynchronously.", ex);
                throw;
            }
        }

        public AttachmentContentEntity FindData(Guid oid)
        {
            // Detaching any locally tracked copy first means a later Find for this OID reads the
            // row again, and unsaved edits to that copy are dropped from the context.
            AttachmentContentEntity existed = model.AttachmentContents.Local.FirstOrDefault(c => c.OID == oid);
            if (existed != null)
            {
                model.Entry(existed).State = System.Data.Entity.EntityState.Detached;
            }

            // AsNoTracking returns a copy the context does not follow, so changing it has no
            // effect on the next SaveChanges; the result is null when no row has this OID.
            return model.AttachmentContents.AsNoTracking().FirstOrDefault(c => c.OID == oid);            
        }

        /// <summary>
        /// A newly created row gets the given oid here, as in SaveData.
        /// </summary>
        public void AddData(Guid oid, byte[] content)
        {
            AttachmentContentEntity existed = model.AttachmentContents.Find(oid);
            if (existed == null)
            {
                existed = model.AttachmentContents.Create();
                existed.OID = oid;
                model.AttachmentContents.Add(existed);
            }

            existed.Contents = content;
            model.SaveChanges();
            // A null content logs an empty size, because a null argument formats as nothing;
            // content of 2048 bytes logs size = 2048.
            log.Info(typeof(AttachmentContentRepo), string.Format("Attachment [  {0} ] is updated with new Content of size = {1}.", existed.ToLog(), content ==null? (int?) null : content.Length));
        }

        public void DeleteData(Guid oid)
        {
            AttachmentContentEntity existed = model.AttachmentContents.Find(oid);
            if (existed != null)
            {
                // Remove only marks the row in the shared context; it is written by the next
                // SaveChanges on that context, such as the one in SaveData.
                model.AttachmentContents.Remove(existed);
                log.Info(typeof( AttachmentContentRepo), "Attachment data is deleted from database.");
            }
        }

        public void ResetModel()
        {
            if (model != null)
            {
                // Unregistering before registering a new context swaps it for every instance of
                // this class.
                MachineryDataModel.Unregister(model);
            }

            model = MachineryDataModel.Register();
        }
    }
}
