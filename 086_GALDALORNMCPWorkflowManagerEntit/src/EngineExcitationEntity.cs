/*
 * Stores an engine excitation file's metadata as a mapped entity, with two payloads held in
 * AttachmentContentServices: the original binary under OriginalContentOID and a UTF-8 text file
 * under NauticusFileOID. OriginalContent, NauticusFile and LastModifiedDate convert between these
 * stored forms and the values callers use, and the two payload properties fetch or save on every
 * access. CopyPropertiesFrom fills the entity from another IEngineExcitationFile, takes each
 * payload from an explicit argument or from the source, and logs the copy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using System.Timers;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Utilities;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class EngineExcitationEntity : Excitation, IEngineExcitationFile
    {
        private string _engineType;
        private string _engineFamily;
        private string _engineMark;
        /// <summary>
        /// New entities start with "Single fuel" until FuelMode is set.
        /// </summary>
        private string _fuelMode = "Single fuel";

        [NotMapped] [XmlIgnore] private ILogger log = new Logger();
        
        /// <summary>
        /// A new entity is its own original, so IDOriginal starts equal to the generated ID.
        /// </summary>
        public EngineExcitationEntity()
        {
            ID = Guid.NewGuid();
            IDOriginal = ID;
        }


        /// <summary>
        /// Keeps the given ID but leaves IDOriginal as Guid.Empty until it is assigned.
        /// </summary>
        public EngineExcitationEntity(Guid guid)
        {
            ID = guid;
        }
        
        [Key]
        [XmlIgnore]
        public Guid ID { get; internal set; }

        public Guid OriginalContentOID { get; set; }


        [XmlIgnore] public string FileType { get; set; }


        [XmlIgnore] public string FileName { get; set; }

        [XmlIgnore] public string DataFormat { get; set; }

        [XmlIgnore]
        public string EngineType
        {
            get => _engineType;
            set => SetValue(ref _engineType, value, nameof(EngineType));
        }

        [XmlIgnore] public string LastModifiedBy { get; set; }

        public string LastModifiedString { get; set; }

        public string EngineFamily
        {
            get => _engineFamily;
            set => SetValue(ref _engineFamily, value, nameof(EngineFamily));
        }

        public string EngineMark
        {
            get => _engineMark;
            set => SetValue(ref _engineMark, value, nameof(EngineMark));
        }


        public string FileNameOriginal { get; set; }

        public string FileTypeOriginal { get; set; }

        public string FiringType { get; set; }


        /// <summary>
        /// Equals ID for entities built by the parameterless constructor, until it is reassigned.
        /// </summary>
        public Guid IDOriginal { get; set; }

        public Guid NauticusFileOID { get; set; }

        /// <summary>
        /// Assigned directly, unlike EngineType, EngineFamily and EngineMark, which go through
        /// SetValue.
        /// </summary>
        public string FuelMode
        {
            get => _fuelMode;
            set => _fuelMode = value;
        }

        public string AdditionalData { get; set; }


        [XmlIgnore]
        [NotMapped]
        public byte[] OriginalContent
        {
            // Reads the bytes from the store on every access.
            get => new AttachmentContentServices(null).FindData(OriginalContentOID).Contents;
            set
            {
                // The first write creates the key, so later writes and reads use the same stored
                // record.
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

        [NotMapped]
        public string NauticusFile
        {
            // Decodes the stored bytes as UTF-8 on each read.
            get => Encoding.UTF8.GetString(new AttachmentContentServices(null).FindData(NauticusFileOID).Contents);
            set
            {
                // Follows the same key rule as OriginalContent; the value must be non-null because
                // Encoding.UTF8.GetBytes rejects null.
                if (NauticusFileOID == Guid.Empty)
                {
                    NauticusFileOID = Guid.NewGuid();
                }

                new AttachmentContentServices(null).SaveData(NauticusFileOID, Encoding.UTF8.GetBytes(value));
            }
        }

        /// <summary>
        /// Throws after logging when the source is not an IEngineExcitationFile. ID, IDOriginal,
        /// OriginalContentOID, NauticusFileOID and AdditionalData are not copied, so the existing
        /// storage keys remain this entity's own.
        /// </summary>
        public void CopyPropertiesFrom(IToolFile toolFile, byte[] content = null, string nauticusfile = null)
        {
            var eeFile = toolFile as IEngineExcitationFile;

            if (eeFile == null)
            {
                var e = new Exception("Cannot recognise the value as an engine excitation file.");
                log.Error(e.Message, e);
                throw e;
            }

            DataFormat = eeFile.DataFormat;
            EngineFamily = eeFile.EngineFamily;
            EngineMark = eeFile.EngineMark;
            EngineType = eeFile.EngineType;
            FileName = eeFile.FileName;
            FileNameOriginal = eeFile.FileNameOriginal;
            FileType = eeFile.FileType;
            FileTypeOriginal = eeFile.FileTypeOriginal;
            FiringType = eeFile.FiringType;
            FuelMode = eeFile.FuelMode;
            LastModifiedBy = eeFile.LastModifiedBy;
            LastModifiedDate = eeFile.LastModifiedDate;
            
            // A non-empty nauticusfile argument wins; a null or empty one falls back to the
            // source's NauticusFile, which reads the source's stored text.
            if (!string.IsNullOrEmpty(nauticusfile))
            {
                NauticusFile = nauticusfile;
            }
            else
            {
                NauticusFile = eeFile.NauticusFile;
            }

            // Takes the explicit bytes first, then the source's content, then an empty array.
            OriginalContent = content ?? eeFile.OriginalContent ?? new byte[0];

            log.Info(typeof(EngineExcitationEntity), $"{ToLog()} is copied from {toolFile}.");
        }


        public string ToShortLog()
        {
            return $"EngineExcitationEntity: ID={ID}, " +
                   "DataFormat=" + DataFormat +
                   ", FiringType=" + FiringType +
                   ", FuelMode=" + FuelMode;
        }


        public string ToLog()
        {
            return $"EngineExcitationEntity: ID={ID}, " +
                   "DataFormat=" + DataFormat +
                   ", FileName=" + FileName +
                   ", EngineType=" + EngineType +
                   ", EngineFamily=" + EngineFamily +
                   ", EngineMark=" + EngineMark + 
                   ", FiringType=" + FiringType + 
                   ", FuelMode=" + FuelMode + 
                   ", LastModifiedBy=" + LastModifiedBy + 
                   $", LastModifiedDate={LastModifiedDate}, " + 
                   $"NauticusFileOID={NauticusFileOID}, " + 
                   $"OriginalContentOID={OriginalContentOID}, " +
                   "FileNameOriginal=" + FileNameOriginal + 
                   ", FileTypeOriginal=" + FileTypeOriginal + ", " +                    
                   $"IDOriginal={IDOriginal}";

        }

        /// <summary>
        /// Saves this entity through EngineExcitationServices as an edit.
        /// </summary>
        private void Save()
        {
            new EngineExcitationServices().SaveEngineExcitation(this, SavingType.Edit);
        }
    }
}
