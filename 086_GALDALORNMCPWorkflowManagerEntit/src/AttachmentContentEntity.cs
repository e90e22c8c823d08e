/*
 * Holds an attachment's raw bytes under the OID that AttachmentEntity uses to find them. Its log
 * text reports only the byte count.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    /// <summary>
    /// Entities to model database tables
    /// </summary>
    public class AttachmentContentEntity : ILoggable
    {
        [Key]
        public Guid OID { get; set; }

        public byte[] Contents { get; set; }

        public string AdditionalData { get; set; }

        public string ToShortLog()
        {
            return ToLog();
        }

        public string ToLog()
        {
            // A null Contents counts as 0 bytes, so logging never fails on an empty row.
            var contentsSize = Contents == null ? 0 : Contents.Length;
            return $"{nameof(AttachmentContentEntity)}: OID={OID}, Contents={contentsSize}";
        }
    }
}
