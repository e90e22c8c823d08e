/*
 * Holds one MAN mass-elastic tool file as an Entity Framework row. Engine fields such as crank
 * throw, crankpin bore, cylinders and firing id are strings set through SetValue, so each change
 * raises a property notification. The raw file bytes are not kept in a field; they are reached
 * only through OriginalContentOID and a new AttachmentContentServices on every read or write.
 * LastModifiedDate is a converted view over the stored LastModifiedString. CopyPropertiesFrom
 * fills the entity from any IMANMassElasticFile and then logs the result with ToLog.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class MANMassElasticEntity :
        SimpleNotifyPropertyChangeBase, IMANMassElasticFile
    {
        /// <summary>
        /// Gives each new entity a fresh random ID by chaining to the Guid constructor.
        /// </summary>
        public MANMassElasticEntity()
            : this(Guid.NewGuid())
        { }

        /// <summary>
        /// Used by CopyPropertiesFrom for the error on a wrong input type and for the info line
        /// after a copy; NotMapped and XmlIgnore keep it out of the table and out of XML output.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        private ILogger log = new Logger();

        /// <summary>
        /// Takes the key as given; no check is made against Guid.Empty.
        /// </summary>
        public MANMassElasticEntity(Guid id)
        {
            ID = id;
        }

        /// <summary>
        /// Primary key; the setter is internal, so only this assembly can reassign it after
        /// construction, and XmlIgnore leaves it out of XML output.
        /// </summary>
        [Key]
        [XmlIgnore]
        public Guid ID { get; internal set; }

        /// <summary>
        /// Key of the attachment content holding the file bytes; Guid.Empty means no content has
        /// been saved yet, and the OriginalContent setter assigns a new key in that case.
        /// </summary>
        public Guid OriginalContentOID { get; set; }

        private string _dataFormat;
        [XmlIgnore]
        public string DataFormat
        {
            get { return _dataFormat; }
            set { SetValue(ref _dataFormat, value, "DataFormat"); }
        }

        [XmlIgnore]
        public string LastModifiedBy { get; set; }
        /// <summary>
        /// Stored text form behind LastModifiedDate, which converts through DateTimeConverter on
        /// every get and set.
        /// </summary>
        public string LastModifiedString { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public string FileType { get; set; }

        private string _crankThrow;
        public string CrankThrow
        {
            get { return _crankThrow; }
            set { SetValue(ref _crankThrow, value, "CrankThrow"); }
        }

        private string _crankpinBore;
        public string CrankpinBore
        {
            get { return _crankpinBore; }
            set { SetValue(ref _crankpinBore, value, "CrankpinBore"); }
        }

        private string _cylinders;
        public string Cylinders
        {
            get { return _cylinders; }
            set { SetValue(ref _cylinders, value, "Cylinders"); }
        }

        private string _firingId;
        public string FiringId
        {
            get { return _firingId; }
            set { SetValue(ref _firingId, value, "FiringId"); }
        }

        private string _engineType;

        [XmlIgnore]
        public string EngineType
        {
            get { return _engineType; }
            set { SetValue(ref _engineType, value, "EngineType"); }
        }

        public string AdditionalData { get; set; }

        [XmlIgnore]
        [NotMapped]
        public byte[] OriginalContent
        {
            // Each read builds a new service and looks the content up by OriginalContentOID, so
            // repeated reads go back to the store each time.
            get { return (new AttachmentContentServices()).FindData(OriginalContentOID).Contents; }
            set
            {
                // The first write creates the content key; later writes pass the same key to
                // SaveData again.
                if (OriginalContentOID == Guid.Empty)
                {
                    OriginalContentOID = Guid.NewGuid();
                }
                (new AttachmentContentServices()).SaveData(OriginalContentOID, value);
            }
        }

        [XmlIgnore]
        [NotMapped]
        public DateTime LastModifiedDate
        {
            get { return DateTimeConverter.ToDateTime(LastModifiedString); }
            set { LastModifiedString = DateTimeConverter.FromDateTime(value); }
        }

        /// <summary>
        /// Copies every descriptive field from another tool file but not ID or OriginalContentOID,
        /// so this entity keeps its own identity and content key.
        /// </summary>
        public void CopyPropertiesFrom(IToolFile toolFile, byte[] content = null)
        {
            var originalToolFile = toolFile as IMANMassElasticFile;
            // A source that is not an IMANMassElasticFile, including null, is logged and rejected
            // with a plain Exception before any field changes.
            if (originalToolFile == null)
            {
                var exception = new Exception("Cannot recognise the value as a Man Mass Elastic file.");
                log.Error(typeof(MANMassElasticEntity), exception.Message, exception);
                throw exception;
            }

            CrankpinBore = originalToolFile.CrankpinBore;
            CrankThrow = originalToolFile.CrankThrow;
            Cylinders = originalToolFile.Cylinders;
            DataFormat = originalToolFile.DataFormat;
            EngineType = originalToolFile.EngineType;
            FileName = originalToolFile.FileName;
            FileType = originalToolFile.FileType;
            FiringId = originalToolFile.FiringId;
            LastModifiedBy = originalToolFile.LastModifiedBy;
            // Goes through the LastModifiedDate setter, so the source date is reformatted into
            // LastModifiedString by DateTimeConverter.
            LastModifiedDate = originalToolFile.LastModifiedDate;
            // The content argument wins over the source's bytes, and an empty array is used when
            // both are null. For example, content null and source content null saves a zero-length
            // array under this entity's key, creating that key if it was empty.
            OriginalContent = content ?? originalToolFile.OriginalContent ?? (new byte[0]);

            this.log.Info(typeof(MANMassElasticEntity), this.ToLog() + string.Format(". Copied from {0}.", toolFile));
        }

        /// <summary>
        /// LastModifiedDate is parsed from LastModifiedString here; OriginalContent is left out, so
        /// building the log line never triggers a content lookup.
        /// </summary>
        public string ToLog()
        {
            return string.Format("MANMassElasticEntity: ID={0}, ", ID)
                + "DataFormat=" + DataFormat + ", "
                + "FileName=" + FileName + ", "
                + "FileType=" + FileType + ", "
                + "LastModifiedBy=" + LastModifiedBy + ", "
                + string.Format("LastModifiedDate={0}, ", LastModifiedDate)
                + "CrankThrow=" + CrankThrow + ", "
                + "CrankpinBore=" + CrankpinBore + ", "
                + "Cylinders=" + Cylinders + ", "
                + "FiringId=" + FiringId + ", "
                + "EngineType=" + EngineType + ", "
                + string.Format("OriginalContentOID={0}", OriginalContentOID);
        }

        public string ToShortLog()
        {
            return string.Format("MANMassElasticEntity: ID={0}, ", ID)
                + "FileName=" + FileName + ", "
                + "EngineType=" + EngineType;
        }

        /// <summary>
        /// Saves this entity through MANMassElasticServices as an Add.
        /// </summary>
        private void Save()
        {
            var service = new MANMassElasticServices();
            service.SaveMANMassElastic(this, SavingType.Add);
        }
    }
}
