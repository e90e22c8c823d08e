/*
 * Represents an attachment's metadata row, while its bytes live in a separate content store
 * reached through AttachmentContentServices under the same OID. Data is loaded on first read and
 * cached in _data, and every save writes the cache first and then the store. The parent tree
 * object is likewise fetched on first access from parentTreeObjectID. The copy methods clone
 * metadata and bytes from another IAttachment. Download hands the OID, file name and bytes to
 * Utility.Download, and Open passes that result to Utility.OpenAttachment.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    /// <summary>
    /// Entities to model database tables
    /// </summary>
    public class AttachmentEntity : SimpleNotifyPropertyChangeBase, IAttachment, ILoggable
    {
        private string _description;
        private string _displayName;
        private string _fileName;
        /// <summary>
        /// Cache of the attachment bytes; null means not loaded yet, so the next Data read queries
        /// the content store.
        /// </summary>
        [NotMapped]
        private byte[] _data;

        [NotMapped]
        private ILogger log = new Logger();
        /// <summary>
        /// Each new attachment gets a fresh OID and the current time; the OID also keys the content
        /// row, so it must exist before any save.
        /// </summary>
        public AttachmentEntity()
        {
            OID = Guid.NewGuid();
            LastModified = DateTime.Now;
        }

        /// <summary>
        /// If the file is missing, the object stays empty, with no name or data, and no error is
        /// raised. Otherwise the bytes are stored before the names are set.
        /// </summary>
        public AttachmentEntity(string filename)
            : this()
        {
            if (!File.Exists(filename))
                return;

            SaveData(filename);
            FileName = filename;
            // DisplayName drops the folder and extension, so "reports/plan.pdf" gives "plan",
            // while FileName keeps the full path.
            DisplayName = Path.GetFileNameWithoutExtension(filename);
        }

        /// <summary>
        /// This constructor does not chain to this(), so it assigns OID itself; that must happen
        /// before CopyPropertiesFrom, whose SaveData writes under this OID.
        /// </summary>
        public AttachmentEntity(IAttachment other)
        {
            OID = Guid.NewGuid();
            LastModified = DateTime.Now;

            CopyPropertiesFrom(other);
        }

        #region Properties
        [Key]
        public Guid OID { get; set; }

        public Guid ScopeOID { get; set; }

        public string Description
        {
            get => _description;
            set => SetValue(ref _description, value, nameof(Description));
        }

        public string DisplayName
        {
            get => _displayName;
            set => SetValue(ref _displayName, value, nameof(DisplayName));
        }

        public string FileName
        {
            get => _fileName;
            set => SetValue(ref _fileName, value, nameof(FileName));
        }

        public bool IsOpen { get; set; }

        public string LastModifiedString { get; set; }

        public string ModifiedBy { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Key of the parent tree object, kept in step by the ParentTreeObject setter and used for
        /// its first load.
        /// </summary>
        public Guid parentTreeObjectID { get; set; }

        public string BaseAdditionalData { get; set; }

        [NotMapped]
        public byte[] Data
        {
            get
            {
                // get data from database
                if (_data == null)
                {
                    var content = new AttachmentContentServices(null).FindData(OID);
                    if (content != null)
                    {
                        _data = content.Contents;
                    }
                }
                return _data;
            }

            set
            {
                // This compares references: assigning the same array after editing it in place
                // skips the save, while a new array with equal bytes is still saved.
                if (value != _data)
                    SaveData(value);
            }
        }

        [NotMapped]
        public string FilePath => Path.GetDirectoryName(FileName);

        [NotMapped]
        private TreeObjectEntity parentTreeObject { get; set; }

        [NotMapped]
        public TreeObjectEntity ParentTreeObject
        {
            get
            {
                // If the lookup returns null, the next access tries again.
                if (parentTreeObject == null)
                {
                    parentTreeObject = new TreeObjectServices(null).FindTreeObject(parentTreeObjectID, false);
                }
                return parentTreeObject;
            }

            set
            {
                // Assigning null clears only the cached object and keeps the old
                // parentTreeObjectID, so the next get reloads that same parent.
                parentTreeObject = value;
                if (value != null)
                    parentTreeObjectID = value.OID;
            }
        }

        /// <summary>
        /// This value is persisted only through LastModifiedString and is converted by
        /// DateTimeConverter on every get and set.
        /// </summary>
        [NotMapped]
        public DateTime LastModified
        {
            get { return DateTimeConverter.ToDateTime(LastModifiedString); }
            set { LastModifiedString = DateTimeConverter.FromDateTime(value); }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The cache is set before the write. If the write throws, the error is only logged and
        /// Data keeps returning the new bytes; ReloadData re-reads what the store holds.
        /// </summary>
        public void SaveData(byte[] data)
        {
            try
            {
                _data = data;
                new AttachmentContentServices(null).SaveData(OID, _data);
            }
            catch (Exception exc)
            {
                log.Error(typeof(AttachmentEntity), "Failed to store blob data into database", exc);
            }
        }

        /// <summary>
        /// This replaces the cache with the stored bytes, or with null when no row exists, which
        /// makes the next Data read query again.
        /// </summary>
        public void ReloadData()
        {
            try
            {
                _data = new AttachmentContentServices(null).FindData(OID)?.Contents;
            }
            catch (Exception exc)
            {
                log.Error(typeof(AttachmentEntity), "Failed to reload blob data from database", exc);
            }
        }

        /// <summary>
        /// Unlike SaveData, this logs the failure and then rethrows it to the caller.
        /// </summary>
        public async Task SaveDataAsync(byte[] data)
        {
            try
            {
                _data = data;
                await new AttachmentContentServices(null).SaveDataAsync(OID, _data);
            }
            catch (Exception exc)
            {
                log.Error(typeof(AttachmentEntity), "Failed to store blob data into database", exc);
                throw;
            }
        }

        /// <summary>
        /// A failure is only logged, so the caller gets no sign that the delete did not happen.
        /// </summary>
        public void Delete()
        {
            try
            {
                var attachmentServices = new AttachmentServices(null);
                attachmentServices.DeleteAttachment(this);
            }
            catch (Exception exc)
            {
                log.Error(typeof(AttachmentEntity), "Failed to delete attachment data in database", exc);
            }
        }

        /// <summary>
        /// Reading Data may trigger the database load; any exception gives null after logging.
        /// </summary>
        public FileInfo Download()
        {
            try
            {
                return Utility.Download(OID, FileName, Data);
            }
            catch (Exception exc)
            {
                log.Error(typeof(AttachmentEntity), "Failed to download attachment data from database", exc);
            }

            return null;
        }

        public Process Open(out string watchfile, out string message)
        {
            try
            {
                // A failed Download yields null, which is still passed to OpenAttachment.
                return Utility.OpenAttachment(Download(), out watchfile, out message);
            }
            catch (Exception exc)
            {
                // The catch assigns both out parameters, so every path leaves them set; the caller
                // sees a fixed message and a null watch file.
                message = "Cannot open attachment.";
                watchfile = null;
                log.Error(typeof(AttachmentEntity), message, exc);
            }

            return null;
        }

        /// <summary>
        /// This copies the descriptive fields but resets the state fields to defaults: closed,
        /// writable, current time and empty ModifiedBy.
        /// </summary>
        public virtual void CopyPropertiesFrom(IAttachment other)
        {
            Description = other.Description;
            DisplayName = other.DisplayName;
            FileName = other.FileName;
            IsOpen = false;  // set to default value :: false
            LastModified = DateTime.Now;    // set to default value :: DateTime.Now
            ModifiedBy = string.Empty;      // set to default value :: string.Empty;
            ReadOnly = false;   // set to default value :: false

            // Only an AttachmentEntity source shares its parent, and that goes through the private
            // property, leaving parentTreeObjectID unchanged.
            if (other is AttachmentEntity att)
            {
                // copy parent tree object
                parentTreeObject = att.ParentTreeObject;
            }

            // Reading other.Data may load the source's bytes from the store; they are then written
            // under this attachment's OID.
            if (other.Data != null)
            {
                SaveData(other.Data);
            }

            log.Info(typeof(AttachmentEntity), this.ToLog() +  $" is copied from {other}");
        }

        /// <summary>
        /// Unlike the other overload, this keeps the source's state fields, maps a null ModifiedBy
        /// to empty and copies no parent.
        /// </summary>
        public virtual void CopyPropertiesFrom(IAttachment other, MachineryDataModel model)
        {
            Description = other.Description;
            DisplayName = other.DisplayName;
            FileName = other.FileName;
            IsOpen = other.IsOpen;
            LastModified = other.LastModified;
            ModifiedBy = other.ModifiedBy ?? string.Empty;
            ReadOnly = other.ReadOnly;

            if (other.Data != null)
            {
                SaveData(other.Data);
            }

            log.Info(typeof(AttachmentEntity), this.ToLog() +  $" is copied from {other}");
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public virtual string ToShortLog()
        {
            return $"{nameof(AttachmentEntity)}: OID={OID}, DisplayName={DisplayName}, FileName={FileName}";
        }

        /// <summary>
        /// Reading Data here can hit the database, so ToShortLog is the form to use when no load is
        /// wanted.
        /// </summary>
        public virtual string ToLog()
        {
            var dataSize = Data == null ? 0 : Data.Length;
            return $"{nameof(AttachmentEntity)}: OID={OID}, " +
                   $"DisplayName={DisplayName}, " +
                   $"FileName={FileName}, " +
                   $"IsOpen={IsOpen}, " +
                   $"LastModified={LastModified}, " +
                   $"ModifiedBy={ModifiedBy}, " +
                   $"ReadOnly={ReadOnly}, " +
                   $"parentTreeObjectID={parentTreeObjectID}, " +
                   $"Data={dataSize}";
        }

        /// <summary>
        /// Both read and store failures are logged with the file name and swallowed. If the read
        /// fails, _data keeps its earlier value, which is null when called from the constructor.
        /// </summary>
        private void SaveData(string filename)
        {
            try
            {
                _data = File.ReadAllBytes(filename);
                new AttachmentContentServices(null).SaveData(OID, _data);
            }
            catch (Exception exc)
            {
                log.Error(typeof(AttachmentEntity), "Failed to store File content into database. Please check the accessibility of File : " + filename, exc);
            }
        }
        #endregion

    }
}
