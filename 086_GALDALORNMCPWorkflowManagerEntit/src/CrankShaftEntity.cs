/*
 * Stores a crank shaft file's metadata as a mapped entity, while its binary content lives in
 * AttachmentContentServices under OriginalContentOID and its modification date is kept as text in
 * LastModifiedString. OriginalContent and LastModifiedDate convert between these stored forms and
 * the values callers use. CopyPropertiesFrom takes another ICrankShaftFile, copies its fields and
 * content, and logs the result; DrawingNo and CrankShaftType are set through the base class's
 * SetValue.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class CrankShaftEntity : SimpleNotifyPropertyChangeBase, ICrankShaftFile, ILoggable
    {
        private string _drawingNo;


        /// <summary>
        /// Excluded from mapping and XML serialization; each instance creates its own Logger.
        /// </summary>
        [NotMapped] [XmlIgnore] private ILogger log = new Logger();


        private string _crankShaftType;

        public CrankShaftEntity(Guid id)
        {
            ID = id;
        }

        public CrankShaftEntity() : this(Guid.NewGuid())
        {
        }


        /// <summary>
        /// The setter is internal, so outside the assembly an ID comes only from a constructor.
        /// </summary>
        [Key]
        [XmlIgnore]
        public Guid ID { get; internal set; }

        public Guid OriginalContentOID { get; set; }


        [XmlIgnore] public string DataFormat { get; set; }


        [XmlIgnore] public string FileName { get; set; }


        [XmlIgnore] public string FileType { get; set; }


        [XmlIgnore] public string LastModifiedBy { get; set; }


        /// <summary>
        /// Persisted text form of LastModifiedDate; read and write the date through that property.
        /// </summary>
        public string LastModifiedString { get; set; }

        public string DrawingNo
        {
            get => _drawingNo;
            set => SetValue(ref _drawingNo, value, nameof(DrawingNo));
        }

        public string CrankShaftType
        {
            get => _crankShaftType;
            set => SetValue(ref _crankShaftType, value, nameof(CrankShaftType));
        }

        [XmlIgnore] public string EngineType { get; set; }


        public string AdditionalData { get; set; }


        [XmlIgnore]
        [NotMapped]
        public byte[] OriginalContent
        {
            // Each read fetches the bytes from the store; nothing is cached on the entity.
            get => new AttachmentContentServices(null).FindData(OriginalContentOID).Contents;
            set
            {
                // The first write assigns a key, so this write and all later writes and reads
                // share the same stored record.
                if (OriginalContentOID == Guid.Empty)
                {
                    OriginalContentOID = Guid.NewGuid();
                }

                new AttachmentContentServices(null).SaveData(OriginalContentOID, value);
            }
        }


        [XmlIgnore]
        [NotMapped]
        public DateTime LastModifiedDate
        {
            get => DateTimeConverter.ToDateTime(LastModifiedString);
            set => LastModifiedString = DateTimeConverter.FromDateTime(value);
        }


        /// <summary>
        /// Throws after logging when the source is not an ICrankShaftFile. ID, OriginalContentOID
        /// and AdditionalData are not copied, so this entity keeps its own content key.
        /// </summary>
        public void CopyPropertiesFrom(IToolFile toolFile, byte[] content = null)
        {
            var csFile = toolFile as ICrankShaftFile;

            if (csFile == null)
            {
                var e = new Exception("Cannot recognise the value as a crank shaft file");
                log.Error(typeof(CrankShaftEntity), e.Message, e);
                throw e;
            }

            CrankShaftType = csFile.CrankShaftType;
            DataFormat = csFile.DataFormat;
            DrawingNo = csFile.DrawingNo;
            EngineType = csFile.EngineType;
            FileName = csFile.FileName;
            FileType = csFile.FileType;
            LastModifiedBy = csFile.LastModifiedBy;
            LastModifiedDate = csFile.LastModifiedDate;
            // Content is chosen in order: the explicit argument, then the source's
            // OriginalContent, then an empty array, so some bytes are always written.
            OriginalContent = content ?? csFile.OriginalContent ?? new byte[0];

            // content?.Length logs as blank when the bytes came from the source rather than from
            // the argument.
            log.Info(typeof(CrankShaftEntity), ToLog() +
                                               $" with content size = {content?.Length} properties are copied from [{toolFile}].");
        }


        public string ToShortLog()
        {
            return $"CrankShaftEntity: ID={ID}, " +
                   "CrankShaftType=" + CrankShaftType +
                   ", FileName=" + FileName;
        }


        public string ToLog()
        {
            return $"CrankShaftEntity: ID={ID}, " +
                   "DrawingNo=" + DrawingNo +
                   ", CrankShaftType=" + CrankShaftType +
                   ", EngineType=" + EngineType +
                   ", FileName=" + FileName +
                   ", FileType=" + FileType +
                   ", LastModifiedBy=" + LastModifiedBy +
                   $", LastModifiedDate={LastModifiedDate}, " +
                   $"OriginalContentOID={OriginalContentOID}, " +
                   "DataFormat=" + DataFormat;
        }

        /// <summary>
        /// Saves this entity through CrankShaftServices as an edit.
        /// </summary>
        private void Save()
        {
            new CrankShaftServices().SaveCrankShaft(this, SavingType.Edit);
        }
    }
}
