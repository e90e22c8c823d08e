/*
 * Holds one MAN mass elastic record for MANMassElasticLibrary. XmlIgnore properties go to the
 * Engine table's own columns, while CrankThrow, CrankpinBore, Cylinders and FiringId form the XML
 * kept in the Properties column. The XmlType name matches EngineExcitationFile's, so both
 * serialize under an ExcitationFile element.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    [Serializable]
    [XmlType("ExcitationFile")]
    public class MANMassElasticFile : SimpleNotifyPropertyChangeBase, IMANMassElasticFile
    {
        /// <summary>
        /// Creates a fresh ID; XmlSerializer also calls this while parsing, and the parser discards
        /// that ID.
        /// </summary>
        public MANMassElasticFile() : this(Guid.NewGuid()) { }

        /// <summary>
        /// Used by the library when loading a row with a known EngineID.
        /// </summary>
        public MANMassElasticFile(Guid id)
        { ID = id; }

        #region Properties

        [XmlIgnore]
        public Guid ID { get; internal set; }

        [XmlIgnore]
        public byte[] OriginalContent { get; set; }

        private string _dataFormat;
        [XmlIgnore]
        public string DataFormat { get { return _dataFormat; } set { SetValue<string>(ref _dataFormat, value); } }

        [XmlIgnore]
        public DateTime LastModifiedDate { get; set; }
        private string _crankthrow;
        public string CrankThrow { get { return _crankthrow; } set { SetValue<string>(ref _crankthrow, value); } }
        private string _crankpinBore;
        public string CrankpinBore { get { return _crankpinBore; } set { SetValue<string>(ref _crankpinBore, value); } }
        private string _cylinders;
        public string Cylinders { get { return _cylinders; } set { SetValue<string>(ref _cylinders, value); } }
        private string _firingId;
        public string FiringId { get { return _firingId; } set { SetValue<string>(ref _firingId, value); } }

        #endregion

        private string _engineType;
        [XmlIgnore]
        public string EngineType { get { return _engineType; } set { SetValue<string>(ref _engineType, value); } }

        [XmlIgnore]
        public string LastModifiedBy { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }
        [XmlIgnore]
        public string FileType { get; set; }
    }
}
