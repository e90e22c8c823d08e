/*
 * Wraps a MANMassElasticFile so it can be used through IMANMassElasticFile and IToolFile. It can
 * be built empty, around a BRIX File handed to the base class, or as a copy of a library record.
 * Every explicit interface property reads and writes the inherited property of the same name, so
 * both interfaces and the base class show the same values.
 */
using System;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class MANMassElasticFileAdapter : MANMassElasticFile, IMANMassElasticFile
    {
        public MANMassElasticFileAdapter() :
            base() { }

        /// <summary>
        /// Passes the BRIX File to the base constructor and sets nothing else.
        /// </summary>
        public MANMassElasticFileAdapter(GALDALOR.BRIX.FileHandler.File file) : base(file) { }

        /// <summary>
        /// Copies eleven stored fields from file, including ID; OriginalContent is not copied and
        /// stays null.
        /// </summary>
        public MANMassElasticFileAdapter(MANMassElasticFile file)
            : base()
        {
            // Runs after the parameterless base constructor, so these values replace whatever
            // defaults it set.
            CrankThrow = file.CrankThrow;
            CrankpinBore = file.CrankpinBore;
            Cylinders = file.Cylinders;
            DataFormat = file.DataFormat;
            EngineType = file.EngineType;
            FileName = file.FileName;
            FileType = file.FileType;
            FiringId = file.FiringId;
            LastModifiedBy = file.LastModifiedBy;
            LastModifiedDate = file.LastModifiedDate;
            ID = file.ID;
        }

        /// <summary>
        /// Raw bytes of the original file, held only on the adapter; no constructor sets them.
        /// </summary>
        public byte[] OriginalContent { get; set; }

        #region IMANMassElasticFile Members

        string IMANMassElasticFile.FileType
        {
            get { return FileType; }
            set { FileType = value; }
        }

        string IMANMassElasticFile.FileName
        {
            get { return FileName; }
            set { FileName = value; }
        }

        string IMANMassElasticFile.DataFormat
        {
            get { return DataFormat; }
            set { DataFormat = value; }
        }

        string IMANMassElasticFile.EngineType
        {
            get { return EngineType; }
            set { EngineType = value; }
        }

        string IMANMassElasticFile.LastModifiedBy
        {
            get { return LastModifiedBy; }
            set { LastModifiedBy = value; }
        }

        DateTime IMANMassElasticFile.LastModifiedDate
        {
            get { return LastModifiedDate; }
            set { LastModifiedDate = value; }
        }

        string IMANMassElasticFile.CrankThrow
        {
            get { return CrankThrow; }
            set { CrankThrow = value; }
        }

        string IMANMassElasticFile.CrankpinBore
        {
            get { return CrankpinBore; }
            set { CrankpinBore = value; }
        }

        string IMANMassElasticFile.Cylinders
        {
            get { return Cylinders; }
            set { Cylinders = value; }
        }

        string IMANMassElasticFile.FiringId
        {
            get { return FiringId; }
            set { FiringId = value; }
        }

        #endregion

        #region IToolFile Members

        /// <summary>
        /// IToolFile exposes ID read-only, so the record's identity cannot be changed through this
        /// interface.
        /// </summary>
        Guid IToolFile.ID
        {
            get { return ID; }
        }

        /// <summary>
        /// These IToolFile members repeat the IMANMassElasticFile mappings, so a value set through
        /// one interface is read back unchanged through the other.
        /// </summary>
        string IToolFile.DataFormat
        {
            get
            {
                return DataFormat;
            }
            set
            {
                DataFormat = value;
            }
        }

        string IToolFile.FileName
        {
            get
            {
                return FileName;
            }
            set
            {
                FileName = value;
            }
        }

        string IToolFile.FileType
        {
            get
            {
                return FileType;
            }
            set
            {
                FileType = value;
            }
        }

        string IToolFile.LastModifiedBy
        {
            get
            {
                return LastModifiedBy;
            }
            set
            {
                LastModifiedBy = value;
            }
        }

        DateTime IToolFile.LastModifiedDate
        {
            get
            {
                return LastModifiedDate;
            }
            set
            {
                LastModifiedDate = value;
            }
        }

        string IToolFile.EngineType
        {
            get
            {
                return EngineType;
            }
            set
            {
                EngineType = value;
            }
        }
        #endregion

  
    }
}
