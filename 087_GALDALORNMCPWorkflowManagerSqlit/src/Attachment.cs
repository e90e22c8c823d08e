/*
 * Holds an attachment's bytes and metadata in memory for the sqlite mode, identified by a Guid
 * fixed at construction. Members that would need a file on disk or an open process throw
 * NotSupportedException instead. SaveDataAsync stores new bytes and logs any failure rather than
 * passing it to the caller.
 */
using GALDALOR.NMCP.WorkflowManager.Models;

using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class Attachment : IAttachment
    {
        /// <summary>
        /// OID has a private setter, so the constructor is the only place it is assigned.
        /// </summary>
        public Attachment(System.Guid oid)
        {
            this.OID = oid;
        }

        public byte[] Data { get; set; }

        public string Description { get; set; }

        public string DisplayName { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Reading FilePath always throws, as do IsOpen, ReadOnly, Download and Open.
        /// </summary>
        public string FilePath
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        public bool IsOpen
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public System.DateTime LastModified { get; set; }

        public string ModifiedBy { get; set; }

        public System.Guid OID { get; private set; }

        public bool ReadOnly
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public FileInfo Download()
        {
            throw new System.NotSupportedException();
        }

        public System.Diagnostics.Process Open(out string watchfile, out string message)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// The array is assigned by reference on a pool thread. Exceptions are caught and logged,
        /// so an awaiting caller never sees a failed save.
        /// </summary>
        public async Task SaveDataAsync(byte[] data)
        {
            try
            {
                await Task.Run(() => 
                {
                    this.Data = data;
                });
            }
            catch (System.Exception ex)
            {
                GALDALOR.NMCP.Common.Logger.Logger logger = new GALDALOR.NMCP.Common.Logger.Logger();
                logger.Error(typeof(Attachment), "Error saving attachment data in sqlite mode.", ex);
            }
        }
    }
}
