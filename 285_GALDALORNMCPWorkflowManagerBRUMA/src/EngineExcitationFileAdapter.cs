/*
 * Wraps an EngineExcitationFile so it can be used through IEngineExcitationFile and IToolFile. One
 * constructor builds the base from two BRIX File objects, another copies a library record field by
 * field, and every explicit interface property reads and writes the inherited property of the same
 * name. Because both interfaces reach the same storage, a FileName set through IToolFile is read
 * back unchanged through IEngineExcitationFile.
 */
using System;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class EngineExcitationFileAdapter : EngineExcitationFile, IEngineExcitationFile
    {
        /// <summary>
        /// Copies a stored record into a fresh adapter; OriginalContent, NauticusFile and FuelMode
        /// are not copied and stay null.
        /// </summary>
        public EngineExcitationFileAdapter(EngineExcitationFile file)
            : base()
        {
            // Writes into this object's File and OriginalFile, so both must exist after base(),
            // and file.File and file.OriginalFile must be non-null, or a NullReferenceException is
            // thrown; only the created values are taken from them, nothing else on those File
            // objects.
            File.created = file.File.created;
            OriginalFile.created = file.OriginalFile.created;
            DataFormat = file.DataFormat;
            EngineFamily = file.EngineFamily;
            EngineMark = file.EngineMark;
            EngineType = file.EngineType;
            FileName = file.FileName;
            FileNameOriginal = file.FileNameOriginal;
            FileType = file.FileType;
            FileTypeOriginal = file.FileTypeOriginal;
            FiringType = file.FiringType;
            ID = file.ID;
            IDOriginal = file.IDOriginal;
            LastModifiedBy = file.LastModifiedBy;
            LastModifiedDate = file.LastModifiedDate;
        }

        /// <summary>
        /// Hands both BRIX File objects straight to the base constructor; no other field is set
        /// here.
        /// </summary>
        public EngineExcitationFileAdapter(BRIX.FileHandler.File file, BRIX.FileHandler.File originalFile) :
            base(file, originalFile){}
            
        public EngineExcitationFileAdapter() : base() {
        }

        public byte[] OriginalContent { get; set; }
        public string NauticusFile { get; set; }

        #region IEngineExcitationFile Members

        string IEngineExcitationFile.FileType
        {
            get { return FileType; }
            set { FileType = value; }
        }

        string IEngineExcitationFile.FileName
        {
            get { return FileName; }
            set { FileName = value; }
        }

        string IEngineExcitationFile.DataFormat
        {
            get { return DataFormat; }
            set { DataFormat = value; }
        }

        string IEngineExcitationFile.EngineType
        {
            get { return EngineType; }
            set { EngineType = value; }
        }

        string IEngineExcitationFile.LastModifiedBy
        {
            get { return LastModifiedBy; }
            set { LastModifiedBy = value; }
        }

        /// <summary>Not held in the BRUM store; kept for the model only.</summary>
        public string FuelMode { get; set; }

        DateTime IEngineExcitationFile.LastModifiedDate
        {
            get { return LastModifiedDate; }
            set { LastModifiedDate = value; }
        }

        string IEngineExcitationFile.EngineFamily
        {
            get { return EngineFamily; }
            set { EngineFamily = value; }
        }

        string IEngineExcitationFile.EngineMark
        {
            get { return EngineMark; }
            set { EngineMark = value; }
        }

        string IEngineExcitationFile.FileNameOriginal
        {
            get { return FileNameOriginal; }
            set { FileNameOriginal = value; }
        }

        string IEngineExcitationFile.FileTypeOriginal
        {
            get { return FileTypeOriginal; }
            set { FileTypeOriginal = value; }
        }

        string IEngineExcitationFile.FiringType
        {
            get { return FiringType; }
            set { FiringType = value; }
        }

        /// <summary>
        /// IDOriginal is read-only through this interface, as is ID through IToolFile below.
        /// </summary>
        Guid IEngineExcitationFile.IDOriginal
        {
            get { return IDOriginal; }
        }
        #endregion

        #region IToolFile Members

        Guid IToolFile.ID
        {
            get { return ID; }
        }

        /// <summary>
        /// Each IToolFile member maps to the same inherited property as its IEngineExcitationFile
        /// counterpart, so the two interfaces cannot disagree.
        /// </summary>
        string IToolFile.DataFormat
        {
            get { return DataFormat; }
            set { DataFormat = value; }
        }

        string IToolFile.FileName
        {
            get { return FileName; }
            set { FileName = value; }
        }

        string IToolFile.FileType
        {
            get { return FileType; }
            set { FileType = value; }
        }

        string IToolFile.LastModifiedBy
        {
            get { return LastModifiedBy; }
            set { LastModifiedBy = value; }
        }

        DateTime IToolFile.LastModifiedDate
        {
            get { return LastModifiedDate; }
            set { LastModifiedDate = value; }
        }

        string IToolFile.EngineType
        {
            get { return EngineType; }
            set { EngineType = value; }
        }
        #endregion
    }
}
