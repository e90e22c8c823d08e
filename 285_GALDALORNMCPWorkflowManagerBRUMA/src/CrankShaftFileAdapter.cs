/*
 * Wraps a CrankShaftFile so it can be handled through the ICrankShaftFile and IToolFile
 * interfaces. The copy constructor takes the stored fields from a library record, and every
 * explicit interface property reads and writes the inherited property of the same name, so a
 * change made through one interface is seen through the other and through the base class.
 */
using System;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class CrankShaftFileAdapter : CrankShaftFile, ICrankShaftFile
    {
        public CrankShaftFileAdapter(CrankShaftFile file)
            : base()
        {
            // Copies seven stored fields after the parameterless base constructor has run;
            // DataFormat, EngineType and OriginalContent are not taken from the source and stay
            // null until set.
            this.CrankShaftType = file.CrankShaftType;
            this.DrawingNo = file.DrawingNo;
            this.FileName = file.FileName;
            this.FileType = file.FileType;
            this.ID = file.ID;
            this.LastModifiedBy = file.LastModifiedBy;
            this.LastModifiedDate = file.LastModifiedDate;
        }

        public CrankShaftFileAdapter()
        {

        }

        /// <summary>
        /// Declared on the adapter itself and not filled by either constructor.
        /// </summary>
        public string DataFormat { get; set; }

        public string EngineType { get; set; }

        public byte[] OriginalContent { get; set; }

        #region ICrankShaftFile Members
        string ICrankShaftFile.FileType
        {
            get { return FileType; }
            set { FileType = value; }
        }

        string ICrankShaftFile.FileName
        {
            get { return FileName; }
            set { FileName = value; }
        }

        string ICrankShaftFile.LastModifiedBy
        {
            get { return LastModifiedBy; }
            set { LastModifiedBy = value; }
        }

        DateTime ICrankShaftFile.LastModifiedDate
        {
            get { return LastModifiedDate; }
            set { LastModifiedDate = value; }
        }

        string ICrankShaftFile.DrawingNo
        {
            get { return DrawingNo; }
            set { DrawingNo = value; }
        }
        string ICrankShaftFile.CrankShaftType
        {
            get { return CrankShaftType; }
            set { CrankShaftType = value; }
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
        #endregion
    }
}
