/*
 * Holds one engine excitation record for the Sqlite library. Properties marked XmlIgnore are
 * written to their own Engine table columns, while the remaining public properties are serialized
 * by EngineExcitationPropertyParser into the Properties column. Only EngineType, EngineFamily and
 * EngineMark are set through the base class's SetValue.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    [Serializable]
    [XmlType("ExcitationFile")]
    public class EngineExcitationFile : SimpleNotifyPropertyChangeBase, IEngineExcitationFile
    {
        /// <summary>
        /// Used for new files and also by XmlSerializer while parsing: a fresh ID is created and
        /// copied to IDOriginal, which the parsed XML then overwrites if it has an IDOriginal
        /// element.
        /// </summary>
        public EngineExcitationFile()
        {
            ID = Guid.NewGuid();
            IDOriginal = ID;
        }

        /// <summary>
        /// Used when loading rows; IDOriginal stays Guid.Empty until the Properties XML is
        /// deserialized onto the object.
        /// </summary>
        public EngineExcitationFile(Guid guid)
        {
            ID = guid;
        }

        #region Properties

        [XmlIgnore]
        public Guid ID { get; internal set; }

        [XmlIgnore]
        public byte[] OriginalContent { get; set; }

        [XmlIgnore]
        public string FileType { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public string DataFormat { get; set; }

        private string _engineType;
        [XmlIgnore]
        public string EngineType { get { return _engineType; } set { SetValue<string>(ref _engineType, value); } }

        [XmlIgnore]
        public string LastModifiedBy { get; set; }

        [XmlIgnore]
        public DateTime LastModifiedDate { get; set; }

        #endregion

        private string _engineFamily;
        public string EngineFamily { get { return _engineFamily; } set { SetValue<string>(ref _engineFamily, value); } }
        private string _engineMark;
        public string EngineMark { get { return _engineMark; } set { SetValue<string>(ref _engineMark, value); } }
        public string FileNameOriginal { get; set; }
        public string FileTypeOriginal { get; set; }
        public string FiringType { get; set; }
        /// <summary>
        /// Parsed XML without a FuelMode element keeps this default, and the parser copies it onto
        /// the target.
        /// </summary>
        private string _fuelMode = "Single fuel";
        public string FuelMode { get { return _fuelMode; } set { _fuelMode = value; } }
        public string NauticusFile { get; set; }
        public Guid IDOriginal { get; set; }
    }
}
